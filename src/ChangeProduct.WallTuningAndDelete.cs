/*
 * Nudges a wall by a fixed step, and removes surface materials and furniture for the ChangeProduct
 * component. WallFineTuning first records each wall's doors and windows and each wall-mounted
 * product's distance from its wall's start point. It then moves the wall through DrawRoomScript's
 * begin, move and end calls, rebuilds the openings and re-places the products from those saved
 * distances. The flags isMovePointOrWall and isDragWallandPoint are set while the move runs and
 * are cleared on both exits after they are set. The delete methods find their DTOs from GameObject
 * names, where the text before the first '_' is a GUID. DeleteFurniture either hands grouped
 * products to GroupController or hides and destroys the 2D and 3D objects itself.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class ChangeProduct : MonoBehaviour
{

    /// <summary>
    /// 墙体微调
    /// </summary>
    public void WallFineTuning(string tuningType, GameObject _2dObj)
    {
        // Moves the wall whose GameObject name is its GUID by 5 units along one axis. The axis is
        // chosen from the wall's angle, and tuningType must match that axis or the move is zero.
        // Nothing is changed when _2dObj is null.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning start tuningType=" + tuningType);
        if (_2dObj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning begin");
        // Both snapshot dictionaries are rebuilt on every call and keyed by gUID. A gUID repeated
        // in WallList or RoomProductDtoList would make Add throw partway through, after
        // MoveWallBegin has already run.
        allguashiDics = new Dictionary<string, float>();
        allwindoorDics = new Dictionary<string, List<GameObject>>();
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        //移动点开始
        DrawRoomScript.drawRoomScript.MoveWallBegin(_2dObj);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 1");

        // Every wall not marked deleted (DeleteStatus 1) gets its door/window list captured before
        // the move. EndRefreshDoorAndWinTo3D later receives that same list back.
        foreach (RoomWallDto cData in ShareMethods.currentProgramData.WallList)
        {
            if (cData.DeleteStatus != 1)
            {
                //记录墙上的门窗——》墙体改变时  用户视角在3D 时  重新生成门窗（计算算法正确） 
                allwindoorDics.Add(cData.gUID, ShareMethods.BeginRefreshDoorAndWinTo3D(cData.gUID));
            }
        }

        //记录挂件原来的位置
        foreach (RoomProductDto cData in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Only products attached to a wall (wallGUID set) whose wall still resolves are
            // recorded. All other products are skipped later because their gUID is not in
            // allguashiDics.
            if (cData.DeleteStatus != 1 && cData.wallGUID != null)
            {
                RoomWallDto pWall = ShareMethods.GetWallDataByGUID(cData.wallGUID);
                if (pWall != null)
                {
                    RoomPointDto wallStarPointData = null;
                    RoomPointDto wallEndPointData = null;
                    ShareMethods.GetWallBeginAndEndPoint(pWall, out wallStarPointData, out wallEndPointData);
                    Vector2 beginPoint = new Vector2((float)wallStarPointData.x, (float)wallStarPointData.y);
                    // The coordinate is stored as "x_y", the same format written back further
                    // down. Example: "120_340" with a wall start of (100,340) stores a distance of
                    // 20.
                    string[] datastr = cData.coordinate.Split('_');
                    Vector2 guashiPoint = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(datastr[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(datastr[1]));
                    allguashiDics.Add(cData.gUID, Vector2.Distance(beginPoint, guashiPoint));
                }
            }
        }



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 2");

        ShareMethods.isDragWallandPoint = true;//拖拽点或墙体

        RoomWallDto curMovewallInfo = ShareMethods.GetWallDataByGUID(_2dObj.name);//墙数据
        RoomPointDto wallStarPoint = null;
        RoomPointDto wallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(curMovewallInfo, out wallStarPoint, out wallEndPoint);
        // The undo entry is written before the guard on IsUserCntrol below. If that guard returns,
        // an entry exists but no move happened.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(
            UndoOrRedoType.MoveWall, wallStarPoint, curMovewallInfo, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null);//记录操作



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 3");

        // The fixed step per nudge, in the same local units as the 2D wall's localPosition.
        float tuningDisance = 5f;

        bool isXAxisTuning = true;
        //短边微调“前后”   长边微调“左右”paneBoxTuningfront
        int _angle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, _2dObj.name));
        // Angles below 45, between 135 and 225, or above 315 allow only "up"/"down" (a y change).
        // All others allow only "left"/"right" (an x change). Example: _angle 10 with "left"
        // matches no branch below, so targetvlaue stays equal to moveViewValue and movevalue is
        // (0,0,0).
        if (_angle < 45 || (_angle < 225 && _angle > 135 || _angle > 315))
        {
            //微调wallAroundPoints[1].x
            isXAxisTuning = false;
        }
        else
        {
            //微调wallAroundPoints[0].x
            isXAxisTuning = true;
        }
        Vector3 targetvlaue = _2dObj.transform.localPosition;
        Vector3 moveViewValue = _2dObj.transform.localPosition;
        if (tuningType == "up" && !isXAxisTuning)
        {
            targetvlaue = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y + tuningDisance, _2dObj.transform.localPosition.z);
        }
        else if (tuningType == "down" && !isXAxisTuning)
        {
            targetvlaue = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y - tuningDisance, _2dObj.transform.localPosition.z);
        }
        else if (tuningType == "left" && isXAxisTuning)
        {
            targetvlaue = new Vector3(_2dObj.transform.localPosition.x - tuningDisance, _2dObj.transform.localPosition.y, _2dObj.transform.localPosition.z);
        }
        else if (tuningType == "right" && isXAxisTuning)
        {
            targetvlaue = new Vector3(_2dObj.transform.localPosition.x + tuningDisance, _2dObj.transform.localPosition.y, _2dObj.transform.localPosition.z);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 4");
        // The offset passed to MoveWall_New, e.g. (0,5,0) for "up" on a wall whose angle is 10.
        Vector3 movevalue = targetvlaue - moveViewValue;
        RoomWallDto curMovewallInfomovewallInfo = ShareMethods.GetWallDataByGUID(_2dObj.name);//墙数据
        // Returning here first clears isMovePointOrWall and isDragWallandPoint and ends the move.
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
        {
            DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
            ShareMethods.isDragWallandPoint = false;
            DrawRoomScript.drawRoomScript.MoveWallEnd(_2dObj);
            return;
        }
        // The wall is moved by the offset rather than to an absolute position.
        DrawRoomScript.drawRoomScript.MoveWall_New(_2dObj, movevalue);
        //移动点结束
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        // Cleanup of the mouse-follow helpers and the line target runs before MoveWallEnd,
        // mirroring the begin call made at the start.
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);

        DrawRoomScript.drawRoomScript.MoveWallEnd(_2dObj);

        // Walls with no entry in allwindoorDics are skipped so that the dictionary lookup below
        // cannot throw.
        foreach (RoomWallDto cData in ShareMethods.currentProgramData.WallList)
        {
            if (cData.DeleteStatus != 1)
            {
                if (!allwindoorDics.ContainsKey(cData.gUID))
                {
                    continue;
                }

                //检验门窗是否放置合格，以及刷新门窗到3D上
                ShareMethods.EndRefreshDoorAndWinTo3D(cData.gUID, allwindoorDics[cData.gUID]);
                //如果墙上有门窗   创建门窗的墙体
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(cData);
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 5");


        //挂件开始变化
        foreach (RoomProductDto cData in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (cData.DeleteStatus != 1)
            {
                if (!allguashiDics.ContainsKey(cData.gUID))
                {
                    continue;
                }
                // Converts the saved distance back into a point along the wall's current extent.
                // This keeps a mounted product at the same offset from the wall start after the
                // wall moves.
                Vector2 guashipoint = ShareMethods.GetDisStartPointLocation(cData.wallGUID, allguashiDics[cData.gUID]);
                GameObject _3dProduct = ShareMethods.GetProduct3DGObj(cData.gUID);

                FurnitureInfo3D finfo3D = CHouse3D_Drag.getXNT(_3dProduct).GetComponent<FurnitureInfo3D>();

                // The 3D wall renderer's axis-aligned bounds, scaled by exceptNum, give two
                // corners in the same units as coordinate. The bounds' z becomes the 2D y.
                Vector2 wallbeginPoint = new Vector2(finfo3D.parentWall.GetComponent<Renderer>().bounds.min.x * ShareMethods.exceptNum, finfo3D.parentWall.GetComponent<Renderer>().bounds.min.z * ShareMethods.exceptNum);
                Vector2 wallendPoint = new Vector2(finfo3D.parentWall.GetComponent<Renderer>().bounds.max.x * ShareMethods.exceptNum, finfo3D.parentWall.GetComponent<Renderer>().bounds.max.z * ShareMethods.exceptNum);
                RoomPointDto guashiWallBegin = null;
                RoomPointDto guashiWallEnd = null;
                ShareMethods.GetWallBeginAndEndPoint(ShareMethods.GetWallDataByGUID(cData.wallGUID), out guashiWallBegin, out guashiWallEnd);
                // The min/max corners always run along the rising diagonal. When the wall's x and
                // y deltas have opposite signs, their y values are swapped to follow the falling
                // diagonal. Example: begin (0,100), end (100,0) gives 100 × -100 < 0, so the line
                // becomes (minX,maxZ) to (maxX,minZ).
                if ((guashiWallEnd.x - guashiWallBegin.x) * (guashiWallEnd.y - guashiWallBegin.y) < 0)
                {
                    float tempZ = wallbeginPoint.y;
                    wallbeginPoint.y = wallendPoint.y;
                    wallendPoint.y = tempZ;
                }
                guashipoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(guashipoint, wallbeginPoint, wallendPoint);

                // Dividing by exceptNum returns to 3D units. The product keeps its height and only
                // its x/z change.
                _3dProduct.transform.localPosition = new Vector3(guashipoint.x / ShareMethods.exceptNum, _3dProduct.transform.localPosition.y, guashipoint.y / ShareMethods.exceptNum);
                cData.coordinate = guashipoint.x.ToString() + "_" + guashipoint.y.ToString();
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 6");

        //挂件结束变化

        //最后计算下墙体边缘重叠  墙体不过分镜像翻转
        ShareMethods.isDragWallandPoint = false;
        CHouse3D.cHouse3D.RefulshWall(false);
        DrawRoomScript.drawRoomScript.DeleteOverlapWall(gameObject);
        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning end");
    }



    /// <summary>
    /// 删除硬装分区材质 替换成白色
    /// </summary>
    /// <param name="_Obj"></param>
    public void DeleteSGXFenQuTexture(GameObject _Obj)
    {
        // Resets a hard-surface partition piece to the plain material with transparent white. It
        // then clears the floor product ID and texture URL on the product named by the piece's
        // grandparent.
        if (_Obj == null || _Obj.transform.parent == null)
        {
            return;
        }
        _Obj.GetComponent<Renderer>().material = ShareMethods.shareMethods.lvZhiMat_PC;
        _Obj.GetComponent<Renderer>().material = ShareMethods.shareMethods.lvZhiMat;
        _Obj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.0f);
        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(_Obj.transform.parent.parent.name);
        if (proDto != null && proDto.ProductFloor != null)
        {
            proDto.ProductFloor.ProductID = "";
            proDto.ProductFloor.ProductTexURL = "";
        }
    }

    /// <summary>
    /// 删除墙体材质 系统默认材质
    /// </summary>
    /// <param name="_Obj"></param>
    public void DeleteWallPaperTexture(GameObject _Obj)
    {
        // The parent's name before the first '_' is the wall GUID. The object's own name, compared
        // in lower case, picks side A or B. A name containing both "_a" and "_b" resets only side
        // A. A name with neither changes no data but still gets the default material.
        if (_Obj == null || _Obj.transform.parent == null)
        {
            return;
        }
        //material 前面 _A ,B;
        RoomWallDto wDto = ShareMethods.GetWallDataByGUID(_Obj.transform.parent.name.Split('_')[0]);
        if (wDto == null)
        {
            return;
        }
        if (_Obj.name.ToLower().Contains("_a"))
        {
            wDto.WallmeshATextureID = "0";
            wDto.WallMeshATex.ProductID = "0";
        }
        else if (_Obj.name.ToLower().Contains("_b"))
        {
            wDto.WallmeshBTextureID = "0";
            wDto.WallMeshBTex.ProductID = "0";
        }

        CHouse3D.cHouse3D.setWallDefMat(_Obj, null);
    }

    /// <summary>
    /// Clears the floor texture of the room whose GUID is the text before the first '_' in the
    /// object's name. It reapplies the floor material to this object and to the floor object found
    /// by that same GUID.
    /// </summary>
    public void DeleteFloorTexture(GameObject _Obj)
    {
        if (_Obj == null)
        {
            return;
        }
        RoomDto floorData = ShareMethods.GetRoomDtoDataByGUID(_Obj.transform.name.Split('_')[0]);
        if (floorData == null)
        {
            return;
        }
        List<Vector2> floorOutLines = DrawHouseImage.current.getRoomFloorPointV2s(floorData, false, false, true);
        // Walks backwards and drops point i when any earlier point lies within 0.01 of it. The
        // first of each near-duplicate group is kept, and removing from the end leaves the lower
        // indices still valid.
        for (int i = floorOutLines.Count - 1; i >= 0; i--)
        {
            Vector3 targetPoint = floorOutLines[i];
            //前后删除重复的点
            if (i - 1 >= 0)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    Vector3 backPoint = floorOutLines[j];
                    if (Vector3.Distance(targetPoint, backPoint) < 0.01f)
                    {
                        floorOutLines.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        // Both IDs are emptied before changeFloorMaterial runs, so that method sees the cleared
        // texture.
        floorData.floorTextureID = "";
        floorData.FloorTex.ProductID = "";
        Debug.Log("DeleteFloorTexture 222");
        ChangeFloorMaterial.changeFloorMaterial(_Obj, floorData);
        _Obj.GetComponent<Renderer>().material.color = (Color.white);
        ChangeFloorMaterial.changeFloorMaterial(ShareMethods.GetFloorGObj(_Obj.transform.name.Split('_')[0]), floorData);
        
      
    }

    /// <summary>
    /// 删除挂件家具
    /// </summary>
    /// <param name="_Obj"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    /// <param name="Is3D"></param>

    public void DeleteFurniture(GameObject _Obj, bool isInsertUndoAndRedo = true, bool Is3D = true)
    {
        // Deletes the product named by the text before the first '_' in _Obj's name. Is3D tells
        // whether _Obj is the 3D or the 2D object. isInsertUndoAndRedo controls whether undo
        // entries are written here and by the group and column deletions.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteFurniture start Is3D =" + Is3D.ToString());
        if (_Obj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin");

        GameObject _2dObj = null, _3dGObj = null;
        FurnitureInfo3D curSelectd3dKuang = null;
        RoomProductDto product = null;
        if (_Obj != null && _Obj.name != null && _Obj.name.Split('_').Length != 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 1111");
            product = ShareMethods.GetProductDataByGUID(_Obj.name.Split('_')[0]);
        }
        if (product == null)
        {
            return;
        }

        HouseGroupProduct cHouseLeve1Group = null;
        HouseGroupProduct fatherGroup = null;
        // Finds the group the product sits in, if any. A non-null fatherGroup sends the whole
        // deletion to delGroup, and only the shared refresh at the end still runs here.
        GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out cHouseLeve1Group, out fatherGroup);

        if (fatherGroup != null)//现在用户方式  应该剩下的  group中至少2个
        {
            GroupController.Instance.delGroup(cHouseLeve1Group, fatherGroup, Is3D, isInsertUndoAndRedo);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 2");
            //跟随灯光的删除
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(product.gUID);
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group==null");

            //删除使用过的  替换使用过的
            ShareMethods.shareMethods.removeProToUsed(product.productID);

            if (Is3D)
            {
                //发现这里会把定制厨房上的家具也删了  所以要处理
                if (product.categoryID == 22180) {
                    DrawRoomScript.drawRoomScript.CurRoomhasDiTai--;                
                }
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin Is3D");
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
                DrawWallSizeInfo.current.currentXNT = null;

                // In 3D the FurnitureInfo3D is searched for first on the getXNT result, then on
                // the object itself. The 2D object is looked up only when one of them is found.
                _3dGObj = _Obj;
                GameObject gfield = CHouse3D_Drag.getXNT(_3dGObj);
                if (gfield != null)
                {
                    curSelectd3dKuang = gfield.GetComponent<FurnitureInfo3D>();
                }
                else if (_3dGObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    curSelectd3dKuang = _3dGObj.GetComponent<FurnitureInfo3D>();
                }

                if (curSelectd3dKuang != null)
                {//获取二维物体
                    _2dObj = ShareMethods.GetProductGObj(product.gUID);
                }

                if (isInsertUndoAndRedo)//撤销*------*
                {
                    // The 3D undo entry carries the product DTO and is written before anything is
                    // destroyed.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, product, "", null);
                }
            }
            else
            {//2d的删除  3d的删除 照旧删除    3d的删除中  含撤销操作的  产生的撤销操作  在2d中就体现也 反之 2d的删除更新的撤销 3d中照到会反映  应该就是这样  另外 这种操作可以推出此类函数  在此 给个接口   
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin ! Is3D");
                _2dObj = _Obj;

                // In 2D the GameObject name is used as the product GUID to find the 3D object.
                _3dGObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

                if (_3dGObj != null)
                {
                    GameObject gfield = CHouse3D_Drag.getXNT(_3dGObj);
                    if (gfield != null)
                    {
                        curSelectd3dKuang = gfield.GetComponent<FurnitureInfo3D>();
                    }
                    else if (_3dGObj.GetComponent<FurnitureInfo3D>() != null)
                    {
                        curSelectd3dKuang = _3dGObj.GetComponent<FurnitureInfo3D>();
                    }
                }
            }

            // Hides the 2D object, destroys the 3D object and marks the DTO deleted (DeleteStatus
            // 1). A product that has only a 2D object is still marked deleted here.
            if (_2dObj != null)
            {
                ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(_2dObj.name, true);
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null");
                FurnitureSize2D.Instance.deleteFurnitureChangeFurnitureLabel(product, _2dObj);
                FurnitureSize2D.Instance.DestroyLabel(_2dObj.name);
                // The 2D undo entry is written only for 2D deletions, since the 3D path records
                // its own entry above.
                if (isInsertUndoAndRedo && !Is3D)
                {
                    ///记录操作
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(
                        UndoOrRedoType.DeleteFurniture, null, null, null, product, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null, null, null);
                }
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 2");
                _2dObj.SetActive(false);
                if (_3dGObj != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 3");
                    ShareMethods.shareMethods.clearAllminiDontUsedTex(null, _3dGObj);
                    Destroy(_3dGObj);
                }
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 4");
                product.DeleteStatus = 1;
                // For these categories, the linked product's BeddingGUID is cleared so that it no
                // longer points at the deleted one.
                if (product.categoryID == 3175 || product.categoryID == 1010 || product.categoryID == 22400)
                {//床垫
                    if (!string.IsNullOrEmpty(product.BeddingGUID))
                    {
                        RoomProductDto matress = ShareMethods.GetProductDataByGUID(product.BeddingGUID);
                        if (matress != null)
                        {
                            matress.BeddingGUID = null;
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null 5");
            }


            // Runs whenever a FurnitureInfo3D was found, with or without a 2D object. A product
            // with neither a 2D object nor a FurnitureInfo3D keeps its DeleteStatus.
            if (_3dGObj != null && curSelectd3dKuang != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin 3dGObj != null");
                // Furniture that was overlapping the deleted piece is recolored with outColor, and
                // null entries are skipped.
                foreach (var liguobj in curSelectd3dKuang.currentOverlapFurs)
                {
                    if (liguobj != null)
                    {
                        CHouse3D_Drag.setObjectColorWithChild(liguobj, CHouse3D_Drag.outColor);
                    }

                }
                ShareMethods.shareMethods.clearAllminiDontUsedTex(null, _3dGObj);
                Destroy(_3dGObj);
                if (_2dObj != null)
                {
                    _2dObj.SetActive(false);
                }
                // Related items stored against the same product DTO are removed together with it.
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteTiJiaoXianAndDingXianByRoomProDto(product);
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(product, true, null, false);
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteZhuZiWithProDto(product, isInsertUndoAndRedo, Is3D);
                product.DeleteStatus = 1;
                if (product.categoryID == 3175 || product.categoryID == 1010 || product.categoryID == 22400)
                {//床垫
                    if (product.BeddingGUID != null && product.BeddingGUID.Length > 5)
                    {
                        RoomProductDto matress = ShareMethods.GetProductDataByGUID(product.BeddingGUID);
                        if (matress != null)
                        {
                            matress.BeddingGUID = null;
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 333");

        // Runs for grouped and ungrouped deletions alike. It clears the 3D selection and rechecks
        // cabinet colliders, or ends the 2D drag and clears the current 2D draw-line product.
        if (Is3D)
        {
            gaCurrenChoose3D = null;
            DrawWallSizeInfo.current.OnTapChooseEnd();
            CheckCabinetCollider.checkAllCabinetCollider();
        }
        else
        {//2d中 删除生成报表数组//谁删除给谁更新
            DrawLineTo2D.current.OnDragMoveEnd();
            DrawLineTo2D.current.clearCurDrawLine2DProduct();
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture end");

        // The group button and the batch texture button are refreshed because their state depends
        // on the remaining products.
        ShareMethods.CheckZuHeBtnShowOrHidden();//检查删除后 组合按钮显示状态
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();//检查删除后 批量替换家具按钮显示状态
    }

    /// <summary>
    /// Stores the GUID and 2D position in lastCopyGUID and lastCopyV2, replacing any earlier
    /// values.
    /// </summary>
    public void setLastCopyGUIDAndV2(string guid, Vector2 v2)
    {
        lastCopyGUID = guid;
        lastCopyV2 = v2;
    }
}
