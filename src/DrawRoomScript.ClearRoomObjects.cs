/*
 * Clears one room's 3D objects from the scene, switches into 3D for the clicked room, and starts
 * 2D room drawing. ClearOtherRoomObj finds ceiling, floor and wall objects by GUID substrings in
 * their names. It finds products by their position against the room outline, and it calls
 * deleteYaoXianTiJiaoXianDingXianByWall to strip the side objects of each wall it removes. Go3D
 * checks that entry into 3D is allowed and resolves one room. It then runs ClearOtherRoomObj for
 * each room in dontRenderRoom and stores the Go3DByAsynchronous coroutine in go3DCoroutine, which
 * stopGo3DCoroutine can cancel. Objects are removed with DestroyImmediate, so later lookups in the
 * same frame no longer find them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using DORBERIX;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Removes _room's 3D ceiling, floor, walls, products, ceiling partitions and BoDaXian objects,
    /// then rebuilds its floor mesh. When selRoom is given, walls listed in selRoom survive, so
    /// walls shared with the selected room are kept. With selRoom and isCreateAloneWall both set, a
    /// last pass also clears YaoXian, TiJiaoXian and DingXian objects on _room's walls and on
    /// outside walls hanging off selRoom. Go3D calls it with isCreateAloneWall false.
    /// </summary>
    public void ClearOtherRoomObj(RoomDto _room, RoomDto selRoom = null, bool isCreateAloneWall = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj start ");
        //天花板
        if(CHouse3D.all3DCeilingParent.Count > 0)
        {
            // Walks backwards so RemoveAt(i) only shifts entries that have already been visited,
            // and no ceiling is skipped.
            for (int i = CHouse3D.all3DCeilingParent.Count - 1; i >= 0; i--)
            {
                GameObject tempC = CHouse3D.all3DCeilingParent[i];
                // Matching is by substring, so each ceiling parent whose name contains the room
                // GUID anywhere is removed, whatever else the name holds.
                if (tempC != null && tempC.name.Contains(_room.gUID))
                {
                    if (tempC != null)
                    {
                        GameObject.DestroyImmediate(tempC);
                        tempC = null;
                    }
                    // The list entry is removed after the object is destroyed, so the shared list
                    // does not keep a reference to a destroyed object.
                    CHouse3D.all3DCeilingParent.RemoveAt(i);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 1 ");
        //地板
        if (CHouse3D.all3DFloorParent.Count > 0)
        {
            // Same backward removal as for ceilings, applied to the shared floor list.
            for (int i = CHouse3D.all3DFloorParent.Count - 1; i >= 0; i--)
            {
                GameObject tempF = CHouse3D.all3DFloorParent[i];
                if (tempF != null && tempF.name.Contains(_room.gUID))
                {
                    if (tempF != null)
                    {
                        GameObject.DestroyImmediate(tempF);
                        tempF = null;
                    }
                    CHouse3D.all3DFloorParent.RemoveAt(i);
                }
            }
        }
        //Wall
        List<RoomWallDto> needRefulshYaoxienDtos = new List<RoomWallDto>();
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 2 ");
        // Each wall object is tested in up to three stages. It is marked when selRoom does not own
        // it, then when it carries one of _room's wall GUIDs that selRoom lacks, then when it is
        // an outside wall joined to _room. Later stages run only while the wall is still unmarked.
        if (CHouse3D.all3DWallParent.Count > 0)
        {
            for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
            {
                // Keeps the index in range if the wall list has become shorter than i + 1 during
                // an earlier pass, because removals inside the loop change its length.
                if (i <= CHouse3D.all3DWallParent.Count - 1)
                {
                    GameObject tempW = CHouse3D.all3DWallParent[i];
                    // With a selected room, any wall whose object name is not in the selected
                    // room's wall list is marked at once.
                    bool destroyThisWall = false;
                    if (selRoom != null)
                    {
                        if (tempW != null)
                        {
                            if (!selRoom.WallGUIDList.Contains(tempW.name))
                            {
                                destroyThisWall = true;
                            }
                        }
                    }
                    if (!destroyThisWall)
                    {
                        // Reached when selRoom is null or owns this wall. A substring match on one
                        // of _room's wall GUIDs marks the wall unless selRoom also lists that
                        // GUID.
                        foreach (string wallGUID in _room.WallGUIDList)
                        {
                            if (tempW != null && tempW.name.Contains(wallGUID))
                            {
                                if (selRoom != null)
                                {
                                    if (selRoom.WallGUIDList.Contains(wallGUID))
                                    {
                                        // A GUID that selRoom shares is not a reason to remove the
                                        // wall, so the scan moves on to _room's next wall GUID
                                        // instead of stopping.
                                        continue;
                                    }
                                    else
                                    {
                                        destroyThisWall = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    destroyThisWall = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!destroyThisWall)
                    {
                        //位于墙体外部
                        foreach (RoomWallDto otherWall in ShareMethods.currentProgramData.WallList)
                        {
                            // Looks only at live walls whose GUID appears in the object name and
                            // which are not among _room's walls, that is, walls that touch the
                            // room from outside.
                            if (otherWall != null && tempW != null && tempW.name.Contains(otherWall.gUID) && otherWall.DeleteStatus != 1 && !_room.WallGUIDList.Contains(otherWall.gUID))
                            {
                                RoomPointDto pA1 = null;
                                RoomPointDto pB1 = null;
                                ShareMethods.GetWallBeginAndEndPoint(otherWall, out pA1, out pB1);
                                if (pA1 != null && pB1 != null)
                                {
                                    // Example: a wall whose start point is one of _room's points
                                    // and whose end point gets false from
                                    // TriangleInPolygonOuterOther_lantavia against _room's walls
                                    // is marked. The check is repeated with the ends swapped.
                                    if (_room.PointGUIDList.Contains(pA1.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList, new Vector2((float)pB1.x, (float)pB1.y)))
                                    {
                                        destroyThisWall = true;
                                    }
                                    else if (_room.PointGUIDList.Contains(pB1.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList, new Vector2((float)pA1.x, (float)pA1.y)))
                                    {
                                        destroyThisWall = true;
                                    }
                                }
                            }
                        }
                    }
                    if (destroyThisWall)
                    {
                        if (tempW != null)
                        {
                            // Each child's name is cut at its first '_' before it is passed to
                            // RemoveHasRender3D. For example, a child "abc_WallMesh_A" passes
                            // "abc".
                            for (int j = 0; j < tempW.transform.childCount; j++)
                            {
                                if (j <= tempW.transform.childCount - 1 && tempW.transform.GetChild(j) != null)
                                {
                                    GameObject tempM = tempW.transform.GetChild(j).gameObject;
                                    AccurateDrawCreateGObj.current.RemoveHasRender3D(tempM.name.Split('_')[0]);
                                }
                            }
                            // The wall data is looked up by the object's exact name and cleared
                            // with selRoom as the reference room. For a wall that selRoom does not
                            // own, both mesh sides lose their YaoXian, TiJiaoXian and DingXian
                            // objects.
                            RoomWallDto tempRoomWallDto = ShareMethods.GetWallDataByGUID(tempW.name);
                            deleteYaoXianTiJiaoXianDingXianByWall(tempRoomWallDto,selRoom);

                            // Remove takes the object out of the shared list before
                            // DestroyImmediate, so no destroyed entry stays in the list.
                            CHouse3D.all3DWallParent.Remove(tempW);
                            GameObject.DestroyImmediate(tempW);
                            tempW = null;
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 3");
        //产品
        for (int i = GlobalObject.furniturePanel.transform.childCount - 1; i >= 0; i--)
        {
            GameObject tempP = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (tempP != null)
            {
                // The product's local x and z are scaled by exceptNum to give a point on the same
                // plane as the room outline. For example, a localPosition of (1.2, 0, 3.4) and an
                // exceptNum of 1000 give (1200, 3400).
                Vector2 productPos = new Vector2(tempP.transform.localPosition.x * ShareMethods.exceptNum, tempP.transform.localPosition.z * ShareMethods.exceptNum);

                //长度大于20的Pname的是产品 否则是墙相关的产品
                if(!ShareMethods.TriangleInPolygonOuterOther(_room.WallGUIDList, productPos) && tempP.name.Length > 20)
                {
                    // The attached side lines are deleted before the product object itself, while
                    // FurnitureInfo3D can still hand back the product data.
                    FurnitureInfo3D fInfo = tempP.GetComponentInChildren<FurnitureInfo3D>();
                    if (fInfo != null)
                    {
                        RoomProductDto pDto = fInfo.GetMyProductDto();
                        if (pDto != null)
                        {
                            // TiJiaoXian and DingXian are always deleted for a product that has
                            // data, but its YaoXian is deleted only when zhuZiYaoXianList exists.
                            DownloadAndCreateAssect.downloadAndCreateAssect.DeleteTiJiaoXianAndDingXianByRoomProDto(pDto);
                            //（左部yaoxian是有可能为null的）
                            if (pDto.zhuZiYaoXianList != null)
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(pDto, false);
                            }

                        }

                    }
                    // Products without FurnitureInfo3D or product data are still destroyed once
                    // they pass the position and name-length test.
                    GameObject.DestroyImmediate(tempP);
                    tempP = null;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 4 ");
        //CeilingPartitionDto
        foreach (CeilingPartitionDto item in _room.CeilingPartitionList)
        {
            if (item != null)
            {
                // Each live ceiling partition of the room is found under CeilingPartitionParent by
                // its GUID, and missing objects are skipped.
                GameObject tempP = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, item.GUID);
                if (tempP != null)
                {
                    GameObject.DestroyImmediate(tempP);
                    tempP = null;
                }
            }
       
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 5 ");
        GameObject room3dCeil = null;
        GameObject room3dFloor = null;
        // The room's own floor object is kept and rebuilt rather than destroyed. Its texture is
        // dropped, its material is reapplied from the room data, and its mesh is regenerated from
        // the room's floor width and height.
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out room3dCeil, out room3dFloor);
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 6 ");
        if (room3dFloor != null)
        {
            // Renderer.material gives the renderer's own material instance, so clearing its
            // mainTexture affects only this floor.
            room3dFloor.GetComponent<Renderer>().material.mainTexture = null;
            ChangeFloorMaterial.changeFloorMaterial(room3dFloor, _room);
            float width = 0, height = 0;
            ChangeFloorMaterial.getFloorWidthAndHeight(_room, out width, out height);
            ShareMethods.Refresh3DFloorMesh(room3dFloor, width, height,true);
        }

        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 7 ");
        //other 730门窗壁
        foreach (BoDaXianDto item in _room.BoDaXianList)
        {
            // Each BoDaXian entry can map to several group objects. Every object found is
            // destroyed, and its texture is cleared first when it has a Renderer.
            List<GameObject> tempList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(item, false);
            for (int i = 0; i < tempList.Count; i++)
            {
                if(tempList[i]!= null)
                {
                    if (tempList[i].GetComponent<Renderer>() != null)
                    {
                        tempList[i].GetComponent<Renderer>().material.mainTexture = null;
                    }
                    GameObject.DestroyImmediate(tempList[i]);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj 8 ");

        // _room's live walls are collected without duplicates, so the pass below can handle them
        // together with any extra walls it adds.
        foreach (string item in _room.WallGUIDList)
        {
            RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(item);
            if (tempWall != null && tempWall.DeleteStatus != 1 && needRefulshYaoxienDtos.Contains(tempWall) == false)
            {
                needRefulshYaoxienDtos.Add(tempWall);
            }
        }
        // This pass runs only for a selected room with isCreateAloneWall set. It adds outside
        // walls that start or end on one of selRoom's points, using the same endpoint test as the
        // wall stage above, but against selRoom.
        if (selRoom != null && isCreateAloneWall)
        {
            //新增反向共墙绘制的墙体数据
            foreach (RoomWallDto otherWall in ShareMethods.currentProgramData.WallList)
            {
                if (otherWall != null && otherWall.DeleteStatus != 1 && !selRoom.WallGUIDList.Contains(otherWall.gUID))
                {
                    RoomPointDto pA1 = null;
                    RoomPointDto pB1 = null;
                    ShareMethods.GetWallBeginAndEndPoint(otherWall, out pA1, out pB1);
                    if (pA1 != null && pB1 != null)
                    {
                        bool isInWall = false;
                        // A wall counts when one end is a point of selRoom and
                        // TriangleInPolygonOuterOther_lantavia returns false for the other end
                        // against selRoom's walls.
                        if (selRoom.PointGUIDList.Contains(pA1.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(selRoom.WallGUIDList, new Vector2((float)pB1.x, (float)pB1.y)))
                        {
                            isInWall = true;
                        }
                        else if (selRoom.PointGUIDList.Contains(pB1.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(selRoom.WallGUIDList, new Vector2((float)pA1.x, (float)pA1.y)))
                        {
                            isInWall = true;
                        }
                        if (isInWall)
                        {
                            if (needRefulshYaoxienDtos.Contains(otherWall) == false)
                            {
                                needRefulshYaoxienDtos.Add(otherWall);
                            }
                        }
                    }
                }
            }
            // _room is passed as the reference room. On _room's own walls, the mesh side that lies
            // in _room keeps its objects. Walls outside _room lose the objects on both sides.
            foreach (RoomWallDto rwDto in needRefulshYaoxienDtos)
            {
                deleteYaoXianTiJiaoXianDingXianByWall(rwDto, _room);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClearOtherRoomObj end ");
    }

    /// <summary>
    /// 清除墙有关的踢脚线顶线的围面与地面
    /// </summary>
    public void deleteYaoXianTiJiaoXianDingXianByWall(RoomWallDto wall,RoomDto curRoom)
    {
        // A null wall returns at once, so callers can pass the result of a GUID lookup directly.
        if(wall == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 1 ");
        // Here aIsSame and bIsSame mean that side A or side B should be cleared. Both start true,
        // and a side is spared only when curRoom is given, owns the wall, and is the room on that
        // side.
        bool aIsSame = true;
        bool bIsSame = true;
        // When curRoom does not own the wall, both sides are cleared without looking up which
        // rooms the meshes face.
        if (curRoom != null && !curRoom.WallGUIDList.Contains(wall.gUID))
        {
            aIsSame = true;
            bIsSame = true;
        }
        else
        {
            RoomDto meshAInRoom = null;
            RoomDto meshBInRoom = null;
            // meshAInRoom and meshBInRoom are the rooms on mesh side A and side B of the wall. The
            // last argument, 0, is passed as given.
            ShareMethods.Get2DWallMeshInRoom(wall, out meshAInRoom, out meshBInRoom, 0);
            GameObject wallGo = ShareMethods.getWallObjectByGUID(wall.gUID);
            GameObject aWallMesh = ShareMethods.GetSubGameObjectBySubName(wallGo, "WallMesh_A");
            GameObject bWallMesh = ShareMethods.GetSubGameObjectBySubName(wallGo, "WallMesh_B");
            if (meshAInRoom != null)
            {
                if (curRoom != null)
                {
                    // Rooms are compared by gUID. Example: a wall between R1 on side A and R2 on
                    // side B, cleared with curRoom R1, keeps side A and clears side B.
                    if (meshAInRoom.gUID == curRoom.gUID)
                    {
                        aIsSame = false;
                    }
                }
            }
            if (meshBInRoom != null)
            {
                if (curRoom != null)
                {
                    if (meshBInRoom.gUID == curRoom.gUID)
                    {
                        bIsSame = false;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 2 ");
        if (aIsSame)
        {
            //删除瓷砖
            foreach (YaoXianDto yxDto in wall.YaoXianList)
            {
                // Only live YaoXian entries whose WallMeshName contains "a" belong to side A here.
                // The 3D objects of both the entry and its WallTex are found by GUID.
                if (yxDto != null && yxDto.DeleteStatus != 1 && yxDto.WallMeshName.Contains("a"))
                {
                    GameObject yaoXianGa = ShareMethods.GetProduct3DGObj(yxDto.GUID);
                    GameObject tileGa = ShareMethods.GetProduct3DGObj(yxDto.WallTex.GUID);
                    if (yaoXianGa != null)
                    {
                        if (yaoXianGa.GetComponent<Renderer>() != null)
                        {
                            yaoXianGa.GetComponent<Renderer>().material.mainTexture = null;
                        }
                        GameObject.DestroyImmediate(yaoXianGa);
                    }
                    if (tileGa != null)
                    {
                        if (tileGa.GetComponent<Renderer>() != null)
                        {
                            tileGa.GetComponent<Renderer>().material.mainTexture = null;
                        }
                        GameObject.DestroyImmediate(tileGa);
                    }
                    //删除围面
                    List<GameObject> yaoXianPangDingList = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, yxDto.GUID + "Panding");
                    // The extra pieces of the entry and of its WallTex are found under
                    // yaoXianParent by the GUID followed by "Panding", and all matches are
                    // destroyed.
                    List<GameObject> tileListPanding = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, yxDto.WallTex.GUID + "Panding");
                    // Walks backwards through the snapshot list returned by the lookup; each item
                    // is null-checked before destruction.
                    for (int i = tileListPanding.Count - 1; i >= 0; i--)
                    {
                        GameObject tileTemp = tileListPanding[i];
                        if (tileTemp != null)
                        {
                            GameObject.DestroyImmediate(tileTemp);
                            //产品列表删除由产品管理类负责
                        }
                    }
                    for (int i = yaoXianPangDingList.Count - 1; i >= 0; i--)
                    {
                        GameObject yxDxTemp = yaoXianPangDingList[i];
                        if (yxDxTemp != null)
                        {
                            GameObject.DestroyImmediate(yxDxTemp);
                            //产品列表删除由产品管理类负责
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 2 aaa ");
            //删除踢脚线顶线
            GameObject tiJiaoxianTilga = null;
            GameObject tiJiaoxianYaoga = null;
            GameObject tiJiaoxianYaoOpenga = null;
            GameObject topLineTilga = null;
            GameObject topLineYaoga = null;
            GameObject topLineYaoOpenga = null;
            // Up to six TiJiaoXian and top-line objects are fetched for side "a", and each one
            // that exists is destroyed with its texture cleared first.
            ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out tiJiaoxianTilga, out tiJiaoxianYaoga,out tiJiaoxianYaoOpenga, out topLineTilga, out topLineYaoga,out topLineYaoOpenga);


            // For each object the texture is cleared only when a Renderer exists, then the object
            // is destroyed whether or not it has one.
            if (tiJiaoxianTilga != null)
            {
                if (tiJiaoxianTilga.GetComponent<Renderer>() != null)
                {
                    tiJiaoxianTilga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(tiJiaoxianTilga);
            }

            if (topLineYaoOpenga != null)
            {
                if (topLineYaoOpenga.GetComponent<Renderer>() != null)
                {
                    topLineYaoOpenga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(topLineYaoOpenga);
            }
            if (tiJiaoxianYaoOpenga != null)
            {
                if (tiJiaoxianYaoOpenga.GetComponent<Renderer>() != null)
                {
                    tiJiaoxianYaoOpenga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(tiJiaoxianYaoOpenga);
            }
            if (tiJiaoxianYaoga != null)
            {
                if (tiJiaoxianYaoga.GetComponent<Renderer>() != null)
                {
                    tiJiaoxianYaoga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(tiJiaoxianYaoga);
            }

            if (topLineYaoga != null)
            {
                if (topLineYaoga.GetComponent<Renderer>() != null)
                {
                    topLineYaoga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(topLineYaoga);
            }



            if (topLineTilga != null)
            {
                if (topLineTilga.GetComponent<Renderer>() != null)
                {
                    topLineTilga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(topLineTilga);
            }
            ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 2 bbb ");
        }
        ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 3 ");
        if (bIsSame)
        {
            //删除瓷砖
            foreach (YaoXianDto yxDto in wall.YaoXianList)
            {
                // Mirrors the side A block for entries whose WallMeshName contains "b".
                if (yxDto != null && yxDto.DeleteStatus != 1 && yxDto.WallMeshName.Contains("b"))
                {
                    GameObject yaoXianGa = ShareMethods.GetProduct3DGObj(yxDto.GUID);
                    GameObject tileGa = ShareMethods.GetProduct3DGObj(yxDto.WallTex.GUID);
                    if (yaoXianGa != null)
                    {
                        if (yaoXianGa.GetComponent<Renderer>() != null)
                        {
                            yaoXianGa.GetComponent<Renderer>().material.mainTexture = null;
                        }
                        GameObject.DestroyImmediate(yaoXianGa);
                    }
                    if (tileGa != null)
                    {
                        if (tileGa.GetComponent<Renderer>() != null)
                        {
                            tileGa.GetComponent<Renderer>().material.mainTexture = null;
                        }
                        GameObject.DestroyImmediate(tileGa);
                    }
                    //删除围面
                    List<GameObject> yaoXianPangDingList = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, yxDto.GUID + "Panding");
                    List<GameObject> tileListPanding = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, yxDto.WallTex.GUID + "Panding");
                    for (int i = tileListPanding.Count - 1; i >= 0; i--)
                    {
                        GameObject tileTemp = tileListPanding[i];
                        if (tileTemp != null)
                        {
                            GameObject.DestroyImmediate(tileTemp);
                            //产品列表删除由产品管理类负责
                        }
                    }
                    for (int i = yaoXianPangDingList.Count - 1; i >= 0; i--)
                    {
                        GameObject yxDxTemp = yaoXianPangDingList[i];
                        if (yxDxTemp != null)
                        {
                            GameObject.DestroyImmediate(yxDxTemp);
                            //产品列表删除由产品管理类负责
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 4 ");
            //删除踢脚线顶线
            GameObject tiJiaoxianTilga = null;
            GameObject tiJiaoxianYaoga = null;
            GameObject tiJiaoxianYaoOpenga = null;
            GameObject topLineTilga = null;
            GameObject topLineYaoga = null;
            GameObject topLineYaoOpenga = null;
            // Same six-object lookup and removal as for side A, with "b" as the side.
            ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out tiJiaoxianTilga, out tiJiaoxianYaoga,out tiJiaoxianYaoOpenga, out topLineTilga, out topLineYaoga,out topLineYaoOpenga);


            if (tiJiaoxianTilga != null)
            {
                if (tiJiaoxianTilga.GetComponent<Renderer>() != null)
                {
                    tiJiaoxianTilga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(tiJiaoxianTilga);
            }
            if (topLineYaoOpenga != null)
            {
                if (topLineYaoOpenga.GetComponent<Renderer>() != null)
                {
                    topLineYaoOpenga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(topLineYaoOpenga);
            }
            if (tiJiaoxianYaoOpenga != null)
            {
                if (tiJiaoxianYaoOpenga.GetComponent<Renderer>() != null)
                {
                    tiJiaoxianYaoOpenga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(tiJiaoxianYaoOpenga);
            }
            if (tiJiaoxianYaoga != null)
            {
                if (tiJiaoxianYaoga.GetComponent<Renderer>() != null)
                {
                    tiJiaoxianYaoga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(tiJiaoxianYaoga);
            }

            if (topLineYaoga != null)
            {
                if (topLineYaoga.GetComponent<Renderer>() != null)
                {
                    topLineYaoga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(topLineYaoga);
            }



            if (topLineTilga != null)
            {
                if (topLineTilga.GetComponent<Renderer>() != null)
                {
                    topLineTilga.GetComponent<Renderer>().material.mainTexture = null;
                }
                GameObject.DestroyImmediate(topLineTilga);
            }
            ShareMethods.shareMethods.AddLogStrMessage("deleteYaoXianTiJiaoXianDingXianByWall 5 ");
        }
    }

    /// <summary>
    /// Switches to NormalMode and enters 3D for one room. It stops with a toast while a base image
    /// for tracing is being set, while a product group is being set, when the room list is empty,
    /// or when several live rooms exist and none is clicked. isUseMemoryJudge decides whether the
    /// current room's wall list is collected and a memory report is requested before the coroutine
    /// starts.
    /// </summary>
    public void Go3D(bool isUseMemoryJudge)
    {
        AppCurrentMode = AppMode.NormalMode;
        ShareMethods.shareMethods.AddLogStrMessage("Go3D 11 ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);
        // This check comes before EndDrawRoom, so an unfinished base image setup leaves drawing
        // mode untouched.
        if (facsimileStart)
        {
            //正在设置临摹底图
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  begin 正在设置临摹底图 return");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置临摹底图", 0);
            return;
        }
        // Drawing is ended before the product-group check, so a later early return still leaves
        // drawing mode closed.
        if (isDrawRoom)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  isDrawRoom ");
            EndDrawRoom();
        }
        if(ShareMethods.shareMethods.isAddProductGroup)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置组合", 0);
            return;
        }
        if(ShareMethods.currentProgramData.RoomList.Count >= 1)
        {
            List<RoomDto> room3 = new List<RoomDto>();
            for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
            {
                // Only non-null rooms with a DeleteStatus other than 1 count as live rooms here.
                if(ShareMethods.currentProgramData.RoomList[i] != null && ShareMethods.currentProgramData.RoomList[i].DeleteStatus != 1)
                {
                    room3.Add(ShareMethods.currentProgramData.RoomList[i]);
                }
            }
            // With two or more live rooms, an empty currentClickRoomGUID stops entry. With exactly
            // one, that room is clicked and selected automatically. With none live, the current
            // GUID is used as it stands.
            if (room3.Count > 1 && ShareMethods.currentClickRoomGUID == "")
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("需选中一间房间", 0);
                return;
            }
            else if (room3.Count == 1)
            {
                ShareMethods.currentClickRoomGUID = room3[0].gUID;
                TapSelectRoom(room3[0]);
            }
        }else if(ShareMethods.currentProgramData.RoomList.Count == 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  return 没有封闭房间! ");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有封闭房间", 0);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);

        // The room is resolved from currentClickRoomGUID after the selection above and may be
        // null. The steps below that need it check for that.
        RoomDto currentRooom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        ShareMethods.currentProgramData.DisplayType = -1;

        // The loading panel shows a cancel option, and the loading state is set before the slower
        // work starts.
        LoadingPanel.loadingPanel.cancelType = LoadingCancelType.ShowCancle;
        CUserInterface.fnSetLoading("1");

        List<RoomWallDto> roomWallList = new List<RoomWallDto>();
        if (isUseMemoryJudge)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge");
            // The wall list is filled only when a room GUID is set and resolves. Otherwise the
            // coroutine receives an empty list.
            if (string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID) == false && currentRooom != null)
            {
                roomWallList = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRooom, null);
            }
            // Unused 2D products are cleared before the memory request is sent to the host.
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            CUserInterface.fnGetMemoryToIOS();
        }

        if (currentRooom != null)
        {
            // Products whose IDs come from the current room are passed on for clearing before 3D
            // objects are built.
            ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(currentRooom),currentRooom);
        }


        ShareMethods.shareMethods.AddLogStrMessage("Go3D 1");
        if (currentRooom != null)
        {
            Go3DIsCreateDoorWin.Clear();

            // Each room in dontRenderRoom is cleared with the current room as the selected room,
            // so walls the two rooms share are kept. The list is emptied afterwards, so these
            // rooms are not cleared again on the next entry.
            if (dontRenderRoom != null && dontRenderRoom.Count > 0)
            {
                foreach (RoomDto dontrenderRoomDto in dontRenderRoom)
                {
                    ClearOtherRoomObj(dontrenderRoomDto, currentRooom, false);
                }
            }
            dontRenderRoom.Clear();


            mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.StartTime, "currentRoom = " + currentRooom.gUID);
            // Without isUseMemoryJudge the coroutine gets null instead of a wall list. The handle
            // is stored so stopGo3DCoroutine can cancel it.
            if (!isUseMemoryJudge)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge !isUseMemoryJudge");
                go3DCoroutine = StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, currentRooom, null));
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge isUseMemoryJudge");
                go3DCoroutine = StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, currentRooom, roomWallList));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D END");
    }
    /// <summary>
    /// 有sdk封装的函数变化 只能停止当前coroutine
    /// </summary>
    public void stopGo3DCoroutine()
    {
        // The handle is always reset to null, so a second call, or a call after the coroutine
        // ended, does nothing.
        if (go3DCoroutine != null)
        {
            StopCoroutine(go3DCoroutine);
        }
        go3DCoroutine = null;
    }

    public void stopReadJsonCoroutine()
    {
        // Same stop-and-reset pattern as stopGo3DCoroutine, for the JSON reading coroutine.
        if (readJsonCoroutine != null)
        {
            StopCoroutine(readJsonCoroutine);
        }
        readJsonCoroutine = null;
    }

    /// <summary>
    /// 创建当前房间的波打线
    /// </summary>
    public void createCurrentRoomBoDaXian(RoomDto cRoomDto, bool is3D = false, bool isGo3D = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomBoDaXian state is3D =" + is3D.ToString());
        // A null or empty BoDaXianList creates nothing. The flags are passed through unchanged,
        // and the last argument is always false.
        if (cRoomDto.BoDaXianList != null && cRoomDto.BoDaXianList.Count > 0)
        {
            for (int i = 0; i < cRoomDto.BoDaXianList.Count; i++)
            {
                // Only entries whose DeleteStatus is exactly 0 are built. Other nonzero statuses
                // are skipped as well as 1.
                if (cRoomDto.BoDaXianList[i] != null && cRoomDto.BoDaXianList[i].DeleteStatus == 0)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(cRoomDto.BoDaXianList[i], is3D, isGo3D, false);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomBoDaXian end");
    }

    /// <summary>
    /// 创建当前房间墙体的腰线
    /// </summary>
    public void createCurrentRoomYaoXian(RoomDto cRoomDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomYaoXian start");
        // Walls are looked up one by one from the room's GUID list, and each live wall gets its
        // YaoXian rebuilt with true as the second argument.
        for (int i = 0; i < cRoomDto.WallGUIDList.Count; i++)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(cRoomDto.WallGUIDList[i]);
            if (wallDto.DeleteStatus != 1)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wallDto, true);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomYaoXian end");
    }

    /// <summary>
    /// 开始绘制墙体
    /// </summary>
    public void BeginDrawRoom(bool fromMobile = false)
    {
        // The selected wall's related wall states are cleared before the selection itself is
        // dropped.
        if (currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(currentChooseWall, 0);
            clearCurChooseWall();
        }
        // If at least one live wall has a 3D object, unused products are cleared once with no ID
        // list or room. The break stops further checks.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto != null && wallDto.DeleteStatus != 1 && ShareMethods.GetWall3DGObjByWallGUID(wallDto.gUID) != null)
            {
                ShareMethods.shareMethods.clearDontUsedProByIDs(null, null);
                break;
            }
        }
        clearPointSelectedStatusGObj();
        DORBERIX.DrawRoom.ClearLastPoint();
        // An unfinished rectangle room is ended before the normal drawing state is set up.
        if (isDrawRectRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BeginDrawRoom 3");
            DrawHouseImage.current.EndRectRoom();
        }
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom statr");
        changeVersionTo1();
        UnselectedRoom();
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom 0");
        // The click is cleared and drawing starts with an empty closePoints list. EndRectDrawRoom
        // follows after isDrawRoom is set.
        ShareMethods.currentClickRoomGUID = "";
        isDrawRoom = true;
        isAddClosePoints = true;
        closePoints.Clear();
        EndRectDrawRoom();
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom 1");
        ShareMethods.showOrHidden2DRoomPoint(true);
        if (gaOrigenPoint != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom 2");
            DrawHouseImage.current.setPointSelectedStatus(gaOrigenPoint, false);
            gaOrigenPoint = null;
        }
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom end");
        setDrawWallHelpMessage();
        // On phones the mobile path creates a default point and returns with isDrawRoom reset to
        // false. Without fromMobile, phones skip the iPad steps, and so does any other device
        // type.
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (fromMobile)
            {
                isDrawRoom = false;
                drawRoomScript.createMobileDefPoint();
                FurnitureSize2D.Instance.ClearSizeLabels();
                return;
            }
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            // On iPad, undo and redo history is cleared, 2D tap and drag state is reset, and the
            // view is switched to wall drawing.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.setUndoRedoStatus();
            DrawLineTo2D.current.clearAllTapGObj();
            DrawLineTo2D.current.OnDragMoveEnd();
            DrawLineTo2D.current.clearCurDrawLine2DProduct();
            ShareMethods.SetProduct(false);
            ShareMethods.SetFloor(true, OpenType.DrawWall);
            // The 2D BoDaXian parent is hidden only when it has children.
            if (GlobalObject.BoDaXianParent_2D.transform.childCount > 0)
            {
                GlobalObject.BoDaXianParent_2D.SetActive(false);
            }
            FurnitureSize2D.Instance.ClearSizeLabels();
        }
    }
}
