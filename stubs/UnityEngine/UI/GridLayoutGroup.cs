// Stands in for the engine's UnityEngine.UI.GridLayoutGroup: places its children in cells of one size, row by row
// from the top left.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unity's Constraint also has FixedRowCount, which this stub lacks.
        /// </summary>
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1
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

        // Columns in use: fixed, or as many as fit the width.
        int Columns(int count)
        {
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                return m_ConstraintCount;
            }
            float width = ((RectTransform)transform).rect.width - padding.horizontal + m_Spacing.x;
            return System.Math.Max(1, Mathf.FloorToInt(width / (m_CellSize.x + m_Spacing.x) + 0.001f));
        }

        protected override float Needed(int axis)
        {
            int count = rectChildren.Count;
            int columns = System.Math.Max(1, System.Math.Min(Columns(count), count));
            int n = count == 0 ? 0 : axis == 0 ? columns : Mathf.CeilToInt(count / (float)columns);
            return (axis == 0 ? padding.horizontal : padding.vertical) + n * m_CellSize[axis] + System.Math.Max(0, n - 1) * m_Spacing[axis];
        }

        /// <summary>
        /// Unity's grid also follows startCorner, startAxis and childAlignment; this stub always
        /// fills rows from the top left, left to right, with no alignment of the grid inside the
        /// rectangle.
        /// </summary>
        public override void SetLayout()
        {
            var children = rectChildren;
            int columns = System.Math.Max(1, System.Math.Min(Columns(children.Count), children.Count));
            for (int i = 0; i < children.Count; i++)
            {
                Place(children[i], 0, padding.left + (i % columns) * (m_CellSize.x + m_Spacing.x), m_CellSize.x);
                Place(children[i], 1, padding.top + (i / columns) * (m_CellSize.y + m_Spacing.y), m_CellSize.y);
            }
        }
    }
}
