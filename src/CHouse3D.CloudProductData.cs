/*
 * Builds the product part of a cloud render request for one room from the saved product records
 * and their live scene objects. The room outline comes from the drawing engine, or from the room's
 * point records, and is widened so that a position test can pick up products the room does not
 * list. Each chosen product then takes one of three paths, chosen by its model size and a marker
 * child: a flat panel sent as four points, a beam or column passed to per-face helpers, or
 * furniture sent with position, angle, scale and texture. Scene objects leave their parent while
 * transforms are read and are put back afterwards.
 */
using GaiaDrawingEnginee;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class CHouse3D : MonoBehaviour
{

    /// <summary>
    /// Fills cloudRender.Products with the products in and around _room. A product is taken when
    /// the room lists its GUID, or when its position is not outside the room outline after that
    /// outline is widened. Beams and columns add one entry per face through other helpers. An
    /// exception in one product is logged and the loop moves on to the next product.
    /// </summary>
    private void SetCloudRenderResultProductData(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData start");
        // This helper is used only for the widening step below. The constructor arguments are
        // passed as they stand and are not read anywhere else in this method.
        CadDrawHelp _cadDrawHelp = new CadDrawHelp(null, 5);
        List<Vector3> allPoints = new List<Vector3>();
        // The engine's room is preferred as the source of the outline. The fallback below runs
        // only when no engine room matches this GUID.
        GaiaRoom gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(_room.gUID);
        List<Vector3> _temproom1 = new List<Vector3>();
        if (gaiaRoom != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 1");
            // Engine points keep their full 3D value. Only their x and z are used later, when the
            // widened outline is turned into 2D plan points.
            foreach (GaiaPoint _gaiapoint in gaiaRoom.GetPoints())
            {
                allPoints.Add(_gaiapoint.ToVector3());
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 2");
            // The fallback walks PointGUIDList in order and skips points that are missing or have
            // DeleteStatus 1. The record's y becomes z and the height is 0, so both sources put
            // the outline in the same x/z plane.
            foreach (string _pointGuid in _room.PointGUIDList)
            {
                RoomPointDto _temppoint = ShareMethods.GetPointDataByGUID(_pointGuid);
                if (_temppoint != null && _temppoint.DeleteStatus != 1)
                {
                    allPoints.Add(new Vector3((float)_temppoint.x, 0, (float)_temppoint.y));
                }
            }
        }
        // When widening the outline fails, _temproom1 stays empty. In that case only products the
        // room lists by GUID are taken, and the position test is skipped.
        try
        {
            // The widened outline is returned as 3D points. Only x and z of each point reach the
            // polygon test.
            _temproom1 = _cadDrawHelp.KuozhanDuoBianXing(allPoints);
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage(" _cadDrawHelp.KuozhanDuoBianXing error = " + ex.Message);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 3");
        // This list stays empty when widening threw, returned null or returned no points. The
        // position test below depends on it being non-empty.
        List<Vector2> roomVPointList = new List<Vector2>();
        if (_temproom1 != null && _temproom1.Count > 0)
        {
            foreach (Vector3 _roompoint in _temproom1)
            {
                roomVPointList.Add(new Vector2(_roompoint.x, _roompoint.z));
            }
        }

        // The loop covers every product of the whole program, not only this room's list, because a
        // product can also qualify by its position. Null records and records with DeleteStatus 1
        // are skipped.
        foreach (RoomProductDto _productDtoInfo in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_productDtoInfo != null && _productDtoInfo.DeleteStatus != 1)
            {
                // In home mode, products of these categories are always left out of the request.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && (_productDtoInfo.categoryID == 7333 || _productDtoInfo.categoryID == 3305 ||
                                                                                                               _productDtoInfo.categoryID == 10110 || _productDtoInfo.categoryID == 7396 || _productDtoInfo.categoryID == 22390))
                {
                    continue;
                }
                // The product stays null unless one of the two tests below picks it. Being listed
                // by GUID is checked first, so for a listed product the coordinate string is never
                // parsed.
                RoomProductDto _productDto = null;
                if (_room.RoomProductDtoGUIDList.Contains(_productDtoInfo.gUID))
                {
                    _productDto = _productDtoInfo;
                }
                else if (roomVPointList != null && roomVPointList.Count > 0)
                {
                    // The coordinate is read as "x_z_..." split on '_', and only the first two
                    // fields are used. This parse runs outside the per-product try block.
                    float _temployPositionX = float.Parse(_productDtoInfo.coordinate.Split('_')[0]);
                    // For example, a coordinate of "1200_300_0" gives the plan point (1200, 300),
                    // which is then tested against the widened outline.
                    float _temployPositionz = float.Parse(_productDtoInfo.coordinate.Split('_')[1]);
                    // A product is taken unless its point is outside the widened room outline, so
                    // products near the walls are included too.
                    if (!DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(roomVPointList, new Vector2(_temployPositionX, _temployPositionz)))
                    {
                        _productDto = _productDtoInfo;
                    }
                }
                if (_productDto != null)
                {
                    // When the front wall is hidden in home mode, products whose object is
                    // inactive are skipped. A product with no object is still taken.
                    if (homeModeWallStatus != 0 && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                    {
                        // This lookup runs only in home mode with the wall status set. In every
                        // other case the active state of the scene object plays no part in the
                        // choice.
                        GameObject _goobj = ShareMethods.GetProduct3DGObj(_productDto.gUID);
                        if (_goobj != null)
                        {
                            if (!_goobj.activeSelf)
                            {
                                continue;
                            }
                        }
                    }
                    // From here on, the same product record is used for each of the three output
                    // shapes.
                    string _tempguid = _productDto.gUID;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 1 id =" + _productDto.id);
                    // The model record is looked up by ModelID. When none is found, the zero-size
                    // test below fails and the product goes to the furniture, beam and column
                    // branch.
                    ProductModels _tempProductModels = CSencesController.Instance.fnGetProductModels(_productDto.ModelID);
                    // These two hold the detached object and its former parent from the moment of
                    // detaching, so the catch block can put the object back if anything later
                    // throws. They are reset for each product.
                    GameObject _detachedobj = null;
                    Transform _detachedparent = null;
                    try
                    {
                        // When the model has zero length, width and height, the product is treated
                        // as a flat panel built from four mesh vertices. All other models go to
                        // the furniture, beam and column branch.
                        if (_tempProductModels != null && _tempProductModels.Length <= 0 && _tempProductModels.Weight <= 0 && _tempProductModels.Height <= 0)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("create solrirel  1 _pData = " + _productDtoInfo.productID);
                            // Category 7390 is never sent as a panel.
                            if (_productDto.categoryID == 7390)
                            {
                                continue;
                            }
                            // A panel without a scene object builds no entry, because everything
                            // that can add the entry sits inside the check that the object exists.
                            GameObject _pgo = ShareMethods.GetProduct3DGObj(_tempguid);
                            GameObject _tempparentobj = null;
                            // The object is detached before any transform is read, so its values
                            // are not taken relative to its parent. It is put back under the same
                            // parent after its entry is built. Any new exit from this block must
                            // restore the parent first.
                            if (_pgo != null && _pgo.transform.parent != null)
                            {
                                _tempparentobj = _pgo.transform.parent.gameObject;
                                // This line detaches the object. Whatever returns it to the parent
                                // has to run on every path that follows.
                                _pgo.transform.parent = null;
                                _detachedobj = _pgo;
                                _detachedparent = _tempparentobj.transform;
                            }

                            // The two GuiZaoNi positions are always created, so every panel entry
                            // carries them, even when only the plain vertex path fills the entry.
                            CloudRenderProductDto _tempproduct = new CloudRenderProductDto();
                            _tempproduct.isMiniVersion = _productDto.isMiniVersion;
                            _tempproduct.gUID = _tempguid;
                            _tempproduct.GuiZaoNiCenterPos = new CloudRenderPointDto();
                            _tempproduct.GuiZaoNiSuCaiMovePos = new CloudRenderPointDto();
                            // A product ID that is not a valid long throws here. The catch then
                            // leaves the product out.
                            if (_productDto.productID != null && _productDto.productID != "" && _productDto.productID.Length > 0)
                            {
                                _tempproduct.ProductID = long.Parse(_productDto.productID);
                            }
                            // The sizes are reset to 0 first, so a missing originalSize sends all
                            // three as 0. An originalSize with fewer than three '_' fields throws
                            // on the index, and the catch leaves the product out.
                            _tempproduct.Length = 0;
                            _tempproduct.Width = 0;
                            _tempproduct.Height = 0;
                            if (_productDto.originalSize != null)
                            {
                                // originalSize is read as "length_width_height". An empty field
                                // leaves that size at 0.
                                if (_productDto.originalSize.Split('_')[0] != null && _productDto.originalSize.Split('_')[0].Length > 0)
                                {
                                    _tempproduct.Length = double.Parse(_productDto.originalSize.Split('_')[0]);
                                }
                                if (_productDto.originalSize.Split('_')[1] != null && _productDto.originalSize.Split('_')[1].Length > 0)
                                {
                                    _tempproduct.Width = double.Parse(_productDto.originalSize.Split('_')[1]);
                                }
                                if (_productDto.originalSize.Split('_')[2] != null && _productDto.originalSize.Split('_')[2].Length > 0)
                                {
                                    _tempproduct.Height = double.Parse(_productDto.originalSize.Split('_')[2]);
                                }
                            }
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 2");

                            // allowopreat decides whether the entry is added at the end.
                            // _isGuiZaoNi keeps the plain vertex path from also running for a
                            // panel that the wall path has already handled.
                            bool allowopreat = false;
                            bool _isGuiZaoNi = false;
                            if (_pgo != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("create solrirel  22");
                                // The component is searched on the object and all its descendants.
                                // When none is found, or its sort is neither GuiZaoNi kind, the
                                // panel goes to the plain vertex path.
                                FurnitureInfo3D _tempfur = _pgo.GetComponentInChildren<FurnitureInfo3D>();
                                if (_tempfur != null)
                                {
                                    if (_tempfur.myProSort == ProduceSortList.defaultGuiZaoNiSuCai || _tempfur.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("create solrirel  333");
                                        RoomWallDto _twalldto = ShareMethods.GetWallDataByGUID(_productDto.wallGUID);
                                        // A panel of this kind needs its wall. Without the wall it
                                        // is skipped.
                                        if (_productDto.wallGUID == null || _twalldto == null)
                                        {
                                            // This path restores the parent itself before
                                            // skipping, because the continue leaves without
                                            // reaching the normal reattach at the end of the
                                            // block.
                                            if (_tempparentobj != null)
                                            {
                                                _pgo.transform.parent = _tempparentobj.transform;
                                            }
                                            continue;
                                        }
                                        ShareMethods.shareMethods.AddLogStrMessage("create solrirel  444");
                                        // The flag comes from the shared helper, given the wall
                                        // record and the product. The wall GUID is also stored so
                                        // that the request names the wall the panel sits on.
                                        _tempproduct.isBooleanDoorWin = ShareMethods.shareMethods.checkGuiZaoNiShangPinPuMan(_twalldto, _productDto);
                                        _tempproduct.GuiZaoNiInWallName = _productDto.wallGUID;
                                        GameObject _tempgo = null;
                                        // The product kind reads the sub-object named
                                        // "FurnitureDefault", and the material kind reads
                                        // "Furniture01", both looked up under the first child. If
                                        // the sub-object is not found, GetComponent throws and the
                                        // catch leaves the product out.
                                        if (_tempfur.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                        {
                                            _tempgo = ShareMethods.GetSubGameObjectBySubName(_pgo.transform.GetChild(0).gameObject, "FurnitureDefault");
                                        }
                                        else
                                        {
                                            _tempgo = ShareMethods.GetSubGameObjectBySubName(_pgo.transform.GetChild(0).gameObject, "Furniture01");
                                        }
                                        MeshFilter _tempmesh = _tempgo.GetComponent<MeshFilter>();
                                        // Only the first four vertices are used. A mesh with fewer
                                        // than four gives no points, so the product is not added.
                                        if (_tempmesh.mesh.vertices.Length >= 4)
                                        {
                                            _tempproduct.solriRelPoints = new List<CloudRenderPointDto>();
                                            for (int j = 0; j < 4; j++)
                                            {
                                                Vector3 vertex = _tempmesh.mesh.vertices[j];
                                                CloudRenderPointDto tpoint = new CloudRenderPointDto();
                                                // TransformPoint uses the object's world transform.
                                                // Detaching the root does not change it, because
                                                // Unity keeps the world pose when the parent is set
                                                // to null.
                                                Vector3 temppoint = _tempgo.transform.TransformPoint(vertex);
                                                // The points are stored relative to
                                                // GlobalObject.furniturePanel and not in world
                                                // space.
                                                Vector3 resultpoint = GlobalObject.furniturePanel.transform.InverseTransformPoint(temppoint);
                                                tpoint.X = resultpoint.x;
                                                tpoint.Y = resultpoint.y;
                                                tpoint.Z = resultpoint.z;
                                                // The vertex at index 2 is inserted at position 1,
                                                // so the list order becomes v0, v2, v1, v3. The
                                                // later steps treat entries 0 and 1 as one edge, and
                                                // with this order that edge runs from v0 to v2. Keep
                                                // this reordering if you change either part.
                                                if (j == 2)
                                                {
                                                    _tempproduct.solriRelPoints.Insert(1, tpoint);
                                                }
                                                else
                                                {
                                                    _tempproduct.solriRelPoints.Add(tpoint);
                                                }
                                            }
                                            ShareMethods.shareMethods.AddLogStrMessage("create solrirel  555");
                                            // These two points are entries 0 and 1 of the
                                            // reordered list, so in mesh order they are vertex 0
                                            // and vertex 2.
                                            Vector3 _tV1 = new Vector3((float)_tempproduct.solriRelPoints[0].X, (float)_tempproduct.solriRelPoints[0].Y, (float)_tempproduct.solriRelPoints[0].Z);
                                            Vector3 _tV2 = new Vector3((float)_tempproduct.solriRelPoints[1].X, (float)_tempproduct.solriRelPoints[1].Y, (float)_tempproduct.solriRelPoints[1].Z);
                                            // The centre lies on the first edge of the reordered
                                            // list, which is v0 to v2 in mesh order.
                                            Vector3 _tpcenter = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_tV1, _tV2);
                                            _tempproduct.GuiZaoNiCenterPos.X = _tpcenter.x;
                                            _tempproduct.GuiZaoNiCenterPos.Y = _tpcenter.y;
                                            _tempproduct.GuiZaoNiCenterPos.Z = _tpcenter.z;

                                            // Each point is built as a Vector3 of (X, Z) and
                                            // converted to a Vector2. The conversion keeps those
                                            // two values as the plan point and drops the zero
                                            // third value.
                                            Vector2 _tempV1 = new Vector3((float)_tempproduct.solriRelPoints[0].X, (float)_tempproduct.solriRelPoints[0].Z);
                                            Vector2 _tempV2 = new Vector3((float)_tempproduct.solriRelPoints[1].X, (float)_tempproduct.solriRelPoints[1].Z);
                                            // getp offsets the edge by 0.4 to both sides and
                                            // returns four points. Points 0 and 1 lie on one side
                                            // and points 2 and 3 on the other, and each pair's
                                            // midpoint is taken. The first midpoint that is not
                                            // outside the room walls chooses the side. The centre
                                            // then moves 0.002 toward it, with Y kept, which sets
                                            // GuiZaoNiSuCaiMovePos. When neither midpoint passes
                                            // the test, GuiZaoNiSuCaiMovePos keeps the default
                                            // from its constructor.
                                            Vector2[] _tempvs = DrawRoomScript.drawRoomScript.shareMathD.getp(_tempV1, _tempV2, 0.4f);
                                            Vector2 _tempcenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(_tempvs[0], _tempvs[1]);
                                            Vector2 _tempcenter2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(_tempvs[2], _tempvs[3]);
                                            // The midpoint is multiplied by ShareMethods.exceptNum
                                            // before the wall test, so the test works in the units
                                            // of the wall data and not in scene units.
                                            if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, _tempcenter * ShareMethods.exceptNum))
                                            {
                                                // The 2D midpoint's y is a plan z, so it goes into
                                                // the Z of the target. The centre's own height is
                                                // kept, so the move stays level at 0.002 toward the
                                                // chosen side.
                                                Vector3 _temppositon1 = Vector3.MoveTowards(_tpcenter, new Vector3(_tempcenter.x, _tpcenter.y, _tempcenter.y), 0.002f);
                                                _tempproduct.GuiZaoNiSuCaiMovePos.X = _temppositon1.x;
                                                _tempproduct.GuiZaoNiSuCaiMovePos.Y = _temppositon1.y;
                                                _tempproduct.GuiZaoNiSuCaiMovePos.Z = _temppositon1.z;
                                            }
                                            else if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, _tempcenter2 * ShareMethods.exceptNum))
                                            {
                                                Vector3 _temppositon2 = Vector3.MoveTowards(_tpcenter, new Vector3(_tempcenter2.x, _tpcenter.y, _tempcenter2.y), 0.002f);
                                                _tempproduct.GuiZaoNiSuCaiMovePos.X = _temppositon2.x;
                                                _tempproduct.GuiZaoNiSuCaiMovePos.Y = _temppositon2.y;
                                                _tempproduct.GuiZaoNiSuCaiMovePos.Z = _temppositon2.z;
                                            }
                                        }
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 3");
                                        // The surface type comes from the price-option text. Text
                                        // containing 平 gives 0 (flat), 凹 gives 1 (concave) and 凸
                                        // gives 2 (convex). Anything else, including null, gives
                                        // 0.
                                        if (_tempfur.myProSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                        {
                                            // The colour is copied as it stands. The surface type
                                            // is then looked up through the price-option text for
                                            // the same MakeupID that later becomes the texture ID.
                                            _tempproduct.GuiZaoNiSuCaiColor = _productDto.guiZaoNiSuCaiColor;
                                            string _tstr = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByTextureID(_productDto.MakeupID);
                                            if (_tstr == null)
                                            {
                                                _tempproduct.GuiZaoNiSuCaiType = 0;
                                            }
                                            else if (_tstr.Contains("平"))
                                            {
                                                _tempproduct.GuiZaoNiSuCaiType = 0;
                                            }
                                            else if (_tstr.Contains("凹"))
                                            {
                                                _tempproduct.GuiZaoNiSuCaiType = 1;
                                            }
                                            else if (_tstr.Contains("凸"))
                                            {
                                                _tempproduct.GuiZaoNiSuCaiType = 2;
                                            }
                                            else
                                            {
                                                _tempproduct.GuiZaoNiSuCaiType = 0;
                                            }
                                            // The UV display type is looked up by product ID, not
                                            // by MakeupID.
                                            _tempproduct.GuiZaoNiSuCaiUVType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(_productDto.productID);
                                        }
                                        // For this kind of product realSize replaces the sizes
                                        // taken from originalSize. The original sizes are kept in
                                        // the GuiZaoNiDef fields.
                                        if (_productDto.realSize.Split('_')[0] != null && _productDto.realSize.Split('_')[0].Length > 0)
                                        {
                                            _tempproduct.Length = double.Parse(_productDto.realSize.Split('_')[0]);
                                        }
                                        if (_productDto.realSize.Split('_')[1] != null && _productDto.realSize.Split('_')[1].Length > 0)
                                        {
                                            _tempproduct.Width = double.Parse(_productDto.realSize.Split('_')[1]);
                                        }
                                        if (_productDto.realSize.Split('_')[2] != null && _productDto.realSize.Split('_')[2].Length > 0)
                                        {
                                            _tempproduct.Height = double.Parse(_productDto.realSize.Split('_')[2]);
                                        }
                                        if (_productDto.originalSize != null)
                                        {
                                            if (_productDto.originalSize.Split('_')[0] != null && _productDto.originalSize.Split('_')[0].Length > 0)
                                            {
                                                _tempproduct.GuiZaoNiDefLength = double.Parse(_productDto.originalSize.Split('_')[0]);
                                            }
                                            if (_productDto.originalSize.Split('_')[1] != null && _productDto.originalSize.Split('_')[1].Length > 0)
                                            {
                                                _tempproduct.GuiZaoNiDefWidth = double.Parse(_productDto.originalSize.Split('_')[1]);
                                            }
                                            if (_productDto.originalSize.Split('_')[2] != null && _productDto.originalSize.Split('_')[2].Length > 0)
                                            {
                                                _tempproduct.GuiZaoNiDefHeight = double.Parse(_productDto.originalSize.Split('_')[2]);
                                            }
                                        }

                                        // allowopreat becomes true only when the four points were
                                        // collected, so a mesh with fewer than four vertices
                                        // leaves the panel out.
                                        if (_tempproduct.solriRelPoints != null && _tempproduct.solriRelPoints.Count > 0)
                                        {
                                            ShareMethods.shareMethods.AddLogStrMessage("create solrirel  666");
                                            allowopreat = true;
                                        }
                                        // MakeupID is parsed directly here, so an empty MakeupID
                                        // throws. The exception is caught by the per-product
                                        // handler and the product is left out.
                                        _tempproduct.TextureID = long.Parse(_productDto.MakeupID);
                                        // The flag is set only after the texture ID parsed, so a
                                        // panel that throws above never reaches the plain vertex
                                        // path.
                                        _isGuiZaoNi = true;
                                    }
                                }

                                if (!_isGuiZaoNi)
                                {
                                    // Other panels send their raw local vertices with unit scale,
                                    // and the object's local pose gives the placement.
                                    MeshFilter _tempmesh1 = _pgo.GetComponent<MeshFilter>();
                                    // Unlike the wall path, these vertices stay in the mesh's
                                    // local space and are not reordered. They are sent in mesh
                                    // order 0 to 3.
                                    if (_tempmesh1.mesh.vertices.Length >= 4)
                                    {
                                        _tempproduct.solriRelPoints = new List<CloudRenderPointDto>();
                                        for (int j = 0; j < 4; j++)
                                        {
                                            Vector3 vertex = _tempmesh1.mesh.vertices[j];

                                            CloudRenderPointDto tpoint = new CloudRenderPointDto();
                                            tpoint.X = vertex.x;
                                            tpoint.Y = vertex.y;
                                            tpoint.Z = vertex.z;

                                            _tempproduct.solriRelPoints.Add(tpoint);
                                        }
                                    }

                                    if (_tempproduct.solriRelPoints != null && _tempproduct.solriRelPoints.Count > 0)
                                    {
                                        allowopreat = true;
                                    }
                                    // The object is detached at this point, so its localPosition
                                    // is its world position.
                                    _tempproduct.Coordinate = new CloudRenderPointDto();
                                    _tempproduct.Coordinate.X = _pgo.transform.localPosition.x;
                                    _tempproduct.Coordinate.Y = _pgo.transform.localPosition.y;
                                    _tempproduct.Coordinate.Z = _pgo.transform.localPosition.z;

                                    _tempproduct.RotateAngle = new CloudRenderRotateAngle();
                                    // eulerAngles gives each angle in degrees from 0 to 360, so a
                                    // small negative turn is sent as a value near 360.
                                    _tempproduct.RotateAngle.X = _pgo.transform.localRotation.eulerAngles.x;
                                    _tempproduct.RotateAngle.Y = _pgo.transform.localRotation.eulerAngles.y;
                                    _tempproduct.RotateAngle.Z = _pgo.transform.localRotation.eulerAngles.z;

                                    _tempproduct.Scale = new CloudRenderScale();
                                    _tempproduct.Scale.X = 1;
                                    _tempproduct.Scale.Y = 1;
                                    _tempproduct.Scale.Z = 1;

                                    // The plain path always takes the texture from the product ID.
                                    // MakeupID is not read here.
                                    _tempproduct.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_productDto.productID);
                                }

                                // Category 7333 marks an object on the ceiling.
                                _tempproduct.isCeilObj = _productDto.categoryID == 7333;
                                // A panel is added only when it has points.
                                if (allowopreat)
                                {
                                    cloudRender.Products.Add(_tempproduct);
                                }

                                // This is the normal reattach for the panel path. It runs whether
                                // or not the entry was added.
                                if (_tempparentobj != null)
                                {
                                    _pgo.transform.parent = _tempparentobj.transform;
                                }
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 4 ");
                            GameObject _pgo = ShareMethods.GetProduct3DGObj(_tempguid);
                            // A product with no scene object is not sent at all.
                            if (_pgo == null)
                            {
                                continue;
                            }

                            GameObject _tempparentobj = null;
                            // The same detach as in the panel path is used, with the object and
                            // its parent recorded so the catch can restore them.
                            if (_pgo != null && _pgo.transform.parent != null)
                            {
                                _tempparentobj = _pgo.transform.parent.gameObject;
                                _pgo.transform.parent = null;
                                _detachedobj = _pgo;
                                _detachedparent = _tempparentobj.transform;
                            }

                            // Furniture is the default. Only the marker child found below can
                            // change it to a beam or a column.
                            CloudRenderProType _protype = CloudRenderProType.Furniture;
                            if (_pgo != null && _pgo.transform.childCount > 0 && _pgo.transform.GetChild(0) != null)
                            {
                                GameObject _twujian = _pgo.transform.GetChild(0).gameObject;
                                GameObject _tinwujian = null;
                                if (_twujian != null)
                                {
                                    // The first child whose name contains "_xnt" holds the
                                    // FurnitureInfo3D that marks the product as a beam or a
                                    // column. Without such a child the product stays Furniture.
                                    for (int tt = 0; tt < _twujian.transform.childCount; tt++)
                                    {
                                        // The name is lowered before the test, so "_XNT" matches
                                        // too. Only the direct children of the first child are
                                        // searched, and the first match wins.
                                        if (_twujian.transform.GetChild(tt).name.ToLower().Contains("_xnt"))
                                        {
                                            _tinwujian = _twujian.transform.GetChild(tt).gameObject;
                                            break;
                                        }
                                    }
                                    if (_tinwujian != null)
                                    {
                                        FurnitureInfo3D _tfur = _tinwujian.GetComponent<FurnitureInfo3D>();
                                        if (_tfur.myProSort == ProduceSortList.defaultLiang)
                                        {
                                            _protype = CloudRenderProType.Liang;
                                        }
                                        else if (_tfur.myProSort == ProduceSortList.defaultZhuZi)
                                        {
                                            _protype = CloudRenderProType.ZhuZi;
                                        }
                                    }
                                }
                            }
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 5 ");
                            // A beam or column is sent as one entry per face, for each of
                            // furniture01 to furniture06 that exists, together with its lines. No
                            // single product entry is added for it.
                            if (_protype == CloudRenderProType.Liang || _protype == CloudRenderProType.ZhuZi)
                            {
                                if (_pgo != null && _pgo.transform.childCount > 0 && _pgo.transform.GetChild(0) != null)
                                {
                                    // One texture ID is shared by all six faces and passed to each
                                    // face helper.
                                    long _lztexid = 0;
                                    // When liangZhuTexProID is empty, the face texture ID stays 0.
                                    if (_productDto.liangZhuTexProID != null && _productDto.liangZhuTexProID.Length > 0)
                                    {
                                        _lztexid = CSencesController.Instance.fnGetTextureIDByProductID(_productDto.liangZhuTexProID ?? "");
                                    }
                                    // The face objects are looked up by name under this first
                                    // child. A face whose name is not found is skipped, so a model
                                    // with only some faces sends only those.
                                    GameObject _liangzhu = _pgo.transform.GetChild(0).gameObject;

                                    GameObject _tempf1 = ShareMethods.GetSubGameObjectBySubName(_liangzhu, "furniture01");
                                    if (_tempf1 != null)
                                    {
                                        SetCloudRenderResultLiangOrZhuMianData(cloudRender, _productDto, _liangzhu, _tempf1, _protype, _lztexid);
                                    }
                                    GameObject _tempf2 = ShareMethods.GetSubGameObjectBySubName(_liangzhu, "furniture02");
                                    if (_tempf2 != null)
                                    {
                                        SetCloudRenderResultLiangOrZhuMianData(cloudRender, _productDto, _liangzhu, _tempf2, _protype, _lztexid);
                                    }
                                    GameObject _tempf3 = ShareMethods.GetSubGameObjectBySubName(_liangzhu, "furniture03");
                                    if (_tempf3 != null)
                                    {
                                        SetCloudRenderResultLiangOrZhuMianData(cloudRender, _productDto, _liangzhu, _tempf3, _protype, _lztexid);
                                    }
                                    GameObject _tempf4 = ShareMethods.GetSubGameObjectBySubName(_liangzhu, "furniture04");
                                    if (_tempf4 != null)
                                    {
                                        SetCloudRenderResultLiangOrZhuMianData(cloudRender, _productDto, _liangzhu, _tempf4, _protype, _lztexid);
                                    }
                                    GameObject _tempf5 = ShareMethods.GetSubGameObjectBySubName(_liangzhu, "furniture05");
                                    if (_tempf5 != null)
                                    {
                                        SetCloudRenderResultLiangOrZhuMianData(cloudRender, _productDto, _liangzhu, _tempf5, _protype, _lztexid);
                                    }
                                    GameObject _tempf6 = ShareMethods.GetSubGameObjectBySubName(_liangzhu, "furniture06");
                                    if (_tempf6 != null)
                                    {
                                        SetCloudRenderResultLiangOrZhuMianData(cloudRender, _productDto, _liangzhu, _tempf6, _protype, _lztexid);
                                    }

                                    // The line helper runs once per beam or column, after all
                                    // faces, with the same first child. The next helper is given
                                    // only the product record.
                                    SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct(cloudRender, _productDto, _liangzhu);

                                    SetCloudRenderResultYaoXianOnColumn(cloudRender, _productDto);
                                }

                            }
                            else
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 6 ");
                                // This branch is the only one that sends per-sub-model material
                                // overrides, a standard-model scale and a floor texture region.
                                CloudRenderProductDto _tempproduct = new CloudRenderProductDto();
                                _tempproduct.isMiniVersion = _productDto.isMiniVersion;
                                bool allowopreat = false;
                                if (_productDto.miniModelChangeMat != null && _productDto.miniModelChangeMat.Count > 0)
                                {
                                    if (_tempproduct.miniModelChangeMat == null)
                                    {
                                        _tempproduct.miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
                                    }
                                    // Overrides keep their stored order. Each kept one is copied
                                    // field by field, with TexAngle sent as TextureUVRotate and
                                    // the two offsets as TextureUVXOffset and TextureUVYOffset.
                                    foreach (RoomProductMiniModelChangeMat _tempMatModel in _productDto.miniModelChangeMat)
                                    {
                                        // Material overrides with no sub-model name, or with
                                        // library ID 0, are dropped.
                                        if (string.IsNullOrEmpty(_tempMatModel.subModelMatName) || _tempMatModel.matLibraryID == 0)
                                        {
                                            continue;
                                        }
                                        CloudRenderMiniModelChangeMat _tempMini = new CloudRenderMiniModelChangeMat();
                                        _tempMini.subModelMatName = _tempMatModel.subModelMatName;
                                        _tempMini.matLibraryID = _tempMatModel.matLibraryID;
                                        _tempMini.Width = _tempMatModel.sizeWidth;
                                        _tempMini.Height = _tempMatModel.sizeHeight;
                                        _tempMini.defWidth = _tempMatModel.deffaultSizeWidth;
                                        _tempMini.defHeight = _tempMatModel.deffaultSizeHeight;
                                        _tempMini.TextureUVRotate = _tempMatModel.TexAngle;
                                        _tempMini.TextureUVXOffset = _tempMatModel.texOffsetX;
                                        _tempMini.TextureUVYOffset = _tempMatModel.texOffsetY;
                                        _tempproduct.miniModelChangeMat.Add(_tempMini);
                                    }
                                }
                                _tempproduct.gUID = _tempguid;
                                // For these two categories the request also lists the names of all
                                // first-level children except the "xnt" ones, joined by commas.
                                if (_productDto.categoryID == 22290 || _productDto.categoryID == 22300)
                                {
                                    List<string> _tempStrings = new List<string>();
                                    // The first child is read without a check, so a product of
                                    // these categories with no children throws here and the catch
                                    // leaves it out.
                                    GameObject _goFUR = _pgo.transform.GetChild(0).gameObject;
                                    for (int t = 0; t < _goFUR.transform.childCount; t++)
                                    {
                                        GameObject _tobjtemp = _goFUR.transform.GetChild(t).gameObject;
                                        if (!_tobjtemp.name.ToLower().Contains("xnt"))
                                        {
                                            _tempStrings.Add(_tobjtemp.name);
                                        }
                                    }
                                    // For example, children named "door", "body_xnt" and "handle"
                                    // give "door,handle".
                                    _tempproduct.allSubNames = string.Join(",", _tempStrings.ToArray());
                                }

                                if (_productDto.productID != null && _productDto.productID != "" && _productDto.productID.Length > 0)
                                {
                                    _tempproduct.ProductID = long.Parse(_productDto.productID);
                                }
                                _tempproduct.Length = 0;
                                _tempproduct.Width = 0;
                                _tempproduct.Height = 0;
                                if (_productDto.originalSize != null)
                                {
                                    if (_productDto.originalSize.Split('_')[0] != null && _productDto.originalSize.Split('_')[0].Length > 0)
                                    {
                                        _tempproduct.Length = double.Parse(_productDto.originalSize.Split('_')[0]);
                                    }
                                    if (_productDto.originalSize.Split('_')[1] != null && _productDto.originalSize.Split('_')[1].Length > 0)
                                    {
                                        _tempproduct.Width = double.Parse(_productDto.originalSize.Split('_')[1]);
                                    }
                                    if (_productDto.originalSize.Split('_')[2] != null && _productDto.originalSize.Split('_')[2].Length > 0)
                                    {
                                        _tempproduct.Height = double.Parse(_productDto.originalSize.Split('_')[2]);
                                    }
                                }

                                // Without a first child the product has no pose, so allowopreat
                                // stays false and the product is not added.
                                if (_pgo != null && _pgo.transform.childCount > 0 && _pgo.transform.GetChild(0) != null)
                                {
                                    allowopreat = true;
                                    _tempproduct.Coordinate = new CloudRenderPointDto();
                                    _tempproduct.Coordinate.X = _pgo.transform.localPosition.x;
                                    _tempproduct.Coordinate.Y = _pgo.transform.localPosition.y;
                                    _tempproduct.Coordinate.Z = _pgo.transform.localPosition.z;


                                    // The scale starts with its defaults and is filled in by
                                    // whichever of the three placement cases below applies. X and
                                    // Z of the angle are always 0.
                                    _tempproduct.Scale = new CloudRenderScale();

                                    _tempproduct.RotateAngle = new CloudRenderRotateAngle();
                                    _tempproduct.RotateAngle.X = 0;
                                    // Both strings are split without a null check. Index 2 is read
                                    // for height, so either string needs three '_' fields or the
                                    // index throws and the catch leaves the product out.
                                    string[] _temporginal = _productDto.originalSize.Split('_');
                                    string[] _temprealsize = _productDto.realSize.Split('_');
                                    // The scale factor is the real size over the original size on
                                    // each axis. For example, realSize "1200_600_900" with
                                    // originalSize "600_600_900" gives heng1 = 2, heng2 = 1 and
                                    // gao1 = 1. Height keeps 1 when either height value is zero.
                                    float heng1 = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temprealsize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temporginal[0]);
                                    float gao1 = 1;
                                    if (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temprealsize[2]) != 0 && DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temporginal[2]) != 0)
                                    {
                                        gao1 = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temprealsize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temporginal[2]);
                                    }

                                    // The width ratio, like the length ratio, has no zero check.
                                    // float division by zero gives infinity or NaN rather than an
                                    // exception, so such a value would be sent as it stands.
                                    float heng2 = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temprealsize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_temporginal[1]);


                                    // When a child scale is negative the model is mirrored, so the
                                    // matching factor flips its sign. This carries the mirroring
                                    // into the request.
                                    if (_pgo.transform.GetChild(0).localScale.x < 0)
                                    {
                                        heng1 = -heng1;
                                    }
                                    if (_pgo.transform.GetChild(0).localScale.y < 0)
                                    {
                                        gao1 = -gao1;
                                    }
                                    if (_pgo.transform.GetChild(0).localScale.z < 0)
                                    {
                                        heng2 = -heng2;
                                    }

                                    // A column counts only when onZhuZiGUID is longer than five
                                    // characters. A wall counts when its GUID does not contain
                                    // "_3DFloor".
                                    if ((_productDto.wallGUID != null && _productDto.wallGUID.Length > 0 && !_productDto.wallGUID.Contains("_3DFloor")) || (_productDto.onZhuZiGUID != null && _productDto.onZhuZiGUID.Length > 5))
                                    {

                                        // Products on a wall other than the 3D floor, or on a
                                        // column, send X scale negated and the Y angle as -(angle
                                        // + 180). For example, a local Y angle of 30 becomes -210.
                                        _tempproduct.Scale.X = -heng1;
                                        _tempproduct.Scale.Y = gao1;
                                        _tempproduct.Scale.Z = heng2;
                                        _tempproduct.RotateAngle.Y = -(_pgo.transform.localRotation.eulerAngles.y + 180);
                                    }
                                    else if (_productDto.categoryID == 7333)
                                    {
                                        // For category 7333 the scale is the product of the root
                                        // and child scales, with X negated. The angle is the
                                        // child's Y angle plus 180.
                                        _tempproduct.Scale.X = -_pgo.transform.localScale.x * _pgo.transform.GetChild(0).localScale.x;
                                        _tempproduct.Scale.Y = _pgo.transform.localScale.y * _pgo.transform.GetChild(0).localScale.y;
                                        _tempproduct.Scale.Z = _pgo.transform.localScale.z * _pgo.transform.GetChild(0).localScale.z;
                                        _tempproduct.RotateAngle.Y = _pgo.transform.GetChild(0).localRotation.eulerAngles.y + 180;
                                    }
                                    else
                                    {
                                        HouseGroupProduct _highestgroupobject = null;
                                        HouseGroupProduct _tophtergroupobject = null;
                                        // Only the level-1 group result decides the path taken
                                        // here. The highest group is not used.
                                        GroupController.Instance.GetProductInGroupAndLevel1Group(_productDto.gUID, out _highestgroupobject, out _tophtergroupobject);
                                        if (_tophtergroupobject != null)
                                        {
                                            // This child is the same object whose scale signs set
                                            // the mirroring above. Its local Y angle and local
                                            // scale are saved before it is detached.
                                            GameObject _toppgo = _pgo.transform.GetChild(0).transform.gameObject;
                                            float _localroty = _toppgo.transform.localRotation.eulerAngles.y;
                                            Vector3 _localscale = new Vector3(_pgo.transform.GetChild(0).transform.localScale.x, _pgo.transform.GetChild(0).transform.localScale.y, _pgo.transform.GetChild(0).transform.localScale.z);
                                            // The child is detached for a moment so that its
                                            // localScale gives its scale in world terms when it
                                            // sits inside a group. Lines 589 to 591 re-attach it.
                                            // They restore only the Y rotation and the saved local
                                            // scale, so any X or Z rotation the child had is not
                                            // kept.
                                            _toppgo.transform.parent = null;
                                            _tempproduct.Scale.X = -_toppgo.transform.localScale.x;
                                            _tempproduct.Scale.Y = _toppgo.transform.localScale.y;
                                            _tempproduct.Scale.Z = _toppgo.transform.localScale.z;

                                            _tempproduct.standardModelScale = new CloudRenderScale();
                                            // The standard-model scale turns the placed scale into
                                            // the size of the model file. For example, Scale.X =
                                            // -2 with Length 1200 and ProductLength 600 gives -4.
                                            _tempproduct.standardModelScale.X = _tempproduct.Scale.X * _tempProductModels.Length / _tempProductModels.ProductLength;
                                            _tempproduct.standardModelScale.Y = _tempproduct.Scale.Y * _tempProductModels.Height / _tempProductModels.ProductHeight;
                                            _tempproduct.standardModelScale.Z = _tempproduct.Scale.Z * _tempProductModels.Weight / _tempProductModels.ProductWeight;
                                            // The URL is lowered before the test, so the match
                                            // ignores case. A null U3DFileUrl throws, and the
                                            // catch leaves the product out.
                                            if (_tempProductModels.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
                                            {
                                                _tempproduct.u3dIsStandardModel = true;
                                            }
                                            else
                                            {
                                                _tempproduct.u3dIsStandardModel = false;
                                            }

                                            // In group and ungrouped placements alike, X scale is
                                            // negated and the Y angle becomes 180 minus the
                                            // child's angle. For example, 30 becomes 150.
                                            _tempproduct.RotateAngle.Y = -_toppgo.transform.localRotation.eulerAngles.y + 180;
                                            _toppgo.transform.parent = _pgo.transform;
                                            _toppgo.transform.localRotation = Quaternion.Euler(new Vector3(0, _localroty, 0));
                                            _toppgo.transform.localScale = _localscale;
                                        }
                                        else
                                        {
                                            // Ungrouped placement uses the size ratios and not the
                                            // transform scale, so the request carries the
                                            // real-to-original stretch and any mirroring.
                                            _tempproduct.Scale.X = -heng1;
                                            _tempproduct.Scale.Y = gao1;
                                            _tempproduct.Scale.Z = heng2;

                                            _tempproduct.standardModelScale = new CloudRenderScale();
                                            _tempproduct.standardModelScale.X = _tempproduct.Scale.X * _tempProductModels.Length / _tempProductModels.ProductLength;
                                            _tempproduct.standardModelScale.Y = _tempproduct.Scale.Y * _tempProductModels.Height / _tempProductModels.ProductHeight;
                                            _tempproduct.standardModelScale.Z = _tempproduct.Scale.Z * _tempProductModels.Weight / _tempProductModels.ProductWeight;
                                            if (_tempProductModels.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
                                            {
                                                _tempproduct.u3dIsStandardModel = true;
                                            }
                                            else
                                            {
                                                _tempproduct.u3dIsStandardModel = false;
                                            }
                                            // Here the angle comes from the child without
                                            // detaching it, so it is the child's Y angle relative
                                            // to the root.
                                            _tempproduct.RotateAngle.Y = -_pgo.transform.GetChild(0).localRotation.eulerAngles.y + 180;
                                        }
                                    }

                                    _tempproduct.RotateAngle.Z = 0;
                                }
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 7 ");

                                // An explicit MakeupID takes priority. When it is missing or
                                // parses to 0, the texture comes from the product ID.
                                if (_productDto.MakeupID != null && _productDto.MakeupID != null && _productDto.MakeupID.Length > 0)
                                {
                                    _tempproduct.TextureID = long.Parse(_productDto.MakeupID);
                                }
                                //添加贴图
                                if (_tempproduct.TextureID == 0)
                                {
                                    // TextureID keeps its default until set, so this test covers
                                    // both a missing MakeupID and one that parses to 0.
                                    _tempproduct.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_productDto.productID);
                                }

                                // Category 10130 with a floor product also sends an inner-region
                                // texture. The size and offset must each be two '_' fields and
                                // must not contain "Infinity", or they stay 0. For example,
                                // "600_600" gives Length 600 and Width 600.
                                if (_productDto.categoryID == 10130 && _productDto.ProductFloor.ProductID != null && _productDto.ProductFloor.ProductID != "0" && _productDto.ProductFloor.ProductID.Length > 0)
                                {
                                    if (_tempproduct.ShiGaoXianRegion == null)
                                    {
                                        _tempproduct.ShiGaoXianRegion = new CloudRenderProductFloorDto();
                                    }
                                    // The inner texture is looked up by the floor's own product
                                    // ID. Size, angle and offset then default to 0 unless the
                                    // checks below fill them.
                                    _tempproduct.ShiGaoXianRegion.InnerProductTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_productDto.ProductFloor.ProductID);
                                    double heng = 0;
                                    double gao = 0;
                                    double jiaodu = 0;
                                    double xoffset = 0;
                                    double yoffset = 0;
                                    if (_productDto.ProductFloor.TexSize != null && _productDto.ProductFloor.TexSize.Split('_').Length == 2 && !_productDto.ProductFloor.TexSize.Contains("Infinity"))
                                    {
                                        heng = double.Parse(_productDto.ProductFloor.TexSize.Split('_')[0]);
                                        gao = double.Parse(_productDto.ProductFloor.TexSize.Split('_')[1]);
                                    }
                                    // An angle of 0 leaves jiaodu at 0 anyway, so this test
                                    // changes nothing in the value sent.
                                    if (_productDto.ProductFloor.TexAngle != 0)
                                    {
                                        jiaodu = _productDto.ProductFloor.TexAngle;
                                    }
                                    if (_productDto.ProductFloor.TexOffset != null && _productDto.ProductFloor.TexOffset.Split('_').Length == 2 && !_productDto.ProductFloor.TexOffset.Contains("Infinity"))
                                    {
                                        xoffset = double.Parse(_productDto.ProductFloor.TexOffset.Split('_')[0]);
                                        yoffset = double.Parse(_productDto.ProductFloor.TexOffset.Split('_')[1]);
                                    }
                                    _tempproduct.ShiGaoXianRegion.Length = heng;
                                    _tempproduct.ShiGaoXianRegion.Width = gao;
                                    _tempproduct.ShiGaoXianRegion.UVRotate = jiaodu;
                                    _tempproduct.ShiGaoXianRegion.TextureUVX = xoffset;
                                    _tempproduct.ShiGaoXianRegion.TextureUVY = yoffset;
                                }
                                // The flag is set on every furniture entry, as in the panel path,
                                // so the request marks category 7333 the same way in both.
                                _tempproduct.isCeilObj = _productDto.categoryID == 7333;
                                // Both operands are always evaluated. The entry is added only when
                                // ModelID is set and a pose was found.
                                if (_productDto.ModelID != null & allowopreat)
                                {
                                    cloudRender.Products.Add(_tempproduct);
                                }
                            }

                            // This reattach runs for beams, columns and furniture alike, after any
                            // entries have been added.
                            if (_tempparentobj != null)
                            {
                                _pgo.transform.parent = _tempparentobj.transform;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the root object recorded at detaching is put back. Face entries
                        // that a helper added before the exception stay in cloudRender.Products.
                        if (_detachedobj != null && _detachedparent != null)
                        {
                            _detachedobj.transform.parent = _detachedparent;
                        }
                        // Only the message is logged. The product's own entry is not added, and
                        // the loop goes on to the next product.
                        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultProductData error = " + ex.Message);
                    }
                }
            }
        }
        // After the loop, cloudRender.Products holds the entries added here after whatever it held
        // before. This method does not clear the list.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData end");
    }




}
