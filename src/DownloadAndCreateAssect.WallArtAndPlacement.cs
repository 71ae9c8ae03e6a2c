/*
 * Edits placed products in both the 2D plan view and the 3D scene, keeping the two views and each
 * product's RoomProductDto in step. The setSolriRel* methods take whichever object was touched,
 * find its counterpart through the product GUID (the object's name), change size, position, angle
 * or texture on both, and write the result back into the DTO strings (coordinate as "x_y",
 * realSize as "width_depth_height"). RefreshSolriRelMesh rebuilds the flat 3D mesh from corner
 * points and reads realSize, so setSolriRelSize must store realSize first.
 * Set3DGObjPointAndRotation and SetMyZaoXingQiangSize fit wall-mounted 3D objects to their wall's
 * direction, length and room height. CreateDoorData checks where a door was dropped, reports
 * acceptance through fnDragProDontAdd, creates or replaces door data, and then builds the door in
 * 3D or 2D.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    //手动调整片花大小
    public void setSolriRelSize(GameObject cObj, float width, float height)
    {
        // Works from either view: ShareMethods.is3D says whether cObj is the 3D object or the 2D
        // one, and the counterpart is looked up by product GUID. Either may be null, so each view
        // is only updated if it exists.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setSolriRelSize");
        RoomProductDto cProduct = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject gObject3D = null;
        GameObject gObject2D = null;
        if (ShareMethods.is3D)
        {
            gObject3D = cObj;
            gObject2D = ShareMethods.GetProductGObj(cProduct.gUID);
        }
        else
        {
            gObject2D = cObj;
            gObject3D = ShareMethods.GetProduct3DGObj(cProduct.gUID);
        }

        // Width and height come in the same units as realSize. The 3D mesh divides them by
        // exceptNum and furnitureScale. The 2D widget divides only by furnitureScale.
        float buwidth = width;
        float buheight = height;
        // realSize is stored as "width_depth_height" text. RefreshSolriRelMesh reads index 0 and 1
        // from it, so it must be written before that call.
        cProduct.realSize = "" + buwidth + "_" + buheight + "_" + 0;

        if (gObject3D != null)
        {
            // These parsed coordinates are not used below. The mesh is built around Vector2.zero,
            // so it stays centred on the object's own origin.
            float fenquX = float.Parse(cProduct.coordinate.Split(new char[] { '_' })[0]) / ShareMethods.exceptNum;
            float fenquZ = float.Parse(cProduct.coordinate.Split(new char[] { '_' })[1]) / ShareMethods.exceptNum;
            //改变分区的Mesh
            List<Vector2> vList = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(Vector2.zero, buwidth / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2.0f, buheight / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2.0f);
            // The half-width and half-depth passed above give a rectangle centred on the origin.
            // RefreshSolriRelMesh returns early for fewer than three corners or if the object has
            // children.
            RefreshSolriRelMesh(gObject3D, vList, cProduct);
        }
        if (gObject2D != null)
        {
            // UI sizes are integers, so the cast truncates. For example, width 1250 with
            // furnitureScale 2 gives 625.
            gObject2D.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)(buwidth / ShareMethods.furnitureScale);
            gObject2D.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)(buheight / ShareMethods.furnitureScale);

            // The collider is resized to the new widget size so that clicks match the visible
            // area. Its depth is a fixed 1.
            gObject2D.GetComponent<BoxCollider>().size = new Vector3(buwidth / ShareMethods.furnitureScale, buheight / ShareMethods.furnitureScale, 1.0f);
        }

    }

    //手动调整片花位置
    public void setSolriRelPos(GameObject cObj, float moveX, float moveY)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setSolriRelPos");
        RoomProductDto cProduct = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject gObject3D = null;
        GameObject gObject2D = null;
        if (ShareMethods.is3D)
        {
            gObject3D = cObj;
            gObject2D = ShareMethods.GetProductGObj(cProduct.gUID);
        }
        else
        {
            gObject2D = cObj;
            gObject3D = ShareMethods.GetProduct3DGObj(cProduct.gUID);
        }

        float x = 0f;
        float y = 0f;
        // The 2D position is the source when it exists. The moves are added in 2D units and Z is
        // reset to default2DZNum.
        if (gObject2D != null)
        {
            x = gObject2D.transform.localPosition.x + moveX;
            y = gObject2D.transform.localPosition.y + moveY;
            gObject2D.transform.localPosition = new Vector3(x, y, ShareMethods.default2DZNum);
        }
        else if (gObject3D != null)
        {
            // With no 2D object, the 3D X and Z are scaled back to 2D units before the move is
            // added. For example, 3D x 1.5 with exceptNum 1000 plus a move of 20 gives 1520.
            x = gObject3D.transform.localPosition.x * ShareMethods.exceptNum + moveX;
            y = gObject3D.transform.localPosition.z * ShareMethods.exceptNum + moveY;
        }
        if (gObject3D != null)
        {
            // 2D x/y map to 3D x/z divided by exceptNum, and the 3D height stays at 0. If there is
            // no 2D object, x and y come from the 3D object.
            gObject3D.transform.localPosition = new Vector3(x / ShareMethods.exceptNum, 0, y / ShareMethods.exceptNum);
        }

        // Stored in 2D units as "x_y", the same format that setSolriRelSize splits on '_'.
        cProduct.coordinate = "" + x + "_" + y;

    }
    //////手动调整片花旋转
    public void setSolriRelAngle(GameObject cObj, float angle)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setSolriRelAngle");
        RoomProductDto cProduct = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject gObject3D = null;
        GameObject gObject2D = null;
        if (ShareMethods.is3D)
        {
            gObject3D = cObj;
            gObject2D = ShareMethods.GetProductGObj(cProduct.gUID);
        }
        else
        {
            gObject2D = cObj;
            gObject3D = ShareMethods.GetProduct3DGObj(cProduct.gUID);
        }

        if (gObject3D != null)
        {
            // 3D turns about the vertical axis with the opposite sign to the 2D turn about Z. The
            // DTO keeps the 2D sign.
            gObject3D.transform.localEulerAngles = new Vector3(0, -angle, 0);
        }

        if (gObject2D != null)
        {
            gObject2D.transform.localEulerAngles = new Vector3(0, 0, angle);
        }

        cProduct.angle = angle;
    }

    //////修改片花材质
    public void setSolriRelTexture(GameObject cObj, string cGuid, string cID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setSolriRelTexture");
        RoomProductDto cProduct = ShareMethods.GetProductDataByGUID(cObj.name);
        Products proDto = CSencesController.Instance.fnGetProducts(cProduct.productID);
        ProductPriceOptionDetails currPPOD = null;
        GameObject gObject3D = null;
        GameObject gObject2D = null;
        if (ShareMethods.is3D)
        {
            gObject3D = cObj;
            gObject2D = ShareMethods.GetProductGObj(cProduct.gUID);
        }
        else
        {
            gObject2D = cObj;
            gObject3D = ShareMethods.GetProduct3DGObj(cProduct.gUID);
        }
        // "0" marks a missing value. The GUID wins when both are given, and the numeric ID is
        // tried only when the GUID is "0".
        if (cGuid != "0")
        {
            currPPOD = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(null, cGuid);
        }
        else if (cID != "0")
        {
            currPPOD = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(cID, null);
        }
        if (currPPOD != null)
        {
            // Both identifiers are stored as passed, so one of them may be "0".
            cProduct.ProductDtoTextureURL = currPPOD.ImageU3DUrl;
            cProduct.PriceOptionalDetailGUID = cGuid;
            cProduct.PriceOptionDetailID = cID;
            // Only one download is started, preferring the 3D object. The callback looks up the
            // other view itself, so one texture serves both.
            if (gObject3D != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(currPPOD.ImageU3DUrl, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(setSolriRelTextureCallBack), gObject3D, proDto);
            }
            else if (gObject2D != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(currPPOD.ImageU3DUrl, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(setSolriRelTextureCallBack), gObject2D, proDto);
            }
        }

    }

    /// <summary>
    /// Download callback: it does nothing if the object was destroyed or the texture failed.
    /// obj.name is used as the product GUID to find the other view, as the setSolriRel* methods do.
    /// </summary>
    public void setSolriRelTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        if (obj != null && tex != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setSolriRelTextureCallBack");
            GameObject obj3D = null;
            GameObject obj2D = null;
            if (ShareMethods.is3D)
            {
                obj3D = obj;
                obj2D = ShareMethods.GetProductGObj(obj.name);
            }
            else
            {
                obj2D = obj;
                obj3D = ShareMethods.GetProduct3DGObj(obj.name);
            }
            if (obj3D != null)
            {
                // Setting .material makes a per-object material instance, so other objects sharing
                // the material keep their texture.
                obj3D.GetComponent<Renderer>().material.mainTexture = tex;
            }
            if (obj2D != null)
            {
                obj2D.GetComponent<UITexture>().mainTexture = tex;
            }
        }
    }

    //刷新片花三维mesh
    public void RefreshSolriRelMesh(GameObject fenquObj, List<Vector2> cornerPoints, RoomProductDto cProductDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshSolriRelMesh");
        // Fewer than three corners cannot form a triangle, so the existing mesh is left unchanged.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        // Objects with children are not rebuilt here; only a childless flat object owns this mesh.
        if (fenquObj.transform.childCount > 0)
        {
            return;
        }
        Mesh tMesh = ((MeshFilter)fenquObj.GetComponent(typeof(MeshFilter))).mesh;
        // Clearing the triangles before the vertices keeps Unity from rejecting triangle indices
        // that point past a shorter new vertex array.
        tMesh.triangles = new int[0];
        tMesh.vertices = new Vector3[0];
        Vector2[] corners = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 point = cornerPoints[i];
            corners[i] = new Vector2(point.x, point.y);
        }

        //计算地面网格三角形划分
        int[] tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(corners);

        //计算地面网格顶点位置
        Vector3[] points = new Vector3[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            Vector2 point = corners[i];
            // Every vertex gets the same height: a small 0.002 lift plus marginFloor divided by
            // exceptNum twice. The mesh is flat in XZ, with the 2D y mapped to 3D z.
            points[i] = new Vector3(point.x, 0.002f + (float)cProductDto.marginFloor / ShareMethods.exceptNum / ShareMethods.exceptNum, point.y);
        }

        //添加网格数据
        tMesh.vertices = points;
        tMesh.triangles = tris;

        //计算地面中心点和半径
        float centerx = cornerPoints[0].x, centery = cornerPoints[0].y, radiusMinx = cornerPoints[0].x, radiusMiny = cornerPoints[0].y;
        foreach (Vector2 point in cornerPoints)
        {
            if (point.x < centerx)
            {
                centerx = point.x;
            }
            if (point.y > centery)
            {
                centery = point.y;
            }
            if (point.x > radiusMinx)
            {
                radiusMinx = point.x;
            }
            if (point.y < radiusMiny)
            {
                radiusMiny = point.y;
            }
        }

        //处理贴图坐标
        Vector2[] uvArr = new Vector2[points.Length];
        // UVs are the vertex X and Z in mesh units, not normalised to 0..1. Tiling comes from
        // mainTextureScale below.
        for (int i = 0; i < points.Length; i++)
        {
            uvArr[i] = new Vector2(points[i].x, points[i].z);
        }


        float minx = uvArr[0].x;
        float miny = uvArr[0].y;
        Vector2 miny2 = uvArr[0], mixx2 = uvArr[0];
        for (int k = 0; k < uvArr.Length; k++)
        {
            if (uvArr[k].x < minx)
            {
                minx = uvArr[k].x;
            }
            if (uvArr[k].y < miny)
            {
                miny = uvArr[k].y;
            }
        }
        // Shifting by the minimum puts the lowest corner at UV (0,0). For corners (-0.5,-0.3) to
        // (0.5,0.3) the UVs run from (0,0) to (1,0.6).
        for (int i = 0; i < uvArr.Length; i++)
        {
            uvArr[i] = new Vector2(uvArr[i].x - minx, uvArr[i].y - miny);
        }

        tMesh.uv = uvArr;
        tMesh.RecalculateBounds();
        tMesh.RecalculateNormals();


        // The collider is only rebuilt if one already exists, so it picks up the new mesh shape.
        // No collider is added to objects that had none.
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }
        float x = float.Parse(cProductDto.realSize.Split(new char[] { '_' })[0]);
        float z = float.Parse(cProductDto.realSize.Split(new char[] { '_' })[1]);
        // The texture tiles 1000 divided by the real size. For example, realSize "500_250_0" gives
        // a scale of (2,4). A zero width or depth here divides by zero.
        fenquObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1000 / x, 1000 / z);
    }

    /// <summary>
    /// Points and turns a 3D product placed against a wall. If the product is not on a wall, it
    /// turns the product by its stored angle. It may also rewrite wallGUID, marginLeft, angle and
    /// the floor margin on the DTO.
    /// </summary>
    public void Set3DGObjPointAndRotation(Products proDto, RoomProductDto _roomProDto, GameObject _3DGObj, bool isCreateFromData = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation start");
        //如果有第二点说明墙壁存在
        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
        {
            //得到墙壁数据
            RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            // Fallback when the stored wall GUID no longer resolves: search the walls of the
            // currently clicked room for the nearest one.
            RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (_wallDto == null && _roomDto != null)
            {
                float tempmaxDis = 100000f;
                //遍历当前房间的所有墙壁
                foreach (String tempWallGUID in _roomDto.WallGUIDList)
                {
                    var _wallDTO = ShareMethods.GetWallDataByGUID(tempWallGUID);
                    RoomPointDto _wallbTemp, _walleTemp;

                    ShareMethods.GetWallBeginAndEndPoint(_wallDTO, out _wallbTemp, out _walleTemp);
                    // The object's 3D X/Z position is scaled back into 2D plan units to compare
                    // with wall points.
                    Vector2 vecBegin = new Vector2(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum);
                    if (_wallbTemp != null)
                    {
                        bool isIn = false;
                        // A wall only counts when the perpendicular foot from the object lands on
                        // the wall segment (isIn). The closest such wall wins, and its GUID
                        // replaces wallGUID.
                        Vector2 tempPoint1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)_wallbTemp.x, (float)_wallbTemp.y), new Vector2((float)_walleTemp.x, (float)_walleTemp.y), vecBegin, out isIn);
                        if (isIn)
                        {
                            float tempDis = Vector2.Distance(vecBegin, tempPoint1);
                            if (tempDis < tempmaxDis)
                            {
                                tempmaxDis = tempDis;
                                _wallDto = _wallDTO;
                                _roomProDto.wallGUID = _wallDTO.gUID;
                            }
                        }
                    }
                }
            }
            RoomPointDto _wallb, _walle;
            _wallb = null;
            _walle = null;
            if (_wallDto != null)
            {
                ShareMethods.GetWallBeginAndEndPoint(_wallDto, out _wallb, out _walle);
                Vector2 vecBegin = new Vector2(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum);

                if (_wallb != null)
                {
                    // marginLeft is the plan distance from the wall's begin point to the object,
                    // in 2D units.
                    _roomProDto.marginLeft = Vector2.Distance(new Vector2((float)_wallb.x, (float)_wallb.y), vecBegin);
                }
            }

            //如果是自定义创联 单独处理
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 1 ");
            // Newly placed items of this sort, not ones rebuilt from saved data, are set on the
            // floor with a zero floor margin.
            if (proDto.proSort == ProduceSortList.defaultChuangLianID && isCreateFromData == false)
            {
                float floorMargin = 0 / ShareMethods.exceptNum;

                _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, floorMargin, _3DGObj.transform.localPosition.z);
                _roomProDto.setProMarginFloor(floorMargin * ShareMethods.exceptNum);
            }


            // The lookup is repeated because wallGUID may have just been replaced by the
            // nearest-wall search.
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);

            GameObject _parent = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
            if (_wall == null)
            {
                return;
            }
            GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(_parent, "wallmesh_a");
            GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(_parent, "wallmesh_b");
            RoomDto aAboutRoom = ShareMethods.GetWallMeshInRoom(_wall, wallMeshA);
            RoomDto bAboutRoom = ShareMethods.GetWallMeshInRoom(_wall, wallMeshB);

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 2 ");
            // Decides which side of the wall the object faces: mesh A's room counts as the main
            // room. False turns the object the other way, depending on the provider version.
            bool isInMainRoom = false;

            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                if (String.IsNullOrEmpty(_roomProDto.RoomDtoGuid) == false)
                {
                    if (aAboutRoom != null && _roomProDto.RoomDtoGuid.Contains(aAboutRoom.gUID))
                    {
                        isInMainRoom = true;
                    }
                }
            }
            else
            {
                // When both wall sides belong to the clicked room, only the side last hit by the
                // pointer (hitWallMeshName) can decide. The name is cleared after one use.
                if (aAboutRoom != null && ShareMethods.currentClickRoomGUID.Contains(aAboutRoom.gUID) && bAboutRoom != null && ShareMethods.currentClickRoomGUID.Contains(bAboutRoom.gUID))
                {
                    if (!string.IsNullOrEmpty(hitWallMeshName))
                    {
                        if (hitWallMeshName.ToLower() == "wallmesh_a")
                        {
                            isInMainRoom = true;
                        }
                        else if (hitWallMeshName.ToLower() == "wallmesh_b")
                        {
                            isInMainRoom = false;
                        }
                        hitWallMeshName = null;
                    }
                }
                else if (aAboutRoom != null && ShareMethods.currentClickRoomGUID.Contains(aAboutRoom.gUID))
                {
                    isInMainRoom = true;
                }
                else if (aAboutRoom != null && String.IsNullOrEmpty(_roomProDto.RoomDtoGuid) == false && _roomProDto.RoomDtoGuid.Contains(aAboutRoom.gUID))
                {
                    isInMainRoom = true;
                }
            }
            RoomPointDto _wallb111, _walle111;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallb111, out _walle111);
            if (_wallb111 != null && _walle111 != null)
            {
                Vector2 wallBegin = new Vector2((float)_wallb111.x, (float)_wallb111.y);
                Vector2 wallEnd = new Vector2((float)_walle111.x, (float)_walle111.y);
                if (isInMainRoom == false)
                {
                    //墙壁上的物品逆向旋转
                    float _angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallBegin, wallEnd);
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        // With ProviderVersion 1 the model is flipped half a turn to face the
                        // other side. The DTO still stores the angle without the extra 180.
                        _3DGObj.transform.localEulerAngles = new Vector3(0, (_angle + 180), 0);
                        ///3Dの旋转
                    }
                    else
                    {
                        _3DGObj.transform.localEulerAngles = new Vector3(0, (_angle), 0);
                    }
                    //墙体偏移一个小负偏移
                    _3DGObj.transform.Translate(Vector3.forward * 1 / 1000f);
                    _roomProDto.angle = _angle;
                }
                else
                {
                    //墙壁上的物品正向旋转
                    float _angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallBegin, wallEnd);
                    _3DGObj.transform.localEulerAngles = new Vector3(0, (_angle), 0);
                    //墙体偏移一个小负偏移
                    _3DGObj.transform.Translate(Vector3.forward * 1 / 1000f);
                    _roomProDto.angle = _angle;
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 3 ");
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 4 ");
            //3D默认障条物件添加的时候
            if (_roomProDto.onZhuZiGUID != null && _roomProDto.onZhuZiGUID.Length > 5)
            {
                //依据物品自己的Y轴旋转
                _3DGObj.transform.rotation = Quaternion.Euler(_3DGObj.transform.rotation.eulerAngles.x, (float)_roomProDto.angle,
                     _3DGObj.transform.rotation.eulerAngles.z);

                if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
                {
                    // The object is pushed forward by half of the first model's Weight, after
                    // dividing by exceptNum and by 10.
                    float yidongX = (float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / 10.0f / 2.0f;
                    _3DGObj.transform.Translate(Vector3.forward * yidongX);
                }
            }
            else
            {
                // Only the first child is turned. It uses the stored angle for this category and
                // the negated angle plus 180 for every other one.
                if (_roomProDto.categoryID == 7333)
                {
                    ///7333是镜子 配饰
                    //第一个子项，是镜子面，第二个为镜子体。单独定制旋转，使镜子体与衣柜保持同向
                    _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x, (float)_roomProDto.angle,
                     _3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
                }
                else
                {
                    _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x, (float)-_roomProDto.angle + 180,
                     _3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation end ");
    }

    /// <summary>
    /// 设置障形墙体大小数据(3D独有)
    /// </summary>
    /// <param name="_roomProDto">BuyOrder对象</param>
    /// <param name="_3DGObj">BuyOrder对象生成的GameObject</param>
    public void SetMyZaoXingQiangSize(RoomProductDto _roomProDto, GameObject _3DGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize start ");
        if (_3DGObj == null || _roomProDto == null)
        {
            return;
        }
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
        if (_wall != null)
        {
            RoomDto roomInWall = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 2 ");
            GameObject _parent = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
            RoomPointDto _wallb, _walle;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallb, out _walle);

            if (_wallb == null || _walle == null) //安全检查
            {
                return;
            }

            // Wall length in 2D units, compared below against the width after scaling by
            // furnitureScale.
            float shenyuLen = Vector2.Distance(new Vector2((float)_wallb.x, (float)_wallb.y), new Vector2((float)_walle.x, (float)_walle.y));

            //原始大小
            string[] originalSize = _roomProDto.originalSize.Split(new char[] { '_' });

            //实际大小
            string[] realSize = _roomProDto.realSize.Split(new char[] { '_' });

            // Index 1 is depth and index 2 is height, which is why the names below are x, z, y.
            float x = float.Parse(realSize[0]);
            float z = float.Parse(realSize[1]);
            float y = float.Parse(realSize[2]);

            GameObject wallMesh = null;
            // The wall side is chosen by matching the side's room GUID to the product's room. If
            // neither matches, wallMesh stays null and no width clamp or recentring happens.
            if (!string.IsNullOrEmpty(_wall.WallmeshARoomGuid) && _wall.WallmeshARoomGuid == _roomProDto.RoomDtoGuid)
            {
                wallMesh = ShareMethods.GetSubGameObjectBySubName(_parent, "wallmesh_a");
            }
            else if (!string.IsNullOrEmpty(_wall.WallmeshBRoomGuid) && _wall.WallmeshBRoomGuid == _roomProDto.RoomDtoGuid)
            {
                wallMesh = ShareMethods.GetSubGameObjectBySubName(_parent, "wallmesh_b");
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 3 ");
            if (shenyuLen * ShareMethods.furnitureScale < float.Parse(realSize[0]) && wallMesh != null)
            {
                // The item is too wide for the wall: its width becomes the full wall length, and
                // it is recentred on the wall.
                x = shenyuLen * ShareMethods.furnitureScale;

                //将组件向墙体中心点偏移
                MeshFilter _meshFilter = wallMesh.GetComponent<MeshFilter>();
                if (_meshFilter != null)
                {
                    Vector3 pa1, pb1, pc;
                    pa1 = _meshFilter.mesh.vertices[3];

                    pb1 = _meshFilter.mesh.vertices[2];

                    // Vertices 3 and 2 of the side mesh are taken as one wall edge. The object
                    // moves to their midpoint and then out along its forward axis by half its
                    // depth plus 0.01 so it sits on the surface.
                    pc = Vector3.MoveTowards(pa1, pb1, Vector3.Distance(pa1, pb1) / 2);
                    _3DGObj.transform.position = pc;
                    _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * (z / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2 + 1.0f / 100));
                }
            }
            // Height is clamped to the room height converted by exceptNum and furnitureScale.
            if (ShareMethods.returnRoomHeight(roomInWall) * ShareMethods.exceptNum * ShareMethods.furnitureScale < y)
            {
                y = ShareMethods.returnRoomHeight(roomInWall) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 4 ");
            //为物品3D添加大小(3D专用)
            float scaleX = (float)(x / float.Parse(originalSize[0]));

            float scaleY = (float)(y / float.Parse(originalSize[2]));

            float scaleZ = (float)(z / float.Parse(originalSize[1]));

            _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);


            //为障形墙体添加位移
            Products proDto = CSencesController.Instance.fnGetProducts(_roomProDto.productID, null, null);
            float yidongX = 0f;
            if (proDto != null)
            {
                yidongX = (float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / 10.0f / 2.0f;
            }
            _3DGObj.transform.Translate(Vector3.back * yidongX);

            // Writes back the clamped width and height, so later calls read the adjusted size.
            _roomProDto.realSize = x.ToString() + "_" + z.ToString() + "_" + y.ToString();
            _3DGObj.transform.Translate(Vector3.forward * yidongX);

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize end ");
    }

    /// <summary>
    /// Handles a door dropped on curHitObj. When checkAdd is true it calls fnDragProDontAdd(true)
    /// and returns for an invalid target, or calls fnDragProDontAdd(false) to accept. A door target
    /// gives replacement data and anything else gives new data. The door is then built in 3D by a
    /// coroutine or in 2D directly.
    /// </summary>
    public void CreateDoorData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool checkAdd = true)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData start ");
        FurnitureInfo3D infoieeew3DFur = null;
        // A null hit with checkAdd false carries on, and because there is no hit object it creates
        // new door data.
        if (curHitObj == null)
        {
            if (checkAdd == true)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return");
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }
        else
        {
            // For provider type 2 only existing doors are valid targets: the three door tags, or
            // furniture whose sort is the default door.
            if (ShareMethods.currentProgramData.basicsProviderType == 2)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData 1 ");
                if (curHitObj.CompareTag("Furniture"))
                {
                    infoieeew3DFur = curHitObj.gameObject.transform.gameObject.GetComponent<FurnitureInfo3D>();
                }
                if (checkAdd == true)
                {
                    if (curHitObj.CompareTag("2DDefaultDoorTag"))
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else if (curHitObj.CompareTag("Door"))
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else if (infoieeew3DFur != null && infoieeew3DFur.myProSort == ProduceSortList.defaultMenID)
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else
                    {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                }

            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData 2 ");
                if (checkAdd == true)
                {
                    // For other providers a wall is valid only if it appears in the wall list of a
                    // room not marked deleted (DeleteStatus 1).
                    if (curHitObj.CompareTag("Wall"))
                    {
                        string wallGUID = null;
                        if (is3D)
                        {
                            if (curHitObj.transform.parent != null)
                            {
                                // In 3D the hit is the wall's mesh child, so the wall GUID is the
                                // parent's name. In 2D the hit object's own name is the GUID.
                                wallGUID = curHitObj.transform.parent.name;
                            }
                        }
                        else
                        {
                            wallGUID = curHitObj.name;
                        }
                        if (wallGUID == null)
                        {
                            CSencesController.Instance.fnDragProDontAdd(true);
                            return;
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
                        bool isRoomWall = false;
                        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
                        {
                            if (item != null && item.DeleteStatus != 1 && item.WallGUIDList != null && item.WallGUIDList.Count > 0)
                            {
                                if (item.WallGUIDList.Contains(wallGUID))
                                {
                                    isRoomWall = true;
                                    break;
                                }
                            }
                        }

                        if (isRoomWall == false)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
                            CSencesController.Instance.fnDragProDontAdd(true);
                            return;
                        }

                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else if (curHitObj.CompareTag("2DDefaultDoorTag"))
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else
                    {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                }


            }
        }
        // Checked after the drop decision, so a drag can be accepted and still create nothing if
        // the product has no models.
        if (proDto == null || proDto.ModelList == null || proDto.ModelList.Count <= 0)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData begin proDto id = " + proDto.ID);

        // isCanPeizhi marks a hit on an existing door, which leads to replacement. It follows the
        // same target checks as the validation above, except the "Door" tag and door furniture
        // count only for provider type 2.
        bool isCanPeizhi = false;
        if (ShareMethods.currentProgramData.basicsProviderType == 2 && curHitObj != null)
        {
            if (curHitObj.CompareTag("2DDefaultDoorTag"))
            {
                isCanPeizhi = true;
            }
            else if (curHitObj.CompareTag("Door"))
            {
                isCanPeizhi = true;
            }
            else if (curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                isCanPeizhi = true;
            }
            else if (infoieeew3DFur != null && infoieeew3DFur.myProSort == ProduceSortList.defaultMenID)
            {
                isCanPeizhi = true;
            }
        }
        else if (curHitObj != null)
        {
            if (curHitObj.CompareTag("2DDefaultDoorTag"))
            {
                isCanPeizhi = true;
            }
            else if (curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                isCanPeizhi = true;
            }
        }

        RoomWallDoorDto _roomProDto = null;
        if (isCanPeizhi == true)
        {
            // A null result shows a toast asking the user to try again, and nothing is built.
            _roomProDto = DragEndCreateData.CreateDoorData_Replace(proDto, is3D, curHitObj, curHitPoint, infoieeew3DFur);

            if (_roomProDto == null)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换门数据失败,请重新尝试", 0);
                return;
            }
        }
        else
        {
            _roomProDto = DragEndCreateData.CreateDoorData_NewData(proDto, is3D, curHitObj, curHitPoint, infoieeew3DFur);

            if (_roomProDto == null)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建门数据失败,请重新尝试", 0);
                return;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end");

        if (is3D)
        {
            // 3D building runs as a coroutine and finishes over later frames. The 2D path runs at
            // once.
            StartCoroutine(CreateDoorLoadingBox(_roomProDto, proDto));  //这个是正式版本
        }
        else
        {
            CreateDoorWinLoadingBoxIn2D(_roomProDto, null, null, proDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end ");
    }
}
