/*
 * Drives a toolbar of buttons: Start wires each button's click either to an action or to a flip of
 * one of five boolean properties. The private setters of those properties do the toggling work.
 * They call a scene or interface component and rewrite the button label. For ruler, area,
 * facsimile and CAD they also swap an icon and show a three-second alert before storing the
 * backing field. Most action buttons first switch MenuTog off, and Update also switches it off on
 * a left press that lands outside any UI element.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBottomBase : MonoBehaviour {

	public Button newBuildBtn;
    public Button facsiBtn;
    public Button CADbackBtn;
    public Button rulerBtn;
    public Button areaBtn;
    public Button wallRulerBtn;

    public Button captureBtn;
	public Button libraryBtn;
	public Button CADBtn;
	public Button GeneratePanoBtn;
	public Button saveBtn;
	public Button quotationBtn;
	public Button shoppingBtn;
    public Button birdeyeviveBtn;

    public Image rulerImage;
    public Image FasImage;
    public Image CADbackImage;
    public Image AreaImage;

    public Sprite defaultRulerSprite;
    public Sprite showRulerSprite;

    public Sprite defaultFasSprite;
    public Sprite showFasSprite;

    public Sprite defaultAreaSprite;
    public Sprite showAreaSprite;

    public Toggle MenuTog;

    public UiappearAnmiEvent moveYEvent;

    /// <summary>
    /// Starts false, and no setter runs at startup, so the scene is not told the wall display mode
    /// until the first click; that click passes true and switches to inner wall lines.
    /// </summary>
    private bool displayWallWithin = false;
    public bool DisplayWallWithin{
        get{
            return displayWallWithin;
        }
        private set{
            if (value)
            {
                CSencesController.Instance.fnWallsWithin();
            }
            else
            {
                CSencesController.Instance.fnWallsMidline();
            }
            // The label is looked up on every change; if the button has no Text child the label
            // stays as it was, but the scene call and the stored value still happen.
            var text = wallRulerBtn.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = value ? "显示墙中线" : "显示内墙线";
            }
            // Stored last, so anything called above that reads the getter still sees the previous
            // value.
            displayWallWithin = value;
        }
    }

    private bool rulerState = false;
    public bool RulerState
    {
        get{
            return rulerState;
        }
        private set{
            // True hides furniture sizes, so the label and icon below then offer the opposite
            // action of showing them again.
            CUserInterface.userInterface.fnCommonFromIOS(value == true ? "HideFurnitureSize" : "ShowFurnitureSize");
            RulerText.text = value ? "显示家具尺寸" : "隐藏家具尺寸";
            rulerImage.sprite = value ? defaultRulerSprite : showRulerSprite;
            var temStr = value ? "已隐藏家具尺寸" : "已显示家具尺寸";
            PCController.pcController.showAlertMessage(temStr, 3.0f);
            rulerState = value;
        }
    }

    private bool areaState = false;
    public bool AreaState
    {
        get
        {
            return areaState;
        }
        private set
        {
            CUserInterface.userInterface.fnShowHideAreaLabel(value == true ? "show" : "hide");
            AreaText.text = value ? "隐藏面积" : "显示面积";
            AreaImage.sprite = value ? defaultAreaSprite : showAreaSprite;
            var temStr = value ? "已显示面积" : "已隐藏面积";
            PCController.pcController.showAlertMessage(temStr, 3.0f);
            areaState = value;
        }
    }

    private Text rulerText;
    /// <summary>
    /// Caches the Text child of rulerBtn on first use; Unity's overloaded null check also fetches
    /// it again if the cached component was destroyed. AreaText, CADTxt and FacsiTxt follow the
    /// same pattern.
    /// </summary>
    private Text RulerText
    {
        get {
            if (rulerText == null)
            {
                rulerText = rulerBtn.GetComponentInChildren<Text>();
            }
            return rulerText;
        }
    }

    private Text areaText;
    public Text AreaText
    {
        get
        {
            if (areaText == null)
            {
                areaText = areaBtn.GetComponentInChildren<Text>();
            }
            return areaText;
        }
    }

    private bool facsiState = false;
    public bool FacsiState
    {
        get {
            return facsiState;
        }
        private set {
            CUserInterface.userInterface.fnShowHideFloor(value == true ? "show" : "hide");
            FacsiTxt.text = value ? "隐藏临摹图" : "显示临摹图";
            FasImage.sprite = value ? defaultFasSprite : showAreaSprite;
            var temStr = value ? "已显示临摹图" : "已隐藏临摹图";
            PCController.pcController.showAlertMessage(temStr, 3.0f);
            facsiState = value;
        }
    }

    /// <summary>
    /// Starts true, so the CAD underlay is treated as visible and the first click of CADbackBtn
    /// hides it.
    /// </summary>
    private bool CadState = true;
    //CAD底图
    public bool CADiState
    {
        get { return CadState; }
        private set {
            // Visibility is set by activating or deactivating the CAD parent object held by
            // DrawRoomScript.
            DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.SetActive(value);
            CADTxt.text = value ? "隐藏CAD底图" : "显示CAD底图";
            CADbackImage.sprite = value ? defaultFasSprite : showAreaSprite;
            var temStr = value ? "已显示CAD底图" : "已隐藏CAD底图";
            PCController.pcController.showAlertMessage(temStr, 3.0f);
            CadState = value;
        }
    }
    private Text CadTxt;
    /// <summary>
    /// Same lazy lookup as RulerText, against CADbackBtn.
    /// </summary>
    private Text CADTxt
    {
        get
        {
            if (CadTxt== null)
            {
                CadTxt= CADbackBtn.GetComponentInChildren<Text>();
            }
            return CadTxt;
        }
    }
    private Text facsiTxt;
    private Text FacsiTxt {
        get {
            if (facsiTxt == null)
            {
                facsiTxt = facsiBtn.GetComponentInChildren<Text>();
            }
            return facsiTxt;
        }
    }

    // Use this for initialization
    void Start () {
		//初始化工具栏
		newBuildBtn.onClick.AddListener (() => {
			MenuTog.isOn = false;
			CreateNewBuild ();
		});
        facsiBtn.onClick.AddListener(() =>
        {
            // Flips through the property rather than the field, so the setter's side effects run
            // on every click.
            FacsiState = !FacsiState;
        });
        //CAD底图按钮
        CADbackBtn.onClick.AddListener(() =>
        {
            CADiState = !CADiState;
        });

        rulerBtn.onClick.AddListener (() => {
			RulerState = !RulerState;
		});
        areaBtn.onClick.AddListener(() =>
        {
            AreaState = !AreaState;
        });

        wallRulerBtn.onClick.AddListener (() => {
            DisplayWallWithin = !DisplayWallWithin;
		});
       
        CADBtn.onClick.AddListener (() => {
			MenuTog.isOn = false;
			UIBaseManger.GetWindow<CADExportPanel>().Open("");
		});
		quotationBtn.onClick.AddListener (() => {
			MenuTog.isOn = false;
            ZFTools.HideMarkLine ();
            CUserInterface.userInterface.fnGetPrintData ();
		});
		shoppingBtn.onClick.AddListener (() => {
			MenuTog.isOn = false;
            ZFTools.HideMarkLine ();
            QuotationOrderPanel.Instance.Open ();
		});
        captureBtn.onClick.AddListener(() => {
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture("");
        });
        GeneratePanoBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>().Open("");
        });
        libraryBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });
        saveBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            // Save path uses status 1 and SaveDataBaseDto(1, 1); CreateNewBuild makes the same
            // call with status 0 and SaveDataBaseDto(0, 1).
            PCController.saveStatus = 1;
            var dto = new SaveDataBaseDto(1, 1);
            CUserInterface.userInterface.fnModifySaveDataBase(dto.toJsonStr());
        });

        // For the YeZhu identity the new-build button is hidden; its listener above stays attached
        // but cannot be clicked while hidden.
        if(ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            newBuildBtn.gameObject.SetActive(false);
        }
        birdeyeviveBtn.onClick.AddListener(delegate {
            MenuTog.isOn = false;
            CUserInterface.userInterface.fnFreeDrawBirdEyeView();
        });

    }

	/// <summary>
	/// Resets the autosave timer, shows loading, marks the save state, sends a save request,
	/// reloads the left menu scene, requests the Resource scene and then calls BeginNewDesign. When
	/// SceenSwitchUI is listening, the request only starts its coroutine, which yields before
	/// unloading anything. BeginNewDesign therefore runs while the old scene is still loaded.
	/// </summary>
	public void CreateNewBuild(){
		AutoSave.autoSaveCurTimer = 0;
		LoadingPanel.loadingPanel.openLoading ();
		PCController.saveStatus = 0;
        UnityToPC.isSaveData = true;
        SaveDataBaseDto dto = new SaveDataBaseDto(0, 1);
        CUserInterface.userInterface.fnModifySaveDataBase(dto.toJsonStr());
        UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
        // False keeps the solution library closed after the switch; the request is dropped if a
        // switch is already running.
        SceneSwitchEventHandler.CallSwitchScenes((int)ScenesType.Resource, false);
        PCController.pcController.BeginNewDesign();
    }

    /// <summary>
    /// Syncs the facsimile toggle with the current active state of GlobalObject.facsimileTexture.
    /// It writes the backing field rather than the property, so no interface call or alert is made;
    /// only the label is refreshed.
    /// </summary>
    public void Init()
    {
        var ret = GlobalObject.facsimileTexture.activeSelf;
        facsiState = ret;
        FacsiTxt.text = ret ? "隐藏临摹图" : "显示临摹图";
    }

    void Update()
    {
        // A left press outside all UI closes the menu; presses on UI, the menu included, leave it
        // as it is.
        if (Input.GetMouseButtonDown(0))
        {
            if (gameObject.activeSelf && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                MenuTog.isOn = false;
            }
        }

    }
    
}
