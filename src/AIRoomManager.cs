/*
 * Lets a user drag a template room (the "AI" room) onto a floor of the current house plan, then
 * fills that room with the template's products. While the user drags, DragAIRoomUpdate casts a ray
 * under the pointer, highlights the floor or walls it hits and keeps that floor in dragHitFloor.
 * DragAIRoomEnd uses that floor and the room selected in ShareMethods to check whether the target
 * room can take the template, and either reports a result code to the native side through
 * CSencesController or starts CreateAIRoom. CreateAIRoom saves the whole plan as JSON in
 * oldHouseJson, loads the template JSON from a local file or its URL, and retypes the room. It
 * then clears the room, runs a template builder and loads products through Load3DRoom or
 * Load2DRoom. CancelAI stops that work, destroys the loading boxes, restores the plan from
 * oldHouseJson and rebuilds the room through RestoreRoomClearFrontProduct.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json;

/// <summary>
/// Scene component that holds the template-room state for a single drag-and-load cycle; the fields
/// below are overwritten by each new drop.
/// </summary>
public class AIRoomManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the instance that wakes last is the one other scripts reach through this
	/// field.
	/// </summary>
	public static AIRoomManager current;

	[HideInInspector]
	public bool isAIroomCreate = true;

	[HideInInspector]
	public bool beginLoadAIRoom;     //表示ai样板房开始加载产品
	[HideInInspector]
	public int allLoadNum;    //ai样板房总加载个数
	[HideInInspector]
	public int curLoadNum;    //ai样板房当前已加载的个数
	/// <summary>
	/// Target room, looked up from ShareMethods.currentClickRoomGUID at drop time; CancelAI looks
	/// it up again after restoring the plan, because the restore replaces every room object.
	/// </summary>
	public RoomDto addRoomDto;
	/// <summary>
	/// Deserialized template plan; GetAllProductDtos reads its RoomList.
	/// </summary>
	private HouseLayoutSolutionDto AIHouseDto;
	/// <summary>
	/// Whole plan serialized before the template changes anything; CancelAI restores from it and
	/// the 3D undo record in returnUnuserdProductsJson stores it.
	/// </summary>
	public string oldHouseJson;
	/// <summary>
	/// Template record fetched by GUID in DragAIRoomEnd; CreateAIRoom and AiRoomIsContinue rely on
	/// it still being set from the last drop.
	/// </summary>
	private MyDBAIRoomData dbAIRoomData;

	/// <summary>
	/// Filled by GetNoCreateProductIDs, which appends to it; both ID lists are emptied only at the
	/// start of DragAIRoomEnd.
	/// </summary>
	private List<string> NocreateProductIDs = new List<string> ();  //当前AI套件缺失的产品数组
	/// <summary>
	/// Passed to the builder factory together with allProducts, and later compared against the
	/// template's ProductIDs to work out which products were not loaded.
	/// </summary>
	private List<string> createProductIDs = new List<string> ();  //当前AI套件应该加载的产品数组


	/// <summary>
	/// Product records for the template's IDs, looked up by GetAllProductDtos; setDownloadedProNum
	/// and both room loaders search it by ID.
	/// </summary>
	private List<Products> allProducts;  //ai样板房所有应该加载的产品

	/// <summary>
	/// The floor under the last drag position; DragAIRoomEnd refuses the drop when it is null.
	/// </summary>
	private GameObject dragHitFloor;  //xxooJSDrag时被拖拽射线碰撞的地板
	/// <summary>
	/// Handles kept so that CancelAI can stop the loading coroutines partway through.
	/// </summary>
	private Coroutine load3DRoomCoroutine;  //加载3D样板房协程
	private Coroutine createAIRoomCoroutine;  //创建样板房协程



	void Awake ()
	{
		current = this;
	}
	void Start ()
	{
		
	}

	//解析ai样板房json文件
	private void SetAIHouseDataByAIHouseJsonURL ()
	{
	}

	//拖拽进来的接收消息
	public void DragAIRoomUpdate (string jsonvalue)
	{
		// The message is "x_y" in screen units, e.g. "120.5_300" gives (120.5, 300); parts after
		// the second are ignored, and a message with no '_' throws when index 1 is read.
		string[] broadPoints = jsonvalue.Split ('_');  //从服务器传过来的坐标值
		Vector2 currentPos = new Vector2 (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (broadPoints [0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (broadPoints [1]));

		// On iOS the coordinates come in a different screen space and are converted before the ray
		// is built.
		if (ShareMethods.CheckPlatformIsiOS ()) {
			currentPos = ShareMethods.IosPositionToU3D (currentPos);
		}

		//隐藏射线碰撞地板
		if (dragHitFloor != null) {
			// Each update first undoes the previous highlight. In 3D the remembered floor goes
			// back to white; in 2D the walls of the currently selected room go back to the default
			// wall colour.
			if (ShareMethods.is3D) {
				CHouse3D_Drag.setObjectColorWithChild (dragHitFloor, Color.white);
			} else {
				RoomDto room = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);
				if (room != null) {
					foreach (string wallGUID in room.WallGUIDList) {
						RoomWallDto wall = ShareMethods.GetWallDataByGUID (wallGUID);
						if (wall != null) {
							GameObject wallObj = ShareMethods.GetWallGObj (wall);
							if (wallObj != null) {
								// Plans with ProviderVersion 2 draw walls as UITexture widgets;
								// all other plans tint the Renderer material instead.
								if (ShareMethods.currentProgramData.ProviderVersion == 2) {
									wallObj.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor;
								} else {
									wallObj.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
								}
							}
						}
					}
				}
			}
			dragHitFloor = null;
		}


		// Casts from the camera of the active view, with a range of 100 units, and returns every
		// hit, not only the nearest one.
		RaycastHit[] raycastHit2D;  //射线结果
		if (ShareMethods.is3D) {
			raycastHit2D = Physics.RaycastAll (ShareMethods.DiliScreenPointToRay (new Vector3 (currentPos.x, currentPos.y, 0), GlobalObject.camera3D), 100f);
		} else {
			raycastHit2D = Physics.RaycastAll (ShareMethods.DiliScreenPointToRay (new Vector3 (currentPos.x, currentPos.y, 0), GlobalObject.camera2D), 100f);
		}

		if (ShareMethods.is3D == false) {
			foreach (RaycastHit rayHit in raycastHit2D) {
				// In 2D the collider name is used as the room GUID; a floor-tagged collider whose
				// name matches no room is skipped, and the loop goes on to the next hit.
				if (rayHit.collider.CompareTag ("Floor")) {   
					RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID (rayHit.collider.name);
					if (rdto != null) {
						dragHitFloor = rayHit.collider.gameObject;
						//如果碰撞到的地板不是上一次的，就把上一次的地板墙重新還原回去，再设置新的地板和墙高亮
						if (ShareMethods.currentClickRoomGUID != null && rdto.gUID != ShareMethods.currentClickRoomGUID) {
							RoomDto lastroomdto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);
							if (lastroomdto != null) {
								foreach (string wallGUID in lastroomdto.WallGUIDList) {
									RoomWallDto wall = ShareMethods.GetWallDataByGUID (wallGUID);
									if (wall != null) {
										GameObject wallObj = ShareMethods.GetWallGObj (wall);
										if (wallObj != null) {
											if (ShareMethods.currentProgramData.ProviderVersion == 2) {
												wallObj.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor;
											} else {
												wallObj.GetComponent<Renderer> ().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
											}
										}
									}
								}
							}
						}

						//设置当前选中的房间
						ShareMethods.currentClickRoomGUID = rdto.gUID;
						// currentChooseRoom is read later by CreateAIRoom to rename the room's
						// label.
						GameObject floor = ShareMethods.GetFloorGObj (rdto.gUID);
						DrawRoomScript.drawRoomScript.currentChooseRoom = floor;

						//高亮选中地板并更改墙颜色､
						foreach (string wallGUID in rdto.WallGUIDList) {
							RoomWallDto wall = ShareMethods.GetWallDataByGUID (wallGUID);
							if (wall != null) {
								GameObject wallObj = ShareMethods.GetWallGObj (wall);
								if (wallObj != null) {
									if (ShareMethods.currentProgramData.ProviderVersion == 2) {
										wallObj.GetComponent<UITexture> ().color = ZFTools.BrandGreen;
									} else {
										wallObj.GetComponent<Renderer> ().material.color = ZFTools.BrandGreen;
									}
								}
							}
						}
						// Stops at the first valid floor. If no hit qualifies, dragHitFloor stays
						// null from the reset above, and a drop there is refused.
						return;
					}
				}
			}
		} else {
			// In 3D the tag is compared without regard to case, and the floor is accepted without
			// looking up a room; the room that DragAIRoomEnd uses is whichever was selected
			// before.
			if (raycastHit2D.Length > 0) {
				foreach (RaycastHit rayHit in raycastHit2D) {
					GameObject tgameObject = rayHit.transform.gameObject;

					if (tgameObject.tag.ToLower () == "floor") {
						dragHitFloor = tgameObject;
						CHouse3D_Drag.setObjectColorWithChild (tgameObject, CHouse3D_Drag.overColor);
						return;
					}
				}
			}
		}
	}
	//xxooJSDragEnd关键词
	public void DragAIRoomEnd (string AIRoomGUID)
	{
		// Set before any of the checks, so it is set even when the drop is refused.
		CHouse2D_UndoAndRedo.isRecordHave2D = true;

		// Both lists belong to a single drop attempt and are reset here before anything can fill
		// them.
		NocreateProductIDs.Clear ();
		createProductIDs.Clear ();

		//如果碰撞地板为null，即无法在此区域放置
		if (dragHitFloor == null) {
			// Each rejection sends a result code to the native side and hides the loading spinner;
			// "2" means there was no floor under the drop point.
			CSencesController.Instance.fnIsApplyNoopsuchePut ("2");  //退出编辑模式
			CUserInterface.fnSetLoading ("0"); 
			return;
		}

		//恢复碰撞地板颜色
		if (ShareMethods.is3D) {   
			// Only the 3D floor tint is undone here; in 2D the green walls of the selected room
			// stay coloured.
			CHouse3D_Drag.setObjectColorWithChild (dragHitFloor, Color.white);
		} 
		dragHitFloor = null;

		//加载圈露出来 
		CUserInterface.fnSetLoading ("1"); 

		ShareMethods.shareMethods.AddLogStrMessage ("DragAIRoomEnd = " + AIRoomGUID);
		// Comes from the selected-room GUID, which the 2D drag updates; a null result is handled
		// two checks further down.
		addRoomDto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);  //为空时或取的问题，该类里取
		dbAIRoomData = CSencesController.Instance.fnGetAIRoomData (AIRoomGUID);
		//首先判断店铺数据库是否下载ai样板房数据且该数据有效
		if (dbAIRoomData != null && (dbAIRoomData.AIHouseJsonURL == null || dbAIRoomData.AIHouseJsonURL.Length < 5)) {
			CSencesController.Instance.fnIsApplyNoopsuchePut ("3");
			CUserInterface.fnSetLoading ("0"); 
			return;
		}

		//判断拖动地方是否可以拖AI房间，比如可以拖卫生间，不能拖阳台
		if (addRoomDto == null || dbAIRoomData == null) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("人工智能样板间未找到，请重新尝试", 0);  //提示
			CUserInterface.fnSetLoading ("0"); 
			return;
		}

		//判断要拖入的房间是否适合此样板房
		if (!checkAddRoomHaveDoorWinCanCreateAIRoom ()) {
			CSencesController.Instance.fnIsApplyNoopsuchePut ("0");
			CUserInterface.fnSetLoading ("0"); 
			return;   //判断本房间有无可用门窗（比如可用门），及可加载AI套房id
		}
		//判断要拖入的房间是否适合此AI 样板房
		bool isRoomHaveProduct = checkAddRoomHaveProduct ();   //判断本房间是否有产品
		// Outcomes of the three checks below: a room with products and the same type gives "1"
		// (ask whether to replace); an empty room with a different type gives "2"; a room with
		// products and a different type gives "3"; an empty room with the same type loads at once.
		// Types are compared as strings, so RoomType 3 matches romeTypeCode "3".
		if (isRoomHaveProduct) {
			if (dbAIRoomData.RoomType.ToString () == addRoomDto.romeTypeCode) {   
				//如果房间的类型和AI 样板房的类型一致，弹框提示“原有产品会被清除，加载新的AI样板房”
				CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS ("1");
				CUserInterface.fnSetLoading ("0"); 
				return;
			}
		}
		//本房间没有产品，但原本的房间类型和AI样板房类型一致,弹框提示“是否将X房样板房保存”
		if (!isRoomHaveProduct) {
			if (dbAIRoomData.RoomType.ToString () != addRoomDto.romeTypeCode) {
				CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS ("2");
				CUserInterface.fnSetLoading ("0"); 
				return;
			}
		}
		if (isRoomHaveProduct) {
			if (dbAIRoomData.RoomType.ToString () != addRoomDto.romeTypeCode) {
				CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS ("3");
				CUserInterface.fnSetLoading ("0"); 
				return;
			}
		}

		//开始遍历每个产品是否在产品库有对应的id，并更新2D，3D的数据显示
		createAIRoomCoroutine = StartCoroutine (CreateAIRoom ());
	}

	//当前房间有套件，但样板房房间类型一致时的选择 num -- 1 要进行切换样板房  0 不切换样板房
	public void AiRoomIsContinue (string num)
	{
		// Answer to a native confirmation. "1" loads using the room and template left by the last
		// DragAIRoomEnd; any other value only hides the spinner.
		if (num == "1") {
			CUserInterface.fnSetLoading ("1"); 
			createAIRoomCoroutine = StartCoroutine (CreateAIRoom ());
		} else {
			CUserInterface.fnSetLoading ("0"); 
		}
	}


	//判断《本房间》是否可以加载该房间的ai样板房
	private bool checkAddRoomHaveDoorWinCanCreateAIRoom ()
	{
		// Returns true only when the room has at least one door that is not deleted and also a
		// window. A window is a live window, a live hole, or a door whose product has CategoryID
		// 10000.
		bool isCanSetup = false;
		bool door = false;  //是否有门
		bool win = false;  //是否有窗
		bool doorwinID = false;  //是否有门窗产品库（10000-窗）id
		List<string> doorGUIDS = new List<string> ();  //门产品guid名称，后面根据该门guid查询门产品库id
		// Null walls and walls with DeleteStatus 1 are skipped.
		foreach (var wall in addRoomDto.WallGUIDList) {
			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID (wall);
			if (wallDto == null) {
				continue;
			}
			if (wallDto.DeleteStatus == 1)
				continue;//墙的状态
			// Once a door has been found, later walls skip their doors. Door product IDs are
			// therefore gathered only from the first wall that has a live door, and doors marked
			// isGaiaDefault are not gathered.
			if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0 && !door) {
				foreach (var d in wallDto.WallDoorList) {
					if (d != null && d.DeleteStatus != 1) {
						door = true;  ///只有存在门，且这扇门不是状态1才判断true
						if (!d.isGaiaDefault) {
							doorGUIDS.Add (d.doorProductID);
						}
					}
				}
			}
			if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0) {
				foreach (var d in wallDto.WallWindowList) {
					if (d != null && d.DeleteStatus != 1) {
						win = true;  ///只有存在窗，且这扇窗不是状态1才判断true
						break;
					}
				}
			}
			//是否存在飘窗
			if (!win && wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0) {
				foreach (var d in wallDto.WallHoleList) {
					if (d != null && d.DeleteStatus != 1) {
						win = true;  ///只有存在窗，且这扇窗不是状态1才判断true
						break;
					}
				}
			}

			// Both conditions met, so there is no need to scan the remaining walls.
			if (door && win) {
				break;
			}
		}

		//本房间可能不存在门窗（飘窗窗户又算入产品库），此时需要继续判断产品库是否有属性为窗的产品
		if (!win) {
			// Fallback for rooms with no window or hole: a door whose product is in category 10000
			// counts as a window. For example, a room whose only opening is such a door passes the
			// check.
			if (doorGUIDS.Count > 0) {
				List<Products> list = CSencesController.Instance.fnGetProductsByProductIDs (doorGUIDS);
				foreach (Products pro in list) {
					if (pro != null) {
						if (pro.CategoryID == 10000) {
							win = true;
							break;
						}
					}
				}
			} 
		}

		if (door && win) {
			isCanSetup = true;
		}

		return isCanSetup;
	}

	//判断该房间是否有产品
	private bool checkAddRoomHaveProduct ()
	{
		// Matches a product when DeleteStatus is 0 and its RoomDtoGuid contains the room's GUID as
		// a substring, not only when the two are equal.
		bool isroomHave = false;
		foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList) {
			if (product != null) {
				if (product.DeleteStatus == 0) {
					if (addRoomDto != null && !string.IsNullOrEmpty (product.RoomDtoGuid) && product.RoomDtoGuid.Contains (addRoomDto.gUID)) {
						isroomHave = true;
						break;
					}
				}
			}
		}
		return isroomHave;
	}

	private IEnumerator CreateAIRoom ()
	{
		// Taken before any change to the plan, so that CancelAI and the undo record can return to
		// this state.
		oldHouseJson = JsonConvert.SerializeObject (ShareMethods.currentProgramData);
		CUserInterface.fnSetLoading ("1"); 

		//读取本地样板房数据是否更新了，无需判断url的长度大小来判断是否更新

		string localURL = ShareMethods.ReturnAIRoomHouseJsonChoosePath (dbAIRoomData.AIHouseJsonURL);
		ShareMethods.shareMethods.AddLogStrMessage ("CreateAIRoom localURL = " + localURL);

		//默认url从线上加载
		string downloadURL = null;
		FileInfo persistentFile = new FileInfo (localURL.Replace ("file://", ""));
		bool isCreatLoacl = false;
		isAIroomCreate = true;
		// A cached file is read through WWW with its file URL; otherwise the online URL is used,
		// and isCreatLoacl marks that the download must be written to the cache.
		if (persistentFile.Exists) {
			downloadURL = localURL;
		} else {   //如果本地没有住区样板房数据，就从线上url请求
			isCreatLoacl = true;
			downloadURL = dbAIRoomData.AIHouseJsonURL;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("CreateAIRoom downloadURL = " + downloadURL);

		//必须是string类型传入，否则WWW请求会把String \ /反斜杠等转义
		WWW _www = new WWW (downloadURL);

		// The coroutine resumes only after the request has finished.
		yield return _www;

		// Success needs an empty error string. On failure the plan has not been changed, so the
		// code only shows a toast and signals completion.
		if (string.IsNullOrEmpty (_www.error) && _www.isDone) {
			if (isCreatLoacl) {
				// The cache is written before parsing, so a template that fails to parse is still
				// cached.
				ShareMethods.CreateAssetsFile (localURL.Replace ("file://", ""), _www.bytes, _www.bytes.Length);
			}
			string aiHouseJson = _www.text;
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateAIRoom aiHouseJson = " + aiHouseJson);
			AIHouseDto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto> (aiHouseJson);
			CUserInterface.fnSetLoading ("1"); 
			ShareMethods.shareMethods.AddLogStrMessage ("CreateAIRoom 11");
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateAIRoom 22");
			// The room takes the template's type, style and matching display name; the name is
			// also written to the room's NameLabel if that child has a UILabel.
			addRoomDto.romeTypeCode = dbAIRoomData.RoomType.ToString ();  //修改房间类型
			addRoomDto.roomStyleID = dbAIRoomData.StyleID;
			string roomName = null;
			ShareMethods.shareMethods.Returnroomproperties (dbAIRoomData.RoomType, out roomName);
			addRoomDto.name = roomName;  //修改房间名称
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateAIRoom 33");

			if (DrawRoomScript.drawRoomScript.currentChooseRoom != null) {   //设置房间名称显示
				if (DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find ("NameLabel") != null) {
					GameObject roomnameobj = DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find ("NameLabel").gameObject;
					if (roomnameobj.GetComponent<UILabel> () != null) {
						roomnameobj.GetComponent<UILabel> ().text = roomName;
					}
				}
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateAIRoom 44");

			// The area display includes room data, so it is redrawn when shown.
			if (DrawRoomScript.drawRoomScript.IsAreaShow) {   //如果房间显示面积，就需要更新面积显示
				DrawRoomScript.drawRoomScript.ShowAreaRulers ();
			}
			// Links the room to the template record.
			addRoomDto.AIRoomID = dbAIRoomData.GUID;

			//开始遍历每个产品是否在产品库有对应的id，并更新2D，3D的数据显示。
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateAIRoom 55");
			// Product records must be looked up before the builder call, because allProducts is
			// passed to it.
			GetAllProductDtos ();

			//清除原本的家店铺中选中房间中的产品
			FastLoadShowRoom.current.ClearChooseRoomAllProduct (addRoomDto);
			// Waits one tenth of a second after clearing the room's products before the builder
			// runs.
			yield return new WaitForSeconds (0.1f);

			// A null builder means this room type has no template support; a message is shown and
			// the room is restored as a cancel restores it.
			AIRoomBuilderBase builder = AiRoomBuliderFactory.getBuilder (AIHouseDto, dbAIRoomData.GUID, addRoomDto, allProducts,createProductIDs);
			if (builder != null) {
				allLoadNum = allProducts.Count;  //需要加载的3d产品数量
				curLoadNum = 0;   //当前加载3D产品的数量
				// The builder and the object creation run in separate try blocks, so a builder
				// exception is logged and the products are still loaded.
				try {
					builder.Builder (); 
				} catch (Exception e) {
					ShareMethods.shareMethods.AddLogStrMessage ("My3DDragSetDoorWinDisplayStatus catch error = " + e.Message);
				}

				try {
					createRoomGobj (addRoomDto);
				} catch (Exception e) {
					ShareMethods.shareMethods.AddLogStrMessage ("createRoomGobj addRoomDto error = " + e.Message);
				}
			} else {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("该类型的智能房间稍后开放,敬请期待!", 0);  //提示

				StartCoroutine (CancelAI ());   //还原房间数据，并让原生释放资源，再戳开人工智能显示的方法
			}
		} else {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("智能房间下载失败,请检查您的网络.", 0);  //提示

			CSencesController.Instance.fnreturnAiRoomComplete ();   //让原生释放资源，再戳开人工智能显示的方法
		}

		ShareMethods.shareMethods.AddLogStrMessage ("loadProduct end");
	}
		

	public void setDownloadedProNum (string proID)
	{
		// Advances curLoadNum once for each entry in allProducts with a matching ID, but only
		// while curLoadNum is at most allLoadNum - 2. With allLoadNum 5 it stops at 4. It must not
		// be called before GetAllProductDtos has filled allProducts.
		foreach (Products pro in allProducts) {
			if (pro != null) {
				if (pro.ID == proID) {
					if (curLoadNum <= allLoadNum - 2) {
						curLoadNum++;
					}
				}
			}
		}
	}

	private void GetAllProductDtos ()
	{
		// Joins the template record's comma-separated IDs with the Products string of the template
		// room whose gUID equals the record GUID. For example, "a,b" joined with "b,c" gives
		// a,b,c. Only the first such room that has Products is used, and duplicates already in the
		// record's list are kept.
		List<string> productIDs = new List<string> (dbAIRoomData.ProductIDs.Split (','));
		foreach (RoomDto roomdto in AIHouseDto.RoomList) {  //获得外部产品
			if (roomdto != null) {
				if (roomdto.DeleteStatus != 1) {
					if (roomdto.gUID == dbAIRoomData.GUID) {
						if (roomdto.Products != null) {
							string[] roompros = roomdto.Products.Split (',');
							foreach (string pro in roompros) {
								if (!productIDs.Contains (pro)) {
									productIDs.Add (pro);
								}
							}
							break;
						}
					}
				}
			}
		}
		allProducts = CSencesController.Instance.fnGetProductsByProductIDs (productIDs);   //获取所有添加进入ai房间的产品
	}
		
	//iOS获取缺少的产品列表
	public void returnUnuserdProductsJson ()
	{
		// In 3D, pushes an undo step that holds the room and the pre-template JSON before
		// reporting which products were loaded.
		if (ShareMethods.is3D) {
			//此处注意要在加载完家产品数据后再进行记录，因为有的产品需要计算家的包围盒，如果在加载产品之前记录，会算出家的包围盒，导致加载产品后进行撤销时位置不对
			CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.AddSuDa, addRoomDto, oldHouseJson);
		}
		// Appends to NocreateProductIDs, so a second call without a new drop repeats its entries.
		GetNoCreateProductIDs ();
		var unusedProducts = new returnUnuserdProducts ();
		unusedProducts.HouseGUID = ShareMethods.currentProgramData.gUID;
		unusedProducts.AIRoomID = dbAIRoomData.GUID;
		unusedProducts.NoLoad = NocreateProductIDs;
		unusedProducts.Load = createProductIDs;
		unusedProducts.RoomType = addRoomDto.romeTypeCode;
		unusedProducts.StyleID = addRoomDto.roomStyleID;
		unusedProducts.downLoadUrl = dbAIRoomData.ImageFilePath;
		unusedProducts.SmallImageUrl = dbAIRoomData.SmallImageFilePath;
		// The report goes to the native side as JSON with both ID lists and the template's image
		// paths.
		string method = JsonConvert.SerializeObject (unusedProducts);
		CSencesController.Instance.fnShowNoopsuchePutUnAddProductID (method);
	}

	//获得过去AI样板房不在产品库的产品数组和加载的产品
	private void GetNoCreateProductIDs ()
	{
		// For example, ProductIDs "a,b,c" with createProductIDs [a] yields [b,c]; the comparison
		// is exact string match, so stray spaces around commas count as different IDs.
		string[] IDs = dbAIRoomData.ProductIDs.Split (',');
		foreach (string id in IDs) {
			if (!createProductIDs.Contains (id)) {
				NocreateProductIDs.Add (id);
			}
		}
	}

	//创建产品
	private void createRoomGobj (RoomDto room)
	{
		// A null room does nothing. The 3D load is a coroutine kept for cancelling, while the 2D
		// load runs at once.
		if (room != null) {
			if (ShareMethods.is3D) {
				load3DRoomCoroutine=StartCoroutine (Load3DRoom (room));
			} else {
				Load2DRoom (room);
			}
		}
	}
		
	//加载2D样板房
	private void Load2DRoom (RoomDto room)
	{
		ShareMethods.shareMethods.AddLogStrMessage ("Load2DRoom start");
		// Floor textures update in their own coroutine, alongside the product work below.
		StartCoroutine (DrawRoomScript.drawRoomScript.SetAll2DFloorTexture ());   //更新所有地板

		// Two passes over the plan's products. The first gathers the GUIDs that will get a 2D
		// loading box into TotalProduct; the second starts thumbnail downloads and creates those
		// boxes. A product qualifies when it is not deleted, has a product record in allProducts,
		// and either has no room GUID or has one contained in this room's GUID.
		if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
			List<string> diveceGUID = new List<string> ();
			foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList) {
				if (product != null) {
					if (product.DeleteStatus != 1) {
						if ((string.IsNullOrEmpty (product.RoomDtoGuid)) || (room.gUID.Contains (product.RoomDtoGuid))) {
							Products cD = null;   //获得产品库解析出的产品
							foreach (Products pro in allProducts) {
								if (pro.ID == product.productID) {
									cD = pro;
									break;
								}
							}
							if (cD != null) {  //是否为硬装产品，硬装产品不添加碰撞盒，也不添加缩略图
								if (!ShareMethods.shareMethods.isOnlyCreateIn3D (product.categoryID)) {  //判断首页是否显示该产品
									if (!string.IsNullOrEmpty (product.productID) && !string.IsNullOrEmpty (product.gUID)) {
										if (!diveceGUID.Contains (product.gUID)) {
											diveceGUID.Add (product.gUID);
										}
									}
								}
							}
						}
					}
				}
			}
			// Assigned before any box is created, so the download manager has the full set of
			// GUIDs it should expect.
			DownloadManage.downloadManage.TotalProduct = diveceGUID;
			foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList) {
				if (product != null) {
					if (product.DeleteStatus != 1) {
						if ((string.IsNullOrEmpty (product.RoomDtoGuid)) || (room.gUID.Contains (product.RoomDtoGuid))) {
							Products cD3Dto = null;   //获得产品库解析出的产品
							foreach (Products pro in allProducts) {
								if (pro.ID == product.productID) {
									cD3Dto = pro;
									break;
								}
							}
							if (cD3Dto != null) {
								ShareMethods.shareMethods.AddLogStrMessage ("Load2DRoom cD3Dto = " + cD3Dto.ID);
								// The thumbnail is requested for every matched product, including
								// those that are created only in 3D and get no 2D box.
								DownloadManage.downloadManage.downloadButtonImageUrl (cD3Dto.ButtonImageUrl, cD3Dto);
								if (!ShareMethods.shareMethods.isOnlyCreateIn3D (product.categoryID)) {  //判断首页是否显示该产品
									ShareMethods.shareMethods.AddLogStrMessage ("Load2DRoom _product.categoryID = " + product.categoryID);
									DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D (product, cD3Dto);
								}
							}
						}
					}
				}
			}
			// Set only when the plan has products; for an empty list the flag keeps its previous
			// value.
			beginLoadAIRoom = true;

		}
		ShareMethods.shareMethods.AddLogStrMessage ("Load2DRoom end");
	}



	//加载3D样板房
	public IEnumerator Load3DRoom (RoomDto currentRoom)
	{
		if (this == null || gameObject == null || !gameObject.activeSelf || !enabled) {   //判断是否释放了脚本，为了ai样板房操作取消后，该协程中止，不再执行，因为此时该脚本已被释放
			yield return null;
		}

		// Here, unlike in the 2D pass, a product belongs to the room when its RoomDtoGuid contains
		// the room's GUID.
		CUserInterface.fnSetLoading ("1"); 

		ShareMethods.shareMethods.AddLogStrMessage ("Load3DRoom start");

		List<string> diveceGUID = new List<string> ();
		// First pass: counts products in this room that have no 3D object yet and are not created
		// only in 3D, and sets them as the download manager's expected total.
		foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList) {
			if (product != null) {
				if (product.DeleteStatus != 1) {
					if (product.RoomDtoGuid != null && product.RoomDtoGuid.Contains (currentRoom.gUID)) {
						if (ShareMethods.GetProduct3DGObj (product.gUID) == null) {  //判断本地是否有，且首页没有，然后判断首页是否显示该产品
							if (!ShareMethods.shareMethods.isOnlyCreateIn3D (product.categoryID)) {  //判断首页是否显示该产品
								if (!string.IsNullOrEmpty (product.productID) && !diveceGUID.Contains (product.productID)) {
									diveceGUID.Add (product.gUID);
								}
							}
						}
					}
				}
			}
		}

		DownloadManage.downloadManage.TotalProduct = diveceGUID;

		// Second pass: products that already have a 3D object are moved under their group node
		// (which is created if missing); the rest get a loading box.
		foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList) {
			if (product != null) {
				if (product.DeleteStatus != 1) {
					if (product.RoomDtoGuid != null && product.RoomDtoGuid.Contains (currentRoom.gUID)) {   //首先判断产品是否是属于这个放置的房间
						if (ShareMethods.GetProduct3DGObj (product.gUID) != null) {
							var productObj = ShareMethods.GetProduct3DGObj (product.gUID);  //判断本地是否有，且首页没有，然后判断首页是否显示该产品
							//新的组合状态的group和组合提示的group暂时应该只有一层，所以解析后是在扫描产品的父节点，查看父节点的guid与group的guid的关系来判断是不是组合

							//重新放置模型到group下 note：果断最简单的方法
							HouseGroupProduct group;
							HouseGroupProduct level1Group;
							GroupController.Instance.GetProductInGroupAndLevel1Group (product.gUID, out group, out level1Group);
							if (group != null) {
								//判断组是否创建
								if (GroupController.Instance.getGroupNodeObjIn3D (group.GUID) == null) {
									//组节点未创建，需要创建，先创建空物体
									GroupController.Instance.addGroupParentNodeIn3D (group);
								}
								if (productObj != null) {
									GameObject groupNodeObj = GroupController.Instance.getGroupNodeObjIn3D (group.GUID);
									productObj.transform.parent = groupNodeObj.transform;
									// The coordinate is "x_z" in plan units; x and z, and
									// marginFloor as height, are each divided by
									// ShareMethods.exceptNum to give the local position inside the
									// group.
									string[] cs = product.coordinate.Split ('_');  //获得坐标位置
									productObj.transform.localPosition = new Vector3 (float.Parse (cs [0]) / ShareMethods.exceptNum, (float)product.marginFloor / ShareMethods.exceptNum, float.Parse (cs [1]) / ShareMethods.exceptNum);
								}
							}
						} else {   
							//获得产品所属的品牌系统updatetime，文件路径，从本地解析出来
							Products cD3Dto = null;
							foreach (Products proo in allProducts) {
								//由于硬装产品与软装产品的ID值一致（wall-GUID，doorGUID，customImageGUID值一样），判断需要时软装产品且房间一致
								if (proo != null) {
									if (proo.ID == product.productID) {
										cD3Dto = proo;
										break;
									}
								}
							}
							// When the product uses a model other than the record's first one,
							// that model and its makeup replace the first model. Otherwise, a
							// makeup ID that differs and is not "0" replaces the first model's
							// makeup list.
							if (cD3Dto.ModelList.Count > 0) {  //判断是否换产品
								if (cD3Dto.ModelList [0].ID != product.ModelID) {
									ProductModels productModel = CSencesController.Instance.fnGetProductModels (product.ModelID);
									productModel.ModelMakeUPList = new List<ProductModelTextures> ();
									productModel.ModelMakeUPList.Add (CSencesController.Instance.fnGetProductModelTextures (product.MakeupID));
									cD3Dto.ModelList [0] = productModel;
								} else {  //判断是否换皮肤
									if (cD3Dto.ModelList [0].ModelMakeUPList.Count > 0) {
										if (cD3Dto.ModelList [0].ModelMakeUPList [0].ID != product.MakeupID) {
											// The makeup ID is parsed as an integer, and 0 is the
											// default, which keeps the current makeup.
											if (int.Parse (product.MakeupID) != 0) {   //默认皮肤为0
												cD3Dto.ModelList [0].ModelMakeUPList.Clear ();
												cD3Dto.ModelList [0].ModelMakeUPList.Add (CSencesController.Instance.fnGetProductModelTextures (product.MakeupID));
											}
										}
									}
								}
							}

							DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D (product, cD3Dto);
						}
					}
				}
			}
		}

		beginLoadAIRoom = true;

		ShareMethods.shareMethods.AddLogStrMessage ("Load3DRoom product end");

		//创建3D地板、墙面纹理具体需要用到的贴图
		List<RoomWallDto> currentRoomWallList = new List<RoomWallDto> ();
		foreach (string wallGUID in currentRoom.WallGUIDList) {
			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID (wallGUID);   //获得墙
			if (wallDto != null) {
				if (wallDto.DeleteStatus == 0) {  //状态值必须是0，才是正常3D墙
					currentRoomWallList.Add (wallDto);
				}
			}
		}

		yield return DrawRoomScript.drawRoomScript.SetAllWallTexture (currentRoomWallList, null);  //更新房间所有墙体
		yield return DrawRoomScript.drawRoomScript.SetAllCeilAndFloorTexture ();   //更新所有地板 

		ShareMethods.shareMethods.AddLogStrMessage ("Load3DRoom wall end");

		//创建房间的门窗（飘窗也算在里面，因为归类到门窗库）
		List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData (currentRoom, null);
		if (cAllWalls != null) {
			// For each wall: creates the door, window and hole boxes for products that are found,
			// then the wall's custom images and its line mouldings, then calls RefulshYaoXian.
			for (int i = 0; i < cAllWalls.Count; i++) {
				if (cAllWalls [i].WallDoorList != null && cAllWalls [i].WallDoorList.Count > 0) {   //门
					for (int j = 0; j < cAllWalls [i].WallDoorList.Count; j++) {
						RoomWallDoorDto cDoor = cAllWalls [i].WallDoorList [j];
						if (cDoor != null) {
							if (cDoor.DeleteStatus != 1) {
								Products cD = CSencesController.Instance.fnGetProducts (cDoor.doorProductID);
								if (cD != null) {
									DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D (cDoor, null, cD);
								}
							}
						}
					}
				}
				if (cAllWalls [i].WallWindowList != null && cAllWalls [i].WallWindowList.Count > 0) {   //窗
					for (int j = 0; j < cAllWalls [i].WallWindowList.Count; j++) {
						RoomWallWindowDto cWin = cAllWalls [i].WallWindowList [j];
						if (cWin != null) {
							if (cWin.DeleteStatus != 1) {
								Products cD = CSencesController.Instance.fnGetProducts (cWin.doorProductID);
								if (cD != null) {
									DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D (null, cWin, cD);
								}
							}
						}
					}
				}
				if (cAllWalls [i].WallHoleList != null && cAllWalls [i].WallHoleList.Count > 0) {   //飘窗
					for (int j = 0; j < cAllWalls [i].WallHoleList.Count; j++) {
						RoomWallHoleDto cHole = cAllWalls [i].WallHoleList [j];
						if (cHole != null) {
							if (cHole.DeleteStatus != 1) {
								// 通过产品id查询产品不使用item_no + guid的方式
								Products ap = CSencesController.Instance.fnGetProducts (cHole.doorProductID);
								if (ap != null) {
									DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D (cHole, ap);
								}
							}
						}
					}
				}

				//判断房间是否含有自定义图片数据，有没有自定义图片数据的墙，防止反射墙没有判断是多余的
				foreach (HouseUsedCustomImage usedImage in ShareMethods.currentProgramData.HouseUsedCustomImage) {
					if (usedImage != null) {
						if (usedImage.State != 1) {
							//自定义图片和墙关系需要重新建立，所以此处都会进行创建
							if (usedImage.WallGUID == cAllWalls [i].gUID && usedImage.gUID != null && usedImage.gUID.Length > 5) {  //必须有自定义图片的id，防止生成的自定义图片数据中ID为空的情况
								//更新自定义图片2,反射正常
								yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(usedImage,true,false);
							}
						}
					}
				}

				GameObject _3DWallObj = ShareMethods.GetWall3DGObj (cAllWalls [i]);
				if (_3DWallObj) {
					CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData (cAllWalls [i], _3DWallObj);
				}
				DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian (cAllWalls [i], true);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("Load3DRoom door win end");

		//加载房间中m自定义图片
		foreach (HouseUsedCustomImage curCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage) {
			if (curCustomImage != null) {
				if (curCustomImage.State != 1) {
					//判断房间是否含有属于该房间的墙体的自定义图片数据
					if (curCustomImage.WallGUID.Contains (currentRoom.gUID)) {
						{
							//自定义图片和墙关系需要重新建立，所以此处都会进行创建
							//更新自定义图片3,反射异常
							yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(curCustomImage,true,false);
						}
					}
				}
			}
		}

		//创建墙面和地板艺术造型
		DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian (currentRoom, true, false);

		ShareMethods.shareMethods.AddLogStrMessage ("Load3DRoom end");

		//加载2d图片,因为需要进行碰撞框的判断，所以再加载完3D产品后进行2D产品加载
		Load2DRoom (currentRoom);
	}
	//加载AI样板房被取消，此时下载的产品开始停止，并且缩略图材质开始消失
	public IEnumerator CancelAI ()
	{
			
		// The load flag and the download queues are cleared first, so that nothing still in flight
		// starts new objects while the cancel runs.
		beginLoadAIRoom = false;
		DownloadManage.downloadManage.TotalProduct.Clear ();   //取消加载中未下载的产品数据
		//防止取消AI样板房后，文件少解析，模型不显示了，所以要先清除两个字典
		DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear ();   //需要移除正在等待列表中的产品，防止卡顿的时候快速取消加载后，然后继续重复加载的问题

		//取消AI，优化Ai加载速度时加上的
		if (createAIRoomCoroutine != null) {
			// Stops the template load and the 3D room load if they are still running; their
			// handles are cleared so a later cancel does not stop them again.
			StopCoroutine (createAIRoomCoroutine);
		}
		createAIRoomCoroutine = null;
		if (load3DRoomCoroutine != null) {
			StopCoroutine (load3DRoomCoroutine);
		}
		load3DRoomCoroutine = null;

		//销毁所有的3D装载框
		foreach (string diveceGUID in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys) {
			GameObject boxgobj = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic [diveceGUID];
			if (boxgobj != null) {
				DestroyImmediate (boxgobj);
			}
		}
		DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear ();  //清空装载框字典
		//取消AI时销毁所有的2D装载框
		foreach (string diveceGUID in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys) {
			GameObject boxgobj = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic [diveceGUID];
			if (boxgobj != null) {
				DestroyImmediate (boxgobj);
			}
		}
		DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear ();  //清空装载框字典

		ShareMethods.shareMethods.AddLogStrMessage ("CancelMatch 111");
		isAIroomCreate = false;

		DownloadManage.downloadManage.clearSceneDeleteWaitingLoad ();
		ShareMethods.shareMethods.cancelURL (); 

		// Waits one tenth of a second before clearing the room's products, so the stops above take
		// effect first.
		yield return new WaitForSeconds (.1f);
		FastLoadShowRoom.current.ClearChooseRoomAllProduct (addRoomDto);   //此处要清除选中房间的产品，内部含已避免了清楚时，个别产品此时还没有释放的情况

		CSencesController.Instance.fnreturnAiRoomComplete ();   //让原生释放资源，再戳开人工智能显示的方法

		//取消后将本地数据还原到修改前
		try {
			// Any exception from parsing the snapshot, including a null oldHouseJson, is
			// swallowed, and the current plan is kept.
			ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto> (oldHouseJson);
		} catch {
		}
		// The restored plan holds new room objects, so the target room must be looked up again
		// before the rebuild.
		addRoomDto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);


		ShareMethods.shareMethods.AddLogStrMessage ("CancelMatch 222");
		yield return new WaitForSeconds (.1f);

		// Waits one tenth of a second before the rebuild; a null room makes the rebuild return
		// immediately.
		RestoreRoomClearFrontProduct (addRoomDto);

		ShareMethods.shareMethods.AddLogStrMessage ("CancelMatch end");

	}

	//还原房间，先清除之前的房间的产品  --  UtilsApi UpdatePlanFinish方法中copy
	public void RestoreRoomClearFrontProduct (RoomDto room)
	{
		// No room means nothing to rebuild, and no spinner is shown.
		if (room == null) {
			return;
		}

		CUserInterface.fnSetLoading ("1"); 
		StartCoroutine (DrawRoomScript.drawRoomScript.SetAll2DFloorTexture ());   //更新所有地板

		if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
			//在 房间内的产品也都还原成和自己的时间戳的样板房中的产品一样的顺序
			foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList) {
				if (product != null) {
					// An empty room GUID matches every product; otherwise the product's room GUID
					// must be contained in this room's GUID.
					if ((string.IsNullOrEmpty (room.gUID)) || (product.RoomDtoGuid != null && room.gUID.Contains (product.RoomDtoGuid))) {
						if (product.DeleteStatus != 1) {
							// A wall reference longer than 5 characters that names a floor or
							// ceiling is cleared, so the product is not attached to that surface
							// on the rebuild.
							if (product.wallGUID != null && product.wallGUID.Length > 5) {
								if (product.wallGUID.Contains ("Floor") || product.wallGUID.Contains ("Ceil")) {   //3D还原房间时才会出现这个问题，比如客厅里放一个地柜2D墙，然后客厅再放个软装在地柜上，这个软装产品会被加到2D墙的潜规则中，再加装修成3D房间时会有问题，此时必须把他清除
									product.wallGUID = "";
								}
							}

							// The return value is not used.
							ShareMethods.GetProductGObj (product.gUID);

							Products cD = CSencesController.Instance.fnGetProducts (product.productID);   //获得产品库解析出的产品
							//根据加载的样板房对应的硬装来创建，此时的所有软装应该都没有加载出来（切换店铺会直接挂掉，研发同学目前没有找到原因）
							if (cD != null && !string.IsNullOrEmpty (cD.ButtonImageUrl)) {
								DownloadManage.downloadManage.downloadButtonImageUrl (cD.ButtonImageUrl, cD);
							}
							if (!ShareMethods.shareMethods.isOnlyCreateIn3D (product.categoryID)) {  //判断首页是否显示该产品
								DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D (product, cD);
							}

							// Reattaches the product to the room named by its own RoomDtoGuid,
							// which may be a different room from the one being restored.
							if (product.RoomDtoGuid != null && product.RoomDtoGuid != "") {
								RoomDto proPointone = ShareMethods.GetRoomDtoDataByGUID (product.RoomDtoGuid);
								if (proPointone != null) {
									//改变产品的潜规则属于那个房间
									CHouse2D.cHouse2D.SetProductInRoomByGUID (product.gUID, proPointone.gUID);
								}
							}
						}
					}
				}
			}

			if (!ShareMethods.is3D) {
				DrawRoomScript.drawRoomScript.load2DOrGo3DScene = true;
			}
		}

		//判断2d效果图遮挡剔除面的碰撞器数据是否存在，存在就销毁（改需求时忘了改这个），必须要在判断3d效果图句柄判断之上，因为改需求前，2D时也会创建，所以有些产品库的老版本数据2D时也可能遮挡剔除面数据，所以必须先销毁
		GameObject CullingObj = ShareMethods.GetSubGameObjectBySubName (GlobalObject.houseAnchor, "RoomOcclusionCulling");
		if (CullingObj != null) {
			UnityEngine.Object.Destroy (CullingObj);
		}

		//判断是否是3D环境下
		if (ShareMethods.is3D) {
			// ProviderVersion 1 rebuilds the room through Go3DByAsynchronous; any other version
			// looks up the room's GaiaRoom and uses the accurate-draw path.
			if (ShareMethods.currentProgramData.ProviderVersion == 1) {
				//注意这个需要加载异步，以A待操作需要优化加载速度
				StartCoroutine (DrawRoomScript.drawRoomScript.Go3DByAsynchronous (true, room, null, true, false));
			} else {
				GaiaDrawingEnginee.GaiaRoom cGR = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID (room.gUID);
				StartCoroutine (DrawRoomScript.drawRoomScript.AccurateDrawGo3DByAsynchronous (cGR, true, true));
			}      
		} 

		//当前房间原本的地板墙创建后，将该状态变为YES
		DrawRoomScript.drawRoomScript.load2DOrGo3DScene = true;
	}
}
