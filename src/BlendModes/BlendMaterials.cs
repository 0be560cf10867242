/*
 * Hands out blend-mode materials. Each is built from a shader loaded from Resources or from the
 * shader passed in. One shared instance is kept per object type, render mode and blend mode,
 * except for the mesh and particle default types, which get a new material on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BlendModes
{
	public static class BlendMaterials
	{
		static List<BlendMaterial> cachedMaterials = new List<BlendMaterial>();
		
		public static Material GetMaterial(ObjectType objectType,RenderMode renderMode = RenderMode.Grab, BlendMode blendMode = BlendMode.Normal, Shader shader = null)
		{
			//Not working shader on editor and pc
			if (Application.isEditor && renderMode == RenderMode.Framebuffer)
				renderMode = RenderMode.Grab;
			
			var blendMataterial = new BlendMaterial(objectType, renderMode, blendMode);
			if (objectType != ObjectType.MeshDefault && objectType != ObjectType.ParticleDefault && cachedMaterials.Exists(m => m.IsEqual(blendMataterial)))
			{
				var material = cachedMaterials.Find(m => m.IsEqual(blendMataterial));
				return material.Material;
			}
			

			var bMaterial = new Material(shader == null ?
				Resources.Load<Shader>(string.Format("BlendModes/{0}/{1}", objectType, renderMode)) : shader);

			bMaterial.hideFlags = HideFlags.NotEditable | HideFlags.HideAndDontSave;
			// The keyword is the blend mode's enum name with a Bm prefix, so BlendMode.ColorDodge
			// enables BmColorDodge.
			bMaterial.EnableKeyword("Bm"+blendMode.ToString());
			blendMataterial.Material = bMaterial;
			if (objectType != ObjectType.MeshDefault && objectType != ObjectType.ParticleDefault)
				cachedMaterials.Add(blendMataterial);
			return bMaterial;
		}
	}
}
