/*
 * Hover effect that spreads two optional transforms apart. Entering slides LeftObj left and
 * RightObj right by limit; leaving slides both back to their rest x. The rest positions are
 * captured once, on the first pointer event, so repeated hovers return to the same place instead
 * of drifting.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
public class ImageButtonAnimiEvent : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    public Transform LeftObj;
    public Transform RightObj;
    public float limit=1;
    public float speed=0.3f;

    private float Leftx;
    private float rightx;

    /// <summary>
    /// True until the first enter or exit; after that Leftx and rightx are never re-read. For
    /// example, a rest x of 10 with limit 1 always hovers to 9 and returns to 10.
    /// </summary>
    private bool firstin = true; 

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (LeftObj!=null)
        {
            if (firstin)
                Leftx = LeftObj.localPosition.x;
            LeftObj.DOLocalMoveX(Leftx-limit, speed).SetEase(Ease.InOutFlash);
        }
        if (RightObj != null)
        {
            if (firstin)
                rightx = RightObj.localPosition.x;
            RightObj.DOLocalMoveX(rightx + limit, speed).SetEase(Ease.InOutFlash);

        }
        
        if (firstin)
            firstin = false;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (LeftObj != null)
        {
            if (firstin)
                Leftx= LeftObj.localPosition.x;
            // If exit fires first, the stored rest becomes the current x and the object stays
            // there.
            LeftObj.DOLocalMoveX(Leftx, speed).SetEase(Ease.InOutFlash);

        }
        if (RightObj != null)
        {
            if (firstin)
                rightx = RightObj.localPosition.x;
            RightObj.DOLocalMoveX(rightx, speed).SetEase(Ease.InOutFlash);

        }
        
        if (firstin)
            firstin = false;

    }


    
}
