/*
 * Places doors, windows and wall holes dropped by a drag, and finishes product, door and window
 * placements once their model data arrives. CreateDoorWinHoleLoadingBox first checks that the hit
 * object is an acceptable target for the current basicsProviderType. It then either builds the
 * data directly, when CheckProDataIsCreate is true, or takes a loading-box path. The door and
 * window loading-box methods create the placement data, put a temporary 2D box (plus a 3D box in
 * 3D mode) on the wall, register it under the placement GUID in DownloadAndCreateAssect's shared
 * dictionaries, and then call CallGetProductModelsApi. The GetModelsEnd methods later look up
 * those entries by the same GUID: a 3D box leads to a full asset download, a 2D-only box to a
 * plan-view build, and an error or missing entry to downloadAssetEnd with isError true plus
 * removal of the data from its list.
 */
using UnityEngine;

public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>
    /// Finishes a room product once its model data is known. Success needs both stored product data
    /// for the GUID and isError false; anything else takes the error branch at the bottom.
    /// </summary>
    private static void GetModelsEndCreateProduct(string _roomProGUID, Products proDto, bool isError)
	{
		RoomProductDto productDataByGUID = ShareMethods.GetProductDataByGUID(_roomProGUID);
		if (productDataByGUID != null && !isError)
		{
			// Only the first model is read, so ModelList is expected to hold at least one entry
			// here.
			if (proDto.ModelList[0].ID != null)
			{
				// For example, an ID of 42 becomes the string "42"; a null ID becomes an empty
				// string so the check below can treat it as missing.
				productDataByGUID.ModelID = proDto.ModelList[0].ID.ToString();
			}
			else
			{
				productDataByGUID.ModelID = "";
			}
			// Each link of the chain is tested so that a null or empty makeup list, a null first
			// entry or an empty ID all fall to the empty-string case instead of throwing.
			if (proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0 && proDto.ModelList[0].ModelMakeUPList[0] != null && !string.IsNullOrEmpty(proDto.ModelList[0].ModelMakeUPList[0].ID))
			{
				productDataByGUID.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID;
			}
			else
			{
				productDataByGUID.MakeupID = "";
			}
			// A product with neither a model ID nor a makeup ID cannot be loaded, so it is handled
			// exactly like an error: the download is ended as failed and the product is dropped
			// from the program's product list.
			if (string.IsNullOrEmpty(productDataByGUID.ModelID) && string.IsNullOrEmpty(productDataByGUID.MakeupID))
			{
				DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, productDataByGUID, isError: true, _roomProGUID);
				if (productDataByGUID != null && ShareMethods.currentProgramData.RoomProductDtoList.Contains(productDataByGUID))
				{
					ShareMethods.currentProgramData.RoomProductDtoList.Remove(productDataByGUID);
				}
			}
			else
			{
				GameObject gaBox2D = null;
				GameObject gaBox3D = null;
				// The boxes are looked up by the stored data's gUID, not by the _roomProGUID
				// argument, so the two are expected to match.
				if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(productDataByGUID.gUID))
				{
					gaBox2D = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[productDataByGUID.gUID];
				}
				if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(productDataByGUID.gUID))
				{
					gaBox3D = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[productDataByGUID.gUID];
				}
				// A 3D box takes precedence over a 2D one. If neither box is registered under the
				// GUID, nothing further happens on this success path.
				if (gaBox3D != null)
				{
					// The product data is passed to the download only for products
					// CheckRoomProductIsSolriRel accepts. Other products pass null.
					if (productDataByGUID != null && ShareMethods.shareMethods.CheckRoomProductIsSolriRel(productDataByGUID))
					{
						DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, productDataByGUID, productDataByGUID.gUID);
					}
					else
					{
						DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, productDataByGUID.gUID);
					}
				}
				else if (gaBox2D != null)
				{
					// Without a 3D box, only the plan-view image from PlanformUrl is fetched, and
					// createProductGobjIn2D receives the 2D box and the product to build the 2D
					// object.
					DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.createProductGobjIn2D, gaBox2D, proDto);
				}
			}
		}
		else
		{
			// productDataByGUID may be null here, and it is passed on as null; the list removal
			// below guards against that case.
			DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, productDataByGUID, isError: true, _roomProGUID);
			if (productDataByGUID != null && ShareMethods.currentProgramData.RoomProductDtoList.Contains(productDataByGUID))
			{
				ShareMethods.currentProgramData.RoomProductDtoList.Remove(productDataByGUID);
			}
		}
	}

	/// <summary>
	/// Entry point after a door, window or hole is dropped on curHitObj. Any rejection calls
	/// fnDragProDontAdd with true and returns; an accepted target calls it with false before the
	/// data is built.
	/// </summary>
	public static void CreateDoorWinHoleLoadingBox(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID, DoorWinHoleEnum type)
	{
		ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorWinHoleLoadingBox begin proID = " + proID + " type = " + type.ToString());
		// This stays null unless basicsProviderType is 2 and the hit object is tagged Furniture.
		// In every other case the loading-box methods below receive a null fInfo.
		FurnitureInfo3D furnitureInfo3D = null;
		// A drop that hit nothing is rejected before any tag checks run.
		if (curHitObj == null)
		{
			CSencesController.Instance.fnDragProDontAdd(status: true);
			return;
		}
		if (ShareMethods.currentProgramData.basicsProviderType == 2)
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorWinHoleLoadingBox ShareMethods.currentProgramData.basicsProviderType == 2");
			if (curHitObj.CompareTag("Furniture"))
			{
				furnitureInfo3D = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
			}
			if (type == DoorWinHoleEnum.door)
			{
				// A door is accepted only on an object tagged 2DDefaultDoorTag, Door or
				// 3DDefaultDoorTag, or on furniture whose myProSort is defaultMenID. Furniture of
				// any other sort, and untagged objects, are rejected.
				if (!curHitObj.CompareTag("2DDefaultDoorTag") && !curHitObj.CompareTag("Door") && !curHitObj.CompareTag("3DDefaultDoorTag") && (!(furnitureInfo3D != null) || furnitureInfo3D.myProSort != ProduceSortList.defaultMenID))
				{
                    CSencesController.Instance.fnDragProDontAdd(status: true);
                    return;
                }
                CSencesController.Instance.fnDragProDontAdd(status: false);

            }
            else if (type == DoorWinHoleEnum.win)
			{
				// A window is accepted on the window tags, or on furniture whose sort is
				// defaultChuangID, defaultLuoDiChuangID or defultYangTai. For example, dropping a
				// window on door-sorted furniture fails every test and is rejected.
				if (!curHitObj.CompareTag("2DDefaultWinTag") && !curHitObj.CompareTag("Window") && !curHitObj.CompareTag("3DDefaultWinTag") && (!(furnitureInfo3D != null) || (furnitureInfo3D.myProSort != ProduceSortList.defaultChuangID && furnitureInfo3D.myProSort != ProduceSortList.defaultLuoDiChuangID && furnitureInfo3D.myProSort != ProduceSortList.defultYangTai)))
				{
					CSencesController.Instance.fnDragProDontAdd(status: true);
					return;
				}

				CSencesController.Instance.fnDragProDontAdd(status: false);
			}
			else if (type == DoorWinHoleEnum.hole)
			{
				if (curHitObj.CompareTag("Furniture"))
				{
					furnitureInfo3D = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
				}
				// A hole is accepted on the hole tags, or on furniture sorted as defaultWallHole.
				if (!curHitObj.CompareTag("2DDefaultYaKouTag") && !curHitObj.CompareTag("Hole") && !curHitObj.CompareTag("3DDefaultYaKouTag") && (!(furnitureInfo3D != null) || furnitureInfo3D.myProSort != ProduceSortList.defaultWallHole))
				{
                    CSencesController.Instance.fnDragProDontAdd(status: true);
                    return;
                }

                CSencesController.Instance.fnDragProDontAdd(status: false);
            }
		}
		else
		{
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorWinHoleLoadingBox ShareMethods.currentProgramData.basicsProviderType == 1");
            // In this mode, any object tagged Wall is accepted for all three types, provided a
            // wall GUID can be read from it.
            if (curHitObj.CompareTag("Wall"))
            {
                string wallGUID = null;
                if (is3D)
                {
                    // In 3D, the hit object's parent name serves as the wall GUID; a hit object
                    // with no parent yields null and the drop is rejected.
                    if (curHitObj.transform.parent != null)
                    {
                        wallGUID = curHitObj.transform.parent.name;
                    }
                }
                else
                {
                    wallGUID = curHitObj.name;
                }
                if (wallGUID == null)
                {
                    CSencesController.Instance.fnDragProDontAdd(status: true);
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
            }
            else if ((type != DoorWinHoleEnum.door || (!curHitObj.CompareTag("2DDefaultDoorTag") && !curHitObj.CompareTag("3DDefaultDoorTag"))) && (type != DoorWinHoleEnum.win || (!curHitObj.CompareTag("2DDefaultWinTag") && !curHitObj.CompareTag("3DDefaultWinTag"))) && (type != DoorWinHoleEnum.hole || (!curHitObj.CompareTag("2DDefaultYaKouTag") && !curHitObj.CompareTag("3DDefaultYaKouTag"))))
			{
                CSencesController.Instance.fnDragProDontAdd(status: true);
                return;
            }

            CSencesController.Instance.fnDragProDontAdd(status: false);
        }
        // When CheckProDataIsCreate returns true, the data is built at once with checkAdd false
        // and no loading box is made. Otherwise the type-specific loading-box method runs.
        if (CheckProDataIsCreate(proDto))
        {
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorWinHoleLoadingBox isCreate");
            if (type == DoorWinHoleEnum.door)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorData(proDto, is3D, curHitObj, curHitPoint, checkAdd: false);
            }
            else if (type == DoorWinHoleEnum.win)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateWinData(proDto, is3D, curHitObj, curHitPoint, checkAdd: false);
            }
            else if (type == DoorWinHoleEnum.hole)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleData(proDto, is3D, curHitObj, curHitPoint, checkAdd: false);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorWinHoleLoadingBox call api");
            if (type == DoorWinHoleEnum.door)
            {
                DragEndCreateLoadingBox.CreateDoorLoadingBox(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
            }
            else if (type == DoorWinHoleEnum.win)
            {
                DragEndCreateLoadingBox.CreateWinLoadingBox(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
            }
            else if (type == DoorWinHoleEnum.hole)
            {
                // CreateHoleLoadingBox receives the same arguments as the door and window methods.
                DragEndCreateLoadingBox.CreateHoleLoadingBox(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductData end ");
    }

    /// <summary>
    /// Builds a door's placement data, shows a 2D placeholder box (and a 3D one in 3D mode) at its
    /// spot on the wall, registers the box under the door's GUID, and then requests the product's
    /// models.
    /// </summary>
    private static void CreateDoorLoadingBox(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, FurnitureInfo3D fInfo)
	{
		ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox start");
		bool isReplace = false;
		// A drop counts as a replacement under the same rules that accepted the target: with
		// basicsProviderType 2, the Door tag and default-door furniture also count; otherwise only
		// the two default door tags do.
		if (ShareMethods.currentProgramData.basicsProviderType == 2)
		{
			if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag") || (fInfo != null && fInfo.myProSort == ProduceSortList.defaultMenID))
			{
				isReplace = true;
			}
		}
		else if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))
		{
			isReplace = true;
		}
		RoomWallDoorDto roomWallDoorDto = null;
		if (isReplace)
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox isReplace");
			roomWallDoorDto = DragEndCreateData.CreateDoorData_Replace(proDto, is3D, curHitObj, curHitPoint, fInfo, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
			if (roomWallDoorDto == null)
			{
				// When data creation fails, an alert toast is shown and the method returns before
				// any box or dictionary entry is created.
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换门数据失败,请重新尝试");
				return;
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox !isReplace");
            roomWallDoorDto = DragEndCreateData.CreateDoorData_NewData(proDto, is3D, curHitObj, curHitPoint, fInfo, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
			if (roomWallDoorDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建门数据失败,请重新尝试");
				return;
			}
		}
		GameObject gaBox2D;
		GameObject gaBox3D;
        float distanceFromStart = 0f;
		RoomWallDto roomWallDto = null;
		RoomPointDto wallStartPoint;
        RoomPointDto wallEndPoint;
        // The door's own wall is preferred and the back wall is the fallback. A GUID of five
        // characters or fewer counts as no wall. If neither wall qualifies, roomWallDto stays
        // null, distanceFromStart stays 0, and the null wall is still passed to GetWallBeginAndEndPoint.
        if (roomWallDoorDto.wallGUID != null && roomWallDoorDto.wallGUID.Length > 5)
		{
			roomWallDto = ShareMethods.GetWallDataByGUID(roomWallDoorDto.wallGUID);
			distanceFromStart = (float)roomWallDoorDto.distanceFromStart;
		}
		else if (roomWallDoorDto.backWallGUID != null && roomWallDoorDto.backWallGUID.Length > 5)
		{
            roomWallDto = ShareMethods.GetWallDataByGUID(roomWallDoorDto.backWallGUID);
            distanceFromStart = (float)roomWallDoorDto.backWallDistanceFromStart;
        }
        ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox aaaa");
        ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out wallStartPoint, out wallEndPoint);
        Vector2 wallStartV2 = new Vector2((float)wallStartPoint.x, (float)wallStartPoint.y);
        Vector2 wallEndV2 = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);
        // MoveTowards stops at the wall end. With a start of (0,0), an end of (300,0) and a
        // distance of 120, the box sits at (120,0); a distance of 500 gives (300,0).
        Vector2 boxPosition = Vector2.MoveTowards(wallStartV2, wallEndV2, distanceFromStart);
        ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox bbbb");
        // The box is a copy of the ga2DBox template, created as a child of houseParent; a first
        // child is expected, since its layer is set without a count check.
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        Model3DLayer.set2DGObjLayer(gaBox2D.transform.GetChild(0).gameObject);
        gaBox2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        // Model sizes are divided by furnitureScale and truncated to int. With a scale of 10, a
        // length of 905 gives 90.
        int length = (int)(proDto.ModelLength / ShareMethods.furnitureScale);
        int width = (int)(proDto.ModelWidth / ShareMethods.furnitureScale);
        gaBox2D.transform.localScale = new Vector3(length, 12f, width);
        gaBox2D.transform.localPosition = new Vector3(boxPosition.x, boxPosition.y, ShareMethods.default2DZNum);
        // The box is named after the door GUID, and that name is passed again as the 3D box's name
        // further down.
        gaBox2D.name = roomWallDoorDto.gUID;
        gaBox2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        // Every registration is guarded by ContainsKey, so a repeated GUID keeps its first entry
        // instead of throwing from Dictionary.Add.
        if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(roomWallDoorDto.gUID))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(roomWallDoorDto.gUID, "door");
        }

        // The box is moved under the wall's game object only when wall data was found and its
        // object exists. Otherwise it stays under houseParent.
        if (roomWallDto != null && ShareMethods.getWallObjectByGUID(roomWallDto.gUID) != null)
        {
            gaBox2D.transform.parent = ShareMethods.GetWallGObj(roomWallDto).transform;
        }
        // Assigning Transform.parent keeps the world position, so the wall-relative position is
        // applied again after reparenting.
        gaBox2D.transform.localPosition = new Vector3(boxPosition.x, boxPosition.y, ShareMethods.default2DZNum);
        ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox cccc");
        if (!DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(roomWallDoorDto.gUID))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add(roomWallDoorDto.gUID, gaBox2D);
        }

        // waitingLoadDic maps the door GUID to doorProductID.
        if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(roomWallDoorDto.gUID))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(roomWallDoorDto.gUID, roomWallDoorDto.doorProductID);
        }
        // GetModelsEndCreateDoor finds the door data only through this entry. Without it, the
        // model result falls into that method's error branch.
        if (!DownloadAndCreateAssect.downloadAndCreateAssect._doorDtoDic.ContainsKey(roomWallDoorDto.gUID))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._doorDtoDic.Add(roomWallDoorDto.gUID, roomWallDoorDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox gaBox2D end");
        if (is3D)
        {
            Vector2 startPosition = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // The 3D box starts at the 2D box's local x and y, after reparenting, with a height
            // offset of 0; the window version passes marginFloor instead.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, startPosition, gaBox2D, out gaBox3D, gaBox2D.name, 0f, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
            gaBox3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(roomWallDoorDto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(roomWallDoorDto.gUID, gaBox3D);
            }

            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox gaBox3D end");
        }

		// The model request is made last, after every dictionary entry is in place, so anything
		// that reads those entries by the door GUID can find them.
		CallGetProductModelsApi(roomWallDoorDto.gUID, proDto.ID, WallPaperDragEndType._default);
		ShareMethods.shareMethods.AddLogStrMessage("newscript CreateDoorLoadingBox call api");
	}

	/// <summary>
	/// Handles the model result for a door. Success needs the door data registered under doorGUID
	/// and isError false.
	/// </summary>
	private static void GetModelsEndCreateDoor(string doorGUID, Products proDto, bool isError)
	{
		ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateDoor start isError = " + isError);
		RoomWallDoorDto doorDto = null;
		if (!string.IsNullOrEmpty(doorGUID) && DownloadAndCreateAssect.downloadAndCreateAssect._doorDtoDic.ContainsKey(doorGUID))
		{
			doorDto = DownloadAndCreateAssect.downloadAndCreateAssect._doorDtoDic[doorGUID];
		}
		if (doorDto != null && !isError)
		{
			GameObject gaBox2D = null;
			GameObject gaBox3D = null;
			if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(doorGUID))
			{
				gaBox2D = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[doorGUID];
			}
			if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(doorGUID))
			{
				gaBox3D = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[doorGUID];
			}
			// In 3D mode the full product asset is downloaded and ended through downloadAssetEnd,
			// with null product data. With only a 2D box, the door is drawn in plan from the first
			// model's PlanformUrl.
			if (gaBox3D != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateDoor gaBox3D");
				DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, doorGUID);
			}
			else if (gaBox2D != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateDoor gaBox2D");
                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWinIn2D(null, gaBox2D, proDto, proDto.ModelList[0].PlanformUrl);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateDoor error");
            // downloadAssetEnd runs with isError true even when no door data was found. Only data
            // that was found is then taken off its wall.
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, doorGUID);
			if (doorDto != null)
			{
				// Only the wall named by wallGUID is searched, so a door that was placed through
				// backWallGUID is not removed from any list here.
				RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(doorDto.wallGUID);
				if (roomWallDto != null && roomWallDto.WallDoorList != null && roomWallDto.WallDoorList.Contains(doorDto))
				{
					roomWallDto.WallDoorList.Remove(doorDto);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as CreateDoorLoadingBox, for windows, with a few differences: the wall comes from
	/// wallGUID only, the box and sizes are null-checked, and the 3D box is raised by marginFloor.
	/// </summary>
	private static void CreateWinLoadingBox(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, FurnitureInfo3D fInfo)
	{
		ShareMethods.shareMethods.AddLogStrMessage("newscript CreateWinLoadingBox start");
		bool isDefaultWinFurniture = false;
		// With basicsProviderType 2, window-sorted furniture (regular, floor-length or balcony
		// sorts) counts as a replacement target, just like the window tags.
		if (fInfo != null && (fInfo.myProSort == ProduceSortList.defaultChuangID || fInfo.myProSort == ProduceSortList.defaultLuoDiChuangID || fInfo.myProSort == ProduceSortList.defultYangTai))
		{
			isDefaultWinFurniture = true;
		}
		bool isReplace = false;
		if (ShareMethods.currentProgramData.basicsProviderType == 2)
		{
			if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("Window") || curHitObj.CompareTag("3DDefaultWinTag") || isDefaultWinFurniture)
			{
				isReplace = true;
			}
		}
		else if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("3DDefaultWinTag"))
		{
			isReplace = true;
		}
		RoomWallWindowDto roomWallWindowDto = null;
		if (isReplace)
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript CreateWinLoadingBox isReplace");
			roomWallWindowDto = DragEndCreateData.CreateWindowData_Replace(proDto, is3D, curHitObj, curHitPoint, fInfo, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
			if (roomWallWindowDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换窗数据失败,请重新尝试");
				return;
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript CreateWinLoadingBox !isReplace");
            roomWallWindowDto = DragEndCreateData.CreateWindowData_NewData(proDto, is3D, curHitObj, curHitPoint, fInfo, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
			if (roomWallWindowDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建窗数据失败,请重新尝试");
				return;
			}
		}
		GameObject gaBox2D;
		GameObject gaBox3D;
        RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
        // Missing wall points leave the box at (0,0) on its parent rather than throwing.
        ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out RoomPointDto wallStartPoint, out RoomPointDto wallEndPoint);
        Vector2 boxPosition = Vector2.zero;
        if (wallStartPoint != null && wallEndPoint != null)
        {
            Vector2 wallStartV2 = new Vector2((float)wallStartPoint.x, (float)wallStartPoint.y);
            Vector2 wallEndV2 = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);
            boxPosition = Vector2.MoveTowards(wallStartV2, wallEndV2, (float)roomWallWindowDto.distanceFromStart);
        }
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        if (gaBox2D != null)
        {
            if (gaBox2D.transform.childCount > 0)
            {
                Model3DLayer.set2DGObjLayer(gaBox2D.transform.GetChild(0).gameObject);
            }
            gaBox2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        }
        // 1000 is the box size used when proDto is null.
        int proDtoLen = 1000;
        int proDtoWid = 1000;
        if (proDto != null)
        {
            proDtoLen = (int)(proDto.ModelLength / ShareMethods.furnitureScale);
            proDtoWid = (int)(proDto.ModelWidth / ShareMethods.furnitureScale);
        }
        if (gaBox2D != null)
        {
            gaBox2D.transform.localScale = new Vector3(proDtoLen, 12f, proDtoWid);
            gaBox2D.transform.localPosition = new Vector3(boxPosition.x, boxPosition.y, ShareMethods.default2DZNum);
            gaBox2D.name = roomWallWindowDto.gUID;
            gaBox2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(roomWallWindowDto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(roomWallWindowDto.gUID, "window");
            }
            // Unlike the door, the box is moved under the wall object without checking that wall
            // data was found.
            GameObject wallGObj = ShareMethods.GetWallGObj(roomWallDto);
            gaBox2D.transform.parent = wallGObj.transform;
            gaBox2D.transform.localPosition = new Vector3(boxPosition.x, boxPosition.y, ShareMethods.default2DZNum);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(roomWallWindowDto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add(roomWallWindowDto.gUID, gaBox2D);
            }
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._winDtoDic.ContainsKey(roomWallWindowDto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._winDtoDic.Add(roomWallWindowDto.gUID, roomWallWindowDto);
            }
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(roomWallWindowDto.gUID))
            {
                // The window's product ID is read from its doorProductID field and stored under
                // the window GUID.
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(roomWallWindowDto.gUID, roomWallWindowDto.doorProductID);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("newscript CreateWinLoadingBox gaBox2D end");
        // The 3D box is made only if the 2D box exists, since its position and name come from that
        // box.
        if (is3D && gaBox2D != null)
        {
            Vector2 startPosition = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, startPosition, gaBox2D, out gaBox3D, gaBox2D.name, (float)roomWallWindowDto.marginFloor, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
            gaBox3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(roomWallWindowDto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(roomWallWindowDto.gUID, gaBox3D);
            }

            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateWinLoadingBox gaBox3D end");
        }

		// As with doors, the model request follows all the registrations keyed by the window GUID.
		CallGetProductModelsApi(roomWallWindowDto.gUID, proDto.ID, WallPaperDragEndType._default);
		ShareMethods.shareMethods.AddLogStrMessage("newscript CreateWinLoadingBox call api");
	}

	/// <summary>
	/// Handles the model result for a window: a 3D box leads to an asset download, a 2D-only box to
	/// a plan-view build, and an error or unknown GUID to downloadAssetEnd with isError true.
	/// </summary>
	private static void GetModelsEndCreateWin(string winGUID, Products proDto, bool isError)
	{
		ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateWin isError = " + isError);
		RoomWallWindowDto winDto = null;
		if (!string.IsNullOrEmpty(winGUID) && DownloadAndCreateAssect.downloadAndCreateAssect._winDtoDic.ContainsKey(winGUID))
		{
			winDto = DownloadAndCreateAssect.downloadAndCreateAssect._winDtoDic[winGUID];
		}
		if (winDto != null && !isError)
		{
			GameObject gaBox2D = null;
			GameObject gaBox3D = null;
			if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(winGUID))
			{
				gaBox2D = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[winGUID];
			}
			if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(winGUID))
			{
				gaBox3D = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[winGUID];
			}
			if (gaBox3D != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateWin gaBox3D");
				DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, winGUID);
			}
			else if (gaBox2D != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateWin gaBox2D");
                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWinIn2D(null, gaBox2D, proDto, proDto.ModelList[0].PlanformUrl);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateWin error");
			DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, winGUID);
			if (winDto != null)
			{
				// Only the wall named by wallGUID is searched, and the data is removed from its
				// WallWindowList only if it is present.
				RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(winDto.wallGUID);
				if (roomWallDto != null && roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Contains(winDto))
				{
					roomWallDto.WallWindowList.Remove(winDto);
				}
			}
		}
	}
}
