/*
 * Bridges the scene's editing logic and the desktop or native shell around it. Public instance
 * methods, each taking at most one string, are inbound entry points. Each one records the call on
 * the debug-test canvas when that canvas exists, usually adds a diagnosis log line, and then hands
 * the payload to CSencesController.Instance, a panel, a flag or a coroutine. Most public static
 * methods carry results outward: on PC they call the matching UnityToPC.unityToPC method, and when
 * CheckPlatformIsiOS is true they pass a host name and payload to UnityCallAndroid. Both
 * directions share two statics: _debugTest, created by fnOpenOrCloseDebugTestUI, and
 * isOpenDebugLog, set by BeginDesign.
 */
using System.Collections;
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using LantaviaUnityShare;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using System.Reflection;
using Debug = UnityEngine.Debug;

/// <summary>
/// DebugCanvasGObj is the only per-instance state. Everything else this class touches lives in
/// static fields here or in other singletons, so several instances on different objects would share
/// one debug logger and one set of flags.
/// </summary>
public class CUserInterface : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the most recently woken instance. Nothing here clears it. After that
    /// object is destroyed, the field still refers to the destroyed component, which Unity's
    /// overloaded == then reports as null.
    /// </summary>
    public static CUserInterface userInterface;

    /// <summary>
    /// Unity runs Awake before any Start in the same scene load, so scripts that read userInterface
    /// from their Start methods find it already set.
    /// </summary>
    void Awake()
    {
        userInterface = this;
    }

	/// <summary>
	/// Opens the single-product view. The drag arrow is closed first. The product ID is not passed
	/// to the next step: it is stored under the PlayerPrefs key MobileDisplaySingleModelID, and
	/// openSingleProductModel then runs as a coroutine owned by this component, so it stops if this
	/// object is disabled or destroyed. The log line stamps the time in HH:mm:ss:fff format, down
	/// to milliseconds.
	/// </summary>
	public void fnDisplaySingleModelByProID(string proID)
	{
        Debug.Log("fnDisplaySingleModelByProID proID = " + proID+" time = "+ShareMethods.GetCurTime("HH:mm:ss:fff"));
        ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
		// PlayerPrefs.SetString makes the value visible to the running app at once. It reaches
		// disk only on PlayerPrefs.Save or a normal quit.
		PlayerPrefs.SetString("MobileDisplaySingleModelID", proID);
		StartCoroutine(DrawRoomScript.drawRoomScript.openSingleProductModel());
	}

	/// <summary>
	/// Loads build index 0 in the default single mode, which unloads the scenes now loaded. Neither
	/// debug-record helper is called here.
	/// </summary>
	public void fnLoadLevel0() {
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Runs a command named by text. interfaceName must match an enumInterface member name exactly,
    /// including case. Enum.Parse also accepts a number, so "8" selects Return_3D and calls
    /// fnReturn3Dto2D. A null, empty or unknown name throws; the message is printed and the method
    /// returns before the closing diagnosis line. NewProgect, Cancel_2D, Regain_2D and Return_2D
    /// parse but have no case. A number with no member, such as "99", also parses. Both kinds
    /// produce only the start and end log lines.
    /// </summary>
    public void fnCommonFromIOS(string interfaceName) {
        callUnityAPIAddLog("fnCommonFromIOS", interfaceName);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCommonFromIOS start str = " + interfaceName);
        // This starting value only satisfies definite assignment. The catch returns, so every path
        // that reaches the switch has overwritten it.
        enumInterface myi = enumInterface.NewProgect;
        try
        {
            myi = (enumInterface)Enum.Parse(typeof(enumInterface), interfaceName);

        }
		catch (Exception e)
		{
            print("U3D ErrorMessage from fnCommonFromIOS(): " + e.Message);
            return;
        }
        // Fetched once, before the switch. Values that match no case never use it, while every
        // matched case calls a method on it.
        CSencesController controller = CSencesController.Instance;
        switch (myi)
        {
            // On phones, the tip panel anchor is moved and the top button panel opens in DrawWall
            // mode before the controller starts drawing. Other devices go straight to
            // fnStartDrawHouse(true).
            case enumInterface.DrawHouse:
                if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(true);
                    MobileUIManager.GetWindow<MobileTopBtnPanel>().OpenWithType(OpenType.DrawWall);
                }
                controller.fnStartDrawHouse(true);
                break;
            case enumInterface.EedDrawHouse:
                controller.fnEndDrawHouse();
                break;
            case enumInterface.DrawRoom:
                controller.fnStartDrawRoom();
                break;
            case enumInterface.EndDrawRoom:
                controller.fnEndDrawRoom();
                break;
            case enumInterface.Return_3D:
                controller.fnReturn3Dto2D();
                break;
            case enumInterface.HideRulers:
                controller.fnHideRulers();
                break;
            case enumInterface.WallsMidline:
                controller.fnWallsMidline();
                break;
            case enumInterface.WallsWithin:
                controller.fnWallsWithin();
                break;
            case enumInterface.ShowFurnitureSize:
                controller.fnShowFurnitureSize();
                break;
            case enumInterface.HideFurnitureSize:
                controller.fnHideFurnitureSize();
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCommonFromIOS end");
    }
    /// <summary>
    /// Calls fnGo3DToU3D with no payload. Of the shared statics, only the debug record and
    /// diagnosis line are touched here.
    /// </summary>
    public void fnGo3D() {
        callUnityAPIAddLog("fnGo3D");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGo3D");
        CSencesController.Instance.fnGo3DToU3D();
    }
    /// <summary>
    /// Stores the reported memory figure and may lower texture quality on iPad. The literal text
    /// "null", and anything float.TryParse rejects under the current culture, leave all state
    /// untouched. A parsed value is stored for every device type. Only an iPad that reads below 40,
    /// is not in facsimileStart, and sits at masterTextureLimit 0 to 2 switches to
    /// PlatformDefaultValue.lowTextureQuality. For example, "32" with limit 0 switches, while "40",
    /// or any value once the limit is 3 or more, does not.
    /// </summary>
    public void fnGetMemoryFromIOS(string value) {
        callUnityAPIAddLog("fnGetMemoryFromIOS",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetMemoryFromIOS value = " +value);
        if ((value != null) && (value.GetType().FullName == "System.String"))
        {
            if (value != "null")
            {
                float MemoryValue = 0f;
                if (float.TryParse(value, out MemoryValue))
                {
                    ShareMethods.useMemoryInPadValue = MemoryValue;
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                    {
                        // The test is strictly below 40. Nothing in this method raises
                        // masterTextureLimit back, so a later higher reading does not undo the
                        // switch.
                        if (ShareMethods.useMemoryInPadValue < 40f && !DrawRoomScript.drawRoomScript.facsimileStart && QualitySettings.masterTextureLimit < 3)
                        {
                            QualitySettings.masterTextureLimit = PlatformDefaultValue.lowTextureQuality;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Calls fnBackOnFullScreen with no payload, after the usual debug record and diagnosis line.
    /// </summary>
    public void fnFullScreenBack() {
        callUnityAPIAddLog("fnFullScreenBack");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFullScreenBack");
        CSencesController.Instance.fnBackOnFullScreen();
    }
    /// <summary>
    /// The path string goes to fnStartInitDataBase exactly as received. No null or empty check
    /// happens here.
    /// </summary>
    public void fnSetDataBase(string strPath) {
        callUnityAPIAddLog("fnSetDataBase",strPath);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetDataBase =" + strPath);
        CSencesController.Instance.fnStartInitDataBase(strPath);
    }
    /// <summary>
    /// Assigns the static CSencesController.curLanguageStr before changeUILanguage runs, so any
    /// read of that field during the relabel sees the new value. MobileTipPanel is asked on every
    /// device type, not only on phones. The language is also echoed twice to the Unity console.
    /// </summary>
    public void fnSetCurLanguage(string strPath)
    {
        Debug.Log("fnSetCurLanguage = " + strPath);
        callUnityAPIAddLog("fnSetCurLanguage",strPath);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetCurLanguage =" + strPath);
        CSencesController.curLanguageStr = strPath;
        MobileUIManager.GetWindow<MobileTipPanel>().changeUILanguage();
        Debug.Log("CSencesController.curLanguageStr = " + CSencesController.curLanguageStr);
    }
    /// <summary>
    /// Opens a saved project by name. It refreshes mobile client info when the service object
    /// exists, switches on isU3DBeginWriteLog, and writes a structured diagnosis entry naming the
    /// caller's file and method. It then removes game objects for other device types, and only
    /// after all that hands the name to EnterSolutionDetails. The log entry is therefore written
    /// even if loading fails.
    /// </summary>
    public void fnLoadProgectList(string strProgectName)
    {
        callUnityAPIAddLog("fnLoadProgectList",strProgectName);
        if (UnityToService.unityToService != null)
        {
            UnityToService.unityToService.setMobileClientInfo();
        }
        ShareMethods.shareMethods.isU3DBeginWriteLog = true;

        string curCs = "";
		string curLine = "";
		// Skipping one frame makes frame 0 the caller of this method rather than the method
		// itself. GetFrame returns null when no such frame exists. The file name is available only
		// with debug symbols, so curCs often stays empty. curLine receives the method's signature
		// text, not a line number.
		StackTrace st = new StackTrace(1, true);
		if (st != null)
        {
			StackFrame frame = st.GetFrame(0);
			if (frame != null)
			{
				if (frame.GetFileName() != null)
				{
					curCs = frame.GetFileName().ToString();
				}
				if (frame.GetMethod() != null)
				{
					curLine = frame.GetMethod().ToString();
				}
			}
		}
		// Passes the caller's file and method, the OS name, the current time, the project name,
		// and the text of the call made three lines below; most other slots are empty.
		// DateTime.Now is read twice, so the two timestamps can differ slightly.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage(curCs, curLine, ShareMethods.GetCurOSName(), DateTime.Now, strProgectName, "", "CSencesController.Instance.EnterSolutionDetails", "u3d", "", "", true, "", "", DateTime.Now);

        ShareMethods.shareMethods.deleteOtherDviceGObj();
        CSencesController.Instance.EnterSolutionDetails(strProgectName);
    }
	/// <summary>
	/// Clears isOpenDiagnosisLog. No method in this class sets it back to true.
	/// </summary>
	public void fnCloseDiagnosisLog() {
        callUnityAPIAddLog("fnCloseDiagnosisLog");
		ShareMethods.shareMethods.isOpenDiagnosisLog = false;
    }
    /// <summary>
    /// Writes the debug record but no diagnosis line before calling fnSaveAsNewHouseToU3D.
    /// </summary>
    public void fnSaveAsNewHouse() {
        callUnityAPIAddLog("fnSaveAsNewHouse");
        CSencesController.Instance.fnSaveAsNewHouseToU3D();
    }
    /// <summary>
    /// The project name appears only in the logs; DeleteLoadingBoxToU3d takes no argument.
    /// </summary>
    public void DeleteLoadingBoxTo(string strProgectName) {
        callUnityAPIAddLog("DeleteLoadingBoxTo",strProgectName);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBoxTo = "+ strProgectName);
        CSencesController.Instance.DeleteLoadingBoxToU3d();
    }
    /// <summary>
    /// Answers with inverted codes. When isShowFamilyNew returns true the reply is "0", and when it
    /// returns false the reply is "1". The reply goes out through fnIsShowFamilyNewBtn3DtoIOS,
    /// which forwards only when CheckPlatformIsiOS is true and sends nothing on PC.
    /// </summary>
    public void fnIsShowNewFamily() {
        callUnityAPIAddLog("fnIsShowNewFamily");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnIsShowNewFamily");
        bool isShow = ShareMethods.isShowFamilyNew();
        string value = "";
        if (isShow)
        {
            value = "0";
        }
        else
        {
            value = "1";
        }
        fnIsShowFamilyNewBtn3DtoIOS(value);
    }
    /// <summary>
    /// Only the exact text "0" turns 2D rotation on; "1", "true", an empty string or null all turn
    /// it off. The static flag is set before the controller call, so the two agree by the time the
    /// controller runs.
    /// </summary>
    public void fnIsRotateProductIn2D(string isRotate) {
        callUnityAPIAddLog("fnIsRotateProductIn2D",isRotate);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnIsRotateProductIn2D isRotate="+ isRotate);
        if (isRotate == "0")
        {
            ShareMethods.isRotateProductIn2D = true;
            CSencesController.Instance.fnStartOrEndRotateProductIn2D(true);
        }
        else
        {
            ShareMethods.isRotateProductIn2D = false;
            CSencesController.Instance.fnStartOrEndRotateProductIn2D(false);
        }

    }
    /// <summary>
    /// Forwards to fnUserDragEvent2D. Together with fnMoveingProduce2D and fnDragProduce2DEnd, it
    /// forms a start, move and release set matching the controller's drag, moving and release 2D
    /// handlers. Each passes its message unchanged.
    /// </summary>
    public void fnDragProduce2DStart(string strMessage) {
        callUnityAPIAddLog("fnDragProduce2DStart",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce2DStart strMessage="+ strMessage);
        CSencesController.Instance.fnUserDragEvent2D(strMessage);
    }
    /// <summary>
    /// The success notice has no payload, and fnSaveProgramDataSuccessTo2D receives none.
    /// </summary>
    public void fnSaveProgramDataSuccess() {
        callUnityAPIAddLog("fnSaveProgramDataSuccess");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSaveProgramDataSuccess");
        CSencesController.Instance.fnSaveProgramDataSuccessTo2D();
    }
    /// <summary>
    /// The photo message goes to fnChangeMainPhoto unchanged.
    /// </summary>
    public void fnChangeMainPhotoToU3D(string strMessage)
    {
        callUnityAPIAddLog("fnChangeMainPhotoToU3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeMainPhotoToU3D strMessage=" + strMessage);

        CSencesController.Instance.fnChangeMainPhoto(strMessage);
    }
    /// <summary>
    /// The double-click message goes to fnSelectDoubleClickFurGUID unchanged; no GUID is extracted
    /// here.
    /// </summary>
    public void fnSelectDoubleClickFurGUIDToU3D(string strMessage)
    {
        callUnityAPIAddLog("fnSelectDoubleClickFurGUIDToU3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSelectDoubleClickFurGUIDToU3D strMessage=" + strMessage);
        CSencesController.Instance.fnSelectDoubleClickFurGUID(strMessage);
    }
    public void fnMoveingProduce2D(string strMessage)
    {
        callUnityAPIAddLog("fnMoveingProduce2D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMoveingProduce2D strMessage=" + strMessage);
        CSencesController.Instance.fnUserMovingEvent2D(strMessage);
    }

    public void fnDragProduce2DEnd(string strMessage)
    {
        callUnityAPIAddLog("fnDragProduce2DEnd",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce2DEnd strMessage=" + strMessage);
        CSencesController.Instance.fnUserReleaseEvent2D(strMessage);
    }

    /// <summary>
    /// The 3D counterpart of the 2D drag set: start, moving and release go to fnUserDragEvent3D,
    /// fnUserMovingEvent3D and fnUserReleaseEvent3D.
    /// </summary>
    public void fnDragProduce3DStart(string strMessage)
    {
        callUnityAPIAddLog("fnDragProduce3DStart",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce3DStart strMessage=" + strMessage);
        CSencesController.Instance.fnUserDragEvent3D(strMessage);
    }

    public void fnDeleteSolutionTexture(string strMessage)
    {
        callUnityAPIAddLog("fnDeleteSolutionTexture",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteSolutionTexture strMessage=" + strMessage);
        CSencesController.Instance.fnDeleteSolutionTexture3D(strMessage);
    }

    public void fnMoveingProduce3D(string strMessage)
    {
        callUnityAPIAddLog("fnMoveingProduce3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMoveingProduce3D strMessage=" + strMessage);
        CSencesController.Instance.fnUserMovingEvent3D(strMessage);
    }

    public void fnDragProduce3DEnd(string strMessage)
    {
        callUnityAPIAddLog("fnDragProduce3DEnd",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce3DEnd strMessage=" + strMessage);
        CSencesController.Instance.fnUserReleaseEvent3D(strMessage);

    }
    public void fnsendOnFingerCustomMove(string strMessage) {
        callUnityAPIAddLog("fnsendOnFingerCustomMove",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendOnFingerCustomMove strMessage=" + strMessage);
        CSencesController.Instance.fnsendOnFingerCustomMove3D(strMessage);
    }
    public void fnsendCreateCustomObject(string strMessage) {
        callUnityAPIAddLog("fnsendCreateCustomObject",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendCreateCustomObject strMessage=" + strMessage);
        CSencesController.Instance.fnsendCreateCustomObject3D(strMessage);
    }
    /// <summary>
    /// The entry spells Cilck while the controller method spells Click, so callers must use the
    /// entry's spelling.
    /// </summary>
    public void fnsendCilckCustomObject(string strMessage) {
        callUnityAPIAddLog("fnsendCilckCustomObject",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendCilckCustomObject strMessage=" + strMessage);
        CSencesController.Instance.fnsendClickCustomObject3D(strMessage);
    }
    /// <summary>
    /// strMessage is only logged; fnsendDeleteCustomObject3D takes no argument.
    /// </summary>
    public void fnsendDeleteCustomObject(string strMessage) {
        callUnityAPIAddLog("fnsendDeleteCustomObject",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendDeleteCustomObject strMessage=" + strMessage);
        CSencesController.Instance.fnsendDeleteCustomObject3D();
    }
    //取消拖拽状态 --在y轴上只移动物体
    public void fnCancelDragEnabled_True() {
        // The True and False variants call separate controller methods rather than passing a flag.
        // The 2D pair below mirrors this with fnCancelDragEnabled_True2D and
        // fnCancelDragEnabled_False2D.
        callUnityAPIAddLog("fnCancelDragEnabled_True");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled_True ");
        CSencesController.Instance.fnCancelDragEnabled_True3D();
    }

    //恢复拖拽状态 --在立面上移动物体
    public void fnCancelDragEnabled_False() {
        callUnityAPIAddLog("fnCancelDragEnabled_False");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled_False ");
        CSencesController.Instance.fnCancelDragEnabled_False3D();
    }
    //取消拖拽状态 --在y轴上只移动物体
    public void fnCancelDragEnabled2D_True()
    {
        // Same switch as the 3D one above, but routed to the 2D controller method.
        callUnityAPIAddLog("fnCancelDragEnabled2D_True");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled2D_True ");
        CSencesController.Instance.fnCancelDragEnabled_True2D();
    }

    //恢复拖拽状态 --在立面上移动物体
    public void fnCancelDragEnabled2D_False()
    {
        callUnityAPIAddLog("fnCancelDragEnabled2D_False");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled2D_False ");
        CSencesController.Instance.fnCancelDragEnabled_False2D();
    }
    public void fnSetHouseOwnerRequestID(string jsonvalue) {
        callUnityAPIAddLog("fnSetHouseOwnerRequestID",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetHouseOwnerRequestID json = "+ jsonvalue);
        CSencesController.Instance.fnSetHouseOwnerRequestIDToU3D(jsonvalue);
    }
    /// <summary>
    /// Clears the ID locally by setting it to an empty string. Setting an ID goes through
    /// fnSetHouseOwnerRequestIDToU3D, but clearing skips the controller.
    /// </summary>
    public void fnClearHouseOwnerRequestID() {
        callUnityAPIAddLog("fnClearHouseOwnerRequestID");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClearHouseOwnerRequestID ");
        DrawRoomScript.drawRoomScript.HouseOwnerRequestID = "";
    }

    /// <summary>
    /// Ignored while DrawRoomScript's beginLoad or load2DOrGo3DScene is true. A call arriving then
    /// is dropped, not queued.
    /// </summary>
    public void fnClickHomepageLeave3D() {
        callUnityAPIAddLog("fnClickHomepageLeave3D");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickHomepageLeave3D ");
        if (!DrawRoomScript.drawRoomScript.beginLoad && !DrawRoomScript.drawRoomScript.load2DOrGo3DScene)
        {
            CSencesController.Instance.fnClickHomePageLevel();
        }
    }
    /// <summary>
    /// Writes the same caller-capturing log entry as fnLoadProgectList, with the wall JSON as
    /// payload, then sends the JSON to fnDrawSingleWallDataTo2D. The short diagnosis line most
    /// entries write is not added here.
    /// </summary>
    public void fnModifyDrawWallEdit(string strJSON) {
        callUnityAPIAddLog("fnModifyDrawWallEdit",strJSON);
		string curCs = "";
		string curLine = "";
		StackTrace st = new StackTrace(1, true);
		if (st != null)
		{
			StackFrame frame = st.GetFrame(0);
			if (frame != null)
			{
				if (frame.GetFileName() != null)
				{
					curCs = frame.GetFileName().ToString();
				}
				if (frame.GetMethod() != null)
				{
					curLine = frame.GetMethod().ToString();
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage(curCs, curLine, ShareMethods.GetCurOSName(), DateTime.Now, strJSON, "", "CSencesController.Instance.fnDrawSingleWallDataTo2D", "u3d", "", "", true, "", "", DateTime.Now);

    CSencesController.Instance.fnDrawSingleWallDataTo2D(strJSON);
	}

    /// <summary>
    /// fnQuickCopyShowroomDragUpDate, fnQuickCopyShowroomDragEnd and fnLoadQuickCopy each pass
    /// their JSON unchanged to the controller method of the same name with a ToU3D suffix.
    /// </summary>
    public void fnQuickCopyShowroomDragUpDate(string jsonvalue)
    {
        callUnityAPIAddLog("fnQuickCopyShowroomDragUpDate",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomDragUpDate jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnQuickCopyShowroomDragUpDateToU3D(jsonvalue);
    }
    public void fnQuickCopyShowroomDragEnd(string jsonvalue) {
        callUnityAPIAddLog("fnQuickCopyShowroomDragEnd",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomDragEnd jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnQuickCopyShowroomDragEndToU3D(jsonvalue);
    }
    public void fnLoadQuickCopy(string jsonvalue) {
        callUnityAPIAddLog("fnLoadQuickCopy",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLoadQuickCopy jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnLoadQuickCopyToU3D(jsonvalue);
    }

    /// <summary>
    /// Takes no payload and calls fnQuickCopyShowroomChangeCompleteToU3D.
    /// </summary>
    public void fnQuickCopyShowroomChangeComplete()
    {
        callUnityAPIAddLog("fnQuickCopyShowroomChangeComplete");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomChangeComplete");
        CSencesController.Instance.fnQuickCopyShowroomChangeCompleteToU3D();
    }

    public void fnSendSingleZuHe(string jsonvalue) {
        callUnityAPIAddLog("fnSendSingleZuHe",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSendSingleZuHe jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnSendSingleZuHeToU3D(jsonvalue);
    }

    /// <summary>
    /// The exact text "Delete" removes the lines. Any other text, including an empty string or
    /// "delete" in lower case, goes to the height handler as is.
    /// </summary>
    public void fnChangeTiJiaoXianAndDingXian(string jsonstr)
    {
        callUnityAPIAddLog("fnChangeTiJiaoXianAndDingXian",jsonstr);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeTiJiaoXianAndDingXian jsonstr = " + jsonstr);
        if (jsonstr == "Delete")
        {
            CSencesController.Instance.fnDeleteTiJiaoXianAndDingXian();
        }
        else
        {
            CSencesController.Instance.fnChangeTiJiaoXianAndDingXianHeight(jsonstr);
        }
    }
    /// <summary>
    /// Undo and redo share fnUndoOrRedoOperation and are told apart by UndoOrRedoStatus. The 3D
    /// pair further down does the same through fnUndoOrRedoOperation3D.
    /// </summary>
    public void fnUndoOrRedoOperation_Undo()
    {
        callUnityAPIAddLog("fnUndoOrRedoOperation_Undo");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Undo");
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.UndoStatus);
    }
    public void fnUndoOrRedoOperation_Redo()
    {
        callUnityAPIAddLog("fnUndoOrRedoOperation_Redo");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Redo");
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.RedoStatus);
    }

    /// <summary>
    /// The confirmation JSON goes unchanged to fnUserDrawRectRoom_End. The outbound
    /// fnUserDrawRectRoomEndToIOS is a separate sender.
    /// </summary>
    public void fnUserDrawRectRoomEndComfirm(string jsonstr)
    {
        callUnityAPIAddLog("fnUserDrawRectRoomEndComfirm",jsonstr);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserDrawRectRoomEndComfirm  json =" + jsonstr);
        CSencesController.Instance.fnUserDrawRectRoom_End(jsonstr);
    }

    /// <summary>
    /// The modify entries for 2D products, 2D walls, 2D doors and windows, 3D products and 3D doors
    /// and windows each forward their message unchanged. The 3D door and window entry maps to
    /// fnUserModifyWinAndDoor3D, with the word order reversed.
    /// </summary>
    public void fnModifyProduce2D(string strMessage)
    {
        callUnityAPIAddLog("fnModifyProduce2D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyProduce2D  strMessage =" + strMessage);
        CSencesController.Instance.fnUserModifyProduce2D(strMessage);
    }
    public void fnModify2dWall(string strMessage)
    {
        callUnityAPIAddLog("fnModify2dWall",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModify2dWall  strMessage =" + strMessage);
        CSencesController.Instance.fnUserModify2dWall(strMessage);
    }
    public void fnModifyDoorAndWindow2D(string strMessage)
    {
        callUnityAPIAddLog("fnModifyDoorAndWindow2D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyDoorAndWindow2D  strMessage =" + strMessage);
        CSencesController.Instance.fnUserModifyDoorAndWindow2D(strMessage);
    }
    public void fnModifyProduce3D(string strMessage)
    {
        callUnityAPIAddLog("fnModifyProduce3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyProduce3D  strMessage =" + strMessage);
        CSencesController.Instance.fnUserModifyProduce3D(strMessage);
    }
    public void fnModifyDoorAndWindow3D(string strMessage)
    {
        callUnityAPIAddLog("fnModifyDoorAndWindow3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyDoorAndWindow3D  strMessage =" + strMessage);
        CSencesController.Instance.fnUserModifyWinAndDoor3D(strMessage);
    }
    public void fnModifySaveDataBase(string strMessage)
    {
        callUnityAPIAddLog("fnModifySaveDataBase",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifySaveDataBase  strMessage =" + strMessage);
        CSencesController.Instance.fnModifySaveDataBaseTo(strMessage);
    }

    /// <summary>
    /// Clears AutoSave.beginAutoSaveTime before anything else, so the flag is already off when the
    /// controller clears the data. Unlike most entries, this one checks ShareMethods.shareMethods
    /// and CSencesController.Instance for null; when either is missing, only that step is skipped.
    /// </summary>
    public void fnClearCurrentProgramData(string strMessage)
    {
        AutoSave.beginAutoSaveTime = false;
        callUnityAPIAddLog("fnClearCurrentProgramData",strMessage);
        if (ShareMethods.shareMethods != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClearCurrentProgramData  strMessage =" + strMessage);
        }
        if (CSencesController.Instance != null)
        {
            CSencesController.Instance.fnClearCurrentProgramDataTo3D(strMessage);
        }
    }
    /// <summary>
    /// The JSON is only logged; fnProCaptureEffectPictureTo3D takes no argument.
    /// </summary>
    public void fnProCaptureEffectPicture(string jsonvalue)
    {
        callUnityAPIAddLog("fnProCaptureEffectPicture",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnProCaptureEffectPicture  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnProCaptureEffectPictureTo3D();
    }
    /// <summary>
    /// Forwards to fnEffectPictureLibraryTo3D. The two entries below use fnAddEffectPictureLibrary
    /// and fnDelEffectPictureLibrary, each with its JSON unchanged.
    /// </summary>
    public void fnEffectPictureLibrary(string jsonvalue) {
        callUnityAPIAddLog("fnEffectPictureLibrary",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEffectPictureLibrary  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnEffectPictureLibraryTo3D(jsonvalue);
    }
    //增加二期效果图
    public void fnAddCloudRenderToPhotoList(string jsonvalue)
    {
        callUnityAPIAddLog("fnAddCloudRenderToPhotoList",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddCloudRenderToPhotoList  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnAddEffectPictureLibrary(jsonvalue);
    }
    //删除云渲染列表
    public void fnDelCloudRenderToPhotoList(string jsonvalue)
    {
        callUnityAPIAddLog("fnDelCloudRenderToPhotoList",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDelCloudRenderToPhotoList  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnDelEffectPictureLibrary(jsonvalue);
    }

    //设置切换场景
    public void fnSetPanoramRoomType(string jsonvalue)
    {
        callUnityAPIAddLog("fnSetPanoramRoomType",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetPanoramRoomType  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnSetPanoramRoomTypeToU3D(jsonvalue);
    }

    /// <summary>
    /// Only the exact text "True", with a capital T as bool.ToString produces it, first clears the
    /// displayed render images or panoramas. Any other value, such as "true", goes straight to
    /// fnPrintInventoryData without clearing.
    /// </summary>
    public void fnRequestPrintInventoryData(string jsonvalue) {
        callUnityAPIAddLog("fnRequestPrintInventoryData",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRequestPrintInventoryData  jsonvalue =" + jsonvalue);
        if (jsonvalue == "True")
        {
            ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
        }
        CSencesController.Instance.fnPrintInventoryData();
    }

    /// <summary>
    /// No payload in either direction; calls fnBuyProductsData.
    /// </summary>
    public void fnGetBuyProductsData()
    {
        callUnityAPIAddLog("fnGetBuyProductsData");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetBuyProductsData");
        CSencesController.Instance.fnBuyProductsData();
    }
    //当户型图上传成功后
    public void facsimileScanningEndToU3D(string strMessage)
    {
        // The message is forwarded unchanged to facsimileScanningEnd.
        callUnityAPIAddLog("facsimileScanningEndToU3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileScanningEndToU3D  strMessage =" + strMessage);
        CSencesController.Instance.facsimileScanningEnd(strMessage);
    }

    //传户型图的路径过来
    public void facsimileImageFilePath(string strMessage)
    {
        callUnityAPIAddLog("facsimileImageFilePath",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath  strMessage =" + strMessage);
        CSencesController.Instance.facsimileImageFilePathTo2D(strMessage);
    }
    /// <summary>
    /// The iPad entry goes to iPadFacsimileImageFilePathTo2D, while facsimileImageFilePath above
    /// goes to facsimileImageFilePathTo2D.
    /// </summary>
    public void iPadFacsimileImageFilePath(string strMessage)
    {
        callUnityAPIAddLog("facsimileImageFilePath",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath  strMessage =" + strMessage);
        CSencesController.Instance.iPadFacsimileImageFilePathTo2D(strMessage);
    }
    //返回传过来的图片地址  （pc传给ios，再传给unity，ios没有转格式，平板使用的而是mobile客户端
    public void fnSetFasimilePicture(string strMessage)
    {
        // The address goes to fnSetFasimileTexture unchanged. Compare fnSetFasimilePictureV1
        // below, which only stores it.
        callUnityAPIAddLog("fnSetFasimilePicture",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetFasimilePicture:" + strMessage);
        CSencesController.Instance.fnSetFasimileTexture(strMessage);
    }

    //返回传过来的图片地址,从数据库中传过来的  （pc传给ios，再传给unity，ios没有转格式，平板使用的而是mobile客户端
    public void fnSetFasimilePictureV1(string strMessage)
    {
        // Unlike fnSetFasimilePicture, this never reaches the controller. It writes the same
        // string into both facsimileImagename and downLoadUrl, so ShareMethods.currentProgramData
        // and its houseLayoutSolutionDiagramDto must already exist.
        callUnityAPIAddLog("fnSetFasimilePictureV1",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetFasimilePictureV1:" + strMessage);
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = strMessage;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = strMessage;
    }
    /// <summary>
    /// 3D undo and redo use fnUndoOrRedoOperation3D with the same UndoOrRedoStatus values as the 2D
    /// pair.
    /// </summary>
    public void fnUndoOrRedoOperation_Undo3D()
    {
        callUnityAPIAddLog("fnUndoOrRedoOperation_Undo3D");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Undo3D" );
        CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.UndoStatus);
    }
    public void fnUndoOrRedoOperation_Redo3D()
    {
        callUnityAPIAddLog("fnUndoOrRedoOperation_Redo3D");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Redo3D");
        CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.RedoStatus);
    }

    public void fnGoto3DIsHaveWall() {
        callUnityAPIAddLog("fnGoto3DIsHaveWall");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGoto3DIsHaveWall");
        CSencesController.Instance.fnGoto3DIsHaveWall3D();
    }

    public void fnGoto3DIsFacimile() {
        callUnityAPIAddLog("fnGoto3DIsFacimile");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGoto3DIsFacimile");
        CSencesController.Instance.fnGoto3DIsFacimileU3D();
    }

    /// <summary>
    /// The label JSON goes unchanged to fnShowHideAreaLabel3D.
    /// </summary>
    public void fnShowHideAreaLabel(string jsonvalue) {
        callUnityAPIAddLog("fnShowHideAreaLabel",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowHideAreaLabel json =" + jsonvalue);
        CSencesController.Instance.fnShowHideAreaLabel3D(jsonvalue);
    }

    public void fnChangeNameAndAddress(string jsonvalue) {
        callUnityAPIAddLog("fnChangeNameAndAddress",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeNameAndAddress json =" + jsonvalue);
        CSencesController.Instance.fnChangeNameAndAddress3D(jsonvalue);
    }
    //屏蔽房间内部墙
    public void fnShowHideInterWall(string state)
    {
        // state is forwarded as text; this entry does not check its value.
        callUnityAPIAddLog("fnShowHideInterWall", state);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowHideInterWall json =" + state);
        CSencesController.Instance.fnShowHideInterWall3D(state);
    }

    /// <summary>
    /// Unlike its 3D neighbours, floor visibility goes to fnShowHideFloor2D.
    /// </summary>
    public void fnShowHideFloor(string jsonvalue) {
        callUnityAPIAddLog("fnShowHideFloor",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowHideFloor json =" + jsonvalue);
        CSencesController.Instance.fnShowHideFloor2D(jsonvalue);
    }

    /// <summary>
    /// Takes no argument; the controller's fnCloudRenderJSON builds whatever is sent back.
    /// </summary>
    public void fnGetCloudRenderJSON() {
        callUnityAPIAddLog("fnGetCloudRenderJSON");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetCloudRenderJSON ");
        CSencesController.Instance.fnCloudRenderJSON();
    }

    /// <summary>
    /// The only cloud-render entry that writes no diagnosis line.
    /// </summary>
    public void fnAutoSetCurCloudPanorama() {
        callUnityAPIAddLog("fnAutoSetCurCloudPanorama");
        CSencesController.Instance.fnAutoCurCloudPanorama();
    }
    public void fnSetCloudRenderStatus(string state)
    {
        callUnityAPIAddLog("fnSetCloudRenderStatus",state);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetCloudRenderStatus json = " + state);
        CSencesController.Instance.fnSetCloudRender(state);
    }

    public void fnChangeCloudRenderProgress(string state)
    {
        callUnityAPIAddLog("fnChangeCloudRenderProgress",state);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeCloudRenderProgress json = " + state);
        CSencesController.Instance.fnCloudRenderProgress(state);
    }

    /// <summary>
    /// The debugMode text goes unchanged to fnBaseCompileModelSetList.
    /// </summary>
    public void fnBaseCompileModelSet(string debugMode)
    {
        callUnityAPIAddLog("fnBaseCompileModelSet",debugMode);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBaseCompileModelSet json = " + debugMode);
        CSencesController.Instance.fnBaseCompileModelSetList(debugMode);
    }

    //设置保存日志开关
    public void fnSaveLogSet(string saveLog)
    {
        callUnityAPIAddLog("fnSaveLogSet",saveLog);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSaveLogSet json = "+ saveLog);
        // Reset to false first, so only the exact lowercase "true" turns saving on; "True", "1" or
        // null all leave it off.
        ShareMethods.shareMethods.isSaveLog = false;
        if(saveLog == "true")
        {
            ShareMethods.shareMethods.isSaveLog = true;
        }
    }

    /// <summary>
    /// 接受原生传来的贴图分辨率
    /// </summary>
    public void fnSetTextureQuality(string textureQuality)
    {
        // The quality arrives and leaves as text; no parsing happens here, unlike in
        // fnGetMemoryFromIOS.
        callUnityAPIAddLog("fnSetTextureQuality", textureQuality);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetTextureQuality json = "+ textureQuality);
        CSencesController.Instance.fnSetTextureQualityToU3D(textureQuality);
    }

    /// <summary>
    /// Calls fnSetMatRefreshPro with no argument.
    /// </summary>
    public void fnSetMatSameAs()
    {
        callUnityAPIAddLog("fnSetMatRefresh");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetMatRefresh");
        CSencesController.Instance.fnSetMatRefreshPro();
    }

    /// <summary>
    /// fnLock3D and fnLock2Dand3D pass their messages to separate controller setters.
    /// fnCloseOpenSolutionLibrary further down clears IsLock2Dand3D directly, without a message.
    /// </summary>
    public void fnLock3D(string strMessage) {
        callUnityAPIAddLog("fnLock3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLock3D strMessage = "+ strMessage);
        CSencesController.Instance.fnSetLock3D(strMessage);
    }
    public void fnLock2Dand3D(string strMessage) {
        callUnityAPIAddLog("fnLock2Dand3D",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLock2Dand3D strMessage = "+ strMessage);
        CSencesController.Instance.fnSetLock2Dand3D(strMessage);
    }

    /// <summary>
    /// The message is only logged. The reply is built by fnRenderingAllArticle from controller data
    /// and sent back as _RenderingAllArticle.
    /// </summary>
    public void fnRenderingMoneyArticle(string strMessage) {
        callUnityAPIAddLog("fnRenderingMoneyArticle",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingMoneyArticle strMessage = "+ strMessage);
        fnRenderingAllArticle();
    }
    /// <summary>
    /// Builds the same article JSON through fnRenderingAllArticle, but sends it under
    /// _RenderingAllArticleTotalPrice.
    /// </summary>
    public void fnRenderingMoneyArticleTotalPrice(string strMessage) {
        callUnityAPIAddLog("fnRenderingMoneyArticleTotalPrice",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingMoneyArticleTotalPrice strMessage = "+ strMessage);
        fnRenderingAllArticleTotalPrice();
    }
    /// <summary>
    /// The type string goes unchanged to SetYaoXianTypeToU3D.
    /// </summary>
    public void fnSetYaoXianType(string strMessage) {
        callUnityAPIAddLog("fnSetYaoXianType",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetYaoXianType strMessage = "+ strMessage);
        CSencesController.Instance.SetYaoXianTypeToU3D(strMessage);
    }
    public void CreateBoDaXianByStr(string strMessage) {
        callUnityAPIAddLog("CreateBoDaXianByStr",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianByStr strMessage = "+ strMessage);
        CSencesController.Instance.CreateBoDaXianByStrToU3D(strMessage);
    }
    public void AutoCreateBoDaXian(string strMessage) {
        callUnityAPIAddLog("AutoCreateBoDaXian",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AutoCreateBoDaXian strMessage = "+ strMessage);
        CSencesController.Instance.AutoCreateBoDaXianToU3D(strMessage);
    }
    public void fnSetBoDaXianType(string strMessage) {
        callUnityAPIAddLog("fnSetBoDaXianType",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetBoDaXianType strMessage = "+ strMessage);
        CSencesController.Instance.fnSetBoDaXianTypeToU3D(strMessage);
    }
    /// <summary>
    /// The message goes unchanged to CiZhuanGuiGeToU3D.
    /// </summary>
    public void CiZhuanGuiGe(string strMessage) {
        callUnityAPIAddLog("CiZhuanGuiGe",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CiZhuanGuiGe strMessage = "+ strMessage);
        CSencesController.Instance.CiZhuanGuiGeToU3D(strMessage);
    }
    /// <summary>
    /// The message is only logged. fnInformCurrentHaveSomeRoom asks the controller for its answer
    /// and sends that back by itself.
    /// </summary>
    public void fnOpenRenderingInform(string strMessage) {
        callUnityAPIAddLog("fnOpenRenderingInform",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenRenderingInform strMessage = "+ strMessage);
        fnInformCurrentHaveSomeRoom();
    }
    //生成环绕镜头
    public void fnCreateAround(string jsonvalue) {
        callUnityAPIAddLog("fnCreateAround",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateAround jsonvalue = "+ jsonvalue);
        // The controller returns an iterator that runs as a coroutine owned by this component, so
        // it stops if this object is disabled or destroyed before finishing.
        StartCoroutine(CSencesController.Instance.fnCreateAroundToU3d(jsonvalue));
    }
    //客户端请求环绕镜头数据
    public void fnGetCurrentAroundData(string jsonvalue)
    {
        // jsonvalue is only logged; fnGetCurrentAroundDataToU3D takes no argument.
        callUnityAPIAddLog("fnGetCurrentAroundData",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetCurrentAroundData jsonvalue = "+ jsonvalue);
        CSencesController.Instance.fnGetCurrentAroundDataToU3D();
    }

    //改变环绕镜头的角度
    public void fnChangeAroundRadian(string jsonvalue)
    {
        // The JSON goes unchanged to fnChangeAroundRadianToU3d.
        callUnityAPIAddLog("fnChangeAroundRadian",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeAroundRadian jsonvalue = "+ jsonvalue);
        CSencesController.Instance.fnChangeAroundRadianToU3d(jsonvalue);
    }

    //收藏组合
    public void fnFavoriteGroup(string jsonvalue)
    {
        // jsonvalue is only logged; fnFavoriteGroupToU3D takes no argument.
        callUnityAPIAddLog("fnFavoriteGroup",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFavoriteGroup jsonvalue = "+ jsonvalue);
        CSencesController.Instance.fnFavoriteGroupToU3D();
    }

    //收藏组合完成
    public void fnFavoriteGroupEnd(string jsonvalue)
    {
        // Unlike fnFavoriteGroup, the end step passes its JSON on to fnFavoriteGroupEndToU3D.
        callUnityAPIAddLog("fnFavoriteGroupEnd",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFavoriteGroupEnd jsonvalue = "+ jsonvalue);
        CSencesController.Instance.fnFavoriteGroupEndToU3D(jsonvalue);
    }
    //客户端请求关闭套图三维ui
    public void fnOpenCloseSingleClickIosUI(string jsonvalue)
    {
        callUnityAPIAddLog("fnOpenCloseSingleClickIosUI",jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenCloseSingleClickIosUI jsonvalue = "+ jsonvalue);
        CSencesController.Instance.fnOpenCloseSingleClickIosUIToU3d(jsonvalue);
    }
    //切割组合
    public void ConfirmSplitGroup()
    {
        callUnityAPIAddLog("ConfirmSplitGroup");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConfirmSplitGroup");
        CSencesController.Instance.ConfirmSplitGroupToU3d();
    }
    //客户端返回测量内容
    public void fnGetFromIOSMeasureMent(string json)
    {
        callUnityAPIAddLog("fnGetFromIOSMeasureMent",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetFromIOSMeasureMent:" + json);
        CSencesController.Instance.fnGetMeasureMentData(json);
    }
    //客户端返回一个点到墙体的测量内容
    public void fnGetFromIOSMeasureMentToWall(string json)
    {
        callUnityAPIAddLog("fnGetFromIOSMeasureMentToWall",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetFromIOSMeasureMentToWall:" + json);
        CSencesController.Instance.fnGetMeasureMentToWallData(json);
    }
    //家具对齐
    public void ConfirmFurnitureAlign()
    {
        callUnityAPIAddLog("ConfirmFurnitureAlign");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConfirmFurnitureAlign");
        CSencesController.Instance.ConfirmFurnitureAlignToU3d();
    }
    //组合下载完成
    public void GruopDownloaded(string guid)
    {
        callUnityAPIAddLog("GruopDownloaded",guid);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GruopDownloaded guid =" + guid);
        CSencesController.Instance.GruopDownloadedToU3d(guid);
    }
    /// <summary>
    /// The argument is JSON, not a path. It is deserialized into ChoosePhotoImgPathDao, and its
    /// ImageURLPath is what gets logged and opened. Malformed JSON makes DeserializeObject throw,
    /// so nothing is logged or opened.
    /// </summary>
    public void fnChoosePhotoImgPath(string path) {
        callUnityAPIAddLog("fnChoosePhotoImgPath",path);
        ChoosePhotoImgPathDao dao = JsonConvert.DeserializeObject<ChoosePhotoImgPathDao>(path);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChoosePhotoImgPath =" + dao.ImageURLPath);
        CSencesController.Instance.OpenFacimileWithPath(dao.ImageURLPath);
    }

    //重置相机为正交
    public void fnResetPanning()
    {
        callUnityAPIAddLog("fnResetPanning");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnResetPanning");
        CSencesController.Instance.fnSetResetPanning();
    }

    //获取全屋和单房效果图集合
    public void fnGetPanoramas(string requestedIDs)
    {
        callUnityAPIAddLog("fnGetPanoramas",requestedIDs);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetPanoramas str =" + requestedIDs);
        CSencesController.Instance.fnGetPanoramasToU3d(requestedIDs);
    }

    //打开组合小伪手
    public void fnOpenUnityFinger(string str)
    {
        // str is only logged; fnOpenUnityFingerToU3d takes no argument.
        callUnityAPIAddLog("fnOpenUnityFinger",str);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenUnityFinger str =" + str);
        CSencesController.Instance.fnOpenUnityFingerToU3d();
    }
    //微调天花板高度
    public void fnFineTuningDrawCeilingPartition(string value) {
        // The ceiling-partition entries forward straight to the controller. The fine-tune and
        // begin-or-end entries carry a value. The delete, exit-delete, draw, complete and
        // exit-request entries carry none.
        callUnityAPIAddLog("fnFineTuningDrawCeilingPartition",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFineTuningDrawCeilingPartition value =" + value);
        CSencesController.Instance.fnFineTuningDrawCeilingPartitionToU3D(value);
    }
    //天花板删除
    public void fnDeleteDrawCeilingPartition() {
        callUnityAPIAddLog("fnDeleteDrawCeilingPartition");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteDrawCeilingPartition");
        CSencesController.Instance.fnDeleteDrawCeilingPartitionToU3d();
    }
    //设置天花板退出删除
    public void fnExitCeilingPartitionDelete() {
        callUnityAPIAddLog("fnExitCeilingPartitionDelete");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExitCeilingPartitionDelete");
        CSencesController.Instance.fnExitCeilingPartitionDeleteToU3d();
    }
    //绘制天花板
    public void fnDrawCeiling() {
        callUnityAPIAddLog("fnDrawCeiling");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawCeiling");
        CSencesController.Instance.fnDrawCeilingToU3d();
    }
    //完成绘制修改天花板
    public void fnCompleteDrawCeilingPartition() {
        callUnityAPIAddLog("fnCompleteDrawCeilingPartition");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCompleteDrawCeilingPartition");
        CSencesController.Instance.fnCompleteDrawCeilingPartitionToU3d();
    }
    //设置是否开始绘制天花板Value true start false end
    public void fnBeginOrEndDrawCeilingPartition(string value) {
        callUnityAPIAddLog("fnBeginOrEndDrawCeilingPartition",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBeginOrEndDrawCeilingPartition value =" + value);
        CSencesController.Instance.fnBeginOrEndDrawCeilingPartitionToU3D(value);
    }
    //退出天花板绘制请求returnJson Delete Not
    public void fnExitCeilingDrawRequest() {
        callUnityAPIAddLog("fnExitCeilingDrawRequest");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExitCeilingDrawRequest");
        CSencesController.Instance.fnExitCeilingDrawRequestToU3D();
    }
    //选择自动布光套餐
    public void fnSelectAutoLightPackage(string value) {
        // Each light-package entry that takes a value forwards it unchanged to the controller
        // method of the same name with a ToU3D suffix.
        callUnityAPIAddLog("fnSelectAutoLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSelectAutoLightPackage value =" + value);
        CSencesController.Instance.fnSelectAutoLightPackageToU3D(value);
    }
    //选择自定义布光套餐
    public void fnSelectCustomLightPackage(string value) {
        callUnityAPIAddLog("fnSelectCustomLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSelectCustomLightPackage value =" + value);
        CSencesController.Instance.fnSelectCustomLightPackageToU3D(value);
    }
    //创建自定义布光套餐
    public void fnCreateCustomLightPackage(string value) {
        callUnityAPIAddLog("fnCreateCustomLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateCustomLightPackage value =" + value);
        CSencesController.Instance.fnCreateCustomLightPackageToU3D(value);
    }
    //完成自定义布光套餐
    public void fnAccomplishCustomLightPackage(string value) {
        callUnityAPIAddLog("fnAccomplishCustomLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAccomplishCustomLightPackage value =" + value);
        CSencesController.Instance.fnAccomplishCustomLightPackageToU3D(value);
    }
    //编辑自定义布光套餐
    public void fnEditCustomLightPackage(string value) {
        callUnityAPIAddLog("fnEditCustomLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditCustomLightPackage value =" + value);
        CSencesController.Instance.fnEditCustomLightPackageToU3D(value);
    }
    //复制自定义布光套餐
    public void fnCopyCustomLightPackage(string value) {
        callUnityAPIAddLog("fnCopyCustomLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCopyCustomLightPackage value =" + value);
        CSencesController.Instance.fnCopyCustomLightPackageToU3D(value);
    }
    //删除自定义布光套餐
    public void fnDeleteCustomLightPackage(string value) {
        callUnityAPIAddLog("fnDeleteCustomLightPackage",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteCustomLightPackage value =" + value);
        CSencesController.Instance.fnDeleteCustomLightPackageToU3D(value);
    }
    //客户端请求自定义布光套餐
    public void fnGetCustomLightPackages() {
        callUnityAPIAddLog("fnDeleteCustomLightPackage");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteCustomLightPackage");
        CSencesController.Instance.fnGetCustomLightPackagesToU3D();
    }
    //是否打开补光
    public void fnOpenOrCloseAddLight(string value) {
        callUnityAPIAddLog("fnOpenOrCloseAddLight",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenOrCloseAddLight value =" + value);
        CSencesController.Instance.fnOpenOrCloseAddLightToU3D(value);
    }
    //微调补光
    public void fnWeiTiaoLight(string value) {
        callUnityAPIAddLog("fnWeiTiaoLight",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnWeiTiaoLight value =" + value);
        CSencesController.Instance.fnWeiTiaoLightToU3D(value);
    }
    //显示边距1线
    public void fnDisplayBianJu1Line() {
        // The three display entries share fnDisplayBianJuLineToU3D, passing codes 1, 2 and 3 (3
        // for the JuDing line). Closing uses fnCloseBianJuLineToU3D. None of the four writes a
        // diagnosis line.
        callUnityAPIAddLog("fnDisplayBianJu1Line");
        CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
    }
    //显示边距2线
    public void fnDisplayBianJu2Line() {
        callUnityAPIAddLog("fnDisplayBianJu2Line");
        CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
    }
    //显示距顶1线
    public void fnDisplayJuDing1Line() {
        callUnityAPIAddLog("fnDisplayJuDing1Line");
        CSencesController.Instance.fnDisplayBianJuLineToU3D(3);
    }
    //关闭边距线
    public void fnCloseBianJuLine() {
        callUnityAPIAddLog("fnCloseBianJuLine");
        CSencesController.Instance.fnCloseBianJuLineToU3D();
    }
    //重置补光
    public void fnResetAddLight() {
        callUnityAPIAddLog("fnResetAddLight");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnResetAddLight");
        CSencesController.Instance.fnResetAddLightToU3D();
    }
    //退出补光
    public void fnQuitAddLight() {
        callUnityAPIAddLog("fnQuitAddLight");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuitAddLight");
        CSencesController.Instance.fnQuitAddLightToU3D();
    }

    //客户端请求打开灯光操控
    public void fnAddLight(string value)
    {
        callUnityAPIAddLog("fnAddLight",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddLight value =" + value);
        CSencesController.Instance.fnAddLightToU3D(value);
    }

    //改变灯光
    public void fnChangeLight(string value)
    {
        callUnityAPIAddLog("fnChangeLight");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeLight value =" + value);
        CSencesController.Instance.fnChangeLightToU3D(value);
    }
    //改变太阳光
    public void fnChangeSun(string value) {
        // The sun value goes unchanged to fnChangeSunToU3D.
        callUnityAPIAddLog("fnChangeSun",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeSun value =" + value);
        CSencesController.Instance.fnChangeSunToU3D(value);
    }
    public void fnCreateOneRoomByType(string value) {
        callUnityAPIAddLog("fnCreateOneRoomByType",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateOneRoomByType value =" + value);
        CSencesController.Instance.fnCreateOneRoomByTypeToU3D(value);
    }
    /// <summary>
    /// The phone variant uses fnMobileCreateOneRoomByTypeToU3D and writes no diagnosis line.
    /// </summary>
    public void fnMobilePhoneCreateOneRoomByType(string value)
    {
        callUnityAPIAddLog("fnMobilePhoneCreateOneRoomByType", value);
        CSencesController.Instance.fnMobileCreateOneRoomByTypeToU3D(value);
    }
    public void fnCreateAccurateDrawRoom(string value) {
        // The value goes unchanged to fnCreateAccurateDrawRoomToU3D.
        callUnityAPIAddLog("fnCreateAccurateDrawRoom",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateAccurateDrawRoom value =" + value);
        CSencesController.Instance.fnCreateAccurateDrawRoomToU3D(value);
    }
    //是否能进入编辑UI
    public void fnCanEnterDeco() {
        // Takes no payload. fnEnterDeco below is the entry that carries a value.
        callUnityAPIAddLog("fnCanEnterDeco");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCanEnterDeco");
        CSencesController.Instance.fnCanEnterDecoToU3D();
    }
    //进入编辑UI YES
    public void fnEnterDeco(string value) {
        callUnityAPIAddLog("fnEnterDeco",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEnterDeco value =" + value);
        CSencesController.Instance.fnEnterDecoToU3D(value);
    }
    /// <summary>
    /// Angle and size are separate entries, each forwarding its value unchanged to its own
    /// controller method.
    /// </summary>
    public void fnChangeEntranceDoorAngle(string value) {
        callUnityAPIAddLog("fnChangeEntranceDoorAngle",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeEntranceDoorAngle value =" + value);
        CSencesController.Instance.fnChangeEntranceDoorAngleToU3D(value);
    }
    public void fnChangeEntranceDoorSize(string value) {
        callUnityAPIAddLog("fnChangeEntranceDoorSize",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeEntranceDoorSize value =" + value);
        CSencesController.Instance.fnChangeEntranceDoorSizeToU3D(value);
    }
    //当从选择产品的客户端进入3d完成之后调用
    public void fnChangeFrom2DTo3DEnterHome() {
        // Takes no payload and calls fnChangeFrom2DTo3DEnterHomeToU3D.
        callUnityAPIAddLog("fnChangeFrom2DTo3DEnterHome");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeFrom2DTo3DEnterHome");
        CSencesController.Instance.fnChangeFrom2DTo3DEnterHomeToU3D();
    }
    //自由漫游鸟瞰
    public void fnFreeDrawBirdEyeView()
    {
        // Writes no diagnosis line, only the debug record.
        callUnityAPIAddLog("fnFreeDrawBirdEyeView");
        CSencesController.Instance.fnFreeDrawBirdEyeViewToU3D();
    }
    public void fnChangeKaiHeDircetionToU3D(string Value)
    {
        // Despite the ToU3D suffix this is an inbound entry. It reaches
        // fnChangeKaiHeDirectionToU3DDoor, whose spelling of Direction differs from the entry's
        // Dircetion.
        callUnityAPIAddLog("fnChangeKaiHeDircetionToU3D",Value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeKaiHeDircetionToU3D value =" + Value);
        CSencesController.Instance.fnChangeKaiHeDirectionToU3DDoor(Value);
    }
    /// <summary>
    /// The size value goes unchanged to fnChangeFloorOrWallMarkSizeToU3D. The outbound
    /// fnChangeFloorMarkOrWallMarkSizetoIOS is a separate sender.
    /// </summary>
    public void fnChangeFloorOrWallMarkSize(string Value) {
        callUnityAPIAddLog("fnChangeFloorOrWallMarkSize",Value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeFloorOrWallMarkSize value =" + Value);
        CSencesController.Instance.fnChangeFloorOrWallMarkSizeToU3D(Value);
    }
    /// <summary>
    /// fnMarkDragBegin, fnMarkDragUpDate and fnMarkDragEnd pass each step's value to the matching
    /// controller handler, forming a begin, update and end set like the product drag entries.
    /// </summary>
    public void fnMarkDragBegin(string value) {
        callUnityAPIAddLog("fnMarkDragBegin",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMarkDragBegin value =" + value);
        CSencesController.Instance.fnMarkDragBeginToU3D(value);
    }
    public void fnMarkDragUpDate(string value) {
        callUnityAPIAddLog("fnMarkDragUpDate",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMarkDragUpDate value =" + value);
        CSencesController.Instance.fnMarkDragUpDateToU3D(value);
    }
    public void fnMarkDragEnd(string value) {
        callUnityAPIAddLog("fnMarkDragEnd",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMarkDragEnd value =" + value);
        CSencesController.Instance.fnMarkDragEndToU3D(value);
    }
    public void fnDeleteFloorOrWallMark() {
        callUnityAPIAddLog("fnDeleteFloorOrWallMark");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteFloorOrWallMark");
        CSencesController.Instance.fnDeleteFloorOrWallMarkToU3D();
    }
    public void fnChangeMarginNum(string value) {
        callUnityAPIAddLog("fnChangeMarginNum",value);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeMarginNum value =" + value);
        CSencesController.Instance.fnChangeMarginNumToU3D(value);
    }
    //手机版后退操作
    public void fnMenuContrllerClickItem(string json) {
        // Writes no diagnosis line; the JSON goes unchanged to fnMenuContrllerClickItemToU3D.
        callUnityAPIAddLog("fnMenuContrllerClickItem",json);
        CSencesController.Instance.fnMenuContrllerClickItemToU3D(json);
    }
    /// <summary>
    /// Tells the host whether to show the render list button. The answer is "display" when any
    /// solution texture has a CloudRenderID above 0, and "hide" otherwise. Missing program data, a
    /// null or empty list, or a list with only null entries and IDs of 0 or less all give "hide".
    /// For IDs [0, -1, 7], the scan stops at 7 and sends "display".
    /// </summary>
    public void fnGetRenderListButtonStatus() {
        callUnityAPIAddLog("fnGetRenderListButtonStatus");
        bool isShow = false;
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.solutionTextures != null &&
            ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            foreach (var val in ShareMethods.currentProgramData.solutionTextures)
            {
                if (val != null && val.CloudRenderID > 0)
                {
                    isShow = true;
                    break;
                }
            }
        }
        if (isShow)
        {
            CSencesController.Instance.fnSetRenderListButtonStatusToiOS("display");
        }
        else {
            CSencesController.Instance.fnSetRenderListButtonStatusToiOS("hide");
        }
    }
    //请求人机xls文件
    public void fnCADExportCommit(string json) {
        // Writes no diagnosis line and hands the JSON to fnCADExportMakeData.
        callUnityAPIAddLog("CADExportCommit",json);
        CSencesController.Instance.fnCADExportMakeData(json);
    }

    /// <summary>
    /// Ends the guide by setting IsYeZhuGuide to 0 in both ShareMethods and the current program
    /// data; json is only recorded. currentProgramData must be set, or the second assignment
    /// throws.
    /// </summary>
    public void fnYeZhuGuideEnd(string json) {
        callUnityAPIAddLog("fnYeZhuGuideEnd",json);
        ShareMethods.curIsYeZhuGuide = 0;
        ShareMethods.currentProgramData.IsYeZhuGuide = 0;
    }

    /// <summary>
    /// Neither this entry nor fnReplaceProduct below records anything to the debug canvas or the
    /// diagnosis log; both pass their JSON straight to the controller.
    /// </summary>
    public void fnSetUpArrowProductPosition(string json)
    {
        CSencesController.Instance.fnSetUpArrowProductPositionToU3D(json);
    }

    public void fnReplaceProduct(string json)
    {
        CSencesController.Instance.fnReplaceProductToU3D(json);
    }

    /// <summary>
    /// On PC nothing is sent; there is only logging. On other platforms, UnityCallAndroid is
    /// reached only when the Unity mobile UI is not in use and CheckPlatformIsiOS is true.
    /// </summary>
    public static void fnYeZhuGuideChangeDragAlerttoIOS(string strJson) {
        callHostAPIAddLog("_YeZhuGuideChangeDragAlert", strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnYeZhuGuideChangeDragAlerttoIOS strJson =" + strJson);
        if (!ShareMethods.CheckPlatformIsPC()) {
            if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    UnityCallAndroid("_YeZhuGuideChangeDragAlert", strJson);
                }
            }
        }
    }

    /// <summary>
    /// The usual outbound shape: record the host name, add a diagnosis line, then on PC call
    /// UnityToPC.unityToPC. Otherwise, when the Unity mobile UI is not in use and
    /// CheckPlatformIsiOS is true, go to UnityCallAndroid. When both platform checks are false,
    /// nothing is sent.
    /// </summary>
    public static void fnUserHouseSaveToDataBasetoIOS(string strJson) {
        callHostAPIAddLog("_HouseSaveToDataBase",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserHouseSaveToDataBasetoIOS strJson =" + strJson);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseSaveToDataBase(strJson);
        }
        else {
            if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    UnityCallAndroid("_HouseSaveToDataBase", strJson);
                }
            }
        }
    }

    /// <summary>
    /// Only PC is handled. Other platforms just record the call, and no diagnosis line is written.
    /// </summary>
    public static void fnCanceEmptyReturn2DSuccesstoIOS(string strJson) {
        callHostAPIAddLog("_return2D3DCancleFinsih", strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._return2D3DCancleFinsih();
        }
    }

	//进入UI进行保存操作
    public static void fnEnterDecoSaveProgramDatatoIOS(string strJSON) {
        callHostAPIAddLog("_EnterDecoSaveProgramData",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEnterDecoSaveProgramDatatoIOS strJson =" + strJSON);
        if (!(ShareMethods.CheckPlatformIsPC()))
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_EnterDecoSaveProgramData", strJSON);
            }
        }
    }

    public static void fnInputNumberStatetoIOS()
    {
        callHostAPIAddLog("_InputNumberStatetoIOS", null);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnInputNumberStatetoIOS strJson ");
        if (!(ShareMethods.CheckPlatformIsPC()))
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
            }
        }
    }

	//OpenSaveStystem
	public static void fnReturnSaveAsNewHousetoIOS(string strJson) {
        // Uses else-if: PC first, then iOS. When neither check is true nothing is sent, and no
        // diagnosis line is written.
        callHostAPIAddLog("_returnSaveAsNewHouse",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
			UnityToPC.unityToPC._UserReturnSaveAsNewHouse(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS()) 
        {
            UnityCallAndroid("_returnSaveAsNewHouse",strJson);
        }
    }

    public static void fnReturnCurrentHouseIsHaveWall(string strJson) {
        callHostAPIAddLog("_ReturnCurrentHouseIsHaveWall",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnCurrentHouseIsHaveWall strJson =" + strJson);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserReturnCurrentHouseIsHaveWall(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS()) {
            UnityCallAndroid("_ReturnCurrentHouseIsHaveWall",strJson);
        }
    }
    /// <summary>
    /// On PC the JSON is not passed on; RightBottomPanel refreshes its buttons instead, so that
    /// panel must exist. iOS receives the JSON.
    /// </summary>
    public static void fnReturnCurrentHouseIsFacimile(string strJson) {
        callHostAPIAddLog("_ReturnCurrentHouseIsFacimile",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnCurrentHouseIsFacimile strJson =" + strJson);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UIBaseManger.GetWindow<RightBottomPanel>().SetButton();
        }
        else if(ShareMethods.CheckPlatformIsiOS())
        {
            UnityCallAndroid("_ReturnCurrentHouseIsFacimile", strJson);
        }
    }

    /// <summary>
    /// PC gets _UserDrawSingleWallEnd and iOS gets _DrawSingleWallEnd, both with the same JSON.
    /// </summary>
    public static void fnDrawDrawWallComplete2DtoIOS(string jsonvalue) {
        callHostAPIAddLog("_DrawSingleWallEnd",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawDrawWallComplete2DtoIOS jsonvalue =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDrawSingleWallEnd(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DrawSingleWallEnd", jsonvalue);
            }

        }
    }

    /// <summary>
    /// Reports that scaling of the facsimile ended, and uploads the image. PC uploads directly. On
    /// iOS when isIOSandAndroid is true, only non-iPad devices upload, and the host is not told. On
    /// iOS when it is false, the host is told first and the image is then uploaded. When both
    /// platform checks are false, neither happens.
    /// </summary>
    public static void fnFacsimileRealScaleEndIOS(string jsonvalue) {
        callHostAPIAddLog("_FacsimileRealScaleEnd",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFacsimileRealScaleEndIOS jsonvalue =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            CSencesController.Instance.fnUploadImage(jsonvalue);


        }
        else{
            if (ShareMethods.CheckPlatformIsiOS())
            {
                if (ShareMethods.isIOSandAndroid())
                {
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad)
                    {
                        CSencesController.Instance.fnUploadImage(jsonvalue);
                    }
                }
                else
                {
                    UnityCallAndroid("_FacsimileRealScaleEnd", jsonvalue);
                    CSencesController.Instance.fnUploadImage(jsonvalue);
                }
            }
        }
    }
    /// <summary>
    /// iOS gets an empty payload; PC calls _UserLoadFacsimileImageEnd with no argument.
    /// </summary>
    public static void fnLoadFacsimileImageEndIOS() {
        callHostAPIAddLog("_LoadFacsimileImageEnd","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLoadFacsimileImageEndIOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserLoadFacsimileImageEnd();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_LoadFacsimileImageEnd", "");
            }

        }
    }
    public static void fnUserChickEvent2DtoIOS(string strJSON) {
        callHostAPIAddLog("_DrawFacsimileComplete",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEvent2DtoIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickMessage2D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickMessage2D", strJSON);
            }
        }
    }

    public static void fnDoubleClickProsToIOS(string strJSON) {
        callHostAPIAddLog("_HouseDoubleClickProsMessage2D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDoubleClickProsToIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseDoubleClickProsMessage2D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseDoubleClickProsMessage2D", strJSON);
            }
        }
    }

    /// <summary>
    /// Writes no diagnosis line; PC and iOS both receive the layout JSON.
    /// </summary>
    public static void DesignHouseLayoutInfoToPlantform(string strJson) {
        callHostAPIAddLog("_DesignHouseLayoutInfo",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._DesignHouseLayoutInfoToPC(strJson);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DesignHouseLayoutInfo", strJson);
            }
        }
    }

    /// <summary>
    /// iOS only; the PC branch is not reached here.
    /// </summary>
    public static void StartLocation(string strJson) {
        callHostAPIAddLog("_SetLocationState",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!(ShareMethods.CheckPlatformIsPC()))
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_SetLocationState",strJson);
            }
        }
    }


    /// <summary>
    /// IOS UI 显示房间菜单
    /// </summary>
    public static void fnShowMenuControllertoIOS(string strJSON) {
        callHostAPIAddLog("_ShowMenuController",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickWindowEvent2DtoIOS jsonvalue =" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_ShowMenuController",strJSON);
            }
        }
    }
    /// <summary>
    /// PC and iOS both receive the JSON. The room and 3D window variants below follow the same
    /// pattern.
    /// </summary>
    public static void fnUserChickWindowEvent2DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_WindowAndDoorChickMessage2D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickWindowEvent2DtoIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserWindowAndDoorChickMessage2D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_WindowAndDoorChickMessage2D", strJSON);
            }

        }
    }
    public static void fnUserChickRoomEvent2DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_RoomChickMessage2D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickRoomEvent2DtoIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserRoomChickMessage2D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_RoomChickMessage2D", strJSON);
            }

        }
    }
    /// <summary>
    /// 选择方案库中的房间后
    /// </summary>
    public static void fnLibrarySolution2DRoomChicktoIOS(string strJSON)
    {
        // Writes no diagnosis line, and PC is not told.
        callHostAPIAddLog("_LibrarySolution2DRoomChick",strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_LibrarySolution2DRoomChick", strJSON);
            }
        }
    }
  
    public static void fnUserChickWindowEvent3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_WindowAndDoorChickMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickWindowEvent3DtoIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserWindowAndDoorChickMessage3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_WindowAndDoorChickMessage3D", strJSON);
            }

        }
    }
    public static void fnReturnFasmileViewToIOSUI()
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                if (ShareMethods.isIOSandAndroid())
                {
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad)
                    {
                    }
                }
            }
        }
    }
    public static void fnTwoClickCloseToIOSUI(string typename) {
        callHostAPIAddLog("_TwoClickCloseToIOSUI",typename);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTwoClickCloseToIOSUI typename =" + typename);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserTwoClickCloseToIOSUI(typename);
        }
        else
        {
            //IPAD具有占位功能，2次点击更换占位，会关闭ui，但这样IPAD环潜会消失
            if (ShareMethods.CheckPlatformIsiOS())
            {
                // While isBeginFacsimileScanning is true the close request never reaches the host.
                // PC is told regardless of scanning.
                if (!DrawRoomScript.drawRoomScript.isBeginFacsimileScanning)
                {
                    UnityCallAndroid("_TwoClickCloseToIOSUI", typename);
                }
            }
        }
    }
    public static void fnUserChickEvent3DtoIOS(string strJSON) {
        callHostAPIAddLog("_HouseChickMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEvent3DtoIOS strJSON =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickEvent3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_HouseChickMessage3D",strJSON);
            }
        }
    }
    public static void fnUserClickEventSolriRel3DtoIOS(string strJson)
    {
        callHostAPIAddLog("_DoubleClickSolriRel",strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserClickEventSolriRel3DtoIOS strJSON =" + strJson);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDoubleClickSolriRel(strJson);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DoubleClickSolriRel", strJson);
            }

        }
    }

    /// <summary>
    /// On PC this calls _UserHouseChickEvent3D, the same method fnUserChickEvent3DtoIOS uses, so
    /// the PC side gets both kinds through one handler. iOS keeps them apart by host name.
    /// </summary>
    public static void fnUserChickEventSucaiToIOS(string strJSON) {
        callHostAPIAddLog("_HouseChickEventSucai3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventSucaiToIOS strJSON =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickEvent3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickEventSucai3D", strJSON);
            }
        }
    }
    public static void fnUserChickTiJiaoXianAndDingXian3DtoIOS(string strJSON) {
        callHostAPIAddLog("_HouseChickTiJiaoXianAndDingXian",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickTiJiaoXianAndDingXian3DtoIOS strJSON =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickTiJiaoXianAndDingXian(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickTiJiaoXianAndDingXian", strJSON);
            }

        }
    }

    /// <summary>
    /// Carries the inverted code built by fnIsShowNewFamily; PC receives nothing.
    /// </summary>
    public static void fnIsShowFamilyNewBtn3DtoIOS(string isShow) {
        callHostAPIAddLog("_IsShowFamilyNewBtn",isShow);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnIsShowFamilyNewBtn3DtoIOS strJSON =" + isShow);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_IsShowFamilyNewBtn", isShow);
            }
        }
    }

    public static void fnUserChickEventHole3DtoIOS(string strJSON) {
        callHostAPIAddLog("_HouseChickHoleMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventHole3DtoIOS strJSON =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickHoleMessage3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickHoleMessage3D", strJSON);
            }

        }
    }
    public static void fnUserChickEventFurredCeiling3DtoIOS(string strJSON) {
        callHostAPIAddLog("_HouseChickFurredCeilingMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_HouseChickFurredCeilingMessage3D strJSON =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickFurrMessage(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickFurredCeilingMessage3D", strJSON);
            }

        }
    }

    /// <summary>
    /// iOS only; no PC method is called.
    /// </summary>
    public static void fnUserChickEventShadow3DtoIOS(string strJSON) {
        callHostAPIAddLog("_HouseChickShadowMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventShadow3DtoIOS strJSON =" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickShadowMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// 通知ios要弹出摇现窗口了
    /// </summary>
    public static void fnUserChickEventYaoXian3DtoIOS(string strJson)
    {
        callHostAPIAddLog("_YaoXianMessageToiOS", strJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventYaoXian3DtoIOS strJSON =" + strJson);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserYaoXianMessageToiOS(strJson);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_YaoXianMessageToiOS", strJson);
            }
        }
    }

	//向IOS请求设备内存大小
	public static void fnGetMemoryToIOS() {
        // Only iOS is asked, with an empty payload; on PC nothing is requested.
        callHostAPIAddLog("_GetMemoryFromPad", "");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetMemoryToIOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_GetMemoryFromPad", "");
            }
        }
    }

    /// <summary>
    /// Same shape as fnGetMemoryToIOS, under the host name _GetTextureQualityFromPad.
    /// </summary>
    public static void fnGetTextureQuality() {
        callHostAPIAddLog("_GetTextureQualityFromPad", "");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetTextureQuality");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_GetTextureQualityFromPad", "");
            }
        }
    }

    /// <summary>
    /// 点击了顶棚灯
    /// </summary>
    public static void fnUserChickEventCeilingLight3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_HouseChickCeilingLightMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventCeilingLight3DtoIOS  json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickCeilingLightMessage3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickCeilingLightMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventSculpture3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_HouseChickSculptureMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventSculpture3DtoIOS  json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickSculptureMessage3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickSculptureMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventWallDecor3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_HouseChickWallDecorMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventWallDecor3DtoIOS  json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseChickWallDecorMessage3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickWallDecorMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// iOS only; no PC method is called.
    /// </summary>
    public static void fnUserChickEventCustomImage3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_HouseChickCustomImageMessage3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventCustomImage3DtoIOS  json =" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseChickCustomImageMessage3D", strJSON);
            }
        }
    }


    public static void fnUserClickMapGoto2D()
    {
        callHostAPIAddLog("_ClickMapGoto2D","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserClickMapGoto2D");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._ClickMapGoto2D();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickMapGoto2D", "");
            }
        }
    }
    public static void fnUserClickMapGoto3D()
    {
        callHostAPIAddLog("_ClickMapGoto3D","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        // Hides an object named ChangeWallTip before switching. GameObject.Find returns only
        // active objects, so an already hidden tip is not found and this step is skipped. The name
        // is looked up twice.
        if (GameObject.Find("ChangeWallTip") != null)
        {
            GameObject.Find("ChangeWallTip").SetActive(false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserClickMapGoto3D");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._ClickMapGoto3D();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickMapGoto3D", "");
            }
        }
    }

    public static void fnUserDrawRectRoomEndToIOS(string jsonvalue) {
        callHostAPIAddLog("_UserDrawRectRoomEnd",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserDrawRectRoomEndToIOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDrawRectRoomEnd(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_UserDrawRectRoomEnd",jsonvalue);
            }
        }
    }

    /// <summary>
    /// The only sender with its own Unity mobile UI route. When isUnityMobileUI is true,
    /// UnityToMobile receives the event with an empty string and the host is skipped. Otherwise iOS
    /// receives it with a null payload.
    /// </summary>
    public static void fnUserDrawPointAddedNewRoom() {
        callHostAPIAddLog("_UserDrawPointAddedNewRoom","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserDrawPointAddedNewRoom");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDrawPointAddedNewRoom();
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                UnityToMobile._UserDrawPointAddedNewRoom("");
            } else if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_UserDrawPointAddedNewRoom", null);
            }
        }
    }

	/// <summary>
	/// Reports an empty house. On PC it shows an alert tip, re-enables the save button when
	/// TopOpratePanel exists, and hides the loading view with fnSetLoading("0"), which takes the PC
	/// path itself. iOS receives jsonvalue, while the debug record holds an empty payload.
	/// </summary>
	public static void fnUserHouseNullToIOS(string jsonvalue) {
        callHostAPIAddLog("_UserHouseNull", "");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserHouseNullToIOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            ZFTools.AlertTips("请创建您的户型房间", 1);

            if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
            {
                UIBaseManger.GetWindow<TopOpratePanel>().setSaveBtnStatus(true);
            }
            fnSetLoading("0");
        }
        else {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_UserHouseNull", jsonvalue);
            }
        }
    }

    /// <summary>
    /// ios给oc日志监听
    /// </summary>
    public static void fnListeningLogMessage(string jsonvalue)
    {
        callHostAPIAddLog("_ListeningLogMessage",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnListeningLogMessage json =" + jsonvalue);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ListeningLogMessage", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 代表方案是否被改过
    /// </summary>
    public static void fnModifyRecordMessage(bool isModify)
    {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnModifyRecordMessage json =" + isModify);
        // Codes sent to the host: 0 means nothing to report; 1 means changed; 2 means a current
        // texture with Type 1 or more has a gUID not found in origenSenolutionTextures.
        int isDisplaySolution = 0;
        // Textures are compared only when the house has walls and both lists exist. Otherwise the
        // undo and redo record flags decide, and isModify is ignored in that branch.
        if (ShareMethods.CurrentHouseIsHaveWall() && ShareMethods.currentProgramData.solutionTextures != null && DrawRoomScript.drawRoomScript.origenSenolutionTextures != null)
        {
            if (isModify)
            {
                isDisplaySolution = 1;
            }
            //需要判断户型允许内容物品或文件是否发生变化
            foreach (var val in ShareMethods.currentProgramData.solutionTextures)
            {
                if (val != null)
                {
                    // isHave stays true when no original shares this gUID, which marks the texture
                    // as added. The first added texture with Type 1 or more sets 2 and ends the
                    // scan; added ones of lower Type set 1. Removed textures are never counted.
                    bool isHave = true;
                    foreach (var origenVal in DrawRoomScript.drawRoomScript.origenSenolutionTextures)
                    {
                        if (origenVal != null)
                        {
                            if (val.gUID == origenVal.gUID)
                            {
                                isHave = false;
                                break;
                            }
                        }
                    }
                    
                    // Example: originals {A}, current {A, C with Type 0, B with Type 2}. C sets 1,
                    // then B sets 2 and stops the scan. With isModify true the code starts at 1
                    // and can only rise to 2.
                    if (isHave)
                    {
                        if (val.Type >= 1)
                        {
                            isDisplaySolution = 2;
                            break;
                        }
                        else {
                            isDisplaySolution = 1;
                        }
                    }
                }
            }
        }
        else if (CHouse2D_UndoAndRedo.isRecordHave2D || CHous3D_UndoAndRedo.isRecordHave3D)
        {
            isDisplaySolution = 1;
        }

        // Overrides everything above: while the solution library is open or RoomList is empty, the
        // host always gets 0.
        if (ShareMethods.isOpenSolutionLibrary || ShareMethods.currentProgramData.RoomList.Count == 0)
        {
            isDisplaySolution = 0;
        }

        // Recorded here rather than at the top, so the debug record carries the final code.
        callHostAPIAddLog("_ModifyRecordMessageIOS",isDisplaySolution.ToString());
        ShareMethods.shareMethods.AddLogStrMessage("fnModifyRecordMessage 2222");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._ModifyRecordMessageIOS(isDisplaySolution.ToString());
        }
        else
        {
            //pad 代表方案是否被改过
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ModifyRecordMessageIOS", isDisplaySolution.ToString());
            }
        }
    }

    /// <summary>
    /// 代表方案保存或未保存
    /// </summary>
    public static void fnSolutionIsChanged()
    {
        // iOS gets an empty payload, and PC nothing. The notice carries no value of its own.
        callHostAPIAddLog("_SolutionIsChanged", "");
        ShareMethods.shareMethods.AddLogStrMessage("fnSolutionIsChanged 2222");
            //pad 代表方案是否被改过
            if (!ShareMethods.CheckPlatformIsPC())
            {
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    UnityCallAndroid("_SolutionIsChanged", "");
                }
            }
    }

	//文件IOSUI打开效果图库
	public static void fnOpenEffectPictureLibraryToIos(string jsonvalue) {
        callHostAPIAddLog("_OpenEffectPictureLibrary",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenEffectPictureLibraryToIos jsonvalue =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserOpenEffectPictureLibrary(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_OpenEffectPictureLibrary", jsonvalue);
            }
        }
    }

    public static void fnPrintInventoryDataToIos(string jsonvalue) {
        callHostAPIAddLog("_PrintInventoryData",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnPrintInventoryDataToIos jsonvalue =" + jsonvalue);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_PrintInventoryData", jsonvalue);
            }
        }
    }

    //请求购买产品数据
    public static void fnBuyProductsDataToiOS(string jsonvalue) {
        callHostAPIAddLog("_BuyProductsData",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBuyProductsDataToiOS jsonvalue =" + jsonvalue);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_BuyProductsData", jsonvalue);
            }
        }
    }

    //--------以下是安卓传过来的方法
    //设置安装json文件路径,程序刚进来就调用
    public void fnSetFilePathFromAndroid(string strPath)
    {
        // Stores the install path in the static CSencesController.strAndroidPath exactly as given,
        // without checks.
        callUnityAPIAddLog("fnSetFilePathFromAndroid",strPath);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetFilePathFromAndroid jsonvalue =" + strPath);
        CSencesController.strAndroidPath = strPath;
    }
 

	//安卓的调用方法
	public static void UnityCallAndroid(string methodname, string parameter)
    {
        // Every non-PC outbound path ends here, including hidesplash. It adds one diagnosis line
        // holding the method name and parameter; a null parameter turns into an empty string in
        // the concatenation.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnityCallAndroid methodname =" + methodname + "+parameter=" + parameter);
    }


    public static void fnAlertMessageNewRoomInOtherRoom() {
        callHostAPIAddLog("_AlertNewRoomInOtherRoom","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAlertMessageNewRoomInOtherRoom");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
            }
        }
    }

    /// <summary>
    /// Empty payload, iOS only.
    /// </summary>
    public static void fnHouseLoadingComplete()
    {
        callHostAPIAddLog("_HouseLoadingComplete","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnHouseLoadingComplete");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HouseLoadingComplete", "");
            }
        }
    }

    public static void fnClearDataEmd(string clearEndStrMessage) {
        callHostAPIAddLog("_ClearCurrentProgramDataEnd", clearEndStrMessage);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClearDataEmd");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserClearCurrentProgramDataEnd(clearEndStrMessage);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClearCurrentProgramDataEnd", clearEndStrMessage);
            }
        }
    }

    public static void fnPanoImgDisplayEnd()
    {
        callHostAPIAddLog("_PanoImgDisplayEnd", "");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnPanoImgDisplayEnd");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserPanoImgDisplayEnd();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_PanoImgDisplayEnd", "");
            }
        }
    }

    /// <summary>
    /// 锁定墙体和户型点
    /// </summary>
    public void fnLockWallAndPoint(string isLock) {
        callUnityAPIAddLog("fnLockWallAndPoint",isLock);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLockWallAndPoint isLock=" + isLock);
        CSencesController.Instance.fnLockWallAndPointToU3D(isLock);
    }
    /// <summary>
    /// 添加底纹图片
    /// </summary>
    public void fnAddHouseLayoutImage(string json) {
        callUnityAPIAddLog("fnAddHouseLayoutImage",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddHouseLayoutImage json=" + json);
        CSencesController.Instance.fnAddHouseLayoutImageToU3D(json);
    }

    public void fnSetUserInterFace(string strMessage) {
        callUnityAPIAddLog("fnSetUserInterFace",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetUserInterFace strMessage=" + strMessage);
        CSencesController.Instance.fnUserInterFace(strMessage);
    }

    /// <summary>
    /// 关闭比例尺的设置界面
    /// </summary>
    public void fnCloseBiLiChiSetting()
    {
        callUnityAPIAddLog("fnCloseBiLiChiSetting", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseBiLiChiSetting");
        CSencesController.Instance.fnCloseBiLiChi();
    }

    /// <summary>
    /// The bool becomes "true" or "false" before the debug record is made, so the record shows the
    /// text actually sent.
    /// </summary>
    public static void fnDragProDontAddToiOS(bool dontAdd)
    {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProDontAddToiOS dontAdd=" + dontAdd);
        string donAddresult = "true";
        if (dontAdd == false)
        {
            donAddresult = "false";
        }
        callHostAPIAddLog("_DragProDontAddLocal",donAddresult);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDragProDontAddLocal(donAddresult);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DragProDontAddLocal", donAddresult);
            }
        }
    }

    public static void fnDragProDataErrorToiOS()
    {
        callHostAPIAddLog("_fnDragProDataError","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProDataErrorToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_fnDragProDataError", "");
            }
        }
    }

    public static void fnCloseLightPopUIToIOsUI()
    {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        callHostAPIAddLog("_CloseLightPopUI","");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
            }
        }
    }

    /// <summary>
    /// On non-PC platforms this is skipped while the Unity mobile UI is active.
    /// </summary>
    public static void fnAlertCaptureEffectPictureEnd()
    {
        callHostAPIAddLog("_CaptureEffectPictureEnd","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAlertCaptureEffectPictureEnd");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCaptureEffectPictureEnd();
        }
        else
        {
            if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    UnityCallAndroid("_CaptureEffectPictureEnd", "");
                }
            }
        }
    }

    public static void fnCreateCloudRenderResultEnd(string json) {
        callHostAPIAddLog("_CreateCloudRenderResultEnd",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateCloudRenderResultEnd json =" + json);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCreateCloudRenderResultEnd(json);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CreateCloudRenderResultEnd", json);
            }
        }
    }

    //将图片保存在沙盒中了，请求返回IOS创建截图
    public static void fnSendiOSCreateSmallImgByLocalPath(string json) {
        callHostAPIAddLog("_CreateSmallByLocalPath",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSendiOSCreateSmallImgByLocalPath json =" + json);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CreateSmallByLocalPath", json);
            }
        }
    }

    public static void fnCreateEffectPictureEndAddDB(string json) {
        callHostAPIAddLog("_CreateEffectPictureEndAddDB",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateEffectPictureEndAddDB json =" + json);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCreateEffectPictureEndAddDB(json);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CreateEffectPictureEndAddDB", json);
            }
        }
    }

    /// <summary>
    /// Like fnFristCreateRoomDontToiOS and fnLeftDragPro3DDontToIOS below, this notifies iOS only,
    /// with an empty payload.
    /// </summary>
    public static void fnFristLeftDragProDontToiOS()
    {
        callHostAPIAddLog("_FristLeftDragProDontToiOS","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFristLeftDragProDontToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_FristLeftDragProDontToiOS", "");
            }
        }
    }

    public static void fnFristCreateRoomDontToiOS()
    {
        callHostAPIAddLog("_FristCreateRoomDontToiOS","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFristCreateRoomDontToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_FristCreateRoomDontToiOS", "");
            }
        }
    }

    public static void fnLeftDragPro3DDontToIOS() {
        callHostAPIAddLog("_LeftDragPro3DDontToIOS","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLeftDragPro3DDontToIOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_LeftDragPro3DDontToIOS", "");
            }
        }
    }

    /// <summary>
    /// Pulls its payload from the controller first, so the debug record is made after that call
    /// returns and holds the controller's answer.
    /// </summary>
    public static void fnInformCurrentHaveSomeRoom() {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnInformCurrentHaveSomeRoom");
        string currentHaveSomeRoom = CSencesController.Instance.fnInformCurrentHaveSomeRoom();
        callHostAPIAddLog("_InformCurrentHaveSomeRoom",currentHaveSomeRoom);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserInformCurrentHaveSomeRoom(currentHaveSomeRoom);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_InformCurrentHaveSomeRoom", currentHaveSomeRoom);
            }
        }
    }

    /// <summary>
    /// A static sender that builds its own payload from the controller's fnRenderingAllArticle;
    /// only iOS receives it.
    /// </summary>
    public static void fnRenderingAllArticle()
    {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingAllArticle");
        string articleJson = CSencesController.Instance.fnRenderingAllArticle();
        callHostAPIAddLog("_RenderingAllArticle",articleJson);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_RenderingAllArticle", articleJson);
            }
        }
    }

    /// <summary>
    /// An instance method, unlike its static neighbours. It sends the same fnRenderingAllArticle
    /// JSON under the host name _RenderingAllArticleTotalPrice.
    /// </summary>
    public void fnRenderingAllArticleTotalPrice() {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingAllArticleTotalPrice");
        string articleJson = CSencesController.Instance.fnRenderingAllArticle();
        callHostAPIAddLog("_RenderingAllArticleTotalPrice",articleJson);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_RenderingAllArticleTotalPrice", articleJson);
            }
        }
    }

	/// <summary>
	/// 显示或隐藏loading界面
	/// </summary>
	/// <param name="value">1 代表display,0 hide</param>
	public static void fnSetLoading(string value) {
        callHostAPIAddLog("_SetLoadingView", value);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetLoading value =" + value);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserSetLoadingView(value);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SetLoadingView", value);
            }
        }
    }
	/// <summary>
	/// 添加波打线发送消息
	/// </summary>
    public static void fnCreateBoDaXianMessageToiOS()
    {
        callHostAPIAddLog("_CreateBoDaXianMessageToiOS","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateBoDaXianMessageToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCreateBoDaXianMessageToiOS();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_CreateBoDaXianMessageToiOS", "");
            }
        }
    }
    //通知ipad CiZhuanView界面
    public static void fnCiZhuanViewMessageToiOS(string jsonvalue) {
        // The only static sender that also echoes its JSON to the Unity console with Debug.Log.
        Debug.Log("fnCiZhuanViewMessageToiOS = " + jsonvalue);
        callHostAPIAddLog("_CiZhuanViewMessageToiOS",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCiZhuanViewMessageToiOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCiZhuanViewMessageToiOS(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CiZhuanViewMessageToiOS", jsonvalue);
            }
        }
    }
    public static void fnBoDaXianMessageToiOS(string jsonvalue) {
        callHostAPIAddLog("_BoDaXianMessageToiOS",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBoDaXianMessageToiOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserBoDaXianMessageToiOS(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_BoDaXianMessageToiOS", jsonvalue);
            }
        }
    }
    //手绘波打线任务完毕
    public static void fnHandBoDaXianCompleteToiOS(string value) {
        callHostAPIAddLog("_HandBoDaXianComplete",value);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnHandBoDaXianCompleteToiOS json =" + value);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHandBoDaXianComplete(value);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_HandBoDaXianComplete", value);
            }
        }
    }
    public static void fnCurrentAroundDataToiOS(string value) {
        callHostAPIAddLog("_CurrentAroundData",value);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurrentAroundDataToiOS json =" + value);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCurrentAroundData(value);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CurrentAroundData", value);
            }
        }
    }

    public static void fnCurrentGroupDataToiOS(string value)
    {
        callHostAPIAddLog("_CurrentGroupData",value);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurrentGroupDataToiOS json =" + value);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC.__UserCurrentGroupData(value);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CurrentGroupData", value);
            }
        }
    }

    public static void fnSplitGroupAlertToiOS()
    {
        callHostAPIAddLog("_SplitGroupAlert", "");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSplitGroupAlertToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserSplitGroupAlert();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SplitGroupAlert", "");
            }
        }
    }

    /// <summary>
    /// On PC, only the text "true" closes CombinePanel; any other value leaves it open, and nothing
    /// is sent. iOS always receives value. The debug record holds an empty payload, not value.
    /// </summary>
    public static void fnAddGroupComplete(string value) {
        callHostAPIAddLog("_fnAddGroupComplete", "");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddGroupComplete");
        if (ShareMethods.CheckPlatformIsPC())
        {
            if (value == "true")
            {
                UIBaseManger.GetWindow<CombinePanel>().Close();
            }
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_AddGroupComplete", value);
            }
        }
    }

    public static void fnFurnitureAlignAlertToiOS()
    {
        callHostAPIAddLog("fnFurnitureAlignAlertToiOS","");
    }

    public static void fnSetDrawWallHelpMessageToiOS(string helpType) {
        callHostAPIAddLog("_SetDrawWallHelpMessage",helpType);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFurnitureAlignAlertToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SetDrawWallHelpMessage", helpType);
            }
        }
    }

    /// <summary>
    /// true maps to "1" and false to "0". On non-PC platforms the send is skipped while the Unity
    /// mobile UI is active.
    /// </summary>
    public static void fnSetZuHeBtnShowOrHiddenToiOS(bool isShow) {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetZuHeBtnShowOrHiddenToiOS isshow =" + isShow);
        string strResult = "0";
        if (isShow == true)
        {
            strResult = "1";
        }
        callHostAPIAddLog("_SetZuHeBtnShowOrHidden",strResult);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserSetZuHeBtnShowOrHidden(strResult);
        }
        else
        {
            if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    UnityCallAndroid("_SetZuHeBtnShowOrHidden", strResult);
                }
            }
        }
    }

    /// <summary>
    /// Encodes two flags as one code. isRender true gives "1" whatever the second flag says.
    /// isRender false with cameraInsideTheProduct true gives "2". Both false give "0". The second
    /// check changes the default only in that middle case.
    /// </summary>
    public static void fnSetCloudRenderBtnStatusToiOS(bool isRender, bool cameraInsideTheProduct) {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetCloudRenderBtnStatusToiOS isRender =" + isRender);
        string strResult = "0";
        if (isRender == true)
        {
            strResult = "1";
        }

        if (isRender == false && cameraInsideTheProduct == true) { 
            strResult = "2";
        }
        //增加参数isRender的情况false的情况是当前相机在产品内部
        //增加参数cameraInsideTheProduct的情况true，在产品内部，false在产品外面这种情况相机在产品
        callHostAPIAddLog("_SetCloudRenderBtnStatus",strResult);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserSetCloudRenderBtnStatus(strResult);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SetCloudRenderBtnStatus", strResult);
            }
        }
    }

    public static void fnReturnPanoramas(string panoramasJson) {
        callHostAPIAddLog("_ReturnPanoramas",panoramasJson);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnPanoramas str =" + panoramasJson);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ReturnPanoramas", panoramasJson);
            }
        }
    }


    public static void fnCurrentHouseLayoutGUIDToIOS(string guid) {
        callHostAPIAddLog("_CurrentHouseLayoutGUID",guid);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurrentHouseLayoutGUIDToIOS guid =" + guid);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserCurrentHouseLayoutGUID(guid);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CurrentHouseLayoutGUID", guid);
            }
        }
    }

    /// <summary>
    /// 删除loadingBox代表图片
    /// </summary>
    public static void fnDeleteLoadingBoxMessageToIOS()
    {
        callHostAPIAddLog("_DeleteLoadingBoxMessage","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteLoadingBoxMessageToIOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDeleteLoadingBoxMessage();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DeleteLoadingBoxMessage", "");
            }
        }
    }

    public static void fnDoubleCeilingPartitionToiOS()
    {
        callHostAPIAddLog("_DoubleCeilingPartition","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDoubleCeilingPartitionToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDoubleCeilingPartition();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DoubleCeilingPartition", "");
            }
        }
    }
    //双击天花板修改
    public static void fnDoubleCeilingPartitionModifyToiOS(string jsonvalue)
    {
        callHostAPIAddLog("_DoubleCeilingPartitionModify",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDoubleCeilingPartitionModifyToiOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDoubleCeilingPartitionModify(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DoubleCeilingPartitionModify", jsonvalue);
            }
        }
    }
    public static void fnDrawCeilingPartitionEndToiOS()
    {
        callHostAPIAddLog("_DrawCeilingPartitionEnd","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawCeilingPartitionEndToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserDrawCeilingPartitionEnd();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DrawCeilingPartitionEnd", "");
            }
        }
    }
    /// <summary>
    /// PC receives jsonvalue, while iOS and the debug record get an empty payload.
    /// </summary>
    public static void fnExitCeilingDrawFeedbackInformationToiOS(string jsonvalue)
    {
        callHostAPIAddLog("_ExitCeilingDrawFeedbackInformation","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExitCeilingDrawFeedbackInformationToiOS jsonvalue =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserExitCeilingDrawFeedbackInformation(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ExitCeilingDrawFeedbackInformation", "");
            }
        }
    }

    public static void fnCloseCeilingDrawViewToiOS()
    {
        callHostAPIAddLog("_CloseCeilingDrawView","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseCeilingDrawViewToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CloseCeilingDrawView", "");
            }
        }
    }

    /// <summary>
    /// jsonvalue appears only in the diagnosis line; iOS is sent an empty payload.
    /// </summary>
    public static void fnCheckQuickCopyIsInRoomToIOS(string jsonvalue) {
        callHostAPIAddLog("_CheckQuickCopyIsInRoom","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCheckQuickCopyIsInRoomToIOS jsonvalue =" + jsonvalue);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CheckQuickCopyIsInRoom", "");
            }
        }
    }
    public static void fnQuickCopyShowroomLoadCompleteToIOS()
    {
        callHostAPIAddLog("_QuickCopyShowroomLoadComplete","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomLoadCompleteToIOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_QuickCopyShowroomLoadComplete", "");
            }
        }
    }
    public static void fnQuickCopyShowroomLoadAllCompleteToIOS(string jsonvalue)
    {
        callHostAPIAddLog("_QuickCopyShowroomLoadAllComplete", jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomLoadAllCompleteToIOS json =" + jsonvalue);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_QuickCopyShowroomLoadAllComplete", jsonvalue);
            }
        }
    }
    public static void fnEnterHomeEndToiOS()
    {
        callHostAPIAddLog("_EnterHomeEnd","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEnterHomeEndToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_EnterHomeEnd", "");
            }
        }
    }

    public static void fnCloseSetLightEndToiOS()
    {
        callHostAPIAddLog("_CloseSetLightEnd","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseSetLightEndToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CloseSetLightEnd", "");
            }
        }
    }

    public static void fnClickLightToiOS(string jsonvalue)
    {
        callHostAPIAddLog("_ClickLight",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickLightToiOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserClickLight(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickLight", jsonvalue);
            }
        }
    }

    public static void fnClickSunToiOS(string jsonvalue)
    {
        callHostAPIAddLog("_ClickSun",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickSunToiOS json =" + jsonvalue);
        if (!(ShareMethods.CheckPlatformIsPC()))
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickSun", jsonvalue);
            }
        }
    }

    public static void fnfinishScaleRoomToIOS()
    {
        callHostAPIAddLog("_finishScaleRoom","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnfinishScaleRoomToIOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_finishScaleRoom", "");
            }
        }
    }

    public static void fnfinishLoad3DToIOS()
    {
        callHostAPIAddLog("_finishLoad3D","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnfinishLoad3DToIOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_finishLoad3D", "");
            }
        }
    }
    public static void fnChangeFloorMarkOrWallMarkSizetoIOS(string jsonvalue) {
        callHostAPIAddLog("_ChangeFloorOrWallMark",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeFloorMarkOrWallMarkSizetoIOS json =" + jsonvalue);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ChangeFloorOrWallMark", jsonvalue);
            }
        }
    }
    //手机版显示undo或redo按钮
    public static void fnUndoOrRedoDisplayStatustoIOS(string jsonvalue) {
        callHostAPIAddLog("_UndoRedoDisplayStatus",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoDisplayStatustoIOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserUndoRedoDisplayStatus(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                // On phones with the top button panel open in a mode other than OpenType.None, the
                // panel shows the undo/redo state itself and the host is not told. With no panel,
                // or mode None, and on other iOS devices, the host gets the JSON.
                if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    if ((MobileUIManager.GetWindow<MobileTopBtnPanel>() != null) &&
                        (MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() != OpenType.None))
                    {//UI界面操作和其它的事件操作操作完没有发撤销和调出操作记录接口
                        MobileUIManager.GetWindow<MobileTopBtnPanel>().userUndoRedoDisplayStatus(jsonvalue);
                    }
                    else { 
                        UnityCallAndroid("_UndoRedoDisplayStatus", jsonvalue);
                    }
                }
                else
                {
                    UnityCallAndroid("_UndoRedoDisplayStatus", jsonvalue);
                }
            }
        }
    }
    /// <summary>
    /// Unlike the 2D version above, there is no phone-panel shortcut; iOS always receives the JSON.
    /// </summary>
    public static void fn3DUndoOrRedoDisplayStatustoIOS(string jsonvalue)
    {
        callHostAPIAddLog("_3DUndoRedoDisplayStatus",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fn3DUndoOrRedoDisplayStatustoIOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {

            UnityToPC.unityToPC._3DUserUndoRedoDisplayStatus(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_3DUndoRedoDisplayStatus", jsonvalue);
            }
        }
    }
    public static void fnShowEnterDecoAlertToIOS() {
        callHostAPIAddLog("_ShowEnterDecoAlert","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowEnterDecoAlertToIOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ShowEnterDecoAlert", "");
            }
        }
    }

    /// <summary>
    /// 净尺模式下设置间距时客户端返回走测空接口回调该接口
    /// </summary>
    public static void fnTapMarginLinetoIOS(string strJSON)
    {
        callHostAPIAddLog("_ChangeMarginNum",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTapMarginLinetoIOS json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ChangeMarginNum", strJSON);
            }
        }
    }
    /**
* 通知客户端启动帮助指引弹框
* 
* @param helpType
*            类型１表示启动资料两个确定就是打开第二个确定
* 
* @param helpType
*            类型２直接打开非确定类型的帮助提示弹框
* 
*/
    public static void fnHelpTypetoIOS(string strJSON)
    {
        callHostAPIAddLog("_returnJingZhunGuide",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnHelpTypetoIOS json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnJingZhunGuide", strJSON);

            }
        }
    }

    public void fnSkipHelp()
    {
        callUnityAPIAddLog("fnSkipHelp","");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSkipHelp");
        CSencesController.Instance.fnSkipHelpToU3d();
    }

    //fnFreeDrawHelpType
    public static void fnFreeDrawHelpType(string strJSON)
    {
        callHostAPIAddLog("_returnFreeDrawGuide",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFreeDrawHelpType json=" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnFreeDrawGuide", strJSON);
            }
        }
    }

    public static void fnReturnJingZhunDrawSecondDoorPointToiOS()
    {
        callHostAPIAddLog("_returnJingZhunDrawSecondDoorPoint","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnJingZhunDrawSecondDoorPointToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnJingZhunDrawSecondDoorPoint", "");
            }
        }
    }

    public static void fnReturnJingZhunDrawSecondDoorToiOS()
    {
        callHostAPIAddLog("_returnJingZhunDrawSecondDoor","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnJingZhunDrawSecondDoorToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnJingZhunDrawSecondDoor", "");

            }
        }
    }

    /// <summary>
    /// Same bool-to-text conversion as fnDragProDontAddToiOS, but PC receives nothing.
    /// </summary>
    public static void fnDragMarkDontAddToiOS(bool dontAdd)
    {
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragMarkDontAddToiOS bool =" + dontAdd);
        string donAddresult = "true";
        if (dontAdd == false)
        {
            donAddresult = "false";
        }
        callHostAPIAddLog("_DragMarkDontAddLocal",donAddresult);
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_DragMarkDontAddLocal", donAddresult);

            }
        }
    }

    public void fnChangeProduct(string productID)
    {
        callUnityAPIAddLog("fnChangeProduct",productID);
    }

    public void fnDeleteFloorTopWallPaperWithProduct()
    {
        callUnityAPIAddLog("fnDeleteFloorTopWallPaperWithProduct","");
    }

    /// <summary>
    /// The CClient entries for delete, mirror and rotate write no diagnosis line. Mirror and rotate
    /// pass cValue unchanged.
    /// </summary>
    public void fnDeleteProductFromCClient()
    {
        callUnityAPIAddLog("fnDeleteProductFromCClient","");
        CSencesController.Instance.fnDeleteProductFromCClientToU3D();
    }
    public void fnMirrorProductFromCClient(string cValue)
    {
        callUnityAPIAddLog("fnMirrorProductFromCClient",cValue);
        CSencesController.Instance.fnMirrorProductFromCClientToU3D(cValue);
    }

    public void fnRotationProductFromCClient(string cValue)
    {
        callUnityAPIAddLog("fnRotationProductFromCClient",cValue);
        CSencesController.Instance.fnRotationProductFromCClientToU3D(cValue);
    }

    /// <summary>
    /// The 2D and 3D download-count notices, and the cancel-single-room notice below, go to iOS
    /// only; the PC branch takes no action.
    /// </summary>
    public static void fnreturnDownloadNum2DToiOS(string strJSON)
    {
        callHostAPIAddLog("_returnDownloadNum2D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnDownloadNum2D", strJSON);
            }
        }
    }
    public static void fnreturnDownloadNum3DToiOS(string strJSON)
    {
        callHostAPIAddLog("_returnDownloadNum3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnDownloadNum3D", strJSON);
            }
        }
    }
    public static void fnreturnCancleSingleRoomToiOS(string strJSON)
    {
        callHostAPIAddLog("_returnCancleSingleRoom",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnCancleSingleRoom", strJSON);
            }
        }
    }

    public void fncancelReturn2DEmpty3DResource()
    {
        callUnityAPIAddLog("fncancelReturn2DEmpty3DResource", "");
        CSencesController.Instance.fncancelReturn2DEmpty3DResourceToU3D();
    }
    public void fnCancelSuDa()
    {
        callUnityAPIAddLog("fnCancelSuDa", "");
        CSencesController.Instance.fnCancelSuDaToU3D();
    }
    /// <summary>
    /// PC takes no action; iOS receives an empty payload.
    /// </summary>
    public static void fnQuickCopyCancleCompleteToIos() {
        callHostAPIAddLog("_QuickCopyCancleComplete","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_QuickCopyCancleComplete","");
            }
        }
    }
    /// <summary>
    /// 设置是否应用非常规摆放
    /// </summary>
    /// <param name="num">0不应用非常规摆放，1应用常规摆放</param>
    public void fnNoopsychePut(string num)
    {
        callUnityAPIAddLog("fnNoopsychePut", num);
        CSencesController.Instance.fnNoopsychePutToU3D(num);
    }
    /// <summary>
    /// 透传获取倒角固定风格和方案配置编号
    /// </summary>
    /// <param name="json">3d</param>
    public static void _returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        callHostAPIAddLog("_returnRoomStyleAndTypeID",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserReturnRoomStyleAndTypeID(json);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnRoomStyleAndTypeID", json);
            }
        }
    }
    /// <summary>
    /// 返回是否应用非常规摆放
    /// </summary>
    /// <param name="isApply">3d</param>
    public static void fnIsApplyNoopsuchePut3DtoIOS(string isApply)
    {
        callHostAPIAddLog("_returnIsApplyNoopsuchePut",isApply);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserReturnIsApplyNoopsuchePut(isApply);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnIsApplyNoopsuchePut", isApply);
            }
        }
    }
    /// <summary>
    /// 风格向客户端传回数据（产品ID）
    /// </summary>
    /// <param name="productID">3d</param>
    public static void fnShowNoopsuchePutUnAddProductID3DtoIOS(string productID)
    {
        callHostAPIAddLog("_ShowNoopsuchePutUnAddProductID",productID);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ShowNoopsuchePutUnAddProductID", productID);
            }
        }
    }
    //IOS返回智能拍访
    public void fnReturnIszhinengbaifang()
    {
        callUnityAPIAddLog("fnReturnIszhinengbaifang", "");
        CSencesController.Instance.fnReturnIszhinengbaifangToU3D();
    }
    //智能拍访
    public void fnPaiZhao()
    {
        callUnityAPIAddLog("fnPaiZhao", "");
        CSencesController.Instance.fnPaiZhaoTo3D();
    }
    //客户端请求硬装数据保存
    public void fnRenturnHardOutfitData()
    {
        callUnityAPIAddLog("fnRenturnHardOutfitData", "");
        CSencesController.Instance.fnRenturnHardOutfitDataTo3D();
    }
    //关闭可视化编辑门窗洞UI
    public void fnCloseDoorWinHoleEditView() {
        callUnityAPIAddLog("fnCloseDoorWinHoleEditView","");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseDoorWinHoleEditView");
        CSencesController.Instance.fnCloseDoorWinHoleEditViewTo3D();
    }
    public void fnCurChangeDoorWinHoleSizeType(string json) {
        callUnityAPIAddLog("fnCurChangeDoorWinHoleSizeType",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurChangeDoorWinHoleSizeType json =" + json);
        CSencesController.Instance.fnCurChangeDoorWinHoleSizeTypeTo3D(json);
    }
    //户型导出cad
    public void fnExportCadGetHouseData() {
        callUnityAPIAddLog("fnExportCadGetHouseData");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExportCadGetHouseData");
        CSencesController.Instance.fnExportCadGetHouseDataTO3D();
    }
    public void fnSendPopViewRect(string json) {
        callUnityAPIAddLog("fnSendPopViewRect",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSendPopViewRect json=" + json);
        CSencesController.Instance.fnSendPopViewRectTO3D(json);
    }
    public static void _returnExportCadHouseData3DToIOS(string json)
    {
        callHostAPIAddLog("_returnExportCadHouseData",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_returnExportCadHouseData3DToIOS json=" + json);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnExportCadHouseData", json);

            }
        }
    }

	public static void _curIsSettingRoomAllWalls3DToIOS(string json)
	{
		callHostAPIAddLog("_curIsSettingRoomAllWalls",json);
		if (isOpenDebugLog == 1)
		{
			StackTrace trace = new StackTrace();
			string stackText = trace.ToString();
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_curIsSettingRoomAllWalls3DToIOS json=" + json);
		if (!ShareMethods.CheckPlatformIsPC())
		{
			if (ShareMethods.CheckPlatformIsiOS())
			{
				UnityCallAndroid("_curIsSettingRoomAllWalls", json);
			}
		}
	}

		public static void _ShowDeleteZhuangXiuDingWeiAlertView3DToIOS(string json)
	{
		callHostAPIAddLog("_ShowDeleteZhuangXiuDingWeiAlertView",json);
		if (isOpenDebugLog == 1)
		{
			StackTrace trace = new StackTrace();
			string stackText = trace.ToString();
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_ShowDeleteZhuangXiuDingWeiAlertView3DToIOS json=" + json);
		if (!ShareMethods.CheckPlatformIsPC())
		{
			if (ShareMethods.CheckPlatformIsiOS())
			{
				UnityCallAndroid("_ShowDeleteZhuangXiuDingWeiAlertView", json);
			}
		}
	}

    public static void fnreturnJingZhunClickRoomByValuetoIOS(string strJSON)
    {
        callHostAPIAddLog("_returnJingZhunClickRoomByValue",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnJingZhunClickRoomByValuetoIOS strJSON=" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnJingZhunClickRoomByValue", strJSON);
            }
        }
    }

    public void fnModifyRoomProperties(string json) {
        callUnityAPIAddLog("fnModifyRoomProperties",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyRoomProperties strJSON=" + json);
        CSencesController.Instance.fnModifyRoomPropertiesTO3D(json);
    }

    /// <summary>
    /// Both long-press senders pass a single space, not an empty string, as the iOS payload.
    /// </summary>
    public static void fnLongpressDeleteWalltoIOS()
    {
        callHostAPIAddLog("_LongpressDeleteWall","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLongpressDeleteWalltoIOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserLongpressDeleteWall();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_LongpressDeleteWall", " ");
            }
        }
    }

    /// <summary>
    /// 长按删除房间
    /// </summary>
    public static void fnLongpressDeleteRoomtoIOS()
    {
        callHostAPIAddLog("_LongpressDeleteRoom","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLongpressDeleteRoomtoIOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserLongpressDeleteRoom();

        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_LongpressDeleteRoom", " ");

            }
        }
    }

    /// <summary>
    /// A second entry for the handler behind fnModify2dWall. The two names differ only in the case
    /// of d, and both reach fnUserModify2dWall.
    /// </summary>
    public void fnModify2DWall(string json) {
        callUnityAPIAddLog("fnModify2DWall",json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModify2DWall json" + json);
        CSencesController.Instance.fnUserModify2dWall(json);
    }

    //提示净尺模式下进入槽点
    public static void fnJingZhunRuHuMenToastToIOS(string json) {
        callHostAPIAddLog("_JingZhunRuHuMenToast",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnJingZhunRuHuMenToastToIOS json" + json);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            //pad 
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_JingZhunRuHuMenToast", json);
            }
        }
    }
    public static void fnJingZhunQiangBiaoDiBiaoToastToIOS(string json) {
        callHostAPIAddLog("_JingZhunQiangBiaoDiBiaoToast",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnJingZhunQiangBiaoDiBiaoToastToIOS json" + json);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            //pad 
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_JingZhunQiangBiaoDiBiaoToast", json);
            }
        }
    }
    /// <summary>
    /// 在没有更多提示时使用
    /// </summary>
    public static void fnNewAlertCommonToasttoIOS(string json)
    {
        callHostAPIAddLog("_newAlertCommonToast",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnNewAlertCommonToasttoIOS json" + json);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._newAlertCommonToast(json);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_newAlertCommonToast", json);
            }
        }
    }
    public static void fnShowPopAlert(string json) {
        callHostAPIAddLog("_ShowPopAlert",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowPopAlert json" + json);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ShowPopAlert", json);
            }
        }
    }
    /// <summary>
    /// Writes no diagnosis line; PC and iOS both receive the ID text.
    /// </summary>
    public static void _returnUnuserdProducts3DTOIOS(string id)
    {
        callHostAPIAddLog("_returnUnuserdProducts",id);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserReturnUnuserdProducts(id);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnUnuserdProducts", id);
            }
        }
    }

    public static void _returniOSAiRoomHaveDataIsContinue3DTOIOS(string promptType)
    {
        callHostAPIAddLog("_returniOSAiRoomHaveDataIsContinue",promptType);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_returniOSAiRoomHaveDataIsContinue3DTOIOS json" + promptType);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserReturniOSAiRoomHaveDataIsContinue(promptType);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returniOSAiRoomHaveDataIsContinue", promptType);
            }
        }
    }

    public static void fnreturnAiRoomCompleteToiOS()
    {
        callHostAPIAddLog("_returnAiRoomComplete","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnCancleSingleRoomToiOS");
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserReturnAiRoomComplete();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnAiRoomComplete","");
            }
        }
    }

    public static void fnreturnAiRoomCurLoadingNumToiOS(string loadProgress)
    {
        callHostAPIAddLog("_returnAiRoomCurLoadingNum",loadProgress);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnCancleSingleRoomToiOS");
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnAiRoomCurLoadingNum", loadProgress);
            }
        }
    }

    public void fnGetShareAIRoomData()
    {
        callUnityAPIAddLog("fnGetShareAIRoomData","");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetShareAIRoomData");
        CSencesController.Instance.fnGetShareAIRoomDataIOSTOU3D();
    }
    /// <summary>
    /// fnAIRoomDragUpDate passes coordinates, fnAIRoomDragEnd an ID and fnAiRoomIsContinue a
    /// choice, each unchanged, to its own controller method.
    /// </summary>
    public void fnAIRoomDragUpDate(string coordinate)
    {
        callUnityAPIAddLog("fnAIRoomDragUpDate", coordinate);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAIRoomDragUpDate json ="+coordinate);
        CSencesController.Instance.fnAIRoomDragUpdateIOSTOU3D(coordinate);
    }

    public void fnAIRoomDragEnd(string AIRoomID)
    {
        callUnityAPIAddLog("fnAIRoomDragEnd", AIRoomID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAIRoomDragEnd json =" + AIRoomID);
        CSencesController.Instance.fnAIRoomDragEndIOSTOU3D(AIRoomID);
    }
    public void fnAiRoomIsContinue(string isContinue)
    {
        callUnityAPIAddLog("fnAiRoomIsContinue", isContinue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAiRoomIsContinue json =" + isContinue);
        CSencesController.Instance.fnAiRoomIsContinueIOSTOU3D(isContinue);
    }

    /// <summary>
    /// Runs AIRoomManager.current.CancelAI as a coroutine owned by this component, so cancelling
    /// stops if this object is disabled or destroyed first. AIRoomManager.current must be set.
    /// </summary>
    public void fnCancelAiRoom()
    {
        callUnityAPIAddLog("fnCancelAiRoom", "");
        StartCoroutine(AIRoomManager.current.CancelAI());
    }
    /// <summary>
    /// 启动产品测距
    /// </summary>
    public void fnStartProductDistance()
    {
        callUnityAPIAddLog("fnStartProductDistance", "");
        CSencesController.Instance.fnCreateBiaoChi3D();
    }
    /// <summary>
    /// 关闭产品测距
    /// </summary>
    public void fnEndProductDistance()
    {
        callUnityAPIAddLog("fnEndProductDistance", "");
        CSencesController.Instance.fnCancelDisplayBiaoChiTOU3D();
    }

    /// <summary>
    /// Nothing is logged; the JSON goes straight to fnDeleteMeasureDistanceU3D.
    /// </summary>
    public void fnDeleteMeasureDistance(string json)
    {
        CSencesController.Instance.fnDeleteMeasureDistanceU3D(json);
    }

    //打印
    public void fnGetPrintData()
    {
        callUnityAPIAddLog("fnGetPrintData", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetPrintData");
        CSencesController.Instance.fnGetPrintDataTOU3D();
    }

    /// <summary>
    /// This entry and the render-camera entries below skip both logs and forward their string
    /// unchanged.
    /// </summary>
    public void fnSetHDRIDAndBrightness(string jsonStr)
    {
        CSencesController.Instance.fnSetHDRIDAndBrightnessToU3D(jsonStr);
    }
    public void fnUpdateRenderCameraMainImage(string jsonStr)
    {
        CSencesController.Instance.fnUpdateRenderCameraMainImageToU3D(jsonStr);
    }
    public void fnGetRenderCameraList(string type)
    {
        CSencesController.Instance.fnGetRenderCameraListToU3D(type);
    }
    public void fnSaveRenderCamera(string type)
    {
        CSencesController.Instance.fnSaveRenderCameraToU3D(type);
    }
    public void fnDeleteRenderCamera(string jsonstr)
    {
        CSencesController.Instance.fnDeleteRenderCameraToU3D(jsonstr);
    }
    public void fnLoadRenderCamera(string jsonstr)
    {
        CSencesController.Instance.fnLoadRenderCameraToU3D(jsonstr);
    }

    public static void fnreturnPrintDataToiOSToIOS(string jsonvalue)
    {
        callHostAPIAddLog("_returnPrintDataToiOS",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnPrintDataToiOSToIOS jsonvalue=" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserFnGetPrintData(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnPrintDataToiOS", jsonvalue);
            }
        }
    }

    public static void fnReturnRenderCameraListToIOS(string jsonvalue)
    {
        callHostAPIAddLog("_returnRenderCameraListToiOS",jsonvalue);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_returnRenderCameraListToiOS jsonvalue=" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._returnRenderCameraListToiOS(jsonvalue);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnRenderCameraListToiOS", jsonvalue);
            }
        }
    }
    /// <summary>
    /// 点了硅藻泥系统
    /// </summary>
    public static void fnUserChickEventGuiZaoNiSuCai3DtoIOS(string strJSON)
    {
        // On PC the SuCai and ShangPin clicks both reach _UserHouseClickGuiZaoni3D; iOS tells them
        // apart by host name.
        callHostAPIAddLog("_ClickGuiZaoNiSuCai",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventGuiZaoNiSuCai3DtoIOS jsonvalue=" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseClickGuiZaoni3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickGuiZaoNiSuCai", strJSON);
            }
        }
    }
    /// <summary>
    /// 点了硅藻泥产品
    /// </summary>
    public static void fnUserChickEventGuiZaoNiShangPin3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_ClickGuiZaoNiShangPin",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventGuiZaoNiShangPin3DtoIOS jsonvalue=" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserHouseClickGuiZaoni3D(strJSON);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickGuiZaoNiShangPin", strJSON);
            }
        }
    }
    /// <summary>
    /// 手机点击了硅藻泥材质
    /// </summary>
    public static void fnUserChickEventGuiZaoNiCaiZhi3DToiOS(string strJSON)
    {
        callHostAPIAddLog("_ClickGuiZaoNiCaiZhi",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventGuiZaoNiCaiZhi3DToiOS jsonvalue=" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ClickGuiZaoNiCaiZhi", strJSON);
            }
        }
    }
    /// <summary>
    /// 返回硅藻泥的长宽
    /// </summary>
    public static void fnReturnGuiZaoNiWH3DtoIOS(string strJSON)
    {
        callHostAPIAddLog("_returnGuiZaoNiWH",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnGuiZaoNiWH3DtoIOS jsonvalue="+ strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnGuiZaoNiWH", strJSON);
            }
        }
    }
    /// <summary>
    /// IOS UI 编辑雕塑
    /// </summary>
    public static void fnEditSculptureClickToiOS(string strJSON)
    {
        callHostAPIAddLog("_EditSculptureClickToiOS",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditSculptureClickToiOS jsonvalue=" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_EditSculptureClickToiOS", strJSON);
            }
        }
    }
    /// <summary>
    /// 硅藻泥铺满完成向IOS发消息
    /// </summary>
    public static void fnGuiZaoNiTuAnFullEndToiOS(string strJSON)
    {
        callHostAPIAddLog("_GuiZaoNiTuAnFullEnd",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGuiZaoNiTuAnFullEndToiOS jsonvalue=" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_GuiZaoNiTuAnFullEnd", strJSON);
            }
        }
    }
    /// <summary>
    /// 硅藻泥铺满墙面
    /// </summary>

    public void fnSetGuiZaoNiFull()
    {
        callUnityAPIAddLog("fnSetGuiZaoNiFull", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetGuiZaoNiFull");
        CSencesController.Instance.fnSetGuiZaoNiFullToU3D();
    }
    /// <summary>
    /// 删除硅藻泥
    /// </summary>
    public void fnDeleteGuiZaoNi()
    {
        callUnityAPIAddLog("fnDeleteGuiZaoNi", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteGuiZaoNi");
        CSencesController.Instance.fnDeleteGuiZaoNiToU3D();
    }
    /// <summary>
    /// 修改硅藻泥颜色
    /// </summary>
    public void fnChangeGuiZaoNiColor(string strMessage)
    {
        callUnityAPIAddLog("fnChangeGuiZaoNiColor",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeGuiZaoNiColor strMessage=" + strMessage);
        CSencesController.Instance._ChangeGuiZaoNiColorToU3D(strMessage);
    }
    /// <summary>
    /// 删除硅藻泥材质恢复初始状态
    /// </summary> 
    public void fnDeleteGuiZaoNiCaiZhi()
    {
        callUnityAPIAddLog("fnDeleteGuiZaoNiCaiZhi", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteGuiZaoNiCaiZhi");
        CSencesController.Instance.fnDeleteGuiZaoNiCaiZhiToU3D();
    }
    /// <summary>
    /// 旋转硅藻泥
    /// </summary>
    public void fnRotationGuiZaoNiTuAn(string strMessage)
    {
        callUnityAPIAddLog("fnRotationGuiZaoNiTuAn",strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRotationGuiZaoNiTuAn strMessage" + strMessage);
        CSencesController.Instance.fnRotationGuiZaoNiTuAnToU3D(strMessage);
    }

    public void fnEditSculpture()
    {
        callUnityAPIAddLog("fnEditSculpture", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditSculpture");
        CSencesController.Instance.fnEditSculptureToU3D();
    }

    public void fnEditFurredCeiling() {
        callUnityAPIAddLog("fnEditFurredCeiling","");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditFurredCeiling");
        CSencesController.Instance.fnEditFurredCeilingToU3D();
    }
    /// <summary>
    /// 请求客户端编辑小模型
    /// </summary>
    public void fnEditMiniModelMaterial() {
        callUnityAPIAddLog("fnEditMiniModelMaterial","");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditMiniModelMatrial");
        CSencesController.Instance.fnEditMiniModelMaterailToU3D();
    }
    /// <summary>
    /// client to U3d
    /// </summary>
    /// <param name="type">W L 分别代表墙的高度和长度</param>
    public string fnGetWallLengthAndRoomHeight(string type) {
        // The only public entry here that returns a value. It logs nothing and returns the
        // controller's string as is.
        return CSencesController.Instance.GetWallLengthAndRoomHegiht(type);
    }
    /// <summary>
    /// 编辑硅藻泥产品材质
    /// </summary>
    public void fnEditGuiZaoNiShangPin()
    {
        callUnityAPIAddLog("fnEditGuiZaoNiShangPin", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditGuiZaoNiShangPin");
        CSencesController.Instance.fnEditGuiZaoNiShangPinToU3D();
    }
    /// <summary>
    /// 编辑完了保存退出
    /// </summary>
    public void fnSaveEdit()
    {
        callUnityAPIAddLog("fnSaveEdit", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSaveEdit");
        CSencesController.Instance.fnSaveEditToU3D();
    }
    /// <summary>
    /// 编辑界面中点击关闭按钮
    /// </summary>
    public void fnCloseEdit()
    {
        callUnityAPIAddLog("fnCloseEdit", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseEdit");
        CSencesController.Instance.fnCloseEditToU3D();
    }
    /// <summary>
    /// 贴图编辑完成
    /// </summary>
    public void fnTexureEditEnd(string strMessage)
    {
        // The edit result goes unchanged to fnTextureEditEndToU3D; fnTexureEditClose below ends
        // without a payload.
        callUnityAPIAddLog("fnTexureEditEnd", strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTexureEditEnd strMessage=" + strMessage);
        CSencesController.Instance.fnTextureEditEndToU3D(strMessage);
    }
    /// <summary>
    /// 贴图编辑关闭
    /// </summary>
    public void fnTexureEditClose()
    {
        callUnityAPIAddLog("fnTexureEditClose", "");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTexureEditClose");
        CSencesController.Instance.fnTextureEditCloseToU3D();
    }
    /// <summary>
    /// U3D替换材质界面
    /// </summary>
    public void fnEditChoiceProductToU3D(string strMessage)
    {
        callUnityAPIAddLog("fnEditChoiceProductToU3D", strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditChoiceProductToU3D strMessage=" + strMessage);
        CSencesController.Instance.fnEditChoiceProduct(strMessage);
    }
    /// <summary>
    /// 硅藻泥铺满墙面
    /// </summary>
    public void fnGuiZaoNiTuAnFull() {
        // Calls fnGuiZaoNiTuAnFullToU3D, a different controller method from the one
        // fnSetGuiZaoNiFull uses.
        callUnityAPIAddLog("fnGuiZaoNiTuAnFull","");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGuiZaoNiTuAnFull");
        CSencesController.Instance.fnGuiZaoNiTuAnFullToU3D();
    }
    /// <summary>
    /// 点击产品，修改产品尺寸
    /// </summary>
    public void fnClickToModifyTheProductSize(string strMessage)
    {
        callUnityAPIAddLog("fnClickToModifyTheProductSize", strMessage);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickToModifyTheProductSize strMessage=" + strMessage);
        CSencesController.Instance.fnClickToModifyTheProductSizeToU3D(strMessage);
        
    }
    /// <summary>
    /// 获取贴图数量，并用来显示相应的框
    /// </summary>
    public void fnGetProductTitleList()
    {
        // Writes no diagnosis line.
        callUnityAPIAddLog("fnGetProductTitleList", "");
        CSencesController.Instance.fnGetproductTitleListIosTu3D();
    }

    public static void fnBatchChangeReturnTexturesTOios(string strJSON)
    {
        callHostAPIAddLog("_BatchChangeReturnTextures",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditSculptureClickToiOS jsonvalue=" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_BatchChangeReturnTextures", strJSON);
            }
        }
    }

    public static void fnSetBatchChangeTexturesBtnStatusToiOS(string strJSON) {
        callHostAPIAddLog("_SetBatchChangeTexturesBtnStatus",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetBatchChangeTexturesBtnStatusToiOS jsonvalue=" + strJSON);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SetBatchChangeTexturesBtnStatus", strJSON);
            }
        }
    }

	public static void fn_SetRenderListButtonStatusToiOS(string strJSON) {
		callHostAPIAddLog("_SetRenderListButtonStatus",strJSON);
		if (isOpenDebugLog == 1)
		{
			StackTrace trace = new StackTrace();
			string stackText = trace.ToString();
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetBatchChangeTexturesBtnStatusToiOS jsonvalue=" + strJSON);
		if (!ShareMethods.CheckPlatformIsPC())
		{
			if (ShareMethods.CheckPlatformIsiOS())
			{
				UnityCallAndroid("_SetRenderListButtonStatus", strJSON);
			}
		}
	}

	public void fnBatchChangeTexture(string strMessage)
    {
        callUnityAPIAddLog("fnBatchChangeTexture", strMessage);
        CSencesController.Instance.fnBatchChangeTextureTo3D(strMessage);
    }

    //IOS/UI生成清单
    public void fnReturnHouselayoutGetDetailedList()
    {
        callUnityAPIAddLog("fnReturnHouselayoutGetDetailedList", "");
        CSencesController.Instance.fnReturnHouselayoutGetDetailedListToU3D();
    }

    /// <summary>
    /// Writes no diagnosis line; only iOS receives the JSON.
    /// </summary>
    public static void fnGetShopsDataFromU3DtoIOS(string strJSON) {
        callHostAPIAddLog("_GetShopsDataFromU3D",strJSON);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_GetShopsDataFromU3D", strJSON);
            }
        }
    }

    /// <summary>
    /// Writes no diagnosis line; PC receives the JSON through _UserFnMeasureMentData.
    /// </summary>
    public static void fnMeasureMentData(string strJosn) {
        callHostAPIAddLog("_SetMeasureDistance",strJosn);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserFnMeasureMentData(strJosn);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SetMeasureDistance", strJosn);
            }
        }
    }

    //开始设计
    public void BeginDesign(string strJSON)
    {
        // Starts a design session from a DesingInfoData JSON payload. It sets the debug level for
        // the senders, may switch an iPad to iPhone, removes game objects for other device types,
        // and opens the chooser for the current device. The device switch is applied before the
        // removal call and before the device switch below, so both see the settled type.
        callUnityAPIAddLog("BeginDesign",strJSON);
        if (UnityToService.unityToService != null)
        {
            UnityToService.unityToService.setMobileClientInfo();
        }
        // Malformed JSON throws here, before any setting changes. The JSON literal null yields a
        // null dao, and the next line then throws.
        DesingInfoData dao =JsonConvert.DeserializeObject<DesingInfoData>(strJSON);
        // isOpenDebugLog takes whatever number the payload holds; the senders act on it only when
        // it equals 1.
        isOpenDebugLog = dao.isOpenDebugLog;
        // Only the exact text "iPhone" changes anything, and only from iPad. Android, Windows and
        // MacOS keep their type whatever CurDevice says.
        if (!string.IsNullOrEmpty(dao.CurDevice))
        {
            if (dao.CurDevice == "iPhone") 	
            {
                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    ShareMethods.curDeviceType = MyDeviceType.iPhone;
                }
            }
        }
        ShareMethods.shareMethods.deleteOtherDviceGObj();
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            // On Windows, the payload's IsCallApiUploadLog sets UnityToService.callAPISendLog;
            // other devices leave it unchanged.
            UnityToService.callAPISendLog = dao.IsCallApiUploadLog;
        }

        // CompanyRangeType 1 gives true and any other number false. iPad and Windows pass this on
        // as text, so JsonValue becomes "True" or "False", with a capital letter.
        bool isHouseState = dao.CompanyRangeType == 1 ? true : false;
        // An existing chooser is destroyed and the reference cleared before the property is read
        // again on the next line, so the old panel is not reused. DestroyObject defers the actual
        // destruction to the end of the frame.
        if (HouseUIManger.Instance.DrawWay != null)
        {
            DestroyObject(HouseUIManger.Instance.DrawWay.gameObject);
            HouseUIManger.Instance.DrawWay = null;
        }
        DrawWayPanel drawWay = HouseUIManger.Instance.DrawWay;

        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
                // Phones open MobileDrawWay with the house flag and isOpenNewTag. They then reset
                // the house anchor, background anchor and house parent to the origin at unit
                // scale, and start hiding the splash. The Android branch repeats these steps
                // exactly.
                MobileUIManager.GetWindow<MobileDrawWay>().OpenWithRoomType(isHouseState, dao.isOpenNewTag);//以户型开始
                GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
                GlobalObject.houseAnchor.transform.localScale = Vector3.one;
                DrawRoomScript.drawRoomScript.BGanchor.transform.localPosition = Vector3.zero;
                DrawRoomScript.drawRoomScript.BGanchor.transform.localScale = Vector3.one;

                DrawRoomScript.drawRoomScript.houseAnParent.localPosition = Vector3.zero;
                DrawRoomScript.drawRoomScript.houseAnParent.localScale = Vector3.one;
                HideSplash();
                break;
            case MyDeviceType.Android:
                MobileUIManager.GetWindow<MobileDrawWay>().OpenWithRoomType(isHouseState, dao.isOpenNewTag);//以户型开始
                GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
                GlobalObject.houseAnchor.transform.localScale = Vector3.one;
                DrawRoomScript.drawRoomScript.BGanchor.transform.localPosition = Vector3.zero;
                DrawRoomScript.drawRoomScript.BGanchor.transform.localScale = Vector3.one;

                DrawRoomScript.drawRoomScript.houseAnParent.localPosition = Vector3.zero;
                DrawRoomScript.drawRoomScript.houseAnParent.localScale = Vector3.one;
                HideSplash();
                break;
            case MyDeviceType.iPad:
                // iPad and Windows set JsonValue before calling Open. MacOS does nothing.
                drawWay.JsonValue = isHouseState.ToString();//以户型开始
                drawWay.Open();
                break;
            case MyDeviceType.Windows:
                drawWay.JsonValue = isHouseState.ToString();//以户型开始
                drawWay.Open();
                break;
            case MyDeviceType.MacOS:
                break;
        }
    }
    /// <summary>
    /// Sends the splash notice at the end of the current frame, through a coroutine on this
    /// component. hidesplash calls UnityCallAndroid directly, without the platform checks or a
    /// debug record, so the notice is issued on every platform.
    /// </summary>
    public void HideSplash()
    {
        callUnityAPIAddLog("HideSplash");
        StartCoroutine(hidesplash());
    }
    IEnumerator hidesplash()
    {
        yield return new WaitForEndOfFrame();
        UnityCallAndroid("hideSplash", "");
    }
    /// <summary>
    /// Routes a location to the search panel for the current device: phones use
    /// MobileSearchTypePanel, and iPad uses HouseTypeSearch. Windows and MacOS ignore it.
    /// </summary>
    public void fnGetMobileLocation(string strJson)
    {
        callUnityAPIAddLog("fnGetMobileLocation",strJson);
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
                MobileUIManager.GetWindow<MobileSearchTypePanel>().GeteLocalPos(strJson);
                break;
            case MyDeviceType.Android:
                MobileUIManager.GetWindow<MobileSearchTypePanel>().GeteLocalPos(strJson);
                break;
            case MyDeviceType.iPad:
                HouseUIManger.Instance.HouseTypeSearch.GeteLocalPos(strJson);
                break;
        }
    }

	public static string fnGetMobileClientInfo()
    {
        string resultJson = "";
        return resultJson;
    }

    /// <summary>
    /// Goes to WallCenterLineDrawScript.current instead of CSencesController, so that static
    /// current must be set.
    /// </summary>
    public void fnSetWallSize(string jsonValue)
    {
        callUnityAPIAddLog("fnSetWallSize",jsonValue);
        WallCenterLineDrawScript.current.ExternalSettingWallSize(jsonValue);
    }

    /// <summary>
    /// 外部设置边距线距离
    /// </summary>
    public void fnSetMargineLineDistance(string jsonVlaue) {
        // Both margin setters go to DrawLineTo2D.current, which must be set; they differ only in
        // the method called.
        callUnityAPIAddLog("fnSetMargineLineDistance",jsonVlaue);
        DrawLineTo2D.current.fnSetMargineLineDistance(jsonVlaue);
    }

    /// <summary>
    /// 外部设置家具和墙间距
    /// </summary>
    public void fnSetFurnitureBetweenWallSize(string jsonValue) {
        callUnityAPIAddLog("fnSetFurnitureBetweenWallSize",jsonValue);
        DrawLineTo2D.current.fnSetFurniturAndWallDistance(jsonValue);
    }

    /// <summary>
    /// 关闭方案库
    /// </summary>
    public void fnCloseOpenSolutionLibrary(string jsonValue) {
        // jsonValue is only recorded. Clearing isOpenSolutionLibrary lets fnModifyRecordMessage
        // report nonzero codes again, and IsLock2Dand3D is released at the same time.
        callUnityAPIAddLog("fnCloseOpenSolutionLibrary",jsonValue);
        CSencesController.Instance.IsLock2Dand3D = false;
        ShareMethods.isOpenSolutionLibrary = false;
    }

    /// <summary>
    /// Goback2DPad
    /// </summary>
    public static void fnBackToIosView()
    {
        callHostAPIAddLog("_backToIosView","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC.__BackToIosView();
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_backToIosView", "");
            }
        }
    }
	public static void fnShowProgress(string value)
    {
        callHostAPIAddLog("_showLoadProgress", value);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC.ShowProgress(value);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_showLoadProgress", value);
            }
        }
    }

	public static void fnMiniModelMaterialComplete()
	{
		callHostAPIAddLog("_MiniModelChangeMaterialComplete","");
		if (isOpenDebugLog == 1)
		{
			StackTrace trace = new StackTrace();
			string stackText = trace.ToString();
		}
		if (ShareMethods.CheckPlatformIsPC())
		{
			UnityToPC.unityToPC._UserMiniModelMaterialComplete();
		}
		else
		{
			if (ShareMethods.CheckPlatformIsiOS())
			{
				UnityCallAndroid("_MiniModelChangeMaterialComplete", "");
			}
		}
	}

    public static void fnExternalWallSize(string json)
    {
        callHostAPIAddLog("_SetWallSize",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SetWallSize", json);
            }
        }
    }

    /// <summary>
    /// ui切换房间形式通知U3D
    /// </summary>
    /// <param name="HeightMode">1 代表房间高度模式   0代表默认模式</param>
    public void fnHomeModeWallHeight(string HeightMode)
    {
        // HeightMode goes unchanged to fnHomeModeWallHeightset; nothing here limits it to the two
        // documented values.
        callUnityAPIAddLog("fnHomeModeWallHeight",HeightMode);
        CSencesController.Instance.fnHomeModeWallHeightset(HeightMode);
    }
    /// <summary>
    /// 设置大地的材质：1代表是要传图，0代表草地
    /// </summary>
    public void fnSetfacsimile3D(string state)
    {
        // state goes unchanged to fnSetfacsimilein3D; nothing here limits it to the two documented
        // values.
        callUnityAPIAddLog("fnSetfacsimile3D",state);
        CSencesController.Instance.fnSetfacsimilein3D(state);
    }
    //启动装修指引
    public static void fnStartFitmentGuide() {
        // The start and end guide senders are iOS only and carry empty payloads.
        callHostAPIAddLog("_StartFitmentGuide","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_StartFitmentGuide", "");
            }
        }
    }
    //关闭装修指引
    public static void fnEndFitmentGuide() {
        callHostAPIAddLog("_EndFitmentGuide","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_EndFitmentGuide", "");
            }
        }
    }

    public static void fnEndMobileGuide()
    {
        callHostAPIAddLog("_EndMobileGuide","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_EndMobileGuide", "");
            }
        }
    }

    public static void fnShowImagePicker()
    {
        callHostAPIAddLog("_ShowImagePicker","");
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ShowImagePicker", "");
            }
        }
    }

    public static void fnDrawWallEnd(string jsonStr)
    {
        callHostAPIAddLog("_DrawWallEnd",jsonStr);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
				UnityCallAndroid("_DrawWallEnd", jsonStr);
            }
        }
    }

	/// <summary>
    /// 通知客户显示线模地图
    /// </summary>
    public static void fnChangeShowLinMoDiTuStatus(string jsonStr)
	{
		// Records the call but writes no diagnosis line.
		callHostAPIAddLog("_changeShowLinMoDiTuStatus",jsonStr);
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_changeShowLinMoDiTuStatus", jsonStr);
            }
        }
	}

	public static void fnShowHelpView(string json)
    {
        callHostAPIAddLog("_ShowHelpView",json);
        if (isOpenDebugLog == 1)
        {
            StackTrace trace = new StackTrace();
            string stackText = trace.ToString();
        }
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_ShowHelpView", json);
            }
        }
    }

    public static void fnreturnFurnitureDistanceLine()
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                if (ShareMethods.isIOSandAndroid())
                {
                }
            }
        }
    }

    /// <summary>
    /// Sent only on iOS when isIOSandAndroid is false, and never on PC.
    /// </summary>
    public static void fnOnApplicationPause(string json)
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                if (!ShareMethods.isIOSandAndroid())
                {
                    UnityCallAndroid("_OnApplicationPause", json);
                }
            }
        }
    }

    /// <summary>
    /// 调出灯光的时候,返回自定义灯光包信息
    /// </summary>
    public static void returnCustomLightPackages(string json)
    {
        // This sender and the others down to fnCloseSingleModelScene write neither a debug record
        // nor a diagnosis line.
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_returnCustomLightPackages", json);
            }
        }
    }

    //修改完自定义灯光包强度的时候
    public static void changeDataEndReturnCustomLightPackages(string json)
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_changeDataEndReturnCustomLightPackages", json);
            }
        }
    }

    public static void fnCADExportCommitComplete(string json)
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CADExportCommitComplete", json);
            }
        }
    }

    public static void fnCallMobileUMEventToIOS(string json) {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CallMobileUMEvent", json);
            }
        }
    }

    public static void fnShowUpArrowAlertToIOS(string json) {
        if (!ShareMethods.CheckPlatformIsPC()) {
            if (ShareMethods.CheckPlatformIsiOS()) {
                UnityCallAndroid("_ShowUpArrowAlert", json);
            }
        }
    }
    /// <summary>
    /// On PC the result goes straight to ChairArrayPanel.GetChairArrayRangeBack rather than to
    /// UnityToPC; iOS receives it under _GetChairArrayRangeBack.
    /// </summary>
    public static void fnGetChairArrayRangeBack(string json)
    {
        if (ShareMethods.CheckPlatformIsPC())
        {
            UIBaseManger.GetWindow<ChairArrayPanel>().GetChairArrayRangeBack(json);
        }
        else
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_GetChairArrayRangeBack", json);
            }
        }
    }
    public static void fnSaveAsHouseChangeAllGUIDEnd(string json)
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_SaveAsHouseChangeAllGUIDEnd", json);
            }
        }
    }
    public static void fnCloseSingleModelScene()
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.CheckPlatformIsiOS())
            {
                UnityCallAndroid("_CloseSingleModelScene", "");
            }
        }
    }
    /// <summary>
    /// The chair array entries forward to the controller's Fun methods. Their debug records hold an
    /// empty payload rather than the JSON.
    /// </summary>
    public void fnGetChairArrayRange(string json)
    {
        callUnityAPIAddLog("fnGetChairArrayRange", "");
		CSencesController.Instance.fnGetChairArrayRangeFun(json);
    }
    public void fnSetChairArray(string json)
    {
        callUnityAPIAddLog("fnCreateArcArray", "");
		CSencesController.Instance.fnSetChairArrayFun(json);
    }
    public void fnSureChairArray(string json)
    {
        callUnityAPIAddLog("fnSureArcArray", "");
		CSencesController.Instance.fnSureChairArrayFun(json);
    }
    public void fnCancelChairArray()
    {
        callUnityAPIAddLog("fnCancelArcArray", "");
		CSencesController.Instance.fnCancelChairArrayFun();
	}
	/// <summary>
	/// Only the exact text "Open" creates the debug canvas, and only while _debugTest is null. Any
	/// other text destroys the kept canvas and clears _debugTest, which stops both record helpers
	/// from logging at once.
	/// </summary>
	public void fnOpenOrCloseDebugTestUI(string state)
    {
        callUnityAPIAddLog("fnOpenOrCloseDebugTestUI", state);
		if (state == "Open")
		{
			if (_debugTest == null)
			{
				// Instantiate copies GlobalObject.DebugCanvas. The copy is renamed MyDebugCanvas,
				// builds its API list, and is then set inactive, so it exists but is not shown.
				GameObject canvasObj = Instantiate(GlobalObject.DebugCanvas);
				if (canvasObj != null)
				{
					canvasObj.name = "MyDebugCanvas";
					_debugTest = canvasObj.GetComponent<MyDebugTest>();
                    _debugTest.createAPIListData();
                    canvasObj.SetActive(false);
					DebugCanvasGObj = canvasObj;
				}
			}
		}
		else {
			// Destroy takes effect at the end of the frame, but _debugTest is cleared first, so no
			// later call in this frame is recorded.
			if (DebugCanvasGObj != null)
			{
				_debugTest = null;
				Destroy(DebugCanvasGObj);
			}
		}
    }
    /// <summary>
    /// Records an inbound call on the debug canvas, and does nothing while no canvas exists. json
    /// defaults to an empty string when only a name is passed.
    /// </summary>
    void callUnityAPIAddLog(string apiName, string json = "") {
		if (_debugTest != null)
		{
			_debugTest.callAPI(apiName, json);
		}
    }

    /// <summary>
    /// The static counterpart for outbound calls, so static senders can record without an instance;
    /// it calls unityCallHost instead of callAPI.
    /// </summary>
    static void callHostAPIAddLog(string apiName, string json = "")
    {
        if (_debugTest != null)
        {
            _debugTest.unityCallHost(apiName, json);
        }
    }

    public static void callDebugLogMessage(string MethodsName, string json = "") {
        if (_debugTest != null)
        {

        }
    }

    /// <summary>
    /// Zero until BeginDesign copies a value from its payload; senders compare it with 1.
    /// </summary>
    public static int isOpenDebugLog = 0;
    /// <summary>
    /// fnCommonFromIOS matches members by name, and their positions give the numbers it also
    /// accepts, from NewProgect 0 to HideFurnitureSize 13. Renaming breaks callers that send names;
    /// reordering breaks callers that send numbers.
    /// </summary>
    enum enumInterface
    {
        NewProgect, DrawHouse, EedDrawHouse, DrawRoom, EndDrawRoom, Cancel_2D, Regain_2D, Return_2D, Return_3D, HideRulers, WallsMidline, WallsWithin, ShowFurnitureSize, HideFurnitureSize
    };

    /// <summary>
    /// The canvas object kept so it can be destroyed later. It is per instance, unlike _debugTest.
    /// </summary>
    private GameObject DebugCanvasGObj;
    /// <summary>
    /// Static so that static senders can log. It stays null until fnOpenOrCloseDebugTestUI("Open")
    /// creates the canvas.
    /// </summary>
    static MyDebugTest _debugTest = null;
}
