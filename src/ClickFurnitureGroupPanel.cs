/*
 * Shows a popup for editing a selected furniture group. Each button builds a ChangeType and gives
 * it a methodType made of an operation name plus a 3D or 2D suffix. The result is serialized with
 * Json.NET and passed to CUserInterface.userInterface.fnModifyProduce3D or fnModifyProduce2D. Init
 * wires the buttons and the rotation toggle. Open reloads the state for the current selection
 * through Initialized: the 3D flag, the mirror index, the floor margin, the favorite icon and
 * which buttons are visible. All group data comes from JsonValue, which DCPType deserializes again
 * on every access.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickFurnitureGroupPanel :UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Toggle rotationTog;
    public Toggle orderTog;
    public DragRotationProduct dragRotation;
    public Button copyBtn;
    public Button favroiteBtn;
    public Button delBtn;
    public Button mirrorBtn;
    public Button UndoGroupBtn;//打散
    public Button ChairArrayBtn;//批量铺装
    public Button EditChairArrayBtn;//修改批量铺装
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public GameObject rotatePanel;
    public GameObject finePanel;
    public GameObject orderpanel;
    /// <summary>
    /// Mirror step counter. Initialized seeds it from FlipStatus, each mirror click adds one, and
    /// its value modulo 4 picks the MirrorEnum member to send.
    /// </summary>
    public int EnumIndex { get; private set; }//镜像值
    public InputField disLandInput;
    /// <summary>
    /// Suffixes that CombineMethod appends to the operation name, giving for example
    /// "copy_3DProduct" or "copy_2DProduct".
    /// </summary>
    private const string exterion = "_3DProduct";
    private const string exterion2d = "_2DProduct";


    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    /// <summary>
    /// Group GUID returned by a successful favorite request. Open clears it, and the cancel path
    /// prefers it over the GUIDs in the panel data.
    /// </summary>
    private string combineGUID;

    private Image favSprtie;
    private bool favrioutSate;
    public bool Is3D { get; set; }

    /// <summary>
    /// Gate that drops favorite clicks while a request is pending. A click sets it false, and the
    /// request callbacks and Open set it back to true.
    /// </summary>
    private bool isOper=true;
    /// <summary>
    /// Finds the child named "Image" under favroiteBtn on first use and caches it. Returns null
    /// when there is no favorite button, so callers check before setting a sprite.
    /// </summary>
    public Image ChangeFavrioutSprite {
        get {
            if(favroiteBtn==null) return null;
            if (favSprtie == null) {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    public bool FavrioutState {
        get { return favrioutSate; }
        // true starts a favorite request with the group data, and false starts a cancel request.
        // The backing field is assigned right away, not in the callbacks. The callbacks only swap
        // the icon, record GUIDs and reopen the isOper gate.
        private set {
            if (value) {
                ZFTools.FavrioutGroups(UnityToPC.unityToPC.GroupsData, (bool n, FavoriteGroupsResultData guid) => {
                    isOper = true;
                    // n is true inside this branch, so a successful result always shows
                    // favrioutSprite.
                    if (guid != null&&n) {
                        combineGUID = guid.GroupGUID;
                        if(ChangeFavrioutSprite!=null)
                            ChangeFavrioutSprite.sprite = n ? favrioutSprite : unFavrioutSprite;
                    }
                });
            }
            else {
                string realtionGuid = "";
                if (!string.IsNullOrEmpty(DCPType.FavoriteGroupGUID)) {
                    if (DCPType.FavoriteGroupGUID == DCPType.RoomProduct.GroupGUID) {
                        realtionGuid = DCPType.RoomProduct.GroupGUID;
                    }
                    else {
                        realtionGuid = DCPType.FavoriteGroupGUID;
                    }
                }
                // A GUID from a favorite made since this Open takes priority over the one taken
                // from the panel data.
                realtionGuid = string.IsNullOrEmpty(combineGUID) ? realtionGuid : combineGUID;
                ZFTools.CancleFavrioutGroup(realtionGuid, (bool n) => {
                    isOper = true;
                    if (ChangeFavrioutSprite != null)
                        ChangeFavrioutSprite.sprite = n ? unFavrioutSprite : favrioutSprite;
                    // On success the GUID is also removed from the local PCDatabase record of
                    // favorite groups.
                    if(n)
                        PCDatabase.pcDatabase.DeleteFavrioutGroupGUID(realtionGuid);
                });
            }
            
            favrioutSate = value;
        }
    }
    /// <summary>
    /// 添加收藏
    /// </summary>
    void AddFaviroutCallBack(bool state, defaultData data) {
        bool succeeded = data.IsOperationSuccess;
    }
    /// <summary>
    /// 删除收藏
    /// </summary>
    void DelFaviroutCallBack(bool state, DelFavoriteResponeData data) {
        bool succeeded = data.ActionResult.Result.Equals("Success");
    }
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            ChangeType ctype = new ChangeType();
            double mTemp = 0;
            // Text that fails to parse leaves mTemp at 0, so a zero margin is sent.
            double.TryParse(disLandInput.text, out mTemp);
            ctype.paramsAry.margin = mTemp;
            // Builds "sure_3DGroup" or "sure_2DGroup" here rather than going through
            // CombineMethod, whose suffixes end in "Product".
            ctype.methodType = string.Format("{0}{1}", "sure", Is3D ? "_3DGroup" : "_2DGroup");
            string jsonValue = Newtonsoft.Json.JsonConvert.SerializeObject(ctype);
            if (Is3D) {
                CUserInterface.userInterface.fnModifyProduce3D(jsonValue);
            }
            else {
                CUserInterface.userInterface.fnModifyProduce2D(jsonValue);
            }
            Close();
        });
        upBtn.onClick.AddListener(() => {
            FineTurning("up");
        });
        downBtn.onClick.AddListener(() => {
            FineTurning("down");
        });
        leftBtn.onClick.AddListener(() => {
            FineTurning("left");
        });
        rightBtn.onClick.AddListener(() => {
            FineTurning("right");
        });
        // Each angle reported by the drag control is forwarded by RotationHandle as a "rotation"
        // operation.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null) {
            dragRotation.RotationAngleHandle += RotationHandle;
        }
        delBtn.onClick.AddListener(() => {
            // Delete closes the panel. Copy leaves it open so further edits can follow.
            CombineMethod("delete", new ChangeType());
            Close();
        });
        copyBtn.onClick.AddListener(() => {
            CombineMethod("copy", new ChangeType());
        });
        mirrorBtn.onClick.AddListener(() => {
            EnumIndex++;
            // MirrorEnum names carry a one-letter prefix (Initialized parses "a" + FlipStatus), so
            // Substring(1) strips it and sends the bare flip value. The modulo cycles the index
            // through 0 to 3.
            string mirrorName= ((MirrorEnum)(EnumIndex % 4)).ToString();
            string value = mirrorName.Substring(1, mirrorName.Length - 1);
            Mirror(value);
        });
        favroiteBtn.onClick.AddListener(() => {
            if (!isOper) return;
            isOper = false;
            // The message is chosen from the state before the flip: a group that is not yet
            // favorited reports adding, otherwise cancelling.
            string message = !FavrioutState?"收藏组合":"取消收藏组合";
            CUserInterface.userInterface.fnFavoriteGroup(message);
            // Assigning the property starts the asynchronous request, and isOper stays false until
            // its callback runs.
            FavrioutState = !FavrioutState;
        });
        UndoGroupBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnSplitGroupAlert();
            Close();
        });
        ChairArrayBtn.onClick.AddListener(() => {
                // Opened with an empty string to create a new chair array. The edit button below
                // passes this panel's JsonValue so an existing array can be changed.
                UIBaseManger.GetWindow<ChairArrayPanel>().Open("");
                Close();
        });
        EditChairArrayBtn.onClick.AddListener(() => {
            UIBaseManger.GetWindow<ChairArrayPanel>().Open(JsonValue);
            Close();
        });
        // Reacts only to switching on. It shows the rotate panel and hides the fine-tune and order
        // panels.
        rotationTog.onValueChanged.AddListener((bool n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                orderpanel.SetActive(false);
                rotationTog.isOn = true;
            }
        });
        // Starts with the rotate panel showing before any toggle event.
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
        orderpanel.SetActive(false);
    }
    void FineTurning(string dir) {
        ChangeType ctype = new ChangeType();
        // The direction word ("up", "down", "left" or "right") travels in changeType under the
        // "finetuning" operation.
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }
    void Mirror(string value) {
        ChangeType ctype =new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }
    public override void Open(string str)
    {
        base.Open(str);
        combineGUID = "";
        Initialized();
        isOper = true;
        // The saved state counts as favorited only when isFavoriteGroup is "1" and a favorite GUID
        // is present.
        bool state = DCPType.isFavoriteGroup.Equals("1")&&!string.IsNullOrEmpty(DCPType.FavoriteGroupGUID);
        if(ChangeFavrioutSprite != null)
        ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
        // Writes the backing field directly, so no favorite request is sent while the panel opens.
        favrioutSate = state;
        // Invokes the listener directly to reset to the rotate panel even if the toggle is already
        // on.
        rotationTog.onValueChanged.Invoke(true);
        // Chair-array groups show the edit-array button and hide mirroring. Other groups show
        // mirroring and hide the edit button.
        EditChairArrayBtn.gameObject.SetActive(DCPType.ChairArraymsg != null);
        mirrorBtn.gameObject.SetActive(DCPType.ChairArraymsg==null);
    }
    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        Is3D = ShareMethods.is3D;
        // FlipStatus must match a MirrorEnum member once prefixed with "a", or Enum.Parse throws.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.RoomProduct.FlipStatus);
        HouseGroupProduct gp = null;
        HouseGroupProduct lev1 ;
        GroupController.Instance.GetProductInGroupAndLevel1Group(DCPType.RoomProduct.gUID, out gp, out lev1);
        if (lev1 != null) {
            // The stored margin is scaled by 10 and shown without decimals, so 12.34 shows as
            // "123". The sure button sends the typed value back without scaling it.
            disLandInput.text = string.Format("{0:F0}", lev1.marginFloor * 10);
        }
    }

    void RotationHandle(float angle)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.angle = angle;
        CombineMethod("rotation", ctype);
    }
    /// <summary>
    /// 对组合操作数据封装
    /// </summary>
    /// <param name="method">操作类型</param>
    /// <param name="ctype">操作数据</param>
    void CombineMethod(string method, ChangeType ctype) {
        // Turns a method such as "delete" into "delete_3DProduct" or "delete_2DProduct" according
        // to Is3D, then routes the JSON to the matching interface call.
        ctype.methodType = string.Format("{0}{1}", method, Is3D ? exterion : exterion2d);
        string jsonValue = Newtonsoft.Json.JsonConvert.SerializeObject(ctype);
        if (Is3D) {
            CUserInterface.userInterface.fnModifyProduce3D(jsonValue);
        }
        else {
            CUserInterface.userInterface.fnModifyProduce2D(jsonValue);
        }
    }
    /// <summary>
    /// Deserializes JsonValue afresh on each access, so changes made to a returned object are not
    /// kept.
    /// </summary>
    DoubleClickProduct DCPType { get { return Newtonsoft.Json.JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue); } }
}
