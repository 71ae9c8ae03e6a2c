/*
 * Draws dimension lines in a 2D floor plan that show the distance from a selected item to its
 * surroundings, and moves the item when the user types a new distance. A singleton, created on
 * first use, attaches itself to a root under the house anchor. Callers pass endpoint pairs through
 * SetArrowAndPoint, which builds up to four furniture lines and two wall lines from one prefab,
 * sizes and labels them in millimetres, and hooks their labels' select events. Selecting a label
 * highlights it, records it in currentSelectMargineLine and passes its length to ZFTools. The
 * typed value returns through SetFurnitureDistance, SetDoorWinDistance or SureRaingingValue, which
 * move the 2D object, its 3D counterpart and the stored coordinate. MargineLineIsSelect freezes
 * line updates while a value is being edited.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FurnitureMarginLine : MonoBehaviour {

    /// <summary>
    /// Loaded from Resources in Awake. Every margin line and wall line is an instance of this
    /// prefab.
    /// </summary>
    private GameObject margineLinePrefab;

    /// <summary>
    /// Looked up under the house anchor in Awake. Each line is added as a child of this object.
    /// </summary>
    private GameObject parentObj;

    /// <summary>
    /// Created on first use and reused after that. Their names, "up", "down", "left" and "right",
    /// drive the label rotation in SelectLabelBg and UnSelectBg and the direction of movement in
    /// SetFurnitureDistance.
    /// </summary>
    private GameObject upMarginLine;
    private GameObject downMarginLine;
    private GameObject leftMarginLine;
    private GameObject rightMarginLine;
    /// <summary>
    /// Lines for doors, windows and holes, named "upWall" and "downwall". SetDoorWinDistance
    /// compares against these exact spellings, including the differing case.
    /// </summary>
    private GameObject upWallLine;
    private GameObject downWallLine;

    /// <summary>
    /// The label GameObject whose select event fired, not the line root. Its parent is the line
    /// root, so the parent's name tells which side was picked. The field is not cleared on
    /// deselect, so it still points at the last line when the typed value arrives.
    /// </summary>
    private GameObject currentSelectMargineLine;

    private static FurnitureMarginLine instance;
    /// <summary>
    /// Set each time SelectMargineLength is read. SetFurnitureDistance moves the item by the
    /// difference between the typed value and this length.
    /// </summary>
    private double oldLength;

    private UILabel label;
    private UITexture uiTexture;

    /// <summary>
    /// On first access, finds or creates the "MargineLine" object and reparents it under the house
    /// anchor with zero position and unit scale. It then adds this component, which runs Awake at
    /// once, so GlobalObject.houseAnchor must exist before the first access.
    /// </summary>
    public static FurnitureMarginLine Instance {
        get {
            if (instance == null) {
                GameObject lineRoot = GameObject.Find("MargineLine");
                if (lineRoot == null) {
                    lineRoot = new GameObject("MargineLine");
                }
                lineRoot.transform.parent = GlobalObject.houseAnchor.transform;
                lineRoot.transform.localPosition = Vector3.zero;
                lineRoot.transform.localScale = Vector3.one;
                instance = lineRoot.AddComponent<FurnitureMarginLine>();
            }
            return instance;
        }
    }


    /// <summary>
    /// True while a label is selected. SetMarigineLineName and SetWallLineName return early during
    /// that time, so the line being edited keeps its length and name until the value is applied,
    /// unSelected runs, or a deselect event arrives.
    /// </summary>
    private bool MargineLineIsSelect { set; get; }
    /// <summary>
    /// Set only on Android, by SetRangingValue. While it is true, HideLine leaves the input panel
    /// open, and Update closes the panel on the next press outside UGUI.
    /// </summary>
    private bool RaingingState { set; get; }

    /// <summary>
    /// Reads the length back from the label text. For example, "1234 mm" loses its last two
    /// characters to become "1234 ", and the first space-separated token parses as 1234. If there
    /// is no label or the token does not parse, it falls back to the collider width times 10,
    /// rounded up, so 12.34 becomes 124. Every read also overwrites oldLength.
    /// </summary>
    private double SelectMargineLength {
        get {
            if (currentSelectMargineLine != null) {
                bool state = false;
                string text = null;
                int length = 0;
                if (currentSelectMargineLine.GetComponentInChildren<UILabel>() != null) {
                    text = currentSelectMargineLine.GetComponentInChildren<UILabel>().text;
                    if (!string.IsNullOrEmpty(text) && text.Length >= 2) {
                        text = text.Substring(0, text.Length - 2);
                    }
                    if (!int.TryParse(text.Split(' ')[0], out length)) {
                        state = true;
                    }
                } else {
                    state = true;
                }

                if (state) {
                    // Collider width is in plan units, and multiplying by 10 gives millimetres,
                    // the same scale that MargineLineValue uses for the label text.
                    length = Mathf.CeilToInt(currentSelectMargineLine.GetComponent<BoxCollider>().size.x * 10);
                }
                oldLength = length;
                return length;
            } else {
                oldLength = 0;
                return 0;
            }
        }
    }

    /// <summary>
    /// The line root names set by SetMarigineLineName and SetWallLineName. The empty string
    /// returned when nothing is selected matches no case in the switches, so no movement happens.
    /// </summary>
    private string SelectName {
        get {
            if (currentSelectMargineLine != null) {
                return currentSelectMargineLine.transform.parent.name;
            } else {
                return "";
            }
        }
    }

    /// <summary>
    /// Caches the last label it found. When nothing is selected, it returns the label from an
    /// earlier selection, or null if there has been none.
    /// </summary>
    public UILabel MargineLineLabel {
        get {
            if (currentSelectMargineLine != null) {
                label = currentSelectMargineLine.GetComponentInChildren<UILabel>();
            }
            return label;
        }
    }

    /// <summary>
    /// The label's child texture serves as the highlight background. Its alpha is toggled between 0
    /// and 1 while the colour is kept.
    /// </summary>
    private UITexture SelectUITexture {
        get {
            if (MargineLineLabel != null) {
                uiTexture = MargineLineLabel.GetComponentInChildren<UITexture>();
            }
            return uiTexture;
        }
    }

    /// <summary>
    /// Only one rotation is kept. SelectLabelBg saves it before turning an up or down label, and
    /// UnSelectBg writes it back to both the up and down labels.
    /// </summary>
    private Quaternion SelectQuaternion { set; get; }

    /// <summary>
    /// Clears the highlight on all six lines. Lines that have not been created yet are skipped
    /// inside UnSelectBg.
    /// </summary>
    private void ResetLabelBg() {
        UnSelectBg(upMarginLine);
        UnSelectBg(downMarginLine);
        UnSelectBg(leftMarginLine);
        UnSelectBg(rightMarginLine);
        UnSelectBg(upWallLine);
        UnSelectBg(downWallLine);
    }

    /// <summary>
    /// Assumes every created line has a label with a UITexture child. Up and down labels get their
    /// saved rotation back, and then the background alpha goes to 0 with the RGB unchanged.
    /// </summary>
    private void UnSelectBg(GameObject go) {
        if (go != null) {
            UILabel lineLabel = go.GetComponentInChildren<UILabel>();
            switch (go.name) {
                case "up":
                case "down":
                    lineLabel.transform.localRotation = SelectQuaternion;
                    break;
                default:
                    break;
            }
            UITexture texture = lineLabel.GetComponentInChildren<UITexture>();
            texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 0);
        }
    }

    /// <summary>
    /// Saves the label's current rotation. It then turns up labels to -90 degrees and down labels
    /// to +90 degrees and raises the background alpha to 1. Left, right and wall labels keep their
    /// rotation.
    /// </summary>
    private void SelectLabelBg() {
        if (currentSelectMargineLine != null) {
            SelectQuaternion = MargineLineLabel.transform.localRotation;
            switch (SelectName) {
                case "up":
                    MargineLineLabel.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    break;
                case "down":
                    MargineLineLabel.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    break;
                default:
                    break;
            }
            SelectUITexture.color = new Color(SelectUITexture.color.r, SelectUITexture.color.g, SelectUITexture.color.b, 1);
        }
    }

    /// <summary>
    /// Runs inside the Instance getter's AddComponent call, so the prefab and parent are ready
    /// before any Set method can be reached through Instance.
    /// </summary>
    private void Awake() {
        if (margineLinePrefab == null) {
            margineLinePrefab = Resources.Load<GameObject>("UnityCore/MargineLine");
        }
        parentObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "MargineLine");
        RaingingState = false;
    }

    /// <summary>
    /// Each side setter creates its line once and then reuses it. The rotation passed in turns the
    /// sprite's local x axis toward that side: 90 points up, -90 down, 180 left and 0 right.
    /// </summary>
    public void SetUpMarinLine(Vector3 start, Vector3 end) {
        if (upMarginLine == null) {
            upMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, upMarginLine, "up", Quaternion.Euler(0, 0, 90));
    }

    public void SetDownMarigneLine(Vector3 start, Vector3 end) {
        if (downMarginLine == null) {
            downMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, downMarginLine, "down", Quaternion.Euler(0, 0, -90));
    }

    public void SetLeftMargineLine(Vector3 start, Vector3 end) {
        if (leftMarginLine == null) {
            leftMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, leftMarginLine, "left", Quaternion.Euler(0, 0, 180));
    }

    public void SetRightMargineLine(Vector3 start, Vector3 end) {
        if (rightMarginLine == null) {
            rightMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, rightMarginLine, "right", Quaternion.Euler(0, 0, 0));
    }



    /// <summary>
    /// World-space endpoints of the wall lines, overwritten in place on each call.
    /// SetDoorWinDistance reads them again after a label is selected.
    /// </summary>
    private Vector3[] upWallLineVec = new Vector3[2];
    private Vector3[] downWallLineVec = new Vector3[2];

    /// <summary>
    /// The endpoints are stored before SetWallLineName, which may return early while a label is
    /// selected. This means door movement always uses the latest pair, even when the drawn line is
    /// frozen.
    /// </summary>
    public void SetupWallLine(Vector3 start, Vector3 end) {
        if (upWallLine == null) {
            upWallLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        upWallLineVec[0] = start;
        upWallLineVec[1] = end;


        SetWallLineName(upWallLine, upWallLineVec, "upWall");
    }

    /// <summary>
    /// Uses the lowercase "downwall" name. SetDoorWinDistance and WallLineValue's Contains("up")
    /// test both depend on that exact spelling.
    /// </summary>
    public void SetdownWallLine(Vector3 start, Vector3 end) {
        if (downWallLine == null) {
            downWallLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        downWallLineVec[0] = start;
        downWallLineVec[1] = end;
        SetWallLineName(downWallLine, downWallLineVec, "downwall");
    }

    /// <summary>
    /// 隐藏间距线
    /// </summary>
    /// <param name="index">0：上，1：下，2：左，3：右</param>
    public void Hide(int index, bool state, bool isFurniture) {
        // With isFurniture, only the furniture line chosen by index is toggled, and both wall
        // lines are hidden. Otherwise, index 0 or 1 toggles upWall or downwall, and all four
        // furniture lines are hidden. Indices 2 and 3 then only hide the furniture lines.
        if (isFurniture) {
            if (upMarginLine != null) {
                if (index == 0) {
                    upMarginLine.SetActive(state);
                }
            }
            if (downMarginLine != null) {
                if (index == 1) {
                    downMarginLine.SetActive(state);
                }
            }

            if (leftMarginLine != null) {
                if (index == 2) {
                    leftMarginLine.SetActive(state);
                }
            }
            if (rightMarginLine != null) {
                if (index == 3) {
                    rightMarginLine.SetActive(state);
                }
            }

            if (upWallLine != null) {
                upWallLine.SetActive(false);
            }
            if (downWallLine != null) {
                downWallLine.SetActive(false);
            }
        } else {
            if (upWallLine != null) {
                if (index == 0) {
                    upWallLine.SetActive(state);
                }
            }
            if (downWallLine != null) {
                if (index == 1) {
                    downWallLine.SetActive(state);
                }
            }

            if (upMarginLine != null) {
                upMarginLine.SetActive(false);
            }

            if (downMarginLine != null) {
                downMarginLine.SetActive(false);
            }

            if (leftMarginLine != null) {
                leftMarginLine.SetActive(false);
            }
            if (rightMarginLine != null) {
                rightMarginLine.SetActive(false);
            }

        }
    }


    /// <summary>
    /// While any label is selected, both the name and the geometry stay as they were. The label is
    /// fetched with includeInactive, so the callback is still attached to a line that an earlier
    /// zero length deactivated.
    /// </summary>
    private void SetMarigineLineName(Vector3 start, Vector3 end, GameObject line, string name, Quaternion rotation) {
        if (MargineLineIsSelect) {
            return;
        }
        line.name = name;
        MargineLineValue(start, end, line, rotation);
        SetTriggerCallBack(line.GetComponentInChildren<UILabel>(true).gameObject);
    }

    /// <summary>
    /// UIEventListener.Get adds the listener component on the first call. Later calls see that
    /// component and skip, so the handler is subscribed only once per label.
    /// </summary>
    private void SetTriggerCallBack(GameObject go) {
        if (go.GetComponent<UIEventListener>() == null) {
            UIEventListener.Get(go).onSelect += MargineLineSelectCallback;
        }
    }

    /// <summary>
    /// Public mirror of the last select event state. It is set before the UGUI check, so it changes
    /// even when the rest of the event is ignored.
    /// </summary>
    public bool isSelectMargineLine = false;

    /// <summary>
    /// Events that land on UGUI are ignored. Otherwise, the previous label's highlight is cleared
    /// and InputNumberPanel resets it. Then the new state is stored, and on select the label is
    /// highlighted and its length is sent. Reading SelectMargineLength also fixes oldLength for the
    /// later SetFurnitureDistance.
    /// </summary>
    private void MargineLineSelectCallback(GameObject temp, bool state) {
        isSelectMargineLine = state;
        if (PanelManger.IsClickOnUGUI) {
            return;
        }
        if (currentSelectMargineLine != null) {
            ResetLabelBg();
            InputNumberPanel.Instance.ResetMarginLine(currentSelectMargineLine.GetComponentInChildren<UILabel>());
        }
        MargineLineIsSelect = state;
        if (state) {
            currentSelectMargineLine = temp;
            SelectLabelBg();
            string text = currentSelectMargineLine.GetComponentInChildren<UILabel>().text;
            if (!string.IsNullOrEmpty(text) && text.Length >= 2) {
                text = text.Substring(0, text.Length - 2);
            } else {
                text = "0";
            }
            // SelectMargineLength already holds a whole number, so "0" formatting just prints it,
            // for example 1234 as "1234".
            ZFTools._UserSetMargineLineDistance(System.Convert.ToDouble(SelectMargineLength).ToString("0"));
        } else {
            ResetLabelBg();
        }
    }




    /// <summary>
    /// 修改距离
    /// </summary>
    public void SetFurnitureDistance(string value) {
        // The value is in millimetres, and negative values only show a toast. The item moves along
        // one axis by (new - old) / 10 plan units, with the sign chosen by the selected side.
        ShareMethods.shareMethods.AddLogStrMessage("SetFurnitureDistance start");
        if (DrawRoomScript.drawRoomScript.ontapGObj == null) {
            return;
        }
        double newvalue = 0;
        double.TryParse(value, out newvalue);
        if (newvalue >= 0) {
            if (DrawRoomScript.drawRoomScript.ontapGObj != null) {
                // 2D product objects are named by their GUID, so the name looks up the product
                // data.
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
                if (roomProductDto == null) {
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("SetFurnitureDistance 111");
                HouseGroupProduct houseGroupProduct = null;
                HouseGroupProduct lv1HouseGroupProduct = null;
                //判断是否在群组里面
                GroupController.Instance.GetProductInGroupAndLevel1Group(roomProductDto.gUID, out houseGroupProduct, out lv1HouseGroupProduct);

                //判断是否为第一层级群组
                if (houseGroupProduct != null) {
                    if (lv1HouseGroupProduct != null) {
                        ShareMethods.shareMethods.AddLogStrMessage("SetFurnitureDistance group");
                        // The undo entry is recorded before any node is moved.
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, lv1HouseGroupProduct, null, null);
                        GameObject lv1GroupNode2D = GroupController.Instance.getGroupNodeObjIn2D(lv1HouseGroupProduct.GUID);
                        GameObject lv1GroupNode3D = GroupController.Instance.getGroupNodeObjIn3D(lv1HouseGroupProduct.GUID);
                        Vector3 lv1Pos = lv1GroupNode2D.transform.localPosition;
                        float lv1PosX = lv1Pos.x;
                        float lv1PosY = lv1Pos.y;
                        float lv1PosZ = lv1Pos.z;

                        // Example for the up side: old 500 mm, typed 300, so y increases by (500 -
                        // 300) / 10 = 20. For the down side with the same numbers, y decreases by
                        // 20. Left and right follow the same pattern on x.
                        switch (SelectName) {
                            case "up":
                                lv1PosY = ((float)(lv1PosY + (oldLength - newvalue) / 10d));
                                break;
                            case "down":
                                lv1PosY = ((float)(lv1PosY + (newvalue - oldLength) / 10));
                                break;
                            case "left":
                                lv1PosX = ((float)(lv1PosX + (newvalue - oldLength) / 10));
                                break;
                            case "right":
                                lv1PosX = ((float)(lv1PosX + (oldLength - newvalue) / 10));
                                break;
                            default:
                                break;
                        }
                        Vector3 pp = new Vector3(lv1PosX, lv1PosY, lv1PosZ);
                        if (lv1GroupNode2D != null) {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 2");
                            Vector3 positionValue = lv1GroupNode2D.transform.localPosition;
                            lv1GroupNode2D.transform.localPosition = pp;
                            // The model keeps the 2D position as an "x_y" string.
                            lv1HouseGroupProduct.coordinate = lv1GroupNode2D.transform.localPosition.x.ToString() + "_"
                                                               + lv1GroupNode2D.transform.localPosition.y.ToString();
                        }
                        if (lv1GroupNode3D != null) {
                            // The 2D x maps to 3D x and the 2D y maps to 3D z, both divided by
                            // exceptNum. The 3D height is kept.
                            lv1GroupNode3D.transform.localPosition = new Vector3(pp.x / ShareMethods.exceptNum, lv1GroupNode3D.transform.localPosition.y, pp.y / ShareMethods.exceptNum);
                        }
                        //如果没有选中
                        if (DrawLineTo2D.current.currentDrawLine2DProductObj == null) {
                            DrawLineTo2D.current.currentDrawLine2DProductObj = DrawRoomScript.drawRoomScript.ontapGObj;
                        }
                        if (ShareMethods.shareMethods.isMeasuringDistance) {
                            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(DrawLineTo2D.current.currentDrawLine2DProductObj);
                        }
                        DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
                    }
                    // Runs for any grouped product, including when no level-1 group was found and
                    // nothing moved.
                    FurnitureSize2D.Instance.GroupSetLabels(houseGroupProduct, true);
                } else {
                    //默认修改3D模型的位置
                    ShareMethods.shareMethods.AddLogStrMessage("SetFurnitureDistance product");
                    // Ungrouped path: the product's own 2D object and its 3D model move.
                    Vector3 position = DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition;
                    GameObject product3DGObj = ShareMethods.GetProduct3DGObj(DrawRoomScript.drawRoomScript.ontapGObj.name);
                    float posX = position.x;
                    float posY = position.y;
                    float posZ = position.z;
                    switch (SelectName) {
                        case "up":
                            posY = ((float)(posY + (oldLength - newvalue) / 10));
                            break;
                        case "down":
                            posY = (float)(posY + (newvalue - oldLength) / 10);
                            break;
                        case "left":
                            posX = (float)(posX + (newvalue - oldLength) / 10);
                            break;
                        case "right":
                            posX = ((float)(posX + (oldLength - newvalue) / 10));
                            break;
                        default:
                            break;
                    }
                    Vector3 tempVec = new Vector3(posX, posY, posZ);
                    RoomDto tempRoomDto = ShareMethods.GetRoomDtoDataByGUID(roomProductDto.RoomDtoGuid);
                    bool isLessRoom = false;
                    if (tempRoomDto != null) {
                        // Only the new centre point is tested against the room's walls. A true
                        // result shows a toast, and nothing is moved or recorded.
                        isLessRoom = ShareMethods.TriangleInPolygonOuter(tempRoomDto.WallGUIDList, new Vector2(posX, posY));

                    }
                    if (isLessRoom) {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入距离过大，导致产品在房间外，请重新输入", 0);
                    } else {
                        //插入撤销重做
                        RoomProductDto roomProductDtoBedding = null;
                        // The bedding product and the products listed as on top of this one are
                        // collected, without duplicates, so the undo entry can cover them too.
                        List<RoomProductDto> roomProductDtoList = new List<RoomProductDto>();
                        if (roomProductDto != null && !string.IsNullOrEmpty(roomProductDto.BeddingGUID)) {
                            roomProductDtoBedding = ShareMethods.GetProductDataByGUID(roomProductDto.BeddingGUID);
                        }
                        if (roomProductDto.OnProductGUIDList != null && roomProductDto.OnProductGUIDList.Count > 0) {
                            foreach (string tempOnGUID in roomProductDto.OnProductGUIDList) {
                                if (!string.IsNullOrEmpty(tempOnGUID)) {
                                    RoomProductDto tempRoomPro = ShareMethods.GetProductDataByGUID(tempOnGUID);
                                    if (tempRoomPro != null && !roomProductDtoList.Contains(tempRoomPro)) {
                                        roomProductDtoList.Add(tempRoomPro);
                                    }
                                }
                            }
                        }
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, roomProductDto, null, null, null, null, null, null, null, null, null, null, roomProductDtoList, null, null, null, roomProductDtoBedding, null, null, null);
                        //修改Product的位置坐标



                        DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition = tempVec;
                        // Refreshed after the move so the size labels follow the new position.
                        FurnitureSize2D.Instance.SetFurnitureLabel(DrawRoomScript.drawRoomScript.ontapGObj.transform, true);


                        roomProductDto.coordinate = tempVec.x.ToString() + "_" + tempVec.y.ToString();
                        if (product3DGObj != null) {
                            product3DGObj.transform.localPosition = new Vector3(tempVec.x / ShareMethods.exceptNum, product3DGObj.transform.localPosition.y, tempVec.y / ShareMethods.exceptNum);
                        }
                        //刷新距离线
                        if (DrawLineTo2D.current.currentDrawLine2DProductObj == null) {
                            DrawLineTo2D.current.currentDrawLine2DProductObj = DrawRoomScript.drawRoomScript.ontapGObj;
                        }
                        if (ShareMethods.shareMethods.isMeasuringDistance) {
                            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(DrawLineTo2D.current.currentDrawLine2DProductObj);
                        }

                        DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
                    }
                }
            }
        } else {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请输入正确的距离", 0);
        }
        // Clears the highlight and the selection flag after a move, a rejected move or a negative
        // value.
        ResetLabelBg();
        MargineLineIsSelect = false;
        ShareMethods.shareMethods.AddLogStrMessage("SetFurnitureDistance end");
    }
    /// <summary>
    /// 门窗距离
    /// </summary>
    public void SetDoorWinDistance(string value) {
        // Moves the tapped door (myType 1), window (2) or hole (3) along the wall lines. Any other
        // type returns without changes. The typed value is the distance in millimetres from the
        // selected wall line's end point.
        GameObject go = DrawRoomScript.drawRoomScript.ontapGObj;
        if (go != null) {
            if (go.GetComponent<FurnitureInfo3D>() != null) {
                FurnitureInfo3D fInfo3D = go.GetComponent<FurnitureInfo3D>();


                float otherThickness = 0;

                RoomWallDoorDto myDoor = null;
                RoomWallWindowDto myWin = null;
                RoomWallHoleDto myHole = null;
                RoomWallDto roomWall = null;
                if (fInfo3D.myType == 1) {
                    myDoor = ShareMethods.GetDoorDataByGUID(fInfo3D.myProGUID);
                    roomWall = ShareMethods.GetWallDataByGUID(myDoor.wallGUID);
                    if (myDoor != null) {
                        // The first "_"-separated field of realSize is the width. It is halved
                        // below and used to offset the final position.
                        otherThickness = float.Parse(myDoor.realSize.Split('_')[0]);
                    }
                } else if (fInfo3D.myType == 2) {
                    myWin = ShareMethods.GetWindowDataByGUID(fInfo3D.myProGUID);
                    roomWall = ShareMethods.GetWallDataByGUID(myWin.wallGUID);
                    if (myWin != null) {
                        otherThickness = float.Parse(myWin.realSize.Split('_')[0]);
                    }
                } else if (fInfo3D.myType == 3) {
                    myHole = ShareMethods.GetHoleDataByGUID(fInfo3D.myProGUID);
                    roomWall = ShareMethods.GetWallDataByGUID(myHole.wallGUID);
                    if (myHole != null) {
                        otherThickness = float.Parse(myHole.realSize.Split('_')[0]);
                    }
                }

                else {
                    return;
                }
                otherThickness = otherThickness / 2;

                Vector3[] moveArray = null;
                Vector3[] otherArray = null;
                // The selected wall line provides the segment to measure along. The other line is
                // used when the value runs past it.
                if (SelectName == "upWall") {
                    moveArray = upWallLineVec;
                    otherArray = downWallLineVec;
                } else if (SelectName == "downwall") {
                    moveArray = downWallLineVec;
                    otherArray = upWallLineVec;
                }

                // Nothing happens unless a wall line is selected. In that case the selection also
                // stays as it is.
                if (moveArray != null && otherArray != null) {
                    float parsedValue;
                    // A value that does not parse clears the selection before any undo entry is
                    // written.
                    if (!float.TryParse(value, out parsedValue)) {
                        ResetLabelBg();
                        MargineLineIsSelect = false;
                        return;
                    }
                    //插入撤销重做
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, myDoor, myWin, myHole, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    Vector3 tempV3 = go.transform.localPosition;
                    // Converted into the house anchor's local space, the same space as
                    // go.localPosition. Multiplying distances by 10 gives millimetres.
                    Vector3 start = GlobalObject.houseAnchor.transform.InverseTransformPoint(moveArray[0]);
                    Vector3 end = GlobalObject.houseAnchor.transform.InverseTransformPoint(moveArray[1]);
                    float distanceM = Vector2.Distance(start, end) * 10;
                    float setvalue = float.Parse(value);
                    Vector3 fInfo3dPos = go.transform.localPosition;
                    // Example: the line is 800 mm and the value is 500. Lerp(end, start, 500/800)
                    // gives the point 500 mm from the end. The second Lerp then pulls that point
                    // half the width (for example 450 mm for a 900 width) toward the current
                    // position. Unity clamps t to 0..1.
                    if (distanceM >= setvalue) {
                        tempV3 = Vector3.Lerp(end, start, setvalue / distanceM);
                        tempV3 = Vector3.Lerp(tempV3, fInfo3dPos, otherThickness / (Vector2.Distance(fInfo3dPos, tempV3) * 10));
                    } else {
                        // When the value is longer than the selected line, for example 1000 on an
                        // 800 line, the remaining 200 mm is measured from the other line's start
                        // toward its end.
                        setvalue = setvalue - distanceM;
                        start = GlobalObject.houseAnchor.transform.InverseTransformPoint(otherArray[0]);
                        end = GlobalObject.houseAnchor.transform.InverseTransformPoint(otherArray[1]);
                        distanceM = Vector2.Distance(start, end) * 10;
                        tempV3 = Vector3.Lerp(start, end, setvalue / distanceM);
                        tempV3 = Vector3.Lerp(tempV3, fInfo3dPos, otherThickness / (Vector2.Distance(fInfo3dPos, tempV3) * 10));

                    }
                    go.transform.localPosition = tempV3;
                    //记录距离房间起点的距离
                    if (roomWall != null) {
                        RoomPointDto beginRoomPoint = null;
                        RoomPointDto endRoomPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(roomWall, out beginRoomPoint, out endRoomPoint);
                        if (beginRoomPoint != null && endRoomPoint != null) {
                            Vector2 furnitureScreenPoint = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y);
                            bool isonLine = false;
                            //获取垂点
                            Vector2 verticalP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(beginRoomPoint.MyV2(), endRoomPoint.MyV2(), furnitureScreenPoint, out isonLine);
                            double distanceToStartPoint = Vector2.Distance(new Vector2((float)beginRoomPoint.x, (float)beginRoomPoint.y), verticalP);
                            if (myDoor != null) {
                                myDoor.distanceFromStart = distanceToStartPoint;
                            } else if (myWin != null) {
                                myWin.distanceFromStart = distanceToStartPoint;
                            } else if (myHole != null) {
                                myHole.distanceFromStart = distanceToStartPoint;
                            }
                        }

                    }
                    // After the move, the door wall sizes are redrawn and the selection is
                    // cleared.
                    DrawLineTo2D.current.currentDrawLine2DProductObj = go;
                    DrawLineTo2D.current.refreshDoorWallSize();
                    ResetLabelBg();
                    MargineLineIsSelect = false;
                }
            }

        }
    }



    /// <summary>
    /// Counterpart of SetMarigineLineName for wall lines. This lookup omits includeInactive, so it
    /// needs the label to be active.
    /// </summary>
    private void SetWallLineName(GameObject obj, Vector3[] line, string name) {
        if (MargineLineIsSelect) {
            return;
        }
        obj.name = name;
        WallLineValue(line, obj);
        SetWallTriggerCallBack(obj.GetComponentInChildren<UILabel>().gameObject);
    }
    private void SetWallTriggerCallBack(GameObject go) {
        if (go.GetComponent<UIEventListener>() == null) {
            UIEventListener.Get(go).onSelect += WallLineSelectCallback;
        }
    }
    /// <summary>
    /// Same flow as MargineLineSelectCallback, except the length goes to ZFTools' wall-line setter.
    /// </summary>
    private void WallLineSelectCallback(GameObject temp, bool state) {
        isSelectMargineLine = state;
        if (PanelManger.IsClickOnUGUI) {
            return;
        }
        if (currentSelectMargineLine != null) {
            ResetLabelBg();
            InputNumberPanel.Instance.ResetMarginLine(currentSelectMargineLine.GetComponentInChildren<UILabel>());
        }
        MargineLineIsSelect = state;
        if (state) {
            currentSelectMargineLine = temp;
            SelectLabelBg();
            string text = currentSelectMargineLine.GetComponentInChildren<UILabel>().text;
            if (!string.IsNullOrEmpty(text) && text.Length >= 2) {
                text = text.Substring(0, text.Length - 2);
            } else {
                text = "0";
            }
            ZFTools._UserSetWallLineDistance(System.Convert.ToDouble(SelectMargineLength).ToString("0"));
        } else {
            ResetLabelBg();
        }
    }

    /// <summary>
    /// Closes the input panel unless it is in wall-changing mode. It then clears highlights and the
    /// selection flag, keeping currentSelectMargineLine.
    /// </summary>
    public void unSelected() {
        if (MargineLineIsSelect) {
            if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf && !InputNumberPanel.Instance.IsChangeWall) {
                InputNumberPanel.Instance.Close();
            }
            if (currentSelectMargineLine != null) {
                ResetLabelBg();
            }
            MargineLineIsSelect = false;
        }
    }

    /// <summary>
    /// 设置位置信息
    /// </summary>
    private void MargineLineValue(Vector3 startP, Vector3 endP, GameObject go, Quaternion theta) {
        double lineLength = 0;

        switch (go.name) {
            case "left":
                lineLength = (double)startP.x * 10 - (double)endP.x * 10;
                break;
            case "right":
                lineLength = (double)endP.x * 10 - (double)startP.x * 10;
                break;
            case "up":
                lineLength = (double)endP.y * 10 - (double)startP.y * 10;
                break;
            case "down":
                lineLength = (double)startP.y * 10 - (double)endP.y * 10;
                break;
            default:
                break;
        }
        go.transform.localPosition = startP;
        UISprite uiSprite = go.GetComponent<UISprite>();
        UILabel lineLabel = uiSprite.GetComponentInChildren<UILabel>();
        // The cast applies to lineLength before the division, so this is integer division. For
        // example, 505.7 becomes 505 and then 50.
        uiSprite.width = (int)lineLength / 10;
        Vector3 labelPos = lineLabel.transform.localPosition;
        float x = (float)lineLength / 20;
        // Half the sprite width is lineLength / 20. Labels on lines shorter than 800 mm are placed
        // at 60 instead.
        x = x < 40 ? 60 : x;
        lineLabel.transform.localPosition = new Vector3(x, labelPos.y, -10);
        lineLabel.text = Convert.ToDouble(lineLength).ToString("0") + " mm";
        // Left and up lines point in the negative direction after rotation, so their labels are
        // flipped 180 degrees and moved to y -12.
        if (go.name.Equals("left") || go.name.Equals("up")) {
            lineLabel.transform.localRotation = Quaternion.Euler(0, 0, -180);
            lineLabel.transform.localPosition = new Vector3(lineLabel.transform.localPosition.x, -12, lineLabel.transform.localPosition.z);
        }

        // A zero or negative length, such as an end lying behind the start, hides the line. The
        // label text is still set.
        go.SetActive(lineLength > 0);

        go.transform.localRotation = theta;
    }

    /// <summary>
    /// "upWall" contains "up", so it is placed at the second point and angled toward the first.
    /// "downwall" is placed at the first point and angled toward the second. The angle comes from
    /// Atan2 in degrees, truncated to an int between -180 and 180. The z offset of -20 is applied
    /// before rotation.
    /// </summary>
    private void WallLineValue(Vector3[] line, GameObject go) {
        Vector3 FirstPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(line[0]);
        Vector3 SecondPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(line[1]);
        double lineLength = (double)(Vector2.Distance(FirstPos, SecondPos) * 10);
        int theta = 0;
        if (go.name.Contains("up")) {
            go.transform.localPosition = SecondPos - new Vector3(0, 0, 20);
            theta = (int)(Math.Atan2(FirstPos.y - SecondPos.y, FirstPos.x - SecondPos.x) * 180 / System.Math.PI);
        } else {
            go.transform.localPosition = FirstPos - new Vector3(0, 0, 20);
            theta = (int)(Math.Atan2(SecondPos.y - FirstPos.y, SecondPos.x - FirstPos.x) * 180 / System.Math.PI);
        }
        go.transform.localRotation = Quaternion.Euler(0, 0, theta);

        UISprite uiSprite = go.GetComponent<UISprite>();

        UILabel lineLabel = uiSprite.GetComponentInChildren<UILabel>();
        uiSprite.width = (int)lineLength / 10;
        Vector3 labelPos = lineLabel.transform.localPosition;
        float x = (float)lineLength / 20;
        x = x < 40 ? 60 : x;
        lineLabel.transform.localPosition = new Vector3(x, labelPos.y, -10);

        lineLabel.text = Convert.ToDouble(lineLength).ToString("0") + " mm";
        // Steep angles get an extra 180 degrees on the label's world rotation. For example, theta
        // 135 gives 315.
        if (theta < -91) {
            lineLabel.transform.rotation = Quaternion.Euler(0, 0, theta - 180);
        } else if (theta > 91) {
            lineLabel.transform.rotation = Quaternion.Euler(0, 0, theta + 180);
        } else {
            lineLabel.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        // Each wall label's collider is given a fixed size of 130 by 50, whatever the line length.
        BoxCollider bc = uiSprite.GetComponentInChildren<BoxCollider>();
        if (bc != null) {
            bc.size = new Vector3(130, 50, 0);
        }
        lineLabel.transform.localPosition = new Vector3(lineLabel.transform.localPosition.x, -12, lineLabel.transform.localPosition.z);
        go.SetActive(lineLength > 0);

    }

    /// <summary>
    /// Index 0 to 3 picks the up, down, left or right furniture line. For walls, only 0 (upWall)
    /// and 1 (downwall) apply. Other indices are ignored.
    /// </summary>
    public void SetArrowAndPoint(int i, Vector3 startP, Vector3 endP, bool isFurniture) {
        if (isFurniture) {
            switch (i) {
                case 0:
                    SetUpMarinLine(startP, endP);
                    break;
                case 1:
                    SetDownMarigneLine(startP, endP);
                    break;
                case 2:
                    SetLeftMargineLine(startP, endP);
                    break;
                case 3:
                    SetRightMargineLine(startP, endP);
                    break;
                default:
                    break;
            }
        } else {
            switch (i) {
                case 0:
                    SetupWallLine(startP, endP);
                    break;
                case 1:
                    SetdownWallLine(startP, endP);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 隐藏间距线
    /// </summary>
    public void HideLine(bool state) {
        if (upMarginLine != null) {
            upMarginLine.SetActive(state);
        }
        if (downMarginLine != null) {
            downMarginLine.SetActive(state);
        }
        if (leftMarginLine != null) {
            leftMarginLine.SetActive(state);
        }
        if (rightMarginLine != null) {
            rightMarginLine.SetActive(state);
        }
        if (upWallLine != null) {
            upWallLine.SetActive(state);
        }
        if (downWallLine != null) {
            downWallLine.SetActive(state);
        }

        // Tidying up happens only on hide, and only when neither ranging nor WallSizeController's
        // selection is active. Exceptions from the panel close are caught and dropped.
        // MargineLineIsSelect is left unchanged here.
        if (!state && !RaingingState && !WallSizeController.Instance.SelectState) {
            ResetLabelBg();
            try {

                if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject != null && InputNumberPanel.Instance.gameObject.activeSelf && !InputNumberPanel.Instance.IsChangeWall) {
                    InputNumberPanel.Instance.Close();
                }

            } catch (System.Exception) {        }
        }
    }

    public GameObject wallGobj = null;
    public GameObject furnitureGobj = null;
    /// <summary>
    /// Stores the pair that SureRaingingValue moves the furniture between. Only Android turns on
    /// RaingingState.
    /// </summary>
    public void SetRangingValue(GameObject wall, GameObject furniture) {
        if (ShareMethods.curDeviceType == MyDeviceType.Android) {
            RaingingState = true;
        }
        wallGobj = wall;
        furnitureGobj = furniture;
    }

    /// <summary>
    /// The typed value divided by furnitureScale gives a distance in plan units. If the furniture
    /// is aligned with the point within 0.01 on x, only y changes: for example, angle.y 100, pos.y
    /// 40, distance 30 and height 20 give y = 100 - 30 - 10 = 60. The y-aligned case works the same
    /// way using the width. Otherwise, the furniture shifts by pWH - fur_wall.
    /// </summary>
    public void SureRaingingValue(string value) {
        float typedValue = 0;
        if (furnitureGobj != null && wallGobj != null) {
            if (float.TryParse(value, out typedValue)) {
                float distance = float.Parse(value) / ShareMethods.furnitureScale;
                //物体的实际长，宽
                float width;
                float height = 0;
                // Width and height are used only to add half the size in the two axis-aligned
                // cases.
                ZFTools.ReCaculateFurnitureSize(furnitureGobj, out width, out height);
                Vector3 pos = furnitureGobj.transform.localPosition;

                //求出家具中心点到墙体的垂点
                Vector2 angle;
                Vector2 fur_wall;
                ShareMethods.shareMethods.distanceLineController.FurnitureDistanceFloor(furnitureGobj, wallGobj, out angle, out fur_wall);

                //得出家具中心点到墙体垂点的延长线轨迹上，输入间距的垂点坐标
                Vector2 pWH = Vector2.MoveTowards(angle, fur_wall, distance);

                //家具中心点到墙体垂点的延长线轨迹上，输入间距的垂点坐标,减去家具的起始坐标，用于后面的计算
                Vector2 pWH0 = Vector2.zero;

                //求出两个X轴之差的绝对值
                float now_wg = Math.Abs(fur_wall.x - pos.x);

                //求出两个y轴之差的绝对值
                float now_wy = Math.Abs(fur_wall.y - pos.y);

                float x = 0;
                float y = 0;
                //家具与墙垂直的情况下，x值不变
                if (now_wg < 0.01f) {
                    x = pos.x;
                    if (pos.y < angle.y) {
                        y = angle.y - distance - height / 2;
                    } else {
                        y = angle.y + distance + height / 2;
                    }
                    pWH0 = new Vector2(x, y);
                }
                //家具与墙垂直的情况下，y值不变
                else if (now_wy < 0.01f) {
                    y = pos.y;
                    if (pos.x < angle.x) {
                        x = angle.x - distance - width / 2;
                    } else {
                        x = angle.x + distance + width / 2;
                    }
                    pWH0 = new Vector2(x, y);
                } else {
                    x = pWH.x;
                    y = pWH.y;
                    pWH = new Vector2(x, y);
                    //计算家具中心点相距距离为distance ，且在延长线上的点，并输出该坐标
                    pWH0 = pWH - fur_wall + new Vector2(pos.x, pos.y);

                }


                //设置家具的x,y值
                Vector3 position = new Vector3(pWH0.x, pWH0.y, pos.z);
                furnitureGobj.transform.localPosition = position;

                //设置房间数据
                HouseGroupProduct houseGroup = GroupController.Instance.GetHouseGroupProductByGUID(furnitureGobj.name, false);

                //判断是否在群组里面
                if (houseGroup != null) {
                    FurnitureSize2D.Instance.GroupSetLabels(houseGroup, true);
                    houseGroup.coordinate = position.x.ToString() + "_" + position.y.ToString();
                } else {
                    RoomProductDto productDto = ShareMethods.GetProductDataByGUID(furnitureGobj.name);
                    if (productDto != null) {
                        productDto.coordinate = position.x.ToString() + "_" + position.y.ToString();
                    }

                    FurnitureSize2D.Instance.SetFurnitureLabel(furnitureGobj.transform, true);
                }
                // Cleared here only when a value parses. A value that does not parse keeps ranging
                // active until Update closes the panel.
                RaingingState = false;
                if (ShareMethods.shareMethods.isMeasuringDistance) {
                    ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(furnitureGobj);
                }

            }
        }
    }

    /// <summary>
    /// Solves y = kx + b for x. Example with points (0,1) and (2,5): k is 2 and b is 1, so y = 9
    /// gives x = 4. A line with zero slope divides by zero.
    /// </summary>
    private double binaryEquationGetX(float x1, float y1, float x2, float y2, double y) {
        Vector2 slopeAndIntercept = KBValue(x1, y1, x2, y2);
        float k = slopeAndIntercept.x;
        float b = slopeAndIntercept.y;
        return (y - b) / k;
    }

    /// <summary>
    /// Slope and intercept of the line through two points. When x1 equals x2, both come from a
    /// float division by zero.
    /// </summary>
    private Vector2 KBValue(float x1, float y1, float x2, float y2) {
        float k = (y1 - y2) / (x1 - x2);
        float b = (x1 * y2 - x2 * y1) / (x1 - x2);
        return new Vector2(k, b);
    }

    /// <summary>
    /// During ranging on Android, a left press outside UGUI closes an open input panel and ends
    /// ranging. If the panel is not open, ranging stays on.
    /// </summary>
    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            if (RaingingState) {
                if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf && !PanelManger.IsClickOnUGUI) {
                    InputNumberPanel.Instance.Close();
                    RaingingState = false;
                }
            }
        }
    }
}
