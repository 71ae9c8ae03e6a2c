/*
 * Applies edits to a user's custom image placed on a wall, floor, ceiling ("celling"),
 * bodaxianfenqu or yaoxianfenqu host, and assigns textures to furniture children.
 * ModificationCustomImageData resolves the image record, finds its host object through
 * GetCustomCurrentWallObj and can record an undo step. It then either rebuilds the image object's
 * own mesh UVs (isJuZhong == 1), or resizes the host mesh and its texture record, copies the image
 * texture onto the host, sets other non-JuZhong images on that host to State 1 and destroys the
 * image object. DownLoadTexture is a coroutine that applies shaders to each renderable child of a
 * furniture's first child and starts a texture download with DownLoadMainTextureCallBacks as the
 * callback. Shared state lives in ShareMethods' static data and in CHouse3D_DragObject.current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public partial class CHouse3D : MonoBehaviour {

    /// <summary>
    /// 修改自定义图片数据
    /// </summary>
    /// <param name="paramsArr"></param>
    public void ModificationCustomImageData(Params paramsArr, GameObject currentChooseCustomObj, bool insertUndoRedo = false)
    {
        // paramsArr supplies the requested width and height plus the isJuZhong, isZhengPu and
        // isPingPu flags, which are each compared against 1 or 0. With insertUndoRedo set, an undo
        // entry is inserted before any field of the record is overwritten.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData start");
        // With a selected object, the record is found by treating the object's name as the image
        // GUID; otherwise the drag tool's last custom image is taken.
        HouseUsedCustomImage localUserCustomImageDto = null;
        if (currentChooseCustomObj != null)
        {
            localUserCustomImageDto = ShareMethods.GetUserCustomImageDataByGUID(currentChooseCustomObj.name);
        }
        else
        {
            localUserCustomImageDto = CHouse3D_DragObject.current._lastCustomImage;
            
        }

        // Nothing changes unless both the record and the selected object exist, because later
        // steps read the object's renderer and may destroy it.
        if (localUserCustomImageDto == null || currentChooseCustomObj == null)
        {
            return;
        }
        // The host is the wall side, floor, ceiling or line object the image sits on; without one
        // the method returns before any undo entry is recorded.
        GameObject wallParent = GetCustomCurrentWallObj(localUserCustomImageDto);
        if (wallParent == null)
            return;
        RoomWallDto _dto = null;
        RoomDto _roomDto = null;
        BoDaXianDto _boDaXianDto = null;
        YaoXianDto _yaoXianDto = null;
        // Only the DTO matching the category is looked up, so at most one of the four values
        // passed to the undo entry is non-null. An unknown category leaves all four null.
        switch (localUserCustomImageDto.BelongCategory.ToLower())
        {
            case "wall":
                _dto = ShareMethods.GetWallDataByGUID(localUserCustomImageDto.WallGUID);
                break;
            case "floor":
                _roomDto = ShareMethods.GetRoomDtoDataByGUID(wallParent.name);
                break;
            case "celling":
                _roomDto = ShareMethods.GetRoomDtoDataByGUID(wallParent.name);
                break;
            case "bodaxianfenqu":
                // For the two line categories, the DTO stays null when the host has no
                // FurnitureInfo3D or that component carries no DTO.
                if (wallParent.GetComponent<FurnitureInfo3D>() != null && wallParent.GetComponent<FurnitureInfo3D>().boDaXianDto != null)
                {
                    _boDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(wallParent.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
                }
                break;
            case "yaoxianfenqu":
                if (wallParent.GetComponent<FurnitureInfo3D>() != null && wallParent.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                {
                    _yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(wallParent.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                }
                break;
        }
        // The undo entry runs before Width and Height are written, so it receives the record while
        // it still holds its previous size.
        if (insertUndoRedo)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeCustomerImage, localUserCustomImageDto, _roomDto, _dto, _boDaXianDto, _yaoXianDto );
        }

        // The requested size is stored first; the ZhengPu cases further down may overwrite it with
        // sizes measured from the host mesh.
        localUserCustomImageDto.Width = paramsArr.width;
        localUserCustomImageDto.Height = paramsArr.height;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 1");

        // With isJuZhong == 1, only the image object's own mesh UVs are rebuilt and the host's
        // texture records are left alone; any other value goes to the host-resizing branch.
        if (paramsArr.isJuZhong == 1)
        {
            switch (localUserCustomImageDto.BelongCategory.ToLower())
            {
                case "wall":
                    // Wall images rebuild their UVs against the wall record found through the
                    // image's WallGUID.
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentChooseCustomObj, ShareMethods.GetWallDataByGUID(localUserCustomImageDto.WallGUID), localUserCustomImageDto, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height);
                    break;
                case "floor":
                    // Floor, ceiling and bodaxianfenqu images rebuild their UVs and then resize
                    // the image mesh itself to Width by Height.
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentChooseCustomObj, localUserCustomImageDto, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height);
                    ShareMethods.Refresh3DFloorMesh(currentChooseCustomObj, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                    break;
                case "celling":
                    // The ceiling passes an extra false to the UV builder, which is the only
                    // difference from the floor call.
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentChooseCustomObj, localUserCustomImageDto, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                    ShareMethods.Refresh3DFloorMesh(currentChooseCustomObj, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                    break;
                case "bodaxianfenqu":
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentChooseCustomObj, localUserCustomImageDto, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height);
                    ShareMethods.Refresh3DFloorMesh(currentChooseCustomObj, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                    break;
                case "yaoxianfenqu":
                    // Without a FurnitureInfo3D on the host the method exits here, after Width and
                    // Height were already written and any undo entry inserted.
                    if (wallParent.GetComponent<FurnitureInfo3D>() == null)
                    {
                        return;
                    }
                    _yaoXianDto = wallParent.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    // The comparison is exact and case-sensitive: only "a" maps to "_A", and every
                    // other value, "A" included, maps to "_B".
                    if (_yaoXianDto.WallMeshName == "a")
                    {
                        localUserCustomImageDto.WallMeshName = "_A";
                    }
                    else
                    {
                        localUserCustomImageDto.WallMeshName = "_B";
                    }
                    // The wall is looked up through the line's own WallGUID rather than through
                    // the image record.
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentChooseCustomObj, ShareMethods.GetWallDataByGUID(_yaoXianDto.WallGUID), localUserCustomImageDto, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height);
                    break;
            }
            // UVRotate stores the x component of the image material's texture scale as it is after
            // the rebuild.
            localUserCustomImageDto.ShowType = CustomImageType.JuZhong;
            localUserCustomImageDto.UVRotate = currentChooseCustomObj.GetComponent<Renderer>().material.mainTextureScale.x;
        }
        else
        {

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 2");

            // These bounds are filled only by the floor, ceiling and bodaxianfenqu cases.
            float minX = 0;
            float maxX = 0;
            float maxZ = 0;
            float minZ = 0;
            switch (localUserCustomImageDto.BelongCategory.ToLower())
            {
                case "wall":
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 3");

                        // The height starts as the room height multiplied by exceptNum and
                        // furnitureScale, which is the same unit as Width, Height and MarginFloor.
                        _dto = ShareMethods.GetWallDataByGUID(localUserCustomImageDto.WallGUID);
                        RoomDto _wallDto = ShareMethods.GetRoomDtoDataByGUID(_dto.RoomDtoGuid);
                        float _height = ShareMethods.returnRoomHeight(_wallDto) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        string _wallDir = "";

                        // "A" is checked before "B". A name containing neither leaves _wallDir as
                        // "", and since every string contains "", the loop below then considers
                        // the lines on both sides.
                        if (localUserCustomImageDto.WallMeshName.Contains("A"))
                        {
                            _wallDir = "a";
                        }
                        else if (localUserCustomImageDto.WallMeshName.Contains("B"))
                        {
                            _wallDir = "b";
                        }
                        // The height drops to the lowest MarginFloor among live lines on this side
                        // that lie below it. Example: room height 2800 with lines at 1200 and 900
                        // gives 900.
                        if (_dto.YaoXianList != null && _dto.YaoXianList.Count > 0)
                        {
                            foreach (var item in _dto.YaoXianList)
                            {
                                if (item.DeleteStatus != 1 && item.WallMeshName.Contains(_wallDir) && _height > item.MarginFloor)
                                {
                                    _height = (float)item.MarginFloor;
                                }
                            }
                        }
                        if (paramsArr.isZhengPu == 1)
                        {
                            // ZhengPu width is the distance between the host bounds' min and max
                            // corners in the XZ plane, scaled. Example: min (0, 0) and max (3,
                            // 0.2) give about 3.007 before scaling.
                            localUserCustomImageDto.Width = Vector2.Distance(new Vector2(wallParent.GetComponent<MeshFilter>().mesh.bounds.min.x, wallParent.GetComponent<MeshFilter>().mesh.bounds.min.z),
                                new Vector2(wallParent.GetComponent<MeshFilter>().mesh.bounds.max.x, wallParent.GetComponent<MeshFilter>().mesh.bounds.max.z)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            localUserCustomImageDto.Height = _height;
                        }
                        
                        if (localUserCustomImageDto.WallMeshName.Contains("A"))
                        {
                            // TexSize is "width_height" with both values truncated to int.
                            // Example: Width 3000.7 and Height 2800 give "3000_2800".
                            _dto.WallMeshATex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                        }
                        else if (localUserCustomImageDto.WallMeshName.Contains("B"))
                        {
                            _dto.WallMeshBTex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                        }
                        // The fourth argument turns the capped height back into mesh units by
                        // dividing by the same two factors used to build it.
                        ShareMethods.AccordingLengWidthRefreshMesh(wallParent, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, _height / ShareMethods.exceptNum / ShareMethods.furnitureScale, 0, 0);
                        ShareMethods.SetUVMeshChange_Angle(wallParent, "2_" + localUserCustomImageDto.UVRotate);
                    }
                    break;
                case "floor":
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 4");
                        //顶点
                        minX = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].x;
                        maxX = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].x;
                        minZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].z;
                        maxZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].z;
                        for (int i = 0; i < wallParent.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
                        {
                            if (minX > wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x)
                            {
                                minX = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x;
                            }
                            if (maxX < wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x)
                            {
                                maxX = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x;
                            }
                            if (minZ > wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z)
                            {
                                minZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z;
                            }
                            if (maxZ < wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z)
                            {
                                maxZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z;
                            }
                        }
                        if (paramsArr.isZhengPu == 1)
                        {
                            // ZhengPu covers the whole floor: X extent gives Width and Z extent
                            // gives Height. Example: minX -2 and maxX 3 give 5 before scaling.
                            localUserCustomImageDto.Width = (maxX - minX) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            localUserCustomImageDto.Height = (maxZ - minZ) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        }
                        // The host's name is used as the room GUID; ProductID is set to "0"
                        // together with the new TexSize.
                        _roomDto = ShareMethods.GetRoomDtoDataByGUID(wallParent.name);
                        _roomDto.FloorTex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                        _roomDto.FloorTex.ProductID = "0";
                        // Material first, then the 3D floor mesh, then the matching 2D floor, all
                        // using the same size.
                        ChangeFloorMaterial.changeFloorMaterial(wallParent, _roomDto);
                        ShareMethods.Refresh3DFloorMesh(wallParent, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                        ShareMethods.Refresh2DFloorMesh(ShareMethods.GetFloorGObj(_roomDto.gUID), (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height);
                    }
                    break;
                case "celling":
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 5");

                        //顶点
                        minX = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].x;
                        maxX = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].x;
                        minZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].z;
                        maxZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].z;
                        for (int i = 0; i < wallParent.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
                        {
                            if (minX > wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x)
                            {
                                minX = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x;
                            }
                            if (maxX < wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x)
                            {
                                maxX = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x;
                            }
                            if (minZ > wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z)
                            {
                                minZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z;
                            }
                            if (maxZ < wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z)
                            {
                                maxZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z;
                            }
                        }
                        if (paramsArr.isZhengPu == 1)
                        {
                            localUserCustomImageDto.Width = (maxX - minX) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            localUserCustomImageDto.Height = (maxZ - minZ) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        }
                        // The ceiling sets the same two texture fields, but there is no 2D refresh
                        // and changeFloorMaterial receives false instead of the room record.
                        _roomDto = ShareMethods.GetRoomDtoDataByGUID(wallParent.name);
                        _roomDto.CeilingTex.ProductID = "0";
                        _roomDto.CeilingTex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                        ChangeFloorMaterial.changeFloorMaterial(wallParent, false);
                        ShareMethods.Refresh3DFloorMesh(wallParent, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                    }
                    break;
                case "bodaxianfenqu":
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 6");

                        //顶点
                        minX = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].x;
                        maxX = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].x;
                        minZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].z;
                        maxZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[0].z;
                        for (int i = 0; i < wallParent.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
                        {
                            if (minX > wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x)
                            {
                                minX = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x;
                            }
                            if (maxX < wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x)
                            {
                                maxX = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].x;
                            }
                            if (minZ > wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z)
                            {
                                minZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z;
                            }
                            if (maxZ < wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z)
                            {
                                maxZ = wallParent.GetComponent<MeshFilter>().mesh.vertices[i].z;
                            }
                        }
                        if (paramsArr.isZhengPu == 1)
                        {
                            localUserCustomImageDto.Width = (maxX - minX) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            localUserCustomImageDto.Height = (maxZ - minZ) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        }
                        // The line record is only needed after the size calculation, so a missing
                        // FurnitureInfo3D exits here after Width and Height may already have been
                        // replaced.
                        if (wallParent.GetComponent<FurnitureInfo3D>() == null)
                        {
                            return;
                        }
                        _boDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(wallParent.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
                        _boDaXianDto.FloorTex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                        ChangeFloorMaterial.changeFloorMaterial(wallParent, _boDaXianDto);
                        ShareMethods.Refresh3DFloorMesh(wallParent, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, false);
                        // The 2D copy of the line is found under BoDaXianParent_2D by the line's
                        // GUID and gets the same material and mesh size as the 3D one.
                        GameObject _bodaxianGobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, _boDaXianDto.GUID);
                        ChangeFloorMaterial.changeFloorMaterial(_bodaxianGobj, _boDaXianDto);
                        ShareMethods.Refresh2DFloorMesh(_bodaxianGobj, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height);
                        _boDaXianDto.FloorTex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                    }
                    break;
                case "yaoxianfenqu":
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 7");

                        if (wallParent.GetComponent<FurnitureInfo3D>() == null)
                        {
                            return;
                        }

                        _yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(wallParent.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                        // The available height is the scaled room height minus the line's own
                        // MarginFloor. Example: 2800 minus 900 gives 1900.
                        float _wallTopH = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(_yaoXianDto.RoomGUID)) * ShareMethods.exceptNum * ShareMethods.furnitureScale - (float)_yaoXianDto.MarginFloor;

                        RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_yaoXianDto.WallGUID);
                        foreach (var item in _wallDto.YaoXianList)
                        {
                            // Another live line on the same mesh side that sits higher than this
                            // one caps the area at the gap between the two lines. The comparison
                            // ignores case on both names. Of several such lines, the nearest one
                            // sets _wallTopH.
                            if (item.DeleteStatus != 1 && _yaoXianDto.WallMeshName.ToLower() == item.WallMeshName.ToLower() && item.GUID != _yaoXianDto.GUID && item.MarginFloor > _yaoXianDto.MarginFloor && (float)(item.MarginFloor - _yaoXianDto.MarginFloor) < _wallTopH)
                            {
                                // Example: starting from 1900 for a line at 900, a second live
                                // line on the same side at 1500 leaves a gap of 600, so _wallTopH
                                // becomes 600.
                                _wallTopH = (float)(item.MarginFloor - _yaoXianDto.MarginFloor);
                            }
                        }
                        if (paramsArr.isZhengPu == 1)
                        {
                            // This is the same XZ bounds-diagonal width as for walls, and the
                            // height is the free space above the line.
                            localUserCustomImageDto.Width = Vector2.Distance(new Vector2(wallParent.GetComponent<MeshFilter>().mesh.bounds.min.x, wallParent.GetComponent<MeshFilter>().mesh.bounds.min.z),
                                new Vector2(wallParent.GetComponent<MeshFilter>().mesh.bounds.max.x, wallParent.GetComponent<MeshFilter>().mesh.bounds.max.z)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            localUserCustomImageDto.Height = _wallTopH;
                        }
                        _yaoXianDto.WallTex.TexSize = (int)localUserCustomImageDto.Width + "_" + (int)localUserCustomImageDto.Height;
                        // The mesh refresh follows the same pattern as the wall case, with the
                        // capped height given back in mesh units.
                        ShareMethods.AccordingLengWidthRefreshMesh(wallParent, (float)localUserCustomImageDto.Width, (float)localUserCustomImageDto.Height, _wallTopH / ShareMethods.exceptNum / ShareMethods.furnitureScale, 0, 0);
                    }
                    break;
            }
            // In this branch UVRotate comes from the host material after its refresh, not from the
            // image object.
            localUserCustomImageDto.UVRotate = wallParent.GetComponent<Renderer>().material.mainTextureScale.x;
            // Other images on the same host are set to State 1. Records already at State 1,
            // JuZhong images and the edited image itself are skipped. Wall images must also match
            // WallMeshName, so editing an image on side _A leaves images on _B unchanged.
            if (localUserCustomImageDto.BelongCategory.ToLower() == "wall")
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 8");

                foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (item.State == 1 || item.ShowType == CustomImageType.JuZhong || item.gUID == localUserCustomImageDto.gUID || item.WallGUID != localUserCustomImageDto.WallGUID || item.WallMeshName != localUserCustomImageDto.WallMeshName)
                    {
                        continue;
                    }
                    item.State = 1;
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 9");

                // For non-wall hosts only WallGUID has to match, because those hosts have no side.
                foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (item.State == 1 || item.ShowType == CustomImageType.JuZhong || item.gUID == localUserCustomImageDto.gUID || item.WallGUID != localUserCustomImageDto.WallGUID)
                    {
                        continue;
                    }
                    item.State = 1;
                }
            }
            // Only an isJuZhong of exactly 0 moves the texture onto the host. The image object is
            // then destroyed, so nothing after this block may use currentChooseCustomObj.
            if (paramsArr.isJuZhong == 0 && currentChooseCustomObj != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 11");
                wallParent.GetComponent<Renderer>().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer>().material.mainTexture;
                if (localUserCustomImageDto.BelongCategory.ToLower() == "floor")
                {
                    // The floor's 2D object receives the same texture when it can be found.
                    _roomDto = ShareMethods.GetRoomDtoDataByGUID(wallParent.name);
                    GameObject _tempObj = ShareMethods.GetFloorGObj(_roomDto.gUID);
                    if (_tempObj != null)
                    {
                        ChangeFloorMaterial.changeFloorMaterial(_tempObj, true);
                        _tempObj.GetComponent<Renderer>().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer>().material.mainTexture;
                    }
                }
                else if (localUserCustomImageDto.BelongCategory.ToLower() == "bodaxianfenqu")
                {
                    // The 2D line object is found by the image's WallGUID under BoDaXianParent_2D.
                    GameObject _tempObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, localUserCustomImageDto.WallGUID);
                    ChangeFloorMaterial.changeFloorMaterial(_tempObj, true);
                    _tempObj.GetComponent<Renderer>().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer>().material.mainTexture;
                }
                // Unity's Destroy removes the object at the end of the current frame, not right
                // away.
                Destroy(currentChooseCustomObj);
            }
            // isPingPu is checked before isZhengPu; when neither equals 1, ShowType keeps its
            // previous value.
            if (paramsArr.isPingPu == 1)
            {
                localUserCustomImageDto.ShowType = CustomImageType.PingPu;
            }
            else if (paramsArr.isZhengPu == 1)
            {
                localUserCustomImageDto.ShowType = CustomImageType.ZhengPu;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData end");
    }

    /// <summary>
    /// 返回传入自定义图片的父标签3D对象
    /// </summary>
    /// <param name="parms">传入的自定义图片的数据实体</param>
    /// <returns></returns>
    public GameObject GetCustomCurrentWallObj(HouseUsedCustomImage parms,bool is2D=false)
    {
        // A null record returns null. Unknown categories also return null. is2D only matters for
        // bodaxianfenqu. The start log is written before the null check.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetCustomCurrentWallObj start");
        GameObject result = null;
        GameObject _tempObjgameObject = null;
        if (parms == null)
            return null;
        // BelongCategory must be non-null, because ToLower is called on it directly.
        switch (parms.BelongCategory.ToLower())
        {
            case "wall":
                result=CHouse3D_DragObject.current.returnWallChildObj(parms.WallGUID, parms.WallMeshName);
                break;
            case "floor":
                // The room lookup returns ceiling then floor: floor takes the second out value and
                // ceiling the first, with the other one discarded.
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(parms.WallGUID, out _tempObjgameObject, out result);
                break;
            case "celling":
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(parms.WallGUID, out result, out _tempObjgameObject);
                break;
            case "bodaxianfenqu":
                if (is2D)
                {
                    result=ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, parms.WallGUID);
                }
                else
                {
                    result = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, parms.WallGUID);
                }
                break;
            case "yaoxianfenqu":
                // yaoxianfenqu hosts are always searched among the 3D objects, whatever is2D is
                // set to.
                result = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, parms.WallGUID);
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetCustomCurrentWallObj end");

        return result;
    }

    /// <summary>
    /// 贴图赋值
    /// </summary>
    /// <param name="furniture">添加到的物体</param>
    /// <param name="textureData">产品数据</param>
    public IEnumerator DownLoadTexture(GameObject furniture, ProductModelTextures textureData,Products dtoParms)
    {
        // Must be run through StartCoroutine; for each child the shader step finishes before that
        // child's download starts.
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadTexture start");
        // Nothing happens unless the furniture has at least one child and both the texture data
        // and the product are present.
        if (furniture != null && furniture.transform != null && furniture.transform.childCount > 0 && textureData!=null && dtoParms!=null)
        {
            // Only the direct children of the first child are visited; deeper descendants and
            // other top-level children are not.
            GameObject subObj = furniture.transform.GetChild(0).gameObject;
            if (subObj != null && subObj.transform.childCount > 0)
            {
                for (int i = 0; i < subObj.transform.childCount; i++)
                {
                    GameObject childobj = subObj.transform.GetChild(i).gameObject;
                    // Children whose lower-cased name contains "bed_point" or "xnt", and children
                    // without a Renderer, are skipped.
                    if (childobj != null && !childobj.name.ToLower().Contains("bed_point") && !childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                    {
                        yield return StartCoroutine(ShareMethods.shareMethods.SetChildGObjShader(childobj, textureData.TextureList, dtoParms));
                        // The download starts only for a non-empty ImageU3DUrl, and the child and
                        // product are passed along so the callback can find them.
                        if (textureData.ImageU3DUrl != null && textureData.ImageU3DUrl.Length > 0)
                        {
                            DownloadManage.downloadManage.downloadTestureAsset2(textureData.ImageU3DUrl,
                                textureData.ImageU3DFileResourceSize,
                                 textureData.smallImageU3DUrl,
                                textureData.smallImageU3DUrlResourceSize,
                                textureData.NormalU3DUrl,
                                textureData.NormalU3DFileSizeByte,
                                DownLoadMainTextureCallBacks, childobj, dtoParms);

                            // For products outside the two defaultGuiZaoNi sorts, a fully opaque
                            // _Color is reset to white, while colors with alpha below 1 are kept.
                            if (dtoParms.proSort!=ProduceSortList.defaultGuiZaoNiSuCai&&dtoParms.proSort != ProduceSortList.defaultGuiZaoNiChanPin && childobj != null && childobj.GetComponent<Renderer>() != null
                            && childobj.GetComponent<Renderer>().material.HasProperty("_Color"))
                            {
                                if (childobj.GetComponent<Renderer>().material.color.a >= 1)
                                {
                                    childobj.GetComponent<Renderer>().material.color = Color.white;
                                }
                            }
                        }
                    }
                }
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadTexture end");
    }

    public void DownLoadMainTextureCallBack(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack start");
        // Only objects with a UITexture component receive the texture; renderer materials are not
        // changed here.
        if (texture != null && obj != null && obj.GetComponent<UITexture>() != null)
        {
            obj.GetComponent<UITexture>().mainTexture = texture;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack end  ");
    }
}
