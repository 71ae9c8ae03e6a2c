/*
 * Connects a drawing engine's room model to Unity scene objects. Start creates the engine and
 * hands it three callbacks: a file logger, a debug logger and an undo/redo status handler. The
 * render methods create 2D (and in 3D mode, 3D) objects for walls, points, attachments, marks and
 * comments, and record each rendered GUID in one of two sets. Rendering is incremental:
 * RenderCurrentRoom skips any GUID already recorded. So the clear methods must destroy an object
 * and drop its GUID before a re-render, or the stale object stays and no new one is made. Undo and
 * redo run as coroutines that clear, step the engine, re-render and then show suggested closing
 * points.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawCreateGObj : MonoBehaviour {
    #region private field
	[HideInInspector]
	public static AccurateDrawCreateGObj current;
    [HideInInspector]
	public DrawingEnginee drawingEnginee;

	/// <summary>
	/// Last status pushed by the engine through RedoUndoChanged. It stays null until the first
	/// callback, and while it is null both canUndo and canRedo report false.
	/// </summary>
	IReDoUndoStatus ObjRedoUndoStatus;
	#endregion
    #region public field
	public GameObject accurateDraw2DParent;
	//2d
    //线
	public GameObject LinePrefab;
	public GameObject MyToCLinePrefab;

	//门  
	public GameObject AccurateDrawDoorPrefab;
    //窗
    public GameObject AccurateDrawWinPiaoChuangPrefab;//飘窗
    public GameObject AccurateDrawWinLuoDiPrefab;     //落地窗
    public GameObject AccurateDrawWinPingKaiPrefab;   //平开窗
    public GameObject AccurateDrawWinLPrefab;         //L窗

    //柱子
	public GameObject AccurateDrawHolePrefab;
	
	// 地面标注
	public GameObject FloorMark_2DPrefab;

    // 墙面标注
    public GameObject WallMark_2DPrefab;
	
	public GameObject BeiZhuAnchorPrefab;
	public GameObject BeiZhuLinePrefab;
	public GameObject BeiZhuLabelPrefab;

	//墙向三角
	public GameObject RightSanJiaoPrefab;
	public GameObject LeftSanJiaoPrefab;
    public GameObject RighLwintSanJiaoPrefab;
    public GameObject LeftLwinSanJiaoPrefab;
    public GameObject LeftMoveSanJiaoPrefab;

	// 3d材质
	public Material my3DMarkLineGreen;
	public Material my3DMarkLinebai;
	public Material ArcWall2DMat;

	//标注线
	public GameObject MarkingLine1;
	public GameObject MarkingLine2;
	public GameObject MarkingLine3;
	public GameObject MarkingLine4;
    public GameObject DoorMarkingLine1;
    public GameObject DoorMarkingLine2;
    public GameObject Marking3DLineLeft;
    public GameObject Marking3DLineRight;
    public GameObject Marking3DLineUp;
    public GameObject Marking3DLineDown;
	//3d
	// 墙面标注
	public GameObject my3DWallMarkPrefab;
	// 地面标注
	public GameObject my3DFloorMarkPrefab;

	public GameObject my3DBeamPrefab;
	public GameObject my3DDoorPrefab;
	public GameObject my3DWindowPrefab;
	public GameObject my3DPassPrefab;
	public GameObject my3DwinPiaoChuangPrefab;
	public GameObject my3DwinluiodiChuangPrefab;
	public GameObject my3DwinPingkaiChuangPrefab;
	public GameObject my3DwinL1PiaoChuangPrefab;
	public GameObject my3DwinL2PiaoChuangPrefab;
	public GameObject my3DwinL3PiaoChuangPrefab;

	public GameObject my3DWallMarkBiGuaLuPrefab;
	public GameObject my3DWallMarkDianBiaoXiangPrefab;
	public GameObject my3DWallMarkKaiGuanPrefab;
	public GameObject my3DWallMarkNuanQiPianPrefab;
	public GameObject my3DWallMarkRanQiBiaoPrefab;
	public GameObject my3DWallMarkRuoDianXiangPrefab;
	public GameObject my3DWallMarkSanKongPrefab;
	public GameObject my3DWallMarkShuiBiaoPrefab;
	public GameObject my3DWallMarkWangKouPrefab;
	public GameObject my3DWallMarkWuKongPrefab;
	public GameObject my3DWallMarkYouXianPrefab;
    public GameObject my3DWallMarkKongTiaoPrefab;

	//进户门辐射
	public GameObject biHePoint1;
	public GameObject biHePoint2;
	public GameObject biHeBtn;

	public GameObject biHePoint11;
	public GameObject biHePoint22;
	public GameObject biHeBtn1;

	public GameObject biHePoint3;
	public GameObject biHeBtn3;

	
	//贴图
	public Texture2D xiashuiwei;
	public Texture2D matongwei;
	public Texture2D dilou;
	public Texture2D shangshuiwei;
	public Texture2D zhuzi3D;

	public Texture2D ranqiguan;
	public Texture2D bigualu;
	public Texture2D kaiguan;
	public Texture2D kongtiaokong;
	public Texture2D nuanqipian;
	public Texture2D qiangdianxiang;
	public Texture2D ranqibiao;
	public Texture2D ruodianxiang;
	public Texture2D sankong;
	public Texture2D shuibiao;
	public Texture2D wangkou;
	public Texture2D wukong;
	public Texture2D youxian;

	//大小尺寸
	public int floorMarkDefaultLength = 1000;
	public int floorMarkDefaultWidth = 1000;
	public int floorMarkDefaultHeight = 2500;
	public int wallMarkDefaultLength = 100;
	public float wallMarkDefaultWidth = 50;
	public int wallMarkDefaultHeight = 146;

	public int wallMarkNuanQiPianLength = 50;
	public int wallMarkNuanQiPianWidth = 30;
	public int wallMarkNuanQiPianHeight = 80;

	public int Lwin1Length = 11;
	public int Lwin1Width = 2;
	public int Lwin1Height = 1;
	public int Lwin2Length = 4;
	public int Lwin2Width = 2;
	public int Lwin2Height = 1;
	public int Lwin3Length = 11;
	public int Lwin3Width = 3;
	public int Lwin3Height = 1;
	public int my3DDoorLength = 80;
	public int my3DDoorWidth = 16;
	public int my3DDoorHeight = 210;
	public int my3DwinPingkaiChuangLength = 120;
	public int my3DwinPingkaiChuangWidth = 24;
	public int my3DwinPingkaiChuangHeight = 150;
	public int my3DwinLuoDiChuangLength = 120;
	public int my3DwinLuoDiChuangWidth = 24;
	public int my3DwinLuoDiChuangHeight = 100;
	public int my3DwinPiaoChuangLength = 120;
	public int my3DwinPiaoChuangWidth = 60;
	public int my3DwinPiaoChuangHeight = 150;


	//当前交互对象
	[HideInInspector]
	public GameObject cur3DDragMarkObj;
	[HideInInspector]
	public GameObject cur2DDragObj;
	[HideInInspector]
	public GameObject curTapObj;

	//当前的房间，用于改变测量线的颜色
	[HideInInspector]
	public GaiaRoom curGaiaRoom;
	[HideInInspector]
	public RoomFloorMark curfloorMark;//地标
	[HideInInspector]
	public DoubleFaceAttachment curDoubleFaceAttachment;//门窗等
	[HideInInspector]
	public GaiaWall curGaiaWall;//点击墙体
	[HideInInspector]
	public WallMark curWallMark;//墙标注物
	[HideInInspector]
	public Beam curBeam;//横梁
	[HideInInspector]
	public int _2DDragTag = 0;

    [HideInInspector]
	public TapMarkLineData curTapMarkingLineData;

	[HideInInspector]
	public string cur3DDisplayRoom;
	#endregion
    #region private field
	/// <summary>
	/// Empty helper object created in Start; it has no parent, so it sits at the scene root.
	/// </summary>
	private GameObject drawWallMarkTempGObj;
    #endregion
    //是否在create完成时直接创建入户门
    [HideInInspector]
	public bool isCreateEnterDoor = false;

    public GameObject weizhi;

    GaiaDrawingEnginee.Attachment.Comment curDrangCommentData;

    public bool isSetWallPos = false;
    public Vector3 SetWallPosV3;

    #region cs pc
	private void Awake(){
		// Set in Awake rather than Start, so the reference exists before any other script's Start
		// asks for it.
		current = this;
    }
	void Start () {
        // Created at runtime, so it does not exist until this Start has run.
        drawWallMarkTempGObj = new GameObject();
        drawWallMarkTempGObj.name = "drawWallMarkTempGObj";
		// The three callbacks passed here are how the engine reports back: writeLogStr and
		// printLogStr receive its log text, and RedoUndoChanged receives every undo/redo status
		// change.
		drawingEnginee = DrawingEnginee.CreateInstance (writeLogStr,printLogStr,RedoUndoChanged);
    }

    //唤醒引擎用的
    public void weakupDrawingEnginee(string xmlStr) {
        // Rebuilds the engine from a saved XML string and wires the same three callbacks. The
        // previous engine reference is simply overwritten, so callers should re-render afterwards.
        drawingEnginee = DrawingEnginee.Wakeup(xmlStr, writeLogStr, printLogStr, RedoUndoChanged);
    }
    /// <summary>
    /// 更换GUID
    /// </summary>
    public void ChangeGaiaGUID(string guid, string newGUID)
    {
        // Acts only for the IPhaseVersion provider. It rewrites the stored solution XML string,
        // not the live engine, and if the replace fails the stored string is left unchanged.
        if (ShareMethods.currentProgramData.ProviderVersion == (int)ProvidersVersion.IPhaseVersion) {

            // ReplaceGUID is called as a static helper on the XML text itself; it does not go
            // through the running engine instance.
            ReplaceGUIDActionResult replaceResult = DrawingEnginee.ReplaceGUID(ShareMethods.currentProgramData.GaiaHouseSolutionDataString, guid, newGUID);
            if (replaceResult.IsSuccess) {
                ShareMethods.currentProgramData.GaiaHouseSolutionDataString = replaceResult.NewDataContextXmlString;
            }
        }
    }
    /// <summary>
    /// The Contains check keeps each GUID recorded once. RenderCurrentRoom reads this set to decide
    /// whether a 2D object still has to be created.
    /// </summary>
    public void SetHasRender(string guid){
		if (!mHasRenderGUID.Contains (guid)){
			mHasRenderGUID.Add (guid);
		}
	}
	public void RemoveHasRender(string guid){
		// Dropping the GUID is what allows the next RenderCurrentRoom call to create the object
		// again.
		mHasRenderGUID.Remove (guid);
	}
	public bool GetHasRender(string guid){
		return mHasRenderGUID.Contains (guid);
	}

	/// <summary>
	/// The 3D set is kept apart from the 2D set, so a GUID can be flagged in one and not the other.
	/// For example, ClearCurrentRoom drops wall GUIDs only from the 2D set.
	/// </summary>
	public void SetHasRender3D(string guid){
		if (!mHasRenderGUID_3D.Contains (guid)){
			mHasRenderGUID_3D.Add (guid);
		}
	}
	public void RemoveHasRender3D(string guid){
		mHasRenderGUID_3D.Remove (guid);
	}
	public bool GetHasRender3D(string guid){
		return mHasRenderGUID_3D.Contains (guid);
	}

    #endregion
    /// <summary>
    /// Writes to a file only when running in the Windows editor or a Windows player; on every other
    /// platform the message is dropped. AppendText creates MyLog.txt under Application.dataPath if
    /// it is missing.
    /// </summary>
    private void writeLogStr(string str)
	{
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            StreamWriter sw = null;
            FileInfo t = new FileInfo(Application.dataPath + "/MyLog.txt");
            if (!t.Exists)
            {
                sw = t.AppendText();
            }
            else
            {
                sw = t.AppendText();
            }
            // WriteLine adds its own line break after the added "\n", so each entry is followed by
            // an empty line.
            sw.WriteLine(str + "\n");
            sw.Close();
            sw.Dispose();
        }
	}
	public void printLogStr(string str)
	{
		// Forwards engine log text to the shared debug logger, with a prefix that marks it as
		// coming from this callback.
		ShareMethods.shareMethods.DiLiDebugLog ("printLogStr=" + str);
    }

    /// <summary>
    /// Gets a value indicating whether this instance can undo.
    /// </summary>
    /// <value><c>true</c> if this instance can undo; otherwise, <c>false</c>.</value>
    public bool canUndo {
		get {
			// Before the engine has reported any status, undo is treated as unavailable.
			if (ObjRedoUndoStatus == null) {
				return false;
			}
			return ObjRedoUndoStatus.CanUnDo;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance can redo.
	/// </summary>
	/// <value><c>true</c> if this instance can redo; otherwise, <c>false</c>.</value>
	public bool canRedo {
		get {
			// Same null rule as canUndo: redo is unavailable until the engine has reported a
			// status.
			if (ObjRedoUndoStatus == null) {
				return false;
			}
			return ObjRedoUndoStatus.CanReDo;
		}
	}

	/// <summary>
	/// Engine callback. It stores the status first, because setUndoRedoStatus reads it back through
	/// canUndo and canRedo.
	/// </summary>
	private void RedoUndoChanged(IReDoUndoStatus status) {
		ObjRedoUndoStatus = status;
        setUndoRedoStatus();
	}

	public void setUndoRedoStatus(){        
        // Only the GaiaPlatformData provider is notified. Newtonsoft writes the public fields by
        // name, so the payload looks like {"canUndo":true,"canRedo":false}.
        if (ShareMethods.currentProgramData.ProviderType == (int)ProvidersType.GaiaPlatformData)
        {
            UndoRedoDisplayStatusData ds = new UndoRedoDisplayStatusData();
            ds.canUndo = canUndo;
            ds.canRedo = canRedo;
            string jsonString = JsonConvert.SerializeObject(ds);
            CSencesController.Instance.fnUndoOrRedoDisplayStatus(jsonString);
        }
	}
      
    /// <summary>
    /// The order of steps matters. Objects are cleared first, and the coroutine waits for that to
    /// finish, because rendering skips flagged GUIDs and would otherwise keep the pre-undo objects.
    /// An exception from Undo is only logged, and rendering then runs on whatever state the engine
    /// holds.
    /// </summary>
    public System.Collections.IEnumerator accurateDrawRoomUndoAction(bool drawRoom) {
        if (canUndo) {
            yield return StartCoroutine(Clear2DAnd3DAllGObj());
            try {
                drawingEnginee.Undo();
            } catch (Exception e) {
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawRoomUndoAction catch error = " + e.Message, false);
            }
            
            // Applied before RenderAllRoom, which may itself set the flag back to true if any room
            // is still open.
            DrawRoomScript.drawRoomScript.isDrawRoom = drawRoom;
            RenderAllRoom();
            // While a room is being drawn, its closing-point suggestions are rebuilt. The
            // wall-display list is cleared only when the engine returns suggestions successfully.
            if (getCurRoom() != null) {
                AddPointToLineActionResult nextResult = drawingEnginee.GetSuggestionClosingPoints(getCurRoom());
                if (nextResult.IsSuccess) {
                    AccurateDrawShareMathods.current.SetWallDisplay.Clear();
                    createSuggestionClisingPoints(nextResult.SuggestionClosingPoints);
                }
            } else if (!canUndo && ShareMethods.currentProgramData.ProviderType == (int)ProvidersType.GaiaPlatformData && isCreateEnterDoor && drawingEnginee.Result.DataContext.GetRooms() != null && drawingEnginee.Result.DataContext.GetRooms().Count == 0) {
                AccurateDrawRoom.current.createEntranceDoor();
            }
            AccurateDrawShareMathods.current.isForceSetwalllength = false;
        }
        yield return new WaitForEndOfFrame();
        // Reset after a frame whether or not an undo happened, so the undo/redo controller is
        // never left blocked when canUndo was false.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
    }
    public System.Collections.IEnumerator accurateDrawRoomRedoAction(bool drawRoom)
    {
        if (canRedo)
        {
            // Counterpart to the undo branch that recreates the door. When redoing from the very
            // first state on the platform provider, the entrance door object is cleared before the
            // engine replays history.
            if (!canUndo && ShareMethods.currentProgramData.ProviderType == (int)ProvidersType.GaiaPlatformData) {
                AccurateDrawRoom.current.clearEntranceDoor();
            }
            // Clearing has to finish before Redo and RenderAllRoom, for the same flag reason as in
            // undo.
            yield return StartCoroutine(Clear2DAnd3DAllGObj());
            try {
                drawingEnginee.Redo();
            } catch (Exception e) {
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawRoomRedoAction catch error = " + e.Message, false);
            }
            
            DrawRoomScript.drawRoomScript.isDrawRoom = drawRoom;
            RenderAllRoom();
            // Unlike undo, suggestions are requested whether or not a room is current, and they
            // are shown only on success.
            AddPointToLineActionResult nextResult = drawingEnginee.GetSuggestionClosingPoints(getCurRoom());
            if (nextResult.IsSuccess)
            {
                createSuggestionClisingPoints(nextResult.SuggestionClosingPoints);
            }
        }
        
        
        yield return new WaitForEndOfFrame();
        // Reset after end of frame even when there was nothing to redo.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
    }
    public GaiaRoom getCurRoom() {
		// The room currently being drawn or edited, as tracked by the engine. Callers here treat
		// null as "no room in progress".
		return drawingEnginee.Result.CurrentRoom;
	}

    /// <summary>
    /// 这个是清除渲染的对象然后重新渲染
    /// </summary>
    /// <param name="Create"></param>
    public void ClearAllAndRenderRoom(bool Create = true)
    {
        // Tears down every room's rendered objects and GUID flags; with Create true it then
        // rebuilds all of them through RenderAllRoom. With Create false only the teardown runs,
        // and floor objects are destroyed as well.
        ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom Create = " + Create, false);
        foreach (GaiaRoom __room in drawingEnginee.Result.DataContext.GetRooms())
        {
            if (__room != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom _room = " + __room.GUID, false);
                // Refreshes the room's DTOs, so GetWallDataByGUID below sees the current door,
                // hole and window lists for each wall.
                ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(__room);
                #region 清2D
                foreach (GaiaWall _wall in __room.GetWalls())
                {
                    // A wall's object, and its wall marks, are looked up only if the wall is
                    // flagged as rendered; an unflagged wall only has its points and attachments
                    // handled.
                    if (GetHasRender(_wall.GUID))
                    {
                        GameObject tempWallgObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.GUID);
                        if (tempWallgObj != null)
                        {
                            RoomWallDto data = ShareMethods.GetWallDataByGUID(_wall.GUID);
                            if (data != null)
                            {
                                foreach (RoomWallDoorDto doorData in data.WallDoorList)
                                {
                                    if (doorData != null)
                                    {
                                        if (tempWallgObj.transform.Find(doorData.gUID) != null)
                                        {
                                            // Doors, holes and windows are children of the wall
                                            // object. Moving them up to the wall's parent keeps
                                            // DestroyImmediate on the wall from destroying them
                                            // too.
                                            tempWallgObj.transform.Find(doorData.gUID).gameObject.transform.parent = tempWallgObj.transform.parent;
                                        }

                                    }
                                }
                                foreach (RoomWallHoleDto holeData in data.WallHoleList)
                                {
                                    if (holeData != null)
                                    {
                                        if (tempWallgObj.transform.Find(holeData.gUID) != null)
                                        {
                                            tempWallgObj.transform.Find(holeData.gUID).gameObject.transform.parent = tempWallgObj.transform.parent;
                                        }

                                    }
                                }
                                foreach (RoomWallWindowDto windowData in data.WallWindowList)
                                {
                                    if (windowData != null)
                                    {
                                        if (tempWallgObj.transform.Find(windowData.gUID) != null)
                                        {
                                            tempWallgObj.transform.Find(windowData.gUID).gameObject.transform.parent = tempWallgObj.transform.parent;
                                        }

                                    }
                                }
                            }
                            // DestroyImmediate removes the object within this frame. That keeps
                            // later name lookups, such as GetSubGameObjectBySubName and
                            // GameObject.Find during the re-render, from finding an object that is
                            // only pending destruction.
                            GameObject.DestroyImmediate(tempWallgObj);
                            RemoveHasRender(_wall.GUID);
                            RemoveHasRender3D(_wall.GUID);
                        }
                        // Each wall mark has a 2D child and a 3D object found by the GUID plus
                        // "_3DWallMark". Both are destroyed and both flags dropped.
                        List<WallMark> roomWallMarks = _wall.GetRoomWallMarks();
                        if (roomWallMarks.Count > 0)
                        {
                            foreach (WallMark _wallMark in roomWallMarks)
                            {
                                GameObject tempwallMarkgObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wallMark.GUID);
                                if (tempwallMarkgObj != null)
                                {
                                    GameObject.DestroyImmediate(tempwallMarkgObj);
                                }
                                RemoveHasRender(_wallMark.GUID);

                                GameObject tempwallMark3DObj = GameObject.Find(_wallMark.GUID + "_3DWallMark");
                                if (tempwallMark3DObj != null)
                                {
                                    GameObject.DestroyImmediate(tempwallMark3DObj);
                                }
                                RemoveHasRender3D(_wallMark.GUID);
                            }
                        }
                    }
                    // Walls share corner points. The first wall to reach a shared point destroys
                    // it and drops its flag, so the next wall fails the GetHasRender test and does
                    // not try to destroy it again.
                    if (_wall.StartingPoint != null && GetHasRender(_wall.StartingPoint.GUID))
                    {
                        GameObject.DestroyImmediate(ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.StartingPoint.GUID));
                        RemoveHasRender(_wall.StartingPoint.GUID);
                    }
                    if (_wall.EndingPoint != null && GetHasRender(_wall.EndingPoint.GUID))
                    {
                        GameObject.DestroyImmediate(ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.EndingPoint.GUID));
                        RemoveHasRender(_wall.EndingPoint.GUID);
                    }
                    List<DoubleFaceAttachment> doubleFaceAttachment = _wall.GetDoubleFaceAttachments();
                    if (doubleFaceAttachment != null && doubleFaceAttachment.Count > 0)
                    {
                        foreach (DoubleFaceAttachment _door in doubleFaceAttachment)
                        {
                            GameObject tempdoorgObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _door.GUID);
                            if (tempdoorgObj != null)
                            {
                                GameObject.DestroyImmediate(tempdoorgObj);
                            }
                            RemoveHasRender(_door.GUID);
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom floorGObj", false);
                // The room floor is destroyed only when no re-render follows. With Create true it
                // is left in place.
                if (!Create) {
                    GameObject floorGObj = ShareMethods.GetFloorGObj(__room.GUID);
                    if (floorGObj != null) {
                        GameObject.DestroyImmediate(floorGObj);
                    }
                }
                #endregion
            }
        }
        #region 清3D
        ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom floorMarks", false);
        // Floor marks come from the whole data context, not per room, so each is handled once
        // here. Its 2D child and its "_3DFloorMark" object are both removed.
        foreach (RoomFloorMark _floorMark in drawingEnginee.Result.DataContext.GetRoomFloorMarks())
        {
            if (_floorMark != null)
            {
                GameObject tempGObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _floorMark.GUID);
                if (tempGObj != null)
                {
                    GameObject.DestroyImmediate(tempGObj);
                }
                RemoveHasRender(_floorMark.GUID);

                GameObject tempfloorMark3DObj = GameObject.Find(_floorMark.GUID + "_3DFloorMark");
                if (tempfloorMark3DObj != null)
                {
                    GameObject.DestroyImmediate(tempfloorMark3DObj);
                }
                RemoveHasRender3D(_floorMark.GUID);
            }
        }
        #endregion

        if (Create)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom RenderAllRoom", false);
            // Runs only after every flag above has been dropped, so RenderAllRoom recreates every
            // object.
            RenderAllRoom();
        }
        // The triangle prefabs are hidden after each rebuild, so none stays visible from an
        // earlier selection.
        current.LeftSanJiaoPrefab.SetActive(false);
        current.RightSanJiaoPrefab.SetActive(false);
    }
    /// <summary>
    /// 清除当前列表中渲染的对象然后重新渲染
    /// </summary>
    /// <param name="_room"></param>
	public void ClearCurrentRoom(GaiaRoom _room) {
		// Per-room version of ClearAllAndRenderRoom. It destroys only this room's 2D wall, point,
		// mark and attachment objects, and it does not touch 3D wall-mark objects or the 3D flags.
		// A null room does nothing at all.
		if (_room != null) {
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(_room);
            #region 2D

            foreach (GaiaWall _wall in _room.GetWalls()){
                if (_wall != null){
                    if (GetHasRender (_wall.GUID)) {
                        GameObject tempWallgObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.GUID);
                        if (tempWallgObj != null) {
                            RoomWallDto data = ShareMethods.GetWallDataByGUID(_wall.GUID);
                            if (data != null)
                            {
                                //墙体删除的时候 把门和洞分离出来 打通中间部分
                                foreach (RoomWallDoorDto doorData in data.WallDoorList)
                                {
                                    if (doorData != null)
                                    {
                                        if (tempWallgObj.transform.Find(doorData.gUID) != null)
                                        {
                                            // The null check on the found child is repeated here;
                                            // the child is then moved out so it survives the
                                            // wall's destruction.
                                            GameObject doorObj = tempWallgObj.transform.Find(doorData.gUID).gameObject;
                                            if (doorObj != null)
                                            {
                                                doorObj.transform.parent = tempWallgObj.transform.parent;
                                            }
                                            
                                        }
                                    }
                                }
                                foreach (RoomWallHoleDto holeData in data.WallHoleList)
                                {
                                    if (holeData != null)
                                    {
                                        if (tempWallgObj.transform.Find(holeData.gUID) != null)
                                        {
                                            GameObject holeObj = tempWallgObj.transform.Find(holeData.gUID).gameObject;
                                            if (holeObj != null)
                                            {
                                                holeObj.transform.parent = tempWallgObj.transform.parent;
                                            }
                                        }
                                    }
                                }
                                foreach (RoomWallWindowDto windowData in data.WallWindowList)
                                {
                                    if (windowData != null)
                                    {
                                        if (tempWallgObj.transform.Find(windowData.gUID) != null)
                                        {
                                            GameObject windowObj = tempWallgObj.transform.Find(windowData.gUID).gameObject;
                                            if (windowObj != null)
                                            {
                                                windowObj.transform.parent = tempWallgObj.transform.parent;
                                            }
                                        }
                                    }
                                }
                            }
                            // Wall flags are removed from the 2D set only; the 3D flag for this
                            // wall is left as it was.
                            GameObject.DestroyImmediate (tempWallgObj);
                            RemoveHasRender (_wall.GUID);
                        }
                        List<WallMark> roomWallMarks = _wall.GetRoomWallMarks();
                        if (roomWallMarks.Count > 0) {
                            foreach (WallMark _wallMark in roomWallMarks) {
                                if (_wallMark != null) {
                                    GameObject tempwallMarkgObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wallMark.GUID);
                                    if (tempwallMarkgObj != null) {
                                        GameObject.DestroyImmediate(tempwallMarkgObj);
                                    }
                                    RemoveHasRender(_wallMark.GUID);
                                }
                            }
                        }
                    }
                    // Shared points are protected the same way as in the full clear: once a
                    // point's flag is dropped, a neighbouring wall skips it.
                    if (_wall.StartingPoint != null && GetHasRender (_wall.StartingPoint.GUID)) {
                        GameObject.DestroyImmediate (ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.StartingPoint.GUID));
                        RemoveHasRender (_wall.StartingPoint.GUID);
                    }
                    if (_wall.EndingPoint != null && GetHasRender (_wall.EndingPoint.GUID)) {
                        GameObject.DestroyImmediate (ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _wall.EndingPoint.GUID));
                        RemoveHasRender (_wall.EndingPoint.GUID);
                    }
                    List<DoubleFaceAttachment> doubleFaceAttachment = _wall.GetDoubleFaceAttachments();
                    if (doubleFaceAttachment != null && doubleFaceAttachment.Count > 0)
                    {
                        foreach (DoubleFaceAttachment _door in doubleFaceAttachment)
                        {
                            GameObject tempdoorgObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _door.GUID);
                            if (tempdoorgObj != null){
                                GameObject.DestroyImmediate(tempdoorgObj);
                            }
                            RemoveHasRender(_door.GUID);
                        }
                    }
                }
            }

            // Floor marks of every room lose their 2D objects and flags here, not just this
            // room's. RenderCurrentRoom then recreates all of them in its floor-mark loop.
            foreach (RoomFloorMark _floorMark in drawingEnginee.Result.DataContext.GetRoomFloorMarks()) {
                GameObject tempGObj = ShareMethods.GetSubGameObjectBySubName (accurateDraw2DParent, _floorMark.GUID);
                if (tempGObj != null) {
                    GameObject.DestroyImmediate (tempGObj);
                }
                RemoveHasRender (_floorMark.GUID);
            }
            #endregion
            // Re-renders only this room's walls. Floor marks and comments come from the whole data
            // context, so any that are unflagged are created again as well.
            RenderCurrentRoom(_room);
            current.LeftSanJiaoPrefab.SetActive(false);
            current.RightSanJiaoPrefab.SetActive(false);
        }
	}

    /// <summary>
    /// 从gaia数据生成的程序数据里渲染2D或者3D对象
    /// </summary>
    /// <param name="curRoom"></param>
    public void RenderCurrentRoom(GaiaRoom curRoom = null) {
		// With no argument the engine's current room is used; if that is also null, only floor
		// marks and comments are rendered.
		if (curRoom == null) {
			curRoom = getCurRoom ();
		}
        if (curRoom != null) {
            // DTOs are rebuilt before any creation call, so the create methods read up-to-date
            // wall data.
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(curRoom);
            #region 墙
            var _Marks = drawingEnginee.Result.DataContext.GetWallMarks();
            var gaiaWalls = curRoom.GetWalls();
            foreach (GaiaWall _wall in gaiaWalls) {
				// The flag is set before the create call, so the wall counts as rendered even if
				// its creation does not finish.
				if (!GetHasRender (_wall.GUID)) {
					SetHasRender (_wall.GUID);
					create2DWallGObj(_wall);
				}
				// Every wall reaching this loop must have non-null StartingPoint and EndingPoint,
				// because both are read without a null test.
				if (!GetHasRender (_wall.StartingPoint.GUID)) {
					SetHasRender (_wall.StartingPoint.GUID);
					createPointGObjByGaiaPoint (_wall.StartingPoint);
				}
				if (!GetHasRender (_wall.EndingPoint.GUID)) {
					SetHasRender (_wall.EndingPoint.GUID);
					createPointGObjByGaiaPoint (_wall.EndingPoint);
				}
                List<DoubleFaceAttachment> doubleFaceAttachment = _wall.GetDoubleFaceAttachments();
                if (doubleFaceAttachment != null && doubleFaceAttachment.Count > 0)
                {
                    foreach (DoubleFaceAttachment _door in doubleFaceAttachment)
                    {
                        //如果Provider是装潢设计
                        if (!GetHasRender(_door.GUID) && ShareMethods.currentProgramData.ProviderType == (int)ProvidersType.GaiaPlatformData)
                        {
                            SetHasRender(_door.GUID);
                            create2DDoubleFaceAttachments(_door, _wall);
                        }
                        else
                        {
                            GameObject tempDoorObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, _door.GUID);
                            //墙体上的风墙（相交）不显示leftendingpoint
                            if (_door.AttachedWallFaceGUID != null && _door.AttachedWallFaceGUID.Length > 5)
                            {
                                GameObject tempLeftEndebgUpgObj = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(tempDoorObj, "leftpoint"), "BeginPoint");
                                if (tempLeftEndebgUpgObj != null)
                                {
                                    tempLeftEndebgUpgObj.SetActive(false);
                                }
                            }
                        }
                    }
                }
                List<WallMark> roomWallMarks = _wall.GetRoomWallMarks();
                if (roomWallMarks.Count > 0){
                    foreach (WallMark _wallMark in roomWallMarks){
                        // Only unflagged wall marks are passed on for creation; this loop does not
                        // set their flag itself.
                        if (!GetHasRender(_wallMark.GUID)) {
                            CreateWallMarkGobjByWallMark(_wallMark, _wall);
                        }
                    }
                }

            }
			SetWallSizeDisplayStatue (curRoom);
			// A closed room gets its 2D floor. For an open room any existing floor is removed with
			// a deferred Destroy, so the object lasts until the end of the frame.
			if (curRoom.IsClosed) {
				createRoom2DFloor (curRoom);
			} else {
				GameObject floorGObj = ShareMethods.GetFloorGObj(curRoom.GUID);
				if(floorGObj != null){
					Destroy(floorGObj);
				}
			}
            current.LeftSanJiaoPrefab.SetActive(false);
            current.RightSanJiaoPrefab.SetActive(false);
            #endregion
        }

        #region 其它
        // Covers the floor marks of every room. The 3D object is made only in 3D mode and only for
        // marks whose Room GUID matches curRoom. For example, when rendering room A in 3D, room
        // B's unflagged marks get only their 2D objects.
        foreach (RoomFloorMark _floorMark in drawingEnginee.Result.DataContext.GetRoomFloorMarks()) {
            if (!GetHasRender(_floorMark.GUID)){
                CreateFloorMarkGobjByFloorMark(_floorMark);

                if (ShareMethods.is3D && curRoom != null && _floorMark.Room.GUID == curRoom.GUID) {
                    createFloorMark3DGobjByGaiaRoom(_floorMark);
                }
            }
        }


        // Comments are global to the data context and are flagged before creation, so each is
        // rendered once until a clear drops its flag.
        foreach (Comment _comment in drawingEnginee.Result.DataContext.GetComments()) {
			if (!GetHasRender (_comment.GUID)) {
				SetHasRender (_comment.GUID);
				create2DComment (_comment);
			}
		}
		if (curRoom != null && ShareMethods.is3D) {
			// The false argument is passed on unchanged for this room's 3D wall marks, after all
			// 2D objects are in place.
			createWallMark3DGobjByRoom (curRoom,false);
		}
        #endregion
    }

    /// <summary>
    /// 打开工程后渲染所有
    /// </summary>
    public void RenderAllRoom(){
        // Any open room sets isDrawRoom to true; this method never sets it back to false. Rooms
        // are rendered in the order the engine lists them.
        foreach (GaiaRoom _room in drawingEnginee.Result.Rooms) {
            if (_room.IsClosed == false) {
                DrawRoomScript.drawRoomScript.isDrawRoom = true;
            }
            RenderCurrentRoom(_room);
        }
		// Hidden once more after all rooms are done, because each RenderCurrentRoom call only
		// hides them for the room it drew.
		current.LeftSanJiaoPrefab.SetActive(false);
		current.RightSanJiaoPrefab.SetActive(false);
	}

	public void createEntranceDoorGObjByPoint(Vector3 point){

	}
}

/// <summary>
/// Payload for setUndoRedoStatus. JsonConvert uses the public field names as the JSON keys, so
/// renaming a field changes what the platform controller receives.
/// </summary>
public class UndoRedoDisplayStatusData{
    public bool canUndo;	//能不能撤销
    public bool canRedo;	//能不能重做
}
