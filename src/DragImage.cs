/*
 * Floating furniture icon that the user drags into the room. ShowItem sets it up and can make it
 * follow the mouse from Update until the left button is released, which covers click-to-place. The
 * standard drag handlers cover ordinary dragging. Start, move and end are reported to the web
 * layer through CUserInterface, with separate 2D and 3D calls, and the guid takes precedence over
 * the numeric id. DragEndHide later hides the icon and raises OnDragEnd for items without a guid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 拖拽图片控件
/// </summary>
public class DragImage : MonoBehaviour, IBeginDragHandler, IDragHandler ,IEndDragHandler
{
    private int m_Id;
    
  
    private CanvasGroup group;
    /// <summary>
    /// 是否点击拖动
    /// </summary>
    public bool IsClcikHide
    {
        get
        {
            // Reports this object's activeSelf, not the state of dragimage.
            return this.gameObject.activeSelf;
        }
    }
    /// <summary>
    /// 拖动控件单例
    /// </summary>
    public static DragImage Instance;
    /// <summary>
    /// 绑定3D场景中的对象
    /// </summary>
    public GameObject dragimage;

    /// <summary>
    /// 是否可购买家具控件
    /// </summary>
    public Button buyBtn;

    /// <summary>
    /// beginDrag enables mouse-following in Update; endDrag stops it once the drop has been
    /// handled.
    /// </summary>
    private bool beginDrag;
    private bool endDrag;
    private bool canShow;
    public Action<int> OnDragEnd;

    private Image image;

	private string guid;

    void Awake() {
        // Whichever instance wakes last becomes Instance.
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        image = dragimage.GetComponent<Image>();
        group = dragimage.GetComponent<CanvasGroup>();
        buyBtn.onClick.AddListener(delegate
        {
            ZFTools.HideMarkLine();
            NoPermissionPanel.Instance.OpenOnlyForm();
            Hide();
        });
    }

    /// <summary>
    /// 显示家具控件
    /// </summary>
    /// <param name="id">推送家具ID.</param>
    /// <param name="sprite">控件图片.</param>
    /// <param name="state">是否可以绑定.</param>
    /// <param name="buyBtnState">是否可以购买.</param>
    public void ShowItem(int id, Sprite sprite, bool state, bool buyBtnState,string guid)
    {
        m_Id = id;
		this.guid = guid;
        dragimage.SetActive(true);
        image.sprite = sprite;
        transform.SetAsLastSibling();
        beginDrag = state;  //开始绑定控件
        canShow = buyBtnState;
        // Items that cannot be placed are tinted grey, about 0.56 per channel.
        image.color = canShow ? new Color(1, 1, 1, 1) : new Color(143f / 255, 143f / 255, 143f / 255, 1);
        // The buy button appears only when the item is not purchasable.
        buyBtn.gameObject.SetActive(!buyBtnState);
        endDrag = false;
    }

    public void End(bool flag)
    {
        endDrag = flag;
    }
    void Update()
    {
        if (beginDrag && !endDrag)
        {
            transform.position = Input.mousePosition;
            // Releasing the left button ends the follow mode with a null eventData, which
            // OnEndDrag handles by skipping the raycast check.
            if (!Input.GetMouseButton(0))
            {
                endDrag = true;
                OnEndDrag(null);
            }
        }
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
		if (ShareMethods.is3D) {
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
		}
	    transform.SetAsLastSibling();
        // Letting raycasts pass through the icon lets the scene beneath it receive hover and drop
        // events during the drag.
        group.blocksRaycasts = false;
        if (canShow)
        {
            if (!ShareMethods.is3D)
            {
                // The payload is the guid when present; otherwise it is the numeric id, for
                // example "42".
                string sendJson = !string.IsNullOrEmpty(guid)?guid: m_Id + "";//发送给h5中的家具ID
                CUserInterface.userInterface.fnDragProduce2DStart(sendJson);//发送到web
            }
            else
            {
                string sendJson = !string.IsNullOrEmpty(guid) ? guid : m_Id + "";//发送给h5中的家具ID
                CUserInterface.userInterface.fnDragProduce3DStart(sendJson);//发送到web
            }
        }
        endDrag = false;
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
        // 2D moves send "id_x_y" or "guid_x_y", for example "42_512_300"; 3D moves send only
        // "512_300".
        var sendJson = string.Format("{0}_{1}_{2}", m_Id, Input.mousePosition.x, Input.mousePosition.y);
		var sendJsonGUID = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);
       var point2D= string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
        if (canShow)
        {
            if (!ShareMethods.is3D)
                //发送到web
                CUserInterface.userInterface.fnMoveingProduce2D(!string.IsNullOrEmpty(guid)? sendJsonGUID : sendJson);
            else
            {
                CUserInterface.userInterface.fnMoveingProduce3D(point2D);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        endDrag = true;

        var sendJson = string.Format("{0}_{1}_{2}", m_Id, Input.mousePosition.x, Input.mousePosition.y);
		var sendJsonGUID = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);
        bool result = false;
        if (eventData!=null&&eventData.pointerEnter != null)
        {
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raycastResults);
            // More than one hit under the pointer marks the drop as landing on UI, so no end
            // message is sent and the icon hides.
            if (raycastResults.Count > 1) result= true;
        }

        // Non-placeable items, and drops on UI, always hide instead of notifying the web layer.
        if (canShow&& !result)
        {
            if (!ShareMethods.is3D)
                //发送到web
				CUserInterface.userInterface.fnDragProduce2DEnd(!string.IsNullOrEmpty (guid)? sendJsonGUID: sendJson);
            else
            {
				CUserInterface.userInterface.fnDragProduce3DEnd(!string.IsNullOrEmpty (guid)? sendJsonGUID: sendJson);
            }
        }
        else
        {
            Hide();
        }
        // Raycasts, camera rotation and cursor status are restored on every path through this
        // method.
        group.blocksRaycasts = true;
		if (ShareMethods.is3D) {
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		}
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
    }

    public void DragEndHide(bool state)
    {
        if (state == false)
        {
            // A false state hides the icon; OnDragEnd fires only for items identified by numeric
            // id.
            if (OnDragEnd != null && string.IsNullOrEmpty(guid))
                OnDragEnd(m_Id);
       
            Hide();
        }
    }

    public void Hide()
    {
        beginDrag = false;
        endDrag = false;
        dragimage.SetActive(false);
		// Releases the pause flag when the shared instance exists.
		if (ShareMethods.shareMethods != null) {
			ShareMethods.shareMethods.isPauseUnity = false;
		}
    }
}
