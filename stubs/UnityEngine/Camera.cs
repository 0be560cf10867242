// Stand-in for Unity's engine core (UnityEngine): an orthographic Camera mapping screen and world points. Draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;

        public float orthographicSize { get; set; } = 5f;

        // The last created enabled camera on an active scene object.
        public static Camera main
        {
            get
            {
                // No tag check here; Unity's Camera.main only takes cameras tagged MainCamera.
                Camera found = null;
                foreach (GameObject go in EngineHost.objects)
                {
                    if (!go.destroyed && !go.isAsset && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            found = camera;
                        }
                    }
                }
                return found;
            }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        /// <summary>
        /// Rotation and perspective are ignored here: the maths is always orthographic, looking
        /// along +z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                origin.y + (position.y - Screen.height / 2f) * UnitsPerPixel,
                origin.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3((position.x - origin.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - origin.y) / UnitsPerPixel + Screen.height / 2f,
                position.z - origin.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }
}
