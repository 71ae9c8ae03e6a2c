/*
 * Holds shared helpers for the house-layout scene in four groups: surround-setting lookups against
 * currentProgramData.proAroundList, checks that drive the combine button, lighting and sun
 * lookups, and a logging and resource-tracking layer. Plain log lines go into the small logStrList
 * buffer unless diagnosis logging is on, in which case they become structured LogInfoObject
 * records in logInfoList. writeLogStrToTxt and exceptionWriteAllLog append text to the file named
 * by getWriteLogFilePath, which starts a new GUID-named file once one grows past about 10 MB.
 * Resource tracking keeps a use count and downloaded URLs per product ID in _3DUsedPro.
 * createProToUsed must run before URLs or counts can be recorded, and clearAll3DDontUsedPro later
 * drops cached textures and loaded objects for products whose count reached zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using Newtonsoft.Json;
using ZXing;
using Object = UnityEngine.Object;
using Application = UnityEngine.Application;
using ZXing.QrCode;

/// <summary>
/// 一些公用的方法
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 判断是否是围绕组(产品层)
    /// </summary>
    /// <param name="cProduct"></param>
    /// <returns></returns>
    public bool isproAroundProdut(RoomProductDto cProduct)
    {
        // The result is true only when both hold: the catalogue product has sort
        // defaultHuanRaoZhuo, and the placed product belongs to neither a group nor a top-level
        // group.
        shareMethods.AddDiagnosisLogStrMessage("isproAroundProdut");
        bool isAround = true;
        // The product is looked up by catalogue ID, while the group lookup below uses the placed
        // instance's gUID.
        if(CSencesController.Instance.fnGetProducts(cProduct.productID).proSort != ProduceSortList.defaultHuanRaoZhuo)
        {
            isAround = false;
        }
        HouseGroupProduct GroupProduct = null;
        HouseGroupProduct GroupProduct1 = null;
        // Both out values are set by the group lookup. A non-null value in either one means the
        // product already belongs to a group, which rules it out.
        GroupController.Instance.GetProductInGroupAndLevel1Group(cProduct.gUID, out GroupProduct, out GroupProduct1);
        if (GroupProduct != null || GroupProduct1 != null)
        {
            isAround = false;
        }
        return isAround;
    }
    /// <summary>
    /// 判断产品的数据中是否是围绕组
    /// </summary>
    /// <param name="product"></param>
    /// <returns></returns>
    public bool isAroundProductByData(RoomProductDto product, out double angle)
    {
        // Scans every surround setting without stopping at the first hit, so a later matching
        // entry overwrites angle and can also set the result.
        shareMethods.AddDiagnosisLogStrMessage("isAroundProductByData");
        // angle is assigned from any matching, non-deleted entry even when isAround ends up false,
        // so callers should read it only when the method returns true.
        angle = 0;
        bool isAround = false;
        if (currentProgramData.proAroundList != null && currentProgramData.proAroundList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.proAroundList.Count; i++)
            {
                // SubProGUIDs is one string, and Contains is a substring test. A product whose
                // gUID appears anywhere in that text counts as listed.
                if (currentProgramData.proAroundList[i] != null && currentProgramData.proAroundList[i].DeleteStatus != 1
                    && !string.IsNullOrEmpty(currentProgramData.proAroundList[i].SubProGUIDs) && currentProgramData.proAroundList[i].SubProGUIDs.Contains(product.gUID))
                {
                    angle = currentProgramData.proAroundList[i].AroundRadian;
                    HouseGroupProduct GroupProduct = null;
                    HouseGroupProduct GroupProduct1 = null;
                    GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out GroupProduct, out GroupProduct1);
                    // A listed product without both group references is not counted. The match
                    // means the product's group is its top-level group.
                    if (GroupProduct != null && GroupProduct1 != null && GroupProduct.GUID == GroupProduct1.GUID)
                    {
                        isAround = true;
                    }
                }
            }
        }
        return isAround;
    }
    /// <summary>
    /// 通过guid 获取围绕设置组
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public HouseProAround getHouseAroundByGUID(string cGUID)
    {
        // The loop has no break, so when several entries share the GUID, the last one is returned.
        // Deleted entries are not skipped, and null is returned when nothing matches.
        shareMethods.AddDiagnosisLogStrMessage("getHouseAroundByGUID");
        HouseProAround around = null;
        for (int i = 0; i < currentProgramData.proAroundList.Count; i++)
        {
            if (currentProgramData.proAroundList[i].GUID == cGUID)
            {
                around = currentProgramData.proAroundList[i];
            }
        }
        return around;
    }
    /// <summary>
    /// 将当前关联的主产品的位置信息，更新的围绕设置中。
    /// </summary>
    /// <param name="_group"></param>
    public void setHouseAroundMainPro(HouseGroupProduct _group)
    {
        // Finds the live surround setting whose SubProGUIDs string equals the group's Products
        // string exactly. It then stores the main product's centre, measured in houseAnchor space,
        // into MainProX and MainProY.
        shareMethods.AddLogStrMessage("setHouseAroundMainPro 11");
        GameObject GroupObj = GroupController.Instance.getGroupNodeObjIn2D(_group.GUID);
        HouseProAround around = null;
        foreach (HouseProAround house in currentProgramData.proAroundList)
        {
            // The match is exact string equality, so the same GUIDs listed in a different order do
            // not match.
            if(house != null && house.DeleteStatus != 1 && house.SubProGUIDs == _group.Products)
            {
                around = house;
                break;
            }
        }
        shareMethods.AddLogStrMessage("setHouseAroundMainPro 222");
        // Nothing is written when there is no setting, no 2D group node, or no
        // "MainProCenterPoint" child.
        if (around != null && GroupObj != null && GroupObj.transform.Find("MainProCenterPoint") != null)
        {
            shareMethods.AddLogStrMessage("setHouseAroundMainPro 333");
            GameObject tempCenter = GroupObj.transform.Find("MainProCenterPoint").gameObject;
            Transform _parent = tempCenter.transform.parent;
            // Assigning transform.parent keeps the world position, so reparenting under
            // houseAnchor for a moment makes localPosition read in house-anchor coordinates.
            tempCenter.transform.parent = GlobalObject.houseAnchor.transform;
            around.MainProX = tempCenter.transform.localPosition.x;
            around.MainProY = tempCenter.transform.localPosition.y;
            // The original parent is restored at once, so the group hierarchy is left as it was
            // found.
            tempCenter.transform.parent = _parent;
        }
        shareMethods.AddLogStrMessage("setHouseAroundMainPro end");
    }
    /// <summary>
    /// 根据点集合获取中心点
    /// </summary>
    /// <param name="_boPointsVec"></param>
    /// <returns></returns>
    public Vector2 getCenterByPoints(List<Vector2> _boPointsVec)
    {
        // Returns the arithmetic mean of the points. For example, (0,0), (2,0) and (2,4) sum to
        // (4,4), and dividing by 3 gives about (1.33, 1.33).
        shareMethods.AddDiagnosisLogStrMessage("getCenterByPoints");
        Vector2 tempV = new Vector2();
        for (int i = 0; i < _boPointsVec.Count; i++)
        {
            tempV += _boPointsVec[i];
        }
        // An empty list divides a zero vector by zero, which yields NaN components rather than an
        // exception.
        return tempV / _boPointsVec.Count;
    }
    /// <summary>
    /// 显示或隐藏所有的墙体的点，2D中点使用不同的resolition
    /// </summary>
    public static void showOrHidden2DRoomPoint(bool isShow)
    {
        // Every point that is not deleted has its scene object fetched and passed to the 2D
        // drawer, which sets that point's selected-state display.
        shareMethods.AddDiagnosisLogStrMessage("showOrHidden2DRoomPoint");
        foreach (RoomPointDto _wall in currentProgramData.PointList)
        {
            if (_wall != null && _wall.DeleteStatus != 1)
            {
                GameObject tempPointObj = GetPointGObj(_wall);
                DrawHouseImage.current.setPointSelectedStatus(tempPointObj);
            }
        }
    }

    /// <summary>
    /// 校验当前组合按钮显示隐藏
    /// </summary>
    static public void CheckZuHeBtnShowOrHidden()
    {
        // Shows the combine button only when at least two combinable units exist, where a unit is
        // either a loose non-wall product or a distinct top-level group.
        shareMethods.AddLogStrMessage("CheckZuHeBtnShowOrHidden begin");
        bool isHasHZRZh = false;

        // With zero or one placed product, combining is impossible, so the scan is skipped and the
        // button is hidden.
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 1)
        {
            // Category IDs whose property is "墙壁" are excluded, together with the four literal
            // category IDs in the test below.
            List<string> allwall = CSencesController.Instance.fnGetCategoryIDsByProperties("墙壁");
            int temCount = 0;
            List<string> tempgroupHZ = new List<string>();
            foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product.DeleteStatus != 1)
                {
                    //非墙体
                    if (!allwall.Contains(product.categoryID.ToString()) && product.categoryID != 3305 && product.categoryID != 7333 && product.categoryID != 10110 && product.categoryID != 7396)
                    {
                        HouseGroupProduct GroupProduct = null;
                        HouseGroupProduct GroupProduct1 = null;
                        GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out GroupProduct, out GroupProduct1);
                        // Products inside a live top-level group are counted once per group
                        // through tempgroupHZ. For example, three products in one group add one
                        // unit, not three.
                        if (GroupProduct1 != null && GroupProduct1.DeleteStatus == 0 && GroupProduct1.GUID != null)
                        {
                            if (!tempgroupHZ.Contains(GroupProduct1.GUID))
                            {
                                // In 3D only the clicked room counts. A group is matched on its
                                // RoomDtoGUID, and a loose product on its own RoomDtoGuid.
                                if (is3D)
                                {
                                    if (GroupProduct1.RoomDtoGUID == currentClickRoomGUID)
                                    {
                                        tempgroupHZ.Add(GroupProduct1.GUID);
                                    }
                                }
                                else
                                {
                                    tempgroupHZ.Add(GroupProduct1.GUID);
                                }
                            }
                        }
                        else
                        {
                            if (is3D)
                            {
                                if (product.RoomDtoGuid == currentClickRoomGUID)
                                {
                                    temCount++;
                                }
                            }
                            else
                            {
                                temCount++;
                            }
                        }
                    }
                }
            }
            //最少有2种产品才能组合
            isHasHZRZh = (temCount + tempgroupHZ.Count) > 1;
        }

        CSencesController.Instance.fnSetZuHeBtnShowOrHidden(isHasHZRZh);
        shareMethods.AddLogStrMessage("CheckZuHeBtnShowOrHidden end");
    }
    /// <summary>
    /// 将当前户型数据写入txt文本中
    /// </summary>
    public void writeCurHouseLayoutData()
    {
        // Writes nothing itself. It only raises isWriteData, and only when program data exists.
        shareMethods.AddDiagnosisLogStrMessage("writeCurHouseLayoutData");
        if (currentProgramData != null)
        {
            isWriteData = true;
        }
    }
    /// <summary>
    /// u3d将当前户型数据写入txt文本中
    /// </summary>
    public IEnumerator writeCurHouseLayoutDataJsonStr()
    {
        // The snapshot is made only when curIsYeZhuGuide is 0. Any other value yields a single 0
        // and ends the coroutine.
        if (curIsYeZhuGuide == 0)
        {
            shareMethods.AddDiagnosisLogStrMessage("writeCurHouseLayoutDataJsonStr");
            // The drawing engine's string form is copied into the program data first, so the
            // serialized JSON includes the current drawing.
            currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            string jsonvalue = JsonConvert.SerializeObject(currentProgramData);
            // Yielding the string hands it to the coroutine runner, which treats it like a
            // one-frame wait before the file is written.
            yield return jsonvalue;
            // The default path is under persistentDataPath. Android and Windows replace it with
            // their own temporary file locations.
            string path = Application.persistentDataPath + "/APP/temporary.txt";
            if (curDeviceType == MyDeviceType.Android)
            {
                path = CSencesController.strAndroidPath + "temporary.txt";
            }
            if (curDeviceType == MyDeviceType.Windows)
            {
                path = ZFTools.GetTemporaryTxtPath();
            }
            // The snapshot file is skipped while the solution library is open or while facsimile
            // mode is running.
            if (!isOpenSolutionLibrary && !DrawRoomScript.drawRoomScript.facsimileStart)
            {
                CreateU3dLogFile(path, jsonvalue);
            }
        }
        else
        {
            yield return 0;
        }
    }
    public void DeleteLogFile()
    {
        // Removes only the fixed U3DOperationLog.txt file. The GUID-named diagnosis files from
        // getWriteLogFilePath are left in place.
        shareMethods.AddDiagnosisLogStrMessage("DeleteLogFile");
        FileInfo fi = new FileInfo(Application.persistentDataPath + "/APP/U3DOperationLog.txt");
        if (fi.Exists)
        {
            fi.Delete();
        }
    }
    /// <summary>
    /// 是否开启日志打印
    /// </summary>
    /// <param name="isOpen"></param>
    public void SetDiagnosis(bool isOpen, string folderName)
    {
        // This entry is logged before the flag changes, so it is recorded only when diagnosis
        // logging was already on.
        shareMethods.AddDiagnosisLogStrMessage("SetDiagnosis");
        isOpenDiagnosisLog = isOpen;
        // getWriteLogFilePath rebuilds the path on every call, so the new folder takes effect on
        // the next write. The current file name is kept.
        this.diagnosisFolderName = folderName;
    }
    /// <summary>
    /// 普通日志打印打印
    /// </summary>
    /// <param name="messageStr"></param>
   
    public void AddLogStrMessage(string messageStr, bool callDebugLogMessage = false)
    {
        // The caller-name lookup and console echo sit inside try, so a failure there is reported
        // to the console and never stops the message from being buffered.
        try
        {
            if (callDebugLogMessage)
            {
                // StackFrame 0 is this method, so frame 1 is the direct caller whose name is
                // echoed alongside the message.
                string str = new StackTrace().GetFrame(1).GetMethod().Name.ToString();
                    CUserInterface.callDebugLogMessage(str, messageStr);
            }
        }
        catch (Exception e)
        {
            CUserInterface.callDebugLogMessage("AddLogStrMessage", e.Message);
        }
        // Nothing is kept unless isSaveLog is set. With diagnosis on, the line becomes a
        // structured record. Otherwise it goes into the plain buffer.
        if (isSaveLog)
        {
            //普通日志按诊断打印
            if (isOpenDiagnosisLog)
            {
                // The structured record will name AddLogStrMessage as its calling function,
                // because it is the direct caller of AddDiagnosisLogStrMessage.
                AddDiagnosisLogStrMessage(messageStr);
            }
            else
            {
                string time = messageStr + " \r\n";
                // The buffer is trimmed before each add once it holds more than 20 lines. It
                // therefore settles at 21: with 21 lines, the oldest is dropped and the new one
                // brings it back to 21.
                if (logStrList.Count > 20 && !isOpenDiagnosisLog)
                {
                    logStrList.RemoveAt(0);
                }
                logStrList.Add(time);
            }
        }
    }
    /// <summary>
    /// 关键事件开始日志打印
    /// </summary>
    public void AddDiagnosisBeginLog(string CallingJson, string CallingParams, string TargetFunName, string TargetOS)
    {
        // Creates a start record that is separate from the matching end record. CallingTime is now
        // and CompletedTime is DateTime.MinValue, which marks it as a begin entry.
        if (isOpenDiagnosisLog)
        {
            string CallingFileName = "";
            string CallingFuncName = "";
            // Skipping one frame drops this method, so frame 0 is the code that called
            // AddDiagnosisBeginLog. The file name is only available when debug symbols exist,
            // otherwise it stays empty.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(1, true);
            if(st != null)
            {
                System.Diagnostics.StackFrame sf = st.GetFrame(0);
                if (sf != null)
                {
                    if(sf.GetFileName() != null)
                    {
                        CallingFileName = sf.GetFileName().ToString();
                    }
                    if(sf.GetMethod() != null)
                    {
                        CallingFuncName = sf.GetMethod().ToString();
                    }
                }
            }
            // The parameters map in order onto LogInfoObject fields. Output, error and success
            // fields are blank or true, because nothing has run yet.
            AddDiagnosisLogStrMessage(CallingFileName,
                                        CallingFuncName,
                                        GetCurOSName(),
                                        System.DateTime.Now,
                                        CallingJson,
                                        CallingParams,
                                        TargetFunName,
                                        TargetOS,
                                        "",
                                        "",
                                        true,
                                        "",
                                        "",
                                        DateTime.MinValue);
        }
    }
    /// <summary>
    /// Writes the closing record of a begin/end pair. It mirrors the begin log: CallingTime is
    /// DateTime.MinValue and CompletedTime is now, with the result and error details filled in.
    /// </summary>
    public void AddDiagnosisEndLog(string CallingJson, string CallingParams, string TargetFunName, string TargetOS, string OutputJson, string OutputParams, bool IsSuccess, string ErrorMessage, string ErrorType)
    {
        if (isOpenDiagnosisLog)
        {
            string CallingFileName = "";
            string CallingFuncName = "";
            // Same caller capture as the begin log: one frame skipped, so frame 0 is the code that
            // called this method.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(1, true);
            if (st != null)
            {
                System.Diagnostics.StackFrame sf = st.GetFrame(0);
                if (sf != null)
                {
                    if (sf.GetFileName() != null)
                    {
                        CallingFileName = sf.GetFileName().ToString();
                    }
                    if (sf.GetMethod() != null)
                    {
                        CallingFuncName = sf.GetMethod().ToString();
                    }
                }
            }
            AddDiagnosisLogStrMessage(CallingFileName,
                                        CallingFuncName,
                                        GetCurOSName(),
                                        System.DateTime.MinValue,
                                        CallingJson,
                                        CallingParams,
                                        TargetFunName,
                                        TargetOS,
                                        OutputJson,
                                        OutputParams,
                                        IsSuccess,
                                        ErrorMessage,
                                        ErrorType,
                                        DateTime.Now);
        }
    }
    /// <summary>
    /// 错误日志打印
    /// </summary>
    /// <param name="messageStr"></param>
    public void AddDiagnosisLogForErrorAlert(string messageStr)
    {
        // Routes through the diagnosis path without a console echo. The record's calling function
        // is this wrapper rather than its caller.
        bool callDebugLogMessage = false;
        AddDiagnosisLogStrMessage(messageStr, callDebugLogMessage);
    }
    /// <summary>
    /// 日志打印
    /// </summary>
    /// <param name="messageStr"></param>
    public void AddDiagnosisLogStrMessage(string messageStr, bool callDebugLogMessage = false)
    {
        // Every step, including the console echo, is skipped unless diagnosis logging is on. The
        // many methods in this file that log their own name first are recorded only then.
        if (isOpenDiagnosisLog)
        {
            try
            {
                if (callDebugLogMessage)
                {
                    string str = new StackTrace().GetFrame(1).GetMethod().Name.ToString();
                    // Calls forwarded from AddLogStrMessage are not echoed again, because that
                    // method already echoed the message itself.
                    if (!str.Contains("AddLogStrMessage"))
                    CUserInterface.callDebugLogMessage(str, messageStr);
                }
            }
            catch (Exception e)
            {
                CUserInterface.callDebugLogMessage("AddDiagnosisLogStrMessage", e.Message);
            }
            string CallingFileName = "";
            string CallingFuncName = "";
            // Skipping one frame makes frame 0 the direct caller. When called through
            // AddLogStrMessage or AddDiagnosisLogForErrorAlert, that caller is the wrapper.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(1, true);
            if (st != null)
            {
                System.Diagnostics.StackFrame sf = st.GetFrame(0);
                if (sf != null)
                {
                    if (sf.GetFileName() != null)
                    {
                        CallingFileName = sf.GetFileName().ToString();
                    }
                    if (sf.GetMethod() != null)
                    {
                        CallingFuncName = sf.GetMethod().ToString();
                    }
                }
            }
            LogInfoObject LogInfoObject = new LogInfoObject();
            LogInfoObject.CallingFileName = CallingFileName;
            LogInfoObject.CallingFuncName = CallingFuncName;
            LogInfoObject.CallingOS = GetCurOSName();
            // A plain message is stamped as starting and completing at the same moment and is
            // always marked successful.
            LogInfoObject.CallingTime = System.DateTime.Now;
            LogInfoObject.CallingJson = messageStr;
            LogInfoObject.CallingParams = "";
            LogInfoObject.TargetFunName = "";
            LogInfoObject.TargetOS = "";
            LogInfoObject.OutputJson = "";
            LogInfoObject.OutputParams = "";
            LogInfoObject.IsSuccess = true;
            LogInfoObject.ErrorMessage = "";
            LogInfoObject.ErrorType = "";
            LogInfoObject.CompletedTime = System.DateTime.Now;
            // Only this overload creates logInfoList when it is null. The structured overload
            // below adds to it directly, so the list must exist before begin or end logs are
            // written.
            if (logInfoList == null)
            {
                logInfoList = new List<LogInfoObject>();
            }
            logInfoList.Add(LogInfoObject);
        }
    }
    /// <summary>
    /// 结构化日志打印
    /// </summary>
    /// <param name="CallingFileName"></param>
    /// <param name="CallingFuncName"></param>
    /// <param name="CallingOS"></param>
    /// <param name="CallingTime"></param>
    /// <param name="CallingJson"></param>
    /// <param name="CallingParams"></param>
    /// <param name="TargetFunName"></param>
    /// <param name="TargetOS"></param>
    /// <param name="OutputJson"></param>
    /// <param name="OutputParams"></param>
    /// <param name="IsSuccess"></param>
    /// <param name="ErrorMessage"></param>
    /// <param name="ErrorType"></param>
    /// <param name="CompletedTime"></param>
    public void AddDiagnosisLogStrMessage(string CallingFileName,
                                            string CallingFuncName,
                                            string CallingOS,
                                            System.DateTime CallingTime,
                                            string CallingJson,
                                            string CallingParams,
                                            string TargetFunName,
                                            string TargetOS,
                                            string OutputJson,
                                            string OutputParams,
                                            bool IsSuccess,
                                            string ErrorMessage,
                                            string ErrorType,
                                            DateTime CompletedTime)
    {
        // Copies each argument unchanged into a new record, with no defaults or validation. The
        // time fields decide whether it reads as a begin or an end entry.
        if (isOpenDiagnosisLog)
        {
            LogInfoObject LogInfoObject = new LogInfoObject();
            LogInfoObject.CallingFileName = CallingFileName;
            LogInfoObject.CallingFuncName = CallingFuncName;
            LogInfoObject.CallingOS = CallingOS;
            LogInfoObject.CallingTime = CallingTime;
            LogInfoObject.CallingJson = CallingJson;
            LogInfoObject.CallingParams = CallingParams;
            LogInfoObject.TargetFunName = TargetFunName;
            LogInfoObject.TargetOS = TargetOS;
            LogInfoObject.OutputJson = OutputJson;
            LogInfoObject.OutputParams = OutputParams;
            LogInfoObject.IsSuccess = IsSuccess;
            LogInfoObject.ErrorMessage = ErrorMessage;
            LogInfoObject.ErrorType = ErrorType;
            LogInfoObject.CompletedTime = CompletedTime;
            logInfoList.Add(LogInfoObject);
        }
    }
    /// <summary>
    /// 添加当前设备内存大小的日志信息
    /// </summary>
    public void AddCurMemoryLogStrMessage()
    {
        // Logs a memory line only when isSaveLog is set. It first requests the device memory
        // figure, then reads useMemoryInPadValue.
        shareMethods.AddDiagnosisLogStrMessage("AddCurMemoryLogStrMessage");
        if (isSaveLog)
        {
            {
                CUserInterface.fnGetMemoryToIOS();
            }
            string time = "---------------Cur Memory = " + useMemoryInPadValue.ToString() + "M timer = " + System.DateTime.Now.ToString() + " \r\n";

            // Unlike AddLogStrMessage, the plain branch adds to logStrList without the 21-line
            // trim.
            if (isOpenDiagnosisLog)
            {
                AddDiagnosisLogStrMessage(time);

            }
            else
            {
                logStrList.Add(time);
            }
        }
    }
    public string getWriteLogFilePath()
    {
        shareMethods.AddDiagnosisLogStrMessage("getWriteLogFilePath");
        // The GUID file name is chosen once and reused, so later writes append to the same file
        // until writeLogStrToTxt rotates it. An example path is
        // persistentDataPath/APP/LogFile/<guid>.txt.
        if(string.IsNullOrEmpty(diagnosisFileName))
        {
            diagnosisFileName = Guid.NewGuid().ToString() + ".txt";
        }
        if (string.IsNullOrEmpty(diagnosisFolderName))
        {
            diagnosisFolderName = "LogFile";
        }

        return Application.persistentDataPath + "/APP/" + diagnosisFolderName + "/" + diagnosisFileName;
    }
    /// <summary>
    /// 将log字符串写入txt
    /// </summary>
    /// <param name="logStr"></param>
    private IEnumerator writeLogStrToTxt(string logStr)
    {
        // Coroutine order: mark busy, append logStr to the current log file, wait for end of
        // frame, rotate the file name if it is large, write the layout snapshot, clear memory,
        // then mark done.
        shareMethods.AddDiagnosisLogStrMessage("writeLogStrToTxt");
        isWriteTxtEnd = false;
        string path = getWriteLogFilePath();
        string[] pathssss = path.Split('/');
        // Removes the last '/' segment, the file name, and leaves the folder path with its
        // trailing slash so the directory can be created first.
        string pathfolder = path.Replace(pathssss[pathssss.Length - 1], "");
        if (!Directory.Exists(pathfolder))
        {
            Directory.CreateDirectory(pathfolder);
        }
        FileInfo fileInfo = new FileInfo(path);
        long localFileSize = 0;
        // A missing file is created with the text. An existing one is appended, and any exception
        // while appending is swallowed so the coroutine carries on.
        if (!fileInfo.Exists)
        {
            StreamWriter sw = fileInfo.CreateText();

            sw.WriteLine(logStr);
            sw.Close();
            sw.Dispose();
        }
        else
        {
            try
            {
                StreamWriter sw = fileInfo.AppendText();
                localFileSize = fileInfo.Length;
                sw.WriteLine(logStr);
                sw.Close();
                sw.Dispose();
            }
            catch
            {
            }
        }
        yield return new WaitForEndOfFrame();
        if (fileInfo.Exists)
        {
            localFileSize = fileInfo.Length;
        }
        // The threshold is 10,000,000 bytes. Once exceeded, the next write goes to a new
        // GUID-named file, and this write stays in the old one.
        if (localFileSize > 10000000)
        {
            diagnosisFileName = Guid.NewGuid().ToString() + ".txt";
        }

        // Repeats the layout snapshot of writeCurHouseLayoutDataJsonStr, but with null checks on
        // the drawing engine and DrawRoomScript because this runs beside logging.
        if (AccurateDrawCreateGObj.current != null && AccurateDrawCreateGObj.current.drawingEnginee != null)
        {
            currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
        }
        if (curIsYeZhuGuide == 0)
        {
            string jsonvalue = JsonConvert.SerializeObject(currentProgramData);
            string path1 = Application.persistentDataPath + "/APP/temporary.txt";
            if (curDeviceType == MyDeviceType.Android)
            {
                path1 = CSencesController.strAndroidPath + "temporary.txt";
            }
            if (curDeviceType == MyDeviceType.Windows)
            {
                path1 = ZFTools.GetTemporaryTxtPath();
            }
            if (!isOpenSolutionLibrary && DrawRoomScript.drawRoomScript != null && !DrawRoomScript.drawRoomScript.facsimileStart)
            {
                CreateU3dLogFile(path1, jsonvalue);
            }
        }
        yield return 0;

        // isWriteTxtEnd stays false until clearMyMemory has finished, so code watching the flag
        // waits for the whole sequence.
        yield return StartCoroutine(clearMyMemory());

        isWriteTxtEnd = true;
    }

    /// <summary>
    /// 异常情况写入log
    /// </summary>
    public void exceptionWriteAllLog()
    {
        // Flushes the plain buffer into the current log file at once, without a coroutine,
        // creating or appending as needed.
        shareMethods.AddDiagnosisLogStrMessage("exceptionWriteAllLog");
        isWriteTxtEnd = false;
        string logStrTemp = string.Join("", logStrList.ToArray());

        // The buffer is emptied before the file is opened, so if the write throws, those lines are
        // lost and isWriteTxtEnd stays false.
        logStrList.Clear();
        string path = getWriteLogFilePath();
        string[] pathssss = path.Split('/');
        string pathfolder = path.Replace(pathssss[pathssss.Length - 1], "");
        if (!Directory.Exists(pathfolder))
        {
            Directory.CreateDirectory(pathfolder);
        }
        StreamWriter sw;
        FileInfo fileInfo = new FileInfo(path);
        if (!fileInfo.Exists)
        {
            sw = fileInfo.CreateText();
        }
        else
        {
            sw = fileInfo.AppendText();
        }
        // 以行的形式写入信息
        sw.WriteLine(logStrTemp);

        // 关闭流
        sw.Close();
        // 销毁流
        sw.Dispose();

        isWriteTxtEnd = true;
    }
    public static SunDto getSunDtoByRoom(string guid)
    {
        SunDto sundto = null;
        // Home mode has one sun for the whole program. Other modes use the sun of the first
        // non-deleted room with this gUID, and a null or empty guid gives null.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            sundto = currentProgramData.sunDto;
        }
        else
        {
            if (!string.IsNullOrEmpty(guid))
            {
                foreach (RoomDto room in currentProgramData.RoomList)
                {
                    if (room != null && room.DeleteStatus != 1 && room.gUID == guid)
                    {
                        sundto = room.sunDto;
                        break;
                    }
                }
            }
        }
        return sundto;
    }
    public static LightDto getLightByName(RoomDto curRoom, string name)
    {
        // The name argument is compared with each light's GUID. Home mode searches the program's
        // light list, other modes search the room's list, and a null room gives null.
        shareMethods.AddDiagnosisLogStrMessage("getLightByName");
        LightDto lightDto = null;
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            foreach (LightDto tempLight in currentProgramData.addLightList)
            {
                if (tempLight.GUID == name)
                {
                    lightDto = tempLight;
                    break;
                }
            }
        }
        else
        {
            if (curRoom != null)
            {
                foreach (LightDto tempLight in curRoom.addLightList)
                {
                    if (tempLight.GUID == name)
                    {
                        lightDto = tempLight;
                        break;
                    }
                }
            }
        }
        return lightDto;
    }
    public static GameObject getLightGObjByname(string name)
    {
        // Only direct children of lightsParent are searched. With no break, the last child with
        // the matching name wins, and null means none matched.
        shareMethods.AddDiagnosisLogStrMessage("getLightGObjByname");
        GameObject lightDto = null;
        for (int i = 0; i < GlobalObject.lightsParent.transform.childCount; i++)
        {
            GameObject tempObj = GlobalObject.lightsParent.transform.GetChild(i).gameObject;
            if (tempObj.name == name)
            {
                lightDto = tempObj;
            }
        }

        return lightDto;
    }
    public static Vector2 to3DPoint(Vector2 pos)
    {
        // Returns the point unchanged. No 2D-to-3D conversion is applied.
        return pos;
    }
    /// <summary>
    /// 将url添加到使用了的产品类型
    /// </summary>
    /// <param name="usedProDto"></param>
    /// <param name="urlStr"></param>
    public void addFileURLToUsedProDto(UsedProDto usedProDto, string urlStr)
    {
        shareMethods.AddDiagnosisLogStrMessage("addFileURLToUsedProDto");
        // A null entry or URL is ignored, and each URL is stored only once, so repeated checks do
        // not grow the list.
        if (usedProDto != null && urlStr != null)
        {
            if (!usedProDto.fileURLs.Contains(urlStr))
            {
                usedProDto.fileURLs.Add(urlStr);
            }
        }
    }
    /// <summary>
    /// 创建使用的产品封装集合
    /// </summary>
    /// <param name="productID"></param>
    public void createProToUsed(string productID)
    {
        // Gets or creates the _3DUsedPro entry and adds one to its count. The first call for an ID
        // leaves usedNum at 1.
        shareMethods.AddDiagnosisLogStrMessage("createProToUsed");
        UsedProDto usedProdto = null;
        if (shareMethods._3DUsedPro.ContainsKey(productID))
        {
            usedProdto = shareMethods._3DUsedPro[productID];
        }
        else
        {
            usedProdto = new UsedProDto();
            shareMethods._3DUsedPro.Add(productID, usedProdto);
        }
        // This is the only place in the file that raises a count from 0 or creates an entry.
        // addProToUsed leaves zero or missing counts unchanged.
        usedProdto.usedNum++;
        usedProdto.productID = productID;
    }
    /// <summary>
    /// 检查并添加该产品的url到使用了的产品封装集合
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="countindex"></param>
    public void checkProFileURLInUsedPro(Products proDto, int countindex)
    {
        shareMethods.AddLogStrMessage("checkProFileURLInUsedPro productID = " + (proDto == null ? "" : proDto.ID));
        if (proDto == null || proDto.ID == null || proDto.ID.Length <= 0)
        {
            shareMethods.AddLogStrMessage("checkProFileURLInUsedPro productID is null");
            return;
        }
        UsedProDto usedProdto = null;
        // An existing entry is looked up but never created here. Without one, usedProdto stays
        // null and addFileURLToUsedProDto ignores every URL, so createProToUsed must run first.
        if (shareMethods._3DUsedPro.ContainsKey(proDto.ID))
        {
            usedProdto = _3DUsedPro[proDto.ID];
        }
        // countindex must be a valid index into ModelList, or the indexer throws. URLs of five
        // characters or fewer are treated as absent.
        if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[countindex].U3DFileUrl != null && proDto.ModelList[countindex].U3DFileUrl != "" && proDto.ModelList[countindex].U3DFileUrl.Length > 5)
        {
            addFileURLToUsedProDto(usedProdto, proDto.ModelList[countindex].U3DFileUrl);
            if (proDto.ModelList[countindex].ModelMakeUPList != null && proDto.ModelList[countindex].ModelMakeUPList.Count > 0)
            {
                foreach (var stoneMaterial in proDto.ModelList[countindex].ModelMakeUPList)
                {
                    // Material image URLs are added without the length test, and null ones are
                    // dropped inside addFileURLToUsedProDto.
                    addFileURLToUsedProDto(usedProdto, stoneMaterial.ImageU3DUrl);
                }
            }
        }
       
        shareMethods.AddLogStrMessage("checkProFileURLInUsedPro 11");

        // The floor texture URL is recorded independently of the model, subject to the same
        // length-over-5 test.
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5)
        {
            addFileURLToUsedProDto(usedProdto, proDto.FloorTexturedownloadURL);
        }
        if (proDto.proSort == ProduceSortList.defaultSolriRel)
        {
            // A SolriRel product with no models takes its texture from the default price option.
            if (proDto.ModelList == null || proDto.ModelList != null && proDto.ModelList.Count == 0)
            {
                List<ProductPriceOptionDetails> priceOptionsDetails = CSencesController.Instance.fnGetSolriRelPriceOptions(proDto.ID);
                ProductPriceOptionDetails priceOptionDetails = CSencesController.Instance.fnGetSolriRelDefaultPriceOption(priceOptionsDetails);
                if (priceOptionDetails != null)
                {
                    addFileURLToUsedProDto(usedProdto, priceOptionDetails.ImageU3DUrl);
                }
            }
        }

        shareMethods.AddLogStrMessage("checkProFileURLInUsedPro end");
    }
    /// <summary>
    /// 增加工具已使用过的产品条数
    /// </summary>
    /// <param name="proID"></param>
    public void addProToUsed(string proID)
    {
        // Increments only an existing entry whose count is already above zero. Example: usedNum 2
        // becomes 3, while 0 stays 0 until createProToUsed runs.
        shareMethods.AddLogStrMessage("addProToUsed proID = " + proID);
        UsedProDto usedProdto = null;
        if (shareMethods._3DUsedPro.ContainsKey(proID))
        {
            usedProdto = shareMethods._3DUsedPro[proID];
        }
        if (usedProdto != null && usedProdto.usedNum > 0)
        {
            usedProdto.usedNum++;
        }

        shareMethods.AddLogStrMessage("addProToUsed end");
    }
    /// <summary>
    /// 移除已使用过的产品条数
    /// </summary>
    /// <param name="proID"></param>
    public void removeProToUsed(string proID)
    {
        // Decrements only positive counts, so usedNum never goes below zero. Unknown IDs are
        // ignored, and reaching 0 marks the entry for clearAll3DDontUsedPro.
        shareMethods.AddLogStrMessage("removeProToUsed proID = " + proID);
        UsedProDto usedProdto = null;
        if (shareMethods._3DUsedPro.ContainsKey(proID))
        {
            usedProdto = shareMethods._3DUsedPro[proID];
        }
        if (usedProdto != null && usedProdto.usedNum > 0)
        {
            usedProdto.usedNum--;
        }

        shareMethods.AddLogStrMessage("removeProToUsed end");
    }
    /// <summary>
    /// 消除2D下不需要的产品
    /// </summary>
    public void clearAll2DDontUsedPro()
    {
        // Finds product IDs whose every placed instance is deleted, destroys those instances' 2D
        // objects, then drops the cached overlook textures for those IDs.
        shareMethods.AddDiagnosisLogStrMessage("clearAll2DDontUsedPro");
        Dictionary<string, List<string>> usedPros = new Dictionary<string, List<string>>();
        List<string> notDeletePro = new List<string>();

        foreach (RoomProductDto productData in currentProgramData.RoomProductDtoList)
        {
            // Instances with a null, empty or "0" product ID are skipped entirely.
            if (productData.productID != null && productData.productID != "" && productData.productID != "0")
            {
                bool isAdd = true;
                // Any instance with DeleteStatus 0 keeps its product ID. For example, A(deleted,
                // g1), A(live), A(deleted, g3) first records A, then removes it and blocks it, and
                // the third is skipped.
                if (productData.DeleteStatus == 0)
                {
                    isAdd = false;
                }
                else if (notDeletePro.Contains(productData.productID))
                {
                    isAdd = false;
                }
                if (isAdd)
                {
                    if (usedPros.ContainsKey(productData.productID))
                    {
                        usedPros[productData.productID].Add(productData.gUID);
                    }
                    else
                    {
                        List<string> tempProList = new List<string>();
                        tempProList.Add(productData.gUID);
                        usedPros.Add(productData.productID, tempProList);
                    }
                }
                else
                {
                    if (!notDeletePro.Contains(productData.productID))
                    {
                        notDeletePro.Add(productData.productID);
                    }
                    if (usedPros.ContainsKey(productData.productID))
                    {
                        usedPros.Remove(productData.productID);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("clearAll2DDontUsedPro 11");
        //移除所有在2D下已删除且不再使用的产品模型
        List<string> removedProductIDs = new List<string>();
        foreach (var item in usedPros.Keys)
        {
            removedProductIDs.Add(item);
            foreach (var proGUID in usedPros[item])
            {
                GameObject curDeleteObj = GetProductGObj(proGUID);
                if (curDeleteObj != null)
                {
                    // The UITexture's mainTexture is cleared before the object is destroyed.
                    var res = curDeleteObj.GetComponent<UITexture>();
                    if (res != null)
                    {
                        res.mainTexture = null;
                    }
                    Destroy(curDeleteObj);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("clearAll2DDontUsedPro 22");
        //移除2D下的暂时使用的资源
        string removedProductIDsStr = string.Join(",", removedProductIDs.ToArray());
        // Texture paths are fetched for the comma-joined ID list, and only paths present in
        // textureAssetDic are removed, along with their downloadedURL marks.
        List<string> alltextureurl = CSencesController.Instance.fnGetD3ProductDtoOverlookingImgPathByIDs(removedProductIDsStr);
        foreach (string imagePath in alltextureurl)
        {
            if (textureAssetDic.ContainsKey(imagePath))
            {
                Texture2D texture = textureAssetDic[imagePath];
                textureAssetDic[imagePath] = null;
                textureAssetDic.Remove(imagePath);
                downloadedURL.Remove(imagePath);
            }
        }
        usedPros = null;
        notDeletePro = null;
    }
    /// <summary>
    /// 消除3D下不需要的产品
    /// </summary>
    public void clearAll3DDontUsedPro()
    {
        shareMethods.AddLogStrMessage("clearAll3DDontUsedPro");
        // Two passes over the same entries: the first drops textures, the second drops loaded
        // objects. Only entries with usedNum 0 and at least one recorded URL are affected.
        if (_3DUsedPro != null && _3DUsedPro.Keys.Count > 0)
        {
            // _3DUsedPro itself is not changed while it is enumerated. Entries and their URL lists
            // stay, and only the caches keyed by those URLs are cleared.
            foreach (string key in _3DUsedPro.Keys)
            {
                UsedProDto uesdProDto = _3DUsedPro[key];
                if (uesdProDto.usedNum == 0 && uesdProDto.fileURLs != null && uesdProDto.fileURLs.Count > 0)
                {
                    foreach (var imageURL in uesdProDto.fileURLs)
                    {
                        if (textureAssetDic.ContainsKey(imageURL))
                        {
                            Texture2D texture = textureAssetDic[imageURL];
                            textureAssetDic[imageURL] = null;
                            textureAssetDic.Remove(imageURL);
                            downloadedURL.Remove(imageURL);
                        }
                    }
                }
            }
            shareMethods.AddLogStrMessage("clearAll3DDontUsedPro 111");
            foreach (string key in _3DUsedPro.Keys)
            {
                UsedProDto uesdProDto = _3DUsedPro[key];
                if (uesdProDto.usedNum == 0 && uesdProDto.fileURLs != null && uesdProDto.fileURLs.Count > 0)
                {
                    foreach (var imageURL in uesdProDto.fileURLs)
                    {
                        // A URL can be in both caches. Each pass removes its own dictionary entry,
                        // and each also removes the URL from downloadedURL.
                        if (loaderObjectDic.ContainsKey(imageURL))
                        {
                            UnityEngine.Object temploaderObject = loaderObjectDic[imageURL];
                            loaderObjectDic[imageURL] = null;
                            loaderObjectDic.Remove(imageURL);
                            downloadedURL.Remove(imageURL);
                        }
                    }
                }
            }
        }

        shareMethods.AddLogStrMessage("clearAll3DDontUsedPro end");
    }

}
