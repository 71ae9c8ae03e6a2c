/*
 * Builds the scene objects for a room's BoDaXian: corner pieces where two of its walls meet at a
 * right angle, and the zone mesh it covers, in both a 2D plan view and the 3D view.
 * createBoDaXianPointObj walks the walls as a closed ring, pairing each wall with the one before
 * it. For each pair it creates, re-shows or hides a corner object, rotated by
 * getCurrentCornerAngle after betweenTwoNumbersValue snaps both wall angles to 0, 90, 180 or 270.
 * The two zone coroutines find or create a GameObject named after the BoDaXianDto GUID and rebuild
 * its mesh through RefreshBoDaXianFenQu. They then apply the floor material, size or colour,
 * waiting for the floor loading coroutine before resizing, copy a matching room custom image onto
 * the zone unless isNewAndProgram is set, and finish with RefulshBoDaXianLayer. Each object is
 * named after its GUID and looked up again by that name under the shared GlobalObject parents
 * before anything new is made.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 创建波打线
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 创建波打线转角
    /// </summary>
    /// <param name="boDaXianDto"></param>
    public void createBoDaXianPointObj(BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj");
        // Nothing happens unless the dto exists, has DeleteStatus 0, and has both a texture and a
        // wall list. Corner objects are never destroyed in this method; they are only created,
        // re-activated or deactivated.
        if (boDaXianDto != null && boDaXianDto.DeleteStatus == 0 && boDaXianDto.BoDaXianTex != null && boDaXianDto.BoDaXianWalls != null)
        {
            Debug.Log("boDaXianDto.BoDaXianTex.AroundCornerURL = " + boDaXianDto.BoDaXianTex.AroundCornerURL);
            // The product may be null; it is only forwarded unchanged to the texture download call
            // further down.
            Products currCeilCornerDto = CSencesController.Instance.fnGetProducts(boDaXianDto.BoDaXianTex.ProductID);

            ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj 11");
            BoDaXianWallDto leftWall = null;
            BoDaXianWallDto rightWall = null;
            // Walls form a closed ring: wall i is the right wall and wall i-1 the left, with wall
            // 0 paired with the last wall. A list of 4 walls yields the pairs (3,0), (0,1), (1,2),
            // (2,3), and a single wall is paired with itself.
            for (int i = 0; i < boDaXianDto.BoDaXianWalls.Count; i++)
            {
                rightWall = boDaXianDto.BoDaXianWalls[i];
                if (i == 0)
                {
                    leftWall = boDaXianDto.BoDaXianWalls[boDaXianDto.BoDaXianWalls.Count - 1];
                }
                else
                {
                    leftWall = boDaXianDto.BoDaXianWalls[i - 1];
                }
                ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj 22");
                // The corner sits at the right wall's begin point, and the left wall's two points
                // give the incoming direction. If any of the four points cannot be resolved, this
                // pair is skipped and any existing corner object is left as it is.
                BoDaXianPointDto cornerStart = downloadAndCreateAssect.getBoDaXianPointDto(rightWall.BeginPointGUID, boDaXianDto);
                BoDaXianPointDto cornerEnd = downloadAndCreateAssect.getBoDaXianPointDto(rightWall.EndPointGUID, boDaXianDto);
                BoDaXianPointDto wallBefore = downloadAndCreateAssect.getBoDaXianPointDto(leftWall.BeginPointGUID, boDaXianDto);
                BoDaXianPointDto cornerBefore = downloadAndCreateAssect.getBoDaXianPointDto(leftWall.EndPointGUID, boDaXianDto);
                if (cornerStart != null && cornerEnd != null && wallBefore != null && cornerBefore != null)
                {
                    // Both directions come from anglefromLine, but only their absolute values are
                    // compared, so the test below works on the difference of magnitudes.
                    float currWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)cornerStart.X, (float)cornerStart.Y), new Vector2((float)cornerEnd.X, (float)cornerEnd.Y));
                    float lastWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)wallBefore.X, (float)wallBefore.Y), new Vector2((float)cornerBefore.X, (float)cornerBefore.Y));
                    // The windows are open intervals one degree either side of ±90 and ±270. For
                    // example, a last wall at 0 and a current wall at 90 give 90 and pass, while 0
                    // and 180 give 180 and the corner is hidden.
                    float valueAngle = Mathf.Abs(currWallAngle) - Mathf.Abs(lastWallAngle);
                    if (betweenTwoNumbers(valueAngle, 89, 91) || betweenTwoNumbers(valueAngle, -91, -89)
                        || betweenTwoNumbers(valueAngle, 269, 271) || betweenTwoNumbers(valueAngle, -271, -269))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj 33");
                        //创建补位
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cornerStart.GUID) == null
                           && !string.IsNullOrEmpty(boDaXianDto.BoDaXianTex.AroundCornerURL))
                        {
                            // When a strip object named by the right wall's GUID exists, the
                            // corner is placed 0.0002 above that object's local height. Without
                            // one, it sits at 0.0002.
                            GameObject preBoDaXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, rightWall.GUID); ;
                            GameObject boDaObj = Instantiate(GlobalObject.boDaXianZhuanJiao);
                            boDaObj.transform.parent = GlobalObject.boDaXianParent.transform;
                            boDaObj.name = cornerStart.GUID;
                            if (preBoDaXian == null)
                            {
                                // Plan X and Y map to local X and Z, each divided by
                                // ShareMethods.exceptNum.
                                boDaObj.transform.localPosition = new Vector3((float)cornerStart.X / ShareMethods.exceptNum, 0.0002f, (float)cornerStart.Y / ShareMethods.exceptNum);
                            }
                            else
                            {
                                boDaObj.transform.localPosition = new Vector3((float)cornerStart.X / ShareMethods.exceptNum,
                                    preBoDaXian.transform.localPosition.y + 0.0002f, (float)cornerStart.Y / ShareMethods.exceptNum);
                            }
                            // The uniform scale is the strip Width divided by exceptNum and then
                            // by furnitureScale, so doubling Width doubles the corner piece's
                            // size.
                            float currBoDaXianScale = (float)boDaXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                            boDaObj.transform.localScale = new Vector3(currBoDaXianScale, currBoDaXianScale, currBoDaXianScale);
                            // Only the Y rotation comes from the snapped pair of wall angles; X
                            // and Z keep the prefab's values.
                            var currRoateAngle = getCurrentCornerAngle(currWallAngle, lastWallAngle);
                            boDaObj.transform.localEulerAngles = new Vector3(boDaObj.transform.localEulerAngles.x, currRoateAngle, boDaObj.transform.localEulerAngles.z);

                            // Each corner gets its own new Diffuse material instance, and the dto
                            // is attached to it through FurnitureInfo3D.
                            boDaObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
                            boDaObj.AddComponent<FurnitureInfo3D>().boDaXianDto = boDaXianDto;
                            boDaObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                            var proCornerVertex = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((float)boDaXianDto.Width / 10f, (float)boDaXianDto.Width / 10f,
                            new Vector2((float)cornerStart.X, (float)cornerStart.Y), 0);
                            List<Vector2> currFloorPoints1 = new List<Vector2>();
                            for (int n = 0; n < proCornerVertex.Count; n++)
                            {
                                Vector2 floorP = new Vector2(proCornerVertex[n].x / ShareMethods.exceptNum, proCornerVertex[n].y / ShareMethods.exceptNum);
                                currFloorPoints1.Add(floorP);
                            }
                            // The object is registered against the corner URL before the download
                            // starts. The download then receives the URL, its resource size,
                            // DownLoadWallTextureCallBacks, the corner object and the product.
                            addDownloadWallTextureGobj(boDaXianDto.BoDaXianTex.AroundCornerURL, boDaObj);
                            DownloadManage.downloadManage.downloadTestureAsset2(boDaXianDto.BoDaXianTex.AroundCornerURL, boDaXianDto.BoDaXianTex.AroundCornerResourceSize, null, 0, null, 0, DownLoadWallTextureCallBacks, boDaObj, currCeilCornerDto);
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj 44");
                            // This branch is reached when a corner already exists or there is no
                            // corner URL. A corner hidden on an earlier pass is shown again; with
                            // no object, nothing happens.
                            GameObject boDaObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cornerStart.GUID);
                            if (boDaObj != null && !boDaObj.activeSelf)
                            {
                                boDaObj.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj 55");
                        //删除补位
                        GameObject boDaObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, cornerStart.GUID);
                        if (boDaObj != null && boDaObj.activeSelf)
                        {
                            boDaObj.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 计算转角角度
    /// </summary>
    /// <param name="currWallAngle"></param>
    /// <param name="lastWallAngle"></param>
    /// <returns></returns>
    private float getCurrentCornerAngle(float currWallAngle, float lastWallAngle)
    {
        // Both angles are snapped first, so -90.4 counts as 270 and 90.6 as 90. Only eight snapped
        // pairs are mapped: current 90 with last 0 gives 90, and current 0 with last 270 gives
        // -180. Every other pair, including equal or opposite directions, falls through to 0, the
        // same value the explicit third case sets.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getCurrentCornerAngle start");
        float currRotateAngle = 0;
        currWallAngle = betweenTwoNumbersValue(currWallAngle);
        lastWallAngle = betweenTwoNumbersValue(lastWallAngle);
        if ((currWallAngle == 180 && lastWallAngle == 270) || (currWallAngle == 90 && lastWallAngle == 0))
        {
            currRotateAngle = 90;
        }
        else if ((currWallAngle == 90 && lastWallAngle == 180) || (currWallAngle == 0 && lastWallAngle == 270))
        {
            currRotateAngle = -180;
        }
        else if ((currWallAngle == 180 && lastWallAngle == 90) || (currWallAngle == 270 && lastWallAngle == 0))
        {
            currRotateAngle = 0;
        }
        else if ((currWallAngle == 0 && lastWallAngle == 90) || (currWallAngle == 270 && lastWallAngle == 180))
        {
            currRotateAngle = -90;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getCurrentCornerAngle end");
        return currRotateAngle;
    }


    /// <summary>
    /// 计算转角数值所在范围
    /// </summary>
    /// <param name="valueAngle"></param>
    /// <returns></returns>
    private float betweenTwoNumbersValue(float valueAngle)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("betweenTwoNumbersValue start");
        // Sorts an angle into four buckets with a one-degree open tolerance. Negative quarter
        // turns fold onto positive ones, so -90 becomes 270 and -270 becomes 90. Anything outside
        // the windows returns 0, including exactly 89 or 91, and 0 or 360.
        float numValue = 0;
        if (betweenTwoNumbers(valueAngle, 89, 91) || betweenTwoNumbers(valueAngle, -271, -269))
        {
            numValue = 90;
        }
        else if (betweenTwoNumbers(valueAngle, -91, -89) || betweenTwoNumbers(valueAngle, 269, 271))
        {
            numValue = 270;
        }
        else if (betweenTwoNumbers(valueAngle, 179, 181) || betweenTwoNumbers(valueAngle, -181, -179))
        {
            numValue = 180;
        }
        else
        {
            numValue = 0;
        }
        return numValue;
    }
    /// <summary>
    /// 判断一个数字是否在范围内
    /// </summary>
    /// <param name="value"></param>
    /// <param name="minNum"></param>
    /// <param name="maxNum"></param>
    /// <returns></returns>
    private bool betweenTwoNumbers(float value, float minNum, float maxNum)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("betweenTwoNumbers");
        // Both bounds are exclusive, so a value equal to minNum or maxNum returns false. NaN also
        // returns false, because every comparison with NaN is false.
        if (value > minNum && value < maxNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断分区是否已有绑定的图片
    /// </summary>
    private bool hasBoDaXianFenQuImage(string fenquName)
    {
        // Unlike the substring tests in the zone coroutines, this needs an exact WallGUID match on
        // a non-null, non-deleted entry. The coroutines rely on it to skip adding a second copy of
        // the room image for the same zone.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item != null && item.State != State.Del && item.WallGUID == fenquName)
            {
                return true;
            }
        }
        return false;
    }

    public void RefreshCornerMesh(GameObject fenquObj, List<Vector2> cornerPoints)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshCornerMesh");
        if (fenquObj == null)
        {
            return;
        }
        // Fewer than three points cannot form a triangle, so the existing mesh is kept as it was.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        // The mesh is edited in place rather than replaced. A missing MeshFilter makes the cast
        // yield null and the mesh access throw.
        var fenquMesh = ((MeshFilter)fenquObj.GetComponent(typeof(MeshFilter))).mesh;
        //创建前恢复
        fenquMesh.triangles = new int[0];
        // Triangles are cleared before vertices are replaced, because Unity rejects a vertex array
        // shorter than the indices the current triangles still reference.
        fenquMesh.vertices = new Vector3[0];
        #region 画mesh

        Vector2[] containVect2 = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 vec3 = cornerPoints[i];
            containVect2[i] = new Vector2(vec3.x, vec3.y);
        }

        // TriangulatePolygon returns indices into containVect2, so the vertex array must keep the
        // same order and length.
        var tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(containVect2);
        var vertices = new Vector3[containVect2.Length];
        for (int i = 0; i < containVect2.Length; i++)
        {
            var pos = containVect2[i];

            // Plan points lie on the local XZ ground plane at height 0.
            vertices[i] = new Vector3(pos.x, 0, pos.y);
        }
        fenquMesh.vertices = vertices;
        fenquMesh.triangles = tris;


        // 0-1确定当前区域的起始坐标和
        float minX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        float maxX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;

        foreach (var v2 in cornerPoints)
        {
            if (v2.x < minX)
            {
                minX = v2.x;
            }
            if (v2.y > maxY)
            {
                maxY = v2.y;
            }
            if (v2.x > maxX)
            {
                maxX = v2.x;
            }
            if (v2.y < minY)
            {
                minY = v2.y;
            }
        }

        // 2.生成UV,方便地板采用UV贴图
        var uvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // UVs are the raw local X and Z positions, one UV unit per local unit. Unlike in
            // RefreshBoDaXianFenQu, they are not shifted to start at the polygon's corner.
            uvs[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        fenquMesh.uv = uvs;
        // 刷新Mesh
        fenquMesh.RecalculateBounds();
        // Bounds and normals are recomputed after the new geometry is set, so culling and lighting
        // use the new shape.
        fenquMesh.RecalculateNormals();
        #endregion
    }
    /// <summary>
    /// 创建波打线分区 2d
    /// </summary>
    /// <param name="boDaXianDto"></param>
    /// <param name="cRoomDto"></param>
    /// <returns></returns>
    public IEnumerator createBoDaXianFenQuObj2D(BoDaXianDto boDaXianDto, RoomDto cRoomDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianFenQuObj2D start");
        GameObject fenquObj;
        // The zone is looked up by its GUID under the 2D parent. Only when absent is a new one
        // built, so an existing zone keeps its layer, position and material and just gets new
        // geometry below.
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID) != null)
        {
            fenquObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID);
        }
        else
        {
            fenquObj = new GameObject();
            fenquObj.name = boDaXianDto.GUID;
            fenquObj.tag = "boDaXianFenQu";
            fenquObj.transform.parent = GlobalObject.BoDaXianParent_2D.transform; ;
            Model3DLayer.set2DGObjLayer(fenquObj);
            fenquObj.AddComponent<MeshFilter>();
            fenquObj.AddComponent<MeshRenderer>();
            fenquObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            fenquObj.AddComponent<FurnitureInfo3D>().boDaXianDto = boDaXianDto;
            // The 2D zone sits at local z -5.1, and its vertices are built in the XY plane.
            fenquObj.transform.localPosition = new Vector3(0, 0, -5.1f);
            fenquObj.transform.localScale = new Vector3(1, 1, 1);
        }
        List<Vector2> currFloorPoints = getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, false);
        // Passing is3D false makes RefreshBoDaXianFenQu place both vertices and UVs in the XY
        // plane.
        RefreshBoDaXianFenQu(fenquObj, currFloorPoints, true, false);

        ///实例化时有地板覆盖，需要把碰撞器清除
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            // GetComponents collects every MeshCollider, including one RefreshBoDaXianFenQu may
            // have just re-added. Destroy removes them at the end of the frame, and the 2D zone is
            // never given a new collider.
            var currBodaxianCols = fenquObj.GetComponents<MeshCollider>();
            foreach (var item in currBodaxianCols)
            {
                Destroy(item);
            }
        }

        ChangeFloorMaterial.changeFloorMaterial(fenquObj, boDaXianDto);
        // getFloorWidthAndHeight fills floorTexW and floorTexH from the dto. The UVs are sized
        // with them on every path, before any loading starts.
        ChangeFloorMaterial.getFloorWidthAndHeight(boDaXianDto, out float floorTexW, out float floorTexH);

        // The "default" texture and all other cases get the same first refresh. Only a non-default
        // URL with a known product then goes on to load and resize.
        if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL == "default")
        {
            ShareMethods.Refresh2DFloorMesh(fenquObj, floorTexW, floorTexH);
        }
        else
        {
            ShareMethods.Refresh2DFloorMesh(fenquObj, floorTexW, floorTexH);
            if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL != null && boDaXianDto.FloorTex.ProductTexURL != "" && boDaXianDto.FloorTex.ProductTexURL.Length > 0
                && CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID) != null)
            {
                Products cFloorDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                // In 2D, the stored URL is overwritten with the product's FloorTexturedownloadURL
                // before the loading box runs.
                boDaXianDto.FloorTex.ProductTexURL = cFloorDto.FloorTexturedownloadURL;
                // yield return makes this coroutine wait until the loading coroutine completes, so
                // the resize below only runs afterwards.
                yield return StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(cFloorDto, boDaXianDto, fenquObj, true));
                if (cFloorDto.proSort == ProduceSortList.defaultDiBanID)
                {
                    ShareMethods.Refresh2DFloorMesh(fenquObj, floorTexW, floorTexH);
                }
                else if (cFloorDto.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(cFloorDto.ID) > ShareMethods.newDizhuanID)
                {
                    // For a tile whose numeric product ID exceeds newDizhuanID, size comes from
                    // TexSize written as width_height; for example, "600_1200" gives 600 and 1200.
                    // int.Parse throws on a non-numeric ID, and a TexSize without '_' fails on the
                    // missing second part.
                    string[] scales = boDaXianDto.FloorTex.TexSize.Split('_');
                    ShareMethods.Refresh2DFloorMesh(fenquObj, (float)System.Convert.ToDouble(scales[0]), (float)System.Convert.ToDouble(scales[1]));
                }
            }
            else
            {
                if (boDaXianDto.BoDaXianTex.TexColor != null && boDaXianDto.BoDaXianTex.TexColor != "")
                {
                    // Without a usable floor texture, the zone is tinted from TexColor written as
                    // r_g_b floats. For example, "1_0.5_0" gives Color(1, 0.5, 0), with alpha left
                    // at 1.
                    string[] colors = boDaXianDto.BoDaXianTex.TexColor.Split('_');
                    fenquObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]));
                }
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianFenQuObj2D 1");
        // The loop keeps overwriting customImageDto, so a clone of the last live image whose
        // WallGUID contains the room GUID wins. The match is by substring, not equality.
        HouseUsedCustomImage customImageDto = null;
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State != State.Del && item.WallGUID.Contains(boDaXianDto.RoomGUID))
            {
                customImageDto = item.Clone();
            }
        }

        //跨户造型或者样板间中
        if (customImageDto != null && !isNewAndProgram)
        {
            // The clone gets a fresh GUID and is re-pointed at this zone, so it becomes a separate
            // image and leaves the room's original unchanged.
            customImageDto.gUID = System.Guid.NewGuid().ToString();
            customImageDto.WallGUID = fenquObj.name;
            customImageDto.BelongCategory = "bodaxianfenqu";
            // The copy is added and created only once per zone, but its width, height and show
            // type are pushed to the zone on every call.
            if (!hasBoDaXianFenQuImage(fenquObj.name))
            {
                ShareMethods.currentProgramData.HouseUsedCustomImage.Add(customImageDto);
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImageDto, true, false));
            }
            Params paramsData = new Params();
            paramsData.width = customImageDto.Width;
            paramsData.height = customImageDto.Height;

            // Each CustomImageType sets its own flag in Params. A show type matching none of the
            // three leaves every flag at its default.
            if (customImageDto.ShowType == CustomImageType.JuZhong)
            {
                paramsData.isJuZhong = 1;
            }
            if (customImageDto.ShowType == CustomImageType.PingPu)
            {
                paramsData.isPingPu = 1;
            }
            if (customImageDto.ShowType == CustomImageType.ZhengPu)
            {
                paramsData.isZhengPu = 1;
            }
            CHouse3D.cHouse3D.ModificationCustomImageData(paramsData, fenquObj);
        }

        // This loop also sees the zone's copy, since it matches the zone GUID, and creates it in
        // the 2D view.
        foreach (HouseUsedCustomImage hucImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (hucImage.State != State.Del && hucImage.WallGUID.Contains(boDaXianDto.GUID))
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(hucImage, true, true));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianFenQuObj2D end");
        // The room's layer refresh comes last, after the mesh and material are set and the image
        // creations have been started.
        RefulshBoDaXianLayer(cRoomDto);
    }
    /// <summary>
    /// 创建3d波打线分区
    /// </summary>
    /// <param name="boDaXianDto"></param>
    /// <param name="cRoomDto"></param>
    /// <returns></returns>
    public IEnumerator createBoDaXianFenQuObj(BoDaXianDto boDaXianDto, RoomDto cRoomDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj");
        GameObject fenquObj;
        // Same find-or-create as the 2D version, but under boDaXianParent, with no layer change or
        // fixed position. The mesh lies in the XZ plane.
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID) != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj a");
            fenquObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj b");
            fenquObj = new GameObject();
            fenquObj.name = boDaXianDto.GUID;
            fenquObj.tag = "boDaXianFenQu";
            fenquObj.transform.parent = GlobalObject.boDaXianParent.transform; ;
            fenquObj.AddComponent<MeshFilter>();
            fenquObj.AddComponent<MeshRenderer>();
            fenquObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            fenquObj.AddComponent<FurnitureInfo3D>().boDaXianDto = boDaXianDto;
        }


        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj 1");
        // Points come from the one-argument form of getBoDaXianPointsVec, whereas the 2D version
        // passes false.
        List<Vector2> currFloorPoints = getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints);
        RefreshBoDaXianFenQu(fenquObj, currFloorPoints, true, true);

        ///实例化时有地板覆盖，需要把碰撞器清除
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            // All colliders are removed first. One is added back only if both the polygon area and
            // the triangulated mesh area exceed 0.01, so degenerate zones end up with no collider.
            var currBodaxianCols = fenquObj.GetComponents<MeshCollider>();
            foreach (var item in currBodaxianCols)
            {
                Destroy(item);
            }
        }
        var bodaxianArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonArea(currFloorPoints.ToArray());
        float floorArea = DrawHouseImage.current.getFloorTriArea(fenquObj);
        if (bodaxianArea > 0.01f && floorArea > 0.01f)
        {
            Component currMeshC = fenquObj.AddComponent<MeshCollider>();
            // The collider's transform is the zone object's own transform, so this lifts the whole
            // zone 0.001 above its parent and resets its scale.
            currMeshC.transform.localPosition = new Vector3(0f, 0.001f, 0f);
            currMeshC.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        ChangeFloorMaterial.changeFloorMaterial(fenquObj, boDaXianDto);
        ChangeFloorMaterial.getFloorWidthAndHeight(boDaXianDto, out float floorTexW, out float floorTexH);
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj 2");
        if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL == "default")
        {
            ShareMethods.Refresh3DFloorMesh(fenquObj, floorTexW, floorTexH, true);
        }
        else
        {
            ShareMethods.Refresh3DFloorMesh(fenquObj, floorTexW, floorTexH, true);
            if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL != null && boDaXianDto.FloorTex.ProductTexURL != "" && boDaXianDto.FloorTex.ProductTexURL.Length > 0
                && CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID) != null)
            {
                Products cFloorDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                // Unlike the 2D version, the stored ProductTexURL is left unchanged, and the
                // loading box gets false as its last argument instead of true.
                yield return StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(cFloorDto, boDaXianDto, fenquObj, false));
                if (cFloorDto.proSort == ProduceSortList.defaultDiBanID)
                {
                    ShareMethods.Refresh3DFloorMesh(fenquObj, floorTexW, floorTexH, true);
                }
                else if (cFloorDto.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(cFloorDto.ID) > ShareMethods.newDizhuanID)
                {
                    if (!isNewAndProgram)
                    {
                        // Outside isNewAndProgram, the tile size is copied from the room's floor
                        // texture whenever that room and its FloorTex exist.
                        var currRoomDto = ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID);
                        if (ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID) != null && currRoomDto.FloorTex != null)
                        {
                            boDaXianDto.FloorTex.TexSize = ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID).FloorTex.TexSize;
                        }
                    }
                    // UV changes are sent as tagged strings: "0_" plus the offset, "1_" plus the
                    // size, then "2_" plus the angle. Offset and size are skipped when empty, but
                    // the angle is always sent, as "2_" alone when TexAngle is null.
                    if (boDaXianDto.FloorTex.TexOffset != null && boDaXianDto.FloorTex.TexOffset.Length > 0)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(fenquObj, "0_" + boDaXianDto.FloorTex.TexOffset);
                    }
                    if (boDaXianDto.FloorTex.TexSize != null && boDaXianDto.FloorTex.TexSize.Length > 0)
                    {
                        ShareMethods.SetNewFloorUVMeshChange(fenquObj, "1_" + boDaXianDto.FloorTex.TexSize);
                    }
                    ShareMethods.SetNewFloorUVMeshChange(fenquObj, "2_" + boDaXianDto.FloorTex.TexAngle);
                }

            }
            else
            {
                if (boDaXianDto.BoDaXianTex.TexColor != null && boDaXianDto.BoDaXianTex.TexColor != "")
                {
                    // Same r_g_b tint as in 2D, used when there is no floor texture URL or no
                    // known product for it.
                    string[] colors = boDaXianDto.BoDaXianTex.TexColor.Split('_');
                    fenquObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]));
                }
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj 3");
        HouseUsedCustomImage customImageDto = null;
        // As in 2D, the last live image whose WallGUID contains the room GUID is cloned.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State != State.Del && item.WallGUID.Contains(boDaXianDto.RoomGUID))
            {
                customImageDto = item.Clone();
            }
        }

        //跨户造型或者样板间中
        if (customImageDto != null && !isNewAndProgram)
        {
            customImageDto.gUID = System.Guid.NewGuid().ToString();
            customImageDto.WallGUID = fenquObj.name;
            customImageDto.BelongCategory = "bodaxianfenqu";
            if (!hasBoDaXianFenQuImage(fenquObj.name))
            {
                ShareMethods.currentProgramData.HouseUsedCustomImage.Add(customImageDto);
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImageDto, true, false));
            }
            Params paramsData = new Params();
            paramsData.width = customImageDto.Width;
            paramsData.height = customImageDto.Height;

            if (customImageDto.ShowType == CustomImageType.JuZhong)
            {
                paramsData.isJuZhong = 1;
            }
            if (customImageDto.ShowType == CustomImageType.PingPu)
            {
                paramsData.isPingPu = 1;
            }
            if (customImageDto.ShowType == CustomImageType.ZhengPu)
            {
                paramsData.isZhengPu = 1;
            }
            CHouse3D.cHouse3D.ModificationCustomImageData(paramsData, fenquObj);
        }

        foreach (HouseUsedCustomImage hucImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            // customImageDto is skipped by reference; when it was just added, it has already been
            // started above. Every other live image whose WallGUID contains the zone's name is
            // created, with the same flags used for the copy.
            if (hucImage != null && hucImage != customImageDto && hucImage.State != State.Del && hucImage.WallGUID.Contains(fenquObj.name))
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(hucImage, true, false));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj 4");
        RefulshBoDaXianLayer(cRoomDto);
    }

    public void RefreshBoDaXianFenQu(GameObject fenquObj, List<Vector2> cornerPoints, bool isCreate, bool is3D)
    {
        // A null object returns at once, before anything is logged.
        if (fenquObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshBoDaXianFenQu start");
        if (cornerPoints.Count < 3)
        {
            // With fewer than three points, the current mesh is left untouched.
            return;
        }
        var fenquMesh = fenquObj.GetComponent<MeshFilter>();

        #region 画mesh
        Vector2[] containVect2 = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 vec3 = cornerPoints[i];
            containVect2[i] = new Vector2(vec3.x, vec3.y);
        }

        // Vertices keep the point order, so the indices from TriangulatePolygon still refer to the
        // right corners.
        var tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(containVect2);
        var vertices = new Vector3[containVect2.Length];
        for (int i = 0; i < containVect2.Length; i++)
        {
            var pos = containVect2[i];
            if (is3D)
            {
                vertices[i] = new Vector3(pos.x, 0, pos.y);
            }
            else
            {
                vertices[i] = new Vector3(pos.x, pos.y, 0);
            }

        }
        // 0-1确定当前区域的起始坐标和
        float minX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        float maxX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;

        foreach (var v2 in cornerPoints)
        {
            if (v2.x < minX)
            {
                minX = v2.x;
            }
            if (v2.y > maxY)
            {
                maxY = v2.y;
            }
            if (v2.x > maxX)
            {
                maxX = v2.x;
            }
            if (v2.y < minY)
            {
                minY = v2.y;
            }
        }

        // 2.生成UV,方便地板采用UV贴图
        var uvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            if (is3D)
            {
                uvs[i] = new Vector2(vertices[i].x, vertices[i].z);
            }
            else
            {
                uvs[i] = new Vector2(vertices[i].x, vertices[i].y);
            }
        }
        // The smallest UV X and Y are found separately, so after the shift below the polygon's
        // bounding box starts at UV (0,0).
        var minUvXNum = uvs[0].x;
        var minUvYNum = uvs[0].y;
        var maxUvVector2 = uvs[0];
        var minUvVector2 = uvs[0];

        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < minUvXNum)
            {
                minUvXNum = uvs[i].x;
            }
            if (uvs[i].y < minUvYNum)
            {
                minUvYNum = uvs[i].y;
            }
        }
        // The offset is read from the dto found by GUID in the current data, not from the
        // component's own reference. The object must carry FurnitureInfo3D, or this line throws.
        var currBoDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(fenquObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
        float currDx = 0;
        float currDy = 0;
        if (currBoDaXianDto != null)
        {
            if (currBoDaXianDto.FloorTex != null)
            {
                if (currBoDaXianDto.FloorTex.ProductID != null)
                {
                    if (CSencesController.Instance.fnGetProducts(currBoDaXianDto.FloorTex.ProductID) != null)
                    {
                        // TexOffset is applied only when the floor product is known and the string
                        // contains '_', in the form dx_dy.
                        if (currBoDaXianDto.FloorTex != null && currBoDaXianDto.FloorTex.TexOffset != null && currBoDaXianDto.FloorTex.TexOffset.Contains("_"))
                        {
                            var currCxPoss = currBoDaXianDto.FloorTex.TexOffset.Split('_');
                            currDx = float.Parse(currCxPoss[0]);
                            currDy = float.Parse(currCxPoss[1]);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < uvs.Length; i++)
        {
            // For example, points (2,3), (5,3), (5,7) with offset "0.5_0.25" give raw UVs equal to
            // the points and a minimum of (2,3). The final UVs are (0.5,0.25), (3.5,0.25) and
            // (3.5,4.25).
            uvs[i] = new Vector2(uvs[i].x - minUvXNum + currDx, uvs[i].y - minUvYNum + currDy);
        }
        // A new mesh from ShareMethods.DrawMesh replaces the MeshFilter's mesh, rather than
        // editing it in place as RefreshCornerMesh does.
        fenquMesh.mesh = ShareMethods.DrawMesh(vertices, uvs, tris);
        #endregion
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            // An existing collider is swapped for a fresh one so the new collider takes the new
            // mesh. Destroy is deferred to the end of the frame, so both exist briefly. An object
            // with no collider does not get one here.
            Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshBoDaXianFenQu end");
    }


}
