/*
 * Lets the user recolor and retexture single materials of a selected model, and highlights the
 * material under the pointer or the one last clicked. openMiniModelChangeMat must run first: it
 * stores the model in curSelectGObj, finds its FurnitureInfo3D for productData, and snapshots the
 * stored change records into originalMatData. Edits write both the live record list on the door,
 * window, hole or product data found by the model's name and the Material's color, texture scale,
 * offset and rotation. Textures arrive asynchronously: materials are filed under their texture URL
 * in changeMainTexs, and DownLoadTextureCallBacks assigns the downloaded texture to them. Closing
 * either puts the snapshot back or sets the undo flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Holds the editing session between calls: the selected model, its info component, the snapshot,
/// the texture URLs still being downloaded, and the hovered and clicked material names.
/// </summary>
public class MiniModelChangeMaterial
{
    /// <summary>
    /// Maps a diffuse texture URL to the materials waiting for that texture. It is cleared at the
    /// start of setMiniModelMatByData and changeMiniModelMaterial, so a download that finishes
    /// after a later clear finds no entry and changes nothing. Entries are not removed when their
    /// texture arrives.
    /// </summary>
    private Dictionary<string, List<Material>> changeMainTexs = new Dictionary<string, List<Material>>();
    /// <summary>
    /// The model given to openMiniModelChangeMat. Its first child holds the renderers that are
    /// edited, and its name is the key passed to GetDoorDataByGUID, GetWindowDataByGUID,
    /// GetHoleDataByGUID and GetProductDataByGUID.
    /// </summary>
    private GameObject curSelectGObj;
    /// <summary>
    /// Field-by-field copies of the change records taken when the model is opened. They are the
    /// baseline for getMiniModelIsModified, the list put back on cancel, and the record list stored
    /// in the undo entry.
    /// </summary>
    private List<RoomProductMiniModelChangeMat> originalMatData = new List<RoomProductMiniModelChangeMat>();
    /// <summary>
    /// Its myType picks which of the four data lookups every data method uses. When it is null, or
    /// its type is none of Hard, Window, Holes or MiniModle, those methods find no record list and
    /// change no data.
    /// </summary>
    private FurnitureInfo3D productData;

    #region Mouse Hover

    /// <summary>
    /// Name highlighted by the last setMouseHoverMat call; the next call uses it to put that
    /// material's shader back before highlighting a new one.
    /// </summary>
    private string curMouseHoverMatName;

    /// <summary>
    /// Walks every material under the first child once. The material named matName gets an outline
    /// shader, and the material named by the previous hover gets its normal shader back. The
    /// clicked material is left alone in both cases, so hovering never undoes a click highlight. A
    /// null or empty matName only restores the previous hover.
    /// </summary>
    public void setMouseHoverMat(string matName)
    {
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            // materials returns this renderer's own material instances, so the shader swaps below
            // affect only this model and not other objects that share the asset.
            var rendererChild = curSelectGObj.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            // Renderers whose parent object is named "GetMeshPar" are never highlighted or
            // restored here.
            foreach (var child in rendererChild)
                if (!(child.transform != null && child.transform.parent != null &&
                      child.transform.parent.name == "GetMeshPar"))
                    foreach (var mat in child.materials)
                        if (!string.IsNullOrEmpty(matName) && mat.name.Equals(matName))
                        {
                            // Skip the clicked material, which selectMiniModelSubMaterial has
                            // already highlighted with an outline width.
                            if (string.IsNullOrEmpty(curMouseClickMatName) || !mat.name.Equals(curMouseClickMatName))
                            {
                                // The render queue is read before the shader is swapped and
                                // written back afterwards, so the material keeps its draw order
                                // after the swap.
                                var maxVal = mat.renderQueue;
                                // A material on the alpha shader keeps its transparency: _Alpha is
                                // read before the swap and written into the outline shader, so 0.5
                                // stays 0.5. Whether the material has a main texture picks
                                // ModelOutLine or ModelOutLineNoTexture.
                                if (mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                                {
                                    var _Alpha = mat.GetFloat("_Alpha");
                                    if (mat.mainTexture != null)
                                        mat.shader = Shader.Find("Unlit/ModelOutLine");
                                    else
                                        mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                                    mat.SetFloat("_Alpha", _Alpha);
                                }
                                else if (mat.mainTexture != null)
                                {
                                    mat.shader = Shader.Find("Unlit/ModelOutLine");
                                }
                                else
                                {
                                    mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                                }

                                // Hover sets the same tint and outline colors as a click, but sets
                                // _OutlineWidth to 0 where a click uses 0.01, so a hovered
                                // material shows no outline width.
                                mat.SetColor("_AddColor", new Color(0.12f, 0.2f, 0.12f, 0f));
                                mat.SetColor("_OutlineColor", new Color(0.35f, 0.64f, 0.28f, 0f));
                                if (mat.HasProperty("_OutlineWidth")) mat.SetFloat("_OutlineWidth", 0f);
                                mat.renderQueue = maxVal;
                            }
                        }
                        else if (!string.IsNullOrEmpty(curMouseHoverMatName) && mat.name.Equals(curMouseHoverMatName))
                        {
                            // The previous hover target goes back to its normal shader unless it
                            // is also the clicked material, which must stay highlighted.
                            if (string.IsNullOrEmpty(curMouseClickMatName) || !mat.name.Equals(curMouseClickMatName))
                            {
                                var maxVal = mat.renderQueue;
                                // The same restore rules are used in three places. A color alpha
                                // below 1 sends the material to the alpha shader with that alpha.
                                // A material already on the alpha shader is skipped. An outline
                                // material goes to the alpha shader if its _Alpha is below 1,
                                // otherwise to RotateUVsV2. Anything else goes to RotateUVsV2. For
                                // example, an outline material with _Alpha 0.4 returns to
                                // RotateUVs_Alpha with 0.4.
                                if (mat.HasProperty("_Color") && mat.color.a < 1f)
                                {
                                    //透明材质处理

                                    mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                    mat.SetFloat("_Alpha", mat.color.a);
                                }
                                else if (mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                                {
                                    //已经开启了透明效果，做个空处理，防止变掉材质效果

                                    continue;
                                }
                                else if (mat.shader == Shader.Find("Unlit/ModelOutLine") ||
                                         mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture"))
                                {
                                    //从高亮返回材质

                                    var _Alpha = mat.GetFloat("_Alpha");
                                    // _Alpha on the outline shader is the value carried over when
                                    // the material was highlighted, so it tells whether the
                                    // material was transparent before.
                                    if (_Alpha < 1f)
                                    {
                                        mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                        mat.SetFloat("_Alpha", _Alpha);
                                    }
                                    else
                                    {
                                        mat.shader = Shader.Find("Custom/RotateUVsV2");
                                    }
                                }
                                else
                                {
                                    mat.shader = Shader.Find("Custom/RotateUVsV2");
                                }

                                // The restored shader gets back the render queue the material had
                                // before this call.
                                mat.renderQueue = maxVal;
                            }
                        }
        }

        // Stored even when null or empty, in which case the next call has no previous hover to
        // restore.
        curMouseHoverMatName = matName;
    }

    /// <summary>
    /// ResetLightState also clears the clicked name and restores every material, so this ends the
    /// click highlight as well as the hover.
    /// </summary>
    public void clearMouseHoverMat()
    {
        curMouseHoverMatName = null;
        ResetLightState();
    }

    #endregion

    #region OpenAndCloseMiniModelChangeMat

    /// <summary>
    /// Starts a session for a model and returns one entry per distinct material name, or null when
    /// miniModel is null. The previous session's model, info and snapshot are dropped first, so a
    /// failed lookup leaves productData null rather than pointing at the old model.
    /// </summary>
    public List<MiniModelMaterialData> openMiniModelChangeMat(GameObject miniModel)
    {
        if (miniModel == null) return null;
        CheckCabinetCollider.closeCabinet(false);
        curSelectGObj = null;
        productData = null;
        // The snapshot list object is reused and emptied, not replaced.
        if (originalMatData.Count > 0) originalMatData.Clear();

        // Stored before the info lookup, because every later data method reads the model's name
        // from this field.
        curSelectGObj = miniModel;
        // productData is set only when the first child contains the sub-object found by
        // "Furniture_XNT" and it carries a FurnitureInfo3D.
        if (curSelectGObj.transform.childCount > 0 && curSelectGObj.transform.GetChild(0) != null &&
            curSelectGObj.transform.GetChild(0).gameObject.GetSubGameObjectBySubName("Furniture_XNT") != null)
            productData = curSelectGObj.transform.GetChild(0).gameObject.GetSubGameObjectBySubName("Furniture_XNT")
                .GetComponent<FurnitureInfo3D>();

        // Stays null unless the lookup for the model's type finds a record list with at least one
        // entry.
        List<RoomProductMiniModelChangeMat> changeMat = null;
        if (productData != null && productData.myType == FurnituerType.Hard)
        {
            // The record list is read from the Clone of the data found by the model's name, not
            // from the live object.
            var door = miniModel.name.GetDoorDataByGUID().Clone();
            if (door != null && door.miniModelChangeMat.Count > 0) changeMat = door.miniModelChangeMat;
        }
        else if (productData != null && productData.myType == FurnituerType.Window)
        {
            var window = miniModel.name.GetWindowDataByGUID().Clone();
            if (window != null && window.miniModelChangeMat.Count > 0) changeMat = window.miniModelChangeMat;
        }
        else if (productData != null && productData.myType == FurnituerType.Holes)
        {
            var hole = miniModel.name.GetHoleDataByGUID().Clone();
            if (hole != null && hole.miniModelChangeMat.Count > 0) changeMat = hole.miniModelChangeMat;
        }
        else if (productData != null && productData.myType == FurnituerType.MiniModle)
        {
            var product = miniModel.name.GetProductDataByGUID().Clone();
            if (product != null && product.miniModelChangeMat.Count > 0) changeMat = product.miniModelChangeMat;
        }

        // Each record is copied field by field into a new object. changeMiniModelMaterial and the
        // size and angle setters change live records in place, so without this copy the baseline
        // would change with them.
        if (changeMat != null)
            foreach (var i in changeMat)
            {
                var mat = new RoomProductMiniModelChangeMat();
                mat.DiffuseUrl = i.DiffuseUrl;
                mat.matCategoryID = i.matCategoryID;
                mat.matLibraryID = i.matLibraryID;
                mat.RGBColor = i.RGBColor;
                mat.sizeHeight = i.sizeHeight;
                mat.sizeWidth = i.sizeWidth;
                mat.deffaultSizeHeight = i.deffaultSizeHeight;
                mat.deffaultSizeWidth = i.deffaultSizeWidth;
                mat.subModelMatName = i.subModelMatName;
                mat.texOffsetX = i.texOffsetX;
                mat.texOffsetY = i.texOffsetY;
                mat.TexAngle = i.TexAngle;
                originalMatData.Add(mat);
            }

        var materialDatas = new List<MiniModelMaterialData>();


        // Material names already listed. The first renderer that uses a name supplies its color
        // and texture, and later renderers with the same name add nothing.
        var checkList = new List<string>();
        //取出材质

        if (miniModel.transform.childCount > 0 && miniModel.transform.GetChild(0) != null)
        {
            // Listing uses the same first-child renderers as the highlight methods, so a name
            // returned here can be passed back to setMouseHoverMat or selectMiniModelSubMaterial.
            var rendererChild = miniModel.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            if (rendererChild != null && rendererChild.Length > 0)
                for (var j = 0; j < rendererChild.Length; j++)
                {
                    var child = rendererChild[j];
                    // Renderers whose object name contains "_xnt" in any letter case are left out
                    // of the list, as are those under a "GetMeshPar" parent.
                    if (!child.gameObject.name.ToLower().Contains("_xnt"))
                        if (!(child.transform != null && child.transform.parent != null &&
                              child.transform.parent.name == "GetMeshPar"))
                            foreach (var mat in child.materials)
                            {
                                if (!checkList.Contains(mat.name))
                                {
                                    checkList.Add(mat.name);
                                    //只有换膜小模型显示替换贴图功能
                                    var newMatData = new MiniModelMaterialData();
                                    newMatData.materialName = mat.name;
                                    // Materials whose shader has no _Color property are listed as
                                    // white rather than reading color.
                                    if (mat.HasProperty("_Color"))
                                        newMatData.RGBColor = mat.color;
                                    else
                                        newMatData.RGBColor = Color.white;
                                    newMatData.DiffuseTexture = mat.mainTexture;
                                    materialDatas.Add(newMatData);
                                    // MaterialID comes from the first record whose subModelMatName
                                    // equals this name exactly. Names with no record keep the
                                    // default value of MiniModelMaterialData.
                                    if (changeMat != null)
                                        foreach (var i in changeMat)
                                            if (i.subModelMatName == mat.name)
                                            {
                                                newMatData.MaterialID = i.matLibraryID;
                                                break;
                                            }
                                }
                            }
                }
        }

        // Empty when the model has no children or no eligible renderers.
        return materialDatas;
    }

    /// <summary>
    /// Lists the distinct material names the same way openMiniModelChangeMat does, but touches no
    /// session state, looks up no records and sets no MaterialID. Returns null when miniModel is
    /// null.
    /// </summary>
    public List<MiniModelMaterialData> ReturnNowMaterials(GameObject miniModel)
    {
        if (miniModel == null) return null;
        var materialDatas = new List<MiniModelMaterialData>();


        var checkList = new List<string>();
        //取出材质

        if (miniModel.transform.childCount > 0 && miniModel.transform.GetChild(0) != null)
        {
            var rendererChild = miniModel.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            if (rendererChild != null && rendererChild.Length > 0)
                for (var j = 0; j < rendererChild.Length; j++)
                {
                    var child = rendererChild[j];
                    if (!child.gameObject.name.ToLower().Contains("_xnt"))
                        if (!(child.transform != null && child.transform.parent != null &&
                              child.transform.parent.name == "GetMeshPar"))
                            foreach (var mat in child.materials)
                                if (!checkList.Contains(mat.name))
                                {
                                    checkList.Add(mat.name);
                                    //只有换膜小模型显示替换贴图功能
                                    var newMatData = new MiniModelMaterialData();
                                    newMatData.materialName = mat.name;
                                    // Unlike openMiniModelChangeMat, color is read without
                                    // checking for a _Color property.
                                    newMatData.RGBColor = mat.color;
                                    newMatData.DiffuseTexture = mat.mainTexture;
                                    materialDatas.Add(newMatData);
                                }
                }
        }

        return materialDatas;
    }


    /// <summary>
    /// With isSave false, the live record list is replaced by a new list holding the snapshot
    /// records. setMiniModelMatByData is then called with onlyChangeMat false, so the model's
    /// textures are reset from the product data before each record is reapplied. With isSave true,
    /// the edited records stay and only the isRecordHave3D flag on the undo class is set.
    /// </summary>
    public void closeMiniModelChangeMat(bool isSave)
    {
        if (!isSave)
        {
            if (productData != null && productData.myType == FurnituerType.Hard)
            {
                var door = curSelectGObj.name.GetDoorDataByGUID();
                if (door != null)
                {
                    door.miniModelChangeMat.Clear();
                    // The new list holds the same record objects as originalMatData, not copies,
                    // so the live list and the snapshot share them after a cancel.
                    door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                    setMiniModelMatByData(curSelectGObj, door.miniModelChangeMat, door.doorProductID, false);
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Window)
            {
                var window = curSelectGObj.name.GetWindowDataByGUID();
                if (window != null)
                {
                    window.miniModelChangeMat.Clear();
                    window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                    setMiniModelMatByData(curSelectGObj, window.miniModelChangeMat, window.doorProductID, false);
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Holes)
            {
                var hole = curSelectGObj.name.GetHoleDataByGUID();
                if (hole != null)
                {
                    hole.miniModelChangeMat.Clear();
                    hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                    setMiniModelMatByData(curSelectGObj, hole.miniModelChangeMat, hole.doorProductID, false);
                }
            }
            else if (productData != null && productData.myType == FurnituerType.MiniModle)
            {
                var product = curSelectGObj.name.GetProductDataByGUID();
                if (product != null)
                {
                    product.miniModelChangeMat.Clear();
                    product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                    setMiniModelMatByData(curSelectGObj, product.miniModelChangeMat, product.productID, false);
                }
            }
        }
        else
        {
            // Saving changes no record; it only sets this static flag on the undo class.
            CHous3D_UndoAndRedo.isRecordHave3D = true;
        }
    }

    /// <summary>
    /// Records an undo entry only when the records differ from the snapshot. The current data is
    /// copied into a new DTO with ZFTools.CopyProps, and its record list is then replaced by the
    /// snapshot, so the entry carries the state from before the edit. InsertOperation gets the
    /// product in its first DTO argument, or the door, window or hole in the third, fourth or
    /// fifth; the second is always null.
    /// </summary>
    public void AddUndoReDo()
    {
        if (!getMiniModelIsModified()) return;
        if (productData != null && productData.myType == FurnituerType.Hard)
        {
            var door = curSelectGObj.name.GetDoorDataByGUID();
            if (door != null)
            {
                var newDoor = new RoomWallDoorDto();
                // CopyProps copies the live door's properties first; the next line then overwrites
                // miniModelChangeMat with the snapshot.
                ZFTools.CopyProps(door, newDoor);
                newDoor.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeMiniModelTexture,
                    null,
                    null, newDoor, null, null);
            }
        }
        else if (productData != null && productData.myType == FurnituerType.Window)
        {
            var window = curSelectGObj.name.GetWindowDataByGUID();
            if (window != null)
            {
                var newWindow = new RoomWallWindowDto();
                ZFTools.CopyProps(window, newWindow);
                newWindow.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeMiniModelTexture,
                    null,
                    null, null, newWindow, null);
            }
        }
        else if (productData != null && productData.myType == FurnituerType.Holes)
        {
            var hole = curSelectGObj.name.GetHoleDataByGUID();
            if (hole != null)
            {
                var newHole = new RoomWallHoleDto();
                ZFTools.CopyProps(hole, newHole);
                newHole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeMiniModelTexture,
                    null,
                    null, null, null, newHole);
            }
        }
        else if (productData != null && productData.myType == FurnituerType.MiniModle)
        {
            var product = curSelectGObj.name.GetProductDataByGUID();
            if (product != null)
            {
                var newProduct = new RoomProductDto();
                ZFTools.CopyProps(product, newProduct);
                newProduct.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(originalMatData);
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeMiniModelTexture,
                    newProduct,
                    null, null, null, null);
            }
        }
    }

    /// <summary>
    /// Compares the JSON form of the live record list with that of the snapshot, so any changed
    /// field, added record or change of order counts as modified. For example, a first change on a
    /// model opened with no records turns "[]" into a one-element array and returns true. Returns
    /// false when productData or the data lookup is null.
    /// </summary>
    public bool getMiniModelIsModified()
    {
        if (productData != null && productData.myType == FurnituerType.Hard)
        {
            var door = curSelectGObj.name.GetDoorDataByGUID();
            if (door != null)
                return JsonConvert.SerializeObject(door.miniModelChangeMat) != JsonConvert.SerializeObject(originalMatData);
        }
        else if (productData != null && productData.myType == FurnituerType.Window)
        {
            var window = curSelectGObj.name.GetWindowDataByGUID();
            if (window != null)
                return JsonConvert.SerializeObject(window.miniModelChangeMat) !=
                       JsonConvert.SerializeObject(originalMatData);
        }
        else if (productData != null && productData.myType == FurnituerType.Holes)
        {
            var hole = curSelectGObj.name.GetHoleDataByGUID();
            if (hole != null)
                return JsonConvert.SerializeObject(hole.miniModelChangeMat) !=
                       JsonConvert.SerializeObject(originalMatData);
        }
        else if (productData != null && productData.myType == FurnituerType.MiniModle)
        {
            var product = curSelectGObj.name.GetProductDataByGUID();
            if (product != null)
                return JsonConvert.SerializeObject(product.miniModelChangeMat) !=
                       JsonConvert.SerializeObject(originalMatData);
        }

        return false;
    }

    /// <summary>
    /// Clears the live records and reapplies the empty list. With onlyChangeMat false this resets
    /// the model's textures from the product data and then has no records to apply. The snapshot is
    /// untouched, so getMiniModelIsModified returns true afterwards if the model opened with
    /// records.
    /// </summary>
    public void restoreDefault()
    {
        if (productData != null && productData.myType == FurnituerType.Hard)
        {
            var door = curSelectGObj.name.GetDoorDataByGUID();
            if (door != null)
            {
                // Cleared in place, so any other reference to this list also sees it empty.
                door.miniModelChangeMat.Clear();
                setMiniModelMatByData(curSelectGObj, door.miniModelChangeMat, door.doorProductID, false);
            }
        }
        else if (productData != null && productData.myType == FurnituerType.Window)
        {
            var window = curSelectGObj.name.GetWindowDataByGUID();
            if (window != null)
            {
                window.miniModelChangeMat.Clear();
                setMiniModelMatByData(curSelectGObj, window.miniModelChangeMat, window.doorProductID, false);
            }
        }
        else if (productData != null && productData.myType == FurnituerType.Holes)
        {
            var hole = curSelectGObj.name.GetHoleDataByGUID();
            if (hole != null)
            {
                hole.miniModelChangeMat.Clear();
                setMiniModelMatByData(curSelectGObj, hole.miniModelChangeMat, hole.doorProductID, false);
            }
        }
        else if (productData != null && productData.myType == FurnituerType.MiniModle)
        {
            var product = curSelectGObj.name.GetProductDataByGUID();
            if (product != null)
            {
                product.miniModelChangeMat.Clear();
                setMiniModelMatByData(curSelectGObj, product.miniModelChangeMat, product.productID, false);
            }
        }
    }

    #endregion

    #region ChangeMaterial

    /// <summary>
    /// Applies a whole record list to a model, for example when a session is cancelled or restored.
    /// Each record first runs through changeSelectMat without downloading, which only files its
    /// materials under the texture URL. Only then are the downloads started, so each callback finds
    /// the materials registered for its URL. The loading view is neither shown nor closed here.
    /// </summary>
    public void setMiniModelMatByData(GameObject miniModelGObj, List<RoomProductMiniModelChangeMat> matData,
        string productID, bool onlyChangeMat = false)
    {
        if (!onlyChangeMat)
        {
            // With onlyChangeMat false, the model's textures are first reset from the product
            // found by productID, so records from an earlier state do not remain on materials that
            // have no record now.
            var localProduct = CSencesController.Instance.fnGetProducts(productID, null, null);

            CHouse3D_DragObject.current.SetMiniVersion3DProTexture(miniModelGObj, localProduct);
        }

        // Drops materials still waiting from earlier calls, so their downloads, when they finish,
        // assign nothing.
        changeMainTexs.Clear();
        foreach (var changMat in matData)
        {
            // Default size and current size come from the record's integer fields. changeSelectMat
            // turns them into a texture scale of default divided by current; for example, 600 and
            // 300 give 2.
            var defaultTexSize = new Vector2(changMat.deffaultSizeWidth, changMat.deffaultSizeHeight);
            var texSize = new Vector2(changMat.sizeWidth, changMat.sizeHeight);
            var texOffset = new Vector2((float) changMat.texOffsetX, (float) changMat.texOffsetY);
            changeSelectMat(miniModelGObj, changMat.subModelMatName, changMat.RGBColor,
                changMat.DiffuseUrl, defaultTexSize,
                texSize, texOffset, changMat.TexAngle, false,
                false, changMat.matLibraryID);
        }

        // One download is started per record, with the whole model as the target object; the
        // callback matches by URL, not by object.
        foreach (var match in matData)
            DownloadManage.downloadManage.downloadTestureAsset2(match.DiffuseUrl, 0, null, 0,
                null, 0, DownLoadTextureCallBacks, miniModelGObj, null, match.matLibraryID);
    }

    /// <summary>
    ///     点击选中MiniModel子模型材质
    /// </summary>
    /// <param name="matName"></param>
    public void selectMiniModeSubMaterial(string matName)
    {
        // Routes the clicked material name to the panel for the current device type:
        // ChangeMatNodePanel on Windows, MiniMatNodePanel on iPad, MobileMiniPanel on MacOS and
        // Android. Any other device type does nothing.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            UIBaseManger.GetWindow<ChangeMatNodePanel>().Open(matName);
        else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            HouseUIManger.Instance.MiniMatNodePanel.Open(matName);
        else if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            MobileMiniPanel.Instance.clickModelMeshSelectMat(matName);
    }

    /// <summary>
    /// Material highlighted by the last click. setMouseHoverMat never changes it, and
    /// ResetLightState clears it.
    /// </summary>
    private string curMouseClickMatName;

    /// <summary>
    /// Highlights the clicked material and returns its _MainTex offset. ResetLightState runs first,
    /// which clears the previous click name, so the name is set only after it. Returns Vector2.zero
    /// when changeMat is null, nothing is selected, or no material has that exact name.
    /// </summary>
    public Vector2 selectMiniModelSubMaterial(MiniModelMaterialData changeMat)
    {
        var offset = Vector2.zero;
        ResetLightState();
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null && changeMat != null)
        {
            // Set before the loop so a later hover leaves this material highlighted.
            curMouseClickMatName = changeMat.materialName;
            var rendererChild = curSelectGObj.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            foreach (var child in rendererChild)
                if (!(child.transform != null && child.transform.parent != null &&
                      child.transform.parent.name == "GetMeshPar"))
                    foreach (var mat in child.materials)
                        if (mat.name.Equals(changeMat.materialName))
                        {
                            // As in setMouseHoverMat, the render queue is kept across the shader
                            // swap and the alpha carries over into the outline shader.
                            var maxVal = mat.renderQueue;
                            if (mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                            {
                                var _Alpha = mat.GetFloat("_Alpha");
                                if (mat.mainTexture != null)
                                    mat.shader = Shader.Find("Unlit/ModelOutLine");
                                else
                                    mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                                mat.SetFloat("_Alpha", _Alpha);
                            }
                            else if (mat.mainTexture != null)
                            {
                                mat.shader = Shader.Find("Unlit/ModelOutLine");
                            }
                            else
                            {
                                mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                            }

                            mat.SetColor("_AddColor", new Color(0.12f, 0.2f, 0.12f, 0f));
                            mat.SetColor("_OutlineColor", new Color(0.35f, 0.64f, 0.28f, 0f));
                            // Read after the swap. When several renderers use this name, the
                            // offset of the last one visited is returned.
                            offset = mat.GetTextureOffset("_MainTex");
                            // A click uses outline width 0.01, where hover uses 0.
                            if (mat.HasProperty("_OutlineWidth")) mat.SetFloat("_OutlineWidth", 0.01f);
                            mat.renderQueue = maxVal;
                        }
                        else
                        {
                            // Every other material goes through the restore rules. ResetLightState
                            // has already applied them, and applying them a second time gives the
                            // same shader.
                            var maxVal = mat.renderQueue;
                            if (mat.HasProperty("_Color") && mat.color.a < 1f)
                            {
                                //透明材质处理

                                mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                mat.SetFloat("_Alpha", mat.color.a);
                            }
                            else if (mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                            {
                                //已经开启了透明效果，做个空处理，防止变掉材质效果

                                continue;
                            }
                            else if (mat.shader == Shader.Find("Unlit/ModelOutLine") ||
                                     mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture"))
                            {
                                //从高亮返回材质

                                var _Alpha = mat.GetFloat("_Alpha");
                                if (_Alpha < 1f)
                                {
                                    mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                    mat.SetFloat("_Alpha", _Alpha);
                                }
                                else
                                {
                                    mat.shader = Shader.Find("Custom/RotateUVsV2");
                                }
                            }
                            else
                            {
                                mat.shader = Shader.Find("Custom/RotateUVsV2");
                            }

                            mat.renderQueue = maxVal;
                        }
        }

        return offset;
    }

    /// <summary>
    /// Ends any click highlight: clears the clicked name and applies the restore rules to every
    /// material under the first child, except under "GetMeshPar". The hover name is kept. Unlike
    /// the other highlight methods, this checks that the model has a child before reading it.
    /// </summary>
    public void ResetLightState()
    {
        curMouseClickMatName = null;
        if (curSelectGObj != null)
            if (curSelectGObj.transform.childCount > 0 && curSelectGObj.transform.GetChild(0) != null)
            {
                var rendererChild = curSelectGObj.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
                if (rendererChild != null && rendererChild.Length > 0)
                    for (var j = 0; j < rendererChild.Length; j++)
                    {
                        var child = rendererChild[j];
                        if (!(child.transform != null && child.transform.parent != null &&
                              child.transform.parent.name == "GetMeshPar"))
                            foreach (var mat in child.materials)
                            {
                                var maxVal = mat.renderQueue;
                                // Same restore order as in setMouseHoverMat: a color alpha below 1
                                // wins over the current shader, so a transparent material always
                                // ends on the alpha shader with its color alpha.
                                if (mat.HasProperty("_Color") && mat.color.a < 1f)
                                {
                                    //透明材质处理

                                    mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                    mat.SetFloat("_Alpha", mat.color.a);
                                }
                                else if (mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                                {
                                    //已经开启了透明效果，做个空处理，防止变掉材质效果

                                    continue;
                                }
                                else if (mat.shader == Shader.Find("Unlit/ModelOutLine") ||
                                         mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture"))
                                {
                                    //从高亮返回材质

                                    var _Alpha = mat.GetFloat("_Alpha");
                                    if (_Alpha < 1f)
                                    {
                                        mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                        mat.SetFloat("_Alpha", _Alpha);
                                    }
                                    else
                                    {
                                        mat.shader = Shader.Find("Custom/RotateUVsV2");
                                    }
                                }
                                else
                                {
                                    mat.shader = Shader.Find("Custom/RotateUVsV2");
                                }

                                mat.renderQueue = maxVal;
                            }
                    }
            }
    }

    /// <summary>
    /// Applies a library material to one material of the selected model and stores it in the live
    /// records. The loading view is shown at once. It is closed here when an input is null or no
    /// record list is found; otherwise changeSelectMat or the download callback closes it.
    /// changeMainTexs is cleared first, so only this material waits for a texture.
    /// </summary>
    public void changeMiniModelMaterial(MaterialLibraryData matdata, MiniModelMaterialData changeMat)
    {
        CUserInterface.fnSetLoading("1");
        changeMainTexs.Clear();
        if (matdata != null && changeMat != null)
        {
            List<RoomProductMiniModelChangeMat> matChange = null;
            if (productData != null && productData.myType == FurnituerType.Hard)
            {
                var door = curSelectGObj.name.GetDoorDataByGUID();
                if (door != null)
                {
                    // A missing list is created on the data object, so the first change on a model
                    // with no records can be stored.
                    if (door.miniModelChangeMat == null) door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = door.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Window)
            {
                var window = curSelectGObj.name.GetWindowDataByGUID();
                if (window != null)
                {
                    if (window.miniModelChangeMat == null)
                        window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = window.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Holes)
            {
                var hole = curSelectGObj.name.GetHoleDataByGUID();
                if (hole != null)
                {
                    if (hole.miniModelChangeMat == null)
                        hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = hole.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.MiniModle)
            {
                var product = curSelectGObj.name.GetProductDataByGUID();
                if (product != null)
                {
                    if (product.miniModelChangeMat == null)
                        product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = product.miniModelChangeMat;
                }
            }

            if (matChange != null)
            {
                //修改材质数据
                RoomProductMiniModelChangeMat onChangeMat = null;
                // Updates the first record whose name equals the material's name exactly. Offset
                // and angle go back to 0, so a new material starts unshifted and unrotated.
                foreach (var changeMatData in matChange)
                    if (changeMatData.subModelMatName == changeMat.materialName)
                    {
                        changeMatData.matLibraryID = matdata.ID;
                        changeMatData.matCategoryID = matdata.CategoryID;
                        changeMatData.DiffuseUrl = matdata.DiffuseUrl;
                        changeMatData.RGBColor = matdata.RGBColor;
                        changeMatData.texOffsetX = 0;
                        changeMatData.texOffsetY = 0;
                        changeMatData.TexAngle = 0;
                        onChangeMat = changeMatData;
                        break;
                    }

                // No record for this name yet, so a new one is appended to the live list.
                if (onChangeMat == null)
                {
                    var newMat = new RoomProductMiniModelChangeMat();
                    newMat.subModelMatName = changeMat.materialName;
                    newMat.matLibraryID = matdata.ID;
                    newMat.matCategoryID = matdata.CategoryID;
                    newMat.DiffuseUrl = matdata.DiffuseUrl;
                    newMat.RGBColor = matdata.RGBColor;
                    newMat.texOffsetX = 0;
                    newMat.texOffsetY = 0;
                    newMat.TexAngle = 0;
                    onChangeMat = newMat;
                    matChange.Add(newMat);
                }

                // Width and height in millimetres, computed from the library entry's diffuse size.
                var width = 0;
                var height = 0;
                ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(null, matdata.DiffuseWidth,
                    matdata.DiffuseHeight, matdata.DiffuseHeight, out width, out height);
                // Current and default sizes are set equal, so the scale computed later is 1 on
                // both axes; for example, 400 and 400 give a scale of 1.
                onChangeMat.sizeWidth = width;
                onChangeMat.sizeHeight = height;
                // The loop below also updates related records: those whose name contains the
                // changed name or is contained in it, such as "Door" and "Door_Glass". They take
                // its library ID, category, URL, color and sizes, but keep their own offset and
                // angle.
                onChangeMat.deffaultSizeWidth = width;
                onChangeMat.deffaultSizeHeight = height;

                //处理同类大模型材质属性（名字开始不一样、相同）
                foreach (var changeMatData in matChange)
                    if (changeMatData != onChangeMat && !string.IsNullOrEmpty(onChangeMat.subModelMatName) &&
                        !string.IsNullOrEmpty(changeMatData.subModelMatName) &&
                        (onChangeMat.subModelMatName.Contains(changeMatData.subModelMatName) ||
                         changeMatData.subModelMatName.Contains(onChangeMat.subModelMatName))
                    )
                    {
                        changeMatData.matLibraryID = onChangeMat.matLibraryID;
                        changeMatData.matCategoryID = onChangeMat.matCategoryID;
                        changeMatData.DiffuseUrl = onChangeMat.DiffuseUrl;
                        changeMatData.RGBColor = onChangeMat.RGBColor;
                        changeMatData.sizeWidth = width;
                        changeMatData.sizeHeight = height;
                        changeMatData.deffaultSizeWidth = width;
                        changeMatData.deffaultSizeHeight = height;
                    }

                //修改本体模型材质

                changeSelectMat(curSelectGObj, changeMat.materialName, matdata.RGBColor, matdata.DiffuseUrl,
                    new Vector2(width, height),
                    new Vector2(width, height), new Vector2((float) onChangeMat.texOffsetX,
                        (float) onChangeMat.texOffsetY), onChangeMat.TexAngle, true, true, matdata.ID);
            }
            else
            {
                // No record list was found for the model's type, so nothing waits for a texture
                // and loading is closed here.
                CUserInterface.fnSetLoading("0");
            }
        }
        else
        {
            // Null library data or a null material entry closes the loading view at once.
            CUserInterface.fnSetLoading("0");
        }
    }


    /// <summary>
    /// Applies color, texture size, offset and angle to every material under the first child whose
    /// name loosely matches matName. A name matches when it is equal, starts with matName, or
    /// either name contains the other, so "Door" also matches "Door_Glass". Unlike the highlight
    /// methods, renderers under "GetMeshPar" are included. The matched materials are filed under
    /// diffuseImage for the download callback. Returns at once for an empty matName.
    /// </summary>
    private void changeSelectMat(GameObject miniModelGObj, string matName, string rgbStr, string diffuseImage,
        Vector2 defSize, Vector2 size, Vector2 offset, double angle, bool closeLoadingView, bool donwloadTexture,
        int matID)
    {
        if (string.IsNullOrEmpty(matName)) return;
        if (miniModelGObj != null && miniModelGObj.transform.GetChild(0) != null)
        {
            //修改材质属性
            var mats = new List<Material>();
            GameObject changeGobj = null;
            // Color defaults to white (255 on each channel). It is used when a diffuse URL is
            // given or the RGB string is missing or malformed.
            float r = 255;
            float g = 255;
            float b = 255;
            // The RGB string is read only for color-only records. It must have exactly three
            // comma-separated parts on a 0 to 255 scale; "128,64,255" gives roughly (0.50, 0.25,
            // 1.00). A part that fails to parse becomes 0, since TryParse writes 0 on failure.
            if (!string.IsNullOrEmpty(rgbStr) && string.IsNullOrEmpty(diffuseImage))
            {
                var rgbArr = rgbStr.Split(',');
                if (rgbArr.Length == 3)
                {
                    float.TryParse(rgbArr[0], out r);
                    float.TryParse(rgbArr[1], out g);
                    float.TryParse(rgbArr[2], out b);
                }

                // Only for color-only records, and only on iPad with a network connection, the
                // library entry for matID is refreshed.
                if (ZFTools.IsConnectInternet() && ShareMethods.curDeviceType == MyDeviceType.iPad)
                    CSencesController.Instance.UpdateMaterialLibraryData(matID);
            }

            // Divides by 255 to get Unity's 0 to 1 color range.
            var color = new Color(r / 255, g / 255, b / 255);

            var rendererChild = miniModelGObj.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            // Names of the textures the matched materials showed before this change. They are
            // handed to clearAllminiDontUsedTex.
            var originalTex = new List<string>(); //原材质显示的贴图
            for (var j = 0; j < rendererChild.Length; j++)
            {
                var child = rendererChild[j];
                foreach (var mat in child.materials)
                    if (mat.name == matName || matName.Contains(mat.name) || mat.name.Contains(matName) ||
                        mat.name.StartsWith(matName) || matName.Contains(mat.name))
                    {
                        var maxVal = mat.renderQueue;
                        // When several renderers match, the last one becomes the target object
                        // passed to the download.
                        changeGobj = child.gameObject;
                        mat.color = color;

                        if (mat.mainTexture != null)
                        {
                            // The name is found by reverse lookup in textureAssetDic, using the
                            // first key whose value is this texture. A texture not in the
                            // dictionary gives a null key, which is added once.
                            var texName = ShareMethods.shareMethods.textureAssetDic
                                .FirstOrDefault(q => q.Value == mat.mainTexture).Key;
                            if (!originalTex.Contains(texName))
                                originalTex.Add(texName);
                        }

                        // The old texture is removed at once. A textured record shows its new
                        // texture only when the download callback assigns it; a color-only record
                        // stays untextured.
                        mat.mainTexture = null;
                        // A material that is highlighted stays highlighted, but its outline shader
                        // is switched to match whether a texture will be applied, and its tint is
                        // set to black.
                        if (mat.shader == Shader.Find("Unlit/ModelOutLine") ||
                            mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture"))
                        {
                            //高亮材质
                            if (string.IsNullOrEmpty(diffuseImage))
                                mat.shader = Shader.Find("Unlit/ModelOutLineNoTexture");
                            else
                                mat.shader = Shader.Find("Unlit/ModelOutLine");
                            mat.SetColor("_AddColor", Color.black);
                            if (mat.HasProperty("_OutlineWidth"))
                                mat.SetFloat("_OutlineWidth", 0.01f);
                        }

                        // Scale, offset and rotation are set here, before any texture arrives, so
                        // the downloaded texture appears already placed.
                        setMatSizeAndOffsetAndAngle(mat, defSize, size, offset, angle);

                        mat.renderQueue = maxVal;

                        mats.Add(mat);
                    }
            }

            // Only the interactive path (donwloadTexture true) clears the old textures; replaying
            // records in setMiniModelMatByData does not.
            if (donwloadTexture && mats.Count > 0)
                ShareMethods.shareMethods.clearAllminiDontUsedTex(originalTex, miniModelGObj, false);
            if (!string.IsNullOrEmpty(diffuseImage))
            {
                if (changeGobj != null)
                {
                    // Materials for a URL already waiting are appended to that entry, so one
                    // download serves every material that uses the same texture.
                    if (changeMainTexs.ContainsKey(diffuseImage))
                        changeMainTexs[diffuseImage].AddRange(mats);
                    else
                        changeMainTexs.Add(diffuseImage, mats);

                    // Replays pass false here, because setMiniModelMatByData starts the downloads
                    // itself once all records are registered.
                    if (donwloadTexture)
                        DownloadManage.downloadManage.downloadTestureAsset2(diffuseImage, 0, null, 0, null, 0,
                            DownLoadTextureCallBacks, changeGobj, null, matID);
                }
                else if (closeLoadingView)
                {
                    // A URL was given but no material matched, so no download starts and the
                    // loading view is closed here.
                    CUserInterface.fnSetLoading("0");
                }
            }
            else if (closeLoadingView)
            {
                CUserInterface.fnSetLoading("0");
            }
        }
    }

    #endregion

    /// <summary>
    /// True when a record exists whose name equals matName exactly. A missing record list is
    /// created on the data object as a side effect, just as in the edit methods.
    /// </summary>
    public bool IsChanged(string matName)
    {
        var changeData = false;
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            List<RoomProductMiniModelChangeMat> matChange = null;
            if (productData != null && productData.myType == FurnituerType.Hard)
            {
                var door = curSelectGObj.name.GetDoorDataByGUID();
                if (door != null)
                {
                    if (door.miniModelChangeMat == null) door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = door.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Window)
            {
                var window = curSelectGObj.name.GetWindowDataByGUID();
                if (window != null)
                {
                    if (window.miniModelChangeMat == null)
                        window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = window.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Holes)
            {
                var hole = curSelectGObj.name.GetHoleDataByGUID();
                if (hole != null)
                {
                    if (hole.miniModelChangeMat == null)
                        hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = hole.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.MiniModle)
            {
                var product = curSelectGObj.name.GetProductDataByGUID();
                if (product != null)
                {
                    if (product.miniModelChangeMat == null)
                        product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = product.miniModelChangeMat;
                }
            }

            if (matChange != null)
                foreach (var changeMatData in matChange)
                    if (changeMatData.subModelMatName == matName)
                    {
                        changeData = true;
                        break;
                    }
        }

        // False when nothing is selected, productData is null, the data lookup fails, or no record
        // matches.
        return changeData;
    }

    /// <summary>
    /// Reads the size, angle and default size stored for a material. All outputs start at 0 and
    /// stay 0 when no record matches. The loop does not stop at a match, so when several records
    /// have the same name, the last one supplies the values.
    /// </summary>
    public void RetrunMaterialWidthAndHeight(string matName, out int width, out int height, out double angle,
        out int defaultWidth, out int defaultHeight)
    {
        width = 0;
        height = 0;
        angle = 0;
        defaultWidth = 0;
        defaultHeight = 0;
        if (curSelectGObj != null && curSelectGObj.transform.childCount > 0 && curSelectGObj.transform.GetChild(0) != null)
        {
            List<RoomProductMiniModelChangeMat> matChange = null;
            if (productData != null && productData.myType == FurnituerType.Hard)
            {
                var door = curSelectGObj.name.GetDoorDataByGUID();
                if (door != null)
                {
                    if (door.miniModelChangeMat == null) door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = door.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Window)
            {
                var window = curSelectGObj.name.GetWindowDataByGUID();
                if (window != null)
                {
                    if (window.miniModelChangeMat == null)
                        window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = window.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Holes)
            {
                var hole = curSelectGObj.name.GetHoleDataByGUID();
                if (hole != null)
                {
                    if (hole.miniModelChangeMat == null)
                        hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = hole.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.MiniModle)
            {
                var product = curSelectGObj.name.GetProductDataByGUID();
                if (product != null)
                {
                    if (product.miniModelChangeMat == null)
                        product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = product.miniModelChangeMat;
                }
            }

            if (matChange != null)
                foreach (var changeMatData in matChange)
                    if (changeMatData != null)
                        if (changeMatData.subModelMatName == matName)
                        {
                            width = changeMatData.sizeWidth;
                            height = changeMatData.sizeHeight;
                            angle = changeMatData.TexAngle;
                            defaultWidth = changeMatData.deffaultSizeWidth;
                            defaultHeight = changeMatData.deffaultSizeHeight;
                        }
        }
    }

    /// <summary>
    /// Returns the live record object for the first exact name match, not a copy, so changes made
    /// by the caller go straight into the model's data. Returns null when nothing matches.
    /// </summary>
    public RoomProductMiniModelChangeMat RetrunMaterialCurData(string matName)
    {
        if (curSelectGObj != null && curSelectGObj.transform.childCount > 0 && curSelectGObj.transform.GetChild(0) != null)
        {
            List<RoomProductMiniModelChangeMat> matChange = null;
            if (productData != null && productData.myType == FurnituerType.Hard)
            {
                var door = curSelectGObj.name.GetDoorDataByGUID();
                if (door != null)
                {
                    if (door.miniModelChangeMat == null) door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = door.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Window)
            {
                var window = curSelectGObj.name.GetWindowDataByGUID();
                if (window != null)
                {
                    if (window.miniModelChangeMat == null)
                        window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = window.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Holes)
            {
                var hole = curSelectGObj.name.GetHoleDataByGUID();
                if (hole != null)
                {
                    if (hole.miniModelChangeMat == null)
                        hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = hole.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.MiniModle)
            {
                var product = curSelectGObj.name.GetProductDataByGUID();
                if (product != null)
                {
                    if (product.miniModelChangeMat == null)
                        product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = product.miniModelChangeMat;
                }
            }

            if (matChange != null)
                foreach (var changeMatData in matChange)
                    if (changeMatData != null)
                        if (changeMatData.subModelMatName == matName)
                            return changeMatData;
        }

        return null;
    }

    /// <summary>
    /// Sets offset, rotation and scale on every loosely matching material, including those under
    /// "GetMeshPar". It also writes them to the first record whose name equals the first match's
    /// name or contains, or is contained in, matName. Nothing happens when no material matches.
    /// Here size is the texture scale itself, not a size in millimetres.
    /// </summary>
    public void SetMatDataWithName(string matName, double angele, double offsetX, double offsetY, Vector2 size)
    {
        if (string.IsNullOrEmpty(matName)) return;

        //修改材质属性
        var mats = new List<Material>();
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            var rendererChild = curSelectGObj.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            foreach (var child in rendererChild)
                foreach (var mat in child.materials)
                    if (mat.name == matName || mat.name.Contains(matName) || matName.Contains(mat.name))
                        mats.Add(mat);
        }

        // With no matching material, neither records nor materials are changed.
        if (mats.Count == 0) return;
        List<RoomProductMiniModelChangeMat> matChange = null;
        if (productData != null && productData.myType == FurnituerType.Hard)
        {
            var door = curSelectGObj.name.GetDoorDataByGUID();
            if (door != null)
            {
                if (door.miniModelChangeMat == null) door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                matChange = door.miniModelChangeMat;
            }
        }
        else if (productData != null && productData.myType == FurnituerType.Window)
        {
            var window = curSelectGObj.name.GetWindowDataByGUID();
            if (window != null)
            {
                if (window.miniModelChangeMat == null)
                    window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                matChange = window.miniModelChangeMat;
            }
        }
        else if (productData != null && productData.myType == FurnituerType.Holes)
        {
            var hole = curSelectGObj.name.GetHoleDataByGUID();
            if (hole != null)
            {
                if (hole.miniModelChangeMat == null)
                    hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                matChange = hole.miniModelChangeMat;
            }
        }
        else if (productData != null && productData.myType == FurnituerType.MiniModle)
        {
            var product = curSelectGObj.name.GetProductDataByGUID();
            if (product != null)
            {
                if (product.miniModelChangeMat == null)
                    product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                matChange = product.miniModelChangeMat;
            }
        }

        if (matChange != null)
            foreach (var changeMatData in matChange)
                if (changeMatData.subModelMatName == mats[0].name || changeMatData.subModelMatName.Contains(matName) ||
                    matName.Contains(changeMatData.subModelMatName))
                {
                    changeMatData.TexAngle = angele;
                    changeMatData.texOffsetX = offsetX;
                    changeMatData.texOffsetY = offsetY;
                    // The stored size is the default size divided by the scale, cut to an integer:
                    // a default of 600 with scale 2 stores 300, and 600 with scale 0.7 stores 857.
                    // Replaying 600 and 300 through setMatSizeAndOffsetAndAngle gives 600 / 300 =
                    // 2, the same scale as here.
                    changeMatData.sizeWidth = (int) (changeMatData.deffaultSizeWidth / size.x);
                    changeMatData.sizeHeight = (int) (changeMatData.deffaultSizeHeight / size.y);
                    break;
                }

        // Records are written before materials. The material values below are the same ones
        // setMatSizeAndOffsetAndAngle would derive when the records are replayed.
        foreach (var mat in mats)
        {
            if (mat.shader == Shader.Find("Unlit/ModelOutLine") ||
                mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture"))
            {
                mat.SetColor("_AddColor", Color.black);
                if (mat.HasProperty("_OutlineWidth"))
                    mat.SetFloat("_OutlineWidth", 0.01f);
            }

            // Degrees to radians for _RotationSpeed: 90 becomes about 1.5708.
            var radiaOffsetX = (float) angele / 180 * Mathf.PI;
            // Offsets are kept in units of 1/360 of the texture, so 180 becomes 0.5.
            mat.SetTextureOffset("_MainTex", new Vector2((float) offsetX / 360, (float) offsetY / 360));
            mat.SetFloat("_RotationSpeed", radiaOffsetX);
            // The scale is applied as given, where setMatSizeAndOffsetAndAngle computes it from
            // two sizes.
            mat.SetTextureScale("_MainTex", size);
        }
    }

    /// <summary>
    /// Applies one property from value, a string split on underscores. "0_w_h" sets the size in
    /// millimetres, "1_x_y" sets or moves the offset, and "2_a" sets the angle in degrees. The
    /// other two properties are taken from the stored record. The result goes to every loosely
    /// matching material and to the first matching record. When matdata is null, its IDs, URL and
    /// color are taken from the matched record.
    /// </summary>
    public void SetMatSizeAndAngleByMatName(string matName, string value, MaterialLibraryData matdata)
    {
        if (string.IsNullOrEmpty(matName)) return;
        // Ends as the last matching material; its name is the one used to find the record.
        Material mat = null;
        var mats = new List<Material>();
        if (curSelectGObj != null && curSelectGObj.transform.GetChild(0) != null)
        {
            var rendererChild = curSelectGObj.transform.GetChild(0).gameObject.GetComponentsInChildren<Renderer>();
            foreach (var child in rendererChild)
                foreach (var m in child.materials)
                    if (m.name == matName || m.name.Contains(matName) || matName.Contains(m.name) ||
                        m.name.StartsWith(matName) || matName.Contains(m.name))
                    {
                        mat = m;
                        mats.Add(m);
                    }
        }

        if (mats != null && mats.Count > 0)
        {
            // For example, "0_300_150" gives param ["0", "300", "150"]. Any other first field
            // leaves size, offset and angle at zero, which are then applied and stored.
            var param = value.Split('_');
            var texsize = Vector2.zero;
            var texOffset = Vector2.zero;
            double texAngle = 0;
            var defaultTexSize = Vector2.zero;
            List<RoomProductMiniModelChangeMat> matChange = null;
            if (productData != null && productData.myType == FurnituerType.Hard)
            {
                var door = curSelectGObj.name.GetDoorDataByGUID();
                if (door != null)
                {
                    if (door.miniModelChangeMat == null)
                        door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = door.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Window)
            {
                var window = curSelectGObj.name.GetWindowDataByGUID();
                if (window != null)
                {
                    if (window.miniModelChangeMat == null)
                        window.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = window.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.Holes)
            {
                var hole = curSelectGObj.name.GetHoleDataByGUID();
                if (hole != null)
                {
                    if (hole.miniModelChangeMat == null)
                        hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = hole.miniModelChangeMat;
                }
            }
            else if (productData != null && productData.myType == FurnituerType.MiniModle)
            {
                var product = curSelectGObj.name.GetProductDataByGUID();
                if (product != null)
                {
                    if (product.miniModelChangeMat == null)
                        product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
                    matChange = product.miniModelChangeMat;
                }
            }

            if (matChange != null)
            {
                // Noted before matdata may be rebuilt from the record, so the default size changes
                // only when the caller supplied library data.
                var libraryGiven = matdata != null;
                RoomProductMiniModelChangeMat onChangeMat = null;
                // Records match the last matching material's name exactly or by either name
                // containing the other, and the loop stops at the first such record.
                foreach (var changeMatData in matChange)
                    if (changeMatData.subModelMatName == mat.name || changeMatData.subModelMatName.Contains(mat.name) ||
                        mat.name.Contains(changeMatData.subModelMatName))
                    {
                        if (matdata == null)
                        {
                            matdata = new MaterialLibraryData();
                            matdata.CategoryID = changeMatData.matCategoryID;
                            matdata.ID = changeMatData.matLibraryID;
                            matdata.RGBColor = changeMatData.RGBColor;
                            matdata.DiffuseUrl = changeMatData.DiffuseUrl;
                            matdata.ID = changeMatData.matLibraryID;
                        }

                        onChangeMat = changeMatData;
                        break;
                    }

                if (onChangeMat != null)
                {
                    var width = 0;
                    var height = 0;

                    ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(null, matdata.DiffuseWidth,
                        matdata.DiffuseHeight, matdata.DiffuseHeight, out width, out height);
                    // The previous default size is captured before it is overwritten, so this call
                    // scales against the old default while the record takes the size of the new
                    // library texture, when one is given.
                    defaultTexSize = new Vector2(onChangeMat.deffaultSizeWidth, onChangeMat.deffaultSizeHeight);
                    if (libraryGiven)
                    {
                        onChangeMat.deffaultSizeWidth = width;
                        onChangeMat.deffaultSizeHeight = height;
                    }
                }

                // Each case fills all three values, taking the two it does not set from the
                // record, so the materials receive a full set.
                switch (param[0])
                {
                    case "0":
                        texsize = new Vector2(float.Parse(param[1]), float.Parse(param[2]));
                        texOffset = new Vector2((float) onChangeMat.texOffsetX, (float) onChangeMat.texOffsetY);
                        texAngle = onChangeMat.TexAngle;
                        break;
                    case "1":
                        var offset = new Vector2(float.Parse(param[1]), float.Parse(param[2]));
                        // On MacOS and Windows the offset is absolute, in 0 to 1 texture units
                        // times 360: "1_0.25_0" gives 90. On other devices it is added to the
                        // stored offset, so a stored 30 and "1_5_0" give 35.
                        if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                            texOffset = offset * 360;
                        else
                            texOffset = new Vector2((float) onChangeMat.texOffsetX + offset.x,
                                (float) onChangeMat.texOffsetY + offset.y);
                        // The size is the stored current size, so an offset or angle change keeps
                        // the user's scale.
                        texsize = new Vector2(onChangeMat.sizeWidth, onChangeMat.sizeHeight);
                        texAngle = onChangeMat.TexAngle;
                        break;
                    case "2":
                        texAngle = float.Parse(param[1]);
                        texsize = new Vector2(onChangeMat.sizeWidth, onChangeMat.sizeHeight);
                        texOffset = new Vector2((float) onChangeMat.texOffsetX, (float) onChangeMat.texOffsetY);
                        break;
                }

                // Every matched material is scaled against the default size taken before the
                // record's default was overwritten; see the comment above that line.
                foreach (var m in mats)
                    setMatSizeAndOffsetAndAngle(m, defaultTexSize, texsize, texOffset, texAngle);

                // The first matching record takes the library fields and the new size, offset and
                // angle. Size is cut to an integer, so "0_300.7_150" stores 300.
                foreach (var changeMatData in matChange)
                    if (changeMatData.subModelMatName == mat.name || changeMatData.subModelMatName.Contains(mat.name) ||
                        mat.name.Contains(changeMatData.subModelMatName))
                        if (matdata != null)
                        {
                            changeMatData.matLibraryID = matdata.ID;
                            changeMatData.matCategoryID = matdata.CategoryID;
                            changeMatData.DiffuseUrl = matdata.DiffuseUrl;
                            changeMatData.RGBColor = matdata.RGBColor;
                            changeMatData.TexAngle = texAngle;
                            changeMatData.texOffsetX = texOffset.x;
                            changeMatData.texOffsetY = texOffset.y;
                            changeMatData.sizeWidth = (int) texsize.x;
                            changeMatData.sizeHeight = (int) texsize.y;
                            break;
                        }
            }
        }
    }

    /// <summary>
    /// Writes a record's placement onto a material. The scale is default size divided by current
    /// size on each axis, so 600x600 against 300x150 gives (2, 4). When either size is the zero
    /// vector, the scale is (1, 1). Rotation is converted to radians and offset divided by 360. A
    /// highlighted material keeps its outline shader, with a black tint and width 0.01.
    /// </summary>
    private void setMatSizeAndOffsetAndAngle(Material mat, Vector2 defSize, Vector2 size, Vector2 offset, double angle)
    {
        if (mat.shader == Shader.Find("Unlit/ModelOutLine") || mat.shader == Shader.Find("Unlit/ModelOutLineNoTexture"))
        {
            mat.SetColor("_AddColor", Color.black);
            if (mat.HasProperty("_OutlineWidth"))
                mat.SetFloat("_OutlineWidth", 0.01f);
        }

        var radiaOffsetX = (float) angle / 180 * Mathf.PI;
        mat.SetFloat("_RotationSpeed", radiaOffsetX);
        // Used as is when either size is zero, such as a record created without a size, so the
        // texture is never divided by zero on both axes.
        var vec = new Vector2(1, 1);
        if (defSize != Vector2.zero && size != Vector2.zero) vec = new Vector2(defSize.x / size.x, defSize.y / size.y);
        mat.SetTextureScale("_MainTex", vec);
        // An offset of 90 becomes 0.25, a quarter of the texture.
        mat.SetTextureOffset("_MainTex", offset / 360);

        if (mat.HasProperty("_UseColorCorrection")) mat.SetFloat("_UseColorCorrection", 0); //不再使用颜色管理器
    }

    /// <summary>
    /// Called when a texture download finishes. On iPad with a network connection, the library
    /// entry for the URL is refreshed. The texture goes to every material filed under this URL in
    /// changeMainTexs. A null texture leaves those materials untextured, since changeSelectMat has
    /// already cleared their main texture.
    /// </summary>
    private void DownLoadTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        if (ZFTools.IsConnectInternet() && ShareMethods.curDeviceType == MyDeviceType.iPad)
            CSencesController.Instance.UpdateMaterialLibraryData(0, downloadURL);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks start  ");
        // A URL with no entry, because changeMainTexs was cleared after this download started,
        // assigns nothing.
        if (changeMainTexs.ContainsKey(downloadURL))
            foreach (var mat in changeMainTexs[downloadURL])
                if (texture != null) mat.mainTexture = texture;

        // The loading view is closed only while EditSculptureFurredCeiling reports material
        // editing. During a replay outside that mode, no toast is shown and the loading view is
        // left unchanged.
        if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            // A null texture means the download failed, so a retry message is shown before the
            // loading view closes.
            if (texture == null)
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("材质贴图下载失败,请点击重试");

            // Closed here for every download that finishes in edit mode. This is where a textured
            // change started by changeMiniModelMaterial ends its loading view.
            CUserInterface.fnSetLoading("0");
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks end");
    }
}
