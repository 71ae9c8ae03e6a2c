/*
 * Draws a DXF lightweight polyline as a chain of GoLine children. Each consecutive pair of 2D
 * points gets its own copy of the goLine prefab, parented here on layer 20 with identity local
 * scale and position, and drawn on the item's C8 layer with the given scales. When C70 is 1 and
 * there are more than two points, one extra segment joins the last point back to the first.
 */
using UnityEngine;
using DXFConvert;
public class GoLwpolyLine : MonoBehaviour {
    public GameObject goLine;
    public void Set(DXFStructure dxf, LWPOLYLINE item, float ScaleX = 1, float ScaleY = 1) {
        GoLayer l8 = GoView.Content.GetLayer(item.C8);

        // With n points this makes n-1 segments: 4 points give 3 (4 with the closing one), and
        // fewer than two points give none.
        for (int i = 0; i < item.P2D.Count - 1; i++) {

            GameObject go  = Instantiate<GameObject>(goLine);
            go.transform.parent = this.gameObject.transform;
            go.layer = 20;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.GetComponent<GoLine>().Set(dxf, item.P2D[i],item.P2D[i+1],l8, ScaleX, ScaleY);
        }

        if (item.C70 == 1 && item.P2D.Count > 2) {
            GameObject go = Instantiate<GameObject>(goLine);
            go.transform.parent = this.gameObject.transform;
            go.layer = 20;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.GetComponent<GoLine>().Set(dxf, item.P2D[item.P2D.Count - 1], item.P2D[0], l8, ScaleX, ScaleY);
        }
    }
}
