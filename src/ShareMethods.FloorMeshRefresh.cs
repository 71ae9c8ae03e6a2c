/*
 * Rebuilds mesh texture coordinates so a texture repeats according to the mesh's real extent
 * divided by a tile size, and records that tile size as a "W_H" string on the matching data
 * object. Each mesh routine reads the MeshFilter's vertices, measures their extent, turns it into
 * repeat counts and passes vertices, new UVs and triangles to DrawMesh, whose result replaces the
 * mesh. Alongside sit lookups that scan currentProgramData for YaoXian and BoDaXian records by
 * substring or exact GUID match, and a switch for the 3D camera's orbit, pinch and drag input.
 * There is also a routine that shows or hides everything outside one room, polygon centroid and
 * winding helpers, and bookkeeping for HouseProAround groupings held in proAroundList. Records are
 * marked through DeleteStatus rather than removed, so many scans filter on it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 给一个XNT添加Y轴方向添加一个等比例的贴图mesh
    /// </summary>
    /// <param name="meshGObj">需要添加贴图的XNT</param>
    /// <param name="width">宽</param>
    /// <param name="height">高</param>
    /// <param name="offsetX">x轴的偏移量</param>
    /// <param name="offsetY">y轴的偏移量</param>
    public static void AccordingLengWidthRefreshMesh(GameObject meshGObj, float width, float height, float houseHeight, float offsetX = 0, float offsetY = 0)
    {
        // Works in two stages: first it updates the owning record's TexSize from the tag and name
        // of meshGObj, then it fills one UV per vertex and rebuilds the mesh. The "MaskBorder"
        // object gets a fixed 16-slot box layout; every other mesh gets a wall-plane projection
        // whose U runs along the wall and whose V runs up it.
        shareMethods.AddDiagnosisLogStrMessage("AccordingLengWidthRefreshMesh");
        // Truncated to int and used below as the tile size that divides the real extent, so a
        // width under 1 gives a zero divisor.
        int newWidth = (int)width;//贴图宽度
        int newHeight = (int)height;//贴图高度
        RoomWallDto currentParentWall = null;//贴图所属墙面

        if (meshGObj.CompareTag("yaoxianfenqu"))
        {
            YaoXianDto yaoXianInfo = meshGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
            currentParentWall = GetWallDataByGUID(yaoXianInfo.WallGUID);
            // A stored "699_699" size is replaced: products whose proSort equals
            // defaultQiangZhuanID get "600_300" and a 600 by 300 tile, and any other product gets
            // the passed size.
            if (yaoXianInfo.WallTex.TexSize == "699_699")
            {
                if (CSencesController.Instance.fnGetProducts(yaoXianInfo.WallTex.ProductID).proSort == ProduceSortList.defaultQiangZhuanID)
                {
                    yaoXianInfo.WallTex.TexSize = "600_300";
                    newWidth = 600;
                    newHeight = 300;
                }
                else
                {
                    // TexSize is always written as the truncated width and height joined by '_',
                    // e.g. 600.7 and 300.2 become "600_300"; newWidth and newHeight keep the
                    // passed values here.
                    yaoXianInfo.WallTex.TexSize = ((int)width).ToString() + "_" + ((int)height).ToString();
                }

            }
            else
            {
                yaoXianInfo.WallTex.TexSize = ((int)width).ToString() + "_" + ((int)height).ToString();
            }
        }
        else if (meshGObj.CompareTag("Wall"))
        {
            //应该不会有X,Y为0的墙面
            currentParentWall = GetWallDataByGUID(meshGObj.transform.parent.name);
            // The wall GUID comes from the parent's name. A name containing "A" updates side A's
            // texture and a name containing only "B" updates side B, so a name holding both
            // letters counts as side A.
            if (meshGObj.name.Contains("A"))
            {
                currentParentWall.WallMeshATex.TexSize = ((int)width).ToString() + "_" + ((int)height).ToString();
            }
            else if (meshGObj.name.Contains("B"))
            {
                currentParentWall.WallMeshBTex.TexSize = ((int)width).ToString() + "_" + ((int)height).ToString();
            }
        }
        // A 256 by 1024 size is swapped for a 700-wide tile whose height is the scaled house
        // height, which makes the texture span the full wall height exactly once.
        if (newWidth == 256 && newHeight == 1024)
        {
            //更换墙纸图片资源有误造成移动零件到墙面后变成一个长柱子
            newWidth = 700;
            newHeight = (int)(houseHeight * exceptNum * furnitureScale);
        }

        MeshFilter meshFilter = meshGObj.GetComponent<MeshFilter>();
        Vector3[] vers = meshFilter.mesh.vertices;
        // Holds one UV per vertex and is filled by either branch; slots a branch does not write
        // stay at (0,0).
        Vector2[] uvs = new Vector2[meshFilter.mesh.vertices.Length];

        if (meshGObj.name != "MaskBorder")
        {
            // Vertex 0 is the origin of U, and the horizontal distance between vertices 0 and 1
            // sets the wall length used for the U repeat count; height is dropped so only the
            // footprint along the wall counts.
            Vector3 ver1 = meshFilter.mesh.vertices[0];
            Vector3 ver2 = meshFilter.mesh.vertices[1];
            ver1 = new Vector3(ver1.x, 0f, ver1.z);//高度方向不考虑作比较
            ver2 = new Vector3(ver2.x, 0f, ver2.z);
            // The repeat counts are real size over tile size, with exceptNum and furnitureScale
            // converting mesh units. For example, a scaled length of 3000 with newWidth 600 gives
            // x = 5, so U ends up spanning 0 to 5 and the tile repeats five times.
            float yi = Vector3.Distance(ver1, ver2) * exceptNum * furnitureScale;
            float er = houseHeight * exceptNum * furnitureScale;
            float x = yi / newWidth;
            float y = er / newHeight;
            for (int i = 0; i < vers.Length; i++)
            {
                // U is the unsigned horizontal distance of each vertex from vertex 0, and V is the
                // vertex height, so all vertices are projected onto the wall plane.
                uvs[i] = new Vector2(Vector3.Distance(ver1, new Vector3(vers[i].x, 0, vers[i].z)), vers[i].y);
            }
            // The minimum is taken over the projected UVs, which are then shifted so the lowest U
            // and V become 0.
            float minX = uvs[0].x;
            float minY = uvs[0].y;
            float maxX = uvs[0].x;
            float maxY = uvs[0].y;
            for (int i = 0; i < uvs.Length; i++)
            {
                if (uvs[i].x < minX)
                {
                    minX = uvs[i].x;
                }
                if (uvs[i].y < minY)
                {
                    minY = uvs[i].y;
                }
            }
            for (int i = 0; i < uvs.Length; i++)
            {
                uvs[i] = new Vector2(uvs[i].x - minX, uvs[i].y - minY);
            }
            // After the shift, the maxima set the scale; the mesh must span some horizontal and
            // vertical extent because each coordinate is divided by its maximum.
            maxX = uvs[0].x;
            maxY = uvs[0].y;
            for (int i = 0; i < uvs.Length; i++)
            {
                if (uvs[i].x > maxX)
                {
                    maxX = uvs[i].x;
                }
                if (uvs[i].y > maxY)
                {
                    maxY = uvs[i].y;
                }
            }
            for (int i = 0; i < uvs.Length; i++)
            {
                // Each coordinate is normalised to 0..1 and then multiplied by the repeat count. V
                // uses the house height rather than the mesh's own height, so a wall piece of full
                // house height gets V from 0 to y.
                uvs[i] = new Vector2(uvs[i].x / maxX * x, uvs[i].y / maxY * y);
            }
            for (int i = 0; i < uvs.Length; i++)
            {
                // offsetY is added to U and offsetX to V, so the parameter names are crossed
                // relative to the UV axes.
                uvs[i] = new Vector2(uvs[i].x + offsetY, uvs[i].y + offsetX);
            }
        }
        else
        {
            // The MaskBorder mesh takes its starting width, height and depth from the bounding
            // box, scaled by exceptNum and 10.
            Vector3 ver1 = meshFilter.mesh.bounds.min;
            Vector3 ver2 = meshFilter.mesh.bounds.max;

            float nwidth = Mathf.Abs(ver1.x - ver2.x) * exceptNum * 10;
            float nheight = Mathf.Abs(ver1.y - ver2.y) * exceptNum * 10;
            float ndepth = Mathf.Abs(ver1.z - ver2.z) * exceptNum * 10;

            // When the grandparent is a known wall, depth becomes twice the wall thickness times
            // 10, and width and height may be replaced by the recorded size of the opening that
            // owns this border.
            if (meshGObj.transform.parent != null && meshGObj.transform.parent.parent != null)
            {
                RoomWallDto curDto = GetWallDataByGUID(meshGObj.transform.parent.parent.name);
                if (curDto != null)
                {
                    ndepth = (float)curDto.thickness * 2 * 10;
                    // The opening's GUID is the part of the parent's name before the first '_'.
                    string holeGUID = meshGObj.transform.parent.name.Split('_')[0];
                    foreach (var _dto in curDto.WallDoorList)
                    {
                        if (_dto != null && _dto.DeleteStatus != 1 && _dto.gUID == holeGUID)
                        {
                            // realSize must have exactly three '_'-separated parts; the first is
                            // read as width and the third as height. A part that fails to parse
                            // leaves that value at 0 because TryParse writes 0 on failure.
                            string[] sizeArr = _dto.realSize.Split('_');
                            if (sizeArr.Length == 3)
                            {
                                float.TryParse(sizeArr[0], out nwidth);
                                float.TryParse(sizeArr[2], out nheight);
                            }
                            break;
                        }
                    }
                    // The door, window and hole lists are all searched, so a match in a later list
                    // overwrites the size taken from an earlier one.
                    foreach (var _dto in curDto.WallWindowList)
                    {
                        if (_dto != null && _dto.DeleteStatus != 1 && _dto.gUID == holeGUID)
                        {
                            string[] sizeArr = _dto.realSize.Split('_');
                            if (sizeArr.Length == 3)
                            {
                                float.TryParse(sizeArr[0], out nwidth);
                                float.TryParse(sizeArr[2], out nheight);
                            }
                            break;
                        }
                    }
                    foreach (var _dto in curDto.WallHoleList)
                    {
                        if (_dto != null && _dto.DeleteStatus != 1 && _dto.gUID == holeGUID)
                        {
                            string[] sizeArr = _dto.realSize.Split('_');
                            if (sizeArr.Length == 3)
                            {
                                float.TryParse(sizeArr[0], out nwidth);
                                float.TryParse(sizeArr[2], out nheight);
                            }
                            break;
                        }
                    }
                }
            }

            // Width and depth are divided by the tile width and height by the tile height, giving
            // repeat counts along each side.
            float x = nwidth / newWidth;
            float y = nheight / newHeight;
            float z = ndepth / newWidth;

            // The layout assumes at least 16 vertices in four quads. Quads 0–3 and 4–7 get depth
            // by width, and quads 8–11 and 12–15 get depth by height; depth always lies on U.
            uvs[0] = new Vector2(0, 0);
            uvs[1] = new Vector2(0, x);
            uvs[2] = new Vector2(z, x);
            uvs[3] = new Vector2(z, 0);
            uvs[4] = new Vector2(0, 0);
            uvs[5] = new Vector2(0, x);
            uvs[6] = new Vector2(z, x);
            uvs[7] = new Vector2(z, 0);
            uvs[8] = new Vector2(0, 0);
            uvs[9] = new Vector2(0, y);
            uvs[10] = new Vector2(z, y);
            uvs[11] = new Vector2(z, 0);
            uvs[12] = new Vector2(0, 0);
            uvs[13] = new Vector2(0, y);
            uvs[14] = new Vector2(z, y);
            uvs[15] = new Vector2(z, 0);
        }
        // The UVs are paired with the unchanged vertices and triangles, and DrawMesh's result
        // becomes the object's mesh.
        meshFilter.mesh = DrawMesh(meshFilter.mesh.vertices, uvs, meshFilter.mesh.triangles);
        shareMethods.AddDiagnosisLogStrMessage("AccordingLengWidthRefreshMesh end");
    }

    /// <summary>
    /// 根据三维墙纸/地板的尺寸刷新地板mesh
    /// </summary>
    public static void Refresh3DFloorMesh(GameObject meshGObj, float width, float height, bool isOld = false)
    {
        // A null object returns before anything is logged or written.
        if (meshGObj == null)
        {
            return;
        }
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DFloorMesh start");
        // Unless isOld is set, the new tile size is written as "W_H" to the room's FloorTex (found
        // by the object's name as room GUID) or to the BoDaXian record's FloorTex. With isOld set,
        // only the UVs are rebuilt.
        if (meshGObj.CompareTag("Floor"))
        {
            RoomDto curDto = GetRoomDtoDataByGUID(meshGObj.name);
            if (!isOld && curDto != null && curDto.FloorTex != null)
            {
                curDto.FloorTex.TexSize = ((int)width).ToString() + "_" + ((int)height).ToString();
            }
        }
        else if (meshGObj.CompareTag("boDaXianFenQu"))
        {
            FurnitureInfo3D _fur = meshGObj.GetComponent<FurnitureInfo3D>();
            if (!isOld && _fur != null && _fur.boDaXianDto != null && _fur.boDaXianDto.FloorTex != null)
            {
                _fur.boDaXianDto.FloorTex.TexSize = ((int)width).ToString() + "_" + ((int)height).ToString();
            }
        }
        MeshFilter meshFilter = meshGObj.GetComponent<MeshFilter>();
        Vector3[] vers = meshFilter.mesh.vertices;
        Vector2[] uvs = new Vector2[meshFilter.mesh.vertices.Length];
        // A mesh with no vertices is left untouched; the second check cannot differ because uvs
        // has the same length.
        if (vers.Length == 0)
            return;
        if (uvs.Length == 0)
            return;
        // The x–z bounding box from this pass gives the floor's real extent; the later passes
        // recompute the same extremes on the projected UVs.
        float xMin = vers[0].x;
        float zMin = vers[0].z;

        float xMax = vers[0].x;
        float zMax = vers[0].z;
        for (int i = 0; i < vers.Length; i++)
        {
            if (vers[i].x < xMin)
            {
                xMin = vers[i].x;
            }
            if (vers[i].z < zMin)
            {
                zMin = vers[i].z;
            }

            if (vers[i].x > xMax)
            {
                xMax = vers[i].x;
            }
            if (vers[i].z > zMax)
            {
                zMax = vers[i].z;
            }
        }
        // Extents are converted to real units with exceptNum and furnitureScale; for example, a
        // scaled x extent of 3600 with width 600 gives xBiLi = 6 repeats.
        float retX = (xMax - xMin) * exceptNum * furnitureScale;
        float retY = (zMax - zMin) * exceptNum * furnitureScale;
        int width_ = (int)width;
        int height_ = (int)height;
        float xBiLi = retX / width_;
        float yBiLi = retY / height_;
        for (int i = 0; i < vers.Length; i++)
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DFloorMesh vers[i] = " + vers[i].ToString());
            // Floors are projected from above, so U comes from x and V from z; every vertex is
            // also written to the diagnosis log.
            uvs[i] = new Vector2(vers[i].x, vers[i].z);
        }

        // The projected UVs are shifted to a zero minimum, divided by their maximum and multiplied
        // by the repeat counts, so U runs 0..xBiLi and V runs 0..yBiLi.
        xMin = uvs[0].x;
        zMin = uvs[0].y;

        xMax = uvs[0].x;
        zMax = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < xMin)
            {
                xMin = uvs[i].x;
            }
            if (uvs[i].y < zMin)
            {
                zMin = uvs[i].y;
            }
        }

        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x - xMin, uvs[i].y - zMin);
        }

        xMax = uvs[0].x;
        zMax = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x > xMax)
            {
                xMax = uvs[i].x;
            }
            if (uvs[i].y > zMax)
            {
                zMax = uvs[i].y;
            }
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x / xMax * xBiLi, uvs[i].y / zMax * yBiLi);
        }
        meshFilter.mesh = DrawMesh(meshFilter.mesh.vertices, uvs, meshFilter.mesh.triangles);
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DFloorMesh end");
    }
    /// <summary>
    /// 根据二维墙纸/地板的尺寸刷新地板mesh
    /// </summary>
    public static void Refresh2DFloorMesh(GameObject meshGObj, float width, float height)
    {
        // This is the plan-view version of the floor refresh: it projects x and y instead of x and
        // z, does not touch TexSize, and skips everything except the two log lines when meshGObj
        // is null.
        shareMethods.AddDiagnosisLogStrMessage("Refresh2DFloorMesh start");
        MeshFilter meshFilter = null;
        if (meshGObj != null)
        {
            meshFilter = meshGObj.GetComponent<MeshFilter>();
            Vector3[] vers = meshFilter.mesh.vertices;
            if (vers.Length == 0)
                return;
            Vector2[] uvs = new Vector2[meshFilter.mesh.vertices.Length];
            float xMin = vers[0].x;
            float zMin = vers[0].y;

            float xMax = vers[0].x;
            float zMax = vers[0].y;
            for (int i = 0; i < vers.Length; i++)
            {
                if (vers[i].x < xMin)
                {
                    xMin = vers[i].x;
                }
                if (vers[i].y < zMin)
                {
                    zMin = vers[i].y;
                }

                if (vers[i].x > xMax)
                {
                    xMax = vers[i].x;
                }
                if (vers[i].y > zMax)
                {
                    zMax = vers[i].y;
                }
            }
            // The extent is kept in mesh units without exceptNum, so the tile size is divided by
            // furnitureScale instead of scaling the extent.
            float retX = (xMax - xMin);
            float retY = (zMax - zMin);
            int width_ = (int)width;
            int height_ = (int)height;
            // This equals retX * furnitureScale / width_. For example, retX 30, furnitureScale 10
            // and width 100 give 3 repeats.
            float xBiLi = retX / (width_ / furnitureScale);
            float yBiLi = retY / (height_ / furnitureScale);
            for (int i = 0; i < vers.Length; i++)
            {
                shareMethods.AddDiagnosisLogStrMessage("Refresh2DFloorMesh vers[i] = " + vers[i].ToString());
                // U and V come from x and y, then go through the same shift, normalise and scale
                // steps as the 3D floor.
                uvs[i] = new Vector2(vers[i].x, vers[i].y);
            }

            xMin = uvs[0].x;
            zMin = uvs[0].y;

            xMax = uvs[0].x;
            zMax = uvs[0].y;
            for (int i = 0; i < uvs.Length; i++)
            {
                if (uvs[i].x < xMin)
                {
                    xMin = uvs[i].x;
                }
                if (uvs[i].y < zMin)
                {
                    zMin = uvs[i].y;
                }
            }

            for (int i = 0; i < uvs.Length; i++)
            {
                uvs[i] = new Vector2(uvs[i].x - xMin, uvs[i].y - zMin);
            }

            xMax = uvs[0].x;
            zMax = uvs[0].y;
            for (int i = 0; i < uvs.Length; i++)
            {
                if (uvs[i].x > xMax)
                {
                    xMax = uvs[i].x;
                }
                if (uvs[i].y > zMax)
                {
                    zMax = uvs[i].y;
                }
            }
            for (int i = 0; i < uvs.Length; i++)
            {
                uvs[i] = new Vector2(uvs[i].x / xMax * xBiLi, uvs[i].y / zMax * yBiLi);
            }
            meshFilter.mesh = DrawMesh(meshFilter.mesh.vertices, uvs, meshFilter.mesh.triangles);
        }
        shareMethods.AddDiagnosisLogStrMessage("Refresh2DFloorMesh end");
    }

    //三维相机是能开关旋转，zoom，移动的
    public void set3DCameraTBOrbitEnabled(bool isTrue)
    {
        // While doors, windows or holes are being edited in 3D, the camera input is left exactly
        // as it is.
        shareMethods.AddDiagnosisLogStrMessage("set3DCameraTBOrbitEnabled start");
        if (AccurateDrawShareMathods.current != null && AccurateDrawShareMathods.current.showEditDoorWinHole3D)
        {
            return;
        }
        // While a BoDaXian or a ceiling partition is being drawn, orbit is forced off whatever
        // isTrue says; pinch and drag recognizers are not touched, and the method returns.
        if ((CHouse3D.cHouse3D != null && CHouse3D.cHouse3D.isBeginDrawBoDaXian) || (DrawCeilingPartition.current != null && DrawCeilingPartition.current.isDrawCeilingState))
        {
            if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && GlobalObject.camera3D.GetComponent<TBOrbit>().enabled)
            {
                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
            }
            return;
        }
        // Otherwise orbit, pinch and every DragRecognizer on the camera are set to isTrue
        // together.
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = isTrue;
        }
        if (GlobalObject.camera3D != null)
        {
            if (GlobalObject.camera3D.GetComponent<PinchRecognizer>() != null)
            {
                GlobalObject.camera3D.GetComponent<PinchRecognizer>().enabled = isTrue;
            }

            DragRecognizer[] drags = GlobalObject.camera3D.GetComponents<DragRecognizer>();
            if (drags != null)
            {
                foreach (var item in drags)
                {
                    if (item != null)
                    {
                        item.enabled = isTrue;
                    }
                }
            }

        }
        // When input is switched back on and the current selection is a "Furniture" object with a
        // BoxCollider, that collider is disabled and OnTapChooseEnd is called, which ends the
        // selection.
        if (isTrue && DrawWallSizeInfo.current != null && DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
        {
            shareMethods.AddLogStrMessage("set3DCameraTBOrbitEnabled false 2016-03-09 developer 关闭选中物体");
            DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
        shareMethods.AddDiagnosisLogStrMessage("set3DCameraTBOrbitEnabled end");
    }


    //根据GUID从currentProgramData获取腰线信息
    public YaoXianDto getYaoXianDtoByGUID(string guid)
    {
        // Matching is by substring: a YaoXian matches when the passed guid contains its GUID or
        // its WallTex GUID, so a composite object name can be passed. Non-deleted walls are
        // searched first, then zhuZiYaoXianList on non-deleted products, and the first match wins.
        shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByGUID start");
        YaoXianDto yaoXianDto = null;
        for (int i = 0; i < currentProgramData.WallList.Count; i++)
        {
            var tempRoomWall = currentProgramData.WallList[i];
            if (tempRoomWall != null && tempRoomWall.DeleteStatus == (int)DelStatus.NotDel && tempRoomWall.YaoXianList != null && tempRoomWall.YaoXianList.Count > 0)
            {
                for (int k = 0; k < tempRoomWall.YaoXianList.Count; k++)
                {
                    YaoXianDto tempYaoXian = tempRoomWall.YaoXianList[k];
                    if (guid.Contains(tempYaoXian.GUID))
                    {
                        yaoXianDto = tempYaoXian; break;
                    }
                    if (tempYaoXian.WallTex != null && !string.IsNullOrEmpty(tempYaoXian.WallTex.GUID) && guid.Contains(tempYaoXian.WallTex.GUID))
                    {
                        yaoXianDto = tempYaoXian;
                        break;
                    }
                }

            }
            // The inner break only leaves the YaoXian loop, so this check is what stops the wall
            // scan after a match.
            if (yaoXianDto != null)
            {
                break;
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByGUID 111");

        // The product lists are searched only when no wall matched. zhuZiYaoXianList must be
        // non-null here, because its Count is read directly.
        if (yaoXianDto == null)
        {
            foreach (var tempProDto in currentProgramData.RoomProductDtoList)
            {
                if (tempProDto != null && tempProDto.DeleteStatus == (int)DelStatus.NotDel && tempProDto.zhuZiYaoXianList.Count > 0)
                {
                    foreach (var tempYaoXianDto in tempProDto.zhuZiYaoXianList)
                    {
                        if (guid.Contains(tempYaoXianDto.GUID))
                        {
                            yaoXianDto = tempYaoXianDto;
                            break;
                        }
                        if (tempYaoXianDto.WallTex != null && !string.IsNullOrEmpty(tempYaoXianDto.WallTex.GUID) && guid.Contains(tempYaoXianDto.WallTex.GUID))
                        {
                            yaoXianDto = tempYaoXianDto;
                            break;
                        }
                    }
                }

                if (yaoXianDto != null)
                {
                    break;
                }
            }
        }


        shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByGUID end");
        // Returns null when nothing matched.
        return yaoXianDto;
    }

    public YaoXianDto getYaoXianOnZhuZiDtoByGUID(string guid, RoomProductDto _ZhuZiDto)
    {
        shareMethods.AddDiagnosisLogStrMessage("getYaoXianOnZhuZiDtoByGUID start");
        YaoXianDto yaoXianDto = null;
        // Only the given product is searched, and only if it is not deleted. The first entry whose
        // GUID is a substring of guid is returned at once, so the end log line is skipped on a
        // hit.
        if (_ZhuZiDto != null && _ZhuZiDto.DeleteStatus == (int)DelStatus.NotDel && _ZhuZiDto.zhuZiYaoXianList != null && _ZhuZiDto.zhuZiYaoXianList.Count > 0)
        {
            foreach (var _yaoXianDto in _ZhuZiDto.zhuZiYaoXianList)
            {
                if (guid.Contains(_yaoXianDto.GUID))
                {
                    yaoXianDto = _yaoXianDto;
                    return yaoXianDto;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getYaoXianOnZhuZiDtoByGUID end");
        return yaoXianDto;
    }

    //踢脚线分区方法
    public YaoXianDto getYaoXianDtoByFenquGUID(string guid)
    {
        // Searches the walls of each room whose status is not hasDel, matching on WallTex GUID
        // only. The loop never stops early, so the last match wins, and a wall listed by two rooms
        // is visited twice.
        shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByFenquGUID start");
        YaoXianDto yaoXianDto = null;
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            var tempRoom = currentProgramData.RoomList[i];
            if (tempRoom.DeleteStatus != (int)DelStatus.hasDel)
            {
                for (int j = 0; j < tempRoom.WallGUIDList.Count; j++)
                {
                    var tempRoomWall = GetWallDataByGUID(tempRoom.WallGUIDList[j]);
                    if (tempRoomWall != null && tempRoomWall.DeleteStatus == (int)DelStatus.NotDel && tempRoomWall.YaoXianList != null && tempRoomWall.YaoXianList.Count > 0)
                    {
                        for (int k = 0; k < tempRoomWall.YaoXianList.Count; k++)
                        {
                            YaoXianDto tempYaoXian = tempRoomWall.YaoXianList[k];
                            // WallTex is read without a null check, so every YaoXian on these
                            // walls must carry one.
                            if (guid.Contains(tempYaoXian.WallTex.GUID))
                            {
                                yaoXianDto = tempYaoXian;
                            }
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByFenquGUID end");
        return yaoXianDto;
    }

    /// <summary>
    /// 跟据网格NXT得到波打线Dto
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public BoDaXianDto getBoDaXianDtoByFenquGUID(string guid)
    {
        shareMethods.AddDiagnosisLogStrMessage("getBoDaXianDtoByFenquGUID");
        // Returns the first non-hasDel BoDaXian in a non-hasDel room whose FloorTex GUID is a
        // substring of guid, or null.
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            var tempRoom = currentProgramData.RoomList[i];
            if (tempRoom.DeleteStatus != (int)DelStatus.hasDel)
            {
                foreach (var tempBoDaXian in tempRoom.BoDaXianList)
                {
                    if (tempBoDaXian.DeleteStatus != (int)DelStatus.hasDel)
                    {
                        if (guid.Contains(tempBoDaXian.FloorTex.GUID))
                        {
                            return tempBoDaXian;
                        }
                    }
                }
            }
        }
        return null;
    }

    public string getBoDaXianInRoomByBoDaXianGUID(string guid)
    {
        // Unlike the lookup above, this one compares the BoDaXian GUID for exact equality and
        // returns the owning room's gUID. The scan runs to the end, so the last matching room
        // wins.
        shareMethods.AddDiagnosisLogStrMessage("getBoDaXianInRoomByBoDaXianGUID");
        RoomDto RetRoomDto = null;
        for (int i = 0; i < currentProgramData.RoomList.Count; i++)
        {
            var tempRoom = currentProgramData.RoomList[i];
            if (tempRoom.DeleteStatus != (int)DelStatus.hasDel)
            {
                foreach (var tempBoDaXian in tempRoom.BoDaXianList)
                {
                    if (tempBoDaXian.DeleteStatus != (int)DelStatus.hasDel)
                    {
                        if (guid == tempBoDaXian.GUID)
                        {
                            RetRoomDto = tempRoom;
                        }
                    }
                }
            }
        }
        if (RetRoomDto != null)
        {
            return RetRoomDto.gUID;
        }
        return null;
    }

    /// <summary>
    /// 显示或隐藏整个场景（除指定房间）
    /// </summary>
    /// <param name="curRoomDto"></param>
    /// <param name="isRendered"></param>
    public void setRender2DRoom(RoomDto curRoomDto, bool isRendered)
    {
        // Every element of the 2D plan that does not belong to curRoomDto is set active or
        // inactive; the room's own floor, walls, points and products are never touched. The steps
        // are the floors and BoDaXian of other rooms, then walls, then points, then products.
        shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom start");
        for (int j = 0; j < currentProgramData.RoomList.Count; j++)
        {
            if (curRoomDto.gUID != currentProgramData.RoomList[j].gUID)
            {
                RoomDto tempRoom = GetRoomDtoDataByGUID(currentProgramData.RoomList[j].gUID);
                if (tempRoom != null && tempRoom.DeleteStatus == (int)DelStatus.NotDel)
                {
                    // Floor objects are found under GlobalObject.flools by the name room GUID plus
                    // "_myFloor", and only for rooms whose status is NotDel.
                    GameObject gObj = GetSubGameObjectBySubName(GlobalObject.flools, currentProgramData.RoomList[j].gUID + "_myFloor");
                    if (gObj != null)
                    {
                        gObj.SetActive(isRendered);
                    }
                }
                // Each non-deleted BoDaXian of the other room, and each of its BoDaXianWalls, is
                // toggled by GUID under BoDaXianParent_2D.
                foreach (var tempBoda in tempRoom.BoDaXianList)
                {
                    if(tempBoda.DeleteStatus != (int)DelStatus.hasDel)
                    {
                        foreach (var _xiangXian in tempBoda.BoDaXianWalls)
                        {
                            GameObject _obj = GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, _xiangXian.GUID);
                            if (_obj != null)
                            {
                                _obj.SetActive(isRendered);
                            }
                        }
                        GameObject gObj = GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempBoda.GUID);
                        if (gObj != null)
                        {
                            gObj.SetActive(isRendered);
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom 111");

        //墙在房间之外，与房间接壤，也应该隐藏
        for (int j = 0; j < currentProgramData.WallList.Count; j++)
        {
            // Walls are matched by membership in the room's WallGUIDList, so a wall the room lists
            // stays visible even when it also borders another room.
            if (!curRoomDto.WallGUIDList.Contains(currentProgramData.WallList[j].gUID))
            {
                RoomWallDto tempRoom = GetWallDataByGUID(currentProgramData.WallList[j].gUID);
                if (tempRoom != null && tempRoom.DeleteStatus == (int)DelStatus.NotDel)
                {
                    GameObject gObj = GetWallGObj(tempRoom);
                    if (gObj != null)
                    {
                        gObj.SetActive(isRendered);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom 22");
        for (int j = 0; j < currentProgramData.PointList.Count; j++)
        {
            // Points use the room's PointGUIDList in the same way.
            if (!curRoomDto.PointGUIDList.Contains(currentProgramData.PointList[j].gUID))
            {
                RoomPointDto tempRoom = GetPointDataByGUID(currentProgramData.PointList[j].gUID);
                if (tempRoom != null && tempRoom.DeleteStatus == (int)DelStatus.NotDel)
                {
                    GameObject gObj = GetPointGObj(tempRoom);
                    if (gObj != null)
                    {
                        gObj.SetActive(isRendered);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom 33");
        for (int j = 0; j < currentProgramData.RoomProductDtoList.Count; j++)
        {
            RoomProductDto tempRoom = GetProductDataByGUID(currentProgramData.RoomProductDtoList[j].gUID);
            // Products are tied to a room through RoomDtoGuid; any non-deleted product in another
            // room is toggled.
            if (tempRoom != null && curRoomDto.gUID != tempRoom.RoomDtoGuid && tempRoom != null && tempRoom.DeleteStatus == (int)DelStatus.NotDel)
            {
                GameObject gObj = GetProductGObj(currentProgramData.RoomProductDtoList[j].gUID, null);
                if (gObj != null)
                {
                    gObj.SetActive(isRendered);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom end");
    }
    /// <summary>
    /// 判断两个点是不是顺时针连接在相关点集中
    /// </summary>
    /// <param name="begPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    public bool clockTwoPointsInRoom(Vector2 begPoint, Vector2 endPoint, List<Vector2> points)
    {
        // Returns true only when endPoint comes right after begPoint when walking the polygon
        // clockwise. For a clockwise list, "after" means index i+1, wrapping from the last point
        // to the first; for a counter-clockwise list it means i-1, wrapping from the first point
        // to the last.
        shareMethods.AddDiagnosisLogStrMessage("clockTwoPointsInRoom start");
        bool isN = false;
        Vector2 next = Vector2.zero;
        bool isClockWide = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(points);
        for (int i = 0; i < points.Count; i++)
        {
            // Points are compared with exact float equality, so begPoint and endPoint must be
            // taken from the same list values. For example, in clockwise [A,B,C], (B,C) and (C,A)
            // give true and (B,A) gives false.
            if (points[i].x == begPoint.x && points[i].y == begPoint.y)
            {
                if (isClockWide)
                {
                    //顺时针
                    if (i == points.Count - 1)
                    {
                        next = points[0];
                    }
                    else
                    {
                        next = points[i + 1];
                    }
                }
                else
                {
                    //逆时针
                    if (i == 0)
                    {
                        next = points[points.Count - 1];
                    }
                    else
                    {
                        next = points[i - 1];
                    }
                }

                if (endPoint.x == next.x && endPoint.y == next.y)
                {
                    isN = true;
                    break;
                }
            }
        }
        return isN;
    }
    /// <summary>
    /// 计算多边形中心点
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public static Vector2 polyCentriod(List<Vector2> p)
    {
        // Uses the shoelace sums: ai is twice the signed area of the triangle formed by the origin
        // and the edge from p[j] to p[i]. Starting j at the last index closes the polygon.
        shareMethods.AddDiagnosisLogStrMessage("polyCentriod");
        Vector2 cent;
        cent = new Vector2();
        int i, j;
        double ai;
        double area = 0.0;
        double center_x = 0;
        double center_y = 0;
        j = p.Count - 1;
        for (i = 0; i < p.Count; i++)
        {
            ai = p[j].x * p[i].y - p[i].x * p[j].y;
            area += ai;
            center_x += (p[i].x + p[j].x) * ai;
            center_y += (p[i].y + p[j].y) * ai;
            j = i;
        }
        // area holds twice the signed area, so dividing by 3*area is the usual division by 6A. For
        // the unit square (0,0),(1,0),(1,1),(0,1), area = 2 and center_x = 3, giving (0.5,0.5). A
        // degenerate polygon returns (0,0).
        if (area != 0)
            cent = new Vector2((float)(center_x / 3 / area), (float)(center_y / 3 / area));
        return cent;
    }
    /// <summary>
    /// Calculate the beginning of the face mass points
    /// </summary>
    /// <param name="list">Point list</param>
    /// <returns>mass point</returns>
    public static Vector2 CalPolygonCenterPoint(List<Vector2> list)
    {
        // One point returns itself, two return their midpoint, and an empty list returns (0,0).
        shareMethods.AddDiagnosisLogStrMessage("CalPolygonCenterPoint");
        if (1 == list.Count)
        {
            return list[0];
        }
        else if (2 == list.Count)
        {
            return new Vector2((list[0].x + list[1].x) / 2, (list[0].y + list[1].y) / 2);
        }
        else if (list.Count >= 3)
        {
            // The polygon is fanned from list[0] into Count-2 triangles, and the method recurses
            // on their centroids, so each level has two fewer points. For the unit square, the
            // centroids are (2/3,1/3) and (1/3,2/3), whose midpoint is (0.5,0.5).
            List<Vector2> pList = new List<Vector2>();
            for (int i = 1; i < list.Count - 1; i++)
            {
                pList.Add(CalTriCenterPoint(list[0], list[i], list[i + 1]));
            }
            return CalPolygonCenterPoint(pList);
        }
        else
        {
            return new Vector2(0, 0);
        }
    }

    /// <summary>
    /// 计算三角形的质点
    /// </summary>
    /// <param name="pt1">一个点坐标</param>
    /// <param name="pt2">一个点坐标</param>
    /// <param name="pt3">一个点坐标</param>
    /// <returns>质点坐标</returns>
    private static Vector2 CalTriCenterPoint(Vector2 pt1, Vector2 pt2, Vector2 pt3)
    {
        shareMethods.AddDiagnosisLogStrMessage("CalTriCenterPoint");
        // This is the plain average of the three vertices.
        float x = (pt1.x + pt2.x + pt3.x) / 3;
        float y = pt1.y + pt2.y + pt3.y; y /= 3;

        return new Vector2(x, y);
    }

    /// <summary>
    /// 删除3个点中相同x,相同Y的点
    /// </summary>
    /// <param name="allPoints"></param>
    /// <returns></returns>
    public List<Vector2> deleteSameAxieInThreePoints(List<Vector2> allPoints)
    {
        // Removes each point lying within 0.01 of the point before it, treating the list as closed
        // so index 0 is compared with the current last entry. Lists of three or fewer points are
        // returned as they are.
        shareMethods.AddDiagnosisLogStrMessage("deleteSameAxieInThreePoints");
        // retList refers to the same list as allPoints, so the removals change the caller's list
        // as well.
        List<Vector2> retList = allPoints;
        if (allPoints.Count <= 3)
        {
            return retList;
        }
        // Walking backwards means a removal only shifts entries that have already been visited.
        // For example, [A, A2, B, C] with A2 within 0.01 of A drops A2 and leaves [A, B, C].
        for (int i = retList.Count - 1; i >= 0; i--)
        {
            Vector2 curPoint = retList[i];
            Vector2 nextPoint = Vector2.zero;
            if (i == 0)
            {
                nextPoint = retList[retList.Count - 1];
            }
            else
            {
                nextPoint = retList[i - 1];
            }
            if (Vector2.Distance(curPoint, nextPoint) < 0.01f)
            {
                retList.RemoveAt(i);
            }
        }

        return retList;
    }

    /// <summary>
    /// 检测家居产品是否是拼花
    /// </summary>
    /// <param name="proDto"></param>
    /// <returns></returns>
    public bool CheckRoomProductIsSolriRel(RoomProductDto proDto)
    {
        // A product counts as a parquet pattern (拼花) when PriceOptionalDetailGUID is longer than
        // five characters. Failing that, it counts when PriceOptionDetailID parses to a non-zero
        // int; int.Parse throws on text that is not an integer.
        shareMethods.AddDiagnosisLogStrMessage("CheckRoomProductIsSolriRel");
        bool retIsSolriRel = false;
        if (proDto != null && proDto.PriceOptionalDetailGUID != null && proDto.PriceOptionalDetailGUID != "" && proDto.PriceOptionalDetailGUID.Length > 5)
        {
            //是拼花
            retIsSolriRel = true;
        }
        else if (proDto != null && proDto.PriceOptionDetailID != null && proDto.PriceOptionDetailID != "" && int.Parse(proDto.PriceOptionDetailID) != 0)
        {
            retIsSolriRel = true;
        }
        return retIsSolriRel;
    }
    /// <summary>
    /// 添加或者修改家具相关组合
    /// </summary>
    /// <param name="mainPro"></param>
    /// <param name="aroundD3Pro"></param>
    public HouseProAround AddOrChangeProAround(HouseProAround changeObj, RoomProductDto mainPro, Products aroundD3Pro, int aroundType, int aroundNum, double aroundProSpace, double mainProSpace, string subProGUIDs, int length, int width)
    {
        // With changeObj null, a new grouping gets a fresh GUID and AroundRadian 0 and is appended
        // to proAroundList. Otherwise changeObj is updated in place and keeps its radian. In both
        // cases the result is marked NotDel.
        shareMethods.AddDiagnosisLogStrMessage("AddOrChangeProAround");
        HouseProAround newHouseProAround = null;
        if (changeObj == null)
        {
            newHouseProAround = new HouseProAround();
            newHouseProAround.GUID = Guid.NewGuid().ToString();
            newHouseProAround.AroundRadian = 0.0;
        }
        else
        {
            newHouseProAround = changeObj;
        }
        newHouseProAround.MainProductGUID = mainPro.gUID;
        newHouseProAround.MainProductID = mainPro.productID;
        newHouseProAround.AroundType = aroundType.ToString();
        newHouseProAround.AroundProNum = aroundNum;
        newHouseProAround.AroundProID = aroundD3Pro.ID;
        newHouseProAround.AroundProSpace = aroundProSpace;
        newHouseProAround.MainProSpace = mainProSpace;
        newHouseProAround.SubProGUIDs = subProGUIDs;
        newHouseProAround.DeleteStatus = (int)DelStatus.NotDel;
        // coordinate must hold at least two '_'-separated numbers; the first two become the main
        // product's X and Y.
        string[] tempPoint = mainPro.coordinate.Split('_');
        newHouseProAround.MainProX = Convert.ToDouble(tempPoint[0]);
        newHouseProAround.MainProY = Convert.ToDouble(tempPoint[1]);
        newHouseProAround.MainProLength = length;
        newHouseProAround.MainProWidth = width;
        if (changeObj == null)
        {
            currentProgramData.proAroundList.Add(newHouseProAround);
        }
        return newHouseProAround;
    }
    /// <summary>
    /// 删除家具的相关联家具
    /// </summary>
    /// <param name="delGUID"></param>
    public void DeleteProAround(string delGUID)
    {
        // The first grouping with this GUID is marked hasDel and stays in proAroundList, so
        // readers must skip it by status.
        shareMethods.AddDiagnosisLogStrMessage("DeleteProAround");
        foreach (var proAround in currentProgramData.proAroundList)
        {
            if (proAround.GUID == delGUID)
            {
                proAround.DeleteStatus = (int)DelStatus.hasDel;
                break;
            }
        }
    }

}
