/*
 * Switches the system cursor to CursorTex while the pointer is over this UI element, and leaves it
 * to ZFTools.CleanCursStatus to reset the cursor on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CurseSetManager :MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Texture2D CursorTex;
    public void OnPointerEnter(PointerEventData eventData)
    {
        // A hotspot of (0,0) puts the click point at the texture's top-left corner.
        if(CursorTex!=null)
            Cursor.SetCursor(CursorTex, new Vector2(0, 0), CursorMode.Auto);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ZFTools.CleanCursStatus();
    }

    public void SetCurs(Texture2D texture) {
        Cursor.SetCursor(texture, new Vector2(0, 0), CursorMode.Auto);
    }
}
