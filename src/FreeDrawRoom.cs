/*
 * Builds the start of a freely drawn room from taps or from a list of points. Each point goes
 * through a three-step sequence: the first places a point marker, and the second turns the first
 * two points into the drawing engine's starting shape. Every later point is passed to
 * AccurateDrawShareMathods.addPoint. haveFirstPoint and haveSecondPoint carry the current step
 * between calls. Tapped points record undo steps, while points from CreateRoomByPoints do not.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using GaiaDrawingEnginee;

public class FreeDrawRoom : MonoBehaviour
{
    public static FreeDrawRoom current;

    [HideInInspector]
    public bool isCreateDoor; //判断当前创建的墙上是否可以创建门()

    [HideInInspector]
    public bool haveFirstPoint; //判断创建第一个点时是否第一个点击到了
    [HideInInspector]
    public bool haveSecondPoint; //判断创建第二个点时是否第二个点点击到
    [HideInInspector]
    public GameObject firstPointGObj;
    private Vector3 firstPointV3=Vector3.zero;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake(){
        current = this;
    }

    /// <summary>
    /// Taps follow the step order with undo recording turned on.
    /// </summary>
    public void onTapPoint(Vector3 point){
        if (!haveFirstPoint) {
            //创建第一个点
            createFiretOrSecondPoint(point,true,true);
        }else{

            if (!haveSecondPoint) {
                //开始创建第一面墙(既创建第二个点)
                createFiretOrSecondPoint(point,false,true);
            }else{
                AccurateDrawShareMathods.current.addPoint (point,true);
            }

        }
    }

    /// <summary>
    /// Feeds a whole outline through the same steps without undo entries, then closes the room with
    /// biHeRoom. It then empties the engine's undo and redo stacks and reports both as unavailable,
    /// so the built room starts with no history.
    /// </summary>
    public void CreateRoomByPoints(List<Vector2> points)
    {
        DrawRoomScript.drawRoomScript.setCur2DDisplayScale(0.75f);
        foreach(var pp in points)
        {
            Vector3 v3 = new Vector3(pp.x,pp.y,0);
            if (!haveFirstPoint)
            {
                //创建第一个点
                createFiretOrSecondPoint(v3, true,false);
            }
            else
            {

                if (!haveSecondPoint)
                {
                    //开始创建第一面墙(既创建第二个点)
                    createFiretOrSecondPoint(v3, false,false);
                }
                else
                {
                    AccurateDrawShareMathods.current.addPoint(v3,false);
                }

            }
        }
        AccurateDrawShareMathods.current.biHeRoom(AccurateDrawCreateGObj.current.biHeBtn, false);
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();
        string undostr = JsonConvert.SerializeObject(new UndoRedoDisplayStatusData()
        {
            canUndo = false,
            canRedo = false,
        });
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(undostr);
    }

    //创建第一个点或者第二个点
    public void createFiretOrSecondPoint(Vector3 v3,bool isFirst,bool isAddUndoRedo = false){
        // In free-draw help mode, once helpCurTap reaches 3 both steps return without creating
        // anything; below 3, each call reports the current tap count and then increments it.
        if (isFirst) {
            //创建快速绘制指引特效
            if(AccurateDrawRoom.current.isFreeDrawHelp)
            {
                if(AccurateDrawRoom.current.helpCurTap == 3)
                {
                    return;
                }
                //向C#发送userguidetap变化的消息
                CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap.ToString());
                AccurateDrawRoom.current.helpCurTap += 1;
            }
            // The first point is kept so the second step can measure against it and calibrate from
            // it.
            firstPointV3 = v3;
            haveFirstPoint = true;
            firstPointGObj = AccurateDrawCreateGObj.current.createPointGObj (v3);
            if (isAddUndoRedo) {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddFirstPoint,v3,Vector3.zero,null);
            }
        } else {
            //开始创建第一面墙(既创建第二个点)
            if(AccurateDrawRoom.current.isFreeDrawHelp)
            {
                if(AccurateDrawRoom.current.helpCurTap == 3)
                {
                    return;
                }
                //向C#发送userguidetap变化的消息
                CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap.ToString());
                AccurateDrawRoom.current.helpCurTap += 1;
            }
            // A second point 20 units or less from the first is ignored, and haveSecondPoint stays
            // false, so the next point retries this step. In help mode helpCurTap has already been
            // incremented for the rejected point.
            if (Vector3.Distance (firstPointV3, v3) > 20) {
                // Plan points are moved from the x-y plane into the x-z plane for
                // CalibrationVector3, and the calibrated point is mapped back to x-y.
                Vector3 calibrationSpaceCoordinate1 = new Vector3(firstPointV3.x, 0, firstPointV3.y);
                Vector3 calibrationSpaceCoordinate2 = new Vector3(v3.x, 0, v3.y);
                calibrationSpaceCoordinate2 = Vector3Extensions.CalibrationVector3(calibrationSpaceCoordinate1,calibrationSpaceCoordinate2);
                v3 = new Vector3(calibrationSpaceCoordinate2.x, calibrationSpaceCoordinate2.z, 0);
                //创建临时门
                GameObject go = AccurateDrawCreateGObj.current.createTempDoor (firstPointV3, v3);
                // The distance after calibration becomes the first size argument, truncated to an
                // int, so a span of 150.7 passes 150.
                var thickness = Vector3.Distance(firstPointV3, v3);
                AccurateDrawCreateGObj.current.changeEntranceDoorSize(go,(int)thickness,20,2200);//设置入户门空间矩阵大小
                //修改门的右下 左下 左上点坐标
                var c = ShareMethods.GetSubGameObjectBySubName(go, "rightpoint"); //右下
                var d = ShareMethods.GetSubGameObjectBySubName(go, "leftpoint"); //左下
                var e = ShareMethods.GetSubGameObjectBySubName(go, "closingfalngpoint"); //左上
                //修改门的高度为-1
                c.transform.localPosition = new Vector3(c.transform.localPosition.x, -1, c.transform.localPosition.z);
                d.transform.localPosition = new Vector3(d.transform.localPosition.x, -1, d.transform.localPosition.z);
                //转换坐标
                Vector2 c2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (c.transform.position);
                Vector2 d2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (d.transform.position);
                Vector2 e2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (e.transform.position);
                // The three marker positions, converted into accurateDraw2DParent's local space,
                // are mapped to the x-z plane and passed as right-bottom, left-bottom, left-top.
                Vector3 stype1 = new Vector3 (c2.x, 0, c2.y); //右下
                Vector3 stype2 = new Vector3 (d2.x, 0, d2.y); //左下
                Vector3 stype3 = new Vector3 (e2.x, 0, e2.y); //左上
                List<Vector3> pointList = new List<Vector3> ();
                pointList.Add (stype1);
                pointList.Add (stype2);
                pointList.Add (stype3);
                // The temporary object only supplies these points and is destroyed before the
                // engine starts.
                GameObject.Destroy (go);

                //创建真实的门
                if (AccurateDrawCreateGObj.current.drawingEnginee.Start (calibrationSpaceCoordinate1, calibrationSpaceCoordinate2, pointList).IsSuccess) {
                    if (isAddUndoRedo) {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddSecondPoint,firstPointV3,v3,null);
                    }
                    haveSecondPoint = true;
                    GameObject.Destroy (firstPointGObj);
                    AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                }
            }
        }
    }



}
