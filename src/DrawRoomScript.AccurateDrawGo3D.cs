/*
 * Switches the app from the 2D plan into the 3D view and builds the 3D scene, either for one
 * clicked room or for every room the drawing engine returned. The coroutine
 * AccurateDrawGo3DByAsynchronous first moves cameras, scripts and touch recognizers to 3D, then
 * builds walls, floors, ceilings and ceiling partitions, frames the camera and textures new walls.
 * For a single room it also places the room's products, doors, windows, holes, custom images and
 * border lines. It then queues neighbour rooms reached through Pass attachments and starts the
 * same coroutine for them with isRelationRoom set to true. State shared between these calls and
 * setDontRenderRoom lives in ShareMethods statics and in fields such as Go3DIsCreateDoorWin and
 * dontRenderRoom, so the top-level call must run first.
 */
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Unity coroutine that yields at several points so the work spreads over frames.
    /// isRelationRoom false marks the top-level call started by the user, which also switches scene
    /// state. True marks a neighbour room added to the scene, which skips that switch and the
    /// neighbour search at the end. A null currentRoom builds walls, floors and ceilings for all
    /// rooms but places no products or openings. callGoto3DFun only matters for a top-level call
    /// and lets the caller skip fnUserClickMapGoto3D.
    /// </summary>
    public IEnumerator AccurateDrawGo3DByAsynchronous(GaiaRoom currentRoom, bool isRelationRoom, bool callGoto3DFun=true)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous");

        // Only the top-level call resets marks, cameras and undo history and empties the two
        // download queues. Neighbour-room calls skip all of this so they add to the queues the
        // top-level call is filling instead of wiping them.
        if (isRelationRoom == false)
        {
            AccurateDrawCreateGObj.current.clearCurMarkData();
            AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
            AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;

            if (callGoto3DFun)
            {
                CSencesController.Instance.fnUserClickMapGoto3D();
            }

            GlobalObject.camera3D.gameObject.SetActive(true);
            CHouse2D_API.close2DScript();
            ShareMethods.open3DScript();
            ShareMethods.is3D = true;
            EndDrawRoom();
            EndRectDrawRoom();
            RemoveFollowMouseGObjAndLine();

            // The 2D camera is redirected to an offscreen render texture and its Camera component
            // disabled, while the 3D camera's target texture is cleared so it draws straight to
            // the screen.
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
            GlobalObject.cameraRoam.SetActive(true);
            GlobalObject.camera3D.targetTexture = null;

            // Orbit control and rotation are turned on here, after the 3D camera object was
            // activated above.
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

            // 2D undo/redo history is dropped on entering 3D; the drawing engine's own stacks are
            // cleared near the end of the coroutine.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

            CHouse3D.cHouse3D.CancelDragEnabled_True();
            ShareMethods.Goto3DSetHouseCenterPoint(null);
            CHouse3D.cHouse3D.RefulshWall();
            // Both queues are filled again by the product loop below and read back once the
            // single-room work is done, so they must start empty for each top-level entry.
            ShareMethods.shareMethods.willDownloadedShiPin.Clear();
            ShareMethods.shareMethods.willDownloadedWallShiPin.Clear();
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 22222");

        // Gestures are handed from this 2D canvas object to the 3D house object: every drag, tap,
        // long-press and pinch recognizer here is disabled, and the matching ones on cHouse3D are
        // enabled.
        GameObject go3DCanvas = this.gameObject;
        DragRecognizer[] dr = go3DCanvas.GetComponents<DragRecognizer>();
        for (int i = 0; i < dr.Length; i++)
        {
            dr[i].enabled = false;
        }
        TapRecognizer[] tr = go3DCanvas.GetComponents<TapRecognizer>();
        for (int i = 0; i < tr.Length; i++)
        {
            tr[i].enabled = false;
        }
        LongPressRecognizer[] lr = go3DCanvas.GetComponents<LongPressRecognizer>();
        for (int i = 0; i < lr.Length; i++)
        {
            lr[i].enabled = false;
        }
        this.gameObject.GetComponent<PinchRecognizer>().enabled = false;
        GameObject go3D = cHouse3D.gameObject;
        // Taps on the 3D object use a 0.3 second maximum gap between taps.
        tr = go3D.GetComponents<TapRecognizer>();
        for (int i = 0; i < tr.Length; i++)
        {
            tr[i].enabled = true;
            tr[i].MaxDelayBetweenTaps = 0.3f;
        }
        dr = go3D.GetComponents<DragRecognizer>();
        for (int i = 0; i < dr.Length; i++)
        {
            dr[i].enabled = true;
        }
        lr = go3D.GetComponents<LongPressRecognizer>();
        for (int i = 0; i < lr.Length; i++)
        {
            lr[i].enabled = true;
        }
        PinchRecognizer[] ps = go3D.GetComponents<PinchRecognizer>();
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].enabled = true;
        }
        // Finger-down detectors on the 3D object are the one kind switched off rather than on.
        FingerDownDetector[] fd = go3D.GetComponents<FingerDownDetector>();
        for (int i = 0; i < fd.Length; i++)
        {
            fd[i].enabled = false;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 33333");

        // Yielding 0 resumes the coroutine on the next frame, so the camera and input changes take
        // effect before the heavier mesh building starts.
        yield return 0;

        // Collects walls whose 3D object did not exist before Create3DWall ran, meaning walls
        // built fresh in this call; only these get textures later through SetAllWallTexture.
        List<RoomWallDto> setTexWall = new List<RoomWallDto>();
        if (currentRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 创建3d地板和墙面");
            if (isRelationRoom == false)
            {
                // Only the top-level call records the clicked room; setDontRenderRoom later reads
                // this GUID to find the current room, so neighbour calls must leave it alone.
                ShareMethods.currentClickRoomGUID = currentRoom.GUID;
            }

            #region 画3D房间的墙面
            foreach (var item in currentRoom.GetWalls())
            {
                //根据墙面的ID 获取墙面数据
                RoomWallDto rwd = ShareMethods.GetWallDataByGUID(item.GUID);
                if (rwd != null)
                {
                    // In the single-room path each wall is re-tagged with the current room's GUID;
                    // the all-rooms path below leaves the tag as it is.
                    if (rwd.RoomDtoGuid != currentRoom.GUID)
                    {
                        rwd.RoomDtoGuid = currentRoom.GUID;
                    }
                    // The lookup runs before Create3DWall on purpose; doing it afterwards would
                    // always find an object and no wall would be queued for texturing.
                    GameObject wall3D = ShareMethods.GetWall3DGObj(rwd);

                    //创建3D墙面
                    AccurateDrawCreateGObj.current.Create3DWall(item);
                    if (wall3D == null)
                    {
                        setTexWall.Add(rwd);
                    }
                }
            }
            #endregion

            // Stays true unless the floor texture's product has proSort equal to
            // ProduceSortList.defaultDiZhuanID. A null or empty floorTextureID keeps it true. rdto
            // is dereferenced directly, so every room built here needs a RoomDto under its GUID.
            bool isAddCursorChuangHu = true;
            RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);
            if (rdto.floorTextureID != null && rdto.floorTextureID.Length > 0)
            {
                if (CSencesController.Instance.fnGetProducts(rdto.floorTextureID).proSort == ProduceSortList.defaultDiZhuanID)
                {
                    isAddCursorChuangHu = false;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 5");
            AccurateDrawCreateGObj.current.Create3DCeilAndFloor(currentRoom, isAddCursorChuangHu);

            // The texture step runs only after the ceiling and floor meshes exist and the frame
            // has finished rendering.
            yield return new WaitForEndOfFrame();
            yield return SetChoose3DCeilingFloorTexture(rdto);
            #region 3d白膜吊顶
            // Each saved ceiling partition gets its mesh rebuilt. The ceiling draw state is
            // switched off only when the list has at least one entry; an empty or null list
            // changes nothing.
            if (rdto.CeilingPartitionList != null)
            {
                foreach (CeilingPartitionDto item in rdto.CeilingPartitionList)
                {
                    DrawCeilingPartition.current.RefreshCeilingPartitionMesh(item);
                }

                if (rdto.CeilingPartitionList.Count > 0)
                {
                    DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                }
            }
            #endregion
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 6");
            // All-rooms path: repeats the wall, floor/ceiling and partition steps room by room. It
            // waits one frame per room, so N rooms take at least N frames.
            foreach (var item in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                #region 画3D房间的墙面
                foreach (GaiaWall wall in item.GetWalls())
                {
                    //根据墙面的ID 获取墙面数据
                    RoomWallDto rwd = ShareMethods.GetWallDataByGUID(wall.GUID);
                    if (rwd != null)
                    {
                        GameObject wall3D = ShareMethods.GetWall3DGObj(rwd);
                        //创建3D墙面
                        AccurateDrawCreateGObj.current.Create3DWall(wall);
                        if (wall3D == null)
                        {
                            setTexWall.Add(rwd);
                        }
                    }
                }
                #endregion

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous 7");
                bool isAddCursorChuangHu = true;
                RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(item.GUID);
                if (rdto.floorTextureID != null && rdto.floorTextureID.Length > 0)
                {
                    if (CSencesController.Instance.fnGetProducts(rdto.floorTextureID).proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        isAddCursorChuangHu = false;
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous Create3DCeilAndFloor");
                AccurateDrawCreateGObj.current.Create3DCeilAndFloor(item, isAddCursorChuangHu);

                yield return new WaitForEndOfFrame();
                yield return SetChoose3DCeilingFloorTexture(rdto);
                #region 3d白膜吊顶
                //绘制异形吊顶
                if (rdto.CeilingPartitionList != null)
                {
                    foreach (CeilingPartitionDto i in rdto.CeilingPartitionList)
                    {
                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(i);                    
                    }
                    if (rdto.CeilingPartitionList.Count > 0)
                    {
                        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                    }
                }
                #endregion
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 9");

        // ProviderType 2 frames the camera on the whole program's PointList. Otherwise only a
        // top-level call reframes, and neighbour calls leave the camera where the clicked room put
        // it.
        if(ShareMethods.currentProgramData.ProviderType==2)
        {
            this.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
        }
        else
        {
            if (isRelationRoom == false)
            {
                // Points are converted to RoomPointDto with GaiaPoint.X as x and GaiaPoint.Z as y,
                // which keeps the horizontal plan coordinates and drops height. If currentRoom is
                // null the list stays empty but is still passed, with the same 2800 distance.
                List<RoomPointDto> pointList = new List<RoomPointDto>();
                if (currentRoom != null)
                {
                    if (currentRoom.GetPoints() != null && currentRoom.GetPoints().Count>0)
                    {
                        for (int i = 0; i < currentRoom.GetPoints().Count; i++)
                        {
                            GaiaPoint gpt = currentRoom.GetPoints()[i];
                            if (gpt != null)
                            {
                                RoomPointDto rdt = new RoomPointDto();
                                rdt.gUID = gpt.GUID;
                                rdt.x = gpt.X;
                                rdt.y = gpt.Z;
                                pointList.Add(rdt);
                            }
                        }
                    }
                }
                DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(pointList, 2800f);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");

        //延迟设置墙面贴图，因为是使用WWW同步加载图片，尽量避免打断主线程
        yield return SetAllWallTexture(setTexWall);

        ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");

        // Marks are built for currentRoom even when it is null in the all-rooms path. Double-face
        // attachments are built here only for ProviderType 2; other providers get them from the
        // door, window and hole loops below.
        AccurateDrawCreateGObj.current.createFloorMark3DGobjByRoom(currentRoom);
        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(currentRoom);

        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            AccurateDrawCreateGObj.current.createDoubleFaceAttachment3DGobjByRoom(currentRoom);
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 创建所有房间的地标");

        // Stays null in the all-rooms path, which the neighbour-room check near the end relies on.
        RoomDto _currentRoomDto = null;
        //如果是单个房间，创建房间中的家具等物体.
        if (currentRoom != null)
        {   ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 如果是单个房间,创建房间中的家具等物体.");
            _currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);
            GroupController.Instance.setGroupLevel3D();
        
            //创建3d组的节点
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 刷新及创建3d组的节点");
            // Each product not marked deleted is assigned a room, and only those that belong to
            // the current room are shown in 3D. A product belongs if it lies inside the room or
            // hangs on one of the room's walls.
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    // coordinate holds "x_z" in plan units; for example "1200_3400" gives index 0
                    // = 1200 and index 1 = 3400.
                    string[] coors = item.coordinate.Split('_');

                    string rg = "";

                    //先判断这个产品 属不属于组，如果属于则判断前2D还在不在
                    //如果不在 则将其中的产品全部推到组外
                    //在不在则判断所在的组在哪个房间 是否在当前房间
                    HouseGroupProduct g1 = null;
                    HouseGroupProduct g2 = null;
                    // g1 receives the product's group and g2 the level-1 group containing it; both
                    // are null for ungrouped products.
                    GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID, out g1, out g2);
                    // A grouped product follows its level-1 group: the room is found from g2's
                    // coordinate and written back to both groups, so all members land in the same
                    // room.
                    if (g1 != null && g2 != null)
                    {
                        string[] coors1 = g2.coordinate.Split('_');
                        rg = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(coors1[0]), float.Parse(coors1[1])));
                        g2.RoomDtoGUID = rg;
                        g1.RoomDtoGUID = rg;
                    }
                    else
                    {
                        // An ungrouped product already tagged with the current room keeps that tag
                        // without a point-in-room lookup; any other product is located by its own
                        // coordinate.
                        if (item.RoomDtoGuid == _currentRoomDto.gUID)
                        {
                            rg = item.RoomDtoGuid;
                        }
                        else
                        {
                            rg = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(coors[0]), float.Parse(coors[1])));
                        }
                    }

                    bool ed = false;
                    if (rg == _currentRoomDto.gUID)
                    {
                        ed = true;
                    }
                    // A wallGUID longer than five characters is treated as "wallId_suffix"; the
                    // part before the first underscore is matched against the current room's
                    // walls, so wall-hung items count even if their point falls outside.
                    if (item.wallGUID != null && item.wallGUID.Length > 5)
                    {
                        string wallid = item.wallGUID.Split('_')[0];
                        if (_currentRoomDto.WallGUIDList.Contains(wallid))
                        {
                            ed = true; //门窗 柜子等挂在墙上的家具，也要显示出来
                        }
                    }
                    // Accepted products are added to the room's product list at most once and
                    // tagged with the room.
                    if (ed)
                    {
                        if (!_currentRoomDto.RoomProductDtoGUIDList.Contains(item.gUID))
                        {
                            _currentRoomDto.RoomProductDtoGUIDList.Add(item.gUID);
                        }
                        item.RoomDtoGuid = _currentRoomDto.gUID;

                        //判断下如果物品直接放在了房间外
                        GameObject tgt = ShareMethods.GetProductGObj(item.gUID);
                        // This check runs only for an ungrouped product that already has a scene
                        // object.
                        if (tgt != null && g1==null)
                        { //这种情况非常特殊 
                            // The object is briefly reparented under houseAnchor to read its local
                            // x and y in anchor space, then put back under its original parent.
                            // This needs the object to have a parent.
                            GameObject parent = tgt.transform.parent.gameObject;
                            tgt.transform.parent = GlobalObject.houseAnchor.transform;
                            Vector2 lp1 = new Vector2(tgt.transform.localPosition.x, tgt.transform.localPosition.y);
                            tgt.transform.parent = parent.transform;


                            // When TriangleInPolygonOuter returns true for the current room, the
                            // product is moved to the first other non-deleted room for which it
                            // returns false and removed from the current room's list.
                            if (ShareMethods.TriangleInPolygonOuter(_currentRoomDto.WallGUIDList, lp1))
                            {
                                //删除对应房间的
                                foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (r != null && r.DeleteStatus != 1 && r.gUID != _currentRoomDto.gUID && ShareMethods.TriangleInPolygonOuter(r.WallGUIDList, lp1) == false)
                                    {
                                        item.RoomDtoGuid = r.gUID;
                                        if (!r.RoomProductDtoGUIDList.Contains(item.gUID))
                                        {
                                            r.RoomProductDtoGUIDList.Add(item.gUID);
                                        }

                                        if (_currentRoomDto.RoomProductDtoGUIDList.Contains(item.gUID))
                                        {
                                            _currentRoomDto.RoomProductDtoGUIDList.Remove(item.gUID);
                                        }
                                        break;
                                    }
                                }
                                // Such a product is skipped for the rest of this loop whether or
                                // not another room took it. If none did, it stays listed under the
                                // current room but nothing is created for it in 3D.
                                continue;
                            }
                        }

                        // Products for which CheckRoomProductIsSolriRel returns true are not
                        // recorded through addProToUsed.
                        if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(item) == false)
                        {
                            ShareMethods.shareMethods.addProToUsed(item.productID);
                        }

                        // Wall-category products are queued with a null value; after all rooms'
                        // content is placed, their positions are re-checked with
                        // check3DQiangShiPoint.
                        if (this.wallCategorys.Contains(item.categoryID.ToString()) || modelingWallCategorys.Contains(item.categoryID.ToString()))
                        {
                            if (ShareMethods.shareMethods.willDownloadedWallShiPin.ContainsKey(item.gUID) == false)
                            {
                                ShareMethods.shareMethods.willDownloadedWallShiPin.Add(item.gUID, null);
                            }
                        }

                        // If a 3D object already exists, only grouped products are moved, under
                        // the group's 3D node, which is created on first use. Ungrouped 3D objects
                        // are left untouched.
                        if (ShareMethods.GetProduct3DGObj(item.gUID) != null)
                        {
                            GameObject prot3DGobj = ShareMethods.GetProduct3DGObj(item.gUID);

                            if (g1 != null)
                            {
                                if (GroupController.Instance.getGroupNodeObjIn3D(g1.GUID) == null)
                                {
                                    GroupController.Instance.addGroupParentNodeIn3D(g1);
                                }
                                // Assigning a new parent keeps world scale by changing localScale,
                                // so the old local scale is saved and reapplied afterwards.
                                Vector3 scaleSize = prot3DGobj.transform.localScale;
                                GameObject parent = GroupController.Instance.getGroupNodeObjIn3D(g1.GUID);
                                prot3DGobj.transform.parent = parent.transform;
                                // Local position is the plan coordinate divided by exceptNum, with
                                // marginFloor as height. For "1200_3400" with marginFloor 0 this
                                // gives (1200/exceptNum, 0, 3400/exceptNum) inside the group node.
                                prot3DGobj.transform.localPosition = new Vector3(float.Parse(coors[0]) / ShareMethods.exceptNum, (float)item.marginFloor / ShareMethods.exceptNum, float.Parse(coors[1]) / ShareMethods.exceptNum);
                                prot3DGobj.transform.localScale = scaleSize;
                                Model3DLayer.setModel3DDefaultLayer(prot3DGobj, item.isMiniVersion, true);

                                ChangeProduct.Instance.MirrorOverturn(item.FlipStatus, prot3DGobj, true);
                            }
                        }
                        else
                        {
                            //3D里没有确认之前需要重新取一遍数据
                            Products p = CSencesController.Instance.fnGetProducts(item.productID);
                            // With no 3D object yet, the product's first model is rewritten to
                            // match the saved ModelID and MakeupID before the loading box is
                            // created.
                            if (p.ModelList.Count > 0)
                            {
                                // A different saved model, other than "0", replaces ModelList[0].
                                // If the item has no makeup (null or "0") and that model has
                                // makeups, the item adopts the first makeup's ID and keeps the
                                // model's list.
                                if (p.ModelList[0].ID != item.ModelID && item.ModelID!="0")
                                {
                                    ProductModels pmd = CSencesController.Instance.fnGetProductModels(item.ModelID);
                                    bool isMKModel = true;
                                    if (item.MakeupID == null || item.MakeupID == "0")
                                    {
                                        if (pmd.ModelMakeUPList.Count > 0)
                                        {
                                            isMKModel = false;
                                            item.MakeupID = pmd.ModelMakeUPList[0].ID;
                                        }
                                    }
                                    // In every other case the model's makeup list is replaced by
                                    // the single makeup from item.MakeupID.
                                    if (isMKModel)
                                    {
                                        pmd.ModelMakeUPList = new List<ProductModelTextures>();
                                        pmd.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(item.MakeupID));
                                    }
                                    p.ModelList[0] = pmd;
                                }
                                else if (p.ModelList[0].ModelMakeUPList.Count > 0 && p.ModelList[0].ModelMakeUPList[0].ID != item.MakeupID && item.MakeupID != "0")
                                {
                                    // Same model but a different saved makeup, other than "0": the
                                    // makeup list is cleared and refilled with just that makeup.
                                    p.ModelList[0].ModelMakeUPList.Clear();
                                    p.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(item.MakeupID));
                                }
                            }

                            // Products whose proSort is defaultShiPinID are queued with their data
                            // so their height or bedding can be reset after all rooms' content is
                            // placed.
                            if (p.proSort == ProduceSortList.defaultShiPinID && ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(item.gUID)==false)
                            {
                                ShareMethods.shareMethods.willDownloadedShiPin.Add(item.gUID, p);
                            }
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(item, p);
                        }
                    }
                }
            }


            //处理门窗数据
            List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(_currentRoomDto);
            // Doors, windows and holes are created for every wall of the current room.
            // Go3DIsCreateDoorWin persists across calls, so an opening shared by two rooms is
            // built only once.
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
            if (cAllWalls != null)
            {
                for (int i = 0; i < cAllWalls.Count; i++)
                {
                    //wallDoorList
                    if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                    {
                        for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                        {
                            RoomWallDoorDto rd = cAllWalls[i].WallDoorList[j];
                            if (rd != null && rd.DeleteStatus != 1)
                            {
                                // An already-created door only has its hole mesh shader refreshed,
                                // and only when it is a default door with an existing "_3D"
                                // object; anything else is skipped.
                                if (Go3DIsCreateDoorWin.Contains(rd.gUID))
                                {
                                    if (rd.isGaiaDefault)
                                    {
                                        DoubleFaceAttachment d1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(rd.gUID);
                                        if (d1 != null)
                                        {
                                            GameObject holeObj = GameObject.Find(d1.GUID + "_3D");
                                            if (holeObj != null)
                                            {
                                                DownloadAndCreateAssect.downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(holeObj, d1);
                                            }
                                        }
                                    }
                                    continue;
                                }
                                else
                                {
                                    // The GUID is recorded before creation starts, so a later wall
                                    // or neighbour-room call sharing this door takes the branch
                                    // above.
                                    Go3DIsCreateDoorWin.Add(rd.gUID);
                                }


                                //如果是平台的1代默认门洞,直接创建
                                if (rd.isGaiaDefault)
                                {  
                                    DoubleFaceAttachment d1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(rd.gUID);
                                    if (d1 != null)
                                    {
                                        GameObject holeObj = GameObject.Find(d1.GUID + "_3D");
                                        if (holeObj == null)
                                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(d1);
                                        else
                                        {
                                            DownloadAndCreateAssect.downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(holeObj, d1);
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-default door gets a loading box only when no object
                                    // named "<gUID>_3D" exists. The creation coroutine is started
                                    // and not awaited, so this loop moves on at once.
                                    GameObject doorObj = GameObject.Find(rd.gUID + "_3D");
                                    if (doorObj == null)
                                    {
                                        ShareMethods.shareMethods.addProToUsed(rd.doorProductID);
                                        Products p = CSencesController.Instance.fnGetProducts(rd.doorProductID);
                                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(rd, null, p, null));
                                    }
                                }
                            }
                        }
                    }

                    //wallWindowList
                    if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                    {
                        for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                        {
                            RoomWallWindowDto rw = cAllWalls[i].WallWindowList[j];
                            if (rw != null && rw.DeleteStatus != 1)
                            {
                                // Unlike doors and holes, an already-created window is skipped
                                // with no shader refresh.
                                if(Go3DIsCreateDoorWin.Contains(rw.gUID))
                                {
                                    continue;
                                }
                                else
                                {
                                    Go3DIsCreateDoorWin.Add(rw.gUID);
                                }

                                if (rw.isGaiaDefault)
                                {  
                                    DoubleFaceAttachment d1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(rw.gUID);
                                    if (d1 != null)
                                    {
                                        GameObject holeObj = GameObject.Find(d1.GUID + "_3D");
                                        if (holeObj == null)
                                        {
                                            // An L bay window is built from pieces named "_3D1" to
                                            // "_3D3" rather than "_3D". It is built only when
                                            // "_3D1" is absent, and any pieces found by those
                                            // names are destroyed immediately before creation.
                                            if (d1.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                                            {
                                                if (GameObject.Find(d1.GUID + "_3D1") == null)
                                                {//独特处理（L型飘窗）
                                                    GameObject holeObj1 = GameObject.Find(d1.GUID + "_3D1");
                                                    GameObject holeObj2 = GameObject.Find(d1.GUID + "_3D2");
                                                    GameObject holeObj3 = GameObject.Find(d1.GUID + "_3D3");
                                                    GameObject.DestroyImmediate(holeObj1);
                                                    GameObject.DestroyImmediate(holeObj2);
                                                    GameObject.DestroyImmediate(holeObj3);
                                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(d1);
                                                }
                                            }
                                            else
                                            {//正常处理
                                                AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(d1);
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    // A non-default window starts its loading box without checking
                                    // for an existing "_3D" object.
                                    ShareMethods.shareMethods.addProToUsed(rw.doorProductID);
                                    Products p = CSencesController.Instance.fnGetProducts(rw.doorProductID);
                                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, rw, p, null));
                                }
                            }
                        }
                    }

                    //householeList
                    if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                    {
                        for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                        {
                            RoomWallHoleDto rh = cAllWalls[i].WallHoleList[j];
                            if (rh != null && rh.DeleteStatus != 1)
                            {
                                // Holes follow the door pattern: an already-created default hole
                                // only has its shader refreshed; a new non-default hole starts
                                // CreateHoleLoadingBoxIn3D without waiting for it.
                                if(Go3DIsCreateDoorWin.Contains(rh.gUID))
                                {
                                    if (rh.isGaiaDefault)
                                    { 
                                        DoubleFaceAttachment d1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(rh.gUID);
                                        if (d1 != null)
                                        {
                                            GameObject holeObj = GameObject.Find(d1.GUID + "_3D");
                                            if (holeObj != null)
                                            {
                                                DownloadAndCreateAssect.downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(holeObj, d1);
                                            }
                                        }
                                    }
                                    continue;
                                }
                                else
                                {
                                    Go3DIsCreateDoorWin.Add(rh.gUID);
                                }

                                //如果是平台的1代默认门洞,直接创建
                                if (rh.isGaiaDefault)
                                {  
                                    DoubleFaceAttachment d1 = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(rh.gUID);
                                    if (d1 != null)
                                    {
                                        GameObject holeObj = GameObject.Find(d1.GUID + "_3D");
                                        if (holeObj == null)
                                        {
                                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(d1);
                                        }
                                    }
                                }
                                else
                                {
                                    ShareMethods.shareMethods.addProToUsed(rh.doorProductID);
                                    Products p = CSencesController.Instance.fnGetProducts(rh.doorProductID);
                                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(rh, p, null));
                                }

                            }
                        }
                    }


                    // Custom images on this wall are created when State is not 1, WallGUID equals
                    // this wall's GUID exactly and the image GUID is longer than five characters.
                    // Each is yielded in turn, so the next starts only after the previous call
                    // returns.
                    for (int j = 0; j < ShareMethods.currentProgramData.HouseUsedCustomImage.Count; j++)
                    {
                        HouseUsedCustomImage cur1 = ShareMethods.currentProgramData.HouseUsedCustomImage[j];
                        if (cur1.State != 1 && cur1.WallGUID == cAllWalls[i].gUID)
                        {
                            if (cur1.gUID != null && cur1.gUID.Length > 5)
                            {
                                yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(cur1, true);
                            }
                        }
                    }

                    //对当前墙的踢脚线进行隐藏
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i]);
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
            // A second pass over all custom images matches when WallGUID contains the current
            // room's GUID as a substring, with no GUID length check.
            List<HouseUsedCustomImage> hi1 = ShareMethods.currentProgramData.HouseUsedCustomImage;
            for (int j = 0; j < hi1.Count; j++)
            {
                HouseUsedCustomImage cur1 = hi1[j];
                if (cur1.State != 1 && cur1.WallGUID.Contains(_currentRoomDto.gUID))
                {
                    yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(cur1, true);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
            // Border lines are built once all walls and openings of the room exist;
            // isLoadHouseFromData is then cleared.
            this.createCurrentRoomBoDaXian(_currentRoomDto, true);
            isLoadHouseFromData = false;

            if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
                // Both queues are walked over a copied key list, so changes to a dictionary during
                // the calls cannot break the loop.
                List<string> sps = (new List<string>(ShareMethods.shareMethods.willDownloadedShiPin.Keys));
                foreach (string item in sps)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[item], item);
                }
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");

            }
            if (ShareMethods.shareMethods.willDownloadedWallShiPin != null && ShareMethods.shareMethods.willDownloadedWallShiPin.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，刷新墙饰位置");
                List<string> sps = (new List<string>(ShareMethods.shareMethods.willDownloadedWallShiPin.Keys));
                foreach (var item in sps)
                {
                    // Each queued wall product is looked up again by GUID, so objects created
                    // since queuing are found.
                    GameObject shiPinGObj = ShareMethods.GetProduct3DGObj(item);
                    ShareMethods.shareMethods.check3DQiangShiPoint(shiPinGObj, ShareMethods.GetProductDataByGUID(item));
                }
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，刷新墙饰位置 end");
            }
        }

        // Clears the drawing engine's undo/redo in every call, including neighbour-room and
        // all-rooms calls.
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous GO3D完成");


        // Runs only for ProviderType 1, a top-level call, a single room and a non-HomeMode app.
        // Neighbour calls pass isRelationRoom true and never reach here, so the search goes just
        // one room deep.
        if (ShareMethods.currentProgramData.ProviderType == 1 && isRelationRoom == false &&
            _currentRoomDto != null && AppCurrentMode != AppMode.HomeMode)
        {//走这边的计算是计划来自模拟推演模式脚本DrawRoomScript_sim.cs
            //1.先判断当前房间是否与其他房间有连接

            List<DoubleFaceAttachment> g1 = currentRoom.getCurRoomAllDoubleFaceAttachment();
            // For each Pass attachment of the room, the rooms on its face and back walls other
            // than the current room are added to dontRenderRoom, once per room, and built.
            foreach (DoubleFaceAttachment _doubleFace in g1)
            {
                //类型为过道的需要额外需要过道两边的房间
                if(_doubleFace.Type == AttachmentType.Pass)
                {
                    //_doubleFaceAttachment.faceWall 与 _doubleFaceAttachment.backWall
                    if (_doubleFace.faceWall != null && _doubleFace.faceWall.Room != null)
                    {
                        RoomDto faceRoom = ShareMethods.GetRoomDtoDataByGUID(_doubleFace.faceWall.Room.GUID);

                        if (faceRoom != null && faceRoom.gUID != currentRoom.GUID)
                        {
                            if (!dontRenderRoom.Contains(faceRoom))
                            {
                                dontRenderRoom.Add(faceRoom);
                            }

                            // Each neighbour starts one second after the previous step.
                            // StartCoroutine is not awaited, so neighbours build while this
                            // coroutine continues, and each calls setDontRenderRoom itself when
                            // done.
                            yield return new WaitForSeconds(1);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous _doubleFace.faceWall.Room = " + _doubleFace.faceWall.Room);
                            StartCoroutine(AccurateDrawGo3DByAsynchronous(_doubleFace.faceWall.Room, true));
                        }
                    }
                    if (_doubleFace.backWall != null && _doubleFace.backWall.Room != null)
                    {
                        RoomDto bd = ShareMethods.GetRoomDtoDataByGUID(_doubleFace.backWall.Room.GUID);

                        if (bd != null && bd.gUID != currentRoom.GUID)
                        {
                            if (!dontRenderRoom.Contains(bd))
                            {
                                dontRenderRoom.Add(bd);
                            }
                            yield return new WaitForSeconds(1);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous _doubleFace.backWall.Room = " + _doubleFace.backWall.Room);
                            StartCoroutine(AccurateDrawGo3DByAsynchronous(_doubleFace.backWall.Room, true));
                        }
                    }
                }
            }

        }
        

        // Runs before spawned neighbour coroutines finish, so the wall-only pass below only covers
        // rooms already in dontRenderRoom at this point.
        load2DOrGo3DScene = true;

        drawRoomScript.setDontRenderRoom(true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous 进入3D完成");
    }
    /// <summary>
    /// Walks dontRenderRoom and adjusts how each non-deleted room is shown. true runs only the wall
    /// step, as the end of AccurateDrawGo3DByAsynchronous does. false runs all steps: floor marks,
    /// floor and ceiling, border lines, walls, furniture, custom images and ceiling partitions, in
    /// that order.
    /// </summary>
    public void setDontRenderRoom(bool onlySetWall)
    {
        // In HomeMode nothing is changed, matching the skipped neighbour search in HomeMode.
        if (drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("setDontRenderRoom " + onlySetWall);



        if (dontRenderRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDontRenderRoom  /dontRenderRoom");
            // The current room comes from currentClickRoomGUID, which only a top-level
            // AccurateDrawGo3DByAsynchronous call sets. The wall steps use it to tell the clicked
            // room from the neighbour being adjusted.
            RoomDto cdro = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);//取得当前
            foreach (RoomDto item in dontRenderRoom)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    if (onlySetWall == true)
                    {
                        setDontRenderRoom_onlySetWall(item, cdro);
                    }
                    else
                    {

                        setDontRenderRoom_floorMarks(item);//一般dontRenderRoom中的房间，都会关联动态渲染（墙面图拼接，木地板拼接，厨房浴室贴砖，门窗户）
                        setDontRenderRoom_floorAndCeil(item);//一般dontRenderRoom中的房间，都会关联动态渲染（墙面图拼接，木地板拼接，厨房浴室贴砖，门窗户）
                        setDontRenderRoom_boDaXian(item);//波打线由于开始也要拼接所以也得对boDaXian进行处理
                        setDontRenderRoom_Wall(item, cdro);
                        setDontRenderRoom_Furniture(item);
                        setDontRenderRoom_CustomImage(item);
                        setDontRenderRoom_CeilingPartition(item);
                    }
                }
            }
        }
    }
}
