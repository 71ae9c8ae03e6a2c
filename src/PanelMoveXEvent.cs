/*
 * Slides a panel in along x each time it is enabled, snapping to X and tweening to moveX.
 * CloseWithAnmi slides it back to X and then deactivates it. A UiappearAnmiEvent on the same
 * object also fades out, over time plus 0.1 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class PanelMoveXEvent : MonoBehaviour
{
    public float moveX;
    public float time = 0.35f;

    public Ease inease = Ease.InCubic;
    public Ease outease = Ease.OutCubic;

    public float X;


    [HideInInspector]
    public bool IsOpen = false;
    public void OnEnable()
    {
        IsOpen = true;
        transform.localPosition = new Vector3(X, transform.localPosition.y, transform.localPosition.z);
        transform.DOLocalMoveX(moveX, time).SetEase(inease);
    }
    public void CloseWithAnmi()
    {
        IsOpen = false;
        if (GetComponent<UiappearAnmiEvent>() != null)
            GetComponent<UiappearAnmiEvent>().FadeClose(time + 0.1f);

        gameObject.transform.DOLocalMoveX(X, time).SetEase(outease).OnComplete(() =>
        {
            // Skipped if the panel was enabled again while sliding out.
            if (!IsOpen)
                gameObject.SetActive(false);
        });
    }
}
