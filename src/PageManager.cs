/*
 * Drives a numbered pagination bar made of two arrow buttons, a window of up to three page-number
 * buttons with first and last buttons and two dots beside them, and a jump field with a confirm
 * button. RefreshPageState must run first for each document, because it stores the page count and
 * the ChangePage callback that every click handler invokes without a null check. Start wires the
 * handlers. Each handler updates CurrentIndex, calls SetPageControllerState to redraw the bar from
 * CurrentIndex and PageCount, then reports the page through ChangePage. ResetPageControllerState
 * returns the bar to a page-one layout and zeroes the page count.
 */
using UnityEngine;
using UnityEngine.UI;


public class PageManager : MonoBehaviour
{
    /// <summary>
    /// One-based index of the shown page; the handlers keep it between 1 and PageCount, and it is
    /// hidden from the Inspector so that only code sets it.
    /// </summary>
    [HideInInspector]
    public int CurrentIndex = 1;
    public Button nextBtn;
    public Button preBtn;
    public Button FirstBtn;
    public GameObject Dot1;
    public Button CurrentPreBtn;
    public Button CurrentBtn;
    public Button CurrentNextBtn;
    public GameObject Dot2;
    public Button LastestBtn;
    public Text CurrentPreText;
    public Text CurrentText;
    public Text CurrentNextText;
    public Text LastestText;
    public InputField jumpPageField;
    public Button ConfirmBtn;

    /// <summary>
    /// Total number of pages, set by RefreshPageState and zeroed by ResetPageControllerState; while
    /// it is zero the next-style handlers cannot advance CurrentIndex.
    /// </summary>
    int PageCount;
    /// <summary>
    /// 页码改变
    /// </summary>
    public System.Action<int> ChangePage;
    /// <summary>
    /// 刷新页码,只在首次打开分享界面或者分享重新加载，分享新的文档
    /// </summary>
    public void RefreshPageState(int pageIndex, System.Action<int> changePage)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a call
        // that arrives after the bar is destroyed returns before touching its child objects.
        if (this == null)
        {
            return;
        }
        PageCount = pageIndex;
        ChangePage = changePage;
        CurrentIndex = 1;
        CurrentText.text = "1";
        CurrentNextText.text = "2";
        jumpPageField.text = "1";
		// Page one has nothing to its left, so the first button, the left dot and the
		// previous-number button are hidden for every page count.
		FirstBtn.gameObject.SetActive (false);
		Dot1.SetActive (false);
		CurrentPreBtn.gameObject.SetActive (false);
        // Layout by page count: 0 or 1 hides every control; 2 keeps only the next arrow, so
        // two-page documents are paged by arrows alone; 3 shows pages 1, 2 and a last button
        // labelled 3 with no dot because no page is skipped; more pages also show the right dot,
        // so 10 pages gives 1, 2, dot, 10.
        switch (PageCount)
        {
            case 0:
            case 1:
                nextBtn.gameObject.SetActive(false);
                preBtn.gameObject.SetActive(false);
                CurrentBtn.gameObject.SetActive(false);			
                CurrentNextBtn.gameObject.SetActive(false);
                LastestBtn.gameObject.SetActive(false);
				Dot2.SetActive (false);
                jumpPageField.gameObject.SetActive(false);
                break;
            case 2:
                nextBtn.gameObject.SetActive(true);
                preBtn.gameObject.SetActive(false);
                CurrentBtn.gameObject.SetActive(false);
                CurrentNextBtn.gameObject.SetActive(false);
                LastestBtn.gameObject.SetActive(false);
                Dot2.SetActive(false);
                jumpPageField.gameObject.SetActive(false);
                break;
            case 3:
                nextBtn.gameObject.SetActive(true);
                preBtn.gameObject.SetActive(false);
                CurrentBtn.gameObject.SetActive(true);
                CurrentNextBtn.gameObject.SetActive(true);
                LastestBtn.gameObject.SetActive(true);
                Dot2.SetActive(false);
                jumpPageField.gameObject.SetActive(true);
                LastestText.text = "3";
                break;
            default:
                nextBtn.gameObject.SetActive(true);
                preBtn.gameObject.SetActive(false);
                CurrentBtn.gameObject.SetActive(true);
                CurrentNextBtn.gameObject.SetActive(true);
                Dot2.SetActive(true);
                LastestBtn.gameObject.SetActive(true);
                jumpPageField.gameObject.SetActive(true);
                LastestText.text = PageCount.ToString();
                break;
        }

    }
    public void Start()
    {
        // The next arrow and the next-number button advance only while CurrentIndex + 1 stays
        // within PageCount, but they redraw and fire ChangePage even on the last page, so
        // ChangePage can receive an unchanged index.
        nextBtn.onClick.AddListener(() =>
        {
            if (CurrentIndex + 1 <= PageCount)
            {
                CurrentIndex++;
            }
            SetPageControllerState();
            ChangePage(CurrentIndex);
        });
        // The previous handlers stop at page 1 in the same way and still redraw and report the
        // page.
        preBtn.onClick.AddListener(() =>
        {
            if (CurrentIndex - 1 > 0)
            {
                CurrentIndex--;
            }
            SetPageControllerState();
            ChangePage(CurrentIndex);
        });
        // The first and last buttons set the index and call SetPageControllerState, so the
        // window is redrawn on these jumps.
        FirstBtn.onClick.AddListener(() =>
        {
            CurrentIndex = 1;
            SetPageControllerState();
            ChangePage(CurrentIndex);
        });
        CurrentPreBtn.onClick.AddListener(() =>
        {
            if (CurrentIndex - 1 > 0)
            {
                CurrentIndex--;
            }
            SetPageControllerState();
            ChangePage(CurrentIndex);
        });
        CurrentNextBtn.onClick.AddListener(() =>
        {
            if (CurrentIndex + 1 <= PageCount)
            {
                CurrentIndex++;
            }
            SetPageControllerState();
            ChangePage(CurrentIndex);
        });
        LastestBtn.onClick.AddListener(() =>
        {
            CurrentIndex = PageCount;
            SetPageControllerState();
            ChangePage(PageCount);
        });
        // Runs when editing ends. Empty text is ignored, and the current page only hides the
        // confirm button. A number of zero or less becomes 1, and a number above PageCount jumps
        // to the last page, so with 10 pages, 15 gives page 10 and -3 gives page 1. int.Parse
        // throws on text that is not an integer, so the field is expected to hold integers only.
        jumpPageField.onEndEdit.AddListener((a) =>
        {
            if (string.IsNullOrEmpty(jumpPageField.text))
            {
                return;
            }
            if (int.Parse(jumpPageField.text) == CurrentIndex)
            {
                ConfirmBtn.gameObject.SetActive(false);
                return;
            }
            if (int.Parse(jumpPageField.text) <= PageCount)
            {
                if (int.Parse(jumpPageField.text) <= 0)
                {
                    // Writing 1 back into the field makes the parse below yield 1, so the clamp is
                    // applied through the text.
                    jumpPageField.text = "1";
                }
                CurrentIndex = int.Parse(jumpPageField.text);
                SetPageControllerState();
                ChangePage(CurrentIndex);
            }
            else
            {
                CurrentIndex = PageCount;
                SetPageControllerState();
                ChangePage(PageCount);
            }
            ConfirmBtn.gameObject.SetActive(false);
        });
        // Confirm applies the same rules as the end-of-edit handler, so both paths reach the same
        // page for the same text.
        ConfirmBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(jumpPageField.text))
            {
                return;
            }
            if (int.Parse(jumpPageField.text) == CurrentIndex)
            {
                ConfirmBtn.gameObject.SetActive(false);
                return;
            }
            if (int.Parse(jumpPageField.text) <= PageCount)
            {
                if (int.Parse(jumpPageField.text) <= 0)
                {
                    jumpPageField.text = "1";
                }
                CurrentIndex = int.Parse(jumpPageField.text);
                SetPageControllerState();
                ChangePage(CurrentIndex);
            }
            else
            {
                CurrentIndex = PageCount;
                SetPageControllerState();
                ChangePage(PageCount);
            }
            ConfirmBtn.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 刷新页码，滑动左右时调用
    /// </summary>
    public void SetPageControllerState()
    {
        // Same destroyed-object guard as in RefreshPageState.
        if (this == null)
        {
            return;
        }
        // The first check wins, so with a single page (CurrentIndex 1 equal to PageCount) the next
        // arrow stays visible and the previous arrow hidden.
        if (CurrentIndex == 1)
        {
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(false);
        }
        else if (CurrentIndex == PageCount)
        {
            nextBtn.gameObject.SetActive(false);
            preBtn.gameObject.SetActive(true);
        }
        else
        {
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(true);
        }
        // The jump field is rewritten to the new page so that it mirrors navigation from any
        // control.
        jumpPageField.text = CurrentIndex.ToString();
        CurrentText.text = CurrentIndex.ToString();
        // Left side of the window by CurrentIndex. At 2 the previous-number button shows 1 unless
        // there are only two pages. At 3 the first button appears with no dot, because page 1 sits
        // next to page 2. From 4 on the dot marks skipped pages, so page 6 shows first, dot, 5, 6.
        switch (CurrentIndex)
        {
            case 1:
                FirstBtn.gameObject.SetActive(false);
                Dot1.SetActive(false);
                CurrentPreBtn.gameObject.SetActive(false);
                break;
            case 2:
                FirstBtn.gameObject.SetActive(false);
                Dot1.SetActive(false);
                if (PageCount == 2)
                {
                    CurrentPreBtn.gameObject.SetActive(false);
                }
                else
                {
                    CurrentPreBtn.gameObject.SetActive(true);
                    CurrentPreText.text = "1";
                }
                break;
            case 3:
				FirstBtn.gameObject.SetActive (true);
				Dot1.SetActive (false);
                CurrentPreBtn.gameObject.SetActive(true);
                CurrentPreText.text = "2";
                break;
            default:
				FirstBtn.gameObject.SetActive (true);
				Dot1.SetActive (true);
                CurrentPreBtn.gameObject.SetActive(true);
                CurrentPreText.text = (CurrentIndex - 1).ToString();
                break;
        }
        // Right side by the pages remaining after the current one, mirroring the left: 0 hides
        // all; 1 shows the next number unless there are two pages; 2 shows next and last with no
        // dot; 3 or more adds the dot. With 10 pages at page 6, 4 remain, giving 7, dot, last.
        // LastestText is not changed here and keeps the count written by RefreshPageState.
        switch (PageCount - CurrentIndex)
        {
            case 0:
                CurrentNextBtn.gameObject.SetActive(false);
                LastestBtn.gameObject.SetActive(false);
                Dot2.SetActive(false);
                CurrentNextText.text = null;
                break;
            case 1:
                if (PageCount == 2)
                {
                    CurrentNextBtn.gameObject.SetActive(false);
                }
                else
                {
                    CurrentNextBtn.gameObject.SetActive(true);
                    CurrentNextText.text = (CurrentIndex + 1).ToString();
                }

                LastestBtn.gameObject.SetActive(false);
                Dot2.SetActive(false);
                break;
            case 2:
                CurrentNextBtn.gameObject.SetActive(true);
                LastestBtn.gameObject.SetActive(true);
                Dot2.SetActive(false);
                CurrentNextText.text = (CurrentIndex + 1).ToString();
                break;
            default:
                CurrentNextBtn.gameObject.SetActive(true);
                LastestBtn.gameObject.SetActive(true);
                Dot2.SetActive(true);
                CurrentNextText.text = (CurrentIndex + 1).ToString();
                break;

        }
    }
    /// <summary>
    /// 重置页码状态
    /// </summary>
    public void ResetPageControllerState()
    {
        //文档，演示停止，重置页码控制器状态
        if (nextBtn != null && nextBtn.gameObject != null)
            nextBtn.gameObject.SetActive(true);
        // Each reference is checked first because a destroyed Unity object compares equal to null.
        // The layout restored matches a document of more than three pages shown at page 1, except
        // that the last label is cleared.
        if (preBtn != null && preBtn.gameObject != null)
            preBtn.gameObject.SetActive(false);
        if (FirstBtn != null && FirstBtn.gameObject != null)
            FirstBtn.gameObject.SetActive(false);
        if (Dot1 != null)
            Dot1.SetActive(false);
        if (CurrentPreBtn != null && CurrentPreBtn.gameObject != null)
            CurrentPreBtn.gameObject.SetActive(false);
        if (CurrentBtn != null && CurrentBtn.gameObject != null)
            CurrentBtn.gameObject.SetActive(true);
        if (CurrentNextBtn != null && CurrentNextBtn.gameObject != null)
            CurrentNextBtn.gameObject.SetActive(true);
        if (LastestBtn != null && LastestBtn.gameObject != null)
            LastestBtn.gameObject.SetActive(true);
        if (Dot2 != null)
            Dot2.SetActive(true);
        if (jumpPageField != null && jumpPageField.gameObject != null)
            jumpPageField.gameObject.SetActive(true);
        if (ConfirmBtn != null && ConfirmBtn.gameObject != null)
            ConfirmBtn.gameObject.SetActive(false);
        if (CurrentPreText != null)
            CurrentPreText.text = "1";
        if (CurrentText != null)
            CurrentText.text = "1";
        if (CurrentNextText != null)
            CurrentNextText.text = "2";
        if (LastestText != null)
            LastestText.text = null;
        if (jumpPageField != null)
            jumpPageField.text = "1";
        // A PageCount of 0 keeps the next handlers from moving until RefreshPageState supplies a
        // new count, while CurrentIndex returns to page 1.
        PageCount = 0;
        CurrentIndex = 1;
        if (jumpPageField != null)
            jumpPageField.text = "1";
    }

}
