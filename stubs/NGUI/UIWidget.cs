// Stands in for NGUI's UIWidget: a 2D element's size, draw depth, colour and pivot. With autoResizeBoxCollider a size
// change resizes the GameObject's BoxCollider, which the UICamera's raycasts hit.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    int mWidth = 100;
    int mHeight = 100;

    public int depth { get; set; }

    public Color color { get; set; } = Color.white;

    public Pivot pivot { get; set; } = Pivot.Center;

    public bool autoResizeBoxCollider { get; set; }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            ResizeCollider();
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            ResizeCollider();
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    // Where the pivot sits on the widget: (0, 0) bottom-left to (1, 1) top-right.
    internal Vector2 PivotOffset
    {
        get
        {
            int p = (int)pivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    // The widget's rectangle in its own space, measured from the pivot.
    internal Vector3[] LocalCorners
    {
        get
        {
            Vector2 o = PivotOffset;
            float x0 = -o.x * mWidth;
            float y0 = -o.y * mHeight;
            return new[]
            {
                new Vector3(x0, y0, 0f), new Vector3(x0, y0 + mHeight, 0f),
                new Vector3(x0 + mWidth, y0 + mHeight, 0f), new Vector3(x0 + mWidth, y0, 0f)
            };
        }
    }

    void ResizeCollider()
    {
        BoxCollider box = autoResizeBoxCollider ? GetComponent<BoxCollider>() : null;
        if (box != null)
        {
            Vector2 o = PivotOffset;
            box.center = new Vector3((0.5f - o.x) * mWidth, (0.5f - o.y) * mHeight, 0f);
            box.size = new Vector3(mWidth, mHeight, 0f);
        }
    }
}
