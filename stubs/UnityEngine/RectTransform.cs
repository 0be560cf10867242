// Stand-in for Unity's engine core (UnityEngine): RectTransform's anchors, pivot, size, anchoredPosition and offsets. No layout pass.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        internal RectTransform()
        {
        }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Kept simply equal to localPosition's x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get
            {
                return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y);
            }
            set
            {
                Vector2 change = value - offsetMin;
                sizeDelta = sizeDelta - change;
                anchoredPosition = anchoredPosition + new Vector2(change.x * (1f - pivot.x), change.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y));
            }
            set
            {
                Vector2 change = value - offsetMax;
                sizeDelta = sizeDelta + change;
                anchoredPosition = anchoredPosition + new Vector2(change.x * pivot.x, change.y * pivot.y);
            }
        }

        // The parent's size, or zero at the root.
        private Vector2 ParentSize
        {
            get
            {
                var p = parent as RectTransform;
                return p == null ? Vector2.zero : p.rect.size;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 parentSize = ParentSize;
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentSize.x;
                float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentSize.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 parentSize = ParentSize;
            if (axis == Axis.Horizontal)
            {
                sizeDelta = new Vector2(size - (anchorMax.x - anchorMin.x) * parentSize.x, sizeDelta.y);
            }
            else
            {
                sizeDelta = new Vector2(sizeDelta.x, size - (anchorMax.y - anchorMin.y) * parentSize.y);
            }
        }

        // Instantiate's copy of the transform values (not the hierarchy links).
        internal void CopyValuesFrom(RectTransform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            anchorMin = other.anchorMin;
            anchorMax = other.anchorMax;
            pivot = other.pivot;
            sizeDelta = other.sizeDelta;
        }
    }
}
