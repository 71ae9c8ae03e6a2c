/*
 * Hover effect for one transform. On enter it rises by limit and scales to a uniform Scale; Exit
 * tweens it back to the y position and scale recorded on the first pointer event. Exit is public
 * so other code can reset the effect without a pointer event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
public class ImageButtonAnimiYEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Transform LeftObj;
    public float limit = 1;
    public float Scale = 1.1f;
    public float duration = 0.1f;

    private float Leftx;

    private bool firstin = true;
    private Vector3 firstScale = Vector3.one;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (LeftObj != null)
        {
            if (firstin)
            {
                Leftx = LeftObj.localPosition.y;
                firstScale = LeftObj.localScale;
                firstin = false;
            }
            // With a rest y of 0, limit 1 and Scale 1.1, the object tweens to y 1 and scale 1.1
            // over duration seconds.
            LeftObj.DOLocalMoveY(Leftx + limit, duration).SetEase(Ease.InOutFlash);
            LeftObj.DOScale(new Vector3(Scale, Scale, Scale), duration);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Exit();
    }
    public void Exit()
    {
        if (LeftObj != null && firstin)
        {
            Leftx = LeftObj.localPosition.y;
            firstScale = LeftObj.localScale;
            firstin = false;
        }
        LeftObj.DOLocalMoveY(Leftx, duration).SetEase(Ease.InOutFlash);
        LeftObj.DOScale(firstScale, duration);
        
    }
}
