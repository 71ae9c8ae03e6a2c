/*
 * Applies a downloaded product to the house scene. It either swaps the mesh children of a placed
 * furniture item or a door, window or hole, or assigns a cached texture to a room floor, ceiling,
 * wall face, waist line, skirting or crown line, or BoDaXian strip. Each public entry marks the
 * product's load status complete in 3D mode and splits a '_'-separated key. When that key's flag
 * part is "true", it compares the product with the latest requested ID and records an undo step.
 * It then updates the data objects and the matching 2D/3D scene objects found by GUID. Models come
 * from ShareMethods.shareMethods.loaderObjectDic and textures from textureAssetDic, both keyed by
 * download URL. The two model swaps run as coroutines so they can wait for frame ends between
 * moving children and destroying the temporary clone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using LantaviaUnityShare;

/// <summary>
/// Scene component that other code reaches through the static Instance. Every coroutine started
/// here runs on this component, so deactivating or destroying its GameObject stops any swap or
/// texture download still in progress.
/// </summary>
public class ReplaceProductScript : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake. With more than one ReplaceProductScript in the scene, the one that awoke
    /// last is the one stored here.
    /// </summary>
    public static ReplaceProductScript Instance;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
    }

    /// <summary>
    /// Entry point for replacing a placed furniture product once its model has loaded. The null
    /// check on proDto only guards the load-status call. wNum is used only for products that
    /// checkIsModelingWall reports as modeling walls, where it shifts the object along its own Z
    /// axis.
    /// </summary>
    public void createReplaceProductGObjIn3DCallback(Products proDto, RoomProductDto _croomProDto, float wNum = 0)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }

        // The swap happens over several frames, so this method returns before the scene has
        // changed.
        StartCoroutine(createReplaceProductGObjIn3D(proDto, _croomProDto, wNum));
    }
    /// <summary>
    /// Keeps the existing root object for the room product, so its position, name and any
    /// references to it stay valid. It deletes everything under the root's first child and moves in
    /// the first-level children of a fresh clone of the cached model. It then rescales from the
    /// originalSize/realSize strings, reapplies textures and model/makeup, and refreshes the size
    /// display if this product was selected.
    /// </summary>
    private IEnumerator createReplaceProductGObjIn3D(Products proDto, RoomProductDto _croomProDto, float wNum)
    {

        // Yielding 0 delays all work by one frame after the callback started the coroutine.
        yield return 0;
        // Room products that CheckRoomProductIsSolriRel accepts, and the two custom-cabinet sorts,
        // skip the whole swap; for them only the loading indicator is cleared, after the
        // half-second wait at the end.
        if (!ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_croomProDto) && proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai && proDto.proSort != ProduceSortList.defaultGuiZaoNiChanPin)
        {
            // Only the first entry of ModelList is used, and its U3D URL is the key into the
            // loaded-model dictionary.
            string downLoadUrl_3DModel = proDto.ModelList[0].U3DFileUrl;

            // If the model was never loaded into loaderObjectDic, nothing in the scene changes and
            // the method falls through to the final loading reset.
            if (downLoadUrl_3DModel != null && downLoadUrl_3DModel.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(downLoadUrl_3DModel))
            {
                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
                // The object currently in the scene is found by the room product's GUID; it
                // becomes the container for the new children.
                GameObject _old3DGobj = ShareMethods.GetProduct3DGObj(_croomProDto.gUID);
                // The clone of the cached model only serves as a source of children; it is
                // destroyed once they have been moved.
                GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[downLoadUrl_3DModel]) as GameObject;

                // Tag and collider setup run on the clone before its children are moved, so the
                // moved children already carry them.
                ShareMethods.setModeTag(_3DGObj);
                ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                // A child whose lowercased name equals this string or contains "_xnt" is treated
                // as the holder of the FurnitureInfo3D data that links the mesh to its room
                // product.
                string xntName = "Furniture_XNT";
                GameObject xntGObj = null;

                FurnitureInfo3D xntFur = null;

                // Counts down because DestroyImmediate removes the child from the hierarchy at
                // once, which would shift the indices of a forward loop.
                for (int i = _old3DGobj.transform.GetChild(0).childCount - 1; i >= 0; i--)
                {
                    GameObject child = _old3DGobj.transform.GetChild(0).GetChild(i).gameObject;
                    if (child.name.ToLower() == xntName.ToLower() || child.name.ToLower().Contains("_xnt"))
                    {


                        // Captured before the child is destroyed. If several children match, the
                        // loop ends on the lowest index, so that child's component is the one
                        // kept.
                        xntFur = child.GetComponent<FurnitureInfo3D>();
                    }
                    // Every child under the first child is destroyed, matching or not; the old
                    // mesh is cleared completely.
                    DestroyImmediate(child);
                }

                // Counts down because re-parenting removes each child from the clone's list, just
                // as destroying did above.
                for (int i = _3DGObj.transform.GetChild(0).childCount - 1; i >= 0; i--)
                {

                    GameObject child = _3DGObj.transform.GetChild(0).GetChild(i).gameObject;
                    if (child.name.ToLower() == xntName.ToLower() || child.name.ToLower().Contains("_xnt"))
                    {
                        // The new holder gets a FurnitureInfo3D if the model did not ship with
                        // one.
                        FurnitureInfo3D xntFu = child.GetComponent<FurnitureInfo3D>();
                        if (xntFu == null)
                        {
                            xntFu = child.AddComponent<FurnitureInfo3D>();
                        }
                        // Identity fields come from the old holder, so the new mesh keeps pointing
                        // at the same room product; only dtoParms switches to the new product.
                        // This relies on xntFur having been found in the old object.
                        xntFu.myType = xntFur.myType;
                        xntFu.myProGUID = xntFur.myProGUID;
                        xntFu.myProSort = xntFur.myProSort;
                        xntFu.furniture = xntFur.furniture;
                        xntFu.dtoParms = proDto;
                        // For wall-mounted products the parent wall is looked up again from
                        // wallGUID; otherwise parentWall keeps whatever the new component already
                        // had.
                        if (!string.IsNullOrEmpty(_croomProDto.wallGUID))
                        {
                            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_croomProDto.wallGUID);
                            xntFu.parentWall = ShareMethods.GetWallGObj(_wall);
                        }
                        // Kept so the size display can be re-targeted at the new holder at the
                        // end.
                        xntGObj = child;
                    }

                    // Assigning transform.parent keeps the world pose and rewrites local values.
                    // Saving and restoring the local scale, rotation and position makes each child
                    // sit relative to the old object exactly as it did inside the model.
                    Quaternion ro = child.transform.localRotation;
                    Vector3 lo = child.transform.localPosition;
                    Vector3 sa = child.transform.localScale;
                    child.transform.parent = _old3DGobj.transform.GetChild(0);
                    child.transform.localScale = sa;
                    child.transform.localRotation = ro;
                    child.transform.localPosition = lo;
                }
                // The clone still exists at this point with its root and first child, now empty;
                // it is destroyed only after the frame ends.
                yield return new WaitForEndOfFrame();
                DestroyImmediate(_3DGObj);

                // Size strings hold three '_'-separated numbers; below, index 0 drives X scale,
                // index 1 drives Z scale and index 2 drives Y scale.
                string[] old = _croomProDto.originalSize.Split('_');

                string[] _new = _croomProDto.realSize.Split('_');
                // Runs before the scale calculation; the translation uses the object's local Z
                // axis.
                if (_croomProDto.checkIsModelingWall())
                {//做造型的墙模型   一般模型是以自身模型的中心 贴到墙上另一面 这边调整模型是为了模拟墙上的造型吸附墙体 
                    // Scale is reset to 1 before the translation below.
                    _old3DGobj.transform.localScale = new Vector3(1, 1, 1);


                    // Moves by half of wNum / exceptNum / 10; for example, a wNum of 240 moves the
                    // object 12 / exceptNum units.
                    _old3DGobj.transform.Translate(new Vector3(0, 0, wNum / ShareMethods.exceptNum / 10) / 2);
                    // The stored coordinate is rewritten as "x_z" from the new local position,
                    // multiplied back by exceptNum, so the data matches the shifted object.
                    _croomProDto.coordinate = (_old3DGobj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" +
                        (_old3DGobj.transform.localPosition.z * ShareMethods.exceptNum).ToString();

                }
                // Ratio of new to original size. For example, originalSize "1000_600_800" with
                // realSize "1200_600_400" gives x = 1.2, z = 1 and y = 0.5.
                float x = (float.Parse(_new[0]) / float.Parse(old[0]));
                float y = 1;
                // An original part written exactly as "0" leaves that axis at 1 instead of
                // dividing by it.
                if (old[2] != "0")
                {
                    y = (float.Parse(_new[2]) / float.Parse(old[2]));
                }
                float z = 1;
                if (old[1] != "0")
                {
                    z =(float.Parse(_new[1]) / float.Parse(old[1]));
                }
                // Products on a real wall (a wallGUID that does not contain "_3DFloor") scale the
                // root object itself.
                if (_croomProDto.wallGUID != null && _croomProDto.wallGUID.Length > 0 && !_croomProDto.wallGUID.Contains("_3DFloor"))
                {
                    _old3DGobj.transform.localScale = new Vector3(x, y, z);
                }
                else if (_croomProDto.categoryID == 7333)
                {//电视机架重调尺寸 由X轴换算到Z轴方向
                    // The root scale is reset so only the swapped ratios computed below apply.
                    _old3DGobj.transform.localScale = new Vector3(1, 1, 1);
                    // Y uses the same height ratio in both orientations; only the X and Z sources
                    // change.
                    float _ny = float.Parse(_new[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[2]);

                    // Picks the orientation from the first child's local Y angle. (y + 0.1) % 180
                    // < 5 holds for angles from 0 up to about 4.9 and from 180 up to about 184.9,
                    // and keeps old[0] for X. At 90 degrees, 90.1 % 180 = 90.1, so the else branch
                    // divides X by old[1] and Z by old[0].
                    if (Mathf.Abs((_old3DGobj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180) < 5)
                    {
                        _old3DGobj.transform.localScale = new Vector3(float.Parse(_new[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[0]), _ny,
                            float.Parse(_new[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[1]));
                    }
                    else
                    {
                        _old3DGobj.transform.localScale = new Vector3(float.Parse(_new[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[1]), _ny, float.Parse(_new[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[0]));
                    }

                }
                else
                {
                    // Floor-standing products of any other category scale the first child, leaving
                    // the root at its current scale.
                    _old3DGobj.transform.GetChild(0).localScale = new Vector3(x, y, z);
                }

                if (_old3DGobj != null)
                {
                    // Both the texture and the model/makeup steps are skipped only when the sort
                    // is defaultZaoXinQiang and the category is 22290 together, or defaultDiaoDing
                    // with 22300. A match on just one of the pair still runs them.
                    if (proDto.proSort != ProduceSortList.defaultZaoXinQiang || proDto.CategoryID != 22290)
                    {
                        if (proDto.proSort != ProduceSortList.defaultDiaoDing || proDto.CategoryID != 22300)
                        {
                            // Mini-version products get their texture set directly; the others
                            // wait for the texture download before the model/makeup step.
                            if (proDto.isMiniVersion)
                            {
                                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_old3DGobj, proDto);
                            }
                            else
                            {
                                yield return CHouse3D_DragObject.current.DownLoadTexture(_old3DGobj, proDto);
                            }
                            // Needs at least one model carrying at least one makeup entry.
                            if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null
                                && proDto.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                // If the room product refers to a model or makeup other than the
                                // new product's first ones, those stored IDs are applied to the
                                // new object. The coroutine waits for that to finish;
                                // productPriceID must parse as an int.
                                if (_croomProDto.ModelID != proDto.ModelList[0].ID ||
                                (_croomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID))
                                {
                                    yield return ChangeProduct.Instance.ChangeProductModelAndMakeUp(_croomProDto.ModelID,
                                                                             _croomProDto.MakeupID, int.Parse(_croomProDto.productPriceID), _old3DGobj);
                                }
                            }
                        }
                    }

                    // Size display refresh happens only in 3D mode and after a further frame end.
                    if (ShareMethods.is3D)
                    {
                        yield return new WaitForEndOfFrame();

                        // Applies only when the selected object's name contains this room
                        // product's GUID. The selection is cleared and re-made on the new holder,
                        // which is null if the model had no "_xnt" child.
                        if (DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.name.Contains(_croomProDto.gUID))
                        {
                            DrawWallSizeInfo.current.currentObj = null;
                            DrawWallSizeInfo.current.onTapChooseBegin(1, Vector2.zero, xntGObj);
                        }
                    }
                }
            }
        }

        // Reached on every path, including skipped and uncached ones, so the loading indicator
        // always clears half a second after the coroutine ends its work.
        yield return new WaitForSeconds(0.5f);
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// Entry point for replacing a door, window or hole model. Only the first non-null of the door,
    /// window and hole DTOs, checked in that order, is used for sizes, flip state and placement.
    /// _3DGObj is the existing object, which stays in the scene.
    /// </summary>
    public void createReplaceDoorWinHoleGObjIn3DCallback(Products proDto, RoomWallDoorDto _doorDto, RoomWallWindowDto _winDto
        , RoomWallHoleDto _holeDto, GameObject _3DGObj, RoomWallDto _wall)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        StartCoroutine(createReplaceDoorWinHoleGObjIn3D(proDto, _doorDto, _winDto
            , _holeDto, _3DGObj, _wall));
    }

    /// <summary>
    /// Same child-swap technique as the furniture path. In addition, it removes named helper
    /// children from the old root, applies flip multipliers to the scale, rebuilds the hole mesh
    /// and re-places the object on its wall, then refreshes the front and back walls it belongs to.
    /// </summary>
    private IEnumerator createReplaceDoorWinHoleGObjIn3D(Products proDto, RoomWallDoorDto _doorDto,
        RoomWallWindowDto _winDto, RoomWallHoleDto _holeDto, GameObject _old3DGobj, RoomWallDto _wall)
    {
        // Delays all work by one frame after the callback.
        yield return 0;
        string downLoadUrl_3DModel = proDto.ModelList[0].U3DFileUrl;
        if (downLoadUrl_3DModel != null && downLoadUrl_3DModel.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(downLoadUrl_3DModel))
        {
            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
            GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[downLoadUrl_3DModel]) as GameObject;

            ShareMethods.setModeTag(_3DGObj);
            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
            string xntName = "Furniture_XNT";
            GameObject xntGObj = null;


            // Only direct children with these four exact names are removed from the root; any
            // other direct child stays.
            for (int i = _old3DGobj.transform.childCount - 1; i >= 0; i--)
            {
                GameObject child = _old3DGobj.transform.GetChild(i).gameObject;
                if (child.name == "MaskBorder" ||
                    child.name == "GetMeshPar" || child.name == "_face1Parent" || child.name == "_face2Parent")
                {
                    DestroyImmediate(child);
                }
            }

            FurnitureInfo3D xntFur = null;

            // Counts down because DestroyImmediate removes children at once; the FurnitureInfo3D
            // of the last matching child visited is kept.
            for (int i = _old3DGobj.transform.GetChild(0).childCount - 1; i >= 0; i--)
            {
                GameObject child = _old3DGobj.transform.GetChild(0).GetChild(i).gameObject;
                if (child.name.ToLower() == xntName.ToLower() || child.name.ToLower().Contains("_xnt"))
                {


                    xntFur = child.GetComponent<FurnitureInfo3D>();
                }
                DestroyImmediate(child);
            }

            for (int i = _3DGObj.transform.GetChild(0).childCount - 1; i >= 0; i--)
            {

                GameObject child = _3DGObj.transform.GetChild(0).GetChild(i).gameObject;
                if (child.name.ToLower() == xntName.ToLower() || child.name.ToLower().Contains("_xnt"))
                {
                    FurnitureInfo3D xntFu = child.GetComponent<FurnitureInfo3D>();
                    if (xntFu == null)
                    {
                        xntFu = child.AddComponent<FurnitureInfo3D>();
                    }
                    xntFu.myType = xntFur.myType;
                    xntFu.myProGUID = xntFur.myProGUID;
                    xntFu.myProSort = xntFur.myProSort;
                    xntFu.furniture = xntFur.furniture;
                    xntFu.dtoParms = proDto;
                    // Unlike the furniture path, the parent wall is copied from the old holder
                    // instead of being looked up by GUID.
                    xntFu.parentWall = xntFur.parentWall;
                    xntGObj = child;
                }

                // Restoring local values after re-parenting keeps each child's pose relative to
                // the old first child, since setting parent keeps world position.
                Quaternion ro = child.transform.localRotation;
                Vector3 lo = child.transform.localPosition;
                Vector3 sa = child.transform.localScale;
                child.transform.parent = _old3DGobj.transform.GetChild(0);
                child.transform.localScale = sa;
                child.transform.localRotation = ro;
                child.transform.localPosition = lo;
            }
            yield return new WaitForEndOfFrame();
            // The emptied clone is destroyed only after the frame-end wait.
            DestroyImmediate(_3DGObj);


            // These defaults are used when all three DTOs are null: equal "1000" parts give ratios
            // of 1, and "00" is the flip string passed on.
            string[] old = new string[3] { "1000", "1000", "1000" };
            string[] _new = new string[3] { "1000", "1000", "1000" };
            string _flipstatus = "00";
            if (_doorDto != null)
            {
                old = _doorDto.originalSize.Split('_');
                _new = _doorDto.realSize.Split('_');
                _flipstatus = _doorDto.FlipStatus;
            }
            else if (_winDto != null)
            {
                old = _winDto.originalSize.Split('_');
                _new = _winDto.realSize.Split('_');
                _flipstatus = _winDto.FlipStatus;
            }
            else if (_holeDto != null)
            {
                old = _holeDto.originalSize.Split('_');
                _new = _holeDto.realSize.Split('_');
                _flipstatus = _holeDto.FlipStatus;
            }

            // Same ratio rules as the furniture path: index 0 for X, index 2 for Y, index 1 for Z,
            // and an original "0" leaves the axis at 1.
            float x = (float.Parse(_new[0]) / float.Parse(old[0]));
            float y = 1;
            if (old[2] != "0")
            {
                y = (float.Parse(_new[2]) / float.Parse(old[2]));
            }
            float z = 1;
            if (old[1] != "0")
            {
                z = (float.Parse(_new[1]) / float.Parse(old[1]));
            }

            int mx = 1;
            int mz = 1;

            // GetFlipStatus fills mx and mz from the flip string.
            ChangeDoorWin.changeDoorWin.GetFlipStatus(_flipstatus, out mx, out mz);

            // X is the width ratio times mx and Y is the height ratio, while Z is mz alone, so
            // depth is never resized here. For example, new "900_240_2100" over old "800_240_2000"
            // with mx = -1 gives X = -1.125 and Y = 1.05.
            _old3DGobj.transform.localScale = new Vector3(
                float.Parse(_new[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[0]) * mx, float.Parse(_new[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(old[2])
                , mz);
            // Mini versions set the texture directly. Otherwise the download starts as its own
            // coroutine and is not waited for, so the mesh and wall work below runs before the
            // texture arrives.
            if (proDto.isMiniVersion)
            {
                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_old3DGobj, proDto);
            }
            else
            {
                StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(_old3DGobj, proDto));
            }

            // Builds the hole mesh from the object after its scale is set, so this call has to
            // follow the scale assignment.
            DownloadAndCreateAssect.downloadAndCreateAssect.MakeWallHoleMesh(_old3DGobj);


            RoomPointDto _p1, _p2;
            // The wall's start and end points are what the transform placement below positions
            // against.
            ShareMethods.GetWallBeginAndEndPoint(_wall, out _p1, out _p2);

            string wallGuidStr = null;
            string backWallGuidStr = null;
            // The placement call and the wall GUIDs come from the same DTO chosen in door, window,
            // hole order.
            if (_doorDto != null)
            {
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_old3DGobj, _doorDto, 1, _p1, _p2, proDto);
                wallGuidStr = _doorDto.wallGUID;
                backWallGuidStr = _doorDto.backWallGUID;
            }
            else if (_winDto != null)
            {
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_old3DGobj, _winDto, 1, _p1, _p2, proDto);
                wallGuidStr = _winDto.wallGUID;
                backWallGuidStr = _winDto.backWallGUID;
            }
            else if (_holeDto != null)
            {
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_old3DGobj, _holeDto, 1, _p1, _p2, proDto);
                wallGuidStr = _holeDto.wallGUID;
                backWallGuidStr = _holeDto.backWallGUID;
            }

            // The front wall is updated only when its data is found and it has a 3D object.
            if (!string.IsNullOrEmpty(wallGuidStr))
            {
                RoomWallDto _wall1 = ShareMethods.GetWallDataByGUID(wallGuidStr);
                if (_wall1 != null && ShareMethods.GetWall3DGObj(_wall1) != null)
                {
                    ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(_wall1);
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
                }

            }

            // Same update for the back wall, so an opening shared by two walls refreshes both
            // sides.
            if (!string.IsNullOrEmpty(backWallGuidStr))
            {
                RoomWallDto _wall1 = ShareMethods.GetWallDataByGUID(backWallGuidStr);
                if (_wall1 != null && ShareMethods.GetWall3DGObj(_wall1) != null)
                {
                    ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(_wall1);
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall1);
                }
            }

            // In 3D mode the size display is always re-targeted at the new holder, without the
            // selection check the furniture path makes.
            if (ShareMethods.is3D)
            {
                yield return new WaitForEndOfFrame();
                DrawWallSizeInfo.current.currentObj = null;
                DrawWallSizeInfo.current.onTapChooseBegin(1, Vector2.zero, xntGObj);
            }


        }

        // Cleared right away, with no half-second delay, whether or not the model was found in the
        // cache.
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// Applies a floor texture. insertUndoRedoStr is "guid_flag"; a string with no '_' throws
    /// IndexOutOfRangeException on the split. If the GUID names a room, the room floor is textured.
    /// Otherwise the same GUID is looked up as a BoDaXian line and its floor texture is replaced
    /// instead.
    /// </summary>
    public void createReplaceFloorTexture(Products proDto, string insertUndoRedoStr, string curReplaceFloorID)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        string roomGuid = insertUndoRedoStr.Split('_')[0];
        string isInsertUndoAndRedo = insertUndoRedoStr.Split('_')[1];
        
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(roomGuid);
        if (_room != null)
        {
            if (isInsertUndoAndRedo == "true")
            {
                // With the flag set, a product that is no longer the current requested floor ID is
                // ignored: the loading indicator clears and nothing changes.
                if (curReplaceFloorID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    // The undo entry is inserted before any of the room's texture fields change
                    // below.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFloorTexture, _room, null, null, proDto, "");
                }
            }

            _room.floorTextureID = proDto.ID;
            _room.floorTextureDownloadURL = proDto.FloorTexturedownloadURL;
           
            if (_room.FloorTex == null)
            {
                _room.FloorTex = new MyTextureDto();
            }
            // The floor texture record gets a new GUID on every replacement, even when the
            // existing record is reused.
            _room.FloorTex.GUID = Guid.NewGuid().ToString();
            _room.FloorTex.ParentGUID = _room.gUID;
            // The previous size, offset and angle are kept only when the previous floor product is
            // known and has the same sort as the new one; otherwise they are reset below.
            bool isNewGuid = true;
            if (!string.IsNullOrEmpty(_room.FloorTex.ProductID))
            {
                Products _pro = CSencesController.Instance.fnGetProducts(_room.FloorTex.ProductID);
                if (_pro != null && _pro.proSort == proDto.proSort)
                {
                    isNewGuid = false;
                }
            }

            if (isNewGuid)
            {
                // Every branch here ends with "600_600" for the defaultDiZhuanID sort and
                // "2048_2048" for any other sort. Switching from a 2048_2048 floor to a tile of a
                // different sort therefore yields "600_600".
                if (string.IsNullOrEmpty(_room.FloorTex.TexSize) || string.IsNullOrEmpty(_room.FloorTex.ProductID))
                {
                    if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        _room.FloorTex.TexSize = "600_600";
                    }
                    else
                    {
                        _room.FloorTex.TexSize = "2048_2048";
                    }
                }
                else if (_room.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    _room.FloorTex.TexSize = "600_600";
                }
                else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    _room.FloorTex.TexSize = "600_600";
                }
                else 
                {
                    _room.FloorTex.TexSize = "2048_2048";
                }
                // A reset also returns the pattern to angle 0 and offset "0_0".
                _room.FloorTex.TexAngle = 0;
                _room.FloorTex.TexOffset = "0_0";
            }

            _room.FloorTex.ProductID = proDto.ID;
            Texture2D loaderObjectTexture = null;
            // The URL must be longer than five characters and already cached; a failed read is
            // logged and leaves the texture null.
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    loaderObjectTexture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            // Without a cached texture, the room's texture data has already been updated but the
            // floor objects keep their old look.
            if (loaderObjectTexture != null)
            {
				
				// The 2D floor object is found by room GUID, and the 3D floor is returned through
				// the out parameter; either may be null.
				GameObject _2DBox = ShareMethods.GetFloorGObj(_room.gUID);
				GameObject _3DBox = null;
				ShareMethods.GetRoom3DFloorByRoomGUID(_room.gUID, out _3DBox);

				// Wood-floor path: the 2D outline is rebuilt from the room's floor points, and
				// both meshes are refreshed to the floor's width and height.
				if (proDto.proSort == ProduceSortList.defaultDiBanID)
				{

					if (_2DBox != null)
					{
						List<Vector2> _FloorPoint = DrawHouseImage.current.getRoomFloorPointV2s(_room, true, false, true);

						ShareMethods.RefreshFloor(_2DBox, _FloorPoint, false);
					}
					float floorWidth;
					float floorHeight;
					// Width and height come from the room itself and size both the 3D and 2D mesh
					// refresh calls below.
					ChangeFloorMaterial.getFloorWidthAndHeight(_room, out floorWidth, out floorHeight);
                    if (_3DBox != null)
					{
						ChangeFloorMaterial.changeFloorMaterial(_3DBox, false);
						_3DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
						ShareMethods.Refresh3DFloorMesh(_3DBox, floorWidth, floorHeight, true);
					}

					if (_2DBox != null)
					{
						ChangeFloorMaterial.changeFloorMaterial(_2DBox, true);


						// With the facsimile texture hidden, the 2D floor uses the opaque shader
						// with _Alpha 1. When it is visible, the floor switches to the alpha
						// shader with _Alpha 100/255, about 0.39.
						if (!GlobalObject.facsimileTexture.activeSelf)
						{
							if (_2DBox.GetComponent<Renderer>().material.HasProperty("_Alpha"))
							{
								_2DBox.GetComponent<Renderer>().material.SetFloat("_Alpha", 1);
							}
							_2DBox.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
						}
						else
						{

							_2DBox.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
							if (_2DBox.GetComponent<Renderer>().material.HasProperty("_Alpha"))
							{
								_2DBox.GetComponent<Renderer>().material.SetFloat("_Alpha", 100 / 255f);
							}
						}
						_2DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
						ShareMethods.Refresh2DFloorMesh(_2DBox, floorWidth, floorHeight);

						// Only offset (code "0_") and angle (code "2_") are reapplied to the 2D
						// floor. For example, offset "0_0" becomes "0_0_0", and angle 90 becomes
						// "2_90".
						if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
						{
							if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0)
							{
								ShareMethods.SetNewFloorUVMeshChange(_2DBox, "0_" + _room.FloorTex.TexOffset);
							}
							if (_room.FloorTex.TexAngle != 0)
							{
								ShareMethods.SetNewFloorUVMeshChange(_2DBox, "2_" + _room.FloorTex.TexAngle);
							}
						}
					}
				}
				else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
				{
					if (_room.FloorTex != null && !string.IsNullOrEmpty(_room.FloorTex.TexSize) && _room.FloorTex.TexSize.Split('_').Length == 2)
					{

						float.Parse(_room.FloorTex.TexSize.Split('_')[0]);
						float.Parse(_room.FloorTex.TexSize.Split('_')[1]);
					}
					// Tile path: the 3D and 2D floors get the material change and the texture
					// without a mesh refresh, each guarded against a missing renderer or material.
					if (_3DBox != null && _3DBox.GetComponent<Renderer>() != null &&
						_3DBox.GetComponent<Renderer>().material != null)
					{
						ChangeFloorMaterial.changeFloorMaterial(_3DBox, false);
						_3DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
					}
					if (_2DBox != null && _2DBox.GetComponent<Renderer>() != null &&
						_2DBox.GetComponent<Renderer>().material != null)
					{
						ChangeFloorMaterial.changeFloorMaterial(_2DBox, true);
						_2DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
					}
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 2");
                    if (_room != null && _2DBox != null && _room.FloorTex != null && !string.IsNullOrEmpty(_room.FloorTex.ProductID)
    && !string.IsNullOrEmpty(_room.FloorTex.TexSize) && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                    {
                        string[] ar = _room.FloorTex.TexSize.Split('_');
                        float.Parse(ar[0]);
                        float.Parse(ar[1]);
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 3");
                    // Same offset and angle reapplication as the wood path, for the 2D tile floor.
                    if (_room != null && _2DBox != null && _room.FloorTex != null && !string.IsNullOrEmpty(_room.FloorTex.ProductID))
					{
						if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0)
						{
							ShareMethods.SetNewFloorUVMeshChange(_2DBox, "0_" + _room.FloorTex.TexOffset);
						}
						if (_room.FloorTex.TexAngle != 0)
						{
							ShareMethods.SetNewFloorUVMeshChange(_2DBox, "2_" + _room.FloorTex.TexAngle);
						}
					}
					// Same opaque or translucent shader choice as the wood path, now guarded
					// against a missing renderer or material.
					if (!GlobalObject.facsimileTexture.activeSelf)
                    {
                        if (_2DBox != null && _2DBox.GetComponent<Renderer>() != null &&
                        _2DBox.GetComponent<Renderer>().material != null)
                        {
                            if (_2DBox.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                            {
                                _2DBox.GetComponent<Renderer>().material.SetFloat("_Alpha", 1);
                            }
                            _2DBox.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                            }
                    }
                    else if (_2DBox != null && _2DBox.GetComponent<Renderer>() != null &&
                        _2DBox.GetComponent<Renderer>().material != null)
                    {

                        _2DBox.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                        if (_2DBox.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                        {
                            _2DBox.GetComponent<Renderer>().material.SetFloat("_Alpha", 100 / 255f);
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null 222");
                // Both floor sorts reach this block. The 3D floor gets offset, size (code "1_",
                // for example "1_600_600") and angle, in that order.
                if (_room != null && _room.FloorTex != null && !string.IsNullOrEmpty(_room.FloorTex.ProductID))
				{
					if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0)
					{
						ShareMethods.SetNewFloorUVMeshChange(_3DBox, "0_" + _room.FloorTex.TexOffset);
					}
					if (_room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Length > 0)
					{
						ShareMethods.SetNewFloorUVMeshChange(_3DBox, "1_" + _room.FloorTex.TexSize);
					}
					if (_room.FloorTex.TexAngle != 0)
					{
						ShareMethods.SetNewFloorUVMeshChange(_3DBox, "2_" + _room.FloorTex.TexAngle);
					}
				}
            }

        }
        else
        {
            // Non-room path: the GUID is treated as a BoDaXian line. The texture is read before
            // the flag check, so the stale-product check only runs when both the line and its
            // cached texture exist.
            Texture2D loaderObjectTexture = null;
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    loaderObjectTexture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            BoDaXianDto _wallLine = ShareMethods.GetBoDaXianDtoByGUID(roomGuid);
            if (_wallLine != null && loaderObjectTexture != null)
            {
                if (isInsertUndoAndRedo == "true")
                {
                    if (curReplaceFloorID != proDto.ID)
                    {
                        CUserInterface.fnSetLoading("0");
                        return;
                    }
                    if (ShareMethods.is3D)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddBoDaXianFloorTexture, null,
                            _wallLine, null, proDto, "");
                    }
                }
                // Custom images attached to this line, other than those shown as JuZhong, get
                // State 1.
                foreach (HouseUsedCustomImage usedImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (usedImage != null && usedImage.State != 1 && usedImage.ShowType != CustomImageType.JuZhong && usedImage.WallGUID == _wallLine.GUID)
                    {
                        usedImage.State = 1;
                    }
                }

                if (_wallLine.FloorTex == null)
                {
                    _wallLine.FloorTex = new MyTextureDto();
                }
                // Unlike the room path, the GUID, offset and angle are not touched here. For
                // example, a line that already had a tile of the same sort at "800_800" keeps that
                // size, while switching it to a different sort resets to "2048_2048".
                if (string.IsNullOrEmpty(_wallLine.FloorTex.TexSize) || string.IsNullOrEmpty(_wallLine.FloorTex.ProductID))
                {
                    if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        _wallLine.FloorTex.TexSize = "600_600";
                    }
                    else
                    {
                        _wallLine.FloorTex.TexSize = "2048_2048";
                    }
                }
                else if (_wallLine.FloorTex.TexSize == "699_699" && proDto.proSort == ProduceSortList.defaultDiZhuanID)   //低挡值纠正
                {
                    _wallLine.FloorTex.TexSize = "600_600";
                }
                else
                {
                    bool isTexSizeZero = true;
                    if (!string.IsNullOrEmpty(_wallLine.FloorTex.ProductID))
                    {
                        Products _pro = CSencesController.Instance.fnGetProducts(_wallLine.FloorTex.ProductID);
                        if (_pro != null && _pro.proSort == proDto.proSort)
                        {
                            isTexSizeZero = false;
                        }
                    }
                    if (isTexSizeZero)
                    {
                        if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            _wallLine.FloorTex.TexSize = "600_600";
                        }
                        else
                        {
                            _wallLine.FloorTex.TexSize = "2048_2048";
                        }
                    }
                }
                // Both scene objects are found by the line's GUID under the 2D and 3D BoDaXian
                // parents; only the main texture changes.
                GameObject _2DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, _wallLine.GUID);
                GameObject _3DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _wallLine.GUID);

                _wallLine.FloorTex.ProductID = proDto.ID;
                if (_3DBox != null)
                {
                    _3DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                }
                if (_2DBox != null)
                {
                    _2DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                }

            }
        }
        CUserInterface.fnSetLoading("0");
    }
    /// <summary>
    /// Applies a ceiling texture to a room, using the same "roomGuid_flag" key and stale-product
    /// check as the floor. Only the 3D ceiling object is updated.
    /// </summary>
    public void createReplaceCeilingTexture(Products proDto, string insertUndoRedoStr, string curReplaceFloorID)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        string roomGuid = insertUndoRedoStr.Split('_')[0];
        string isInsertUndoAndRedo = insertUndoRedoStr.Split('_')[1];

        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(roomGuid);
        if (_room != null)
        {
            if (isInsertUndoAndRedo == "true")
            {
                if (curReplaceFloorID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingQiOrKouBan, _room, null, null, "", null);
                }
            }

            // A GUID is created only with a new texture record; an existing record keeps its GUID,
            // unlike the floor.
            if (_room.CeilingTex == null)
            {
                _room.CeilingTex = new MyTextureDto();
                _room.CeilingTex.GUID = Guid.NewGuid().ToString();
            }
            // Every replacement resets colour to "1_1_1", size to "1_1", offset and angle. The
            // defaultKouBan sort then overrides the size with "300_300".
            _room.CeilingTex.TexColor = "1_1_1";
            _room.CeilingTex.ParentGUID = _room.gUID;
            _room.CeilingTex.TexSize = "1_1";
            _room.CeilingTex.TexOffset = "0_0";
            _room.CeilingTex.TexAngle = 0;
            _room.CeilingTex.ProductID = proDto.ID;
            _room.ceilingTextureID = proDto.ID;
            _room.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;
            if (proDto.proSort == ProduceSortList.defaultKouBan)
            {
                _room.CeilingTex.TexSize = "300_300";
            }

            Texture2D loaderObjectTexture = null;
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    loaderObjectTexture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            // Without a cached texture, the room's ceiling data is still updated but the scene is
            // not.
            if (loaderObjectTexture != null)
            {
                GameObject _3DBox = null;
                ShareMethods.GetRoom3DCeilByRoomGUID(_room.gUID, out _3DBox);

                if (_3DBox != null && _3DBox.GetComponent<Renderer>() != null &&
                    _3DBox.GetComponent<Renderer>().material != null)
                {

                    ChangeFloorMaterial.changeFloorMaterial(_3DBox, false);
                    _3DBox.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                }

            }
        }
        CUserInterface.fnSetLoading("0");
    }
    /// <summary>
    /// Applies a texture to one face of a wall or to a waist line, chosen by the key's part count.
    /// "wallGuid_side_flag" (3 parts) targets a wall face, and "yaoXianGuid_flag" (2 parts) targets
    /// a waist line. Any other count only clears the loading indicator.
    /// </summary>
    public void createReplaceWallPaperTexture(Products proDto, string insertUndoRedoStr, string curReplaceWallID)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        string[] _tempGUID = insertUndoRedoStr.Split('_');

        if (_tempGUID.Length==3)
        {
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_tempGUID[0]);
            string dingatijiao = _tempGUID[1];
            string isInsertUndoAndRedo = insertUndoRedoStr.Split('_')[2];
            Texture2D loaderObjectTexture = null;
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    loaderObjectTexture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }
            if (_wall != null && loaderObjectTexture != null)
            {
                if (isInsertUndoAndRedo == "true")
                {
                    string _wallGUID = "";
                    // The current-request ID to match is "wallGuid_A_productId" for side "A"; any
                    // other side string is treated as B.
                    if (dingatijiao == "A")
                    {
                        _wallGUID = _wall.gUID + "_A_" + proDto.ID;
                    }
                    else
                    {
                        _wallGUID = _wall.gUID + "_B_" + proDto.ID;
                    }
                    if (curReplaceWallID != _wallGUID)
                    {
                        return;
                    }

                    if (ShareMethods.is3D)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, _wall, (RoomProductDto)null, null, null, null);
                    }
                }
                GameObject _3DGobj = ShareMethods.GetWall3DGObj(_wall);
                GameObject _targetGObj = null;
                // isTextureA is set to 1 whichever side is replaced.
                _wall.isTextureA = 1;
                if (dingatijiao == "A")
                {
                    // The chosen side's texture ID and product ID are set, and its colour is
                    // cleared, so the texture replaces any plain colour. Its create status is
                    // reset to 0 until the meshes are updated below.
                    _wall.WallmeshATextureID = proDto.ID;
                    _wall.WallMeshATex.ProductID = proDto.ID;
                    _wall.WallmeshAcolor = "";
                    _wall.WallMeshATex.TexColor = "";
                    _wall.CreateStatus_MeshA = 0;
                    _targetGObj = ShareMethods.GetSubGameObjectBySubName(_3DGobj, "WallMesh_A");
                    ShareMethods.GetSubGameObjectsBySubName(_3DGobj, "WallMesh_A_panding");
                }
                else
                {
                    _wall.WallmeshBTextureID = proDto.ID;
                    _wall.WallMeshBTex.ProductID = proDto.ID;
                    _wall.WallmeshBcolor = "";
                    _wall.WallMeshBTex.TexColor = "";
                    _wall.CreateStatus_MeshB = 0;
                    _targetGObj = ShareMethods.GetSubGameObjectBySubName(_3DGobj, "WallMesh_B");
                    ShareMethods.GetSubGameObjectsBySubName(_3DGobj, "WallMesh_B_panding");
                }
                Vector2 _len = _targetGObj.GetComponent<Renderer>().material.mainTextureScale;
                foreach (HouseUsedCustomImage usedImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    // Custom images on this wall whose mesh name equals the target mesh, other
                    // than JuZhong ones, get State 1.
                    if (usedImage != null && usedImage.State != 1 && usedImage.ShowType != CustomImageType.JuZhong && usedImage.WallGUID == _wall.gUID && usedImage.WallMeshName == _targetGObj.name)
                    {
                        usedImage.State = 1;
                    }
                }

                _targetGObj.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;

                // The height limit starts at the height of the room selected through
                // currentClickRoomGUID.
                float _nhei = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));
                if (!_targetGObj.name.ToLower().Contains("_panding"))
                {
                    // Every object under the wall's 3D object whose name contains the target name
                    // gets the texture too, so split pieces of the face match.
                    List<GameObject> childMesh = ShareMethods.GetSubGameObjectsBySubName(_targetGObj.transform.parent.gameObject, _targetGObj.name);
                    foreach (GameObject gobj in childMesh)
                    {
                        if (gobj != null && gobj.GetComponent<Renderer>() != null)
                        {
                            gobj.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                        }
                    }

                    // After texturing side A, side B is textured in the same pass only if its
                    // status is still 0 and it already carries the same product ID. For example,
                    // with B set to product 55 earlier and A now set to 55, B's meshes also get
                    // this texture and B's status becomes 1.
                    if (_targetGObj.name.ToLower().Contains("_a"))
                    {
                        _wall.CreateStatus_MeshA = 1;
                        if (_wall.CreateStatus_MeshB == 0 && _wall.WallmeshBTextureID == _wall.WallmeshATextureID)
                        {
                            childMesh = ShareMethods.GetSubGameObjectsBySubName(_targetGObj.transform.parent.gameObject, "WallMesh_B");
                            foreach (GameObject gobj in childMesh)
                            {
                                if (gobj != null && gobj.GetComponent<Renderer>() != null)
                                {
                                    gobj.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                                }
                            }
                            _wall.CreateStatus_MeshB = 1;
                        }
                    }
                    else
                    {
                        _wall.CreateStatus_MeshB = 1;
                        if (_wall.CreateStatus_MeshA == 0 && _wall.WallmeshBTextureID == _wall.WallmeshATextureID)
                        {
                            childMesh = ShareMethods.GetSubGameObjectsBySubName(_targetGObj.transform.parent.gameObject, "WallMesh_A");
                            foreach (GameObject gobj in childMesh)
                            {
                                if (gobj != null && gobj.GetComponent<Renderer>() != null)
                                {
                                    gobj.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                                }
                            }
                            _wall.CreateStatus_MeshA = 1;
                        }
                    }

                    // Lowers the height limit to the lowest non-deleted waist line on this face.
                    // The face letter is the second '_' part of the target name, for example "A"
                    // from "WallMesh_A". A MarginFloor of 900 becomes 900 / exceptNum /
                    // furnitureScale and is used if it is below the current limit.
                    foreach (YaoXianDto _ydto in _wall.YaoXianList)
                    {
                        if (_ydto.DeleteStatus != 1)
                        {

                            if (_targetGObj.name.Split('_')[1].ToLower() == _ydto.WallMeshName.ToLower() && _ydto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < _nhei)
                            {

                                _nhei = (float)_ydto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;

                            }
                        }
                    }
                }

                // Opening borders on the wall and the wall mesh itself are refreshed with the
                // texture and the height limit computed above.
                DownloadAndCreateAssect.downloadAndCreateAssect.changeWallDoorWinHoleBorderWallTex(_wall, loaderObjectTexture, _nhei, false, proDto);
                ShareMethods.Refresh3DWallMesh(_targetGObj, loaderObjectTexture, _nhei, false, proDto);
            }
        }
        else if (_tempGUID.Length == 2)
        {
            // Waist-line case: the current-request ID to match is "yaoXianGuid_productId".
            YaoXianDto _ydto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_tempGUID[0]);
        
            string isInsertUndoAndRedo = insertUndoRedoStr.Split('_')[1];
            if (isInsertUndoAndRedo == "true")
            {
                if (curReplaceWallID != _ydto.GUID + "_" + proDto.ID)
                {
                    return;
                }

                if (ShareMethods.is3D)
                {
                    List<string> ydto = new List<string>();
                    // The waist line is serialised to JSON before any field changes, so the undo
                    // entry holds its state from before this replacement.
                    ydto.Add(JsonConvert.SerializeObject(_ydto));
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_ChangeYaoXianWallTexture, null, null, null, null, ydto);
                }
            }
            Texture2D loaderObjectTexture = null;
            if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    loaderObjectTexture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            // Unlike the floor, the waist line's data changes only when the texture is cached.
            // Setting TexColor to null drops any plain colour.
            if (loaderObjectTexture != null)
            {
                if (_ydto.WallTex == null)
                {
                    _ydto.WallTex = new MyTextureDto();
                }
                _ydto.WallTex.ProductID = proDto.ID;
                _ydto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                _ydto.WallTex.TexColor = null;
                GameObject wallBand = ShareMethods.GetProduct3DGObj(_ydto.WallTex.GUID);
                if (wallBand != null && wallBand.GetComponent<Renderer>() != null && wallBand.GetComponent<Renderer>().materials != null)
                {
                    wallBand.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                }

                // The two top pieces are found under the waist-line parent by the texture GUID
                // plus the "panding1" and "panding2" suffixes.
                GameObject bandTop1 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _ydto.WallTex.GUID + "panding1");
                if (bandTop1 != null && bandTop1.GetComponent<Renderer>() != null && bandTop1.GetComponent<Renderer>().materials != null)
                {
                    bandTop1.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                }

                GameObject bandTop2 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _ydto.WallTex.GUID + "panding2");
                if (bandTop2 != null && bandTop2.GetComponent<Renderer>() != null && bandTop2.GetComponent<Renderer>().materials != null)
                {
                    bandTop2.GetComponent<Renderer>().material.mainTexture = loaderObjectTexture;
                }
            }
        }
        CUserInterface.fnSetLoading("0");
    }
    /// <summary>
    /// Applies a skirting (TiJiaoXian) or crown (DingXian) line texture to every wall of a room.
    /// The key must have five '_' parts; here only part 0 (room GUID) and part 4 (flag) are read.
    /// Each qualifying wall is snapshotted as JSON before any change, for the undo entry.
    /// </summary>
    public void createReplaceTiJiaoXianOrDingXianTexture(Products proDto, string insertUndoRedoStr, string curReplaceTiJiaoXianID, string curReplaceDingXianID)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }

        string[] str = insertUndoRedoStr.Split('_');
        if (str.Length == 5)
        {
            string roomGuid = str[0];
            string isInsertUndoAndRedo = str[4];
            RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(roomGuid);
            List<string> oldWallAssetDtoJson = new List<string>();
            List<RoomWallDto> _wallList = new List<RoomWallDto>();
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                // Walls qualify when they are not deleted and the room's WallGUIDList contains
                // their GUID.
                if (wall != null && wall.DeleteStatus != 1 && _room.WallGUIDList.Contains(wall.gUID))
                {
                    _wallList.Add(wall);
                    oldWallAssetDtoJson.Add(JsonConvert.SerializeObject(wall));
                }
            }

            if (isInsertUndoAndRedo == "true")
            {
                // The stale-product check applies only to the two line sorts; a product of another
                // sort goes on to the undo step with no check.
                if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    if (curReplaceTiJiaoXianID != proDto.ID)
                    {
                        CUserInterface.fnSetLoading("0");
                        return;
                    }
                }
                else if(proDto.proSort == ProduceSortList.defaultDingXian)
                {
                    if (curReplaceDingXianID != proDto.ID)
                    {
                        CUserInterface.fnSetLoading("0");
                        return;
                    }
                }
                if (ShareMethods.is3D)
                {

                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddTiJiaoXian,
                             null, null, oldWallAssetDtoJson, null, null);
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingXian,
                             null, null, oldWallAssetDtoJson, null, null);

                    }
                }
            }

            foreach (RoomWallDto wall in _wallList)
            {
                GameObject _tijiaoxianCaigao = null;
                GameObject _tijiaoxianCaizhi = null;
                GameObject _HuaXianCaigao = null;
                GameObject _HuaXianCaizhi = null;

                GameObject _dingxianCaigao = null;
                GameObject _dingxianCaizhi = null;
                // The room's side of each wall is found by comparing mesh A's room GUID first,
                // then B's. A wall matching neither keeps all six objects null and is left
                // unchanged.
                if (wall.WallmeshARoomGuid == roomGuid)
                {

                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        wall.WallMeshATiJiaoXianID = proDto.ID;
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        wall.WallMeshADingXianID = proDto.ID;
                    }
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out _tijiaoxianCaigao, out _tijiaoxianCaizhi, out _HuaXianCaigao, out _HuaXianCaizhi,
                        out _dingxianCaigao, out _dingxianCaizhi);
                }
                else if (wall.WallmeshBRoomGuid == roomGuid)
                {

                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        wall.WallMeshBTiJiaoXianID = proDto.ID;
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        wall.WallMeshBDingXianID = proDto.ID;
                    }
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out _tijiaoxianCaigao, out _tijiaoxianCaizhi, out _HuaXianCaigao, out _HuaXianCaizhi,
                        out _dingxianCaigao, out _dingxianCaizhi);
                }

                // Skirting products texture the Caigao objects of the skirting, HuaXian and crown
                // lines, while crown products texture the Caizhi ones. Each download runs as its
                // own coroutine and is not waited for, so the loading indicator clears before they
                // finish.
                if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    if (_tijiaoxianCaigao != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _tijiaoxianCaigao));
                    }
                    if (_HuaXianCaigao != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _HuaXianCaigao));
                    }
                    if (_dingxianCaigao != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _dingxianCaigao));
                    }
                }
                else if (proDto.proSort == ProduceSortList.defaultDingXian)
                {
                    if (_tijiaoxianCaizhi != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _tijiaoxianCaizhi));
                    }
                    if (_HuaXianCaizhi != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _HuaXianCaizhi));
                    }
                    if (_dingxianCaizhi != null)
                    {
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proDto, _dingxianCaizhi));
                    }
                }
            }
        }
        CUserInterface.fnSetLoading("0");
    }
    /// <summary>
    /// Replaces the BoDaXian texture for the line found by wall GUID from a "wallGuid_flag" key.
    /// The line's data is updated and rebuilt first. Then the main texture goes to every strip and
    /// the corner texture to every corner point.
    /// </summary>
    public void createReplaceBoDaXianTexture(Products proDto, string insertUndoRedoStr, string curReplaceBoDaXianID)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        string[] ts = insertUndoRedoStr.Split('_');
        if (ts.Length == 2)
        {
            string WallGUID = ts[0];
            BoDaXianDto _boDaXian = ShareMethods.GetBoDaXianDtoByWallGUID(WallGUID);
            string isInsertUndoAndRedo = insertUndoRedoStr.Split('_')[1];
            if (isInsertUndoAndRedo == "true")
            {
                if (curReplaceBoDaXianID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }

                if (ShareMethods.is3D)
                {
                    // The undo entry is inserted before the texture fields on the line change.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_ChangeBoDaXianTexture, null, _boDaXian, "", null, "");
                }
            }

            _boDaXian.BoDaXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            _boDaXian.BoDaXianTex.ProductID = proDto.ID;
            _boDaXian.BoDaXianTex.AroundCornerURL = proDto.AroundCornerURL;
            _boDaXian.BoDaXianTex.AroundCornerResourceSize = proDto.AroundCornerResourceSize;
            // The line is rebuilt from the updated data before textures are assigned, so the
            // assignments below act on its scene objects as rebuilt.
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(_boDaXian, false);
            Texture2D boDaXianTex = null;

            if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    boDaXianTex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            // Each non-deleted wall strip is found by GUID under both the 2D and 3D BoDaXian
            // parents; a missing object, renderer or material is skipped.
            if (boDaXianTex != null && _boDaXian.BoDaXianWalls != null && _boDaXian.BoDaXianWalls.Count > 0)
            {
							
                foreach (BoDaXianWallDto _boDaXianWall in _boDaXian.BoDaXianWalls)
                {
                    if (_boDaXianWall != null && _boDaXianWall.DeleteStatus != 1)
                    {
                        GameObject _2Dwall = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, _boDaXianWall.GUID);
                        GameObject _3Dwall = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _boDaXianWall.GUID);
                        if (_2Dwall != null && _2Dwall.GetComponent<Renderer>()!=null&&_2Dwall.GetComponent<Renderer>().material!=null)
                        {
                            _2Dwall.GetComponent<Renderer>().material.mainTexture = boDaXianTex;
                        }
                        if (_3Dwall != null && _3Dwall.GetComponent<Renderer>() != null && _3Dwall.GetComponent<Renderer>().material != null)
                        {
                            _3Dwall.GetComponent<Renderer>().material.mainTexture = boDaXianTex;
                        }
                    }
                }
            }

            Texture2D __boDaXianTex = null;

            // Corner pieces use a separate texture keyed by AroundCornerURL.
            if (!string.IsNullOrEmpty(proDto.AroundCornerURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.AroundCornerURL))
            {
                try
                {
                    __boDaXianTex = ShareMethods.shareMethods.textureAssetDic[proDto.AroundCornerURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            // When the new product has no cached corner texture, every corner point's 2D and 3D
            // object is destroyed instead of retextured; the point data stays in the list.
            if (_boDaXian.BoDaXianPoints != null && _boDaXian.BoDaXianPoints.Count > 0)
            {
                for (int i = 0; i < _boDaXian.BoDaXianPoints.Count; i++)
                {
                    GameObject _3Dpoint = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _boDaXian.BoDaXianPoints[i].GUID);

                    if (_3Dpoint != null)
                    {
                        if (__boDaXianTex != null)
                        {
                            if (_3Dpoint.GetComponent<Renderer>() != null && _3Dpoint.GetComponent<Renderer>().material != null)
                            {
                                _3Dpoint.GetComponent<Renderer>().material.mainTexture = __boDaXianTex;
                            }
                        }
                        else
                        {
                            DestroyImmediate(_3Dpoint);
                        }
                    }

                    GameObject _2Dpoint = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, _boDaXian.BoDaXianPoints[i].GUID);
                    if (_2Dpoint != null)
                    {
                        if (__boDaXianTex != null)
                        {
                            if (_2Dpoint.GetComponent<Renderer>() != null && _2Dpoint.GetComponent<Renderer>().material != null)
                            {
                                _2Dpoint.GetComponent<Renderer>().material.mainTexture = __boDaXianTex;
                            }
                        }
                        else
                        {
                            DestroyImmediate(_2Dpoint);
                        }
                    }
                }
            }

        }
        CUserInterface.fnSetLoading("0");
    }


    /// <summary>
    /// Replaces a waist-line texture from a "yaoXianGuid_flag" key, with the same stale-product
    /// check and undo step as the other textures. The data changes even without a cached texture;
    /// only the 3D object found by the waist line's GUID is retextured.
    /// </summary>
    public void createReplaceYaoXianTexture(Products proDto, string insertUndoRedoStr, string curReplaceYaoXianID)
    {
        if (ShareMethods.is3D)
        {
            if (proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        string[] ts = insertUndoRedoStr.Split('_');
        if (ts.Length == 2)
        {
            YaoXianDto _ydto = ShareMethods.shareMethods.getYaoXianDtoByGUID(ts[0]);

            string isInsertUndoAndRedo = insertUndoRedoStr.Split('_')[1];
            if (isInsertUndoAndRedo == "true")
            {
                if (curReplaceYaoXianID != proDto.ID)
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }

                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_YaoXianTexture, _ydto);
                }
            }

            // The texture URL and product ID are written before the cache lookup, so the data
            // points to the new product even if the scene keeps the old texture.
            _ydto.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            _ydto.YaoXianTex.ProductID = proDto.ID;

            Texture2D yaoXianTex = null;

            if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                try
                {
                    yaoXianTex = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("replaceFloorText e = " + e.Message);
                }
            }

            if (yaoXianTex != null)
            {
                GameObject _3DYaoxian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _ydto.GUID);

                if (_3DYaoxian != null)
                {
                    if (_3DYaoxian.GetComponent<Renderer>() != null && _3DYaoxian.GetComponent<Renderer>().material != null)
                    {
                        _3DYaoxian.GetComponent<Renderer>().material.mainTexture = yaoXianTex;
                    }
                }
            }
        }
        CUserInterface.fnSetLoading("0");
    }
}
