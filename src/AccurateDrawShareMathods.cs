/*
 * Acts as a scene-wide singleton that holds shared state for the accurate room-drawing view: 3D
 * edit-view object references, wall-drag bookkeeping fields and selection helpers. A long press
 * reads the collider last hit by UICamera, resets the current selections on AccurateDrawCreateGObj
 * and then records the tapped wall, door, window, opening, wall mark or floor mark by its tag. It
 * then asks CSencesController to show a delete prompt. A tap on the 2D plan becomes a point in
 * houseAnchor-local space and goes either to accurate point adding or to FreeDrawRoom, unless it
 * lands on a "biheBtn" object, which closes the room instead. The GUID lookups scan lists from the
 * drawing engine's data context.
 */
using UnityEngine;
using System;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    [HideInInspector]
    public GameObject BeginPoint;

    [HideInInspector]
    public GameObject LineGreen;

    //get sigle
    public static AccurateDrawShareMathods current;

    //add mark data
    private AddMarkData curAddMarkData;

    //add 3D mark
    public GameObject EditView;
    public GameObject EditViewDoorGObj;
    public GameObject EditViewLwinGObj;
    public GameObject EditViewPingKaiGObj;
    public GameObject EditViewPiaoGObj;
    public GameObject EditViewTuiLaGObj;
    public GameObject EditViewHoleGObj;
    public GameObject EditViewLengthLine;
    public GameObject EditViewLength2Line;
    public GameObject EditViewLengthTxT;
    public GameObject EditViewWidthLine;
    public GameObject EditViewWidth2Line;
    public GameObject EditViewWidthTxT;
    public GameObject EditViewKuanTxT;
    public GameObject EditViewHeightLine;
    public GameObject EditViewHeightTxT;
    public GameObject EditViewMarginLine;
    public GameObject EditViewMarginTxT;
    public GameObject EditViewFloor;
    public GameObject EditDoorWinHoleParent;

    //3D基围
    public GaiaDrawingEnginee.GaiaRoom doubleClickRoom;

    //门窗洞面积在3D模式下显示与否
    public bool showEditDoorWinHole3D=false;
    public bool showEditWallMark3D = false;

    //木家具背板
    private GameObject beiZhuOther;
    void Awake()
    {
        // Awake runs before any Start, so other scripts can use current from their own Start; if
        // several instances exist, the last one to wake overwrites it.
        current = this;
    }
    // Use this for initialization
    void Start()
    {
        
    }
    //treelist的长按函数
    public void OnLongPressAction()
    {
        // Stays false for floor hits and for tags that match no branch, so the delete prompt below
        // appears only when a wall or attachment was selected.
        bool isTargetYes = false;
        if (UICamera.lastHit.collider != null)
        {
            // Every typed selection is cleared first, so only the one matching the hit tag is set
            // and a selection left over from an earlier press cannot be offered for deletion;
            // curTapObj and curGaiaRoom are not reset here.
            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = null;
            AccurateDrawCreateGObj.current.curfloorMark = null;
            AccurateDrawCreateGObj.current.curWallMark = null;
            AccurateDrawCreateGObj.current.curBeam = null;
            AccurateDrawCreateGObj.current.curGaiaWall = null;
            // Walls need no data component: the collider's name is used as the wall GUID, and
            // unlike the other branches this one neither clears room selection nor updates the 2D
            // draw-line object.
            if(UICamera.lastHit.collider.tag=="Wall")
                {
                isTargetYes = true;
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curGaiaWall = GetGaiaWallByWallGUID(UICamera.lastHit.collider.name);
            }
            else
            if (UICamera.lastHit.collider.tag == "2DDefaultDoorTag"
            && UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
            {
                // Each attachment branch checks for its data component in the condition, so the
                // GetComponent call that reads the model below cannot return null for the tapped
                // object.
                isTargetYes = true;
                current.clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
            }
            else if (UICamera.lastHit.collider.tag == "2DDefaultWinTag"
            && UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
            {
                isTargetYes = true;
                current.clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
            }
            else if (UICamera.lastHit.collider.tag == "2DDefaultYaKouTag"
            && UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
            {
                isTargetYes = true;
                current.clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
            }
            else if (UICamera.lastHit.collider.tag == "2DWallMark"
            && UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>() != null)
            {
                isTargetYes = true;
                current.clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curWallMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<WallMarkData>().myWallMark;
            }
            else if (UICamera.lastHit.collider.tag == "2DFloorMarkTag"
           && UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>() != null)
            {
                isTargetYes = true;
                current.clearRoomSelectedStatus();
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
            }
            else if (UICamera.lastHit.collider.tag == "2DDefaultWinLTag"
                     && UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
            {
                isTargetYes = true;
                current.clearRoomSelectedStatus();
                // For this tag the selectable object is the collider's parent, and the attachment
                // model is read from the parent's DoubleFaceAttachmentData. The condition only
                // checks the collider itself, so the parent must also carry that component.
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
            }
            else  if (UICamera.lastHit.collider.tag == "Floor")
            {
                // The floor object's name is split at '_' and the first part is used as the room
                // GUID, so "abc_floor" looks up room "abc". This path does not set isTargetYes; it
                // triggers the room-delete long press instead.
                GaiaDrawingEnginee.GaiaRoom tempRoom = current.GetGaiaRoomByRoomGUID((UICamera.lastHit.collider.gameObject.transform.name).Split('_')[0]);
                if (tempRoom != null)
                {
                    AccurateDrawCreateGObj.current.curGaiaRoom = tempRoom;
                    CSencesController.Instance.fnLongpressDeleteRoom3DtoIOS();
                }
            }
        }
        if (isTargetYes)
        {
            // The prompt receives the name of the hit collider's object, which for L-shaped
            // windows is the child rather than the parent stored in curTapObj.
            CSencesController.Instance.fnDeleteQiangBiaoAlertView(UICamera.lastHit.collider.gameObject.name);
            // Off iOS, an extra call is made so the delete flow for floor or wall marks also runs
            // on the Unity side.
            if (!ShareMethods.CheckPlatformIsiOS())
            {
                CSencesController.Instance.fnDeleteFloorOrWallMarkToU3D();
            }
        }
    }

    private GaiaDrawingEnginee.GaiaWall FaceGaiaWall;
    private GaiaDrawingEnginee.GaiaWall BrackGaiaWall;

    //drag LastLine and NextLine
    private GaiaDrawingEnginee.GaiaWall faceGaiaLastWall;
    private GaiaDrawingEnginee.GaiaWall faceGaiaNexWall;
    private GaiaDrawingEnginee.GaiaWall braceGaiaLastWall;
    private GaiaDrawingEnginee.GaiaWall braceGaiaNexWall;
    private GameObject FaceGaiaWallGobj;
    private GameObject BrackGaiaWallGobj;
    private GameObject faceGaiaLastWallGobj;
    private GameObject faceGaiaNexWallGobj;
    private GameObject braceGaiaLastWallGobj;
    private GameObject braceGaiaNexWallGobj;

    //drag Last and Next wall is double face or not
    private bool dragLastWallHaveDoubleFace = false;
    private bool dragNextWallHaveDoubleFace = false;

    float sanJiaoAngel;

    //当前过道上的自定义标注
    public GaiaDrawingEnginee.Attachment.Comment curDragCommentData;

    private Vector3 dragL1;
    private Vector3 dragL2;

    private Vector3 dragV1;
    private Vector3 dragV2;
    private Vector3 dragV3;



    private Vector3 mouseOffset;

    /// <summary>
    /// 3d视图的拖拽标识
    /// </summary>
    private bool _3DIsBeginDrag = false;

    public void OnTapDrawRoomPoint(TapGesture gesture)
    {
        // The screen position is projected through the 2D camera and then converted into
        // houseAnchor local space, so stored points stay relative to the house root whatever its
        // transform.
        Vector3 point = ShareMethods.DiliScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);
        Vector3 point2 = GlobalObject.houseAnchor.transform.InverseTransformPoint(point);
        bool gestutreOnDelButton = false;

        // RaycastAll up to 10000 units finds the close button even when other colliders lie in
        // front of it; the first hit tagged "biheBtn" is taken and the loop stops.
        RaycastHit[] hitLists = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(gesture.Position, GlobalObject.camera2D), 10000f);
        GameObject delBntGobj = null;
        foreach (RaycastHit hit in hitLists)
        {
            if (hit.transform.CompareTag("biheBtn"))
            {
                delBntGobj = hit.transform.gameObject;
                gestutreOnDelButton = true;
                break;
            }
        }
        // The mode flag chooses between accurate drawing (addPoint / biHeRoom) and free drawing
        // (FreeDrawRoom / biHeRoom with true); a tap on the button closes the room in either mode.
        if (DrawRoomScript.drawRoomScript.isAccurateDrawRoom)
        {
            if (gestutreOnDelButton == false)
            {
                // Taps on doors, windows and openings do not add a point, so selecting them leaves
                // the outline unchanged; nothing happens either when UICamera has no collider
                // recorded.
                if (UICamera.lastHit.collider != null
                && !UICamera.lastHit.collider.tag.Equals("2DDefaultDoorTag")
                && !UICamera.lastHit.collider.tag.Equals("2DDefaultWinTag")
                && !UICamera.lastHit.collider.tag.Equals("2DDefaultYaKouTag"))
                {
                    addPoint(point2);
                }
            }
            else
            {
                biHeRoom(delBntGobj);
            }
        }
        else
        {
            if (gestutreOnDelButton == false)
            {
                if (UICamera.lastHit.collider != null
                && !UICamera.lastHit.collider.tag.Equals("2DDefaultDoorTag")
                && !UICamera.lastHit.collider.tag.Equals("2DDefaultWinTag")
                && !UICamera.lastHit.collider.tag.Equals("2DDefaultYaKouTag"))
                {

                    FreeDrawRoom.current.onTapPoint(point2);
                }
            }
            else
            {
                biHeRoom(delBntGobj, true);
            }
        }
        
    }

    public GameObject temLWinGobj;
    public GaiaDrawingEnginee.Specification3 tempLWinASp3;
    public GaiaDrawingEnginee.Specification3 tempLWinBSp3;
    public int addMarkByDataNum = 0;
    public int tempLWinMarginFloor = 0;
    public GaiaDrawingEnginee.GaiaPoint winLPotin;

    /// <summary>
    /// 强制设定墙体长度的标识
    /// 解决直线墙体绘制过程中，角度接近平行的问题
    /// </summary>
    [HideInInspector]
    public bool isForceSetwalllength = false;
    /// <summary>
    /// A linear scan with no early exit: if GUIDs repeat, the last match wins, and null is returned
    /// when none matches or the list is empty.
    /// </summary>
    public GaiaDrawingEnginee.Attachment.RoomFloorMark GetRoomFloorMarkByGUID(string guid)
    {
        GaiaDrawingEnginee.Attachment.RoomFloorMark tempRFMark = null;
        foreach (GaiaDrawingEnginee.Attachment.RoomFloorMark fMark in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks())
        {
            if (fMark.GUID == guid)
            {
                tempRFMark = fMark;
            }
        }
        return tempRFMark;
    }

    /// <summary>
    /// Same scan as the floor-mark lookup, over the engine's beams: the last matching GUID is
    /// returned, or null if there is none.
    /// </summary>
    public GaiaDrawingEnginee.Attachment.Beam GetBeamDataByGUID(string guid) {
        GaiaDrawingEnginee.Attachment.Beam tempRFMark = null;
        foreach (GaiaDrawingEnginee.Attachment.Beam fMark in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeams())
        {
            if (fMark.GUID == guid)
            {
                tempRFMark = fMark;
            }
        }
        return tempRFMark;
    }
}
