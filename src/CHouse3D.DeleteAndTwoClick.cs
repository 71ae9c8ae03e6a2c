/*
 * Handles edits triggered from the 3D scene: deleting the selected TiJiaoXian or DingXian strip,
 * building JSON payloads for CSencesController when a ceiling light, custom image or DiaoDing
 * product is double-clicked, toggling camera orbit, and deleting the chosen custom image.
 * DeleteTiJiaoXianAndDingXian reads the selected object's name to find its parent GUID and strip
 * type. It can record an undo entry first. It then clears the strip data and destroys scene
 * objects, either on a parent product or on the walls of the clicked room. Each TwoClick method
 * fills a ChangeType, serializes it with Newtonsoft.Json and hands the string to the controller.
 * The methods share the fields curTiJiaoXianAndDingXian, currentChooseProduct and
 * cloudRenderStatus, which are set elsewhere in this partial class.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 删除踢脚线和顶线
    /// </summary>
    public void DeleteTiJiaoXianAndDingXian(bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian start ");
        // With nothing selected, the method only writes its start and end log lines and changes
        // nothing.
        if (curTiJiaoXianAndDingXian != null)
        {
            // The selected name must have at least three '_'-separated parts, or the indexing
            // throws before anything is changed; for example "abc_1_tijiaoxian" gives parent GUID
            // "abc" and type "tijiaoxian".
            string parentObjName = curTiJiaoXianAndDingXian.name.Split('_')[0];
            string param = curTiJiaoXianAndDingXian.name.Split('_')[1];
            string type = curTiJiaoXianAndDingXian.name.Split('_')[2];

            // Both lookups use the same GUID; below, a null wall is read as meaning the parent is
            // a product.
            var parentWall = ShareMethods.GetWallDataByGUID(parentObjName);
            var parentProduct = ShareMethods.GetProductDataByGUID(parentObjName);

            // The undo entry is inserted before any ID is cleared or object destroyed, with the
            // wall and product data as they are found.
            if (IsRecord)
            {
                // A match on either the exact type part or a substring anywhere in the name
                // counts; "tijiaoxian" is tested first, so a name containing both records
                // ChangeTiJiaoXian, and a name containing neither records nothing.
                if (type.ToLower() == "tijiaoxian"
                   || curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian"))
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeTiJiaoXian, parentWall, parentProduct);
                }
                else if (type.ToLower() == "dingxian"
                    || curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian"))
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDingXian, parentWall, parentProduct);
                }
            }

            // If neither a wall nor a product is found, no data changes, but the selection is
            // still reset at the end.
            if (parentWall == null) // 父物体是产品
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 1 ");
                if (parentProduct != null)
                {
                    // In the product path the choice rests only on a substring of the full name,
                    // not on the parsed type part.
                    if (curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 2 ");
                        parentProduct.zhuZiTiJiaoXianID = null;
                        parentProduct.zhuZiTiJiaoXianHeight = 0;
                        // Unity's Destroy takes effect after the current frame, so childCount and
                        // the child indices stay stable while this loop runs.
                        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
                        {
                            if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                                continue;
                            var childxianboard = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                            // Matching is a case-insensitive substring test, so every child whose
                            // name contains the product GUID is removed, not just one.
                            if (childxianboard != null && childxianboard.name.ToLower().Contains(parentProduct.gUID.ToLower()))
                            {
                                GameObject.Destroy(childxianboard);
                            }

                        }
                    }
                    else if (curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 3 ");
                        // This mirrors the TiJiaoXian case with the DingXian fields and the
                        // dingxianParent children.
                        parentProduct.zhuZiDingXianID = null;
                        parentProduct.zhuZiDingXianHeight = 0;
                        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
                        {
                            if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                                continue;
                            var childxianboard = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                            if (childxianboard != null && childxianboard.name.ToLower().Contains(parentProduct.gUID.ToLower()))
                            {
                                GameObject.Destroy(childxianboard);
                            }
                        }
                    }
                }
            }
            else // 父物体是墙板
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 4 ");
                //这面墙属于当前房间
                RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

                // The loop never compares against parentObjName: every wall tied to the current
                // room loses its strip of the parsed type, not only the wall that was clicked.
                foreach (RoomWallDto curWallData in ShareMethods.currentProgramData.WallList)
                {
                    // Null walls and walls with DeleteStatus 1 are skipped, so their stored IDs
                    // are left untouched.
                    if (curWallData == null || curWallData.DeleteStatus == 1)
                        continue;

                    //找到当前GUID对应的墙
                    GameObject wallObj = ShareMethods.getWallObjectByGUID(curWallData.gUID);
                    // Walls without a scene object are skipped as well, which also keeps their
                    // data IDs.
                    if (wallObj == null) continue;
                    // A wall counts as part of the room if the room lists its GUID, or if either
                    // side's room GUID equals the room's GUID.
                    if (currentRoom.WallGUIDList.Contains(curWallData.gUID) ||
                        (!string.IsNullOrEmpty(curWallData.WallmeshARoomGuid) && curWallData.WallmeshARoomGuid == currentRoom.gUID) ||
                        (!string.IsNullOrEmpty(curWallData.WallmeshBRoomGuid) && curWallData.WallmeshBRoomGuid == currentRoom.gUID))
                    {
                        // With ProviderVersion 2 only side "a" is queried and only the A-side ID
                        // fields are cleared, while any B objects the lookup returns are destroyed
                        // too; other versions handle each side separately below.
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            GameObject wallObjTiJiaoXianA = null;
                            GameObject wallObjDingXianA = null;
                            GameObject wallObjHuanYuanMoA = null;
                            GameObject wallObjTiJiaoXianB = null;
                            GameObject wallObjDingXianB = null;
                            GameObject wallObjHuanYuanMoB = null;
                            // Any of the six out values may come back null, and each one is
                            // checked before use.
                            ShareMethods.GetWallTiJiaoXianAndDingXian(curWallData.gUID, "a", out wallObjTiJiaoXianA, out wallObjDingXianA, out wallObjTiJiaoXianB, out wallObjDingXianB, out wallObjHuanYuanMoA, out wallObjHuanYuanMoB);
                            // Here the type part must equal the word exactly, unlike the undo
                            // check; a name that matched only by substring records undo but leaves
                            // every wall as it is.
                            if (type.ToLower() == "tijiaoxian")
                            {
                                // Wall IDs are cleared to an empty string, while the product path
                                // sets its IDs to null.
                                curWallData.WallMeshATiJiaoXianID = "";

                                if (wallObjTiJiaoXianA != null)
                                {
                                    // The texture reference is dropped from the renderer's
                                    // material before the object is destroyed.
                                    if (wallObjTiJiaoXianA.GetComponent<Renderer>() != null && wallObjTiJiaoXianA.GetComponent<Renderer>().material != null)
                                    {
                                        wallObjTiJiaoXianA.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    GameObject.Destroy(wallObjTiJiaoXianA);
                                }
                                if (wallObjTiJiaoXianB != null)
                                {
                                    if (wallObjTiJiaoXianB.GetComponent<Renderer>() != null && wallObjTiJiaoXianB.GetComponent<Renderer>().material != null)
                                    {
                                        wallObjTiJiaoXianB.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    GameObject.Destroy(wallObjTiJiaoXianB);
                                }
                                // Deleting TiJiaoXian also removes HuanYuanMoA, and deleting
                                // DingXian removes HuanYuanMoB, so each HuanYuanMo object goes
                                // with one strip type.
                                if (wallObjHuanYuanMoA != null)
                                {
                                    if (wallObjHuanYuanMoA.GetComponent<Renderer>() != null && wallObjHuanYuanMoA.GetComponent<Renderer>().material != null)
                                    {
                                        wallObjHuanYuanMoA.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    GameObject.Destroy(wallObjHuanYuanMoA);
                                }
                            }
                            else if (type.ToLower() == "dingxian")
                            {
                                curWallData.WallMeshADingXianID = "";
                                if (wallObjDingXianA != null)
                                {
                                    if (wallObjDingXianA.GetComponent<Renderer>() != null && wallObjDingXianA.GetComponent<Renderer>().material != null)
                                    {
                                        wallObjDingXianA.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    GameObject.Destroy(wallObjDingXianA);
                                }
                                if (wallObjDingXianB != null)
                                {
                                    if (wallObjDingXianB.GetComponent<Renderer>() != null && wallObjDingXianB.GetComponent<Renderer>().material != null)
                                    {
                                        wallObjDingXianB.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    GameObject.Destroy(wallObjDingXianB);
                                }
                                if (wallObjHuanYuanMoB != null)
                                {
                                    if (wallObjHuanYuanMoB.GetComponent<Renderer>() != null && wallObjHuanYuanMoB.GetComponent<Renderer>().material != null)
                                    {
                                        wallObjHuanYuanMoB.GetComponent<Renderer>().material.mainTexture = null;
                                    }
                                    GameObject.Destroy(wallObjHuanYuanMoB);
                                }
                            }
                        }
                        else
                        {
                            // A side is processed only when its room GUID matches the current room
                            // and its WallMesh child exists; a wall included only through
                            // WallGUIDList gets no change in this branch.
                            GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
                            GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");

                            if (!string.IsNullOrEmpty(curWallData.WallmeshARoomGuid) && curWallData.WallmeshARoomGuid == currentRoom.gUID && wallMeshA != null)
                            {
                                GameObject wallObjTiJiaoXianA = null;
                                GameObject wallObjDingXianA = null;
                                GameObject wallObjHuanYuanMoA = null;
                                GameObject wallObjTiJiaoXianB = null;
                                GameObject wallObjDingXianB = null;
                                GameObject wallObjHuanYuanMoB = null;
                                // The same removal as in the version 2 path, limited to side "a"
                                // when that side faces the current room.
                                ShareMethods.GetWallTiJiaoXianAndDingXian(curWallData.gUID, "a", out wallObjTiJiaoXianA, out wallObjDingXianA, out wallObjTiJiaoXianB, out wallObjDingXianB, out wallObjHuanYuanMoA, out wallObjHuanYuanMoB);
                                if (type.ToLower() == "tijiaoxian")
                                {
                                    curWallData.WallMeshATiJiaoXianID = "";

                                    if (wallObjTiJiaoXianA != null)
                                    {
                                        if (wallObjTiJiaoXianA.GetComponent<Renderer>() != null && wallObjTiJiaoXianA.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjTiJiaoXianA.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjTiJiaoXianA);
                                    }
                                    if (wallObjTiJiaoXianB != null)
                                    {
                                        if (wallObjTiJiaoXianB.GetComponent<Renderer>() != null && wallObjTiJiaoXianB.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjTiJiaoXianB.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjTiJiaoXianB);
                                    }
                                    if (wallObjHuanYuanMoA != null)
                                    {
                                        if (wallObjHuanYuanMoA.GetComponent<Renderer>() != null && wallObjHuanYuanMoA.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjHuanYuanMoA.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjHuanYuanMoA);
                                    }
                                }
                                else if (type.ToLower() == "dingxian")
                                {
                                    curWallData.WallMeshADingXianID = "";
                                    if (wallObjDingXianA != null)
                                    {
                                        if (wallObjDingXianA.GetComponent<Renderer>() != null && wallObjDingXianA.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjDingXianA.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjDingXianA);
                                    }
                                    if (wallObjDingXianB != null)
                                    {
                                        if (wallObjDingXianB.GetComponent<Renderer>() != null && wallObjDingXianB.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjDingXianB.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjDingXianB);
                                    }
                                    if (wallObjHuanYuanMoB != null)
                                    {
                                        if (wallObjHuanYuanMoB.GetComponent<Renderer>() != null && wallObjHuanYuanMoB.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjHuanYuanMoB.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjHuanYuanMoB);
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(curWallData.WallmeshBRoomGuid) && curWallData.WallmeshBRoomGuid == currentRoom.gUID && wallMeshB != null)
                            {
                                GameObject wallObjTiJiaoXianA = null;
                                GameObject wallObjDingXianA = null;
                                GameObject wallObjHuanYuanMoA = null;
                                GameObject wallObjTiJiaoXianB = null;
                                GameObject wallObjDingXianB = null;
                                GameObject wallObjHuanYuanMoB = null;
                                // Side "b" repeats the steps with the "b" lookup and the WallMeshB
                                // ID fields; a wall whose two sides both face the room is
                                // processed once per side.
                                ShareMethods.GetWallTiJiaoXianAndDingXian(curWallData.gUID, "b", out wallObjTiJiaoXianA, out wallObjDingXianA, out wallObjTiJiaoXianB, out wallObjDingXianB, out wallObjHuanYuanMoA, out wallObjHuanYuanMoB);
                                if (type.ToLower() == "tijiaoxian")
                                {
                                    curWallData.WallMeshBTiJiaoXianID = "";

                                    if (wallObjTiJiaoXianA != null)
                                    {
                                        if (wallObjTiJiaoXianA.GetComponent<Renderer>() != null && wallObjTiJiaoXianA.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjTiJiaoXianA.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjTiJiaoXianA);
                                    }
                                    if (wallObjTiJiaoXianB != null)
                                    {
                                        if (wallObjTiJiaoXianB.GetComponent<Renderer>() != null && wallObjTiJiaoXianB.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjTiJiaoXianB.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjTiJiaoXianB);
                                    }
                                    if (wallObjHuanYuanMoA != null)
                                    {
                                        if (wallObjHuanYuanMoA.GetComponent<Renderer>() != null && wallObjHuanYuanMoA.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjHuanYuanMoA.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjHuanYuanMoA);
                                    }
                                }
                                else if (type.ToLower() == "dingxian")
                                {
                                    curWallData.WallMeshBDingXianID = "";
                                    if (wallObjDingXianA != null)
                                    {
                                        if (wallObjDingXianA.GetComponent<Renderer>() != null && wallObjDingXianA.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjDingXianA.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjDingXianA);
                                    }
                                    if (wallObjDingXianB != null)
                                    {
                                        if (wallObjDingXianB.GetComponent<Renderer>() != null && wallObjDingXianB.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjDingXianB.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjDingXianB);
                                    }
                                    if (wallObjHuanYuanMoB != null)
                                    {
                                        if (wallObjHuanYuanMoB.GetComponent<Renderer>() != null && wallObjHuanYuanMoB.GetComponent<Renderer>().material != null)
                                        {
                                            wallObjHuanYuanMoB.GetComponent<Renderer>().material.mainTexture = null;
                                        }
                                        GameObject.Destroy(wallObjHuanYuanMoB);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The selection is reset whatever branch ran, so a repeated call only logs until
            // another strip is selected.
            curTiJiaoXianAndDingXian = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian end ");
    }
    /// <summary>
    /// 双击顶灯功能协议
    /// </summary>
    public void TwoClickXiDingDeng(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickXiDingDeng start ");
        // On iPad, MacOS and Windows the open UI is closed with code "3", unless cloud rendering
        // is on or ceiling partition drawing is active.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            if (cloudRenderStatus == false && (!DrawCeilingPartition.current.isDrawCeilingState))
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }

        ChangeType change = new ChangeType();
        // Only Windows and Android get a menu location, normalized to 0..1 with Y flipped from
        // Unity's bottom-left origin; for example, on a 1920x1080 screen the mouse at (960, 270)
        // gives X 0.5 and Y 0.75.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows
            || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            change.MenuLocation = new ShowMenuControllerPointDto();
            Debug.Log("TwoClickXiDingDeng Input.mousePosition = " + Input.mousePosition.ToString());
            // Input.mousePosition.x is a float, so dividing it by the integer Screen.width gives a
            // fractional result rather than 0.
            change.MenuLocation.X = Input.mousePosition.x / Screen.width;
            change.MenuLocation.Y = (Screen.height - Input.mousePosition.y) / Screen.height;
        }
        change.methodType = "";
        change.paramsAry.productID = product.productID;
        change.paramsAry.rangeValue = product.lightRange;
        change.paramsAry.intensityValue = product.lightness;
        string[] realSize =  product.realSize.Split('_');
        change.paramsAry.length = Convert.ToDouble(realSize[0]);
        change.paramsAry.width = Convert.ToDouble(realSize[1]);
        change.paramsAry.height = Convert.ToDouble(realSize[2]);
        // marginFloor is scaled by ten for the payload, so 25 is sent as 250.
        change.paramsAry.margin = (product.marginFloor * 10d);
        change.paramsAry.isMiniVersion = product.isMiniVersion;
        change.paramsAry.ShowReplaceBtn = true;

        // The serialized ChangeType is the whole message; the controller receives the JSON string,
        // not the object.
        string jsonvalue = JsonConvert.SerializeObject(change);
        CSencesController.Instance.fnUserChickEventCeilingLight3D(jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickXiDingDeng end  stringvalues =" + jsonvalue);
    }

    /// <summary>
    /// 双击自定义图片的功能协议
    /// </summary>
    public void TwoClickCustomImage(HouseUsedCustomImage parms, int index = 0 )
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickCustomImage start");
        //双击产品关闭UI,号召生成UI界面
        if (parms != null)
        {
            // Unlike the other double-click handlers, the UI is closed here on every device type,
            // subject only to the cloud-render and ceiling-drawing checks.
            if (cloudRenderStatus == false && (!DrawCeilingPartition.current.isDrawCeilingState))
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
            ChangeType change = new ChangeType();
            change.paramsAry.width = parms.Width;
            change.paramsAry.height = parms.Height;
            // All three layout flags are reset to 0 first, so at most one of them is 1; a ShowType
            // outside the three listed values leaves all of them at 0.
            change.paramsAry.isPingPu = 0;
            change.paramsAry.isZhengPu = 0;
            change.paramsAry.isJuZhong = 0;
            if (parms.ShowType == CustomImageType.PingPu)
            {
                change.paramsAry.isPingPu = 1;
            }
            else if (parms.ShowType == CustomImageType.ZhengPu)
            {
                change.paramsAry.isZhengPu = 1;
            }
            else if (parms.ShowType == CustomImageType.JuZhong)
            {
                change.paramsAry.isJuZhong = 1;
            }
            // The index defaults to 0 when the caller omits it; no menu location is set for custom
            // images.
            change.paramsAry.Customindex = index;
            string jsonvalue = JsonConvert.SerializeObject(change);
            CSencesController.Instance.fnUserChickEventCustomImage3D(jsonvalue);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickCustomImage end  jsonvalue =" + jsonvalue);
        }
    }

    /// <summary>
    /// 双击吊顶功能协议
    /// </summary>
    public void TwoClickDiaoDing(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickDiaoDing start");
        //双击产品关闭UI,号召生成UI界面
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            // The close-UI rule is the same as for the ceiling light: iPad, MacOS and Windows, and
            // only when neither cloud rendering nor ceiling drawing is active.
            if (cloudRenderStatus == false && (!DrawCeilingPartition.current.isDrawCeilingState))
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }

        ChangeType change = new ChangeType();
        // The menu location is computed exactly as in TwoClickXiDingDeng, with Y measured from the
        // top of the screen.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows
            || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            change.MenuLocation = new ShowMenuControllerPointDto();
            Debug.Log("TwoClickDiaoDing Input.mousePosition = " + Input.mousePosition.ToString());
            change.MenuLocation.X = Input.mousePosition.x / Screen.width;
            change.MenuLocation.Y = (Screen.height - Input.mousePosition.y) / Screen.height;
        }
        change.methodType = "";
        string[] realSize = product.realSize.Split('_');
        change.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[0]);
        change.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[1]);
        change.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[2]);
        // The same tenfold scaling of marginFloor as for ceiling lights.
        change.paramsAry.margin = (product.marginFloor * 10d);
        change.paramsAry.productID = product.productID;
        change.paramsAry.isMiniVersion = product.isMiniVersion;
        // The product's FlipStatus is forwarded as the mirror state.
        change.paramsAry.MirrorValue = product.FlipStatus;

        // Category IDs 22300 and 22290 are sent as editable and leave ShowReplaceBtn at its
        // default; every other category is marked not editable and shows the replace button.
        if (product.categoryID == 22300 || product.categoryID == 22290)
        {
            change.paramsAry.isCanEdit = true;

        }
        else
        {
            change.paramsAry.isCanEdit = false;
            change.paramsAry.ShowReplaceBtn = true;
        }

        // The JSON goes to the FurredCeiling handler, separate from the ceiling-light and
        // custom-image handlers.
        string jsonvalue = JsonConvert.SerializeObject(change);
        CSencesController.Instance.fnUserChickEventFurredCeiling3D(jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickDiaoDing end  stringvalues =" + jsonvalue);
    }

    /// <summary>
    /// Re-enables camera orbit on every device type.
    /// </summary>
    public void CancelDragEnabled_True()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CancelDragEnabled_True");
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }
    /// <summary>
    /// Disables orbit only on iPad, MacOS and Windows; on other device types the call does nothing,
    /// not even logging.
    /// </summary>
    public void CancelDragEnabled_False()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CancelDragEnabled_False");
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        }
    }
    /// <summary>
    /// 删除选中自定义图片贴图
    /// </summary>
    public void DeleteCustomImageTransitionData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteCustomImageTransitionData");
        // The chosen product's scene object name is used as the custom image data GUID.
        if (currentChooseProduct != null)
        {
            var parms = ShareMethods.GetUserCustomImageDataByGUID(currentChooseProduct.name);

            // The lookup result is not null-checked, so the name must resolve to custom image
            // data; the undo entry is inserted before its State changes.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeCustomerImage, parms);
            // The data entry is kept and marked Delete rather than removed, and only the scene
            // object is destroyed; currentChooseProduct itself is not reset here.
            parms.State = UserCustomImageState.Delete;
            Destroy(currentChooseProduct);
        }
    }
}
