/*
 * Shows a series of activity web pages in an embedded browser, one page at a time with its title.
 * InitTexture supplies parallel URL and title lists and shows the first entry. Each close-button
 * click advances CurrentIndex, and stepping past the last entry closes the panel. The button
 * appears once a navigation stops loading, or two seconds after Open through a per-frame Updater
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;
using System.Collections.Generic;

public class ShowActivityPanel : UIView
{
    public Button closeBtn;
    public RawImage raw;
    public Text titleText;
    public Browser brower;

    private  List<string> urlList;
    private List<string> activityTitle;

    private float elpise=0;

    private int currentIndex;
    /// <summary>
    /// Loads the entry only when value &lt; ActivityCout; otherwise it closes the panel, leaving
    /// the index at the 0 that Close sets. With 3 URLs, clicks show 1 and 2, and the third click
    /// closes.
    /// </summary>
    public int CurrentIndex
    {
        get { return currentIndex; }
        private set {
            if (value < ActivityCout)
            {
                brower.Url = urlList[value];
                titleText.text = activityTitle[value];
            }
            else
            {
                Close();
                return;
            }

            currentIndex = value; 
        }
    }

    int ActivityCout { get; set; }
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => {
            CurrentIndex++;
        });
        closeBtn.gameObject.SetActive(false);

        brower.onNavStateChange += () => {
            closeBtn.gameObject.SetActive(!brower.IsLoadingRaw);
        };
        elpise = 0;
    }

    public override void Open()
    {
        base.Open();
        Updater.Instance.AddFun(UpdateBtnState);
    }
    private void UpdateBtnState(float timer)
    {
        elpise += timer;
        if (elpise >= 2)
        {
            if (!closeBtn.gameObject.activeSelf)
            {
                closeBtn.gameObject.SetActive(true);
            }
            elpise = 0f;
            Updater.Instance.RemoveFun(UpdateBtnState);
        }
    }

    public void InitTexture(List<string> urls, List<string> titles)
    {
        urlList = urls;
        activityTitle = titles;
        brower.Url = urls[0];
        titleText.text = titles[0];
        ActivityCout = urlList.Count;
    }

    public override void Close()
    {
        currentIndex = 0;
        ActivityCout = 0;
        base.Close();
    }
}
