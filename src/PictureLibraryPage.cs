/*
 * Pages a scrolling Content by moving its local y position in steps of PerScorll, one step per
 * page. Previous, next and the typed page number all go through ChangePage. ChangePage recounts
 * the active children, clamps the requested page, updates the input text and label, and sets
 * whether the buttons can be pressed. The pager hides itself when there is at most one page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureLibraryPage : MonoBehaviour
{

    public Button PreBtn, NextBtn;

    public Text ShowPageText;
    public InputField input;

    public Transform Content;//资源父物体

    public GameObject nophoto;

    /// <summary>
    /// One-based current page.
    /// </summary>
    int PageIndex = 1;//当前页
    int PageCount;
    public int PerNum=6;//每页个数
    /// <summary>
    /// Vertical distance Content moves per page.
    /// </summary>
    public float PerScorll=457;
    // Use this for initialization
    public void Start()
    {

        PreBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(() =>
        {
            // PageIndex may briefly go below 1 or above the count here; ChangePage clamps it.
            PageIndex--;
            ChangePage(PageIndex);

        }));
        NextBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(() =>
        {
            PageIndex++;
            ChangePage(PageIndex);

        }));
        // Text that is not a number restores the current page.
        input.onEndEdit.AddListener(delegate {
            int page;
            if (int.TryParse(input.text, out page))
                ChangePage(page);
            else
                ChangePage(PageIndex);
        });
    }

    /// <summary>
    /// 改变显示效果
    /// </summary>
    public void ChangePage(int index)
    {
        int j = 0;

        for (int i = 0; i < Content.childCount; i++)
        {
            if (Content.GetChild(i).gameObject.activeSelf)
                j++;
        }
        // Ceiling division: 13 active children with PerNum 6 gives 2 plus a remainder of 1, so 3
        // pages.
        PageCount = j / PerNum;
        if ((j % PerNum) > 0)
            PageCount++;
    
        // With at most one page, Content goes back to the top, and nophoto depends on childCount,
        // which includes inactive children.
        if (PageCount <= 1)//1页隐藏
        {
            this.gameObject.SetActive(false);
            Content.localPosition = new Vector3(Content.localPosition.x, 0, Content.localPosition.z);
            if (Content.childCount == 0)
                nophoto.SetActive(true);
            else
                nophoto.SetActive(false);
            return;

        }
        this.gameObject.SetActive(true);
        ShowPageText.text = "/" + PageCount.ToString() + "页";
       
        // Pages between 2 and PageCount-1 are used as given; for example, page 3 with PerScorll
        // 457 puts Content at y = 914.
        if(index>1&& index < PageCount)
        {
            

            PageIndex = index;
            input.text = PageIndex.ToString();
            Content.localPosition = new Vector3(Content.localPosition.x, ((index-1) * PerScorll), Content.localPosition.z);
        }
        else if(index>= PageCount)
        {
            PageIndex = PageCount;
            input.text = PageIndex.ToString();
            Content.localPosition = new Vector3(Content.localPosition.x, ((PageCount-1) * PerScorll), Content.localPosition.z);
        }
        else
        {
            PageIndex = 1;
            input.text = PageIndex.ToString();
            Content.localPosition = new Vector3(Content.localPosition.x, 0, Content.localPosition.z);
       }
        // Previous is disabled on the first page and next on the last.
        if(PageIndex==1)
            PreBtn.interactable=false ;
        else
            PreBtn.interactable = true;
        if (PageIndex == PageCount)
            NextBtn.interactable = false;
        else
            NextBtn.interactable = true;



    }
}
