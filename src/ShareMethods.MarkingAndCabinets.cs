/*
 * Works out values for the accurate-drawing editor: the display length of a door or window marker
 * along its wall, a room's height, a 2D wall's tint, whether a product's realSize fills a wall
 * face, and the order and placement of category 22270 and 22260 products on a wall. Marker lengths
 * are read from or written to currentProgramData.displayWallLengthDic, the latter through
 * setWallDisplayLength, so a name that has been measured returns its stored value from then on.
 * setGuiZaoNiLayerByWallGUID renumbers the GuiZaoNiLayer of the products on a wall and then calls
 * setGuiZaoNiLocalPositionByWallGUID, which places each one from its coordinate string and pushes
 * it forward by its layer. Most methods read shared state from currentProgramData and from the
 * AccurateDrawCreateGObj.current selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dest.Math;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using GaiaDrawingEnginee;


public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    ///设置门窗在墙上的标准线
    /// </summary>
    public static int getSetDoorMarkingLine(string ontapGobjName)
    {
        // Returns the marker length in the unit furnitureScale converts to, rounded up; the result
        // is 0 when no branch below measures anything, and in that case nothing is stored.
        shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine start");

        // A length already stored for this name wins, so later calls return the same value without
        // measuring the scene objects again.
        int _distance = 0;
        if (currentProgramData.displayWallLengthDic != null && currentProgramData.displayWallLengthDic.ContainsKey(ontapGobjName))
        {
            _distance = currentProgramData.displayWallLengthDic[ontapGobjName];
        }
        else
        {
            // With a double-face attachment selected, only the three window types and attachments
            // whose AttachedWallBackGUID is set are measured; any other attachment leaves the
            // result at 0.
            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {
                if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window ||
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow ||
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow ||
                AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null)
                {
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window ||
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow ||
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow)
                    {
                        shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine 11");

                        // Precondition: curTapObj must have children named "rightpoint" and
                        // "leftpoint"; if one is missing, the transform access throws.
                        GameObject _rightPoint = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
                        GameObject _leftPoint = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "leftpoint");
                        // Assigning a Vector2 to localPosition converts it with z = 0, so these
                        // two lines flatten both markers onto the drawing plane before their world
                        // positions are read.
                        _rightPoint.transform.localPosition = new Vector2(_rightPoint.transform.localPosition.x, _rightPoint.transform.localPosition.y);
                        _leftPoint.transform.localPosition = new Vector2(_leftPoint.transform.localPosition.x, _leftPoint.transform.localPosition.y);
                        // Marker positions are taken in accurateDraw2DParent space as Vector2 (x,
                        // y), while the wall endpoints below use their 3D x and z, so the
                        // drawing's y axis stands for world z.
                        Vector2 _localRightPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_leftPoint.transform.position);
                        Vector2 _localLeftPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_rightPoint.transform.position);
                        GaiaWall _curWallData = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID);
                        Vector2 _wallLeftPos = new Vector2(_curWallData.StartingPoint.ToVector3().x, _curWallData.StartingPoint.ToVector3().z);
                        Vector2 _wallRightPos = new Vector2(_curWallData.EndingPoint.ToVector3().x, _curWallData.EndingPoint.ToVector3().z);
                        // The length runs from the wall's StartingPoint to the point held in
                        // _localLeftPos; for a distance of 1.234 and a furnitureScale of 100,
                        // CeilToInt(123.4) gives 124.
                        _distance = Mathf.CeilToInt(Vector2.Distance(_wallLeftPos, _localLeftPos) * furnitureScale);
                        setWallDisplayLength(ontapGobjName, _distance);
                    }
                    else
                    {
                        // For other attachments the measurement uses the wall found by
                        // AttachedWallBackGUID rather than by AttachedWallFaceGUID.
                        shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine 22");

                        GameObject _rightPoint = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
                        GameObject _leftPoint = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "leftpoint");
                        Vector2 _orignalRightPos = _rightPoint.transform.localPosition;
                        Vector2 _orignalLeftPos = _leftPoint.transform.localPosition;
                        // Both markers have their local y reduced by the attachment's
                        // Specification.Width and are read in parent space, then put back, so the
                        // scene is left as it was while the measurement is taken across the
                        // attachment's width.
                        _rightPoint.transform.localPosition = new Vector2(_rightPoint.transform.localPosition.x, _rightPoint.transform.localPosition.y - AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width);
                        _leftPoint.transform.localPosition = new Vector2(_leftPoint.transform.localPosition.x, _leftPoint.transform.localPosition.y - AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width);
                        Vector2 _localRightPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_rightPoint.transform.position);
                        Vector2 _localLeftPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_leftPoint.transform.position);
                        _rightPoint.transform.localPosition = _orignalRightPos;
                        _leftPoint.transform.localPosition = _orignalLeftPos;

                        GaiaWall _curWallData = null;
                        // A back-wall GUID of five characters or fewer skips the lookup and leaves
                        // 0, unstored.
                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
                        {
                            _curWallData = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID);

                            Vector2 _wallLeftPos = new Vector2(_curWallData.StartingPoint.ToVector3().x, _curWallData.StartingPoint.ToVector3().z);
                            Vector2 _wallRightPos = new Vector2(_curWallData.EndingPoint.ToVector3().x, _curWallData.EndingPoint.ToVector3().z);
                            _distance = Mathf.CeilToInt(Vector2.Distance(_wallLeftPos, _localLeftPos) * furnitureScale);
                            setWallDisplayLength(ontapGobjName, _distance);
                        }
                    }
                }
            }
            else
            {
                // With no double-face attachment selected, the current wall mark is measured,
                // using the child "leftpointS" in place of "leftpoint".
                shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine 33");

                GameObject _rightPoint = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
                GameObject _leftPoint = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "leftpointS");
                _rightPoint.transform.localPosition = new Vector2(_rightPoint.transform.localPosition.x, _rightPoint.transform.localPosition.y);
                _leftPoint.transform.localPosition = new Vector2(_leftPoint.transform.localPosition.x, _leftPoint.transform.localPosition.y);
                Vector2 _localRightPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_leftPoint.transform.position);
                Vector2 _localLeftPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_rightPoint.transform.position);
                GaiaWall _curWallData = null;
                // Precondition: curWallMark itself must be non-null here; only its Wall is tested.
                if (AccurateDrawCreateGObj.current.curWallMark.Wall != null && AccurateDrawCreateGObj.current.curWallMark.Wall.GUID.Length > 5)
                {
                    _curWallData = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(AccurateDrawCreateGObj.current.curWallMark.Wall.GUID);

                    Vector2 _wallLeftPos = new Vector2(_curWallData.StartingPoint.ToVector3().x, _curWallData.StartingPoint.ToVector3().z);
                    Vector2 _wallRightPos = new Vector2(_curWallData.EndingPoint.ToVector3().x, _curWallData.EndingPoint.ToVector3().z);
                    float _tempFloat = 0;
                    // The second '_'-separated part of the name picks the side: "wall1" measures
                    // from the wall's start to one marker, "wall2" from the other marker to the
                    // wall's end, and any other value stores and returns 0. A name with no '_'
                    // makes Split(...)[1] throw.
                    if (ontapGobjName.Split('_')[1] == "wall1")
                    {
                        _tempFloat = Vector2.Distance(_localRightPos, _wallLeftPos);
                    }
                    else if (ontapGobjName.Split('_')[1] == "wall2")
                    {
                        _tempFloat = Vector2.Distance(_localLeftPos, _wallRightPos);
                    }
                    _distance = Mathf.CeilToInt(_tempFloat * furnitureScale);
                    setWallDisplayLength(ontapGobjName, _distance);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine end");
        return _distance;
    }

    /// <summary>
    /// 计算房间高度，如果当前房间为空获取房间标准高度
    /// </summary>
    public static float returnRoomHeight(RoomDto RoomDto)
    {
        shareMethods.AddDiagnosisLogStrMessage("returnRoomHeight");
        float _retF = (float)currentProgramData.houseHeight;
        // ProviderVersion 1 always uses houseHeight; other versions use the room's own RoomHeight
        // when the room exists and that height is nonzero, divided by 1000 so 2800 becomes 2.8,
        // and fall back to houseHeight otherwise.
        if (currentProgramData.ProviderVersion == 1)
        {
            _retF = (float)currentProgramData.houseHeight;
        }
        else
        {
            if (RoomDto != null && RoomDto.RoomHeight != 0)
            {
                _retF = RoomDto.RoomHeight / 1000f;
            }
            else
            {
                _retF = (float)currentProgramData.houseHeight;
            }
        }

        return _retF;
    }
    /// <summary>
    /// 改变2D墙体颜色
    /// </summary>
    public static void Change2DWallGObjColor(GameObject _2DGObj, UnityEngine.Color changeColor)
    {
        if (_2DGObj == null) return;
        shareMethods.AddDiagnosisLogStrMessage("Change2DWallGObjColor");
        // Under provider version 2 the 2D wall is drawn by a UITexture whose color is set; objects
        // without that component are left unchanged.
        if (currentProgramData.ProviderVersion == 2)
        {
            if (_2DGObj.GetComponent<UITexture>() != null)
            {
                GaiaWall _wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_2DGObj.name);
                if (_wall != null && _wall.isSetted == false && currentProgramData.ProviderType == 2)
                {
                    _2DGObj.GetComponent<UITexture>().color = changeColor;
                }
                else
                {
                    _2DGObj.GetComponent<UITexture>().color = changeColor;
                }
            }
        }
        else
        {
            // Other versions tint the Renderer's material; reading Renderer.material gives this
            // object its own material instance, so other objects sharing the material keep their
            // color.
            if (_2DGObj.transform.GetComponent<Renderer>() != null && _2DGObj.transform.GetComponent<Renderer>().material != null)
            {
                _2DGObj.transform.GetComponent<Renderer>().material.color = changeColor;
            }
        }
    }

    /// <summary>
    /// Returns the object named onZhuZiMeshName under the first child of the product whose GUID is
    /// onZhuZiGUID, or null when that GUID is null or five characters or fewer, the product object
    /// is missing or childless, or the search finds nothing.
    /// </summary>
    public GameObject GetOnZhuZiMeshGObj(RoomProductDto _roomPro)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetOnZhuZiMeshGObj");
        GameObject _onZhuZiMeshGObj = null;
        if (_roomPro != null && _roomPro.onZhuZiGUID != null && _roomPro.onZhuZiGUID.Length > 5)
        {
            GameObject _onZhuZi3DGObj = GetProduct3DGObj(_roomPro.onZhuZiGUID);

            if (_onZhuZi3DGObj != null && _onZhuZi3DGObj.transform.childCount > 0)
            {
                _onZhuZiMeshGObj = GetSubGameObjectBySubName(_onZhuZi3DGObj.transform.GetChild(0).gameObject, _roomPro.onZhuZiMeshName);
            }
        }
        return _onZhuZiMeshGObj;
    }

    /// <summary>
    /// Returns the first four vertices of the object's mesh in world space, in vertex order; the
    /// object needs a parent, a MeshFilter and at least four vertices.
    /// </summary>
    public List<Vector3> GetZhuZiMeshV3s(GameObject zhuZiMeshGObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetZhuZiMeshV3s");
        // The object is detached for the read and reattached afterwards; assigning
        // transform.parent keeps the world pose, so it ends up under the same parent in the same
        // place.
        GameObject _proGObj = zhuZiMeshGObj.transform.parent.gameObject;
        zhuZiMeshGObj.transform.parent = null;
        Mesh _curProMesh = zhuZiMeshGObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> _curProV3s = new List<Vector3>();
        var _curProV1 = zhuZiMeshGObj.transform.TransformPoint(_curProMesh.vertices[0]);
        var _curProV2 = zhuZiMeshGObj.transform.TransformPoint(_curProMesh.vertices[1]);
        var _curProV3 = zhuZiMeshGObj.transform.TransformPoint(_curProMesh.vertices[2]);
        var _curProV4 = zhuZiMeshGObj.transform.TransformPoint(_curProMesh.vertices[3]);
        _curProV3s.Add(_curProV1);
        _curProV3s.Add(_curProV2);
        _curProV3s.Add(_curProV3);
        _curProV3s.Add(_curProV4);
        zhuZiMeshGObj.transform.parent = _proGObj.transform;
        return _curProV3s;
    }

    /// <summary>
    /// Builds a GaiaDrawingEnginee.CadDrawHelp from a null first argument and kuoZhanNum and
    /// returns whatever its KuozhanDuoBianXing produces for curV3s.
    /// </summary>
    public List<Vector3> kuoZhanV3(List<Vector3> curV3s, int kuoZhanNum)
    {
        shareMethods.AddDiagnosisLogStrMessage("kuoZhanV3");
        GaiaDrawingEnginee.CadDrawHelp cad = new GaiaDrawingEnginee.CadDrawHelp(null, kuoZhanNum);
        return cad.KuozhanDuoBianXing(curV3s);

    }

    /// <summary>
    /// Tests a product's realSize against the wall face on the product's room side: the width must
    /// be within 50 of the face length, and the height within 50 of either the trimmed face height
    /// or the full house height, with lengths multiplied by 1000 first.
    /// </summary>
    public bool checkGuiZaoNiShangPinPuMan(RoomWallDto wallDto, RoomProductDto guiZaoNiShangPin)
    {
        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 111");
        bool isPuman = false;
        if (wallDto == null || guiZaoNiShangPin == null)
        {
            return isPuman;
        }
        // Only angles whose remainder by 360 is positive return false here; 0, 360 and negative
        // angles such as -90 (remainder -90) go on to the size test.
        if (guiZaoNiShangPin.GuiZaoNiAngel % 360 > 0)
        {
            return isPuman;
        }
        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 22");
        GameObject curWallGObj = GetWall3DGObj(wallDto);
        RoomDto aRoomDto = null;
        RoomDto bRoomDto = null;
        // Get2DWallMeshInRoom gives the rooms on the wall's two sides; the side whose gUID equals
        // the product's RoomDtoGuid selects WallMesh_A or WallMesh_B. If neither matches, the
        // length stays 0 and the height stays houseHeight.
        Get2DWallMeshInRoom(wallDto, out aRoomDto, out bRoomDto);
        float wallLenth = 0;
        float wallHeight = (float)currentProgramData.houseHeight;
        Vector3 dingXianCenter = Vector3.zero;
        if (aRoomDto != null && aRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid)
        {
            shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan AA");
            GameObject wallMeshA = GetSubGameObjectBySubName(curWallGObj, "WallMesh_A");
            if (wallMeshA == null)
            {
                return isPuman;
            }
            MeshFilter curWallMeshF = wallMeshA.GetComponent<MeshFilter>();
            // Vertices 2 and 3 of the face mesh are taken as its ends, so the face length is their
            // distance in the mesh's local space.
            Vector3 leftPoint = curWallMeshF.mesh.vertices[2];
            Vector3 rightpoint = curWallMeshF.mesh.vertices[3];
            wallLenth = Vector3.Distance(leftPoint, rightpoint);
            Vector2 tempv2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(leftPoint.x, leftPoint.z), new Vector2(rightpoint.x, rightpoint.z));
            dingXianCenter = new Vector3(tempv2.x, 0, tempv2.y);
            // A TiJiaoXian or DingXian entry counts only when its ID parses to a nonzero integer,
            // and each one found takes its height divided by exceptNum off the face height; a
            // null, non-numeric or "0" ID leaves the height unchanged.
            if (wallDto.WallMeshATiJiaoXianID != null)
            {
                int substringAdd = 0;
                if (int.TryParse(wallDto.WallMeshATiJiaoXianID, out substringAdd) && substringAdd != 0)
                {
                    wallHeight = wallHeight - wallDto.WallMeshATiJiaoXianHeight / exceptNum;
                    float offset = wallDto.WallMeshATiJiaoXianHeight / exceptNum;
                }
            }
            if (wallDto.WallMeshADingXianID != null)
            {
                int substringReduce = 0;
                if (int.TryParse(wallDto.WallMeshADingXianID, out substringReduce) && substringReduce != 0)
                {
                    wallHeight = wallHeight - wallDto.WallMeshADingXianHeight / exceptNum;
                }
            }
        }
        else if (bRoomDto != null && bRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid)
        {

            shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan BB");
            GameObject wallMeshB = GetSubGameObjectBySubName(curWallGObj, "WallMesh_B");
            if (wallMeshB == null)
            {
                return isPuman;
            }
            MeshFilter curWallMeshF = wallMeshB.GetComponent<MeshFilter>();
            Vector3 leftPoint = curWallMeshF.mesh.vertices[2];
            Vector3 rightpoint = curWallMeshF.mesh.vertices[3];
            wallLenth = Vector3.Distance(leftPoint, rightpoint);
            Vector2 tempv2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(leftPoint.x, leftPoint.z), new Vector2(rightpoint.x, rightpoint.z));
            dingXianCenter = new Vector3(tempv2.x, 0, tempv2.y);
            // The same trimming as on side A, using the B face's fields.
            if (wallDto.WallMeshBTiJiaoXianID != null)
            {
                int substringAdd = 0;
                if (int.TryParse(wallDto.WallMeshBTiJiaoXianID, out substringAdd) && substringAdd != 0)
                {
                    wallHeight = wallHeight - wallDto.WallMeshBTiJiaoXianHeight / exceptNum;
                    float offset = wallDto.WallMeshBTiJiaoXianHeight / exceptNum;
                }
            }
            if (wallDto.WallMeshBDingXianID != null)
            {
                int substringReduce = 0;
                if (int.TryParse(wallDto.WallMeshBDingXianID, out substringReduce) && substringReduce != 0)
                {
                    wallHeight = wallHeight - wallDto.WallMeshBDingXianHeight / exceptNum;
                }
            }
        }
        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 33");
        // Lengths are multiplied by 1000 and rounded up so they can be compared with the integers
        // in realSize.
        int curProductWidth = (int)Mathf.Ceil((wallLenth * 1000));
        int curProductHeight = (int)Mathf.Ceil((wallHeight * 1000));
        int curHeight = (int)Mathf.Ceil(((float)currentProgramData.houseHeight * 1000));
        // realSize is read as '_'-separated integers, with part 0 compared with the width and part
        // 2 with the height; fewer than three parts or a non-numeric part throws. Example: a face
        // length of 3.2 gives 3200, and "3180_600_2750" passes the width test (difference 20), but
        // with houseHeight 2.8 and no trims both heights are 2800, so a difference of 50 fails the
        // strict < 50 and false is returned.
        string[] curProductInfos = guiZaoNiShangPin.realSize.Split('_');
        if (Mathf.Abs(int.Parse(curProductInfos[0]) - curProductWidth) < 50)
        {
            if (Mathf.Abs(int.Parse(curProductInfos[2]) - curProductHeight) < 50 ||
                Mathf.Abs(int.Parse(curProductInfos[2]) - curHeight) < 50)
            {
                isPuman = true;
            }
        }
        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 44");
        return isPuman;
    }

    #region 柜子高度调整
    /// <summary>
    /// Renumbers GuiZaoNiLayer as 1..n for the non-deleted category 22270 and 22260 products on a
    /// wall, keeping their relative order, then repositions them; GUIDs of five characters or fewer
    /// are ignored.
    /// </summary>
    public void setGuiZaoNiLayerByWallGUID(string wallGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLayerByWallGUID");
        if (wallGUID != null && wallGUID.Length > 5)
        {
            List<RoomProductDto> curGuiZaoNiList = new List<RoomProductDto>();
            foreach (RoomProductDto roomPro in currentProgramData.RoomProductDtoList)
            {
                if (roomPro != null && roomPro.DeleteStatus != 1)
                {
                    if (roomPro.categoryID == 22270 || roomPro.categoryID == 22260)
                    {
                        if (roomPro.wallGUID == wallGUID)
                        {
                            // A layer of 0 counts as unset; 1000000 sorts such products after
                            // every set layer.
                            if (roomPro.GuiZaoNiLayer == 0)
                            {
                                roomPro.GuiZaoNiLayer = 1000000;
                            }
                            curGuiZaoNiList.Add(roomPro);
                        }
                    }
                }
            }
            // An insertion-style sort by ascending layer: each item is swapped backwards past
            // earlier items with a strictly larger layer, so equal layers keep their list order.
            // Example: layers 3, 0, 1 become 3, 1000000, 1, sort to 1, 3, 1000000, and are
            // renumbered 1, 2, 3.
            for (int i = 1; i < curGuiZaoNiList.Count; i++)
            {
                int preIndex = i - 1;
                int curIndex = i;
                while (preIndex >= 0)
                {
                    if (curGuiZaoNiList[curIndex].GuiZaoNiLayer < curGuiZaoNiList[preIndex].GuiZaoNiLayer)
                    {
                        ChangeRoomProductValue(curGuiZaoNiList[curIndex], curGuiZaoNiList[preIndex]);
                        RoomProductDto tempRoomPro = curGuiZaoNiList[curIndex];
                        curGuiZaoNiList[curIndex] = curGuiZaoNiList[preIndex];
                        curGuiZaoNiList[preIndex] = tempRoomPro;
                        curIndex = preIndex;
                    }
                    preIndex--;
                }
            }
            // The list holds the same objects as RoomProductDtoList, so the compacted layers are
            // written back to the program data.
            for (int i = 0; i < curGuiZaoNiList.Count; i++)
            {
                curGuiZaoNiList[i].GuiZaoNiLayer = i + 1;
            }
            // A null roomPro selects the whole-wall mode of the positioning method.
            setGuiZaoNiLocalPositionByWallGUID(wallGUID, null);
        }
    }

    void ChangeRoomProductValue(RoomProductDto A, RoomProductDto B)
    {
        shareMethods.AddDiagnosisLogStrMessage("ChangeRoomProductValue");
        RoomProductDto tempRoomPro = A;
        A = B;
        B = tempRoomPro;
    }

    /// <summary>
    /// Places products at their stored coordinate "x_y" divided by exceptNum, with marginFloor
    /// divided by exceptNum as height, then moves each along its own forward axis by an amount
    /// based on GuiZaoNiLayer. With roomPro given only that product is placed, at layer/500;
    /// otherwise every matching product on wallGUID is placed at layer/1000, with an extra push for
    /// those inside the wall's outline.
    /// </summary>
    public void setGuiZaoNiLocalPositionByWallGUID(string wallGUID, RoomProductDto roomPro)
    {
        shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID");
        if (roomPro != null)
        {
            shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID roomPro != null ");
            GameObject _curGobj = GetProduct3DGObj(roomPro.gUID);
            // localPosition is reset from the coordinate before each Translate, so repeated calls
            // do not add up offsets.
            if (_curGobj != null && !string.IsNullOrEmpty(roomPro.coordinate))
            {
                float x = float.Parse(roomPro.coordinate.Split('_')[0]);
                float y = float.Parse(roomPro.coordinate.Split('_')[1]);
                Vector3 curPos = new Vector3((x) / (exceptNum), ((float)roomPro.marginFloor) / (exceptNum), (y) / (exceptNum));
                _curGobj.transform.localPosition = curPos;
                // Translate defaults to Space.Self, so the move follows the object's own forward
                // axis; layer 2 moves 0.004.
                _curGobj.transform.Translate(Vector3.forward * (roomPro.GuiZaoNiLayer / 500f));
            }
        }
        else if (wallGUID != null)
        {
            shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID wallGUID != null ");
            RoomWallDto wallDto = GetWallDataByGUID(wallGUID);
            GameObject wallObj = GetWall3DGObj(wallDto);
            if (wallDto != null && wallObj != null)
            {
                // The points GetLineExtendPoint returns for the wall's ends with 5 (four of them
                // are used) become the outline polygon after points 2 and 3 are exchanged, giving
                // the order 0, 1, 3, 2.
                Vector2[] pointArr = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(wallDto.MyBPV2(),
                    wallDto.MyEPV2(), 5);
                Vector2 tempV2 = pointArr[2];
                Vector2 tempV22 = pointArr[3];
                pointArr[2] = tempV22;
                pointArr[3] = tempV2;
                Polygon2 curRoomPolygon2 = new Polygon2(pointArr);
                curRoomPolygon2.UpdateEdges();
                foreach (RoomProductDto pro in currentProgramData.RoomProductDtoList)
                {
                    if (pro != null && pro.DeleteStatus != 1)
                    {
                        if (pro.categoryID == 22270 || pro.categoryID == 22260)
                        {
                            if (pro.wallGUID == wallGUID)
                            {
                                GameObject _curGobj = GetProduct3DGObj(pro.gUID);
                                if (_curGobj != null && !string.IsNullOrEmpty(pro.coordinate))
                                {
                                    float x = float.Parse(pro.coordinate.Split('_')[0]);
                                    float y = float.Parse(pro.coordinate.Split('_')[1]);
                                    Vector3 curPos = new Vector3((x) / (exceptNum), ((float)pro.marginFloor) / (exceptNum), (y) / (exceptNum));
                                    _curGobj.transform.localPosition = curPos;
                                    // Layer 2 moves 0.002 here; if the new local x and z, times
                                    // 100, fall inside the outline polygon, a further 2/230 ≈
                                    // 0.0087 is added, about 0.0107 in all.
                                    _curGobj.transform.Translate(Vector3.forward * (pro.GuiZaoNiLayer / 1000f));
                                    if (curRoomPolygon2.ContainsSimple(new Vector2(_curGobj.transform.localPosition.x * 100, _curGobj.transform.localPosition.z * 100)))
                                    {
                                        _curGobj.transform.Translate(Vector3.forward * (pro.GuiZaoNiLayer / 230f));
                                    }
                                }

                            }
                        }
                    }
                }
            }

        }
    }
    #endregion
}
