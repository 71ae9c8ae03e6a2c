/*
 * Picks which furniture item, door, window or hole a tap on the 2D view refers to, and offers
 * lookups and bounding-box helpers over the shared program data. OverlapProductSuperstratum casts
 * a ray through the tap, sorts the hits by draw order and tests texture alpha under the hit,
 * borrowing the scene marker "OverlapProductPoint" to convert the hit into furniture-local
 * coordinates and handing it back through changeOverlapObjParent. Furniture skipped for a
 * transparent spot is queued in overlapProductList until CancelOverlapProductSuperstratum empties
 * that queue. The other static methods only read currentProgramData: they find openings by GUID,
 * compute room or point-set centres and sizes, find the centroid of a mesh's largest triangle,
 * build the JSON list of product and texture IDs for rendering, and gather YaoXianDto entries per
 * wall, room or group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine.SceneManagement;
using Ionic.Zip;
using Dest.Math;

/// <summary>
/// 共用的方法集
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 检查鼠标所在区域是否有家具
    /// </summary>
    /// <returns></returns>
    public static GameObject OverlapProductSuperstratum(Vector2 fingerPos)
    {
        // Returns the topmost furniture, door, window or hole under the tap, or null. Every return
        // path first calls changeOverlapObjParent so the helper marker "OverlapProductPoint" ends
        // up back under the house anchor and active again.
        shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum fingerPos = " + fingerPos);
        // The ray starts from the tap as seen by camera2D and reaches 1000 units. RaycastAll
        // returns its hits in no guaranteed order, which is why the list is sorted below before
        // anything but the single-furniture shortcut is chosen.
        Ray ray = DiliScreenPointToRay(fingerPos, GlobalObject.camera2D);
            RaycastHit[] hit = Physics.RaycastAll(ray, 1000f);
                // Holds the last Furniture hit seen by the counting loop. It is only returned when
                // that loop counted exactly one.
                GameObject overlapProduct = null;
        //算出点到平面的距离,射线碰撞上家具到点的举例(碰撞点)
        GameObject OverlapProductPoint = GameObject.Find("OverlapProductPoint");
        // With no hits at all, every branch is skipped and the method reaches the final reset of
        // the marker and returns null.
        if (hit.Length > 0)
        {
            // While cloud-light placement is on, taps never select anything, even when the ray
            // hits objects.
            if (CHouse3D.cHouse3D.isSetCloudLight == true)
            {
                changeOverlapObjParent(OverlapProductPoint);
                return null;
            }
            // When exactly one hit is tagged Furniture it is returned at once, with no
            // transparency test and no draw-order sort.
            int countNum = 0;
            // The hits are copied into a list so the sort below can swap entries in place. Every
            // hit is copied, not only furniture, because doors, windows and holes are picked from
            // the same list.
            List<RaycastHit> RaycastHit3DList = new List<RaycastHit>();
            foreach (RaycastHit h in hit)
            {
                RaycastHit3DList.Add(h);
                // Only the Furniture tag is counted here. Door, window and hole hits go into the
                // list but do not affect countNum.
                if (h.collider != null && h.collider.gameObject != null && h.collider.gameObject.CompareTag("Furniture"))
                {
                    overlapProduct = h.collider.gameObject;
                    countNum += 1;
                }
            }
            // Zero furniture hits also takes the else branch, so a tap on a bare door, window or
            // hole is always resolved by the sorted walk further down.
            if (countNum == 1)
            {
                changeOverlapObjParent(OverlapProductPoint);
                return overlapProduct;
            }
            else
            {
                // Bubble sort by draw order, smallest key first. For a UIWidget the key is its
                // negated depth, so the widget drawn on top sorts to the front. For any other
                // object the key is its local z. Pairs where either hit has a null transform are
                // left unswapped.
                for (int i = RaycastHit3DList.Count; i > 0; i--)
                {
                    // Each outer pass compares neighbours j and j+1 up to index i-2, so the
                    // largest key settles at i-1 and the next pass can stop one place earlier.
                    // Example with three hits: the first pass compares pairs 0-1 and 1-2, the
                    // second only 0-1, and the third does nothing.
                    for (int j = 0; j < i - 1; j++)
                    {
                        //RaycastHit状态为null,不判断
                        RaycastHit temp = RaycastHit3DList[j];
                        if (temp.transform != null)
                        {
                            temp = RaycastHit3DList[j + 1];
                            if (temp.transform != null)
                            {
                                // Both keys start as localPosition.z and are replaced below by the
                                // negated widget depth when the hit carries a UIWidget. A widget's
                                // key can therefore be compared against a plain z value of a
                                // neighbour.
                                float distenceLastnum = 0;
                                float distenceThisNum = 0;
                                temp = RaycastHit3DList[j];
                                distenceLastnum = temp.transform.localPosition.z; ;
                                temp = RaycastHit3DList[j + 1];
                                distenceThisNum = temp.transform.localPosition.z;
                                temp = RaycastHit3DList[j];
                                //要查询的家具判断,是不是家具,家具需要以家具记录的深度为准不是localPosition.z
                                if (temp.transform.GetComponent<UIWidget>() != null)
                                {
                                    temp = RaycastHit3DList[j];
                                    // Example: widgets with depth 5 and 8 get keys -5 and -8, so
                                    // the depth 8 widget, drawn on top, moves ahead of the depth 5
                                    // one.
                                    distenceLastnum = -temp.transform.GetComponent<UIWidget>().depth;
                                }
                                temp = RaycastHit3DList[j + 1];
                                if (temp.transform.GetComponent<UIWidget>() != null)
                                {
                                    temp = RaycastHit3DList[j + 1];
                                    distenceThisNum = -temp.transform.GetComponent<UIWidget>().depth;
                                }
                                // The swap needs a strictly greater key, so two hits with equal
                                // keys keep the order they had before.
                                if (distenceLastnum > distenceThisNum)
                                {
                                    RaycastHit temp1 = RaycastHit3DList[j];
                                    RaycastHit3DList[j] = RaycastHit3DList[j + 1];
                                    RaycastHit3DList[j + 1] = temp1;
                                }
                            }
                        }
                    }
                }
                // If the furniture that is already selected lies anywhere under the tap, it wins
                // over anything drawn above it. Repeated taps therefore keep the same selection,
                // except while a product group is being added.
                if (DrawRoomScript.drawRoomScript.ontapGObj != null && !shareMethods.isAddProductGroup)
                {
                    // Set only when the current selection is among the furniture hits. The sorted
                    // order does not matter here because the match is by object identity.
                    bool isNeedSearchCurrnetClickProduct = false;
                    GameObject CurrnetClickFurniture = null;
                    foreach (RaycastHit h in RaycastHit3DList)
                    {
                        if (!(h.collider == null || h.collider.gameObject == null) && h.collider.gameObject.CompareTag("Furniture"))
                        {
                            if (h.collider.gameObject == DrawRoomScript.drawRoomScript.ontapGObj)
                            {
                                isNeedSearchCurrnetClickProduct = true;
                                CurrnetClickFurniture = h.collider.gameObject;
                                break;
                            }
                        }
                    }
                    if (isNeedSearchCurrnetClickProduct == true)
                    {
                        // This return does not touch the marker, which has not been moved yet in
                        // this call; it is only reparented inside the try block below.
                        return CurrnetClickFurniture;
                    }
                }
                shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum 111");
                // Any exception while reading the texture (for example GetPixels on an unreadable
                // texture) is logged, and the method then falls through to return null.
                try
                {
                    // Hits are walked in sorted draw order. The first door, window or hole returns
                    // immediately. Furniture returns only when the tapped pixel is opaque or the
                    // furniture belongs to a group.
                    foreach (RaycastHit h in RaycastHit3DList)
                    {
                        // Hits whose collider or GameObject is null are skipped without ending the
                        // walk.
                        if (!(h.collider == null || h.collider.gameObject == null))
                        {
                            GameObject obj = h.collider.gameObject;
                            if (obj.CompareTag("Furniture"))
                            {
                                //如果碰撞到带有透明通道的材质,就可以对比当前点击位置的透明度
                                if (obj.GetComponent<UITexture>() != null && OverlapProductPoint != null)
                                {
                                    // A mainTexture that is not a Texture2D throws on this cast,
                                    // and the catch below then ends the walk with a null result.
                                    Texture2D tex = (Texture2D)obj.GetComponent<UITexture>().mainTexture;
                                    // The marker is moved under the furniture's parent so its
                                    // local position is the hit point expressed in the furniture's
                                    // own coordinate space.
                                    _ = OverlapProductPoint.transform.parent;
                                    // Setting parent before position matters: the world position
                                    // is applied after the reparent, so the following
                                    // localPosition read is in the furniture parent's space.
                                    OverlapProductPoint.transform.parent = obj.transform.parent;
                                    OverlapProductPoint.transform.position = h.point;
                                    // Stays empty when the furniture has no product data, in which
                                    // case both pick distances stay 0 and sampling starts at texel
                                    // 0,0 or its mirrored corner.
                                    List<Vector2> rotateAnglePoint = new List<Vector2>();
                                    // Only x and y of the local hit point are used; the plan is
                                    // treated as flat, so z is dropped.
                                    Vector2 hitPoint = new Vector2(OverlapProductPoint.transform.localPosition.x, OverlapProductPoint.transform.localPosition.y);
                                    // Furniture with a UITexture but without FurnitureInfo3D is
                                    // neither returned nor queued; the walk simply goes on to the
                                    // next hit.
                                    if (obj.GetComponent<FurnitureInfo3D>() != null)
                                    {
                                        // 360 minus the z rotation undoes the furniture's
                                        // rotation. The value is converted to radians below, where
                                        // 0.0174532924 is π/180.
                                        float totalAngle = 360f - obj.transform.localEulerAngles.z;

                                        FurnitureInfo3D info3D = obj.GetComponent<FurnitureInfo3D>();
                                        RoomProductDto ProductDto = info3D.GetMyProductDto();
                                        // Default offsets of 0 are used when GetMyProductDto
                                        // returns null.
                                        float pickVerticalDis = 0f;
                                        float pickHorizontalDis = 0f;
                                        if (ProductDto != null)
                                        {
                                            // realSize is parsed as "length_width", for example
                                            // "120_60". A string without '_' throws here, and the
                                            // catch then makes the tap return null.
                                            string[] sizeLWsString = ProductDto.realSize.Split(new char[1] { '_' });
                                            float lenghtTh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeLWsString[0]);
                                            float widthTh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeLWsString[1]);
                                            // The rectangle passed in has the real length and
                                            // width divided by furnitureScale, is centred on the
                                            // furniture's local position and is turned by
                                            // totalAngle converted to radians. Only corners 0, 2
                                            // and 3 of the returned list are used below.
                                            rotateAnglePoint = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(lenghtTh / furnitureScale, widthTh / furnitureScale, new Vector2(obj.transform.localPosition.x, obj.transform.localPosition.y), 0.0174532924f * totalAngle);
                                            bool isTransformPoint = false;
                                            // These are the perpendicular distances from the hit
                                            // to the rectangle edges through corner 3. They give
                                            // the hit's offset along the length and along the
                                            // width, measured from corner 3.
                                            Vector2 otherPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(rotateAnglePoint[3], rotateAnglePoint[2], hitPoint, out isTransformPoint);
                                            pickVerticalDis = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(rotateAnglePoint[3], otherPoint);
                                            otherPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(rotateAnglePoint[3], rotateAnglePoint[0], hitPoint, out isTransformPoint);
                                            // The second projection uses the edge from corner 3 to
                                            // corner 0, so this distance is measured along the
                                            // width and later becomes the texel row.
                                            pickHorizontalDis = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(rotateAnglePoint[3], otherPoint);
                                            if (ProductDto != null)
                                            {
                                                // The distances are scaled from world units to
                                                // texels. Example: length 200, furnitureScale 2
                                                // gives 100 units across; a 25 unit offset on a 512
                                                // px wide texture maps to x = 25/100*512 = 128.
                                                pickVerticalDis = pickVerticalDis / (lenghtTh / furnitureScale) * tex.width;
                                                // Example for the rows: width 60 with furnitureScale
                                                // 2 gives 30 units; a 15 unit offset on a 256 px
                                                // tall texture maps to y = 15/30*256 = 128.
                                                pickHorizontalDis = pickHorizontalDis / (widthTh / furnitureScale) * tex.height;
                                            }
                                        }
                                        // A negative scale means the object is mirrored, so the
                                        // texel coordinate is counted from the opposite edge.
                                        if (obj.transform.localScale.x < 0)
                                        {
                                            //如果有透视与翻转将左右切换
                                            pickVerticalDis = tex.width - pickVerticalDis;
                                        }
                                        // Example: on a 256 px tall texture a row of 40 becomes
                                        // 216 when the y scale is negative. Both mirror checks run
                                        // independently, so an object flipped both ways is
                                        // mirrored on both axes.
                                        if (obj.transform.localScale.y < 0)
                                        {
                                            //如果有透视与翻转将上下切换
                                            pickHorizontalDis = tex.height - pickHorizontalDis;
                                        }
                                        // Abs comes before the cast, and the cast truncates toward
                                        // zero. Example: 127.8 becomes 127, and -3.2 becomes 3.
                                        int getTexPointX = (int)Mathf.Abs(pickVerticalDis);
                                        int getTexPointY = (int)Mathf.Abs(pickHorizontalDis);
                                        // These hold the width and height of the block to sample,
                                        // not a texel position.
                                        int getTexHeightWith = 0;
                                        int getTexHeightHeight = 0;
                                        // Samples a block of up to 4×4 texels starting at the hit.
                                        // The block is clipped at the right and top edges and
                                        // never has a negative size. Example: width 512, x 510
                                        // gives a block 2 wide.
                                        if (getTexPointX <= tex.width - 4)
                                        {
                                            // Room remains for a full 4 texels to the right of the
                                            // hit.
                                            getTexHeightWith = 4;
                                        }
                                        else
                                        {
                                            // Near the right edge the block shrinks to the texels
                                            // left. Example: width 512 and x 510 gives 2.
                                            getTexHeightWith = tex.width - getTexPointX;
                                        }
                                        // A hit past the right edge gives a negative width, for
                                        // example x 600 on width 512 gives -88, and it is clamped
                                        // to 0 here.
                                        if (getTexHeightWith < 0)
                                        {
                                            getTexHeightWith = 0;
                                        }
                                        if (getTexPointY <= tex.height - 4)
                                        {
                                            // Room remains for a full 4 texels above the hit.
                                            getTexHeightHeight = 4;
                                        }
                                        else
                                        {
                                            // Near the top edge the block shrinks in the same way
                                            // as the width. Example: height 256 and y 254 gives 2.
                                            getTexHeightHeight = tex.height - getTexPointY;
                                        }
                                        // A row past the top edge is clamped to a block height of
                                        // 0, as for the width.
                                        if (getTexHeightHeight < 0)
                                        {
                                            getTexHeightHeight = 0;
                                        }
                                        // Only these formats are sampled. A furniture item with
                                        // any other format falls through without being selected.
                                        if (tex.format == TextureFormat.RGBA32 || tex.format == TextureFormat.ARGB32 || tex.format == TextureFormat.DXT5 || tex.format == TextureFormat.BGRA32 || tex.format == TextureFormat.RGB24 || tex.format == TextureFormat.Alpha8 || tex.format == TextureFormat.DXT1)
                                        {
                                            // The block starts at the lower-left texel
                                            // getTexPointX, getTexPointY, so the array holds width
                                            // times height colours, at most 16.
                                            Color[] col = tex.GetPixels(getTexPointX, getTexPointY, getTexHeightWith, getTexHeightHeight);

                                            // The test stops at the first texel that is visible
                                            // enough, so one opaque texel in the block is enough
                                            // to select the furniture.
                                            for (int ii = 0; ii < col.Length; ii++)
                                            {
                                                // Any sampled texel with alpha above 0.1 counts as a
                                                // hit on the visible part of the image.
                                                if (col[ii].a > 0.1f)
                                                {
                                                    changeOverlapObjParent(OverlapProductPoint);
                                                    return obj;
                                                }
                                            }
                                            // A transparent spot on a furniture item that is not
                                            // grouped is queued in overlapProductList, and the
                                            // search moves on to the item drawn below it.
                                            // CancelOverlapProductSuperstratum later re-enables
                                            // the colliders of queued items.
                                            if (obj.GetComponent<BoxCollider>() != null)
                                            {
                                                // Becomes true only when the product belongs to a
                                                // level-1 group according to GroupController.
                                                bool isOPGroup = false;
                                                FurnitureInfo3D finfo = obj.GetComponent<FurnitureInfo3D>();
                                                // Furniture without FurnitureInfo3D or with a null
                                                // product GUID skips the group lookup and is treated
                                                // as ungrouped.
                                                if (finfo != null && finfo.myProGUID != null)
                                                {
                                                    HouseGroupProduct pro1 = null;
                                                    HouseGroupProduct pro2 = null;
                                                    // Only the second output, pro2, decides the outcome;
                                                    // pro1 is read but not used for the choice.
                                                    GroupController.Instance.GetProductInGroupAndLevel1Group(finfo.myProGUID, out pro1, out pro2);
                                                    // A product that has a level-1 group is returned
                                                    // even when the tapped spot is transparent, so the
                                                    // group is still picked.
                                                    if (pro2 != null)
                                                    {
                                                        isOPGroup = true;
                                                    }
                                                }
                                                if (isOPGroup == false)
                                                {
                                                    // The list is not checked for the object first, so
                                                    // the same furniture can be queued more than once
                                                    // across taps; the cancel method handles repeats
                                                    // harmlessly. Nothing in this method disables the
                                                    // collider itself.
                                                    overlapProductList.Add(obj);
                                                }
                                                else
                                                {
                                                    changeOverlapObjParent(OverlapProductPoint);
                                                    return obj;
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                            else if (obj.CompareTag("Door") || obj.CompareTag("Window") || obj.CompareTag("Hole") || obj.CompareTag("2DDefaultDoorTag") || obj.CompareTag("2DDefaultWinTag") || obj.CompareTag("2DDefaultYaKouTag"))
                            {
                                // Openings are returned on the first sorted match without any
                                // alpha test, so a door drawn above a furniture item wins even
                                // over the item's opaque pixels.
                                changeOverlapObjParent(OverlapProductPoint);
                                return obj;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged. Control then leaves the try and reaches the
                    // shared null return below, so a failure on one hit also ends the search for
                    // any hit drawn lower.
                    shareMethods.AddLogStrMessage("tex.width catch error = " + ex.Message);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum end");
        // Reached on no hits, no match, a failure in the texture walk, or when every furniture hit
        // was transparent and ungrouped.
        changeOverlapObjParent(OverlapProductPoint);
        return null;
    }
    /// <summary>
    /// Moves the marker back under the house anchor and shows it. A null marker is ignored.
    /// </summary>
    static void changeOverlapObjParent(GameObject overlapObj)
    {
        // A scene without an object named "OverlapProductPoint" passes null here and nothing
        // happens.
        if (overlapObj != null)
        {
            // Assigning transform.parent keeps the marker's world position, so only its parent
            // changes. The marker is then always left active, even if something had hidden it
            // before the tap.
            overlapObj.transform.parent = GlobalObject.houseAnchor.transform;
            overlapObj.SetActive(true);
        }
    }
    /// <summary>
    /// Re-enables the box colliders of every queued furniture item, skipping destroyed ones, and
    /// empties the queue.
    /// </summary>
    public static void CancelOverlapProductSuperstratum()
    {
        shareMethods.AddDiagnosisLogStrMessage("CancelOverlapProductSuperstratum");
        // An empty queue skips the loop and the Clear.
        if (overlapProductList.Count > 0)
        {
            foreach (GameObject b in overlapProductList)
            {
                // The null check uses Unity's overloaded comparison, so a queued object that was
                // destroyed since it was added compares equal to null and is skipped.
                if (b != null && b.GetComponent<BoxCollider>() != null)
                {
                    ((BoxCollider)b.GetComponent<BoxCollider>()).enabled = true;
                }
            }
            // The queue is emptied once every collider is back on; a repeated call does nothing
            // until OverlapProductSuperstratum queues new items.
            overlapProductList.Clear();
        }
    }

    /// <summary>
    /// Only "01" and "10" give pmx = -1. Every other string, including unknown values and null,
    /// leaves both outputs at 1. pmz is always 1.
    /// </summary>
    public static void GetFlipStatus(string curFlipStatus, out int pmx, out int pmz)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus curFlipStatus = " + curFlipStatus);
        // Both outputs are set before any comparison, so every path leaves them assigned.
        pmx = 1;
        pmz = 1;
        // Across the four two-character strings, pmx becomes -1 exactly when the two characters
        // differ; the "00" and "11" branches only assign the defaults again.
        if (curFlipStatus == "01")
        {
            pmx = -1;
            pmz = 1;
        }
        else if (curFlipStatus == "00")
        {
            pmx = 1;
            pmz = 1;
        }
        else if (curFlipStatus == "11")
        {
            pmx = 1;
            pmz = 1;
        }
        else if (curFlipStatus == "10")
        {
            pmx = -1;
            pmz = 1;
        }
    }
    /// <summary>
    /// 由输入的GUID回去搜寻门的资料
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public static RoomWallDoorDto searchDoorFromData(string cGUID, bool searchDeleteWall = false)
    {
        // The first door, in wall-list order, whose gUID is contained in cGUID is returned; null
        // means no match.
        shareMethods.AddDiagnosisLogStrMessage("searchDoorFromData");
        RoomWallDoorDto returnValue = null;
        foreach (RoomWallDto t in currentProgramData.WallList)
        {
            if (t != null)
            {
                // The condition amounts to searchDeleteWall or a wall that is not deleted. Deleted
                // doors are always skipped, even when deleted walls are searched.
                if (searchDeleteWall == true || (searchDeleteWall == false && t.DeleteStatus != 1))
                {
                    if (t.WallDoorList != null && t.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto t1 in t.WallDoorList)
                        {
                            // Contains, not equality: an empty door gUID matches any cGUID.
                            if (t1 != null && t1.DeleteStatus != 1 && cGUID.Contains(t1.gUID))
                            {
                                // Because the test is a substring test, cGUID "abc123" matches a
                                // door with gUID "abc" as well as one with "abc123"; whichever
                                // comes first wins.
                                return t1;
                            }
                        }
                    }
                }
            }

        }
        // Only reached without a match, so the result here is always null.
        return returnValue;
    }

    /// <summary>
    /// 由输入的GUID回去搜寻窗户的资料
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public static RoomWallWindowDto searchWindowFromData(string cGUID, bool searchDeleteWall = false)
    {
        // Same walk and substring match as searchDoorFromData, over each wall's window list
        // instead of its door list.
        shareMethods.AddDiagnosisLogStrMessage("searchWindowFromData");
        RoomWallWindowDto returnValue = null;
        foreach (RoomWallDto t in currentProgramData.WallList)
        {
            if (t != null)
            {
                if (searchDeleteWall == true || (searchDeleteWall == false && t.DeleteStatus != 1))
                {
                    if (t.WallWindowList != null && t.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto t1 in t.WallWindowList)
                        {
                            // Deleted windows are always skipped, regardless of searchDeleteWall.
                            if (t1 != null && t1.DeleteStatus != 1 && cGUID.Contains(t1.gUID))
                            {
                                return t1;
                            }
                        }
                    }
                }
            }

        }
        return returnValue;
    }

    /// <summary>
    /// 由输入的GUID回去搜寻洞的资料
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public static RoomWallHoleDto searchHoleFromData(string cGUID, bool searchDeleteWall = false)
    {
        shareMethods.AddDiagnosisLogStrMessage("searchHoleFromData");
        RoomWallHoleDto returnValue = null;
        // Same walk and substring match as searchDoorFromData, over each wall's hole list.
        foreach (RoomWallDto t in currentProgramData.WallList)
        {
            if (t != null)
            {
                if (searchDeleteWall == true || (searchDeleteWall == false && t.DeleteStatus != 1))
                {

                    if (t.WallHoleList != null && t.WallHoleList.Count > 0)
                    {
                        foreach (RoomWallHoleDto t1 in t.WallHoleList)
                        {
                            // Deleted holes are always skipped, regardless of searchDeleteWall.
                            if (t1 != null && t1.DeleteStatus != 1 && cGUID.Contains(t1.gUID))
                            {
                                return t1;
                            }
                        }
                    }
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// 找出LeftDownP和rightUpP
    /// </summary>
    public static void getLeftDownAndRightUpPoint(List<Vector2> points, out Vector2 leftDownP, out Vector2 rightUpP)
    {
        shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
        // Points are ranked by x + y, so the list must hold at least one point; an empty list
        // throws here. Both outputs start at the first point.
        float maxDis = (points[0].x + points[0].y);
        float minDis = (points[0].x + points[0].y);
        leftDownP = points[0];
        rightUpP = points[0];
        // Example: points (0,0), (4,1), (1,5), (5,5) have sums 0, 5, 6, 10, giving leftDownP (0,0)
        // and rightUpP (5,5). Strict comparisons keep the earlier point when sums tie.
        for (int i = 0; i < points.Count; i++)
        {
            float disAdd = (points[i].x + points[i].y);
            if (maxDis < disAdd)
            {
                maxDis = disAdd;
                rightUpP = points[i];
            }
            if (minDis > disAdd)
            {
                minDis = disAdd;
                leftDownP = points[i];
            }
        }
    }

    /// <summary>
    /// 取得Room的最大dot长宽
    /// </summary>
    /// <param name="cRoom"></param>
    /// <param name="Length"></param>
    /// <param name="Width"></param>
    public static void GetRoomMaxLengthAndWidth(RoomDto cRoom, out float Length, out float Width)
    {
        // Gives the bounding-box size of the room's points that are not deleted. With no such
        // points, both outputs stay 0.
        Length = 0;
        // cRoom must not be null, as its point list is read directly. GUIDs that
        // GetPointDataByGUID cannot resolve are skipped.
        Width = 0;
        bool isStart1 = true;
        float minX = 0, minY = 0, maxX = 0, maxY = 0;
        foreach (string t1 in cRoom.PointGUIDList)
        {
            RoomPointDto point = GetPointDataByGUID(t1);
            if (point != null && point.DeleteStatus != 1)
            {
                // The first usable point seeds all four bounds, so the starting zeros never widen
                // the box.
                if (isStart1)
                {
                    isStart1 = false;
                    minX = (float)point.x;
                    minY = (float)point.y;
                    maxX = (float)point.x;
                    maxY = (float)point.y;
                }
                if (minX > point.x)
                {
                    minX = (float)point.x;
                }
                if (minY > point.y)
                {
                    minY = (float)point.y;
                }
                if (maxX < point.x)
                {
                    maxX = (float)point.x;
                }
                if (maxY < point.y)
                {
                    maxY = (float)point.y;
                }
            }
        }
        // Example: points (100,50), (500,50), (500,350) give Length 400 and Width 300.
        Length = Mathf.Abs(maxX - minX);
        Width = Mathf.Abs(maxY - minY);
    }

    /// <summary>
    /// 取得Room的中心点与最大半径
    /// </summary>
    /// <param name="cRoom"></param>
    /// <param name="maxRadius"></param>
    public static Vector2 GetRoomCenter(RoomDto cRoom, out float maxRadius)
    {
        // Both outputs start at 0, and all four bounds stay 0 when no usable point is found.
        shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
        maxRadius = 0;
        bool isStart1 = true;
        float minX = 0, minY = 0, maxX = 0, maxY = 0;
        // In HomeMode, or with a null room, the bounds cover every point in the program rather
        // than only the room's points.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode || cRoom == null)
        {
            // Deleted and null points are skipped here too, so only live points of the whole
            // program set the bounds.
            foreach (RoomPointDto t1 in currentProgramData.PointList)
            {

                if (t1 != null && t1.DeleteStatus != 1)
                {
                    if (isStart1)
                    {
                        isStart1 = false;
                        minX = (float)t1.x;
                        minY = (float)t1.y;
                        maxX = (float)t1.x;
                        maxY = (float)t1.y;
                    }
                    if (minX > t1.x)
                    {
                        minX = (float)t1.x;
                    }
                    if (minY > t1.y)
                    {
                        minY = (float)t1.y;
                    }
                    if (maxX < t1.x)
                    {
                        maxX = (float)t1.x;
                    }
                    if (maxY < t1.y)
                    {
                        maxY = (float)t1.y;
                    }
                }
            }
        }
        else
        {
            if (cRoom != null)
            {
                // Room point GUIDs are resolved one by one; GUIDs that resolve to nothing or to a
                // deleted point are ignored.
                foreach (string t1 in cRoom.PointGUIDList)
                {
                    RoomPointDto point = GetPointDataByGUID(t1);
                    if (point != null && point.DeleteStatus != 1)
                    {
                        if (isStart1)
                        {
                            isStart1 = false;
                            minX = (float)point.x;
                            minY = (float)point.y;
                            maxX = (float)point.x;
                            maxY = (float)point.y;
                        }
                        if (minX > point.x)
                        {
                            minX = (float)point.x;
                        }
                        if (minY > point.y)
                        {
                            minY = (float)point.y;
                        }
                        if (maxX < point.x)
                        {
                            maxX = (float)point.x;
                        }
                        if (maxY < point.y)
                        {
                            maxY = (float)point.y;
                        }
                    }
                }
            }
        }

        // maxRadius is half the longer side of the bounding box. Example: a box of 400 by 300
        // gives 200 and a centre 200,150 from minX,minY. With no points found the centre is 0,0.
        maxRadius = Mathf.Abs(maxX - minX) > Mathf.Abs(maxY - minY) ? Mathf.Abs(maxX - minX) : Mathf.Abs(maxY - minY);
        maxRadius = maxRadius / 2;

        // The centre is the middle of the bounding box, not the average of the points. Example:
        // points (0,0), (10,0), (0,10), (1,1) give (5,5).
        float xCenter = minX + (maxX - minX) / 2;
        float yCenter = minY + (maxY - minY) / 2;
        return new Vector2(xCenter, yCenter);
    }

    /// <summary>
    /// 取得Room的中心点、最大半径与长宽
    /// </summary>
    /// <param name="cRoom"></param>
    /// <param name="maxRadius"></param>
    /// <param name="maxLength"></param>
    /// <param name="maxWidth"></param>
    public static Vector2 getRoomCenterAndMaxSize(RoomDto cRoom, out float maxRadius, out float maxLength, out float maxWidth)
    {
        // Both radius and sizes start at 0 and stay 0 when no usable point is found.
        shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
        maxRadius = 0;
        maxLength = 0;
        maxWidth = 0;
        bool isStart1 = true;
        float minX = 0, minY = 0, maxX = 0, maxY = 0;
        // Same bounds rules as GetRoomCenter; the box sides are also returned as length and width.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode || cRoom == null)
        {
            // Deleted and null points are skipped, as in GetRoomCenter.
            foreach (RoomPointDto t1 in currentProgramData.PointList)
            {

                if (t1 != null && t1.DeleteStatus != 1)
                {
                    if (isStart1)
                    {
                        isStart1 = false;
                        minX = (float)t1.x;
                        minY = (float)t1.y;
                        maxX = (float)t1.x;
                        maxY = (float)t1.y;
                    }
                    if (minX > t1.x)
                    {
                        minX = (float)t1.x;
                    }
                    if (minY > t1.y)
                    {
                        minY = (float)t1.y;
                    }
                    if (maxX < t1.x)
                    {
                        maxX = (float)t1.x;
                    }
                    if (maxY < t1.y)
                    {
                        maxY = (float)t1.y;
                    }
                }
            }
        }
        else
        {
            if (cRoom != null)
            {
                // Room point GUIDs are resolved as in GetRoomCenter, skipping unresolved and
                // deleted points.
                foreach (string t1 in cRoom.PointGUIDList)
                {
                    RoomPointDto point = GetPointDataByGUID(t1);
                    if (point != null && point.DeleteStatus != 1)
                    {
                        if (isStart1)
                        {
                            isStart1 = false;
                            minX = (float)point.x;
                            minY = (float)point.y;
                            maxX = (float)point.x;
                            maxY = (float)point.y;
                        }
                        if (minX > point.x)
                        {
                            minX = (float)point.x;
                        }
                        if (minY > point.y)
                        {
                            minY = (float)point.y;
                        }
                        if (maxX < point.x)
                        {
                            maxX = (float)point.x;
                        }
                        if (maxY < point.y)
                        {
                            maxY = (float)point.y;
                        }
                    }
                }
            }
        }

        // Example: a box of 400 by 300 gives maxRadius 200, maxLength 400 and maxWidth 300.
        maxRadius = Mathf.Abs(maxX - minX) > Mathf.Abs(maxY - minY) ? Mathf.Abs(maxX - minX) : Mathf.Abs(maxY - minY);
        maxRadius = maxRadius / 2;
        maxLength = Mathf.Abs(maxX - minX);
        maxWidth = Mathf.Abs(maxY - minY);

        // Same box-middle centre as GetRoomCenter, with the same 0,0 result when no point was
        // usable.
        float xCenter = minX + (maxX - minX) / 2;
        float yCenter = minY + (maxY - minY) / 2;
        return new Vector2(xCenter, yCenter);
    }

    /// <summary>
    /// 找出Mask最大MESH的中心点
    /// </summary>
    /// <returns></returns>
    public static Vector2 GetPolyFocus(MeshFilter floormesh, bool in3d = true)
    {
        // Returns the centroid of the mesh's largest triangle in world space, or 0,0 for a null or
        // empty mesh.
        Vector2 retVec = new Vector2();
        // Returns 0,0 for a missing filter. The check on the next line always passes after this
        // one.
        if (floormesh == null)
        {
            return retVec;
        }
        if (floormesh != null)
        {
            // Both arrays are read once before the loop, so the loop indexes local copies rather
            // than asking the mesh again for each triangle.
            Vector3[] verts = floormesh.mesh.vertices;
            int[] t = floormesh.mesh.triangles;

            float maxArea = 0;
            // Triangle indices come in groups of three; a mesh with no triangles leaves the result
            // at 0,0.
            for (int i = 0; i < t.Length; i += 3)
            {
                Vector3 verts1 = verts[t[i]];
                Vector3 verts2 = verts[t[i + 1]];
                Vector3 verts3 = verts[t[i + 2]];

                // Vertices are moved into world space first, so triangle areas are compared at
                // their scaled, rotated size.
                verts1 = floormesh.transform.TransformPoint(verts1);
                verts2 = floormesh.transform.TransformPoint(verts2);
                verts3 = floormesh.transform.TransformPoint(verts3);

                // A triangle with zero area can never replace the current result, because maxArea
                // starts at 0 and the test is strict.
                Triangle3 triangle = new Triangle3(verts1, verts2, verts3);
                // Strictly greater than: on equal areas the first triangle found is kept.
                if (maxArea < triangle.CalcArea())
                {
                    maxArea = triangle.CalcArea();
                    // The centroid is the average of the three world-space corners.
                    if (in3d)
                    {
                        // In 3D, the floor lies in the x-z plane, so z becomes the second
                        // coordinate and the result is scaled by exceptNum.
                        retVec = new Vector2((verts1.x + verts2.x + verts3.x) / 3 * exceptNum, (verts1.z + verts2.z + verts3.z) / 3 * exceptNum);
                    }
                    else
                    {
                        // The 2D result keeps x and y as they are, with no exceptNum scaling.
                        retVec = new Vector2((verts1.x + verts2.x + verts3.x) / 3, (verts1.y + verts2.y + verts3.y) / 3);
                    }
                }
            }
        }
        return retVec;
    }

    /// <summary>
    /// 取得任意点集合外框的中心点
    /// </summary>
    /// <param name="points"></param>
    public static Vector2 GetPointsCenter(List<Vector2> points)
    {
        // An empty list leaves every bound at 0 and returns 0,0.
        shareMethods.AddDiagnosisLogStrMessage("GetPointsCenter");
        bool isStart1 = true;
        float minX = 0, minY = 0, maxX = 0, maxY = 0;
        foreach (Vector2 t1 in points)
        {
            // The first point seeds all four bounds, so negative coordinates are handled
            // correctly.
            if (isStart1)
            {
                isStart1 = false;
                minX = t1.x;
                minY = t1.y;
                maxX = t1.x;
                maxY = t1.y;
            }
            if (minX > t1.x)
            {
                minX = t1.x;
            }
            if (minY > t1.y)
            {
                minY = t1.y;
            }
            if (maxX < t1.x)
            {
                maxX = t1.x;
            }
            if (maxY < t1.y)
            {
                maxY = t1.y;
            }
        }
        // Example: points (2,3), (8,3), (5,9) give the box 2..8 by 3..9 and centre (5,6).
        float xCenter = minX + (maxX - minX) / 2;
        float yCenter = minY + (maxY - minY) / 2;
        return new Vector2(xCenter, yCenter);
    }

    /// <summary>
    /// 获取Rendering所有家居
    /// </summary>
    public static string GetRenderingAllArticle()
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle");
        // The result lists IDs in the order found, without removing repeats; the same texture on
        // two walls appears twice.
        RenderingAllArticle renderingA = new RenderingAllArticle();
        // With exactly one room, every product and every opening on every wall is included.
        // Otherwise only the room with currentClickRoomGUID is used.
        if (currentProgramData.RoomList.Count == 1)
        {
            // The single room supplies its floor and ceiling textures only if it is not deleted.
            // An empty string and "0" both count as no texture.
            foreach (RoomDto t in currentProgramData.RoomList)
            {
                if (t != null && t.DeleteStatus != 1)
                {
                    if (t.floorTextureID != null && t.floorTextureID.Length > 0 && t.floorTextureID != "0")
                    {
                        renderingA.AllFurnitureGUIDList.Add(t.floorTextureID);
                    }
                    if (t.ceilingTextureID != null && t.ceilingTextureID.Length > 0 && t.ceilingTextureID != "0")
                    {
                        renderingA.AllFurnitureGUIDList.Add(t.ceilingTextureID);
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 11");
            // In the single-room case products are not filtered by room; every product that is not
            // deleted is listed.
            foreach (RoomProductDto t in currentProgramData.RoomProductDtoList)
            {
                if (t != null && t.DeleteStatus != 1)
                {
                    renderingA.AllFurnitureGUIDList.Add(t.productID);
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 22");

            // Wall sides are compared with RoomList[0].gUID, the only room in this branch, even
            // when that room itself is marked deleted.
            foreach (RoomWallDto t in currentProgramData.WallList)
            {
                if (t != null && t.DeleteStatus != 1)
                {
                    // Each side of a wall, A or B, contributes its texture only when that side
                    // faces the room being rendered.
                    if (!string.IsNullOrEmpty(t.WallmeshARoomGuid) && t.WallmeshARoomGuid == currentProgramData.RoomList[0].gUID)
                    {
                        if (t.WallmeshATextureID != null && t.WallmeshATextureID.Length > 0 && t.WallmeshATextureID != "0")
                        {
                            renderingA.AllFurnitureGUIDList.Add(t.WallmeshATextureID);
                        }
                    }
                    if (!string.IsNullOrEmpty(t.WallmeshBRoomGuid) && t.WallmeshBRoomGuid == currentProgramData.RoomList[0].gUID)
                    {
                        if (t.WallmeshBTextureID != null && t.WallmeshBTextureID.Length > 0 && t.WallmeshBTextureID != "0")
                        {
                            renderingA.AllFurnitureGUIDList.Add(t.WallmeshBTextureID);
                        }
                    }
                    // Openings on every live wall are listed here, with no check of which room the
                    // wall belongs to.
                    if (t.WallDoorList != null && t.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto t1 in t.WallDoorList)
                        {
                            if (t1 != null && t1.DeleteStatus != 1)
                            {
                                renderingA.AllFurnitureGUIDList.Add(t1.doorProductID);
                            }
                        }
                    }
                    if (t.WallWindowList != null && t.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto t1 in t.WallWindowList)
                        {
                            if (t1 != null && t1.DeleteStatus != 1)
                            {
                                // Windows and holes also provide their product ID through a field
                                // named doorProductID.
                                renderingA.AllFurnitureGUIDList.Add(t1.doorProductID);
                            }
                        }
                    }
                    if (t.WallHoleList != null && t.WallHoleList.Count > 0)
                    {
                        foreach (RoomWallHoleDto t1 in t.WallHoleList)
                        {
                            if (t1 != null && t1.DeleteStatus != 1)
                            {
                                renderingA.AllFurnitureGUIDList.Add(t1.doorProductID);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 333");
            // With zero rooms or several rooms, only the room whose GUID is currentClickRoomGUID
            // is used. If no such room exists, the list stays empty and an empty result is
            // serialized.
            RoomDto currentRoomData = GetRoomDtoDataByGUID(currentClickRoomGUID);
            if (currentRoomData != null)
            {
                if (currentRoomData.floorTextureID != null && currentRoomData.floorTextureID.Length > 0 && currentRoomData.floorTextureID != "0")
                {
                    renderingA.AllFurnitureGUIDList.Add(currentRoomData.floorTextureID);
                }
                if (currentRoomData.ceilingTextureID != null && currentRoomData.ceilingTextureID.Length > 0 && currentRoomData.ceilingTextureID != "0")
                {
                    renderingA.AllFurnitureGUIDList.Add(currentRoomData.ceilingTextureID);
                }
                foreach (RoomWallDto t in currentProgramData.WallList)
                {
                    if (t != null && t.DeleteStatus != 1)
                    {
                        // Wall textures follow the same side rule as the single-room case, but
                        // matched against the clicked room's GUID.
                        if (!string.IsNullOrEmpty(t.WallmeshARoomGuid) && t.WallmeshARoomGuid == currentRoomData.gUID)
                        {
                            if (t.WallmeshATextureID != null && t.WallmeshATextureID.Length > 0 && t.WallmeshATextureID != "0")
                            {
                                renderingA.AllFurnitureGUIDList.Add(t.WallmeshATextureID);
                            }
                        }
                        if (!string.IsNullOrEmpty(t.WallmeshBRoomGuid) && t.WallmeshBRoomGuid == currentRoomData.gUID)
                        {
                            if (t.WallmeshBTextureID != null && t.WallmeshBTextureID.Length > 0 && t.WallmeshBTextureID != "0")
                            {
                                renderingA.AllFurnitureGUIDList.Add(t.WallmeshBTextureID);
                            }
                        }
                        // In multi-room mode, openings are taken only from walls listed in the
                        // room's WallGUIDList.
                        if (currentRoomData != null && currentRoomData.WallGUIDList.Contains(t.gUID))
                        {
                            // Openings are gated by WallGUIDList, while wall textures above are
                            // gated by the side's room GUID, so a wall's texture can be listed
                            // even when its openings are not.
                            if (t.WallDoorList != null && t.WallDoorList.Count > 0)
                            {
                                foreach (RoomWallDoorDto t1 in t.WallDoorList)
                                {
                                    if (t1 != null && t1.DeleteStatus != 1)
                                    {
                                        renderingA.AllFurnitureGUIDList.Add(t1.doorProductID);
                                    }
                                }
                            }
                            if (t.WallWindowList != null && t.WallWindowList.Count > 0)
                            {
                                foreach (RoomWallWindowDto t1 in t.WallWindowList)
                                {
                                    if (t1 != null && t1.DeleteStatus != 1)
                                    {
                                        renderingA.AllFurnitureGUIDList.Add(t1.doorProductID);
                                    }
                                }
                            }
                            if (t.WallHoleList != null && t.WallHoleList.Count > 0)
                            {
                                foreach (RoomWallHoleDto t1 in t.WallHoleList)
                                {
                                    if (t1 != null && t1.DeleteStatus != 1)
                                    {
                                        renderingA.AllFurnitureGUIDList.Add(t1.doorProductID);
                                    }
                                }
                            }
                        }
                    }
                }
                shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 4444");

                // Products of the clicked room are added after its floor, ceiling, wall textures
                // and openings.
                foreach (RoomProductDto t in currentProgramData.RoomProductDtoList)
                {
                    // RoomDtoGuid is matched with Contains, so a product that lists several rooms
                    // is included for each of them.
                    if (t != null && t.DeleteStatus != 1 && t.RoomDtoGuid != null && t.RoomDtoGuid.Contains(currentRoomData.gUID))
                    {
                        renderingA.AllFurnitureGUIDList.Add(t.productID);
                    }
                }
            }
        }

        // The collected IDs are returned as a JSON string built with Json.NET default settings.
        return JsonConvert.SerializeObject(renderingA);
    }

    /// <summary>
    /// 输入墙的名子与墙的资料,回传该墙在房间内的腰线集合
    /// </summary>
    /// <param name="curWallName"></param>
    /// <param name="curWall"></param>
    /// <param name="roomName"></param>
    /// <returns></returns>
    public static List<YaoXianDto> ReturnCurWallYaoXianNum(string curWallName, RoomWallDto curWall, string roomName)
    {
        // When both curWallName and curWall are given, the name wins and the object is ignored.
        // The name is looked up as a wall GUID.
        shareMethods.AddDiagnosisLogStrMessage("ReturnCurWallYaoXianNum");
        List<YaoXianDto> returnDto = new List<YaoXianDto>();
        RoomWallDto checkWall = null;
        if (curWallName != null)
        {
            checkWall = GetWallDataByGUID(curWallName);
        }
        else if (curWall != null)
        {
            checkWall = curWall;
        }

        // Neither argument resolving to a wall gives an empty list, never null.
        if (checkWall != null)
        {
            foreach (YaoXianDto y1 in checkWall.YaoXianList)
            {
                // Only entries with DeleteStatus exactly 0 are kept. Room matching uses string
                // equality, so a null roomName matches only entries whose RoomGUID is null.
                if (y1.DeleteStatus == 0 && y1.RoomGUID == roomName)
                {
                    returnDto.Add(y1);
                }
            }
        }
        return returnDto;
    }

    /// <summary>
    /// 檢查房間內是否已經倩過腰线圖示
    /// </summary>
    /// <param name="_room"></param>
    /// <returns></returns>
    public static bool CheckYaoXianIsCreateAllWall(RoomDto _room)
    {
        // True means no wall of the room already has two or more live YaoXian entries for it; the
        // first wall with two or more ends the scan with false.
        shareMethods.AddDiagnosisLogStrMessage("CheckYaoXianIsCreateAllWall");
        bool checkYao = true;
        foreach (string wGUID in _room.WallGUIDList)
        {
            // An unresolved wall GUID gives a null wall, which ReturnCurWallYaoXianNum turns into
            // an empty list, so such walls count as having none. A room with no walls returns
            // true.
            RoomWallDto curWall = GetWallDataByGUID(wGUID);
            if (ShareMethods.ReturnCurWallYaoXianNum(null, curWall, _room.gUID).Count >= 2)
            {
                checkYao = false;
                break;
            }
        }
        return checkYao;
    }
    /// <summary>
    /// 獲取組成員的腰線集合
    /// </summary>
    /// <returns>The yao xian list.</returns>
    /// <param name="groupGUID">Group GUID.</param>
    public static List<YaoXianDto> getGroupYaoXianDto(string groupGUID)
    {
        // Only live walls are scanned, and the result keeps the wall-list order, then each wall's
        // own YaoXian order.
        shareMethods.AddDiagnosisLogStrMessage("getGroupYaoXianDto");
        List<YaoXianDto> tempDto = new List<YaoXianDto>();
        // A group GUID of 5 characters or fewer is treated as no group, and an empty list is
        // returned.
        if (groupGUID != null && groupGUID != "" && groupGUID.Length > 5)
        {
            foreach (RoomWallDto wall1 in currentProgramData.WallList)
            {
                if (wall1 != null && wall1.DeleteStatus != 1)
                {
                    //找出腰線資料
                    if (wall1.YaoXianList != null && wall1.YaoXianList.Count > 0)
                    {

                        for (int i = 0; i < wall1.YaoXianList.Count; i++)
                        {
                            // Null entries and those with DeleteStatus other than 0 are skipped;
                            // the group match is exact string equality.
                            if (wall1.YaoXianList[i] != null && wall1.YaoXianList[i].DeleteStatus == 0 && wall1.YaoXianList[i].MyGroupGUID == groupGUID)
                            {
                                tempDto.Add(wall1.YaoXianList[i]);
                            }
                        }
                    }
                }
            }
        }
        // An empty list is returned both for a short or missing group GUID and for a group with no
        // matching entries.
        return tempDto;
    }
}
