/*
 * Turns a dropped or replace-requested product into scene changes by reading its proSort and
 * handing it to a category-specific creator or replacer. DragEnd fetches the product by ID and
 * uses the hit object and point stored on DragProductToU3D; ReplaceProductByProductDto takes the
 * current selection as its target. Every replace path works the same way: it resolves a target
 * GUID and stores the product ID in a static field. If CheckProDataIsCreate is true it starts the
 * asset download at once; otherwise it shows loading and asks the service for product details.
 * Each download callback reads the static ID stored by the most recent replace call.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using System.Windows.Forms;
using System;
using System.Timers;

public partial class DragEndCreateLoadingBox : MonoBehaviour
{
	#region 构造方法
	/// <summary>
	/// Entry point when a drag ends. It logs the call, turns camera orbit back on, loads the
	/// product record, clears drag leftovers and then dispatches. The handlers read curHitObj and
	/// curHitPoint from DragProductToU3D, so the drag code must have set them before this call.
	/// </summary>
	public static void DragEnd(string proID, bool is3D = false)
	{
		ShareMethods shareMethod = ShareMethods.shareMethods;
		shareMethod.AddLogStrMessage("DragEnd proID= " + proID + " is3D = " + is3D.ToString(), false);
		shareMethod.set3DCameraTBOrbitEnabled (true);

		// The returned record's ID is the success signal: when it is null or empty, the lookup is
		// treated as failed.
		Products productDto = CSencesController.Instance.fnGetProducts(proID, null, null);
		// Leftovers are cleared before the ID check, so a failed lookup still resets the drag
		// state.
		DragProductToU3D.dragProductToU3D.dragEndClearLastover (is3D);
		// On failure the data-error handler runs, a log naming proID is sent to the server, and
		// nothing is created.
		if(string.IsNullOrEmpty (productDto.ID))
		{
			//出错信息
			CSencesController.Instance.fnDragProDataError ();
			sendLogToServer ("DragEnd", "从数据库获取的数据中产品ID为null,产品ID:" + proID);
			return;
		}

		// Edit view takes precedence over the normal dispatch and always returns afterwards, so
		// none of the handlers below run there.
		if (EditSculptureFurredCeiling.Instance.GetCurIsEditView ()) 
		{
			// Only defaultGuiZaoNiSuCai goes to the SuCai creator. The other listed sorts and the
			// default case all go to the ShangPinAndCaiZhi creator.
			switch (productDto.proSort)
			{
			case ProduceSortList.defaultGuiZaoNiChanPin:
				CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
				break;
			case ProduceSortList.defaultGuiZaoNiSuCai:
				CreateGuiZaoNiSuCai_EditSculptureFurredCeiling (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
				break;
			case ProduceSortList.defaultGuiZaoNiCaiZhi:
				CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
				break;
			default:
				CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
				break;
			}
			return;
		}

		// Normal dispatch, where several sorts share one handler. For door, window and hole, the
		// DoorWinHoleEnum argument decides how the shared creator treats the product.
		switch (productDto.proSort) 
		{
		case ProduceSortList.defaultMenID://门
			CreateDoorWinHoleLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID,DoorWinHoleEnum.door);
			break;
		// Window, floor-to-ceiling window and balcony all count as a window here.
		case ProduceSortList.defaultChuangID://窗
		case ProduceSortList.defaultLuoDiChuangID://落地窗
		case ProduceSortList.defultYangTai://阳台
			CreateDoorWinHoleLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID,DoorWinHoleEnum.win);
			break;
		case ProduceSortList.defaultWallHole://孔
			CreateDoorWinHoleLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID,DoorWinHoleEnum.hole);
			break;
		// Wallpaper, whole-wall and wall-tile products share one wall handler.
		case ProduceSortList.defaultQiangZhiID://墙纸
		case ProduceSortList.defaultZhengQiang://整墙
		case ProduceSortList.defaultQiangZhuanID://墙砖
			CreateWallPaperAllOrSingle (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		// Skirting and top lines share a handler that is also passed is3D.
		case ProduceSortList.defaultTiJiaoXian://踢脚线
		case ProduceSortList.defaultDingXian://顶线
			CreateTiJiaoXianOrDingXianAllOrSingle (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		case ProduceSortList.defaultDiBanID://地板
		case ProduceSortList.defaultDiZhuanID://地板砖
			CreateDiBanDiZhuanLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		// These sorts go to the generic product creator, the same creator the default case uses.
		case ProduceSortList.defaultBedID://床
		case ProduceSortList.defaultShiPinID://石膏线
		case ProduceSortList.defaultDiTanID://地毯
		case ProduceSortList.defaultSolriRel://瓶花
		case ProduceSortList.defaultHuanRaoZhuo://落地装饰
		case ProduceSortList.defaultHuanRaoYi://环绕装饰
		case ProduceSortList.defaultCommon://其他(2017-03-09新增)
			CreateProductLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		case ProduceSortList.defaultBoDaXian://波打线
			CreateBoDaXianLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		case ProduceSortList.defaultYaoXian://腰线
			CreateYaoXianLoadingBoxAllOrSingle (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		case ProduceSortList.defaultDingQi://顶棋
		case ProduceSortList.defaultKouBan://扣板
			CreateDingQiOrKouBanLoadingBox (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		case ProduceSortList.defaultGuiZaoNiChanPin://轨造泥产品
			CreateGuiZaoNiChanPinLoadingBoxAllOrSingle (productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		// This sort creates nothing, and no toast or loading change follows.
		case ProduceSortList.defaultTianHuaBanID://天花板
			//暂不处理
			break;
		// Any sort not listed is treated as a generic product.
		default:
			CreateProductLoadingBox (productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint, proID);
			break;
		}
	}
	#endregion

	#region 替换产品
	//替换产品
	public static void ReplaceProductByProductDto(Products proDto)
	{
		// Mirrors DragEnd's category mapping for replacement. Door, window and hole pass the ints
		// 1, 2 and 3 described on replaceDoorWinHole instead of the enum.
		switch (proDto.proSort) 
		{
		case ProduceSortList.defaultMenID://门
			replaceDoorWinHole(proDto,1);
			break;
		case ProduceSortList.defaultChuangID://窗
		case ProduceSortList.defaultLuoDiChuangID://落地窗
		case ProduceSortList.defultYangTai://阳台
			replaceDoorWinHole(proDto,2);
			break;
		case ProduceSortList.defaultWallHole://孔
			replaceDoorWinHole(proDto,3);
			break;
		case ProduceSortList.defaultQiangZhiID://墙纸
		case ProduceSortList.defaultZhengQiang://整墙
		case ProduceSortList.defaultQiangZhuanID://墙砖
			replaceWallPaper (proDto);
			break;
		case ProduceSortList.defaultTiJiaoXian://踢脚线
		case ProduceSortList.defaultDingXian://顶线
			replaceTiJiaoXianOrDingXian (proDto);
			break;
		case ProduceSortList.defaultDiBanID://地板
		case ProduceSortList.defaultDiZhuanID://地板砖
			replaceFloor (proDto);
			break;
		case ProduceSortList.defaultBedID://床
		case ProduceSortList.defaultShiPinID://石膏线
		case ProduceSortList.defaultDiTanID://地毯
		case ProduceSortList.defaultSolriRel://瓶花
		case ProduceSortList.defaultHuanRaoZhuo://落地装饰
		case ProduceSortList.defaultHuanRaoYi://环绕装饰
		case ProduceSortList.defaultCommon://其他(2017-03-09新增)
			replaceProduct(proDto);
			break;
		case ProduceSortList.defaultBoDaXian://波打线
			replaceBoDaXian (proDto);
			break;
		case ProduceSortList.defaultYaoXian://腰线
			replaceYaoXian (proDto);
			break;
		case ProduceSortList.defaultDingQi://顶棋
		case ProduceSortList.defaultKouBan://扣板
			replaceDingQi (proDto);
			break;
		// Replacing this sort does nothing.
		case ProduceSortList.defaultGuiZaoNiChanPin://轨造泥产品
			break;
		default:
			replaceProduct(proDto);
			break;
		}
	}

	//上一次点击替换的产品id
	private static string curReplaceProID;
	//返回需要替换产品的ID
	private static string returnReplaceProGUID()
	{
		// Gives null when nothing is selected. In 3D it keeps the text before the first
		// underscore, so an object named "G7_2" gives "G7". In 2D it returns the full object name.
		string resultGUID = null;
		if (ShareMethods.is3D) 
		{
			if (CHouse3D.cHouse3D.currentChooseProduct != null) 
			{
				resultGUID = CHouse3D.cHouse3D.currentChooseProduct.name.Split ('_') [0];
			}
		} else 
		{
			if (DrawRoomScript.drawRoomScript.currentChooseProduct != null) 
			{
				resultGUID = DrawRoomScript.drawRoomScript.currentChooseProduct.name;
			}
		}
		return resultGUID;
	}

	#region 顶棋
	private static string curReplaceDoorID;
	private static string curReplaceWinID;
	private static string curReplaceHoleID;
	/// <summary>
	/// Read by replaceCeilingTexture when the ceiling download finishes.
	/// </summary>
	private static string curReplaceCeilingID;
	//替换顶棋
	static void replaceDingQi(Products proDto)
	{
		// Ceiling replacement needs a clicked room. Without one, only a toast is shown.
		if(!string.IsNullOrEmpty (ShareMethods.currentClickRoomGUID))
		{
			curReplaceCeilingID = proDto.ID;
			// When the product's data passes this check, the detail request is skipped and the
			// download starts at once with undo/redo recording on.
			bool isCreate = CheckProDataIsCreate (proDto);
			ShareMethods.shareMethods.AddLogStrMessage ("replaceProduct isCreate =" + isCreate.ToString (),false);
			string roomGUID = ShareMethods.currentClickRoomGUID;
			if (isCreate) 
			{
				replaceCeilingData (proDto, roomGUID,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				// The detail request sends only this one product ID.
				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = roomGUID;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				// The JSON userInfo carries the target GUID and product ID, so the success
				// callback can find the target again after the request returns.
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				// Success and failure are handled by the shared replace callbacks, which sit
				// outside these category branches.
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		}else 
		{
			// No room is clicked, so the user is asked to pick one again.
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的顶面进行替换.",0);
		}
	}
	//替换顶棋
	public static void replaceCeilingData(Products proDto,string roomGUID,bool insertUndoRedo)
	{
		// A product with no models cannot be downloaded. Loading is hidden in case the service
		// path showed it, and a toast asks the user to retry.
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			// The undo flag travels as text appended to the target. For example, room "R1" with
			// insertUndoRedo true gives "R1_true", which comes back to the callback as
			// insertUndoRedoStr.
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// replaceCeilingTexture is passed as the completion callback, and the combined string
			// is returned to it unchanged.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceCeilingTexture, null,roomGUID + "_" + insertStr);
		} else {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的地面进行替换.",0);
		}
	}

	//生成某个顶棋
	static void replaceCeilingTexture (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
	{
		// A download error hides loading and shows a retry toast, with no scene change.
		if (isError) {
			//隐藏loading
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换",0);
		} else {
			// On success the real change is handed to ReplaceProductScript, together with the ID
			// stored by the last replaceDingQi call.
			ReplaceProductScript.Instance.createReplaceCeilingTexture (proDto,insertUndoRedoStr,curReplaceCeilingID);
		}
	}
	#endregion

	#region 腰线
	/// <summary>
	/// Stores the waistline product ID for replaceYaoXianTexture.
	/// </summary>
	private static string curReplaceYaoXianID;
	//替换腰线
	static void replaceYaoXian(Products proDto)
	{
		// A waistline replace needs a chosen 3D object. Its full name, not split, becomes the
		// target GUID.
		if (CHouse3D.cHouse3D.currentChooseProduct != null) 
		{
			curReplaceYaoXianID = proDto.ID;
			bool isCreate = CheckProDataIsCreate (proDto);
			if (isCreate) 
			{
				// Local replaces record undo/redo. External callers of replaceYaoXianData get
				// false unless they pass true.
				replaceYaoXianData (proDto, CHouse3D.cHouse3D.currentChooseProduct.name,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = CHouse3D.cHouse3D.currentChooseProduct.name;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				// Same detail-request path as the other categories, with the chosen object's name
				// as GUIDStr.
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		} else 
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的腰线进行替换.",0);
		}
	}

	//替换腰线
	public static void replaceYaoXianData(Products proDto, string wallGUID,bool insertUndoRedo = false)
	{
		// The no-model branch hides loading and shows a waistline toast.
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// Produces userData such as "Obj5_true" for replaceYaoXianTexture.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceYaoXianTexture, null,wallGUID + "_" + insertStr);
		} else {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的腰线进行替换.",0);
		}
	}

	//生成某个腰线
	static void replaceYaoXianTexture (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
	{
		// Errors end the flow here with a retry toast.
		if (isError) {
			//隐藏loading
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换",0);
		} else 
		{
			// Hands off using curReplaceYaoXianID from the most recent replaceYaoXian call.
			ReplaceProductScript.Instance.createReplaceYaoXianTexture (proDto,insertUndoRedoStr,curReplaceYaoXianID);
		}
	}
	#endregion

	#region 波打线
	/// <summary>
	/// Stores the border-line product ID for replaceBoDaXianTexture.
	/// </summary>
	private static string curReplaceBoDaXianID;
	//替换波打线
	static void replaceBoDaXian(Products proDto)
	{
		// The target is the chosen 3D object's full name, as in the waistline path.
		if (CHouse3D.cHouse3D.currentChooseProduct != null) 
		{
			curReplaceBoDaXianID = proDto.ID;
			bool isCreate = CheckProDataIsCreate (proDto);
			if (isCreate) 
			{
				// Direct path with undo/redo recording when the data check passes.
				replaceBoDaXianData (proDto, CHouse3D.cHouse3D.currentChooseProduct.name,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = CHouse3D.cHouse3D.currentChooseProduct.name;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		} else 
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的波打线进行替换.",0);
		}
	}

	//替换波打线
	public static void replaceBoDaXianData(Products proDto, string wallGUID,bool insertUndoRedo = false)
	{
		// Without models, loading is hidden and a border-line toast is shown.
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// The combined target and flag string is returned to replaceBoDaXianTexture.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceBoDaXianTexture, null,wallGUID + "_" + insertStr);
		} else {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的波打线进行替换.",0);
		}
	}

	//生成某个波打线
	static void replaceBoDaXianTexture (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
	{
		if (isError) {
			//隐藏loading
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换",0);
		} else 
		{
			// Hands off using the ID stored by the latest replaceBoDaXian call.
			ReplaceProductScript.Instance.createReplaceBoDaXianTexture (proDto,insertUndoRedoStr,curReplaceBoDaXianID);
		}
	}
	#endregion

	#region 踢脚线或者顶线
	/// <summary>
	/// Kept separate from the top-line ID, so each one holds its own last value between calls.
	/// </summary>
	private static string curReplaceTiJiaoXianID;
	private static string curReplaceDingXianID;
	//替换踢脚线或者顶线
	static void replaceTiJiaoXianOrDingXian(Products proDto)
	{
		// Needs a selected skirting or top line in the 3D house.
		if (CHouse3D.cHouse3D.curTiJiaoXianAndDingXian != null) 
		{
			// Only the field matching this product's sort is updated. The other field keeps
			// whatever an earlier call stored, and both are passed on later.
			if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
			{
				curReplaceTiJiaoXianID = proDto.ID;
			} else if(proDto.proSort == ProduceSortList.defaultDingXian)
			{
				curReplaceDingXianID = proDto.ID;
			}
			bool isCreate = CheckProDataIsCreate (proDto);
			// Target is room GUID plus line name. For example, room "R1" and line "L3" give
			// "R1_L3", and the download userData becomes "R1_L3_true".
			string xianGUIDStr = ShareMethods.currentClickRoomGUID+"_"+ CHouse3D.cHouse3D.curTiJiaoXianAndDingXian.name;
			if (isCreate) 
			{
				replaceTiJiaoXianOrDingXianData (proDto, xianGUIDStr,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = xianGUIDStr;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		} else 
		{
			// The toast wording depends on the sort. A product of any other sort gets no message.
			if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的踢脚线进行替换.",0);
			} else if(proDto.proSort == ProduceSortList.defaultDingXian)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的顶线进行替换.",0);
			}

		}
	}

	//替换踢脚线或者顶线
	public static void replaceTiJiaoXianOrDingXianData(Products proDto, string wallGUID,bool insertUndoRedo)
	{
		// Without models, loading is hidden and the toast matches the sort.
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// replaceTiJiaoXianOrDingXianTexture receives the combined string as
			// insertUndoRedoStr.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceTiJiaoXianOrDingXianTexture, null,wallGUID + "_" + insertStr);
		} else {
			CUserInterface.fnSetLoading ("0");
			if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的踢脚线进行替换.",0);
			} else if(proDto.proSort == ProduceSortList.defaultDingXian)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的顶线进行替换.",0);
			}
		}
	}

	//生成某个踢脚线或者顶线
	static void replaceTiJiaoXianOrDingXianTexture (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
	{
		if (isError) {
			//隐藏loading
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换",0);
		} else 
		{
			// Both stored IDs are passed, so the receiver gets the latest skirting ID and the
			// latest top-line ID whichever one this call changed.
			ReplaceProductScript.Instance.createReplaceTiJiaoXianOrDingXianTexture (proDto,insertUndoRedoStr,curReplaceTiJiaoXianID,curReplaceDingXianID);
		}
	}
	#endregion

	#region 替换墙纸
	/// <summary>
	/// Combines wall GUID, side and product ID (for example "W1_B_P9"), or waistline GUID and
	/// product ID, and is read by replaceWallPaperTexture.
	/// </summary>
	private static string curReplaceWallID;
	//替换墙纸
	static void replaceWallPaper (Products proDto)
	{
		RoomWallDto oldWallDto = null;
		YaoXianDto yaoXianDto = null;
		// The wall is found from one of three selections, checked in order. An object tagged
		// "Wall" with a parent gives the parent's name. An object tagged "WallParent" gives its
		// own name. Otherwise the chosen 3D product's yaoXianDto is used.
		if (DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.CompareTag ("Wall")
			&& DrawWallSizeInfo.current.currentObj.transform.parent != null) 
		{

			oldWallDto = ShareMethods.GetWallDataByGUID (DrawWallSizeInfo.current.currentObj.transform.parent.name);
		} else if(DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.CompareTag ("WallParent")) 
		{
			oldWallDto = ShareMethods.GetWallDataByGUID (DrawWallSizeInfo.current.currentObj.transform.name);
		} else if (CHouse3D.cHouse3D.currentChooseProduct != null 
			&& CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> () != null
			&& CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ().yaoXianDto != null) 
		{
			yaoXianDto = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ().yaoXianDto;
		}

		// A found wall takes precedence over a waistline selection.
		if (oldWallDto != null) 
		{
			string sideStr = "A";
			// The side is taken from the selected object's name. A case-insensitive match of
			// "wallmesh_b" means side B; anything else, including a WallParent object's own name,
			// means A.
			if (DrawWallSizeInfo.current.currentObj.transform.name.ToLower ().Contains ("wallmesh_b")) 
			{
				sideStr = "B";
			}
			curReplaceWallID = oldWallDto.gUID + "_" + sideStr + "_" + proDto.ID;
			bool isCreate = CheckProDataIsCreate (proDto);
			ShareMethods.shareMethods.AddLogStrMessage ("replaceWallPaper isCreate =" + isCreate.ToString (), false);
			if (isCreate) 
			{
				// The target passed on is wall GUID and side, without the product ID, for example
				// "W1_B".
				replaceWallPaperData (proDto, oldWallDto.gUID + "_" + sideStr,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = oldWallDto.gUID + "_" + sideStr;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		} else if (yaoXianDto != null) 
		{
			bool isCreate = CheckProDataIsCreate (proDto);
			ShareMethods.shareMethods.AddLogStrMessage ("replaceWallPaper isCreate =" + isCreate.ToString (), false);
			curReplaceWallID = yaoXianDto.GUID + "_" + proDto.ID;
			if (isCreate) 
			{
				replaceWallPaperData (proDto, yaoXianDto.GUID,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = yaoXianDto.GUID;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		} else 
		{
			// With no wall and no waistline selected, only a toast is shown.
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的墙面进行替换.",0);
		}
	}

	//替换墙纸
	public static void replaceWallPaperData(Products proDto, string wallGUID,bool insertUndoRedo = false)
	{
		// Same model check as the other categories, with a wall-specific toast.
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// Gives userData such as "W1_B_true" to replaceWallPaperTexture.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceWallPaperTexture, null,wallGUID + "_" + insertStr);
		} else {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的墙面进行替换.",0);
		}
	}

	//生成某个墙纸
	static void replaceWallPaperTexture (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
	{
		if (isError) {
			//隐藏loading
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换",0);
		} else 
		{
			// Hands off using curReplaceWallID, which encodes both the target and the product.
			ReplaceProductScript.Instance.createReplaceWallPaperTexture (proDto,insertUndoRedoStr,curReplaceWallID);
		}
	}
	#endregion

	#region 替换地板
	/// <summary>
	/// Read by replaceFloorTexture when the floor download finishes.
	/// </summary>
	private static string curReplaceFloorID;
	//替换地板
	static void replaceFloor(Products proDto)
	{
		// Floor replacement needs a clicked room, even when a border line is what gets replaced.
		if (!string.IsNullOrEmpty (ShareMethods.currentClickRoomGUID))
		{
			curReplaceFloorID = proDto.ID;
			bool isCreate = CheckProDataIsCreate (proDto);
			ShareMethods.shareMethods.AddLogStrMessage ("replaceProduct isCreate =" + isCreate.ToString (),false);
			string roomGUID = ShareMethods.currentClickRoomGUID;

			// If the chosen 3D product carries a boDaXianDto, the border line's GUID replaces the
			// room GUID as the target.
			if (CHouse3D.cHouse3D.currentChooseProduct != null
				&& CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> () != null
				&& CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ().boDaXianDto != null) 
			{
				//这是波打线
				roomGUID = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D> ().boDaXianDto.GUID;
			}

			if (isCreate) 
			{
				// Direct path, passing whichever GUID was chosen above.
				replaceFloorData (proDto, roomGUID,true);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = roomGUID;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				// Same detail-request path as the other categories, carrying the possibly
				// substituted GUID.
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		}else 
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的地面进行替换.",0);
		}
	}

	//替换地板
	public static void replaceFloorData(Products proDto, string roomGUID,bool insertUndoRedo)
	{
		// Without models, loading is hidden and a floor toast is shown.
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// Produces userData such as "R1_true" for replaceFloorTexture.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceFloorTexture, null,roomGUID + "_" + insertStr);
		} else {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的地面进行替换.",0);
		}
	}

	//生成某个地板
	static void replaceFloorTexture (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
	{
		if (isError) {
			//隐藏loading
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换",0);
		} else 
		{
			// Hands off using curReplaceFloorID from the last replaceFloor call.
			ReplaceProductScript.Instance.createReplaceFloorTexture (proDto,insertUndoRedoStr,curReplaceFloorID);
		}
	}
	#endregion

	/// <summary>
	/// 替换门窗孔
	/// </summary>
	/// <param name="proDto"></param>
	/// <param name="type">1:门;2:窗;3:孔.</param>
	static void replaceDoorWinHole(Products proDto,int type)
	{
		// Uses the current 2D or 3D selection. A null or empty result means no target, and only a
		// toast follows.
		string doorGUID = returnReplaceProGUID ();
		if (!string.IsNullOrEmpty (doorGUID)) 
		{
			// Only the field matching type is updated, and only for 1, 2 or 3.
			if (type == 1) {
				curReplaceDoorID = proDto.ID;
			} else if (type == 2) {
				curReplaceWinID = proDto.ID;
			} else if (type == 3) {
				curReplaceHoleID = proDto.ID;
			}
			bool isCreate = CheckProDataIsCreate (proDto);
			ShareMethods.shareMethods.AddLogStrMessage ("replaceProduct isCreate =" + isCreate.ToString (),false);
			if (isCreate) 
			{
				// The same type value is passed on so it reaches the download userData.
				replaceDoorWinHoleData (proDto, doorGUID,true,type);
			} else 
			{
				//显示loading
				CUserInterface.fnSetLoading ("1");

				List<string> proIDS = new List<string> ();
				proIDS.Add (proDto.ID);
				CallModelAPIUserInfo resultInfo = new CallModelAPIUserInfo ();
				resultInfo.GUIDStr = doorGUID;
				resultInfo.proIDStr = proDto.ID;
				resultInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
				string userInfo = JsonConvert.SerializeObject (resultInfo);
				UnityToService.unityToService.GetProductDetailsService (proIDS, ZFTools.GetCustomerID (), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
			}
		} else 
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的模型进行替换.",0);
		}
	}

	/// <summary>
	/// 替换门窗孔
	/// </summary>
	/// <param name="proDto"></param>
	/// <param name="doorName"></param>
	/// <param name="type">1:门;2:窗;3:孔.</param>
	public static void replaceDoorWinHoleData(Products proDto, string doorName,bool insertUndoRedo,int type)
	{
		// Keeps the text before the first underscore, so a full object name and an already split
		// GUID both give the same base GUID.
		string doorGUID = doorName.Split ('_') [0];
		if (proDto.ModelList != null && proDto.ModelList.Count> 0) {
			string insertStr = "false";
			if (insertUndoRedo) {
				insertStr = "true";
			}
			// The type is appended after the flag. For example, GUID "D1", undo on and type 2 give
			// "D1_true_2" for replaceDoorWinHoleGObj.
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, replaceDoorWinHoleGObj, null,doorGUID+"_" + insertStr + "_" + type.ToString());
		} else {
			// A product with no models hides loading and shows a generic model toast.
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的模型进行替换.",0);
		}
	}
	#endregion
}
