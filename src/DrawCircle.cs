/*
 * Draws a ring in the XY plane with a LineRenderer that Awake adds to this object, using myLineM
 * as its material. drawingCircle sets the vertices for a radius around the object's position at
 * depth zNum, and closeDrawCircle clears them.
 */
using UnityEngine;

public class DrawCircle : MonoBehaviour
{
    //半径
    private float theta_scale = 0.03f;
    private float radius= 3;
    private int size;
    private LineRenderer lineRenderer;
    public Material myLineM;
    public float zNum;
    private bool isDraw;
    void Awake()
    {
        // 2π / 0.03 ≈ 209.4, which truncates to 209; the increment gives 210 vertices.
        float sizeValue = (2.0f * Mathf.PI) / theta_scale;
        size = (int)sizeValue;
        size++;
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = myLineM;
    }
    public void drawingCircle(float radiusNum)
    {
        isDraw = true;
        radius = radiusNum;
        Vector3 pos;
        float theta = 0f;
        //设置线宽  一个是起始的大小，一个是结束时的大小。
        lineRenderer.SetWidth(0.01f, 0.01f);
        lineRenderer.SetVertexCount(size);
        //开始绘制
        for (int i = 0; i < size; i++)
        {
            theta += (2.0f * Mathf.PI * theta_scale);
            float x = radius * Mathf.Cos(theta);
            float y = radius * Mathf.Sin(theta);
            // Only x and y follow the object's position. z is always zNum.
            x += gameObject.transform.position.x;
            y += gameObject.transform.position.y;
            pos = new Vector3(x, y, zNum);
            lineRenderer.SetPosition(i, pos);
        }
    }
    public void closeDrawCircle()
    {
        isDraw = false;
        lineRenderer.SetVertexCount(0);
        radius = 0;
    }

}
