using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Chair arrays: copies of a chair (a product or a group) set side by side along an arc, or round a
/// circle, in the plan. ChairArrayPanel previews them while it is open; confirming groups the chair
/// and its copies into one group whose ChairArraymsg keeps the settings and the chair's pose, so
/// GroupController.splitGroup can give the chair back alone.
/// Sizes and spaces are in millimetres, as realSize; ArcRadian is the whole arc in degrees.
/// </summary>
public class ChairArrayController : MonoBehaviour
{
    private static ChairArrayController instance;

    public static ChairArrayController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ChairArrayController").AddComponent<ChairArrayController>();
            }
            return instance;
        }
    }

    // Group copies of the current preview; GroupController.copyGroupWithArray adds them.
    public List<HouseGroupProduct> GroupObjs = new List<HouseGroupProduct>();
    // Product copies of the current preview.
    private readonly List<RoomProductDto> proObjs = new List<RoomProductDto>();

    // The chair: ChairArrayNodeGUID, IsGroup, and its pose (coordinate "x_y", Rotation "z_w").
    private ChairArrayMessage node;
    // Settings of the array being edited; it is taken apart while the panel is open.
    private ChairArrayMessage editOldMsg;

    /// <summary>
    /// Opens an array on the selected chair. json is empty for a new array, or the clicked array
    /// group's DoubleClickProduct to edit it. Replies the allowed ranges through
    /// CUserInterface.fnGetChairArrayRangeBack.
    /// </summary>
    public void GetChairArray(string json)
    {
        GameObject selected = selectedObject();
        if (selected == null)
        {
            return;
        }
        HouseGroupProduct group;
        HouseGroupProduct level1Group;
        GroupController.Instance.GetProductInGroupAndLevel1Group(selected.name, out group, out level1Group);
        editOldMsg = null;
        if (!string.IsNullOrEmpty(json) && level1Group != null && level1Group.ChairArraymsg != null)
        {
            editOldMsg = level1Group.ChairArraymsg.Clone();
            GroupController.Instance.splitGroup(false, editOldMsg, selected);
            setNode(editOldMsg.ChairArrayNodeGUID, editOldMsg.IsGroup);
        }
        else if (level1Group != null)
        {
            setNode(level1Group.GUID, true);
        }
        else
        {
            setNode(selected.name, false);
        }

        float width = nodeWidth();
        ChairArrayRangeMessage range = new ChairArrayRangeMessage();
        range.ArcNumMin = 2;
        range.ArcNumMax = 20;
        range.ArcSpaceMin = 0;
        range.ArcSpaceMax = 1000;
        range.ArcRadianMin = 0;
        range.ArcRadianMax = 180;
        range.CircleNumMin = 3;
        range.CircleNumMax = 20;
        range.CircleSpaceMin = 0;
        range.CircleSpaceMax = 1000;
        // The smallest circle holds three chairs side by side.
        range.CircleDiamMin = Mathf.CeilToInt(3 * width / Mathf.PI);
        range.CircleDiamMax = 10000;
        range.msg = editOldMsg;
        CUserInterface.fnGetChairArrayRangeBack(JsonConvert.SerializeObject(range));
    }

    /// <summary>
    /// Rebuilds the preview with the panel's settings. For a circle the ranges that fit the circle
    /// are sent back, with the settings clamped to them.
    /// </summary>
    public void SetChairArray(string json)
    {
        ChairArrayMessage msg = JsonConvert.DeserializeObject<ChairArrayMessage>(json);
        if (node == null || msg == null)
        {
            return;
        }
        if (!msg.IsArc)
        {
            ChairArrayRangeMessage range = circleRange(msg);
            CUserInterface.fnGetChairArrayRangeBack(JsonConvert.SerializeObject(range));
        }
        StartCoroutine(buildPreview(msg));
    }

    /// <summary>
    /// Confirms the array: the chair and its copies become one group, recorded for undo unless
    /// isUndoRedo.
    /// </summary>
    public IEnumerator SureChairArray(string json, bool isUndoRedo)
    {
        ChairArrayMessage msg = JsonConvert.DeserializeObject<ChairArrayMessage>(json);
        if (node == null || msg == null)
        {
            yield break;
        }
        if (!msg.IsArc)
        {
            circleRange(msg);
        }
        yield return buildPreview(msg);
        List<HouseGroupProduct> groups = groupArray(msg);
        if (!isUndoRedo && groups != null)
        {
            recordUndo(groups, editOldMsg);
        }
        editOldMsg = null;
        node = null;
    }

    /// <summary>
    /// Drops the preview; an array that was being edited is built again as it was.
    /// </summary>
    public void CancelChairArray()
    {
        clearPreview();
        if (editOldMsg != null)
        {
            StartCoroutine(rebuild(editOldMsg, null));
        }
        editOldMsg = null;
        node = null;
    }

    /// <summary>
    /// Builds the array given by msg on its chair (msg.ChairArrayNodeGUID), for undo and redo.
    /// When oldGroup is given, that array is taken apart first. callBack gets the new groups.
    /// </summary>
    public void GetChairArray(ChairArrayMessage oldArrayMsg, ChairArrayMessage msg, HouseGroupProduct oldGroup, Action<List<HouseGroupProduct>> callBack)
    {
        if (oldGroup != null)
        {
            List<string> subProducts = GroupController.Instance.GetGroupAllSubProduct(GroupController.Instance.GetHouseGroupProductByGUID(oldGroup.GUID));
            GameObject subObj = subProducts != null && subProducts.Count > 0 ? ShareMethods.GetProductGObj(subProducts[0]) : null;
            if (subObj != null)
            {
                GroupController.Instance.splitGroup(false, oldArrayMsg ?? oldGroup.ChairArraymsg, subObj);
            }
        }
        StartCoroutine(rebuild(msg, callBack));
    }

    private IEnumerator rebuild(ChairArrayMessage msg, Action<List<HouseGroupProduct>> callBack)
    {
        setNode(msg.ChairArrayNodeGUID, msg.IsGroup);
        yield return buildPreview(msg);
        List<HouseGroupProduct> groups = groupArray(msg);
        node = null;
        if (callBack != null)
        {
            callBack(groups);
        }
    }

    private GameObject selectedObject()
    {
        if (ShareMethods.is3D && DrawLineTo2D.current.currentDrawLine2DProductObj == null && CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            return ShareMethods.GetProductGObj(CHouse3D.cHouse3D.currentChooseProduct.name);
        }
        return DrawLineTo2D.current.currentDrawLine2DProductObj;
    }

    // Records the chair and its current pose in the plan.
    private void setNode(string guid, bool isGroup)
    {
        node = new ChairArrayMessage();
        node.ChairArrayNodeGUID = guid;
        node.IsGroup = isGroup;
        string[] coordinate = isGroup ? GroupController.Instance.GetHouseGroupProductByGUID(guid).coordinate.Split('_') : ShareMethods.GetProductDataByGUID(guid).coordinate.Split('_');
        node.coordinate = coordinate[0] + "_" + coordinate[1];
        Quaternion rotation = Quaternion.Euler(0, 0, nodeAngle());
        node.Rotation = rotation.z + "_" + rotation.w;
    }

    private float nodeAngle()
    {
        return node.IsGroup ? (float)GroupController.Instance.GetHouseGroupProductByGUID(node.ChairArrayNodeGUID).angel : (float)ShareMethods.GetProductDataByGUID(node.ChairArrayNodeGUID).angle;
    }

    // The chair's width in millimetres.
    private float nodeWidth()
    {
        string realSize = node.IsGroup ? GroupController.Instance.GetHouseGroupProductByGUID(node.ChairArrayNodeGUID).realSize : ShareMethods.GetProductDataByGUID(node.ChairArrayNodeGUID).realSize;
        return float.Parse(realSize.Split('_')[0]);
    }

    // Chair count and spacing that fit the circle of msg; msg gets its diameter and is clamped.
    private ChairArrayRangeMessage circleRange(ChairArrayMessage msg)
    {
        float width = nodeWidth();
        ChairArrayRangeMessage range = new ChairArrayRangeMessage();
        range.SetCircle = true;
        if (msg.OpenCirDiam)
        {
            float circumference = Mathf.PI * msg.CirDiam;
            range.CircleNumMax = Math.Max(3, Mathf.FloorToInt(circumference / width));
            msg.CirNum = Mathf.Clamp(msg.CirNum, 3, range.CircleNumMax);
            range.CircleSpaceMax = Math.Max(0, Mathf.FloorToInt(circumference / msg.CirNum - width));
            msg.CirSpace = Mathf.Clamp(msg.CirSpace, 0, range.CircleSpaceMax);
        }
        else
        {
            range.CircleNumMax = 20;
            range.CircleSpaceMax = 1000;
            msg.CirDiam = Mathf.RoundToInt(msg.CirNum * (width + msg.CirSpace) / Mathf.PI);
        }
        range.msg = msg;
        return range;
    }

    /// <summary>
    /// Plan positions and angles of the copies; the chair itself is the first seat. Each copy is
    /// the chair turned about the arc's or circle's centre.
    /// </summary>
    public static List<KeyValuePair<Vector2, float>> CopyPoses(ChairArrayMessage msg, Vector2 chairPos, float chairAngle, float width)
    {
        List<KeyValuePair<Vector2, float>> poses = new List<KeyValuePair<Vector2, float>>();
        float scale = ShareMethods.furnitureScale;
        Vector2 dir = direction(msg.Direction);
        int count = msg.IsArc ? msg.ArcNum : msg.CirNum;
        Vector2 center;
        float step;
        if (msg.IsArc)
        {
            float spacing = (width + msg.ArcSpace) / scale;
            if (msg.ArcRadian <= 0 || count < 2)
            {
                // A straight row along the direction.
                for (int i = 1; i < count; i++)
                {
                    poses.Add(new KeyValuePair<Vector2, float>(chairPos + dir * spacing * i, chairAngle));
                }
                return poses;
            }
            step = (float)msg.ArcRadian / (count - 1);
            // Neighbouring chairs are spacing apart along the chord; the centre lies to the row's left.
            float radius = spacing / (2 * Mathf.Sin(step * Mathf.Deg2Rad / 2));
            center = chairPos + new Vector2(-dir.y, dir.x) * radius;
        }
        else
        {
            float radius = msg.OpenCirDiam ? msg.CirDiam / scale / 2 : count * (width + msg.CirSpace) / scale / (2 * Mathf.PI);
            step = 360f / count;
            center = chairPos + dir * radius;
        }
        for (int i = 1; i < count; i++)
        {
            float turn = step * i;
            Vector2 offset = chairPos - center;
            float rad = turn * Mathf.Deg2Rad;
            Vector2 turned = new Vector2(offset.x * Mathf.Cos(rad) - offset.y * Mathf.Sin(rad), offset.x * Mathf.Sin(rad) + offset.y * Mathf.Cos(rad));
            poses.Add(new KeyValuePair<Vector2, float>(center + turned, chairAngle + turn));
        }
        return poses;
    }

    private static Vector2 direction(string name)
    {
        switch (name)
        {
            case "up": return new Vector2(0, 1);
            case "down": return new Vector2(0, -1);
            case "left": return new Vector2(-1, 0);
            default: return new Vector2(1, 0);
        }
    }

    private IEnumerator buildPreview(ChairArrayMessage msg)
    {
        clearPreview();
        string[] coordinate = node.coordinate.Split('_');
        Vector2 chairPos = new Vector2(float.Parse(coordinate[0]), float.Parse(coordinate[1]));
        foreach (KeyValuePair<Vector2, float> pose in CopyPoses(msg, chairPos, nodeAngle(), nodeWidth()))
        {
            if (node.IsGroup)
            {
                yield return GroupController.Instance.copyGroupWithArray(GroupController.Instance.GetHouseGroupProductByGUID(node.ChairArrayNodeGUID), pose.Key, pose.Value);
            }
            else
            {
                copyProduct(pose.Key, pose.Value);
            }
        }
    }

    // A copy of the chair product at the given plan pose, shown in the plan, and in 3D when there.
    private void copyProduct(Vector2 position, float angle)
    {
        RoomProductDto chair = ShareMethods.GetProductDataByGUID(node.ChairArrayNodeGUID);
        RoomProductDto copy = chair.Clone();
        copy.gUID = Guid.NewGuid().ToString();
        copy.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
        foreach (RoomProductMiniModelChangeMat mat in chair.miniModelChangeMat)
        {
            copy.miniModelChangeMat.Add(mat.Clone());
        }
        copy.BeddingGUID = "";
        copy.clearOnProductGUIDList();
        copy.UpProductGUID = "";
        copy.GroupGUID = "";
        copy.coordinate = position.x + "_" + position.y;
        copy.angle = angle;
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(copy.RoomDtoGuid);
        if (room != null && !room.RoomProductDtoGUIDList.Contains(copy.gUID))
        {
            room.RoomProductDtoGUIDList.Add(copy.gUID);
        }
        ShareMethods.currentProgramData.RoomProductDtoList.Add(copy);
        ShareMethods.shareMethods.addProToUsed(copy.productID);
        GameObject copyObj = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(copy);
        if (copyObj != null)
        {
            CHouse2D.cHouse2D.SetProductInRoomByGUID(copyObj.name, copy.RoomDtoGuid);
        }
        if (ShareMethods.is3D)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj3D(copy, CSencesController.Instance.fnGetProducts(copy.productID, copy.ModelID, copy.MakeupID));
        }
        proObjs.Add(copy);
    }

    private void clearPreview()
    {
        foreach (RoomProductDto copy in proObjs)
        {
            copy.DeleteStatus = 1;
            ShareMethods.shareMethods.removeProToUsed(copy.productID);
            FurnitureSize2D.Instance.DestroyLabel(copy.gUID);
            GameObject copyObj = ShareMethods.GetProductGObj(copy.gUID);
            if (copyObj != null)
            {
                DestroyImmediate(copyObj);
            }
            GameObject copy3D = ShareMethods.GetProduct3DGObj(copy.gUID);
            if (copy3D != null)
            {
                DestroyImmediate(copy3D);
            }
        }
        proObjs.Clear();
        foreach (HouseGroupProduct copy in GroupObjs)
        {
            GroupController.Instance.delGroup(null, copy, ShareMethods.is3D, false);
        }
        GroupObjs.Clear();
    }

    // Groups the chair with the preview copies; the group keeps msg with the chair's pose.
    private List<HouseGroupProduct> groupArray(ChairArrayMessage msg)
    {
        List<GameObject> members = new List<GameObject>();
        members.Add(memberObject(node.ChairArrayNodeGUID, node.IsGroup));
        foreach (RoomProductDto copy in proObjs)
        {
            members.Add(ShareMethods.GetProductGObj(copy.gUID));
        }
        foreach (HouseGroupProduct copy in GroupObjs)
        {
            members.Add(memberObject(copy.GUID, true));
        }
        ShareMethods.shareMethods.currentGroupObjs = members;
        ChairArrayMessage arrayMsg = msg.Clone();
        arrayMsg.ChairArrayNodeGUID = node.ChairArrayNodeGUID;
        arrayMsg.IsGroup = node.IsGroup;
        arrayMsg.coordinate = node.coordinate;
        arrayMsg.Rotation = node.Rotation;
        List<HouseGroupProduct> groups = GroupController.Instance.confirmCreateGroup("", false, null, arrayMsg);
        proObjs.Clear();
        GroupObjs.Clear();
        return groups;
    }

    // A plan object that stands for the product, or for the group through its first product.
    private static GameObject memberObject(string guid, bool isGroup)
    {
        if (!isGroup)
        {
            return ShareMethods.GetProductGObj(guid);
        }
        List<string> subProducts = GroupController.Instance.GetGroupAllSubProduct(GroupController.Instance.GetHouseGroupProductByGUID(guid));
        return ShareMethods.GetProductGObj(subProducts[0]);
    }

    private static void recordUndo(List<HouseGroupProduct> groups, ChairArrayMessage oldMsg)
    {
        if (ShareMethods.is3D)
        {
            if (oldMsg != null)
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeChairArry, (RoomDto)null, groups, JsonConvert.SerializeObject(oldMsg));
            else
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.CreateChairArray, (RoomDto)null, groups, null);
        }
        else
        {
            if (oldMsg != null)
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeChairArry, groups, null, null, null, oldMsg);
            else
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CreateChairArray, groups, null);
        }
    }
}
