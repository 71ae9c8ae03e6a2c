/*
 * One page button of a pager: clicking a number activates that page through PageContentManger, and
 * clicking "..." shows its mask and opens JumpPanel at the mouse, whose result either hides the
 * mask or jumps to the entered page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPage : MonoBehaviour
{
    UIPage currentGame;

    Image image;
    Text text;

    public Image GetImage
    {
        get
        {
            if (image == null)
            {
                // Looked up once and cached; a missing "Mask" child makes this throw.
                image = transform.Find("Mask").GetComponent<Image>();
            }
            return image;
        }
        private set
        {
            image = value;
        }
    }

    public Text GetText
    {
        get
        {
            if (text == null)
            {
                text = transform.Find("Text").GetComponent<Text>();
            }
            return text;
        }
        set
        {
            text = value;
        }
    }

    private void Start()
    {
        EventTriggerListener.Get(gameObject).onClick = ClickBack;
    }

    void ClickBack(GameObject go)
    {
        // The label is read from the second child and used to find the matching page.
        string index = transform.GetChild(1).GetComponent<Text>().text;
        UIPage page = PageContentManger.Instance.FindUIPageWithText(index);
        currentGame = page;

        if (index.Equals("..."))
        {
            GetImage.gameObject.SetActive(true);
            UIManger.Instance.OpenPanel<JumpPanel>().SetPosition(Input.mousePosition);
            UIManger.Instance.OpenPanel<JumpPanel>().Open(callback,PageContentManger.Instance.maxPageIndex);
            return;
        }

        if (page)
        {
            PageContentManger.Instance.ActivatUIPageImage(gameObject);
        }

    }
    void callback(int index)
    {
        // Zero or less means the jump was cancelled, so the mask shown on click is hidden again.
        if (index <= 0)
        {
            currentGame.GetImage.gameObject.SetActive(false);
            return;
        }
        PageContentManger.Instance.UpdateJumpNumber(index.ToString());
    }
}
