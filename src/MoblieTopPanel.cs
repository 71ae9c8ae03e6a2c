/*
 * Builds the top toolbar of the mobile editor from one button prefab and swaps which buttons show
 * for each editing context. Awake clones every button once into createdButtons, wires a few
 * listeners and shows the 2D set. Each Enter method that has a body calls ClearAllView to hide and
 * detach all buttons, then VisibleView to re-attach its own subset under parent, so the call order
 * sets the toolbar order. The is3D field, toggled by the 2D/3D button, picks between the 2D and 3D
 * default sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoblieTopPanel : MonoBehaviour {
    private Button backBtn;

    private Button btnRetreat;
    private Button btnAdvance;
    private Button btnDrawWall;
    private Button btnEffectPicture;
    private Button btnSave;
    private Button btnUtils;

    private Button btn2DOr3D;
    private Button btnRender;
    private Button btnCopy;
    private Button btnSize;
    private Button btnRotate;
    private Button btnMirroring;
    private Button btnFine;
    private Button btnDelete;
    private Button btnCollect;
    private Button btnStoodChair;
    private Button btnChangeColor;
    private Button btnUngroup;
    private Button btnAround;

    private Button btnFullTop;

    private Button btnStoreyHeight;
    private Button btnFunction;
    private Button btnStyle;

    public Transform parent;
    public GameObject prefab;
    /// <summary>
    /// Every button cloned by GetButtonView; ClearAllView walks only this list.
    /// </summary>
    private List<Button> createdButtons = new List<Button>();

    private List<GameObject> tempGame;

    /// <summary>
    /// Order matters: the buttons must exist before listeners are added to them and before
    /// Enter2DOr3D shows them.
    /// </summary>
    void Awake () {
        // The template is deactivated here; each clone is switched on separately in GetButtonView.
        prefab.gameObject.SetActive (false);
        InitButtonView ();

        setClickListener ();

        Enter2DOr3D ();

        CUserInterface.userInterface.HideSplash();
    }

    /// <summary>
    /// Panel-local view mode read by Enter2DOr3D; it starts false, so Awake shows the 2D toolbar.
    /// It is separate from ShareMethods.is3D, which the group menus read.
    /// </summary>
    bool is3D = false;

    public void Update () {
    }

    void InitButtonView () {
        // Every call passes a null image, so all buttons get the default sprite and differ only by
        // their label text.
        btnRetreat = GetButtonView (null, "后退");
        btnAdvance = GetButtonView (null, "前进");
        btnDrawWall = GetButtonView (null, "画墙");
        btnEffectPicture = GetButtonView (null, "效果图");
        btnSave = GetButtonView (null, "保存");
        btnUtils = GetButtonView (null, "工具");
        btn2DOr3D = GetButtonView (null, "3D");

        btnRender = GetButtonView (null, "云渲染");
        btnCopy = GetButtonView (null, "复制");
        btnSize = GetButtonView (null, "尺寸");
        btnRotate = GetButtonView (null, "旋转");
        btnMirroring = GetButtonView (null, "镜像");
        btnFine = GetButtonView (null, "微调");
        btnDelete = GetButtonView (null, "删除");
        btnCollect = GetButtonView (null, "收藏");
        btnStoodChair = GetButtonView (null, "摆椅子");
        btnChangeColor = GetButtonView (null, "换色");
        btnUngroup = GetButtonView (null, "解组");
        btnAround = GetButtonView (null, "环绕");

        btnFullTop = GetButtonView (null, "充满顶");

        btnStoreyHeight = GetButtonView (null, "层高");
        btnFunction = GetButtonView (null, "功能");
        btnStyle = GetButtonView (null, "风格");
    }

    /// <summary>
    /// Rebuilds the default toolbar for the current mode. 2D shows seven buttons, btnRetreat
    /// through btn2DOr3D. 3D drops btnRetreat, btnAdvance and btnDrawWall and leads with btnRender,
    /// giving five.
    /// </summary>
    public void Enter2DOr3D () {
        General ();

        ClearAllView ();

        if (is3D == false) {
            VisibleView (btnRetreat);
            VisibleView (btnAdvance);
            VisibleView (btnDrawWall);
            VisibleView (btnEffectPicture);
            VisibleView (btnSave);
            VisibleView (btnUtils);
            VisibleView (btn2DOr3D);
        } else {
            VisibleView (btnRender);
            VisibleView (btnEffectPicture);
            VisibleView (btnSave);
            VisibleView (btnUtils);
            VisibleView (btn2DOr3D);
        }
    }

    /// <summary>
    /// Same button set as EnterSuCaiSettings. btnStoodChair leads only when isTable is true, and
    /// btnChangeColor follows btnCollect only when isCanChangeColor is true.
    /// </summary>
    public void EnterFurnitureSettings (bool isCanChangeColor, bool isFavorite, bool isTable)// 家具设置
    {
        General ();

        ClearAllView ();

        if (isTable == true) {
            VisibleView (btnStoodChair);
        }

        VisibleView (btnCopy);
        VisibleView (btnSize);
        VisibleView (btnCollect);

        if (isCanChangeColor == true) {
            VisibleView (btnChangeColor);
        }

        VisibleView (btnRotate);
        VisibleView (btnMirroring);
        VisibleView (btnFine);
        VisibleView (btnDelete);
    }

    public void EnterGroupMenuSettings (bool isFavorite)// 组合菜单设置
    {
        General ();

        ClearAllView ();

        // Reads the shared ShareMethods.is3D, not this panel's is3D, so btnUngroup is shown only
        // while that shared flag is false.
        if (!ShareMethods.is3D)
            VisibleView (btnUngroup);

        VisibleView (btnRotate); //旋转
        VisibleView (btnFine); //微调
        VisibleView (btnCopy); //复制
        VisibleView (btnMirroring);
        VisibleView (btnCollect); //收藏
        VisibleView (btnDelete); //删除
    }

    /// <summary>
    /// Like EnterGroupMenuSettings, but with btnAround in place of btnRotate.
    /// </summary>
    public void EnterAroundGroupMenuSettings ()// 组合菜单设置
    {
        General ();

        ClearAllView ();

        if (!ShareMethods.is3D)
            VisibleView (btnUngroup);

        VisibleView(btnAround);
        VisibleView (btnFine); //微调
        VisibleView (btnCopy); //复制
        VisibleView (btnMirroring); //镜像
        VisibleView (btnCollect); //收藏
        VisibleView (btnDelete); //删除
    }

    /// <summary>
    /// Offers no copy or mirror; btnChangeColor appears only when isCanChangeColor is true.
    /// </summary>
    public void EnterCeilingLightSettings (bool isCanChangeColor, bool isFavorite)// 顶灯设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnSize);
        VisibleView (btnCollect);

        if (isCanChangeColor == true) {
            VisibleView (btnChangeColor);
        }

        VisibleView (btnRotate);
        VisibleView (btnFine);
        VisibleView (btnDelete);
    }

    public void EnterBoxSettings ()// 包设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnDelete);
    }

    public void EnterSuCaiSettings (bool isCanChangeColor, bool isFavorite, bool isTable)// 素材设置
    {
        General ();

        ClearAllView ();

        if (isTable == true) {
            VisibleView (btnStoodChair);
        }

        VisibleView (btnCopy);
        VisibleView (btnSize);
        VisibleView (btnCollect);

        if (isCanChangeColor == true) {
            VisibleView (btnChangeColor);
        }

        VisibleView (btnRotate);
        VisibleView (btnMirroring);
        VisibleView (btnFine);
        VisibleView (btnDelete);
    }

    public void EnterWindowAndDoorSettings (bool isFavorite)// 门窗设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnSize);
        VisibleView (btnCollect);
        VisibleView (btnMirroring);
        VisibleView (btnDelete);
    }

    public void enterTiJiaoXianAndDingJiaoXianSettings (bool isFavorite)// 踢脚线和顶脚线设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnSize);
        VisibleView (btnCollect);
        VisibleView (btnDelete);
    }

    public void EnterBoDaXianSettings ()// 波打线设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnDelete);
    }

    public void EnterBoDaXianStartSettings ()// 波打线开始设置
    {
    }

    public void EnterHandBoDaXian () {
    }

    public void EnterHandBoDaXianComplete () {
    }

    public void EnterSculptureSettings ()// 雕塑设置
    {
        General ();

        ClearAllView ();

        // Shows both buttons through one params call, in the order given.
        VisibleView (btnSize,btnDelete);
    }

    void EnterYaoXianSettings (bool isUseAllRoom, bool isFavorite)// 腰线设置
    {
    }

    void EnterCiZhuanViewSettings (bool isFavorite)// 瓷砖查看设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnSize);
        VisibleView (btnCollect);
        VisibleView (btnRotate);
        VisibleView (btnFine);
        VisibleView (btnDelete);
    }

    public void EnterWallDecorSettings ()// 墙面装饰设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnSize);
        VisibleView (btnMirroring);
        VisibleView (btnFine);
        VisibleView (btnDelete);
    }

    public void EnterCeilingSettings ()// 天花设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnFullTop);
        VisibleView (btnSize);
        VisibleView (btnFine);
        VisibleView (btnRotate);
        VisibleView (btnDelete);
    }
    
    public void EnterEditSizeSettings ()// 改变物体大小时--文本显示区域
    {
    }

    /// <summary>
    /// The room context keeps btn2DOr3D visible, so a tap on it calls Enter2DOr3D and replaces the
    /// room buttons with the mode's default set.
    /// </summary>
    public void EnterRoomSettings ()// 房间设置
    {
        General ();

        ClearAllView ();

        VisibleView (btnStoreyHeight);
        VisibleView (btnFunction);
        VisibleView (btnStyle);
        VisibleView (btnDelete);
        VisibleView (btn2DOr3D);
    }

    public void EnterLightOrWorldSettings (string title)// 灯光或天空盒设置
    {
    }

    public void EnterCloseLight ()// 关灯设置
    {
    }

    public void EnterLightSettings ()// 照明设置
    {
    }

    public void EnterSunSettings ()// 日照模式设置
    {
    }

    public void EnterPaintingCeilingSettings ()// 吸顶画设置
    {
    }

    public void EnterGroupSettings ()// 组设置
    {
    }

    public void EnterFunctionSettings ()// 功能设置
    {
    }

    public void EnterStyleSettings ()// 风格设置
    {
    }

    public void EnterOverlapSettings ()// 叠放设置
    {
    }

    /// <summary>
    /// Hides and detaches every created button. Detaching empties parent, so the next VisibleView
    /// calls append buttons in the order they are made.
    /// </summary>
    public void ClearAllView () {
        for (int i = 0; i < createdButtons.Count; i++) {
            createdButtons[i].gameObject.SetActive (false);
            createdButtons[i].gameObject.transform.SetParent(null);
        }
    }

    /// <summary>
    /// Each element must be a non-null button. Re-parenting with the default worldPositionStays
    /// recomputes local scale from world scale, so the scale is reset to one afterwards to keep
    /// buttons at unit local scale under a scaled canvas.
    /// </summary>
    public void VisibleView (params Button[] obj) {
        for (int i = 0; i < obj.Length; i++) {
            obj[i].gameObject.SetActive (true);
            obj[i].gameObject.transform.SetParent (parent);
            obj[i].gameObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Hides and detaches just the given buttons and leaves the rest of the toolbar as it is.
    /// </summary>
    public void GoneView (params Button[] obj) {
        for (int i = 0; i < obj.Length; i++) {
            obj[i].gameObject.SetActive (false);
            obj[i].gameObject.transform.SetParent(null);
        }
    }

    void General ()// 通用设置
    {
    }

    /// <summary>
    /// Every button created here is added to createdButtons. Buttons made any other way would not be hidden
    /// by ClearAllView. An empty or null image name falls back to the default sprite.
    /// </summary>
    private Button GetButtonView (string buttonImg, string buttonText) {
        Button btn = Instantiate (prefab).GetComponent<Button> ();
        TopButton.setImg (btn, string.IsNullOrEmpty (buttonImg) ? "sheji-3D@2x" : buttonImg);
        btn.GetComponentInChildren<Text> ().text = buttonText;
        // New buttons start parented and visible; Awake's call to Enter2DOr3D then hides those
        // outside the 2D set.
        btn.gameObject.transform.SetParent (parent);
        btn.gameObject.SetActive (true);
        createdButtons.Add (btn);
        return btn;
    }

    private void setClickListener () {
        // Only btnDrawWall, btn2DOr3D and btnCopy get listeners here.
        btnDrawWall.onClick.AddListener (MobileToUnity.DrawHouse);
        btn2DOr3D.onClick.AddListener (Switch2DOr3D);

        btnCopy.onClick.AddListener (() => {
        });
    }

    /// <summary>
    /// Flips is3D and rebuilds. From 2D (false), a tap sets true and shows the five-button 3D set;
    /// another tap returns to the seven-button 2D set.
    /// </summary>
    private void Switch2DOr3D () {
        if (is3D) {
            is3D = false;
            Enter2DOr3D ();
        } else {
            is3D = true;
            Enter2DOr3D ();
        }
    }
}
