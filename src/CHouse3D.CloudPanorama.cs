/*
 * Places the sun marker and its light-range disc for a room, positions the panorama camera, opens
 * and closes a downloaded cloud-rendered panorama, applies render-camera settings sent as
 * underscore-separated strings, and builds a CAD description of the drawn plan. The panorama flow
 * runs in a fixed order: checkCloudPanorama with state "1" starts the download, then
 * checkCloudPanoramaCallBack either shows the texture or, if either argument is null, calls
 * checkCloudPanorama with state "0" to undo it. The fields curPanoramaURL, curPanoramSolutionID
 * and isCheckQuanJingIn2D carry state between these calls. SetCurCloudPerspective state "4" stores
 * the image size that state "0" needs before it can change the field of view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Windows.Forms;

public partial class CHouse3D : MonoBehaviour
{
	/// <summary>
	/// Sizes the light disc around the room centre, creates default sun data when none exists, and
	/// places and tints the sun object from that data. The HomeMode branch keeps its sun on
	/// currentProgramData and the AccurateMode branch keeps it on the room. Any other mode and room
	/// pairing does nothing.
	/// </summary>
	public void SetRoomSunGObj(RoomDto roomDto)
	{
		// This branch runs only when no room is passed, yet it still passes that null room to
		// GetRoomCenter.
		if (roomDto == null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj start HomeMode");
			float roomMaxNum = 0;
			Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out roomMaxNum); //户型中偏心距最大的值
			GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, -0.01f, roomCenter.y / ShareMethods.exceptNum);//初始化光照的位置
			// Rounds the radius up to the next multiple of 15 strictly above the value. For
			// example, 20 gives (int)1.33 + 1 = 2, so 30; exactly 30 gives 3, so 45. The disc
			// scale below is the diameter.
			float r2 = ((int)(roomMaxNum / ShareMethods.exceptNum / 15) + 1) * 15; //日光灯的r
			GlobalObject.lightRange.transform.localScale = new Vector3(r2 * 2, r2 * 2, 1);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 1");
			// Defaults are written only once. Sun data that was already saved keeps its values,
			// including marginFloor and waiJing.
			if (ShareMethods.currentProgramData.sunDto == null)
			{
				ShareMethods.currentProgramData.sunDto = new SunDto();
				ShareMethods.currentProgramData.sunDto.GUID = Guid.NewGuid().ToString();
				ShareMethods.currentProgramData.sunDto.isOpen = true;
				ShareMethods.currentProgramData.sunDto.status = 1;
				ShareMethods.currentProgramData.sunDto.angle = 45;
				ShareMethods.currentProgramData.sunDto.marginFloor = 10;
				ShareMethods.currentProgramData.sunDto.SunType = 1;
				if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) &&
				    DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
				{
					ShareMethods.currentProgramData.sunDto.waiJing = 5;
					ShareMethods.currentProgramData.sunDto.IsHome = false;
				}
				else
				{
					ShareMethods.currentProgramData.sunDto.waiJing = 1;
					ShareMethods.currentProgramData.sunDto.IsHome = true;
				}
				// The default point lies on the edge of the light disc on the +x side of the
				// centre. It is stored in drawing units as "x_y", before the division by
				// exceptNum.
				ShareMethods.currentProgramData.sunDto.coordinate = (roomCenter.x + (r2) * ShareMethods.exceptNum) + "_" +
				                                                    (roomCenter.y);
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 2");
			}
			// Covers saved sun data whose coordinate string is empty.
			if (string.IsNullOrEmpty(ShareMethods.currentProgramData.sunDto.coordinate))
			{
				ShareMethods.currentProgramData.sunDto.coordinate = (roomCenter.x + (r2) * ShareMethods.exceptNum) + "_" +
				                                                    (roomCenter.y);
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 4");
			// The coordinate must be two numbers joined by a single underscore. Index 0 goes to
			// local x and index 1 to local z.
			var pos_x = float.Parse((ShareMethods.currentProgramData.sunDto.coordinate.Split('_')[0])) / ShareMethods.exceptNum;
			var pos_y = float.Parse((ShareMethods.currentProgramData.sunDto.coordinate.Split('_')[1])) / ShareMethods.exceptNum;
			GlobalObject.taiYang.SetActive(true);
			// Height is marginFloor divided by exceptNum and furnitureScale, so the HomeMode
			// default of 10 gives 10 / exceptNum / furnitureScale.
			GlobalObject.taiYang.transform.localPosition = new Vector3(pos_x,
				(float)ShareMethods.currentProgramData.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale,
				pos_y);
			// Child 0 of the sun object carries the icon. Its texture and colour show whether the
			// sun is on or off.
			if (ShareMethods.currentProgramData.sunDto.isOpen == true)
			{
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunOpenImage;
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunOpenColor;
			}
			else
			{
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunCloseImage;
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunCloseColor;
			}
		}
		else if (roomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.AccurateMode)
		{
			// Follows the same steps as the HomeMode branch but reads and writes roomDto.sunDto.
			// When it creates new sun data, it also aims the sun at a window.
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj start");
			float roomMaxNum = 0;
			Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out roomMaxNum); //户型中偏心距最大的值
			GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, -0.01f, roomCenter.y / ShareMethods.exceptNum);//初始化光照的位置
			float r2 = ((int)(roomMaxNum / ShareMethods.exceptNum / 15) + 1) * 15; //日光灯的r
			GlobalObject.lightRange.transform.localScale = new Vector3(r2 * 2, r2 * 2, 1);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 1");
			if (roomDto.sunDto == null)
			{
				roomDto.sunDto = new SunDto();
				roomDto.sunDto.GUID = Guid.NewGuid().ToString();
				roomDto.sunDto.isOpen = true;
				roomDto.sunDto.status = 1;
				roomDto.sunDto.angle = 45;
				roomDto.sunDto.SunType = 1;
				// Multiplies by exceptNum and furnitureScale so that the division when the object
				// is placed gives the room height plus 1.
				roomDto.sunDto.marginFloor = (ShareMethods.returnRoomHeight(roomDto) + 1f) * ShareMethods.exceptNum *
				                             ShareMethods.furnitureScale;
				if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) &&
				    DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
				{
					roomDto.sunDto.waiJing = 5;
					roomDto.sunDto.IsHome = false;
				}
				else
				{
					roomDto.sunDto.waiJing = 1;
					roomDto.sunDto.IsHome = true;
				}
				roomDto.sunDto.coordinate = (roomCenter.x + (r2) * ShareMethods.exceptNum) + "_" + (roomCenter.y);
				RoomWallWindowDto roomWallWindow = null;
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 2");
				// Keeps the first window not marked deleted on the first wall that is not deleted
				// and has one, in WallGUIDList order. Walls that are not found are skipped.
				foreach (string wallGUID in roomDto.WallGUIDList)
				{
					RoomWallDto room = ShareMethods.GetWallDataByGUID(wallGUID);
					if (room != null && room.DeleteStatus != 1)
					{
						if (room.WallWindowList != null && room.WallWindowList.Count > 0)
						{
							foreach (RoomWallWindowDto window in room.WallWindowList)
							{
								if (window.DeleteStatus != 1)
								{
									roomWallWindow = window;
									break;
								}
							}
						}
					}
					if (roomWallWindow != null)
					{
						break;
					}
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 3");
				if (roomWallWindow != null)
				{
					var zimgGObj = ShareMethods.GetProduct3DGObj(roomWallWindow.gUID);
					GameObject room3DGObj=null;
					if (zimgGObj != null && zimgGObj.transform.parent != null)
					{
						room3DGObj = zimgGObj.transform.parent.gameObject;
						// Setting parent to null keeps the world position, so localPosition
						// briefly equals the world position. The object is then put back under its
						// old parent. World x and z become drawing x and y.
						zimgGObj.transform.parent = null;
						var v1 = new Vector3(zimgGObj.transform.localPosition.x * ShareMethods.exceptNum, zimgGObj.transform.localPosition.z * ShareMethods.exceptNum, 0);
						if (room3DGObj != null)
							zimgGObj.transform.parent = room3DGObj.transform;
						var pos_x_y = float.Parse((roomDto.sunDto.coordinate.Split('_')[0]));
						var pos_x_y2 = float.Parse((roomDto.sunDto.coordinate.Split('_')[1]));
						var v2 = new Vector3(pos_x_y, pos_x_y2, 0);
						// Both distances are measured from the room centre. The centre is built
						// as (x, y, 0), the same layout as v1 and v2.
						float nx2 = Vector3.Distance(new Vector3(roomCenter.x, roomCenter.y, 0), v2);
						float nx = Vector3.Distance(new Vector3(roomCenter.x, roomCenter.y, 0), v1);//窗户阳光中心点
						// Moves the window point along the line through the centre until it is nx2
						// from the centre. For a centre at (0,0) and nx2 = 300, a window at
						// (100,0) gives a delta of -200, and a negative delta pushes away, to
						// (300,0). A window at (500,0) moves 200 inward, also to (300,0).
						var v3 = Vector3.MoveTowards(v1, new Vector3(roomCenter.x, roomCenter.y, 0), nx - nx2);
						roomDto.sunDto.coordinate = v3.x + "_" + v3.y;
					}
				}
			}
			// Reached when the room already had sun data with an empty coordinate. The window
			// search runs only for newly created sun data.
			if (string.IsNullOrEmpty(roomDto.sunDto.coordinate))
			{
				roomDto.sunDto.coordinate = (roomCenter.x + (r2) * ShareMethods.exceptNum) + "_" + (roomCenter.y);
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 4");
			var pos_x = float.Parse((roomDto.sunDto.coordinate.Split('_')[0])) / ShareMethods.exceptNum;
			var pos_y = float.Parse((roomDto.sunDto.coordinate.Split('_')[1])) / ShareMethods.exceptNum;
			GlobalObject.taiYang.SetActive(true);
			GlobalObject.taiYang.transform.localPosition = new Vector3(pos_x,
				(float)roomDto.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, pos_y);
			if (roomDto.sunDto.isOpen == true)
			{
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture =
					ShareMethods.shareMethods.sunOpenImage;
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color =
					ShareMethods.sunOpenColor;
			}
			else
			{
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture =
					ShareMethods.shareMethods.sunCloseImage;
				GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color =
					ShareMethods.sunCloseColor;
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj end");
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children stay under lightsParent and
	/// childCount does not drop during the loop.
	/// </summary>
	private void CloseLightRemoveGObj()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CloseLightRemoveGObj start");
		for (int i = GlobalObject.lightsParent.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(GlobalObject.lightsParent.transform.GetChild(i).gameObject);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CloseLightRemoveGObj end");
	}

	/// <summary>
	/// "1" locks 3D, raises isSetQuanJingCamera and shows the panorama camera at the clicked room's
	/// centre. "0" reverses those steps and also calls SetCurCloudRenderStatus("0"). Any other
	/// value only writes the log lines.
	/// </summary>
	public void SetCurCloudPanorama(string state)
	{
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama start");
		if (state == "1")
		{
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama 1");
			CSencesController.Instance.IsLock3D = true;
			isSetQuanJingCamera = true;
			GlobalObject.quanJingXiangJi.SetActive(true);
			RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
			if (room != null)
			{
				float roomMaxNum = 0;
				Vector2 roomCenter = ShareMethods.GetRoomCenter(room, out roomMaxNum); //户型中偏心距最大的值
				// The floor mesh's focus point replaces the GetRoomCenter result only when this
				// check returns true and a floor object exists.
				bool isIn = ShareMethods.TriangleInPolygonOuterOther_lantavia(room.WallGUIDList, roomCenter);
				if (isIn)
				{
					GameObject ceil, floor;
					ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil, out floor);
					if (floor != null)
					{
						roomCenter = ShareMethods.GetPolyFocus(floor.GetComponent<MeshFilter>(), true);
					}
				}
				// The camera goes to y = 0 in drawing units divided by exceptNum, like the sun and
				// light disc.
				GlobalObject.quanJingXiangJi.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, 0,
					roomCenter.y / ShareMethods.exceptNum);
			}
		}
		else if (state == "0")
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama 2");
			CSencesController.Instance.IsLock3D = false;
			isSetQuanJingCamera = false;
			GlobalObject.quanJingXiangJi.SetActive(false);
			SetCurCloudRenderStatus("0");
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama end");
	}
	
	/// <summary>
	/// Does the same as SetCurCloudPanorama("1") but skips the polygon check, so it uses the floor
	/// focus point whenever a floor object is found.
	/// </summary>
	public void AutoSetCurCloudPanorama()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AutoSetCurCloudPanorama start");
		CSencesController.Instance.IsLock3D = true;
		isSetQuanJingCamera = true;
		GlobalObject.quanJingXiangJi.SetActive(true);
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		if (room != null)
		{
			float roomMaxNum = 0;
			Vector2 roomCenter = ShareMethods.GetRoomCenter(room, out roomMaxNum); //户型中偏心距最大的值
				GameObject ceil, floor;
				ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil, out floor);
				if (floor != null)
				{
					roomCenter = ShareMethods.GetPolyFocus(floor.GetComponent<MeshFilter>(), true);
				}
			GlobalObject.quanJingXiangJi.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, 0,
				roomCenter.y / ShareMethods.exceptNum);
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AutoSetCurCloudPanorama end");
	}

	/// <summary>
	/// info is "state_url" or "state_url_solutionId" and must have at least two parts. A URL that
	/// contains an underscore is cut at it, and with more than three parts solutionId stays "0".
	/// </summary>
	public void checkCloudPanorama(string info)
	{
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanorama start");
    string[] strArr = info.Split('_');
		string state = strArr[0];//0,1
		string url = strArr[1];//云渲染全景文件URL
		string solutionId = "0";
		if (strArr.Length == 3)
		{
			solutionId = strArr[2];
		}
		// This is overwritten before the "0" branch reads it, so a closing call must pass the same
		// solution id that opened the panorama. Otherwise the cache key built from it will not
		// match.
		curPanoramSolutionID = solutionId;
		if (state == "1")
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanorama 1");
			curPanoramaURL = url;
			// The download reports to checkCloudPanoramaCallBack with quanJingQiuObj as the target
			// object.
			DownloadManage.downloadManage.downloadPanoramaAsset(url, checkCloudPanoramaCallBack, quanJingQiuObj, solutionId);
			CSencesController.Instance.IsLock2Dand3D = true;//查看全景视图锁定2D和2.5D切换
		}
		else if (state == "0")
		{
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanorama 2");
			//不进到2D模式的话，也设置一下防止用户切换漫游重进2.5D工程闪一下
			quanJingQiuObj.GetComponent<Renderer>().material.mainTexture = null;

			// Drops both cache keys, the solution-specific path and the raw URL, plus the cached
			// texture, so reopening downloads it again. curPanoramaURL is the URL from the last
			// "1" call, not the one in this info.
			if (ShareMethods.downloadedURL.Contains(ShareMethods.ReturnPanoramaChoosePath(curPanoramaURL, curPanoramSolutionID)))
			{
				ShareMethods.downloadedURL.Remove(ShareMethods.ReturnPanoramaChoosePath(curPanoramaURL, curPanoramSolutionID));
			}
			if (ShareMethods.downloadedURL.Contains(curPanoramaURL))
			{
				ShareMethods.downloadedURL.Remove(curPanoramaURL);
			}
			if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(curPanoramaURL))
			{
				Texture2D obj = ShareMethods.shareMethods.textureAssetDic[curPanoramaURL];
				ShareMethods.shareMethods.textureAssetDic.Remove(curPanoramaURL);
			}
			quanJingObj.SetActive(false);
			_3DCamera.SetActive(true);
			CSencesController.Instance.IsLock2Dand3D = false;
			// isCheckQuanJingIn2D is set by the callback when the panorama was opened from 2D.
			// Only then is 2D mode restored here.
			if (isCheckQuanJingIn2D)
			{
				ShareMethods.close3DScript();
				CHouse2D_API.open2DScript();//进到2D模式
				//恢复2D摄像机
				GlobalObject.camera2D.targetTexture = null;
				GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
				GlobalObject.cameraRoam.SetActive(false);

				ShareMethods.is3D = false;
				if (GlobalObject.mapPanelObj2D != null)
				{
					GlobalObject.mapPanelObj2D.SetActive(true);
				}
				CancelDragEnabled_True();

				CHous3D_UndoAndRedo.Instance.fnDestroyListAll();

				//打开在2D模式下的一切操作
				ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
				GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
				// Turns input recognizers on for the 2D anchor.
				DragRecognizer[] dragRecognizerArray = GlobalObject.houseAnchor.GetComponents<DragRecognizer>();
				foreach (DragRecognizer DragRecognizer in dragRecognizerArray)
				{
					DragRecognizer.enabled = true;
				}
				TapRecognizer[] tapRecognizerArray = GlobalObject.houseAnchor.GetComponents<TapRecognizer>();
				foreach (TapRecognizer TapRecognizer in tapRecognizerArray)
				{
					TapRecognizer.enabled = true;
				}
				LongPressRecognizer[] LongPressRecognizerArray = GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>();
				foreach (LongPressRecognizer LongPressRecognizer in LongPressRecognizerArray)
				{
					LongPressRecognizer.enabled = true;
				}
				GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;

				//关闭在3D模式下的操作
				GameObject cHouse3D_Local = GameObject.Find("CHouse3D");

				// Turns them off on the object named "CHouse3D", mirroring the 2D enable above.
				TapRecognizer[] cHouse3DTapRecognizerArray = cHouse3D_Local.GetComponents<TapRecognizer>();
				foreach (TapRecognizer CHouse3DTapRecognizer in cHouse3DTapRecognizerArray)
				{
					CHouse3DTapRecognizer.enabled = false;
				}
				DragRecognizer[] cHouse3DDragRecognizerArray = cHouse3D_Local.GetComponents<DragRecognizer>();
				foreach (DragRecognizer CHouse3DDragRecognizer in cHouse3DDragRecognizerArray)
				{
					CHouse3DDragRecognizer.enabled = false;
				}
				LongPressRecognizer[] cHouse3DLongPressRecognizerArray = cHouse3D_Local.GetComponents<LongPressRecognizer>();
				foreach (LongPressRecognizer CHouse3DLongPressRecognizer in cHouse3DLongPressRecognizerArray)
				{
					CHouse3DLongPressRecognizer.enabled = false;
				}

				FingerDownDetector[] fingerDownDetectorArray = cHouse3D_Local.GetComponents<FingerDownDetector>();
				foreach (FingerDownDetector fingerDown in fingerDownDetectorArray)
				{
					fingerDown.enabled = false;
				}
				GlobalObject.camera3D.gameObject.SetActive(false);
			}
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanorama end");
	}

	/// <summary>
	/// A null texture or object is treated as a failed download and undoes the open through the
	/// state "0" path.
	/// </summary>
	public void checkCloudPanoramaCallBack(Texture2D tex, GameObject obj)
	{
		if (obj != null && tex != null)
		{
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanoramaCallBack start");
      // When already in 3D, no mode switch is made and closing the panorama will not return to 2D.
      if (ShareMethods.is3D)
			{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanoramaCallBack 1");
        this.isCheckQuanJingIn2D = false;
      }
      else
      {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanoramaCallBack 2");

        isCheckQuanJingIn2D = true;
        GlobalObject.camera3D.gameObject.SetActive(true);
        CHouse2D_API.close2DScript();				//进入真实3D模式
        ShareMethods.open3DScript();
        ShareMethods.is3D = true;
        // camera2D renders into a texture and is disabled, while camera3D draws to the screen
        // again.
        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
				GlobalObject.cameraRoam.SetActive(true);
				GlobalObject.camera3D.targetTexture = null;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        cHouse3D.CancelDragEnabled_True();
        ShareMethods.Goto3DSetHouseCenterPoint();
      }
      quanJingObj.SetActive(true);
      _3DCamera.SetActive(false);
      obj.GetComponent<Renderer>().material.mainTexture = tex;
      CSencesController.Instance.panoImgDisplayEnd();
      ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCloudPanoramaCallBack end");
    }
		else
		{
			// The URL part "0" is never read by state "0". Passing curPanoramSolutionID keeps the
			// cache key the same as the one used to open.
			checkCloudPanorama("0" + "_" + "0" + "_" + curPanoramSolutionID);
		}
	}

	/// <summary>
	/// cValue is "state_value", or seven parts for state "4". Fewer than two parts returns before
	/// any logging. States other than 0, 1, 2 and 4 only log.
	/// </summary>
	public void SetCurCloudPerspective(string cValue)
	{
		if (cValue.Split('_').Length < 2)
		{
			return;
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPerspective start");
    string state = cValue.Split('_')[0];//0,1,2
		string value = cValue.Split('_')[1];//value值
		float result = 0.1f;
		// TryParse sets result to 0 on failure, so the 0.1 initial value never survives a bad
		// string.
		float.TryParse(value,out result);
		if (state == "0")
		{
			if (curRenderImageWidth != 0 && curRenderImageHeight != 0)
			{
				// Divides the given angle by the aspect ratio of the stored render image. For
				// example, 90 with 1920x1080 gives 90 / 1.778 ≈ 50.6.
				_3DCamera.GetComponent<Camera>().fieldOfView = (result / ((float)curRenderImageWidth /
				                                                         (float)curRenderImageHeight));

        // Moves the angle slider to camera3D's orbit pitch, truncated to int.
        UIBaseManger.GetWindow<RenderImagePanel>().CameraAngleSlider.setHanderPositionByIdealPitchAngle((int)GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch, true);


      }
		}
		else if (state == "1")
		{
			// Also catches a parse failure, which leaves 0.
			if (result < 0.1f)
			{
				result = 0.1f;
			}
			_3DCamera.GetComponent<Camera>().nearClipPlane = result;
		}
		else if (state == "2")
		{
			// Only the target's local y changes, to the parsed value.
			_3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x, result, _3DTarget.transform.localPosition.z);
		}
		else if (state == "4")
		{
			//出图后数据
			if (cValue.Split('_').Length == 7)
			{
				var imageWidth = cValue.Split('_')[1];
				var imageHeight = cValue.Split('_')[2];
				var viewAngle = cValue.Split('_')[3];
				var imageScaleType = cValue.Split('_')[4];
				var safeWidth = cValue.Split('_')[5];
				var safeHeight = cValue.Split('_')[6];
				int curRenderImageWidth2 = 0;
				int curRenderImageHeight2 = 0;
				int curRenderImageScaleType2 = 0;
				int viewAngle2 = 0;
				float curSafeWidth2 = 0;
				float curSafeHeight2 = 0;
				// All six parts must parse before any field is stored. A single failure leaves the
				// previous image size and camera untouched.
				if (int.TryParse(imageWidth, out curRenderImageWidth2) &&
				    int.TryParse(imageHeight, out curRenderImageHeight2) &&
				    int.TryParse(viewAngle, out viewAngle2) &&
				    int.TryParse(imageScaleType, out curRenderImageScaleType2) &&
				    float.TryParse(safeWidth, out curSafeWidth2) &&
				    float.TryParse(safeHeight, out curSafeHeight2))
				{
					this.curRenderImageWidth = curRenderImageWidth2;
					this.curRenderImageHeight = curRenderImageHeight2;
					this.curRenderImageScaleType = curRenderImageScaleType2;
					this.curSafeWidth = curSafeWidth2;
					this.curSafeHeight = curSafeHeight2;
					_3DCamera.GetComponent<Camera>().fieldOfView = (viewAngle2 /
					                                                ((float)curRenderImageWidth2 /
					                                                 (float)curRenderImageHeight2));
				}
			}
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPerspective end");
  }

    #region 获取xcad文档
    /// <summary>
    /// Converts the drawing engine's rooms, walls, openings and floor marks into a CADResult,
    /// scaling each length and coordinate by 10. It maps engine x and z to CAD x and y, and the
    /// serialized JSON goes to the diagnosis log.
    /// </summary>
    private void CreateCADResult()
	{
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCADResult start");
    CADResult cad = new CADResult();
		cad.HouseName = ShareMethods.currentProgramData.name;
		cad.Rooms = new List<CADRoom>();
		foreach (GaiaDrawingEnginee.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms())
		{
			CADRoom r = new CADRoom();
			r.RoomName = room.GUID;
			r.Walls = new List<CADWall>();
			foreach (GaiaDrawingEnginee.GaiaWall wall in room.GetWalls())
			{
				CADWall w = new CADWall();
				// Each room lists its walls by start and end point, and the room name holds the
				// room GUID.
				w.interiorBeginX = wall.StartingPoint.X * 10f;
				w.interiorBeginY = wall.StartingPoint.Z * 10f;
				w.interiorEndX = wall.EndingPoint.X * 10f;
				w.interiorEndY = wall.EndingPoint.Z * 10f;
				r.Walls.Add(w);
			}
			cad.Rooms.Add(r);
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCADResult 2");
		cad.LandMarks = new List<CADLandMark>();
		foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment obj in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
		{
			CADLandMark m = new CADLandMark();
			// Doors that open left map to 1, the three window kinds to 0 and passes to 6. Other
			// attachment types get no CurrentType here.
			if (obj.Type == GaiaDrawingEnginee.Attachment.AttachmentType.DoorOpenToLeft)
			{
				m.CurrentType = 1;
			}
			else if (obj.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window ||
			         obj.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow ||
			         obj.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow)
			{
				m.CurrentType = 0;
			}
			else if (obj.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Pass)
			{
				m.CurrentType = 6;
			}
			// Uses the face-side wall if set, otherwise the back-side wall. With neither set, only
			// the size is filled in.
			if (obj.AttachedWallFaceGUID != null && obj.AttachedWallFaceGUID.Length > 0)
			{
				GaiaDrawingEnginee.GaiaWall w = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(obj.AttachedWallFaceGUID);
				Vector2 wallStart = new Vector2(w.StartingPoint.ToVector3().x, w.StartingPoint.ToVector3().z);
				Vector2 wallEnd = new Vector2(w.EndingPoint.ToVector3().x, w.EndingPoint.ToVector3().z);
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStart, wallEnd);
				// Walks the given offset from the wall's start toward its end. An offset longer
				// than the wall stops at the end point.
				Vector3 pos = Vector3.MoveTowards(w.StartingPoint.ToVector3(), w.EndingPoint.ToVector3(), (float)obj.OffsetOfFaceWallLineStartingPoint);
				m.CentralX = pos.x * 10f;
				m.CentralY = pos.z * 10f;
				// The wall angle is truncated before 180 is added, so 89.7 becomes 269.
				m.RotationAngle = (int)angle + 180;
			}
			else if (obj.AttachedWallBackGUID != null && obj.AttachedWallBackGUID.Length > 0)
			{
				GaiaDrawingEnginee.GaiaWall w = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(obj.AttachedWallBackGUID);
				Vector2 wallStart = new Vector2(w.StartingPoint.ToVector3().x, w.StartingPoint.ToVector3().z);
				Vector2 wallEnd = new Vector2(w.EndingPoint.ToVector3().x, w.EndingPoint.ToVector3().z);
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStart, wallEnd);
				Vector3 pos = Vector3.MoveTowards(w.StartingPoint.ToVector3(), w.EndingPoint.ToVector3(), (float)obj.OffsetOfBackWallLineStartingPoint);
				m.CentralX = pos.x * 10f;
				m.CentralY = pos.z * 10f;
				m.RotationAngle = (int)angle + 180;
			}
			m.CurrentLen = obj.Specification.Length * 10;
			m.CurrentWidth = obj.Specification.Width * 10;
			cad.LandMarks.Add(m);
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCADResult 3");
		// Floor marks are appended to the same LandMarks list after the openings and keep their
		// own position, with rotation fixed at 0.
		foreach (GaiaDrawingEnginee.Attachment.RoomFloorMark obj in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks())
		{
			CADLandMark m = new CADLandMark();
			switch (obj.RoomFloorMarkType)
			{
				case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Pillar://立柱
					m.CurrentType = 7;
					break;
				case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Toilet://坑位
					m.CurrentType = 5;
					break;
				case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Drain://排水口
					m.CurrentType = 2;
					break;
				case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.UpWaterLevel://高差
					m.CurrentType = 3;
					break;
				case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.LowWaterLevel://高差
					m.CurrentType = 4;
					break;
			}
			m.CurrentLen = obj.Specification.Length * 10;
			m.CurrentWidth = obj.Specification.Width * 10;
			m.CentralX = obj.Position.x * 10f;
			m.CentralY = obj.Position.z * 10f;
			m.RotationAngle = 0;
			cad.LandMarks.Add(m);
		}
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCADResult 4");
		// ExteriorWalls is always an empty list here.
		cad.ExteriorWalls = new List<CADWall>();
		string jsonStr = JsonConvert.SerializeObject(cad);
    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCADResult 6 json =" + jsonStr);

  }

    #endregion
}
