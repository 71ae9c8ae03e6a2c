using UnityEngine;

/// <summary>
/// Static entry points into the plan's CHouse2D for the 3D and accurate-drawing code, and the switch
/// of the plan's touch input when the view leaves or returns to 2D.
/// </summary>
public static class CHouse2D_API
{
    public static void RecordOnProductsRelativePos(GameObject product3DObj, bool isRecord, bool isRotate = false)
    {
        CHouse2D.cHouse2D.recordOnProductsRelativePos(product3DObj, isRecord, isRotate);
    }

    public static void recordOnProductsRelativePosInDrag2D(RoomProductDto dragDto, bool isRecord, bool isRotate = false)
    {
        CHouse2D.cHouse2D.recordOnProductsRelativePosInDrag2D(dragDto, isRecord, isRotate);
    }

    // Called with 3D objects after a drag or undo in 3D.
    public static void MoveProductEnd(GameObject product3DObj)
    {
        CHouse2D.cHouse2D.MoveProductEnd(product3DObj, true);
    }

    public static void close2DScript()
    {
        set2DScriptEnabled(false);
    }

    public static void open2DScript()
    {
        set2DScriptEnabled(true);
    }

    // The plan's gesture recognizers on HouseAnchor.
    private static void set2DScriptEnabled(bool enabled)
    {
        GameObject houseAnchor = DrawRoomScript.drawRoomScript.gameObject;
        foreach (DragRecognizer item in houseAnchor.GetComponents<DragRecognizer>()) item.enabled = enabled;
        foreach (TapRecognizer item in houseAnchor.GetComponents<TapRecognizer>()) item.enabled = enabled;
        foreach (LongPressRecognizer item in houseAnchor.GetComponents<LongPressRecognizer>()) item.enabled = enabled;
        foreach (PinchRecognizer item in houseAnchor.GetComponents<PinchRecognizer>()) item.enabled = enabled;
    }
}
