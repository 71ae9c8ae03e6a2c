/*
 * Static helpers for a Unity client that keep small pieces of session and UI state in PlayerPrefs,
 * check user input with on-screen alerts, manage files and textures under
 * Application.persistentDataPath, and wrap server calls for favorites and logos. The stored
 * customer ID is the shared key: changing it clears the cached selected-client record and the
 * temporary text file, and reading that record drops it when it belongs to another customer.
 * Server wrappers usually open the loading panel before the request, then close it and report
 * through toasts and a caller callback when the response arrives. CheckLogo keeps the Logos folder
 * in line with a server list and records how many logos need downloading in GetCompanyLogoSuccess.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using System.Text.RegularExpressions;

/// <summary>
/// Stateless apart from the public static fields below, so every member is called through the type
/// and shares one process-wide copy of that state.
/// </summary>
public class ZFTools
{
    /// <summary>
    /// Starts true; SetYZAppMemberShipState overwrites it, and IsVip reports true only while this
    /// is false.
    /// </summary>
    public static bool IsMemberShipOn = true;
    /// <summary>
    /// Filled by SetCutomerIdentity; stays at the enum's default until that runs.
    /// </summary>
    public static CustomerIdentity PersonIdentity;
    public static bool IsProductModerTester = false;
    /// <summary>
    /// Stays at -1 until CheckLogo completes a non-empty check, which then stores the number of
    /// logos that are missing or changed.
    /// </summary>
    public static int GetCompanyLogoSuccess = -1;

    /// <summary>
    /// 验证手机号合法性
    /// </summary>
    /// <param name="str_telephone"></param>
    /// <returns></returns>
    public static bool ValidateionPhone(string str_telephone)
    {
        //  验证手机号合法性
        return new Regex("^[123456789]\\d{10}$").IsMatch(str_telephone);
    }

    /// <summary>
    /// A null value becomes default(CustomerIdentity), the enum member with value 0; any other int
    /// is cast without a range check.
    /// </summary>
    public static void SetCutomerIdentity(int? value)
    {
        PersonIdentity = value != null ? (CustomerIdentity)value.Value : default(CustomerIdentity);
    }

    /// <summary>
    /// First call on a fresh install stores 1 whatever status is passed; later only status 0 is
    /// written, so the flag can go from 1 to 0 but this method never sets it back to 1.
    /// </summary>
    public static void setShowWallSelectAlertStringStatus(int status)
    {
        if (PlayerPrefs.HasKey("WallSelectAlertString") && status == 0)
        {
            PlayerPrefs.SetInt("WallSelectAlertString", status);
        }
        else if (!PlayerPrefs.HasKey("WallSelectAlertString"))
        {
            PlayerPrefs.SetInt("WallSelectAlertString", 1);
        }
    }

    public static int getShowWallSelectAlertStringStatus()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so before the setter has run this reads
        // the same as the cleared state.
        return PlayerPrefs.GetInt("WallSelectAlertString");
    }

    /// <summary>
    /// Same one-way rule as the wall-select flag: a missing key is created as 1, and afterwards
    /// only 0 is accepted.
    /// </summary>
    public static void setMobileGuidStringStatus(int status)
    {
        if (PlayerPrefs.HasKey("MobileGuidString") && status == 0)
        {
            PlayerPrefs.SetInt("MobileGuidString", status);
        }
        else if (!PlayerPrefs.HasKey("MobileGuidString"))
        {
            PlayerPrefs.SetInt("MobileGuidString", 1);
        }
    }

    public static int getMobileGuidStringStatus()
    {
        return PlayerPrefs.GetInt("MobileGuidString");
    }

    /// <summary>
    /// Fas锚点设置功能引导拖拽锚点提示的状态(1显示引导提示 2已经隐藏 3意外情况， 只设置1次，其他不能修改)
    /// </summary>
    /// <param name="status"></param>
    public static void setMobileFasSetAnchorTipStringStatus(int status)
    {
        // The key can only be created with status 1; calling with 2 or 3 before that first call
        // writes nothing.
        if (!PlayerPrefs.HasKey("MobileFasSetAnchorTipString") && status == 1)//第一次设置 
        {
            PlayerPrefs.SetInt("MobileFasSetAnchorTipString", 1);
        }
        else if (status != 1 && PlayerPrefs.HasKey("MobileFasSetAnchorTipString") && status <= 3)//已经设置，修改
        {
            PlayerPrefs.SetInt("MobileFasSetAnchorTipString", status);
        }
    }

    /// <summary>
    /// 获取Fas锚点设置功能引导拖拽锚点提示的状态(1显示引导提示 2已经隐藏 3意外情况， 只设置1次，其他不能修改)
    /// </summary>
    /// <returns></returns>
    public static int getMobileFasSetAnchorTipStringStatus()
    {
        return PlayerPrefs.GetInt("MobileFasSetAnchorTipString");
    }

    /// <summary>
    /// Fas临时解决方案提示文字的状态(1显示引导提示 2已经隐藏 3意外情况，只设置1次，其他不能修改)
    /// </summary>
    /// <param name="status"></param>
    public static void setMobileFasGuidStringStatus(int status)
    {
        // Same create-with-1-then-change rule as the anchor tip flag, stored under its own key.
        if (!PlayerPrefs.HasKey("MobileFasGuidString") && status == 1)//第一次设置 
        {
            PlayerPrefs.SetInt("MobileFasGuidString", 1);
        }
        else if (status != 1 && PlayerPrefs.HasKey("MobileFasGuidString") && status <= 3)//已经设置，修改
        {
            PlayerPrefs.SetInt("MobileFasGuidString", status);
        }
    }

    /// <summary>
    /// 获取状态(1显示引导提示 2已经隐藏 3意外情况)
    /// </summary>
    /// <returns></returns>
    public static int getMobileFasGuidStringStatus()
    {
        return PlayerPrefs.GetInt("MobileFasGuidString");
    }

    /// <summary>
    /// One-way flag like the wall-select one: created as 1, later only 0 is written.
    /// </summary>
    public static void setMobileMatStringStatus(int status)
    {
        if (PlayerPrefs.HasKey("MobileMatString") && status == 0)
        {
            PlayerPrefs.SetInt("MobileMatString", status);
        }
        else if (!PlayerPrefs.HasKey("MobileMatString"))
        {
            PlayerPrefs.SetInt("MobileMatString", 1);
        }
    }

    public static int getMobileMatStringStatus()
    {
        return PlayerPrefs.GetInt("MobileMatString");
    }

    /// <summary>
    /// One-way flag: created as 1 on the first call, then can only be set to 0.
    /// </summary>
    public static void setFirstDesignStatus(int status)
    {
        if (PlayerPrefs.HasKey("FirstDesignStatus") && status == 0)
        {
            PlayerPrefs.SetInt("FirstDesignStatus", status);
        }
        else if (!PlayerPrefs.HasKey("FirstDesignStatus"))
        {
            PlayerPrefs.SetInt("FirstDesignStatus", 1);
        }
    }

    public static int getFirstDesignStatus()
    {
        return PlayerPrefs.GetInt("FirstDesignStatus");
    }

    /// <summary>
    /// Stored as given, without checking the format; IsCorrectEmialAddress is the separate check.
    /// </summary>
    public static void setCADEmailAddress(string email)
    {
        PlayerPrefs.SetString("CADEmailAddress", email);
    }

    public static string getCADEmailAddress()
    {
        return PlayerPrefs.GetString("CADEmailAddress");
    }

    public static void setSolutionNum(int num)
    {
        PlayerPrefs.SetInt("SolutionNum", num);
    }

    public static int getSolutionNum()
    {
        return PlayerPrefs.GetInt("SolutionNum");
    }

    /// <summary>
    /// Create-with-1-then-change rule: status 1 only creates the key, and statuses up to 3 other
    /// than 1 update it afterwards.
    /// </summary>
    public static void setMobileAnchorFirstResetStatus(int status)
    {
        if (!PlayerPrefs.HasKey("MobileAnchorFirstReset") && status == 1)//第一次设置 
        {
            PlayerPrefs.SetInt("MobileAnchorFirstReset", 1);
        }
        else if (status != 1 && PlayerPrefs.HasKey("MobileAnchorFirstReset") && status <= 3)//已经设置，修改
        {
            PlayerPrefs.SetInt("MobileAnchorFirstReset", status);
        }
    }

    public static int getMobileAnchorFirstResetStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstReset");
    }

    /// <summary>
    /// Same create-with-1-then-change rule as MobileAnchorFirstReset, under its own key.
    /// </summary>
    public static void setMobileAnchorFirstDrawEndStatus(int status)
    {
        if (!PlayerPrefs.HasKey("MobileAnchorFirstDrawEnd") && status == 1)//第一次设置 
        {
            PlayerPrefs.SetInt("MobileAnchorFirstDrawEnd", 1);
        }
        else if (status != 1 && PlayerPrefs.HasKey("MobileAnchorFirstDrawEnd") && status <= 3)//已经设置，修改
        {
            PlayerPrefs.SetInt("MobileAnchorFirstDrawEnd", status);
        }
    }

    public static int getMobileAnchorFirstDrawEndStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstDrawEnd");
    }

    /// <summary>
    /// Same create-with-1-then-change rule, under the MobileAnchorFirstSet key.
    /// </summary>
    public static void setMobileAnchorFirstSetStatus(int status)
    {
        if (!PlayerPrefs.HasKey("MobileAnchorFirstSet") && status == 1)//第一次设置 
        {
            PlayerPrefs.SetInt("MobileAnchorFirstSet", 1);
        }
        else if (status != 1 && PlayerPrefs.HasKey("MobileAnchorFirstSet") && status <= 3)//已经设置，修改
        {
            PlayerPrefs.SetInt("MobileAnchorFirstSet", status);
        }
    }

    public static int getMobileAnchorFirstSetStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstSet");
    }

    /// <summary>
    /// 解决客户端无法关闭问题  存放App/Person/temporary.txt
    /// </summary>
    public static string GetTemporaryTxtPath()
    {
        // Only builds the path; nothing here creates the APP/Person folder or the file.
        string path = Application.persistentDataPath + "/APP/Person/temporary.txt";
        return path;
    }

    /// <summary>
    /// Does nothing when the file is missing, so it can be called repeatedly.
    /// </summary>
    public static void deleteTemporyTxt()
    {
        FileInfo file = new FileInfo(GetTemporaryTxtPath());
        //删除这个文件
        if (file.Exists)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Order matters: the old ID is still stored while the cleanup runs, and the new ID is written
    /// only at the end.
    /// </summary>
    public static void SetCusotmerID(int value)
    {
        // Clears the local database's login information on every call, even when the same ID is
        // set again.
        PCDatabase.pcDatabase.ClearLogInfo();
        var customerId = GetCustomerID();
        // A stored ID of 0 means no previous customer, so nothing is cleared on the first login.
        if (customerId != 0 && customerId != value)
        {
            DeleteCurSelectClientData();
            deleteTemporyTxt();
        }

        // The getter checks the cached record against the still-stored old ID; the explicit check
        // against value below also drops a record that belongs to neither customer.
        var clientDataStr = GetCurSelectClientDataJsonStr();
        if (clientDataStr != null && clientDataStr.CustomerID != 0 && clientDataStr.CustomerID != value)
        {
            SetCurSelectClientDataJsonStr(null);
        }
        PlayerPrefs.SetInt("CustomerID", value);
    }

    public static int GetCustomerID()
    {
        return PlayerPrefs.GetInt("CustomerID");
    }

    public static string GetNowTime()
    {
        // Produces for example "2024-01-31  09:05:00", with two spaces between date and time.
        return System.DateTime.Now.ToString("yyyy-MM-dd") + "  " + System.DateTime.Now.ToString("HH:mm:ss");
    }

    public static void SetLoginGUID(string value)
    {
        PlayerPrefs.SetString("LoginGUID", value);
    }

    /// <summary>
    /// Returns an empty string when no login GUID has been stored.
    /// </summary>
    public static string GetLoginGUID()
    {
        return PlayerPrefs.GetString("LoginGUID");
    }

    public static bool IsConnectInternet()
    {
        // Only local-network reachability counts, so a device on carrier data gets false here.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SetCurSelectClientDataJsonStr(ClientsResponseData data)
    {
        // A null record is stored as an empty string, which the getter treats as no record.
        string str = "";
        if (data != null)
        {
            str = JsonConvert.SerializeObject(data);
        }
        PlayerPrefs.SetString("CurSelectClientDataJsonStr", str);
    }
    /// <summary>
    /// 永久存储，直到一开始
    /// </summary>
    /// <returns></returns>
    public static ClientsResponseData GetCurSelectClientDataJsonStr()
    {
        // Clears the stored JSON as a side effect when its CustomerID is non-zero and differs from
        // the stored customer ID; a record with CustomerID 0 is returned for any customer.
        string str = PlayerPrefs.GetString("CurSelectClientDataJsonStr");
        ClientsResponseData data = null;
        if (!string.IsNullOrEmpty(str))
        {
            data = JsonConvert.DeserializeObject<ClientsResponseData>(str);
            if (data.CustomerID != 0 && data.CustomerID != GetCustomerID())
            {
                data = null;
                SetCurSelectClientDataJsonStr(null);
            }
        }
        return data;
    }

    public static void SetSingleItemClientJsonStr(string value)
    {
        PlayerPrefs.SetString("SingleItemClientJsonStr", value);
    }

    public static string GetSingleItemClientJsonStr()
    {
        return PlayerPrefs.GetString("SingleItemClientJsonStr");
    }


    /// <summary>
    /// Removes the key entirely, where SetCurSelectClientDataJsonStr(null) keeps it with an empty
    /// value; both read back as null.
    /// </summary>
    public static void DeleteCurSelectClientData()
    {
        PlayerPrefs.DeleteKey("CurSelectClientDataJsonStr");
    }

    // 获取完整唯一标识符 + MAC地址
    public static string GetMyDeviceUniqueIdentifier()
    {
        // The result is the device identifier followed directly by the MAC text with no separator,
        // and it is empty of MAC when no adapter gives an address.
        string deviceUniqueIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        string ipMacString = GetMyPCMACAddress();
        return deviceUniqueIdentifier + ipMacString;
    }

    //保存本机设备标识
    public static void SetDeviceID()
    {
        // Computed once and kept; GetDeviceID returns an empty string until this has run.
        var a = GetMyDeviceUniqueIdentifier();
        PlayerPrefs.SetString("DeviceIDStr", a);

    }

    /// <summary>
    /// 得到本机MAC地址
    /// </summary>
    /// <returns></returns>
    static string GetMyPCMACAddress()
    {
        // Takes the address of the first adapter whose physical address is non-empty; an adapter
        // that returns an empty address is skipped, and one that throws is ignored.
        NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();//获取所有网络设备
        string sMac = String.Empty;

        foreach (NetworkInterface ni in nis)
        {
            if (sMac == string.Empty)//取第一块网卡MAC地址
            {
                try
                {
                    // PhysicalAddress.ToString gives the hex digits without separators.
                    sMac = ni.GetPhysicalAddress().ToString();
                }
                catch (Exception)
                {
                }
            }
        }
        return sMac;
    }

    public static string GetDeviceID()
    {
        return PlayerPrefs.GetString("DeviceIDStr");
    }


    public static string GetIPAddress()
    {
        return "0.0.0.0";
    }

    /// <summary>
    /// Holds serialized user data as text; parsing is left to the caller.
    /// </summary>
    public static void SetLoginD3UserDataJsonStr(string value)
    {
        PlayerPrefs.SetString("LoginD3UserDataJsonStr", value);
    }

    public static string GetLoginD3UserDataJsonStr()
    {
        return PlayerPrefs.GetString("LoginD3UserDataJsonStr");
    }

    public static void SetCustomerInfoDataJsonStr(string value)
    {
        PlayerPrefs.SetString("CustomerInfoDataJsonStr", value);
    }

    public static string GetCustomerInfoDataJsonStr()
    {
        return PlayerPrefs.GetString("CustomerInfoDataJsonStr");
    }

    /// <summary>
    /// Integer check: on a parse failure or a value outside [minValue, maxValue] it shows a
    /// three-second alert, clears the field and returns false. For limits 1 and 100, "150" fails
    /// and "abc" fails, both leaving the field empty.
    /// </summary>
    public static bool JudgeInput(InputField input, long minValue, long maxValue)    // 输入验证方法  
    {
        long inputValue;
        if (long.TryParse(input.text, out inputValue))       //如果可以转换为整数  
        {
            if (inputValue < minValue || inputValue > maxValue)         //如果不在允许范围内  
            {
                string str = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
                PCController.pcController.showAlertMessage(str, 3);
                input.text = string.Empty;
                return false;
            }
            return true;
        }
        else
        {
            string str = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
            PCController.pcController.showAlertMessage(str, 3);
            input.text = string.Empty;
            return false;
        }
    }

    /// <summary>
    /// 安装尺寸限制判定
    /// </summary>
    public static bool JudgeInput(InputField input, double minValue, double maxValue, string alertTypeStr)    // 输入验证方法  
    {
        if (string.IsNullOrEmpty(input.text))
        {
            string str = string.Format(string.Format("{0}:请输入{1}-{2}之间的数", alertTypeStr, minValue, maxValue));
            PCController.pcController.showAlertMessage(str, 3);
            return false;
        }
        double inputValue;
        // double.TryParse uses the current culture, so the decimal separator follows the device
        // settings.
        if (double.TryParse(input.text, out inputValue))       //如果可以转换为数值  
        {
            if (inputValue < minValue || inputValue > maxValue)         //如果不在允许范围内  
            {
                string str = string.Format(string.Format("{0}:请输入{1}-{2}之间的数", alertTypeStr, minValue, maxValue));
                PCController.pcController.showAlertMessage(str, 3);
                input.text = string.Empty;
                return false;
            }

            return true;
        }
        else
        {
            string str = string.Format(string.Format("{0}:请输入{1}-{2}之间的数", alertTypeStr, minValue, maxValue));
            PCController.pcController.showAlertMessage(str, 3);
            return false;
        }
    }
    /// <summary>
    /// 安装尺寸限制判定
    /// </summary>
    public static bool JudgeInput(InputField input, double minValue, string alertTypeStr)    // 输入验证方法  
    {
        double inputValue;

        if (double.TryParse(input.text, out inputValue))       //如果可以转换为数值  
        {
            if (inputValue < minValue)         //如果小于最小值  
            {
                string str = string.Format(string.Format("{0}:请输入大于等于{1}的数", alertTypeStr, minValue));
                PCController.pcController.showAlertMessage(str, 3);
                input.text = string.Empty;
                return false;
            }

            return true;
        }
        else
        {
            string str = string.Format(string.Format("{0}:请输入大于等于{1}的数", alertTypeStr, minValue));
            PCController.pcController.showAlertMessage(str, 3);
            return false;
        }
    }
    /// <summary>
    /// 获取房间高度
    /// </summary>
    public static double RoomHeight(string roomGuid)
    {
        // Multiplies the height from ShareMethods by 1000 with no fallback, so a room that yields
        // 0 gives 0 here.
        return ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(roomGuid)) * 1000d;
    }

    /// <summary>
    /// Uses the currently clicked room; a product of zero or less falls back to 2800, for example
    /// when the room data gives no height.
    /// </summary>
    public static double RoomHeight()
    {
        var height = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID)) * 1000f;
        if (height <= 0)
        {
            return 2800;
        }
        return height;
    }


    /// <summary>
    /// 射线判断 UI
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    public static List<RaycastResult> GetRaycastHitCout(PointerEventData eventData)
    {
        // 射线碰撞检测设置
        var results = new List<RaycastResult>();  // 用于存储射线碰撞结果  
        EventSystem.current.RaycastAll(eventData, results);   // 发射射线  
        return results;
    }

    /// <summary>
    /// 销售案例第一张图
    /// </summary>
    public static string SolutionMainPhoto()
    {
        // Returns the GUID of the first texture flagged as main photo, or an empty string when the
        // list is empty or none is flagged. currentProgramData and its texture list must be
        // non-null.
        string mainPhotoGUID = string.Empty;
        if (ShareMethods.currentProgramData.solutionTextures.Count <= 0)
        {
            return mainPhotoGUID;
        }
        else
        {
            D3ProductScreenshotRelationshipDto mainP;
            for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
            {
                mainP = ShareMethods.currentProgramData.solutionTextures[i];
                if (mainP.isMainPhoto)
                {
                    mainPhotoGUID = mainP.gUID;
                    break;
                }
            }
        }
        return mainPhotoGUID;
    }
    /// <summary>
    /// 加载sprite
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Sprite LoadSprite(string name, string type = "2D")
    {
        // Looks under Resources/PC/<type>/<name>, for example PC/2D/icon for the default type;
        // Resources.Load returns null when nothing matches.
        return Resources.Load<Sprite>("PC/" + type + "/" + name);
    }
    /// <summary>
    /// 弹出信息提示
    /// </summary>
    /// <param name="text"></param>
    public static void AlertTips(string text, float timer = 1f)
    {
        //  检查gameobject是否被删除
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(text, timer);
        }
    }
    /// <summary>
    /// 隐藏AlertTips
    /// </summary>
    public static void HideAlert()
    {
        //  检查gameobject是否被删除
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }
    }

    /// <summary>
    /// 获取当前 鼠标 点击位置的UI 名称
    /// </summary>
    /// <returns></returns>
    public static GameObject CurrentClickUIName()
    {
        #region 当前点击的UI
        //实例化点击事件
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        //将点击位置的屏幕坐标赋值给点击事件
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        //向点击处发射射线
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count > 0)
        {
            if (results[0].gameObject != null)
            {
                return results[0].gameObject;
            }
        }
        #endregion
        return null;
    }
    /// <summary>
    /// 判断当前场景
    /// </summary>
    /// <returns></returns>
    public static bool IsCurrentScene(int levele)
    {
        // Compares build indexes, so the result follows the scene order in the build settings
        // rather than scene names.
        return SceneManager.GetActiveScene().buildIndex == levele;
    }

    /// <summary>
    /// 根据类型 输出图片类型字符串
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string ReturnImageType(int type)
    {
        string returnStr = string.Empty;
        switch (type)
        {
            case 1:
                returnStr = "预览图";
                break;
            case 2:
                returnStr = "高清图";
                break;
            case 3:
                returnStr = "全景图";
                break;
            case 4:
                returnStr = "4k图";
                break;
            case 5:
                returnStr = "全屋漫游";
                break;
            default:
                break;
        }


        return returnStr;
    }

    /// <summary>
    /// 打开loading
    /// </summary>
    /// <param name="message"></param>
    /// <param name="showLittleTip"></param>
    public static void OpenLoadingPanel(string message = "", bool showLittleTip = true)
    {
        //  检查gameobject是否被删除
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            if (string.IsNullOrEmpty(message))
            {
                LoadingPanel.loadingPanel.openLoading();
            }
            else
            {
                LoadingPanel.loadingPanel.openLoading(message, showLittleTip);
            }
        }
    }
    /// <summary>
    /// Every server wrapper below calls this from its response callback, so a missing or inactive
    /// panel just skips the close.
    /// </summary>
    public static void CloseLoadingPanel()
    {
        //  检查gameobject是否被删除
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }


    /// <summary>
    /// When the file exists, empty content is not written, and the left menu is told to reload only
    /// when build index 1 is active; when the file is missing, the content is written even if empty
    /// and no reload is triggered.
    /// </summary>
    public static void SaveLeftMenuTxt(string content)
    {
        string path = PCController.clientMenuPath;
        if (File.Exists(path))
        {
            byte[] contentBytes = Encoding.UTF8.GetBytes(content);
            if (contentBytes.Length > 0)
            {
                FileWrite(path, contentBytes);
            }
            if (IsCurrentScene(1))
            {
                UIBaseManger.GetWindow<LeftMenuManger>().ReadSuccess();
            }
        }
        else
        {
            FileInfo info = new FileInfo(path);
            byte[] contentBytes = Encoding.UTF8.GetBytes(content);
            FileWrite(path, contentBytes);
        }
    }

    /// <summary>
    /// File.WriteAllBytes replaces any existing file; exceptions such as a missing folder are
    /// swallowed, so a failed write leaves no trace for the caller.
    /// </summary>
    public static void FileWrite(string path, byte[] bytes)
    {
        string dir = path.Split(':')[0];

        try
        {
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception)
        {
        }
    }

    public static string Verison
    {
        get
        {
            return Application.version;
        }
    }

    public static void SetMobileVerison(string mobileVer)
    {
        PlayerPrefs.SetString("MobileVerison", mobileVer);
    }

    public static string GetMobileVerison()
    {
        return PlayerPrefs.GetString("MobileVerison");
    }

    public static int InterVersion
    {
        get
        {
            // Drops the dots and parses the rest, so "1.2.3" becomes 123 and "1.10.0" becomes
            // 1100; a version with non-digit characters makes int.Parse throw.
            return int.Parse(Verison.Replace(".", ""));
        }
    }

    public static void SetMobileInterVersion(int mobileInterVersion)
    {
        PlayerPrefs.SetInt("MobileInterVersion", mobileInterVersion);
    }

    public static int GetMobileInterVersion()
    {
        return PlayerPrefs.GetInt("MobileInterVersion");
    }

    /// <summary>
    /// Updates the in-memory flag and persists the expiry text in one step; only the expiry
    /// survives a restart.
    /// </summary>
    public static void SetYZAppMemberShipState(string timer, bool isShipOn)
    {
        IsMemberShipOn = isShipOn;
        SetMemberShipExpireDate(timer);
    }

    public static void SetMemberShipExpireDate(string value)
    {
        PlayerPrefs.SetString("MemberShipExpireDate", value);
    }

    /// <summary>
    /// Reads the same MemberShipExpireDate key that SetMemberShipExpireDate writes.
    /// </summary>
    public static string GetLicenseExpireDate()
    {
        return PlayerPrefs.GetString("MemberShipExpireDate");
    }

    public static bool IsVip
    {
        // True exactly when IsMemberShipOn is false.
        get { return IsMemberShipOn == false; }
    }




    /// <summary>
    /// 隐藏标准线和绘制状态
    /// </summary>
    public static void HideMarkLine()
    {
        // Clearing these two references drops the selected standard line and the tapped room
        // object, so the next input starts with nothing selected.
        DrawLineTo2D.current.currentDrawLine2DProductObj = null;
        DrawRoomScript.drawRoomScript.ontapGObj = null;
    }

    /// <summary>
    /// 读取json 配置文件的下拉列表
    /// </summary>
    /// <param name="proviceList"></param>
    /// <param name="cityList"></param>
    /// <param name="countryList"></param>
    public static void GetAddressFromJson(Dropdown proviceList, Dropdown cityList, Dropdown countryList)
    {
        // proviceDic maps province to city to a list of counties; the three dropdowns are rebuilt
        // in that order.
        var proviceDic = RoomStyleAndType.Instance.proviceDic;

        proviceList.ClearOptions();
        var mProviceDropdownData = new List<string>();
        foreach (var item in proviceDic.Keys)
        {
            mProviceDropdownData.Add(item);
        }
        proviceList.AddOptions(mProviceDropdownData);

        cityList.ClearOptions();
        var mCityDropdownData = new List<string>();
        // After refilling, the caption shows the first province, so the city list is built for
        // that province and the county list for its first city. An empty dictionary makes these
        // lookups throw.
        foreach (var item in proviceDic[proviceList.captionText.text].Keys)
        {
            mCityDropdownData.Add(item);
        }
        cityList.AddOptions(mCityDropdownData);

        var mCountryDropdownData = proviceDic[proviceList.captionText.text][cityList.captionText.text];
        countryList.ClearOptions();
        countryList.AddOptions(mCountryDropdownData);
    }

    /// <summary>
    /// 文件夹  管理目录
    /// </summary>
    public static string GeneralPath
    {
        // Root folder for per-user files; the logo cache lives under its Logos subfolder.
        get { return Application.persistentDataPath + "/APP/Person"; }
    }

    #region 获取本机外网IP
    /// <summary>
    /// 获取本机外网IP
    /// </summary>
    /// <returns></returns>
    public static string GetExtenalIpAddress_0()
    {
        // This text is returned when the request or the parsing fails.
        string ip = "未获取到外网ip";
        try
        {
            WebClient web = new WebClient();
            web.Encoding = Encoding.Default;
            string temp = web.DownloadString("http://1111.ip138.com/ic.asp");
            web.Dispose();
            // Takes the text between the first '[' and the first ']'; for "a[xyz]b", start is 1
            // and end is 5, so Substring(2, 3) gives "xyz".
            int start = temp.IndexOf("[");
            int end = temp.IndexOf("]");
            ip = temp.Substring(start + 1, end - 1 - start);
        }
        catch (Exception)
        {
        }
        return ip;
    }
    /// <summary>
    /// 获取本机外网IP
    /// </summary>
    /// <returns></returns>
    public static string GetExtenalIpAddress()
    {
        // Returns the first dotted number group whose first part has two or three digits, an empty
        // string when the reply has none, and null when the request throws.
        using (WebClient wc = new WebClient())
        {

            try
            {
                wc.Credentials = CredentialCache.DefaultCredentials;
                byte[] data = wc.DownloadData("http://pv.sohu.com/cityjson?ie=utf-8");
                string ipinfo = Encoding.UTF8.GetString(data);
                wc.Dispose();
                return Regex.Match(ipinfo, @"\d{2,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
    #endregion

    /// <summary>
    /// 获取一个UI的宽高
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector2 GetPreferredSize(GameObject obj)
    {
        // Forces a layout pass first so the sizes read below reflect the current content rather
        // than the last frame's layout.
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.GetComponent<RectTransform>());
        return new Vector2(HandleSelfFittingAlongAxis(0, obj), HandleSelfFittingAlongAxis(1, obj));
    }

    /// <summary>
    /// axis 0 reads the horizontal fit mode and axis 1 the vertical one; the object must have a
    /// ContentSizeFitter. MinSize uses the layout minimum, and any other mode, Unconstrained
    /// included, uses the preferred size.
    /// </summary>
    static float HandleSelfFittingAlongAxis(int axis, GameObject obj)
    {
        ContentSizeFitter.FitMode fitting = (axis == 0 ? obj.GetComponent<ContentSizeFitter>().horizontalFit : obj.GetComponent<ContentSizeFitter>().verticalFit);
        if (fitting == ContentSizeFitter.FitMode.MinSize)
        {
            return LayoutUtility.GetMinSize(obj.GetComponent<RectTransform>(), axis);
        }
        else
        {
            return LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), axis);
        }
    }

    #region 判断input输入
    /// <summary>
    /// 灰色
    /// </summary>
    /// <returns></returns>
    public static Color GrayColor
    {
        get
        {
            // Opaque gray with all three channels at 163 of 255.
            return new Color32(163, 163, 163, 255);
        }
    }

    public static bool ChangeInputTxt(string value)
    {
        // Returns true for empty text or text that is not an integer, and false for any integer,
        // including 0 and negatives, because isInvalid starts false.
        bool isInvalid = false;
        if (string.IsNullOrEmpty(value))
        {
            isInvalid = true;
        }
        else
        {
            int val;
            if (int.TryParse(value, out val))
            {
                if (val > 0)
                {
                    isInvalid = false;
                }
            }
            else
            {
                isInvalid = true;
            }
        }
        return isInvalid;
    }
    #endregion
    #region 0812
    /// <summary>
    /// 品牌绿色
    /// </summary>
    /// <returns></returns>
    [HideInInspector]
    public static Color BrandGreen = new Color(89f / 255, 163f / 255, 72f / 255, 1);
    #endregion


    #region 定位存储
    /// <summary>
    /// Calling with no argument stores an empty string, which clears the saved location.
    /// </summary>
    public static void SetLocateInfo(string str = "")
    {
        PlayerPrefs.SetString("Locate", str);
    }
    public static string GetLocateInfo
    {
        get
        {
            return PlayerPrefs.GetString("Locate");
        }
    }
    /// <summary>
    /// Checks the object itself, then each ancestor from nearest to root, and returns the first T
    /// found or null; a null object returns null at once.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }

        T comp = go.GetComponent<T>();

        if (comp != null)
        {
            return comp;
        }
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();

            t = t.parent;
        }
        return comp;
    }
    #endregion


    #region 数字转换为中文 （前提：数字的位数小于10位）
    /// <summary>
    /// 数字转换为中文
    /// </summary>
    /// <param name="inputNum">数字字符</param>
    /// <returns></returns>
    public static void GetChineseByNumber(string inputNum, out string value)
    {
        // Unused here; digit characters are mapped by subtracting '0' (48) instead.
        string[] digits = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        string[] chineseDigits = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        // Place names from ones up to the hundred-millions place, so at most nine digits can be
        // converted.
        string[] units = new string[] { "", "十", "百", "千", "万", "十", "百", "千", "亿" };
        char[] arr = inputNum.ToString().ToCharArray();
        string str = "";
        // Each digit is followed by the unit for its place, with no handling of zeros: "12" gives
        // 一十二 and "20" gives 二十零. A non-digit character or more than nine characters throws an
        // index error.
        for (int i = 0; i < arr.Length; i++)
        {
            str += chineseDigits[arr[i] - 48];
            str += units[arr.Length - 1 - i];
        }
        value = str;
    }
    #endregion
    #region 判断邮箱地址是否正确（有效性判定）
    /// <summary>
    /// 判断邮箱地址是否正确（有效性判定）
    /// </summary>
    public static bool IsCorrectEmialAddress(string email)
    {
        // Letters, digits, underscore, dot and hyphen before the @, one or more hyphenated domain
        // labels, and a final 2 to 6 character alphanumeric suffix.
        return new Regex(@"^[a-zA-Z0-9_.-]+@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*\.[a-zA-Z0-9]{2,6}$").IsMatch(email);
    }
    #endregion

    #region 判断文件是否存在
    public static bool isExit(string path)
    {
        bool exists = false;
        if (File.Exists(path))
        {
            exists = true;
        }
        else
        {
            exists = false;
        }
        return exists;
    }
    #endregion

    #region 商品是否被收藏
    /// <summary>
    /// Asks for one product's details and reports 0 when the customer has favorited it, 1 when not,
    /// and 2 when the request fails, which also shows the server's error toast. The callback is
    /// skipped while the active scene is Scene_Personal.
    /// </summary>
    public static Coroutine GetProductFavrioutState(string idsValue, Action<int> callback)
    {
        List<string> ids = new List<string>();
        ids.Add(idsValue);
        int state = 0;
        return PCController.pcController.GetProductDetailController(ids, (isSuccess, data) =>
        {
            if (isSuccess && data.IsOperationSuccess && data.Result.Products.Count > 0)
            {
                state = data.Result.Products[0].IsCustomerFavorite ? 0 : 1;//未收藏
            }
            else
            {
                state = 2;//请求错误
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
            }
            //如果当前是Scene_Personal 场景则不回调
            if (SceneManager.GetActiveScene().name != "Scene_Personal")
            {
                if (callback != null)
                    callback(state);
            }
        });
    }

    /// <summary>
    /// state true adds a favorite and false removes it; type defaults to 1. The callback must be
    /// non-null because it is called without a check.
    /// </summary>
    public static void SetFavrioutState(int id, bool state, Action<bool> callback, int type = 1)
    {
        string tips = "";
        if (state)
        {
            // The add path leaves the loading panel alone and shows the server's error message on
            // failure.
            PCController.pcController.personAddFavorite(ZFTools.GetCustomerID(), type, id, (n, data) =>
            {
                if (n && data.IsOperationSuccess)
                {
                    tips = "收藏成功";
                    callback(true);
                }
                else
                {
                    callback(false);
                    tips = data.ErrorMessage;
                }
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 1.5f);
            });
        }
        else
        {
            // The remove path closes the loading panel and shows a fixed error text, judging
            // success by ActionResult.Result being "Success".
            PCController.pcController.personDelFavorite(ZFTools.GetCustomerID(), type, id, (n, data) =>
            {
                CloseLoadingPanel();
                if (n && data.ActionResult.Result.Equals("Success"))
                {
                    tips = "取消收藏成功";
                    callback(true);
                }
                else
                {
                    tips = "出现错误";
                    callback(false);
                }
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 1.5f);
            });
        }
    }
    #endregion


    #region 商品组合
    /// <summary>
    /// Parses the group JSON, maps it into a request, builds a preview image from the products'
    /// button images, and uploads both. Empty JSON, or a group with no groups or no products,
    /// returns without calling the callback.
    /// </summary>
    public static void FavrioutGroups(string jsonValue, Action<bool, FavoriteGroupsResultData> callback)
    {
        if (string.IsNullOrEmpty(jsonValue))
            return; FavoritesGroup groupData = JsonConvert.DeserializeObject<FavoritesGroup>(jsonValue);
        if (groupData.groupList.Count == 0 || groupData.groupProList.Count == 0)
            return; RequestFavoriteGroupsData postData = new RequestFavoriteGroupsData();
        postData.CustomerID = ZFTools.GetCustomerID();
        postData.groupList = new List<RequestGroupsData>();
        postData.groupProList = new List<RequestGroupsProductsData>();
        List<string> files = new List<string>();
        List<int> productIDs = new List<int>();
        foreach (var item in groupData.groupList)
        {
            RequestGroupsData data = new RequestGroupsData();
            data.angel = item.angel; data.coordinate = item.coordinate; data.FlipStatus = item.FlipStatus; data.key = item.key; data.ImageKey = "";
            data.Level = item.Level; data.ParentGUID = item.ParentGUID;
            data.realSize = item.realSize;
            data.GroupRelaionGUID = item.FavoriteGroupGUID;

            data.GUID = item.GUID;
            postData.groupList.Add(data);
        }
        foreach (var item in groupData.groupProList)
        {
            RequestGroupsProductsData data = new RequestGroupsProductsData();
            data.angle = item.angle; data.categoryID = item.categoryID; data.coordinate = item.coordinate; data.FlipStatus = item.FlipStatus; data.GroupGUID = item.GroupGUID;
            data.GUID = item.gUID;
            data.isMaterial = item.isMaterial == 1;
            data.isPendant = item.isPendant == 1;
            data.isUserCreate = item.isUserCreate;
            data.lightness = item.lightness;
            data.lightRange = item.lightRange;
            // Empty ID strings become 0; non-numeric text makes int.Parse throw, which ends the
            // whole call before any request is sent.
            data.MakeupID = string.IsNullOrEmpty(item.MakeupID) ? 0 : int.Parse(item.MakeupID);
            data.marginFloor = item.marginFloor;
            data.ModelID = string.IsNullOrEmpty(item.ModelID) ? 0 : int.Parse(item.ModelID);
            data.originalSize = item.originalSize; data.price = item.price; data.PriceOptionalDetailGUID = item.PriceOptionalDetailGUID;
            data.PriceOptionDetailID = string.IsNullOrEmpty(item.PriceOptionDetailID) ? 0 : int.Parse(item.PriceOptionDetailID);
            data.productCompanyID = string.IsNullOrEmpty(item.productCompanyID) ? 0 : int.Parse(item.productCompanyID);
            data.productID = string.IsNullOrEmpty(item.productID) ? 0 : int.Parse(item.productID);
            data.productOverdue = item.productOverdue != 0;
            data.productPriceID = string.IsNullOrEmpty(item.productPriceID) ? 0 : int.Parse(item.productPriceID);
            data.productRootID = string.IsNullOrEmpty(item.productRootID) ? 0 : int.Parse(item.productRootID);
            data.realSize = item.realSize;
            data.ProductDtoTextureURL = string.IsNullOrEmpty(item.ProductDtoTextureURL) ? "" : item.ProductDtoTextureURL;
            data.RelationProductID = item.RelationProductID;
            // Only non-empty product IDs are collected, and the IDs select which product icons go
            // into the preview.
            if (!string.IsNullOrEmpty(item.productID)) productIDs.Add(int.Parse(item.productID));
            postData.groupProList.Add(data);
        }
        #region 保存组合截图，并拼张图
        // Products are looked up in the local database and their button images are read from disk;
        // images that are missing are left out of the preview.
        List<ServiceResponseProductData> productsData = PCDatabase.pcDatabase.GetProduct(productIDs);

        List<Texture2D> texs = new List<Texture2D>();

        foreach (var item in productsData)
        {
            Texture2D tex = ZFTools.ReadTexture(ShareMethods.ReturnChoosePath(item.ButtonImageUrl, item.ID.ToString()).Replace("file://", ""));
            if (tex != null)
            {
                texs.Add(tex);
            }
        }
        // Returns an empty path when no image was found, so the upload then carries an empty file
        // entry.
        string imagePath = Imagekeys(texs.ToArray(), "");
        foreach (var icon in postData.groupList)
        {
            // Only level 1 groups carry the preview's file name as ImageKey; all other levels get
            // an empty key.
            if (icon.Level == 1)
            {
                icon.ImageKey = System.IO.Path.GetFileNameWithoutExtension(imagePath);
            }
            else
            {
                icon.ImageKey = "";
            }
        }
        #endregion
        files.Add(imagePath);
        OpenLoadingPanel();
        // The server's GroupRelation GUID is copied into the first group before it is sent back
        // through fnFavoriteGroupEnd, so the receiver learns the saved group's GUID.
        PCController.pcController.personFavrioutGroups(postData, files, (n, cdata) =>
        {
            CloseLoadingPanel();
            if (n && cdata.ActionResult.Result == "Success")
            {
                callback(true, cdata.GroupRelation);
                //通知js收藏成功
                groupData.groupList[0].FavoriteGroupGUID = cdata.GroupRelation.GUID;
                var str = Newtonsoft.Json.JsonConvert.SerializeObject(groupData.groupList[0]);

                CUserInterface.userInterface.fnFavoriteGroupEnd(str);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("收藏组合成功", 1);

            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(cdata.ErrorMessage);
                callback(false, null);
            }
            //收藏状态重置
            if (UIBaseManger.GetWindow<LeftMenuManger>().isFavrioutZuhe)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().favrioutGroBtn.isOn = true;
            }

        });
        // Deletes the preview file as soon as personFavrioutGroups returns, without waiting for
        // its response callback.
        if (System.IO.File.Exists(imagePath))
            System.IO.File.Delete(imagePath);
    }

    /// <summary>
    /// The path argument is overwritten. The starting size adds up the widths and heights of up to
    /// the first three textures, for example 768 by 768 for three 256 pixel images; PackTextures
    /// then resizes the atlas to fit all images within 1024.
    /// </summary>
    static string Imagekeys(Texture2D[] tex, string path)
    {
        if (tex.Length == 0)
            return "";
        int width = 0;
        int height = 0;
        for (int i = 0; i < tex.Length; i++)
        {
            if (tex[i] == null)
                continue;
            if (i <= 2)
            {
                width += tex[i].width;
                height += tex[i].height;
            }
            else
            {
                break;
            }
        }
        Texture2D cnTex = new Texture2D(width, height);
        cnTex.PackTextures(tex, 0, 1024);
        cnTex.Apply();
        byte[] bys = cnTex.EncodeToJPG();
        path = Application.persistentDataPath + "/APP/Furnitures";
        DirectoryInfo info = new DirectoryInfo(path);
        if (!info.Exists)
            info.Create();
        // A new GUID name is used for each preview, so earlier files in APP/Furnitures are never
        // overwritten.
        path = System.IO.Path.Combine(path, Guid.NewGuid().ToString() + ".jpg");
        FileWrite(path, bys);
        // Destroys the atlas right away because only the encoded JPG on disk is needed afterwards.
        UnityEngine.Object.DestroyImmediate(cnTex);
        return path;
    }
    #endregion

    #region 删除组合
    /// <summary>
    /// An empty GUID shows a toast and returns without calling the callback.
    /// </summary>
    public static void CancleFavrioutGroup(string guid, Action<bool> callback)
    {
        if (string.IsNullOrEmpty(guid))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据不存在");
            return;
        }
        OpenLoadingPanel();
        PCController.pcController.personRemoveFavrioutGroups(guid, (n, data) =>
        {
            CloseLoadingPanel();
            if (n && data.ActionResult.Result == "Success")
            {
                //通知js取消收藏组合成功
                CUserInterface.userInterface.fnFavoriteGroupEnd("");
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("取消收藏组合成功", 1);
                callback(true);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ActionResult.Message);
                callback(false);
            }
            if (UIBaseManger.GetWindow<LeftMenuManger>().isFavrioutZuhe)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().favrioutGroBtn.isOn = true;
            }
        });
    }
    #endregion

    #region 样板间收藏
    /// <summary>
    /// state true favorites the sample room and false removes it; the success tip text follows
    /// state.
    /// </summary>
    public static void RoomSolutionState(bool state, string guid, Action<bool> callback)
    {
        OpenLoadingPanel();
        PCController.pcController.personFavrioutRoomSolution(guid, state, (n, data) =>
        {
            CloseLoadingPanel();
            if (n && data.IsOperationSuccess)
            {
                AlertTips(state ? "收藏样板间成功" : "取消收藏样板间成功");
                callback(true);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
                callback(false);
            }
        });
    }
    #endregion
    #region Texture

    /// <summary>
    /// Returns null when the file does not exist; otherwise the whole file is read into memory
    /// before decoding.
    /// </summary>
    public static Texture2D ReadTexture(string url)
    {
        if (!System.IO.File.Exists(url))
        {
            return null;
        }
        System.IO.FileStream fileStream = new System.IO.FileStream(url, System.IO.FileMode.Open);
        fileStream.Seek(0, System.IO.SeekOrigin.Begin);
        //创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        //读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流
        fileStream.Close();
        fileStream.Dispose();
        //创建Texture  
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(bytes);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Wraps the whole texture in a sprite with a centred pivot; returns null when the file is
    /// missing.
    /// </summary>
    public static Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;
        Texture2D texture = ReadTexture(url);
        if (texture != null)
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }
    #endregion

    #region 添加商家logo
    /// <summary>
    /// Stores a logo under Logos/&lt;id&gt;/&lt;name&gt;, creating the folder first; both branches
    /// write the same way, and any error is swallowed.
    /// </summary>
    public static void PathWay(int id, string name, byte[] bytes)
    {
        if (!Directory.Exists(GeneralPath + "/Logos/" + id))
        {
            //不存在就创建
            Directory.CreateDirectory(GeneralPath + "/Logos/" + id);
        }
        string path = GeneralPath + "/Logos/" + id + "/" + name;
        try
        {
            if (File.Exists(path))
            {
                FileWrite(path, bytes);
            }
            else
            {
                FileInfo info = new FileInfo(path);
                FileWrite(path, bytes);
            }

        }
        catch (Exception)
        {
        }

    }

    /// <summary>
    /// Returns the first file in the company's logo folder, or an empty string when the folder is
    /// missing or empty, so each folder is expected to hold a single logo.
    /// </summary>
    public static string GetLogoPath(string id)
    {
        string path = "";
        if (Directory.Exists(GeneralPath + "/Logos/" + id))
        {
            DirectoryInfo dir = new DirectoryInfo(GeneralPath + "/Logos/" + id);
            FileInfo[] fileinfos = dir.GetFiles();
            if (fileinfos != null && fileinfos.Length >= 1)
            {
                path = GeneralPath + "/Logos/" + id + "/" + fileinfos[0].Name;
            }
        }
        return path;
    }

    /// <summary>
    /// Brings the Logos cache in line with the server list and returns the entries that need
    /// downloading. An empty or null list returns at once without touching disk or
    /// GetCompanyLogoSuccess.
    /// </summary>
    public static List<MiniLogosData> CheckLogo(List<MiniLogosData> LogosData)
    {

        List<MiniLogosData> noOrChangedList = new List<MiniLogosData>();
        if (LogosData == null || LogosData.Count == 0)
        {
            return noOrChangedList;
        }
        if (!Directory.Exists(GeneralPath + "/Logos"))
        {
            Directory.CreateDirectory(GeneralPath + "/Logos");
        }

        #region 清除无用文件
        // Any subfolder whose name matches no CompanyID is deleted together with its contents, so
        // every folder left belongs to a listed company.
        DirectoryInfo[] directoryInfos = new DirectoryInfo(GeneralPath + "/Logos").GetDirectories();
        for (int i = 0; i < directoryInfos.Length; i++)
        {
            DirectoryInfo directoryInfo = directoryInfos[i];
            MiniLogosData tempData = null;
            foreach (MiniLogosData logData in LogosData)
            {
                if (logData.CompanyID.ToString() == directoryInfo.Name)
                {
                    tempData = logData;
                    break;
                }
            }
            if (tempData == null)
                directoryInfo.Delete(true);
        }
        #endregion

        #region
        foreach (MiniLogosData logData in LogosData)
        {
            // A company with no folder gets an empty one and is queued for download.
            if (!Directory.Exists(GeneralPath + "/Logos/" + logData.CompanyID))
            {
                Directory.CreateDirectory(GeneralPath + "/Logos/" + logData.CompanyID);
                noOrChangedList.Add(logData);
            }
            else
            {
                // The expected file name comes from the last segment of LogoUrl; if it is missing,
                // every file in the folder is deleted so GetLogoPath cannot pick an old logo, and
                // the entry is queued.
                string fileName = Path.GetFileName(logData.LogoUrl);
                if (!File.Exists(GeneralPath + "/Logos/" + logData.CompanyID + "/" + fileName))
                {
                    DirectoryInfo dir = new DirectoryInfo(GeneralPath + "/Logos/" + logData.CompanyID);
                    if (dir.GetFiles() != null)
                    {
                        FileInfo[] delFiles = dir.GetFiles();
                        for (int delCounter = 0; delCounter < delFiles.Length; delCounter++)
                        {
                            delFiles[delCounter].Delete();
                        }
                    }
                    noOrChangedList.Add(logData);
                }
            }
        }
        #endregion
        // 0 means every logo is already cached.
        GetCompanyLogoSuccess = noOrChangedList.Count;
        return noOrChangedList;
    }
    #endregion

    #region 三方配置
    public static string URL = "https://restapi.amap.com/v3/ip?key=YOUR_AMAP_KEY&ip=";
    #endregion

    #region 测试环境
    [HideInInspector]
    public static int FrapsLimit = 144;

    public static void DebugInfo(string value)
    {
    }

    #endregion
    #region 墙高度限制
    /// <summary>
    /// Runs only when the input panel and a wall label both exist. It hides the panel's facText,
    /// and when openInputNumberPanel is false it stops there.
    /// </summary>
    public static void _UserSetWallSize(string value, bool openInputNumberPanel)
    {
        try
        {
            if (InputNumberPanel.Instance != null)
            {
                //当前是否已经输入wall
                if (WallSizeController.Instance != null && WallSizeController.Instance.myLabel != null)
                {
                    if (InputNumberPanel.Instance.facText != null && InputNumberPanel.Instance.facText.activeSelf)
                        InputNumberPanel.Instance.facText.SetActive(false);
                    if (openInputNumberPanel)
                    {
                        InputNumberPanel.Instance.Open((n) =>
                        {
                            // The confirmed value goes to fnSetWallSize, while the second callback
                            // only updates the on-screen label.
                            CUserInterface.userInterface.fnSetWallSize(n);
                        }, value, (n) =>
                        {
                            if (WallSizeController.Instance != null && WallSizeController.Instance.myLabel != null)
                            {
                                WallSizeController.Instance.myLabel.text = n;
                                GameObject bg = ShareMethods.GetSubGameObjectBySubName(WallSizeController.Instance.myLabel.gameObject, "bg");
                                if (bg != null && bg.GetComponent<UIWidget>() != null)
                                    bg.GetComponent<UIWidget>().width = (n.Length > 2 ? n.Length : 3) * PlatformDefaultValue.wallLabelwidth;
                            }
                        }, WallSizeController.Instance.changePointWallMaxNum, 100);
                    }
                }
            }
        }
        catch
        {
            // Catches exceptions raised while the panel is being set up and reports them as a wall
            // size failure.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("设置墙壁尺寸失败,请重新尝试.");
        }
    }
    #endregion

    #region 设置标准线等距
    /// <summary>
    /// 设置标准线等距
    /// </summary>
    /// <param name="value"></param>
    public static void _UserSetMargineLineDistance(string value)
    {
        InputNumberPanel.Instance.IsChangeWall = false;
        InputNumberPanel.Instance.Open((n) =>
        {
            DrawLineTo2D.current.fnSetMargineLineDistance(n);
        }, value, (n) =>
        {
            FurnitureMarginLine.Instance.MargineLineLabel.text = n;
        }, 1000000, 100);
    }
    /// <summary>
    /// 设置家具与墙体的距离
    /// </summary>
    public static void _UserSetMargineLineDistance(string value, UILabel label = null)
    {
        // label is used only to decide whether to update the text; the text itself is written to
        // FurnitureMarginLine.Instance.MargineLineLabel.
        InputNumberPanel.Instance.IsChangeWall = false;
        InputNumberPanel.Instance.Open((n) =>
        {
            DrawLineTo2D.current.fnSetFurniturAndWallDistance(n);
        }, value, (n) =>
        {
            if (label != null)
            {
                FurnitureMarginLine.Instance.MargineLineLabel.text = n;
            }
        }, 1000000, 100);
    }
    /// <summary>
    /// 设置与墙体的距离
    /// </summary>
    public static void _UserSetWallLineDistance(string value)
    {
        // Same panel setup as the overloads above, except the confirmed value goes to
        // fnSetWallLineDistance.
        InputNumberPanel.Instance.IsChangeWall = false;
        InputNumberPanel.Instance.Open((n) => {

            DrawLineTo2D.current.fnSetWallLineDistance(n);
        }, value, (n) =>
        {
            FurnitureMarginLine.Instance.MargineLineLabel.text = n;
        }, 1000000, 100);
    }
    /// <summary>
    /// 转Vector2 堆栈数据
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Vector2 ConventStringToVector2(string value)
    {
        // Expects "x_y", for example "1.5_2" gives (1.5, 2); an empty string gives Vector2.zero,
        // and a missing part or unparsable number throws. float.Parse follows the current culture.
        Vector2 v = Vector2.zero;
        if (string.IsNullOrEmpty(value))
        {
            return v;
        }
        var strArry = value.Split('_');
        var x = float.Parse(strArry[0]);
        var y = float.Parse(strArry[1]);
        v = new Vector2(x, y);
        return v;
    }

    /// <summary>
    /// 重新计算物体size大小 
    /// </summary>
    /// <param name="target"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void ReCaculateFurnitureSize(GameObject target, out float width, out float height)
    {
        // Both outputs stay 0 for a null target.
        width = 0;
        height = 0;
        if (target != null)
        {
            List<Vector2> points = ShareMethods.get2DGObjBoxColliderFourCorners(target);
            // Width is the distance from corner 0 to corner 2 and height from corner 0 to corner
            // 1, in the order get2DGObjBoxColliderFourCorners returns them.
            width = Vector3.Distance(points[2], points[0]);
            height = Vector3.Distance(points[1], points[0]);
        }
    }
    #endregion

    #region 系统信息
    /// <summary>
    /// 获取系统信息
    /// </summary>
    /// <returns></returns>
    public static string GetCurDeviceInfo()
    {
        // Builds one multi-line text block from Unity's SystemInfo values for logging or display.
        return "\tTitle:当前系统基础信息：\n" +
       "设备模型：" + SystemInfo.deviceModel +
       "\n设备名称：" + SystemInfo.deviceName +
       "\n设备类型：" + SystemInfo.deviceType.ToString() +
       "\n设备唯一标识符：" + SystemInfo.deviceUniqueIdentifier +
       "\n显卡设备名称：" + SystemInfo.graphicsDeviceName +
       "\n显卡支持版本:" + SystemInfo.graphicsDeviceVersion +
       "\n显存（M）：" + SystemInfo.graphicsMemorySize.ToString() +
       "\n显卡支持Shader层级：" + SystemInfo.graphicsShaderLevel.ToString() +
       "\n支持最大图片尺寸：" + SystemInfo.maxTextureSize.ToString() +
       "\nnpotSupport：" + SystemInfo.npotSupport.ToString() +
        "\n操作系统：" + SystemInfo.operatingSystem +
        "\nCPU处理核数：" + SystemInfo.processorCount.ToString() +
        "\nCPU类型：" + SystemInfo.processorType +
        "\n内存大小：" + SystemInfo.systemMemorySize.ToString()
       ;
    }
    #endregion

    #region Texture2D

    /// <summary>
    /// 修改texture2d的大小
    /// </summary>
    /// <param name="source"></param>
    /// <param name="targetWidth"></param>
    /// <param name="targetHeight"></param>
    /// <param name="mipChain"></param>
    /// <returns></returns>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight, bool mipChain = true)
    {
        // The new texture keeps the source format.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, mipChain);

        Color[] rpixels = result.GetPixels(0);
        // The two factors cancel, so incX is 1/targetWidth and incY is 1/targetHeight, the step in
        // normalized coordinates per target pixel.
        float incX = (1.0f / (float)source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / (float)source.height) * ((float)source.height / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // px walks row by row: for a 4 by 2 target, px 5 is column 1, row 1, sampled at (0.25,
            // 0.5). Bilinear filtering blends the neighbouring source pixels.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * ((float)Mathf.Floor(px / targetWidth)));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }
    /// <summary>
    /// 开启渐变mipmap，模糊texture
    /// </summary>
    /// <returns></returns>
    public static Texture2D SetTextureUseMipMap(Texture2D WWWtexture)
    {
        if (WWWtexture != null)
        {
            Texture2D source = WWWtexture;
            // The copy is created with a mip chain so Apply can generate the smaller levels.
            Texture2D newTexture = new Texture2D(source.width, source.height, source.format, true);
            newTexture.SetPixelData(source.GetRawTextureData<byte>(), 0);
            // Generates the mipmaps and releases the CPU copy, so the result can no longer be read
            // with GetPixels.
            newTexture.Apply(true, true);
            // Destroys the input, so callers must use only the returned texture afterwards.
            UnityEngine.GameObject.Destroy(WWWtexture);

            return newTexture;
        }

        return null;
    }

    #endregion



    #region 获取不同平台存储路径
    /// <summary>
    /// Editor builds use an AssetBundles folder next to the project's Assets folder; Windows and
    /// macOS players use persistentDataPath/App/; any other platform gets null.
    /// </summary>
    public static string GetWindowsSaveFilePath()
    {
        string returnPath = null;
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            returnPath = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Replace removes every "Assets" in the path, not only the last folder:
            // "D:/Proj/Assets" becomes "D:\Proj\AssetBundles\".
            returnPath = Application.dataPath.Replace("Assets", "") + "AssetBundles" + "\\";
            returnPath = returnPath.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            returnPath = Application.persistentDataPath + "/App/";
        }
        return returnPath;
    }
    /// <summary>
    ///删除AssetsBundle文件夹
    /// </summary>
    /// <param name="path"></param>
    public static void DeleteAssetsFile(string path)
    {
        // Deletes a single file, not a folder, and does nothing when it is missing.
        FileInfo file = new FileInfo(path);
        //删除这个文件
        if (file.Exists)
        {
            file.Delete();
        }
    }

    /// <summary>
    /// Copies every public instance property of the static type T that has both a getter and a
    /// setter; values are assigned as-is, so reference-type properties end up shared between src
    /// and dst.
    /// </summary>
    public static void CopyProps<T>(T src, T dst)
    {
        PropertyInfo[] props = typeof(T).GetProperties();

        foreach (var p in props)
        {
            if (p.CanRead && p.CanWrite)
            {
                p.SetValue(dst, p.GetValue(src, null), null);
            }
        }
    }


    #endregion

    /// <summary>
    /// Must be run as a coroutine; it waits for the download, then calls act on success or shows an
    /// alert and uploads a diagnosis report on failure. The loading panel is closed on both paths.
    /// </summary>
    public static IEnumerator LoadWWW(string url, Action<WWW> act)
    {
        WWW find = new WWW(url);
        yield return find;
        if (string.IsNullOrEmpty(find.error) && find.isDone)
        {
            act(find);
            CloseLoadingPanel();
        }
        else
        {
            string tipMessage = "加载失败,请重试";
            PCController.pcController.showAlertMessage(tipMessage, 3);
            // The uploaded report contains the fixed tip text, not find.error.
            var errorMessage = "ZPTools - LoadWWW ErrorMessage: " + tipMessage;
            PCExampleClass appErr = new PCExampleClass();
            appErr.UploadAppDiagnosisForError(errorMessage);
            CloseLoadingPanel();
        }
    }

    #region 颜色
    /// <summary>
    /// Accepts "RRGGBB" or "RRGGBBAA" with an optional leading '#'. For example "#FF8000" gives (1,
    /// 0.502, 0) with alpha 1. An empty string gives a transparent black Color, and fewer than six
    /// hex characters throws.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        Color color = new Color();
        if (!string.IsNullOrEmpty(hex))
        {
            if (hex.Substring(0, 1) == "#")
            {
                hex = hex.Substring(1, hex.Length - 1);
            }
            byte r = Byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = Byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            var hexR = (float)r / 255;
            var hexG = (float)g / 255;
            var hexB = (float)b / 255;
            // Only an 8-character string uses its alpha; any other length ignores characters after
            // the sixth and uses opaque alpha.
            if (hex.Length == 8)
            {
                float a = (float)Byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255;
                color = new Color(hexR, hexG, hexB, a);
            }
            else
            {
                color = new Color(hexR, hexG, hexB);
            }

        }
        return color;

    }
    #endregion

    #region 清理鼠标状态
    public static void CleanCursStatus()
    {
        // A null texture restores the system default cursor.
        Cursor.SetCursor(null, new Vector2(10, 10), CursorMode.Auto);
    }
    #endregion
}
