// Stand-in for Unity's engine (UnityEngine): the asset types Material, Shader, Font, Sprite, Texture and
// Texture2D. Blank objects holding the values the scripts read and set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Font : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>Size in pixels; 100x100 unless set.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 100f, 100f);
        public float pixelsPerUnit { get; set; } = 100f;
    }

    public class Material : Object
    {
        private readonly List<string> keywords = new List<string>();

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        public void EnableKeyword(string keyword)
        {
            if (!keywords.Contains(keyword))
            {
                keywords.Add(keyword);
            }
        }
    }
}
