/*
 * Handles the selection and gesture side of the floor-plan editor. Tapping a room frames its
 * points with the 3D camera, tints its walls green and passes the room's type, style and AI id as
 * JSON to CSencesController. Choosing a wall lays a selection marker along it and widens the
 * wall's collider. A coroutine creates a number of chairs around a desk product, places or groups
 * them, and measures the desk's rotated extent with GetDeskLengthAndWidth, which
 * TapCurrentAroundData also uses. A double tap runs through a long chain of device and
 * editor-state checks before it is handed to the 2D double-tap handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DilitechUnityShare;
using System;
using UnityEngine.EventSystems;
using Newtonsoft.Json;

public partial class DrawRoomScript : MonoBehaviour {
	/// <summary>
	/// A null room skips everything except the closing log line; a non-null room always updates
	/// currentChooseFloor and currentClickRoomGUID, even when it has no points or walls.
	/// </summary>
	public void TapSelectRoom(RoomDto currentRoom)
	{
		if (currentRoom != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom start ");
			// Points whose GUID does not resolve, or that are marked deleted, are left out, so the
			// camera gets only live points; the list may still be empty.
			List<RoomPointDto> currentSelectRoomPointList = new List<RoomPointDto>();
			if (currentRoom.PointGUIDList != null && currentRoom.PointGUIDList.Count > 0)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom 1 ");
				foreach (string pointGuid in currentRoom.PointGUIDList)
				{
					RoomPointDto pointData = ShareMethods.GetPointDataByGUID(pointGuid);
					if (pointData != null && pointData.DeleteStatus != (int)DeleteStatusEnum.DELETE)
					{
						currentSelectRoomPointList.Add(pointData);
					}
				}

				// The selection counter and camera move happen only when the room lists at least
				// one point GUID.
				currentRoomChooseNumber = 1;
				cHouse3D_Set3DCam.SetCameraTargetPosition(currentSelectRoomPointList, 2800);
			}
			if (currentRoom.WallGUIDList != null && currentRoom.WallGUIDList.Count > 0)
			{
				// Provider version 2 tints each live wall's UITexture green but does not reset
				// walls of previously selected rooms; the older path below repaints every wall.
				if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersionEnum.V_2)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom ProviderVersion 2");
					foreach (string wallGuid in currentRoom.WallGUIDList)
					{
						RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGuid);
						if (roomWallDto != null && roomWallDto.DeleteStatus != (int)DeleteStatusEnum.DELETE)
						{
							GameObject gObj = ShareMethods.GetWallGObj(roomWallDto);
							if (gObj != null)
							{
								gObj.transform.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
							}
						}
					}
				}
				else
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom ProviderVersion 1");
					// Every child of GlobalObject.lines tagged "Wall" is visited, so walls outside
					// this room are reset to defaultWallColor, which clears an earlier selection.
					if (GlobalObject.lines != null && GlobalObject.lines.transform.childCount > 0)
					{
						for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
						{
							GameObject wallObj = GlobalObject.lines.transform.GetChild(i).gameObject;
							if (wallObj != null && wallObj.CompareTag("Wall"))
							{
								// This match works only because each wall GameObject is named with
								// its wall GUID.
								if (currentRoom.WallGUIDList.Contains(wallObj.name))
								{
									wallObj.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
								}
								else
								{
									wallObj.GetComponent<Renderer>().material.color = defaultWallColor;
								}
							}
						}
					}
				}
			}

			currentChooseFloor = ShareMethods.GetFloorGObj(currentRoom.gUID);
			ShareMethods.currentClickRoomGUID = currentRoom.gUID;
			// StyleID is sent as a string while RoomType and AIRoomID are passed through as stored
			// on the room.
			string roomJson = JsonConvert.SerializeObject(new OntapRoomJson()
			{
				RoomType = currentRoom.romeTypeCode,
				StyleID = currentRoom.roomStyleID.ToString(),
				AIRoomID = currentRoom.AIRoomID,
			});
			CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(roomJson);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom end ");
	}

	/// <summary>
	/// Lays the wall selection marker along the wall named by obj; a null obj or a missing endpoint
	/// returns before any state is touched.
	/// </summary>
	public void ChooseWallSetState(GameObject obj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState start ");
		if (obj == null)
		{
			return;
		}
		// The GameObject name is used as the wall GUID to find the wall data and its two
		// endpoints.
		RoomWallDto currentWall = ShareMethods.GetWallDataByGUID(obj.name);
		RoomPointDto beginPoint = null;
		RoomPointDto endPoint = null;
		ShareMethods.GetWallBeginAndEndPoint(currentWall, out beginPoint, out endPoint);

		if (beginPoint == null || endPoint == null)
		{
			return;
		}
		// On device type 0 or Android the marker is parked at 100000 on every axis instead of at
		// the wall midpoint; other devices get the midpoint, e.g. endpoints (0,0) and (300,400)
		// give (150,200) at z -10.
		if ((int)ShareMethods.curDeviceType == 0 || ShareMethods.curDeviceType == MyDeviceType.Android)
		{
			GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000f, 100000f, 100000f);
		}
		else
		{
			GlobalObject.wallChooseState.transform.localPosition = new Vector3((float)(beginPoint.x + endPoint.x) / 2f, (float)(beginPoint.y + endPoint.y) / 2f, -10);
		}
		UITexture[] wallChoose = GlobalObject.wallChooseState.GetComponentsInChildren<UITexture>();
		// The marker is 14 units shorter than the wall, e.g. a 500-unit wall gives a 486-unit
		// marker.
		float wallLength = Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y)) - 14.0f;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState 1 ");
		foreach (UITexture chooseObj in wallChoose)
		{
			chooseObj.width = (int)wallLength;
			// The UV width scales with length so the texture repeats rather than stretches: 486 /
			// 930 ≈ 0.52 of one tile.
			chooseObj.uvRect = new Rect(0, 0, wallLength / 930.0f, 1);

			GameObject leftLine = ShareMethods.GetSubGameObjectBySubName(chooseObj.transform.gameObject, "LeftLine");
			GameObject rightLine = ShareMethods.GetSubGameObjectBySubName(chooseObj.transform.gameObject, "RightLine");
			if (leftLine != null)
			{
				// The end caps sit half the marker length from its centre, e.g. +243 and -243 for
				// a 486-unit marker.
				leftLine.transform.localPosition = new Vector3(wallLength / 2, 0, 0);
			}
			if (rightLine != null)
			{
				rightLine.transform.localPosition = new Vector3(-wallLength / 2, 0, 0);
			}
		}
		// The whole marker is rotated about z to the wall's angle after the children have been
		// sized.
		float angle = shareMathD.anglefromLine(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y));
		GlobalObject.wallChooseState.transform.localEulerAngles = new Vector3(0f, 0f, angle);
		SetWallBoxSize(obj);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState 2 ");
		// This flag is set only after the marker and collider are updated; on provider version 2
		// the per-wall selected-status objects are then cleared.
		isFineTuningWallAndPoint = true;
		if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersionEnum.V_2)
		{
			clearWallSelectedStatusGObj();
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState end ");
	}

	/// <summary>
	/// Resizes the BoxCollider on obj's "BOX" child; nothing happens when that child is missing.
	/// </summary>
	public void SetWallBoxSize(GameObject obj)
	{
		GameObject wallBox = ShareMethods.GetSubGameObjectBySubName(obj, "BOX");
		if (wallBox != null)
		{
			BoxCollider wallCollider = wallBox.GetComponent<BoxCollider>();
			float hParentScaleModulus = houseAnParent.localScale.x;
			//为了优化室内墙体选中困难问题，将宽度加宽
			float wallColliderBaseWidth = 120.0f;
			// At a house scale of 1 or less the thickness is divided by the scale, e.g. scale 0.5
			// gives 240 local units, so the collider keeps its 120 width once scaled. Above scale
			// 1 the thickness stays fixed at 120.
			if (hParentScaleModulus <= 1.0f)
			{
				wallCollider.size = new Vector3(wallCollider.size.x, wallColliderBaseWidth / hParentScaleModulus, 0);
			}
			else
			{
				wallCollider.size = new Vector3(wallCollider.size.x, wallColliderBaseWidth, 0);
			}
			// A collider with zero length gets its x from the wall data's WallLength; z is always
			// 0.
			if (wallCollider.size.x == 0 || wallCollider.size.y == 0)
			{
				RoomWallDto roomWallData = ShareMethods.GetWallDataByGUID(obj.name);
				if (roomWallData != null)
				{
					wallCollider.size = new Vector3((float)roomWallData.WallLength(), wallColliderBaseWidth, 0);
				}
			}
		}
	}

	/// <summary>
	/// 创建四周都按椅子功能（椅子数量），调用次函数
	/// </summary>
	/// <param name="chairId">椅子ID</param>
	/// <param name="productSpacing">椅子之间距离</param>
	/// <param name="deskChairSpacing"> 桌子和椅子之间的距离</param>
	/// <param name="direction">椅子朝向</param>
	public IEnumerator CreateSurroundDeskChair(string mainProGUID, string chairId, int productNumber, int productSpacing, int deskChairSpacing, int direction)
	{
		// A missing main product skips all creation but still runs the group-button check at the
		// end.
		ShareMethods.shareMethods.AddLogStrMessage("CreateSurroundDeskChair start mainProGUID = " + mainProGUID
			+ " chairId = " + chairId + " productNumber =" + productNumber);
		GameObject mianObj = ShareMethods.GetProductGObj(mainProGUID);
		if (mianObj != null)
		{
			FurnitureInfo3D furnitureInfoScript = mianObj.GetComponent<FurnitureInfo3D>();
			RoomProductDto product = furnitureInfoScript.GetMyProductDto();

			List<RoomProductDto> chairPros = new List<RoomProductDto>();
			Products cD3Dto = CSencesController.Instance.fnGetProducts(chairId);
			string productProsubs = "";
			List<string> productList = new List<string>();
			List<string> createProGUID = new List<string>();
			// Chairs are built only when the chair product has at least one model, and every chair
			// takes its sizes and ids from the first model.
			if (cD3Dto != null && cD3Dto.ModelList != null && cD3Dto.ModelList.Count > 0)
			{
				for (int i = 0; i < productNumber; i++)
				{
					RoomProductDto productDto = new RoomProductDto();
					productDto.isMiniVersion = cD3Dto.isMiniVersion;
					productDto.productID = cD3Dto.ID;
					productDto.price = cD3Dto.DefaultFinallyPrice;//加载默认平台价格
					productDto.productPriceID = cD3Dto.DefaultPriceID + "";
					// Each chair gets a fresh GUID and joins the shared RoomProductDtoList before
					// its 2D loading box is made, and it is assigned to the desk's room.
					productDto.gUID = Guid.NewGuid().ToString();
					productDto.categoryID = cD3Dto.CategoryID;
					productDto.DeleteStatus = (int)DeleteStatusEnum.NORMAL;
					productDto.FlipStatus = "00";//初始化翻转状态数据
					createProGUID.Add(productDto.gUID);
					productDto.realSize = cD3Dto.ModelList[0].ProductLength + "_" + cD3Dto.ModelList[0].ProductWeight + "_" + cD3Dto.ModelList[0].ProductHeight;
					productDto.originalSize = cD3Dto.ModelList[0].Length + "_" + cD3Dto.ModelList[0].Weight + "_" + cD3Dto.ModelList[0].Height;
					// The coordinate "1_1_1" is only a placeholder until the chairs are placed
					// further down.
					productDto.coordinate = 1 + "_" + 1 + "_" + 1;
					productDto.RoomDtoGuid = product.RoomDtoGuid;
					if (cD3Dto.ModelList[0].ID != null)
					{ productDto.ModelID = cD3Dto.ModelList[0].ID + ""; }
					if (cD3Dto.ModelList[0].ModelMakeUPList.Count > 0 && !string.IsNullOrEmpty(cD3Dto.ModelList[0].ModelMakeUPList[0].ID))
					{ productDto.MakeupID = cD3Dto.ModelList[0].ModelMakeUPList[0].ID + ""; }
					ShareMethods.currentProgramData.RoomProductDtoList.Add(productDto);
					if (i == 0)
					{
						// productProsubs collects the chair GUIDs joined by commas, e.g. "a" then
						// "a,b" then "a,b,c".
						productProsubs = productDto.gUID;
					}
					else { productProsubs += "," + productDto.gUID; }


					DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(productDto, cD3Dto, false);
					chairPros.Add(productDto);
					productList.Add(productDto.gUID);
					CHouse2D.cHouse2D.SetProductInRoomByGUID(productDto.gUID, productDto.RoomDtoGuid);
				}
				// Suspends the coroutine for one frame after all loading boxes are created and
				// before the desk is measured and the chairs are placed.
				yield return 0;
				ShareMethods.shareMethods.AddLogStrMessage("CreateSurroundDeskChair 1 product.realSize = " + product.realSize + " product.coordinate = " + product.coordinate);
				string[] realSizes = product.realSize.Split('_');
				string[] coordinates = product.coordinate.Split('_');
				double coordinatesX = 0, coordinatesY = 0;
				int productLength = 0, productWidth = 0;
				if (realSizes.Length >= 2 && coordinates.Length >= 2)
				{
					coordinatesX = Convert.ToDouble(coordinates[0]);
					coordinatesY = Convert.ToDouble(coordinates[1]);
					// These parsed sizes are overwritten right away by GetDeskLengthAndWidth,
					// which returns the desk's rotated bounding extent instead.
					productLength = (int)Convert.ToDouble(realSizes[0]);
					productWidth = (int)Convert.ToDouble(realSizes[1]);
				}

				GetDeskLengthAndWidth(product, out productLength, out productWidth);
				Vector2 productPosition = new Vector2();
				// Directions 1 and 2 place the chair above or below the desk, 3 and 4 to its left
				// or right, and any other value leaves (0,0). Sizes and spacing are divided by
				// furnitureScale; e.g. width 800 and spacing 100 with a scale of 10 give y + 40 +
				// 10.
				if (direction == 1)
				{
					productPosition = new Vector2((float)coordinatesX, (float)coordinatesY + productWidth / ShareMethods.furnitureScale / 2f + deskChairSpacing / ShareMethods.furnitureScale);
				}
				if (direction == 2)
				{
					productPosition = new Vector2((float)coordinatesX, (float)coordinatesY - productWidth / ShareMethods.furnitureScale / 2f - deskChairSpacing / ShareMethods.furnitureScale);
				}
				if (direction == 3)
				{
					productPosition = new Vector2((float)coordinatesX - productLength / ShareMethods.furnitureScale / 2f - deskChairSpacing / ShareMethods.furnitureScale, (float)coordinatesY);
				}
				if (direction == 4)
				{
					productPosition = new Vector2((float)coordinatesX + productLength / ShareMethods.furnitureScale / 2f + deskChairSpacing / ShareMethods.furnitureScale, (float)coordinatesY);
				}

				if (productNumber > 1 && chairPros.Count > 0)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateSurroundDeskChair 2 ");
					// With several chairs the layout is left to changeAroundyiziRotationwithnew,
					// and the chairs are then grouped around the centre point of their combined
					// bounds.
					cHouse2D.changeAroundyiziRotationwithnew(coordinatesX, coordinatesY, productLength, productWidth, 1, chairPros[0]
															, productSpacing, deskChairSpacing, direction, chairPros);
					Vector2 minPoint = new Vector2();
					Vector2 maxPoint = new Vector2();
					Vector2 groupInterCenterPoint = new Vector2();
					GroupController.Instance.getMinAndMaxPointInGroup(null, productList, out minPoint, out maxPoint, out groupInterCenterPoint);
					GroupController.Instance.addGroup(productList, null, groupInterCenterPoint.x + "_" + groupInterCenterPoint.y + "_" + 0, null);

					// The around record gets spacings multiplied back by furnitureScale together
					// with the comma-joined chair GUIDs.
					ShareMethods.shareMethods.AddOrChangeProAround(null, product, cD3Dto, direction, productNumber
								, productSpacing * ShareMethods.furnitureScale, deskChairSpacing * ShareMethods.furnitureScale, productProsubs, productLength, productWidth);

					GameObject proMainCenterObj = new GameObject();
					proMainCenterObj.name = "MainProCenterPoint";
					proMainCenterObj.transform.parent = GlobalObject.houseAnchor.transform;
					proMainCenterObj.transform.localPosition = mianObj.transform.localPosition;
					proMainCenterObj.transform.localScale = new Vector3(1, 1, 1);
					// The last entry in groupProductList is treated as the group addGroup just
					// created; the centre marker is moved under its node and the group takes the
					// desk's room.
					int currentGroupObjIndex = ShareMethods.currentProgramData.groupProductList.Count - 1;
					if (currentGroupObjIndex >= 0 && ShareMethods.currentProgramData.groupProductList[currentGroupObjIndex] != null)
					{
						GameObject currentGroupObj = GroupController.Instance.getGroupNodeObjIn2D(ShareMethods.currentProgramData.groupProductList[currentGroupObjIndex].GUID);
						proMainCenterObj.transform.parent = currentGroupObj.transform;
						//将主物品加进组里
						ShareMethods.currentProgramData.groupProductList[currentGroupObjIndex].RoomDtoGUID = product.RoomDtoGuid;
					}
					//队列中的物品加进组里
					foreach (RoomProductDto oneProduct in chairPros)
					{
						oneProduct.RoomDtoGuid = product.RoomDtoGuid;
					}
				}
				else if (productNumber == 1 && chairPros.Count > 0)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateSurroundDeskChair 3 ");
					GameObject prosObj = ShareMethods.GetProductGObj(chairPros[0].gUID);
					// A single chair keeps its z and gets 180, 90 or 270 degrees for directions 2,
					// 3 or 4; direction 1 keeps its current rotation.
					prosObj.transform.localPosition = new Vector3(productPosition.x, productPosition.y, prosObj.transform.localPosition.z);
					if (direction == 2)
					{
						prosObj.transform.localEulerAngles = new Vector3(0, 0, 180);
					}
					if (direction == 3)
					{
						prosObj.transform.localEulerAngles = new Vector3(0, 0, 90);
					}
					if (direction == 4)
					{
						prosObj.transform.localEulerAngles = new Vector3(0, 0, 270);
					}
					// Unlike the placeholder, the stored coordinate here has only the two parts
					// "x_y".
					chairPros[0].coordinate = productPosition.x + "_" + productPosition.y;
					chairPros[0].angle = prosObj.transform.localEulerAngles.z;
					chairPros[0].RoomDtoGuid = product.RoomDtoGuid;

				}
				else
				{
					// Reached when productNumber is zero or negative; the loop then created no
					// chairs.
					CSencesController.Instance.fnNewAlertCommonToast3DToIOS("椅子数量不正确,请重试");
				}
				if (ShareMethods.is3D)
				{
					// In 3D mode every chair created above also gets a 3D loading box, looked up
					// again by its GUID.
					foreach (string tempPro in createProGUID)
					{
						RoomProductDto currentProduct = ShareMethods.GetProductDataByGUID(tempPro);
						DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(currentProduct, cD3Dto);
					}
				}
			}
			else if (cD3Dto != null)
			{
				// A chair without models and a chair product that could not be fetched show
				// different toasts, and neither creates anything.
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS(cD3Dto.ID + "该椅子没有模型,请使用其它椅子");
			}
			else
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("椅子数据异常,请联网重试");
			}
		}
		ShareMethods.CheckZuHeBtnShowOrHidden();
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateSurroundDeskChair end ");
	}

	/// <summary>
	/// 四周椅子时，获取中心点物品的长度和宽度
	/// </summary>
	/// <param name="product"></param>
	/// <param name="length"></param>
	/// <param name="width"></param>
	public void GetDeskLengthAndWidth(RoomProductDto product, out int length, out int width)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDeskLengthAndWidth strat ");
		// Assumes realSize and coordinate each have at least two '_' parts, because indexes 0 and
		// 1 are read without checks.
		string[] realSizes = product.realSize.Split('_');
		string[] coordinates = product.coordinate.Split('_');
		float coordinatesX = (float)Convert.ToDouble(coordinates[0]);
		float coordinatesY = (float)Convert.ToDouble(coordinates[1]);
		float productLength = (float)Convert.ToDouble(realSizes[0]);
		float productWidth = (float)Convert.ToDouble(realSizes[1]);
		// The product's angle is mirrored as 360 minus angle before conversion to radians, and the
		// desk size is shrunk by furnitureScale to match the coordinate units.
		List<Vector2> fourVertexls = shareMathD.RotateAngleSolveFourVertex(productLength / ShareMethods.furnitureScale,
			 productWidth / ShareMethods.furnitureScale, new Vector2(coordinatesX, coordinatesY), Mathf.Deg2Rad * (360 - (float)product.angle));
		float minX = fourVertexls[0].x;
		float maxX = fourVertexls[0].x;
		float minY = fourVertexls[0].y;
		float maxY = fourVertexls[0].y;
		// Takes the axis-aligned bounds of the four rotated vertices, so a turned desk reports its
		// outer extent rather than its own length and width.
		foreach (Vector2 vertex in fourVertexls)
		{
			if (minX > vertex.x)
			{
				minX = vertex.x;
			}
			if (maxX < vertex.x)
			{
				maxX = vertex.x;
			}
			if (minY > vertex.y)
			{
				minY = vertex.y;
			}
			if (maxY < vertex.y)
			{
				maxY = vertex.y;
			}
		}
		// The span is scaled back by furnitureScale and truncated, e.g. x from -25 to 25 and y
		// from -50 to 50 with a scale of 10 give length 500 and width 1000.
		length = (int)((maxX - minX) * ShareMethods.furnitureScale);
		width = (int)((maxY - minY) * ShareMethods.furnitureScale);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDeskLengthAndWidth end ");
	}

	public void TapCurrentAroundData()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapCurrentAroundData start ");
		RoomProductDto product = null;
		// In 3D the chosen product is found by its GameObject name as GUID; in 2D it comes from
		// the FurnitureInfo3D on the chosen object. With neither, nothing is sent.
		if (ShareMethods.is3D)
		{
			if (CHouse3D.cHouse3D.currentChooseProduct != null)
			{
				product = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
			}
		}
		else
		{
			if (currentChooseProduct != null && currentChooseProduct.GetComponent<FurnitureInfo3D>() != null)
			{
				product = currentChooseProduct.GetComponent<FurnitureInfo3D>().GetMyProductDto();
			}
		}
		if (product != null)
		{
			string[] realSizes = product.realSize.Split('_');
			// These parsed values are replaced by the rotated extent from GetDeskLengthAndWidth
			// before they are serialized.
			int productLength = (int)Convert.ToDouble(realSizes[0]);
			int productWidth = (int)Convert.ToDouble(realSizes[1]);
			GetDeskLengthAndWidth(product, out productLength, out productWidth);
			string aroundDataJosn = JsonConvert.SerializeObject(new AroundData()
			{
				MainProLength = productLength,
				MainProWidth = productWidth
			});
			CSencesController.Instance.fnCurrentAroundData(aroundDataJosn);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapCurrentAroundData end ");
	}

	private void OnDoubleTap(TapGesture gesture)
	{
		// Double taps are dropped while the single-model view is shown, the mouse wheel is
		// scrolling, or the pointer is over a UI element.
		if (myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView)
		{
			return;
		}

		//iPad端该需求尚未调整完，直接屏蔽iPad时的双击
		if (ShareMethods.curDeviceType == MyDeviceType.iPad && HouseUIManger.Instance.DrawWay.State)
		{
			return;
		}

		if (isMouseScrollWhell)
		{
			return;
		}

		if (EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		// Only iPad, macOS and Windows go on; an iPad is also blocked above while the draw-way
		// state is on.
		if (ShareMethods.curDeviceType != MyDeviceType.iPad
		&& ShareMethods.curDeviceType != MyDeviceType.MacOS
		&& ShareMethods.curDeviceType != MyDeviceType.Windows)
		{
			return;
		}

		// A wall or point drag in progress swallows the double tap; the shared handler is called
		// with isLongPress false.
		if (!ShareMethods.isDragWallandPoint)
		{
			onDoubleTapAndLongPressActive(gesture.Position, false);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap end ");
	}

	private void OnLongPress(LongPressGesture gesture)
	{
	}
	/// <summary>
	/// Each guard below returns without side effects, and the numbered log lines show which check a
	/// tap got past.
	/// </summary>
	private void onDoubleTapAndLongPressActive(Vector2 gesturePosition, bool isLongPress)
	{
		#region  manual change camera position
		if (cHouse3D.quanJingObj.activeSelf)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap start ");

		if (AccurateDrawShareMathods.current.isForceSetwalllength)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 1 ");
		if (WallCenterLineDrawScript.current.isProhibitGesture())
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 2 ");
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 3 ");
		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 4 ");
		if (CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 5 ");
		// A double tap does nothing in 3D, while panning or pinching, or when user control is off.
		if (isMoveCanvas || isPinch || ShareMethods.is3D || !IsUserCntrol)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 6 ");
			return;
		}

		if (isDrawRoom)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 7 ");
		if (ShareMethods.shareMethods.isAddProductGroup)
		{
			return;
		}
		//射灯开光时特殊处理
		if (CHouse3D.cHouse3D.isSetCloudLight)
		{
			if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.CompareTag("MyLightTag"))
			{
				if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
				{
					DrawLineTo2D.current.currentDrawLine2DProductObj = null;
				}
				return;
			}
		}
		else
		{
			// Provider type 2 sends the double tap to the accurate-draw handler instead of the
			// regular one.
			if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				AccurateDrawShareMathods.current.OnDoubleTap2D();
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 8 ");
				return;
			}
			onDoubleTapAndLongPress(gesturePosition, isLongPress);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 9 ");
		}

		#endregion
	}
}
