/*
 * Builds flat four-vertex strip meshes for YaoXian pieces and the FenQu zones above them along
 * each wall "panding" part, removes a YaoXian and rebuilds the lower ones on the same wall mesh,
 * and applies a floor product to a room floor or a BoDaXian zone. Strip objects live under
 * GlobalObject.yaoXianParent, and their names are built from a GUID plus the last '_' segment of
 * the wall part's name, which lets a rebuild find and reuse them. Floor changes first update the
 * DTO texture data and then start a loading-box coroutine. That coroutine registers string keys in
 * loadingBoxs, _2DLoadingBoxDic, _3DLoadingBoxDic and waitingLoadDic, and then hands the texture
 * either to a cached-asset path or to a download callback. The waitingLoadDic entries are what
 * stop a second floor change on the same target while a load is pending.
 */
using DilitechUnityShare;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// For each object found under the wall object by the sub-name "wallmesh_a_panding", builds one
    /// strip: a FenQu strip when isFenQu is set, otherwise a YaoXian strip. Every wall part gets
    /// its own strip object, named from the DTO GUID plus the part's last name segment. For
    /// example, a part named "x_y_panding2" gives GUID + "panding2".
    /// </summary>
    private void CreateYaoXianOrFenQuMeshOnWallPanding(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomWallDto _wall, float cOffsetWallFront, bool isFenQu, GameObject _roomWallGobj, float defRoomHeight)
    {
        foreach (GameObject wallPandingGObj in ShareMethods.GetSubGameObjectsBySubName(_roomWallGobj, "wallmesh_a_panding"))
        {
            if (wallPandingGObj != null)
            {
                string[] nameParts = wallPandingGObj.name.Split(new char[]
                {
                    '_'
                });
                string yaoXianPandingName = cYaoXianDto.GUID + nameParts[nameParts.Length - 1];
                string fenQuPandingName = null;
                // A FenQu name exists only when the YaoXian has a WallTex; otherwise it stays
                // null.
                if (cYaoXianDto.WallTex != null)
                {
                    fenQuPandingName = cYaoXianDto.WallTex.GUID + nameParts[nameParts.Length - 1];
                }
                GameObject yaoXianPandingGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianPandingName);
                GameObject fenQuPandingGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, fenQuPandingName);
                // Raw DTO sizes become scene units by dividing by exceptNum and then by
                // furnitureScale. The same conversion is used for every margin and width in this
                // file.
                float yaoXianWidth = (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                if (isFenQu)
                {
                    this.createYaoXianFenQuPandingGObj(_wall, cYaoXianDto, fenQuPandingGObj, fenQuPandingName, defRoomHeight, wallPandingGObj, cYaoxianObj);
                }
                else
                {
                    // The floor margin becomes the strip's bottom edge, and the converted width is
                    // added to it to give the top edge.
                    float marginFloor = (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    this.createYaoXianPandingGObj(cYaoXianDto, yaoXianPandingGObj, yaoXianPandingName, marginFloor, yaoXianWidth, wallPandingGObj, cYaoxianObj);
                }
            }
        }
    }

    /// <summary>
    /// Reuses yaoXianPandingGObj when one is given, otherwise creates it, then reparents and
    /// renames it so a later lookup by name finds it again. The quad's horizontal ends come from
    /// vertices 3 and 2 of the wall part's mesh, and its vertical span is cHeight to cHeight +
    /// scaleY. The wall part's mesh must have at least four vertices, or the index access throws.
    /// </summary>
    private void createYaoXianPandingGObj(YaoXianDto cYaoXianDto, GameObject yaoXianPandingGObj, string yaoXianPandingName, float cHeight, float scaleY, GameObject wallPandingGObj, GameObject cYaoxianObj)
    {
        List<int> newTriangles = new List<int>();
        if (yaoXianPandingGObj == null)
        {
            yaoXianPandingGObj = new GameObject();
        }
        yaoXianPandingGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        yaoXianPandingGObj.name = yaoXianPandingName;
        // MeshFilter and MeshRenderer are added together, and only when the filter is missing.
        if (yaoXianPandingGObj.GetComponent<MeshFilter>() == null)
        {
            yaoXianPandingGObj.AddComponent<MeshFilter>();
            yaoXianPandingGObj.AddComponent<MeshRenderer>();
        }
        MeshFilter wallPandingFilter = wallPandingGObj.GetComponent<MeshFilter>();
        Mesh mesh = yaoXianPandingGObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> stripPoints = new List<Vector3>();
        // Vertex order is 0 top at vertex 3, 1 top at vertex 2, 2 bottom at vertex 2, 3 bottom at
        // vertex 3. The x and z values are copied from the wall part, so the strip lies in the
        // same vertical plane as that part.
        stripPoints.Add(new Vector3(wallPandingFilter.mesh.vertices[3].x, cHeight + scaleY, wallPandingFilter.mesh.vertices[3].z));
        stripPoints.Add(new Vector3(wallPandingFilter.mesh.vertices[2].x, cHeight + scaleY, wallPandingFilter.mesh.vertices[2].z));
        stripPoints.Add(new Vector3(wallPandingFilter.mesh.vertices[2].x, cHeight, wallPandingFilter.mesh.vertices[2].z));
        stripPoints.Add(new Vector3(wallPandingFilter.mesh.vertices[3].x, cHeight, wallPandingFilter.mesh.vertices[3].z));
        // The two triangles (0,1,2) and (0,2,3) split the quad along the 0–2 diagonal. Reversing
        // the index order would flip which side of the strip Unity draws.
        newTriangles.Clear();
        newTriangles.Add(0);
        newTriangles.Add(1);
        newTriangles.Add(2);
        newTriangles.Add(0);
        newTriangles.Add(2);
        newTriangles.Add(3);
        Vector3[] newVertices = new Vector3[stripPoints.Count];
        Vector2[] newUV = new Vector2[stripPoints.Count];
        int[] triangleIndices = new int[newTriangles.Count];
        for (int i = 0; i < newVertices.Length; i++)
        {
            newVertices[i].x = stripPoints[i].x;
            newVertices[i].y = stripPoints[i].y;
            newVertices[i].z = stripPoints[i].z;
            // Each UV is set to the vertex's own x and y position before the refresh call below.
            newUV[i] = new Vector2(stripPoints[i].x, stripPoints[i].y);
        }
        for (int j = 0; j < newTriangles.Count; j++)
        {
            triangleIndices[j] = newTriangles[j];
        }
        yaoXianPandingGObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(newVertices, newUV, triangleIndices);
        // The strip takes the YaoXian object's material. If either object lacks a Renderer, the
        // assignment is skipped.
        if (yaoXianPandingGObj.GetComponent<Renderer>() != null && cYaoxianObj.GetComponent<Renderer>() != null)
        {
            yaoXianPandingGObj.GetComponent<Renderer>().material = cYaoxianObj.GetComponent<Renderer>().material;
        }
        ShareMethods.AccordingLengWidthRefreshMesh(yaoXianPandingGObj, ShareMethods.yaoXianDefUVW, (float)cYaoXianDto.Width, (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale, 0f, 0f);
    }

    /// <summary>
    /// Builds the FenQu quad over the same horizontal span as the YaoXian strip. Its bottom is the
    /// YaoXian's top edge and its top is the height found by scanning the other YaoXian on the
    /// wall. It then reads the FenQu texture size and offset from WallTex and passes them on,
    /// together with the covered height.
    /// </summary>
    private void createYaoXianFenQuPandingGObj(RoomWallDto _wall, YaoXianDto cYaoXianDto, GameObject fenQuPandingGObj, string fenQuPandingName, float defRoomHeight, GameObject wallPandingGObj, GameObject cYaoxianObj)
    {
        List<int> newTriangles = new List<int>();
        if (fenQuPandingGObj == null)
        {
            fenQuPandingGObj = new GameObject();
        }
        fenQuPandingGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        fenQuPandingGObj.name = fenQuPandingName;
        if (fenQuPandingGObj.GetComponent<MeshFilter>() == null)
        {
            fenQuPandingGObj.AddComponent<MeshFilter>();
            fenQuPandingGObj.AddComponent<MeshRenderer>();
        }
        Mesh mesh = fenQuPandingGObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> stripPoints = new List<Vector3>();
        // The zone strip runs from the top of this trim up to the room height. Another live trim
        // on the same wall mesh with a larger floor margin lowers the top to that trim's margin.
        // Of several such trims, the nearest one, with the smallest margin, sets the top.
        float zoneTop = defRoomHeight;
        bool hasHigherYaoXian = false;
        // zoneBottom is margin + width, the same top edge that createYaoXianPandingGObj gives the
        // YaoXian strip, so the FenQu starts exactly where the YaoXian ends.
        float zoneBottom = (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale + (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        foreach (YaoXianDto yaoXianDto in _wall.YaoXianList)
        {
            if (yaoXianDto != null)
            {
                if (yaoXianDto.DeleteStatus != 1)
                {
                    if (cYaoXianDto.WallMeshName.ToLower() == yaoXianDto.WallMeshName.ToLower())
                    {
                        if (yaoXianDto.GUID != cYaoXianDto.GUID)
                        {
                            // The check is a strict "greater than", so a YaoXian at the same
                            // margin never caps the zone. A worked case: the current margin is 900
                            // and the others are 1200, 1500, 900 and a deleted 1000. The deleted
                            // one and the 900 are skipped, 1200 sets zoneTop, and 1500 is not
                            // lower, so the top stays at 1200 converted.
                            if (yaoXianDto.MarginFloor > cYaoXianDto.MarginFloor && (!hasHigherYaoXian || (float)yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < zoneTop))
                            {
                                zoneTop = (float)yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                                hasHigherYaoXian = true;
                            }
                        }
                    }
                }
            }
        }
        MeshFilter wallPandingFilter = wallPandingGObj.GetComponent<MeshFilter>();
        // The same vertices 3 and 2 as the YaoXian strip keep the FenQu directly above it on the
        // same wall line.
        Vector3 zoneTopStart = new Vector3(wallPandingFilter.mesh.vertices[3].x, zoneTop, wallPandingFilter.mesh.vertices[3].z);
        Vector3 zoneTopEnd = new Vector3(wallPandingFilter.mesh.vertices[2].x, zoneTop, wallPandingFilter.mesh.vertices[2].z);
        stripPoints.Add(zoneTopStart);
        stripPoints.Add(zoneTopEnd);
        stripPoints.Add(new Vector3(wallPandingFilter.mesh.vertices[2].x, zoneBottom, wallPandingFilter.mesh.vertices[2].z));
        stripPoints.Add(new Vector3(wallPandingFilter.mesh.vertices[3].x, zoneBottom, wallPandingFilter.mesh.vertices[3].z));
        newTriangles.Clear();
        newTriangles.Add(0);
        newTriangles.Add(1);
        newTriangles.Add(2);
        newTriangles.Add(0);
        newTriangles.Add(2);
        newTriangles.Add(3);
        Vector3[] newVertices = new Vector3[stripPoints.Count];
        Vector2[] newUV = new Vector2[stripPoints.Count];
        int[] triangleIndices = new int[newTriangles.Count];
        for (int i = 0; i < newVertices.Length; i++)
        {
            newVertices[i].x = stripPoints[i].x;
            newVertices[i].y = stripPoints[i].y;
            newVertices[i].z = stripPoints[i].z;
            newUV[i] = new Vector2(stripPoints[i].x, stripPoints[i].y);
        }
        for (int j = 0; j < newTriangles.Count; j++)
        {
            triangleIndices[j] = newTriangles[j];
        }
        fenQuPandingGObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(newVertices, newUV, triangleIndices);
        if (fenQuPandingGObj.GetComponent<Renderer>() != null && cYaoxianObj.GetComponent<Renderer>() != null)
        {
            fenQuPandingGObj.GetComponent<Renderer>().material = cYaoxianObj.GetComponent<Renderer>().material;
        }
        DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(newVertices[0].x, newVertices[0].z), new Vector2(newVertices[1].x, newVertices[1].z));
        // TexSize holds two '_'-separated numbers; for example "600_600" parses to 600 and 600.
        // float.Parse uses the current culture, so both parts must be in that format.
        string[] texSizeParts = cYaoXianDto.WallTex.TexSize.Split(new char[]
        {
            '_'
        });
        float texSizeX = float.Parse(texSizeParts[0]);
        float texSizeY = float.Parse(texSizeParts[1]);
        float texOffsetX = 0f;
        float texOffsetY = 0f;
        // An empty or null TexOffset leaves both offsets at 0.
        if (!string.IsNullOrEmpty(cYaoXianDto.WallTex.TexOffset))
        {
            string[] texOffsetParts = cYaoXianDto.WallTex.TexOffset.Split(new char[]
            {
                '_'
            });
            texOffsetX = float.Parse(texOffsetParts[0]);
            texOffsetY = float.Parse(texOffsetParts[1]);
        }
        // The height argument is zoneTop minus this YaoXian's own floor margin, so it covers the
        // YaoXian's width plus the FenQu above it. For example, margin 900 and a cap at 1200 give
        // (1200 - 900) in converted units.
        ShareMethods.AccordingLengWidthRefreshMesh(fenQuPandingGObj, texSizeX, texSizeY, zoneTop - (float)cYaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, texOffsetX, texOffsetY);
    }

    /// <summary>
    /// Marks the DTO deleted, destroys its YaoXian and FenQu objects and all their panding strips,
    /// then rebuilds the remaining YaoXian on the same wall mesh that sit lower. A null DTO returns
    /// at once, before any logging.
    /// </summary>
    public void deleteYaoXian(YaoXianDto cYaoXianDto, bool reloadOtherYaoXian = true)
    {
        if (cYaoXianDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteYaoXian  start", false);
        // Setting DeleteStatus first means any later scan of the wall's YaoXianList that skips
        // status 1 ignores this one. The FenQu height search in createYaoXianFenQuPandingGObj is
        // such a scan.
        cYaoXianDto.DeleteStatus = 1;
        RoomWallDto yaoXianWall = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        GameObject yaoXianGObj = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        GameObject fenQuGObj = cYaoXianDto.WallTex != null ? ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID) : null;
        if (yaoXianGObj != null)
        {
            if (yaoXianGObj.GetComponent<Renderer>() != null)
            {
                yaoXianGObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            // DestroyImmediate removes the object at once rather than at frame end, so lookups
            // later in this same call no longer find it.
            UnityEngine.Object.DestroyImmediate(yaoXianGObj);
        }
        if (fenQuGObj != null)
        {
            if (fenQuGObj.GetComponent<Renderer>() != null)
            {
                fenQuGObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            UnityEngine.Object.DestroyImmediate(fenQuGObj);
        }
        // The strips are found under yaoXianParent by the GUID + "Panding" sub-name. FenQu strips
        // are searched only when WallTex exists; otherwise an empty list makes the loop below a
        // no-op.
        List<GameObject> yaoXianPandingGObjs = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, cYaoXianDto.GUID + "Panding");
        List<GameObject> fenQuPandingGObjs = cYaoXianDto.WallTex != null ? ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, cYaoXianDto.WallTex.GUID + "Panding") : new List<GameObject>();
        for (int i = fenQuPandingGObjs.Count - 1; i >= 0; i--)
        {
            GameObject fenQuPandingGObj = fenQuPandingGObjs[i];
            if (fenQuPandingGObj != null)
            {
                UnityEngine.Object.DestroyImmediate(fenQuPandingGObj);
            }
        }
        for (int j = yaoXianPandingGObjs.Count - 1; j >= 0; j--)
        {
            GameObject yaoXianPandingGObj = yaoXianPandingGObjs[j];
            if (yaoXianPandingGObj != null)
            {
                UnityEngine.Object.DestroyImmediate(yaoXianPandingGObj);
            }
        }
        if (yaoXianWall != null)
        {
            foreach (YaoXianDto yaoXianDto in yaoXianWall.YaoXianList)
            {
                if (yaoXianDto != null && cYaoXianDto.WallMeshName.ToLower() == yaoXianDto.WallMeshName.ToLower())
                {
                    // Only live YaoXian that sit lower on the same wall mesh are rebuilt, because
                    // only their FenQu tops can have been capped by this one's margin. For
                    // example, deleting the YaoXian at 1200 lets the one at 900 rebuild its FenQu
                    // up to the next higher YaoXian, or to the room height. reloadOtherYaoXian
                    // false skips every rebuild.
                    if (yaoXianDto.DeleteStatus != 1 && yaoXianDto.GUID != cYaoXianDto.GUID && reloadOtherYaoXian && yaoXianDto.MarginFloor < cYaoXianDto.MarginFloor)
                    {
                        GameObject otherYaoXianGObj = ShareMethods.GetProduct3DGObj(yaoXianDto.GUID);
                        GameObject otherFenQuGObj = yaoXianDto.WallTex != null ? ShareMethods.GetProduct3DGObj(yaoXianDto.WallTex.GUID) : null;
                        // The product comes from the texture of the trim being rebuilt.
                        Products otherYaoXianPro = CSencesController.Instance.fnGetProducts(yaoXianDto.YaoXianTex.ProductID, null, null);
                        // A rebuild happens only when both the YaoXian object and its FenQu object
                        // still exist in the scene.
                        if (otherYaoXianGObj != null && otherFenQuGObj != null)
                        {
                            this.CreateYaoXianGObj(yaoXianWall, yaoXianDto, otherYaoXianPro, otherYaoXianGObj, otherFenQuGObj, false, true);
                        }
                    }
                }
            }
        }
        // Wall meshes with window and door openings are rebuilt after the trims change. This also
        // runs when yaoXianWall is null.
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(yaoXianWall);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteYaoXian  end", false);
    }

    /// <summary>
    /// Applies proDto as the floor texture of the hit object, either a BoDaXian zone tagged
    /// "boDaXianFenQu" or a room floor whose name contains "Floor". It updates the texture DTO,
    /// writes the layout data and starts the matching loading-box coroutine. With checkAdd set, any
    /// other hit object tells the controller the drop is not added, and the method returns.
    /// </summary>
    public void ModificationFloorData(Products proDto, GameObject curHitObj, bool checkAdd = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  start", false);
        if (checkAdd)
        {
            if (curHitObj == null || (!curHitObj.name.Contains("Floor") && !curHitObj.CompareTag("boDaXianFenQu")))
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            CSencesController.Instance.fnDragProDontAdd(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData begin checkAdd = " + checkAdd, false);
        // A zone hit is matched by tag, so this branch wins even when the zone's name also
        // contains "Floor".
        if (curHitObj != null && curHitObj.CompareTag("boDaXianFenQu"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData boDaXianFenQu", false);
            // The zone's DTO is fetched again by the GUID taken from its FurnitureInfo3D
            // component, which the hit object must carry. A null result leaves everything
            // unchanged.
            BoDaXianDto hitBoDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
            if (hitBoDaXianDto != null)
            {
                // Every non-JuZhong custom image with State other than 1 whose WallGUID equals
                // this zone's GUID is set to State 1.
                foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (houseUsedCustomImage != null)
                    {
                        if (houseUsedCustomImage.State != 1)
                        {
                            if (houseUsedCustomImage.ShowType != CustomImageType.JuZhong)
                            {
                                if (houseUsedCustomImage.WallGUID == hitBoDaXianDto.GUID)
                                {
                                    houseUsedCustomImage.State = 1;
                                }
                            }
                        }
                    }
                }
                // A FloorTex is created only when missing, with a fresh GUID. An existing one
                // keeps its GUID in this branch, unlike the room-floor branch.
                if (hitBoDaXianDto.FloorTex == null)
                {
                    hitBoDaXianDto.FloorTex = new MyTextureDto();
                    hitBoDaXianDto.FloorTex.GUID = Guid.NewGuid().ToString();
                }
                RoomDto boDaXianRoom = ShareMethods.GetRoomDtoDataByGUID(hitBoDaXianDto.RoomGUID);
                // A zone already waiting for a download, under its GUID or its "_3D" box name, is
                // left alone until that download ends. This keeps one loading box per zone.
                if (!this.waitingLoadDic.ContainsKey(hitBoDaXianDto.GUID) && !this.waitingLoadDic.ContainsKey(hitBoDaXianDto.GUID + "_3D"))
                {
                    hitBoDaXianDto.FloorTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                    hitBoDaXianDto.FloorTex.ParentGUID = hitBoDaXianDto.GUID;
                    // The angle, offset and size are kept only when the previous product has the
                    // same proSort as the new one. A missing ProductID, or a product not found,
                    // forces a reset.
                    bool resetTexLayout = true;
                    if (!string.IsNullOrEmpty(hitBoDaXianDto.FloorTex.ProductID))
                    {
                        Products oldFloorPro = CSencesController.Instance.fnGetProducts(hitBoDaXianDto.FloorTex.ProductID, null, null);
                        if (oldFloorPro != null && oldFloorPro.proSort == proDto.proSort)
                        {
                            resetTexLayout = false;
                        }
                    }
                    if (resetTexLayout)
                    {
                        hitBoDaXianDto.FloorTex.TexAngle = 0.0;
                        hitBoDaXianDto.FloorTex.TexOffset = "0_0";
                        // Whichever branch runs, the resulting size depends only on the sort:
                        // defaultDiZhuanID gets "600_600", and any other sort gets "2048_2048".
                        if (string.IsNullOrEmpty(hitBoDaXianDto.FloorTex.TexSize) || string.IsNullOrEmpty(hitBoDaXianDto.FloorTex.ProductID))
                        {
                            if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                            {
                                hitBoDaXianDto.FloorTex.TexSize = "600_600";
                            }
                            else
                            {
                                hitBoDaXianDto.FloorTex.TexSize = "2048_2048";
                            }
                        }
                        else if (hitBoDaXianDto.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            hitBoDaXianDto.FloorTex.TexSize = "600_600";
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            hitBoDaXianDto.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            hitBoDaXianDto.FloorTex.TexSize = "2048_2048";
                        }
                    }
                    // ProductID is overwritten only after the old product was read above.
                    // Assigning it earlier would make the old and new sorts always match.
                    hitBoDaXianDto.FloorTex.ProductID = proDto.ID;
                    ShareMethods.shareMethods.writeCurHouseLayoutData();
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData bodaxianfenqu end", false);
                    // StartCoroutine runs the coroutine synchronously up to its first yield. That
                    // coroutine yields only at its end, so the loading box and the texture request
                    // are both set up inside this call.
                    base.StartCoroutine(this.CreateFloorLoadingBoxInBoDaXianFenQu(proDto, hitBoDaXianDto, curHitObj, false));
                }
            }
        }
        else if (curHitObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData _Floor", false);
            // The room key is the hit name's first '_' segment plus "_Floor". For example,
            // "abc_Floor_x" gives "abc_Floor", which is used both for the room lookup and as the
            // waitingLoadDic key.
            string roomFloorGUID = curHitObj.name.Split(new char[]
            {
                '_'
            })[0] + "_Floor";
            RoomDto floorRoom = ShareMethods.GetRoomDtoDataByGUID(roomFloorGUID);
            if (floorRoom != null)
            {
                // Custom images are only marked when isNewAndProgram is false.
                if (!this.isNewAndProgram)
                {
                    foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if (houseUsedCustomImage != null)
                        {
                            if (houseUsedCustomImage.State != 1)
                            {
                                if (houseUsedCustomImage.ShowType != CustomImageType.JuZhong)
                                {
                                    // Images are matched by the floor texture GUID or by the room
                                    // GUID + "_3dfloor". This must run before the code below gives
                                    // FloorTex a new GUID.
                                    if ((floorRoom.FloorTex != null && houseUsedCustomImage.WallGUID == floorRoom.FloorTex.GUID) || houseUsedCustomImage.WallGUID.ToLower() == floorRoom.gUID.ToLower() + "_3dfloor")
                                    {
                                        houseUsedCustomImage.State = 1;
                                    }
                                }
                            }
                        }
                    }
                }
                // Re-applying the product already on the floor returns early. No new GUID, data
                // write or loading box follows, and the closing diagnosis log is skipped too.
                if (floorRoom.floorTextureID != null && floorRoom.floorTextureID == proDto.ID)
                {
                    return;
                }
                if (!this.waitingLoadDic.ContainsKey(roomFloorGUID))
                {
                    floorRoom.floorTextureID = proDto.ID;
                    floorRoom.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
                    if (floorRoom.FloorTex == null)
                    {
                        floorRoom.FloorTex = new MyTextureDto();
                    }
                    // The room floor gets a new texture GUID on every product change.
                    floorRoom.FloorTex.GUID = Guid.NewGuid().ToString();
                    floorRoom.FloorTex.ParentGUID = floorRoom.gUID;
                    bool resetTexLayout = true;
                    if (!string.IsNullOrEmpty(floorRoom.FloorTex.ProductID))
                    {
                        Products oldFloorPro = CSencesController.Instance.fnGetProducts(floorRoom.FloorTex.ProductID, null, null);
                        if (oldFloorPro != null && oldFloorPro.proSort == proDto.proSort)
                        {
                            resetTexLayout = false;
                        }
                    }
                    if (resetTexLayout)
                    {
                        if (string.IsNullOrEmpty(floorRoom.FloorTex.TexSize) || string.IsNullOrEmpty(floorRoom.FloorTex.ProductID))
                        {
                            if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                            {
                                floorRoom.FloorTex.TexSize = "600_600";
                            }
                            else
                            {
                                floorRoom.FloorTex.TexSize = "2048_2048";
                            }
                        }
                        else if (floorRoom.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            floorRoom.FloorTex.TexSize = "600_600";
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            floorRoom.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            floorRoom.FloorTex.TexSize = "2048_2048";
                        }
                        floorRoom.FloorTex.TexAngle = 0.0;
                        floorRoom.FloorTex.TexOffset = "0_0";
                    }
                    floorRoom.FloorTex.ProductID = proDto.ID;
                    ShareMethods.shareMethods.writeCurHouseLayoutData();
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorData end", false);
                    // The floor coroutine yields once before starting its download, so the boxes
                    // exist before any loading begins.
                    base.StartCoroutine(this.CreateFloorLoadingBox(floorRoom, proDto));
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorData  end", false);
    }

    /// <summary>
    /// Places a 2D box at the room centre and a new 3D box just above the floor, then registers
    /// both under the key room GUID + "_Floor". After one frame it either finishes at once from
    /// textureAssetDic or asks DownloadManage to download, with downloadAssetEnd receiving the same
    /// key. A null proDto is looked up from the room's floorTextureID.
    /// </summary>
    public IEnumerator CreateFloorLoadingBox(RoomDto cRoom, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBox  start", false);
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID, null, null);
        }
        GameObject ga2Box = null;
        GameObject ga3Box = null;
        float maxRadius;
        Vector2 roomCenter = ShareMethods.GetRoomCenter(cRoom, out maxRadius);
        // An existing non-null 2D box under the key is reused; otherwise a new child is made from
        // the ga2DBox template under houseParent.
        if (this._2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && this._2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            ga2Box = this._2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            ga2Box = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        Model3DLayer.set2DGObjLayer(ga2Box.transform.GetChild(0).gameObject);
        ga2Box.transform.localPosition = roomCenter;
        // Assigning the Vector2 centre sets z to 0, so z is put back to default2DZNum here.
        ga2Box.transform.localPosition = new Vector3(ga2Box.transform.localPosition.x, ga2Box.transform.localPosition.y, ShareMethods.default2DZNum);
        ga2Box.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        ga2Box.transform.localScale = new Vector3(100, 1f, 100);
        ga2Box.name = cRoom.gUID + "_Floor";
        // The 3D box sits at the room centre divided by exceptNum, at height 0.01, just above the
        // floor.
        Vector3 boxPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, 0.01f, roomCenter.y / ShareMethods.exceptNum);
        ga3Box = UnityEngine.Object.Instantiate<GameObject>(CHouse2D.cHouse2D.gaLoadingBox, boxPosition, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        ga3Box.name = ga2Box.name + "_3D";
        ga3Box.transform.localScale = new Vector3(1f, 1f, 0.01f);
        // ContainsKey guards keep repeated calls from throwing on duplicate dictionary keys; an
        // existing entry is left unchanged.
        if (!this._2DLoadingBoxDic.ContainsKey(ga2Box.name))
        {
            this._2DLoadingBoxDic.Add(ga2Box.name, ga2Box);
        }
        if (!this._3DLoadingBoxDic.ContainsKey(ga2Box.name))
        {
            this._3DLoadingBoxDic.Add(ga2Box.name, ga3Box);
        }
        ga2Box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        ga3Box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.01f);
        if (!this.loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }
        if (!this.waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        // Waiting one frame here lets the new boxes appear before the texture is handled.
        yield return 0;
        if (proDto.FloorTexturedownloadURL != null)
        {
            // A URL already in textureAssetDic goes straight to downloadAssetEnd with no asset,
            // skipping the download.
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

    /// <summary>
    /// Works like CreateFloorLoadingBox but creates only the 2D box and runs without yielding.
    /// Before the cache lookup it also checks that the URL is not empty; an empty or missing URL
    /// goes to the downloader.
    /// </summary>
    public void CreateFloorLoadingBoxIn2D(RoomDto cRoom, Products proDto = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  start", false);
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID, null, null);
        }
        GameObject ga2Box = null;
        float maxRadius;
        Vector2 roomCenter = ShareMethods.GetRoomCenter(cRoom, out maxRadius);
        if (this._2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && this._2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            ga2Box = this._2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            ga2Box = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        Model3DLayer.set2DGObjLayer(ga2Box.transform.GetChild(0).gameObject);
        ga2Box.transform.localPosition = roomCenter;
        ga2Box.transform.localPosition = new Vector3(ga2Box.transform.localPosition.x, ga2Box.transform.localPosition.y, ShareMethods.default2DZNum);
        ga2Box.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        ga2Box.transform.localScale = new Vector3(100, 1f, 100);
        ga2Box.name = cRoom.gUID + "_Floor";
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  111 ", false);
        if (!this._2DLoadingBoxDic.ContainsKey(ga2Box.name))
        {
            this._2DLoadingBoxDic.Add(ga2Box.name, ga2Box);
        }
        ga2Box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        if (!this.loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }
        if (!this.waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            this.waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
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

    /// <summary>
    /// Builds the loading box for a BoDaXian zone at the centre of its points. It registers the box
    /// by name in loadingBoxs, _3DLoadingBoxDic and waitingLoadDic, then builds the zone floor from
    /// a cached texture or from a download whose callback is createFloorInBoDaXianFenQu.
    /// </summary>
    public IEnumerator CreateFloorLoadingBoxInBoDaXianFenQu(Products proDto, BoDaXianDto cBoDto, GameObject cBoObj, bool is2D = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBoxInBoDaXianFenQu  start", false);
        GameObject ga3Box = null;
        // The zone's points are converted by getBoDaXianPointsVec and averaged into a centre,
        // which is then divided by exceptNum like the room centre.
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
        // The URL comes from the zone's FloorTex, which ModificationFloorData sets from proDto
        // before starting this coroutine. With no FloorTex or URL, only the box is created.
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
        // All work happens before this single yield, so callers that start the coroutine get the
        // box and the texture request at once.
        yield return 0;
    }
}
