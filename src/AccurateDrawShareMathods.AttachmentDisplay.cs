/*
 * Keeps the drawing engine's door and window attachments in step with their views and with the
 * host app. One method hides the 3D object of an attachment bound to only one wall side when the
 * camera's yaw and the wall's direction fall in matching angle bands. Another highlights a tapped
 * 2D wall and sends its thickness, length and orientation as a ClickWall message. Another copies
 * each attachment's 2D position into its CAD position before exporting the serialized house data.
 * The rest test whether a bay window fits at a right-angled wall junction and lay out the
 * dimension lines of the attachment edit view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine.EventSystems;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    [HideInInspector]
    private bool returnJingZHunDrawSecondDoor = true;
    /// <summary>
    /// 移动前的门窗第一个包围盒的坐标
    /// </summary>
    private Vector3 dragDoubleFaceMinV3 = Vector3.zero;
    /// <summary>
    /// 移动前的门窗第二包围盒的坐标
    /// </summary>
    private Vector3 dragDoubleFaceMaxV3  = Vector3.zero;
    /// <summary>
    /// 移动吸附的三角参考最后的移动坐标
    /// </summary>
    private Vector3 sanJiaoOldV3 = Vector3.zero;
    /// <summary>
    /// 上次拉出来的参考线
    /// </summary>
    private Vector3 curDrawWallmarkOldV3 = Vector3.zero;

    /// <summary>
    /// For each double-face attachment bound on only one wall side, the 3D child object is shown
    /// first and then hidden if the wall direction and camera yaw fall in one of four band pairs.
    /// Attachments bound on both sides are left untouched. Any exception is caught and logged,
    /// which also ends the loop for the remaining attachments.
    /// </summary>
    public void My3DDragSetDoorWinDisplayStatus() {
        try
        {
            // localEulerAngles keeps the yaw in the 0 to 360 range, so it compares directly with
            // the band limits below.
            float CamRotation = GlobalObject.camera3D.transform.localEulerAngles.y;
            foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment _doubleFaceAttachment in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
            {
                // A GUID counts as present only when it is non-null and longer than five
                // characters; with both sides present the attachment is skipped.
                if (_doubleFaceAttachment.AttachedWallBackGUID != null && _doubleFaceAttachment.AttachedWallBackGUID.Length > 5
                    && _doubleFaceAttachment.AttachedWallFaceGUID != null && _doubleFaceAttachment.AttachedWallFaceGUID.Length > 5)
                {

                }
                else 
                {
                    string StrObjGUID = null;
                    // The face side is preferred, and the back side is used only when the face
                    // side is absent.
                    if (_doubleFaceAttachment.AttachedWallFaceGUID != null && _doubleFaceAttachment.AttachedWallFaceGUID.Length > 5)
                    {
                        StrObjGUID = _doubleFaceAttachment.AttachedWallFaceGUID;
                    }
                    else if (_doubleFaceAttachment.AttachedWallBackGUID != null && _doubleFaceAttachment.AttachedWallBackGUID.Length > 5)
                    {
                        StrObjGUID = _doubleFaceAttachment.AttachedWallBackGUID;
                    }
                    GaiaWall _wall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(StrObjGUID);
                    // The wall is projected onto the ground plane by taking X and Z, so its
                    // direction is measured in the top view.
                    Vector2 PointA = new Vector2(_wall.StartingPoint.X, _wall.StartingPoint.Z);
                    Vector2 PointB = new Vector2(_wall.EndingPoint.X, _wall.EndingPoint.Z);
                    // The angle is truncated to whole degrees. Every bound uses a strict
                    // comparison, so an exact limit such as 120 or 240 falls through to the next
                    // test.
                    int anglefromLine = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(PointA, PointB);
                    // The 3D object is looked up by name under the wall's 3D object, as the
                    // attachment GUID followed by "_3D".
                    GameObject TempGORotationFix0 = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWall3DGObjByWallGUID(StrObjGUID), _doubleFaceAttachment.GUID + "_3D");
                    // Showing the object first means any case that matches no band below leaves it
                    // visible.
                    TempGORotationFix0.SetActive(true);

                    // Each band pairs a wall range with a camera range. A wall at 180 with the
                    // camera at 200 hides the object, while the same wall with the camera at 10
                    // matches no band and stays shown.
                    if (anglefromLine < 240 && anglefromLine > 120 && CamRotation < 240 && CamRotation > 120)
                    {
                        TempGORotationFix0.SetActive(false);
                    }
                    else if (anglefromLine < 328 && anglefromLine > 211 && CamRotation < 150 && CamRotation > 30)
                    {
                        TempGORotationFix0.SetActive(false);
                    }
                    else if (anglefromLine < 150 && anglefromLine > 30 && CamRotation < 328 && CamRotation > 211)
                    {
                        TempGORotationFix0.SetActive(false);
                    }else if (anglefromLine < 63 || anglefromLine > 297)
                    {
                        if (CamRotation < 63 || CamRotation > 297)
                        {
                            TempGORotationFix0.SetActive(false);
                        }
                    }
                    
                }
            }
        }
        catch (System.Exception e)
        {
            ShareMethods.shareMethods.AddLogStrMessage("My3DDragSetDoorWinDisplayStatus catch error = " + e.Message, false);
        }
        
    }

    /// <summary>
    /// Marks the wall's 2D object as the tapped object, draws it green and 8 high, and builds a
    /// ClickWall message with thickness, length and an orientation flag. If the wall exists but its
    /// 2D object is not found, the tapped object is left null. The message goes to the host only
    /// while no distance measurement is running.
    /// </summary>
    public void ForceSetwalllength(GaiaWall _wall)
    {
        if (_wall != null)
        {
            DrawRoomScript.drawRoomScript.ontapGObj = null;
            GameObject OnTapLineGobj = get2DWallGObjByName(_wall.GUID);
            if (OnTapLineGobj != null)
            {
                DrawRoomScript.drawRoomScript.ontapGObj = OnTapLineGobj;
                ChangeType _changeType = new ChangeType();
                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(OnTapLineGobj.name);
                if (wallData != null)
                {
                    OnTapLineGobj.transform.GetComponent<UITexture>().color = Color.green;
                    OnTapLineGobj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
                    OnTapLineGobj.GetComponentInChildren<UILabel>();
                    RoomWallDto _roomWallDto = wallData;
                    _changeType.methodType = "ClickWall";
                    // Thickness and length are both sent multiplied by ten, so a thickness of 24
                    // is sent as 240.
                    _changeType.paramsAry.Thickness = _roomWallDto.thickness * 10;


                    RoomPointDto _roomPoint0 = null;
                    RoomPointDto _roomPoint1 = null;
                    // The length is filled in only when both end points are found; otherwise the
                    // message keeps its default length.
                    ShareMethods.GetWallBeginAndEndPoint(_roomWallDto, out _roomPoint0, out _roomPoint1);
                    if (_roomPoint0 != null && _roomPoint1 != null)
                    {
                        Vector2 wallStartV2 = new Vector2((float)_roomPoint0.x, (float)_roomPoint0.y);
                        Vector2 wallEndV2 = new Vector2((float)_roomPoint1.x, (float)_roomPoint1.y);

                        //两个Vector之间的距离
                        float distance = Vector2.Distance(wallStartV2, wallEndV2);
                        _changeType.paramsAry.length = distance * 10;
                    }

                    // Angles within 45 degrees of the horizontal (below 45, strictly between 135
                    // and 225, or above 315) give "0", and the rest give "1". For example, 30
                    // gives "0", 90 gives "1", and the exact limits 45 and 135 also give "1".
                    int wc = Mathf.Abs((int)ShareMethods.GetWallAngle(null, OnTapLineGobj.name));
                    if (wc < 45 || (wc < 225 && wc > 135) || wc > 315)
                    {
                        _changeType.paramsAry.changeType = "0";
                    }
                    else {
                        _changeType.paramsAry.changeType = "1";
                    }
                    if (!ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        DrawRoomScript.drawRoomScript._SendJsonToIOS(_changeType);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Export runs only for provider type 2; any other type shows a toast saying export is not
    /// supported in this state. Each attachment's CAD position is taken from its 2D object's local
    /// position, with the 2D y mapped onto Z and Y set to 0. The engine string is then stored on
    /// the program data, and the whole program data is serialized and handed to the scene
    /// controller.
    /// </summary>
    public void ReturnfnExportCadGetHouseData()
    {
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment _doubleFaceAttachment in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
            {
                if (_doubleFaceAttachment != null)
                {
                    GameObject curTempDoubleFaceAttachmentGObj = get2DDoubleFaceAttachmentGObjByGUID(_doubleFaceAttachment.GUID);
                    if (curTempDoubleFaceAttachmentGObj != null)
                    {
                        _doubleFaceAttachment.CADPosition = new Vector3(curTempDoubleFaceAttachmentGObj.transform.localPosition.x, 0f, curTempDoubleFaceAttachmentGObj.transform.localPosition.y);
                    }
                }
            }
            // This is stored before SerializeObject so the JSON carries the engine's string form.
            ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            string houseDataJson = Newtonsoft.Json.JsonConvert.SerializeObject(ShareMethods.currentProgramData);
            CSencesController.Instance.returnExportCadHouseData(houseDataJson);
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                string ImagePath = ShareMethods.ReturnChoosePath("CAD.txt", "");
                ImagePath = ImagePath.Replace("file://", "");
                ShareMethods.CreateU3dLogFile(ImagePath, houseDataJson, 0);
            }
        }
        else {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该状态不支持导出CAD，精准量房状态可导出CAD", 0);
        }
    }

    private void OnPress(bool pressed)
    {
    }

    /// <summary>
    /// 墙是否有垂足
    /// </summary>
    /// <param name="_newV2">即将添加点的V2坐标</param>
    /// <param name="wall1">墙体1</param>
    /// <param name="Point">二次确认的垂足</param>
    /// <param name="isPedal">最后是否有垂足</param>
    public void ifThereIsAPedal(Vector2 _newV2, GaiaWall wall1, out GaiaPoint Point, out bool isPedal)
    {
        // The outputs start as no point and no pedal, so every failing branch leaves those values.
        Point = null;
        isPedal = false;
        bool isVerticalDir = false;
        GaiaWall wall2 = null;
        // This finds the wall2 that meets wall1 at a right angle near the new point, and sets
        // isVerticalDir when one is found.
        AccurateDrawCreateGObj.current.JudgeWhetherTheTwoWallsAreRightAngles(wall1, _newV2, out wall2, out isVerticalDir);
        if (isVerticalDir)
        {
            // wall1 must be at least 150 and wall2 at least 100 by GetWallRealDistance; a shorter
            // wall only shows the toast.
            if (wall1.GetWallRealDistance() >= 150f && wall2.GetWallRealDistance() >= 100f)
            {
                // A temporary wall mark is used only to compute a check point. It is placed at the
                // new point, turned along wall1, its child is moved 20 units down its local y, and
                // the child's position is read back before the mark is destroyed.
                GameObject _tempWallMark = NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.WallMark_2DPrefab);
                _tempWallMark.name = "tempWallMark" + "tempWallMark";
                _tempWallMark.transform.localPosition = new Vector3(_newV2.x, _newV2.y, 0f);
                float anglefromLine = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wall1.StartingPoint.ToVector2(), wall1.EndingPoint.ToVector2());
                // The mark gets the line angle plus 180 degrees, the same rotation
                // createClosingLine gives its lines.
                _tempWallMark.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, anglefromLine + 180f));
                GameObject findGameObj = ShareMethods.GetSubGameObjectBySubName(_tempWallMark, "closingfalngpoint");
                findGameObj.transform.localPosition = new Vector3(0f, -20f, 0f);
                // InverseTransformPoint puts the check point in the 2D parent's local space, the
                // space the wall coordinates are compared in.
                Vector2 checkPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(findGameObj.transform.position);
                Destroy(_tempWallMark);
                bool isAPedal = false;
                // Only the out flag is used here; the returned intersection point is discarded.
                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wall2.StartingPoint.ToVector2(), wall2.EndingPoint.ToVector2(), checkPoint, out isAPedal);
                if (isAPedal)
                {
                    isPedal = isAPedal;
                    // The shared corner is wall1's start when wall2 is the wall before wall1, and
                    // its end otherwise.
                    if (wall1.GetLastWall().GUID == wall2.GUID)
                    {
                        Point = wall1.StartingPoint;
                    }
                    else
                    {
                        Point = wall1.EndingPoint;
                    }
                }
                else
                {
                    isPedal = isAPedal;
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
                    return;
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
                return;
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
        }
    }

    public List<string> SetWallDisplay = new List<string>();

    /// <summary>
    /// Positions and scales the edit-view model and its length, width, height and margin dimension
    /// lines for one attachment. The model is picked by attachment type. An L bay window gets its
    /// own layout from the model's current position and returns early. Other types reset the
    /// model's scale, lift it by the height from ground and then place the lines. Line scales
    /// divide sizes by 20 while offsets divide by ShareMethods.exceptNum.
    /// </summary>
    private void setDoubleFaceAttachment(DoubleFaceAttachment attachment)
    {
        float X = 1;
        float Y = 1;
        float Z = 1;
        GameObject EditGObj = null;
        switch (attachment.Type)
        {
            case AttachmentType.Door:
                EditGObj = EditViewDoorGObj;
                break;
            case AttachmentType.Window:
                EditGObj = EditViewPingKaiGObj;
                break;
            case AttachmentType.FrenchWindow:
                EditGObj = EditViewTuiLaGObj;
                break;
            case AttachmentType.BayWindow:
                EditGObj = EditViewPiaoGObj;
                break;
            case AttachmentType.Pass:
                EditGObj = EditViewHoleGObj;
                break;
            case AttachmentType.LBayWindow:
                EditGObj = EditViewLwinGObj;
                break;
            default:
                break;
        }
        if (attachment.Type == AttachmentType.LBayWindow)
        {
            // Rotations are reset before the Translate calls, because Translate moves along each
            // object's own axes and a rotation left from an earlier call would send the moves
            // elsewhere.
            EditGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            // Every L bay line starts from the model's current local position, which this branch
            // never changes.
            Vector3 lMarkLineV3 = new Vector3(EditGObj.transform.localPosition.x, EditGObj.transform.localPosition.y, EditGObj.transform.localPosition.z);
            EditViewLengthLine.transform.localPosition = lMarkLineV3;
            EditViewLengthTxT.transform.localPosition = lMarkLineV3;
            EditViewLengthLine.transform.localScale = new Vector3(attachment.Specification.Length / 20,2f,0.2f);
            // The offset is half the length divided by exceptNum, which shifts the line's centre
            // along the model.
            EditViewLengthLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
            EditViewLengthLine.transform.Translate(Vector3.forward * 0.03f);


            EditViewWidthLine.transform.localPosition = lMarkLineV3;
            EditViewWidthTxT.transform.localPosition = lMarkLineV3;
            EditViewWidthLine.transform.localScale = new Vector3(attachment.Specification.Width / 20, 2f, 0.2f);
            EditViewWidthLine.transform.Translate(Vector3.back * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            EditViewWidthLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum + 0.02f));
            // The rotation is applied after the moves, so the moves follow unrotated axes and only
            // the line's direction turns.
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));

            EditViewHeightLine.transform.localPosition = lMarkLineV3;
            EditViewHeightTxT.transform.localPosition = lMarkLineV3;
            EditViewHeightLine.transform.localScale = new Vector3(attachment.Specification.Height/20, 2f, 0.2f);
            EditViewHeightLine.transform.Translate(Vector3.up * (attachment.Specification.Height / ShareMethods.exceptNum / 2));
            EditViewHeightLine.transform.Translate(Vector3.forward * 0.03f);
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));




            // The second leg's lines are offset by LWinBSpecification, the second part's size,
            // though this line's scale still comes from Specification.Width.
            EditViewWidth2Line.transform.localPosition = lMarkLineV3;
            EditViewWidthTxT.transform.localPosition = lMarkLineV3;
            EditViewWidth2Line.transform.localScale = new Vector3(attachment.Specification.Width / 20, 2f, 0.2f);
            EditViewWidth2Line.transform.Translate(Vector3.forward * (attachment.LWinBSpecification.Length / ShareMethods.exceptNum + 0.03f));
            EditViewWidth2Line.transform.Translate(Vector3.left * (attachment.LWinBSpecification.Width / ShareMethods.exceptNum / 2));
            EditViewWidth2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));



            EditViewLength2Line.transform.localPosition = lMarkLineV3;
            EditViewLengthTxT.transform.localPosition = lMarkLineV3;
            EditViewLength2Line.transform.localScale = new Vector3(attachment.LWinBSpecification.Length / 20, 2f, 0.2f);
            EditViewLength2Line.transform.Translate(Vector3.forward * (attachment.LWinBSpecification.Length / ShareMethods.exceptNum / 2));
            EditViewLength2Line.transform.Translate(Vector3.right * 0.03f);
            EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));

            EditViewMarginLine.transform.localPosition = lMarkLineV3;
            EditViewMarginTxT.transform.localPosition = lMarkLineV3;
            EditViewMarginLine.transform.localScale = new Vector3(attachment.HeightFromGround.Value / 20f, 2f, 0.2f);
            EditViewMarginLine.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
            EditViewMarginTxT.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
            // Returning here skips the scale, lift and floor setup used by every other type.
            return;
        }
      
        EditGObj.transform.localScale = new Vector3(X, Y, Z);
        // Only a positive height from ground lifts the model; zero or negative places it at the
        // origin.
        if (attachment.HeightFromGround.Value > 0)
        {
            EditGObj.transform.localPosition = new Vector3(0, attachment.HeightFromGround.Value / ShareMethods.exceptNum,0);
        }
        else
        {
            EditGObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        // The floor plate is shown and sized from the attachment: length over 20, a fixed 0.1
        // thickness and width over 10.
        EditViewFloor.SetActive(true);
        float _length = attachment.Specification.Length/20;
        var _height = 0.1f;
        var _width = attachment.Specification.Width / 10;
        EditViewFloor.transform.localScale = new Vector3(_length, _height, _width);
        Vector3 MarkLineV3 = new Vector3(EditGObj.transform.localPosition.x, EditGObj.transform.localPosition.y, EditGObj.transform.localPosition.z);
        EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewLengthLine.transform.localPosition = MarkLineV3;
        EditViewLengthTxT.transform.localPosition = MarkLineV3;
        EditViewLengthLine.transform.localScale = new Vector3(attachment.Specification.Length / 20, 2f, 0.2f);
        // For every type except the bay window, the length line and its label also move forward by
        // half the width.
        if (attachment.Type != AttachmentType.BayWindow)
        {
            EditViewLengthLine.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            EditViewLengthTxT.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
        }
        
        
        EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewWidthTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewWidthLine.transform.localPosition = MarkLineV3;
        EditViewWidthTxT.transform.localPosition = MarkLineV3;
        EditViewWidthLine.transform.localScale = new Vector3(attachment.Specification.Width / 20, 2f, 0.2f);
        EditViewWidthLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
        EditViewWidthTxT.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
        // Bay windows instead move the width line and label back by half the width.
        if (attachment.Type == AttachmentType.BayWindow)
        {
            EditViewWidthLine.transform.Translate(Vector3.back * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            EditViewWidthTxT.transform.Translate(Vector3.back * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
        }
        EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewHeightTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewHeightLine.transform.localPosition = MarkLineV3;
        EditViewHeightTxT.transform.localPosition = MarkLineV3;
        EditViewHeightLine.transform.localScale = new Vector3(attachment.Specification.Height / 20, 2f, 0.2f);
        EditViewHeightLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
        EditViewHeightLine.transform.Translate(Vector3.up * (attachment.Specification.Height / ShareMethods.exceptNum / 2));
        EditViewHeightTxT.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
        EditViewHeightTxT.transform.Translate(Vector3.up * (attachment.Specification.Height / ShareMethods.exceptNum / 2));
        if (attachment.Type != AttachmentType.BayWindow)
        {
            EditViewHeightLine.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            EditViewHeightTxT.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
        }
        EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));




        EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewMarginTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        EditViewMarginLine.transform.localPosition = MarkLineV3;
        EditViewMarginTxT.transform.localPosition = MarkLineV3;
        // With no positive height from ground, the margin line is scaled to zero, which hides it
        // while it stays active.
        if (attachment.HeightFromGround.Value > 0)
        {
            EditViewMarginLine.transform.localScale = new Vector3(attachment.HeightFromGround.Value / 20f, 2f, 0.2f);
            EditViewMarginLine.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
            EditViewMarginTxT.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
        }
        else
        {
            EditViewMarginLine.transform.localScale = new Vector3(0,0,0);
        }
       
        EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
    }

    /// <summary>
    /// 记录是否唯一的边界的门窗，如果是就取消绑定
    /// </summary>
    [HideInInspector]
    public int curChangeWallNum = 1;
}
