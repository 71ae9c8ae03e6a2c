/*
 * Hides a panel half a second after the pointer leaves it, unless by then the pointer is back over
 * it or EnterInTip has been set elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class BigShowEnterOrExit : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    public bool EnterIn = false;
    public bool EnterInTip = false;
    public GameObject Loading;
    public Image image;
    public void OnPointerEnter(PointerEventData eventData)
    {
        EnterIn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EnterIn = false;
        // Each exit starts its own coroutine; re-entering within 0.5 seconds sets EnterIn again,
        // so the pending check leaves the panel open.
        StartCoroutine(waitClose());
    }

    public IEnumerator waitClose()
    {
        yield return new WaitForSeconds(0.5f);
        try
        {
            if (this != null && this.gameObject != null && this.gameObject.activeSelf)
            {
                if (!EnterIn && !EnterInTip)
                {
                    // Closing runs the UiappearAnmiEvent animation if present, hides Loading and
                    // drops the sprite; any exception is swallowed.
                    if (this.GetComponent<UiappearAnmiEvent>() != null)
                    {
                        this.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                    }

                    if (Loading != null)
                    {
                        Loading.SetActive(false);
                    }

                    if (image != null)
                    {
                        image.sprite = null;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {

        }
    }
}
