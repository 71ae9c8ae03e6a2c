using UnityEngine;

/// <summary>
/// The page buttons (UIPage children) of a pager: finds a button by its label, highlights the
/// chosen one, and jumps to a page typed in the jump panel.
/// </summary>
public class PageContentManger : MonoBehaviour
{
    public static PageContentManger Instance;

    public int maxPageIndex;

    private void Awake()
    {
        Instance = this;
    }

    public UIPage FindUIPageWithText(string label)
    {
        foreach (UIPage page in GetComponentsInChildren<UIPage>(true))
        {
            if (page.GetText.text == label)
            {
                return page;
            }
        }
        return null;
    }

    // Only the given button keeps its highlight.
    public void ActivatUIPageImage(GameObject pageObj)
    {
        foreach (UIPage page in GetComponentsInChildren<UIPage>(true))
        {
            page.GetImage.gameObject.SetActive(page.gameObject == pageObj);
        }
    }

    public void UpdateJumpNumber(string number)
    {
        UIPage page = FindUIPageWithText(number);
        if (page != null)
        {
            ActivatUIPageImage(page.gameObject);
        }
    }
}
