/*
 * Vertical version of the slide-in panel. Enabling snaps to Y and tweens to moveY; CloseWithAnmi
 * tweens back to Y and then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
public class PanelMoveYEvent : MonoBehaviour
{
    public float moveY;
    public float time = 0.2f;

    public float Y;

    private bool IsOpen = false;
    public void OnEnable()
    {
        IsOpen = true;
        transform.localPosition = new Vector3(transform.localPosition.x,Y, transform.localPosition.z);
        transform.DOLocalMoveY(moveY, time).SetEase(Ease.Flash);
    }
    public void CloseWithAnmi()
    {
        IsOpen = false;
        // An already inactive object gets no tween and is simply set inactive.
        if (this.gameObject.activeSelf)
        {
            gameObject.transform.DOLocalMoveY(Y, time).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // Enabling again during the slide sets IsOpen back to true, which keeps the panel
                // active.
                if (!IsOpen)
                    gameObject.SetActive(false);
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
