/*
 * Places user custom images and tijiaoxian/dingxian strips into the 3D house scene, and applies
 * product textures and colours to furniture. On non-iOS platforms, Update turns a right-mouse drag
 * into move and release calls to the scene controller, sending screen coordinates joined by
 * underscores. Touch flows raycast from the 3D camera and keep the hit in the fields lastover,
 * point, raytag and parentWallTransFrom. CreateUserCustomImageData reads those fields to build a
 * HouseUsedCustomImage record, which CreateCustomImageTo3D turns into a mesh or a retextured
 * surface. Textures arrive later through download callbacks, which finish the material set-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CHouse3D_DragObject : MonoBehaviour
{
    /// <summary>
    /// Colour written back onto the hit wall mesh at the start of CreateTiJiaoXianAndDingXian; it
    /// starts as white and nothing here changes it.
    /// </summary>
    private Color oldColor = Color.white;
    
    /// <summary>
    /// World hit point from the last fingerUpEventCreateUserCustomImage raycast, passed on as the
    /// centre of the new custom image.
    /// </summary>
    private Vector3 point = Vector3.zero;
    
    /// <summary>
    /// Tag of the accepted surface, stored as BelongCategory; CreateCustomImageTo3D lower-cases it
    /// to choose between the wall, floor, celling, bodaxianfenqu and yaoxianfenqu branches.
    /// </summary>
    private string raytag = string.Empty;
    /// <summary>
    /// Set in Awake, so the instance that wakes last is the one other code reaches through current.
    /// </summary>
    public static CHouse3D_DragObject current;
    /// <summary>
    /// While true, CreateCustomImageTo3D skips the TwoClickCustomImage step after placing an image.
    /// </summary>
    public static bool isSolution;
    
    /// <summary>
    /// Id of the item being dragged with the right mouse button; null or empty means no drag, and
    /// the values "8888" and "qiang" select special handling in Update.
    /// </summary>
    private string strid = "";
    
    /// <summary>
    /// Transform of the surface accepted by the last drop raycast; null means no surface was
    /// accepted, and CreateUserCustomImageData then creates nothing.
    /// </summary>
    private Transform parentWallTransFrom;
    
    
    /// <summary>
    /// Surface currently tinted with overColor; it is set back to white before a new highlight, at
    /// the start of a drop and at the start of CreateCustomImageTo3D.
    /// </summary>
    private GameObject lastover;
    
    /// <summary>
    /// Product used by DownLoadTexture when it is called with a null product.
    /// </summary>
    public Products productParms;
    
    public List<GameObject> gaBoxTempList = new List<GameObject>();
    
    private string strMessage = "58B11D47-834E-45D2-880D-636591C3ED7C_375.500000_404.000000";
    
  
    private int inx;


    public GameObject gaLoadingBoxWinAndDoor;
    
    /// <summary>
    /// Record of the last image placed on the path where it had a download URL; set at the end of
    /// CreateCustomImageTo3D.
    /// </summary>
    public HouseUsedCustomImage _lastCustomImage;
    

    /// <summary>
    /// Registers this component as the shared current instance as soon as it loads, before any
    /// Start runs.
    /// </summary>
    private void Awake()
    {
        current = this;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Mouse handling runs only when CheckPlatformIsiOS returns false; on iOS this method does
        // nothing.
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            // Every branch below depends on strid, so a null or empty id skips the whole frame.
            if (strid != null && strid != "")
            {
                // While the right button is held, the pointer is forwarded each frame. The id
                // "8888" sends "x_y" to fnsendOnFingerCustomMove3D, and any other id moves the
                // drag through DragProductToU3D using the raw mouse position.
                if (Input.GetMouseButton(1))
                {
                    if (strid == "8888")
                    {
                        CSencesController.Instance.fnsendOnFingerCustomMove3D(Input.mousePosition.x + "_" +
                                                                              Input.mousePosition.y);
                    }
                    else
                    {
                        // This branch also runs for "qiang", which in the same frame also gets
                        // fnUserMovingEvent3D further down.
                        DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, true);
                    }
                }

                // On release, strid alone decides the message; the three branches differ only in
                // the text they send. For example, strid "qiang" at mouse (120, 45) sends
                // "qiang_120_45_0.2_0.2_0.2".
                if (Input.GetMouseButtonUp(1))
                {
                    if (strid == "qiang")
                    {
                        CSencesController.Instance.fnUserReleaseEvent3D(strid + "_" + Input.mousePosition.x + "_" +
                                                                        Input.mousePosition.y + "_" + 0.2f + "_" + 0.2f +
                                                                        "_" + 0.2f);
                    }
                    else if (strid == "8888")
                    {
                        // For "8888", a fixed id string followed by "_x_y" is sent to
                        // fnsendCreateCustomObject3D instead of a release event.
                        CSencesController.Instance.fnsendCreateCustomObject3D("68725884-D5AD-4A22-BA81-A36F113CE834_" +
                            Input.mousePosition.x + "_" +
                            Input.mousePosition.y);
                    }else
                    {
                        // Any other id sends "id_x_y"; for example, strid "abc" at (300, 200)
                        // gives "abc_300_200".
                        CSencesController.Instance.fnUserReleaseEvent3D(strid + "_" + Input.mousePosition.x + "_" +
                                                                        Input.mousePosition.y);
                    }

                    // Clearing strid ends the drag, so later frames skip all handling until strid
                    // is set again. Because the "qiang" check below reads strid after this point,
                    // no moving event is sent on the release frame.
                    strid = null;
                }

                // Runs every frame while strid is "qiang", even when the right button is not held,
                // and sends "x_y" to fnUserMovingEvent3D.
                if (strid == "qiang")
                {
                    CSencesController.Instance.fnUserMovingEvent3D(Input.mousePosition.x + "_" + Input.mousePosition.y);
                }
            }
        }
    }

    private void OnGUI()
    {
    }
    
    //点击某个贴图 移动一段距离再松开的时候 调用的方法
    public void fingerBeginEventCreateUserCustomImage(Vector2 pos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  start");
        // The previous highlight is cleared first, so at most one surface stays tinted with
        // overColor at a time.
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }

        // All hits within 100 units along the camera ray are collected and scanned in the order
        // ShareMethods.SortHits leaves them, and the first accepted surface wins.
        var raycastHits = Physics.RaycastAll(
            ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera3D), 100f);
        ShareMethods.SortHits(ref raycastHits);
        for (var i = 0; i < raycastHits.Length; i++)
        {
            var h = raycastHits[i];
            // SGXFloor colliders are passed over, so a surface behind one can still be picked.
            if (h.collider.CompareTag("SGXFloor"))
            {
                continue;
            }
            var temp = h.transform.gameObject;
            // Accepted surfaces are a Wall whose lower-cased name contains "_a" or "_b", or
            // anything tagged yaoxianfenqu, boDaXianFenQu, Floor or Celling. If no hit matches,
            // nothing is tinted, and lastover keeps the object that was already set back to white
            // above.
            if ((temp.CompareTag("Wall") && (temp.name.ToLower().Contains("_a") || temp.name.ToLower().Contains("_b"))) ||
                temp.CompareTag("yaoxianfenqu") || temp.CompareTag("boDaXianFenQu") || temp.CompareTag("Floor") ||
                temp.CompareTag("Celling"))
            {
                if (lastover != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  11");
                    CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
                }

                // lastover is kept so that the next begin call, the drop or CreateCustomImageTo3D
                // can undo the tint.
                CHouse3D_Drag.setObjectColor(temp, CHouse3D_Drag.overColor);
                lastover = temp;
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  end");
    }

    /// <summary>
    /// Finishes a custom image drop at screen position pos. It clears the highlight, turns camera
    /// orbit back on, raycasts with the same surface rules as fingerBeginEventCreateUserCustomImage
    /// and hands the hit to CreateUserCustomImageData. customID is the image id later looked up
    /// with fnGetUserCustomImageLocal.
    /// </summary>
    public void fingerUpEventCreateUserCustomImage(Vector2 pos, string customID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerUpEventCreateUserCustomImage  start");
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }

        // Camera orbit is turned back on whatever the raycast finds.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        // Clearing this field before the scan means a drop that hits no accepted surface leaves it
        // null, and CreateUserCustomImageData then returns without creating anything.
        parentWallTransFrom = null;
        var raycastHits = Physics.RaycastAll(
            ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera3D), 100f);
        ShareMethods.SortHits(ref raycastHits);
        for (var i = 0; i < raycastHits.Length; i++)
        {
            var h = raycastHits[i];

            if (h.collider.CompareTag("SGXFloor"))
            {
                continue;
            }

            var temp = h.transform.gameObject;
            // point is overwritten for every hit that is not skipped, before the tag test, so when
            // a surface is accepted it holds that surface's own hit point.
            point = h.point;
            // Same tag rules as the begin event. raytag keeps the exact tag text, such as
            // "Celling"; later code lower-cases it to choose the placement branch.
            if ((temp.CompareTag("Wall") && (temp.name.ToLower().Contains("_a") || temp.name.ToLower().Contains("_b"))) ||
                temp.CompareTag("yaoxianfenqu") || temp.CompareTag("boDaXianFenQu") || temp.CompareTag("Floor") ||
                temp.CompareTag("Celling"))
            {
                parentWallTransFrom = h.transform;
                raytag = temp.tag;
                lastover = temp;
                break;
            }
        }

        // Called even when nothing matched; the null check on parentWallTransFrom inside handles
        // that case.
        CreateUserCustomImageData(point, customID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerUpEventCreateUserCustomImage  end");
    }

    /// <summary>
    /// Builds the HouseUsedCustomImage record for a drop at world point vec, records it for undo,
    /// adds it to the current program data and starts the coroutine that builds the 3D object. It
    /// returns early, adding no record, when no surface was hit or when customID has no local
    /// image.
    /// </summary>
    private void CreateUserCustomImageData(Vector3 vec,string customID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateUserCustomImageData  start");
        if (parentWallTransFrom == null)
        {
            return;
        }

        UserCustomImage localUserCustomImage = CSencesController.Instance.fnGetUserCustomImageLocal(customID);
        if (localUserCustomImage == null)
        {
            return;
        }

        HouseUsedCustomImage parms = new HouseUsedCustomImage();
        parms.ImageGUID = customID;
        // Each placement gets a fresh gUID, so dropping the same customID twice gives two records
        // that share ImageGUID but are built as separate objects.
        parms.gUID = System.Guid.NewGuid().ToString();
        // Size starts at the image's DefaultWidth and DefaultHeight in stored units; the mesh
        // builders divide by exceptNum and furnitureScale to get scene units.
        parms.Width = localUserCustomImage.DefaultWidth;
        parms.Height = localUserCustomImage.DefaultHeight;
        parms.BelongCategory = raytag;
        // The hit point is stored as text "x_y_z"; for example, (1.5, 0.8, -2) gives "1.5_0.8_-2".
        // The mesh builders split it on '_' and read each part with float.Parse.
        parms.coordinate = vec.x + "_" + vec.y + "_" + vec.z;
        parms.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        //确定是否为 块模型
        if (parms.BelongCategory.ToLower() == "wall" && parentWallTransFrom.transform.parent != null)
        {
            parms.WallGUID = parentWallTransFrom.transform.parent.name;
            parms.WallMeshName = parentWallTransFrom.name;
        }
        else
        {
            parms.WallGUID = parentWallTransFrom.name;
            parms.WallMeshName = parentWallTransFrom.name;
        }

        // ShowType JuZhong makes CreateCustomImageTo3D build a separate quad under furniturePanel
        // instead of retexturing the surface itself.
        parms.ShowType = CustomImageType.JuZhong;
        // The undo entry is inserted before the record is added to HouseUsedCustomImage and before
        // any scene object exists for it.
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddCustomerImage, parms);
        ShareMethods.currentProgramData.HouseUsedCustomImage.Add(parms);
        // isCreateFromSaver is passed as false, so unless isSolution is set, the coroutine ends by
        // calling TwoClickCustomImage on the new record.
        StartCoroutine(CreateCustomImageTo3D(parms, false));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateUserCustomImageData  end");
    }

    //把贴图放置到3D界面上来的方法
    public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage parms, bool isCreateFromSaver = false, bool is2D = false)
    {
        // Turns a HouseUsedCustomImage record into scene geometry. With ShowType JuZhong it
        // builds, or reuses, a quad named after the record's gUID; otherwise it retextures the
        // surface object returned by GetCustomCurrentWallObj and refits its mesh and UVs. The room
        // used for height limits is the one at currentClickRoomGUID, not one taken from the
        // record.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D begin");
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }

        // A record without a gUID gets one here, so the name of the JuZhong object below is never
        // empty.
        if (string.IsNullOrEmpty(parms.gUID))
        {
            parms.gUID = Guid.NewGuid().ToString();
        }

        UserCustomImage localUserCustomImage = CSencesController.Instance.fnGetUserCustomImageLocal(parms.ImageGUID);
        // State is reset to 0 on every call, including rebuilds of records loaded from a save.
        parms.State = 0;
        // Yielding 0 waits one frame before anything is built; a caller using StartCoroutine gets
        // control back at this point.
        yield return 0;
        // Without a local image, or with an empty DownloadUrl, nothing is built and the coroutine
        // only logs; _lastCustomImage and isPauseUnity are left unchanged.
        if (localUserCustomImage != null && localUserCustomImage.DownloadUrl != null &&
            localUserCustomImage.DownloadUrl.Length > 0)
        {
            GameObject resultObj = null;
            // texObj is the existing surface object for the record. When it is null, neither
            // branch runs and no download starts, but TwoClickCustomImage, isPauseUnity and
            // _lastCustomImage below still run.
            GameObject texObj = CHouse3D.cHouse3D.GetCustomCurrentWallObj(parms,is2D);
            if (parms.ShowType == CustomImageType.JuZhong && texObj != null)
            {
                // Looking the quad up by gUID under furniturePanel lets a second call for the same
                // record rebuild the existing object instead of adding another.
                resultObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, parms.gUID);
                if (resultObj == null)
                {
                    resultObj = new GameObject();
                    resultObj.name = parms.gUID;
                    resultObj.transform.parent = GlobalObject.furniturePanel.transform;
                    // The CustomImage tag and the parent are set only when the object is first
                    // created here.
                    resultObj.tag = "CustomImage";
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D JuZhong parms.BelongCategory = " +
                                                           parms.BelongCategory);
                // The category is compared in lower case, so the tags Wall, Floor, Celling,
                // boDaXianFenQu and yaoxianfenqu from the raycast map onto these cases; any other
                // value builds no mesh.
                switch (parms.BelongCategory.ToLower())
                {
                    case "wall":
                    {
                        // Wall images are laid out along the wall line of the wall named by
                        // WallGUID.
                        CreateCustomImageMeshUV_Center(resultObj, ShareMethods.GetWallDataByGUID(parms.WallGUID), parms,
                            (float)parms.Width, (float)parms.Height);
                        break;
                    }
                    case "floor":
                    {
                        // Floor, bodaxianfenqu and celling use the horizontal builder; its last
                        // argument, true, puts the quad just above the floor, and false puts it
                        // just below the ceiling. Refresh3DFloorMesh is then run on the new quad
                        // with the same size.
                        CreateCustomImageMeshUV_FloorCenter(resultObj, parms, (float)parms.Width, (float)parms.Height, true);
                        ShareMethods.Refresh3DFloorMesh(resultObj, (float)parms.Width, (float)parms.Height, false);
                        break;
                    }
                    case "celling":
                    {
                        CreateCustomImageMeshUV_FloorCenter(resultObj, parms, (float)parms.Width, (float)parms.Height, false);
                        ShareMethods.Refresh3DFloorMesh(resultObj, (float)parms.Width, (float)parms.Height, false);
                        break;
                    }
                    case "bodaxianfenqu":
                    {
                        CreateCustomImageMeshUV_FloorCenter(resultObj, parms, (float)parms.Width, (float)parms.Height, true);
                        ShareMethods.Refresh3DFloorMesh(resultObj, (float)parms.Width, (float)parms.Height, false);
                        break;
                    }
                    case "yaoxianfenqu":
                    {
                        // The side comes from the yaoxian data on the hit object: "a" becomes "_A"
                        // and anything else becomes "_B", which decides the triangle winding. The
                        // wall geometry comes from the yaoxian's own WallGUID, not from the
                        // record.
                        YaoXianDto yxLocal = texObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                        if (yxLocal.WallMeshName == "a")
                        {
                            parms.WallMeshName = "_A";
                        }
                        else
                        {
                            parms.WallMeshName = "_B";
                        }

                        CreateCustomImageMeshUV_Center(resultObj, ShareMethods.GetWallDataByGUID(yxLocal.WallGUID), parms,
                            (float)parms.Width, (float)parms.Height);
                        break;
                    }
                }

                // The quad's material switches to the built-in Diffuse shader. UVRotate stores the
                // x of mainTextureScale, which CreateCustomImageMeshUV_Center copied from the
                // surface underneath.
                resultObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                parms.UVRotate = resultObj.GetComponent<Renderer>().material.mainTextureScale.x;
            }
            else if (texObj != null)
            {
                // Non-JuZhong images reuse the surface object itself. moldFloor and moldWall keep
                // that surface's own texture settings, so its offset, size and angle can be
                // applied to the image after the switch.
                resultObj = texObj;
                MyTextureDto moldFloor = null;
                MyTextureDto moldWall = null;
                ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D pingpu zhengpu parms.BelongCategory = " +
                                                           parms.BelongCategory);
                switch (parms.BelongCategory.ToLower())
                {
                    case "wall":
                    {
                        RoomWallDto _wallLocal = ShareMethods.GetWallDataByGUID(parms.WallGUID);
                        // The limit is computed in stored units: room height times exceptNum and
                        // furnitureScale. Each non-deleted yaoxian on the same side lowers it to
                        // that yaoxian's MarginFloor, so the lowest one wins, and the result is
                        // divided back for AccordingLengWidthRefreshMesh. Taking exceptNum as 1000
                        // and furnitureScale as 1, a 2.8 room with yaoxian at 900 and 1200 gives
                        // 2800, then 900, then 0.9.
                        float _height =
                            ShareMethods.returnRoomHeight(currentRoom) * ShareMethods.exceptNum *
                            ShareMethods.furnitureScale;
                        string wallMeshNameStr = "";
                        // The side test is case-sensitive and checks "A" before "B". A name
                        // containing "A" picks WallMeshATex and the side key "a", and a name
                        // containing "B" picks WallMeshBTex and "b". The key is matched as a
                        // substring of each yaoxian's WallMeshName.
                        if (parms.WallMeshName.Contains("A"))
                        {
                            moldWall = _wallLocal.WallMeshATex;
                            wallMeshNameStr = "a";
                        }
                        else if (parms.WallMeshName.Contains("B"))
                        {
                            moldWall = _wallLocal.WallMeshBTex;
                            wallMeshNameStr = "b";
                        }

                        if (_wallLocal.YaoXianList != null && _wallLocal.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto yLocal in _wallLocal.YaoXianList)
                            {
                                if (yLocal.DeleteStatus != 1 &&
                                    yLocal.WallMeshName.Contains(wallMeshNameStr) &&
                                    _height > yLocal.MarginFloor)
                                {
                                    _height = (float)yLocal.MarginFloor;
                                }
                            }
                        }

                        ShareMethods.AccordingLengWidthRefreshMesh(resultObj, (float)parms.Width, (float)parms.Height,
                            _height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                        break;
                    }
                    case "floor":
                    {
                        // The room is found by the surface object's name. Its material is reset
                        // with ChangeFloorMaterial, then both the 3D mesh and the matching 2D
                        // floor object are resized, and the room's FloorTex is kept for the UV
                        // step below.
                        RoomDto _floorLocal = ShareMethods.GetRoomDtoDataByGUID(resultObj.name);
                        moldFloor = _floorLocal.FloorTex;
                        
                        ChangeFloorMaterial.changeFloorMaterial(resultObj, _floorLocal);
                        ShareMethods.Refresh3DFloorMesh(resultObj, (float)parms.Width, (float)parms.Height, false);
                        ShareMethods.Refresh2DFloorMesh(ShareMethods.GetFloorGObj(_floorLocal.gUID),(float)parms.Width, (float)parms.Height);
                        break;
                    }
                    case "celling":
                    {
                        // A ceiling gets only the material reset and resize; with moldFloor and
                        // moldWall both null, no UV settings are copied afterwards.
                        ChangeFloorMaterial.changeFloorMaterial(resultObj, false);
                        ShareMethods.Refresh3DFloorMesh(resultObj, (float)parms.Width, (float)parms.Height, false);
                        break;
                    }
                    case "bodaxianfenqu":
                    {
                        BoDaXianDto _bodaxianfenquDto = null;
                        // In 3D, the boDaXian data on the object supplies FloorTex and the
                        // material. The texture is taken from textureAssetDic when the URL is
                        // already cached; otherwise it is downloaded and set in
                        // DownLoadCustomTextureCallBack.
                        if (resultObj != null && !is2D)
                        {
                            _bodaxianfenquDto = resultObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                            moldFloor = _bodaxianfenquDto.FloorTex;
                            ChangeFloorMaterial.changeFloorMaterial(resultObj, _bodaxianfenquDto);
                            ShareMethods.Refresh3DFloorMesh(resultObj, (float)parms.Width, (float)parms.Height, false);
                            if (!string.IsNullOrEmpty(localUserCustomImage.DownloadUrl) &&
                                ShareMethods.shareMethods.textureAssetDic.ContainsKey(localUserCustomImage.DownloadUrl))
                            {
                                resultObj.GetComponent<Renderer>().material.mainTexture =
                                    ShareMethods.shareMethods.textureAssetDic[localUserCustomImage.DownloadUrl];
                            }
                            else
                            {
                                DownloadManage.downloadManage.downloadCustomTestureAsset2(
                                    localUserCustomImage.DownloadUrl, DownLoadCustomTextureCallBack, resultObj);
                            }
                        }

                        GameObject gaObj2d = null;

                        // The 2D copy is the object itself when is2D is set, and otherwise the
                        // child of BoDaXianParent_2D named by WallGUID. It gets the same material,
                        // size and texture steps as the 3D object.
                        if (is2D)
                        {
                            gaObj2d = resultObj;
                        }
                        else
                        {
                            gaObj2d = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D,
                                parms.WallGUID);
                        }

                        if (gaObj2d != null)
                        {
                            ChangeFloorMaterial.changeFloorMaterial(gaObj2d, _bodaxianfenquDto);
                            ShareMethods.Refresh2DFloorMesh(gaObj2d, (float)parms.Width, (float)parms.Height);
                            if (!string.IsNullOrEmpty(localUserCustomImage.DownloadUrl) &&
                                ShareMethods.shareMethods.textureAssetDic.ContainsKey(localUserCustomImage
                                    .DownloadUrl))
                            {
                                gaObj2d.GetComponent<Renderer>().material.mainTexture =
                                    ShareMethods.shareMethods.textureAssetDic[localUserCustomImage.DownloadUrl];
                            }
                            else
                            {
                                DownloadManage.downloadManage.downloadCustomTestureAsset2(
                                    localUserCustomImage.DownloadUrl, DownLoadCustomTextureCallBack, gaObj2d);
                            }
                        }

                        break;
                    }
                    case "yaoxianfenqu":
                    {
                        YaoXianDto yxLocal = resultObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                        // The height available above this yaoxian is the room height minus its
                        // MarginFloor. It is replaced by the gap to another non-deleted yaoxian
                        // above it, and when several are above, the nearest one sets the value.
                        float _height = ShareMethods.returnRoomHeight(currentRoom) * ShareMethods.exceptNum *
                                        ShareMethods.furnitureScale -
                                        (float)yxLocal.MarginFloor;


                        // The yaoxian's own WallTex is kept as moldWall, and the loop applies the
                        // rule stated above. Deleted entries, null entries and the yaoxian itself
                        // are skipped. Example in stored units: room 2800 with this yaoxian at 900
                        // gives 1900, another at 1500 cuts it to 600, and one at 2000 leaves it at
                        // 600.
                        RoomWallDto _wallLocal = ShareMethods.GetWallDataByGUID(yxLocal.WallGUID);
                        moldWall = yxLocal.WallTex;
                        foreach (YaoXianDto yLocal in _wallLocal.YaoXianList)
                        {
                            if (yLocal == null)
                            {
                                continue;
                            }

                            if (yLocal.DeleteStatus != 1 && yLocal.GUID != yxLocal.GUID &&
                                yLocal.MarginFloor > yxLocal.MarginFloor && (float)(yLocal.MarginFloor - yxLocal.MarginFloor) < _height)
                            {
                                _height = (float)(yLocal.MarginFloor - yxLocal.MarginFloor);
                            }
                        }

                        // The stored-unit height is divided back into scene units before the mesh
                        // is resized.
                        ShareMethods.AccordingLengWidthRefreshMesh(resultObj, (float)parms.Width, (float)parms.Height,
                            _height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                        break;
                    }
                }

                // UVRotate records mainTextureScale.x whenever the object has a Renderer, before
                // the surface's own UV settings are applied.
                if (resultObj != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D obj != null");
                    if (resultObj.GetComponent<Renderer>() != null)
                    {
                        parms.UVRotate = resultObj.GetComponent<Renderer>().material.mainTextureScale.x;
                    }
                    //贴图需要适配地板的UV
                    if (moldFloor != null)
                    {
                        if (moldFloor.TexOffset != null && moldFloor.TexOffset.Length > 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(resultObj,
                                "0_" + moldFloor.TexOffset);
                        }

                        if (moldFloor.TexSize != null && moldFloor.TexSize.Length > 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(resultObj, "1_" + moldFloor.TexSize);
                        }


                        ShareMethods.SetNewFloorUVMeshChange(resultObj, "2_" + moldFloor.TexAngle.ToString());
                    }

                    // Wall settings use the same prefixes, but the size is applied before the
                    // offset, each only when non-empty, and the angle is always applied.
                    if (moldWall != null)
                    {
                        if (!string.IsNullOrEmpty(moldWall.TexSize))
                        {
                            ShareMethods.SetUVMeshChange_Size(resultObj, "1_" + moldWall.TexSize, false);
                        }

                        if (!string.IsNullOrEmpty(moldWall.TexOffset))
                        {
                            ShareMethods.SetUVMeshChange_Offset(resultObj, "0_" + moldWall.TexOffset, false);
                        }

                        ShareMethods.SetUVMeshChange_Angle(resultObj, "2_" + moldWall.TexAngle.ToString());
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D download begin");
            // Every 3D build that has a target object requests the image from DownloadUrl;
            // DownLoadCustomTextureCallBack sets it as the main texture when it arrives.
            if (resultObj != null && !is2D)
            {
                DownloadManage.downloadManage.downloadCustomTestureAsset2(localUserCustomImage.DownloadUrl,
                    DownLoadCustomTextureCallBack, resultObj);
            }


            // TwoClickCustomImage runs only for a fresh interactive placement: not while
            // isSolution is set, not for records loaded from a save, and not for 2D.
            if (!isSolution && !isCreateFromSaver && !is2D)
            {
                CHouse3D.cHouse3D.TwoClickCustomImage(parms);
            }

            // isPauseUnity is cleared and the record is remembered only on the path where the
            // image had a download URL.
            ShareMethods.shareMethods.isPauseUnity = false;
            _lastCustomImage = parms;
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D download end");
    }


    /// <summary>
    /// Builds a vertical JuZhong quad on a wall. It is centred on the record's coordinate, its
    /// width runs along the wall direction and its height is vertical. Each horizontal edge is then
    /// passed through getp with 0.022, and the pair of points lying farther from the wall segment
    /// is kept, as measured by GetMinDistance.
    /// </summary>
    public void CreateCustomImageMeshUV_Center(GameObject meshObj, RoomWallDto _wall,
        HouseUsedCustomImage userCustomDto, float _width,
        float _height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  start");
        // MeshFilter and MeshRenderer are added together, and only when the filter is missing.
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }

        List<Vector3> vecsLocal = new List<Vector3>();
        // Record sizes are in stored units; dividing gives scene units. Taking exceptNum as 1000
        // and furnitureScale as 1, a width of 600 gives 0.6, so the quad reaches 0.3 on each side
        // of the centre.
        float width = _width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        float height = _height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        RoomPointDto _wallBeginPoint = null;
        RoomPointDto _wallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallBeginPoint, out _wallEndPoint);
        Vector2 _wallSPoint = Vector2.zero;
        Vector2 _wallEPoint = Vector2.zero;
        // If either end point is missing, both stay at the origin, and the angle below is taken
        // from two equal points.
        if (_wallBeginPoint != null && _wallEndPoint != null)
        {
            _wallSPoint = new Vector2((float)_wallBeginPoint.x,(float)_wallBeginPoint.y)/ShareMethods.exceptNum;
            _wallEPoint = new Vector2((float)_wallEndPoint.x, (float)_wallEndPoint.y) / ShareMethods.exceptNum;
        }
        // anglefromLine gives the wall direction in degrees; its cosine and sine form the
        // horizontal direction used to spread the width along x and z.
        float _wallAngle =
            DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_wallSPoint,
                _wallEPoint);
        List<Vector3> pointList = new List<Vector3>();
        string[] place = userCustomDto.coordinate.Split('_');
        float posX = float.Parse(place[0]);
        float posY = float.Parse(place[1]);
        float posZ = float.Parse(place[2]);
        // Corners are built as top-right, top-left, bottom-left, bottom-right relative to the wall
        // direction. With angle 0, centre (0, 1, 0), width 0.6 and height 0.4 they are (0.3, 1.2,
        // 0), (-0.3, 1.2, 0), (-0.3, 0.8, 0) and (0.3, 0.8, 0).
        pointList.Add(new Vector3(
            posX + Mathf.Cos(Mathf.Deg2Rad * _wallAngle) * width / 2, posY + height / 2,
            posZ + Mathf.Sin(Mathf.Deg2Rad * _wallAngle) * width / 2));
        pointList.Add(new Vector3(
            posX - Mathf.Cos(Mathf.Deg2Rad * _wallAngle) * width / 2, posY + height / 2,
            posZ - Mathf.Sin(Mathf.Deg2Rad * _wallAngle) * width / 2));
        pointList.Add(new Vector3(
            posX - Mathf.Cos(Mathf.Deg2Rad * _wallAngle) * width / 2, posY - height / 2,
            posZ - Mathf.Sin(Mathf.Deg2Rad * _wallAngle) * width / 2));
        pointList.Add(new Vector3(
            posX + Mathf.Cos(Mathf.Deg2Rad * _wallAngle) * width / 2, posY - height / 2,
            posZ + Mathf.Sin(Mathf.Deg2Rad * _wallAngle) * width / 2));
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  vercs = " + pointList[0].ToString() +
                                                   " vercs[1]" + pointList[1].ToString() + " vercs[2]" +
                                                   pointList[2].ToString() +
                                                   " vercs[3]" +
                                                   pointList[3].ToString());

        // getp is given the top edge in the xz plane and 0.022. Its four results are paired as
        // [0],[1] and [3],[2], and the midpoint of each pair is compared by distance to the wall
        // segment. The farther pair becomes vertices 0 and 1, at the top edge height.
        Vector2[] pointArray = DrawRoomScript.drawRoomScript.shareMathD.getp(
            new Vector2(pointList[1].x, pointList[1].z),
            new Vector2(pointList[0].x, pointList[0].z), 0.022f);
        Vector2 pointOne = (pointArray[0] + pointArray[1]) / 2;
        Vector2 pointTwo = (pointArray[3] + pointArray[2]) / 2;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointOne) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointTwo))
        {
            vecsLocal.Add(new Vector3(pointArray[1].x, pointList[0].y, pointArray[1].y));
            vecsLocal.Add(new Vector3(pointArray[0].x, pointList[0].y, pointArray[0].y));
        }
        else
        {
            vecsLocal.Add(new Vector3(pointArray[2].x, pointList[0].y, pointArray[2].y));
            vecsLocal.Add(new Vector3(pointArray[3].x, pointList[0].y, pointArray[3].y));
        }

        // The bottom edge is handled the same way and gives vertices 2 and 3 at the bottom height,
        // so the four vertices keep the corner order of pointList.
        pointArray = DrawRoomScript.drawRoomScript.shareMathD.getp(
            new Vector2(pointList[3].x, pointList[3].z),
            new Vector2(pointList[2].x, pointList[2].z), 0.022f);
        pointOne = (pointArray[0] + pointArray[1]) / 2;
        pointTwo = (pointArray[3] + pointArray[2]) / 2;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointOne) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointTwo))
        {
            vecsLocal.Add(new Vector3(pointArray[1].x, pointList[2].y, pointArray[1].y));
            vecsLocal.Add(new Vector3(pointArray[0].x, pointList[2].y, pointArray[0].y));
        }
        else
        {
            vecsLocal.Add(new Vector3(pointArray[2].x, pointList[2].y, pointArray[2].y));
            vecsLocal.Add(new Vector3(pointArray[3].x, pointList[2].y, pointArray[3].y));
        }

        List<int> trilist = new List<int>();
        // A WallMeshName containing "_A" keeps the winding 0-1-2, 0-2-3; any other name reverses
        // both triangles, so the quad faces the other side of the wall.
        if (userCustomDto.WallMeshName.Contains("_A"))
        {
            trilist.Add(0);
            trilist.Add(1);
            trilist.Add(2);
            trilist.Add(0);
            trilist.Add(2);
            trilist.Add(3);
        }
        else
        {
            trilist.Add(2);
            trilist.Add(1);
            trilist.Add(0);
            trilist.Add(3);
            trilist.Add(2);
            trilist.Add(0);
        }


        // UVs are the vertex x and y, so they follow world position instead of running from 0 to 1
        // across the quad.
        Vector3[] meshP = new Vector3[vecsLocal.Count];
        Vector2[] meshU = new Vector2[vecsLocal.Count];
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  1");
        int[] tri = new int[trilist.Count];
        for (int i = 0; i < meshP.Length; i++)
        {
            meshP[i].x = vecsLocal[i].x;
            meshP[i].y = vecsLocal[i].y;
            meshP[i].z = vecsLocal[i].z;
            meshU[i] = new Vector2(vecsLocal[i].x, vecsLocal[i].y);
        }

        for (int i = 0; i < trilist.Count; i++)
        {
            tri[i] = trilist[i];
        }

        meshObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(meshP, meshU, tri);
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  2");
        // The fourth argument here is the scaled image height, whereas CreateCustomImageMeshUV
        // passes the room height.
        ShareMethods.AccordingLengWidthRefreshMesh(meshObj, _width, _height,
            _height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        // Every existing MeshCollider is destroyed and one new one is added for the new mesh.
        // Unity defers Destroy to the end of the frame, so the old ones remain until then.
        MeshCollider[] _mcs = meshObj.GetComponents<MeshCollider>();
        if (_mcs.Length != 0)
        {
            foreach (MeshCollider _oldMc in _mcs)
            {
                Destroy(_oldMc);
            }

            meshObj.AddComponent<MeshCollider>();
        }
        else
        {
            meshObj.AddComponent<MeshCollider>();
        }
        // The quad copies the tiling of the surface it sits on; GetCustomCurrentWallObj is called
        // with is2D false whatever the caller passed.
        GameObject oldGObject = CHouse3D.cHouse3D.GetCustomCurrentWallObj(userCustomDto, false);
        meshObj.GetComponent<Renderer>().material.mainTextureScale =
            oldGObject.GetComponent<Renderer>().material.mainTextureScale;

        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  end");
    }


    /// <summary>
    /// Builds a horizontal quad centred on the x and z of the record's coordinate; the stored y is
    /// not used. Width runs along x and height along z, both in scene units.
    /// </summary>
    public void CreateCustomImageMeshUV_FloorCenter(GameObject meshObj, HouseUsedCustomImage userCustomDto, float _width,
        float _height,bool isFloor = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  start");
        RoomDto _roomDtoCurrent = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }

        // Floor quads sit at y 0.011, and ceiling quads sit 0.001 below the height of the room at
        // currentClickRoomGUID.
        float floorHeight = 0.011f;
        if (!isFloor)
        {
            floorHeight = ShareMethods.returnRoomHeight(_roomDtoCurrent) - 0.001f;
        }

        List<Vector3> pointList = new List<Vector3>();
        string[] place = userCustomDto.coordinate.Split('_');
        float posX = float.Parse(place[0]);
        float posZ = float.Parse(place[2]);
        // Corners run (-x, -z), (+x, -z), (+x, +z), (-x, +z) around the centre. Taking exceptNum
        // as 1000 and furnitureScale as 1, centre (2, _, 3) with width 1000 and height 500 gives x
        // 1.5 to 2.5 and z 2.75 to 3.25.
        pointList.Add(new Vector3(
            posX - _width / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, floorHeight,
            posZ - _height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2));
        pointList.Add(new Vector3(
            posX + _width / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, floorHeight,
            posZ - _height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2));
        pointList.Add(new Vector3(
            posX + _width / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, floorHeight,
            posZ + _height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2));
        pointList.Add(new Vector3(
            posX - _width / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, floorHeight,
            posZ + _height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2));

        List<int> trilist = new List<int>();
        // Floors use the winding 2-1-0, 3-2-0 and ceilings use 0-1-2, 0-2-3, so the two face
        // opposite ways.
        if (isFloor)
        {
            trilist.Add(2);
            trilist.Add(1);
            trilist.Add(0);
            trilist.Add(3);
            trilist.Add(2);
            trilist.Add(0);
        }
        else
        {
            trilist.Add(0);
            trilist.Add(1);
            trilist.Add(2);
            trilist.Add(0);
            trilist.Add(2);
            trilist.Add(3);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  1");
        Vector3[] meshP = new Vector3[pointList.Count];
        Vector2[] meshU = new Vector2[pointList.Count];
        int[] tri = new int[trilist.Count];
        for (int i = 0; i < meshP.Length; i++)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  meshP[i] = " +
                                                                pointList[i].ToString());
            meshP[i].x = pointList[i].x;
            meshP[i].y = pointList[i].y;
            meshP[i].z = pointList[i].z;
            // UVs are the world x and z of each corner.
            meshU[i] = new Vector2(pointList[i].x, pointList[i].z);
        }

        for (int i = 0; i < trilist.Count; i++)
        {
            tri[i] = trilist[i];
        }

        meshObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(meshP, meshU, tri);
        // The collider is replaced in the same way as in the wall builder, so it fits the new
        // mesh.
        MeshCollider[] _mcs = meshObj.GetComponents<MeshCollider>();
        if (_mcs.Length != 0)
        {
            foreach (MeshCollider _oldMc in _mcs)
            {
                Destroy(_oldMc);
            }

            meshObj.AddComponent<MeshCollider>();
        }
        else
        {
            meshObj.AddComponent<MeshCollider>();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  end");
    }


    /// <summary>
    /// Builds a wall-image mesh from four given corners vercs, with the top pair at 0,1 and the
    /// bottom pair at 3,2, pushed sideways by getp with 0.001. When the wall side has doors,
    /// windows or holes, the area is split into strips around each opening. Triangles reuse indices
    /// of vertices added earlier, so the order in which vertices are appended matters.
    /// </summary>
    public void CreateCustomImageMeshUV(GameObject meshObj, RoomWallDto _wall, RoomWallUserCustomImage userCustomDto,
        Vector3[] vercs, float _width,
        float _height)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  start");
        RoomDto _roomDtoHit = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }

        List<Vector3> vecsLocal = new List<Vector3>();

        for (int i = 0; i < vercs.Length; i++)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  vercs[i] = " +
                                                                vercs[i].ToString());
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  1");
        // As in CreateCustomImageMeshUV_Center, each edge yields the getp pair farther from the
        // wall: vertices 0 and 1 on top at vercs[0].y, and vertices 2 and 3 at the bottom at
        // vercs[2].y.
        Vector2[] pointArray =
            DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(vercs[1].x, vercs[1].z),
                new Vector2(vercs[0].x, vercs[0].z),
                0.001f);
        RoomPointDto _wallBeginPoint = null;
        RoomPointDto _wallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out _wallBeginPoint, out _wallEndPoint);
        Vector2 _wallSPoint = new Vector2((float)_wallBeginPoint.x, (float)_wallBeginPoint.y)/ShareMethods.exceptNum;
        Vector2 _wallEPoint = new Vector2((float)_wallEndPoint.x, (float)_wallEndPoint.y) / ShareMethods.exceptNum;
        Vector2 pointOne = (pointArray[0] + pointArray[1]) / 2;
        Vector2 pointTwo = (pointArray[3] + pointArray[2]) / 2;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointOne) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointTwo))
        {
            vecsLocal.Add(new Vector3(pointArray[1].x, vercs[0].y, pointArray[1].y));
            vecsLocal.Add(new Vector3(pointArray[0].x, vercs[0].y, pointArray[0].y));
        }
        else
        {
            vecsLocal.Add(new Vector3(pointArray[2].x, vercs[0].y, pointArray[2].y));
            vecsLocal.Add(new Vector3(pointArray[3].x, vercs[0].y, pointArray[3].y));
        }

        pointArray = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(vercs[3].x, vercs[3].z),
            new Vector2(vercs[2].x, vercs[2].z), 0.001f);
        pointOne = (pointArray[0] + pointArray[1]) / 2;
        pointTwo = (pointArray[3] + pointArray[2]) / 2;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointOne) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(_wallSPoint, _wallEPoint, pointTwo))
        {
            vecsLocal.Add(new Vector3(pointArray[1].x, vercs[2].y, pointArray[1].y));
            vecsLocal.Add(new Vector3(pointArray[0].x, vercs[2].y, pointArray[0].y));
        }
        else
        {
            vecsLocal.Add(new Vector3(pointArray[2].x, vercs[2].y, pointArray[2].y));
            vecsLocal.Add(new Vector3(pointArray[3].x, vercs[2].y, pointArray[3].y));
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  2");
        List<int> trilist = new List<int>();

        bool havPolyArea = false;
        // The openings are read only when at least one of the three lists exists; the side is
        // chosen by the exact names "WallMesh_A" and "WallMesh_B".
        if (_wall.WallDoorList != null || _wall.WallWindowList != null || _wall.WallHoleList != null)
        {
            List<MyDoorWinInWall> myWallList = null;
            if (userCustomDto.WallMeshName == "WallMesh_A")
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out myWallList, true);
            }
            else if (userCustomDto.WallMeshName == "WallMesh_B")
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out myWallList, false);
            }

            // havPolyArea marks that strips are being built, which suppresses the plain
            // two-triangle quad at the end.
            if (myWallList.Count > 0)
            {
                havPolyArea = true;
            }

            // These two indices hold the top and bottom vertex of the edge where the next strip
            // starts. They begin at the quad's corners 0 and 3 and move to the right side of each
            // opening in turn.
            int _startTriCout = 0;
            int _endTriCount = 3;
            for (var iDw = 0; iDw < myWallList.Count; iDw++)
            {
                MyDoorWinInWall tt = myWallList[iDw];
                // Width and height come from parts 0 and 2 of the opening's underscore-separated
                // realSize, divided by furnitureScale and exceptNum; marginFloor is divided by
                // exceptNum only.
                float _dwWidth = 0;
                float _dwHeight = 0;
                float _floorHeight = 0;
                string[] realLocalSize = null;
                if (tt._myDoor != null)
                {
                    realLocalSize = tt._myDoor.realSize.Split('_');
                    _dwWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realLocalSize[0]) /
                             ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    _dwHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realLocalSize[2]) /
                              ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    _floorHeight = (float)tt._myDoor.marginFloor / ShareMethods.exceptNum;
                }
                else if (tt._myWin != null)
                {
                    realLocalSize = tt._myWin.realSize.Split('_');
                    _dwWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realLocalSize[0]) /
                             ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    _dwHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realLocalSize[2]) /
                              ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    _floorHeight = (float)tt._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (tt._myHole != null)
                {
                    realLocalSize = tt._myHole.realSize.Split('_');
                    _dwWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realLocalSize[0]) /
                             ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    _dwHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realLocalSize[2]) /
                              ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    _floorHeight = (float)tt._myHole.marginFloor / ShareMethods.exceptNum;
                }

                // The opening's left and right edges are its marginLeft minus and plus half its
                // width, measured from the start vertex along the edge. Taking exceptNum as 1000,
                // marginLeft 1500 and width 0.8 give 1.1 and 1.9.
                float leftLocalMargin = (float)tt.marginLeft / ShareMethods.exceptNum - _dwWidth / 2;
                float rightLocalMargin = (float)tt.marginLeft / ShareMethods.exceptNum + _dwWidth / 2;

                // leftTop and leftBottom are the points on the top and bottom lines at the
                // opening's left edge, measured from vertices 0 and 3.
                Vector3 leftTop =
                    DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[0],
                        vecsLocal[1],
                        leftLocalMargin);
                Vector3 leftBottom =
                    DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[3],
                        vecsLocal[2],
                        leftLocalMargin);
                vecsLocal.Add(leftTop);
                vecsLocal.Add(leftBottom);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  leftTop = " +
                                                                    leftTop.ToString() + " leftBottom = " +
                                                                    leftBottom.ToString());
                // These two triangles fill the wall strip between the current start edge and the
                // opening's left edge.
                trilist.Add(_startTriCout);
                trilist.Add(vecsLocal.Count - 2);
                trilist.Add(vecsLocal.Count - 1);
                trilist.Add(_startTriCout);
                trilist.Add(vecsLocal.Count - 1);
                trilist.Add(_endTriCount);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  3");

                // The indices of leftTop and leftBottom are kept because the bands above and below
                // the opening are joined to them.
                int prepareEndTriCount = vecsLocal.Count - 2;
                int prepareEndTriCount2 = vecsLocal.Count - 1;
                // A gap of more than 0.01 between the opening's top and the room height means a
                // band above the opening is filled; otherwise only the top-line point at the right
                // edge is added.
                if (ShareMethods.returnRoomHeight(_roomDtoHit) - (_floorHeight + _dwHeight) > 0.01f) //判断是否为门窗顶天
                {
                    // topMeshHeight is the top-edge y minus the gap above the opening. For a room
                    // of 2.8, an opening from 0.9 to 2.1 and a top edge at 2.8, it is 2.8 - 0.7 =
                    // 2.1.
                    float topMeshHeight = vecsLocal[0].y - (ShareMethods.returnRoomHeight(_roomDtoHit) - (_floorHeight + _dwHeight));
                    // Three points close the band above the opening: the top-line point at the
                    // right edge, then the right and left edges lowered to topMeshHeight. With
                    // leftTop they form two triangles, and the top-line right point becomes the
                    // next strip's start.
                    Vector3 topMesh_BottomRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[0],
                            vecsLocal[1],
                            rightLocalMargin);
                    Vector3 topMesh_BottomLeft =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[3],
                            vecsLocal[2],
                            rightLocalMargin);
                    topMesh_BottomLeft.y = topMeshHeight;
                    Vector3 topMesh_TopLeft =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[0],
                            vecsLocal[1],
                            leftLocalMargin);
                    topMesh_TopLeft.y = topMeshHeight;
                    vecsLocal.Add(topMesh_BottomRight);
                    vecsLocal.Add(topMesh_BottomLeft);
                    vecsLocal.Add(topMesh_TopLeft);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage(
                        "CreateCustomImageMeshUV  1 topMesh_TopRight = " + topMesh_BottomRight.ToString() +
                        " topMesh_BottomRight = " + topMesh_BottomLeft.ToString() + " topMesh_BottomLeft = " +
                        topMesh_TopLeft
                            .ToString());
                    trilist.Add(prepareEndTriCount);
                    trilist.Add(vecsLocal.Count - 3);
                    trilist.Add(vecsLocal.Count - 2);
                    trilist.Add(prepareEndTriCount);
                    trilist.Add(vecsLocal.Count - 2);
                    trilist.Add(vecsLocal.Count - 1);
                    _startTriCout = vecsLocal.Count - 3;
                }
                else
                {
                    // When the opening reaches the top, only the top-line point at the right edge
                    // is added, and it becomes the next strip's start.
                    Vector3 topMesh_TopRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[0],
                            vecsLocal[1],
                            rightLocalMargin);
                    vecsLocal.Add(topMesh_TopRight);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV 2 topMesh_TopRight = " +
                                                                        topMesh_TopRight.ToString());
                    _startTriCout = vecsLocal.Count - 1;
                }

                // An opening more than 0.01 above the floor gets a band filled below it; otherwise
                // only the bottom-line point at the right edge is added.
                if (_floorHeight > 0.01f) //判断是否为门窗贴地
                {
                    // The opening's marginFloor, in scene units, is used directly as the y of the
                    // band's top.
                    float bottomMeshHeight = _floorHeight;
                    Vector3 bottomMesh_TopLeft =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[3],
                            vecsLocal[2],
                            leftLocalMargin);
                    bottomMesh_TopLeft.y = bottomMeshHeight;
                    Vector3 bottomMesh_TopRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[3],
                            vecsLocal[2],
                            rightLocalMargin);
                    bottomMesh_TopRight.y = bottomMeshHeight;
                    Vector3 bottomMesh_BottomRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[3],
                            vecsLocal[2],
                            rightLocalMargin);
                    vecsLocal.Add(bottomMesh_TopLeft);
                    vecsLocal.Add(bottomMesh_TopRight);
                    vecsLocal.Add(bottomMesh_BottomRight);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage(
                        "CreateCustomImageMeshUV  3 bottomMesh_TopLeft = " + bottomMesh_TopLeft.ToString() +
                        " bottomMesh_TopRight = " + bottomMesh_TopRight.ToString() + " bottomMesh_BottomRight = " +
                        bottomMesh_BottomRight.ToString());


                    // These triangles join the left and right points at the opening's bottom with
                    // the bottom-line right point and leftBottom; that bottom-line point becomes
                    // the next strip's end index.
                    trilist.Add(vecsLocal.Count - 3);
                    trilist.Add(vecsLocal.Count - 2);
                    trilist.Add(vecsLocal.Count - 1);
                    trilist.Add(vecsLocal.Count - 3);
                    trilist.Add(vecsLocal.Count - 1);
                    trilist.Add(prepareEndTriCount2);
                    _endTriCount = vecsLocal.Count - 1;
                }
                else
                {
                    Vector3 bottomMesh_BottomRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vecsLocal[3],
                            vecsLocal[2],
                            rightLocalMargin);
                    vecsLocal.Add(bottomMesh_BottomRight);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage(
                        "CreateCustomImageMeshUV 4 bottomMesh_BottomRight = " + bottomMesh_BottomRight.ToString());
                    _endTriCount = vecsLocal.Count - 1;
                }

                // After the last opening, the remaining strip runs from the current start and end
                // indices to the quad's right corners 1 and 2. Strips are chained in list order,
                // so the openings must come in order along the edge from vertex 0 for the strips
                // to tile the area.
                if (iDw + 1 == myWallList.Count)
                {
                    trilist.Add(_startTriCout);
                    trilist.Add(1);
                    trilist.Add(2);
                    trilist.Add(_startTriCout);
                    trilist.Add(2);
                    trilist.Add(_endTriCount);
                }
            }
        }

        // With no openings, the quad is drawn as the two triangles 0-1-2 and 0-2-3.
        if (!havPolyArea)
        {
            trilist.Add(0);
            trilist.Add(1);
            trilist.Add(2);
            trilist.Add(0);
            trilist.Add(2);
            trilist.Add(3);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  4");
        Vector3[] meshP = new Vector3[vecsLocal.Count];
        Vector2[] meshU = new Vector2[vecsLocal.Count];
        int[] tri = new int[trilist.Count];
        for (int i = 0; i < meshP.Length; i++)
        {
            meshP[i].x = vecsLocal[i].x;
            meshP[i].y = vecsLocal[i].y;
            meshP[i].z = vecsLocal[i].z;
            // UVs are the world x and y of each vertex, as in the centred wall builder.
            meshU[i] = new Vector2(vecsLocal[i].x, vecsLocal[i].y);
        }

        for (int i = 0; i < trilist.Count; i++)
        {
            tri[i] = trilist[i];
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  5");
        meshObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(meshP, meshU, tri);
        // The collider is replaced after the new mesh is set, so the added one is built for it.
        if (meshObj.GetComponent<MeshCollider>() != null)
        {
            Destroy(meshObj.GetComponent<MeshCollider>());
            meshObj.AddComponent<MeshCollider>();
        }
        else
        {
            meshObj.AddComponent<MeshCollider>();
        }

        // Sizing is refreshed with the height of the wall's own room, found through RoomDtoGuid.
        ShareMethods.AccordingLengWidthRefreshMesh(meshObj, _width, _height,
            ShareMethods.returnRoomHeight(_roomDtoHit));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  end");
    }


    /// <summary>
    /// Returns the child named exactly wallchildname from the first object in
    /// CHouse3D.all3DWallParent whose name contains wallname and that has such a child, or null
    /// when none does. Parent names match by substring, so a short wallname can match several
    /// walls, and list order decides which one wins.
    /// </summary>
    public GameObject returnWallChildObj(string wallname, string wallchildname)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnWallChildObj  start");
        foreach (GameObject sendObj in CHouse3D.all3DWallParent)
        {
            if (sendObj.name.Contains(wallname))
            {
                for (int i = 0; i < sendObj.transform.childCount; i++)
                {
                    if (sendObj.transform.GetChild(i).name == wallchildname)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack return ");
                        return sendObj.transform.GetChild(i).gameObject;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnWallChildObj  end");
        return null;
    }

    /// <summary>
    /// Download callback for custom images: puts tex on obj and makes obj currentChooseProduct. If
    /// either tex or obj is null, nothing changes.
    /// </summary>
    public void DownLoadCustomTextureCallBack(Texture2D tex, GameObject obj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack  start");
        if (tex != null && obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
            CHouse3D.cHouse3D.currentChooseProduct = obj;
            // For a Floor object, the room named by obj is looked up, and its 2D floor object gets
            // changeFloorMaterial and the same texture.
            if (obj.CompareTag("Floor"))
            {
                RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(obj.name);
                if (_roomDto != null)
                {
                    GameObject _2dFloorObj = ShareMethods.GetFloorGObj(_roomDto.gUID);
                    if (_2dFloorObj != null)
                    {
                        
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack  _2dFloorObj != null");
                        
                        ChangeFloorMaterial.changeFloorMaterial(_2dFloorObj, true);
                        _2dFloorObj.GetComponent<Renderer>().material.mainTexture = tex;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack  end");
    }
    

    #region 创建踢脚线和顶线

    //拖动创建踢脚线和顶线
    IEnumerator CreateTiJiaoXianAndDingXian(Vector2 pos, Products proLocal)
    {
        // Coroutine that raycasts at pos. When TypeManager.checkType accepts the product sort for
        // the hit object's tag, it either updates the product ID on the wall data for an existing
        // tijiaoxian or dingxian strip on that side, or creates a new strip, and then downloads
        // the product texture onto it. fnDragProDontAdd gets true when nothing acceptable was hit.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  start");
        // This first request for the product texture passes no callback and no target object.
        DownloadManage.downloadManage.downloadTestureAsset2(proLocal.FloorTexturedownloadURL, 0,null, 0, null,0,null, null, proLocal);
        Ray ray = ShareMethods.EvnorenScreenPointToRay(pos, GlobalObject.camera3D);
        RaycastHit rightHit;
        bool isAlertDontAdd = true;
        //左键拖动
        if (Physics.Raycast(ray, out rightHit))
        {
            var wallMeshGObj = rightHit.transform.gameObject;
            // 墙面颜色变化：dragPlane1.name 墙面
            wallMeshGObj.GetComponent<Renderer>().material.color = oldColor;
            // The wall data is found by the parent's name, so the hit object is taken to be a wall
            // side mesh under its wall object.
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallMeshGObj.transform.parent.name);
            if (TypeManager.checkType(proLocal.proSort, wallMeshGObj.tag.ToLower(), string.Empty))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  proLocal.proSort = " +proLocal.proSort.ToString()+ " floorObj.name = " + wallMeshGObj.name);

                isAlertDontAdd = false;
                GameObject createGObj = null;
                string createTiJiaoXianOrDingXianName = null;
                // The strip key is the wall gUID plus "_a" or "_b", taken from the lower-cased hit
                // name.
                if (wallMeshGObj.name.ToLower().Contains("_a"))
                {
                    createTiJiaoXianOrDingXianName = wall.gUID + "_a";
                }
                else if (wallMeshGObj.name.ToLower().Contains("_b"))
                {
                    createTiJiaoXianOrDingXianName = wall.gUID + "_b";
                }

                // Existing strips are found by a case-insensitive substring match of the key among
                // the children of tijiaoxianParent or dingxianParent, and the first match is
                // reused.
                if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
                    {
                        GameObject tijiaoxianChildGObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                        if (tijiaoxianChildGObj.name.ToLower().Contains(createTiJiaoXianOrDingXianName.ToLower()))
                        {
                            createGObj = tijiaoxianChildGObj;
                            break;
                        }
                    }
                }
                else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                {
                    for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
                    {
                        GameObject dingxianChildGObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                        if (dingxianChildGObj.name.ToLower().Contains(createTiJiaoXianOrDingXianName.ToLower()))
                        {
                            createGObj = dingxianChildGObj;
                            break;
                        }
                    }
                }

                if (createGObj == null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  createGObj == null");
                    if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        // The default height 10 is used when the room has none, and it is then
                        // written into the room, so later strips in that room get the same value.
                        int jiaoXianHeight = 10;
                        RoomDto roomDtoCurrent = ShareMethods.GetWallMeshInRoom(wall, wallMeshGObj);
                        if (roomDtoCurrent.tiJiaoXianHeight > 0)
                        {
                            jiaoXianHeight = roomDtoCurrent.tiJiaoXianHeight;
                        }
                        else
                        {
                            roomDtoCurrent.tiJiaoXianHeight = jiaoXianHeight;
                        }

                        // IsRecord is true, so the creator writes the product ID and height onto
                        // the wall side and inserts an undo entry.
                        CreateTiJiaoXianGObj(wall, createTiJiaoXianOrDingXianName, wallMeshGObj, proLocal,
                            jiaoXianHeight,
                            out createGObj, true);
                    }

                    else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                    {
                        int dingxianHeight = 10;
                        RoomDto roomDtoCurrent = ShareMethods.GetWallMeshInRoom(wall, wallMeshGObj);
                        if (roomDtoCurrent.dingXianheight > 0)
                        {
                            dingxianHeight = roomDtoCurrent.dingXianheight;
                        }
                        else
                        {
                            roomDtoCurrent.dingXianheight = dingxianHeight;
                        }

                        CreateDingXianGObj(wall, createTiJiaoXianOrDingXianName, wallMeshGObj, proLocal, dingxianHeight,
                            out createGObj, true);
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  4");
                    //设置踢脚线 贴图ID 属性
                    if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        if (wallMeshGObj.name.ToLower().Contains("_a"))
                        {
                            if (wall.WallMeshATiJiaoXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.InsertOperation(
                                    UndoOrRedoType.ChangeMeshATiJiaoXianTexture, wall, null, null, null, null, null,
                                    null);
                            }

                            wall.WallMeshATiJiaoXianID = proLocal.ID;
                        }
                        else if (wallMeshGObj.name.ToLower().Contains("_b"))
                        {
                            if (wall.WallMeshBTiJiaoXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.InsertOperation(
                                    UndoOrRedoType.ChangeMeshBTiJiaoXianTexture, wall, null, null, null, null, null,
                                    null);
                            }

                            wall.WallMeshBTiJiaoXianID = proLocal.ID;
                        }
                    }
                    //设置顶线 贴图ID 属性
                    else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                    {
                        if (wallMeshGObj.name.ToLower().Contains("_a"))
                        {
                            if (wall.WallMeshADingXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.InsertOperation(
                                    UndoOrRedoType.ChangeMeshADingXianTexture, wall, null, null, null, null, null, null);
                            }

                            wall.WallMeshADingXianID = proLocal.ID;
                        }
                        else if (wallMeshGObj.name.ToLower().Contains("_b"))
                        {
                            if (wall.WallMeshBDingXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.InsertOperation(
                                    UndoOrRedoType.ChangeMeshBDingXianTexture, wall, null, null, null, null, null, null);
                            }

                            wall.WallMeshBDingXianID = proLocal.ID;
                        }
                    }
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  proLocal.FloorTexturedownloadURL = " + proLocal.FloorTexturedownloadURL);
                // Strips are tagged TiJiaoXian or DingXian, so DownLoadWallTextureCallBacks skips
                // its Wall branch and only sets the main texture on createGObj. The coroutine then
                // yields one frame.
                DownloadManage.downloadManage.downloadTestureAsset2(proLocal.FloorTexturedownloadURL,0,null, 0, null,0, DownLoadWallTextureCallBacks, createGObj, proLocal);
                yield return 0;
            }
        }

        // isAlertDontAdd stays true when the ray hit nothing or checkType refused the tag.
        CSencesController.Instance.fnDragProDontAdd(isAlertDontAdd);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  end");
    }

    /// <summary>
    /// 创建踢脚线或者顶线 挂载到柱体上面
    /// </summary>
    /// <param name="pro">柱子对象数据</param>
    /// <param name="name">踢脚线或者顶线名称</param>
    /// <param name="parentGObj">柱子对象</param>
    /// <param name="proLocal">踢脚线或者顶线的贴图对象</param>
    /// <param name="height">踢脚线或者顶线高度</param>
    /// <param name="IsRecord">是否添加到撤销恢复列表中</param>
    /// <param name="isDownloadTex">是否下载贴图</param>
    public List<string> CreateTiJiaoXianAndDingXianGObjToZhuZi(RoomProductDto pro, string name, GameObject parentGObj, Products proLocal, int height,
         bool IsRecord,bool isDownloadTex = true)
    {
        // Returns the names of the strips created, one for each child named Furniture01 to
        // Furniture04 found on parentGObj. The list is empty when proLocal is null or has no ID,
        // but old strips are removed in every case.
        List<string> createObjNameList = new List<string>();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianGObjToZhuZi begin name = " + name);
        bool _creatTijiaoxian = true;
        // A name containing "_TiJiaoXian" selects tijiaoxian mode, and any other name is treated
        // as dingxian. Existing strips whose names contain name, ignoring case, are destroyed
        // first, so a rebuild replaces strips instead of adding more. Destroy is deferred by
        // Unity, so those strips still count as children during this call.
        if (name.Contains("_TiJiaoXian"))
        {
            _creatTijiaoxian = true;
            for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
            {
                if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                {
                    continue;
                }

                GameObject havTiJiaoXianObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                if (havTiJiaoXianObj != null)
                {
                    if (havTiJiaoXianObj.name.ToLower().Contains(name.ToLower()))
                    {
                        Destroy(havTiJiaoXianObj);
                    }
                }
            }
        }
        else
        {
            _creatTijiaoxian = false;
            for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
            {
                if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                {
                    continue;
                }

                GameObject havTiJiaoXianObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                if (havTiJiaoXianObj != null)
                {
                    if (havTiJiaoXianObj.name.ToLower().Contains(name.ToLower()))
                    {
                        Destroy(havTiJiaoXianObj);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianGObjToZhuZi Destroy end");
        if (proLocal != null && !string.IsNullOrEmpty(proLocal.ID))
        {
            if (parentGObj.transform.parent != null)
            {
                // parentGObj's parent is scaled to 1.005 in x and z while the strip points are
                // read in world space, then set to (1, 1, 1) whatever its scale was before.
                parentGObj.transform.parent.localScale = new Vector3(1.005f, 1, 1.005f);
            }
            for (int i = 0; i < 4; i++)
            {
                // Each child found gets a strip named name_1 to name_4 by index, so missing
                // children leave their numbers unused.
                GameObject subGObj = ShareMethods.GetSubGameObjectBySubName(parentGObj, "Furniture0" + (i + 1).ToString());
                if (subGObj != null)
                {
                    var createTiJiaoXian = Instantiate(GlobalObject.tijiaoxian);
                    createTiJiaoXian.name = name + "_" + (i + 1).ToString();
                    if (_creatTijiaoxian)
                    {
                        createTiJiaoXian.tag = "TiJiaoXian";
                        createTiJiaoXian.transform.parent = GlobalObject.tijiaoxianParent.transform;
                        CreateTiJiaoXianAndDingXianMeshToZhuZi(createTiJiaoXian, subGObj, height / ShareMethods.exceptNum, true);
                    }
                    else
                    {
                        createTiJiaoXian.tag = "DingXian";
                        createTiJiaoXian.transform.parent = GlobalObject.dingxianParent.transform;
                        CreateTiJiaoXianAndDingXianMeshToZhuZi(createTiJiaoXian, subGObj, height / ShareMethods.exceptNum, false);
                    }
                    createObjNameList.Add(createTiJiaoXian.name);
                    if (isDownloadTex)
                    {
                        // The texture download runs per strip; passing isDownloadTex as false
                        // builds the meshes without textures.
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(proLocal, createTiJiaoXian));
                    }
                }
            }

            if (parentGObj.transform.parent != null)
            {
                parentGObj.transform.parent.localScale = new Vector3(1, 1, 1);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianGObj end");
        }

        return createObjNameList;
    }

    /// <summary>
    /// Builds a flat strip on one face of a column part: a tijiaoxian rises from vertices 0 and 3
    /// by jiaoXianHeight, and a dingxian hangs down from vertices 1 and 2. The part is moved to the
    /// scene root while its vertices are turned into world points, with its world pose kept by the
    /// parent assignment, and it is put back under its parent at the end.
    /// </summary>
    void CreateTiJiaoXianAndDingXianMeshToZhuZi(GameObject GObj, GameObject zhuZiMeshGObj, float jiaoXianHeight, bool isTiJiaoXian)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  start isTiJiaoXian = " + isTiJiaoXian.ToString());
        GameObject _zhuZiParentObj = zhuZiMeshGObj.transform.parent.gameObject;

        zhuZiMeshGObj.transform.parent = null;
        Mesh mesh = zhuZiMeshGObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> pointList = new List<Vector3>();
        if (isTiJiaoXian)
        {
            // Vertices 0 and 3 are taken as the bottom edge and vertices 1 and 2 as the top edge,
            // so the result depends on the part mesh's vertex order.
            Vector3 _0 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[0]);
            Vector3 _3 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[3]);
            pointList.Add(
                new Vector3(_0.x, _0.y, _0.z));
            pointList.Add(
                new Vector3(_0.x, _0.y + jiaoXianHeight, _0.z));
            pointList.Add(
                new Vector3(_3.x, _3.y + jiaoXianHeight, _3.z));
            pointList.Add(
                new Vector3(_3.x, _3.y, _3.z));
        }
        else
        {
            Vector3 _1 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[1]);
            Vector3 _2 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[2]);
            pointList.Add(
                new Vector3(_1.x, _1.y - jiaoXianHeight, _1.z));
            pointList.Add(
                new Vector3(_1.x, _1.y, _1.z));
            pointList.Add(
                new Vector3(_2.x, _2.y, _2.z));
            pointList.Add(
                new Vector3(_2.x, _2.y- jiaoXianHeight, _2.z));
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  1");
        List<Vector2> uvs = new List<Vector2>();
        // UVs cover the strip once, from 0 to 1 in both directions, whatever its size.
        uvs.Add(new Vector2(0, 0)); //0
        uvs.Add(new Vector2(0, 1)); //1
        uvs.Add(new Vector2(1, 1)); //2
        uvs.Add(new Vector2(1, 0)); //3
        List<int> trangels = new List<int>();
        trangels.Add(0);
        trangels.Add(1);
        trangels.Add(2);
        trangels.Add(0);
        trangels.Add(2);
        trangels.Add(3);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  2");
        if (GObj.GetComponent<MeshCollider>() != null)
        {
            Destroy(GObj.GetComponent<MeshCollider>());
        }

        if (GObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(GObj.GetComponent<BoxCollider>());
        }

        // GObj is reset to unit scale at its parent's origin, and the world-space points become
        // its local vertices. They land in place only when the parent and GObj's own rotation add
        // no transform.
        GObj.transform.localScale = new Vector3(1, 1, 1);

        GObj.transform.localPosition = new Vector3(0, 0, 0);

        GObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(pointList.ToArray(), uvs.ToArray(), trangels.ToArray());
        // The MeshCollider is added after the new mesh is assigned, so it takes that mesh.
        GObj.AddComponent<MeshCollider>();
        zhuZiMeshGObj.transform.parent = _zhuZiParentObj.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  end");
    }
    /// <summary>
    /// 创建踢脚线
    /// </summary>
    /// <param name="wall">传递进来的墙面对象</param>
    /// <param name="name">踢脚线的名称</param>
    /// <param name="hitWallMesh">射线碰撞到的对象</param>
    /// <param name="proLocal">角线的贴图对象</param>
    /// <param name="height">踢脚线的高度</param>
    /// <param name="GObj">最后创建出来的踢脚线对象</param>
    /// <param name="IsRecord">是否添加到撤销回复列表中</param>
    public void CreateTiJiaoXianGObj(RoomWallDto wall, string name, GameObject hitWallMesh, Products proLocal, int height,
        out GameObject GObj, bool IsRecord)
    {
        // Instantiates a strip under tijiaoxianParent and, for names containing "_b" or "_a"
        // (checked in that order, ignoring case), stores the product ID and height on that wall
        // side and optionally records undo. A panding hit mesh adds its last '_' part to the name;
        // for example, hit "x_panding_3" with name "w_a" gives "w_a_TiJiaoXian_3".
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianGObj begin name = " + name);
        GObj = Instantiate(GlobalObject.tijiaoxian);
        GObj.transform.parent = GlobalObject.tijiaoxianParent.transform;
        GObj.tag = "TiJiaoXian";
        // With neither side in the name, the strip keeps its instantiated name and no wall data is
        // written, but the mesh is still built below.
        if (name.ToLower().Contains("_b") && wall != null)
        {
            GObj.name = name + "_TiJiaoXian";
            //mesh B
            if (hitWallMesh != null && hitWallMesh.name.ToLower().Contains("panding"))
            {
                string[] hitWallMeshNameStr = hitWallMesh.name.Split('_');

                GObj.name = name + "_TiJiaoXian" + "_" + hitWallMeshNameStr[hitWallMeshNameStr.Length - 1];
            }

            //设置踢脚线 贴图ID 属性
            wall.WallMeshBTiJiaoXianID = proLocal.ID;
            wall.WallMeshBTiJiaoXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.AddMeshBTiJiaoXian, wall, null, null, null,
                    null, null);
            }
        }
        else if (name.ToLower().Contains("_a") && wall != null)
        {
            GObj.name = name + "_TiJiaoXian";
            if (hitWallMesh != null && hitWallMesh.name.ToLower().Contains("panding")) //mesh A
            {
                string[] hitWallMeshNameStr = hitWallMesh.name.Split('_');

                GObj.name = name + "_TiJiaoXian" + "_" + hitWallMeshNameStr[hitWallMeshNameStr.Length - 1];
            }

            //设置踢脚线 贴图ID 属性
            wall.WallMeshATiJiaoXianID = proLocal.ID;
            wall.WallMeshATiJiaoXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.AddMeshATiJiaoXian, wall, null, null, null,
                    null, null);
            }
        }

        // The height is handed to the mesh builder as height divided by exceptNum.
        CreateTiJiaoXianAndDingXianMesh(GObj, wall, height / ShareMethods.exceptNum, true, hitWallMesh);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianGObj end");
    }

    /// <summary>
    /// The dingxian counterpart of CreateTiJiaoXianGObj, under dingxianParent with the suffix
    /// "_DingXian". Here a null proLocal leaves the wall side's ID unchanged while the height is
    /// still stored, and an empty name skips the data step.
    /// </summary>
    public void CreateDingXianGObj(RoomWallDto wall, string name, GameObject hitWallMesh, Products proLocal,
        int height,
        out GameObject GObj, bool IsRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDingXianGObj  start name = " + name);
        GObj = Instantiate(GlobalObject.tijiaoxian);
        GObj.transform.parent = GlobalObject.dingxianParent.transform;
        GObj.tag = "DingXian";
        if (!string.IsNullOrEmpty(name) && name.ToLower().Contains("_b"))
        {
            GObj.name = name + "_DingXian";
            if (hitWallMesh != null && hitWallMesh.name.ToLower().Contains("panding"))
            {
                string[] hitWallMeshNameStr = hitWallMesh.name.Split('_');

                GObj.name = name + "_DingXian" + "_" + hitWallMeshNameStr[hitWallMeshNameStr.Length - 1];
            }

            if (proLocal != null)
            {
                wall.WallMeshBDingXianID = proLocal.ID;
            }

            wall.WallMeshBDingXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.AddMeshBDingXian, wall, null, null, null,
                    null, null);
            }
        }
        else if (!string.IsNullOrEmpty(name) && name.ToLower().Contains("_a"))
        {
            GObj.name = name + "_DingXian";
            if (hitWallMesh != null && hitWallMesh.name.ToLower().Contains("panding"))
            {
                string[] hitWallMeshNameStr = hitWallMesh.name.Split('_');

                GObj.name = name + "_DingXian" + "_" + hitWallMeshNameStr[hitWallMeshNameStr.Length - 1];
            }

            if (proLocal != null)
            {
                wall.WallMeshADingXianID = proLocal.ID;
            }

            wall.WallMeshADingXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.AddMeshADingXian, wall, null, null, null,
                    null, null);
            }
        }

        CreateTiJiaoXianAndDingXianMesh(GObj, wall, height / ShareMethods.exceptNum, false, hitWallMesh);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDingXianGObj  end");
    }


    /// <summary>
    /// Chooses the builder by wall shape. When AccurateDrawShareMathods finds a GaiaWall for the
    /// wall's gUID and it is an arc wall, the strip follows the arc; otherwise it is a flat quad
    /// placed at the middle of the hit mesh's edge.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianMesh(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight,
        bool isTiJiaoXian, GameObject hitWallMesh)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  start");
        GaiaDrawingEnginee.GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
        if (_gaiaWall != null && _gaiaWall.isArcWall)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  _gaiaWall");
            createTiJiaoXianAndDingXianMesh_ArcWall(GObj, _wall, jiaoXianHeight, isTiJiaoXian, hitWallMesh, _gaiaWall);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  !!! _gaiaWall");
            createTiJiaoXianAndDingXianMesh_WallCenterDraw(GObj, _wall, jiaoXianHeight, isTiJiaoXian, hitWallMesh);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  end");
    }


    //弧墙 踢脚线顶线 MESH 绘制方式
    private void createTiJiaoXianAndDingXianMesh_ArcWall(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight,
        bool isTiJiaoXian, GameObject hitWallMesh, GaiaDrawingEnginee.GaiaWall _gaiaWall)
    {
        // Builds a strip along an arc wall from a point list produced for the arc's chord length,
        // depth and orientation. Nothing is built when the wall's GameObject is not found.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  start");
        GameObject wallGObj = ShareMethods.GetWallGObj(_wall);
        if (wallGObj != null)
        {
            RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
            // The chord length is floored to an int before use; for example, a distance of 3.7
            // becomes 3.
            int arcWallDistance =
                Mathf.FloorToInt(Vector2.Distance(_gaiaWall.StartingPoint.ToVector2(), _gaiaWall.EndingPoint.ToVector2()));

            List<Vector3> outsideWallMeshTransformPointList = null;
            List<Vector3> localMeshWorldPoint =
                DrawCastingBase.drawCastingBase.GetTiJiaoXianDingXianWallWithPointList2D(arcWallDistance,
                    _gaiaWall.arcDepth, out outsideWallMeshTransformPointList, _gaiaWall.arcOrientation);
            // A temporary child of the wall object converts each point: placed at the point, its
            // world position is turned into the local space of the wall's parent, and the helper
            // is destroyed afterwards.
            GameObject tempGObj = new GameObject();
            tempGObj.transform.parent = wallGObj.transform;
            List<Vector3> middlePointList = new List<Vector3>();
            for (int i = 0; i < localMeshWorldPoint.Count; i++)
            {
                tempGObj.transform.localPosition = localMeshWorldPoint[i];
                Vector3 _point = wallGObj.transform.parent.InverseTransformPoint(tempGObj.transform.position);
                middlePointList.Add(_point);
            }

            Destroy(tempGObj);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  1");
            
            List<Vector3> pointList = new List<Vector3>();

            foreach (Vector3 p in middlePointList)
            {
                Vector3 createPoint1, createPoint2;
                if (isTiJiaoXian) //踢脚线Mesh
                {
                    // The point's x and y, divided by exceptNum, become the strip's x and z. A
                    // tijiaoxian spans y from 0 to jiaoXianHeight, and a dingxian spans from the
                    // room height minus jiaoXianHeight up to the room height.
                    createPoint1 = new Vector3(p.x / ShareMethods.exceptNum, 0, p.y / ShareMethods.exceptNum);
                    createPoint2 = new Vector3(p.x / ShareMethods.exceptNum, jiaoXianHeight,
                        p.y / ShareMethods.exceptNum);
                }
                else //顶线Mesh
                {
                    createPoint1 = new Vector3(p.x / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(_roomDto) - jiaoXianHeight,
                        p.y / ShareMethods.exceptNum);
                    createPoint2 = new Vector3(p.x / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(_roomDto),
                        p.y / ShareMethods.exceptNum);
                }

                // Each arc point adds its top vertex and then its bottom vertex, so even indices
                // are on top and odd indices are at the bottom.
                pointList.Add(createPoint2);
                pointList.Add(createPoint1);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  2");

            if (GObj.GetComponent<MeshCollider>() != null)
            {
                Destroy(GObj.GetComponent<MeshCollider>());
            }

            List<Vector2> uVList = new List<Vector2>();
            for (int i = 0; i < middlePointList.Count; i++)
            {
                // U steps 0.05 per arc point; V is 0 on top vertices and 1 on bottom ones.
                uVList.Add(new Vector2(i * 0.05f, 0));
                uVList.Add(new Vector2(i * 0.05f, 1));
            }

            List<int> triList = new List<int>();
            int widthTriangles = 2;
            int startTriangles = 0;
            // Each neighbouring pair of arc points gives a quad of two triangles over indices s to
            // s+3, with s moving by 2. n points give n-1 quads, and none when n is below 2.
            for (int i = 0; i < pointList.Count / 2 - 1; i++)
            {
                triList.Add(startTriangles);
                triList.Add(startTriangles + 3);
                triList.Add(startTriangles + 1);
                triList.Add(startTriangles);
                triList.Add(startTriangles + 2);
                triList.Add(startTriangles + 3);
                startTriangles = startTriangles + widthTriangles;
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  3");

            if (GObj.GetComponent<MeshCollider>() != null)
            {
                Destroy(GObj.GetComponent<MeshCollider>());
            }

            if (GObj.GetComponent<BoxCollider>() != null)
            {
                Destroy(GObj.GetComponent<BoxCollider>());
            }

            // GObj is put at its parent's origin with unit scale, so the computed points are used
            // as they are.
            GObj.transform.localScale = new Vector3(1, 1, 1);

            GObj.transform.localPosition = new Vector3(0, 0, 0);

            GObj.GetComponent<MeshFilter>().mesh =
                ShareMethods.DrawMesh(pointList.ToArray(), uVList.ToArray(), triList.ToArray());

            GObj.AddComponent<MeshCollider>();
            // The strip takes the Custom/RotateUVs shader and copies renderQueue and _Stencil from
            // the hit wall mesh, so both share those render settings.
            if (GObj.GetComponent<Renderer>() != null && hitWallMesh.GetComponent<Renderer>() != null)
            {
                GObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                GObj.GetComponent<Renderer>().material.renderQueue = hitWallMesh.GetComponent<Renderer>().material.renderQueue ;
                GObj.GetComponent<Renderer>().material.SetInt("_Stencil",
                    hitWallMesh.GetComponent<Renderer>().material.GetInt("_Stencil"));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  end");
    }


    /// <summary>
    /// Download callback that puts texture on obj. For an object tagged Wall it first resets the
    /// material, gets a scale for products other than ZhengQiang, refits the wall mesh to the
    /// height below the lowest yaoxian on that side, and stores the product ID on the side named by
    /// obj. A null obj or texture changes nothing.
    /// </summary>
    public void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks  start");
        if (obj == null)
        {
            return;
        }

        if (texture != null)
        {
            if (obj.CompareTag("Wall"))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks Wall");

                ChangeFloorMaterial.changeFloorMaterial(obj, false);
                RoomWallDto wallLocal = ShareMethods.GetWallDataByGUID(obj.transform.parent.name);
                RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(wallLocal.RoomDtoGuid);
                float widths = 1;
                float heights = 1;
                if (proLocal.proSort != ProduceSortList.defaultZhengQiang)
                {
                    // The room height is converted to stored units and truncated to an int for
                    // ReturnCurrentWallScale; for ZhengQiang products widths and heights stay 1.
                    int _height = (int) (ShareMethods.returnRoomHeight(_roomDto) * ShareMethods.exceptNum*ShareMethods.furnitureScale);
                    DownloadAndCreateAssect.downloadAndCreateAssect.ReturnCurrentWallScale(obj.transform.parent.name,
                        _height, texture, proLocal.ID, out widths, out heights);
                }

                float currentLayerHeight = ShareMethods.returnRoomHeight(_roomDto);
                // Starting from the room height, each non-deleted yaoxian whose WallMeshName
                // equals the second '_' part of obj's name (ignoring case) lowers the limit to its
                // MarginFloor in scene units. Taking exceptNum as 1000 and furnitureScale as 1, a
                // room of 2.8 with yaoxian at 900 and 1200 gives 0.9.
                foreach (YaoXianDto yLocal in wallLocal.YaoXianList)
                {
                    if (yLocal.DeleteStatus != 1 &&
                        obj.name.Split('_')[1].ToLower() ==
                        yLocal.WallMeshName.ToLower() &&
                        yLocal.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale <
                        currentLayerHeight)
                    {
                        currentLayerHeight = (float)yLocal.MarginFloor / ShareMethods.exceptNum /
                                             ShareMethods.furnitureScale;
                    }
                }

                // Refresh3DWallMesh reads the texture already on the material, which is still the
                // previous one; the downloaded texture is assigned only after this block.
                if (obj.GetComponent<Renderer>().material.mainTexture != null)
                {
                    ShareMethods.Refresh3DWallMesh(obj, obj.GetComponent<Renderer>().material.mainTexture, currentLayerHeight);
                }

                // The side is read from obj's name, "WallMesh_A" or "WallMesh_B", and the ID is
                // written only for those two names.
                if (obj.name.Contains("WallMesh_A"))
                {
                    wallLocal.WallmeshATextureID = proLocal.ID;
                }
                else if (obj.name.Contains("WallMesh_B"))
                {
                    wallLocal.WallmeshBTextureID = proLocal.ID;
                }
            }

            obj.GetComponent<Renderer>().material.mainTexture = texture;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks  end");
    }


    //方墙 踢脚线和顶线 以墙面中心线作为绘制方法
    void createTiJiaoXianAndDingXianMesh_WallCenterDraw(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight,
        bool isTiJiaoXian,
        GameObject hitWallMesh)
    {
        // Places a flat strip quad at the middle of one edge of the hit wall mesh and scales it to
        // the strip height; it returns without building anything when hitWallMesh is null.
        if (hitWallMesh == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  start");

        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);

        // The rotation is reset first because the Rotate calls below add to whatever rotation is
        // current.
        GObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  1");
        MeshFilter _meshFilter = hitWallMesh.GetComponent<MeshFilter>();
        Vector3 startPoint;
        Vector3 endPoint;
        if (isTiJiaoXian)
        {
            // A tijiaoxian uses mesh vertices 3 and 2 and a dingxian uses 1 and 0. These are the
            // mesh's own coordinates and are used below as world positions without TransformPoint.
            startPoint = _meshFilter.mesh.vertices[3];
            endPoint = _meshFilter.mesh.vertices[2];
        }
        else
        {
            float _wallHeight = 0;
            YaoXianDto havYaoXianLocal = null;
            // A dingxian looks for the highest non-deleted yaoxian on the strip's side, taken from
            // the second '_' part of GObj's name. If one exists, the edge from vertices 1 and 0 is
            // raised or lowered to the room height; otherwise the mesh's top edge is used as it
            // is.
            foreach (YaoXianDto yLocal in _wall.YaoXianList)
            {
                if (yLocal == null)
                {
                    continue;
                }

                if (yLocal.DeleteStatus != 1 && GObj.name.Split('_')[1].ToLower() ==
                    yLocal.WallMeshName.ToLower() && _wallHeight < yLocal.MarginFloor)
                {
                    _wallHeight = (float)yLocal.MarginFloor;
                    havYaoXianLocal = yLocal;
                }
            }

            if (havYaoXianLocal != null)
            {
                RoomDto _havYaoxianRoom = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
                startPoint = new Vector3(_meshFilter.mesh.vertices[1].x,
                    ShareMethods.returnRoomHeight(_havYaoxianRoom), _meshFilter.mesh.vertices[1].z);
                endPoint = new Vector3(_meshFilter.mesh.vertices[0].x, ShareMethods.returnRoomHeight(_havYaoxianRoom),
                    _meshFilter.mesh.vertices[0].z);
            }
            else
            {
                startPoint = _meshFilter.mesh.vertices[1];
                endPoint = _meshFilter.mesh.vertices[0];
            }
        }

        // For a panding hit, the angle comes from the edge points, with 180 added for a dingxian.
        // Otherwise it comes from GetWallAngle, with 180 added for names containing "_b", which
        // are checked before "_a".
        if (hitWallMesh.name.ToLower().Contains("panding")) //上墙
        {
            if (isTiJiaoXian)
            {
                GObj.transform.Rotate(0, -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(startPoint.x, startPoint.z), new Vector2(endPoint.x, endPoint.z)), 0);
            }
            else
            {
                GObj.transform.Rotate(0, -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(startPoint.x, startPoint.z), new Vector2(endPoint.x, endPoint.z)) + 180, 0);
            }
        }
        else if (GObj.name.ToLower().Contains("_b")) //上地的
        {
            GObj.transform.Rotate(0, -(ShareMethods.GetWallAngle(null, _wall.gUID) + 180), 0);
        }
        else if (GObj.name.ToLower().Contains("_a"))
        {
            GObj.transform.Rotate(0, -ShareMethods.GetWallAngle(null, _wall.gUID), 0);
        }

        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  2");
        // The strip is centred on the edge midpoint, pushed 0.005 along its own forward axis, and
        // shifted half its height up for a tijiaoxian or down for a dingxian, so the quad covers
        // the band beside the edge.
        Vector3 worldpoint = Vector3.MoveTowards(startPoint, endPoint, Vector3.Distance(startPoint, endPoint) / 2);
        GObj.transform.position = worldpoint;


        GObj.transform.position += GObj.transform.TransformDirection(Vector3.forward * 0.005f);
        if (isTiJiaoXian)
        {
            GObj.transform.position += GObj.transform.TransformDirection(Vector3.up * (jiaoXianHeight / 2));
        }
        else
        {
            GObj.transform.position += GObj.transform.TransformDirection(Vector3.down * (jiaoXianHeight / 2));
        }

        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  3");
        float _roomHeight = ShareMethods.returnRoomHeight(_roomDto);
        List<int> triangles = new List<int>();
        // The quad is the edge length plus 0.02 wide in its own x. The scale (1, jiaoXianHeight,
        // -0.01) stretches the unit-high quad to the strip height and flips z; for example, an
        // edge of 3.0 and a height of 0.1 give 3.02 by 0.1.
        float boxWidth = Vector3.Distance(startPoint, endPoint) + 0.02f;

        float boxLength = 1;
        float boxHeight = jiaoXianHeight;
        float boxThickness = -0.01f;
        GObj.transform.localScale = new Vector3(boxLength, boxHeight, boxThickness);

        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  4");

        #region 修改门窗洞顶和洞口突出问题

        List<Vector3> meshP = new List<Vector3>();
        meshP.Add(new Vector3(-boxWidth / 2, 0.5f, -0.5f)); //2
        meshP.Add(new Vector3(boxWidth / 2, 0.5f, -0.5f)); //3
        meshP.Add(new Vector3(boxWidth / 2, -0.5f, -0.5f)); //7
        meshP.Add(new Vector3(-boxWidth / 2, -0.5f, -0.5f)); //6
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw meshP[0] = " + meshP[0].ToString() + " meshP[1] = " + meshP[1].ToString() + " meshP[2] = " + meshP[2].ToString() + " meshP[3] = " + meshP[3].ToString());
        triangles.Add(0);
        triangles.Add(1);
        triangles.Add(2);
        triangles.Add(0);
        triangles.Add(2);
        triangles.Add(3);
        Vector3[] meshVerts = new Vector3[meshP.Count];
        Vector2[] meshUV = new Vector2[meshP.Count];
        int[] tri = new int[triangles.Count];
        for (int i = 0; i < meshVerts.Length; i++)
        {
            meshVerts[i].x = meshP[i].x;
            meshVerts[i].y = meshP[i].y;
            meshVerts[i].z = meshP[i].z;
            // U is the local x, so it runs from -boxWidth/2 to +boxWidth/2, and V runs from 0 at
            // the bottom to 1 at the top.
            meshUV[i] = new Vector2(meshP[i].x, meshP[i].y + 0.5f);
        }

        for (int i = 0; i < triangles.Count; i++)
        {
            tri[i] = triangles[i];
        }

        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  7");

        GObj.GetComponent<MeshFilter>().mesh = ShareMethods.DrawMesh(meshVerts,meshUV,tri);
        // The strip's BoxCollider gets a size of boxWidth by 3 by 1 in local units, which the
        // transform scale above also affects.
        GObj.GetComponent<BoxCollider>().size = new Vector3(boxWidth, 3, 1);
        if (GObj.GetComponent<Renderer>() != null && hitWallMesh.GetComponent<Renderer>() != null)
        {
            GObj.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
            GObj.GetComponent<Renderer>().material.renderQueue = hitWallMesh.GetComponent<Renderer>().material.renderQueue;
            GObj.GetComponent<Renderer>().material.SetInt("_Stencil",
                hitWallMesh.GetComponent<Renderer>().material.GetInt("_Stencil"));
        }

        #endregion

        // mainTextureScale (2, 1) repeats the texture twice per UV unit along the strip.
        GObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(2, 1);

        #region 跟随墙面变化而变化

        // Walls with yaoxian have them refreshed through RefulshYaoXian after each strip is drawn.
        if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_wall, false);
        }

        #endregion

        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  end");
    }

    #endregion

    #region 产品

    #region 3D小版本操作的方法

    #region 3D小版本操作的方法


    /// <summary>
    /// Resets the materials of a placed furniture object from the product's first model, then
    /// reapplies saved mini-model material changes. Renderers whose names contain "_xnt" and
    /// renderers under GetMeshPar are skipped, as are Custom/Glass materials. Every other material
    /// gets a rotating-UV shader, and its texture, colour, colour correction and UV transform come
    /// from the ModelMaterialList entry matched by material name. Nothing happens with a null
    /// object or product, or when the product has no models.
    /// </summary>
    public void SetMiniVersion3DProTexture(GameObject furniture, Products cProduct)
    {
        if (furniture == null || cProduct == null)
        {
            return;
        }
        if (cProduct.ModelList != null && cProduct.ModelList.Count > 0)
        {
            foreach (Renderer childRender in furniture.GetComponentsInChildren<Renderer>())
            {
                if (childRender.transform != null)
                {
                    if (childRender.transform.name.ToLower().Contains("_xnt"))
                    {
                        continue;
                    }

                    if (childRender.transform != null)
                    {
                        if (childRender.transform.parent != null)
                        {
                            if (childRender.transform.parent.name == "GetMeshPar")
                            {
                                continue;
                            }
                        }
                    }

                    foreach (Material childMaterial in childRender.materials)
                    {
                        if (childMaterial.shader ==
                            Shader.Find("Custom/Glass"))
                        {
                            continue;
                        }

                        // The render queue is read before the shader is switched and written back
                        // at the end of the material loop.
                        int oldRenderQueueMAt = childMaterial.renderQueue;


                        //为了解决因为渲染队列顺序而造成的bug
                        if (childMaterial.HasProperty("_Color") && childMaterial.color.a < 1)
                        {
                            //有透明度的
                            childMaterial.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            // _Alpha carries the material's original alpha into the alpha shader.
                            childMaterial.SetFloat("_Alpha", childMaterial.color.a);
                        }
                        else
                        {
                            childMaterial.shader = Shader.Find("Custom/RotateUVsV2");
                            if (childMaterial.HasProperty("_UseColorCorrection"))
                            {
                                childMaterial.SetFloat("_UseColorCorrection", 0);
                            }
                        }
                        // Unity names runtime material copies like "Name (Instance)", so only the
                        // text before the first space is compared.
                        string matName = childMaterial.name.Split(' ')[0];
                        bool hasCheckTextureMaterialName = false;
                        // The first ModelMaterialList entry with the same name wins. Its texture
                        // is cleared, and the ModelMakeUPList entry whose ID equals ModelTextureID
                        // supplies a texture only if that texture is already cached in
                        // textureAssetDic; nothing is downloaded in this method.
                        foreach (ProductMaterial _proPm in cProduct.ModelList[0].ModelMaterialList)
                        {
                            if (matName == _proPm.Name)
                            {
                                childMaterial.mainTexture = null;
                                hasCheckTextureMaterialName = true;
                                bool hasGetModelMakeUpTex = false;
                                foreach (ProductModelTextures _proPmt in cProduct.ModelList[0].ModelMakeUPList)
                                {
                                    if (_proPmt.ID == _proPm.ModelTextureID.ToString())
                                    {
                                        //设置贴图 
                                        if (!string.IsNullOrEmpty(_proPmt.ImageU3DUrl) &&
                                            ShareMethods.shareMethods.textureAssetDic.ContainsKey(
                                                _proPmt.ImageU3DUrl))
                                        {
                                            childMaterial.mainTexture =
                                                ShareMethods.shareMethods.textureAssetDic[_proPmt.ImageU3DUrl];
                                            hasGetModelMakeUpTex = true;
                                        }

                                        //如果没有贴图的话，设置颜色
                                        if (!hasGetModelMakeUpTex)
                                        {
                                            // Without a cached texture, RGBAColor is read as
                                            // "r,g,b" on a 0 to 255 scale; for example,
                                            // "255,128,0" gives (1, 0.502, 0). TryParse leaves 0
                                            // for a part it cannot read, and a string without
                                            // exactly three parts keeps white. The break skips
                                            // colour correction and the UV settings.
                                            if (string.IsNullOrEmpty(_proPm.RGBAColor))
                                            {
                                                break;
                                            }

                                            float r = 255;
                                            float g = 255;
                                            float b = 255;
                                            string[] rgbStr = _proPm.RGBAColor.Split(',');
                                            if (rgbStr.Length == 3)
                                            {
                                                float.TryParse(rgbStr[0], out r);
                                                float.TryParse(rgbStr[1], out g);
                                                float.TryParse(rgbStr[2], out b);
                                            }

                                            childMaterial.color = new Color(r / 255f, g / 255f, b / 255f);
                                            break;
                                        }

                                        // When a texture was found, the colour is forced to white
                                        // so the texture shows without tint.
                                        childMaterial.color = Color.white;

                                        //贴图色调饱和度处理
                                        if (!string.IsNullOrEmpty(_proPm.HSVString) &&
                                            _proPm.HSVString.Split('_').Length == 7)
                                        {
                                            // Only the first two of the seven parts are read, as
                                            // hue and saturation, and a hue of 0 skips correction.
                                            // A negative hue h is sent as 360 - h, so -30 becomes
                                            // 390. Saturation s is sent as (s + 100) / 200, so 20
                                            // gives 0.6, and a saturation of 0 leaves _Saturation
                                            // as it was.
                                            string[] gg = _proPm.HSVString.Split('_');
                                            float huePer = 0;
                                            float saturationPer = 0;
                                            if (float.TryParse(gg[0], out huePer) &&
                                                float.TryParse(gg[1], out saturationPer) &&
                                                huePer != 0 &&
                                                childMaterial.HasProperty("_UseColorCorrection") &&
                                                childMaterial.HasProperty("_Hue") &&
                                                childMaterial.HasProperty("_Saturation"))
                                            {
                                                if (huePer > 0)
                                                {
                                                    childMaterial.SetFloat("_Hue", huePer);
                                                }
                                                else
                                                {
                                                    childMaterial.SetFloat("_Hue", 360f - huePer);
                                                }

                                                if (saturationPer != 0)
                                                {
                                                    childMaterial.SetFloat("_Saturation",
                                                        (saturationPer + 100f) / 200f);
                                                }

                                                childMaterial.SetFloat("_UseColorCorrection", 1f);
                                            }
                                        }
                                        else
                                        {
                                            if (childMaterial.HasProperty("_UseColorCorrection"))
                                            {
                                                childMaterial.SetFloat("_UseColorCorrection", 0);
                                            }
                                        }


                                        //产品贴图方向的处理
                                        if (!string.IsNullOrEmpty(_proPm.TextureUVString) &&
                                            _proPm.TextureUVString.Split('_').Length == 5)
                                        {
                                            // The parts are rotate_offx_offy_scalex_scaley.
                                            // Rotation in degrees is sent as negative radians in
                                            // _RotationSpeed, so 90 gives about -1.5708. Any part
                                            // that fails to parse resets the offset to 0, the
                                            // scale to 1 and the rotation to 0.
                                            string[] gg = _proPm.TextureUVString.Split('_');
                                            float rotate = 0;
                                            float offx = 0, offy = 0;
                                            float scalex = 1, scaley = 1;
                                            if (float.TryParse(gg[0], out rotate) &&
                                                float.TryParse(gg[1], out offx) &&
                                                float.TryParse(gg[2], out offy) &&
                                                float.TryParse(gg[3], out scalex) &&
                                                float.TryParse(gg[4], out scaley))
                                            {
                                                childMaterial.mainTextureOffset = new Vector2(offx, offy);
                                                childMaterial.mainTextureScale = new Vector2(scalex, scaley);
                                                childMaterial.SetFloat("_RotationSpeed",
                                                    -(((float) rotate) / 180f * Mathf.PI));
                                            }
                                            else
                                            {
                                                childMaterial.mainTextureOffset = new Vector2(0f, 0f);
                                                childMaterial.mainTextureScale = new Vector2(1f, 1f);
                                                childMaterial.SetFloat("_RotationSpeed", 0);
                                            }
                                        }
                                        else
                                        {
                                            childMaterial.mainTextureOffset = new Vector2(0f, 0f);
                                            childMaterial.mainTextureScale = new Vector2(1f, 1f);
                                            childMaterial.SetFloat("_RotationSpeed", 0);
                                        }

                                        break;
                                    }
                                }

                                // When no cached texture was set, the RGBAColor colour is applied
                                // here; this also covers a ModelTextureID that matched no make-up
                                // entry.
                                if (!hasGetModelMakeUpTex && !string.IsNullOrEmpty(_proPm.RGBAColor))
                                {
                                    //如果当前材质的名称和模型材质的名称一致的话，设置颜色.
                                    float r = 255;
                                    float g = 255;
                                    float b = 255;
                                    string[] rgbStr = _proPm.RGBAColor.Split(',');
                                    if (rgbStr.Length == 3)
                                    {
                                        float.TryParse(rgbStr[0], out r);
                                        float.TryParse(rgbStr[1], out g);
                                        float.TryParse(rgbStr[2], out b);
                                    }

                                    childMaterial.color = new Color(r / 255f, g / 255f, b / 255f);
                                }

                                break;
                            }
                        }

                        // A material whose name matches no ModelMaterialList entry is matched the
                        // other way. The first make-up entry whose ImageU3DUrl contains the
                        // material name supplies the cached texture, and the material is renamed
                        // after the ModelMaterialList entry with that texture ID and coloured from
                        // it. Hue and saturation are applied only when a texture was found.
                        if (!hasCheckTextureMaterialName)
                        {
                            bool hasFindTextureName = false;

                            foreach (ProductModelTextures _proPmt in cProduct.ModelList[0].ModelMakeUPList)
                            {
                                if (!string.IsNullOrEmpty(_proPmt.ImageU3DUrl) && _proPmt.ImageU3DUrl.Contains(matName))
                                {
                                    //设置贴图
                                    if (!string.IsNullOrEmpty(_proPmt.ImageU3DUrl) &&
                                        ShareMethods.shareMethods.textureAssetDic.ContainsKey(_proPmt.ImageU3DUrl))
                                    {
                                        childMaterial.mainTexture =
                                            ShareMethods.shareMethods.textureAssetDic[_proPmt.ImageU3DUrl];
                                        hasFindTextureName = true;
                                    }

                                    foreach (ProductMaterial _proPm in cProduct.ModelList[0].ModelMaterialList)
                                    {
                                        if (_proPmt.ID == _proPm.ModelTextureID.ToString())
                                        {
                                            childMaterial.name = _proPm.Name;

                                            //如果当前材质的名称和模型材质的名称一致的话，设置颜色.

                                            if (!string.IsNullOrEmpty(_proPm.RGBAColor))
                                            {
                                                float r = 255;
                                                float g = 255;
                                                float b = 255;
                                                string[] rgbStr = _proPm.RGBAColor.Split(',');
                                                if (rgbStr.Length == 3)
                                                {
                                                    float.TryParse(rgbStr[0], out r);
                                                    float.TryParse(rgbStr[1], out g);
                                                    float.TryParse(rgbStr[2], out b);
                                                }

                                                childMaterial.color = new Color(r / 255f, g / 255f, b / 255f);
                                            }

                                            if (!hasFindTextureName ||
                                                string.IsNullOrEmpty(_proPm.HSVString) ||
                                                _proPm.HSVString.Split('_').Length != 7)
                                            {
                                                break;
                                            }

                                            {
                                                string[] _hsvSplitStrings = _proPm.HSVString.Split('_');
                                                float huePer = 0;
                                                float saturationPer = 0;
                                                if (!float.TryParse(_hsvSplitStrings[0], out huePer) ||
                                                    !float.TryParse(
                                                        _hsvSplitStrings[1], out saturationPer) || huePer == 0 ||
                                                    !childMaterial.HasProperty("_UseColorCorrection") ||
                                                    !childMaterial.HasProperty("_Hue") ||
                                                    !childMaterial.HasProperty("_Saturation"))
                                                {
                                                    break;
                                                }

                                                if (huePer > 0)
                                                {
                                                    childMaterial.SetFloat("_Hue", huePer);
                                                }
                                                else
                                                {
                                                    childMaterial.SetFloat("_Hue", 360f - huePer);
                                                }

                                                if (saturationPer != 0)
                                                {
                                                    childMaterial.SetFloat("_Saturation", (saturationPer + 100f) / 200f);
                                                }

                                                childMaterial.SetFloat("_UseColorCorrection", 1f);
                                            }


                                            break;
                                        }
                                    }

                                    break;
                                }
                            }

                            // If no texture was found, the material colour falls back to white,
                            // since 255 / 255 is 1.
                            if (!hasFindTextureName)
                            {
                                float r = 255;
                                float g = 255;
                                float b = 255;
                                childMaterial.color = new Color(r / 255f, g / 255f, b / 255f);
                            }
                        }
                        childMaterial.renderQueue = oldRenderQueueMAt;
                    }
                
                }
            }

            // The door, window, hole or product data is chosen by myType (1, 2, 3 or 0) on the
            // Furniture_XNT child of the first child. The matching saved mini-model material
            // changes are then applied over the defaults just set (only the changes, as the defaults
            // would set them again and come back here).
            FurnitureInfo3D _fInfo3dC =
                ShareMethods.GetSubGameObjectBySubName(furniture.transform.GetChild(0).gameObject, "Furniture_XNT")
                    .GetComponent<FurnitureInfo3D>();
            if (_fInfo3dC.myType == 1)
            {
                // Each record is looked up by the furniture object's name used as its GUID, and a
                // missing record skips the step.
                RoomWallDoorDto mydoor = ShareMethods.GetDoorDataByGUID(furniture.name);
                if (mydoor != null)
                {
                    MiniModelChangeMaterial mmcm = new MiniModelChangeMaterial();
                    mmcm.setMiniModelMatByData(furniture, mydoor.miniModelChangeMat, mydoor.doorProductID, true);
                }
            }
            else if (_fInfo3dC.myType == 2)
            {
                RoomWallWindowDto mywindow = ShareMethods.GetWindowDataByGUID(furniture.name);
                if (mywindow != null)
                {
                    MiniModelChangeMaterial mmcm = new MiniModelChangeMaterial();
                    mmcm.setMiniModelMatByData(furniture, mywindow.miniModelChangeMat, mywindow.doorProductID, true);
                }
            }
            else if (_fInfo3dC.myType == 3)
            {
                RoomWallHoleDto myhole = ShareMethods.GetHoleDataByGUID(furniture.name);
                if (myhole != null)
                {
                    MiniModelChangeMaterial mmcm = new MiniModelChangeMaterial();
                    mmcm.setMiniModelMatByData(furniture, myhole.miniModelChangeMat, myhole.doorProductID, true);
                }
            }
            else if (_fInfo3dC.myType == 0)
            {
                RoomProductDto mypro = ShareMethods.GetProductDataByGUID(furniture.name);
                if (mypro != null)
                {
                    MiniModelChangeMaterial mmcm = new MiniModelChangeMaterial();
                    mmcm.setMiniModelMatByData(furniture, mypro.miniModelChangeMat, mypro.productID, true);
                }
            }
      
            
        }
    }


    #endregion

    #endregion

    /// <summary>
    /// Coroutine that textures each direct child of furniture's first child, skipping names
    /// containing "xnt", from the product's first make-up entry. It waits for SetChildGObjShader on
    /// each child, then applies the cached texture at once or starts a download that ends in
    /// DownLoadMainTextureCallBacks. It uses productParms when cProduct is null.
    /// </summary>
    public IEnumerator DownLoadTexture(GameObject furniture, Products cProduct)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture  start");

        {
            Products cProDto;
            if (cProduct != null)
            {
                cProDto = cProduct;
            }
            else
            {
                cProDto = productParms;
            }

            if (furniture.transform.childCount > 0)
            {
                GameObject subObj = furniture.transform.GetChild(0).gameObject;
                if (subObj != null)
                {
                    int count = subObj.transform.childCount;
                    for (int i = 0; i < count; i++)
                    {
                        if (subObj != null)
                        {
                            if (subObj.transform.GetChild(i) != null)
                            {
                                GameObject childobj = subObj.transform.GetChild(i).gameObject;

                                if (childobj.name.ToLower().Contains("xnt"))
                                {
                                    continue;
                                }

                                // A child is handled only when it has a Renderer and the product
                                // has a model with at least one make-up entry. Because the shader
                                // step is awaited with yield return StartCoroutine, children are
                                // processed strictly one after another.
                                if (childobj.GetComponent<Renderer>() != null &&
                                    cProDto.ModelList != null &&
                                    cProDto.ModelList.Count > 0 &&
                                    cProDto.ModelList[0].ModelMakeUPList != null &&
                                    cProDto.ModelList[0].ModelMakeUPList.Count > 0
                                )
                                {
                                    //设置Shader用来控制下载过来的Texture旋转
                                    yield return StartCoroutine(
                                        ShareMethods.shareMethods.SetChildGObjShader(childobj,
                                            cProDto.ModelList[0].ModelMakeUPList[0].TextureList,
                                            cProDto));

                                    if (cProDto.ModelList[0].ModelMakeUPList[0].ImageU3DUrl != null &&
                                        cProDto.ModelList[0].ModelMakeUPList[0].ImageU3DUrl.Length > 0)
                                    {
                                        ProductModelTextures moderTex = cProDto.ModelList[0].ModelMakeUPList[0];
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture  moderTex.ImageU3DUrl =" + moderTex.ImageU3DUrl);
                                        // A cached texture goes through the same callback that a
                                        // finished download uses, so both paths end in
                                        // DownLoadMainTextureCallBacks.
                                        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(
                                            moderTex.ImageU3DUrl))
                                        {
                                            DownLoadMainTextureCallBacks(
                                                ShareMethods.shareMethods.textureAssetDic[
                                                    moderTex.ImageU3DUrl], childobj, cProDto,
                                                moderTex.ImageU3DUrl);
                                        }
                                        else
                                        {
                                            DownloadManage.downloadManage.downloadTestureAsset2(
                                                moderTex.ImageU3DUrl, moderTex.ImageU3DFileResourceSize,
                                                moderTex.smallImageU3DUrl, moderTex.smallImageU3DUrlResourceSize,
                                                moderTex.NormalU3DUrl, moderTex.NormalU3DFileSizeByte,
                                                DownLoadMainTextureCallBacks, childobj, cProDto);
                                        }

                                        //修改桂造尼白色
                                        if (cProDto.proSort != ProduceSortList.defaultGuiZaoNiChanPin &&
                                            cProDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai &&
                                            childobj != null &&
                                            childobj.GetComponent<Renderer>().material.HasProperty("_Color") &&
                                            childobj.GetComponent<Renderer>().material.color.a >=
                                            1)
                                        {
                                            // For every sort except the two GuiZaoNi sorts, opaque
                                            // materials are set to white right after the download
                                            // starts, before its callback runs.
                                            childobj.GetComponent<Renderer>().material.color = Color.white;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture  end");
    }

    /// <summary>
    /// Download callback that puts texture on obj and turns opaque materials white. For GuiZaoNi
    /// products it replaces the material with a new Bumped Diffuse one, adds a cached normal map
    /// and a colour, and sets the tiling from the product sizes. It does nothing unless texture,
    /// obj and obj's Renderer are all present. The parameter productParms hides the field of the
    /// same name.
    /// </summary>
    public void DownLoadMainTextureCallBacks(Texture2D texture, GameObject obj, Products productParms,
        string downloadURL)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  start ShareMethods.shareMethods.curTextureQuality  = " + ShareMethods.shareMethods.curTextureQuality);

        if (texture != null && obj != null && obj.GetComponent<Renderer>() != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            if (obj.GetComponent<Renderer>().material.HasProperty("_Color") &&
                obj.GetComponent<Renderer>().material.color.a >=
                1)
            {
                obj.GetComponent<Renderer>().material.color = Color.white;
            }

            // A FurnitureDefault object is swapped for its sibling Furniture01 when one exists, so
            // the rest works on Furniture01; the texture above has already gone onto
            // FurnitureDefault.
            if (obj.name == "FurnitureDefault" &&
                ShareMethods.GetSubGameObjectBySubName(obj.transform.parent.gameObject,
                    "Furniture01") != null)
            {
                obj = ShareMethods.GetSubGameObjectBySubName(obj.transform.parent.gameObject, "Furniture01");
            }

            if (productParms != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  1");
                //修改桂造尼 白色 
                if (productParms.proSort == ProduceSortList.defaultGuiZaoNiChanPin ||
                    productParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                {
                    if (productParms.ModelList != null && productParms.ModelList.Count > 0 &&
                        productParms.ModelList[0].ModelMakeUPList != null &&
                        productParms.ModelList[0].ModelMakeUPList[0] != null)
                    {
                        ProductModelTextures _mPmt = productParms.ModelList[0].ModelMakeUPList[0];
                        // The new material replaces the one that was just textured; its main
                        // texture is set again only when the first make-up URL is cached.
                        obj.GetComponent<Renderer>().material =
                            new Material(Shader.Find("Bumped Diffuse"));
                        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(_mPmt.ImageU3DUrl))
                        {
                            Texture2D temp = ShareMethods.shareMethods.textureAssetDic[_mPmt.ImageU3DUrl];
                            obj.GetComponent<Renderer>().material.mainTexture = temp;
                        }

                        // The product record is found by the name of obj's grandparent.
                        if (obj.transform.parent != null && obj.transform.parent.parent != null)
                        {
                            RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(obj.transform.parent.parent
                                .gameObject.name);
                            //改变颜色

                            if (_roomProDto != null && _roomProDto.guiZaoNiSuCaiColor !=null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks _roomProDto.guiZaoNiSuCaiColor = " + _roomProDto.guiZaoNiSuCaiColor);
                                // guiZaoNiSuCaiColor is "r_g_b" on a 0 to 255 scale; for example,
                                // "255_0_128" gives (1, 0, 0.502).
                                string[] guiZaoNiSuCaiColors = _roomProDto.guiZaoNiSuCaiColor.Split('_');
                                obj.GetComponent<Renderer>().material.color = new Color(float.Parse(guiZaoNiSuCaiColors[0]) / 255f, float.Parse(guiZaoNiSuCaiColors[1]) / 255f, float.Parse(guiZaoNiSuCaiColors[2]) / 255f);
                            }

                            if (_mPmt.NormalU3DUrl != null &&
                                ShareMethods.shareMethods.textureAssetDic.ContainsKey(_mPmt
                                    .NormalU3DUrl))
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks moderTex.NormalU3DUrl  = " + _mPmt.NormalU3DUrl);
                                Texture2D temp = ShareMethods.shareMethods
                                    .textureAssetDic[_mPmt.NormalU3DUrl];
                                obj.GetComponent<Renderer>().material.SetTexture("_BumpMap", temp);
                            }

                            //设置尺寸 

                            if (_roomProDto != null && _roomProDto.realSize != null && _roomProDto.originalSize != null)
                            {
                                //大小长方体 
                                var realSize = _roomProDto.realSize.Split('_');
                                // realSize and originalSize are both three parts joined by '_'. A
                                // realSize without three parts is replaced by originalSize in the
                                // record itself. The ratios are real over original for each part;
                                // for example, 1200_800_600 over 600_800_300 gives 2, 1 and 2.
                                if (realSize.Length != 3)
                                {
                                     _roomProDto.realSize =  _roomProDto.originalSize;
                                     realSize = _roomProDto.realSize.Split('_');
                                }

                                var originalSize = _roomProDto.originalSize.Split('_');
                                var width = float.Parse(realSize[0])/float.Parse(originalSize[0]);
                                var height = float.Parse(realSize[1])/float.Parse(originalSize[1]);
                                var length = float.Parse(realSize[2])/float.Parse(originalSize[2]);

                                if (productParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  2");
                                    // For GuiZaoNiSuCai the display type picks the tiling: 0
                                    // scales the main texture and normal map by the width and
                                    // length ratios, 1 uses (1, 1), and any other value leaves the
                                    // tiling unchanged.
                                    var displayType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(_roomProDto.productID);

                                    if (displayType == 0)
                                    {
                                        obj.GetComponent<Renderer>().material.mainTextureScale =
                                        new Vector2(width, length);
                                        //实素材 的法线信息.
                                        obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(width, length));
                                    }
                                    else if (displayType == 1)
                                    {
                                        obj.GetComponent<Renderer>().material.mainTextureScale =
                                        new Vector2(1f, 1f);
                                        //实素材 的法线信息.
                                        obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1f, 1f));
                                    }
                                    
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  3");
                                    //判断物体是否为贴墙产品 贴墙产品长宽的 UV 需要与墙面相匹配
                                    if (obj.transform.parent!=null && obj.transform.parent.parent!=null)
                                    {
                                        // For GuiZaoNiChanPin, the product named by the
                                        // grandparent's name up to its first '_' and that
                                        // product's wall decide the tiling. When
                                        // checkGuiZaoNiShangPinPuMan is true, a wall with any
                                        // non-deleted door, window or hole uses puManGuiZaoNiScale
                                        // on both axes; otherwise the real width and length are
                                        // divided by 1000, so 2400 gives 2.4.
                                        RoomProductDto _roomProDto2 = ShareMethods.GetProductDataByGUID(obj.transform.parent.parent.gameObject.name.Split('_')[0]);
                                        RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto2.wallGUID);
                                        if(ShareMethods.shareMethods.checkGuiZaoNiShangPinPuMan(_wallDto,_roomProDto2))
                                        {
                                            // Doors are checked first; windows and then holes are
                                            // scanned only while nothing has been found.
                                            bool hasDoorOrWindowOrHole = false;
                                            if (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count>0)
                                            {
                                                foreach (RoomWallDoorDto dtoLocal in _wallDto.WallDoorList)
                                                {
                                                    if (dtoLocal!=null && dtoLocal.DeleteStatus!=1)
                                                    {
                                                        hasDoorOrWindowOrHole = true;
                                                    }
                                                }
                                            }
                                            if (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count > 0 && !hasDoorOrWindowOrHole)
                                            {
                                                foreach (RoomWallWindowDto dtoLocal in _wallDto.WallWindowList)
                                                {
                                                    if (dtoLocal != null && dtoLocal.DeleteStatus != 1)
                                                    {
                                                        hasDoorOrWindowOrHole = true;
                                                    }
                                                }
                                            }
                                            if (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count > 0 && !hasDoorOrWindowOrHole)
                                            {
                                                foreach (RoomWallHoleDto dtoLocal in _wallDto.WallHoleList)
                                                {
                                                    if (dtoLocal != null && dtoLocal.DeleteStatus != 1)
                                                    {
                                                        hasDoorOrWindowOrHole = true;
                                                    }
                                                }
                                            }
                                            if (hasDoorOrWindowOrHole)
                                            {
                                                width = ShareMethods.shareMethods.puManGuiZaoNiScale;
                                                length = ShareMethods.shareMethods.puManGuiZaoNiScale;
                                            }
                                            else
                                            {
                                                width = float.Parse(realSize[0])/1000f ;
                                                length = float.Parse(realSize[2])/1000f ;

                                            }
                                        }
                                    }
                                    obj.GetComponent<Renderer>().material.mainTextureScale =
                                        new Vector2(width, length);
                                    //实素材 的法线信息.
                                    obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(width, length));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Other product sorts get the texture set again, and opaque materials turn
                    // white.
                    ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  4");
                    obj.GetComponent<Renderer>().material.mainTexture = texture;
                    if (obj.GetComponent<Renderer>().material.HasProperty("_Color") &&
                        obj.GetComponent<Renderer>().material.color.a >=
                        1)
                    {
                        obj.GetComponent<Renderer>().material.color = Color.white;
                    }
                }
            }
            else
            {
                // Without product data, the same plain path is used: texture set again, and white
                // when opaque.
                ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  5");
                obj.GetComponent<Renderer>().material.mainTexture = texture;
                if (obj.GetComponent<Renderer>().material.HasProperty("_Color") &&
                    obj.GetComponent<Renderer>().material.color.a >=
                    1)
                {
                    obj.GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("DownLoadMainTextureCallBacks  end");
    }

    #endregion
}
