/*
 * Shows a page in an embedded browser, with a URL built from
 * UnityToService.unityToService.OrderUrl plus "/about_us.html" each time the panel opens. A
 * handler on the browser's navigation-state event shows the loading image only while the browser
 * reports raw loading. Close hides the image so a load that did not finish does not leave it
 * showing.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
public class AbortUsPanel : UIView
{
    public Button closeBtn;
    public Text txtNoRecords;

    public ZenFulcrum.EmbeddedBrowser.Browser brower;

    public GameObject Loadimage;

    public override void Init()
    {
        // While the panel is active, the close button leaves through the PanelMoveXEvent slide
        // animation. When the panel is already inactive, it goes straight to the base close.
        closeBtn.onClick.AddListener(delegate
        {
            if (gameObject.activeSelf)
            {
                transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            }
            else
            {
                base.Close();
            }
        });

        brower.onNavStateChange += () =>
        {
            if (Loadimage != null)
            {
                if (brower.IsLoadingRaw)
                {
                    Loadimage.SetActive(true);
                }
                else
                {
                    if (Loadimage.activeSelf)
                    {
                        Loadimage.SetActive(false);
                    }
                }
            }
        };
    }


    public override void Open()
    {
        base.Open();
        brower.Url = UnityToService.unityToService.OrderUrl + "/about_us.html";
    }

    public override void Close()
    {
        base.Close();
        if (Loadimage != null)
        {
            if (Loadimage.activeSelf)
            {
                Loadimage.SetActive(false);
            }
        }
    }
}
