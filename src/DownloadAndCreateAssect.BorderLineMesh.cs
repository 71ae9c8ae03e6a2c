/*
 * Builds scene objects for a BoDaXianDto. Each wall gets a quad mesh under the 2D parent and, when
 * is3D is set, another under the 3D parent; each quad is named by its wall GUID, so a repeat call
 * skips walls already built. RefulshBoDaXianLineMesh2D and RefulshBoDaXianLineMesh form the quad
 * by offsetting the wall and its neighbouring segments by half the width, then cutting the ends
 * where those offset edges cross. The 2D version keeps points in XY; the 3D version divides by
 * ShareMethods.exceptNum and lays them in XZ. Textures come through DownloadManage with
 * DownLoadWallTextureCallBacks, or a colour is parsed from TexColor, and createBoDaXianPointObj2D
 * then adds or hides corner pieces.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Creates the missing wall objects for boDto, then corner and extra objects. Nothing is built
    /// if the room for RoomGUID can't be found. The 2D set is always built, while the 3D set, the
    /// undo record and the 3D extras need is3D.
    /// </summary>
    public void CreateBoDaXianObj(BoDaXianDto boDto, bool is3D = false, bool isGo3D = false, bool isUndoRedo = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianObj start");
        ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianObj");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(boDto.RoomGUID);
        if (roomDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("create 2d bo da xian");

        // The product is looked up once and shared by every wall in the loop, so a missing product
        // affects all of them alike.
        Products pr = null;
        if (boDto.BoDaXianTex != null)
        {
            pr = CSencesController.Instance.fnGetProducts(boDto.BoDaXianTex.ProductID);
        }
        for (int i = 0; i < boDto.BoDaXianWalls.Count; i++)
        {
            // A child named after the wall GUID is the only check for an existing object, so
            // renaming these objects breaks the duplicate check and walls get built twice.
            if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.BoDaXianWalls[i].GUID) == null)
            {

                GameObject nwWallObj = NGUITools.AddChild(GlobalObject.BoDaXianParent_2D, GlobalObject.tijiaoxian);
                nwWallObj.transform.parent = GlobalObject.BoDaXianParent_2D.transform;
                nwWallObj.transform.localScale = new Vector3(1, 1, 1);
                // The GUID name is the key that GetSubGameObjectBySubName uses here and in other
                // lookups.
                nwWallObj.name = boDto.BoDaXianWalls[i].GUID;
                nwWallObj.transform.localPosition = new Vector3(0, 0, ShareMethods.default2DZNum);
                nwWallObj.tag = "boDaXian";
                // FurnitureInfo3D keeps a reference to the whole DTO, not a copy of the wall, so
                // later changes to boDto are visible through this object.
                nwWallObj.AddComponent<FurnitureInfo3D>().boDaXianDto = boDto;
                nwWallObj.AddComponent<DragBodaxian>();
                // The quad is shaped before any texture request, and RefulshBoDaXianLineMesh2D
                // sets the material's tiling, which a texture arriving later will use.
                RefulshBoDaXianLineMesh2D(nwWallObj, boDto.BoDaXianWalls[i], boDto);
                // In 2D a texture is requested only when the product also has a
                // FloorTexturedownloadURL. In that case the DTO's ProductTexURL and
                // AroundCornerURL are overwritten with the product's values. When ProductTexURL is
                // set but the product or its URL is missing, neither texture nor colour is
                // applied.
                if (boDto.BoDaXianTex != null && !string.IsNullOrEmpty(boDto.BoDaXianTex.ProductTexURL))
                {
                    if (pr != null && !string.IsNullOrEmpty(pr.FloorTexturedownloadURL))
                    {
                        boDto.BoDaXianTex.ProductTexURL = pr.FloorTexturedownloadURL;
                        boDto.BoDaXianTex.AroundCornerURL = pr.AroundCornerURL;
                        addDownloadWallTextureGobj(boDto.BoDaXianTex.ProductTexURL, nwWallObj);
                        DownloadManage.downloadManage.downloadTestureAsset2(boDto.BoDaXianTex.ProductTexURL, 0, null,
                            0, null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadWallTextureCallBacks), nwWallObj, pr);
                    }

                }
                else
                {
                    if (boDto.BoDaXianTex != null && boDto.BoDaXianTex.TexColor != null && boDto.BoDaXianTex.TexColor != "")
                    {
                        // TexColor holds three channels joined by underscores. For example
                        // "1_0.5_0" splits into three parts and gives Color(1, 0.5, 0). Fewer than
                        // three parts throws when indexed.
                        string[] color = boDto.BoDaXianTex.TexColor.Split('_');
                        nwWallObj.GetComponent<Renderer>().material.color = new Color(float.Parse(color[0]), float.Parse(color[1]), float.Parse(color[2]));
                    }
                }
            }
            // The 3D copy is created with Instantiate under boDaXianParent with a small fixed y
            // offset and no DragBodaxian. Its texture test only needs a non-empty ProductTexURL
            // and a product. That URL may already have been replaced by the 2D branch earlier in
            // the same iteration.
            if (is3D && ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDto.BoDaXianWalls[i].GUID) == null)
            {
                GameObject nwWallObj = Instantiate(GlobalObject.tijiaoxian);
                nwWallObj.transform.parent = GlobalObject.boDaXianParent.transform;
                nwWallObj.name = boDto.BoDaXianWalls[i].GUID;
                nwWallObj.transform.localPosition = new Vector3(0, 0.0013f, 0);
                nwWallObj.tag = "boDaXian";
                nwWallObj.AddComponent<FurnitureInfo3D>().boDaXianDto = boDto;
                RefulshBoDaXianLineMesh(nwWallObj, boDto.BoDaXianWalls[i], boDto);
                if (boDto.BoDaXianTex != null && boDto.BoDaXianTex.ProductTexURL != null && boDto.BoDaXianTex.ProductTexURL != "" && boDto.BoDaXianTex.ProductTexURL.Length > 0 && pr != null)
                {
                    addDownloadWallTextureGobj(boDto.BoDaXianTex.ProductTexURL, nwWallObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(boDto.BoDaXianTex.ProductTexURL, 0, null,
                        0, null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadWallTextureCallBacks), nwWallObj, pr);
                }
                else
                {
                    if (boDto.BoDaXianTex != null && boDto.BoDaXianTex.TexColor != null && boDto.BoDaXianTex.TexColor != "")
                    {
                        string[] color = boDto.BoDaXianTex.TexColor.Split('_');
                        nwWallObj.GetComponent<Renderer>().material.color = new Color(float.Parse(color[0]), float.Parse(color[1]), float.Parse(color[2]));
                    }
                }
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("create 2d bo da xian 2222");
        if (is3D)
        {
            // Recording is skipped when isGo3D or isUndoRedo is set, so only a direct creation in
            // 3D adds an undo entry.
            if (!isGo3D && !isUndoRedo)//踢脚线操作记录
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddBoDaXian, roomDto, boDto, null, pr);
            }
            // The coroutine finishes on later frames, while the corner objects below are created
            // right away, so code after this call can't rely on its result.
            StartCoroutine(createBoDaXianFenQuObj(boDto, roomDto));
            createBoDaXianPointObj(boDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("create 2d bo da xian 3333");
        //2D
        StartCoroutine(createBoDaXianFenQuObj2D(boDto, roomDto));
        createBoDaXianPointObj2D(boDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianObj end");
    }

    /// <summary>
    /// Rebuilds the 2D quad for one wall in the XY plane. It returns without touching the mesh if
    /// boLineObj is null, if boDto has fewer than three points, or if the wall's begin point isn't
    /// in BoDaXianPoints.
    /// </summary>
    public void RefulshBoDaXianLineMesh2D(GameObject boLineObj, BoDaXianWallDto cBoWallDto,
        BoDaXianDto boDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D start");
        if (boLineObj == null)
        {
            return;
        }
        BoDaXianPointDto cb = getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDto);
        BoDaXianPointDto ce = getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDto);
        Vector2 p1 = new Vector2((float)cb.X, (float)cb.Y);
        Vector2 p2 = new Vector2((float)ce.X, (float)ce.Y);
        // The distance is truncated by the int cast before being stored as a float; for example
        // 123.7 becomes 123. It is used only for texture tiling at the end.
        float distance = (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(
            new Vector2(p1.x, p1.y),
            new Vector2(p2.x, p2.y));

        BoDaXianPointDto cbh = null;
        BoDaXianPointDto ceh = null;
        BoDaXianPointDto cbhe = null;
        BoDaXianPointDto ceed = null;

        // The half width is Width / furnitureScale / 2; for instance Width 100 with a
        // furnitureScale of 10 gives 5. The code below treats the four results as a quad around
        // the segment, with indices 0 and 1 on one offset edge and 3 and 2 on the other.
        Vector2[] temPs = DrawRoomScript.drawRoomScript.shareMathD.getp(p1,
        p2, ((float)boDto.Width / ShareMethods.furnitureScale) / 2);

        // Points are treated as a closed ring taken in list order, not by EndPointGUID. With four
        // points and the begin point at index 0 the picks are 3,0,1,2; at index 1 they are
        // 0,1,2,3; at 2 they are 1,2,3,0; at 3 they are 2,3,0,1. cbh→ceh is the previous segment
        // and cbhe→ceed the next one.
        if (boDto.BoDaXianPoints.Count >= 3)
        {
            for (int qq = 0; qq < boDto.BoDaXianPoints.Count; qq++)
            {
                if (cb.GUID == boDto.BoDaXianPoints[qq].GUID)
                {

                    if (qq == 0)
                    {
                        cbh = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                        ceh = boDto.BoDaXianPoints[0];
                        cbhe = boDto.BoDaXianPoints[1];
                        ceed = boDto.BoDaXianPoints[2];
                    }
                    else if (qq == boDto.BoDaXianPoints.Count - 1)
                    {
                        cbh = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 2];
                        ceh = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                        cbhe = boDto.BoDaXianPoints[0];
                        ceed = boDto.BoDaXianPoints[1];
                    }
                    else if (qq == boDto.BoDaXianPoints.Count - 2)
                    {
                        cbh = boDto.BoDaXianPoints[qq - 1];
                        ceh = boDto.BoDaXianPoints[qq];
                        cbhe = boDto.BoDaXianPoints[qq + 1];
                        ceed = boDto.BoDaXianPoints[0];
                    }
                    else
                    {
                        cbh = boDto.BoDaXianPoints[qq - 1];
                        ceh = boDto.BoDaXianPoints[qq];
                        cbhe = boDto.BoDaXianPoints[qq + 1];
                        ceed = boDto.BoDaXianPoints[qq + 2];
                    }
                }
            }
        }

        // cbh stays null when there are fewer than three points or the begin GUID is not found.
        // Either way the existing mesh is left as it is.
        if (cbh == null)
        {
            return;
        }



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D 1");
        Vector2 tp1 = new Vector2((float)cbh.X, (float)cbh.Y);
        Vector2 tp2 = new Vector2((float)ceh.X, (float)ceh.Y);
        Vector2 tp3 = new Vector2((float)cbhe.X, (float)cbhe.Y);
        Vector2 tp4 = new Vector2((float)ceed.X, (float)ceed.Y);

        Vector2[] tempP1 = DrawRoomScript.drawRoomScript.shareMathD.getp(tp1,
        tp2, ((float)boDto.Width / ShareMethods.furnitureScale) / 2);

        Vector2[] tempP2 = DrawRoomScript.drawRoomScript.shareMathD.getp(tp3,
        tp4, ((float)boDto.Width / ShareMethods.furnitureScale) / 2);

        // The start corner is mitred by intersecting each offset edge of this wall with the
        // matching offset edge of the previous segment, so neighbouring strips meet without gaps
        // or overlaps.
        temPs[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[0], temPs[1], tempP1[0], tempP1[1]
            );

        temPs[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[3], temPs[2], tempP1[3], tempP1[2]
            );

        // When the intersection yields NaN, the start point falls back to the previous segment's
        // offset point at its far end, which is this wall's begin.
        if (float.IsNaN(temPs[0].x) || float.IsNaN(temPs[0].y))
        {
            temPs[0] = tempP1[1];
        }

        if (float.IsNaN(temPs[3].x) || float.IsNaN(temPs[3].y))
        {
            temPs[3] = tempP1[2];
        }


        // The end corner uses the next segment's offset edges in the same way. It runs after the
        // start-corner update and uses the already-adjusted temPs[0] and temPs[3] as line points.
        temPs[1] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[0], temPs[1], tempP2[0], tempP2[1]
            );

        temPs[2] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[3], temPs[2], tempP2[3], tempP2[2]
            );

        // A NaN end point falls back to the next segment's offset point at its start, which is
        // this wall's end.
        if (float.IsNaN(temPs[1].x) || float.IsNaN(temPs[1].y))
        {
            temPs[1] = tempP2[0];
        }

        if (float.IsNaN(temPs[2].x) || float.IsNaN(temPs[2].y))
        {
            temPs[2] = tempP2[3];
        }

        // Vertices sit at z 0 in local space. Depth comes from the object's own localPosition, set
        // by the caller.
        List<Vector3> ds = new List<Vector3>();
        ds.Add(new Vector3(temPs[0].x, temPs[0].y, 0));
        ds.Add(new Vector3(temPs[1].x, temPs[1].y, 0));
        ds.Add(new Vector3(temPs[2].x, temPs[2].y, 0));
        ds.Add(new Vector3(temPs[3].x, temPs[3].y, 0));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D 2");

        // If JudgeClockwise reports the quad is not clockwise, the object is mirrored on local Y.
        // Otherwise the scale is reset to 1, so a reused object doesn't keep an earlier flip.
        if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(temPs)))
        {
            boLineObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            boLineObj.transform.localScale = new Vector3(1, -1, 1);
        }

        // The two triangles split the quad along the 0-2 diagonal. The UVs put U along the wall
        // from the start corner (0 and 3) to the end corner (1 and 2) and V across its width.
        Vector2[] uvWs = new Vector2[ds.Count];
        int[] triangleWs = new int[6] { 0, 1, 2, 0, 2, 3 };

        uvWs[3] = new Vector2(0, 0);
        uvWs[2] = new Vector2(1, 0);
        uvWs[1] = new Vector2(1, 1);
        uvWs[0] = new Vector2(0, 1);

        boLineObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh((ds.ToArray()), uvWs, triangleWs);
        // A collider is replaced only when one already exists. The newly added BoxCollider sizes
        // itself to the new mesh bounds, whereas the old one would keep the previous shape.
        if (boLineObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(boLineObj.GetComponent<BoxCollider>());
            boLineObj.AddComponent<BoxCollider>();
        }

        // The texture repeats along the wall in proportion to its length. For example, a distance
        // of 300, a furnitureScale of 10 and a boDaXianDefUVW of 1000 give 3, which halved by
        // _uLen gives 1.5 repeats. V is kept at a single repeat.
        float mainTextureScaleU = (distance * ShareMethods.furnitureScale) / ShareMethods.boDaXianDefUVW;
        float mainTextureScaleV = 1f;
        float _uLen = 2;
        boLineObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(mainTextureScaleU
            / _uLen, mainTextureScaleV);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D end");
    }

    /// <summary>
    /// Builds the 3D quad for one wall with the same mitring as the 2D version. The result is
    /// scaled down by exceptNum and laid flat in XZ. Unlike the 2D version, boLineObj is not
    /// null-checked. Each neighbour pick is guarded on its own instead of requiring three points up
    /// front.
    /// </summary>
    public void RefulshBoDaXianLineMesh(GameObject boLineObj, BoDaXianWallDto cBoWallDto,
        BoDaXianDto boDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh start");
        BoDaXianPointDto cb = getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDto);
        BoDaXianPointDto ce = getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDto);

        Vector2 p1 = new Vector2((float)cb.X, (float)cb.Y);
        Vector2 p2 = new Vector2((float)ce.X, (float)ce.Y);
        float distance = (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(
            new Vector2(p1.x, p1.y),
            new Vector2(p2.x, p2.y));
        BoDaXianPointDto cbh = null;
        BoDaXianPointDto ceh = null;
        BoDaXianPointDto cbhe = null;
        BoDaXianPointDto ceed = null;

        Vector2[] temPs = DrawRoomScript.drawRoomScript.shareMathD.getp(p1,
        p2, ((float)boDto.Width / ShareMethods.furnitureScale) / 2);

        // With two points and the begin point at index 1, the picks are 0,1,0,1, so all four are
        // set and a mesh is built. With the begin point at index 0, the next-segment picks stay
        // null and the method returns. With one point, cbhe stays null and it returns too.
        for (int qq = 0; qq < boDto.BoDaXianPoints.Count; qq++)
        {
            if (cb.GUID == boDto.BoDaXianPoints[qq].GUID)
            {

                if (qq == 0)
                {
                    cbh = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    ceh = boDto.BoDaXianPoints[0];
                    if (boDto.BoDaXianPoints.Count >= 3)
                    {
                        cbhe = boDto.BoDaXianPoints[1];
                        ceed = boDto.BoDaXianPoints[2];
                    }
                }
                else if (qq == boDto.BoDaXianPoints.Count - 1)
                {
                    if (boDto.BoDaXianPoints.Count - 2 >= 0)
                    {
                        cbh = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 2];
                        ceh = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    }
                    cbhe = boDto.BoDaXianPoints[0];
                    if (boDto.BoDaXianPoints.Count >= 2)
                    {
                        ceed = boDto.BoDaXianPoints[1];
                    }
                }
                else if (qq == boDto.BoDaXianPoints.Count - 2)
                {
                    if (qq - 1 >= 0)
                    {
                        cbh = boDto.BoDaXianPoints[qq - 1];
                    }
                    ceh = boDto.BoDaXianPoints[qq];
                    if (boDto.BoDaXianPoints.Count > qq + 1)
                    {
                        cbhe = boDto.BoDaXianPoints[qq + 1];
                    }
                    ceed = boDto.BoDaXianPoints[0];
                }
                else
                {
                    if (qq - 1 >= 0)
                    {
                        cbh = boDto.BoDaXianPoints[qq - 1];
                    }
                    ceh = boDto.BoDaXianPoints[qq];
                    if (boDto.BoDaXianPoints.Count > qq + 1)
                    {
                        cbhe = boDto.BoDaXianPoints[qq + 1];
                    }
                    if (boDto.BoDaXianPoints.Count > qq + 2)
                    {
                        ceed = boDto.BoDaXianPoints[qq + 2];
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh 1");
        // Any missing neighbour leaves the previous mesh untouched.
        if (cbh == null || ceh == null || cbhe == null || ceed == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh 2");
        Vector2 tp1 = new Vector2((float)cbh.X, (float)cbh.Y);
        Vector2 tp2 = new Vector2((float)ceh.X, (float)ceh.Y);
        Vector2 tp3 = new Vector2((float)cbhe.X, (float)cbhe.Y);
        Vector2 tp4 = new Vector2((float)ceed.X, (float)ceed.Y);

        Vector2[] tempP1 = DrawRoomScript.drawRoomScript.shareMathD.getp(tp1,
        tp2, ((float)boDto.Width / ShareMethods.furnitureScale) / 2);
        Vector2[] tempP2 = DrawRoomScript.drawRoomScript.shareMathD.getp(tp3,
        tp4, ((float)boDto.Width / ShareMethods.furnitureScale) / 2);


        temPs[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[0], temPs[1], tempP1[0], tempP1[1]);

        temPs[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[3], temPs[2], tempP1[3], tempP1[2]);

        if (float.IsNaN(temPs[0].x) || float.IsNaN(temPs[0].y))
        {
            temPs[0] = tempP1[1];
        }

        if (float.IsNaN(temPs[3].x) || float.IsNaN(temPs[3].y))
        {
            temPs[3] = tempP1[2];
        }

        temPs[1] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[0], temPs[1], tempP2[0], tempP2[1]);

        temPs[2] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(
            temPs[3], temPs[2], tempP2[3], tempP2[2]);

        if (float.IsNaN(temPs[1].x) || float.IsNaN(temPs[1].y))
        {
            temPs[1] = tempP2[0];
        }

        if (float.IsNaN(temPs[2].x) || float.IsNaN(temPs[2].y))
        {
            temPs[2] = tempP2[3];
        }

        List<Vector3> ds = new List<Vector3>();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh 3");
        // A 2D X becomes X and a 2D Y becomes Z, each divided by exceptNum. Y is 0, and height
        // above the floor comes from the object's localPosition.
        ds.Add(new Vector3(temPs[0].x / ShareMethods.exceptNum, 0, temPs[0].y / ShareMethods.exceptNum));
        ds.Add(new Vector3(temPs[1].x / ShareMethods.exceptNum, 0, temPs[1].y / ShareMethods.exceptNum));
        ds.Add(new Vector3(temPs[2].x / ShareMethods.exceptNum, 0, temPs[2].y / ShareMethods.exceptNum));
        ds.Add(new Vector3(temPs[3].x / ShareMethods.exceptNum, 0, temPs[3].y / ShareMethods.exceptNum));
        // The winding test runs on the undivided 2D points. Dividing both axes by the same
        // exceptNum doesn't change the winding.
        if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(temPs)))
        {
            boLineObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            boLineObj.transform.localScale = new Vector3(1, -1, 1);
        }

        Vector2[] uvWs = new Vector2[ds.Count];
        int[] triangleWs = new int[6] { 0, 1, 2, 0, 2, 3 };

        uvWs[3] = new Vector2(0, 0);
        uvWs[2] = new Vector2(1, 0);
        uvWs[1] = new Vector2(1, 1);
        uvWs[0] = new Vector2(0, 1);

        // The UV layout, collider refresh and tiling match the 2D version, and tiling uses the
        // undivided distance.
        boLineObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh((ds.ToArray()), uvWs, triangleWs);
        if (boLineObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(boLineObj.GetComponent<BoxCollider>());
            boLineObj.AddComponent<BoxCollider>();
        }

        float mainTextureScaleU = (distance * ShareMethods.furnitureScale) / ShareMethods.boDaXianDefUVW;
        float mainTextureScaleV = 1f;
        float _uLen = 2;
        boLineObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(mainTextureScaleU
            / _uLen, mainTextureScaleV);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh end");
    }

    /// <summary>
    /// Places corner objects in 2D at the begin point of each wall. It only runs for an undeleted
    /// DTO whose AroundCornerURL is longer than five characters. Walls are taken as a ring, so wall
    /// 0's previous wall is the last one.
    /// </summary>
    public void createBoDaXianPointObj2D(BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianPointObj2D start");
        if (boDaXianDto != null && boDaXianDto.DeleteStatus == 0 && boDaXianDto.BoDaXianTex != null
            && !string.IsNullOrEmpty(boDaXianDto.BoDaXianTex.AroundCornerURL) && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
        {
            Products pr = CSencesController.Instance.fnGetProducts(boDaXianDto.BoDaXianTex.ProductID);
            BoDaXianWallDto prew = null;
            BoDaXianWallDto nw = null;

            for (int i = 0; i < boDaXianDto.BoDaXianWalls.Count; i++)
            {
                nw = boDaXianDto.BoDaXianWalls[i];
                if (i == 0)
                {
                    prew = boDaXianDto.BoDaXianWalls[boDaXianDto.BoDaXianWalls.Count - 1];
                }
                else
                {
                    prew = boDaXianDto.BoDaXianWalls[i - 1];
                }
                // A wall whose begin point isn't found is skipped. Its end point and the previous
                // wall's points are used without a null check.
                BoDaXianPointDto tempWBp = downloadAndCreateAssect.getBoDaXianPointDto(nw.BeginPointGUID, boDaXianDto);
                if (tempWBp == null)
                { continue; }

                BoDaXianPointDto tempWEp = downloadAndCreateAssect.getBoDaXianPointDto(nw.EndPointGUID, boDaXianDto);
                float _a1 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2((float)tempWBp.X, (float)tempWBp.Y),
                    new Vector2((float)tempWEp.X, (float)tempWEp.Y));

                BoDaXianPointDto tempWPrevWallBp = downloadAndCreateAssect.getBoDaXianPointDto(prew.BeginPointGUID, boDaXianDto);

                BoDaXianPointDto tempWPrevWallEp = downloadAndCreateAssect.getBoDaXianPointDto(prew.EndPointGUID, boDaXianDto);
                float _p1 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                    new Vector2((float)tempWPrevWallBp.X, (float)tempWPrevWallBp.Y),
                    new Vector2((float)tempWPrevWallEp.X, (float)tempWPrevWallEp.Y));

                // Absolute angles are compared, so direction is partly ignored. For example, 90
                // and 0 give 90, while -90 and 180 give -90, and both count as a corner.
                float _pj = Mathf.Abs(_a1) - Mathf.Abs(_p1);

                // Only differences within about one degree of ±90 or ±270 produce a corner. Any
                // other turn, including straight runs, takes the hide branch below.
                if (betweenTwoNumbers(_pj, 89, 91)
                    || betweenTwoNumbers(_pj, -91, -89)
                    || betweenTwoNumbers(_pj, 269, 271)
                    || betweenTwoNumbers(_pj, -271, -269)
                    )
                {
                    // Corner objects are named by the begin point GUID, so each point has at most
                    // one. An existing one is re-shown instead of rebuilt.
                    if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempWBp.GUID) == null)
                    {
                        GameObject tempWallP = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, nw.GUID);
                        GameObject boDaXianWallPoint = NGUITools.AddChild(GlobalObject.BoDaXianParent_2D, GlobalObject.boDaXianZhuanJiao);
                        boDaXianWallPoint.transform.parent = GlobalObject.BoDaXianParent_2D.transform;
                        boDaXianWallPoint.name = tempWBp.GUID;
                        // The corner sits at the point itself at z -16. The wall strips are placed
                        // at ShareMethods.default2DZNum instead.
                        boDaXianWallPoint.transform.localPosition = new Vector3((float)tempWBp.X, (float)tempWBp.Y, -16);
                        // The size uses the full Width / furnitureScale. This matches the strip's
                        // total thickness of two half-width offsets on either side of its line.
                        float _csize = (float)boDaXianDto.Width / ShareMethods.furnitureScale;
                        boDaXianWallPoint.transform.localScale = new Vector3(_csize,
                           _csize, _csize);

                        float toAngle = getCurrentCornerAngle(_a1, _p1);

                        // Y is fixed at 180 and Z is the angle from getCurrentCornerAngle plus
                        // 180.
                        boDaXianWallPoint.transform.localEulerAngles =
                            new Vector3(boDaXianWallPoint.transform.localEulerAngles.x,
                            180, toAngle + 180);

                        // A fresh Diffuse material replaces the prefab's material before the
                        // texture is requested. The download callback therefore works on a
                        // material owned by this object alone.
                        boDaXianWallPoint.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));

                        boDaXianWallPoint.AddComponent<FurnitureInfo3D>().boDaXianDto = boDaXianDto;

                        boDaXianWallPoint.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);

                        List<Vector2> _cacps = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(
                                       (float)boDaXianDto.Width / 10, (float)boDaXianDto.Width / 10,
                                       new Vector2((float)tempWBp.X, (float)tempWBp.Y), 0);
                        List<Vector2> _cacps2 = new List<Vector2>();
                        for (int j = 0; j < _cacps.Count; j++)
                        {
                            Vector2 tf = new Vector2(_cacps[j].x, _cacps[j].y);
                            _cacps2.Add(tf);
                        }

                        if (boDaXianDto.BoDaXianTex.AroundCornerURL != null &&
                        boDaXianDto.BoDaXianTex.AroundCornerURL != "" && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
                        {
                            addDownloadWallTextureGobj(boDaXianDto.BoDaXianTex.AroundCornerURL, boDaXianWallPoint);
                            // Unlike the wall strips, the corner request passes
                            // AroundCornerResourceSize as the size argument.
                            DownloadManage.downloadManage.downloadTestureAsset2(boDaXianDto.BoDaXianTex.AroundCornerURL,
                                boDaXianDto.BoDaXianTex.AroundCornerResourceSize, null,
                            0, null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadWallTextureCallBacks), boDaXianWallPoint, pr);

                        }
                    }
                    else
                    {
                        // A hidden corner from an earlier call is reactivated when the angle
                        // qualifies again.
                        GameObject tempWallP = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempWBp.GUID);

                        if (!tempWallP.activeSelf)
                        {
                            tempWallP.SetActive(true);
                        }
                    }

                }
                else
                {
                    // Corners are hidden rather than destroyed, so a later call can re-show them
                    // without another download.
                    if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempWBp.GUID) != null)
                    {
                        GameObject tempWallP = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempWBp.GUID);

                        if (tempWallP.activeSelf)
                        {
                            tempWallP.SetActive(false);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianPointObj2D end");
    }
}
