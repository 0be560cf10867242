// Stand-in for Unity's engine core (UnityEngine): Ray, 2D colliders and the ray hit test the scripts use. No physics simulation.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public enum ForceMode2D
    {
        Impulse
    }

    // Keeps what the scripts set; nothing moves it.
    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
        }
    }

    // No collisions happen; the type is only named by a message's parameter.
    public class Collision
    {
    }

    public static class Physics2D
    {
        // The nearest (smallest z) enabled BoxCollider2D on an active object of a masked layer whose world box holds the ray's x,y.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    var box = c as BoxCollider2D;
                    if (box == null || box.destroyed || !box.enabled)
                    {
                        continue;
                    }
                    Vector3 position = go.transform.position;
                    Vector3 scale = go.transform.lossyScale;
                    float cx = position.x + box.offset.x * scale.x;
                    float cy = position.y + box.offset.y * scale.y;
                    float hw = box.size.x * System.Math.Abs(scale.x) / 2f;
                    float hh = box.size.y * System.Math.Abs(scale.y) / 2f;
                    if (System.Math.Abs(ray.origin.x - cx) <= hw && System.Math.Abs(ray.origin.y - cy) <= hh && position.z < nearest)
                    {
                        nearest = position.z;
                        hit.collider = box;
                    }
                }
            }
            return hit;
        }
    }
}
