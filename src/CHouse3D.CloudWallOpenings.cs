/*
 * Builds cloud-render product records for the windows and holes on one wall, and adds a room's
 * walls to a CloudRenderResult. GetWallWindowList and GetWallHoleList take each live opening's 3D
 * object off its parent for a moment, read its transform into a CloudRenderProductDto, then put
 * back the parent and scale. GetWallWindowList also works out a WaiJingCoordinate on one side of
 * the wall, and makes a second pass for LBayWindow double-face attachments. Both methods share the
 * instance collection addedRenderDoorWinHole: only the first record for a GUID keeps its hole
 * model, so call order decides which entry that is. SetCloudRenderResultWallData hands each wall
 * side that faces the room to AddCloudRenderResultWall.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.UI;

using GaiaDrawingEnginee;


using System.Linq;
using GaiaDrawingEnginee.Attachment;
using DilitechUnityShare;
using System.Windows.Forms;
using Dest.Math;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Appends records to wallWindowList without clearing it, and returns at once if the wall or
    /// room is null. The room outline is built first because the WaiJing side test further down
    /// needs it.
    /// </summary>
    private void GetWallWindowList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallWindowList, RoomDto _room)
    {
        if (_roomWall == null || _room == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList start");
        // The room outline in plan coordinates, built from the room's point GUIDs in order. A
        // point whose lookup returns null is left out, so the polygon can have fewer vertices than
        // PointGUIDList has GUIDs.
        List<Vector2> roomVector2List = new List<Vector2>();

        foreach (string _pointGUID in _room.PointGUIDList)
        {
            RoomPointDto _RoomPointDto = ShareMethods.GetPointDataByGUID(_pointGUID);

            if (_RoomPointDto != null)
            {
                // Dividing by exceptNum scales the stored point into the units that the x/z of
                // detached transform positions are checked against in isInPolygonOuterByVecs.
                Vector2 _vector2 = new Vector2((float)_RoomPointDto.x / exceptNum, (float)_RoomPointDto.y / exceptNum);

                roomVector2List.Add(_vector2);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1");
        foreach (RoomWallWindowDto _win in _roomWall.WallWindowList)
        {

            // Null entries and entries with DeleteStatus 1 give no record and leave the scene
            // alone.
            if ((_win == null || _win.DeleteStatus == 1))
            {
                continue;
            }
            // This lookup only decides whether the window goes on: without an object the window is
            // skipped. LBayWindow and Gaia-default windows then swap in a named object ("_3D3" or
            // "_3D"), and GameObject.Find can return null, so _3DModel is checked again below.
            GameObject _3DModel = ShareMethods.GetWinAndDoor3DGObj(_win.gUID, _roomWall.gUID);

            if (_3DModel == null)
            {
                continue;
            }
            ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 a");
            GameObject OldParent = null;
            Vector3 OldScale = Vector3.zero;

            if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
            {
                _3DModel = GameObject.Find(_win.gUID + "_3D3");
            }
            else if (_win.isGaiaDefault)
            {
                _3DModel = GameObject.Find(_win.gUID + "_3D");
            }

            // Setting parent to null keeps the world pose in Unity, so localPosition,
            // localRotation and localScale read below are world-space values. OldScale is the
            // local scale taken before the detach, and it is written back at the end of the loop
            // body.
            if (_3DModel != null && _3DModel.transform.parent != null)
            {
                OldParent = _3DModel.transform.parent.gameObject;
                OldScale = _3DModel.transform.localScale;
                _3DModel.transform.parent = null;
            }

            CloudRenderProductDto _cwd = new CloudRenderProductDto();

            _cwd.gUID = _win.gUID;

            _cwd.hideDoorWinHoleModel = 0;

            // An entry starts visible (0) and is marked hidden (1) if the old parent is squashed
            // below 0.9 on y, or if in HomeMode the object is inactive.
            if (OldParent != null && OldParent.transform.localScale.y < 0.9f)
            {
                _cwd.hideDoorWinHoleModel = 1;
            }

            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && _3DModel != null && !_3DModel.activeSelf)
            {
                _cwd.hideDoorWinHoleModel = 1;
            }

            _cwd.isMiniVersion = _win.isMiniVersion;

            // long.Parse throws on a doorProductID that is not a number, which ends the whole
            // method and leaves this object detached. Default models always send ProductID 0.
            if (!_win.isGaiaDefault)
            {
                _cwd.ProductID = long.Parse(_win.doorProductID);
            }
            else
            {
                _cwd.ProductID = 0;
            }

            // originalSize must be at least three numbers joined by '_'; each one loses 2. For
            // "1200_240_1500" that gives Length 1198, Width 238, Height 1498.
            if (!string.IsNullOrEmpty(_win.originalSize))
            {
                _cwd.Length = double.Parse(_win.originalSize.Split('_')[0]) - 2;
                _cwd.Width = double.Parse(_win.originalSize.Split('_')[1]) - 2;
                _cwd.Height = double.Parse(_win.originalSize.Split('_')[2]) - 2;
            }
            ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 c");
            if (_3DModel != null)
            {
                // Y comes from the pre-detach local scale, so it is 0 when there was no parent. If
                // a child exists whose name is not one of the four helper names, the first such
                // child's local scale replaces all three values.
                _cwd.Scale = new CloudRenderScale();
                _cwd.Scale.X = _3DModel.transform.localScale.x;
                _cwd.Scale.Y = OldScale.y;
                _cwd.Scale.Z = _3DModel.transform.localScale.z;

                for (int _m = 0; _m < _3DModel.transform.childCount; _m++)
                {
                    GameObject _mObj = _3DModel.transform.GetChild(_m).gameObject;
                    if (_mObj.name != "GetMeshPar" && _mObj.name != "MaskBorder" && _mObj.name != "_face1Parent" && _mObj.name != "_face2Parent")
                    {
                        _cwd.Scale.X = _mObj.transform.localScale.x;
                        _cwd.Scale.Y = _mObj.transform.localScale.y;
                        _cwd.Scale.Z = _mObj.transform.localScale.z;
                        break;
                    }
                }

                _cwd.Coordinate = new CloudRenderPointDto();
                ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 d _win.CurWinType  = " + _win.CurWinType.ToString());
                // For an L bay window the position is the middle of the wall in plan, not the
                // model's own position. The model only supplies the height.
                if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                {
                    _cwd.Scale.X = _3DModel.transform.localScale.x;

                    RoomWallDto _roomWallData = ShareMethods.GetWallDataByGUID(_win.wallGUID);
                    if (_roomWallData == null || _roomWallData.DeleteStatus == 1)
                    {
                        // A missing or deleted wall behind the window means no record is added for
                        // it.
                        continue;
                    }

                    RoomPointDto beg = null;
                    RoomPointDto end = null;

                    ShareMethods.GetWallBeginAndEndPoint(_roomWallData, out beg, out end);

                    if (beg != null && end != null)
                    {
                        Vector2 begVector2 = new Vector2((float)beg.x, (float)beg.y);
                        Vector2 endVector2 = new Vector2((float)end.x, (float)end.y);
                        float _distance = Vector2.Distance(begVector2, endVector2);

                        // Moving half the distance from beg toward end gives the midpoint. For beg
                        // (0,0) and end (4000,0) that is (2000,0), and dividing by exceptNum gives
                        // X and Z.
                        Vector2 _vec2 = Vector2.MoveTowards(begVector2, endVector2, _distance / 2);

                        _cwd.Coordinate.X = (double)_vec2.x / ShareMethods.exceptNum;
                        _cwd.Coordinate.Y = _3DModel.transform.localPosition.y;
                        _cwd.Coordinate.Z = (double)_vec2.y / ShareMethods.exceptNum;
                    }
                    // LwinType is 2 for L bay windows found in this first loop, 1 for those found
                    // in the double-face pass below, and 0 for all other windows.
                    _cwd.LwinType = 2;
                    DoubleFaceAttachment _dafT = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_win.gUID);
                    if (_dafT != null)
                    {
                        // The second leg's width comes from LWinBSpecification and is multiplied
                        // by 10. If the attachment is not found, LWinOtherWidth keeps its default.
                        _cwd.LWinOtherWidth = _dafT.LWinBSpecification.Width * 10;
                    }
                    // The "_3D2" object, if present, supplies the scale of the corner piece;
                    // otherwise LWinIncludedAngleScale stays unset.
                    GameObject _3DModel2 = GameObject.Find(_win.gUID + "_3D2");
                    if (_3DModel2 != null)
                    {
                        _cwd.LWinIncludedAngleScale = new CloudRenderScale();
                        _cwd.LWinIncludedAngleScale.X = _3DModel2.transform.localScale.x;
                        _cwd.LWinIncludedAngleScale.Y = _3DModel2.transform.localScale.y;
                        _cwd.LWinIncludedAngleScale.Z = _3DModel2.transform.localScale.z;
                    }

                    // AddLWinCoordinate is the detached model's own position, and it is only sent
                    // when the wall's end point still resolves.
                    if (ShareMethods.GetPointDataByGUID(_roomWallData.EndPointGUID) != null)
                    {
                        _cwd.AddLWinCoordinate = new CloudRenderPointDto();
                        _cwd.AddLWinCoordinate.X = _3DModel.transform.localPosition.x;
                        _cwd.AddLWinCoordinate.Y = _3DModel.transform.localPosition.y;
                        _cwd.AddLWinCoordinate.Z = _3DModel.transform.localPosition.z;
                    }
                }
                else
                {
                    _cwd.LwinType = 0;
                    _cwd.Coordinate.X = _3DModel.transform.localPosition.x;
                    _cwd.Coordinate.Y = _3DModel.transform.localPosition.y;
                    _cwd.Coordinate.Z = _3DModel.transform.localPosition.z;
                }

                ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 e");
                // realSize is read as width first and depth second, each divided by 1000, and
                // needs at least two '_' parts or indexing throws. For "900_240" width is 0.9 and
                // depth 0.24.
                string[] size = _win.realSize.Split('_');
                float depth = float.Parse(size[1]) / 1000;
                float width = float.Parse(size[0]) / 1000;

                _cwd.WaiJingCoordinate = new CloudRenderPointDto();
                // The product lookup can change isMiniVersion. When the product's flag differs
                // from the window's, the product's value wins for the record; _win.isMiniVersion
                // is still what picks the rotation below.
                var _p = CSencesController.Instance.fnGetProducts(_win.doorProductID);
                if (_p != null && _p.isMiniVersion != _cwd.isMiniVersion)
                {
                    _cwd.isMiniVersion = _p.isMiniVersion;
                }
                ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 f  ShareMethods.currentProgramData.ProviderVersion = " + ShareMethods.currentProgramData.ProviderVersion);

                // Each branch moves the model along its own forward axis by +d and reads the front
                // point, moves by -2d and reads the rear point, then moves +d back, so the object
                // ends where it started. defultYangTai products and the final branch use d =
                // depth; ProviderVersion 1 uses d = depth/2, so depth 0.24 gives ±0.12.
                if (_p!=null && _p.proSort == ProduceSortList.defultYangTai)
                {
                    _3DModel.transform.Translate(Vector3.forward * depth);
                    Vector3 _wFront = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);

                    _3DModel.transform.Translate(Vector3.forward * (-depth));
                    _3DModel.transform.Translate(Vector3.forward * (-depth));
                    Vector3 _wBefore = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);
                    _3DModel.transform.Translate(Vector3.forward * depth);

                    // Only the front point's x/z is tested against the room outline. If the test
                    // returns false, the rear point is sent instead.
                    if (!ShareMethods.isInPolygonOuterByVecs(roomVector2List, new Vector2(_wFront.x, _wFront.z)))
                    {
                        _cwd.WaiJingCoordinate.X = _wBefore.x;
                        _cwd.WaiJingCoordinate.Y = _wBefore.y;
                        _cwd.WaiJingCoordinate.Z = _wBefore.z;
                    }
                    else
                    {
                        _cwd.WaiJingCoordinate.X = _wFront.x;
                        _cwd.WaiJingCoordinate.Y = _wFront.y;
                        _cwd.WaiJingCoordinate.Z = _wFront.z;
                    }
                }
                else if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    _3DModel.transform.Translate(Vector3.forward * depth / 2);
                    Vector3 _wFront = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);

                    _3DModel.transform.Translate(Vector3.forward * (-depth / 2));
                    _3DModel.transform.Translate(Vector3.forward * (-depth / 2));
                    Vector3 _wBefore = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);
                    _3DModel.transform.Translate(Vector3.forward * depth / 2);

                    if (!ShareMethods.isInPolygonOuterByVecs(roomVector2List, new Vector2(_wFront.x, _wFront.z)))
                    {
                        _cwd.WaiJingCoordinate.X = _wBefore.x;
                        _cwd.WaiJingCoordinate.Y = _wBefore.y;
                        _cwd.WaiJingCoordinate.Z = _wBefore.z;
                    }
                    else
                    {
                        _cwd.WaiJingCoordinate.X = _wFront.x;
                        _cwd.WaiJingCoordinate.Y = _wFront.y;
                        _cwd.WaiJingCoordinate.Z = _wFront.z;
                    }
                }
                else
                {
                    _3DModel.transform.Translate(Vector3.forward * depth);
                    Vector3 _wFront = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);

                    _3DModel.transform.Translate(Vector3.forward * (-depth));
                    _3DModel.transform.Translate(Vector3.forward * (-depth));
                    Vector3 _wBefore = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);
                    _3DModel.transform.Translate(Vector3.forward * depth);

                    if (!ShareMethods.isInPolygonOuterByVecs(roomVector2List, new Vector2(_wFront.x, _wFront.z)))
                    {
                        _cwd.WaiJingCoordinate.X = _wBefore.x;
                        _cwd.WaiJingCoordinate.Y = _wBefore.y;
                        _cwd.WaiJingCoordinate.Z = _wBefore.z;
                    }
                    else
                    {
                        _cwd.WaiJingCoordinate.X = _wFront.x;
                        _cwd.WaiJingCoordinate.Y = _wFront.y;
                        _cwd.WaiJingCoordinate.Z = _wFront.z;
                    }

                    // In the last branch, an L bay window drops the front/rear pick. It moves
                    // right by width/2 and back by depth+0.02, reads that point, then undoes both
                    // moves. For width 0.9 and depth 0.24 the offsets are 0.45 and 0.26.
                    if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                    {
                        _3DModel.transform.Translate(Vector3.left * (-width / 2));
                        _3DModel.transform.Translate(Vector3.forward * (-depth - 0.02f));

                        Vector3 _wzPos = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);
                        _cwd.WaiJingCoordinate.X = _wzPos.x;
                        _cwd.WaiJingCoordinate.Y = _wzPos.y;
                        _cwd.WaiJingCoordinate.Z = _wzPos.z;
                        _3DModel.transform.Translate(Vector3.left * (width / 2));
                        _3DModel.transform.Translate(Vector3.forward * (depth + 0.02f));
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 g _win.CurWinType = " + _win.CurWinType.ToString());
                // Rotation is taken from the detached object's Euler angles. The Y value can be
                // changed after this by the L bay, default-model and +180 rules, in that order.
                _cwd.RotateAngle = new CloudRenderRotateAngle();
                _cwd.RotateAngle.X = _3DModel.transform.localRotation.eulerAngles.x;
                float _rotY = _3DModel.transform.localRotation.eulerAngles.y;
                if ((_rotY > 45 && _rotY < 135) || _rotY > 225)
                {
                    _cwd.RotateAngle.X = _3DModel.transform.localRotation.eulerAngles.x;
                    _cwd.RotateAngle.Y = _3DModel.transform.localRotation.eulerAngles.y;
                    _cwd.RotateAngle.Z = _3DModel.transform.localRotation.eulerAngles.z;
                }
                else
                {
                    _cwd.RotateAngle.X = _3DModel.transform.localRotation.eulerAngles.x;
                    _cwd.RotateAngle.Y = _3DModel.transform.localRotation.eulerAngles.y;
                    _cwd.RotateAngle.Z = _3DModel.transform.localRotation.eulerAngles.z;
                }

                if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                {
                    // For an L bay window, Y is the angle anglefromLine gives for the wall joined
                    // at this wall's ending point, read on x/z, plus 180. This runs before the 180
                    // flip further down, so the two can add together.
                    GaiaPoint _end = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWall.gUID).EndingPoint;
                    Vector2 _sPoint = new Vector2(_end.GetEndPointWall().StartingPoint.ToVector3().x, _end.GetEndPointWall().StartingPoint.ToVector3().z);
                    Vector2 _ePoint = new Vector2(_end.GetEndPointWall().EndingPoint.ToVector3().x, _end.GetEndPointWall().EndingPoint.ToVector3().z);

                    float _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_sPoint, _ePoint);
                    _angle = _angle + 180;
                    _cwd.RotateAngle.Y = _angle;
                }
                // Gaia defaults send TextureID 0 and a defModelType of 2, 5 or 3 for Window,
                // BayWindow and FrenchWindow, and those three reset Y to the raw Euler angle.
                // Other default types keep the default defModelType and their Y value.
                if (_win.isGaiaDefault)
                {
                    _cwd.TextureID = 0;
                    _cwd.isDefModel = 1;
                    if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.Window)
                    {
                        _cwd.defModelType = 2;
                        _cwd.RotateAngle.Y = _3DModel.transform.localRotation.eulerAngles.y;
                    }
                    else if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow)
                    {
                        _cwd.defModelType = 5;
                        _cwd.RotateAngle.Y = _3DModel.transform.localRotation.eulerAngles.y;
                    }
                    else if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow)
                    {
                        _cwd.defModelType = 3;
                        _cwd.RotateAngle.Y = _3DModel.transform.localRotation.eulerAngles.y;
                    }

                }
                else
                {
                    _cwd.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_win.doorProductID);
                }
                ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 h _win.isMiniVersion = " + _win.isMiniVersion.ToString());
                // Y gets 180 more for mini-version windows, and also for non-mini ones unless the
                // product is defultYangTai. The result is not wrapped, so an Euler Y of 270 is
                // sent as 450.
                if (_win.isMiniVersion)
                {
                    _cwd.RotateAngle.Y = _cwd.RotateAngle.Y + 180;
                }
                else
                {
                    // _p comes from the product lookup, and a missing product is treated as a
                    // non-balcony product.
                    if(_p == null || _p.proSort != ProduceSortList.defultYangTai)
                    {
                        _cwd.RotateAngle.Y = _cwd.RotateAngle.Y + 180;
                    }                    
                }

                // Material overrides are copied field by field. Entries that are null, have no
                // sub-model material name or have matLibraryID 0 are dropped. The list is created
                // before filtering, so it can end up empty.
                if (_win.miniModelChangeMat != null && _win.miniModelChangeMat.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 1 i _win.miniModelChangeMat.Count = " + _win.miniModelChangeMat.Count.ToString());
                    if (_cwd.miniModelChangeMat == null)
                    {
                        _cwd.miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
                    }
                    foreach(RoomProductMiniModelChangeMat _m in _win.miniModelChangeMat)
                    {
                        if(_m !=null&& !string.IsNullOrEmpty(_m.subModelMatName) && _m.matLibraryID!=0 )
                        {
                            CloudRenderMiniModelChangeMat _cw = new CloudRenderMiniModelChangeMat();
                            _cw.subModelMatName = _m.subModelMatName;
                            _cw.matLibraryID = _m.matLibraryID;
                            _cw.Width = _m.sizeWidth;
                            _cw.Height = _m.sizeHeight;
                            _cw.defWidth = _m.deffaultSizeWidth;
                            _cw.defHeight = _m.deffaultSizeHeight;
                            _cw.TextureUVRotate = _m.TexAngle;
                            _cw.TextureUVXOffset = _m.texOffsetX;
                            _cw.TextureUVYOffset = _m.texOffsetY;
                            _cwd.miniModelChangeMat.Add(_cw);
                        }
                    }
                }

                // addedRenderDoorWinHole lives on the instance and is not cleared here. The first
                // record for a GUID, from any wall or from the hole method, keeps its hole model,
                // and every later record for that GUID has hideDoorWinHoleModel forced to 1.
                if (addedRenderDoorWinHole.Contains(_win.gUID))
                {
                    _cwd.hideDoorWinHoleModel = 1;
                }
                else
                {
                    addedRenderDoorWinHole.Add(_win.gUID);
                }

                // A record is added only when a 3D object was found. When the named lookup
                // returned null, nothing is added, though the GUID was not recorded either.
                wallWindowList.Add(_cwd);
            }

            // Reattaching keeps the world pose, and the saved local scale is then written back, so
            // the scene is left as it was before the read.
            if (OldParent != null)
            {
                _3DModel.transform.parent = OldParent.transform;
                _3DModel.transform.localScale = OldScale;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 2");
        //添加转角窗、boby窗的数据
        var _gw = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWall.gUID);
        if (_gw != null)
        {
            List<DoubleFaceAttachment> _dfaList = _gw.GetLastWall().GetDoubleFaceAttachments();
            if (_dfaList != null && _dfaList.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList 3");
                foreach (DoubleFaceAttachment _dfa in _dfaList)
                {
                    if (_dfa.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                    {
                        RoomWallWindowDto _win = ShareMethods.searchWindowFromData(_dfa.GUID, false);

                        GameObject OldParent = null;
                        GameObject _3DModel = null;
                        // Unlike the first loop, the fallback scale is (1,1,1), and the record's Y
                        // scale is read from the detached object itself.
                        Vector3 OldScale = new Vector3(1, 1, 1);

                        _3DModel = GameObject.Find(_dfa.GUID + "_3D1");

                        if (_3DModel != null && _3DModel.transform.parent != null)
                        {
                            OldParent = _3DModel.transform.parent.gameObject;
                            OldScale = _3DModel.transform.localScale;
                            _3DModel.transform.parent = null;
                        }

                        CloudRenderProductDto _cwd = new CloudRenderProductDto();

                        _cwd.isMiniVersion = _win.isMiniVersion;

                        _cwd.ProductID = long.Parse(_win.doorProductID);

                        if (!string.IsNullOrEmpty(_win.originalSize))
                        {
                            _cwd.Length = double.Parse(_win.originalSize.Split('_')[0]) - 2;
                            _cwd.Width = double.Parse(_win.originalSize.Split('_')[1]) - 2;
                            _cwd.Height = double.Parse(_win.originalSize.Split('_')[2]) - 2;
                        }

                        if (_3DModel != null)
                        {
                            _cwd.Scale = new CloudRenderScale();
                            _cwd.Scale.X = _3DModel.transform.localScale.x;
                            _cwd.Scale.Y = _3DModel.transform.localScale.y;
                            _cwd.Scale.Z = _3DModel.transform.localScale.z;
                            _cwd.Coordinate = new CloudRenderPointDto();

                            // The window data's own type must also be LBayWindow, or nothing is
                            // added. The midpoint is taken on the current wall (_roomWall), not on
                            // the attachment's wall.
                            if (_win.CurWinType == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                            {
                                RoomWallDto _roomWall2 = ShareMethods.GetWallDataByGUID(_roomWall.gUID);
                                if (_roomWall2 == null || _roomWall2.DeleteStatus == 1)
                                {
                                    continue;
                                }

                                RoomPointDto beg = null;
                                RoomPointDto end = null;

                                ShareMethods.GetWallBeginAndEndPoint(_roomWall2, out beg, out end);

                                if (beg != null && end != null)
                                {
                                    Vector2 begVector2 = new Vector2((float)beg.x, (float)beg.y);
                                    Vector2 endVector2 = new Vector2((float)end.x, (float)end.y);
                                    float _distance = Vector2.Distance(begVector2, endVector2);

                                    Vector2 _vec2 = Vector2.MoveTowards(begVector2, endVector2, _distance / 2);

                                    _cwd.Coordinate.X = (double)_vec2.x / ShareMethods.exceptNum;
                                    _cwd.Coordinate.Y = _3DModel.transform.localPosition.y;
                                    _cwd.Coordinate.Z = (double)_vec2.y / ShareMethods.exceptNum;
                                }
                                _cwd.LwinType = 1;
                                DoubleFaceAttachment _dafT = _dfa;
                                if (_dafT != null)
                                {
                                    // This leg's width comes from Specification rather than
                                    // LWinBSpecification, still multiplied by 10.
                                    _cwd.LWinOtherWidth = _dafT.Specification.Width * 10;
                                }

                                GameObject _3DModel2 = GameObject.Find(_win.gUID + "_3D2");
                                if (_3DModel2 != null)
                                {
                                    _cwd.LWinIncludedAngleScale = new CloudRenderScale();
                                    _cwd.LWinIncludedAngleScale.X = _3DModel2.transform.localScale.x;
                                    _cwd.LWinIncludedAngleScale.Y = _3DModel2.transform.localScale.y;
                                    _cwd.LWinIncludedAngleScale.Z = _3DModel2.transform.localScale.z;
                                }

                                if (ShareMethods.GetPointDataByGUID(_roomWall2.EndPointGUID) != null)
                                {
                                    _cwd.AddLWinCoordinate = new CloudRenderPointDto();
                                    _cwd.AddLWinCoordinate.X = _3DModel.transform.localPosition.x;
                                    _cwd.AddLWinCoordinate.Y = _3DModel.transform.localPosition.y;
                                    _cwd.AddLWinCoordinate.Z = _3DModel.transform.localPosition.z;
                                }

                                // Here the size comes from LWinBSpecification divided by 100. The
                                // model goes left by width+0.02 and forward by depth/2, the point
                                // is read, and both moves are undone; width 60 gives a 0.62 shift.
                                float width = _dafT.LWinBSpecification.Width / 100f;
                                float depth = _dafT.LWinBSpecification.Length / 100f;

                                _3DModel.transform.Translate(Vector3.left * (width + 0.02f));
                                _3DModel.transform.Translate(Vector3.forward * (depth / 2));
                                Vector3 _wzPos = new Vector3(_3DModel.transform.localPosition.x, _3DModel.transform.localPosition.y, _3DModel.transform.localPosition.z);
                                _cwd.WaiJingCoordinate = new CloudRenderPointDto();
                                _cwd.WaiJingCoordinate.X = _wzPos.x;
                                _cwd.WaiJingCoordinate.Y = _wzPos.y;
                                _cwd.WaiJingCoordinate.Z = _wzPos.z;
                                _3DModel.transform.Translate(Vector3.right * (width + 0.02f));
                                _3DModel.transform.Translate(Vector3.back * (depth / 2));

                                // Y rotation uses the wall joined at the ending point of the wall
                                // named by AttachedWallFaceGUID, plus 180. No further 180 flip is
                                // applied in this pass.
                                GaiaPoint _end = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_dfa.AttachedWallFaceGUID).EndingPoint;
                                Vector2 _sPoint = new Vector2(_end.GetEndPointWall().StartingPoint.ToVector3().x, _end.GetEndPointWall().StartingPoint.ToVector3().z);
                                Vector2 _ePoint = new Vector2(_end.GetEndPointWall().EndingPoint.ToVector3().x, _end.GetEndPointWall().EndingPoint.ToVector3().z);

                                float _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_sPoint, _ePoint);
                                _angle = _angle + 180;
                                _cwd.RotateAngle = new CloudRenderRotateAngle();
                                _cwd.RotateAngle.X = _3DModel.transform.localRotation.eulerAngles.x;
                                _cwd.RotateAngle.Y = _angle;
                                _cwd.RotateAngle.Z = _3DModel.transform.localRotation.eulerAngles.z;

                                _cwd.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_win.doorProductID);

                                wallWindowList.Add(_cwd);
                            }
                        }



                        // The object is reattached only if it had a parent, which puts back the
                        // pose and scale it had before the read.
                        if (_3DModel != null && OldParent != null)
                        {
                            _3DModel.transform.parent = OldParent.transform;
                            _3DModel.transform.localScale = OldScale;
                        }

                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("GetWallWindowList end");
    }

    /// <summary>
    /// Same steps as the first window loop, but with no L bay handling and no WaiJingCoordinate.
    /// Only a null wall ends the method early.
    /// </summary>
    private void GetWallHoleList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallHoleList, RoomDto _room)
    {

        if (_roomWall == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallHoleList start");
        foreach (RoomWallHoleDto _hole in _roomWall.WallHoleList)
        {
            if ((_hole == null || _hole.DeleteStatus == 1))
            {
                continue;
            }

            GameObject _3DModel = ShareMethods.GetWinAndDoor3DGObj(_hole.gUID, _roomWall.gUID);

            if (_3DModel == null)
            {
                continue;
            }

            // The wall-and-GUID lookup only decides whether the hole goes on; Gaia-default holes
            // then switch to the "_3D" object, which can be null.
            if (_hole.isGaiaDefault)
            {
                _3DModel = GameObject.Find(_hole.gUID + "_3D");
            }
            GameObject OldParent = null;
            Vector3 OldScale = Vector3.zero;


            if (_3DModel != null && _3DModel.transform.parent != null)
            {
                OldParent = _3DModel.transform.parent.gameObject;
                OldScale = _3DModel.transform.localScale;
                _3DModel.transform.parent = null;
            }

            CloudRenderProductDto _cwd = new CloudRenderProductDto();

            _cwd.gUID = _hole.gUID;


            _cwd.hideDoorWinHoleModel = 0;

            if (OldParent != null && OldParent.transform.localScale.y < 0.9f)
            {
                _cwd.hideDoorWinHoleModel = 1;
            }

            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && _3DModel != null && !_3DModel.activeSelf)
            {
                _cwd.hideDoorWinHoleModel = 1;
            }

            _cwd.isMiniVersion = _hole.isMiniVersion;

            if (!_hole.isGaiaDefault)
            {
                _cwd.ProductID = long.Parse(_hole.doorProductID);
            }
            else
            {
                _cwd.ProductID = 0;
            }
            if (!string.IsNullOrEmpty(_hole.originalSize))
            {
                _cwd.Length = double.Parse(_hole.originalSize.Split('_')[0]) - 2;
                _cwd.Width = double.Parse(_hole.originalSize.Split('_')[1]) - 2;
                _cwd.Height = double.Parse(_hole.originalSize.Split('_')[2]) - 2;
            }

            if (_3DModel != null)
            {
                _cwd.Scale = new CloudRenderScale();
                _cwd.Scale.X = _3DModel.transform.localScale.x;
                // With no parent, OldScale is zero, so Y stays 0 unless a non-helper child
                // overrides the scale.
                _cwd.Scale.Y = OldScale.y;
                _cwd.Scale.Z = _3DModel.transform.localScale.z;

                for (int _m = 0; _m < _3DModel.transform.childCount; _m++)
                {
                    GameObject _mObj = _3DModel.transform.GetChild(_m).gameObject;
                    if (_mObj.name != "GetMeshPar" && _mObj.name != "MaskBorder" && _mObj.name != "_face1Parent" && _mObj.name != "_face2Parent")
                    {
                        _cwd.Scale.X = _mObj.transform.localScale.x;
                        _cwd.Scale.Y = _mObj.transform.localScale.y;
                        _cwd.Scale.Z = _mObj.transform.localScale.z;
                        break;
                    }
                }


                _cwd.Coordinate = new CloudRenderPointDto();
                _cwd.Coordinate.X = _3DModel.transform.localPosition.x;
                _cwd.Coordinate.Y = _3DModel.transform.localPosition.y;
                _cwd.Coordinate.Z = _3DModel.transform.localPosition.z;

                _cwd.RotateAngle = new CloudRenderRotateAngle();
                _cwd.RotateAngle.X = _3DModel.transform.localRotation.eulerAngles.x;
                _cwd.RotateAngle.Y = _3DModel.transform.localRotation.eulerAngles.y;
                _cwd.RotateAngle.Z = _3DModel.transform.localRotation.eulerAngles.z;

                // Default holes send TextureID 0 and defModelType 4; other holes take the texture
                // ID of their product.
                if (_hole.isGaiaDefault)
                {
                    _cwd.TextureID = 0;
                    _cwd.isDefModel = 1;
                    _cwd.defModelType = 4;
                }
                else
                {
                    _cwd.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_hole.doorProductID);
                }

                // Every hole record gets 180 added to Y, with no wrap-around and no product check.
                _cwd.RotateAngle.Y = _cwd.RotateAngle.Y + 180;

                if (_hole.miniModelChangeMat != null && _hole.miniModelChangeMat.Count > 0)
                {
                    if (_cwd.miniModelChangeMat == null)
                    {
                        _cwd.miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
                    }
                    foreach (RoomProductMiniModelChangeMat _m in _hole.miniModelChangeMat)
                    {
                        if (_m != null && !string.IsNullOrEmpty(_m.subModelMatName) && _m.matLibraryID != 0)
                        {
                            CloudRenderMiniModelChangeMat _cw = new CloudRenderMiniModelChangeMat();
                            _cw.subModelMatName = _m.subModelMatName;
                            _cw.matLibraryID = _m.matLibraryID;
                            _cw.Width = _m.sizeWidth;
                            _cw.Height = _m.sizeHeight;
                            _cw.defWidth = _m.deffaultSizeWidth;
                            _cw.defHeight = _m.deffaultSizeHeight;
                            _cw.TextureUVRotate = _m.TexAngle;
                            _cw.TextureUVXOffset = _m.texOffsetX;
                            _cw.TextureUVYOffset = _m.texOffsetY;
                            _cwd.miniModelChangeMat.Add(_cw);
                        }
                    }
                }

                // Shares addedRenderDoorWinHole with the window method, so a GUID already sent as
                // a window or a hole is marked hidden here.
                if (addedRenderDoorWinHole.Contains(_hole.gUID))
                {
                    _cwd.hideDoorWinHoleModel = 1;
                }
                else
                {
                    addedRenderDoorWinHole.Add(_hole.gUID);
                }

                wallHoleList.Add(_cwd);
            }

            if (OldParent != null)
            {
                _3DModel.transform.parent = OldParent.transform;
                _3DModel.transform.localScale = OldScale;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallHoleList end");
    }

    //添加回CloudRenderResult数据
    private void SetCloudRenderResultWallData(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Goes through every wall in the program data, not only this room's walls. _room must be
        // non-null once a wall has a side GUID.
        foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
        {
            if (_wall == null || _wall.DeleteStatus == 1)
            {
                continue;
            }


            // Side A matching the room sends face 1, and side B sends face 2, each with the wall's
            // scene object as looked up.
            if (!string.IsNullOrEmpty(_wall.WallmeshARoomGuid) && _wall.WallmeshARoomGuid == _room.gUID)
            {
                GameObject _wObj1 = ShareMethods.getWallObjectByGUID(_wall.gUID);

                AddCloudRenderResultWall(cloudRender, _room, _wall, _wObj1, 1);
            }

            if (!string.IsNullOrEmpty(_wall.WallmeshBRoomGuid) && _wall.WallmeshBRoomGuid == _room.gUID)
            {
                GameObject _wObj1 = ShareMethods.getWallObjectByGUID(_wall.gUID);

                AddCloudRenderResultWall(cloudRender, _room, _wall, _wObj1, 2);
            }

            // A wall whose two sides both belong to this room is sent twice, once per face, and
            // also gets its border filled.
            if (!string.IsNullOrEmpty(_wall.WallmeshARoomGuid) && _wall.WallmeshARoomGuid == _room.gUID && !string.IsNullOrEmpty(_wall.WallmeshBRoomGuid) && _wall.WallmeshBRoomGuid == _room.gUID)
            {
                addCloudrenderResultFillWallBorder(cloudRender, _wall);
            }

        }
    }
}
