/*
 * Holds one blend material variant: the object type, render mode and blend mode that identify it,
 * plus the Material built for them, which IsEqual ignores when it looks up cached entries.
 */
using UnityEngine;

namespace BlendModes
{
	public struct BlendMaterial
	{
		public Material Material;
		public ObjectType ObjectType;
		public RenderMode RenderMode;
		public BlendMode BlendMode;

		public BlendMaterial(ObjectType objectType, RenderMode renderMode,BlendMode blendMode )
		{
			Material = null;

			ObjectType = objectType;
			RenderMode = renderMode;
			BlendMode = blendMode;
		}
		
		public bool IsEqual(BlendMaterial mat)
		{
			return mat.ObjectType == ObjectType && mat.RenderMode == RenderMode && mat.BlendMode == BlendMode;
		}
	}
}
