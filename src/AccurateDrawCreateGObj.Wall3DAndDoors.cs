/*
 * Builds the 2D plan-view length markers and placement for doors, windows and wall marks, and
 * builds the 3D wall meshes. display2DDoorLine and display2DWallMarkLine sample the marker child
 * points of curTapObj in accurateDraw2DParent space and take the end points of the wall the item
 * sits on. They then pass two segments to SetDoorMarkingLineUI, which places, rotates, sizes and
 * labels the DoorMarkingLine1 and DoorMarkingLine2 objects. changeDoubleFaceAttachmentSize puts
 * curTapObj back on its wall from the stored offset, then re-renders the room and rebuilds the
 * attachment's 3D object if one exists. Create3DWall reuses or creates a parent object named by
 * the wall GUID with a "WallMesh_A" child, fills it with a floor-to-room-height quad and hands arc
 * or straight wall extras to helper classes. The methods share curTapObj, curDoubleFaceAttachment,
 * curWallMark and accurateDraw2DParent with the rest of the partial class.
 */
using System.Collections;
using UnityEngine;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
   /// <summary>
   /// Draws the two length lines on either side of the selected double-face attachment. It does
   /// nothing when curDoubleFaceAttachment is null, and SetDoorMarkingLineDisplay runs before
   /// either branch decides whether any line is placed.
   /// </summary>
   public void display2DDoorLine()
   {
       if(curDoubleFaceAttachment ==null)
        {
            return;
        }
       SetDoorMarkingLineDisplay();
       // Windows, French windows and bay windows take the face-wall branch below. Any other
       // attachment only gets lines when it has a back-wall GUID.
       if (curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window || curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow
           || curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow || curDoubleFaceAttachment.AttachedWallBackGUID !=null)
       {
            if (curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window || curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow
                || curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow)
            {
                // For the window types the child points are sampled where they sit, with no Width
                // offset, and measured against the face wall.
                GameObject rightPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
                GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
                rightPointObj.transform.localPosition = new Vector2(rightPointObj.transform.localPosition.x, rightPointObj.transform.localPosition.y);
                leftPointObj.transform.localPosition = new Vector2(leftPointObj.transform.localPosition.x, leftPointObj.transform.localPosition.y);
                // winRight2DPoint is read from "leftpoint" and winLeft2DPoint from "rightpoint". The
                // first marking line therefore ends at the rightpoint position and the second
                // starts at the leftpoint position. Keep these pairings in step with the angle
                // logic in SetDoorMarkingLineUI.
                Vector2 winRight2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(leftPointObj.transform.position);
                Vector2 winLeft2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(rightPointObj.transform.position);

                // The face-wall lookup is used without a null check, so for window types
                // AttachedWallFaceGUID must name an existing wall.
                GaiaDrawingEnginee.GaiaWall tapWall =AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
                // Wall end points are 3D with the floor on X and Z, and the plan uses X as x and Z
                // as y. For example, a StartingPoint of (100, 0, 250) becomes (100, 250).
                Vector2 fromV3 = new Vector2(tapWall.StartingPoint.ToVector3().x, tapWall.StartingPoint.ToVector3().z);
                Vector2 toV3 = new Vector2(tapWall.EndingPoint.ToVector3().x, tapWall.EndingPoint.ToVector3().z);
                SetDoorMarkingLineUI(DoorMarkingLine1, fromV3, winLeft2DPoint, 1, curTapObj.name, true);
                SetDoorMarkingLineUI(DoorMarkingLine2, winRight2DPoint, toV3, 2, curTapObj.name,true);
                return;
            }
           // Only non-window attachments that carry a back-wall GUID reach this point.
           GameObject rightPointObjD = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
           GameObject leftPointObjD = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
           Vector2 rightOldPos = rightPointObjD.transform.localPosition;
           Vector2 leftOldPos = leftPointObjD.transform.localPosition;
           // The two points are moved down by the attachment Width only long enough to sample
           // their positions on the back face. The two assignments after sampling put them back, so the prefab keeps its
           // original layout after the call.
           rightPointObjD.transform.localPosition = new Vector2(rightPointObjD.transform.localPosition.x, rightPointObjD.transform.localPosition.y - curDoubleFaceAttachment.Specification.Width);
           leftPointObjD.transform.localPosition = new Vector2(leftPointObjD.transform.localPosition.x, leftPointObjD.transform.localPosition.y - curDoubleFaceAttachment.Specification.Width);
           Vector2 right2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(rightPointObjD.transform.position);
           Vector2 left2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(leftPointObjD.transform.position);
           rightPointObjD.transform.localPosition = rightOldPos;
           leftPointObjD.transform.localPosition = leftOldPos;

            GaiaDrawingEnginee.GaiaWall tapWallD = null;
            // Lines are drawn only when the back GUID is longer than five characters. A shorter
            // non-null GUID passes the outer test but places no lines here.
            if (curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.AttachedWallBackGUID.Length >5)
            {
                
                tapWallD = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);
                Vector2 fromV3 = new Vector2(tapWallD.StartingPoint.ToVector3().x, tapWallD.StartingPoint.ToVector3().z);
                Vector2 toV3 = new Vector2(tapWallD.EndingPoint.ToVector3().x, tapWallD.EndingPoint.ToVector3().z);
                // Unlike the window branch, left2DPoint here comes from "leftpoint" and
                // right2DPoint from "rightpoint", both shifted by Width onto the back face.
                SetDoorMarkingLineUI(DoorMarkingLine1, fromV3, left2DPoint, 1, curTapObj.name,true);
                SetDoorMarkingLineUI(DoorMarkingLine2, right2DPoint, toV3, 2, curTapObj.name,true);
            }

        }
    }

    /// <summary>
    /// Draws the two length lines for the selected wall mark, using its "rightpointS" and
    /// "leftpointS" children. It needs curWallMark, curTapObj and both children, and otherwise does
    /// nothing.
    /// </summary>
    public void display2DWallMarkLine(bool display = false)
    {
        if(curWallMark !=null && curTapObj != null)
        {
            GameObject rightPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpointS");
            GameObject leftPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpointS");

            if(rightPointObj !=null && leftPointObj !=null)
            {
                rightPointObj.transform.localPosition = new Vector2(rightPointObj.transform.localPosition.x, rightPointObj.transform.localPosition.y);
                leftPointObj.transform.localPosition = new Vector2(leftPointObj.transform.localPosition.x, leftPointObj.transform.localPosition.y);
                // right2DPoint is read from "leftpointS" and left2DPoint from "rightpointS". Here
                // each line runs from a mark point to a wall end, which is the reverse of the door
                // lines.
                Vector2 right2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(leftPointObj.transform.position);
                Vector2 left2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(rightPointObj.transform.position);
                // The mark's wall is looked up again by GUID. If it is no longer registered, no
                // line is placed.
                GaiaDrawingEnginee.GaiaWall tapWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curWallMark.Wall.GUID);
                if(tapWall !=null)
                {
                    Vector2 fromV3 = new Vector2(tapWall.StartingPoint.ToVector3().x, tapWall.StartingPoint.ToVector3().z);
                    Vector2 toV3 = new Vector2(tapWall.EndingPoint.ToVector3().x, tapWall.EndingPoint.ToVector3().z);

                    SetDoorMarkingLineUI(DoorMarkingLine1, right2DPoint, fromV3, 1, curTapObj.name, display);
                    SetDoorMarkingLineUI(DoorMarkingLine2, left2DPoint, toV3, 2, curTapObj.name, display);
                }
            }
        }
    }
     
    /// <summary>
    /// Places one marking line. It activates the line and moves it to startV2 before any check, so
    /// an early return leaves it shown at the start point with its previous rotation, width and
    /// label. Otherwise it sets rotation from the opening's edge points, width and collider from
    /// the segment length, and label text from the stored display lengths.
    /// </summary>
    private void SetDoorMarkingLineUI(GameObject markingLin, Vector2 startV2, Vector2 Endv2,int lineNumber,string name,bool display)
    {
        if (markingLin == null) return;
        ShareMethods.shareMethods.AddLogStrMessage("SetDoorMarkingLineUI 111", false);
        markingLin.SetActive(true);
        markingLin.transform.localPosition = startV2;
        float angle = 0;
        if(curTapObj ==null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetDoorMarkingLineUI 222", false);
        GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
        GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
        if (rightPoint == null || leftPoint ==null)
        {
            return;
        }
        rightPoint.transform.localPosition = new Vector2(rightPoint.transform.localPosition.x, rightPoint.transform.localPosition.y);
        leftPoint.transform.localPosition = new Vector2(leftPoint.transform.localPosition.x, leftPoint.transform.localPosition.y);
        Vector2 right2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(rightPoint.transform.position);
        Vector2 left2DPoint = current.accurateDraw2DParent.transform.InverseTransformPoint(leftPoint.transform.position);
        ShareMethods.shareMethods.AddLogStrMessage("SetDoorMarkingLineUI 333", false);
        // Both angles are taken from the tapped object's own "rightpoint" and "leftpoint", not
        // from the points the caller passed, and the result is used as degrees by Quaternion.Euler
        // below.
        if (lineNumber==1)
        {
            // Line 1 takes its angle from its start toward the left point, plus 90. Line 2 takes
            // its angle from the right point toward its end. The rotation below then adds 180 more to both.
            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startV2, left2DPoint);
            angle += 90;
        }else
        {
            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(right2DPoint, Endv2);
        }
        // The distance is in accurateDraw2DParent units and drives the visibility test, widget
        // width, label position and collider size.
        float distance = Vector2.Distance(startV2, Endv2);
        Vector2 startpos = new Vector2(startV2.x * 10, startV2.y * 10);
        Vector2 Endpos = new Vector2(Endv2.x * 10, Endv2.y * 10);
        float distanceV2 = Vector2.Distance(startpos, Endpos);
            // Segments of 15 units or less are hidden and skipped. For example, a segment from
            // (0,0) to (12,9) has length 15 and is hidden, while one to (12,10) is about 15.6 and
            // is shown.
            if (distance <= 15)
            {
                markingLin.SetActive(false);
                return;
            }
            markingLin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle+180));
            // GetComponentInChildren also searches the line object itself. The width is truncated,
            // so 15.6 becomes 15.
            if(markingLin.GetComponent<UISprite>().GetComponentInChildren<UIWidget>() !=null)
                markingLin.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distance;
            ShareMethods.shareMethods.AddLogStrMessage("SetDoorMarkingLineUI 444", false);
            int curlength = 0;
            if (lineNumber == 1)
            {
                curlength = ShareMethods.getSetDoorMarkingLine(name+"_wall1");
            if (curlength<1)
            {
                markingLin.SetActive(false);
            }
        }
        else
            {
                GaiaDrawingEnginee.Attachment.DoubleFaceAttachment curDoubledata = current.curDoubleFaceAttachment;
                GaiaDrawingEnginee.GaiaWall tapWall = null;
                int attachmentWidth = 0;
                if (curDoubledata != null)
                {
                    // Windows, French windows and bay windows look up the face wall and all other
                    // attachments look up the back wall. This matches the side chosen in
                    // display2DDoorLine.
                    if (curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window || curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow
                        || curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow)
                    {
                        tapWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
                    }
                    else
                    {
                        tapWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);
                    }
                    attachmentWidth = curDoubledata.Specification.Length;
                }
                else
                {
                    tapWall = curWallMark.Wall;
                    attachmentWidth = curWallMark.Specification.Length;
                }
                int wallLeng = 0;
                // Both branches end with the value stored under "<name>_wall2". The second branch
                // takes it only when a wall was found, so with no wall curlength stays 0.
                if (ShareMethods.currentProgramData.displayWallLengthDic != null && ShareMethods.currentProgramData.displayWallLengthDic.ContainsKey(name + "_wall2"))
                {
                    wallLeng = ShareMethods.getSetDoorMarkingLine(name + "_wall2");
                    curlength = wallLeng;
                }
                else
                {

                    if (tapWall != null)
                    {
                     wallLeng = ShareMethods.getWallDisplayLengt(tapWall.GUID);
                     wallLeng = wallLeng - curlength- attachmentWidth*10;
                        wallLeng = ShareMethods.getSetDoorMarkingLine(name + "_wall2");
                        curlength = wallLeng;
                    }
                }
            }
        ShareMethods.shareMethods.AddLogStrMessage("SetDoorMarkingLineUI 555", false);
        UILabel curLabel = markingLin.GetComponentInChildren<UILabel>();

            if (curLabel != null)
            {
                curLabel.text = curlength.ToString();
                if (lineNumber == 1)
                {
                    curLabel.transform.localPosition = new Vector3(distance/2, -30, 0);
                    curLabel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }else
                curLabel.transform.localPosition = new Vector3(distance / 2, 30, 0);
            }

            // The collider covers the whole segment. For example, a distance of 120 gives size
            // (120, 60, 0) with centre (60, 10, 0), which spans x from 0 to 120.
            if (markingLin.GetComponent<BoxCollider>() != null)
            {
                markingLin.GetComponent<BoxCollider>().size = new Vector3((int)distance, 60, 0);
                markingLin.GetComponent<BoxCollider>().center = new Vector3(distance / 2, 10, 0);
            }

        ShareMethods.shareMethods.AddLogStrMessage("SetDoorMarkingLineUI end", false); 
    }

    /// <summary>
    /// Moves and turns curTapObj, not an object looked up from the attachment, onto the
    /// attachment's wall. The face GUID wins when both GUIDs are longer than five characters, and
    /// one of them must be that long and name a wall, because the wall is used unchecked below.
    /// </summary>
    public void changeDoubleFaceAttachmentSize(GaiaDrawingEnginee.Attachment.DoubleFaceAttachment attachment)
    {
        GameObject go = curTapObj;
        GaiaDrawingEnginee.GaiaWall wall = null;
        bool isFace = true;
        Vector3 centerPoint = Vector3.zero;
        if (attachment.AttachedWallFaceGUID !=null && attachment.AttachedWallFaceGUID.Length > 5)
        {
            
            isFace = true;
             wall =AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);
            // MoveTowards walks from the wall start toward its end by the offset and stops at the
            // end. With a start of (0,0,0), an end of (400,0,0) and an offset of 150 the centre is
            // (150,0,0), while an offset of 500 gives (400,0,0).
            centerPoint = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (float)attachment.OffsetOfFaceWallLineStartingPoint);
        }
         else if (attachment.AttachedWallBackGUID !=null && attachment.AttachedWallBackGUID.Length>5)
        {
           
            isFace = false;
             wall =AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallBackGUID);
            centerPoint = Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (float)attachment.OffsetOfBackWallLineStartingPoint);

        }

        // The 3D X and Z of the centre become the object's local x and y on the plan.
        go.transform.localPosition = new Vector3(centerPoint.x, centerPoint.z);

        Vector2 fromV3 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 toV3 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float angle = 0;

        // A back-wall attachment takes the angle from end to start, so it faces the opposite way
        // to one on the face.
        if (isFace)
        {
            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(fromV3, toV3);
        }
        else
        {
            angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(toV3, fromV3);
        }

        go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

        //居中
        if (attachment.Type != GaiaDrawingEnginee.Attachment.AttachmentType.Window 
            && curDoubleFaceAttachment.Type != GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow
            && curDoubleFaceAttachment.Type != GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow && !isFace)
        {
            // For non-window back-wall attachments, the "closingfalngpoint" child is briefly set
            // at +Width on local y, and its plan position becomes the object's new position,
            // shifting it by Width across the wall. The child is then left at -Width.
            GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(go, "closingfalngpoint");
            closingfalngpoint.transform.localPosition = new Vector3(0, attachment.Specification.Width, 0);
            Vector3 closingfalngV2 = current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);
            go.transform.localPosition = closingfalngV2;
            closingfalngpoint.transform.localPosition = new Vector3(0, -attachment.Specification.Width, 0);
        }

        // The collider matches the attachment footprint, Length by Width, with a fixed depth of 5.
        go.GetComponent<BoxCollider>().size = new Vector3(attachment.Specification.Length, attachment.Specification.Width, 5);
        // After the room re-renders, the 3D object named "<GUID>_3D" is destroyed and rebuilt only
        // when it already exists, so a plan-only session gets no 3D object from this call.
        current.RenderCurrentRoom();
        GameObject openedFackWall = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");
        if (openedFackWall != null)
        {
            Destroy(openedFackWall);
            create3DDoubleFaceAttachment(curDoubleFaceAttachment);
        }
        


    }
    /// <summary>
    /// 创建2D门
    /// </summary>
    public void create2DDoor(Vector3 V3,GaiaDrawingEnginee.GaiaWall wall)
    {
        // Converts the world point V3 into plan space and snaps it onto the wall segment within an
        // adsorb distance of 20. The door is placed at centerPoint as the helper returns it, named
        // "<wallGUID>_2DDoor" and turned to the wall angle plus 180.
        Vector2 centerPoint =new Vector2(0,0);
        bool isOK ;
        int distancedisosr=20;
        Vector3 worldPos = accurateDraw2DParent.transform.InverseTransformPoint(V3);
        Vector2 v2 = new Vector2(worldPos.x, worldPos.y);
        Vector2 fromV3 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 toV3 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(fromV3, toV3, v2, distancedisosr, out centerPoint,out isOK);
        SetHasRender(wall.GUID);
        GameObject doorObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
        doorObj.name = wall.GUID  +"_2DDoor";
        Vector3 center = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
        doorObj.transform.localPosition = new Vector3(centerPoint.x, centerPoint.y, 0);
        Vector2 v3P = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 EndP = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v3P, EndP);
       doorObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle+180));
    }

    //创建临时门
    public GameObject createTempDoor(Vector3 fromV3, Vector3 toV3)
    {
        // The centre's x and y are used directly, so fromV3 and toV3 are taken as plan points
        // rather than X/Z floor points. The door has no name, and the caller owns the returned
        // object.
        Vector3 center = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(fromV3, toV3);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(fromV3, toV3);
        GameObject doorObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
        doorObj.transform.localPosition = new Vector3(center.x, center.y, 0);
        doorObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        return doorObj;
    }

    //创建2d入户门
    public GameObject createEntranceDoor()
    {
        // isCreateEnterDoor is set before the door exists. The door starts at (0, -300) with no
        // rotation. Turning off autoResizeBoxCollider keeps NGUI from resizing the fixed 85 by 101
        // collider when the widget changes.
        isCreateEnterDoor = true;
        GameObject doorObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
        doorObj.transform.localPosition= new Vector3(0, -300,0);
        doorObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        doorObj.name = "EntranceDoor";
        doorObj.GetComponent<UISprite>().GetComponent<UIWidget>().autoResizeBoxCollider = false;
        doorObj.GetComponent<BoxCollider>().size = new Vector3(85, 101, 0);
        return doorObj;
    }
    
    /// <summary>
    /// Must be run with StartCoroutine. It sets the comment text on DrawRoomScript's tapped object
    /// and waits until the end of the frame, so the label height reflects the new text before the
    /// collider is sized to 200 wide by that height.
    /// </summary>
    public IEnumerator refreshCurTapCommentContent(GaiaDrawingEnginee.Attachment.Comment curComment)
    {

        GameObject commentInput = DrawRoomScript.drawRoomScript.ontapGObj;
        commentInput.GetComponent<UILabel>().text = curComment.Content;
        yield return new WaitForEndOfFrame();
            commentInput.GetComponent<BoxCollider>().size = new Vector3(200, commentInput.GetComponent<UILabel>().GetComponent<UIWidget>().height, 0);

        
    }
    //改变入户门的大小
    public void changeEntranceDoorSize(GameObject entranceDoorGObj, int length, int width, int height)
    {
        // Does nothing for a null object; otherwise the widget width always becomes length. Door
        // attachments, and objects without attachment data, get a collider of (length, 101, 5),
        // while other attachment types get widget height = width and keep their collider.
        if (entranceDoorGObj == null) return;
        entranceDoorGObj.GetComponent<UISprite>().GetComponent<UIWidget>().width =length;
        if (entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>() != null && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment != null
            && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Door)
        {
            entranceDoorGObj.GetComponent<BoxCollider>().size = new Vector3(length, 101, 5);
        }
        else if (entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>() != null && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment != null
            && entranceDoorGObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment.Type != GaiaDrawingEnginee.Attachment.AttachmentType.Door)
        {

            entranceDoorGObj.GetComponent<UISprite>().GetComponent<UIWidget>().height = width;
        }
        else
        {
            entranceDoorGObj.GetComponent<BoxCollider>().size = new Vector3(length, 101, 5);
        }
        
        GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "rightpoint");
        GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "leftpoint");
        GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(entranceDoorGObj, "closingfalngpoint");
        // The edge points sit half the length either side of the centre, using integer division.
        // For example, a length of 85 puts them at 42 and -42.
        if (rightPoint!=null)
        {
            rightPoint.transform.localPosition =new Vector3(length / 2, 0,0);
        }

        if (leftPoint != null)
        {
            leftPoint.transform.localPosition = new Vector3(-length / 2, 0, 0); 
        }

        // The closing point sits width below the centre on local y.
        if(closingfalngpoint !=null)
        {
            closingfalngpoint.transform.localPosition = new Vector3(0,-width , 0);
        }

    }

    public void changeEntranceDoorAngle(GameObject entranceDoorGObj, int angle)
    {
        // Replaces the rotation with an absolute angle about z rather than adding to the current
        // one.
        entranceDoorGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0,angle));
    }


    /// <summary>
    /// 创建3D墙体
    /// </summary>
    public void Create3DWall(GaiaDrawingEnginee.GaiaWall wall)
    {
        // Walls that are null or shorter than 0.001 units get no 3D object.
        if (wall == null) return;
        if (Vector3.Distance(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3()) < 0.001f)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall start",false);
        GameObject all3dgobj = null;
        RoomDto roomD = null;
        if (wall != null)
        {
            // An existing 3D parent is found by wall GUID, and the room data supplies the height
            // used for the top edge.
            all3dgobj = ShareMethods.GetWall3DGObjByWallGUID(wall.GUID);
            roomD = ShareMethods.GetRoomDtoDataByGUID(wall.Room.GUID);
        }
        bool wallObjIsExit = false;
        GameObject wall3DGObj = null;
        if (all3dgobj != null)
        {
            wallObjIsExit = true;
           
            // The loop runs backward over the children. It keeps "WallMesh_A", destroys children
            // whose names are shorter than 20 characters and keeps longer names. Unity's Destroy
            // is deferred, so those children remain until the end of the frame.
            for (int i = all3dgobj.transform.childCount - 1; i >= 0; i--)
            {
                GameObject childGO = all3dgobj.transform.GetChild(i).gameObject;
                if (childGO.name == "WallMesh_A")
                {
                    wall3DGObj = childGO;
                    int curlayer = wall3DGObj.layer;
                }else if(childGO.name.Length<20)
                Destroy(childGO);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 1111",false);

            Vector3 max = new Vector3(0, 0, 0);
        if (wall3DGObj != null)
        {
          max  = wall3DGObj.GetComponent<MeshFilter>().mesh.bounds.max;
        }


        // A new parent is registered in CHouse3D.all3DWallParent, and the name, tag and position
        // below are reset on every call.
        if (!wallObjIsExit)
        {
            all3dgobj = new GameObject();
            CHouse3D.all3DWallParent.Add(all3dgobj);
        }
        all3dgobj.name = wall.GUID;
        all3dgobj.tag = "WallParent";
        all3dgobj.transform.localPosition = new Vector3(0, 0, 0);

        // Corners are stored in this order: 0 top start, 1 top end, 2 bottom end, 3 bottom start.
        // Each is divided by exceptNum and spans from the floor to returnRoomHeight(roomD).
        Vector3[] vex = new Vector3[4];
        vex[0] = new Vector3(wall.StartingPoint.X / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(roomD), wall.StartingPoint.Z / ShareMethods.exceptNum);
        vex[1] = new Vector3(wall.EndingPoint.X / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(roomD), wall.EndingPoint.Z / ShareMethods.exceptNum);
        vex[2] = new Vector3(wall.EndingPoint.X / ShareMethods.exceptNum, 0, wall.EndingPoint.Z / ShareMethods.exceptNum);
        vex[3] = new Vector3(wall.StartingPoint.X / ShareMethods.exceptNum, 0, wall.StartingPoint.Z / ShareMethods.exceptNum);

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 2222",false);

        if (wall3DGObj == null)
        {
              wall3DGObj = new GameObject();
        }

        wall3DGObj.name = "WallMesh_A";
        wall3DGObj.tag = "Wall";
        Model3DLayer.setWall3DLayer(wall3DGObj);
        wall3DGObj.transform.parent = all3dgobj.transform;

        MeshFilter mf = null;
        if (wall3DGObj.GetComponent<MeshFilter>() != null)
        {
            mf = wall3DGObj.GetComponent<MeshFilter>();
        }
        else
        {
            mf = wall3DGObj.AddComponent<MeshFilter>();
        }

        // The renderer and default material are added only when missing, so a rebuilt wall keeps
        // its current material.
        if (wall3DGObj.GetComponent<MeshRenderer>() == null)
        {
            wall3DGObj.AddComponent<MeshRenderer>();
            CHouse3D.cHouse3D.setWallDefMat(wall3DGObj, null);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 3333",false);
        Vector3[] verts = new Vector3[vex.Length];
        Vector2[] uvs = new Vector2[vex.Length];
        Vector2[] uvs2 = new Vector2[vex.Length];
        // Triangles (0,1,2) and (0,2,3) split the quad along the diagonal from top start to bottom
        // end.
        int[] tris = new int[] { 0, 1, 2, 0, 2, 3 };
        for (int j = 0; j < verts.Length; j++)
        {
            verts[j].x = vex[j].x;
            verts[j].y = vex[j].y;
            verts[j].z = vex[j].z;
            uvs2[j] = new Vector2(vex[j].x, vex[j].z);
        }
        // The UVs map the quad onto the unit square, so one texture tile stretches across the
        // whole wall whatever its length.
        uvs[3] = new Vector2(0,0);
        uvs[2] = new Vector2(1,0);
        uvs[1] = new Vector2(1, 1);
        uvs[0] = new Vector2(0, 1);
        mf.mesh = ShareMethods.DrawMesh(verts, uvs, tris);
        
            if (wall3DGObj.GetComponent<MeshCollider>() != null)//先删除纹理上的碰撞框
            {
                // Every MeshCollider on the mesh object is removed before a new one is added for
                // the new mesh.
                foreach (MeshCollider curCollider in wall3DGObj.GetComponents<MeshCollider>())
                {
                    Destroy(curCollider);
                }
                
            }
        Vector2 fromV3 = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
        Vector2 toV3 = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);

        if (Vector2.Distance(fromV3, toV3) > 0f)
        {
            // When added, a MeshCollider takes the MeshFilter's current mesh, so this must come
            // after the new mesh is assigned.
            wall3DGObj.AddComponent<MeshCollider>();
            
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall 444", false);

        // Arc walls get their own cast mesh plus skirting and top lines. The window and door wall
        // mesh and the RefulshYaoXian refresh run only for straight walls.
        if (wall.isArcWall)
        {
            // Arc walls add a cast mesh built from unityArcPoints into the same parent. The
            // skirting and top lines follow only when wall data exists.
            Create3DArcWall(wall, all3dgobj);
            RoomWallDto parentWallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
            if (parentWallDto != null)
            {
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(parentWallDto, all3dgobj);
            }
            //生成弧形墙
        }
        else
        {

            // Without wall data, a straight wall gets only the bare quad.
            RoomWallDto parentWallDto = ShareMethods.GetWallDataByGUID(wall.GUID);


            //给墙体上得东西都来计算
            if (parentWallDto != null)
            {
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(parentWallDto, all3dgobj);
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(parentWallDto);
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(parentWallDto,true);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DWall end", false);


    }

    /// <summary>
    /// The returned object is stored only in the parameter, so the caller keeps its own reference
    /// to the parent.
    /// </summary>
    private void Create3DArcWall(GaiaDrawingEnginee.GaiaWall _wall, GameObject _3DWallGObj)
    {
        _3DWallGObj = DrawCastingBase.drawCastingBase.DrawCastingMeshWithAB(_wall, _3DWallGObj, _wall.unityArcPoints);
    }
}
