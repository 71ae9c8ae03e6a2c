/*
 * Switches the 3D house between a whole-house view and a single-room view, and turns 2D finger and
 * mouse events into selection, drawing and drag calls. Set3DGObjRendered walks the scene's walls,
 * floors, ceilings, BoDaXian groups and furniture. It moves each object to the default layer or to
 * the not-render layer, and it turns wall colliders on or off; it uses isSingleWall,
 * setDingXianAndTiJiaoXianRender and setYaoXianRender for the wall cases. OnFingerDown, OnFingerUp
 * and OnFingerMove share class fields: isFingerDown must be set by a press before a release does
 * any work, and the two-finger corner fields carry state from one press to the next.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Reads the data record behind each scene object and picks its layer from currentRoom. A null
    /// currentRoom puts every live object on the default layer and enables wall colliders. Objects
    /// with no data, or with data marked deleted, are skipped and keep whatever state they had.
    /// RefulshWall(false) runs once, after all passes.
    /// </summary>
    private void Set3DGObjRendered(RoomDto currentRoom)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered start ");
        // The wall object's name is used as its GUID, both for the data lookup and for
        // WallGUIDList membership below, so renaming these objects breaks every match in this
        // pass.
        foreach (GameObject wallObj in CHouse3D.all3DWallParent)
        {
            if (wallObj == null)
            {
                continue;
            }
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallObj.name);
            // DeleteStatus 1 marks a deleted wall; such walls, and walls with no data, get none of
            // the changes below.
            if (wallDto == null || wallDto.DeleteStatus == 1)
            {
                continue;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层1 = " + wallObj.name);

            // This first pass activates each child and its direct children and enables any
            // Renderer found on a child. It changes no layer or collider, so the branches below
            // still decide how the wall is drawn and picked. Deeper descendants are not reached.
            for (int j = 0; j < wallObj.transform.childCount; j++)
            {
                Transform getChildData = wallObj.transform.GetChild(j);
                if (getChildData.GetComponent<Renderer>() != null)
                {
                    getChildData.GetComponent<Renderer>().enabled = true;
                }
                getChildData.gameObject.SetActive(true);
                for (int b1 = 0; b1 < getChildData.childCount; b1++)
                {
                    getChildData.GetChild(b1).gameObject.SetActive(true);
                }
            }


            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层2 = ");
            // Passing true here only calls SetActive on the trim objects and leaves their layer
            // unchanged. The setYaoXianRender call puts active YaoXian objects on the default
            // layer, and a later branch may override it.
            setDingXianAndTiJiaoXianRender(true, wallObj, false);
            setYaoXianRender(wallObj, false);
            // With a room selected, each wall falls into one of three cases: listed in the room,
            // owned by no other room, or owned by another room.
            if (currentRoom != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层3 = ");
                // List.Contains compares whole GUID strings here, while floors and ceilings below
                // match by substring of the object name.
                bool isDuZhanWall = currentRoom.WallGUIDList.Contains(wallObj.name);
                if (isDuZhanWall)
                {
                    // Walls of the selected room stay on the default layer with colliders on, so
                    // they can still be picked.
                    for (int j = 0; j < wallObj.transform.childCount; j++)
                    {
                        GameObject getChildData = wallObj.transform.GetChild(j).gameObject;

                        if (getChildData.GetComponent<MeshCollider>() != null)
                        {
                            getChildData.GetComponent<MeshCollider>().enabled = true;
                        }
                        Model3DLayer.setModel3DDefaultLayer(getChildData, false, true);
                    }
                    setDingXianAndTiJiaoXianRender(false, wallObj, false);
                    setYaoXianRender(wallObj, false);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层4 = ");
                    // isSingleWall is true only when no other room lists this wall, for example a
                    // free-standing wall drawn inside or outside the room's outline.
                    if (isSingleWall(currentRoom.gUID, wallObj.name))
                    {
                        // If the wall data or either end point is missing, neither branch below
                        // runs. The wall then keeps the activation from the first pass and
                        // whatever layers and colliders it had before.
                        RoomWallDto mywallDto = ShareMethods.GetWallDataByGUID(wallObj.name);
                        if (mywallDto != null)
                        {
                            RoomPointDto mypoint0 = ShareMethods.GetPointDataByGUID(mywallDto.BeginPointGUID);
                            RoomPointDto mypoint1 = ShareMethods.GetPointDataByGUID(mywallDto.EndPointGUID);
                            if (mypoint0 != null && mypoint1 != null)
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 5= ");
                                // Each end point is tested against the polygon built from the
                                // room's wall list; the stored coordinates are cast from double to
                                // float for Vector2.
                                bool isPoint0 = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, new Vector2((float)mypoint0.x, (float)mypoint0.y));
                                bool isPoint1 = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, new Vector2((float)mypoint1.x, (float)mypoint1.y));
                                // If the begin point is inside and the end point outside, isPoint0
                                // is true and isPoint1 false, so this branch runs: the wall stays
                                // on the default layer but loses its colliders. Only when both
                                // ends are inside does the not-render branch run.
                                if (isPoint0 == false || isPoint1 == false)
                                {
                                    for (int j = 0; j < wallObj.transform.childCount; j++)
                                    {
                                        GameObject getChildData = wallObj.transform.GetChild(j).gameObject;
                                        if (getChildData.GetComponent<MeshCollider>() != null)
                                        {
                                            getChildData.GetComponent<MeshCollider>().enabled = false;
                                        }
                                        Model3DLayer.setModel3DDefaultLayer(getChildData, false, true);
                                    }
                                    setDingXianAndTiJiaoXianRender(false, wallObj, false);
                                    setYaoXianRender(wallObj, false);
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 6= ");
                                    // Both end points are inside the room, so the wall, its trims
                                    // and its YaoXian go to the not-render layer with colliders
                                    // off.
                                    for (int j = 0; j < wallObj.transform.childCount; j++)
                                    {
                                        GameObject getChildData = wallObj.transform.GetChild(j).gameObject;
                                        if (getChildData.GetComponent<MeshCollider>() != null)
                                        {
                                            getChildData.GetComponent<MeshCollider>().enabled = false;
                                        }
                                        Model3DLayer.setModel3DLayerToNotRender(getChildData, true);
                                    }
                                    setDingXianAndTiJiaoXianRender(false, wallObj, true);
                                    setYaoXianRender(wallObj, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 7= ");
                        //显示other Room的墙面
                        for (int j = 0; j < wallObj.transform.childCount; j++)
                        {
                            GameObject getChildData = wallObj.transform.GetChild(j).gameObject;
                            // The collider is turned off as well as the layer change, so another
                            // room's wall can't be hit while this room is shown.
                            if (getChildData.GetComponent<MeshCollider>() != null)
                            {
                                getChildData.GetComponent<MeshCollider>().enabled = false;
                            }
                            Model3DLayer.setModel3DLayerToNotRender(getChildData, true);
                        }
                        setDingXianAndTiJiaoXianRender(false, wallObj, true);

                        setYaoXianRender(wallObj, true);
                    }
                }
            }
            else
            {
                // With no room selected, every live wall gets colliders on and the default layer,
                // and so do its trims and YaoXian.
                for (int j = 0; j < wallObj.transform.childCount; j++)
                {
                    GameObject getChildData = wallObj.transform.GetChild(j).gameObject;
                    if (getChildData.GetComponent<MeshCollider>() != null)
                    {
                        getChildData.GetComponent<MeshCollider>().enabled = true;
                    }
                    Model3DLayer.setModel3DDefaultLayer(getChildData, false, true);
                }
                setDingXianAndTiJiaoXianRender(false, wallObj, false);
                setYaoXianRender(wallObj, false);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 8 = ");
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置地板层 = ");
        // Floors are matched by substring: a floor whose name contains the room GUID anywhere
        // counts as part of that room.
        foreach (GameObject floorObj in CHouse3D.all3DFloorParent)
        {
            if (floorObj == null)
            {
                continue;
            }
            if (currentRoom != null)
            {
                if (floorObj.name.Contains(currentRoom.gUID))
                {
                    Model3DLayer.setModel3DDefaultLayer(floorObj);
                }
                else
                {
                    Model3DLayer.setModel3DLayerToNotRender(floorObj);
                }
            }
            else
            {
                Model3DLayer.setModel3DDefaultLayer(floorObj);
            }
        }

        // BoDaXian groups are found from room data rather than from a scene list. Rooms with
        // DeleteStatus 1 are skipped, so their groups keep their prior layer. Null entries in each
        // returned list are skipped.
        foreach (var myRoom in ShareMethods.currentProgramData.RoomList)
        {
            if (myRoom.DeleteStatus == 1)
            {
                continue;
            }
            if (currentRoom != null)
            {
                if (myRoom.gUID != currentRoom.gUID)
                {
                    //不在本房间的柏刀线          
                    foreach (var myBoDaXian in myRoom.BoDaXianList)
                    {
                        // Groups of any room other than the selected one go to the not-render
                        // layer.
                        List<GameObject> groups = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(myBoDaXian, false);
                        foreach (var group in groups)
                        {
                            if (group == null)
                            {
                                continue;
                            }
                            Model3DLayer.setModel3DLayerToNotRender(group);
                        }
                    }
                }
                else
                {
                    //在本房间的柏刀线
                    foreach (var myBoDaXian in myRoom.BoDaXianList)
                    {
                        // Groups of the selected room go to the default layer.
                        List<GameObject> groups = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(myBoDaXian, false);
                        foreach (var group in groups)
                        {
                            if (group == null)
                            {
                                continue;
                            }
                            Model3DLayer.setModel3DDefaultLayer(group);
                        }
                    }
                }
            }
            else
            {
                //显示所有的柏刀线
                foreach (var myBoDaXian in myRoom.BoDaXianList)
                {
                    // With no room selected, the groups of every live room go to the default
                    // layer.
                    List<GameObject> groups = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(myBoDaXian, false);
                    foreach (var group in groups)
                    {
                        if (group == null)
                        {
                            continue;
                        }
                        Model3DLayer.setModel3DDefaultLayer(group);
                    }
                }
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置房顶层 = ");
        // Ceilings follow the same substring rule as floors.
        foreach (GameObject ceilingObj in CHouse3D.all3DCeilingParent)
        {
            if (ceilingObj == null)
            {
                continue;
            }
            if (currentRoom != null)
            {
                if (ceilingObj.name.Contains(currentRoom.gUID))
                {
                    Model3DLayer.setModel3DDefaultLayer(ceilingObj);
                }
                else
                {
                    Model3DLayer.setModel3DLayerToNotRender(ceilingObj);
                }
            }
            else
            {
                Model3DLayer.setModel3DDefaultLayer(ceilingObj);
            }
        }

        //设置单独物体显示隐藏
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置家具层 = ");
        // An entry is skipped when it is null, when CheckMyProDeleteStatus returns true, or when
        // it has no furniture object. myType 0 to 3 picks the product, door, window or hole DTO.
        // With a room selected, any other myType value gets no layer change.
        foreach (FurnitureInfo3D fInfo in CHouse3D.FurnitureInfoList)
        {
            if (fInfo == null || fInfo.CheckMyProDeleteStatus() == true || fInfo.furniture == null)
            {
                continue;
            }
            if (currentRoom != null)
            {
                if (fInfo.myType == 0)
                {
                    // A missing product DTO, or one whose DeleteStatus isn't 0, leaves the item
                    // unchanged. Otherwise membership comes from RoomDtoGuid, and the DTO's
                    // isMiniVersion is passed on to the layer call.
                    RoomProductDto p = fInfo.GetMyProductDto();
                    if (p != null && p.DeleteStatus == 0)
                    {
                        if (p.RoomDtoGuid != null && p.RoomDtoGuid.Contains(currentRoom.gUID))
                        {
                            Model3DLayer.setModel3DDefaultLayer(fInfo.furniture, p.isMiniVersion, true);
                        }
                        else
                        {
                            Model3DLayer.setModel3DLayerToNotRender(fInfo.furniture, true);
                        }
                    }
                }
                else if (fInfo.myType == 1)
                {
                    // Doors, windows and holes belong to a room through their wall. The room is
                    // read again from program data by GUID, and the item is shown only if its
                    // wallGUID is in that room's WallGUIDList.
                    RoomDto myRoomData = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                    RoomWallDoorDto p = fInfo.GetMyDoorDto();
                    if (p != null && p.DeleteStatus == 0)
                    {
                        if (p != null && p.wallGUID != null && myRoomData != null && myRoomData.WallGUIDList.Contains(p.wallGUID))
                        {
                            Model3DLayer.setModel3DDefaultLayer(fInfo.furniture, p.isMiniVersion, true);
                        }
                        else
                        {
                            Model3DLayer.setModel3DLayerToNotRender(fInfo.furniture, true);
                        }
                    }
                }
                else if (fInfo.myType == 2)
                {
                    RoomDto myRoomData = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                    RoomWallWindowDto p = fInfo.GetMyWinDto();
                    if (p != null && p.DeleteStatus == 0)
                    {
                        if (p.wallGUID != null && myRoomData != null && myRoomData.WallGUIDList.Contains(p.wallGUID))
                        {
                            Model3DLayer.setModel3DDefaultLayer(fInfo.furniture, p.isMiniVersion, true);
                        }
                        else
                        {
                            Model3DLayer.setModel3DLayerToNotRender(fInfo.furniture, true);
                        }
                    }
                }
                else if (fInfo.myType == 3)
                {
                    RoomDto myRoomData = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                    RoomWallHoleDto p = fInfo.GetMyHoleDto();
                    if (p != null && p.DeleteStatus == 0)
                    {
                        if (p.wallGUID != null && myRoomData != null && myRoomData.WallGUIDList.Contains(p.wallGUID))
                        {
                            Model3DLayer.setModel3DDefaultLayer(fInfo.furniture, p.isMiniVersion, true);
                        }
                        else
                        {
                            Model3DLayer.setModel3DLayerToNotRender(fInfo.furniture, true);
                        }
                    }
                }
            }
            else
            {
                // Whole-house view: every live item goes to the default layer. isMiniVersion is
                // taken from its DTO and stays false when the DTO is missing or myType is outside
                // 0 to 3.
                bool isMiniVersion = false;
                if (fInfo.myType == 0)//物品
                {
                    RoomProductDto p = fInfo.GetMyProductDto();
                    if (p != null)
                    {
                        isMiniVersion = p.isMiniVersion;
                    }
                }
                else if (fInfo.myType == 1)//门
                {
                    RoomWallDoorDto p = fInfo.GetMyDoorDto();
                    if (p != null)
                    {
                        isMiniVersion = p.isMiniVersion;
                    }
                }
                else if (fInfo.myType == 2)//窗
                {
                    RoomWallWindowDto p = fInfo.GetMyWinDto();
                    if (p != null)
                    {
                        isMiniVersion = p.isMiniVersion;
                    }
                }
                else if (fInfo.myType == 3)//洞
                {
                    RoomWallHoleDto p = fInfo.GetMyHoleDto();
                    if (p != null)
                    {
                        isMiniVersion = p.isMiniVersion;
                    }
                }
                Model3DLayer.setModel3DDefaultLayer(fInfo.furniture, isMiniVersion, true);
            }
        }


        // Runs after every layer and collider change above.
        CHouse3D.cHouse3D.RefulshWall(false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered end = ");

    }

    /// <summary>
    /// Returns false as soon as any room whose gUID differs from cRoomGUID lists wallGUID, and true
    /// otherwise, including when RoomList is empty. Every entry in RoomList is checked, whatever
    /// its DeleteStatus.
    /// </summary>
    bool isSingleWall(string cRoomGUID, string wallGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isSingleWall ");
        for (int j = 0; j < ShareMethods.currentProgramData.RoomList.Count; j++)
        {
            if (ShareMethods.currentProgramData.RoomList[j].gUID != cRoomGUID)
            {
                if (ShareMethods.currentProgramData.RoomList[j].WallGUIDList.Contains(wallGUID))
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Fetches six trim objects for wall side "a" and six for side "B", looked up by the wall's
    /// name. isActive true only activates the non-null ones. isActive false leaves their active
    /// state alone and sets the layer from isDontRender.
    /// </summary>
    void setDingXianAndTiJiaoXianRender(bool isActive, GameObject cWallObj, bool isDontRender)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin");

        GameObject myA_TiJiaoXian;
        GameObject myA_DingXian1;
        GameObject myA_DingXian2;
        GameObject myA_DingXian3;
        GameObject myA_DingXian4;
        GameObject myA_DiBianXian;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "a", out myA_TiJiaoXian, out myA_DingXian1, out myA_DingXian2, out myA_DingXian3, out myA_DingXian4, out myA_DiBianXian);

        GameObject myB_TiJiaoXian;
        GameObject myB_DingXian1;
        GameObject myB_DingXian2;
        GameObject myB_DingXian3;
        GameObject myB_DingXian4;
        GameObject myB_DiBianXian;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "B", out myB_TiJiaoXian, out myB_DingXian1, out myB_DingXian2, out myB_DingXian3, out myB_DingXian4, out myB_DiBianXian);

        if (isActive)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin isActive");
            if (myA_TiJiaoXian != null)
            {
                myA_TiJiaoXian.SetActive(true);
            }
            if (myA_DingXian1 != null)
            {
                myA_DingXian1.SetActive(true);
            }
            if (myA_DingXian2 != null)
            {
                myA_DingXian2.SetActive(true);
            }
            if (myA_DingXian3 != null)
            {
                myA_DingXian3.SetActive(true);
            }
            if (myA_DingXian4 != null)
            {
                myA_DingXian4.SetActive(true);
            }
            if (myA_DiBianXian != null)
            {
                myA_DiBianXian.SetActive(true);
            }

            if (myB_TiJiaoXian != null)
            {
                myB_TiJiaoXian.SetActive(true);
            }
            if (myB_DingXian1 != null)
            {
                myB_DingXian1.SetActive(true);
            }
            if (myB_DingXian2 != null)
            {
                myB_DingXian2.SetActive(true);
            }
            if (myB_DingXian3 != null)
            {
                myB_DingXian3.SetActive(true);
            }
            if (myB_DingXian4 != null)
            {
                myB_DingXian4.SetActive(true);
            }
            if (myB_DiBianXian != null)
            {
                myB_DiBianXian.SetActive(true);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin !!isActive");
            // isDontRender true sends all twelve objects to the not-render layer; false sends them
            // to the default layer.
            if (isDontRender)
            {
                Model3DLayer.setModel3DLayerToNotRender(myA_TiJiaoXian);
                Model3DLayer.setModel3DLayerToNotRender(myA_DingXian1);
                Model3DLayer.setModel3DLayerToNotRender(myA_DingXian2);
                Model3DLayer.setModel3DLayerToNotRender(myA_DingXian3);
                Model3DLayer.setModel3DLayerToNotRender(myA_DingXian4);
                Model3DLayer.setModel3DLayerToNotRender(myA_DiBianXian);

                Model3DLayer.setModel3DLayerToNotRender(myB_TiJiaoXian);
                Model3DLayer.setModel3DLayerToNotRender(myB_DingXian1);
                Model3DLayer.setModel3DLayerToNotRender(myB_DingXian2);
                Model3DLayer.setModel3DLayerToNotRender(myB_DingXian3);
                Model3DLayer.setModel3DLayerToNotRender(myB_DingXian4);
                Model3DLayer.setModel3DLayerToNotRender(myB_DiBianXian);
            }
            else
            {
                Model3DLayer.setModel3DDefaultLayer(myA_TiJiaoXian);
                Model3DLayer.setModel3DDefaultLayer(myA_DingXian1);
                Model3DLayer.setModel3DDefaultLayer(myA_DingXian2);
                Model3DLayer.setModel3DDefaultLayer(myA_DingXian3);
                Model3DLayer.setModel3DDefaultLayer(myA_DingXian4);
                Model3DLayer.setModel3DDefaultLayer(myA_DiBianXian);

                Model3DLayer.setModel3DDefaultLayer(myB_TiJiaoXian);
                Model3DLayer.setModel3DDefaultLayer(myB_DingXian1);
                Model3DLayer.setModel3DDefaultLayer(myB_DingXian2);
                Model3DLayer.setModel3DDefaultLayer(myB_DingXian3);
                Model3DLayer.setModel3DDefaultLayer(myB_DingXian4);
                Model3DLayer.setModel3DDefaultLayer(myB_DiBianXian);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender end");
    }

    /// <summary>
    /// Does nothing when the wall data or its YaoXian list is missing or empty. For each entry
    /// whose DeleteStatus isn't 1, it looks up both the YaoXian object and its WallTex object by
    /// GUID.
    /// </summary>
    void setYaoXianRender(GameObject wallObj, bool isDontRender)
    {
        RoomWallDto currentWallDto = ShareMethods.GetWallDataByGUID(wallObj.name);
        if (currentWallDto != null)
        {
            if (currentWallDto.YaoXianList != null)
            {
                if (currentWallDto.YaoXianList.Count > 0)
                {
                    for (int j = 0; j < currentWallDto.YaoXianList.Count; j++)
                    {
                        if (currentWallDto.YaoXianList[j].DeleteStatus != 1)
                        {
                            GameObject yaoXianObj = ShareMethods.GetProduct3DGObj(currentWallDto.YaoXianList[j].GUID);
                            GameObject yaoXianTextureObj = ShareMethods.GetProduct3DGObj(currentWallDto.YaoXianList[j].WallTex.GUID);
                            if (yaoXianObj != null)
                            {
                                // Only objects that are activeSelf change layer. An inactive one
                                // keeps its old layer until it is active during a later call.
                                if (yaoXianObj.activeSelf)
                                {
                                    if (isDontRender)
                                    {
                                        Model3DLayer.setModel3DLayerToNotRender(yaoXianObj);
                                    }
                                    else
                                    {
                                        Model3DLayer.setModel3DDefaultLayer(yaoXianObj);
                                    }
                                }

                            }
                            if (yaoXianTextureObj != null)
                            {
                                if (yaoXianTextureObj.activeSelf)
                                {
                                    if (isDontRender)
                                    {
                                        Model3DLayer.setModel3DLayerToNotRender(yaoXianTextureObj);
                                    }
                                    else
                                    {
                                        Model3DLayer.setModel3DDefaultLayer(yaoXianTextureObj);
                                    }
                                }
                            }


                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Serializes changetype to JSON with Json.NET and hands the string to
    /// fnUserChickWindowEvent2D; the same text goes to the diagnosis log.
    /// </summary>
    public void _SendJsonToIOS(ChangeType changetype)
    {
        string txtJson = JsonConvert.SerializeObject(changetype);
        CSencesController.Instance.fnUserChickWindowEvent2D(txtJson);//发送用户选中的窗户
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_SendJsonToIOS  =" + txtJson);
    }

    /// <summary>
    /// Press handler; each guard below returns early.
    /// </summary>
    void OnFingerDown(FingerDownEvent gesture)
    {
        if(myMobelSingleModelUIScript!=null)
        {
            if (myMobelSingleModelUIScript.displayMyView)
            {
                return;
            }
        }
        // isFingerDown is set before the UGUI and later checks, so a press rejected by them still
        // counts as a press for OnFingerUp. Only the scroll-wheel case clears it again.
        isFingerDown = true;
        if (isMouseScrollWhell)
        {
            isFingerDown = false;
            return;
        }
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        // This reset happens before the prohibit, pause and scanning checks, so it also applies to
        // presses those checks reject.
        AccurateDrawCreateGObj.current.isSetWallPos = false;//重置墙壁数据
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown start");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 1");
        // userFingerDownV2 is cleared on every press that gets this far, and it becomes true again
        // only in the drag block below.
        userFingerDownV2 = false;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 2");
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
        {
            return;
        }
        // fingerDownV2 keeps the press position in screen coordinates.
        fingerDownV2 = new Vector2(gesture.Position.x, gesture.Position.y);

        // In group-add mode two fingers mark a rectangle. Finger 0 down at (100,200) records the
        // first corner and sets isSetFirstPoint. Finger 1 down at (300,400) then records the
        // second corner, clears the flag, and passes both corners, converted to world space
        // through camera2D, to getAddGroupRectProducts. Finger 1 without a prior finger 0 does
        // nothing.
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 3");
            if (gesture.Finger.Index == 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 4");
                fingerTwoFirstPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
                fingerTwoSecondPoint = Vector2.zero;
                isSetFirstPoint = true;
            }

            else if (isSetFirstPoint == true)
            {
                if (gesture.Finger.Index == 1)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 5");
                    fingerTwoSecondPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
                    isSetFirstPoint = false;

                    getAddGroupRectProducts(ShareMethods.EvnorenScreenToWorldPoint(fingerTwoFirstPoint, GlobalObject.camera2D), ShareMethods.EvnorenScreenToWorldPoint(fingerTwoSecondPoint, GlobalObject.camera2D));
                }
            }
        }
        else
        {
            // A rectangle room starts only when no drag is under way and no corner has been
            // collected yet in drawRoomFourPointList.
            if (isDrawRectRoom && isBeginDrag==false && drawRoomFourPointList.Count==0 && PanelManger.IsClickOnUGUI == false)
            {
                bool isTouchAllow = true;
                // On Windows touchCount is not checked; on other devices a press with more than
                // one touch does not start a rectangle.
                if (ShareMethods.curDeviceType != MyDeviceType.Windows)
                {
                    if (Input.touchCount > 1)
                    {
                        isTouchAllow = false;
                    }
                }
                if (isTouchAllow)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 6");
                    // Uses Input.mousePosition rather than the gesture position. The point goes to
                    // world space, then into GlobalObject.points local space, so CreateRectRoom
                    // gets a point relative to that transform.
                    Vector3 beginPoint = ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
                    drawRoomBeginPoint = GlobalObject.points.transform.InverseTransformPoint(beginPoint);
                    DrawHouseImage.current.CreateRectRoom(drawRoomBeginPoint);
                }
            }
            // This block runs independently of the rectangle block above, so one press can do
            // both.
            if ((isBeginDrag==false && CHouse3D.cHouse3D.isSetCloudLight==false))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 7");
                userFingerDownV2 = true;
                // Only finger 0 starts a DrawLineTo2D drag; the final true marks this as the press
                // call, while OnFingerUp passes false.
                if (gesture.Finger.Index == 0)
                {
                    //判断是否选中了墙壁

                    DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DFingerDown, true);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown end");
    }

    /// <summary>
    /// Release handler; it pairs with OnFingerDown through isFingerDown.
    /// </summary>
    private void OnFingerUp(FingerUpEvent gesture)
    {
        if (myMobelSingleModelUIScript != null)
        {
            if (myMobelSingleModelUIScript.displayMyView)
            {
                return;
            }
        }
        // On Android and iOS a dot drag ends once at most one touch remains. This check runs
        // before the other guards, so it also ends on releases over UI or during scrolling.
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iOS)
        {
            if (Input.touchCount <= 1)
            {
                if (IsDragDot)
                {
                    endDragDot();
                }
            }
        }
        
        if (isMouseScrollWhell)
        {
            return;
        }
        // Requires a press that set isFingerDown. This method leaves isFingerDown as it is.
        if (isFingerDown == false)
        {
            return;
        }
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp start");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 1");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 2");
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
        {
            return;
        }

        // When no margin line is selected, the current drag is ended and then OnDragMoveBegin runs
        // again at the release position with false. On Windows this happens only when the left
        // button was released this frame and the right was not; elsewhere it happens only for
        // finger 0.
        if (FurnitureMarginLine.Instance.isSelectMargineLine==false)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                if(Input.GetMouseButtonUp(0)&& !Input.GetMouseButtonUp(1))
                {
                    DrawLineTo2D.current.OnDragMoveEnd();
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DFingerDown, false);
                }

            }
            else
            {
                if (gesture.Finger.Index == 0)
                {
                    DrawLineTo2D.current.OnDragMoveEnd();
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DFingerDown, false);
                }
            }
        }
       

        // EndRectRoom runs on every release in rectangle mode that reaches here, whether or not
        // CreateRectRoom ran on the press.
        if (isDrawRectRoom) 
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 3");
            DrawHouseImage.current.EndRectRoom();
        }
        // Runs at the end of every release that passes the guards above.
        ShareMethods.CancelOverlapProductSuperstratum();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp end");
    }

    /// <summary>
    /// Move handler with the same prohibit, fast-load and pause or scanning guards as OnFingerUp,
    /// but without the UI or isFingerDown checks.
    /// </summary>
    private void OnFingerMove(FingerMotionEvent gesture)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove start");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove 1");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove 2");
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            // (-50000, -50000) is the value kept when the finger index is neither 0 nor 1.
            Vector2 useFingerDownV2 = new Vector2(-50000, -50000);
            if (gesture.Finger.Index == 0)
            {
                useFingerDownV2 = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
            }
            if (gesture.Finger.Index == 1)
            {
                useFingerDownV2 = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove end");
    }
}
