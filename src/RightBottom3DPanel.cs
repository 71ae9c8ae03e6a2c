/*
 * Wires the 3D right-bottom menu buttons: render, panorama, capture, picture library, CAD export,
 * save, quotation and shopping order. Each button opens a window or calls the user interface
 * bridge. Most buttons first turn MenuTog off to collapse the menu. A left click outside any UI
 * element also collapses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBottom3DPanel : MonoBehaviour {

    public Button renderBtn;
    public Button GeneratePanoBtn;
    public Button captureBtn;
    public Button libraryBtn;
    public Button CADBtn;
    public Button saveBtn;
    public Button quotaionBtn;
    public Button ShoppingOrderBtn;
    public Toggle MenuTog;
    public UiappearAnmiEvent moveYEvent;

    void Start () {
        renderBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;
            // Rendering needs an internet connection and either a VIP account or the YeZhu
            // identity. Otherwise it shows a no-permission form or a network tip for 2.5 seconds.
            if (ZFTools.IsConnectInternet()) {
                if (ZFTools.IsVip || ZFTools.PersonIdentity == CustomerIdentity.YeZhu) {
                    UIBaseManger.GetWindow<RenderImagePanel>().Open("Normal");
                } else {
                    NoPermissionPanel.Instance.OpenOnlyForm();
                }
            } else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有检查到网络，请检查网络", 2.5f);
            }
        });

        GeneratePanoBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>().Open("");
        });

        // Unlike the other buttons, capture leaves MenuTog as it is and only hides alerts before
        // requesting the effect picture.
        captureBtn.onClick.AddListener(() => {
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture("");
        });

        libraryBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        CADBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<CADExportPanel>().Open("");
        });
        saveBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;
            // Sets saveStatus to 1 before the save request is sent, so code reading it during the
            // save sees the new state.
            PCController.saveStatus = 1;
            SaveDataBaseDto param = new SaveDataBaseDto(1, 1);

            CUserInterface.userInterface.fnModifySaveDataBase(param.toJsonStr());
        });

        quotaionBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;

            CUserInterface.userInterface.fnGetPrintData();
        });

        ShoppingOrderBtn.onClick.AddListener(() => {
            MenuTog.isOn = false;
            QuotationOrderPanel.Instance.Open();

        }); 
    }

    void Update () {
		// IsPointerOverGameObject keeps clicks on the menu's own buttons from closing it. Only
		// clicks on empty scene space collapse the menu.
		if(Input.GetMouseButtonDown(0) && gameObject.activeSelf && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            MenuTog.isOn = false;
        }
    }
}
