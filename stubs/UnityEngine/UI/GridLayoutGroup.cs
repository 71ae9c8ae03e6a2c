// Stands in for the engine's UnityEngine.UI.GridLayoutGroup: places its children in cells of one size, row by row
// from the top left.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 m_Spacing = Vector2.zero;
        [SerializeField]
        private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField]
        private int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = System.Math.Max(1, value); }
        }

        // Columns in use: fixed, from a fixed row count, or as many as fit the width.
        int Columns(int count)
        {
            switch (m_Constraint)
            {
                case Constraint.FixedColumnCount:
                    return m_ConstraintCount;
                case Constraint.FixedRowCount:
                    return System.Math.Max(1, Mathf.CeilToInt(count / (float)m_ConstraintCount));
                default:
                    float width = rectTransform.rect.width - padding.horizontal + m_Spacing.x;
                    return System.Math.Max(1, Mathf.FloorToInt(width / (m_CellSize.x + m_Spacing.x) + 0.001f));
            }
        }

        protected override float Needed(int axis, bool preferred)
        {
            int count = rectChildren.Count;
            int columns = Columns(count);
            if (axis == 0)
            {
                int n = m_Constraint == Constraint.Flexible ? (preferred ? Mathf.CeilToInt(Mathf.Sqrt(count)) : 1) : columns;
                return padding.horizontal + n * m_CellSize.x + System.Math.Max(0, n - 1) * m_Spacing.x;
            }
            int rows = System.Math.Max(1, Mathf.CeilToInt(count / (float)columns));
            return padding.vertical + rows * m_CellSize.y + (rows - 1) * m_Spacing.y;
        }

        public override void SetLayout()
        {
            var children = rectChildren;
            int columns = System.Math.Max(1, System.Math.Min(Columns(children.Count), children.Count));
            int rows = Mathf.CeilToInt(children.Count / (float)columns);
            float x0 = StartOffset(0, columns * m_CellSize.x + (columns - 1) * m_Spacing.x);
            float y0 = StartOffset(1, rows * m_CellSize.y + (rows - 1) * m_Spacing.y);
            for (int i = 0; i < children.Count; i++)
            {
                Place(children[i], 0, x0 + (i % columns) * (m_CellSize.x + m_Spacing.x), m_CellSize.x);
                Place(children[i], 1, y0 + (i / columns) * (m_CellSize.y + m_Spacing.y), m_CellSize.y);
            }
        }
    }
}
