/*
 * Runs the accurate room-drawing flow. It places a provisional entrance door and lets the user
 * resize, rotate or mirror it. It then passes the door's endpoints and inner points to the drawing
 * engine to start the first room, or starts a further room from an existing door or window object.
 * The double-tap handlers for attachments, floor marks, wall marks and beams each fill a
 * ChangeFloorMarkOrWallMarkData, serialize it to JSON and send it to CSencesController for the
 * edit panel; engine sizes are multiplied by ShareMethods.furnitureScale into display units. Edits
 * coming back go through changeEntranceDoor and changeDoubleFaceAttachment, which divide by the
 * same scale before calling the engine. The static current instance, entranceDoor and
 * entranceDoorData are shared state, so createEntranceDoor must run before the other entrance-door
 * methods.
 */
using System;
using GaiaDrawingEnginee;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
 

using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.ActionResults;
 

using System.Collections;
using UnityEngine.UI;
using LantaviaUnityShare;
using System.Drawing.Imaging;

/// <summary>
/// Scene component that other scripts reach through the static current field, as
/// beginDrawRoomByEntranceDoor does for helpCurTap.
/// </summary>
public class AccurateDrawRoom: MonoBehaviour
{
    /// <summary>
    /// One-shot flag: beginDrawRoomByDoubleFaceAttachment calls fnReturnJingZhunDrawSecondDoorPoint
    /// only the first time it runs on this instance, then clears the flag.
    /// </summary>
    [HideInInspector]
    private bool returnJingZhunDrawSecondDoorPoint = true;

	/// <summary>
	/// Set in Awake, so every later caller gets the most recently awakened instance.
	/// </summary>
	[HideInInspector]
	public static AccurateDrawRoom current;

    /// <summary>
    /// Door object made by createEntranceDoor and destroyed by clearEntranceDoor, which also resets
    /// it to null; changeEntranceDoorAngle checks for that null.
    /// </summary>
    [HideInInspector]
    public GameObject entranceDoor;

 
    /// <summary>
    /// Door sizes kept in display units, i.e. already multiplied by furnitureScale. Every path that
    /// hands them to the engine divides by furnitureScale first.
    /// </summary>
    [HideInInspector]
    public ChangeGaiaDefaultDoorData entranceDoorData;

    /// <summary>
    /// When set, a successful beginDrawRoomByEntranceDoor reports helpCurTap to fnHelpType and then
    /// advances it, so each help step is sent once.
    /// </summary>
    [HideInInspector]
    public bool isHelp;
    

    [HideInInspector]
    public bool isFreeDrawHelp;

    [HideInInspector]
    public int helpCurTap;

     
    /// <summary>
    /// Cleared when the door is created and set once beginDrawRoomByEntranceDoor finds all three
    /// anchor children, before the engine is started. It stays true even if the engine start fails.
    /// </summary>
    [HideInInspector]
    public bool canMoveDoor;

    /// <summary>
    /// Registering in Awake rather than Start lets other components use current from their own
    /// Start.
    /// </summary>
    void Awake (){
		current = this;
	}

 void Start () {

	}

    /// <summary>
    /// Puts the 2D view into accurate-draw mode, creates the entrance door with default display
    /// sizes, selects it and shows a prompt next to its left anchor. beginDrawRoomByEntranceDoor
    /// needs this state later.
    /// </summary>
    public void createEntranceDoor(){


        canMoveDoor = false;




        // Free room drawing stays off while the door is being placed; beginDrawRoomByEntranceDoor
        // turns it back on after the engine starts.
        DrawRoomScript.drawRoomScript.isDrawRoom = false;

		// Puts the house anchor back at the origin so the new door's screen position is computed
		// from a known transform.
		GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;

        DrawRoomScript.drawRoomScript.setCur2DDisplayScale(0.75f);
        CHouse2D_UndoAndRedo.isRecordHave2D = true;

        DrawRoomScript.drawRoomScript.isAccurateDrawRoom = true;

       

        // The double-tap handlers check ProviderType == 1 to show a drag-to-replace toast instead
        // of the edit panel. Setting 2 here keeps the edit path open for rooms drawn this way.
        ShareMethods.currentProgramData.ProviderType = 2;
        ShareMethods.currentProgramData.basicsProviderType = 2;
        ShareMethods.currentProgramData.ProviderVersion = 2;

        // The returned object must have leftpoint, rightpoint and closingfalngpoint children,
        // which beginDrawRoomByEntranceDoor reads.
        entranceDoor = AccurateDrawCreateGObj.current.createEntranceDoor();

        entranceDoorData = new ChangeGaiaDefaultDoorData();

        // Default door sizes in display units. changeEntranceDoor overwrites them, and they are
        // divided by furnitureScale when sent to the engine.
        entranceDoorData.length = 850;
        entranceDoorData.width = 200;
        entranceDoorData.height = 2300;
        entranceDoorData.angle = 0;
        entranceDoorData.MirrorX = false;
        entranceDoorData.MirrorZ = false;

        // Marks the door as the tapped object, so later tap handling works on it.
        DrawRoomScript.drawRoomScript.ontapGObj = entranceDoor;

        DrawLineTo2D.current.setCurDrawLine2DObj(entranceDoor, DrawLineTo2D.current.lastTapPos,true);
        // Nested lookup: the BeginPoint child of the leftpoint child. If either lookup fails the
        // result is null and the prompt goes out without a position or message.
        GameObject curLeftpointGObj = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(entranceDoor, "leftpoint"), "BeginPoint");

        PromptData promptData = new PromptData();

        if (curLeftpointGObj != null)
        {
            // Converts the anchor to screen space, halves it and flips y against 768. For example,
            // a screen point of (1200, 900) becomes (600, 450) and then (600, 318).
            Vector2 newScreenPos = GlobalObject.camera2D.WorldToScreenPoint(curLeftpointGObj.transform.position);
            newScreenPos = new Vector2(newScreenPos.x, newScreenPos.y);
            newScreenPos = newScreenPos / 2;
            newScreenPos = new Vector2(newScreenPos.x, 768 - newScreenPos.y);

            promptData.x = newScreenPos.x;
            promptData.y = newScreenPos.y;
            promptData.message = "点击入户门左上角，开始画房间";
            promptData.arrowDirection = "down";
        }
        // Sent whether or not the anchor was found; in the not-found case PromptData keeps its
        // default field values.
        CSencesController.Instance.fnJingZhunRuHuMenToast3DtoIOS(promptData);

        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

    }

    /// <summary>
    /// Sends the entrance door's current display sizes to the edit panel and opens its 3D edit
    /// view. Wall length is the door length, the margin is 0 and the allowed range is 0 to 5000.
    /// changeEntranceDoor receives the edited values.
    /// </summary>
    public void doubleTapEntranceDoor(){

        ChangeFloorMarkOrWallMarkData tapData = new ChangeFloorMarkOrWallMarkData();

        tapData.name = "门";
        tapData.length = entranceDoorData.length;
        tapData.width = entranceDoorData.width;
        tapData.height = entranceDoorData.height;
        tapData.angle = entranceDoorData.angle;
        tapData.MirrorX = entranceDoorData.MirrorX;
        tapData.MirrorZ = entranceDoorData.MirrorZ;
        tapData.margin = 0;
        tapData.WallLength = entranceDoorData.length;
        tapData.MarginNum = 0;
        tapData.MaxNum = 5000;
        tapData.MinNum = 0;

        string jsonStr = JsonConvert.SerializeObject(tapData);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(jsonStr);

        StartCoroutine(AccurateDrawShareMathods.current.showEditTapEntranceDoor3DView(tapData));
    }

    /// <summary>
    /// Prepares the edit panel for a door, window, pass or L-shaped bay window. It chooses the
    /// panel name, takes sizes from the display or engine specification, fills the marking-line
    /// data that later edits read, and opens the 3D edit views. The numbered log messages trace how
    /// far the method got.
    /// </summary>
    public void doubleTapDefaultDoubleFaceAttachment(DoubleFaceAttachment doubleFaceAttachment){

        ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment 1");

        // With ProviderType 1 nothing can be edited. Doors, the three plain window types and
        // passes get a drag-to-replace toast; any other type, including LBayWindow, returns
        // without a toast.
        if (ShareMethods.currentProgramData.ProviderType == 1)
        {

            if (doubleFaceAttachment.Type == AttachmentType.Door)
            {

                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，请拖动门进行替换", 1);

            }
            else if (doubleFaceAttachment.Type == AttachmentType.Window || doubleFaceAttachment.Type == AttachmentType.FrenchWindow || doubleFaceAttachment.Type == AttachmentType.BayWindow)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，请拖动窗进行替换", 1);

            }
            else if (doubleFaceAttachment.Type == AttachmentType.Pass)
            {

                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，请拖动垭口进行替换", 1);

            }

            return;
        }



         ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment 2");

        ChangeFloorMarkOrWallMarkData tapData = new ChangeFloorMarkOrWallMarkData();

        // Types not matched below leave tapData.name at its default value. The door check at the
        // end of the method depends on the name being set here.
        if (doubleFaceAttachment.Type == AttachmentType.Door)
        {

            tapData.name = "门";

        }
        else if (doubleFaceAttachment.Type == AttachmentType.Window)
        {

            tapData.name = "平开窗";

        }
        else if (doubleFaceAttachment.Type == AttachmentType.FrenchWindow)
        {
            tapData.name = "落地窗";

        }
        else if (doubleFaceAttachment.Type == AttachmentType.BayWindow)
        {
            tapData.name = "飘窗";

        }
        else if (doubleFaceAttachment.Type == AttachmentType.Pass)
        {

            tapData.name = "垭口";
        }
        else if (doubleFaceAttachment.Type == AttachmentType.LBayWindow)
        {

            tapData.name = "L型飘窗";
        }


        ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment 3");

        // Sizes the user has already confirmed are stored in display units and copied as they are.
        // Otherwise the engine specification is scaled; for example, Length 90 with a scale of 10
        // gives 900.
        if (doubleFaceAttachment.displaySpecification != null && doubleFaceAttachment.isSetted)
        {

            tapData.length = doubleFaceAttachment.displaySpecification.Length;
            tapData.width = doubleFaceAttachment.displaySpecification.Width;
            tapData.height = doubleFaceAttachment.displaySpecification.Height;
        
            // Only the L-shaped bay window has a second leg, which is filled from its own
            // specification.
            if (doubleFaceAttachment.Type == AttachmentType.LBayWindow)
            {

                tapData.length2 = doubleFaceAttachment.LWinBDisplaySpecification.Length;
                tapData.width2 = doubleFaceAttachment.LWinBDisplaySpecification.Width;
            }
        }
        else
        {

            tapData.length = (int)(doubleFaceAttachment.Specification.Length * ShareMethods.furnitureScale);
            tapData.width = (int)(doubleFaceAttachment.Specification.Width * ShareMethods.furnitureScale);
            tapData.height = (int)(doubleFaceAttachment.Specification.Height * ShareMethods.furnitureScale);
            
            if (doubleFaceAttachment.Type == AttachmentType.LBayWindow)
            {

                tapData.length2 = (int)(doubleFaceAttachment.LWinBSpecification.Length * ShareMethods.furnitureScale);
                tapData.width2 = (int)(doubleFaceAttachment.LWinBSpecification.Width * ShareMethods.furnitureScale);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment 4");




        tapData.angle = 0;
        tapData.MirrorX = doubleFaceAttachment.mirrorX;
        tapData.MirrorZ = doubleFaceAttachment.mirrorZ;


        // Height above the floor scaled to display units and truncated to an int.
        tapData.margin = (int)(((float)doubleFaceAttachment.HeightFromGround) * ShareMethods.furnitureScale);


        AccurateDrawCreateGObj.current.curTapMarkingLineData = null;


        TapMarkLineData curData = new TapMarkLineData();

        // The name of the DoorMarkingLine1 child under the 2D parent becomes markGUID.
        GameObject curLine = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, "DoorMarkingLine1");

        // The attachment's current displayed length, which feeds changedLength, MarginNum and the
        // upper bound below.
        curData.curLength = ShareMethods.getWallDisplayLengt(doubleFaceAttachment.GUID);

        int maxMarkLength = 0;



        curData.type = 1;//门窗


        // The upper bound is the DoorMarkingLine2 widget width plus the current length. For
        // example, 300 + 900 gives 1200, and MaxNum is 1200 × furnitureScale.
        if (AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>() != null)
        {

            maxMarkLength = (int)(((UISprite)AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>()).GetComponent<UIWidget>().width + curData.curLength);

        }
        else
        {
            maxMarkLength = curData.curLength;

        }

        curData.markGUID = curLine.name;

        // This is the attachment currently selected in AccurateDrawCreateGObj, not necessarily the
        // parameter; it is used only to compute attachmentMargin.
        DoubleFaceAttachment newDoubleFaceAttachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;

        GaiaWall curWall = null;

        // Windows are looked up by their face wall. Other types prefer the back wall whenever its
        // GUID is non-null.
        if (doubleFaceAttachment.Type == AttachmentType.Window || doubleFaceAttachment.Type == AttachmentType.FrenchWindow || doubleFaceAttachment.Type == AttachmentType.BayWindow)
        {

            curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallFaceGUID);

        }
        else
        {
            if (doubleFaceAttachment.AttachedWallBackGUID != null)
            {
                curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallBackGUID);

            }
            else
            {
                curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallFaceGUID);

            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment 5");

        int displayLength = 0;

        if (curWall != null)
        {

            displayLength = ShareMethods.getWallDisplayLengt(curWall.GUID);

        }


        float attachmentMargin = curData.curLength - newDoubleFaceAttachment.Specification.Length;

        // changedLength starts equal to the current length, so an unchanged edit reports no
        // difference.
        curData.changedLength = curData.curLength;


        // Tap type 2 marks a door or window edit; pillars use 3 and wall columns, flues and beam
        // wall marks use 4.
        curData.curTapType = 2;


        GaiaWall curBackWall = null;

        float WallLengthMeters = 0f;
        // This lookup uses a different order: windows use the face wall, and other types use the
        // face GUID only if it is longer than 5 characters, otherwise the back GUID.
        if (doubleFaceAttachment.Type == AttachmentType.Window || doubleFaceAttachment.Type == AttachmentType.FrenchWindow || doubleFaceAttachment.Type == AttachmentType.BayWindow)
        {

            curBackWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallFaceGUID);

        }
        else if (doubleFaceAttachment.AttachedWallFaceGUID != null && doubleFaceAttachment.AttachedWallFaceGUID.Length > 5)
        {

            curBackWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallFaceGUID);

        }
        else if (doubleFaceAttachment.AttachedWallBackGUID != null)
        {
            curBackWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(doubleFaceAttachment.AttachedWallBackGUID);

        }

        // Wall length is measured on the XZ plane between the wall's start and end points.
        if (curBackWall != null && curBackWall.StartingPoint != null && curBackWall.EndingPoint != null)
        {
            Vector2 tStart = new Vector2(curBackWall.StartingPoint.ToVector3().x, curBackWall.StartingPoint.ToVector3().z);
            Vector2 tEnd = new Vector2(curBackWall.EndingPoint.ToVector3().x, curBackWall.EndingPoint.ToVector3().z);

            WallLengthMeters = Vector2.Distance(tStart, tEnd);

        }

        ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment 6");


        // The cast applies before the multiplication, so the fraction is dropped first: 3.7
        // becomes 3 and then 30.
        tapData.WallLength = (int)WallLengthMeters * 10;
        tapData.MarginNum = curData.curLength;
        tapData.MaxNum = (int)(maxMarkLength * ShareMethods.furnitureScale);
        tapData.MinNum = 0;

        // Stored so that later marking-line handling can read the tap type, markGUID and lengths
        // of this tap.
        AccurateDrawCreateGObj.current.curTapMarkingLineData = curData;

        string jsonStr = JsonConvert.SerializeObject(tapData);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(jsonStr);

        StartCoroutine(AccurateDrawShareMathods.current.showEditDoorWinHole3DView(doubleFaceAttachment));


        // Only doors get the extra opening-direction view, which is driven by the two mirror
        // flags.
        if (tapData.name == "门")
        {

            AccurateDrawShareMathods.current.showEditKaiHeDirection3DView(tapData.MirrorX, tapData.MirrorZ);
        }



        ShareMethods.shareMethods.AddLogStrMessage("doubleTapDefaultDoubleFaceAttachment end");

    }

    /// <summary>
    /// Opens the edit panel for a floor mark. Only pillars also set marking-line data, edge
    /// distances and a 3D edit view.
    /// </summary>
    public void doubleTapFloorMark(RoomFloorMark roomFloorMark){

        // With ProviderType 1 every floor-mark type returns here, but only pillars show a toast.
        if (ShareMethods.currentProgramData.ProviderType == 1)
        {

            if (roomFloorMark.RoomFloorMarkType == RoomFloorMarkType.Pillar)
            {

                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，请拖动柱子进行替换", 1);

            }

            return;
        }

        ChangeFloorMarkOrWallMarkData tapData = new ChangeFloorMarkOrWallMarkData();

        string jsonStr;

        switch (roomFloorMark.RoomFloorMarkType)
        {

            case RoomFloorMarkType.Pillar:

                tapData.name = "柱子";

                TapMarkLineData curData = new TapMarkLineData();

                // Tap type 3 identifies a pillar tap in the shared marking-line data.
                curData.curTapType = 3;


                AccurateDrawCreateGObj.current.curTapMarkingLineData = curData;



                if (AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>() != null)
                {

                    // Edge distances come from the MarkingLine1 and MarkingLine3 widget widths.
                    // furnitureScale is cast to int before the multiplication, so only its whole
                    // part is used.
                    tapData.bianju1 = ((UITexture)AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>()).GetComponent<UIWidget>().width * ((int)ShareMethods.furnitureScale);

                }

                if (AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>() != null)
                {

                    tapData.bianju2 = ((UITexture)AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>()).GetComponent<UIWidget>().width * ((int)ShareMethods.furnitureScale);

                }

                break;
            case RoomFloorMarkType.Toilet:

                tapData.name = "马桶位";

                break;
            case RoomFloorMarkType.Drain:
                tapData.name = "地漏位";

                break;
            case RoomFloorMarkType.UpWaterLevel:
                tapData.name = "上水位";

                break;
            case RoomFloorMarkType.LowWaterLevel:
                tapData.name = "下水位";

                break;
            case RoomFloorMarkType.Pipe:
                tapData.name = "燃气管";

                break;

        }

        // Shared by every type; a type missing from the switch still sends its sizes, with the
        // name left at its default.
        tapData.angle = 0;
        tapData.length = (int)(roomFloorMark.Specification.Length * ShareMethods.furnitureScale);
        tapData.width = (int)(roomFloorMark.Specification.Width * ShareMethods.furnitureScale);
        tapData.height = (int)(roomFloorMark.Specification.Height * ShareMethods.furnitureScale);
        tapData.margin = 0;

        jsonStr = JsonConvert.SerializeObject(tapData);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(jsonStr);


        // The 3D view takes the room and the floor mark, with null for the wall-mark argument.
        if (roomFloorMark.RoomFloorMarkType == RoomFloorMarkType.Pillar)
        {

            StartCoroutine(AccurateDrawShareMathods.current.showEditWallMark3DView(roomFloorMark.Room, null, roomFloorMark));
        }

    }

    /// <summary>
    /// Opens the edit panel for a wall mark. This handler has no ProviderType check. The margin
    /// depends on the kind of mark: 0 for flues and wall columns, the distance from the floor to
    /// the underside for beam marks, and the bottom edge for everything else.
    /// </summary>
    public void doubleTapWallMark(WallMark wallMark){

        ChangeFloorMarkOrWallMarkData tapData = new ChangeFloorMarkOrWallMarkData();


        switch (wallMark.WallMarkType)
        {

            case WallMarkType.HangingStove:

                tapData.name = "壁挂炉";

                break;
            case WallMarkType.Switch:
                tapData.name = "开关";

                break;
            case WallMarkType.AirConditionVent:
                tapData.name = "空调孔";

                break;
            case WallMarkType.Radiator:
                tapData.name = "暖气片";

                break;
            case WallMarkType.ForceElectricityBox:
                tapData.name = "强电箱";

                break;
            case WallMarkType.NaturalGasMeter:
                tapData.name = "燃气表";

                break;
            case WallMarkType.WeekElectricityBox:
                tapData.name = "弱电箱";

                break;
            case WallMarkType.ThreeHoles:
                tapData.name = "三孔";

                break;
            case WallMarkType.WaterMeter:
                tapData.name = "水表";

                break;
            case WallMarkType.NetWorkSocket:
                tapData.name = "网口";

                break;
            case WallMarkType.FineHoles:
                tapData.name = "五孔";

                break;
            case WallMarkType.CableTV:
                tapData.name = "有线";

                break;

            case WallMarkType.WallBeam:

                tapData.name = "房梁";

                break;

            case WallMarkType.WallColumn:

                tapData.name = "墙柱";

                break;
            case WallMarkType.Flue:

                tapData.name = "烟道";

                break;

        }

        tapData.angle = 0;
        tapData.length = (int)(wallMark.Specification.Length * ShareMethods.furnitureScale);
        tapData.width = (int)(wallMark.Specification.Width * ShareMethods.furnitureScale);
        tapData.height = (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);

        TapMarkLineData curData = new TapMarkLineData();

        // Flues and wall columns sit on the floor, so their margin is 0. They share tap type 4
        // with beam marks and open the 3D edit view.
        if (tapData.name == "烟道" || tapData.name == "墙柱")
        {
            curData.curTapType = 4;

            AccurateDrawCreateGObj.current.curTapMarkingLineData = curData;

            tapData.margin = 0;

            StartCoroutine(AccurateDrawShareMathods.current.showEditWallMark3DView(wallMark.Wall.Room, wallMark, null));
        }
        else if (tapData.name == "房梁")
        {
            curData.curTapType = 4;

            AccurateDrawCreateGObj.current.curTapMarkingLineData = curData;



            // Beam margin is the room height minus the scaled beam height. For example, 2800 − 400
            // gives 2400.
            tapData.margin = wallMark.Wall.Room.RoomHeight - (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);

            if (AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>() != null)
            {

                // Edge distances come from the DoorMarkingLine1 and DoorMarkingLine2 widget
                // widths, using the same int-cast scale as the pillar case.
                tapData.bianju1 = ((UISprite)AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>()).GetComponent<UIWidget>().width * ((int)ShareMethods.furnitureScale);
            }

            if (AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>() != null)
            {

                tapData.bianju2 = ((UISprite)AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>()).GetComponent<UIWidget>().width * ((int)ShareMethods.furnitureScale);
            }


            // For beam marks the specification's Width is shown as length and its Length as width,
            // overriding the values set before the if.
            tapData.length = (int)(wallMark.Specification.Width * ShareMethods.furnitureScale);
            tapData.width = (int)(wallMark.Specification.Length * ShareMethods.furnitureScale);
            tapData.height = (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);

            StartCoroutine(AccurateDrawShareMathods.current.showEditWallMark3DView(wallMark.Wall.Room, wallMark, null));
        }
        else
        {
            // Position.y is taken as the centre, so half the height is subtracted to give the
            // bottom edge. For example, y 100 at scale 10 with height 300 gives 1000 − 150 = 850.
            // This branch leaves curTapMarkingLineData unchanged.
            tapData.margin = (int)(wallMark.Position.y * ShareMethods.furnitureScale) - tapData.height / 2;

        }


        string jsonStr = JsonConvert.SerializeObject(tapData);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(jsonStr);


    }

    /// <summary>
    /// Opens the edit panel for a beam, unless ProviderType is 1, in which case a drag-to-replace
    /// toast is shown instead.
    /// </summary>
    public void doubleTapBeam(Beam beam)
    {

        if (ShareMethods.currentProgramData.ProviderType == 1)
        {

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，请拖动梁进行替换", 1);

            return;
        }

        ChangeFloorMarkOrWallMarkData tapData = new ChangeFloorMarkOrWallMarkData();



             
        tapData.name = "房梁";


        tapData.angle = 0;
        tapData.length = (int)(beam.Specification.Length * ShareMethods.furnitureScale);
        tapData.width = (int)(beam.Specification.Width * ShareMethods.furnitureScale);
        tapData.height = (int)(beam.Specification.Height * ShareMethods.furnitureScale);
        // Unlike wall marks, the full height is subtracted here, so Position.y is treated as the
        // beam's top.
        tapData.margin = (int)(beam.Position.y * ShareMethods.furnitureScale) - tapData.height;


        string jsonStr = JsonConvert.SerializeObject(tapData);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(jsonStr);


    }



    /// <summary>
    /// Applies edited entrance-door values. The display values are kept in entranceDoorData, and
    /// values divided by furnitureScale go to the door object. For example, a length of 850 at
    /// scale 10 becomes 85.
    /// </summary>
    public void changeEntranceDoor(ChangeFloorMarkOrWallMarkData data){

        int changedHeight = (int)(data.height / ShareMethods.furnitureScale);
        int changedWidth = (int)(data.width / ShareMethods.furnitureScale);
        int changedLength = (int)(data.length / ShareMethods.furnitureScale);

        entranceDoorData.height = data.height;
        entranceDoorData.width = data.width;
        entranceDoorData.length = data.length;
        entranceDoorData.angle = data.angle;
        entranceDoorData.MirrorX = data.MirrorX;
        entranceDoorData.MirrorZ = data.MirrorZ;

        AccurateDrawCreateGObj.current.changeEntranceDoorSize(entranceDoor, changedLength, changedWidth, changedHeight);

        Specification3 sp = new Specification3
        {
            Height = (int)(data.height / ShareMethods.furnitureScale),
            Width = (int)(data.width / ShareMethods.furnitureScale),
            Length = (int)(data.length / ShareMethods.furnitureScale)

        };

        // Mirroring is applied after resizing and uses the same engine-unit specification.
        AccurateDrawCreateGObj.current.MirrorDoubleFaceAttachment(data.MirrorX, data.MirrorZ, entranceDoor, sp,true);
    }



    /// <summary>
    /// Coroutine that applies edited sizes to the currently selected attachment through the engine.
    /// It re-renders the affected rooms and, when isSure is set, waits for the next object on the
    /// following wall to be checked.
    /// </summary>
    public IEnumerator changeDoubleFaceAttachment(ChangeGaiaDefaultDoorData data, bool isSure){


        // Engine specifications are the display values divided by furnitureScale; the display
        // specifications keep the raw values. Both second-leg specifications reuse data.height.
        Specification3 sp = new Specification3
        {
            Height = (int)(data.height / ShareMethods.furnitureScale),
            Width = (int)(data.width / ShareMethods.furnitureScale),
            Length = (int)(data.length / ShareMethods.furnitureScale)

        };

        Specification3 displaySp = new Specification3
        {
            Height = (data.height),
            Width = (data.width),
            Length = (data.length)
           
        };

        Specification3 sp2 = new Specification3
        {
            Height = (int)(data.height / ShareMethods.furnitureScale),
            Width = (int)(data.width2 / ShareMethods.furnitureScale),
            Length = (int)(data.length2 / ShareMethods.furnitureScale)

        };

        Specification3 displaySp2 = new Specification3
        {
            Height = (data.height),
            Width = (data.width2),
            Length = (data.length2)

        };


        // The edit targets the current selection, not an argument; with no selection the coroutine
        // ends without doing anything.
        DoubleFaceAttachment tfilAttachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;



        if (tfilAttachment != null)
        {

          

            // Doors and passes keep their existing height above the floor. Window types take the
            // edited margin converted to engine units, and a margin of 0 or less becomes 0.
            int newHeightFromGround = (int)tfilAttachment.HeightFromGround;

            if (tfilAttachment.Type == AttachmentType.Window || tfilAttachment.Type == AttachmentType.FrenchWindow || tfilAttachment.Type == AttachmentType.BayWindow || tfilAttachment.Type == AttachmentType.LBayWindow)
            {

                if (data.margin > 0)
                {

                    newHeightFromGround = (int)(data.margin / ShareMethods.furnitureScale);


                }
                else
                {

                    newHeightFromGround = 0;
                }

            }

            if (tfilAttachment.Type == AttachmentType.LBayWindow){



                // The L-shaped bay window needs both legs and both display specifications, and
                // does not take mirror flags.
                ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.UpdateDoubleFaceAttachmentLWinSpeication(tfilAttachment, sp, sp2, newHeightFromGround, displaySp, displaySp2);

                if (result.IsSuccess)
                {

                    // Only the rooms the engine reports are cleared; when it reports none,
                    // everything is cleared and rendered again.
                    if (result.refreshRoomGUIDs != null && result.refreshRoomGUIDs.Count > 0)
                    {

                        foreach (string item in result.refreshRoomGUIDs)
                        {
                            GaiaRoom tItem = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(item);
                            if (tItem != null)
                            {

                                AccurateDrawCreateGObj.current.ClearCurrentRoom(tItem);
                            }
                        }

                    }
                    else
                    {

                        AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                    }

                    AccurateDrawShareMathods.current.setDoorWinHole3DSize(tfilAttachment);

                    GaiaWall curWall = null;
                    // Back-wall GUIDs longer than 5 characters take priority, then the face wall.
                    // curWall stays null if neither GUID qualifies.
                    if (tfilAttachment.AttachedWallBackGUID != null && tfilAttachment.AttachedWallBackGUID.Length > 5)
                    {

                        curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tfilAttachment.AttachedWallBackGUID);
                    }
                    else if (tfilAttachment.AttachedWallFaceGUID != null && tfilAttachment.AttachedWallFaceGUID.Length > 5)
                    {

                        curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tfilAttachment.AttachedWallFaceGUID);

                    }

                    if (isSure)
                    {
                        // Waiting here means the coroutine finishes only after the wall following
                        // curWall has been checked.
                        yield return StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(curWall.GetNextWall()));

                    }
                }
            }
            else
            {


                // Other attachment types go through the single-specification update, which also
                // takes the mirror flags.
                ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.UpdateDoubleFaceAttachmentSpeication(tfilAttachment, sp, newHeightFromGround, data.MirrorX, data.MirrorZ, displaySp);
                if (result.IsSuccess)
                {

                    if (result.refreshRoomGUIDs != null && result.refreshRoomGUIDs.Count > 0)
                    {

                        foreach (string item in result.refreshRoomGUIDs)
                        {
                            GaiaRoom tItem = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(item);
                            if (tItem != null)
                            {

                                AccurateDrawCreateGObj.current.ClearCurrentRoom(tItem);

                            }
                        }

                    }
                    else
                    {

                        AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                    }

                    AccurateDrawShareMathods.current.setDoorWinHole3DSize(tfilAttachment);

                    GaiaWall curWall = null;
                    if (tfilAttachment.AttachedWallBackGUID != null && tfilAttachment.AttachedWallBackGUID.Length > 5)
                    {

                        curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tfilAttachment.AttachedWallBackGUID);
                    }
                    else if (tfilAttachment.AttachedWallFaceGUID != null && tfilAttachment.AttachedWallFaceGUID.Length > 5)
                    {

                        curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tfilAttachment.AttachedWallFaceGUID);

                    }

                    if (isSure)
                    {
                        yield return StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(curWall.GetNextWall()));

                    }

                }


            }

           

        }
        
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame; the field is cleared at once so later null
    /// checks treat the door as gone. entranceDoorData is kept.
    /// </summary>
    public void clearEntranceDoor(){

        if (entranceDoor != null)
        {

            Destroy(entranceDoor);
            entranceDoor = null;
        }

    }

    /// <summary>
    /// Records the angle in entranceDoorData so that a later double tap shows it, then rotates the
    /// object. Nothing happens when no door exists.
    /// </summary>
    public void changeEntranceDoorAngle(int angleNum){

        if (entranceDoor == null)
        {
            return;
        }

        entranceDoorData.angle = angleNum;

        AccurateDrawCreateGObj.current.changeEntranceDoorAngle(entranceDoor, angleNum);
    }

    /// <summary>
    /// Starts the first room from the entrance door. It reads the door's two outer anchors and its
    /// closing-flange anchor in the 2D parent's local space and works out inner points one
    /// door-thickness inward. It then calls the engine Start and, on success, removes the door and
    /// renders the room.
    /// </summary>
    public void beginDrawRoomByEntranceDoor(){


        ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor 1");

        GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(entranceDoor,"rightpoint");
        GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(entranceDoor, "leftpoint");


        GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(entranceDoor, "closingfalngpoint");


        // If any anchor or the 2D parent is missing, only the log messages run.
        if (rightPoint != null && leftPoint != null && closingfalngpoint!=null && AccurateDrawCreateGObj.current.accurateDraw2DParent != null) {

            canMoveDoor = true;

            ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor 2");

            // Points are taken in the 2D parent's local space, where the drawing uses x and y.
            // Below they become the engine's x and z with y set to 0.
            Vector2 objA = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightPoint.transform.position);
            Vector2 objB = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftPoint.transform.position);

            Vector2 closingfalngpoint2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);


            ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor 2 aa");

            Vector3 startPoint = new Vector3(objA.x, 0, objA.y);

            Vector3 endPoint = new Vector3(objB.x, 0, objB.y);

            // The y = -1 offset is overwritten by the thickness offset below; the inner points
            // come from the thickness shift.
            rightPoint.transform.localPosition = new Vector3(rightPoint.transform.localPosition.x,-1, rightPoint.transform.localPosition.z);
            leftPoint.transform.localPosition = new Vector3(leftPoint.transform.localPosition.x, -1, leftPoint.transform.localPosition.z);


            // The anchors move inward by the door thickness in engine units. For example, a width
            // of 200 at scale 10 moves them to a local y of −20 before their positions are read
            // again.
            rightPoint.transform.localPosition = new Vector3(rightPoint.transform.localPosition.x, -(int)(entranceDoorData.width / ShareMethods.furnitureScale), rightPoint.transform.localPosition.z);
            leftPoint.transform.localPosition = new Vector3(leftPoint.transform.localPosition.x, -(int)(entranceDoorData.width / ShareMethods.furnitureScale), leftPoint.transform.localPosition.z);

            Vector2 objA2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightPoint.transform.position);
            Vector2 objB2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftPoint.transform.position);



            ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor 2 bb");


            Vector3 startPoint2 = new Vector3(objA2.x, 0, objA2.y);

            Vector3 endPoint2 = new Vector3(objB2.x, 0, objB2.y);


            Vector3 closingfalngpoint3 = new Vector3(closingfalngpoint2.x, 0, closingfalngpoint2.y);


            

            // The engine receives these in a fixed order: the closing-flange point, then the inner
            // right point, then the inner left point.
            List<Vector3> insideDoorAccessPoints = new List<Vector3>();
            insideDoorAccessPoints.Add(closingfalngpoint3);
            insideDoorAccessPoints.Add(startPoint2);
            insideDoorAccessPoints.Add(endPoint2);


            ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor 3");

            // Puts the anchors back on the door line after the inner points have been read.
            rightPoint.transform.localPosition = new Vector3(rightPoint.transform.localPosition.x, 0, rightPoint.transform.localPosition.z);
            leftPoint.transform.localPosition = new Vector3(leftPoint.transform.localPosition.x, 0, leftPoint.transform.localPosition.z);



            Specification3 sp = new Specification3
            {
                Height = (int)(entranceDoorData.height / ShareMethods.furnitureScale),
                Width = (int)(entranceDoorData.width / ShareMethods.furnitureScale),
                Length = (int)(entranceDoorData.length / ShareMethods.furnitureScale)

            };

            Specification3 displaySp = new Specification3
            {
                Height = (entranceDoorData.height),
                Width = (entranceDoorData.width),
                Length = (entranceDoorData.length)

            };

            // The entrance door starts at floor level.
            int doorHeightFromGround = 0;

            ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor 4");


            // The move length is half the door: the distance from the start to the midpoint. For
            // example, a door from (0,0,0) to (85,0,0) gives 42.5, which becomes 42 after the int
            // cast.
            Vector3 firstPointCenter = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(startPoint, endPoint);
            float doorMoveLength = Vector3.Distance(startPoint, firstPointCenter);

            if (AccurateDrawCreateGObj.current.drawingEnginee.Start(startPoint, endPoint, insideDoorAccessPoints, sp, (int)doorMoveLength, doorHeightFromGround, entranceDoorData.MirrorX, entranceDoorData.MirrorZ, displaySp).IsSuccess)
            {

                PromptData promptData = new PromptData();
                if (ShareMethods.GetSubGameObjectBySubName(entranceDoor, "leftpoint") != null)
                {

                    // Fixed prompt position for the corner-confirming step; it is set only if the
                    // door still has a leftpoint child.
                    promptData.x = 200;
                    promptData.y = 609;
                    promptData.message = "顺时针确认墙角点，逐步完成画房间";
                    promptData.arrowDirection = "down";
                }

                CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(promptData);

                // Drawing is switched on before the door is destroyed and the room is rendered. On
                // failure the door stays and drawing stays off.
                DrawRoomScript.drawRoomScript.isDrawRoom = true;
                clearEntranceDoor();
                AccurateDrawCreateGObj.current.RenderCurrentRoom(null);

				if (isHelp)
				{
                    CSencesController.Instance.fnHelpType(helpCurTap.ToString());
					AccurateDrawRoom.current.helpCurTap++;

				}
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("beginDrawRoomByEntranceDoor end");

    }

    /// <summary>
    /// Starts a new room from an existing door or window object, using the same anchors as the
    /// entrance door but an inner offset of one unit. On an engine failure it shows the engine's
    /// error message and leaves the drawing state unchanged.
    /// </summary>
    public void beginDrawRoomByDoubleFaceAttachment(GameObject attachmentGObj){

        if (returnJingZhunDrawSecondDoorPoint)
        {

            returnJingZhunDrawSecondDoorPoint = false;

            CSencesController.Instance.fnReturnJingZhunDrawSecondDoorPoint();
        }

        GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(attachmentGObj, "rightpoint");
        GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(attachmentGObj, "leftpoint");


        GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(attachmentGObj, "closingfalngpoint");


        // This path does not check the anchor lookups for null before using them.
        Vector2 objA = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightPoint.transform.position);
        Vector2 objB = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftPoint.transform.position);

        Vector2 closingfalngpoint2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);



        // A −1 local y offset gives inner points one unit inside the line, not a full wall
        // thickness.
        rightPoint.transform.localPosition = new Vector3(rightPoint.transform.localPosition.x, -1, rightPoint.transform.localPosition.z);
        leftPoint.transform.localPosition = new Vector3(leftPoint.transform.localPosition.x, -1, leftPoint.transform.localPosition.z);

        Vector2 objA2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(rightPoint.transform.position);
        Vector2 objB2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(leftPoint.transform.position);


        Vector3 startPoint = new Vector3(objA.x, 0, objA.y);

        Vector3 endPoint = new Vector3(objB.x, 0, objB.y);

        Vector3 startPoint2 = new Vector3(objA2.x, 0, objA2.y);

        Vector3 endPoint2 = new Vector3(objB2.x, 0, objB2.y);



        Vector3 closingfalngpoint3 = new Vector3(closingfalngpoint2.x, 0, closingfalngpoint2.y);


        // The anchors are restored so the attachment object keeps its layout after the inner
        // points have been read.
        rightPoint.transform.localPosition = new Vector3(rightPoint.transform.localPosition.x, 0, rightPoint.transform.localPosition.z);
        leftPoint.transform.localPosition = new Vector3(leftPoint.transform.localPosition.x, 0, leftPoint.transform.localPosition.z);


        List<Vector3> otherPoints = new List<Vector3>();
        otherPoints.Add(closingfalngpoint3);
        otherPoints.Add(startPoint2);
        otherPoints.Add(endPoint2);

        Vector3 firstPointCenter = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(startPoint, endPoint);
        float doorMoveLength = Vector3.Distance(startPoint, firstPointCenter);

        // The engine attachment comes from the object's DoubleFaceAttachmentData component, and
        // its specification is passed on in engine units without scaling.
        DoubleFaceAttachment tDoorAttachment = attachmentGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

        CommonActionResult startResult = AccurateDrawCreateGObj.current.drawingEnginee.CreateNewRoom(tDoorAttachment, startPoint, endPoint, tDoorAttachment.Specification, otherPoints, (int)doorMoveLength);

        if (!startResult.IsSuccess)
        {

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(startResult.ErrorMessage, 0);
            return;

        }

        DrawRoomScript.drawRoomScript.isDrawRoom = true;

        // Hides the BeginPoint child of leftPoint once the room has started.
        GameObject rightPointChild = ShareMethods.GetSubGameObjectBySubName(leftPoint, "BeginPoint");

        rightPointChild.SetActive(false);

        // Removes any entrance door that still exists; the attachment object passed in is not
        // destroyed.
        clearEntranceDoor();
        AccurateDrawCreateGObj.current.RenderCurrentRoom(null);


    }
}
