using DilitechUnityShare;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    private void CreateYaoXianOrFenQuMeshOnWallPanding(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomWallDto _wall, float cOffsetWallFront, bool isFenQu, GameObject _roomWallGobj, float defRoomHeight)
    {
        foreach (GameObject gameObject in ShareMethods.GetSubGameObjectsBySubName(_roomWallGobj, "wallmesh_a_panding"))
        {
            if (gameObject != null)
            {
                string[] array = gameObject.name.Split(new char[]
                {
                    '_'
                });
                // The last '_'-separated part of the wall strip's name is added to the trim GUID,
                // so each strip a wall owns gets its own trim object. Re-running the method then
                // finds and reuses that object instead of adding a duplicate.
                string text = cYaoXianDto.GUID + array[array.Length - 1];
                string text2 = null;
                if (cYaoXianDto.WallTex != null)
                {
                    // Without a wall texture the zone name stays null, and the zone object is
                    // looked up with a null name.
                    text2 = cYaoXianDto.WallTex.GUID + array[array.Length - 1];
                }
                GameObject subGameObjectBySubName = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, text);
                GameObject subGameObjectBySubName2 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, text2);
                float num = (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                // Zone mode fills the wall between trims using the trim's wall texture. Otherwise
                // the trim band itself is built.
                if (isFenQu)
                {
                    this.createYaoXianFenQuPandingGObj(_wall, cYaoXianDto, subGameObjectBySubName2, text2, defRoomHeight, gameObject, cYaoxianObj);
                }
                else
                {
                    float marginFloor = (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    this.createYaoXianPandingGObj(cYaoXianDto, subGameObjectBySubName, text, marginFloor, num, gameObject, cYaoxianObj);
                }
            }
        }
    }

    private void createYaoXianPandingGObj(YaoXianDto cYaoXianDto, GameObject yaoXianPandingGObj, string yaoXianPandingName, float cHeight, float scaleY, GameObject wallPandingGObj, GameObject cYaoxianObj)
    {
        List<int> list = new List<int>();
        if (yaoXianPandingGObj == null)
        {
            // When no object with this name exists yet, one is created here and then named and
            // parented under yaoXianParent.
            yaoXianPandingGObj = new GameObject();
        }
        yaoXianPandingGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        yaoXianPandingGObj.name = yaoXianPandingName;
        // The renderer is added only together with the filter. An object that already has a filter
        // is assumed to have its renderer too.
        if (yaoXianPandingGObj.GetComponent<MeshFilter>() == null)
        {
            yaoXianPandingGObj.AddComponent<MeshFilter>();
            yaoXianPandingGObj.AddComponent<MeshRenderer>();
        }
        MeshFilter component = wallPandingGObj.GetComponent<MeshFilter>();
        Mesh mesh = yaoXianPandingGObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> list2 = new List<Vector3>();
        // Vertices 3 and 2 of the wall's top-strip mesh give the strip's two horizontal end
        // points. Only their x and z are used, and y is replaced by the trim's own band from
        // cHeight to cHeight + scaleY.
        list2.Add(new Vector3(component.mesh.vertices[3].x, cHeight + scaleY, component.mesh.vertices[3].z));
        list2.Add(new Vector3(component.mesh.vertices[2].x, cHeight + scaleY, component.mesh.vertices[2].z));
        list2.Add(new Vector3(component.mesh.vertices[2].x, cHeight, component.mesh.vertices[2].z));
        list2.Add(new Vector3(component.mesh.vertices[3].x, cHeight, component.mesh.vertices[3].z));
        // Two triangles (0,1,2) and (0,2,3) cover the quad. Reordering the vertices above would
        // flip the winding and hide the face from the front.
        list.Clear();
        list.Add(0);
        list.Add(1);
        list.Add(2);
        list.Add(0);
        list.Add(2);
        list.Add(3);
        Vector3[] array = new Vector3[list2.Count];
        Vector2[] array2 = new Vector2[list2.Count];
        int[] array3 = new int[list.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i].x = list2[i].x;
            array[i].y = list2[i].y;
            array[i].z = list2[i].z;
            // UVs are planar x/y. AccordingLengWidthRefreshMesh below rescales them, so these are
            // only starting values.
            array2[i] = new Vector2(list2[i].x, list2[i].y);
        }
        for (int j = 0; j < list.Count; j++)
        {
            array3[j] = list[j];
        }
        yaoXianPandingGObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(array, array2, array3);
        if (yaoXianPandingGObj.GetComponent<Renderer>() != null && cYaoxianObj.GetComponent<Renderer>() != null)
        {
            // The material comes from the trim object, so this strip shares its texture and tint.
            yaoXianPandingGObj.GetComponent<Renderer>().material = cYaoxianObj.GetComponent<Renderer>().material;
        }
        // Tiles the trim texture along its width. The world width is the stored width divided by
        // exceptNum and furnitureScale, the same scale used for scaleY.
        ShareMethods.AccordingLengWidthRefreshMesh(yaoXianPandingGObj, ShareMethods.yaoXianDefUVW, (float)cYaoXianDto.Width, (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale, 0f, 0f);
    }

    private void createYaoXianFenQuPandingGObj(RoomWallDto _wall, YaoXianDto cYaoXianDto, GameObject fenQuPanding0GObj, string fenQuPandingName, float defRoomHeight, GameObject wallPandingGObj, GameObject cYaoxianObj)
    {
        List<int> list = new List<int>();
        if (fenQuPanding0GObj == null)
        {
            fenQuPanding0GObj = new GameObject();
        }
        fenQuPanding0GObj.transform.parent = GlobalObject.yaoXianParent.transform;
        fenQuPanding0GObj.name = fenQuPandingName;
        if (fenQuPanding0GObj.GetComponent<MeshFilter>() == null)
        {
            fenQuPanding0GObj.AddComponent<MeshFilter>();
            fenQuPanding0GObj.AddComponent<MeshRenderer>();
        }
        Mesh mesh = fenQuPanding0GObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> list2 = new List<Vector3>();
        // The zone strip runs from the top of this trim up to the room height. Another live trim
        // on the same wall mesh with a larger floor margin lowers the top to that trim's margin.
        // Of several such trims, the nearest one, with the smallest margin, sets the top.
        float num = defRoomHeight;
        bool flag = false;
        // Bottom of the zone strip: floor margin plus trim width, each turned from stored units
        // into scene units by exceptNum and furnitureScale.
        float num2 = (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale + (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        foreach (YaoXianDto yaoXianDto in _wall.YaoXianList)
        {
            if (yaoXianDto != null)
            {
                if (yaoXianDto.DeleteStatus != 1)
                {
                    // Wall mesh names are compared case-insensitively, so names differing only in
                    // case count as the same surface.
                    if (cYaoXianDto.WallMeshName.ToLower() == yaoXianDto.WallMeshName.ToLower())
                    {
                        if (yaoXianDto.GUID != cYaoXianDto.GUID)
                        {
                            if (yaoXianDto.MarginFloor > cYaoXianDto.MarginFloor && (!flag || (float)yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < num))
                            {
                                num = (float)yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                                flag = true;
                            }
                        }
                    }
                }
            }
        }
        MeshFilter component = wallPandingGObj.GetComponent<MeshFilter>();
        Vector3 vector = new Vector3(component.mesh.vertices[3].x, num, component.mesh.vertices[3].z);
        Vector3 vector2 = new Vector3(component.mesh.vertices[2].x, num, component.mesh.vertices[2].z);
        list2.Add(vector);
        list2.Add(vector2);
        list2.Add(new Vector3(component.mesh.vertices[2].x, num2, component.mesh.vertices[2].z));
        list2.Add(new Vector3(component.mesh.vertices[3].x, num2, component.mesh.vertices[3].z));
        list.Clear();
        list.Add(0);
        list.Add(1);
        list.Add(2);
        list.Add(0);
        list.Add(2);
        list.Add(3);
        Vector3[] array = new Vector3[list2.Count];
        Vector2[] array2 = new Vector2[list2.Count];
        int[] array3 = new int[list.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i].x = list2[i].x;
            array[i].y = list2[i].y;
            array[i].z = list2[i].z;
            array2[i] = new Vector2(list2[i].x, list2[i].y);
        }
        for (int j = 0; j < list.Count; j++)
        {
            array3[j] = list[j];
        }
        fenQuPanding0GObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(array, array2, array3);
        if (fenQuPanding0GObj.GetComponent<Renderer>() != null && cYaoxianObj.GetComponent<Renderer>() != null)
        {
            fenQuPanding0GObj.GetComponent<Renderer>().material = cYaoxianObj.GetComponent<Renderer>().material;
        }
        DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(array[0].x, array[0].z), new Vector2(array[1].x, array[1].z));
        // TexSize and TexOffset are "x_y" strings. Each half must parse as a float, and TexSize
        // must have two parts, or this throws. An empty TexOffset leaves the offset at 0,0.
        string[] array4 = cYaoXianDto.WallTex.TexSize.Split(new char[]
        {
            '_'
        });
        float num3 = float.Parse(array4[0]);
        float num4 = float.Parse(array4[1]);
        float texOffsetX = 0f;
        float texOffsetY = 0f;
        if (!string.IsNullOrEmpty(cYaoXianDto.WallTex.TexOffset))
        {
            string[] array5 = cYaoXianDto.WallTex.TexOffset.Split(new char[]
            {
                '_'
            });
            texOffsetX = float.Parse(array5[0]);
            texOffsetY = float.Parse(array5[1]);
        }
        // The third argument is the strip height above this trim's top edge, measured from the
        // trim's floor margin. Example: a ceiling at 2.8, a margin of 0.1 and no higher trim gives
        // 2.7.
        ShareMethods.AccordingLengWidthRefreshMesh(fenQuPanding0GObj, num3, num4, num - (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, texOffsetX, texOffsetY);
    }

    public void deleteYaoXian(YaoXianDto cYaoXianDto, bool reloadOtherYaoXian = true)
    {
        if (cYaoXianDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteYaoXian  start", false);
        // The trim is marked deleted first, so the loop below over the wall's trim list skips it.
        // The DTO stays in the list.
        cYaoXianDto.DeleteStatus = 1;
        RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        GameObject product3DGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        // The wall texture's object is looked up by its own GUID. It is the zone strip built above
        // this trim.
        GameObject product3DGObj2 = cYaoXianDto.WallTex != null ? ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID) : null;
        if (product3DGObj != null)
        {
            if (product3DGObj.GetComponent<Renderer>() != null)
            {
                // The texture slot is cleared before the object is destroyed, so the material
                // instance holds no texture.
                product3DGObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            UnityEngine.Object.DestroyImmediate(product3DGObj);
        }
        if (product3DGObj2 != null)
        {
            if (product3DGObj2.GetComponent<Renderer>() != null)
            {
                product3DGObj2.GetComponent<Renderer>().material.mainTexture = null;
            }
            UnityEngine.Object.DestroyImmediate(product3DGObj2);
        }
        // Strip objects are found by the GUID plus "Panding" in their name. This removes every
        // strip this trim and its zone built across all wall segments.
        List<GameObject> subGameObjectsBySubName = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, cYaoXianDto.GUID + "Panding");
        List<GameObject> subGameObjectsBySubName2 = cYaoXianDto.WallTex != null ? ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, cYaoXianDto.WallTex.GUID + "Panding") : new List<GameObject>();
        // The loops run backwards and check for null, so entries already destroyed are passed
        // over.
        for (int i = subGameObjectsBySubName2.Count - 1; i >= 0; i--)
        {
            GameObject gameObject = subGameObjectsBySubName2[i];
            if (gameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(gameObject);
            }
        }
        for (int j = subGameObjectsBySubName.Count - 1; j >= 0; j--)
        {
            GameObject gameObject2 = subGameObjectsBySubName[j];
            if (gameObject2 != null)
            {
                UnityEngine.Object.DestroyImmediate(gameObject2);
            }
        }
        if (wallDataByGUID != null)
        {
            foreach (YaoXianDto yaoXianDto in wallDataByGUID.YaoXianList)
            {
                if (yaoXianDto != null && cYaoXianDto.WallMeshName.ToLower() == yaoXianDto.WallMeshName.ToLower())
                {
                    // Only trims lower on the same wall mesh are rebuilt. Their zone strips may
                    // have reached up to the removed trim and must now extend to whatever is
                    // above.
                    if (yaoXianDto.DeleteStatus != 1 && yaoXianDto.GUID != cYaoXianDto.GUID && reloadOtherYaoXian && yaoXianDto.MarginFloor < cYaoXianDto.MarginFloor)
                    {
                        GameObject product3DGObj3 = ShareMethods.GetProduct3DGObj(yaoXianDto.GUID);
                        GameObject product3DGObj4 = yaoXianDto.WallTex != null ? ShareMethods.GetProduct3DGObj(yaoXianDto.WallTex.GUID) : null;
                        // The product comes from the texture of the trim being rebuilt.
                        Products products = CSencesController.Instance.fnGetProducts(yaoXianDto.YaoXianTex.ProductID, null, null);
                        if (product3DGObj3 != null && product3DGObj4 != null)
                        {
                            this.CreateYaoXianGObj(wallDataByGUID, yaoXianDto, products, product3DGObj3, product3DGObj4, false, true);
                        }
                    }
                }
            }
        }
        // Wall meshes with window and door openings are rebuilt after the trims change. This also
        // runs when wallDataByGUID is null.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDataByGUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteYaoXian  end", false);
    }

    public void ModificationFloorData(Products proDto, GameObject curHitObj, bool checkAdd = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  start", false);
        if (checkAdd)
        {
            // With checkAdd, a drop only counts on an object named with "Floor" or tagged as a
            // floor zone. The controller is told whether the drag added anything.
            if (curHitObj == null || (!curHitObj.name.Contains("Floor") && !curHitObj.CompareTag("boDaXianFenQu")))
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            CSencesController.Instance.fnDragProDontAdd(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData begin checkAdd = " + checkAdd, false);
        if (curHitObj != null && curHitObj.CompareTag("boDaXianFenQu"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData boDaXianFenQu", false);
            // A floor zone is found through the DTO GUID held on the hit object's FurnitureInfo3D.
            // The hit object must carry that component.
            BoDaXianDto boDaXianDtoByGUID = ShareMethods.GetBoDaXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
            if (boDaXianDtoByGUID != null)
            {
                // Custom images on this zone that are not centred (JuZhong) are set to state 1, so
                // the new floor replaces them.
                foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (houseUsedCustomImage != null)
                    {
                        if (houseUsedCustomImage.State != 1)
                        {
                            if (houseUsedCustomImage.ShowType != CustomImageType.JuZhong)
                            {
                                if (houseUsedCustomImage.WallGUID == boDaXianDtoByGUID.GUID)
                                {
                                    houseUsedCustomImage.State = 1;
                                }
                            }
                        }
                    }
                }
                if (boDaXianDtoByGUID.FloorTex == null)
                {
                    boDaXianDtoByGUID.FloorTex = new MyTextureDto();
                    boDaXianDtoByGUID.FloorTex.GUID = Guid.NewGuid().ToString();
                }
                RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(boDaXianDtoByGUID.RoomGUID);
                // A zone already waiting for a download, under its GUID or its "_3D" box name, is
                // left alone until that download ends. This keeps one loading box per zone.
                if (!this.waitingLoadDic.ContainsKey(boDaXianDtoByGUID.GUID) && !this.waitingLoadDic.ContainsKey(boDaXianDtoByGUID.GUID + "_3D"))
                {
                    boDaXianDtoByGUID.FloorTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                    boDaXianDtoByGUID.FloorTex.ParentGUID = boDaXianDtoByGUID.GUID;
                    // Tile size, angle and offset reset only when the product category changes.
                    // Changing products within a category keeps the user's layout.
                    bool flag = true;
                    if (!string.IsNullOrEmpty(boDaXianDtoByGUID.FloorTex.ProductID))
                    {
                        Products products = CSencesController.Instance.fnGetProducts(boDaXianDtoByGUID.FloorTex.ProductID, null, null);
                        if (products != null && products.proSort == proDto.proSort)
                        {
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        boDaXianDtoByGUID.FloorTex.TexAngle = 0.0;
                        boDaXianDtoByGUID.FloorTex.TexOffset = "0_0";
                        // With no size or no previous product, defaults are set by category. Floor
                        // tiles (defaultDiZhuanID) get 600_600, and everything else gets
                        // 2048_2048.
                        if (string.IsNullOrEmpty(boDaXianDtoByGUID.FloorTex.TexSize) || string.IsNullOrEmpty(boDaXianDtoByGUID.FloorTex.ProductID))
                        {
                            if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                            {
                                boDaXianDtoByGUID.FloorTex.TexSize = "600_600";
                            }
                            else
                            {
                                boDaXianDtoByGUID.FloorTex.TexSize = "2048_2048";
                            }
                        }
                        else if (boDaXianDtoByGUID.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            boDaXianDtoByGUID.FloorTex.TexSize = "600_600";
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            boDaXianDtoByGUID.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            boDaXianDtoByGUID.FloorTex.TexSize = "2048_2048";
                        }
                    }
                    boDaXianDtoByGUID.FloorTex.ProductID = proDto.ID;
                    // The layout is saved before the texture loads, so the saved data already
                    // names the new product.
                    ShareMethods.shareMethods.writeCurHouseLayoutData();
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData bodaxianfenqu end", false);
                    base.StartCoroutine(this.CreateFloorLoadingBoxInBoDaXianFenQu(proDto, boDaXianDtoByGUID, curHitObj, false));
                }
            }
        }
        else if (curHitObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData _Floor", false);
            // The room GUID is the hit object's name up to the first '_', with "_Floor" added. The
            // same key is used in waitingLoadDic and the loading box dictionaries.
            string text = curHitObj.name.Split(new char[]
            {
                '_'
            })[0] + "_Floor";
            RoomDto roomDtoDataByGUID2 = ShareMethods.GetRoomDtoDataByGUID(text);
            if (roomDtoDataByGUID2 != null)
            {
                if (!this.isNewAndProgram)
                {
                    foreach (HouseUsedCustomImage houseUsedCustomImage2 in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if (houseUsedCustomImage2 != null)
                        {
                            if (houseUsedCustomImage2.State != 1)
                            {
                                if (houseUsedCustomImage2.ShowType != CustomImageType.JuZhong)
                                {
                                    // Images are matched by the floor texture GUID or by the room
                                    // GUID + "_3dfloor". This must run before line 388 gives
                                    // FloorTex a new GUID.
                                    if ((roomDtoDataByGUID2.FloorTex != null && houseUsedCustomImage2.WallGUID == roomDtoDataByGUID2.FloorTex.GUID) || houseUsedCustomImage2.WallGUID.ToLower() == roomDtoDataByGUID2.gUID.ToLower() + "_3dfloor")
                                    {
                                        houseUsedCustomImage2.State = 1;
                                    }
                                }
                            }
                        }
                    }
                }
                // Dropping the product already on this floor ends the method early, so the end
                // diagnosis log does not run.
                if (roomDtoDataByGUID2.floorTextureID != null && roomDtoDataByGUID2.floorTextureID == proDto.ID)
                {
                    return;
                }
                if (!this.waitingLoadDic.ContainsKey(text))
                {
                    roomDtoDataByGUID2.floorTextureID = proDto.ID;
                    roomDtoDataByGUID2.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
                    if (roomDtoDataByGUID2.FloorTex == null)
                    {
                        roomDtoDataByGUID2.FloorTex = new MyTextureDto();
                    }
                    // Every product change gives the floor texture a new GUID.
                    roomDtoDataByGUID2.FloorTex.GUID = Guid.NewGuid().ToString();
                    roomDtoDataByGUID2.FloorTex.ParentGUID = roomDtoDataByGUID2.gUID;
                    bool flag2 = true;
                    if (!string.IsNullOrEmpty(roomDtoDataByGUID2.FloorTex.ProductID))
                    {
                        Products products2 = CSencesController.Instance.fnGetProducts(roomDtoDataByGUID2.FloorTex.ProductID, null, null);
                        if (products2 != null && products2.proSort == proDto.proSort)
                        {
                            flag2 = false;
                        }
                    }
                    if (flag2)
                    {
                        if (string.IsNullOrEmpty(roomDtoDataByGUID2.FloorTex.TexSize) || string.IsNullOrEmpty(roomDtoDataByGUID2.FloorTex.ProductID))
                        {
                            if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                            {
                                roomDtoDataByGUID2.FloorTex.TexSize = "600_600";
                            }
                            else
                            {
                                roomDtoDataByGUID2.FloorTex.TexSize = "2048_2048";
                            }
                        }
                        else if (roomDtoDataByGUID2.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            roomDtoDataByGUID2.FloorTex.TexSize = "600_600";
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            roomDtoDataByGUID2.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            roomDtoDataByGUID2.FloorTex.TexSize = "2048_2048";
                        }
                        roomDtoDataByGUID2.FloorTex.TexAngle = 0.0;
                        roomDtoDataByGUID2.FloorTex.TexOffset = "0_0";
                    }
                    roomDtoDataByGUID2.FloorTex.ProductID = proDto.ID;
                    ShareMethods.shareMethods.writeCurHouseLayoutData();
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData end", false);
                    base.StartCoroutine(this.CreateFloorLoadingBox(roomDtoDataByGUID2, proDto));
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  end", false);
    }

    public IEnumerator CreateFloorLoadingBox(RoomDto cRoom, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBox  start", false);
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID, null, null);
        }
        GameObject ga2Box = null;
        GameObject ga3Box = null;
        float num;
        Vector2 roomCenter = ShareMethods.GetRoomCenter(cRoom, out num);
        // An existing 2D box for this room is reused. If the stored entry was destroyed, a new box
        // is added.
        if (this._2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && this._2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            ga2Box = this._2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            ga2Box = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        // Child 0 of the 2D box prefab is moved to the 2D layer. The prefab must have at least one
        // child.
        Model3DLayer.set2DGObjLayer(ga2Box.transform.GetChild(0).gameObject);
        ga2Box.transform.localPosition = roomCenter;
        // The 2D box's depth is fixed at default2DZNum, whatever the room centre gives.
        ga2Box.transform.localPosition = new Vector3(ga2Box.transform.localPosition.x, ga2Box.transform.localPosition.y, ShareMethods.default2DZNum);
        ga2Box.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        int num2 = 100;
        int num3 = 100;
        ga2Box.transform.localScale = new Vector3(num2, 1f, num3);
        ga2Box.name = cRoom.gUID + "_Floor";
        // Plan coordinates are divided by exceptNum to get the 3D position. Plan y becomes world
        // z, and the box sits 0.01 above the floor.
        Vector3 vector = new Vector3(roomCenter.x / ShareMethods.exceptNum, 0.01f, roomCenter.y / ShareMethods.exceptNum);
        ga3Box = UnityEngine.Object.Instantiate<GameObject>(CHouse2D.cHouse2D.gaLoadingBox, vector, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        ga3Box.name = ga2Box.name + "_3D";
        ga3Box.transform.localScale = new Vector3(1f, 1f, 0.01f);
        // A new 3D box is created on every call. If the key is already present, the dictionary
        // keeps the old box and the new one is not recorded.
        if (!this._2DLoadingBoxDic.ContainsKey(ga2Box.name))
        {
            this._2DLoadingBoxDic.Add(ga2Box.name, ga2Box);
        }
        if (!this._3DLoadingBoxDic.ContainsKey(ga2Box.name))
        {
            this._3DLoadingBoxDic.Add(ga2Box.name, ga3Box);
        }
        // A collider is added on each call, so a reused 2D box gains one more collider every time.
        ga2Box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        ga3Box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.01f);
        if (!this.loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }
        if (!this.waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            // This key is what makes ModificationFloorData ignore this room until the download
            // ends.
            this.waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        // Waits one frame so the boxes are in the scene before a cached texture finishes them at
        // once through downloadAssetEnd.
        yield return 0;
        if (proDto.FloorTexturedownloadURL != null)
        {
            // A texture already cached by URL is used directly. Otherwise a download is started
            // with the same room key for the callback.
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                this.downloadAssetEnd(proDto, null, false, cRoom.gUID + "_Floor");
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(this.downloadAssetEnd), null, cRoom.gUID + "_Floor");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBox  end", false);
        yield break;
    }

    public void CreateFloorLoadingBoxIn2D(RoomDto cRoom, Products proDto = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  start", false);
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID, null, null);
        }
        GameObject gameObject = null;
        float num;
        Vector2 roomCenter = ShareMethods.GetRoomCenter(cRoom, out num);
        if (this._2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && this._2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            gameObject = this._2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            gameObject = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        Model3DLayer.set2DGObjLayer(gameObject.transform.GetChild(0).gameObject);
        gameObject.transform.localPosition = roomCenter;
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, ShareMethods.default2DZNum);
        gameObject.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        int num2 = 100;
        int num3 = 100;
        gameObject.transform.localScale = new Vector3(num2, 1f, num3);
        gameObject.name = cRoom.gUID + "_Floor";
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  111 ", false);
        if (!this._2DLoadingBoxDic.ContainsKey(gameObject.name))
        {
            this._2DLoadingBoxDic.Add(gameObject.name, gameObject);
        }
        gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        if (!this.loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }
        if (!this.waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        // Unlike the coroutine, an empty URL still goes to the download manager here.
        if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            this.downloadAssetEnd(proDto, null, false, cRoom.gUID + "_Floor");
        }
        else
        {
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(this.downloadAssetEnd), null, cRoom.gUID + "_Floor");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  end", false);
    }

    public IEnumerator CreateFloorLoadingBoxInBoDaXianFenQu(Products proDto, BoDaXianDto cBoDto, GameObject cBoObj, bool is2D = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBoxInBoDaXianFenQu  start", false);
        GameObject ga3Box = null;
        // The box goes at the centre of the zone's outline points, scaled into world units like
        // the room box.
        Vector2 pointsCenter = ShareMethods.GetPointsCenter(getBoDaXianPointsVec(cBoDto.BoDaXianPoints, true));
        Vector3 position = new Vector3(pointsCenter.x / ShareMethods.exceptNum, 0.01f, pointsCenter.y / ShareMethods.exceptNum);
        ga3Box = UnityEngine.Object.Instantiate<GameObject>(CHouse2D.cHouse2D.gaLoadingBox, position, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        // The name suffix sets the key in loadingBoxs, _3DLoadingBoxDic and waitingLoadDic.
        // ModificationFloorData checks the same "_3D" key.
        if (is2D)
        {
            ga3Box.name = cBoDto.GUID + "_2D";
        }
        else
        {
            ga3Box.name = cBoDto.GUID + "_3D";
        }
        ga3Box.transform.localScale = new Vector3(1f, 1f, 0.01f);
        ga3Box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.01f);
        if (!this.loadingBoxs.ContainsKey(ga3Box.name))
        {
            this.loadingBoxs.Add(ga3Box.name, "bodaxianfenqu");
        }
        if (!this._3DLoadingBoxDic.ContainsKey(ga3Box.name))
        {
            this._3DLoadingBoxDic.Add(ga3Box.name, ga3Box);
        }
        if (!this.waitingLoadDic.ContainsKey(ga3Box.name))
        {
            this.waitingLoadDic.Add(ga3Box.name, proDto.ID);
        }
        // Without a texture URL no load starts, and the box and waiting entry stay.
        if (cBoDto.FloorTex != null && cBoDto.FloorTex.ProductTexURL != null)
        {
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(cBoDto.FloorTex.ProductTexURL))
            {
                createFloorInBoDaXianFenQu(ShareMethods.shareMethods.textureAssetDic[cBoDto.FloorTex.ProductTexURL], cBoObj, proDto, null);
            }
            else
            {
                DownloadManage.downloadManage.downloadTestureAsset2(cBoDto.FloorTex.ProductTexURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createFloorInBoDaXianFenQu), cBoObj, proDto, 0);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBoxInBoDaXianFenQu  end", false);
        yield return 0;
    }
}
