// Stand-in for Unity's UI layout (UnityEngine.UI): GridLayoutGroup, ContentSizeFitter, LayoutElement. They
// move nothing; the grid answers its preferred size from its cells and its active children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public TextAnchor childAlignment { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        public float preferredWidth
        {
            get { return Columns() * cellSize.x; }
        }

        public float preferredHeight
        {
            get
            {
                int columns = Columns();
                // For Flexible, rows come from the preferred column count, while Unity divides the
                // children by how many cells fit the rect's current width; no padding or spacing
                // enters either size, as this stub has none.
                int rows = columns > 0 ? Mathf.CeilToInt(ActiveChildren() / (float)columns - 0.001f) : 0;
                if (constraint == Constraint.FixedRowCount)
                {
                    rows = constraintCount;
                }
                return rows * cellSize.y;
            }
        }

        private int Columns()
        {
            int n = ActiveChildren();
            switch (constraint)
            {
                case Constraint.FixedColumnCount:
                    return constraintCount;
                case Constraint.FixedRowCount:
                    return Mathf.CeilToInt(n / (float)constraintCount - 0.001f);
                default:
                    return Mathf.CeilToInt(Mathf.Sqrt(n));
            }
        }

        private int ActiveChildren()
        {
            int n = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    n++;
                }
            }
            return n;
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }
}
