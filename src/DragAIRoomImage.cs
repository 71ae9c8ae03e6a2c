/*
 * Drags a smart-room thumbnail. On drag start it creates a floating icon copy on the parent canvas
 * that follows the pointer, and it sends the mouse position to the web layer on every drag event.
 * When the drag ends with no other UI under the pointer, it collects the room's product IDs,
 * requests their details, inserts them into the local database, and then reports the drop through
 * fnAIRoomDragEnd. In 3D mode, orbit camera rotation is switched off for the duration of the drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 智能房间图片拖动
/// </summary>
public class DragAIRoomImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// Both maps are keyed by pointerId, so each pointer gets its own icon and projection plane.
	/// </summary>
	Dictionary<int, GameObject> m_DraggingIcons = new Dictionary<int, GameObject>();
	Dictionary<int, RectTransform> m_DraggingPlanes = new Dictionary<int, RectTransform>();
	/// <summary>
	/// When true, the icon aligns to whatever RectTransform is under the pointer; otherwise it
	/// aligns to the canvas.
	/// </summary>
	public bool dragOnSurfaces = true;

	public string guid;

	public void OnBeginDrag(PointerEventData eventData)
    {
		if (ShareMethods.is3D) {
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = false;
		}
		// Without a parent Canvas no icon is created and the method returns.
		Canvas canvas = FindInParents<Canvas>(gameObject);
		if (canvas == null)
			return;
		m_DraggingIcons[eventData.pointerId] = new GameObject("icon");

		m_DraggingIcons[eventData.pointerId].transform.SetParent(canvas.transform, false);
		m_DraggingIcons[eventData.pointerId].transform.SetAsLastSibling();

		var image = m_DraggingIcons[eventData.pointerId].AddComponent<Image>();
		// Requires a child named "Image" whose sprite becomes the dragged icon.
		image.sprite = this.transform.Find("Image").GetComponent<Image>().sprite;
        CanvasGroup canvasGroup = m_DraggingIcons[eventData.pointerId].AddComponent<CanvasGroup>();
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        canvasGroup.blocksRaycasts = true;
        if (dragOnSurfaces)
			m_DraggingPlanes[eventData.pointerId] = transform as RectTransform;
		else
			m_DraggingPlanes[eventData.pointerId] = canvas.transform as RectTransform;

		SetDraggedPosition(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (m_DraggingIcons[eventData.pointerId] != null)
			SetDraggedPosition(eventData);

		//发送实时位置到web
		string mousePosition = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
		// Position is sent as "x_y", for example "512_300", taken from Input.mousePosition.
		CUserInterface.userInterface.fnAIRoomDragUpDate(mousePosition);
	}


    public void OnEndDrag(PointerEventData eventData)
	{
        if (m_DraggingIcons[eventData.pointerId] != null)
        {
			Destroy(m_DraggingIcons[eventData.pointerId]);
        }
		if (ShareMethods.is3D) {
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		}

        if (eventData.pointerEnter != null)
        {
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raycastResults);
            // If the EventSystem finds more than one UI hit under a hovered drop, the method
            // returns before loading starts; a single hit or no hovered object proceeds.
            if (raycastResults.Count > 1) return;
        }
        if (!string.IsNullOrEmpty (guid))
            CUserInterface.fnSetLoading("1");
        m_DraggingIcons[eventData.pointerId] = null;
		if (!string.IsNullOrEmpty (guid)) {
			string ProductIDs = CSencesController.Instance.fnGetAIRoomData (guid).ProductIDs;
			// Empty entries are dropped. For example, "12,,34," splits into "12", "", "34", "" and
			// leaves ["12","34"].
			string[]productArr = ProductIDs.Split (',');
			List<string> productStrList = new List<string> ();
			productStrList.AddRange (productArr);
            productStrList.RemoveAll(n => string.IsNullOrEmpty(n));

            if (productStrList.Count>0)
				PCController.pcController.GetProductDetailController (productStrList, ProductCallBack);
			else
            {
                // A room with no product IDs shows a toast instead of requesting details.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前智能房间不可用", 0);
                CUserInterface.fnSetLoading("0");
            } 
		}
	}

	void ProductCallBack(bool state,GetProductDetailsResponseData data){
		// fnAIRoomDragEnd is only called after the request succeeds and the products are stored.
		// Any failure shows the server error or just clears the loading state.
		if (state && data.IsOperationSuccess) {
			if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas (data.Result.Products, false)) {
				CUserInterface.userInterface.fnAIRoomDragEnd (guid);
			} else {
				CUserInterface.fnSetLoading ("0");
			}
		} else {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS (data.ErrorMessage, 0);
			CUserInterface.fnSetLoading ("0");
		}
	}

    void SetDraggedPosition(PointerEventData eventData)
	{
		// While the pointer is over a RectTransform, the icon's plane follows it, so the icon lies
		// flat on the hovered element.
		if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
			m_DraggingPlanes[eventData.pointerId] = eventData.pointerEnter.transform as RectTransform;

		var rt = m_DraggingIcons[eventData.pointerId].GetComponent<RectTransform>();
		Vector3 globalMousePos;
		// The screen point is projected onto the plane; if the projection fails, the icon keeps
		// its last position and rotation.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlanes[eventData.pointerId], eventData.position, eventData.pressEventCamera, out globalMousePos))
		{
			rt.position = globalMousePos;
			rt.rotation = m_DraggingPlanes[eventData.pointerId].rotation;
		}
	}

	/// <summary>
	/// Returns the first T on go or its nearest ancestor, or null if none exists.
	/// </summary>
	static public T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		var comp = go.GetComponent<T>();

		if (comp != null)
			return comp;

		Transform t = go.transform.parent;
		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

}
