/*
 * Rebuilds one wall face quad to the room height, lowered by any matching YaoXian entry. It then
 * reapplies colour, texture tiling and offset to that face, its panding children and the
 * MaskBorder objects of its doors, windows and holes, and re-creates the custom images placed on
 * it. Separately, it collects the openings on a wall: GaiaWall attachments sorted by their
 * distance from the wall start and, for a RoomWallDto face, vertical point columns that cut the
 * band between a bottom and a top height around each opening. The column builder calls
 * returnLengthHeightMarginFlootByMyDoorWinInWall for every size and height, so filtering, edges
 * and point heights all use the same scaling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;
using System.Linq;
using Random = UnityEngine.Random;
public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 重组单面墙格物
    /// </summary>
    public void ModificationSingleMesh(GameObject meshObj, RoomWallDto _wall, GameObject meshObjOther)
    {
        GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh start  ");
        // Only the first four vertices are used below, so the face is treated as a quad whose
        // vertices 0 to 3 are its corners; the rebuilt mesh is later passed back to
        // Create3DWallMesh together with this same object.
        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;   //获取组件
        List<Vector3> pointPositionList = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            pointPositionList.Add(mesh.vertices[i]);
        }

        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid); //获取房间
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 1  ");
        // Starts from the full room height; the YaoXian loop below can only lower this value,
        // never raise it.
        float houseHeight = ShareMethods.returnRoomHeight(currentRoom);
        if (_wall.YaoXianList.Count > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 2  ");
            foreach (var yaoxian in _wall.YaoXianList)
            {
                if (yaoxian != null && yaoxian.DeleteStatus != 1) 
                {
                    // The part of the face name after the first underscore is matched
                    // case-insensitively, so a face named WallMesh_A matches entries whose
                    // WallMeshName is "a" or "A"; a name without an underscore would make the
                    // index 1 lookup throw.
                    if (meshObj.name.Split('_')[1].ToLower() == yaoxian.WallMeshName.ToLower())
                    {
                        // MarginFloor is scaled by exceptNum and furnitureScale into scene units,
                        // and the smallest value wins. For example, a room height of 2.8 with
                        // matching entries that scale to 1.2 and 0.9 ends at 0.9.
                        if (houseHeight > (yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale))
                        {
                            houseHeight = (float)yaoxian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 3  ");

        // Vertices with y above zero form the top edge and are moved to the new height; the bottom
        // edge at y zero or below keeps its position, so the face is stretched or shrunk only
        // upward.
        for (int i = 0; i < pointPositionList.Count; i++)
        {
            if (pointPositionList[i].y > 0)
            {
                pointPositionList[i] = new Vector3(pointPositionList[i].x, houseHeight, pointPositionList[i].z);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 4  ");
        // The rebuilt mesh keeps the original name and parent, so the name checks and the panding
        // lookups on the parent below still find the same objects.
        Create3DWallMesh(meshObj.transform.parent.gameObject, meshObj.name, pointPositionList, false, meshObj);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 18  ");
        if (meshObj.name.Contains("WallMesh_A"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 19  ");
            // A texture ID that is null, empty, the text "null" or zero means the face has no
            // texture, so the colour is applied as the default material instead; any other value
            // must be an integer or int.Parse throws.
            if (_wall.WallmeshATextureID == null || _wall.WallmeshATextureID == "" || _wall.WallmeshATextureID.ToLower() == "null" 
                || _wall.WallmeshATextureID.Length <= 0 || int.Parse(_wall.WallmeshATextureID) == 0)
            {
                // Without a usable colour string the face keeps its current material; the texture
                // tiling below still runs either way.
                if (!string.IsNullOrEmpty(_wall.WallmeshAcolor) && _wall.WallmeshAcolor.ToLower() != "null" && _wall.WallmeshAcolor.Length > 0)
                {
                    setWallDefMat(meshObj, _wall.WallmeshAcolor);
                }
            }
            // TexSize is read as "width_height" and TexOffset as "x_y"; an empty offset leaves
            // both offsets at zero, and both parts of each string must be present and numeric.
            string[] splitTexSize = _wall.WallMeshATex.TexSize.Split('_');
            float floatTexOffsetX = 0;
            float floatTexOffsetY = 0;
            if (!string.IsNullOrEmpty(_wall.WallMeshATex.TexOffset))
            {
                string[] splitTexOffset = _wall.WallMeshATex.TexOffset.Split('_');
                floatTexOffsetX = float.Parse(splitTexOffset[0]);
                floatTexOffsetY = float.Parse(splitTexOffset[1]);
            }
            // The face UVs are recomputed from the texture tile size, the possibly lowered height
            // and the offsets, so the tiling follows the new geometry.
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(splitTexSize[0]), (float)Convert.ToDouble(splitTexSize[1]), (float)houseHeight,
               floatTexOffsetX,floatTexOffsetY);
            // Mask borders around openings are retiled only while the room that owns side A is the
            // currently clicked room; otherwise they keep their earlier UVs.
            if (ShareMethods.currentClickRoomGUID == _wall.WallmeshARoomGuid)
            {
                setWallDoorWinHoleMaskborderUV(_wall, (float)Convert.ToDouble(splitTexSize[0]), (float)Convert.ToDouble(splitTexSize[1]), (float)houseHeight,
               floatTexOffsetX, floatTexOffsetY);
            }
            // Every child of the wall object whose name contains "wallmesh_a_panding" gets the
            // same tile size, height and offset as the face, so its texture lines up with the
            // face.
            var mesh_A_pandingObjs = ShareMethods.GetSubGameObjectsBySubName(meshObj.transform.parent.gameObject, "wallmesh_a_panding");
            foreach (var wallmesh_a_panding in mesh_A_pandingObjs)
            {
                if (wallmesh_a_panding != null)
                {
                    ShareMethods.AccordingLengWidthRefreshMesh(wallmesh_a_panding, (float)Convert.ToDouble(splitTexSize[0]), (float)Convert.ToDouble(splitTexSize[1]), (float)houseHeight
                        , floatTexOffsetX, floatTexOffsetY);
                }
            }
        }
        else if (meshObj.name.Contains("WallMesh_B"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 20  ");
            // Side B mirrors the side A branch, reading the B texture ID, colour, TexSize,
            // TexOffset and room GUID, and the children named "wallmesh_b_panding".
            if (_wall.WallmeshBTextureID == null || _wall.WallmeshBTextureID == "" || _wall.WallmeshBTextureID.ToLower() == "null" 
                || _wall.WallmeshBTextureID.Length <= 0 || int.Parse(_wall.WallmeshBTextureID) == 0)
            {
                if (!string.IsNullOrEmpty(_wall.WallmeshBcolor) && _wall.WallmeshBcolor.ToLower() != "null" && _wall.WallmeshBcolor.Length > 0)
                {
                    setWallDefMat(meshObj, _wall.WallmeshBcolor);
                }
            }
            string[] splitTexSize = _wall.WallMeshBTex.TexSize.Split('_');
            float floatTexOffsetX = 0;
            float floatTexOffsetY = 0;
            if (!string.IsNullOrEmpty(_wall.WallMeshBTex.TexOffset))
            {
                string[] splitTexOffset = _wall.WallMeshBTex.TexOffset.Split('_');
                floatTexOffsetX = float.Parse(splitTexOffset[0]);
                floatTexOffsetY = float.Parse(splitTexOffset[1]);
            }
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(splitTexSize[0]), (float)Convert.ToDouble(splitTexSize[1]), (float)houseHeight,
               floatTexOffsetX, floatTexOffsetY);
            if (ShareMethods.currentClickRoomGUID == _wall.WallmeshBRoomGuid)
            {
                setWallDoorWinHoleMaskborderUV(_wall, (float)Convert.ToDouble(splitTexSize[0]), (float)Convert.ToDouble(splitTexSize[1]), (float)houseHeight,
               floatTexOffsetX, floatTexOffsetY);
            }
            var mesh_B_pandingObjs = ShareMethods.GetSubGameObjectsBySubName(meshObj.transform.parent.gameObject, "wallmesh_b_panding");
            foreach (var wallmesh_b_panding in mesh_B_pandingObjs)
            {
                if (wallmesh_b_panding != null)
                {
                    ShareMethods.AccordingLengWidthRefreshMesh(wallmesh_b_panding, (float)Convert.ToDouble(splitTexSize[0]), (float)Convert.ToDouble(splitTexSize[1]), (float)houseHeight
                        , floatTexOffsetX, floatTexOffsetY);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 21  ");
        // Rebuilding the mesh affects any custom image on this face, so each active image (State
        // not 1) whose WallGUID appears in the parent's name and whose WallMeshName appears in the
        // face name is re-created through a coroutine.
        foreach(var customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage.State != 1)
            {
                if (meshObj.transform.parent.name.Contains(customImage.WallGUID) && meshObj.name.Contains(customImage.WallMeshName))
                {
                    StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh end  ");

    }

    /// <summary>
    /// Applies the wall face's texture tiling to the MaskBorder child of every door, window and
    /// hole on the wall that is not deleted (DeleteStatus not 1). Openings without a 3D object or
    /// without a MaskBorder child are skipped quietly. All three opening kinds are handled the same
    /// way, so their borders share the wall's tile size, height and offsets.
    /// </summary>
    public void setWallDoorWinHoleMaskborderUV(RoomWallDto _wall, float width, float height, float houseHeight, float offsetX = 0, float offsetY = 0)
    {
        foreach (RoomWallDoorDto w in _wall.WallDoorList)
        {
            if (w != null && w.DeleteStatus != 1)
            {
                GameObject g = ShareMethods.GetWinAndDoor3DGObj(w.gUID, _wall.gUID);
                if (g != null)
                {
                    GameObject maskborder = ShareMethods.GetSubGameObjectBySubName(g, "MaskBorder");
                    if (maskborder != null)
                    {
                        ShareMethods.AccordingLengWidthRefreshMesh(maskborder, width, height, houseHeight, offsetX, offsetY);
                    }
                }
            }
        }
        foreach (RoomWallWindowDto w in _wall.WallWindowList)
        {
            if (w != null && w.DeleteStatus != 1)
            {
                GameObject g = ShareMethods.GetWinAndDoor3DGObj(w.gUID, _wall.gUID);
                if (g != null)
                {
                    GameObject maskborder = ShareMethods.GetSubGameObjectBySubName(g, "MaskBorder");
                    if (maskborder != null)
                    {
                        ShareMethods.AccordingLengWidthRefreshMesh(maskborder, width, height, houseHeight, offsetX, offsetY);
                    }
                }
            }
        }
        foreach (RoomWallHoleDto w in _wall.WallHoleList)
        {
            if (w != null && w.DeleteStatus != 1)
            {
                GameObject g = ShareMethods.GetWinAndDoor3DGObj(w.gUID, _wall.gUID);
                if (g != null)
                {
                    GameObject maskborder = ShareMethods.GetSubGameObjectBySubName(g, "MaskBorder");
                    if (maskborder != null)
                    {
                        ShareMethods.AccordingLengWidthRefreshMesh(maskborder, width, height, houseHeight, offsetX, offsetY);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据墙找到墙上门窗的列表
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="doorWinInWall"></param>
    public void GetDoorWinListByGaiaWall(GaiaWall _wall ,out List<MyDoorWinInWall> doorWinInWall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetDoorWinListByGaiaWall start");
        // The out list is always created first, so callers get an empty list rather than null when
        // the wall is null or has no attachments.
        doorWinInWall = new List<MyDoorWinInWall>();
        if (_wall == null)
        {
            return;
        }
        // Normal double-face attachments take precedence; the single LWinB attachment is used only
        // when that list is null or empty.
        if (_wall.GetDoubleFaceAttachments() != null && _wall.GetDoubleFaceAttachments().Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetDoorWinListByGaiaWall 1");
            foreach (var p in _wall.GetDoubleFaceAttachments())
            {
                MyDoorWinInWall d = new MyDoorWinInWall();
                d.doubleFaceAttachment = p;
                
                // marginLeft holds the attachment's distance from the wall start and is used only
                // to sort. An L bay window uses half its specified length, and attachments on
                // neither face of this wall keep marginLeft at its default.
                if (p.Type == Attachment.AttachmentType.LBayWindow)
                {
                    d.marginLeft = p.Specification.Length / 2f;
                }
                else if (p.AttachedWallFaceGUID == _wall.GUID && _wall.StartingPoint != null)
                {
                    // The attachment is found by GUID among all children of the 2D drawing parent.
                    // Its local x and y are measured against the wall start's x and z, so the 2D
                    // drawing's y axis stands for the wall's z.
                    GameObject attachment3DObj = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, p.GUID);
                    var p2 = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                    var p3 = new Vector2(attachment3DObj.transform.localPosition.x, attachment3DObj.transform.localPosition.y);
                    d.marginLeft = Vector2.Distance(p2, p3);
                }
                else if (p.AttachedWallBackGUID == _wall.GUID && _wall.StartingPoint != null)
                {
                    GameObject attachment3DObj = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, p.GUID);
                    var p2 = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                    var p3 = new Vector2(attachment3DObj.transform.localPosition.x, attachment3DObj.transform.localPosition.y);
                    d.marginLeft = Vector2.Distance(p2, p3);
                }
                doorWinInWall.Add(d);
            }
        }
        else if (_wall.GetLWinBDoubleFaceAttachments() != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("GetDoorWinListByGaiaWall 2  ");
            MyDoorWinInWall d = new MyDoorWinInWall();
            d.doubleFaceAttachment = _wall.GetLWinBDoubleFaceAttachments();
            d.marginLeft = _wall.GetLWinBDoubleFaceAttachments().LWinBSpecification.Length / 2f;
            doorWinInWall.Add(d);
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetDoorWinListByGaiaWall 3  ");
        // Exchange sort into ascending marginLeft; null entries are skipped and not moved. For
        // example, margins 3, 1, 2 become 1, 3, 2 after the first pass and then 1, 2, 3.
        for (int i =0;i< doorWinInWall.Count;i++)
        {
            if (doorWinInWall[i] != null)
            {
                for (int j = i+1; j < doorWinInWall.Count; j++)
                {
                    if (doorWinInWall[j] != null)
                    {
                        if (doorWinInWall[i].marginLeft > doorWinInWall[j].marginLeft)
                        {
                            var copy = doorWinInWall[i];
                            doorWinInWall[i] = doorWinInWall[j];
                            doorWinInWall[j] = copy;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("GetDoorWinListByGaiaWall 3 end ");
    }
    /// <summary>
    /// 根据墙找到墙上门窗开洞的点列表
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="bottomNum"></param>
    /// <param name="topNum"></param>
    /// <param name="doorWinInWallPoints"></param>
    /// <param name="isMarginBP"></param>
    public void GetDoorWinListByWall_new(RoomWallDto _wall,float bottomNum,float topNum,out List<MyDoorWinInWallPoints> doorWinInWallPoints,bool isMarginBP)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall_new start  ");
        doorWinInWallPoints = new List<MyDoorWinInWallPoints>();
        RoomPointDto wallBeginPoint = null;
        RoomPointDto wallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out wallBeginPoint, out wallEndPoint);
        GameObject wallull = ShareMethods.GetWall3DGObj(_wall);
        if (wallBeginPoint != null && wallEndPoint != null && wallull !=null)
        {
            GameObject wallsideObj = null;
            if (isMarginBP)
            {
                wallsideObj = ShareMethods.GetSubGameObjectBySubName(wallull, "WallMesh_A");
            }
            else
            {
                wallsideObj = ShareMethods.GetSubGameObjectBySubName(wallull, "WallMesh_B");
            }
            // The chosen face's four quad vertices are copied once; vertices 3 and 2 act as the
            // bottom edge along which opening edges are placed by distance.
            Mesh wallmesh = wallsideObj.GetComponent<MeshFilter>().mesh;   //获取组件
            List<Vector3> wallpointPositionList = new List<Vector3>();
            for (int i = 0; i < 4; i++)
            {
                wallpointPositionList.Add(wallmesh.vertices[i]);
            }
            List<MyDoorWinInWall> originalDoorWinInWall;
            // Fills the opening list for the chosen face; each entry is then measured through
            // returnLengthHeightMarginFlootByMyDoorWinInWall.
            GetDoorWinListByWall(_wall, out originalDoorWinInWall,isMarginBP);
            //去掉完全不在 bottomNum 与 topNum 范围内的门窗
            for (int i = originalDoorWinInWall.Count-1; i >=0 ; i--)
            {
                var p = originalDoorWinInWall[i];
                float doorWinInWallLength = 0;
                float doorWinInWallHeight = 0;
                float doorWinInWallMarginFloot = 0;
                string guid;
                returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, p, out doorWinInWallLength, out doorWinInWallHeight, out doorWinInWallMarginFloot, out  guid);

                // An opening is dropped when it starts at or above topNum or ends at or below
                // bottomNum. With a band from 0 to 1, a window from 1.2 to 2.0 is dropped, while a
                // door from 0 to 2.1 is kept.
                if (doorWinInWallMarginFloot >= topNum || doorWinInWallMarginFloot + doorWinInWallHeight <= bottomNum)
                {
                    originalDoorWinInWall.Remove(p);
                }
            }

            List<MyDoorWinInWallSortData> sortData = new List<MyDoorWinInWallSortData>();
            for (int i= 0; i < originalDoorWinInWall.Count; i++)
            {
                var a = originalDoorWinInWall[i];
                float doorWinInWallLength = 0;
                float doorWinInWallHeight = 0;
                float doorWinInWallMarginFloot = 0;
                string guid;
                returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, a, out doorWinInWallLength, out doorWinInWallHeight, out doorWinInWallMarginFloot, out guid);
                float marginLeft = 0;
                float marginRight = 0;

                float marginCount = 0;
                Vector2 p1 = new Vector2((float)wallBeginPoint.x / ShareMethods.exceptNum, (float)wallBeginPoint.y / ShareMethods.exceptNum);
                Vector2 p2 = new Vector2((float)wallEndPoint.x / ShareMethods.exceptNum, (float)wallEndPoint.y / ShareMethods.exceptNum);
                bool isPointOnLine = false;
                Vector2 p3 = new Vector2(wallpointPositionList[0].x, wallpointPositionList[0].z);
                // The face's first vertex is projected onto the wall's centre line. If the foot
                // falls outside the segment, the face extends past that end, and twice the
                // overshoot (measured from the end for face B, from the start for face A) is added
                // to every edge distance.
                Vector2 pedis = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(p1,p2,p3,out isPointOnLine);
                if (!isPointOnLine)
                {
                    if (wallsideObj.name.Contains("_B"))
                    {
                        marginCount = Vector2.Distance(pedis, p2) * 2f;
                    }
                    else
                    {
                        marginCount = Vector2.Distance(pedis, p1) * 2f;
                    }
                }
                // With ProviderVersion 2 the distances are used as stored, with no extension
                // offset.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    marginCount = 0;
                }

                // Edges are the stored centre distance scaled by exceptNum, minus and plus half
                // the opening length, plus the offset. For example, a centre of 1.5, a length of
                // 0.8 and an offset of 0 give edges at 1.1 and 1.9.
                marginLeft = (float)(a.marginLeft) / ShareMethods.exceptNum - doorWinInWallLength / 2f + marginCount ;
                marginRight = (float)(a.marginLeft) / ShareMethods.exceptNum + doorWinInWallLength / 2f + marginCount;
                
                // Each opening yields two records, a begin record for its left edge and an end
                // record for its right edge. Both carry the same GUID, floor height, height and
                // top, so either edge can locate the whole opening later.
                MyDoorWinInWallSortData s = new MyDoorWinInWallSortData();
                s.bottomPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(wallpointPositionList[3], wallpointPositionList[2], marginLeft);
                s.doorWinData = a;
                s.isBegin = true;
                s.mLeft = marginLeft;
                s.guid = guid;
                s.marginFloor = doorWinInWallMarginFloot;
                s.height = doorWinInWallHeight;
                s.marginTop = doorWinInWallMarginFloot + doorWinInWallHeight;

                sortData.Add(s);

                MyDoorWinInWallSortData s2 = new MyDoorWinInWallSortData();
                s2.bottomPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(wallpointPositionList[3], wallpointPositionList[2], marginRight);
                s2.doorWinData = a;
                s2.isBegin = false;
                s2.mLeft = marginRight;
                s2.guid = guid;
                s2.marginFloor = doorWinInWallMarginFloot;
                s2.height = doorWinInWallHeight;
                s2.marginTop = doorWinInWallMarginFloot + doorWinInWallHeight;

                sortData.Add(s2);
            }
            if(sortData.Count > 0)
            {
                // One copy is ordered by opening top, highest first, and decides the order in
                // which openings add points to a column; the other is ordered by edge distance,
                // largest first, and decides where columns are placed.
                var sortedData = sortData.OrderByDescending(p => p.marginTop).ToList();

                var sortedDataByMleft = sortData.OrderByDescending(p => p.mLeft).ToList();

                // Walking from the smallest distance upward, an edge is dropped when its bottom
                // point lies within 0.01 of the next larger edge, so touching openings share one
                // column instead of producing two.
                for (int j = sortedDataByMleft.Count-1; j >= 0 ; j--)
                {
                    var m = sortedDataByMleft[j];
                    if (j - 1 >= 0)
                    {
                        var mCopy = sortedDataByMleft[j - 1];
                        if (Vector3.Distance(m.bottomPoint, mCopy.bottomPoint) < 0.01f)
                        {
                            sortedDataByMleft.Remove(m);
                        }
                    }
                }
                // Iterating from the end of the descending list emits the columns in ascending
                // distance order, from the wall start toward its end.
                for (int j = sortedDataByMleft.Count - 1; j >= 0; j--)
                {
                    MyDoorWinInWallPoints openningAll = new MyDoorWinInWallPoints();
                    if (openningAll.pointsAndRelation == null)
                    {
                        openningAll.pointsAndRelation = new List<MyDoorWinInWallPointAndRelation>();
                    }
                    MyDoorWinInWallSortData m = sortedDataByMleft[j];
                    // Every column is framed by r1 at topNum, added first, and r2 at bottomNum,
                    // added last after all opening points.
                    Vector3 r1 = new Vector3(m.bottomPoint.x, topNum, m.bottomPoint.z);
                    Vector3 r2 = new Vector3(m.bottomPoint.x, bottomNum, m.bottomPoint.z);
                    MyDoorWinInWallPointAndRelation root = new MyDoorWinInWallPointAndRelation();
                    root.point = r1;
                    root.nexePointRelation = true;
                    root.isBegin = false;
                    openningAll.pointsAndRelation.Add(root);

                    // Each opening adds points to a column at most once. Its GUID is recorded only
                    // after it has added points, so if the begin record does not cover this column
                    // the end record of the same opening is still tried.
                    List<string> hasDealOpenningGuid = new List<string>();
                    for (int p = 0; p < sortedData.Count; p++)
                    {
                        var ss = sortedData[p];
                        if (!hasDealOpenningGuid.Contains(ss.guid))
                        {
                            float doorWinInWallLength = 0;
                            float doorWinInWallHeight = 0;
                            float doorWinInWallMarginFloot = 0;
                            string guid;
                            returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, ss.doorWinData, out doorWinInWallLength, out doorWinInWallHeight, out doorWinInWallMarginFloot, out guid);
                            // An opening reaching topNum is cut to end 0.001 below it, so its top
                            // point stays strictly inside the band.
                            if(doorWinInWallMarginFloot + doorWinInWallHeight >= topNum)
                            {
                                doorWinInWallHeight = topNum - doorWinInWallMarginFloot - 0.001f;
                            }
                            Vector3 openningTopData = Vector3.zero;
                            Vector3 openningTopData2 = Vector3.zero; //和门窗相对应的Height最高点
                            Vector3 openningTopData3 = Vector3.zero;  //和门窗相对应的Height最低点
                            Vector3 openningTopData4 = Vector3.zero;  //和门窗相对应的BottomPoint最低点

                            float zc = 0.01f;
                            if (ss.isBegin )
                            {
                                // The begin record covers the column when the column's x lies
                                // between the opening's left edge and left edge plus length, with
                                // 0.01 of tolerance on each side.
                                if (ss.mLeft - zc <= m.mLeft && ss.mLeft + doorWinInWallLength + zc >= m.mLeft)
                                {
                                    //关键点  只要点在该区域之内都需要特殊处理
                                    //左边沿小于等于m的mleft 且 左边沿+长度 大于等于m的mleft

                                    openningTopData = new Vector3(ss.bottomPoint.x, doorWinInWallHeight + doorWinInWallMarginFloot, ss.bottomPoint.z);
                                    openningTopData2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(wallpointPositionList[3], wallpointPositionList[2], ss.mLeft + doorWinInWallLength);
                                    openningTopData2.y = doorWinInWallHeight + doorWinInWallMarginFloot;
                                    openningTopData3 = new Vector3(ss.bottomPoint.x, doorWinInWallMarginFloot, ss.bottomPoint.z);
                                    openningTopData4 = new Vector3(openningTopData2.x, doorWinInWallMarginFloot, openningTopData2.z);
                                }
                                else
                                {
                                    continue;
                                }
                                
                            }
                            else
                            {
                                // The end record covers the column when its x lies between right
                                // edge minus length and the right edge, or within 0.01 of the
                                // right edge, again with 0.01 of tolerance.
                                if ((ss.mLeft + zc >= m.mLeft && ss.mLeft - doorWinInWallLength - zc <= m.mLeft) || (ss.mLeft + zc >= m.mLeft && ss.mLeft - zc <= m.mLeft))
                                {
                                    openningTopData = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(wallpointPositionList[3], wallpointPositionList[2], ss.mLeft - doorWinInWallLength);
                                    openningTopData.y = doorWinInWallHeight + doorWinInWallMarginFloot;
                                    openningTopData2 = new Vector3(ss.bottomPoint.x, doorWinInWallHeight + doorWinInWallMarginFloot, ss.bottomPoint.z);
                                    openningTopData3 = new Vector3(openningTopData.x, doorWinInWallMarginFloot, openningTopData.z);
                                    openningTopData4 = new Vector3(ss.bottomPoint.x, doorWinInWallMarginFloot, ss.bottomPoint.z);
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            bool isOpeningsBottomPointData = true;
                            // Only x and z are compared, because openningTopData4 sits at the
                            // opening's floor height while the column's bottom point does not.
                            if (Vector3.Distance(m.bottomPoint,new Vector3(openningTopData4.x,m.bottomPoint.y, openningTopData4.z)) < 0.02f)
                            {
                                //如果点相同的话只添加一个点即可
                                isOpeningsBottomPointData = false;
                            }
                            // When the opening's top is below topNum, a point at that top is added
                            // on the column. Its relation flag is true only when this column is
                            // the opening's own left edge.
                            if (openningTopData.y < topNum)
                            {
                                MyDoorWinInWallPointAndRelation openningStart = new MyDoorWinInWallPointAndRelation();
                                openningStart.point = new Vector3(m.bottomPoint.x, doorWinInWallHeight + doorWinInWallMarginFloot, m.bottomPoint.z);
                                if (ss.isBegin && Vector3.Distance(m.bottomPoint, ss.bottomPoint) < 0.01f)
                                {
                                    openningStart.nexePointRelation = true;
                                }
                                else
                                {
                                    openningStart.nexePointRelation = false;
                                }
                                openningStart.isBegin = isOpeningsBottomPointData;
                                openningAll.pointsAndRelation.Add(openningStart);
                            }
                            else
                            {
                                // Otherwise no top point is added, and the top root is marked
                                // instead.
                                root.nexePointRelation = false;
                                root.isBegin = true;
                            }

                            if (doorWinInWallHeight + doorWinInWallMarginFloot > topNum)
                            {
                                root.nexePointRelation = false;
                            }

                            // A bottom point is added only when the opening starts above
                            // bottomNum. A door starting at the floor with bottomNum 0 adds no
                            // bottom point, so the column goes straight from the door top to r2.
                            if (openningTopData3.y > bottomNum)
                            {
                                MyDoorWinInWallPointAndRelation openningEnd = new MyDoorWinInWallPointAndRelation();
                                openningEnd.point = new Vector3(m.bottomPoint.x, doorWinInWallMarginFloot, m.bottomPoint.z);
                                openningEnd.nexePointRelation = true;
                                openningEnd.isBegin = isOpeningsBottomPointData;
                                openningAll.pointsAndRelation.Add(openningEnd);
                            }
 
                            hasDealOpenningGuid.Add(ss.guid);
                        }
                    }

                    MyDoorWinInWallPointAndRelation root2 = new MyDoorWinInWallPointAndRelation();
                    root2.point = r2;
                    root2.nexePointRelation = false;
                    root2.isBegin = false;
                    openningAll.pointsAndRelation.Add(root2);

                    doorWinInWallPoints.Add(openningAll);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall_new end  ");
    }

    /// <summary>
    /// Converts one opening into scene units: length and height from its realSize string and its
    /// height above the floor. Sources are checked in order (door, window, hole, then double-face
    /// attachment), and the first one present is used. If none applies, all outputs stay zero and
    /// guid stays null.
    /// </summary>
    private void returnLengthHeightMarginFlootByMyDoorWinInWall(RoomWallDto _wall, MyDoorWinInWall _doorWinInWall, out float length, out float height, out float marginFloor, out string guid)
    {
        length = 0;
        height = 0;
        marginFloor = 0;
        guid = null;
        if (_doorWinInWall._myDoor != null)
        {
            // realSize is split on '_'; index 0 is read as length and index 2 as height, so it
            // must have at least three parts. Both values are divided by furnitureScale and
            // exceptNum, while marginFloor is divided by exceptNum only.
            var doorSize = _doorWinInWall._myDoor.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            marginFloor = (float)_doorWinInWall._myDoor.marginFloor / ShareMethods.exceptNum;
            guid = _doorWinInWall._myDoor.gUID;
        }
        else if (_doorWinInWall._myWin != null)
        {
            var winSize = _doorWinInWall._myWin.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            marginFloor = (float)_doorWinInWall._myWin.marginFloor / ShareMethods.exceptNum;
            guid = _doorWinInWall._myWin.gUID;
        }
        else if (_doorWinInWall._myHole != null)
        {
             var holeSize = _doorWinInWall._myHole.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeSize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeSize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            marginFloor = (float)_doorWinInWall._myHole.marginFloor / ShareMethods.exceptNum;
            guid = _doorWinInWall._myHole.gUID;
        }
        else if (_doorWinInWall.doubleFaceAttachment != null)
        {
            // A double-face attachment is measured only when the wall has an LWinB attachment, and
            // its size comes from LWinBSpecification divided by exceptNum. A null HeightFromGround
            // leaves the floor height at zero.
            if (AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID).GetLWinBDoubleFaceAttachments() != null)
            {
                length = _doorWinInWall.doubleFaceAttachment.LWinBSpecification.Length / ShareMethods.exceptNum;
                height = _doorWinInWall.doubleFaceAttachment.LWinBSpecification.Height / ShareMethods.exceptNum;
                if (_doorWinInWall.doubleFaceAttachment.HeightFromGround != null)
                {
                    marginFloor = (float)_doorWinInWall.doubleFaceAttachment.HeightFromGround / ShareMethods.exceptNum;
                }
                guid = _doorWinInWall.doubleFaceAttachment.GUID;
            }
        }
    }
}
