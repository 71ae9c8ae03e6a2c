/*
 * Central UI manager: at Awake it collects every UIView below it, keyed by concrete type, and runs
 * their Init, so OpenPanel can return any panel by type. Start limits the frame rate, checks the
 * network and the app version, and on a first launch starts the device auto-login. A successful
 * login stores the user data, and the callback chain then loads categories, menu text and logos,
 * shows the home or identity panel, and offers to restore a temporary design. A failed login
 * clears the stored login and shows the sign-in panel. Scene-load events reset the UI when
 * returning from the design scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// UI管理器
/// </summary>
public class UIManger : MonoBehaviour
{
    /// <summary>
    /// Every UIView under this object, inactive ones included; CloseAll works through this array.
    /// </summary>
    private UIView[] uIViews;
    /// <summary>
    /// One view per concrete type; Awake's Add throws if two children share a type.
    /// </summary>
    private Dictionary<Type, UIView> dict = new Dictionary<Type, UIView>();
    /// <summary>
    /// When true, Start runs the auto-login flow; OnSceneLoaded sets it false when coming back from
    /// the design scene.
    /// </summary>
    public bool isFirstOpen = true;
    private string newVersionDownloadURL = string.Empty;

    private static UIManger _instance;
    public static UIManger Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Singleton: a second instance is destroyed at once, and Awake returns without replacing
    /// _instance.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;
        // Passing true also finds inactive panels, so hidden panels are registered and initialised
        // too.
        uIViews = transform.GetComponentsInChildren<UIView>(true);
        for (int i = 0; i < uIViews.Length; i++)
        {
            dict.Add(uIViews[i].GetType(), uIViews[i]);
            uIViews[i].Init();
        }

        //检查是否有设备编号,没有生成一个
        if (string.IsNullOrEmpty(ZFTools.GetDeviceID()) || ZFTools.GetDeviceID() != ZFTools.GetMyDeviceUniqueIdentifier())
        {
            // Rewrites the device ID when none is stored or the stored one differs from this
            // machine's identifier.
            ZFTools.SetDeviceID();
        }
        //初始化Dotween
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        //场景加载事件监听
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        // Both handlers are removed again in OnSceneUnLoaded, so OnSceneLoaded only runs for loads
        // before the first scene unload.
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnLoaded;
        
    }
    /// <summary>
    /// 检查版本回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    public void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {
        // Returns early once this manager is destroyed.
        if (this == null || (this.gameObject == null && ZFTools.IsCurrentScene(0)))
        {
            return;
        }
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                // A found version opens the update dialog with the version, notes, download URL
                // and forced flag; otherwise leftover installers are deleted.
                if (data.Result.HasFound)
                {
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    UIManger.Instance.OpenPanel<UpdatePanel>().OpenCheckVersion("有新版本(" + data.Result.LatestAppVersionInfo.Version + ") 是否更新？\n\n 更新内容：\n" + data.Result.LatestAppVersionInfo.Introduction, newVersionDownloadURL, data.Result.LatestAppVersionInfo.IsFocedUpgrade);
                    return;
                }
                else
                {
                    DesUpdate();
                }
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }
    /// <summary>
    /// Deletes .exe files in the update panel's download folder whose names contain the installer
    /// marker; any IO error ends the cleanup quietly.
    /// </summary>
    private static void DesUpdate()
    {
        try
        {
            //删除安装文件
            string downLoadPath = UIManger.Instance.OpenPanel<UpdatePanel>().GetDownloadsPath();
            if (!string.IsNullOrEmpty(downLoadPath))
            {
                {
                    string[] files = Directory.GetFiles(downLoadPath);
                    foreach (string file in files)
                    {
                        if (Path.GetExtension(file) == ".exe" && Path.GetFileName(file).Contains("CyleLix_Setup"))
                        {
                            File.Delete(file);
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
            return;
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        checkTemporary();
    }

    void Start()
    {
        // SystemInfo.graphicsMemorySize is in megabytes, so under 512 MB the frame cap is set to
        // 60 before it is applied.
        if (SystemInfo.graphicsMemorySize < 512)
        {
            ZFTools.FrapsLimit = 60;
        }
        Application.targetFrameRate = ZFTools.FrapsLimit;
        // Offline: shows an alert, uploads a diagnosis, and returns before the version check and
        // the login.
        if (!ZFTools.IsConnectInternet())
        {
            string message = @"当前没有连接网络，请联网后重新打开程序";
            PCController.pcController.showAlertMessage(message, 3.0f);

            //上传本地bug
            PCExampleClass pcEC = new PCExampleClass();
            pcEC.UploadAppDiagnosisForError("UIManager - Start Error: " + message);

            return;
        }
        // With no stored customer the sign-in panel opens, but the version check and auto-login
        // below still run.
        if (ZFTools.GetCustomerID() == 0)
        {
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        }
        PCController.pcController.checkVersion(myCheckVersionCallback);
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }
        // On a first launch all panels are closed and the stored single-item client is cleared
        // before auto-login; the loading panel is closed in the login callback.
        if (isFirstOpen)
        {
            CloseAll();
            ZFTools.SetSingleItemClientJsonStr("");
            ZFTools.OpenLoadingPanel("正在登录，请稍候....", true);
            PCController.pcController.personNewDeviceAutoLogin(myNewDeviceAutoLoginCallback);
        }

    }

    void myCallAPIGetIsLogEnabledCallback()
    {

        // Relies on myNewDeviceAutoLoginCallback having stored the user JSON before it called
        // callAPIGetIsLogEnabled.
        MutilDeviceLoginReponseResultData reponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(reponseData.ID, 0, "", CategorySuccessCallBack);
        PCController.pcController.GetClientMenuData();
        PCController.pcController.personCompanyLogos(GetLogosCallBack);
        ZFTools.SetCutomerIdentity(reponseData.IdentityType);
        if (ZFTools.IsCurrentScene(0))
        {
            this.OpenPanel<PersonHomePanel>().ReceivePersonInfo(reponseData);
            // A user with no identity type is sent to the identity panel, with the gift pack at
            // order 0; otherwise the gift pack goes to order 2 and the home panel opens.
            if (!reponseData.IdentityType.HasValue)
            {
                this.OpenPanel<CustomerIdentityPanel>().SetLogingState(4);
                this.OpenPanel<CustomerIdentityPanel>().Open();

                openCylelixGiftPack(!reponseData.IsReadRegisterCylelixGiftPack, reponseData.RegisterfromSource, 0);

            }
            else
            {
                openCylelixGiftPack(!reponseData.IsReadRegisterCylelixGiftPack, reponseData.RegisterfromSource, 2);
                this.OpenPanel<PersonHomePanel>().Open();
            }
        }
        checkTemporary();
    }

    public void myNewDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            // The customer ID and user JSON must be stored before the two requests below, whose
            // callbacks read them.
            ZFTools.SetCusotmerID(data.Result.ID);
            ZFTools.SetLoginD3UserDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(data.Result));
            ZFTools.IsProductModerTester = data.Result.IsProductModelQCTester;
            PCController.SetCurrentRangeType(data.Result);
            PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
            PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
        }
        else
        {
            // A failed login with a stored customer shows and uploads the error; with none, it
            // only opens sign-in.
            if (ZFTools.GetCustomerID() != 0)
            {
                logoffDisplayPanel(data.ErrorMessage);
            }
            else
            {
                logoffDisplayPanel(null);
            }
           
        }   
    }

    void Callback(bool state, GetClientMeunMateResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            // Stores the whole reply as JSON for the left menu, only on success.
            ZFTools.SaveLeftMenuTxt(Newtonsoft.Json.JsonConvert.SerializeObject(data));
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// 保存客户信息求
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void CustomerInfoCallBack(bool state, GetCustomerInfoReponseData data)
    {
        if (data.IsOperationSuccess && data.Result != null)
        {
            ZFTools.SetCustomerInfoDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(data));
        }
    }

    /// <summary>
    /// 品类数据需更新时调用此接口
    /// </summary>
    public void LoginSucessGetCommonData()
    {
        //获取品类设置到本地数据库
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        // Same requests as the login path, but keyed by the stored customer ID.
        PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, "", CategorySuccessCallBack);

        //获取左侧菜单文案（大众用户）
        PCController.pcController.GetClientMenuData();
        //获取logo
        PCController.pcController.personCompanyLogos(GetLogosCallBack);
    }

    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        // Writes to the local database only when the reply has at least one category.
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
        }
    }

    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data != null && data.ActionResult != null && data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    void GetLogosCallBack(bool state, CompanyMiniLogosReponseResultData data)
    {
        if (this == null || this.gameObject == null)
        {
            return;
        }
        // Starts one download per entry that ZFTools.CheckLogo returns; any other case, including
        // scenes other than 0, shows data.ErrorMessage.
        if (state && data.IsOperationSuccess && ZFTools.IsCurrentScene(0) && data.Result != null)
        {
            List<MiniLogosData> dataList = ZFTools.CheckLogo(data.Result);
            foreach (var item in dataList)
            {
                StartCoroutine(DownloadLogoData(item.CompanyID, item.LogoUrl));
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// Static, but run as a coroutine of this manager; on success saves the bytes under the company
    /// ID and the URL's file name, then lowers the pending-logo counter, which failed downloads
    /// leave unchanged.
    /// </summary>
    static IEnumerator DownloadLogoData(int id, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string fileName = Path.GetFileName(url);
            ZFTools.PathWay(id, fileName, www.bytes);
            ZFTools.GetCompanyLogoSuccess -= 1;
        }
    }

    public void logoffDisplayPanel(string message)
    {
        // Clears the stored customer ID, selected client, user JSON and login GUID before showing
        // sign-in.
        ZFTools.SetCusotmerID(0);
        ZFTools.SetCurSelectClientDataJsonStr(null);
        ZFTools.SetLoginD3UserDataJsonStr("");
        ZFTools.SetLoginGUID("");

        this.OpenPanel<SignInPanel>().Open();
        
        if (!string.IsNullOrEmpty(message))
        {
            PCController.pcController.showAlertMessage(message, 3f);

            //上传本地bug
            PCExampleClass pcEC = new PCExampleClass();
            pcEC.UploadAppDiagnosisForError("UIManager - logoffDisplayPanel Error: " + message);
        }
    }

    /// <summary>
    /// 场景加载回调
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="mode"></param>
    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Only reacts when the personal scene loads after leaving a design; it clears design and
        // save flags, closes all panels, and opens the home panel with its self tab clicked.
        if (scene.name == "Scene_Personal" && PCController.backExitDesign)
        {
            AutoSave.beginAutoSaveTime = false;
            ZFTools.CloseLoadingPanel();
            ZFTools.HideAlert();
            PCController.backExitDesign = false;
            isFirstOpen = false;
            PCController.isDesignBtnClick = false;
            PCController.saveStatus = 0;

            CloseAll();
            this.OpenPanel<PersonHomePanel>().Open();
            this.OpenPanel<PersonHomePanel>().clickSelfBtn();
        }
    }

    void OnSceneUnLoaded(UnityEngine.SceneManagement.Scene scene)
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= OnSceneUnLoaded;
    }

    /// <summary>
   /// 检查是否有临时数据
   /// </summary>
    public void checkTemporary()
    {
        // Only in scene 0: if a temporary design file exists, asks whether to restore it.
        if (ZFTools.IsCurrentScene(0))
        {
            FileInfo fi = new FileInfo(PCController.pcController.pcTemporaryPath);
            if (fi.Exists)
            {
                GlobalAlterPanel.Instance.Open(@"是否恢复到您刚才的设计?", "取消", "确定", "", alertMessageCallback);
            }
        }
    }

    void alertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            // Yes restores the design through a coroutine run on this manager; no deletes the
            // temporary file.
            StartCoroutine(PCController.pcController.OpenTemporary());
        }
        else
        {
            FileInfo fi = new FileInfo(PCController.pcController.pcTemporaryPath);
            if (fi.Exists)
            {
                fi.Delete();
            }
        }
    }

    /// <summary>
    /// 展示面板
    /// </summary>
    public T OpenPanel<T>() where T : UIView
    {
        // Does not open anything; returns the registered instance and throws KeyNotFoundException
        // for a type Awake did not find.
        return dict[typeof(T)] as T;
    }
    public void openCylelixGiftPack(bool isShow, MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType giftType, int levelNum)
    {
        // Offers the registration gift pack of that source once, until it is claimed or closed, at the given canvas order.
        if (isShow)
        {
            RegisterGiftPanel.giftType = giftType;
            RegisterGiftPanel.Instance.Open(null);
            RegisterGiftPanel.Instance.setLevel(levelNum);
        }
    }

    /// <summary>
    /// 关闭所有页面
    /// </summary>
    public void CloseAll()
    {
        // Calls Close on each registered panel in the order Awake found them.
        for (int i = 0; i < uIViews.Length; i++)
        {
            uIViews[i].Close();
        }
    }

    /// <summary>
    /// 销毁(移除)所有面板
    /// </summary>
    void OnDestroy()
    {
        dict.Clear();
    }
}
