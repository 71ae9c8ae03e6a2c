/*
 * Turns a scanned line drawing's JSON into the program's point and wall layout, cleans up the
 * geometry, builds the 2D and room objects, and fits the 2D view to the image size. ReadOpenCVJson
 * runs a fixed series of passes over one ScanningDto: merge near points, snap coordinates, split
 * walls, drop duplicates, extend loose ends and fold straight joints. It then writes the result
 * into ShareMethods.currentProgramData and finishes with setCur2DDisplayScale when the image is
 * larger than the view. That method and the slider pair share curScaleSize and
 * GlobalObject.houseAnchor; the slider start re-parents the anchor under houseAnParent before any
 * scaling. Other methods reload a saved layout through a coroutine, refresh screenshot records,
 * compute per-vertex inset points of a polygon and record GUID pairs.
 */
using Dest.Math;
using LantaviaUnityShare;
using GaiaDrawingEnginee;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Linq;
using UGUI = UnityEngine.UI;
using ZXing.QrCode;
using ZXing;

/**
 * @description 生成3D房屋对象
 */
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// OpenCV json转换为户型数据
    /// </summary>
    /// <param name="jsonvalue">json字符串</param>
    public void ReadOpenCVJson(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson begin", false);
        // The flag is set before the null check, so it stays set even when no JSON arrives.
        isBeginFacsimileScanning = true;
        // Later code only appends to currentProgramData.PointList and WallList, so clearOpenCVData
        // runs first, before anything is added.
        clearOpenCVData();
        // Scaled image size, e.g. width 800 at scale 1.5 gives 1200; it is used to centre the
        // points and, at the end, to pick the view scale.
        float offsetX = facsimileImgWidth * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
        float offsetY = facsimileImgHeight * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
        float lossx;
        float lossy;
        if (jsonvalue != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue != null", false);
            ScanningDto scaningDto = JsonConvert.DeserializeObject<ScanningDto>(jsonvalue);

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList", false);
            // Pass 1 merges points closer than 20 units; the outer loop walks backward, so the
            // later point in the list survives and absorbs earlier neighbours.
            for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
            {
                ScanningPointDto p1 = scaningDto.PointList[i];
                if (p1.deleteStatus == 1)
                {
                    continue;
                }
                Vector2 a = new Vector2((float)p1.x, (float)p1.y);
                foreach (ScanningPointDto p2 in scaningDto.PointList)
                {
                    if (p2.gUID == p1.gUID)
                    {
                        continue;
                    }
                    if (p2.deleteStatus == 1)
                    {
                        continue;
                    }
                    Vector2 b = new Vector2((float)p2.x, (float)p2.y);
                    // Example: (100,100) and (110,105) are about 11.2 apart, so the second is
                    // folded into the first.
                    if (Mathf.Abs(Vector2.Distance(a, b)) < 20)
                    {
                        // Every wall end that referenced the absorbed point is moved to the
                        // survivor; a wall joining two merged points ends up with both ends equal,
                        // which the output loop later skips.
                        foreach (ScanningWallDto wallDto in scaningDto.WallList)
                        {
                            if (wallDto.BeginPointGUID == p2.gUID)
                            {
                                wallDto.BeginPointGUID = p1.gUID;
                            }
                            if (wallDto.EndPointGUID == p2.gUID)
                            {
                                wallDto.EndPointGUID = p1.gUID;
                            }
                        }
                        // The point is only flagged here, because removing it would break the
                        // foreach over the same list.
                        p2.deleteStatus = 1;
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 2", false);
            // Flagged points are dropped in a backward index loop, so each Remove does not shift
            // entries still to be visited.
            for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
            {
                ScanningPointDto p = scaningDto.PointList[i];
                if (p.deleteStatus == 1)
                {
                    scaningDto.PointList.Remove(p);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 3", false);
            // Pass 3 snaps coordinates: for every ordered pair, an x or y within 10 of another
            // point's value is copied over, e.g. x 106 becomes 100 when another point has x 100,
            // which squares up nearly straight walls.
            foreach (ScanningPointDto p1 in scaningDto.PointList)
            {
                foreach (ScanningPointDto p2 in scaningDto.PointList)
                {
                    if (p1 != p2)
                    {
                        if (Mathf.Abs((float)p1.x - (float)p2.x) < 10)
                        {
                            p2.x = p1.x;
                        }
                        if (Mathf.Abs((float)p1.y - (float)p2.y) < 10)
                        {
                            p2.y = p1.y;
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 4", false);
            // Pass 4 splits any wall that has another point lying on it into two walls meeting at
            // that point.
            foreach (ScanningPointDto p in scaningDto.PointList)
            {
                for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
                {
                    ScanningWallDto w = scaningDto.WallList[i];
                    // Walls that already end at this point cannot be split by it.
                    if (w.BeginPointGUID == p.gUID || w.EndPointGUID == p.gUID)
                    {
                        continue;
                    }
                    Vector2 a = new Vector2((float)p.x, (float)p.y);
                    ScanningPointDto bp = GetScanningPointDtoByGUID(scaningDto, w.BeginPointGUID);
                    ScanningPointDto ep = GetScanningPointDtoByGUID(scaningDto, w.EndPointGUID);
                    Vector2 b = new Vector2((float)bp.x, (float)bp.y);
                    Vector2 c = new Vector2((float)ep.x, (float)ep.y);
                    // The point must lie on the segment and be more than 10 from both ends, so a
                    // point sitting at a corner does not create a tiny wall.
                    if (shareMathD.CheckPointInSegment(b, c, a) && Mathf.Abs(Vector2.Distance(b, a)) > 10 && Mathf.Abs(Vector2.Distance(c, a)) > 10)
                    {
                        ScanningWallDto wallDto1 = new ScanningWallDto();
                        wallDto1.BeginPointGUID = w.BeginPointGUID;
                        wallDto1.EndPointGUID = p.gUID;
                        // New walls are appended past index i, so this backward loop does not
                        // revisit them for the same point; they end at p anyway.
                        scaningDto.WallList.Add(wallDto1);

                        ScanningWallDto wallDto2 = new ScanningWallDto();
                        wallDto2.BeginPointGUID = p.gUID;
                        wallDto2.EndPointGUID = w.EndPointGUID;
                        scaningDto.WallList.Add(wallDto2);
                        // Removing w only shifts entries above index i, so the walls still to be
                        // checked keep their positions.
                        scaningDto.WallList.Remove(w);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList", false);
            // Pass 5 removes repeated walls whose end GUIDs match in the same or reversed order,
            // keeping one wall of each such pair.
            for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
            {
                ScanningWallDto w1 = scaningDto.WallList[i];
                foreach (ScanningWallDto w2 in scaningDto.WallList)
                {
                    if (w1 != w2)
                    {
                        if (w2.BeginPointGUID == w1.BeginPointGUID && w2.EndPointGUID == w1.EndPointGUID)
                        {
                            scaningDto.WallList.Remove(w1);
                            // The break is needed: w1 was just removed from the list being
                            // enumerated, and going on with the foreach would throw.
                            break;
                        }
                        else if (w2.EndPointGUID == w1.BeginPointGUID && w2.BeginPointGUID == w1.EndPointGUID)
                        {
                            scaningDto.WallList.Remove(w1);
                            break;
                        }
                        else if (w2.BeginPointGUID == w1.EndPointGUID && w2.EndPointGUID == w1.BeginPointGUID)
                        {
                            scaningDto.WallList.Remove(w1);
                            break;

                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 1", false);
            // Pass 6 extends a wall whose end has no other wall, reaching to the nearest point
            // that lies ahead of that end on the wall's line.
            for (int i = scaningDto.WallList.Count - 1; i >= 0; i--)
            {
                ScanningWallDto w = scaningDto.WallList[i];
                // A count of 1 means only this wall uses that point, so that end is loose.
                int bUsedNum = GetScanningPointUsedWallNum(scaningDto, w.BeginPointGUID);
                int eUsedNum = GetScanningPointUsedWallNum(scaningDto, w.EndPointGUID);
                ScanningPointDto bp = GetScanningPointDtoByGUID(scaningDto, w.BeginPointGUID);
                ScanningPointDto ep = GetScanningPointDtoByGUID(scaningDto, w.EndPointGUID);
                Vector2 a = new Vector2((float)bp.x, (float)bp.y);
                Vector2 b = new Vector2((float)ep.x, (float)ep.y);
                if (bUsedNum == 1)
                {
                    bool tailStatus = true;
                    float tailDistance = 0f;
                    ScanningPointDto tailP = null;
                    foreach (ScanningPointDto p in scaningDto.PointList)
                    {
                        if (p.gUID == w.BeginPointGUID || p.gUID == w.EndPointGUID)
                        {
                            continue;
                        }
                        Vector2 c = new Vector2((float)p.x, (float)p.y);
                        // c must be on the line through b and a and nearer to a than to b, i.e. on
                        // a's side. Example: a=(0,0), b=(200,0), c=(-100,0): 300 > 100, so c
                        // qualifies.
                        if (shareMathD.isPointOnSegmentOrLine(b, a, c) && Vector2.Distance(b, c) > Vector2.Distance(a, c))
                        {
                            // tailStatus marks the first match; after that only a nearer point
                            // replaces it, so tailP ends as the closest candidate to a.
                            if (tailStatus)
                            {
                                tailStatus = false;
                                tailP = p;
                                tailDistance = Vector2.Distance(a, c);
                            }
                            else
                            {
                                if (Vector2.Distance(a, c) < tailDistance)
                                {
                                    tailP = p;
                                    tailDistance = Vector2.Distance(a, c);
                                }
                            }
                        }
                    }
                    // Only gaps shorter than 150 are bridged; in the example, 100 is bridged, but
                    // a point at (-200,0) would not be.
                    if (tailP != null && tailDistance < 150f)
                    {
                        ScanningWallDto wallDto = new ScanningWallDto();
                        wallDto.BeginPointGUID = tailP.gUID;
                        wallDto.EndPointGUID = w.BeginPointGUID;
                        // The new wall runs from the found point to the loose begin point and is
                        // appended past index i, so this backward loop does not check it again.
                        scaningDto.WallList.Add(wallDto);
                    }
                }

                // Same search mirrored for the end point: candidates lie beyond b, and the new
                // wall runs from the wall's end to the found point.
                if (eUsedNum == 1)
                {
                    bool tailStatus = true;
                    float tailDistance = 0f;
                    ScanningPointDto tailP = null;
                    foreach (ScanningPointDto p in scaningDto.PointList)
                    {
                        if (p.gUID == w.BeginPointGUID || p.gUID == w.EndPointGUID)
                        {
                            continue;
                        }
                        Vector2 c = new Vector2((float)p.x, (float)p.y);
                        if (shareMathD.isPointOnSegmentOrLine(a, b, c) && Vector2.Distance(a, c) > Vector2.Distance(b, c))
                        {
                            if (tailStatus)
                            {
                                tailStatus = false;
                                tailP = p;
                                tailDistance = Vector2.Distance(b, c);
                            }
                            else
                            {
                                if (Vector2.Distance(b, c) < tailDistance)
                                {
                                    tailP = p;
                                    tailDistance = Vector2.Distance(b, c);
                                }
                            }
                        }
                    }
                    if (tailP != null && tailDistance < 150f)
                    {
                        ScanningWallDto wallDto = new ScanningWallDto();
                        wallDto.BeginPointGUID = w.EndPointGUID;
                        wallDto.EndPointGUID = tailP.gUID;
                        scaningDto.WallList.Add(wallDto);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 2", false);
            // Pass 7 removes a point shared by exactly two walls when the three points are in
            // line, replacing both walls by one straight wall.
            for (int i = scaningDto.PointList.Count - 1; i >= 0; i--)
            {
                ScanningPointDto p = scaningDto.PointList[i];
                if (p == null)
                {
                    continue;
                }
                if (GetScanningPointUsedWallNum(scaningDto, p.gUID) == 2)
                {
                    // The count check and the list come from separate lookups, so the list is
                    // checked again before its first two entries are used.
                    List<ScanningWallDto> wLs = GetScanningPointUsedWall(scaningDto, p.gUID);
                    if (wLs == null)
                    {
                        continue;
                    }
                    if (wLs.Count < 2)
                    {
                        continue;
                    }
                    ScanningWallDto w1 = wLs[0];
                    ScanningWallDto w2 = wLs[1];
                    ScanningPointDto p1 = null;
                    ScanningPointDto p2 = null;
                    if (w1 != null && w2 != null)
                    {
                        // The other end of each wall is whichever GUID is not p's, whatever the
                        // wall's direction.
                        if (w1.BeginPointGUID == p.gUID)
                        {
                            p1 = GetScanningPointDtoByGUID(scaningDto, w1.EndPointGUID);
                        }
                        else
                        {
                            p1 = GetScanningPointDtoByGUID(scaningDto, w1.BeginPointGUID);
                        }
                        if (w2.BeginPointGUID == p.gUID)
                        {
                            p2 = GetScanningPointDtoByGUID(scaningDto, w2.EndPointGUID);
                        }
                        else
                        {
                            p2 = GetScanningPointDtoByGUID(scaningDto, w2.BeginPointGUID);
                        }

                        if (p1 != null && p2 != null)
                        {
                            Vector2 c = new Vector2((float)p.x, (float)p.y);
                            Vector2 a = new Vector2((float)p1.x, (float)p1.y);
                            Vector2 b = new Vector2((float)p2.x, (float)p2.y);
                            // c is tested as the middle of a and b; when in line, p and both walls
                            // go and one wall p1 to p2 replaces them.
                            if (shareMathD.ThreePointInLine(a, c, b))
                            {
                                // Removing p at index i in this backward loop leaves the points
                                // still to visit at their positions.
                                scaningDto.PointList.Remove(p);
                                scaningDto.WallList.Remove(w1);
                                scaningDto.WallList.Remove(w2);
                                ScanningWallDto wall = new ScanningWallDto();
                                wall.BeginPointGUID = p1.gUID;
                                wall.EndPointGUID = p2.gUID;
                                scaningDto.WallList.Add(wall);
                            }
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create json", false);
            // Points are shifted so the image centre becomes the origin, and y is negated.
            // Example: offsetX 800, offsetY 600, point (100,100) becomes (-300, 200).
            foreach (ScanningPointDto p in scaningDto.PointList)
            {
                RoomPointDto pr = new RoomPointDto();
                pr.gUID = p.gUID;
                // With a zero offset (no image size or zero scale) the coordinates are only copied
                // and y negated.
                if (offsetX != 0f)
                {
                    pr.x = p.x - offsetX / 2;
                }
                else
                {
                    pr.x = p.x;
                }
                if (offsetY != 0f)
                {
                    pr.y = -(p.y - offsetY / 2);
                }
                else
                {
                    pr.y = -p.y;
                }
                ShareMethods.currentProgramData.PointList.Add(pr);
            }

            foreach (ScanningWallDto w in scaningDto.WallList)
            {
                // Walls whose ends were merged into one point have zero length and are not written
                // out.
                if (w.BeginPointGUID == w.EndPointGUID)
                    continue;
                RoomWallDto wr = new RoomWallDto();
                // Each written wall gets a fresh GUID and the shared default thickness; scan walls
                // carry only endpoint GUIDs.
                wr.gUID = System.Guid.NewGuid().ToString();
                wr.BeginPointGUID = w.BeginPointGUID;
                wr.EndPointGUID = w.EndPointGUID;
                wr.DeleteStatus = 0;
                wr.thickness = ShareMethods.lineWidth;
                ShareMethods.currentProgramData.WallList.Add(wr);
            }

        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue === null", false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson set go3DBtn", false);
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create room", false);

        // Scene objects are built only when both points and walls exist; the later calls still
        // run, so a null or empty scan still saves and rebuilds from whatever data is current.
        if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
        {
            foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
            {
                Vector3 a = new Vector3((float)p.x, (float)p.y, (float)0);
                // Each point is placed at its layout x, y with z 0 before all walls are reloaded
                // from the same wall list.
                DrawHouseImage.current.CreatePointGObj(p, a, true);
            }
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        }

        ShareMethods.shareMethods.writeCurHouseLayoutData();
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        CUserInterface.fnSetLoading("0");
        // Fit ratios against a 1024 by 768 view; a zero offset gives float infinity here rather
        // than an exception, so no scaling follows.
        lossx = 1024f / offsetX;
        lossy = 768f / offsetY;
        // The view is rescaled only when the image exceeds the view both ways; the smaller ratio
        // is taken so everything fits. Example: offsets 2048 and 1024 give 0.5 and 0.75, so 0.5.
        if (lossx < 1 && lossy < 1)
        {
            float setScale = 1f;
            if (lossx < lossy)
            {
                setScale = lossx;
            }
            else
            {
                setScale = lossy;
            }
            //比例不小于最小缩放比例
            if (setScale < PlatformDefaultValue.minScaleSize)
            {
                setScale = PlatformDefaultValue.minScaleSize;
            }
            // Stored first, then applied through setCur2DDisplayScale.
            curScaleSize = setScale;
            setCur2DDisplayScale(curScaleSize);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson end", false);
    }
    /**
    * @description 设置2D显示户型比例
    * @param setScale 设置的比例大小
    */
    public void setCur2DDisplayScale(float setScale)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  start", false);
        // Scales the whole house anchor uniformly, then scales wall length labels by the inverse
        // so text keeps its screen size, e.g. scale 0.5 gives labels 2, net 1.
        curScaleSize = setScale;
        GlobalObject.houseAnchor.transform.localScale = new Vector3(setScale, setScale, setScale);
        float targetLabelScale = 1f / setScale;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject go = GlobalObject.lines.transform.GetChild(i).gameObject;
            // Selection-state children and inactive lines have no length label to resize.
            if (go.name == "wall_choosestate" || !go.activeSelf || go.name == "ChooesWallState")
            {
                continue;
            }
            // Each line object is expected to hold a child named Sprite_B with a UILabel beneath
            // it.
            UILabel curLabel = go.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
            // A negative y scale marks a mirrored label; the sign is kept so the label stays
            // mirrored at the new size.
            if (curLabel.transform.localScale.y < 0)
            {
                curLabel.transform.localScale = new Vector3(targetLabelScale, -targetLabelScale, targetLabelScale);
            }
            else
            {
                curLabel.transform.localScale = new Vector3(targetLabelScale, targetLabelScale, targetLabelScale);
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  1", false);
        // Room walls from the drawing result carry their own 2D objects and labels, found by wall
        // GUID and resized the same way.
        List<GaiaRoom> roomLs = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
        if (roomLs != null)
        {
            if (roomLs.Count > 0)
            {
                foreach (GaiaRoom room in roomLs)
                {
                    // currentClickRoomGUID is overwritten for each room, so after the loop it
                    // holds the last room's GUID.
                    ShareMethods.currentClickRoomGUID = room.GUID;
                    List<GaiaWall> wallLs = room.GetWalls();
                    foreach (GaiaWall wall in wallLs)
                    {
                        if (wall.isSetted)
                        {
                            GameObject wall2DGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(wall.GUID);
                            if (wall2DGObj != null)
                            {
                                UILabel curLabel = wall2DGObj.GetComponentInChildren<UILabel>();
                                if (curLabel != null)
                                {
                                    curLabel.transform.localScale = new Vector3(targetLabelScale, targetLabelScale, targetLabelScale);
                                    // numScale keeps the latest label scale.
                                    drawRoomScript.numScale = targetLabelScale;
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  2", false);
        // The anchor's local position is reset to zero after scaling.
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  end", false);
        // Inner-wall display is rescaled last with the same value.
        WallWithinController.current.setWallWithinDisplayScale(setScale);
    }

    /// <summary>
    /// 拖拽户型缩放设置开始状态
    /// </summary>
    /// <param name="setScale">缩放值</param>
    public void SlidersetCur2DDisplayScalebegin(float setScale)
    {
        // Casts a ray from the screen centre through the 2D camera; houseAnParent moves to each
        // hit in turn, so the last hit in the returned array decides the pivot.
        foreach (RaycastHit raycastHit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2), GlobalObject.camera2D), float.PositiveInfinity))
        {
            houseAnParent.position = raycastHit.point;
        }
        // houseAnParent takes the anchor's current scale before the anchor is parented to it;
        // Unity keeps the anchor's world pose on re-parenting, so nothing jumps.
        houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;
        GlobalObject.houseAnchor.transform.parent = houseAnParent;
        curScaleSize = setScale;
        // With the anchor under houseAnParent, setCurHouseAnParentScale is called after
        // curScaleSize is updated, and scaling the parent zooms around the screen-centre point.
        setCurHouseAnParentScale();
    }

    /// <summary>
    /// 拖动缩放设置完成状态
    /// </summary>
    public void SlidersetCur2DDisplayScaleEnd()
    {
        // Every reference is checked first, so the call is a no-op before the 2D camera exists.
        if (houseParent != null && GlobalObject.camera2D != null && GlobalObject.camera2D.transform != null)
        {
            // houseParent is placed under the 2D camera's transform when the drag ends.
            houseParent.transform.parent = GlobalObject.camera2D.transform;
        }
    }
    private void refreshImageData()
    {
        ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  start", false);
        // Copies the latest screenshot data into the house's saved texture records, matching them
        // by gUID.
        List<D3ProductScreenshotRelationshipDto> imageDto = CSencesController.Instance.fnGetHouseImageByHouseGUID(ShareMethods.currentProgramData.gUID);
        if (imageDto.Count > 0 && ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            foreach (D3ProductScreenshotRelationshipDto imageData in ShareMethods.currentProgramData.solutionTextures)
            {
                foreach (D3ProductScreenshotRelationshipDto d3img in imageDto)
                {
                    // Only the first record with the same gUID is used, because of the break
                    // below.
                    if (d3img.gUID == imageData.gUID)
                    {
                        // Empty URLs from the service never overwrite stored ones; a download URL
                        // fills both downLoadUrl and downLoadAllUrl.
                        if (!String.IsNullOrEmpty(d3img.downLoadUrl))
                        {
                            imageData.downLoadUrl = d3img.downLoadUrl;
                            imageData.downLoadAllUrl = d3img.downLoadUrl;
                        }
                        if (!String.IsNullOrEmpty(d3img.SmallImageUrl))
                        {
                            imageData.SmallImageUrl = d3img.SmallImageUrl;
                        }
                        imageData.Type = d3img.Type;
                        imageData.isMainPhoto = d3img.isMainPhoto;
                        // A main photo also sets the house's main image and thumbnail names from
                        // the record's merged values.
                        if (imageData.isMainPhoto)
                        {
                            ShareMethods.currentProgramData.MainImageFullName = imageData.downLoadAllUrl;
                            ShareMethods.currentProgramData.MainSmallImageFullName = imageData.SmallImageUrl;
                        }

                        // A progress of 0 is not copied, so a stored progress is not reset to
                        // zero.
                        if (d3img.CloudRenderProgress > 0)
                        {
                            imageData.CloudRenderProgress = d3img.CloudRenderProgress;
                        }
                        break;
                    }
                }
            }
        }
        // The fetched list is emptied and the local reference dropped once copying is done.
        imageDto.Clear();
        imageDto = null;
        ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  end", false);
    }

    /// <summary>
    /// 读取Sample-Room/Solution.json数据，并创建户型对象
    /// </summary>
    /// <param name="jsonvalue"></param>
    /// <param name="isDeleteLog"></param>
    public void setHouseJsonToU3D(string jsonvalue, bool isDeleteLog)
    {
        // The mobile tip panel's language is refreshed only on iOS and Android.
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            MobileUIManager.GetWindow<MobileTipPanel>().changeUILanguage();
        }
        // Wall marking is reset to centre-line mode before any layout is read.
        wallMarkingLineType = WallMarkingLine.CenterWall;
        mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CallerStartTime);
        ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  start jsonvalue = " + jsonvalue + " isDeleteLog" + isDeleteLog.ToString(), true);
        // NaN.0 and -Infinity.0 are not JSON numbers; they are turned into 0 before deserialising.
        jsonvalue = jsonvalue.Replace("NaN.0", "0");
        jsonvalue = jsonvalue.Replace("-Infinity.0", "0");
        mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckOne);
        try
        {
            mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckTwo);
            PlayU3DData playU3DData = JsonConvert.DeserializeObject<PlayU3DData>(jsonvalue);
            // On Windows the existing isOpenSolutionLibrary value is kept; other devices take it
            // from the payload.
            if (ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                ShareMethods.isOpenSolutionLibrary = playU3DData.isOpenSolutionLibrary;
            }
            if (ShareMethods.isOpenSolutionLibrary)
            {
                CSencesController.Instance.IsLock2Dand3D = true;
            }
            // The coroutine runs up to its first yield here and the rest later, so the success log
            // means only that reading started; failures after a yield are not caught by this try.
            readJsonCoroutine = StartCoroutine(CurrentProgramDataJsonToObject(playU3DData, isDeleteLog, true));
            mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckThree, "样板间读取成功");
            ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  样板间读取成功", true);

        }
        catch (Exception e)
        {
            // On any parse or start failure the user sees a toast, and a minimal payload with
            // empty solution data and ID 0 is loaded, so the scene still starts.
            mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckTwo);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("样板间读取失败 : " + e.Message);
            PlayU3DData playU3DData = JsonConvert.DeserializeObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");
            readJsonCoroutine = StartCoroutine(CurrentProgramDataJsonToObject(playU3DData, isDeleteLog, true));
            mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CheckThree, "样板间读取失败 : " + e.Message + " jsonValue = " + jsonvalue);
            ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  样板间读取失败: " + e.Message, true);
        }
        mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.EndTime);
        mySendLogController.createU3DOpenHouseJsonLog(sendLogCheckNum.CallerEndTime);
        ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  end", true);
    }

    /// <summary>
    /// 获取改正后墙体的中心点
    /// </summary>
    /// <param name="tempV2s"></param>
    /// <param name="polygon"></param>
    /// <returns></returns>
    private List<Vector2> GetInteriorWallPointByRoomAndPoint(List<Vector2> tempV2s, out Polygon2 polygon)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  start", false);
        // For each vertex of a closed outline, finds the point where the two neighbouring edges,
        // moved to the polygon's inside, cross.
        List<Vector2> ints = new List<Vector2>();
        polygon = null;
        // With fewer than 3 points there is no polygon; the input list itself is returned and
        // polygon stays null.
        if (tempV2s.Count >= 3)
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  1", false);
            // The polygon is built from the vertices, and its edges are updated before any
            // containment test.
            polygon = new Polygon2(tempV2s.ToArray());
            for (int i = 0; i < tempV2s.Count; i++)
            {
                polygon[i] = new Vector2(tempV2s[i].x, tempV2s[i].y);
            }
            polygon.UpdateEdges();
            for (int i = 0; i < tempV2s.Count; i++)
            {
                Vector2 p3 = tempV2s[i];
                Vector2 p2 = Vector2.zero;
                Vector2 p4 = Vector2.zero;
                // Neighbours wrap around: vertex 0 uses the last point as its previous one, and
                // the last vertex uses point 0 as its next one.
                if (i == 0)
                {
                    p2 = tempV2s[tempV2s.Count - 1];
                    p4 = tempV2s[i + 1];
                }
                else if (i == tempV2s.Count - 1)
                {
                    p2 = tempV2s[i - 1];
                    p4 = tempV2s[0];
                }
                else
                {
                    p2 = tempV2s[i - 1];
                    p4 = tempV2s[i + 1];
                }
                // getp is called with 5 and its four results are used as two segments, indices 0
                // to 1 and 2 to 3; the midpoint of each shows which one lies inside the polygon.
                Vector2[] p23 = shareMathD.getp(p2, p3, 5);
                Vector2 p231 = shareMathD.GetCenterPoint(p23[0], p23[1]);
                Vector2 p232 = shareMathD.GetCenterPoint(p23[2], p23[3]);
                bool b23 = polygon.ContainsSimple(p231);
                bool b232 = polygon.ContainsSimple(p232);

                Vector2[] p34 = shareMathD.getp(p3, p4, 5);
                Vector2 p341 = shareMathD.GetCenterPoint(p34[0], p34[1]);
                Vector2 p342 = shareMathD.GetCenterPoint(p34[2], p34[3]);
                bool b34 = polygon.ContainsSimple(p341);
                bool b342 = polygon.ContainsSimple(p342);
                // The first pairing with both midpoints inside wins; a vertex where no pairing
                // qualifies adds nothing, so the result can be shorter than the input.
                if (b23 && b34)
                {
                    Vector2 p = shareMathD.GetSegmentIntersection(p23[0], p23[1], p34[0], p34[1]);
                    ints.Add(p);
                }
                else if (b23 && b342)
                {
                    Vector2 p = shareMathD.GetSegmentIntersection(p23[0], p23[1], p34[2], p34[3]);
                    ints.Add(p);
                }
                else if (b232 && b34)
                {
                    Vector2 p = shareMathD.GetSegmentIntersection(p23[2], p23[3], p34[0], p34[1]);
                    ints.Add(p);
                }
                else if (b232 && b342)
                {
                    Vector2 p = shareMathD.GetSegmentIntersection(p23[2], p23[3], p34[2], p34[3]);
                    ints.Add(p);
                }
            }
            return ints;
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetInteriorWallPointByRoomAndPoint  2", false);
            return tempV2s;
        }
    }

    /// <summary>
    /// 记录转换的guid
    /// </summary>
    /// <param name="originalGUID"></param>
    /// <param name="gaiaGUID"></param>
    private void addTransformationGUID(string originalGUID, string gaiaGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  start", false);
        // Appends one pair of original and new GUIDs to transformationGUIDs; nothing checks for an
        // existing entry, so repeated calls add repeated pairs.
        TransformationHouseLayoutData tData = new TransformationHouseLayoutData();
        tData.originalGUID = originalGUID;
        tData.gaiaNewGUID = gaiaGUID;
        transformationGUIDs.Add(tData);
        ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  end", false);
    }



}
