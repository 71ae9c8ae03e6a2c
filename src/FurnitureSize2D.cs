/*
 * Keeps one pair of size labels per distinct product size in the 2D plan, copying text and
 * position from an object's bottomLabel and leftLabel children. ProductIDs holds keys built as
 * productID_first_second from realSize, and furnitureLabels maps an object's name, used as its
 * GUID, to its label pair. SetFurnitureLabel creates labels only for the first object that
 * registers a key. When a labeled object goes away, deleteFurnitureChangeFurnitureLabel frees its
 * key and gives fresh labels to another live object with the same key, and DestroyLabel then drops
 * the old pair. ClearSizeLabels empties both collections and every child of Labelparrent.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurnitureSize2D : MonoBehaviour {
    /// <summary>
    /// Set in Awake; if several FurnitureSize2D exist, the last one to wake is the one other code
    /// reaches.
    /// </summary>
    public static FurnitureSize2D Instance;
    /// <summary>
    /// Two instances of labelPrefab: WeightLabel mirrors the object's bottomLabel and HeightLabel
    /// mirrors its leftLabel.
    /// </summary>
    public class furnitureLabel
    {
        public GameObject WeightLabel;
        public GameObject HeightLabel;
    }
    public Transform Labelparrent;
    public GameObject labelPrefab;
    /// <summary>
    /// Keyed by the 2D object's name, which every lookup here passes to ShareMethods as the product
    /// GUID.
    /// </summary>
    public Dictionary<string, furnitureLabel> furnitureLabels = new Dictionary<string, furnitureLabel>();
    /// <summary>
    /// Size keys already shown. A key in this list means some object owns labels for that product
    /// and size, which stops SetFurnitureLabel from giving a second object another pair.
    /// </summary>
    public List<string> ProductIDs = new List<string>();
    void Awake() {
        Instance = this;
    }
    public void SetFurnitureLabel(Transform _2dObj, bool active = true) {
        // Labels are hidden whenever length display is off in DrawRoomScript, whatever the caller
        // passes.
        active = active && DrawRoomScript.drawRoomScript.IsLengthShow;
        if (_2dObj != null)
        {
            furnitureLabel mLabel = null;

            // An object that already has labels keeps them. Its key is re-registered if missing,
            // and its labels are refreshed below.
            if (furnitureLabels.ContainsKey(_2dObj.name))
            {
                mLabel = furnitureLabels[_2dObj.name];
                RoomProductDto mDto = ShareMethods.GetProductDataByGUID(_2dObj.name);
                if (mDto != null && !string.IsNullOrEmpty(mDto.realSize))
                {
                    // Only the first two '_' parts of realSize enter the key: realSize 200_90_80
                    // on product P gives P_200_90. A realSize without an underscore gives no key
                    // and no label.
                    string[] strArr = mDto.realSize.Split('_');
                    if (strArr.Length >= 2)
                    {
                        string mKey = mDto.productID + "_" + strArr[0] + "_" + strArr[1];
                        if (!ProductIDs.Contains(mKey))
                        {
                            ProductIDs.Add(mKey);
                        }
                    }
                }
            }
            else
            {
                RoomProductDto mDto = ShareMethods.GetProductDataByGUID(_2dObj.name);
                if (mDto != null && !string.IsNullOrEmpty(mDto.realSize))
                {
                    string[] strArr = mDto.realSize.Split('_');
                    if (strArr.Length >= 2)
                    {
                        string mKey = mDto.productID + "_" + strArr[0] + "_" + strArr[1];
                        // A second object with the same product and first two sizes finds the key
                        // taken, leaves mLabel null and gets no labels, so each size is labeled
                        // once.
                        if (!ProductIDs.Contains(mKey))
                        {
                            mLabel = new furnitureLabel();
                            var mWeightLabel = (GameObject)Instantiate(labelPrefab, Labelparrent);
                            var mHeightLabel = (GameObject)Instantiate(labelPrefab, Labelparrent);
                            mLabel.WeightLabel = mWeightLabel;
                            mLabel.HeightLabel = mHeightLabel;
                            // Both copies get depth 14, which sets their draw order among the
                            // other UI widgets.
                            mLabel.WeightLabel.GetComponent<UILabel>().depth = 14;
                            mLabel.HeightLabel.GetComponent<UILabel>().depth = 14;
                            furnitureLabels.Add(_2dObj.name, mLabel);
                            ProductIDs.Add(mKey);
                        }
                    }
                }
            }

            // mLabel is null when the key was already taken or the data had no usable size.
            if (mLabel != null)
            {
                LabelSet(mLabel, _2dObj, active);
            }
        }
    }

    /// <summary>
    /// Removes the key and the labels of proGUID only if the key was registered; otherwise nothing
    /// changes, the labels included. oldKeyStr must use the productID_first_second form.
    /// </summary>
    public void proChangeSizeDeleteOldKey(string oldKeyStr, string proGUID)
    {
        if (ProductIDs.Contains(oldKeyStr))
        {
            ProductIDs.Remove(oldKeyStr);
            DestroyLabel(proGUID);
        }
    }

    /// <summary>
    /// Acts only when proGObj currently has labels. Its key is freed, then the project's product
    /// list is scanned for the first other product that is not deleted, is not in groupSubObjs, has
    /// the same key and has a GameObject. That object gets a new label pair and the key. proGObj
    /// keeps its own labels until the caller calls DestroyLabel.
    /// </summary>
    public void deleteFurnitureChangeFurnitureLabel(RoomProductDto cProDto, GameObject proGObj, List<string> groupSubObjs = null)
    {
        if(proGObj != null && cProDto != null)
        {
            furnitureLabel mLabel = null;

            if (furnitureLabels.ContainsKey(proGObj.name))
            {
                // Unlike SetFurnitureLabel, this code splits and indexes realSize without checks,
                // so realSize must hold at least two '_' parts.
                string[] strArr = cProDto.realSize.Split('_');
                string mKey = cProDto.productID + "_" + strArr[0] + "_" + strArr[1];
                if (ProductIDs.Contains(mKey))
                {
                    ProductIDs.Remove(mKey);
                }

                GameObject mobj = null;
                foreach (RoomProductDto mDto in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (mDto != null && mDto.DeleteStatus != 1 && mDto.gUID != cProDto.gUID)
                    {
                        // Members of the group being removed are skipped, so the labels are not
                        // handed to an object that is deleted in the same pass.
                        if (groupSubObjs != null && groupSubObjs.Contains(mDto.gUID))
                        {

                        }
                        else
                        {
                            if (mDto.productID == cProDto.productID)
                            {
                                string[] temp_realSizeArr = string.IsNullOrEmpty(mDto.realSize) ? new string[0] : mDto.realSize.Split('_');
                                if (temp_realSizeArr.Length >= 2 && mDto.productID + "_" + temp_realSizeArr[0] + '_' + temp_realSizeArr[1] == mKey)
                                {
                                    mobj = ShareMethods.GetProductGObj(mDto.gUID);
                                    if (mobj != null)
                                    {
                                        mLabel = new furnitureLabel();
                                        var mWeightLabel = (GameObject)Instantiate(labelPrefab, Labelparrent);
                                        var mHeightLabel = (GameObject)Instantiate(labelPrefab, Labelparrent);
                                        mLabel.WeightLabel = mWeightLabel;
                                        mLabel.HeightLabel = mHeightLabel;
                                        mLabel.WeightLabel.GetComponent<UILabel>().depth = 14;
                                        mLabel.HeightLabel.GetComponent<UILabel>().depth = 14;

                                        // The dictionary entry is added only if the chosen object
                                        // has none yet.
                                        if (!furnitureLabels.ContainsKey(mobj.name)) {
                                            furnitureLabels.Add(mobj.name, mLabel);
                                        }
                                        // mKey was removed above, so this adds it back once, now
                                        // owned by mobj.
                                        ProductIDs.Add(mKey);
                                        // Stops at the first match; later objects with the same
                                        // key stay unlabeled.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (mLabel != null && mobj != null)
                {
                    // Here visibility follows only the length-display setting.
                    LabelSet(mLabel, mobj.transform, DrawRoomScript.drawRoomScript.IsLengthShow);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless the object has children named bottomLabel and leftLabel, each carrying a
    /// UILabel.
    /// </summary>
    private void LabelSet(furnitureLabel _furnitureLabel, Transform _2dObj, bool active) {
        var bottomLabel = _2dObj.Find("bottomLabel");
        var leftLabel = _2dObj.Find("leftLabel");
        if (bottomLabel != null && leftLabel != null) {
            _furnitureLabel.WeightLabel.transform.position = bottomLabel.position;
            _furnitureLabel.WeightLabel.GetComponent<UILabel>().text = bottomLabel.GetComponent<UILabel>().text;
            _furnitureLabel.WeightLabel.SetActive(active);

            _furnitureLabel.HeightLabel.transform.position = leftLabel.position;
            _furnitureLabel.HeightLabel.GetComponent<UILabel>().text = leftLabel.GetComponent<UILabel>().text;
            _furnitureLabel.HeightLabel.SetActive(active);

            //------------------旋转角度
            if (_2dObj.rotation.eulerAngles.z < 90 || _2dObj.rotation.eulerAngles.z > 270) {
                // When z is in [0, 90) or (270, 360), the label keeps the object's angle.
                // Otherwise 180 is added so the text is not upside down: z = 120 gives 300.
                _furnitureLabel.WeightLabel.transform.rotation = Quaternion.Euler(0, 0, _2dObj.rotation.eulerAngles.z);
            } else {
                _furnitureLabel.WeightLabel.transform.rotation = Quaternion.Euler(0, 0, _2dObj.rotation.eulerAngles.z + 180);
            }
            // HeightLabel is turned a further quarter: z = 0 gives 270 and z = 200 gives 290, so
            // it lies along the left side and reads upright.
            if (_2dObj.rotation.eulerAngles.z > 180)
            {
                _furnitureLabel.HeightLabel.transform.rotation = Quaternion.Euler(0, 0, _2dObj.rotation.eulerAngles.z + 90);
            } else {
                _furnitureLabel.HeightLabel.transform.rotation = Quaternion.Euler(0, 0, _2dObj.rotation.eulerAngles.z + 270);
            }
        }
    }

    /// <summary>
    /// Applies SetFurnitureLabel to each sub product that GroupController returns for level1,
    /// skipping deleted data and GUIDs without a GameObject. The one-pair-per-size rule still holds
    /// across the group.
    /// </summary>
    public void GroupSetLabels(HouseGroupProduct level1, bool active = true)
    {
        List<string> allSubGuid = GroupController.Instance.GetGroupAllSubProduct(level1);
        for (int i = 0; i < allSubGuid.Count; i++)
        {
            RoomProductDto mDto = ShareMethods.GetProductDataByGUID(allSubGuid[i]);
            if (mDto != null && mDto.DeleteStatus != 1)
            {
                GameObject mObj = ShareMethods.GetProductGObj(allSubGuid[i]);
                if (mObj != null)
                {
                    SetFurnitureLabel(mObj.transform, active);
                }
            }
        }
    }
    

    /// <summary>
    /// Destroys the pair at once and drops the entry, but leaves ProductIDs alone; callers free the
    /// key themselves.
    /// </summary>
    public void DestroyLabel(string guid) {
        if (furnitureLabels.ContainsKey(guid)) {
            DestroyImmediate(furnitureLabels[guid].WeightLabel);
            DestroyImmediate(furnitureLabels[guid].HeightLabel);
            furnitureLabels.Remove(guid);
        }
    }

    /// <summary>
    /// For each non-deleted sub product, first hands its labels to a same-size object outside the
    /// group, then destroys its own pair. Passing allSubGuid keeps the handover off other members
    /// of the group.
    /// </summary>
    public void GroupDestroyLabel(HouseGroupProduct level1)
    {
        List<string> allSubGuid = GroupController.Instance.GetGroupAllSubProduct(level1);
        for (int i = 0; i < allSubGuid.Count; i++)
        {
            RoomProductDto mDto = ShareMethods.GetProductDataByGUID(allSubGuid[i]);
            if (mDto != null && mDto.DeleteStatus != 1)
            {
                GameObject mObj = ShareMethods.GetProductGObj(mDto.gUID);
                if (mObj != null)
                {
                    Instance.deleteFurnitureChangeFurnitureLabel(mDto, mObj, allSubGuid);
                }
                // Runs even when no GameObject exists, so a leftover entry for the GUID is still
                // removed.
                DestroyLabel(mDto.gUID);
            }
        }
    }

    public void ClearSizeLabels()
    {
        if (Labelparrent.childCount > 0)
        {
            // Counts down because DestroyImmediate detaches the child at once, which shifts the
            // indices of the children after it.
            for (int i = Labelparrent.childCount - 1; i >= 0; i--)
            {
                if (Labelparrent.GetChild(i) != null)
                {
                    DestroyImmediate(Labelparrent.GetChild(i).gameObject);
                }
            }
        }
        // Every child has been destroyed, tracked or not, so both collections are cleared to
        // match.
        furnitureLabels.Clear();
        ProductIDs.Clear();
    }


}
