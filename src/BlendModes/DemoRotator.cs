using UnityEngine;

namespace BlendModes
{
	public class DemoRotator : MonoBehaviour
	{

		public Vector3 Axis = new Vector3(1, 1, 1);
		public float Speed;
		
		// Update is called once per frame
		private void Update()
		{
			// Speed is degrees per second around Axis, in local space.
			transform.Rotate(Axis, Speed * Time.deltaTime);
		}
	}
}
