/*
 * Builds and removes the scene objects for wall openings (doors, windows, bay windows, French
 * windows, passes and three-piece L-shaped bay windows), and builds the 2D objects for floor marks
 * and comments. The 3D path instantiates a prefab and scales each axis by the attachment size over
 * a stored reference size. It moves the object along its wall by the stored offset, divides
 * drawing coordinates by ShareMethods.exceptNum, rotates it to the wall angle, parents it to the
 * wall's 3D object and cuts a hole with MakeWallHoleMesh. The 2D path adds NGUI children under
 * accurateDraw2DParent, mapping the drawing's x/z onto the UI's x/y at depth -5. Objects are found
 * again by name (GUID, GUID+"_3D", "_3D1".."_3D3", GUID+"_2DBiaoZhuLine"), so deletion and line
 * refresh depend on these exact suffixes.
 */
using UnityEngine;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.ActionResults;
using System;
using UnityEngine.EventSystems;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// 绘制门窗,只有墙线绘制和ipad打开才绘制现有的，在修改了墙线才会调用该方法
    /// </summary>
    /// <param name="attachment">Attachment.</param>
    public void create3DDoubleFaceAttachment(DoubleFaceAttachment attachment)
    {
        // A null attachment returns at once with nothing created.
        if (attachment == null)
        {
            return;
        }
        // At least one of the two walls must exist in the data context; if neither does, no 3D
        // object is made.
        if (drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID) == null && drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallBackGUID) == null)
        {
            return;
        }
        // my3DObj1 and my3DObj2 are only created and used for the L-shaped bay window, which is
        // built from three separate prefabs.
        GameObject my3DObj = null;
        GameObject my3DObj1 = null;
        GameObject my3DObj2 = null;

        if (attachment.Type == AttachmentType.Door)
        {
            my3DObj = GameObject.Instantiate(my3DDoorPrefab);
        }
        else if (attachment.Type == AttachmentType.Window)
        {
            my3DObj = GameObject.Instantiate(my3DwinPingkaiChuangPrefab);
        }
        else if (attachment.Type == AttachmentType.BayWindow)
        {
            my3DObj = GameObject.Instantiate(my3DwinPiaoChuangPrefab);
        }
        else if (attachment.Type == AttachmentType.FrenchWindow)
        {
            my3DObj = GameObject.Instantiate(my3DwinluiodiChuangPrefab);
        }
        else if (attachment.Type == AttachmentType.Pass)
        {
            my3DObj = GameObject.Instantiate(my3DPassPrefab);
        }
        else if (attachment.Type == AttachmentType.LBayWindow)
        {
            my3DObj = GameObject.Instantiate(my3DwinL1PiaoChuangPrefab);
            my3DObj1 = GameObject.Instantiate(my3DwinL2PiaoChuangPrefab);
            my3DObj2 = GameObject.Instantiate(my3DwinL3PiaoChuangPrefab);
        }
        // Rotation and scale start at identity; each branch below overwrites them with the wall
        // angle and the per-axis scale.
        my3DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        my3DObj.transform.localScale = new Vector3(1f, 1f, 1f);

        // The L-shaped bay window is anchored at a wall corner, not at an offset along the wall,
        // so it has its own placement path.
        if (attachment.Type == AttachmentType.LBayWindow)
        {

            my3DObj.SetActive(true);
            my3DObj1.SetActive(true);
            my3DObj2.SetActive(true);


            // Each scale is the wanted size divided by the prefab's reference size held on
            // current, e.g. a width of 1200 over an Lwin1Width of 600 gives scaleX = 2. The three
            // pieces read their axes from different mixes of Specification and LWinBSpecification.
            float scaleX = ((float)attachment.LWinBSpecification.Width) / ((float)current.Lwin1Width);
            float scaleY = ((float)attachment.Specification.Height) / ((float)current.Lwin1Height);
            float scaleZ = ((float)attachment.LWinBSpecification.Length) / ((float)current.Lwin1Length);

            float scaleX1 = ((float)attachment.LWinBSpecification.Width) / ((float)current.Lwin2Length);
            float scaleY1 = ((float)attachment.Specification.Height) / ((float)current.Lwin2Height);
            float scaleZ1 = ((float)attachment.Specification.Width) / ((float)current.Lwin2Width);

            float scaleX2 = ((float)attachment.Specification.Length) / ((float)current.Lwin3Length);
            float scaleY2 = ((float)attachment.LWinBSpecification.Height) / ((float)current.Lwin3Height);
            float scaleZ2 = ((float)attachment.Specification.Width) / ((float)current.Lwin3Width);

            my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
            my3DObj1.transform.localScale = new Vector3(scaleX1, scaleY1, scaleZ1);
            my3DObj2.transform.localScale = new Vector3(scaleX2, scaleY2, scaleZ2);

            // All three pieces share one anchor: the ending point of the face wall.
            GaiaPoint tempStartPoint = (AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID)).EndingPoint;

            // The 2D point's x and y become the 3D x and z. Height comes from HeightFromGround,
            // and all three values are divided by exceptNum into 3D units.
            my3DObj.transform.localPosition = new Vector3(tempStartPoint.ToVector2().x / ShareMethods.exceptNum, (attachment.HeightFromGround.Value) / ShareMethods.exceptNum, tempStartPoint.ToVector2().y / ShareMethods.exceptNum);
            my3DObj1.transform.localPosition = new Vector3(tempStartPoint.ToVector2().x / ShareMethods.exceptNum, (attachment.HeightFromGround.Value) / ShareMethods.exceptNum, tempStartPoint.ToVector2().y / ShareMethods.exceptNum);
            my3DObj2.transform.localPosition = new Vector3(tempStartPoint.ToVector2().x / ShareMethods.exceptNum, (attachment.HeightFromGround.Value) / ShareMethods.exceptNum, tempStartPoint.ToVector2().y / ShareMethods.exceptNum);


            // The rotation comes from the wall returned by GetEndPointWall for the corner point,
            // not from the face wall itself.
            Vector2 tempPoint1 = new Vector2(tempStartPoint.GetEndPointWall().StartingPoint.ToVector3().x, tempStartPoint.GetEndPointWall().StartingPoint.ToVector3().z);
            Vector2 tempPoint2 = new Vector2(tempStartPoint.GetEndPointWall().EndingPoint.ToVector3().x, tempStartPoint.GetEndPointWall().EndingPoint.ToVector3().z);

            float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempPoint1, tempPoint2);
            my3DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle, 0));
            my3DObj1.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle, 0));
            my3DObj2.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle, 0));
            // These suffixed names are what deleteDoubleFaceAttachment searches for when it
            // removes an L-shaped bay window.
            my3DObj.name = attachment.GUID + "_3D1";
            my3DObj1.name = attachment.GUID + "_3D2";
            my3DObj2.name = attachment.GUID + "_3D3";

            // The pieces are still at the scene root here, so their local position equals world
            // position; assigning transform.parent keeps world placement, and they stay where they
            // were put. If the wall has no 3D object, they stay at the root.
            GameObject my3DWallGobj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
            if (my3DWallGobj != null)
            {
                my3DObj.transform.parent = my3DWallGobj.transform;
                my3DObj1.transform.parent = my3DWallGobj.transform;
                my3DObj2.transform.parent = my3DWallGobj.transform;
            }

            // Wall holes are cut for the first and third pieces only; the second piece gets none.
            if (my3DObj != null)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.MakeWallHoleMesh(my3DObj);
            }
            if (my3DObj2 != null)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.MakeWallHoleMesh(my3DObj2);
            }
        }
        else
        {
            // The height above ground is converted once and shared by both wall branches below.
            float myHeight = (attachment.HeightFromGround.Value) / ShareMethods.exceptNum;
            // The face wall takes priority. The back wall is used only when the attachment has no
            // face wall GUID, or that GUID names no wall in the data context.
            if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 0 && drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID) != null)
            {
                // Despite its name, tempBackWall holds the face wall on this path.
                GaiaWall tempBackWall = drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                Vector2 tempPoint1 = new Vector2(tempBackWall.StartingPoint.ToVector3().x, tempBackWall.StartingPoint.ToVector3().z);
                Vector2 tempPoint2 = new Vector2(tempBackWall.EndingPoint.ToVector3().x, tempBackWall.EndingPoint.ToVector3().z);
                float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempPoint1, tempPoint2);
                // MoveTowards walks from the wall start toward its end by the face offset and
                // stops at the end point. For example, with start (0,0,0), end (3000,0,0) and
                // offset 800 it gives (800,0,0), while an offset of 5000 gives (3000,0,0).
                Vector3 tempPoint = Vector3.MoveTowards(tempBackWall.StartingPoint.ToVector3(), tempBackWall.EndingPoint.ToVector3(), (float)attachment.OffsetOfFaceWallLineStartingPoint);
                // On the face-wall path a Window divides by the my3DwinPingkaiChuang reference
                // sizes. The back-wall path below divides by my3DwinLength/Height/Width instead.
                if (attachment.Type == AttachmentType.Window)
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DwinPingkaiChuangLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DwinPingkaiChuangHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DwinPingkaiChuangWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                else if (attachment.Type == AttachmentType.BayWindow)
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DwinPiaoChuangLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DwinPiaoChuangHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DwinPiaoChuangWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                else if (attachment.Type == AttachmentType.FrenchWindow)
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DwinLuoDiChuangLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DwinLuoDiChuangHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DwinLuoDiChuangWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                else
                {
                    // Door, Pass and any other type fall through to the door reference sizes.
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DDoorLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DDoorHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DDoorWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                // Specification.Width is the depth across the wall; half of it is used below to
                // center the object in the wall's thickness.
                float myWidth = (float)attachment.Specification.Width / ShareMethods.exceptNum;
                my3DObj.name = attachment.GUID + "_3D";
                my3DObj.transform.localPosition = new Vector3(tempPoint.x / ShareMethods.exceptNum, myHeight, tempPoint.z / ShareMethods.exceptNum);
                my3DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle, 0));
                // Translate works in the object's own space by default, so it runs after the
                // rotation is set to move the object perpendicular to the wall by half its width.
                // Bay windows are not shifted.
                if (attachment.Type != AttachmentType.BayWindow)
                {
                    my3DObj.transform.Translate(Vector3.back * myWidth / 2);
                }
                // The face wall's 3D object is preferred, with the back wall's as a fallback; with
                // neither, the object stays at the scene root.
                GameObject my3DWallGobj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
                if (my3DWallGobj == null)
                {
                    my3DWallGobj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
                }
                if (my3DWallGobj != null)
                {
                    my3DObj.transform.parent = my3DWallGobj.transform;
                }
            }
            else if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 0)
            {
                // This path is reached only when the face GUID is empty or names no wall, and it
                // measures the offset from the back wall's own starting point.
                GaiaWall tempBackWall = drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                Vector2 tempPoint1 = new Vector2(tempBackWall.StartingPoint.ToVector3().x, tempBackWall.StartingPoint.ToVector3().z);
                Vector2 tempPoint2 = new Vector2(tempBackWall.EndingPoint.ToVector3().x, tempBackWall.EndingPoint.ToVector3().z);
                float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempPoint1, tempPoint2);
                Vector3 tempPoint = Vector3.MoveTowards(tempBackWall.StartingPoint.ToVector3(), tempBackWall.EndingPoint.ToVector3(), (float)attachment.OffsetOfBackWallLineStartingPoint);
                if (attachment.Type == AttachmentType.Window)
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DwinLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DwinHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DwinWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                else if (attachment.Type == AttachmentType.BayWindow)
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DwinPiaoChuangLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DwinPiaoChuangHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DwinPiaoChuangWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                else if (attachment.Type == AttachmentType.FrenchWindow)
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DwinLuoDiChuangLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DwinLuoDiChuangHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DwinLuoDiChuangWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                else
                {
                    float scaleX = ((float)attachment.Specification.Length) / ((float)my3DDoorLength);
                    float scaleY = ((float)attachment.Specification.Height) / ((float)my3DDoorHeight);
                    float scaleZ = ((float)attachment.Specification.Width) / ((float)my3DDoorWidth);
                    my3DObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                float myWidth = (float)attachment.Specification.Width / ShareMethods.exceptNum;
                my3DObj.name = attachment.GUID + "_3D";
                my3DObj.transform.localPosition = new Vector3(tempPoint.x / ShareMethods.exceptNum, myHeight, tempPoint.z / ShareMethods.exceptNum);
                my3DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, -tempAngle, 0));
                if (attachment.Type != AttachmentType.BayWindow)
                {
                    my3DObj.transform.Translate(Vector3.back * myWidth / 2);
                }
                // The back wall's 3D object is preferred here, with the face wall's as a fallback.
                GameObject my3DWallGobj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
                if (my3DWallGobj == null)
                {
                    my3DWallGobj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
                }
                if (my3DWallGobj != null)
                {
                    my3DObj.transform.parent = my3DWallGobj.transform;
                }
            }
            // Transform.Find with a plain name searches direct children only, so each prefab used
            // here needs a direct child named Furniture_XNT. Its MeshCollider is added and then
            // the child is deactivated.
            GameObject colliderObj = my3DObj.transform.Find("Furniture_XNT").gameObject;
            colliderObj.AddComponent<MeshCollider>();
            colliderObj.SetActive(false);
            // The hole is cut after parenting and placement, so it uses the final transform.
            if (my3DObj != null)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.MakeWallHoleMesh(my3DObj);
            }
        }
    }
    //编辑状态，删除门窗
    public void deleteDoubleFaceAttachment()
    {
        //门和通道不能删除
        if (current.curDoubleFaceAttachment.AttachedWallFaceGUID != null
            && (current.curDoubleFaceAttachment.Type == AttachmentType.Door || current.curDoubleFaceAttachment.Type == AttachmentType.Pass))
        {
            // The block applies only when a face wall GUID is set; a door or pass with no face
            // GUID can still be deleted. The toast goes to the native side and nothing is removed.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经有房间,不能删除", 0);
        }
        else
        {
            // The engine removes the attachment from the data. The result reports success and
            // lists any walls it deleted alongside it.
            ManagerDoubleFaceAttachment tempResult = drawingEnginee.DeleteDoubleFaceAttachment(curDoubleFaceAttachment);
            if (tempResult.IsSuccess)
            {
                // The 2D object is named by the bare GUID and the 3D one by GUID+"_3D"; render
                // flags are cleared so a later render can rebuild them.
                DestroyImmediate(GameObject.Find(curDoubleFaceAttachment.GUID));
                RemoveHasRender(curDoubleFaceAttachment.GUID);
                DestroyImmediate(GameObject.Find(curDoubleFaceAttachment.GUID + "_3D"));
                // The type is read before curDoubleFaceAttachment is cleared below, so the three
                // L-window pieces can still be found by GUID.
                if (current.curDoubleFaceAttachment.Type == AttachmentType.LBayWindow)
                {
                    DestroyImmediate(GameObject.Find(curDoubleFaceAttachment.GUID + "_3D1"));
                    DestroyImmediate(GameObject.Find(curDoubleFaceAttachment.GUID + "_3D2"));
                    DestroyImmediate(GameObject.Find(curDoubleFaceAttachment.GUID + "_3D3"));
                }
                RemoveHasRender3D(curDoubleFaceAttachment.GUID);
                curTapObj = null;
                cur2DDragObj = null;
                // Clearing the selection must come after every GUID lookup above.
                curDoubleFaceAttachment = null;
                // Walls removed by the engine as a side effect lose their 2D objects here, located
                // by wall GUID.
                foreach (string wallGUID in tempResult.deleteWallGUIDs)
                {
                    GameObject tempWall = AccurateDrawShareMathods.current.get2DWallGObjByName(wallGUID);
                    if (tempWall != null)
                    {
                        DestroyImmediate(tempWall);
                        AccurateDrawShareMathods.current.destoryWallGObj(tempWall);
                    }
                }
                // A full re-render brings the 2D and 3D scene back in line with the data after the
                // deletion.
                ClearAllAndRenderRoom(true);
            }
        }
        // This runs on both branches, after a blocked delete as well as a successful one.
        SetDoorMarkingLineDisplay();
    }
    public void CreateFloorMarkGobjByFloorMark(RoomFloorMark floorMark)
    {
        // The mark is flagged as rendered, but a new 2D object is created either way, even if the
        // flag was already set.
        if (!GetHasRender(floorMark.GUID))
        {
            SetHasRender(floorMark.GUID);
        }
        GameObject gobj2D = NGUITools.AddChild(accurateDraw2DParent, FloorMark_2DPrefab);
        gobj2D.GetComponent<FloorMarkData>().myRoomFloorMark = floorMark;
        // The mark's ground-plane x and z map onto the UI's x and y.
        gobj2D.transform.localPosition = new Vector3(floorMark.Position.x, floorMark.Position.z, 0);
        gobj2D.name = floorMark.GUID;
        
        //设置marklabel名称
        string markString = "柱子";
        // The chosen text doubles as the sprite name; any type not listed keeps the default set
        // above.
        switch (floorMark.RoomFloorMarkType) {
            case RoomFloorMarkType.Pillar:
                markString = "柱子";
                break;
            case RoomFloorMarkType.Toilet:
                markString = "马桶位";
                break;
            case RoomFloorMarkType.Drain:
                markString = "地漏";
                break;
            case RoomFloorMarkType.UpWaterLevel:
                markString = "上水";
                break;
            case RoomFloorMarkType.LowWaterLevel:
                markString = "下水";
                break;
            case RoomFloorMarkType.Pipe:
                markString = "燃气管";
                break;
        }
        
        gobj2D.GetComponent<UISprite>().spriteName = markString;
        // The visible sprite takes the mark's exact length and width.
        gobj2D.GetComponent<UISprite>().GetComponent<UIWidget>().width = floorMark.Specification.Length;
        gobj2D.GetComponent<UISprite>().GetComponent<UIWidget>().height = floorMark.Specification.Width;
        int tempLength = floorMark.Specification.Length;
        int tempWidth = floorMark.Specification.Width;
        // The tap collider is at least 40 on each side and 5 deep. For example, a 25×60 mark gets
        // a 40×60 collider while its sprite stays 25×60.
        if (tempLength < 40) { tempLength = 40; }
        if (tempWidth < 40) { tempWidth = 40; }
        gobj2D.GetComponent<BoxCollider>().size = new Vector3(tempLength, tempWidth, 5f);

        // The BoxSize child's collider keeps the exact size with zero depth, unlike the enlarged
        // tap collider.
        ShareMethods.GetSubGameObjectBySubName(gobj2D, "BoxSize").GetComponent<BoxCollider>().size = new Vector3(floorMark.Specification.Length, floorMark.Specification.Width, 0);
    }
    public void create2DComment(Comment affactedComment)
    {
        // The flag is set first, so the comment counts as rendered once this runs.
        affactedComment.HasRender = true;

        GameObject beiZhu2DLabelObj = NGUITools.AddChild(accurateDraw2DParent, BeiZhuLabelPrefab);
        beiZhu2DLabelObj.name = affactedComment.GUID + "_2DInput";
        // The label is drawn 100 units right of and above ContentPosition; the line end below uses
        // the same offset so the two meet.
        beiZhu2DLabelObj.transform.localPosition = new Vector3(affactedComment.ContentPosition.x + 100, affactedComment.ContentPosition.y + 100);
        beiZhu2DLabelObj.GetComponent<UILabel>().text = affactedComment.Content;
        beiZhu2DLabelObj.GetComponent<CommentData>().myComment = affactedComment;
        // The collider width is fixed at 200 and its height follows the label widget's current
        // height.
        beiZhu2DLabelObj.GetComponent<BoxCollider>().size = new Vector3(200, beiZhu2DLabelObj.GetComponent<UILabel>().GetComponent<UIWidget>().height, 0);
        GameObject beiZhu2DAnchorObj = NGUITools.AddChild(accurateDraw2DParent, BeiZhuAnchorPrefab);
        beiZhu2DAnchorObj.name = affactedComment.GUID + "_2DAnchor";
        beiZhu2DAnchorObj.transform.localPosition = new Vector3(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y);
        beiZhu2DAnchorObj.GetComponent<CommentData>().myComment = affactedComment;

        // The leader line is anchored at AnchorPosition and stretched and rotated toward the
        // label.
        GameObject beiZhu2DLineObj = NGUITools.AddChild(accurateDraw2DParent, BeiZhuLinePrefab);
        beiZhu2DLineObj.name = affactedComment.GUID + "_2DBiaoZhuLine";
        beiZhu2DLineObj.transform.localPosition = new Vector3(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y, 0);

        Vector2 tempWallVector1 = new Vector2(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y);
        Vector2 tempWallVector2 = new Vector2(affactedComment.ContentPosition.x + 100, affactedComment.ContentPosition.y + 100);
        float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempWallVector1, tempWallVector2);
        // The line is rotated by the computed angle plus 180 about Z, and its width is the
        // distance truncated to an int. For example, anchor (0,0) and content (200,0) give an end
        // point of (300,100) and a width of 316.
        beiZhu2DLineObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, tempAngle + 180));
        beiZhu2DLineObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)Vector2.Distance(tempWallVector1, tempWallVector2);
    }
    public void refreshCurDragBeiZhuLine(Vector3 contentPointion, Vector3 anchorPointion)
    {
        // The line is found by name from the comment being dragged. Positions arrive as 3D vectors
        // whose x and z are used, and unlike create2DComment no +100 offset is added to the
        // content point.
        GameObject tempLineObj = GameObject.Find(AccurateDrawShareMathods.current.curDragCommentData.GUID + "_2DBiaoZhuLine");
        tempLineObj.transform.localPosition = new Vector3(anchorPointion.x, anchorPointion.z, 0);
        Vector2 tempWallVector1 = new Vector2(anchorPointion.x, anchorPointion.z);
        Vector2 tempWallVector2 = new Vector2(contentPointion.x, contentPointion.z);
        float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempWallVector1, tempWallVector2);
        tempLineObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, tempAngle + 180));
        tempLineObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)Vector2.Distance(tempWallVector1, tempWallVector2);
    }
    /// <summary>
    /// 绘制门窗,只有墙线绘制和ipad打开才绘制现有的，在修改了墙线才会调用该方法
    /// </summary>
    /// <param name="wall">Wall.</param>
    public void create2DDoubleFaceAttachments(DoubleFaceAttachment attachment, GaiaWall wall)
    {
        // A null attachment or wall creates nothing.
        if (attachment == null || wall == null) { return; }

        GameObject doubleFace2DObj = null;
        // Each type has its own NGUI prefab under the 2D parent.
        switch (attachment.Type)
        {
            case AttachmentType.Door:
                doubleFace2DObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
                break;
            case AttachmentType.Window:
                doubleFace2DObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinPingKaiPrefab);
                break;
            case AttachmentType.BayWindow:
                doubleFace2DObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinPiaoChuangPrefab);
                break;
            case AttachmentType.FrenchWindow:
                doubleFace2DObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinLuoDiPrefab);
                break;
            case AttachmentType.Pass:
                doubleFace2DObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawHolePrefab);
                break;
            case AttachmentType.LBayWindow:
                doubleFace2DObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinLPrefab);
                break;
        }
        // Naming by the bare GUID is how deleteDoubleFaceAttachment finds this object again.
        doubleFace2DObj.name = attachment.GUID;
        doubleFace2DObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment = attachment;
        //计算门窗摆放位置，目前只支持双面，要修改的话需要在attachment加上wall属性之类的。
        float offset = 0;
        // If the wall matches neither GUID, isFaceWall stays true and the offset stays 0, so the
        // object sits at the wall's starting point. The back GUID is checked first.
        bool isFaceWall = true;
        if (wall.GUID == attachment.AttachedWallBackGUID)
        {
            isFaceWall = false;
            offset = attachment.OffsetOfBackWallLineStartingPoint;
        }
        else if (wall.GUID == attachment.AttachedWallFaceGUID)
        {
            isFaceWall = true;
            offset = attachment.OffsetOfFaceWallLineStartingPoint;
        }
        // The offset is measured from the given wall's start toward its end and clamped at the
        // end. The object sits at depth -5.
        Vector3 tempPoint = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), offset);
        doubleFace2DObj.transform.localPosition = new Vector3(tempPoint.x, tempPoint.z, -5);
        //计算旋转角度
        Vector2 tempWallVector1 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 tempWallVector2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float tempAngle = 0;
        // For a back wall the endpoints are swapped when measuring the angle, so the same opening
        // is oriented from the other side.
        if (isFaceWall)
        {
            tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempWallVector1, tempWallVector2);
        }
        else
        {
            tempAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempWallVector2, tempWallVector1);
        }
        // The L-shaped window ignores the offset position and angle computed above. It is placed
        // at the wall's ending point, turned to the GetEndPointWall wall plus 180, and sized from
        // both specifications.
        if (attachment.Type == AttachmentType.LBayWindow)
        {
            GaiaPoint tempStartPointInfo = wall.EndingPoint;
            doubleFace2DObj.transform.localPosition = new Vector3(tempStartPointInfo.ToVector2().x, tempStartPointInfo.ToVector2().y, -5);
            Vector2 tempPoint1 = new Vector2(tempStartPointInfo.GetEndPointWall().StartingPoint.ToVector3().x, tempStartPointInfo.GetEndPointWall().StartingPoint.ToVector3().z);
            Vector2 tempPoint2 = new Vector2(tempStartPointInfo.GetEndPointWall().EndingPoint.ToVector3().x, tempStartPointInfo.GetEndPointWall().EndingPoint.ToVector3().z);
            float tempAngle2 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(tempPoint1, tempPoint2);
            doubleFace2DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, tempAngle2 + 180));
            AccurateDrawShareMathods.current.tempEditLWin(doubleFace2DObj, attachment.Specification, attachment.LWinBSpecification);
        }
        else
        {
            // Other types use the wall angle, then get resized and mirrored before any
            // repositioning below.
            doubleFace2DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, tempAngle));
            changeEntranceDoorSize(doubleFace2DObj, attachment.Specification.Length, attachment.Specification.Width, attachment.Specification.Height);
            MirrorDoubleFaceAttachment(attachment.mirrorX, attachment.mirrorZ, doubleFace2DObj, attachment.Specification, isFaceWall);
            // Non-entrance openings are repositioned when mirrored in Z on a face wall, or not
            // mirrored on a back wall. Entrance openings are repositioned whenever they are
            // mirrored in Z.
            if (!attachment.IsEntrance)
            {
                //镜像于镜像物体的移动关系取调换
                if (attachment.mirrorZ && isFaceWall)
                {
                    // The ClosingFalngPoint child is briefly put at local y = +Width, its position
                    // is read in the 2D parent's space, and then it is set to -Width. The whole
                    // object then moves to the point read, shifting it by Width across the wall
                    // while the child's own offset runs the opposite way.
                    GameObject children = ShareMethods.GetSubGameObjectBySubName(doubleFace2DObj, "ClosingFalngPoint");
                    children.transform.localPosition = new Vector3(children.transform.localPosition.x, attachment.Specification.Width,
                                                            children.transform.localPosition.z);
                    Vector2 tempDragPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(children.transform.position);
                    children.transform.localPosition = new Vector3(children.transform.localPosition.x, -attachment.Specification.Width,
                                                            children.transform.localPosition.z);
                    doubleFace2DObj.transform.localPosition = new Vector3(tempDragPoint.x, tempDragPoint.y, -5);
                }
                else if (!attachment.mirrorZ && !isFaceWall)
                {
                    // Same repositioning step as above, for the back-wall, unmirrored case.
                    GameObject children = ShareMethods.GetSubGameObjectBySubName(doubleFace2DObj, "ClosingFalngPoint");
                    children.transform.localPosition = new Vector3(children.transform.localPosition.x, attachment.Specification.Width, children.transform.localPosition.z);
                    Vector2 tempDragPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(children.transform.position);
                    children.transform.localPosition = new Vector3(children.transform.localPosition.x, -attachment.Specification.Width, children.transform.localPosition.z);
                    doubleFace2DObj.transform.localPosition = new Vector3(tempDragPoint.x, tempDragPoint.y, -5);
                }
            }
            else
            {
                if (attachment.mirrorZ)
                {
                    // Entrance openings use the same repositioning whenever mirrorZ is set,
                    // whichever wall they are on.
                    GameObject children = ShareMethods.GetSubGameObjectBySubName(doubleFace2DObj, "ClosingFalngPoint");
                    children.transform.localPosition = new Vector3(children.transform.localPosition.x, attachment.Specification.Width, children.transform.localPosition.z);
                    Vector2 tempDragPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(children.transform.position);
                    children.transform.localPosition = new Vector3(children.transform.localPosition.x, -attachment.Specification.Width, children.transform.localPosition.z);
                    doubleFace2DObj.transform.localPosition = new Vector3(tempDragPoint.x, tempDragPoint.y, -5);
                }
            }
            // The RuHuMen child of a door is shown only for the entrance door and hidden
            // otherwise; doors lacking that child are left alone.
            if (attachment.Type == AttachmentType.Door)
            {
                GameObject tempRuHuMen = ShareMethods.GetSubGameObjectBySubName(doubleFace2DObj, "RuHuMen");
                if (tempRuHuMen != null)
                {
                    if (attachment.IsEntrance)
                    {
                        tempRuHuMen.SetActive(true);
                    }
                    else
                    {
                        tempRuHuMen.SetActive(false);
                    }
                }

            }
            // The BeginPoint marker under leftpoint is hidden when the face GUID is longer than 5
            // characters or when ProviderType equals 1.
            if ((attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5) || ShareMethods.currentProgramData.ProviderType == 1)
            {
                GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(doubleFace2DObj, "leftpoint");
                if (leftPoint != null)
                {
                    GameObject tag1Obj = ShareMethods.GetSubGameObjectBySubName(leftPoint, "BeginPoint");
                    if (tag1Obj != null)
                    {
                        tag1Obj.SetActive(false);
                    }
                }
            }
        }
    }
}
