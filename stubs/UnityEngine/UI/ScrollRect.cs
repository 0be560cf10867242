// Stand-in for Unity's UI (UnityEngine.UI): ScrollRect. Setting a normalized position moves the content by
// that share of the length it overhangs the ScrollRect's own rect, then raises onValueChanged; no dragging
// or inertia.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        private float horizontalPosition;
        private float verticalPosition;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public UnityEvent<Vector2> onValueChanged { get; } = new UnityEvent<Vector2>();

        // 0 shows the content's left end, 1 its right end.
        public float horizontalNormalizedPosition
        {
            get { return horizontalPosition; }
            set
            {
                horizontalPosition = value;
                float overhang = content.rect.width - ((RectTransform)transform).rect.width;
                content.localPosition = new Vector3(-value * overhang, content.localPosition.y, content.localPosition.z);
                onValueChanged.Invoke(new Vector2(horizontalPosition, verticalPosition));
            }
        }

        // 0 shows the content's bottom end, 1 its top end.
        public float verticalNormalizedPosition
        {
            get { return verticalPosition; }
            set
            {
                verticalPosition = value;
                float overhang = content.rect.height - ((RectTransform)transform).rect.height;
                content.localPosition = new Vector3(content.localPosition.x, (1f - value) * overhang, content.localPosition.z);
                onValueChanged.Invoke(new Vector2(horizontalPosition, verticalPosition));
            }
        }
    }
}
