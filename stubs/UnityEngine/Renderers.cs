// Stand-in for Unity's engine (UnityEngine): Renderer, SpriteRenderer and LineRenderer. Plain: they draw
// nothing and keep the values the scripts set; bounds come from the sprite's size and the transform's scale.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material instanceMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material
        {
            get { return instanceMaterial ?? (instanceMaterial = new Material()); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>Sprite size in pixels over its pixels per unit, times the world scale.</summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(Vector3.zero);
                }
                Vector3 size = Vector3.Scale(sprite.rect.size / sprite.pixelsPerUnit, transform.lossyScale);
                size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0f);
                return new Bounds(size);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = { Vector3.zero, Vector3.forward };

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }
}
