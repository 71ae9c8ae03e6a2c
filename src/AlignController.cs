/*
 * Runs an alignment mode for the furniture selected in the 2D plan. The selected objects are kept
 * in ShareMethods.shareMethods.currentGroupObjs, and each object's name is its product GUID.
 * SetAlign measures the bounding box of the selection, treating a product inside a first-level
 * group as that whole group, and moves the 2D objects to an edge or centre line of the box without
 * touching stored data. confirmSetAlign writes the new positions into each record's coordinate and
 * keeps the old copies for undo. openOrCloseSetAlign with a value other than "0" puts objects back
 * at their stored coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlignController : MonoBehaviour
{
    public static AlignController Instance;
    /// <summary>
    /// Bounding box of the current selection, rebuilt by the first pass of SetAlign and read by its
    /// second pass; the values persist between calls.
    /// </summary>
    public float maxX, minX, maxY, minY;

    public Dictionary<string, Vector2> AlignOrignLocations = new Dictionary<string, Vector2>();
    private void Awake()
    {
        // The last instance to run Awake becomes the one reached through Instance.
        Instance = this;
    }

    /// <summary>
    /// Both branches paint each selected object's UITexture white and then drop the selection. They
    /// differ in the isAddProductGroup flag they leave and in whether objects are repositioned; any
    /// value other than "0", including null, takes the second branch.
    /// </summary>
    public void openOrCloseSetAlign(string value)
    {
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false);
        ShareMethods.shareMethods.AddLogStrMessage("fnOpenOrCloseAddGroup value = " + value);
        // This branch turns isAddProductGroup on and only clears highlights and selection; no
        // object is moved.
        if(value == "0")
        {
            ShareMethods.shareMethods.isAddProductGroup = true;
            ShareMethods.shareMethods.currentGroupInRoomGUID = "";
            //动态组合购买模式
            for(int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
            {
                if(ShareMethods.shareMethods.currentGroupObjs[i] != null)
                {
                    if(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>() != null)
                    {
                        ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>().color = Color.white;}
                }
            }
            // Also whitens the group objects tied to the product last picked in DrawLineTo2D and
            // forgets it, so no highlight outlives the cleared selection.
            if(DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }
            if(GlobalObject.groupDeleteBtn.activeSelf == true)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
            // Cleared only after the loop, because the loop needs the list to know which objects
            // to whiten.
            ShareMethods.shareMethods.currentGroupObjs.Clear();
        }
        else
        {
            // Turns isAddProductGroup off and, after clearing the selection, moves every object
            // back to the coordinate stored in its record, which undoes any SetAlign moves not yet
            // saved by confirmSetAlign.
            ShareMethods.shareMethods.isAddProductGroup = false;
            ShareMethods.shareMethods.currentGroupInRoomGUID = "";
            //横纵排列购买模式
            if(ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
            {
                for(int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
                {
                    GameObject Go = ShareMethods.shareMethods.currentGroupObjs[i];
                    if(Go == null){continue;}
                    if(Go.GetComponent<UITexture>() == null){continue;}
                    Go.GetComponent<UITexture>().color = Color.white;
                }
            }
            ShareMethods.shareMethods.currentGroupObjs.Clear();
            foreach(var currentProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Records with DeleteStatus 1 are skipped, and their objects are left where they
                // are.
                if(currentProductDto.DeleteStatus == 1) { continue; }
                
                var guid = currentProductDto.gUID;
                HouseGroupProduct aProductInGroup = null;
                HouseGroupProduct groupLevel1 = null;
                GroupController.Instance.GetProductInGroupAndLevel1Group(guid, out aProductInGroup, out groupLevel1);
                // A product inside a first-level group restores the whole group node instead of
                // its own object; a group with several members is set once per member, each time
                // to the same stored coordinate.
                if (groupLevel1 != null)
                {
                    var groupObject = GroupController.Instance.getGroupNodeObjIn2D(groupLevel1.GUID);
                    if(groupObject != null)
                    {
                        //设置坐标
                        string[] coorStr = groupLevel1.coordinate.Split('_');
                        float x=0,y=0;
                        // coordinate is read as "x_y..." and must hold at least two parts or
                        // coorStr[1] throws. A part that does not parse becomes 0, since TryParse
                        // writes 0 on failure, so "12_abc" places the object at (12, 0).
                        float.TryParse(coorStr[0], out x);
                        float.TryParse(coorStr[1], out y);
                        // Only x and y come from the record; the object's current local z is kept.
                        groupObject.transform.localPosition = new Vector3(x,y,groupObject.transform.localPosition.z);

                        //重新设置group的长宽表显示
                        FurnitureSize2D.Instance.GroupSetLabels(groupLevel1, true);
                    }
                }
                else
                {
                    // Products outside any group are found by GUID and moved themselves; a record
                    // with no data or no 2D object is skipped.
                    var productData = ShareMethods.GetProductDataByGUID(guid);
                    if(productData != null)
                    {
                        var go = ShareMethods.GetProductGObj(guid, null);
                        if(go != null)
                        {
                            //设置坐标
                            string[] coorStr = productData.coordinate.Split('_');
                            float x=0,y=0;
                            float.TryParse(coorStr[0], out x);
                            float.TryParse(coorStr[1], out y);
                            go.transform.localPosition = new Vector3(x,y,go.transform.localPosition.z);

                            //重新设置长宽表显示
                            FurnitureSize2D.Instance.SetFurnitureLabel(go.transform, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置排列
    /// </summary>
    /// <param name="type"></param>
    public void SetAlign(SetAlignType type)
    {
        // Holds each distinct selected item's stored centre, keyed by GUID. It removes duplicates
        // and tells the second pass which objects to move; an object not resolved here is never
        // moved.
        Dictionary<string, Vector2> locationDic = new Dictionary<string, Vector2>();
        for (int a = 0; a < ShareMethods.shareMethods.currentGroupObjs.Count; a++)
        {
            GameObject go = ShareMethods.shareMethods.currentGroupObjs[a];
            if (go == null) continue;
            // The selected object's name is used as the product GUID for every lookup below.
            string objGuid = go.name;

            HouseGroupProduct aProductInGroup = null;
            HouseGroupProduct groupLevel1 = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(objGuid, out aProductInGroup, out groupLevel1);
            if (groupLevel1 != null)
            {
                // Several selected members of the same first-level group count as one item,
                // measured with the group's own coordinate and realSize.
                if (locationDic.ContainsKey(groupLevel1.GUID) == false)
                {
                    // realSize is read like coordinate, width first and height second; a group's
                    // size is used as stored, without scaling.
                    string[] sizeStr = groupLevel1.realSize.Split('_');
                    string[] coorStr = groupLevel1.coordinate.Split('_');
                    float x=0,y=0;
                    float realWidth=0,realHeight=0;
                    float.TryParse(coorStr[0], out x);
                    float.TryParse(coorStr[1], out y);
                    float.TryParse(sizeStr[0], out realWidth);
                    float.TryParse(sizeStr[1], out realHeight);
                    // The first recorded entry seeds the box, and later entries only widen it.
                    if (locationDic.Count == 0)
                    {
                        minX = x - realWidth / 2;
                        maxX = x + realWidth / 2;
                        minY = y - realHeight / 2;
                        maxY = y + realHeight / 2;
                    }
                    else
                    {
                        // Example: a first item centred at (100, 50) sized 40 by 20 seeds x
                        // 80..120 and y 40..60. A second item centred at (200, 80) sized 60 by 40
                        // spans x 170..230 and y 60..100, giving minX 80, maxX 230, minY 40, maxY
                        // 100.
                        minX = minX > (x - realWidth / 2) ? (x - realWidth / 2) : minX;
                        maxX = maxX < (x + realWidth / 2) ? (x + realWidth / 2) : maxX;
                        minY = minY > (y - realHeight / 2) ? (y - realHeight / 2) : minY;
                        maxY = maxY < (y + realHeight / 2) ? (y + realHeight / 2) : maxY;
                    }
                    // The stored centre, not the on-screen position, feeds both passes, so each
                    // call starts from saved data: calling up and then left leaves only the left
                    // alignment.
                    locationDic.Add(groupLevel1.GUID, new Vector2(x, y));
                }
            }
            else
            {
                var productData = ShareMethods.GetProductDataByGUID(objGuid);
                if(productData != null)
                {
                    if(locationDic.ContainsKey(productData.gUID) == false)
                    {
                        string[] sizeStr = productData.realSize.Split('_');
                        string[] coorStr = productData.coordinate.Split('_');
                        float x=0,y=0;
                        float realWidth=0,realHeight=0;
                        float.TryParse(coorStr[0], out x);
                        float.TryParse(coorStr[1], out y);
                        float.TryParse(sizeStr[0], out realWidth);
                        float.TryParse(sizeStr[1], out realHeight);
                        // Unlike a group's size, a product's realSize is divided by 10 before use,
                        // so "400_200" gives a 40 by 20 box around its centre.
                        realWidth = realWidth / 10;
                        realHeight = realHeight / 10;

                        // Same seeding rule as for groups: whichever item enters locationDic
                        // first, group or product, sets the box.
                        if (locationDic.Count == 0)
                        {
                            minX = x - realWidth / 2;
                            maxX = x + realWidth / 2;
                            minY = y - realHeight / 2;
                            maxY = y + realHeight / 2;
                        }
                        else
                        {
                            minX = minX > (x - realWidth / 2) ? (x - realWidth / 2) : minX;
                            maxX = maxX < (x + realWidth / 2) ? (x + realWidth / 2) : maxX;
                            minY = minY > (y - realHeight / 2) ? (y - realHeight / 2) : minY;
                            maxY = maxY < (y + realHeight / 2) ? (y + realHeight / 2) : maxY;
                        }
                        locationDic.Add(productData.gUID, new Vector2(x, y));
                    }
                }
            }
        }

        // The second pass walks the selection again and moves each item resolved above to the edge
        // or centre line chosen by type. It keeps the other axis at the item's stored centre and
        // keeps the current z.
        for (int a = 0; a < ShareMethods.shareMethods.currentGroupObjs.Count; a++)
        {
            GameObject go = ShareMethods.shareMethods.currentGroupObjs[a];
            if (go == null) continue;
            string objGuid = go.name;

            HouseGroupProduct aProductInGroup = null;
            HouseGroupProduct groupLevel1 = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(objGuid, out aProductInGroup, out groupLevel1);
            if (groupLevel1 != null)
            {
                // For a grouped product the group's 2D node is moved, not the selected member;
                // members of the same group move it repeatedly to the same place.
                go = GroupController.Instance.getGroupNodeObjIn2D(groupLevel1.GUID);
                string[] coorStr = groupLevel1.realSize.Split('_');
                float realWidth, realHeight;
                float.TryParse(coorStr[0], out realWidth);
                float.TryParse(coorStr[1], out realHeight);

                if (go != null && locationDic.ContainsKey(groupLevel1.GUID))
                {
                    // With the example box (minX 80, maxX 230, minY 40, maxY 100), up puts the
                    // 20-high item's centre at y 90 and the 40-high item's at y 80, so both top
                    // edges meet at 100. Left gives x 100 and 110, horizon puts both centres at x
                    // 155, and verticle puts both at y 70.
                    switch (type)
                    {
                        case SetAlignType.up:
                            go.transform.localPosition = new Vector3(locationDic[groupLevel1.GUID].x, maxY - realHeight / 2, go.transform.localPosition.z);
                            break;
                        case SetAlignType.down:
                            go.transform.localPosition = new Vector3(locationDic[groupLevel1.GUID].x, minY + realHeight / 2, go.transform.localPosition.z);
                            break;
                        case SetAlignType.left:
                            go.transform.localPosition = new Vector3(minX + realWidth / 2, locationDic[groupLevel1.GUID].y, go.transform.localPosition.z);
                            break;
                        case SetAlignType.right:
                            go.transform.localPosition = new Vector3(maxX - realWidth / 2, locationDic[groupLevel1.GUID].y, go.transform.localPosition.z);
                            break;
                        case SetAlignType.horizon:
                            go.transform.localPosition = new Vector3(minX + (maxX - minX) / 2, locationDic[groupLevel1.GUID].y, go.transform.localPosition.z);
                            break;
                        case SetAlignType.verticle:
                            go.transform.localPosition = new Vector3(locationDic[groupLevel1.GUID].x, minY + (maxY - minY) / 2, go.transform.localPosition.z);
                            break;
                        default:
                            break;
                    }

                    //重新设置group的长宽表显示
                    FurnitureSize2D.Instance.GroupSetLabels(groupLevel1, true);
                }
            }
            else
            {
                var productData = ShareMethods.GetProductDataByGUID(objGuid);
                if(productData != null)
                {
                    string[] coorStr = productData.realSize.Split('_');
                    float realWidth, realHeight;
                    float.TryParse(coorStr[0], out realWidth);
                    float.TryParse(coorStr[1], out realHeight);
                    // Scaled by 10 as in the first pass, so edges line up with the box computed
                    // there.
                    realWidth = realWidth / 10;
                    realHeight = realHeight / 10;

                    // Here go is the selected object itself, which the earlier null check
                    // guarantees is present.
                    if (locationDic.ContainsKey(productData.gUID))
                    {
                        switch (type)
                        {
                            case SetAlignType.up:
                                go.transform.localPosition = new Vector3(locationDic[productData.gUID].x, maxY - realHeight / 2, go.transform.localPosition.z);
                                break;
                            case SetAlignType.down:
                                go.transform.localPosition = new Vector3(locationDic[productData.gUID].x, minY + realHeight / 2, go.transform.localPosition.z);
                                break;
                            case SetAlignType.left:
                                go.transform.localPosition = new Vector3(minX + realWidth / 2, locationDic[productData.gUID].y, go.transform.localPosition.z);
                                break;
                            case SetAlignType.right:
                                go.transform.localPosition = new Vector3(maxX - realWidth / 2, locationDic[productData.gUID].y, go.transform.localPosition.z);
                                break;
                            case SetAlignType.horizon:
                                go.transform.localPosition = new Vector3(minX + (maxX - minX) / 2, locationDic[productData.gUID].y, go.transform.localPosition.z);
                                break;
                            case SetAlignType.verticle:
                                go.transform.localPosition = new Vector3(locationDic[productData.gUID].x, minY + (maxY - minY) / 2, go.transform.localPosition.z);
                                break;
                            default:
                                break;
                        }

                        //重新设置长宽表显示
                        FurnitureSize2D.Instance.SetFurnitureLabel(go.transform, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 确认设置排列方式
    /// </summary>
    public void confirmSetAlign()
    {
        // Saves the current layout. Each live record whose on-screen local position differs from
        // its stored coordinate gets that position written back, and a copy taken before the
        // change goes into the undo entry.
        List<HouseGroupProduct> listGroup = new List<HouseGroupProduct>();
        List<RoomProductDto> listProduct = new List<RoomProductDto>();
        foreach(var currentProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if(currentProductDto.DeleteStatus == 1) { continue; }
            var guid = currentProductDto.gUID;
            HouseGroupProduct aProductInGroup = null;
            HouseGroupProduct groupLevel1 = null;
            GroupController.Instance.GetProductInGroupAndLevel1Group(guid, out aProductInGroup, out groupLevel1);
            if (groupLevel1 != null)
            {
                var go = GroupController.Instance.getGroupNodeObjIn2D(groupLevel1.GUID);
                if(go != null)
                {
                    // The position is written as "x_y_z" from float.ToString, so a coordinate
                    // stored in another text form, such as "100_50" for a position of (100, 50,
                    // 0), also counts as changed and is rewritten.
                    string currentStr = go.transform.localPosition.x + "_" + go.transform.localPosition.y + "_" + go.transform.localPosition.z;
                    if (groupLevel1.coordinate != currentStr)
                    {
                        // Cloned before coordinate is overwritten, so the undo list keeps the old
                        // position. Once the first member of a group updates the group, later
                        // members match the new string and do not add the group again.
                        listGroup.Add(groupLevel1.Clone());
                        //修改该组的坐标
                        groupLevel1.coordinate = currentStr;
                    }
                }
            }
            else
            {
                var productData = ShareMethods.GetProductDataByGUID(guid);
                if(productData != null)
                {
                    var go = ShareMethods.GetProductGObj(guid, null);
                    if(go != null)
                    {
                        string currentStr = go.transform.localPosition.x + "_" + go.transform.localPosition.y + "_" + go.transform.localPosition.z;
                        if (productData.coordinate != currentStr)
                        {
                            listProduct.Add(productData.Clone());
                            productData.coordinate = currentStr;
                        }
                    }
                }
            }
        }

        // One SetAlign undo entry is added on every call, even when both lists are empty; only the
        // product list and the group list are passed.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SetAlign, null, null, null, null, null, null, null, null, null, null, null, null, null, null, listProduct, null, null, null, null, null, null, listGroup, null);

        // Leaves the mode the same way as openOrCloseSetAlign with a non-"0" value, except that
        // objects stay at their new positions.
        ShareMethods.shareMethods.isAddProductGroup = false;
        ShareMethods.shareMethods.currentGroupInRoomGUID = "";
        if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
        {
            for (int a = 0; a < ShareMethods.shareMethods.currentGroupObjs.Count; a++)
            {
                GameObject go = ShareMethods.shareMethods.currentGroupObjs[a];
                if (go == null) continue;
                if(go.GetComponent<UITexture>() == null) continue;
                go.GetComponent<UITexture>().color = Color.white;
            }
        }
        ShareMethods.shareMethods.currentGroupObjs.Clear();
    }
}
