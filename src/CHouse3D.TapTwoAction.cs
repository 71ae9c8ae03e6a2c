/*
 * Handles a double tap in the 3D view. It works out which scene object was hit and tells the host
 * UI layer which edit menu to show for it. The hit object's tag, and for some tags the segments of
 * its name, select a branch. Each branch looks up the matching data record through ShareMethods,
 * then sends either a JSON-serialized DTO or an underscore-joined string to CSencesController. On
 * PC and Android the tap position, normalized to the screen, is added so the menu can open there.
 * Branches also record the selection in currentChooseProduct and DrawWallSizeInfo.current, and
 * pass door, window and hole taps to myTapTwoAction_Door, _Win and _Hole.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Newtonsoft.Json;
using static DrawWallSizeInfo;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Entry point for a 3D double tap. hitGObj may be null; the object under the current pointer
    /// is then found by raycast. If that also finds nothing, only the begin and end log calls run.
    /// Several guard returns inside leave early and skip the closing log call and the drag reset.
    /// </summary>
    public void myTapTwoAction(GameObject hitGObj)
    {
        // On device types other than PC and Android the 3D drag arrow is cleared first. This runs
        // before the UGUI check, so the arrow is removed even when the tap lands on a UI element
        // and the method returns at once.
        if (ShareMethods.curDeviceType != MyDeviceType.PC && ShareMethods.curDeviceType != MyDeviceType.Android)
        {
            ShareMethods.shareMethods.clear3DDragArrow();
        }
        // A tap over a UGUI element belongs to the 2D interface, so no 3D selection work is done
        // for it.
        if (PanelManger.IsClickOnUGUI)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin");
        if (hitGObj == null)
        {
            Vector3 moveV3 = Vector3.zero;
            // The lookup reads Input.mousePosition, so the target comes from where the pointer is
            // now. The move vector it fills is not read afterwards.
            OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitGObj, out moveV3);
        }
        if (hitGObj != null)
        {
            // Any hit that is neither Furniture nor the drag arrow ends the current wall-size
            // choose mode first. Objects tagged as default doors, yakou or windows also pass
            // through here, even when the check below treats them as furniture because
            // ProviderType is 1.
            if ((!hitGObj.CompareTag("Furniture")) && (!hitGObj.transform.CompareTag("3DDragArrow")))
            {
                DrawWallSizeInfo.current.OnTapChooseEnd();
            }
            /// Android
            float click3DPointX = 0;
            // Both values stay 0 on devices other than PC and Android. On those two devices they
            // hold the tap position normalized to 0..1.
            float click3DPointY = 0;
            if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                click3DPointX = Input.mousePosition.x / Screen.width;
                // Subtracting from Screen.height flips Unity's bottom-left mouse origin to a
                // top-left origin. Example: the mouse at (480, 270) on a 1920×1080 screen gives X
                // = 480/1920 = 0.25 and Y = (1080 − 270)/1080 = 0.75.
                click3DPointY = (Screen.height - Input.mousePosition.y) / Screen.height;
            }
            // This branch takes objects tagged Furniture. It also takes objects with the default
            // door, yakou and window tags, but only when the program data's ProviderType is 1.
            // With any other ProviderType those tags fall through to the later tag checks.
            if (hitGObj.CompareTag("Furniture") ||
               (ShareMethods.currentProgramData.ProviderType == 1 && (hitGObj.CompareTag("3DDefaultDoorTag") ||
               hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag"))))
            {
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture");
                // The iOS-style UI is closed with code "3" only when all three conditions hold:
                // cloud rendering is off, ceiling-partition drawing is off, and the device is
                // iPad, Windows or MacOS.
                if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }
                }
                GameObject realFurniturObj = null;
                FurnitureInfo3D furnitureInfo = null;
                // A name whose second underscore-separated segment, lowercased, contains
                // yaoxianfenqu is redirected to the furniture it belongs to. The hit object's
                // FurnitureInfo3D gives parentWall, and the real target is the sub-object named
                // Furniture_XNT under that wall's first child. Example: "Abc_YaoXianFenQu_2"
                // splits to ["abc", "yaoxianfenqu", "2"] and matches. "Abc" alone has one segment
                // and fails the length test.
                if (hitGObj.name.ToLower().Split('_').Length >= 2 && hitGObj.name.ToLower().Split('_')[1].Contains("yaoxianfenqu"))
                {
                    GameObject canshiGObj = null;
                    canshiGObj = hitGObj;
                    furnitureInfo = canshiGObj.GetComponent<FurnitureInfo3D>();
                    canshiGObj = furnitureInfo.parentWall;
                    GameObject wallYaoXian = canshiGObj.transform.GetChild(0).gameObject;
                    realFurniturObj = ShareMethods.GetSubGameObjectBySubName(canshiGObj.transform.GetChild(0).transform.gameObject, "Furniture_XNT");
                    furnitureInfo = realFurniturObj.GetComponent<FurnitureInfo3D>();
                }
                else
                {
                    realFurniturObj = hitGObj;
                    furnitureInfo = realFurniturObj.GetComponent<FurnitureInfo3D>();
                }
                // If either lookup fails the method returns here. That also skips
                // CancelDragEnabled_False and the closing log line.
                if (furnitureInfo == null || realFurniturObj == null)
                    return;
                // product is found by the GUID stored on the FurnitureInfo3D and can be null. The
                // menu position below is attached only when it is not null.
                RoomProductDto product = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
                if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    if (product != null)
                    {
                        product.MenuLocation = new ShowMenuControllerPointDto();
                        Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                        product.MenuLocation.X = click3DPointX;
                        product.MenuLocation.Y = click3DPointY;
                    }
                }
                // ShowMatSameAs runs before any branch is chosen and receives product even when
                // the lookup returned null.
                ShowMatSameAs(product);
                // Products accepted by CheckRoomProductIsSolriRel skip the myType dispatch. The
                // whole product, including any MenuLocation set above, is serialized and sent as a
                // SolriRel event.
                bool isSolriRel = ShareMethods.shareMethods.CheckRoomProductIsSolriRel(product);
                if (isSolriRel)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture SolriRel 双击拼花");
                    // currentChooseProduct is the shared selection that follow-up edit calls act
                    // on. It takes the furniture object held by FurnitureInfo3D here, not the
                    // collider that was hit.
                    currentChooseProduct = furnitureInfo.furniture;
                    ShareMethods.cornerObj = null;
                    string message = JsonConvert.SerializeObject(product);
                    CSencesController.Instance.fnUserClickSolriRelEvent3D(message);
                }
                else
                {
                    // myType picks the handler: 0 is an ordinary product dispatched by product
                    // sort, 2 goes to the window handler, 1 to the door handler and 3 to the hole
                    // handler. Any other value sends no event.
                    if (furnitureInfo.myType == 0)
                    {
                        // Only the myType 0 path needs a product record. Without one it returns,
                        // skipping the drag reset and the closing log.
                        if (product == null)
                            return;
                        // Product parameters are fetched from CSencesController once and cached on
                        // the FurnitureInfo3D. Later double taps on the same object reuse dtoParms
                        // without another fetch.
                        if (furnitureInfo.dtoParms == null)
                        {
                            furnitureInfo.dtoParms = CSencesController.Instance.fnGetProducts(product.productID);
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + furnitureInfo.dtoParms.proSort.ToString() + ",product.productID is:" + product.productID);
                        currentChooseProduct = furnitureInfo.furniture;
                        ShareMethods.cornerObj = null;
                        // ShowReplaceBtn starts false. Only the cases below that set it turn it
                        // on, so sorts that leave it alone send false.
                        product.ShowReplaceBtn = false;
                        // The product sort decides which menu event is sent. The GuiZaoNi sorts
                        // have their own handlers, the wall decor sorts share one event, the
                        // ceiling sorts have theirs, and ZaoXinQiang builds a sized ChangeType.
                        // Every other sort goes through the general default case.
                        switch (furnitureInfo.dtoParms.proSort)
                        {
                            case ProduceSortList.defaultGuiZaoNiChanPin:
                                /// 橱柜&柜子
                                TwoClickGuiZaoNiShangPin(product);
                                break;
                            case ProduceSortList.defaultGuiZaoNiSuCai:
                                TwoClickGuiZaoNiSuCai(product);
                                break;
                            case ProduceSortList.defaultWallDengID: //墙上灯
                            case ProduceSortList.default3DWallParentID: //壁挂
                            case ProduceSortList.defaultGuaHuaID: //画
                            case ProduceSortList.defaultChuangLianID: //床帘
                            case ProduceSortList.defaultShiGaoXian: //石膏线
                                // The five sorts in this group share one JSON event. All except
                                // defaultShiGaoXian turn on the replace button before the product
                                // is serialized.
                                if (furnitureInfo.dtoParms.proSort != ProduceSortList.defaultShiGaoXian)
                                {
                                    product.ShowReplaceBtn = true;
                                }
                               
                                // product is serialized after the flag is set, so the sent JSON
                                // carries ShowReplaceBtn true for the four sorts other than
                                // defaultShiGaoXian.
                                string message = JsonConvert.SerializeObject(product);
                                CSencesController.Instance.fnUserChickEventWallDecor3D(message);
                                break;
                            case ProduceSortList.defaultDiaoDing:
                                // Ceiling sorts turn the replace button on before handing off, so
                                // TwoClickDiaoDing and TwoClickXiDingDeng receive product with
                                // ShowReplaceBtn already true.
                                product.ShowReplaceBtn = true;
                                TwoClickDiaoDing(product);
                                break;
                            case ProduceSortList.defaultDiaoDengID: //吊灯  吸顶灯
                            case ProduceSortList.defaultXiDingDengID:
                                product.ShowReplaceBtn = true;
                                TwoClickXiDingDeng(product);
                                break;
                            case ProduceSortList.defaultZaoXinQiang:
                                // ZaoXinQiang products send a ChangeType instead of the product
                                // itself. It carries the size, mini-version flag and mirror value
                                // read from the product, plus the menu position on PC and Android.
                                ChangeType changeType = new ChangeType();
                                if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    changeType.MenuLocation = new ShowMenuControllerPointDto();
                                    Debug.Log("TwoClickDiaoDing Input.mousePosition = " + Input.mousePosition.ToString());
                                    changeType.MenuLocation.X = click3DPointX;
                                    changeType.MenuLocation.Y = click3DPointY;
                                }
                                changeType.methodType = "";
                                changeType.paramsAry.productID = product.productID;

                                // realSize must hold at least three underscore-separated numbers
                                // in the order width_length_height; note that the first segment
                                // feeds width and the second feeds length. Example: "600_1200_300"
                                // gives width 600, length 1200 and height 300.
                                changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(product.realSize.Split('_')[1]);
                                changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(product.realSize.Split('_')[0]);
                                changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(product.realSize.Split('_')[2]);
                                changeType.paramsAry.isMiniVersion = product.isMiniVersion;
                                changeType.paramsAry.MirrorValue = product.FlipStatus;
                                // Only categoryID 22300 and 22290 are marked editable. Every other
                                // category is not editable and instead gets the replace button,
                                // set on both the product and the ChangeType parameters.
                                if (product.categoryID == 22300 || product.categoryID == 22290)
                                {
                                    changeType.paramsAry.isCanEdit = true;
                                }
                                else
                                {
                                    product.ShowReplaceBtn = true;
                                    changeType.paramsAry.ShowReplaceBtn= true;
                                    changeType.paramsAry.isCanEdit = false;
                                }

                                // Only the ChangeType is serialized here, so the ShowReplaceBtn
                                // value set on product in this case is not part of the message;
                                // the receiver sees it through paramsAry.
                                string message1 = JsonConvert.SerializeObject(changeType);
                                CSencesController.Instance.fnUserChickEventSculpture3D(message1);
                                /// 雕塑
                                break;
                            default:
                                // The general case finds the product's groups and builds a
                                // DoubleClickProduct around product. It then takes one of three
                                // outcomes: a group event, a floor-mark or beam hand-off, or a
                                // single product or material event.
                                HouseGroupProduct group0 = null;
                                HouseGroupProduct group1 = null;
                                // group1 is the level-1 group that contains the product. When it
                                // is non-null the tap is reported for that whole group below.
                                GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out group0, out group1);
                                DoubleClickProduct doubleClickProduct = new DoubleClickProduct();
                                doubleClickProduct.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
                                // RoomProduct is taken from product after MenuLocation is set but
                                // before the ShowReplaceBtn changes below. Those changes are
                                // therefore written to both objects, since either may be the one
                                // serialized.
                                doubleClickProduct.RoomProduct = product.Clone();
                                doubleClickProduct.isGroup = 0;
                                if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    // product is non-null here because of the return above. Its
                                    // MenuLocation was filled at the top of the furniture branch,
                                    // and the same position object is reused.
                                    doubleClickProduct.MenuLocation = product.MenuLocation;
                                }
                                double productRadian = 0;
                                // Type classifies the product: 1 when isproAroundProdut accepts
                                // it, 2 when isAroundProductByData accepts it, and 0 otherwise.
                                // For Type 2 the radian output is stored in AroundRadian. The
                                // first check wins, so a product accepted by both gets Type 1 and
                                // AroundRadian is not set.
                                if (ShareMethods.shareMethods.isproAroundProdut(product))
                                {
                                    doubleClickProduct.Type = 1;
                                }
                                else if (ShareMethods.shareMethods.isAroundProductByData(product, out productRadian))
                                {
                                    doubleClickProduct.AroundRadian = productRadian;

                                    doubleClickProduct.Type = 2;
                                }
                                else
                                {
                                    doubleClickProduct.Type = 0;
                                }
                                RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(doubleClickProduct.RoomProduct.RoomDtoGuid);
                                // roomHeight is the room height from returnRoomHeight, scaled by
                                // exceptNum and the program's Scale. The room is found through the
                                // RoomProduct's RoomDtoGuid.
                                doubleClickProduct.roomHeight = (ShareMethods.returnRoomHeight(roomDto)
                                        * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale);


                                // A grouped product sends the group event and leaves the switch
                                // with break. The floor-mark, beam and material handling below is
                                // then skipped for it.
                                if (group1 != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");//成组
                                    // The group's floor margin is sent multiplied by ten, so a
                                    // marginFloor of 5 is sent as 50.
                                    doubleClickProduct.GroupMarginFloor = group1.marginFloor * 10;
                                    doubleClickProduct.FlipStatus = group1.FlipStatus;
                                    doubleClickProduct.ChairArraymsg = group1.ChairArraymsg;
                                    doubleClickProduct.isGroup = 1;
                                    // isFavoriteGroup is a string flag. It is "1" when the group
                                    // has a non-empty FavoriteGroupGUID, and "0" when that value
                                    // is null or empty.
                                    if (group1.FavoriteGroupGUID != null && group1.FavoriteGroupGUID != "")
                                    {
                                        doubleClickProduct.FavoriteGroupGUID = group1.FavoriteGroupGUID;
                                        doubleClickProduct.isFavoriteGroup = "1";
                                    }
                                    else
                                    {
                                        doubleClickProduct.isFavoriteGroup = "0";
                                    }

                                    Vector2 groupNodePosition = Vector2.zero;
                                    // The group's node in the 2D plan supplies its local X and Y;
                                    // if no node is found the zero vector is used.
                                    // setLastCopyGUIDAndV2 then records the group GUID together
                                    // with that position.
                                    GameObject selectNodeObj = GroupController.Instance.getGroupNodeObjIn2D(group1.GUID);
                                    if (selectNodeObj != null)
                                    {
                                        groupNodePosition = new Vector2(selectNodeObj.transform.localPosition.x, selectNodeObj.transform.localPosition.y);
                                    }
                                    ChangeProduct.Instance.setLastCopyGUIDAndV2(group1.GUID, groupNodePosition);

                                    string clickMessage = JsonConvert.SerializeObject(doubleClickProduct);
                                    CSencesController.Instance.fnUserChickEvent3D(clickMessage);
                                    // The hit object is recorded as DrawWallSizeInfo's current
                                    // object and XNT for a grouped tap only on iPad.
                                    if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                                    {
                                        DrawWallSizeInfo.current.currentObj = hitGObj;
                                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                                    }
                                    break;
                                }
                                // Both lookups use the furniture GUID. A floor mark takes
                                // precedence over a beam, and the object is treated as a plain
                                // product only when neither exists.
                                RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(furnitureInfo.myProGUID);
                                Beam beam = AccurateDrawShareMathods.current.GetBeamDataByGUID(furnitureInfo.myProGUID);
                                if (roomFloorMark != null)
                                {
                                    // A floor mark of type Pillar is passed on only when
                                    // product.gUID is null. Floor marks of any other type are
                                    // passed on directly. A Pillar mark on a product with a GUID
                                    // sends nothing.
                                    if (roomFloorMark.RoomFloorMarkType != RoomFloorMarkType.Pillar || product.gUID == null)
                                    {
                                        AccurateDrawRoom.current.doubleTapFloorMark(roomFloorMark);
                                    }
                                    
                                }
                                else if (beam != null)
                                {
                                    // Beams go to AccurateDrawRoom's own double-tap handler
                                    // instead of sending a product event.
                                    AccurateDrawRoom.current.doubleTapBeam(beam);
                                }
                                else
                                {
                                    // Every sort except defaultLiang and defaultZhuZi gets the
                                    // replace button, on both the RoomProduct and the original
                                    // product.
                                    if (furnitureInfo.dtoParms.proSort != ProduceSortList.defaultLiang && furnitureInfo.dtoParms.proSort != ProduceSortList.defaultZhuZi)
                                    {
                                        doubleClickProduct.RoomProduct.ShowReplaceBtn = true;
                                        product.ShowReplaceBtn = true;
                                    }
                                    // Material products send the product itself, with a canDelete
                                    // flag from getTapProCanDelete. Other products send the
                                    // DoubleClickProduct with that flag and record the hit object
                                    // in DrawWallSizeInfo as current object and XNT.
                                    if (furnitureInfo.dtoParms.IsMaterial)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");//素材
                                        product.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furnitureInfo.dtoParms.proSort);
                                        string clickMessage = JsonConvert.SerializeObject(product);
                                        CSencesController.Instance.fnUserChickEventSucai3D(clickMessage);
                                    }
                                    else
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");//不是素材
                                        doubleClickProduct.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furnitureInfo.dtoParms.proSort);
                                        string clickMessage = JsonConvert.SerializeObject(doubleClickProduct);
                                        CSencesController.Instance.fnUserChickEvent3D(clickMessage);
                                        DrawWallSizeInfo.current.currentObj = hitGObj;
                                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                                    }
                                }
                                break;
                        }
                    }
                    else if (furnitureInfo.myType == 2)
                    {
                        myTapTwoAction_Win(furnitureInfo, hitGObj);
                    }
                    else if (furnitureInfo.myType == 1)
                    {
                        myTapTwoAction_Door(furnitureInfo, hitGObj);
                    }
                    else if (furnitureInfo.myType == 3)
                    {
                        myTapTwoAction_Hole(furnitureInfo, hitGObj);
                    }
                }

                // Every furniture-branch path that did not return early ends here; on iOS and
                // Android builds the drag state is then switched off through
                // CancelDragEnabled_False.
                if (ShareMethods.isIOSandAndroid())
                {
                    CancelDragEnabled_False();
                }
            }
            //自定义图片
            else if (hitGObj != null && hitGObj.CompareTag("CustomImage"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin CustomImage");
                if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    // Unlike the furniture branch, the iOS UI close call here does not check the
                    // device type; it checks only cloud rendering and ceiling drawing.
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
                GameObject hitObj = hitGObj;
                currentChooseProduct = hitObj;

                // The custom image record is found by treating the hit object's name as its GUID.
                // It is then opened through TwoClickCustomImage with mode 1.
                HouseUsedCustomImage usedCustomImage = ShareMethods.GetUserCustomImageDataByGUID(hitObj.name);
                TwoClickCustomImage(usedCustomImage, 1);
            }
            else
            {
                if (hitGObj != null)
                {
                    if ((hitGObj.CompareTag("TiJiaoXian")) || (hitGObj.CompareTag("DingXian")))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin TiJiaoXian DingXian");
                        // The hit line is kept in curTiJiaoXianAndDingXian for the follow-up edit.
                        curTiJiaoXianAndDingXian = hitGObj;
                        if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                        {
                            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                        }
                        // Hit TiJiaoXian and DingXian objects are named with the wall GUID first
                        // and the wall side second; the side is compared lowercased. Example:
                        // "w1_B_x" gives wall w1 and side b, so the B-side height and ID are used.
                        string wallGUID = hitGObj.name.Split('_')[0];
                        string wallABType = hitGObj.name.Split('_')[1];
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        int typeHeight = 0;
                        string typeID = "";
                        string btnTypeStr = "";
                        // If the side segment is neither a nor b, typeID and btnTypeStr stay empty
                        // and typeHeight stays 0. The message is still sent with those values.
                        if (wallDto != null)
                        {
                            if (wallABType.ToLower() == "a")
                            {
                                if (hitGObj.CompareTag("TiJiaoXian"))
                                {
                                    btnTypeStr = "tijiaoxian";
                                    typeHeight = wallDto.WallMeshATiJiaoXianHeight;
                                    typeID = wallDto.WallMeshATiJiaoXianID;
                                }
                                else if (hitGObj.CompareTag("DingXian"))
                                {
                                    btnTypeStr = "dingxian";
                                    typeHeight = wallDto.WallMeshADingXianHeight;
                                    typeID = wallDto.WallMeshADingXianID;
                                }
                            }
                            else if (wallABType.ToLower() == "b")
                            {
                                if (hitGObj.CompareTag("TiJiaoXian"))
                                {
                                    btnTypeStr = "tijiaoxian";
                                    typeHeight = wallDto.WallMeshBTiJiaoXianHeight;
                                    typeID = wallDto.WallMeshBTiJiaoXianID;
                                }
                                else if (hitGObj.CompareTag("DingXian"))
                                {
                                    btnTypeStr = "dingxian";
                                    typeHeight = wallDto.WallMeshBDingXianHeight;
                                    typeID = wallDto.WallMeshBDingXianID;
                                }
                            }
                            /// Android 
                            if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                            {
                                // The message layout is typeID_height_kind, with _x_y added on PC
                                // and Android, and the height multiplied by ten. Example: ID 12,
                                // height 8, a TiJiaoXian tap at (0.25, 0.75) gives
                                // "12_80_tijiaoxian_0.25_0.75".
                                CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(typeID + "_" + (typeHeight * 10) + "_" + btnTypeStr + "_" + click3DPointX + "_" + click3DPointY);
                            }
                            else
                            {
                                CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(typeID + "_" + (typeHeight * 10) + "_" + btnTypeStr);
                            }
                        }
                        else
                        {
                            // When no wall matches the first name segment, the line is looked up
                            // as a product's. The first product whose lowercased GUID appears
                            // anywhere in the lowercased object name is used. Its zhuZi line ID
                            // and height are sent, with the product GUID in place of the kind
                            // word. If no product matches, nothing is sent.
                            foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                if (hitGObj.name.ToLower().Contains(product.gUID.ToLower()))
                                {
                                    if (hitGObj.CompareTag("TiJiaoXian"))
                                    {
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(product.zhuZiTiJiaoXianID
                                                                                          + "_" + (product.zhuZiTiJiaoXianHeight * 10)
                                                                                          + "_" + product.gUID + "_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(product.zhuZiTiJiaoXianID
                                                                                 + "_" + (product.zhuZiTiJiaoXianHeight * 10)
                                                                                 + "_" + product.gUID);
                                        }
                                    }
                                    else if (hitGObj.CompareTag("DingXian"))
                                    {
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(product.zhuZiDingXianID
                                                                                          + "_" + (product.zhuZiDingXianHeight * 10)
                                                                                          + "_" + product.gUID + "_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(product.zhuZiDingXianID
                                                                                + "_" + (product.zhuZiDingXianHeight * 10)
                                                                                + "_" + product.gUID);
                                        }

                                    }
                                    // break stops at the first matching product. A name containing
                                    // several product GUIDs uses whichever comes first in
                                    // RoomProductDtoList.
                                    break;
                                }
                            }
                        }
                    }
                    //天花
                    else if (hitGObj.CompareTag("Celling"))
                    {
                        // On iPad, MacOS and Windows a ceiling double tap opens ceiling-partition
                        // drawing. On PC and Android it opens the texture view for the room in
                        // ShareMethods.currentClickRoomGUID, not for a room derived from the hit
                        // object.
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Celling");
                            DrawCeilingPartition.current.setCeilingOpenDrawState(true);
                            CSencesController.Instance.fnDoubleCeilingPartition();
                        }
                        else if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                            if (roomDto != null)
                            {
                                int ceilingProID = 0;
                                // A ceiling texture ID that parses as an integer is sent as
                                // "600*600_1_<id>". An empty or non-numeric ID falls back to the
                                // fixed ceiling-paint keyword. A missing room sends nothing.
                                if (!string.IsNullOrEmpty(roomDto.ceilingTextureID) && int.TryParse(roomDto.ceilingTextureID, out ceilingProID))
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_" + ceilingProID + "_" + click3DPointX + "_" + click3DPointY);
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_" + ceilingProID);
                                    }
                                }
                                else
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_顶漆_" + click3DPointX + "_" + click3DPointY);
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_顶漆");
                                    }
                                }
                            }
                        }
                    }
                    //石膏线下面板
                    else if (hitGObj.CompareTag("SGXFloor"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin SGXFloor");
                        currentChooseProduct = hitGObj;
                        // The SGXFloor panel's product is found by using the hit object's
                        // grandparent name as its GUID. Texture size and product ID from its
                        // ProductFloor are then sent with the "_1_" marker. An object without a
                        // grandparent sends nothing.
                        if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                        {
                            RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(hitGObj.transform.parent.parent.name);
                            string texSize = roomProductDto.ProductFloor.TexSize;
                            if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                            {
                                CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + roomProductDto.ProductFloor.ProductID + "_" + click3DPointX + "_" + click3DPointY);
                            }
                            else
                            {
                                CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + roomProductDto.ProductFloor.ProductID);
                            }
                        }
                    }
                    //房间内墙
                    else if (hitGObj.CompareTag("Wall") && (!hitGObj.transform.name.Contains("_panding")))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Wall");
                        currentChooseProduct = hitGObj;
                        if (hitGObj.transform.parent != null)
                        {
                            RoomWallDto wall = ShareMethods.GetWallDataByGUID(hitGObj.transform.parent.name);
                            if (wall != null)
                            {

                                bool isNeedChangeWall = true;
                                // A door, window or hole sits in the wall, so the ray under the
                                // pointer is cast through every collider up to 10000 units. The
                                // first Furniture hit whose door, window or hole record belongs to
                                // this same wall takes the double tap instead of the wall.
                                // RaycastAll does not sort hits by distance, so the first match in
                                // array order wins.
                                Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
                                RaycastHit[] raycastHits = Physics.RaycastAll(ray, 10000);
                                foreach (var info in raycastHits)
                                {
                                    if (info.collider != null && info.collider.CompareTag("Furniture"))
                                    {
                                        FurnitureInfo3D furnitureInfo = info.transform.GetComponent<FurnitureInfo3D>();
                                        // Hits with myType 0 are skipped. Only objects with myType
                                        // above zero are checked for a door, window or hole
                                        // record.
                                        if (furnitureInfo != null && furnitureInfo.myType > 0)
                                        {
                                            if (furnitureInfo.GetMyDoorDto(false) != null && furnitureInfo.GetMyDoorDto(false).wallGUID == wall.gUID)
                                            {
                                                isNeedChangeWall = false;
                                                myTapTwoAction_Door(furnitureInfo, info.transform.gameObject);
                                                break;
                                            }
                                            else if (furnitureInfo.GetMyWinDto(false) != null && furnitureInfo.GetMyWinDto(false).wallGUID == wall.gUID)
                                            {
                                                isNeedChangeWall = false;
                                                myTapTwoAction_Win(furnitureInfo, info.transform.gameObject);
                                                break;
                                            }
                                            else if (furnitureInfo.GetMyHoleDto(false) != null && furnitureInfo.GetMyHoleDto(false).wallGUID == wall.gUID)
                                            {
                                                isNeedChangeWall = false;
                                                myTapTwoAction_Hole(furnitureInfo, info.transform.gameObject);
                                                break;
                                            }

                                        }
                                    }
                                }
                                // When no opening on this wall was found under the pointer, the
                                // wall's own texture is offered. Side A is used when the object
                                // name contains _A, otherwise side B.
                                if (isNeedChangeWall)
                                {
                                    string texSize = "";
                                    string ProductID = "";
                                    if (hitGObj.transform.name.Contains("_A"))
                                    {
                                        texSize = wall.WallMeshATex.TexSize;
                                        ProductID = wall.WallMeshATex.ProductID;
                                    }
                                    else
                                    {
                                        texSize = wall.WallMeshBTex.TexSize;
                                        ProductID = wall.WallMeshBTex.ProductID;
                                    }
                                    int wallProID = 0;
                                    // A numeric ProductID sends "<texSize>_1_<id>" and records the
                                    // wall as DrawWallSizeInfo's current object. A missing or
                                    // non-numeric ID sends the fixed wall-paint keyword, and does
                                    // so only on PC and Android.
                                    if (!string.IsNullOrEmpty(ProductID) && int.TryParse(ProductID, out wallProID))
                                    {
                                        DrawWallSizeInfo.current.currentObj = currentChooseProduct;
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + ProductID + "_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + ProductID);
                                        }
                                    }
                                    else
                                    {
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            DrawWallSizeInfo.current.currentObj = currentChooseProduct;
                                            if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                            {
                                                CSencesController.Instance.fnCiZhuanViewMessage("600*_1_墙漆_" + click3DPointX + "_" + click3DPointY);
                                            }
                                            else
                                            {
                                                CSencesController.Instance.fnCiZhuanViewMessage("600*_1_墙漆");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //房间地面
                    else if (hitGObj.CompareTag("Floor"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Floor");
                        currentChooseProduct = hitGObj.transform.gameObject;
                        // A floor object is named by its room GUID. The texture view opens only
                        // when the room has a floorTextureID longer than one character and a
                        // numeric FloorTex.ProductID. If the ID is long enough but not numeric,
                        // nothing is sent.
                        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(currentChooseProduct.name);//得到房间
                        if (room != null && room.floorTextureID != null && room.floorTextureID.Length > 1)
                        {
                            int floorProID = 0;
                            if (!string.IsNullOrEmpty(room.FloorTex.ProductID) && int.TryParse(room.FloorTex.ProductID, out floorProID))
                            {
                                DrawWallSizeInfo.current.currentObj = currentChooseProduct;
                                string texSize = room.FloorTex.TexSize;
                                if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + room.FloorTex.ProductID + "_" + click3DPointX + "_" + click3DPointY);
                                }
                                else
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + room.FloorTex.ProductID);
                                }
                            }
                        }
                        else if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该地面不支持修改", 0);
                        }
                        else if (room != null)
                        {
                            if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                            {
                                if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯_" + click3DPointX + "_" + click3DPointY);
                                }
                                else
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯");
                                }
                            }
                            else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                            {
                                int romeTypeCode = 0;
                                // A romeTypeCode that fails to parse leaves 0 and takes the
                                // default case. Example: "210" selects the first keyword, while
                                // "150" or "abc" selects the default keyword.
                                int.TryParse(room.romeTypeCode, out romeTypeCode);
                                switch (romeTypeCode)
                                {
                                    case 103:
                                    case 120:
                                    case 200:
                                    case 210:
                                    case 230:
                                    case 240:
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地砖_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地砖");
                                        }
                                        break;
                                    default:
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板");
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    else if (hitGObj.CompareTag("yaoxian"))
                    {//压线
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxian");
                        // A yaoxian line sends a ChangeType holding its room height, width, floor
                        // margin and texture product ID, plus the menu position on PC and Android.
                        ChangeType changeType = new ChangeType();
                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            changeType.MenuLocation = new ShowMenuControllerPointDto();
                            Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                            changeType.MenuLocation.X = click3DPointX;
                            changeType.MenuLocation.Y = click3DPointY;
                        }
                        // The yaoxian data is read from the FurnitureInfo3D on the hit object, so
                        // the object must carry one with a yaoXianDto.
                        YaoXianDto yaoXianDto = hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(yaoXianDto.RoomGUID);
                        // The room height uses the same scaling as the furniture roomHeight:
                        // returnRoomHeight times exceptNum times Scale.
                        changeType.paramsAry.RoomHeight = (ShareMethods.returnRoomHeight(roomDto)
                             * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale);
                        changeType.paramsAry.width = yaoXianDto.Width;
                        changeType.paramsAry.margin = yaoXianDto.MarginFloor;
                        changeType.paramsAry.productID = yaoXianDto.YaoXianTex.ProductID;
                        // isUseAllRoom is 1 only when the line belongs to a group that
                        // getGroupYaoXianDto returns with more than one entry. Example: a group of
                        // three lines gives 1. A group of one, or an empty group GUID, gives 0.
                        if (yaoXianDto.MyGroupGUID != null && yaoXianDto.MyGroupGUID != "")
                        {
                            var proList = ShareMethods.getGroupYaoXianDto(yaoXianDto.MyGroupGUID);
                            if (proList != null && proList.Count > 1)
                            {
                                changeType.paramsAry.isUseAllRoom = 1;
                            }
                            else
                            {
                                changeType.paramsAry.isUseAllRoom = 0;
                            }
                        }
                        else
                        {
                            changeType.paramsAry.isUseAllRoom = 0;
                        }
                        currentChooseProduct = hitGObj;
                        string message = JsonConvert.SerializeObject(changeType);
                        CSencesController.Instance.fnUserChickEventYaoXian3D(message);
                    }
                    //波打线
                    else if (hitGObj.CompareTag("boDaXian"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian");
                        currentChooseProduct = hitGObj;
                        // boDaXian sends the fixed code "0", with the tap position added on PC and
                        // Android.
                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            CSencesController.Instance.fnBoDaXianMessage("0" + "_" + click3DPointX + "_" + click3DPointY);
                        }
                        else
                        {
                            CSencesController.Instance.fnBoDaXianMessage("0");
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian end");
                    }
                    //波打线分区
                    else if (hitGObj.CompareTag("boDaXianFenQu"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXianFenQu");
                        currentChooseProduct = hitGObj;
                        // The flag stays true unless the boDaXianDto's FloorTex has a product ID
                        // that parses to a positive integer. Only then is the texture view sent,
                        // using the "_0_" marker rather than the "_1_" used for room floors and
                        // walls.
                        bool isShowZhunChengAndProductMessageCenter = true;
                        if (currentChooseProduct != null && currentChooseProduct.GetComponent<FurnitureInfo3D>() != null
                             && currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto != null)
                        {
                            BoDaXianDto boDaXianDto = currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
                            if (boDaXianDto.FloorTex != null && !string.IsNullOrEmpty(boDaXianDto.FloorTex.ProductID))
                            {
                                Products roomTopoductDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                                if (roomTopoductDto.proSort == ProduceSortList.defaultDiZhuanID)
                                {
                                    int proID = 0;
                                    int.TryParse(boDaXianDto.FloorTex.ProductID, out proID);
                                    if (proID > 0)
                                    {
                                        isShowZhunChengAndProductMessageCenter = false;
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID + "_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID);
                                        }
                                    }
                                }
                                else
                                {
                                    int proID = 0;
                                    int.TryParse(boDaXianDto.FloorTex.ProductID, out proID);
                                    if (proID > 0)
                                    {
                                        isShowZhunChengAndProductMessageCenter = false;
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID + "_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID);
                                        }
                                    }
                                }
                            }
                        }
                        // Without a usable texture, iPad, MacOS and Windows get the toast. PC and
                        // Android get a keyword chosen by UserCompanyRange. The second range here
                        // always sends the same floor keyword, with no room-type switch as there
                        // is for room floors.
                        if (isShowZhunChengAndProductMessageCenter)
                        {
                            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该地面不支持修改", 0);
                            }
                            else if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                            {
                                if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯_" + click3DPointX + "_" + click3DPointY);
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯");
                                    }
                                }
                                else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板_" + click3DPointX + "_" + click3DPointY);
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板");
                                    }
                                }
                            }
                        }
                    }
                    //压线分区
                    else if (hitGObj.CompareTag("yaoxianfenqu"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu");
                        // A yaoxianfenqu object whose parentWall is tagged Furniture is edited as
                        // that furniture. Otherwise it is treated as a wall strip with a texture
                        // of its own.
                        if (hitGObj.transform.GetComponent<FurnitureInfo3D>() != null)
                        {
                            if (hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall != null
                                && hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                            {
                                if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                                {
                                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                                }

                                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu 11");
                                GameObject canshiGObj = null;
                                FurnitureInfo3D furnitureInfo = null;
                                canshiGObj = hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall;
                                // GetComponentInChildren checks parentWall itself first and then
                                // its children. The FurnitureInfo3D used may therefore sit on
                                // parentWall or on a descendant.
                                furnitureInfo = canshiGObj.GetComponentInChildren<FurnitureInfo3D>();
                                if (furnitureInfo == null || canshiGObj == null)
                                    return;
                                RoomProductDto product = ShareMethods.GetProductDataByGUID(furnitureInfo.myProGUID);
                                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu 22");
                                // Without a product record this path returns, skipping the closing
                                // log like the other early returns.
                                if (product == null)
                                    return;
                                if (furnitureInfo.dtoParms == null)
                                {
                                    furnitureInfo.dtoParms = CSencesController.Instance.fnGetProducts(product.productID);
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + furnitureInfo.dtoParms.proSort.ToString() + ",product.productID is:" + product.productID);
                                currentChooseProduct = furnitureInfo.furniture;
                                ShareMethods.cornerObj = null;
                                HouseGroupProduct group0 = null;
                                HouseGroupProduct group1 = null;
                                GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out group0, out group1);
                                // This mirrors the default furniture case with some differences.
                                // The menu position is built directly from the tap point. The
                                // group event carries no floor margin, chair array or 2D node
                                // position. Type and AroundRadian are set only when the product is
                                // grouped.
                                DoubleClickProduct doubleClickProduct = new DoubleClickProduct();
                                if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    doubleClickProduct.MenuLocation = new ShowMenuControllerPointDto();
                                    Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                                    doubleClickProduct.MenuLocation.X = click3DPointX;
                                    doubleClickProduct.MenuLocation.Y = click3DPointY;
                                }
                                doubleClickProduct.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
                                doubleClickProduct.RoomProduct = product.Clone();
                                doubleClickProduct.isGroup = 0;

                                double productRadian = 0;
                                if (group1 != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");//成组
                                    doubleClickProduct.FlipStatus = group1.FlipStatus;
                                    doubleClickProduct.isGroup = 1;
                                    if (group1.FavoriteGroupGUID != null && group1.FavoriteGroupGUID != "")
                                    {
                                        doubleClickProduct.FavoriteGroupGUID = group1.FavoriteGroupGUID;
                                        doubleClickProduct.isFavoriteGroup = "1";
                                    }
                                    else
                                    {
                                        doubleClickProduct.isFavoriteGroup = "0";
                                    }
                                    if (ShareMethods.shareMethods.isproAroundProdut(product))
                                    {
                                        doubleClickProduct.Type = 1;
                                    }
                                    else if (ShareMethods.shareMethods.isAroundProductByData(product, out productRadian))
                                    {
                                        doubleClickProduct.AroundRadian = productRadian;

                                        doubleClickProduct.Type = 2;
                                    }
                                    else
                                    {
                                        doubleClickProduct.Type = 0;
                                    }
                                    string message = JsonConvert.SerializeObject(doubleClickProduct);
                                    CSencesController.Instance.fnUserChickEvent3D(message);

                                }
                                else
                                {
                                    // Ungrouped products follow the same floor-mark, beam,
                                    // material and product order as the default case above.
                                    RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(furnitureInfo.myProGUID);
                                    Beam beam = AccurateDrawShareMathods.current.GetBeamDataByGUID(furnitureInfo.myProGUID);
                                    if (roomFloorMark != null)
                                    {
                                        if (roomFloorMark.RoomFloorMarkType != RoomFloorMarkType.Pillar || product.gUID == null)
                                        {
                                            AccurateDrawRoom.current.doubleTapFloorMark(roomFloorMark);
                                        }
                                    }
                                    else if (beam != null)
                                    {
                                        AccurateDrawRoom.current.doubleTapBeam(beam);
                                    }
                                    else
                                    {
                                        if (furnitureInfo.dtoParms.proSort != ProduceSortList.defaultLiang && furnitureInfo.dtoParms.proSort != ProduceSortList.defaultZhuZi)
                                        {
                                            product.ShowReplaceBtn = true;
                                            doubleClickProduct.RoomProduct.ShowReplaceBtn = true;
                                        }
                                        if (furnitureInfo.dtoParms.IsMaterial)
                                        {
                                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");//素材
                                            product.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furnitureInfo.dtoParms.proSort);
                                            string message = JsonConvert.SerializeObject(product);
                                            CSencesController.Instance.fnUserChickEventSucai3D(message);
                                        }
                                        else
                                        {
                                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");//不是素材
                                            doubleClickProduct.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furnitureInfo.dtoParms.proSort);
                                            string message = JsonConvert.SerializeObject(doubleClickProduct);
                                            CSencesController.Instance.fnUserChickEvent3D(message);
                                            DrawWallSizeInfo.current.currentObj = hitGObj;
                                            DrawWallSizeInfo.current.currentXNT = hitGObj;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The wall is found by looking up the yaoxian record again by GUID
                                // and then its WallGUID. If either lookup fails, wall stays null,
                                // no opening on the ray can match, and the strip's texture is
                                // offered.
                                RoomWallDto wall = null;
                                if (hitGObj.GetComponent<FurnitureInfo3D>() != null
                                    && hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                                {
                                    YaoXianDto yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                                    if (yaoXianDto != null)
                                    {
                                        wall = ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID);
                                    }
                                }
                                bool isNeedChangeWall = true;
                                Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
                                RaycastHit[] raycastHits = Physics.RaycastAll(ray, 10000);
                                foreach (var info in raycastHits)
                                {
                                    if (info.collider != null && info.collider.CompareTag("Furniture"))
                                    {
                                        FurnitureInfo3D furnitureInfo = info.transform.GetComponent<FurnitureInfo3D>();
                                        if (furnitureInfo != null && furnitureInfo.myType > 0)
                                        {
                                            if (furnitureInfo.GetMyDoorDto(false) != null && wall != null && furnitureInfo.GetMyDoorDto(false).wallGUID == wall.gUID)
                                            {
                                                isNeedChangeWall = false;
                                                myTapTwoAction_Door(furnitureInfo, info.transform.gameObject);
                                                break;
                                            }
                                            else if (furnitureInfo.GetMyWinDto(false) != null && wall != null && furnitureInfo.GetMyWinDto(false).wallGUID == wall.gUID)
                                            {
                                                isNeedChangeWall = false;
                                                myTapTwoAction_Win(furnitureInfo, info.transform.gameObject);
                                                break;
                                            }
                                            else if (furnitureInfo.GetMyHoleDto(false) != null && wall != null && furnitureInfo.GetMyHoleDto(false).wallGUID == wall.gUID)
                                            {
                                                isNeedChangeWall = false;
                                                myTapTwoAction_Hole(furnitureInfo, info.transform.gameObject);
                                                break;
                                            }

                                        }
                                    }
                                }
                                if (isNeedChangeWall)
                                {
                                    currentChooseProduct = hitGObj;
                                    foreach (YaoXianDto yaoXianDto in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList)
                                    {
                                        if (yaoXianDto.WallTex.GUID == hitGObj.transform.name)
                                        {
                                            currentChooseProduct = hitGObj;
                                        }
                                    }
                                    // The texture data comes from the hit object's own yaoXianDto.
                                    // A positive numeric WallTex.ProductID sends
                                    // "<texSize>_0_<id>". Otherwise only PC and Android get the
                                    // paint keyword, placed after the texture size.
                                    YaoXianDto yaoxian = currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
                                    int wallProID = 0;
                                    if (!string.IsNullOrEmpty(yaoxian.WallTex.ProductID) && int.TryParse(yaoxian.WallTex.ProductID, out wallProID) && wallProID > 0)
                                    {
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(yaoxian.WallTex.TexSize + "_0_" + yaoxian.WallTex.ProductID + "_" + click3DPointX + "_" + click3DPointY);
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(yaoxian.WallTex.TexSize + "_0_" + yaoxian.WallTex.ProductID);
                                        }
                                    }
                                    else
                                    {
                                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(yaoxian.WallTex.TexSize + "_墙漆_" + click3DPointX + "_" + click3DPointY);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (hitGObj.transform.childCount >= 1 && hitGObj.transform.GetChild(0).name == "Cube")
                    {
                        DrawWallSizeInfo.current.LoadingBOX = hitGObj;
                        DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitGObj.name;
                        CSencesController.Instance.fnDeleteLoadingBoxMessage();
                    }
                    else if (hitGObj.CompareTag("CeilingPartitionFloor"))
                    {
                        // A ceiling-partition floor is recorded as the chosen ceiling object. It
                        // then sends a ChangeType with methodType "floor" and is marked chosen in
                        // DrawWallSizeInfo with mode 1.
                        DrawCeilingPartition.current.currentChooseCeilingObj = hitGObj.gameObject;
                        ChangeType changeType = new ChangeType();
                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            changeType.MenuLocation = new ShowMenuControllerPointDto();
                            Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                            changeType.MenuLocation.X = click3DPointX;
                            changeType.MenuLocation.Y = click3DPointY;
                        }
                        changeType.methodType = "floor";
                        string message1 = JsonConvert.SerializeObject(changeType);
                        CSencesController.Instance.fnDoubleCeilingPartitionModify(message1);
                        DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hitGObj, false);
                    }
                    else if (hitGObj.CompareTag("CeilingPartition"))
                    {
                        ChangeType changeType = new ChangeType();
                        if (ShareMethods.curDeviceType == MyDeviceType.PC || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            changeType.MenuLocation = new ShowMenuControllerPointDto();
                            Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                            changeType.MenuLocation.X = click3DPointX;
                            changeType.MenuLocation.Y = click3DPointY;
                        }
                        // The "bounds" methodType separates a partition edge from the "floor" case
                        // above; both end with the same OnTapChooseCeilingPartition call.
                        changeType.methodType = "bounds";
                        DrawCeilingPartition.current.currentChooseCeilingObj = hitGObj;
                        // The edge from the mesh's first two vertices, projected onto the XZ
                        // plane, gives an angle whose comparisons treat it as degrees in 0..360.
                        // Within 45 degrees of 0 or 180 the result is "0", otherwise "1". Example:
                        // 30, 200 and 320 give "0"; 90, 270 and exactly 45 or 135 give "1". The
                        // mesh needs at least two vertices.
                        Vector3 meshVec3_0 = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[0];
                        Vector3 meshVec3_1 = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[1];
                        float douSetZDouValue = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(meshVec3_0.x, meshVec3_0.z), new Vector2(meshVec3_1.x, meshVec3_1.z));
                        if (douSetZDouValue < 45 || (douSetZDouValue < 225 && douSetZDouValue > 135) || douSetZDouValue > 315)
                        {
                            changeType.paramsAry.changeType = "0";
                        }
                        else
                        {
                            changeType.paramsAry.changeType = "1";
                        }

                        string message1 = JsonConvert.SerializeObject(changeType);
                        CSencesController.Instance.fnDoubleCeilingPartitionModify(message1);
                        DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hitGObj, false);
                    }
                    else if (!hitGObj.transform.CompareTag("3DDragArrow"))
                    {
                        // Any other hit, apart from the drag arrow, is passed to OnDoubleTap3D
                        // with a zero point.
                        AccurateDrawShareMathods.current.OnDoubleTap3D(Vector3.zero);
                    }
                }
            }
        }
        // This closing log runs on every path except those that returned early.
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction end");
    }
}
