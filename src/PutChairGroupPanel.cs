/*
 * Edits a selected chair group: each button fills a ChangeType, and CombineMethod tags it with the
 * operation name plus a 3D or 2D suffix, serializes it to JSON and passes it to CUserInterface's
 * 3D or 2D modify call. Init wires the listeners once; Open then reads the clicked product from
 * JsonValue, sets the title, slider and mirror index, and fetches the favourite state through a
 * callback. EnumIndex and favrioutSate are the only state kept between clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;

/// <summary>
/// 放椅子多个组合操作面板
/// </summary>
public class PutChairGroupPanel : UIBase
{
    /// <summary>
    /// 关闭
    /// </summary>
    public Button closeBtn;
    /// <summary>
    /// 标题文字
    /// </summary>
    public Text titleText;
    /// <summary>
    /// 转动
    /// </summary>
    public Toggle rotationTog;
    /// <summary>
    /// 滑动条
    /// </summary>
    public Slider arroundSlider;
    /// <summary>
    /// 复制
    /// </summary>
    public Button copyBtn;
    /// <summary>
    /// 收藏
    /// </summary>
    public Button favroiteBtn;
    /// <summary>
    /// 删除
    /// </summary>
    public Button delBtn;
    /// <summary>
    /// 左右上下镜像
    /// </summary>
    public Button mirrorBtn;
    /// <summary>
    /// 网格阵列
    /// </summary> 
    public Button ChairArrayBtn;
    /// <summary>
    /// 向上
    /// </summary>
    public Button upBtn;
    /// <summary>
    /// 向下
    /// </summary>
    public Button downBtn;
    /// <summary>
    /// 向左
    /// </summary>
    public Button leftBtn;
    /// <summary>
    /// 向右
    /// </summary>
    public Button rightBtn;
    /// <summary>
    /// 转动面板
    /// </summary>
    public GameObject rotatePanel;
    /// <summary>
    /// 微调面板
    /// </summary>
    public GameObject finePanel;

    /// <summary>
    /// Appended to the operation name, so "copy" becomes "copy_3DProduct" when Is3D is true and
    /// "copy_2DProduct" otherwise.
    /// </summary>
    private const string exterion = "_3DProduct";
    private const string exterion2d = "_2DProduct";

    public Sprite unFavrioutSprite, favrioutSprite;
    private Image favSprtie;
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    private bool favrioutSate;
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Setting the same value again sends no favourite request.
            if (value == favrioutSate) return;

            // The product ID must parse as an int. The sprite changes only when the callback
            // reports true, while the field below is updated at once.
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID), value, ((n) =>
                 {
                     if (n)
                     {
                         if (ChangeFavrioutSprite != null)
                         {
                             ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                         }
                     }
                 }));
            favrioutSate = value;
        }
    }
    public int EnumIndex { get; private set; }

    public bool Is3D { get; set; }
    #region 基类函数实现
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });
        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });
        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });
        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });
        arroundSlider.onValueChanged.AddListener((a) =>
        {
            // The slider's float is widened to double and sent as its string form.
            var v =(double) arroundSlider.value;
            CUserInterface.userInterface.fnChangeAroundRadian(v.ToString());
        });
        delBtn.onClick.AddListener(() =>
        {
            // The delete request is sent before the panel closes.
            CombineMethod("delete", new ChangeType());
            Close();
        });
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", new ChangeType());
        });
        if (favroiteBtn != null)
        {
            favroiteBtn.onClick.AddListener(() =>
            {
                FavrioutState = !FavrioutState;
            });
        }
        mirrorBtn.onClick.AddListener(() =>
        {

            // Cycles through the four flips. If FlipStatus was "01", Initialized sets EnumIndex to
            // 1, and a click makes it 2, giving a10.
            EnumIndex++;
            string value = ((MirrorEnum)(EnumIndex % 4)).ToString();

            // Enum names cannot start with a digit, so the leading "a" is dropped to leave the
            // two-digit code, for example "10".
            string strResult = value.Substring(1, value.Length - 1);

            Mirror(strResult);
        });

        rotationTog.onValueChanged.AddListener((n) =>
         {
             if (n)
             {
                 // Current around data is requested with an empty argument each time the toggle
                 // turns on.
                 CUserInterface.userInterface.fnGetCurrentAroundData("");
                 rotatePanel.SetActive(true);
                 finePanel.SetActive(false);
                rotationTog.isOn = true;
             }
         });
        ChairArrayBtn.onClick.AddListener(() =>
        {

            // The array panel takes over and this panel closes.
            UIBaseManger.GetWindow<ChairArrayPanel>().Open("");
            Close();
        });


        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
    }
    /// <summary>
    /// 微调
    /// </summary>
    /// <param name="dir"></param>
    void FineTurning(string dir)
    {
        ChangeType ct = new ChangeType();
        ct.paramsAry.changeType = dir;
        CombineMethod("finetuning", ct);
    }
    /// <summary>
    /// 镜像
    /// </summary>
    /// <param name="value"></param>
    void Mirror(string value)
    {
        ChangeType ct = new ChangeType();
        ct.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ct);
    }
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        // Code 0 means favourite, 1 means not favourite, and 2 returns leaving the sprite and
        // state as they were. The field is written directly, so the setter's toggle request is not
        // sent.
        ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID, ((n) =>
        {
            var value = false;
            switch (n)
            {
                case 0:
                    value = true;
                    break;
                case 1:
                    value = false;
                    break;
                case 2:
                    return;
            }
            if (ChangeFavrioutSprite != null)
            {
                ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
            }
            favrioutSate = value;
        }));
        // Calling the listener directly runs the rotate-panel path on every open, even when the
        // toggle is already on and a change of isOn would not fire it.
        rotationTog.onValueChanged.Invoke(true);
    }

    #endregion
    /// <summary>
    /// 初始化
    /// </summary>
    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // Enum.Parse throws if "a" plus FlipStatus is not one of the four names, for example if
        // FlipStatus is "2".
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.RoomProduct.FlipStatus);

        // The lookup result is dereferenced at once, so the ID must name a known product.
        var product = CSencesController.Instance.fnGetProducts(DCPType.RoomProduct.productID);
        titleText.text = product.Name;

        // In Unity, setting Slider.value to a different value fires onValueChanged, so opening can
        // also send fnChangeAroundRadian.
        arroundSlider.value = (float)DCPType.AroundRadian;
    }
    /// <summary>
    /// 合并方法
    /// </summary>
    /// <param name="method"></param>
    /// <param name="ctype"></param>
    private void CombineMethod(string method, ChangeType ctype)
    {

        // For example, method "mirror" with Is3D false gives "mirror_2DProduct".
        ctype.methodType = string.Format("{0}{1}", method, Is3D ? exterion : exterion2d);
        var value = JsonConvert.SerializeObject(ctype);
        if (Is3D)
        {
            CUserInterface.userInterface.fnModifyProduce3D(value);
        }
        else
        {
            CUserInterface.userInterface.fnModifyProduce2D(value);
        }
    }

    /// <summary>
    /// 获取点击产品的属性
    /// </summary>
    private DoubleClickProduct DCPType
    {
        get
        {
            // JsonValue is parsed again on every access, so each DCPType use in Open and in the
            // favourite setter reads whatever JsonValue holds at that moment.
            return JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue);
        }
    }
}

/// <summary>
/// 镜像枚举
/// </summary>
public enum MirrorEnum
{
    /// <summary>
    /// 原图
    /// </summary>
    a00 = 0,
    /// <summary>
    /// 上下
    /// </summary>
    a01 = 1,
    /// <summary>
    /// 左右
    /// </summary>
    a10 = 2,
    /// <summary>
    /// 对角
    /// </summary>
    a11 = 3,
}
