/*
 * Shows a lazily created, scene-persistent prompt panel with an embedded browser that loads an
 * enquiry form. Instance builds it from a prefab on first access. Open shows the main panel and
 * picks one of three content blocks by alert type, while OpenOnlyForm skips the main panel and
 * loads the form directly. Awake wires the buttons and browser events. A flag set by OpenOnlyForm
 * decides whether closing the form closes the whole panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DilitechUnityShare;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine.Networking;
using Newtonsoft.Json;
using DownTools = UnityEngine.Networking.DownloadHandlerTexture;

public class NoPermissionPanel : MonoBehaviour
{
    private static NoPermissionPanel instance;//单例引用

    public static NoPermissionPanel Instance      //公共访问器变量
    {
        get
        {
            //如果该私有变量为空，则实例化预制体
            if (instance == null)
            {
                // The first access loads the prefab from Resources, instantiates it and caches its
                // component, so later calls reuse the same object.
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/NoPermissionPanel")).GetComponent<NoPermissionPanel>();
                // Keeps the panel alive across scene loads, so the cached instance stays valid.
                DontDestroyOnLoad(instance);
            }
            return instance;        //返回单例组件指向的对象
        }
    }
    public Button closeBtn;
    public Button SureBtn;
    public GameObject MainPanel;

    public GameObject FormPanel;
    public Button CloseFormBtn;

    public GameObject SolutionFullContent;
    public GameObject TimeOutContent;
    public GameObject AddLicenceContent;
    public Browser brower;
    public GameObject Loadimage;

    public Text SetText;

    public Text TitleText;

    /// <summary>
    /// Set by OpenOnlyForm and cleared by Open and Close; it tells the form's close button whether
    /// a main panel is behind the form.
    /// </summary>
    bool OnlyShowForm = false;
    public void Awake()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        SureBtn.onClick.AddListener(() =>
        {
            FormPanel.SetActive(true);
            // The form URL is OrderUrl plus a fixed page path, with the current customer ID as a
            // query parameter.
            brower.Url = UnityToService.unityToService.OrderUrl + "/pagehtml/enquiryform.aspx?customerID=" + ZFTools.GetCustomerID();
        });
        CloseFormBtn.onClick.AddListener(() =>
        {
            if(FormPanel.activeSelf)
            {
                // In form-only mode the main panel was never shown, so the whole panel closes
                // instead of sliding away just the form.
                if (OnlyShowForm)
                    Close();
                else
                {
                    FormPanel.GetComponent<PanelMoveYEvent>().CloseWithAnmi();
                }
            }
        });
        brower.onNavStateChange += () => 
            {
                // A loaded page whose URL contains "closeCurWeb" lets the web form close this
                // panel.
                if(brower.IsLoaded && brower.Url.Contains("closeCurWeb"))
                {
                    Close();
                }
                // The loading image follows the browser's raw loading state on every navigation
                // change.
                if(brower.IsLoadingRaw)
                {
                    Loadimage.SetActive(true);
                }
                else
                {
                    if (Loadimage.activeSelf)
                        Loadimage.SetActive(false);
                }
            };
    }

    public void Open(int AlertType = 0)
    {
        OnlyShowForm = false;
        TimeOutContent.gameObject.SetActive(false);
        SolutionFullContent.gameObject.SetActive(false);
        AddLicenceContent.gameObject.SetActive(false);
        gameObject.SetActive(true);

        MainPanel.SetActive(true);
        // An AlertType other than 0, 1 or 2 leaves all three content blocks hidden and keeps the
        // previous title.
        switch(AlertType)
        {
            case 0:
                SolutionFullContent.gameObject.SetActive(true);
                // For example, a YeZhu identity gives "最多支持10个项目"; any other identity gives 3.
                int itemCount = ZFTools.PersonIdentity == CustomerIdentity.YeZhu ? 10 : 3;
                SetText.text = string.Format("当前为免费版，最多支持{0}个项目", itemCount);
                TitleText.text = "升级扩容";
                break;
            case 1:
                TimeOutContent.gameObject.SetActive(true);
                TitleText.text = "升级扩容";
                break;
            case 2:
                AddLicenceContent.gameObject.SetActive(true);
                TitleText.text = "添加工厂授权码";
                break;
        }
        
    }
    public void OpenOnlyForm()
    {
        OnlyShowForm = true;
        gameObject.SetActive(true);

        FormPanel.SetActive(true);
        brower.Url = UnityToService.unityToService.OrderUrl + "/pagehtml/enquiryform.aspx?customerID=" + ZFTools.GetCustomerID();
    }

   public void Close()
    {
        // Runs the hide animations on the root panel and both sub-panels, even when one of them
        // was not shown.
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        MainPanel.GetComponent<PanelMoveYEvent>().CloseWithAnmi();
        FormPanel.GetComponent<PanelMoveYEvent>().CloseWithAnmi();
        OnlyShowForm = false;
        if (Loadimage != null && Loadimage.activeSelf)
        {
            Loadimage.SetActive(false);
        }
    }

}
