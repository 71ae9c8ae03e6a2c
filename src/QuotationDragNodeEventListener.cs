/*
 * Drags one product row between the room groups of the quotation panel. On begin, the row's
 * sibling index is stored, the row is lifted onto the panel's transform, and a 196 by 243 spacer
 * object is created there for the panel to place as a placeholder. While dragging, the panel works
 * out the target group and the insertion index from the pointer's y. On end, the spacer is
 * destroyed and the panel's DragNodeEnd moves the row, or the row goes back to its old group at
 * its old index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QuotationDragNodeEventListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public QuotationButtonNode Node;
    public QuotationProductNode OldParentNode;
    private int OldIndex = 0;
    public QuotationProductNode NewParnetNode;
    private int Index = -1;
    private GameObject SpaceObj;

    public void Awake()
    {
        // Relies on this listener sitting three transform levels below its QuotationProductNode.
        OldParentNode=transform.parent.parent.parent.GetComponent<QuotationProductNode>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Cleared on each new drag so that an index left from an earlier drag is not reused.
        Index = -1;
        OldIndex=Node.item.transform.GetSiblingIndex();
        Node.item.transform.SetParent(QuotationOrderPanel.Instance.transform);
        SpaceObj = new GameObject("spaceObj");
        SpaceObj.AddComponent<RectTransform>().sizeDelta=new Vector2(196, 243);
        SpaceObj.transform.SetParent(QuotationOrderPanel.Instance.transform); 
	}
    
    
    public void OnDrag(PointerEventData eventData)
    {
        NewParnetNode = QuotationOrderPanel.Instance.GetNodeDragPos(Node, Input.mousePosition.y, out Index,SpaceObj);
        Node.item.transform.position = new Vector3(Input.mousePosition.x+892, Input.mousePosition.y);
        RectTransform content =QuotationOrderPanel.Instance.content.GetComponent<RectTransform>();
        if (content!=null)
        {
            Vector3 tempPos = content.position;
            // Screen.height is an integer, so the division rounds down. With a height of 1080, the
            // zones are above y 864 and below y 216, and the content's world y moves by 10 per
            // drag event while its x is set to 0.
            if (Input.mousePosition.y > Screen.height / 5 * 4)
            {
                content.position = new Vector3(0, tempPos.y - 10, 0);
            }
            else if (Input.mousePosition.y < Screen.height / 5)
            {
                content.position = new Vector3(0, tempPos.y + 10, 0);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (SpaceObj!=null)
        {
            // DestroyImmediate removes the spacer now rather than at the end of the frame, so it
            // is already gone when the row is placed.
            GameObject.DestroyImmediate(SpaceObj);
        }
        if (NewParnetNode != null)
        {
            QuotationOrderPanel.Instance.DragNodeEnd(Node, NewParnetNode,OldParentNode,Index,OldIndex);
            // The new group becomes the origin for the next drag. Clearing NewParnetNode makes a
            // later drag that finds no target fall back to this group.
            OldParentNode = NewParnetNode;
            NewParnetNode = null;
        }
        else
        {
            Node.item.transform.SetParent(OldParentNode.productParent);
            Node.item.transform.SetSiblingIndex(OldIndex);
        }
    }
}
