/*
 * Keeps two length labels per wall, one for each side, in the room drawing, and can add the wall's
 * remaining area to the label text. The label objects live in a dictionary keyed by the wall GUID
 * plus "_WallWithin1" or "_WallWithin2". They are created from the prefab under parentGObj on the
 * first refresh and reused after that. RefreshWallWithin places each object along the matching
 * wall outline edge, then uses floor raycasts to choose which sides to show. The other public
 * methods switch labels between highlighted and default looks, undo the zoom scale on labels,
 * rebuild area text, and hide or destroy the objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Reached through the static current field, so other scripts can call its public methods and start
/// RefreshWallWithin as a coroutine.
/// </summary>
public class WallWithinController : MonoBehaviour {

    public GameObject parentGObj;
    public GameObject wallWithinPrefab;
    #region 字段
    /// <summary>
    /// Maps "&lt;gUID&gt;_WallWithin1" and "&lt;gUID&gt;_WallWithin2" to the two label objects of
    /// each wall. Entries are added only by refreshWallWithinGObj and removed only by
    /// clearAllWallWithin, so hidden walls keep their objects.
    /// </summary>
    Dictionary<string, GameObject> allWallWithinGObjs = new Dictionary<string, GameObject>();
    #endregion


    #region Unity生命周期
    public static WallWithinController current;
    void Awake()
    {
        // The last instance to run Awake becomes the shared instance.
        current = this;
    }

    void Start()
    {

    }
    #endregion
    void Update()
    {

    }

    /// <summary>
    /// Runs as a coroutine and waits for the end of the frame before touching any label. A non-null
    /// wallDto takes precedence, and then walls is ignored. Otherwise each non-null wall in the
    /// list is either hidden, when DeleteStatus is 1, or refreshed. isDragUpDateWallCall is passed
    /// through so that calls made while dragging skip the raycasts.
    /// </summary>
    public IEnumerator RefreshWallWithin(List<RoomWallDto> walls, RoomWallDto wallDto = null, bool isDragUpDateWallCall= false)
    {
        yield return new WaitForEndOfFrame();
        if (wallDto != null)
        {
            refreshWallWithinGObj(wallDto, isDragUpDateWallCall);
        }
        else if (walls != null)
        {
            foreach (RoomWallDto _wall in walls)
            {
                if (_wall != null)
                {
                    if (_wall.DeleteStatus == 1)
                    {
                        deleteWallWithin(_wall);
                    }
                    else
                    {
                        refreshWallWithinGObj(_wall, isDragUpDateWallCall);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds or creates the wall's two label objects, walks every edge of the wall outline, and
    /// lays out the object whose step points match that edge. It then sets which of the two objects
    /// are active.
    /// </summary>
    void refreshWallWithinGObj(RoomWallDto _wall,bool isDragUpDateWallCall= false)
    {ShareMethods.shareMethods.AddLogStrMessage("refreshWallWithinGObj 0", false);
        string key1 = _wall.gUID + "_WallWithin1";
        string key2 = _wall.gUID + "_WallWithin2";
        GameObject wallWithin_1 = null;
        GameObject wallWithin_2 = null;

        if (allWallWithinGObjs.ContainsKey(key1))
        {
            wallWithin_1 = allWallWithinGObjs[key1];
        }
        else
        {
            // The first refresh of a wall creates its object and registers it. The "Wall" tag is
            // what setLabelStatusDefault later restores.
            wallWithin_1 = NGUITools.AddChild(parentGObj, wallWithinPrefab);
            wallWithin_1.name = key1;
            wallWithin_1.tag = "Wall";
            allWallWithinGObjs.Add(key1, wallWithin_1);
        }

        if (allWallWithinGObjs.ContainsKey(key2))
        {
            wallWithin_2 = allWallWithinGObjs[key2];
        }
        else
        {
            wallWithin_2 = NGUITools.AddChild(parentGObj, wallWithinPrefab);
            wallWithin_2.name = key2;
            wallWithin_2.tag = "Wall";
            allWallWithinGObjs.Add(key2, wallWithin_2);
        }
ShareMethods.shareMethods.AddLogStrMessage("refreshWallWithinGObj 1", false);
        List<Vector2> leftStep2DPoints;
        List<Vector2> rightStep2DPoints;
        RoomPointDto startPoint;
        RoomPointDto endPoint;
        // Returns the closed outline of the wall as 2D points. It also fills the left and right
        // step point lists that the edge matching below compares against.
        List<Vector2> wallTransformPoints = ShareMethods.GetWallVertexs(_wall, out leftStep2DPoints, out rightStep2DPoints, out startPoint, out endPoint);

        // These flags become true only if a raycast from the label's bottom point hits a collider
        // tagged "Floor". They stay false when no edge matches or when the call comes from a drag.
        bool haveWall_1Raycast = false;
        bool haveWall_2Raycast = false;
ShareMethods.shareMethods.AddLogStrMessage("refreshWallWithinGObj 2", false);
        for (int i = 0; i < wallTransformPoints.Count; i++)
        {
            Vector2 startPoint2DPosition = default(Vector2);
            Vector2 endPoint2DPosition = default(Vector2);
            // The last index pairs with index 0, which closes the outline. With 4 points the edges
            // are 0-1, 1-2, 2-3 and 3-0.
            if (i == wallTransformPoints.Count - 1)
            {
                startPoint2DPosition = wallTransformPoints[i];
                endPoint2DPosition = wallTransformPoints[0];
            }
            else
            {
                startPoint2DPosition = wallTransformPoints[i];
                endPoint2DPosition = wallTransformPoints[i + 1];
            }

            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startPoint2DPosition, endPoint2DPosition) + 180;
            Vector3 temp = (Vector2)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(startPoint2DPosition, endPoint2DPosition);
            // The label goes at the midpoint of the edge, pushed to z = -15.
            temp = new Vector3(temp.x, temp.y, -15);

            // With fewer than two points in either step list, no edge is laid out and the flags
            // stay false. Both objects are then set active with their previous layout.
            if (leftStep2DPoints.Count >= 2 && rightStep2DPoints.Count >= 2)
            {
                // An edge belongs to side 1 when its two ends lie within 1 unit of
                // leftStep2DPoints[1] and rightStep2DPoints[0], in either direction. Edges that
                // match neither side are skipped.
                if ((Vector2.Distance(startPoint2DPosition, leftStep2DPoints[1]) < 1 && Vector2.Distance(endPoint2DPosition, rightStep2DPoints[0]) < 1) || (Vector2.Distance(endPoint2DPosition, leftStep2DPoints[1]) < 1 && Vector2.Distance(startPoint2DPosition, rightStep2DPoints[0]) < 1))
                {
                    wallWithin_1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
                    // The widget width is the edge length cut down to an integer, so an edge of
                    // 250.8 units gives a width of 250.
                    wallWithin_1.GetComponent<UIWidget>().width = (int)Vector2.Distance(startPoint2DPosition, endPoint2DPosition);
                    wallWithin_1.transform.localPosition = temp;
                    UILabel label1 = wallWithin_1.GetComponentInChildren<UILabel>();
                    label1.fontSize = PlatformDefaultValue.wallLabelFontSize;

                    // Keeps the label text upright. From 90 to 270 degrees inclusive the label is
                    // turned a further 180. For example, z = 200 gives 380, which reads the same
                    // as 20.
                    if ((wallWithin_1.transform.rotation.eulerAngles.z < 90) || (wallWithin_1.transform.rotation.eulerAngles.z > 270))
                    {
                        label1.gameObject.transform.rotation = Quaternion.Euler(0, 0, wallWithin_1.transform.rotation.eulerAngles.z);
                    }
                    else
                    {
                        label1.gameObject.transform.rotation = Quaternion.Euler(0, 0, wallWithin_1.transform.rotation.eulerAngles.z + 180);
                    }

                    // The edge length is multiplied by furnitureScale and rounded to a whole
                    // number with no decimals. This plain number is what the area branch and later
                    // splits on 'm' read back.
                    label1.text = Convert.ToDouble((Vector2.Distance(startPoint2DPosition, endPoint2DPosition) * ShareMethods.furnitureScale)).ToString("0");

                    if (DrawRoomScript.drawRoomScript.IsAreaShow)
                    {
                        string length = label1.text;
                        RoomDto newRoom = null;
                        // Takes the first room that is not deleted and whose WallGUIDList holds
                        // this wall. If no room matches, newRoom stays null.
                        foreach (var room in ShareMethods.currentProgramData.RoomList)
                        {
                            if (room != null)
                            {
                                if (room.DeleteStatus != 1)
                                {
                                    if (room.WallGUIDList != null)
                                    {
                                        if (room.WallGUIDList.Contains(_wall.gUID))
                                        {
                                            newRoom = room;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        //计算块板(墙体)面积
                        float hasWallArea = ShareMethods.GetWinDoorHoleAreaInWall(_wall);
                        int aLength = 0;
                        // If the label text is not an integer, aLength stays 0. The area then
                        // becomes the negative of the window, door and hole area.
                        int.TryParse(length, out aLength);
                        // Example: a length of "3000" (mm) gives 3 times the room height, and the
                        // window, door and hole area is then subtracted. The F format shows the
                        // remainder with the culture's default decimals, e.g. "3000mm,7.50m²".
                        float area = (aLength / 1000f) * ShareMethods.returnRoomHeight(newRoom);
                        string leftArea = string.Format("{0:F}", area - hasWallArea);
                        label1.text = (length + "mm," + leftArea + "m²");
                    }
                    GameObject wall1point1 = ShareMethods.GetSubGameObjectBySubName(wallWithin_1, "BottomPoint");
                    // Moves the object so its origin lands on the world x and y of its
                    // "BottomPoint" child, keeping its own z. This changes the midpoint placement
                    // set just above.
                    wallWithin_1.transform.position = new Vector3(wall1point1.transform.position.x, wall1point1.transform.position.y, wallWithin_1.transform.position.z);
                    // Applies the current zoom to the label at once, instead of waiting for a
                    // scene-wide rescale.
                    setWallWithinDisplayScale(DrawRoomScript.drawRoomScript.curScaleSize, wallWithin_1);
                    //投射坐标，判断长度精灵点是否在地面上，优化投射
                    if (!isDragUpDateWallCall)
                    {
                        // The ray starts at the screen position of the bottom point after the
                        // move. Only the first "Floor" hit matters, so the loop stops there.
                        Ray ray1 = ShareMethods.DiliScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(wall1point1.transform.position), UICamera.mainCamera);
                        RaycastHit[] hits = Physics.RaycastAll(ray1, Mathf.Infinity);
                        foreach (RaycastHit hit in hits)
                        {
                            if (hit.collider != null)
                            {
                                if (hit.collider.CompareTag("Floor"))
                                {
                                    haveWall_1Raycast = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if ((Vector2.Distance(startPoint2DPosition, leftStep2DPoints[0]) < 1 && Vector2.Distance(endPoint2DPosition, rightStep2DPoints[1]) < 1) || (Vector2.Distance(endPoint2DPosition, leftStep2DPoints[0]) < 1 && Vector2.Distance(startPoint2DPosition, rightStep2DPoints[1]) < 1))
                {
                    wallWithin_2.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
                    // The same layout as side 1, applied to wallWithin_2 with its own label.
                    wallWithin_2.GetComponent<UIWidget>().width = (int)Vector2.Distance(startPoint2DPosition, endPoint2DPosition);
                    wallWithin_2.transform.localPosition = temp;
                    UILabel label2 = wallWithin_2.GetComponentInChildren<UILabel>();
                    label2.fontSize = PlatformDefaultValue.wallLabelFontSize;
                    if ((wallWithin_2.transform.rotation.eulerAngles.z < 90) || (wallWithin_2.transform.rotation.eulerAngles.z > 270))
                    {
                        label2.gameObject.transform.rotation = Quaternion.Euler(0, 0, wallWithin_2.transform.rotation.eulerAngles.z);
                    }
                    else
                    {
                        label2.gameObject.transform.rotation = Quaternion.Euler(0, 0, wallWithin_2.transform.rotation.eulerAngles.z + 180);
                    }
                    label2.text = Convert.ToDouble((Vector2.Distance(startPoint2DPosition, endPoint2DPosition) * ShareMethods.furnitureScale)).ToString("0");
                    if (DrawRoomScript.drawRoomScript.IsAreaShow)
                    {

                        // Adds area text in the same way as for side 1. The length is parsed back
                        // from the label text that was just written.
                        string length = label2.text;
                        RoomDto newRoom = null;
                        foreach (var room in ShareMethods.currentProgramData.RoomList)
                        {
                            if (room != null)
                            {
                                if (room.DeleteStatus != 1)
                                {
                                    if (room.WallGUIDList != null)
                                    {
                                        if (room.WallGUIDList.Contains(_wall.gUID))
                                        {
                                            newRoom = room;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        //计算块板(墙体)面积
                        float hasWallArea = ShareMethods.GetWinDoorHoleAreaInWall(_wall);
                        int aLength = 0;
                        int.TryParse(length, out aLength);
                        // A room height of zero, or a null room if the shared helper allows one,
                        // gives an area made only of the subtracted openings.
                        float area = (aLength / 1000f) * ShareMethods.returnRoomHeight(newRoom);
                        string leftArea = string.Format("{0:F}", area - hasWallArea);
                        label2.text = (length + "mm," + leftArea + "m²");
                    }
                    GameObject wall2Point1 = ShareMethods.GetSubGameObjectBySubName(wallWithin_2, "BottomPoint");
                    wallWithin_2.transform.position = new Vector3(wall2Point1.transform.position.x, wall2Point1.transform.position.y, wallWithin_2.transform.position.z);
                    setWallWithinDisplayScale(DrawRoomScript.drawRoomScript.curScaleSize, wallWithin_2);
                    //投射坐标，判断长度精灵点是否在地面上，优化投射
                    if (!isDragUpDateWallCall)
                    {
                        // Sets haveWall_2Raycast only. A side whose edge never matched keeps its
                        // flag false.
                        Ray ray2 = ShareMethods.DiliScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(wall2Point1.transform.position), UICamera.mainCamera);

                        RaycastHit[] hits1 = Physics.RaycastAll(ray2, Mathf.Infinity);

                        foreach (RaycastHit hit1 in hits1)
                        {
                            if (hit1.collider != null)
                            {
                                if (hit1.collider.CompareTag("Floor"))
                                {
                                    haveWall_2Raycast = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
ShareMethods.shareMethods.AddLogStrMessage("refreshWallWithinGObj 3", false);
        // Both sides on the floor, or neither, shows both labels. Exactly one side hitting the
        // floor shows only that one. So drag calls, which skip the raycasts, always leave both
        // labels visible.
        if (haveWall_1Raycast && haveWall_2Raycast)
        {
            wallWithin_1.SetActive(true);
            wallWithin_2.SetActive(true);
        }
        else if (!haveWall_1Raycast && !haveWall_2Raycast)
        {
            wallWithin_1.SetActive(true);
            wallWithin_2.SetActive(true);
        }
        else if (haveWall_1Raycast && !haveWall_2Raycast)
        {
            wallWithin_1.SetActive(true);
            wallWithin_2.SetActive(false);
        }
        else if (!haveWall_1Raycast && haveWall_2Raycast)
        {
            wallWithin_1.SetActive(false);
            wallWithin_2.SetActive(true);
        }
ShareMethods.shareMethods.AddLogStrMessage("refreshWallWithinGObj end", false);
    }

    /// <summary>
    /// 更改长度标签
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <param name="status">为True时需要跟进highLightWallGUID参数是否为wallGUID设置高亮色或默认颜色。为False时不关注highLightWallGUID参数是否为wallGUID</param>
    /// <param name="highLightWallGUID"></param>
    public void changeLenghtLabelStatus(string wallGUID,bool status, string highLightWallGUID)
    {
        // Looks up both labels of the wall. A missing key leaves its object null, and that side is
        // skipped.
        string key1 = wallGUID + "_WallWithin1";
        string key2 = wallGUID + "_WallWithin2";
        GameObject wallWithin_1 = null;
        GameObject wallWithin_2 = null;

        if (allWallWithinGObjs.ContainsKey(key1))
        {
            wallWithin_1 = allWallWithinGObjs[key1];
        }

        if (allWallWithinGObjs.ContainsKey(key2))
        {
            wallWithin_2 = allWallWithinGObjs[key2];
        }

        if (wallWithin_1 != null)
        {
            // If status is true, the label is highlighted and gets the brand colour only when
            // wallGUID equals highLightWallGUID. If false, the default look is restored whatever
            // highLightWallGUID holds.
            if (status)
            {
                setLabelStatusHighLight(wallWithin_1, wallGUID, highLightWallGUID);
            }
            else
            {
                setLabelStatusDefault(wallWithin_1);
            }
        }

        if (wallWithin_2 != null)
        {
            if (status)
            {
                setLabelStatusHighLight(wallWithin_2, wallGUID, highLightWallGUID);
            }
            else
            {
                setLabelStatusDefault(wallWithin_2);
            }
        }
    }

    /// <summary>
    /// Turns a label into its editable, selected form. It uses a larger font, the "ChangeWallLabel"
    /// tag, a raised z of -30 and background depth 18, and turns on its own collider.
    /// </summary>
    void setLabelStatusHighLight(GameObject gObj, string wallGUID,string highLightWallGUID)
    {
        Vector3 tempPos = gObj.transform.localPosition;
        BoxCollider boxCollider = gObj.GetComponent<BoxCollider>();
        Vector3 oldSize = boxCollider.size;
        // The collider height comes from the platform setting. It is overridden on Windows when
        // curCompanyIsSolriTia returns true.
        boxCollider.size = new Vector3(oldSize.x, PlatformDefaultValue.wallLabelHeight, oldSize.y);
        if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            boxCollider.size = new Vector3(oldSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, oldSize.y);
        }
        UISprite sprite = gObj.GetComponent<UISprite>();
        if (sprite != null)
        {
            UILabel label = sprite.GetComponentInChildren<UILabel>();
            label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
            label.transform.tag = "ChangeWallLabel";
            label.transform.localPosition = new Vector3(0f, 0f, -30);
            label.GetComponentInChildren<UITexture>().depth = 18;
            label.GetComponent<BoxCollider>().enabled = true;
            string length = label.text;
            // Keeps only the text before the first 'm'. "3000mm,7.50m²" becomes "3000", and a bare
            // "3000" stays as it is.
            length = length.Split('m')[0];
            label.text = length;
            //改变颜色
            WallSizeController.Instance.SetUITextureColor(label, 1);

            GameObject textBgGo = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
            if (textBgGo != null)
            {
                textBgGo.transform.localScale = new Vector3(1f, 1f, 1f);
                // The background width grows with the digit count. "3000" is 4 characters, so the
                // width is 4 times wallLabelwidth.
                textBgGo.GetComponent<UIWidget>().width = length.Length * PlatformDefaultValue.wallLabelwidth;
                textBgGo.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
            }
            // Only the wall named by highLightWallGUID gets BrandGreen text and an opaque white
            // texture. Other highlighted walls keep the colour set by SetUITextureColor.
            if (highLightWallGUID != null &&wallGUID == highLightWallGUID)
            {
                UITexture labelUITexture = label.gameObject.transform.GetComponentInChildren<UITexture>();
                if (labelUITexture != null)
                {
                    label.color = ShareMethods.shareMethods.BrandGreen;
                    labelUITexture.color = new Color(1f, 1f, 1f, 1f);
                }
            }
            // While displayedWallSelectAlert is 0, every highlight asks WallCenterLineDrawScript
            // to build the selection alert beside the label background.
            if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
            {
                WallCenterLineDrawScript.current.createWallSelectAlertGObjs(textBgGo);
            }
        }
    }

    /// <summary>
    /// Undoes setLabelStatusHighLight. It restores the "Wall" tags, sets z to -7, resets the
    /// label's local position, font, colour and background depth 9, and turns the label's collider
    /// off so it stops taking hits. It does not bring back the area text removed by the highlight.
    /// </summary>
    void setLabelStatusDefault(GameObject gObj)
    {
        gObj.transform.tag = "Wall";

        Vector3 tempPos = gObj.transform.localPosition;
        gObj.transform.localPosition = new Vector3(tempPos.x, tempPos.y, -7);
        BoxCollider boxCollider = gObj.GetComponent<BoxCollider>();
        Vector3 oldSize = boxCollider.size;
        boxCollider.size = new Vector3(oldSize.x, PlatformDefaultValue.wallLabelHeight, oldSize.y);
        if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            boxCollider.size = new Vector3(oldSize.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, oldSize.y);
        }
        UISprite sprite = gObj.GetComponent<UISprite>();
        if (sprite != null)
        {
            UILabel label = sprite.GetComponentInChildren<UILabel>();
            label.fontSize = PlatformDefaultValue.wallLabelFontSize;
            label.transform.tag = "Wall";
            label.GetComponentInChildren<UITexture>().depth = 9;
            label.transform.localPosition = new Vector3(0f, 0f, 0f);
            label.color = global::PlatformDefaultValue.wallLabelFontColor;
            label.GetComponent<BoxCollider>().enabled = false;
            //恢复颜色
            WallSizeController.Instance.UnSelect = false;
            WallSizeController.Instance.SetUITextureColor(label, 0);
        }
    }

    /// <summary>
    /// Sets each label's scale to the inverse of the zoom, so the text keeps a steady size on
    /// screen. A setScale of 2 gives a label scale of 0.5.
    /// </summary>
    public void setWallWithinDisplayScale(float setScale, GameObject wallGObj = null)
    {
        float temp = 1f / setScale;

        // Given one object, only its "Label" child is rescaled. Without one, every child of
        // parentGObj is rescaled, including any that are not registered in the dictionary.
        if (wallGObj != null)
        {
            GameObject labelGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Label");
            if (labelGObj != null)
            {
                labelGObj.transform.localScale = new Vector3(temp, temp, temp);
            }
        }
        else if (parentGObj != null)
        {
            for (int i = 0; i < parentGObj.transform.childCount; i++)
            {
                GameObject labelGObj = ShareMethods.GetSubGameObjectBySubName(parentGObj.transform.GetChild(i).gameObject, "Label");
                if (labelGObj != null)
                {
                    labelGObj.transform.localScale = new Vector3(temp, temp, temp);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the text of both labels from the length already shown, without recomputing any
    /// geometry. It is meant for when IsAreaShow is toggled.
    /// </summary>
    public void changeDisplayArea(GameObject wallGObj, RoomWallDto wallDto)
    {
        string key1 = wallDto.gUID + "_WallWithin1";
        string key2 = wallDto.gUID + "_WallWithin2";
        GameObject wallWithin_1 = null;
        GameObject wallWithin_2 = null;

        if (allWallWithinGObjs.ContainsKey(key1))
        {
            wallWithin_1 = allWallWithinGObjs[key1];
        }

        if (allWallWithinGObjs.ContainsKey(key2))
        {
            wallWithin_2 = allWallWithinGObjs[key2];
        }

        if (wallWithin_1 != null)
        {
            UISprite sprite = wallWithin_1.GetComponent<UISprite>();
            if (sprite != null)
            {
                // Passing true also finds labels on inactive objects, so hidden sides get the new
                // text too.
                UILabel label = sprite.GetComponentInChildren<UILabel>(true);
                // Everything before the first 'm' is the length, whether the text is "3000" or
                // "3000mm,7.50m²".
                string length = (label.text.Split('m'))[0];
                // Uses the same room lookup and area formula as refreshWallWithinGObj, so both
                // paths produce the same "<length>mm,<area>m²" form.
                if (DrawRoomScript.drawRoomScript.IsAreaShow)
                {
                    RoomDto newRoom = null;
                    foreach (var room in ShareMethods.currentProgramData.RoomList)
                    {
                        if (room != null)
                        {
                            if (room.DeleteStatus != 1)
                            {
                                if (room.WallGUIDList != null)
                                {
                                    if (room.WallGUIDList.Contains(wallDto.gUID))
                                    {
                                        newRoom = room;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //计算块板(墙体)面积
                    float hasWallArea = ShareMethods.GetWinDoorHoleAreaInWall(wallDto);
                    int aLength = 0;
                    int.TryParse(length, out aLength);
                    float area = (aLength / 1000f) * ShareMethods.returnRoomHeight(newRoom);
                    string leftArea = string.Format("{0:F}", area - hasWallArea);
                    label.text = (length + "mm," + leftArea + "m²");
                }
                else
                {
                    // With the area display off, only the number is left. The "mm" unit is dropped
                    // as well.
                    label.text = (length);
                }
            }
        }

        if (wallWithin_2 != null)
        {
            UISprite sprite = wallWithin_2.GetComponent<UISprite>();
            if (sprite != null)
            {
                UILabel label = sprite.GetComponentInChildren<UILabel>(true);
                // The same handling as for the first object, applied to the second side's label.
                string length = (label.text.Split('m'))[0];
                if (DrawRoomScript.drawRoomScript.IsAreaShow)
                {
                    RoomDto newRoom = null;
                    foreach (var room in ShareMethods.currentProgramData.RoomList)
                    {
                        if (room != null)
                        {
                            if (room.DeleteStatus != 1)
                            {
                                if (room.WallGUIDList != null)
                                {
                                    if (room.WallGUIDList.Contains(wallDto.gUID))
                                    {
                                        newRoom = room;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //计算块板(墙体)面积
                    float hasWallArea = ShareMethods.GetWinDoorHoleAreaInWall(wallDto);
                    int aLength = 0;
                    int.TryParse(length, out aLength);
                    float area = (aLength / 1000f) * ShareMethods.returnRoomHeight(newRoom);
                    string leftArea = string.Format("{0:F}", area - hasWallArea);
                    label.text = (length + "mm," + leftArea + "m²");
                }
                else
                {
                    label.text = (length);
                }
            }
        }
    }

    /// <summary>
    /// Hides both objects instead of destroying them. Their dictionary entries remain, so a later
    /// refresh of the same GUID reuses them.
    /// </summary>
    public void deleteWallWithin(RoomWallDto _wall)
    {
        string key1 = _wall.gUID + "_WallWithin1";
        string key2 = _wall.gUID + "_WallWithin2";
        if (allWallWithinGObjs.ContainsKey(key1))
        {
            GameObject wallWithin_1 = allWallWithinGObjs[key1];
            if(wallWithin_1!=null)
            {
                wallWithin_1.SetActive(false);
            }
        }
        if (allWallWithinGObjs.ContainsKey(key2))
        {
            GameObject wallWithin_2 = allWallWithinGObjs[key2];
            if(wallWithin_2!=null)
            {
                wallWithin_2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deactivates every child of parentGObj and leaves the dictionary alone. Any later refresh
    /// decides the visibility of each wall again.
    /// </summary>
    public void closeWallWithin()
    {
        if (parentGObj != null)
        {
            for (int i = 0; i < parentGObj.transform.childCount; i++)
            {
                parentGObj.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys every registered object at once and then empties the dictionary. After this, the
    /// next refresh of any wall creates new objects.
    /// </summary>
    public void clearAllWallWithin()
    {
        foreach (string key in allWallWithinGObjs.Keys)
        {
            GameObject gObj = allWallWithinGObjs[key];
            if (gObj != null)
            {
                DestroyImmediate(gObj);
            }
            // This only clears the local variable. The dictionary itself is emptied after the
            // loop, because it must not be changed while its keys are being enumerated.
            gObj = null;
        }
        allWallWithinGObjs.Clear();
    }
}
