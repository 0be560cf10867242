/*
 * Tilts the object toward the mouse around its starting rotation, by at most TileRange degrees on
 * each axis.
 */
using UnityEngine;

namespace BlendModes
{
	public class DemoTiltWindow : MonoBehaviour
	{

		private Quaternion startRotation;

		public Vector2 TileRange = new Vector2(5, 3);
		// Use this for initialization
		private void Start()
		{
			startRotation = transform.localRotation;
		}

		private Vector2 targetRotation = Vector2.zero;

		// Update is called once per frame
		private void Update()
		{
			var mousePos = Input.mousePosition;

			float halfWidth = Screen.width * 0.5f;
			float halfHight = Screen.height * 0.5f;

			var left = Mathf.Clamp((mousePos.x - halfWidth) / halfWidth, -1, 1);
			var top = Mathf.Clamp((mousePos.y - halfHight) / halfHight, -1, 1);

			// Eases toward the target at a rate of five per second; at 60 fps each frame closes
			// about 8% of the remaining gap.
			targetRotation = Vector2.Lerp(targetRotation, new Vector2(left, top), Time.deltaTime * 5);
			transform.localRotation = startRotation * Quaternion.Euler(-targetRotation.y * TileRange.y, targetRotation.x * TileRange.x, 0);
		}
	}
}
