/*
 * Acts as a shared singleton for app-wide state and helpers. Awake publishes the instance in the
 * static shareMethods field. Start sorts the device into curDeviceType, derives a landscape
 * logical screen size in iOSDefScreenWidth/Height, loads the 3D drag-arrow prefabs and writes a
 * canvas-scaler test log. Update samples the frame rate, lowers Application.targetFrameRate and
 * widens the double-tap window when frames drop. FixedUpdate writes periodic logs once downloads
 * are idle and counts ticks toward autosave. Static helpers switch the 3D scripts on and off, test
 * for walls and undo records, and rebuild a floor or ceiling polygon mesh.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class ShareMethods : MonoBehaviour
{
	public GameObject door;
	public UnityEngine.Texture sunOpenImage;
	public UnityEngine.Texture sunCloseImage;

	/// <summary>
	/// Set in Awake. The static helpers below call through it, so they need Awake to have run
	/// first.
	/// </summary>
	public static ShareMethods shareMethods;

	//保存文本日志文件，备错误跟踪
	[HideInInspector]
	public bool isSaveLog = false;

	[HideInInspector]
	public bool isAddProductGroup = false;

	[HideInInspector]
	public bool isPauseUnity = false;

	[HideInInspector]
	public static GameObject curClickLight;

	[HideInInspector]
	public bool isBeginLoadSuDa = false;

	[HideInInspector]
	public bool isClearAll3D = false;

	//是否开启U3D日志
	[HideInInspector]
	public bool isU3DBeginWriteLog = false;

	public Material furnitureDefMat;

	//报错日志
	//保存一下诊断日志
	[HideInInspector]
	public bool isDebugModel = false;

	[HideInInspector]
	public bool isOpenDiagnosisLog = false;

	string diagnosisFolderName;
	string diagnosisFileName;

	[HideInInspector]
	public bool isMeasuringDistance = false;

	[HideInInspector]
	public bool beginBatchChangeTexture = false;

	public Material lvZhiMat;
	public Material lvZhiMat_PC;

	public Material buXiuGangMat;

	public Material BoLiMat;

	public Material HeiSeBoLiMat;

	public Material MoShaBoLiMat;

	public Material ChaSeBoLiMat;

	public Material ShuangMianMat;

	public Material loading_ENMat;

	/// <summary>
	/// Stays Windows until Start sorts the device. SetFps and deleteOtherDviceGObj read it to
	/// choose their branches.
	/// </summary>
	[HideInInspector]
	public static MyDeviceType curDeviceType = MyDeviceType.Windows;

	//判断FPS的值
	private int frameCount = 0;
	private float passedTime = 0f;
	private float realtimeFPS = 0f;

	/// <summary>
	/// These count sampling windows below 57 and below 43 FPS. Each stops at 10, and at 10 SetFps
	/// lowers the target frame rate. Nothing in SetFps resets them, so once lowered the rate stays
	/// lowered.
	/// </summary>
	public int downto45 = 0;
	public int downto30 = 0;

	[HideInInspector]
	public GameObject PCCanvasGObj;

	//是否控制滚动
	public bool IsScrollProduct = false;

	/// <summary>
	/// While true, FixedUpdate stops advancing the autosave counter.
	/// </summary>
	[HideInInspector]
	public static bool isOpenSolutionLibrary = false;

	[HideInInspector]
	public GameObject my3DDragArrowParentGobj;

	[HideInInspector]
	public My3DDragArrow my3DDragArrow;

	private GameObject my3DDragArrowCanvasGobj;

	public DistanceLineController distanceLineController;

	/// <summary>
	/// Guard that makes deleteOtherDviceGObj do its work only once.
	/// </summary>
	private bool isDeletedOtherDevice = false;

	/// <summary>
	/// Averages the frame rate over each window and reacts to it. For example, with a 0.2 s window
	/// and 9 frames, realtimeFPS is 9 / 0.2 = 45. That is under 57 but not under 43, so downto45
	/// goes up by one. Ten such windows set targetFrameRate to 45.
	/// </summary>
	private void SetFps()
	{
		frameCount++;
		passedTime += Time.deltaTime;

		if (passedTime >= fpsByDeltatime)
		{
			// This is the average over the whole window, not the last frame, so a single slow
			// frame has little effect.
			realtimeFPS = frameCount / passedTime;

			// Because of the else-if, a window counts toward only one counter. Once downto30
			// reaches 10, windows under 43 fall through to the 57 check and count toward downto45
			// instead.
			if (realtimeFPS < 43f && downto30 < 10)
			{
				downto30++;
			}
			else if (realtimeFPS < 57f && downto45 < 10)
			{
				downto45++;
			}
			// On iPad and Windows, low frame rates lengthen the recognizer's iPadFixMaxDuration in
			// steps. Under 5 FPS it becomes 1.5, under 10 it becomes 1.0, and under 20 it becomes
			// 0.5. Each step only raises the value. The one other change is 0 to 0.05 when FPS is
			// 30 or more. Example: at 8 FPS with 0.5 already set, it becomes 1.0.
			if (curDeviceType == MyDeviceType.iPad || curDeviceType == MyDeviceType.Windows)
			{
				if (CHouse3D.cHouse3D.myDoubleTapRecognizer != null)
				{
					if (realtimeFPS < 5 && CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration < 1.5f)
					{
						CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration = 1.5f;
					}
					else if (realtimeFPS < 10 && CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration < 1.0f)
					{
						CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration = 1.0f;
					}
					else if (realtimeFPS < 20 && CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration < 0.5f)
					{
						CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration = 0.5f;
					}
					else if (realtimeFPS >= 30 && CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration == 0)
					{
						CHouse3D.cHouse3D.myDoubleTapRecognizer.iPadFixMaxDuration = 0.05f;
					}
				}
			}

			//如果低于45，2秒，改成45
			if (downto45 == 10)
			{
				Application.targetFrameRate = 45;
			}
			//如果低于30，2秒，改成30
			if (downto30 == 10)
			{
				Application.targetFrameRate = 30;
			}

			// Resetting starts a new window. Time past the window length is dropped rather than
			// carried over.
			passedTime = 0f;
			frameCount = 0;
		}
	}

	void Update()
	{
		if (IsScrollProduct == false)
		{
			SetFps();
		}
	}

	/// <summary>
	/// Awake runs before any Start, so other components can use ShareMethods.shareMethods in their
	/// own Start.
	/// </summary>
	void Awake()
	{
		currentClickGroupColor = new Color(0.6039216f, 0.77254903f, 0.58431375f, 1f);
		shareMethods = this;
	}

	// Use this for initialization
	void Start()
	{
		// Model strings are tested before the platform. An iPad model is sorted as iPad, unless
		// the app runs under one of the listed bundle identifiers, in which case it is sorted as
		// iPhone.
		if (SystemInfo.deviceModel.Contains("Macmini"))
		{
			//MAC操作系统
			curDeviceType = MyDeviceType.MacOS;
		}
		else if (SystemInfo.deviceModel.Contains("iPad"))
		{
			if (Application.identifier == "com.torrazo.DecorationPhone" ||
				Application.identifier == "com.lantavia.DecoForiPhone" ||
				Application.identifier == "com.lantavia.DecoForiPhoneFac" ||
				Application.identifier == "com.lantavia.DecoForiPhoneBeta" ||
				Application.identifier == "com.lantavia.DecoForiPhoneFacBeta" ||
				Application.identifier == "com.torrazo.CALVOVIKUniversal" ||
				Application.identifier == "com.lantavia.CALVOVIKRetailBeta" ||
				Application.identifier == "com.torrazo.CALVOVIKUniversalBeta" ||
				Application.identifier == "com.lantavia.idiyapp" ||
				Application.identifier == "com.lantavia.idiyappBeta")
			{
				curDeviceType = MyDeviceType.iPhone;
			}
			else
			{
				curDeviceType = MyDeviceType.iPad;
			}
		}
		else if (SystemInfo.deviceModel.Contains("iPhone") || SystemInfo.deviceModel.Contains("iPod"))
		{
			curDeviceType = MyDeviceType.iPhone;

			// Each listed model is matched by substring, and a match sets iPhoneX.
			string deviceModel = SystemInfo.deviceModel;
			if (deviceModel.Contains("iPhone10,3") ||
				deviceModel.Contains("iPhone10,6") ||
				deviceModel.Contains("iPhone11,2") ||
				deviceModel.Contains("iPhone11,6") ||
				deviceModel.Contains("iPhone11,8") ||
				deviceModel.Contains("iPhone12,1") ||
				deviceModel.Contains("iPhone12,3") ||
				deviceModel.Contains("iPhone12,5") ||
				deviceModel.Contains("iPhone12,8"))
			{
				iPhoneX = true;
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			//Windows
			curDeviceType = MyDeviceType.Windows;
			// Only Windows sets writeLogTimer here. It is the number of FixedUpdate ticks between
			// periodic log writes.
			writeLogTimer = 50;
		}
		else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			//MAC操作系统
			curDeviceType = MyDeviceType.MacOS;
		}
		else
		{
			//Android操作系统
			curDeviceType = MyDeviceType.Android;
		}

		// The drag-arrow canvas and parent are loaded from Resources and instantiated once.
		// my3DDragArrow comes from the parent instance, and clear3DDragArrow relies on it.
		if (my3DDragArrowCanvasGobj == null)
		{
			UnityEngine.Object my3DDragArrowCanvasObj = Resources.Load("UnityCore/3DDragArrowCanvas", typeof(GameObject));
			my3DDragArrowCanvasGobj = UnityEngine.Object.Instantiate(my3DDragArrowCanvasObj) as GameObject;
		}

		if (my3DDragArrowParentGobj == null)
		{
			UnityEngine.Object my3DDragArrowParentObj = Resources.Load("UnityCore/3DDragArrowParent", typeof(GameObject));
			my3DDragArrowParentGobj = UnityEngine.Object.Instantiate(my3DDragArrowParentObj) as GameObject;
			my3DDragArrow = my3DDragArrowParentGobj.GetComponent<My3DDragArrow>();
		}

		PCCanvasGObj = GameObject.Find("PCCanvas");

		//移动设备
		if (SystemInfo.deviceModel.Contains("iPad"))
		{
			// The logical size is always landscape, with width as the longer side. On iPad it is
			// half the pixel size, so 2048x1536 gives 1024x768.
			if (Screen.width > Screen.height)
			{
				iOSDefScreenWidth = Screen.width / 2;
				iOSDefScreenHeight = Screen.height / 2;
			}
			else
			{
				iOSDefScreenWidth = Screen.height / 2;
				iOSDefScreenHeight = Screen.width / 2;
			}

			// A 1024x768 screen keeps its pixel size instead of being halved to 512x384.
			if ((Screen.width == 1024 && Screen.height == 768) || (Screen.height == 1024 && Screen.width == 768))
			{
				//9.7寸
				iOSDefScreenWidth = 1024;
				iOSDefScreenHeight = 768;
			}
			else if ((Screen.width == 2048 && Screen.height == 2732) || (Screen.height == 2048 && Screen.width == 2732))
			{
				//12.9寸
				if (Screen.width > Screen.height)
				{
				}
			}
		}
		else if (SystemInfo.deviceModel.Contains("iPhone") || SystemInfo.deviceModel.Contains("iPod"))
		{
			if (Screen.width > Screen.height)
			{
				// On phones, a 1334-wide screen is halved (1334x750 gives 667x375). A 1920-wide
				// screen gets a fixed 736x414. Any other size is divided by 3, so 2436x1125 gives
				// 812x375.
				if (Screen.width == 1334)
				{
					//iPhone 6 7 8 = 1334x750
					iOSDefScreenWidth = Screen.width / 2;
					iOSDefScreenHeight = Screen.height / 2;
				}
				else if (Screen.width == 1920)
				{
					//iPhone 6 7 8 plus
					iOSDefScreenWidth = 736;
					iOSDefScreenHeight = 414;
				}
				else
				{
					iOSDefScreenWidth = Screen.width / 3;
					iOSDefScreenHeight = Screen.height / 3;
				}
			}
			else
			{
				// Portrait uses the same rules with the axes swapped, so the stored size is still
				// landscape.
				if (Screen.height == 1334)
				{
					//iPhone 6 7 8 = 1334x750
					iOSDefScreenWidth = Screen.height / 2;
					iOSDefScreenHeight = Screen.width / 2;
				}
				else if (Screen.height == 1920)
				{
					//iPhone 6 7 8 plus
					iOSDefScreenWidth = 736;
					iOSDefScreenHeight = 414;
				}
				else
				{
					iOSDefScreenWidth = Screen.height / 3;
					iOSDefScreenHeight = Screen.width / 3;
				}
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			if (Screen.width > Screen.height)
			{
				// On Android, a long side of 2436 px or more is divided by 3 and a smaller one by
				// 2. Integer division applies, so 1920x1080 gives 960x540.
				if (Screen.width >= 2436)
				{
					iOSDefScreenWidth = Screen.width / 3;
					iOSDefScreenHeight = Screen.height / 3;
				}
				else
				{
					iOSDefScreenWidth = Screen.width / 2;
					iOSDefScreenHeight = Screen.height / 2;
				}
			}
			else
			{
				if (Screen.height >= 2436)
				{
					iOSDefScreenWidth = Screen.height / 3;
					iOSDefScreenHeight = Screen.width / 3;
				}
				else
				{
					iOSDefScreenWidth = Screen.height / 2;
					iOSDefScreenHeight = Screen.width / 2;
				}
			}
		}
		else
		{
			// All other platforms use a fixed 1024x768.
			iOSDefScreenWidth = 1024;
			iOSDefScreenHeight = 768;
		}

		shareMethods.AddDiagnosisLogStrMessage("iOSDefScreenWidth = " + iOSDefScreenWidth +
			" iOSDefScreenHeight = " + iOSDefScreenHeight
		, false);
		shareMethods.AddDiagnosisLogStrMessage("SystemInfo.deviceModel = " + SystemInfo.deviceModel, false);
		shareMethods.AddDiagnosisLogStrMessage("Application.identifier = " + Application.identifier, false);
		shareMethods.AddDiagnosisLogStrMessage("Screen.width = " + Screen.width, false);
		shareMethods.AddDiagnosisLogStrMessage("Screen.height = " + Screen.height, false);

		// When a MobileCanvas exists, its CanvasScaler mode, reference resolution and the screen
		// size go into testLog.txt. Android uses the CSencesController base path, and Windows uses
		// an APP/Person subfolder.
		GameObject mobileCanvasGobj = GameObject.Find("MobileCanvas");
		if (mobileCanvasGobj != null)
		{
			string temmptsr = "";
			temmptsr = "uiScaleMode " + mobileCanvasGobj.GetComponent<CanvasScaler>().uiScaleMode +
				" referenceResolution " + mobileCanvasGobj.GetComponent<CanvasScaler>().referenceResolution;
			temmptsr += " Screen.width =" + Screen.width + " Screen.height =" + Screen.height;

			string testLogPath = UnityEngine.Application.persistentDataPath + "/" + "APP" + "/" + "testLog.txt";
			if (curDeviceType == MyDeviceType.Android)
			{
				testLogPath = CSencesController.strAndroidPath + "testLog.txt";
			}
			if (curDeviceType == MyDeviceType.Windows)
			{
				testLogPath = UnityEngine.Application.persistentDataPath + "/" + "APP/Person" + "/" + "testLog.txt";
			}

			CreateU3dLogFile(testLogPath, temmptsr, 0);
		}
	}

	/// <summary>
	/// Closes the drag arrow. This needs Start to have assigned my3DDragArrow first.
	/// </summary>
	public void clear3DDragArrow()
	{
		my3DDragArrow.openOrCloseDragArrow(false, null, null, null, null);
	}

	/// <summary>
	/// Counts FixedUpdate ticks since the last log write while U3D logging is on.
	/// </summary>
	private int writeMemoryTimer = 0;
	[HideInInspector]
	public bool isWriteData = false;

	//删除其他设备
	public void deleteOtherDviceGObj()
	{
		// Removes UI that belongs to other devices, once per run. The guard is set before the
		// device check, so other device types also use up the single call. On iPad, the named
		// PCCanvas children, MobileCanvas and NewBuildCanvas are destroyed. On Windows and Android
		// the same children and NewBuildCanvas go, but MobileCanvas is kept. Both of those paths
		// then start clearMyMemory.
		if (isDeletedOtherDevice == false)
		{
			isDeletedOtherDevice = true;
			if (curDeviceType == MyDeviceType.iPad)
			{
				#region pcCanvasGobj
				//PC
				GameObject pcCanvasGobj = GameObject.Find("PCCanvas");
				if (pcCanvasGobj != null)
				{
					// The loop counts down from the last child. DestroyImmediate removes a child
					// from the transform at once, which shifts only the siblings after it, so
					// lower indices stay valid.
					for (int i = pcCanvasGobj.transform.childCount - 1; i >= 0; i--)
					{
						//经过删除或禁用操作之后，需要i--操作
						GameObject childGobj = pcCanvasGobj.transform.GetChild(i).gameObject;
						if (childGobj != null)
						{
							// Children whose names are not in this chain are left in place.
							if (childGobj.name == "CameraScalePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RightPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DragImage")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DesignUI")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "TopSelectPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "SaveRoomPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RightBottomPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CombinePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CreatBoDaXianPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ShowBoDaXianPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DrawMessageTipsPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DrawCeilingPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ClickToDeleteBDXPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "AiRoomTipsPane")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "SaveClientSolutionPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "YeZhuSolutionPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "SelectPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImageTypePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "StartRenderPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImageLightPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CreateCustomPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PictureLibraryPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "GenerateKrPanoNavUrlPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PictureDetailPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DeletePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ClickToDeletePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "NewBuildPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "AiRoomContinuePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PutTheChairPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderTipImagePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "OpenMemberShipPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RawImage")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "FacsimilePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ChangeMatPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ChangeMatNodePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImagePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImageLightSettingPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderCreateLightPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PictureDetailPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CADExportPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
						}
					}
				}
				#endregion
				//MobileCanvas
				GameObject mobileCanvasGobj = GameObject.Find("MobileCanvas");
				if (mobileCanvasGobj != null)
				{
					Object.DestroyImmediate(mobileCanvasGobj);
				}
				//NewBuildCanvas
				GameObject newBuildCanvasGobj = GameObject.Find("NewBuildCanvas");
				if (newBuildCanvasGobj != null)
				{
					Object.DestroyImmediate(newBuildCanvasGobj);
				}

				StartCoroutine(shareMethods.clearMyMemory());
				return;
			}
			if (curDeviceType == MyDeviceType.Windows || curDeviceType == MyDeviceType.Android)
			{
				#region pcCanvasGobj
				//PC
				GameObject pcCanvasGobj = GameObject.Find("PCCanvas");
				if (pcCanvasGobj != null)
				{
					// Same reverse walk and name list as the iPad branch, for the same index
					// reason.
					for (int i = pcCanvasGobj.transform.childCount - 1; i >= 0; i--)
					{
						//经过删除或禁用操作之后，需要i--操作
						GameObject childGobj = pcCanvasGobj.transform.GetChild(i).gameObject;
						if (childGobj != null)
						{
							if (childGobj.name == "CameraScalePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RightPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DragImage")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DesignUI")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "TopSelectPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "SaveRoomPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RightBottomPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CombinePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CreatBoDaXianPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ShowBoDaXianPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DrawMessageTipsPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DrawCeilingPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ClickToDeleteBDXPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "AiRoomTipsPane")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "SaveClientSolutionPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "YeZhuSolutionPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "SelectPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImageTypePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "StartRenderPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImageLightPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CreateCustomPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PictureLibraryPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "GenerateKrPanoNavUrlPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PictureDetailPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "DeletePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ClickToDeletePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "NewBuildPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "AiRoomContinuePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PutTheChairPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderTipImagePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "OpenMemberShipPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RawImage")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "FacsimilePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ChangeMatPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "ChangeMatNodePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImagePanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderImageLightSettingPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "RenderCreateLightPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "PictureDetailPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
							else if (childGobj.name == "CADExportPanel")
							{
								Object.DestroyImmediate(childGobj);
							}
						}
					}
				}
				#endregion
				//NewBuildCanvas
				GameObject newBuildCanvasGobj = GameObject.Find("NewBuildCanvas");
				if (newBuildCanvasGobj != null)
				{
					Object.DestroyImmediate(newBuildCanvasGobj);
				}

				StartCoroutine(shareMethods.clearMyMemory());
			}
		}


	}

	/// <summary>
	/// Runs on the fixed timestep, so writeLogTimer and the autosave limits are counted in fixed
	/// ticks. With a 0.02 s step, 50 ticks is about one second.
	/// </summary>
	private void FixedUpdate()
	{
		if (isU3DBeginWriteLog)
		{
			writeMemoryTimer++;
			// A write needs the previous write to have finished and all three download lists to be
			// empty. Until then the timer keeps growing, so the write fires on the first idle tick
			// after the limit.
			if (isWriteTxtEnd && writeMemoryTimer > writeLogTimer)
			{
				if (DownloadManage.downloadManage.dontDownloadList.Count == 0
					&& DownloadManage.downloadManage.waitingLoadList.Count == 0
					&& DownloadManage.downloadManage.loadingList.Count == 0)
				{
					// The timer is reset before the try, so a thrown exception waits a full
					// interval before the next attempt instead of retrying every tick.
					writeMemoryTimer = 0;

					try
					{
						AddCurMemoryLogStrMessage();
						// In diagnosis mode, the collected logInfoList goes to CSencesController
						// and the house layout JSON is written. Otherwise the buffered log strings
						// are written.
						if (isOpenDiagnosisLog)
						{
							//诊断日志
							CSencesController.Instance.fnWriteLogInfo(logInfoList);

							StartCoroutine(shareMethods.writeCurHouseLayoutDataJsonStr());
						}
						else
						{
							string tmpLogStr = string.Join("", logStrList.ToArray());
							// The buffer is cleared right after joining, so messages added while
							// the coroutine writes go into the next batch.
							logStrList.Clear();

							StartCoroutine(shareMethods.writeLogStrToTxt(tmpLogStr));
						}
					}
					catch (Exception ex)
					{
						// A failure while starting the write becomes a log line, so FixedUpdate
						// and the autosave check below still run.
						shareMethods.AddLogStrMessage("writeLogStrToTxt catch error = " + ex.Message, false);
					}
				}
			}
		}

		// Autosave counts ticks only when no save is running, autosave is on, facsimile drawing is
		// off and the solution library is closed.
		if (!AutoSave.autoSaving && AutoSave.beginAutoSaveTime && !DrawRoomScript.drawRoomScript.facsimileStart
			&& isOpenSolutionLibrary == false)
		{
			AutoSave.autoSaveCurTimer++;
			if (AutoSave.autoSaveCurTimer > AutoSave.autoSaveTimer)
			{
				AutoSave.autoSaveCurTimer = 0;
				// autoSaving is set before the save starts, which also stops the counter at the
				// guard above. It is cleared here only when there is nothing to save. When a save
				// starts, the flag stays set and the counter stays frozen until something else
				// clears it.
				AutoSave.autoSaving = true;
				if (IsHaveModifyRecord())
				{
					StartCoroutine(DrawRoomScript.drawRoomScript.SaveProgramDataToJson(true, true, false));
				}
				else
				{
					AutoSave.autoSaving = false;
				}
			}
		}
	}

	public void DiLiDebugLog(string alertLog)
	{
		if (shareMethods.isDebugModel)
		{

		}
	}

	/// <summary>
	/// Formats the local time. The default format gives, for example, 14:05:09:123, with
	/// milliseconds after the last colon.
	/// </summary>
	public static string GetCurTime(string timeFormat = "HH:mm:ss:fff")
	{
		return System.DateTime.Now.ToString(timeFormat);
	}

	/// <summary>
	/// 判断平台是否是iOS
	/// </summary>
	/// <returns><c>true</c>, if Platform is iO s, <c>false</c> otherwise.</returns>
	public static bool CheckPlatformIsiOS()
	{
		//Windows、MAC编辑器
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			// Only the Windows and Mac editors return false. Any player build reaches the true
			// below.
			return false;
		}

		return true;
	}

	/// <summary>
	/// 判断平台是否是PC
	/// </summary>
	/// <returns><c>true</c>, if Platform is PC, <c>false</c> otherwise.</returns>
	public static bool CheckPlatformIsPC()
	{
		// The mobile-UI flag is checked first, so Windows and Mac return false while
		// isUnityMobileUI is set. Otherwise only Windows and Mac editors and players return true.
		if (DrawRoomScript.drawRoomScript.isUnityMobileUI)
		{
			return false;
		}

		//Windows
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			return true;
		}

		//MAC操作系统
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			return true;
		}

		return false;
	}

	public static bool isIOSandAndroid()
	{
		// Returns false only on Android and true on every other platform, desktop included.
		if (Application.platform == RuntimePlatform.Android)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Writes a diagnosis entry and returns the position unchanged.
	/// </summary>
	public static Vector2 IosPositionToU3D(Vector2 pos)
	{
		shareMethods.AddDiagnosisLogStrMessage("IosPositionToU3D pos = " + pos, false);
		return pos;
	}

	public static void open3DScript()
	{
		// Turns on camera orbit, 3D dragging, object dragging and wall-size drawing. None of the
		// three current instances is null-checked, so each must exist when this is called.
		shareMethods.AddDiagnosisLogStrMessage("open3DScript", false);

		shareMethods.set3DCameraTBOrbitEnabled(true);

		CHouse3D_Drag.current.enabled = true;
		CHouse3D_DragObject.current.enabled = true;
		DrawWallSizeInfo.current.enabled = true;
	}

	public static void close3DScript()
	{
		shareMethods.AddDiagnosisLogStrMessage("close3DScript", false);

		// Orbit is switched off only when the 3D camera exists and has a TBOrbit. The object-drag
		// and wall-size components are skipped when absent.
		if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
		{
			shareMethods.set3DCameraTBOrbitEnabled(false);
		}

		CHouse3D_Drag.current.enabled = false;
		if (CHouse3D_DragObject.current != null)
		{
			CHouse3D_DragObject.current.enabled = false;
		}
		if (DrawWallSizeInfo.current != null)
		{
			DrawWallSizeInfo.current.enabled = false;
		}
	}

	public static bool IsHaveModifyRecord()
	{
		// True when either the 2D or the 3D undo history holds a record. FixedUpdate uses this to
		// decide whether an autosave is needed.
		shareMethods.AddDiagnosisLogStrMessage("IsHaveModifyRecord", false);
		return CHouse2D_UndoAndRedo.isRecordHave2D || CHous3D_UndoAndRedo.isRecordHave3D;
	}

	public static bool CurrentHouseIsHaveWall()
	{
		shareMethods.AddDiagnosisLogStrMessage("CurrentHouseIsHaveWall", false);
		// Checks two sources: drawing-engine rooms that have any wall, then the program's wall
		// list. With both lists empty the result is false.
		bool isCurrentHouseIsHaveWall = false;

		foreach (var room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
		{
			if (room.GetWalls().Count > 0)
			{
				isCurrentHouseIsHaveWall = true;
				break;
			}
		}

		foreach (RoomWallDto wall in currentProgramData.WallList)
		{
			if (wall != null)
			{
				// Walls with DeleteStatus 1 do not count, and neither do null entries.
				if (wall.DeleteStatus != 1)
				{
					isCurrentHouseIsHaveWall = true;
					break;
				}
			}
		}

		return isCurrentHouseIsHaveWall;
	}

	/// <summary>
	/// 封装一个普通采用可控定点的绘制地板的方法，可用于接口定点数据 使用集合绘制
	/// </summary>
	/// <param name="myFloorObj"></param> 地面对象
	/// <param name="cornerPoints"></param> 点
	/// <param name="is3D"></param> 是否3d
	public static void RefreshFloor(GameObject myFloorObj, List<Vector2> cornerPoints, bool is3D)
	{
		// Rebuilds a floor or ceiling mesh from a polygon outline. In 3D the points become XZ
		// vertices, in 2D XY vertices. Triangulation is retried from each starting point until one
		// works. Triangles share no vertices, and UVs are the plane coordinates. After that, 2D
		// floors get area and name labels, and floors may be re-meshed for their texture.
		shareMethods.AddDiagnosisLogStrMessage("RefreshFloor start is3D = " + is3D, false);

		// Fewer than three points cannot form a polygon, so the existing mesh is left as it is.
		if (cornerPoints.Count < 3) return;


		MeshFilter meshFilter = (MeshFilter)myFloorObj.GetComponent(typeof(MeshFilter));
		Mesh mesh = meshFilter.mesh;


		// This return comes before the mesh is cleared. So during a 2D wall or point drag, outside
		// new-program mode, the previous floor mesh stays visible.
		if (!DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && ShareMethods.isDragWallandPoint && DrawRoomScript.drawRoomScript.isMovePointOrWall && !is3D)
		{//限制房间，拖动地板时，只有拖动房间点才刷新地板mesg
			return;
		}

		// Triangles are cleared before vertices. Otherwise the old triangle indices could point
		// past a shorter vertex array when vertices are assigned, which Unity rejects.
		mesh.triangles = new int[0];
		mesh.vertices = new Vector3[0];//在修改Mesh设置默认值

		PolygonTool.Triangulation triangulation;
		// inPoints keeps the original point order for the ceiling UVs below. inPointsL is rotated
		// during triangulation.
		Vector2[] inPoints = new Vector2[cornerPoints.Count];
		List<Vector3> inPointsL = new List<Vector3>();
		for (int i = 0; i < cornerPoints.Count; i++)
		{

			Vector2 inPoint = cornerPoints[i];

			inPoints[i] = inPoint;

			if (is3D)
			{
				inPointsL.Add(new Vector3(inPoint.x, 0, inPoint.y));
			}
			else
			{
				inPointsL.Add(new Vector3(inPoint.x, inPoint.y, 0));
			}
		}

		int[] triangles = null;
		//限制循环次数

		int maxLoop = 0;
		// Each pass moves the first point to the end before trying, so even the first try starts
		// at the second point. With n points there are at most n tries, and the last one restores
		// the original order. With 4 points, the tries start at points 1, 2, 3 and 0.
		while (triangles == null && maxLoop <= inPointsL.Count - 1)
		{
			//点的点交换
			Vector3 firstPoint = inPointsL[0];
			maxLoop += 1;
			inPointsL.Remove(firstPoint);//首位
			inPointsL.Add(firstPoint);//末尾添加

			triangulation = new PolygonTool.Triangulation(inPointsL);
			if (is3D)
			{
				triangulation.SetCompareAxle(PolygonTool.CompareAxle.Y);
			}
			else
			{
				triangulation.SetCompareAxle(PolygonTool.CompareAxle.Z);
			}
			// A null result means this starting point failed. If every try fails, triangles stays
			// null and the mesh stays empty.
			triangles = triangulation.GetTriangles();
		}

		Vector3[] vertices = null;
		if (triangles != null)
		{
			// Vertices are expanded per triangle index, so t triangles give 3t unshared vertices.
			// A square splits into 2 triangles and so gets 6 vertices.
			vertices = new Vector3[triangles.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				Vector3 vertice = inPointsL[triangles[i]];
				vertices[i] = vertice;
			}
			mesh.vertices = vertices;


			// Each vertex is used exactly once, so the index buffer is just 0, 1, 2, 3 and so on.
			int[] myTriangles = new int[triangles.Length];
			for (int i = 0; i < myTriangles.Length; i += 3)
			{
				myTriangles[i] = i;
				myTriangles[i + 1] = i + 1;
				myTriangles[i + 2] = i + 2;
			}

			mesh.triangles = myTriangles;

			// UVs equal the plane coordinates, so one texture unit spans one scene unit along each
			// axis.
			Vector2[] myUv = new Vector2[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				if (is3D)
				{
					myUv[i] = new Vector2(vertices[i].x, vertices[i].z);
				}
				else
				{
					myUv[i] = new Vector2(vertices[i].x, vertices[i].y);
				}
			}

			if (myFloorObj.CompareTag("Floor"))
			{
				if (!is3D)
				{//2d的时候
					// In 2D, the floor GameObject's name is used as the room GUID.
					RoomDto roomDto = GetRoomDtoDataByGUID(myFloorObj.name);

					if (roomDto != null)
					{
						UILabel areaL = myFloorObj.transform.Find("AreaLabel").GetComponent<UILabel>();
						// Dividing twice by exceptNum scales a squared length, and the label shows
						// it as ㎡ with two decimals. If exceptNum were 100, an area of 250000
						// would show 25.00㎡.
						float mjIndex = DrawHouseImage.current.getFloorTriArea(myFloorObj) / ShareMethods.exceptNum / ShareMethods.exceptNum;
						areaL.text = mjIndex.ToString("0.00") + "㎡";

						UILabel nameL = myFloorObj.transform.Find("NameLabel").GetComponent<UILabel>();

						// A null or empty room name falls back to the localized default name.
						if (roomDto.name != null && roomDto.name != "" && roomDto.name.Length > 0)
						{
							nameL.text = MultilingualController.getMultilingualByKey(roomDto.name);
						}
						else
						{
							nameL.text = MultilingualController.getMultilingualByKey("未命名");
						}

						//调整房间名称，面积
						setAreaAndNameLabelLocalPositionWithFocus(areaL, nameL, cornerPoints, meshFilter);
					}
				}
			}
			// Ceilings replace the plane UVs with ones from SetPolygonUV. It uses the main texture
			// and the unrotated points.
			mesh.uv = myUv;
			if (myFloorObj.CompareTag("Celling"))
			{
				mesh.uv = SetPolygonUV(myUv, (Texture2D)myFloorObj.GetComponent<Renderer>().material.mainTexture, inPoints);
			}
			// Bounds and normals are recomputed after the geometry changes, so culling and
			// lighting follow the new shape.
			mesh.RecalculateBounds();
			mesh.RecalculateNormals();
			//根据地板id是否有
			if (myFloorObj.CompareTag("Floor"))
			{
				shareMethods.AddDiagnosisLogStrMessage("RefreshFloor myFloorObj.CompareTag(Floor)", false);

				// A floor may be re-meshed to fit its texture. With a texture ID that is not empty
				// or "0", only products in the default floor category are rebuilt, in 2D or 3D
				// according to is3D. With no texture ID, Refresh2DFloorMesh is called.
				RoomDto roomDto = GetRoomDtoDataByGUID(myFloorObj.name);
				if (roomDto != null)
				{
					float width, height;
					// The floor's width and height come from the room data and feed the re-meshing
					// call.
					ChangeFloorMaterial.getFloorWidthAndHeight(roomDto, out width, out height);

					if (roomDto.floorTextureID != null && roomDto.floorTextureID.Length > 0 && roomDto.floorTextureID != "0")
					{
						Products proDto = CSencesController.Instance.fnGetProducts(roomDto.floorTextureID, null, null);
						if (proDto.proSort == ProduceSortList.defaultDiBanID)
						{
							if (!is3D)
							{
								Refresh2DFloorMesh(myFloorObj, width, height);
							}
							else
							{
								Refresh3DFloorMesh(myFloorObj, width, height);
							}
						}
					}
					else
					{
						Refresh2DFloorMesh(myFloorObj, width, height);
					}
				}
			}
		}
		else
		{
			// When every starting point fails, only this debug line is written, and the mesh stays
			// empty from the clearing above.
			Debug.Log("null");
		}

		shareMethods.AddDiagnosisLogStrMessage("RefreshFloor end", false);
	}
}
