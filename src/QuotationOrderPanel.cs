/*
 * A Unity UI panel, created once from a Resources prefab and kept across scenes, shows furniture
 * grouped into room sections and lets the user edit, price, discount and export it as a shopping
 * cart, a furniture list or a saved order. Each Open overload turns its source (the local cart
 * file, a scheme JSON or an OrdersData) into returnData.ProductList. ColleactData groups that list
 * by RoomGUID into dic, and Init fills pooled QuotationProductNode rooms whose callbacks feed
 * TotalCount. The TotalCount setter and SetDeposit draw the discounted total, deposit and balance
 * from totalCount, tempDiscount and the deposit percent. Edits are saved as WriteData JSON files
 * under ZFTools.GeneralPath, quotation saves and Excel/PDF exports go through PCController
 * callbacks, and Close must run between openings because it empties the product list, groups and
 * totals and destroys the room nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SFB;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuotationOrderPanel : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazily created singleton; it stays null until Instance is first read.
    /// </summary>
    private static QuotationOrderPanel instance;
    /// <summary>
    /// On first access this instantiates the PC/3D/QuotationOrder prefab from Resources, takes its
    /// QuotationOrderPanel component and marks it DontDestroyOnLoad, so the same panel survives
    /// scene loads; later reads return that cached component.
    /// </summary>
    public static QuotationOrderPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject g = Instantiate(Resources.Load<GameObject>("PC/3D/QuotationOrder"));
                instance = g.GetComponent<QuotationOrderPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// Records which Open overload filled the panel; the close button asks whether to save unsaved
    /// changes only when it is ShoppingOrder.
    /// </summary>
    public enum OpenType
    {
        ShoppingOrder = 0,
        FurnitureList = 1,
        Order = 2,
    }




    public Texture2D texture;

    public Text TitleText;

    public Transform ClientInfoTrans;

    public Transform BottomInfoTrans;

    //基础信息
    public InputField companyInput;

    public InputField userName;

    public InputField userNumber;

    public Text clientName;

    public InputField clientContactName;

    public InputField clientNumber;


    //设置/更新按钮
    public Button closeBtn;
    public Button editorBtn;
    public Button completeBtn;

    //分享
    public Button shareBtn;



    //生成报价单
    public Button geneQuoSheetBtn;

    public Button exportExcel;

    public Button exportPdf;
    public Button exportPpt;


    public Text amountTitleTxt;
    public Text amountText;
    public Text depositText;
    public Text balanceText;


    //修改折扣
    public Button disBtn;
    public GameObject disGameObject;
    public Text showCount;
    public InputField DepositInputText;
    public Text BalancePerText;
    public InputField disInput;
    public Button savaeDisBtn;

    //分享
    public GameObject expandGame;



    //购物车功能
    public Transform content;

    public Transform SelectParent;
    public Button SelectBtn;

    public Transform SelectStatusParent;
    public Toggle AllSelectTog;

    public Button SelectCancelBtn;


    public Button SelectDeleteBtn;

    public Button NewRoomBtn;
    public Button MoveBtn;
    public GameObject MoveTip;

    public Button SelectAddShoppingBtn;


    /// <summary>
    /// Room section prefab that Create and CreateEmpty instantiate under containerTransform.
    /// </summary>
    public GameObject productContainer;
    public Transform containerTransform;

    /// <summary>
    /// Switches between the multi-select toolbar and the normal select, new-room and move buttons,
    /// and pushes the mode to the visible rooms through ToggleState.
    /// </summary>
    public void SetSelectStatus(bool IsSelect)
    {
        SelectStatusParent.gameObject.SetActive(IsSelect);
        SelectBtn.gameObject.SetActive(!IsSelect);
        NewRoomBtn.gameObject.SetActive(!IsSelect);
        MoveBtn.gameObject.SetActive(!IsSelect);
        ToggleState = IsSelect;
    }

    /// <summary>
    /// Does nothing without a label. Otherwise the label reads 完成 in move mode and 移动 outside it;
    /// the select and new-room buttons are hidden and the move tip is shown while moving, and the
    /// mode is pushed to the rooms through MoveState.
    /// </summary>
    public void SetMoveStatus(Text text, bool status)
    {
        if (text != null)
        {
            text.text = status ? "完成" : "移动";
            SelectBtn.gameObject.SetActive(!status);
            NewRoomBtn.gameObject.SetActive(!status);
            MoveTip.gameObject.SetActive(status);
            MoveState = status;
        }
    }

    public SelectPPTphotoPanel pptImagePanel;


    /// <summary>
    /// Raw scheme JSON last passed to Open(string), kept as given before it is deserialised into
    /// returnData.
    /// </summary>
    public string JsonValue;

    private ScrollRect rect;
    /// <summary>
    /// Pool of room nodes. The first dic.Count entries line up with showData after Init, and hidden
    /// nodes are reused rather than destroyed until Close.
    /// </summary>
    public List<QuotationProductNode> productNode;


    /// <summary>
    /// Local save directory, copied from ZFTools.GeneralPath in Awake; WriteSaveData creates it on
    /// demand and TxtPath builds per-solution file names inside it.
    /// </summary>
    private string path;
    /// <summary>
    /// Product list currently shown, together with the scheme GUID, solution GUID and cover image
    /// URL. Every Open overload writes into it, and Close empties its ProductList rather than
    /// discarding it.
    /// </summary>
    private returnPrintData returnData;
    /// <summary>
    /// Products grouped by RoomGUID, built by ColleactData and read by Init; Close clears it.
    /// </summary>
    private Dictionary<string, List<PrintDataproductlist>> dic;
    /// <summary>
    /// Keys of dic in enumeration order, so showData[i] names the room that Init puts into
    /// productNode[i].
    /// </summary>
    private List<string> showData;
    private int tempIndex;
    /// <summary>
    /// Value suggested in the discount dialog when no discount has been applied yet.
    /// </summary>
    private double discount = 0.3;
    /// <summary>
    /// Applied discount as a multiplier, where -1 means none. It is loaded from saved data or from
    /// the order and saved back as the disCount string; 0.8 shows the total at eight tenths with
    /// the tip (已折扣8折).
    /// </summary>
    private double tempDiscount = -1;
    private WriteData _writeData;
    private ClientsResponseData clientData;
    MutilDeviceLoginReponseResultData userData;
    GetCustomerInfoReponseData CusData;
    /// <summary>
    /// GUID of the last quotation order, either built by GetData or taken from an opened order; the
    /// Excel export requests the file by this GUID.
    /// </summary>
    private string tempGUID = string.Empty;
    /// <summary>
    /// Cart file path captured when the cart opens; WriteSaveData writes there in cart mode.
    /// </summary>
    private string singlePath = string.Empty;

    /// <summary>
    /// True once a quotation order has been saved on the server for the current state. Discount or
    /// deposit edits and completing reset it, so the next Excel export saves a new order first.
    /// </summary>
    private bool isCrateOrder = false;
    OrdersData orderItem { get; set; }

    /// <summary>
    /// Export job id returned by personExportOrder. While it is nonzero, FixedUpdate polls for the
    /// generated file, and it goes back to 0 when a URL arrives or a request fails.
    /// </summary>
    private int ExcelID = 0;


    /// <summary>
    /// True only in shopping-cart mode: saves then go to the cart file in singlePath and no cover
    /// image URL is sent.
    /// </summary>
    private bool isSingleItem = false;


    /// <summary>
    /// Undiscounted sum of all room totals; the property below draws it together with the deposit
    /// split.
    /// </summary>
    private double totalCount;

    public double TotalCount
    {
        get
        {
            return totalCount;
        }
        // Clamps negatives to 0, stores the raw value and shows the discounted amount. For example
        // 1000 with tempDiscount 0.8 displays ￥800.00 with the red discount tip, while -1 or 1
        // shows the raw total. Assigning the current value back (TotalCount = totalCount) is how
        // other code refreshes the labels.
        private set
        {
            if (value <= 0)
            {
                value = 0;
            }

            totalCount = value;

            string message = string.Empty;

            double resultValue = 0;

            if (tempDiscount == -1 || tempDiscount == 1)
            {
                resultValue = value;
                message = "";
            }
            else
            {
                resultValue = value * tempDiscount;
                message = $"<color=red>{DisTipsMessage}</color>";
            }

            amountTitleTxt.text = $"订单总价{message}:";
            amountText.text = $"<color=red>￥{resultValue.ToString("F2")}</color>";



            // Deposit and balance follow the total, so they are recomputed on every change.
            SetDeposit();
        }
    }

    /// <summary>
    /// Reads the deposit percentage, clamps it to 0–100 and writes the normalised value back to
    /// both percentage fields. It then splits the total, discounted when tempDiscount lies in
    /// (0,1], into deposit and balance. Example: total 1000, discount 0.8 and deposit 30 give a
    /// ￥240.00 deposit and a ￥560.00 balance.
    /// </summary>
    public void SetDeposit()
    {
        int DepositNumber = 30;
        // int.TryParse sets DepositNumber to 0 when the text does not parse, so non-numeric input
        // yields a 0% deposit rather than 30.
        int.TryParse(DepositInputText.text, out DepositNumber);
        DepositNumber = DepositNumber < 0 ? 0 : DepositNumber > 100 ? 100 : DepositNumber;
        DepositInputText.text = DepositNumber.ToString();
        BalancePerText.text = (100 - (DepositNumber)).ToString();
        float depositRate = DepositNumber * 0.01f;
        double totalCount = TotalCount;
        if (tempDiscount > 0 && tempDiscount <= 1)
        {
            totalCount *= tempDiscount;
        }
        depositText.text = $"<color=red>￥{(totalCount * depositRate).ToString("F2")}</color>";
        balanceText.text = $"<color=red>￥{(totalCount * (1 - depositRate)).ToString("F2")}</color>";
    }

    private bool editorState = false; //编辑状态
    public bool EditorState
    {
        get
        {
            return editorState;
        }
        // Pushes edit mode to every visible room (its edit flag, rename button and delete button)
        // and leaves multi-select when editing ends. Move mode is switched off in either case, and
        // the edit, complete and share buttons and the editability of the client fields are set to
        // match.
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].EditorState = value;
                        productNode[i].titleBtn.interactable = value;
                        productNode[i].DeleteBtn.gameObject.SetActive(value);
                    }
                }
            }
            if (!value)
            {
                SetSelectStatus(false);
            }

            // The move button's label is what SetMoveStatus rewrites and what the move click later
            // reads to decide the mode.
            var text = MoveBtn.transform.GetComponentInChildren<Text>();
            SetMoveStatus(text, false);


            disBtn.interactable = value;
            DepositInputText.interactable = value;

            SelectParent.gameObject.SetActive(value);

            editorBtn.gameObject.SetActive(!value);
            completeBtn.gameObject.SetActive(value);
            shareBtn.gameObject.SetActive(!value);


            ClientInfoState(value);
            editorState = value;
        }
    }

    private bool toggleState = false; //单选/复选状态

    public bool ToggleState
    {
        get
        {
            return toggleState;
        }
        // Selection-mode flag pushed only to visible rooms; hidden pooled rooms keep their
        // previous value until it is set again.
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].ToggleState = value;
                    }
                }
            }
            toggleState = value;
        }
    }

    private bool moveState = false;

    public bool MoveState
    {
        get
        {
            return moveState;
        }
        // Drag-to-move flag mirrored into each visible room node; SetMoveStatus sets it.
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].MoveState = value;
                    }
                }
            }
            moveState = value;
        }
    }

    private bool setToggleState = false;

    public bool SetToggleState
    {
        get
        {
            return setToggleState;
        }
        // Select-all value driven by AllSelectTog and the cancel button, pushed into every visible
        // room.
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].SetToggleState = value;
                    }
                }
            }
            setToggleState = value;
        }
    }

    private bool mineState = false; //是否是用户自己的


    public bool MineState
    {
        get
        {
            return mineState;
        }
        // True shows a read-only saved order: the edit, complete and generate buttons are hidden,
        // the deposit box is locked with its background off, and only sharing is offered. False
        // shows complete and generate and unlocks the deposit box. editorBtn is hidden in both
        // cases.
        private set
        {
            if (value)
            {
                editorBtn.gameObject.SetActive(false);
                completeBtn.gameObject.SetActive(false);
                geneQuoSheetBtn.gameObject.SetActive(false);
                DepositInputText.interactable = false;
                DepositInputText.image.enabled = false;
                shareBtn.gameObject.SetActive(true);
            }
            else
            {
                editorBtn.gameObject.SetActive(false);
                completeBtn.gameObject.SetActive(true);
                geneQuoSheetBtn.gameObject.SetActive(true);
                DepositInputText.interactable = true;
                DepositInputText.image.enabled = true;
                shareBtn.gameObject.SetActive(false);
            }
            mineState = value;
        }
    }

    public OpenType openType;
    /// <summary>
    /// Completing needs a client name; when it is empty, Verify shows the tip for 2.5 seconds and
    /// this returns false.
    /// </summary>
    private bool CanSubmitState
    {
        get
        {
            if (Verify(clientName.text, "请输入客户名称"))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Returns false and shows the tip when value is null or empty, and true otherwise.
    /// </summary>
    bool Verify(string value, string tips)
    {
        if (string.IsNullOrEmpty(value))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 2.5f);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates the working collections, hides the discount and share popups, records the save
    /// directory and wires every button and field listener once for the life of the panel.
    /// </summary>
    private void Awake()
    {
        returnData = new returnPrintData();

        tempDiscount = -1;
        disGameObject.SetActive(false);


        dic = new Dictionary<string, List<PrintDataproductlist>>();
        showData = new List<string>();
        _writeData = new WriteData();

        shareBtn.gameObject.SetActive(false);

        expandGame.SetActive(false);

        path = ZFTools.GeneralPath;

        // In cart mode with unsaved edits the user is asked whether to save. Either answer closes
        // the panel, but only confirming writes the cart file.
        closeBtn.onClick.AddListener(() =>
        {

            if (openType == OpenType.ShoppingOrder && changedProduct)
            {
                GlobalAlterPanel.Instance.Open("是否保存更改?", "取消", "确定", "", (n) =>
                 {
                     if (n)
                     {
                         WriteSaveData();
                     }
                     Close();
                 });

            }
            else
            {
                Close();
            }
        });

        // Leaves edit mode and saves, then checks whether any room is still visible; when none is,
        // the cart or quotation is reported empty and the panel closes.
        completeBtn.onClick.AddListener(() =>
        {
            if (CanSubmitState)
            {
                EditorState = false;
                WriteSaveData();
                changedProduct = false;
                isCrateOrder = false;
                bool isOk = true;
                if (productNode != null && productNode.Count > 0)
                {
                    for (int i = 0; i < productNode.Count; i++)
                    {
                        if (productNode[i].gameObject.activeSelf)
                        {
                            isOk = false;
                        }
                    }
                }

                if (isOk)
                {
                    if (openType == OpenType.ShoppingOrder)
                    {
                        ZFTools.AlertTips("购物车已清空", 1f);
                    }
                    else
                    {
                        ZFTools.AlertTips("报价单已被清空，再次打开可重新生成", 2.5f);
                    }
                    Close();
                }
            }
        });
        editorBtn.onClick.AddListener(() =>
        {
            EditorState = !EditorState;
            if (expandGame.activeSelf)
            {
                expandGame.SetActive(false);
            }
        });

        shareBtn.onClick.AddListener(() =>
        {
            expandGame.SetActive(!expandGame.activeSelf);
        });

        // GetData is a property, so reading it here builds a fresh request with a new GUID and
        // stores that GUID in tempGUID for a later Excel export.
        geneQuoSheetBtn.onClick.AddListener(() =>
        {
            expandGame.SetActive(false);
            List<string> urlList = new List<string>();
            if (!isSingleItem)
            {
                urlList.Add(returnData.ImageUrl);
            }
            ZFTools.OpenLoadingPanel("正在生成报价单数据", true);
            PCController.pcController.personSaveQuotationOrder2(GetData, urlList, SaveQuotationOrderCallBack);
        });

        // Two-step export. Without a saved order, the order is saved first and
        // SaveQuotationOrderExcelCallBack clicks this button again. With one, personExportOrder
        // starts the export by tempGUID, and ExportCallBack stores the job id that FixedUpdate
        // polls.
        exportExcel.onClick.AddListener(() =>
        {
            expandGame.SetActive(false);
            if (isCrateOrder)
            {
                if (!string.IsNullOrEmpty(tempGUID))
                {
                    ZFTools.OpenLoadingPanel("正在生成Excel,请稍候...", true);
                    PCController.pcController.personExportOrder(tempGUID, ExportCallBack);
                }
            }
            else
            {
                List<string> urlList = new List<string>();
                if (!isSingleItem)
                {
                    urlList.Add(returnData.ImageUrl);
                }
                ZFTools.OpenLoadingPanel("正在生成报价单数据", true);
                PCController.pcController.personSaveQuotationOrder2(GetData, urlList, SaveQuotationOrderExcelCallBack);
            }
        });

        // The PDF needs the quotation notes and bank info, so it is built in GetRemarkCallback
        // after they are fetched.
        exportPdf.onClick.AddListener(() =>
        {
            ZFTools.OpenLoadingPanel("正在导出PDF", true);
            PCController.pcController.personGetQuotationOrderNoteAndBankInfo(GetRemarkCallback);
        });

        exportPpt.onClick.AddListener(() =>
        {
            if (pptImagePanel != null)
            {
                pptImagePanel.Open(productNode);
            }
        });

        // Toggles the discount popup, shows the undiscounted total, and pre-fills the current
        // discount or the 0.3 default.
        disBtn.onClick.AddListener(() =>
        {
            disGameObject.SetActive(!disGameObject.activeSelf);
            showCount.text = $"总价：  {TotalCount.ToString("F2")}";
            if (tempDiscount != -1)
            {
                disInput.text = tempDiscount.ToString();
            }
            else
            {
                disInput.text = $"{discount}";
            }
        });

        // Accepts values from 0.1 to 1 inclusive. A number outside that range is replaced by 0.3
        // with a tip, and text that is not a number stays as typed.
        disInput.onEndEdit.AddListener((n) =>
        {
            double value;
            if (double.TryParse(n, out value))
            {
                if (value >= 0.1 && value <= 1)
                {
                    disInput.text = n;
                }
                else
                {
                    disInput.text = "0.3";
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入0.1~1之间的折扣数字", 2.5f);
                }
            }
        });

        // Applies the parsed discount, re-runs the TotalCount setter to redraw the totals, saves
        // locally and marks the server order as out of date. Input that does not parse resets the
        // field to 0.3.
        savaeDisBtn.onClick.AddListener(() =>
        {
            double value;
            if (double.TryParse(disInput.text, out value))
            {
                tempDiscount = value;
                TotalCount = totalCount;
                WriteSaveData();
                disGameObject.SetActive(false);
                isCrateOrder = false;
            }
            else
            {
                disInput.text = "0.3";
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入0.1~1之间的折扣数字", 2.5f);
            }

        });

        // A deposit change redraws the split and makes the saved order out of date for the next
        // export.
        DepositInputText.onEndEdit.AddListener((a) =>
        {
            SetDeposit();
            isCrateOrder = false;
        });


        SelectBtn.onClick.AddListener(() =>
        {
            SetSelectStatus(true);
        });

        AllSelectTog.onValueChanged.AddListener((a) =>
        {
            SetToggleState = AllSelectTog.isOn;
        });

        SelectCancelBtn.onClick.AddListener(() =>
        {
            AllSelectTog.isOn = false;
            SetToggleState = false;
            SetSelectStatus(false);
        });

        SelectDeleteBtn.onClick.AddListener(() =>
        {
            SelectSet(true);
        });

        SelectAddShoppingBtn.onClick.AddListener(() =>
        {
            SelectSet(false);
        });

        NewRoomBtn.onClick.AddListener(() =>
        {
            CreateEmpty();
        });

        // Enters move mode when the button reads 移动 and leaves it when it reads 完成, because
        // SetMoveStatus flips the label.
        MoveBtn.onClick.AddListener(() =>
        {
            var text = MoveBtn.transform.GetComponentInChildren<Text>();

            var status = text.text == "移动";

            SetMoveStatus(text, status);
        });
    }

    //新家点击数量增加
    public int ItemID = 1;

    /// <summary>
    /// 选择选项
    /// </summary>
    public void SelectSet(bool IsDelete)
    {
        // Acts only on selected products inside visible rooms. With IsDelete, each selected
        // product is deleted and its SortData entry flagged IsDeleted, a room left with no
        // unselected visible product is hidden, and the remaining rooms are re-ordered and laid
        // out again. Otherwise the selected products are appended to the current client's cart
        // file.
        if (productNode != null && productNode.Count > 0)
        {
            if (IsDelete)
            {
                int deleteCount = 0;
                for (int i = 0; i < productNode.Count; i++)
                {
                    var tempCount = productNode.Count;
                    if (productNode[i].item.activeSelf)
                    {
                        int undeleteCount = 0;
                        for (int j = 0; j < productNode[i].node.Count; j++)
                        {
                            if (productNode[i].node[j].item.activeSelf)
                            {
                                if (productNode[i].node[j].SelectToggle.isOn)
                                {
                                    productNode[i].node[j].Delete();
                                    // The matching SortData entry is found by product ID, so the
                                    // deletion also shows in the data that later saves read.
                                    int index = productNode[i].SortData.FindIndex((w) => { return w.ID == productNode[i].node[j].productID.ToString(); });
                                    productNode[i].SortData[index].IsDeleted = true;
                                    deleteCount++;
                                }
                                else
                                {
                                    undeleteCount++;
                                }
                            }
                        }
                        // No visible unselected product remains, so the whole room section is
                        // hidden.
                        if (undeleteCount == 0)
                        {
                            productNode[i].item.SetActive(false);
                            tempCount--;
                        }
                    }
                }
                if (deleteCount > 0)
                {
                    for (int i = 0; i < productNode.Count; i++)
                    {
                        if (productNode[i].item.activeSelf && productNode[i].productParent != null && productNode[i].productParent.GetComponent<RectTransform>() != null)
                        {
                            productNode[i].ResetOrder();
                            LayoutRebuilder.ForceRebuildLayoutImmediate(productNode[i].productParent.GetComponent<RectTransform>());
                        }
                    }
                    ZFTools.AlertTips("成功删除" + deleteCount.ToString() + "个家具", 1f);
                }
                else
                {
                    ZFTools.AlertTips("请选择需要删除的家具", 1f);
                }
            }
            else
            {
                if (clientData != null && !string.IsNullOrEmpty(clientData.GUID))
                {

                    // Starts from the existing cart file when there is one, otherwise from an
                    // empty cart with a new GUID, so adding keeps earlier cart contents.
                    WriteData tempData = null;
                    string tempString = ExitSingleItem;
                    if (!string.IsNullOrEmpty(tempString))
                    {
                        tempData = JsonConvert.DeserializeObject<WriteData>(tempString);
                    }
                    else
                    {
                        tempData = new WriteData();
                        tempData.info = new List<DetailsInfo>();
                        tempData.GUID = System.Guid.NewGuid().ToString();
                    }
                    int addCount = 0;
                    for (int i = 0; i < productNode.Count; i++)
                    {
                        if (productNode[i].item.activeSelf)
                        {
                            for (int j = 0; j < productNode[i].node.Count; j++)
                            {
                                if (productNode[i].node[j].item.activeSelf && productNode[i].node[j].SelectToggle.isOn)
                                {
                                    productNode[i].node[j].AddShoppingOrder(ref tempData);
                                    string shopCarPath = ZFTools.GeneralPath + "/" + clientData.GUID + ".txt";
                                    // The cart file is rewritten after each added product, so at
                                    // the end it holds all of them.
                                    WriteSaveData(shopCarPath, tempData);
                                    addCount++;
                                }
                            }
                        }
                    }
                    if (addCount > 0)
                    {
                        ZFTools.AlertTips("成功加入" + addCount.ToString() + "个家具到购物车", 1f);
                    }
                    else
                    {
                        ZFTools.AlertTips("请选择需要加入购物车的家具", 1f);
                    }
                }
                else
                {
                    ZFTools.AlertTips("客户信息有误,加入购物车失败", 1f);
                }
            }

        }
    }

    /// <summary>
    /// On success data.Result is the export job id that FixedUpdate starts polling. On failure
    /// polling stays off, the loading panel closes and the server message is shown.
    /// </summary>
    private void ExportCallBack(bool state, ExportExcelResponsetData data)
    {
        if (data.IsOperationSuccess)
        {
            ExcelID = data.Result;
        }
        else
        {
            ExcelID = 0;
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// Runs on each poll. A single result with a URL ends polling and asks where to save the .xlsx,
    /// named from the current time as yyMMddHHmmss; the download then opens its folder in Explorer.
    /// A successful reply without exactly one URL leaves ExcelID set, so polling goes on, while a
    /// failed reply stops it.
    /// </summary>
    private void GetExcelUrlsCallBack(bool isSuceess, GetURLsForExcelGeneratedResponseData data)
    {

        if (isSuceess && data.IsOperationSuccess)
        {
            if (data.Result != null && data.Result.Count == 1 && !string.IsNullOrEmpty(data.Result[0].ResultURL))
            {
                UnityEngine.Debug.Log(data.Result[0].ResultURL);

                var extens = new[] {
                        new ExtensionFilter("", "xlsx")
                   };

                string dataName = System.DateTime.Now.ToString("yyMMddHHmmss");
                StandaloneFileBrowser.SaveFilePanelAsync("保存文件", "", dataName, extens, (path) =>
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        DownloadCanvas.Instance.StartDownload(data.Result[0].ResultURL, path, (str) =>
                            {
                                string dirPath = Path.GetDirectoryName(path);
                                Process.Start("explorer.exe", dirPath);
                            });

                    }
                    else
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("您已取消下载", 2.5f);
                    }
                });

                ExcelID = 0;
                ZFTools.CloseLoadingPanel();
            }
        }
        else
        {
            ExcelID = 0;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            ZFTools.CloseLoadingPanel();
        }

    }

    /// <summary>
    /// 生成报价单回调
    /// </summary>
    private void SaveQuotationOrderCallBack(bool state, defaultAddData data)
    {
        // Success marks the order as saved, so a following Excel export uses tempGUID directly.
        if (data.IsOperationSuccess)
        {
            GlobalAlterPanel.Instance.Open("报价单生成成功", "", "确定", "", (a) => { });
            isCrateOrder = true;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("报价单生成失败" + data.ErrorMessage, 3f);
        }
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// Used by the Excel button's first step: after a successful save it sets isCrateOrder and
    /// clicks export again, which now takes the export branch.
    /// </summary>
    private void SaveQuotationOrderExcelCallBack(bool state, defaultAddData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            isCrateOrder = true;
            exportExcel.onClick.Invoke();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("excel数据提交失败,请重新尝试", 2.5f);
        }
    }

    /// <summary>
    /// Client GUID that names the cart file. In Scene_HouseLayout it is the selected client's GUID
    /// or, failing that, the current program's client. Elsewhere it comes from the single-item
    /// client JSON. Null means no client, which makes ExitSingleItem and SinglePathTxtPath empty.
    /// </summary>
    private string ClientsResponseGUID
    {
        get
        {
            //客户状态界面
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Scene_HouseLayout"))
            {
                if (clientData != null && !string.IsNullOrEmpty(clientData.GUID))
                {
                    return clientData.GUID;
                }
                else
                {
                    return ShareMethods.currentProgramData.ClientGUID;
                }
            }
            else
            {
                var ClientsResponseJson = ZFTools.GetSingleItemClientJsonStr();
                ClientsResponseData data = JsonConvert.DeserializeObject<ClientsResponseData>(ClientsResponseJson);
                if (data != null)
                {
                    return data.GUID;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Cart file contents as UTF-8 text, or empty when there is no client or no file yet.
    /// </summary>
    public string ExitSingleItem
    {
        get
        {

            if (string.IsNullOrEmpty(ClientsResponseGUID))
            {

                return string.Empty;
            }
            if (File.Exists(SinglePathTxtPath))
            {

                return File.ReadAllText(SinglePathTxtPath, System.Text.Encoding.UTF8);
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Cart file path {GeneralPath}/{client GUID}.txt, or empty when there is no client.
    /// </summary>
    public string SinglePathTxtPath
    {
        get
        {
            if (string.IsNullOrEmpty(ClientsResponseGUID))
            {
                return string.Empty;
            }
            return $"{ZFTools.GeneralPath}/{ClientsResponseGUID}.txt";
        }
    }

    /// <summary>
    /// 购物车打开
    /// </summary>
    public void Open()
    {
        // Cart mode: loads the client's cart file, restores its discount and turns each saved
        // DetailsInfo into a display row. When the file has content the deposit restarts at 30/70;
        // a missing or empty cart closes the panel with a tip.
        openType = OpenType.ShoppingOrder;

        isSingleItem = true;
        MineState = false;
        changedProduct = false;
        SelectParent.gameObject.SetActive(true);
        SelectStatusParent.gameObject.SetActive(false);
        SelectBtn.gameObject.SetActive(true);

        SelectDeleteBtn.gameObject.SetActive(true);
        SelectAddShoppingBtn.gameObject.SetActive(false);

        completeBtn.gameObject.SetActive(true);


        disBtn.gameObject.SetActive(true);
        disBtn.interactable = true;


        // MineState was just set to false, so the client fields are editable in cart mode.
        ClientInfoState(!MineState);
        TitleText.text = "购物车";
        var ExitString = ExitSingleItem;//购物车文件路径
        //客户下拉数据管理
        CusData = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(ZFTools.GetCustomerInfoDataJsonStr());
        userData = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        // In scene 1 the client comes from the current selection; elsewhere it is the client saved
        // for single items.
        if (ZFTools.IsCurrentScene(1))
        {
            clientData = ZFTools.GetCurSelectClientDataJsonStr();//选中的客户
        }
        else
        {
            clientData = JsonConvert.DeserializeObject<ClientsResponseData>(ZFTools.GetSingleItemClientJsonStr());//普通界面保存的客户
        }

        // The header fields are filled only when login, client and company data are all present;
        // otherwise they keep their previous text.
        if (userData != null && clientData != null && CusData != null && CusData.Result.Count > 0 && userData != null)
        {
            InitClientInfo(CusData.Result[0].PersonalCompanyName, userData.NickName, userData.PhoneNumber, clientData.Name, clientData.ContactName, clientData.PhoneNumber);
        }
        if (!string.IsNullOrEmpty(ExitString))
        {
            var exitData = JsonConvert.DeserializeObject<WriteData>(ExitString);

            if (exitData != null && !string.IsNullOrEmpty(exitData.disCount))
            {
                tempDiscount = double.Parse(exitData.disCount);
            }
            else
            {
                tempDiscount = -1;
            }

            singlePath = SinglePathTxtPath;

            gameObject.SetActive(true);
            ZFTools.OpenLoadingPanel("", true);
            expandGame.SetActive(false);
            DepositInputText.text = "30";
            BalancePerText.text = "70";

            returnData = new returnPrintData();

            returnData.ImageUrl = exitData.ImageUrl;
            // Items with no room are gathered under DefaultRoomGuid with the name 其他房间. A GUID is
            // created here when the cart has none, and AssemblyWriteData saves it back.
            if (string.IsNullOrEmpty(exitData.DefaultRoomGuid))
            {
                exitData.DefaultRoomGuid = System.Guid.NewGuid().ToString();
            }
            returnData.DefaultRoomGuid = exitData.DefaultRoomGuid;
            List<PrintDataproductlist> date = new List<PrintDataproductlist>();
            if (exitData.info != null && exitData.info.Count > 0)
            {
                for (int i = 0; i < exitData.info.Count; i++)
                {
                    var item = new PrintDataproductlist();
                    item.ID = exitData.info[i].ID.ToString();
                    item.Name = exitData.info[i].Name;
                    item.GuiGe = exitData.info[i].GuiGe;
                    item.MaterialDescription = exitData.info[i].Description;
                    item.imageurl = exitData.info[i].imageurl;
                    item.unit = exitData.info[i].unit;
                    item.price = exitData.info[i].price;
                    item.PriceID = exitData.info[i].PriceID.ToString();
                    item.count = exitData.info[i].count;
                    if (string.IsNullOrEmpty(exitData.info[i].RoomGUID))
                    {
                        exitData.info[i].RoomGUID = exitData.DefaultRoomGuid;
                        exitData.info[i].RoomName = "其他房间";
                    }
                    item.RoomGUID = exitData.info[i].RoomGUID;
                    item.RoomName = exitData.info[i].RoomName;
                    item.SolutionGuid = exitData.info[i].SolutionGuid;
                    item.CompanyID = exitData.info[i].CompanyID;
                    item.CompanyName = exitData.info[i].CompanyName;
                    date.Add(item);
                }
                returnData.GUID = exitData.GUID;
                returnData.soulutionGUID = exitData.soulutionGUID;
                returnData.ProductList = date;

                // Products are grouped into rooms and drawn, and TotalCount accumulates from the
                // room totals.
                ColleactData();
                content.localPosition = Vector3.zero;
            }
            else
            {
                // A cart file with no items still resets the room pool and the totals before
                // closing.
                Create(0);
                tempDiscount = -1;
                TotalCount = 0;
                ZFTools.AlertTips("购物车内无家具", 2f);
                ZFTools.CloseLoadingPanel();
                Close();
            }
        }
        else
        {
            ZFTools.AlertTips("购物车内无家具", 2f);
            Close();
            TotalCount = 0;
        }
    }

    /// <summary>
    /// 订单打开
    /// </summary>
    public void Open(OrdersData data)
    {
        // Order mode: a non-null order is shown read-only (MineState), counts as already saved on
        // the server (isCrateOrder) and is keyed by its GUID for Excel export. The deposit comes
        // from the order, and each detail becomes a display row priced at its ModifiedPrice.
        openType = OpenType.Order;
        gameObject.SetActive(true);
        ZFTools.OpenLoadingPanel("", true);
        expandGame.SetActive(false);


        MineState = data == null ? false : true;



        // Discount editing is offered only when the order is not read-only.
        disBtn.gameObject.SetActive(!MineState);

        SelectParent.gameObject.SetActive(false);
        isCrateOrder = MineState;

        ClientInfoState(!MineState);

        TitleText.text = "报价单";


        orderItem = data;

        if (MineState)
        {
            if (orderItem != null && !string.IsNullOrEmpty(orderItem.GUID))
            {
                tempGUID = orderItem.GUID;
            }
        }

        DepositInputText.text = orderItem.DepositPercent.ToString();
        BalancePerText.text = (100 - orderItem.DepositPercent).ToString();

        // Rows are appended to returnData.ProductList, which Close leaves as an empty list, so the
        // panel must be closed before another order is opened.
        for (int i = 0; i < data.Details.Count; i++)
        {
            var item = new PrintDataproductlist();
            item.ID = data.Details[i].ProductID.ToString();
            item.Name = data.Details[i].ProductName;
            item.GuiGe = data.Details[i].ProductSpecification;
            item.MaterialDescription = data.Details[i].ProductMaterialDescription;
            item.RoomGUID = data.Details[i].RoomGUID;
            item.imageurl = data.Details[i].ProductImageUrl;
            item.unit = data.Details[i].ProductUnit;
            item.price = data.Details[i].ModifiedPrice;
            item.PriceID = data.Details[i].PriceID.ToString();
            item.count = data.Details[i].ProductCount;
            item.RoomName = data.Details[i].RoomName;
            item.CompanyID = data.Details[i].productCompanyID;
            item.CompanyName = data.Details[i].BrandName;
            returnData.ProductList.Add(item);
        }
        // Missing phone numbers become empty strings before the header is filled.
        var salsphone = string.IsNullOrEmpty(data.Seller.SellerPhoneNumber) ? "" : data.Seller.SellerPhoneNumber;
        var clientphone = string.IsNullOrEmpty(data.Client.ContactPhoneNumber) ? "" : data.Client.ContactPhoneNumber;
        InitClientInfo(data.Seller.CompanyName, data.Seller.Nickname, salsphone, data.Client.Name, data.Client.ContactName, clientphone);
        ColleactData();
    }

    /// <summary>
    /// Furniture-list mode from scheme JSON. Empty JSON is ignored, and a scheme without products
    /// closes the panel with a tip. Distinct nonzero price IDs are collected: when there are any,
    /// current sale prices are fetched and the list is built in the callback; otherwise it is built
    /// at once with the prices from the JSON.
    /// </summary>
    public void Open(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }

        JsonValue = json;
        returnData = JsonConvert.DeserializeObject<returnPrintData>(JsonValue);
        if (returnData == null || returnData.ProductList == null || returnData.ProductList.Count == 0)
        {
            ZFTools.AlertTips("请添加家具后生成清单", 2f);
            Close();
            return;
        }

        MineState = false;

        openType = OpenType.FurnitureList;
        TitleText.text = "家具清单";

        gameObject.SetActive(true);
        ZFTools.OpenLoadingPanel("", true);
        expandGame.SetActive(false);

        SelectParent.gameObject.SetActive(true);
        SelectStatusParent.gameObject.SetActive(false);
        SelectBtn.gameObject.SetActive(true);

        SelectDeleteBtn.gameObject.SetActive(true);
        SelectAddShoppingBtn.gameObject.SetActive(true);


        DepositInputText.text = "30";
        BalancePerText.text = "70";

        orderItem = null;

        clientData = ZFTools.GetCurSelectClientDataJsonStr();//选中的客户
        string LoginStr = ZFTools.GetLoginD3UserDataJsonStr();//登录用户
        string CusDataStr = ZFTools.GetCustomerInfoDataJsonStr();//获取公司信息
                                                                 //客户下拉数据管理
        CusData = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(CusDataStr);
        userData = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(LoginStr);
        string clientName = "";
        string clientContanctName = "";
        string clientPhone = "";
        if (clientData != null)
        {
            clientName = clientData.Name;
            clientContanctName = clientData.ContactName;
            clientPhone = clientData.PhoneNumber;
        }
        List<int> priceIDs = new List<int>();

        if (returnData.ProductList != null && returnData.ProductList.Count > 0)
        {
            foreach (var product in returnData.ProductList)
            {
                int priceID = 0;
                if (!string.IsNullOrEmpty(product.PriceID) && int.TryParse(product.PriceID, out priceID))
                {
                    // Zero and duplicate price IDs are skipped, so IDs 5, 5, 0 and 7 request only
                    // 5 and 7.
                    if (priceID != 0 && !priceIDs.Contains(priceID))
                    {
                        priceIDs.Add(priceID);
                    }
                }
            }
        }
        if (priceIDs.Count > 0)
        {
            PCController.pcController.GetProductSalePriceDetails(priceIDs, getProductSalePriceDetailsCallback);
        }
        else
        {
            if (CusData != null && CusData.Result.Count > 0 && userData != null)
            {
                InitClientInfo(CusData.Result[0].PersonalCompanyName, userData.NickName, userData.PhoneNumber, clientName, clientContanctName, clientPhone);
            }
            ColleactData();
        }
    }

    private void getProductSalePriceDetailsCallback(bool isSuccess, GetProductSalePriceDetailsResponseData resultData)
    {
        // The reply is ignored when the panel was closed or disabled while waiting.
        if (this != null && gameObject != null && enabled && gameObject.activeSelf)
        {
            if (isSuccess && resultData != null && resultData.IsOperationSuccess && resultData.Result != null && resultData.Result.Count > 0)
            {
                if (returnData.ProductList != null && returnData.ProductList.Count > 0)
                {
                    foreach (var product in returnData.ProductList)
                    {
                        int priceID = 0;
                        int productID = 0;
                        if (!string.IsNullOrEmpty(product.PriceID) && int.TryParse(product.PriceID, out priceID) && !string.IsNullOrEmpty(product.ID) && int.TryParse(product.ID, out productID))
                        {
                            if (priceID != 0 && productID != 0)
                            {
                                foreach (var info in resultData.Result)
                                {
                                    // A price applies only when both PriceID and ProductID match,
                                    // and the first match wins.
                                    if (info.PriceID == priceID && info.ProductID == productID)
                                    {
                                        product.price = info.FinallyPrice;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            string clientName = "";
            string clientContanctName = "";
            string clientPhone = "";
            if (clientData != null)
            {
                clientName = clientData.Name;
                clientContanctName = clientData.ContactName;
                clientPhone = clientData.PhoneNumber;
            }
            if (CusData != null && CusData.Result.Count > 0 && userData != null)
            {
                InitClientInfo(CusData.Result[0].PersonalCompanyName, userData.NickName, userData.PhoneNumber, clientName, clientContanctName, clientPhone);
            }
            ColleactData();
            // Furniture lists open straight into edit mode once the prices are in.
            EditorState = true;
        }
    }

    /// <summary>
    /// Builds the room view from returnData. An empty list resets the pool and the total. Otherwise
    /// the locally saved edits for the solution (skipped for read-only orders) supply the discount,
    /// or a read-only order supplies its PriceDiscount. Products sorted by RoomGUID are then split
    /// into per-room lists in dic, and Init draws them.
    /// </summary>
    void ColleactData()
    {
        if (returnData == null || returnData.ProductList == null || returnData.ProductList.Count <= 0)
        {
            tempDiscount = -1;
            TotalCount = 0;
            Create(0);
            return;
        }
        // Sorting puts each room's products next to each other, so rooms can be split where
        // neighbouring RoomGUIDs differ.
        var needSortData = returnData.ProductList.OrderBy(c => c.RoomGUID).ToList();
        if (needSortData == null || needSortData.Count == 0)
        {
            return;
        }

        string readString = ReadSaveData();

        if (!string.IsNullOrEmpty(readString) && !MineState)
        {
            _writeData = JsonConvert.DeserializeObject<WriteData>(readString);

            if (!string.IsNullOrEmpty(_writeData.disCount))
            {
                tempDiscount = double.Parse(_writeData.disCount);
            }
            else
            {
                tempDiscount = -1;
            }
        }
        else
        {
            _writeData = null;
            if (MineState && orderItem != null)
            {
                if (!orderItem.PriceDiscount.HasValue)
                {
                    tempDiscount = -1;
                }
                else
                {
                    tempDiscount = orderItem.PriceDiscount.Value;
                }
            }
            else
            {
                tempDiscount = -1;
            }
        }

        var item = needSortData[0];

        // The default string comparer sorts null and empty before other strings, so when any
        // product lacks a RoomGUID it comes first here and nothing is drawn.
        if (string.IsNullOrEmpty(item.RoomGUID))
        {

            return;
        }

        string roomID = item.RoomGUID;
        if (returnData.ProductList.Count == 1)
        {

            if (!dic.ContainsKey(roomID))
            {

                dic.Add(roomID, returnData.ProductList);
            }
            else
            {

                dic[roomID] = returnData.ProductList;
            }
        }
        else
        {
            // Example: rooms A, A, B. At i = 2 the GUID changes, so dic[A] gets items 0–1, dic[B]
            // gets the tail from item 2, and tempIndex becomes 2.
            tempIndex = 0;
            for (int i = 1; i < needSortData.Count; i++)
            {
                if (!string.IsNullOrEmpty(needSortData[i].RoomGUID) && !string.IsNullOrEmpty(needSortData[i - 1].RoomGUID))
                {
                    if (needSortData[i].RoomGUID != needSortData[i - 1].RoomGUID)
                    {
                        if (!dic.ContainsKey(needSortData[i - 1].RoomGUID))
                        {
                            dic.Add(needSortData[i - 1].RoomGUID, needSortData.Skip(tempIndex).Take(i).ToList());
                        }
                        else
                        {
                            dic[needSortData[i - 1].RoomGUID].Clear();
                            dic[needSortData[i - 1].RoomGUID] = needSortData.Skip(tempIndex).Take(i - tempIndex).ToList();
                        }

                        if (!dic.ContainsKey(needSortData[i].RoomGUID))
                        {
                            dic.Add(needSortData[i].RoomGUID, needSortData.Skip(i).Take(needSortData.Count - i).ToList());
                        }
                        tempIndex = i;
                    }
                }
            }

            // tempIndex still being 0 means no boundary was found, so every product belongs to one
            // room.
            if (tempIndex == 0)
            {
                dic.Add(roomID, returnData.ProductList);
            }
        }

        // showData lists dic's keys in the same order Init indexes them.
        showData.Clear();

        foreach (var item1 in dic)
        {
            showData.Add(item1.Key);
        }

        Init(dic);
    }



    /// <summary>
    /// Makes sure enough pooled room nodes exist, then activates one per group and fills its title
    /// (其他房间 when the first product has no room name), ids, saved data and products. Handlers are
    /// removed before they are added, so reused nodes are not subscribed twice. Each room's total
    /// is added to TotalCount, and loadingImages leaves closing the loading panel to FixedUpdate.
    /// </summary>
    private void Init(Dictionary<string, List<PrintDataproductlist>> data)
    {
        if (Create(data.Count))
        {
            for (int i = 0; i < data.Count; i++)
            {
                productNode[i].item.SetActive(true);
                var roomName = data[showData[i]][0].RoomName;
                roomName = string.IsNullOrEmpty(roomName) ? "其他房间" : roomName;
                productNode[i].title.text = roomName;
                productNode[i].titlefield.text = roomName;
                productNode[i].RoomName = roomName;
                productNode[i].RoomGuid = data[showData[i]][0].RoomGUID;
                productNode[i].solutionGUID = data[showData[i]][0].SolutionGuid;
                productNode[i].DeleteCallBack -= DeleteBack;
                productNode[i].DeleteCallBack += DeleteBack;
                productNode[i].tempOrders = orderItem;
                productNode[i]._writeData = _writeData;
                productNode[i].SortData = data[showData[i]];
                productNode[i].CallBack -= TotalCallBack;
                productNode[i].CallBack += TotalCallBack;

                productNode[i].ChangedCallback -= ChangedBack;
                productNode[i].ChangedCallback += ChangedBack;

                productNode[i].EditorState = !MineState;

                productNode[i].TotalContent = productNode[i].TotalCount.ToString("F2");
                TotalCount += productNode[i].TotalCount;
            }
            loadingImages = true;
        }
        content.localPosition = Vector3.zero;
    }

    private bool loadingImages = false;
    /// <summary>
    /// While loadingImages is set, closes the loading panel once no room node has coroutines left.
    /// While ExcelID is nonzero, _elpise counts time, and once it passes 3 seconds a URL request is
    /// sent and the timer restarts.
    /// </summary>
    public void FixedUpdate()
    {
        if (loadingImages)
        {
            bool isOk = false;
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].CoroutinesCount > 0)
                {
                    isOk = true;
                    break;
                }
            }
            if (!isOk)
            {
                loadingImages = false;
                ZFTools.CloseLoadingPanel();
            }
        }

        if (ExcelID != 0)
        {
            _elpise += Time.deltaTime;
            _TotalElpise += Time.deltaTime;
            if (_elpise > 3)
            {
                PCController.pcController.personGetURLsForExcelGenerated(ExcelID, GetExcelUrlsCallBack);
                _elpise = 0;
            }
        }
    }


    /// <summary>
    /// Seconds since the last Excel URL poll.
    /// </summary>
    private float _elpise;

    /// <summary>
    /// Total time accumulated while polling for an Excel URL.
    /// </summary>
    private float _TotalElpise;

    /// <summary>
    /// Set by room callbacks and room renames, and cleared on completing; the close button asks to
    /// save only when it is true in cart mode.
    /// </summary>
    private bool changedProduct = false;
    /// <summary>
    /// Redraws the totals after a room reports a deletion by re-running the TotalCount setter.
    /// </summary>
    private void DeleteBack(string value)
    {
        TotalCount = totalCount;
    }

    private void ChangedBack(bool changed)
    {
        changedProduct = true;
    }


    /// <param name="salsCompany">公司名字</param>
    /// <param name="salsContanct">销售人员名字</param>
    /// <param name="salsPhone">电话号码</param>
    /// <param name="clientname">客户住宅小区</param>
    /// <param name="clientContact">客户联系人</param>
    /// <param name="clientPhone">客户电话</param>
    void InitClientInfo(string salsCompany, string salsContanct, string salsPhone, string clientname, string clientContact, string clientPhone)
    {
        companyInput.text = salsCompany;
        userName.text = salsContanct;
        userNumber.text = salsPhone;
        clientName.text = clientname;
        clientContactName.text = clientContact;
        clientNumber.text = clientPhone;
    }


    /// <summary>
    /// Locks or unlocks the editable header fields and hides their backgrounds when locked.
    /// clientName is a Text label, so it is not affected.
    /// </summary>
    void ClientInfoState(bool value)
    {
        companyInput.interactable = value;
        companyInput.GetComponent<Image>().enabled = value;
        userName.interactable = value;
        userName.GetComponent<Image>().enabled = value;
        userNumber.interactable = value;
        userNumber.GetComponent<Image>().enabled = value;

        clientContactName.interactable = value;
        clientContactName.GetComponent<Image>().enabled = value;
        clientNumber.interactable = value;
        clientNumber.GetComponent<Image>().enabled = value;
    }

    /// <summary>
    /// Room nodes report changes as deltas, so a room change of +250 raises TotalCount by 250 and
    /// redraws the labels.
    /// </summary>
    private void TotalCallBack(double value)
    {
        TotalCount += value;
    }



    /// <summary>
    /// Pools room nodes. Only nodes beyond the current pool size are instantiated from
    /// productContainer, named 1, 2, … and wired for renaming and deletion. Every node, old and
    /// new, is then hidden, and callers activate the ones they need. Returns false only when there
    /// is no prefab.
    /// </summary>
    bool Create(int count)
    {
        if (productContainer == null)
        {
            return false;
        }

        if (productNode == null)
        {
            productNode = new List<QuotationProductNode>();
        }

        for (int i = productNode.Count; i < count; i++)
        {
            GameObject g = GameObject.Instantiate(productContainer);
            g.name = (i + 1).ToString();
            g.transform.SetParent(containerTransform);
            g.transform.localScale = Vector3.one;
            g.transform.localEulerAngles = Vector3.zero;
            QuotationProductNode node = g.GetComponent<QuotationProductNode>();

            if (node != null)
            {
                node.item = g;
                node.titleBtn.onClick.AddListener(() =>
                {
                    node.titlefield.text = node.title.text;
                    node.titlefield.Select();
                });

                // The delete handler is attached only when the panel is editable at creation;
                // pooled nodes keep whichever choice was made then.
                if (!MineState)
                {
                    node.DeleteBtn.onClick.AddListener(delegate ()
                    {
                        GlobalAlterPanel.Instance.Open("是否删除该房间单元?", "取消", "确定", "", n =>
                        {
                            if (n)
                            {
                                DeleteProductNode(node);
                            }
                        });
                    });
                }
                else
                {
                    node.DeleteBtn.gameObject.SetActive(false);
                }
                // A non-empty new title is copied to the first visible room with the same RoomGuid
                // and to its visible products, and it marks the data as changed.
                node.titlefield.onEndEdit.AddListener((a) =>
                {
                    if (!string.IsNullOrEmpty(node.titlefield.text))
                    {
                        node.title.text = node.titlefield.text;
                        if (productNode != null && productNode.Count > 0)
                        {
                            for (int j = 0; j < productNode.Count; j++)
                            {
                                if (productNode[j].gameObject.activeSelf && productNode[j].RoomGuid == node.RoomGuid)
                                {
                                    productNode[j].RoomName = node.titlefield.text;

                                    for (int k = 0; k < productNode[j].node.Count; k++)
                                    {
                                        if (productNode[j].node[k].item.activeSelf)
                                        {
                                            productNode[j].node[k].RoomName = node.titlefield.text;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        changedProduct = true;
                    }
                });

                productNode.Add(node);
            }
        }

        for (int i = 0; i < productNode.Count; i++)
        {
            productNode[i].item.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// Deletes every visible product of the room, then hides the room itself.
    /// </summary>
    void DeleteProductNode(QuotationProductNode productNode)
    {
        if (productNode.item.activeSelf)
        {
            for (int i = 0; i < productNode.node.Count; i++)
            {
                if (productNode.node[i].item.activeSelf)
                {
                    productNode.node[i].Delete();
                }
            }
            productNode.item.SetActive(false);
        }
    }

    /// <summary>
    /// Adds a new empty room at the top, both on screen (first sibling) and at productNode[0], with
    /// a fresh RoomGuid and no solution GUID. It is named from the pool size, so with 3 existing
    /// nodes it becomes 新建房间3, and its title field opens for editing at once.
    /// </summary>
    void CreateEmpty()
    {
        if (productContainer == null)
        {
            return;
        }

        if (productNode == null)
        {
            productNode = new List<QuotationProductNode>();
        }

        int i = productNode.Count;

        GameObject g = GameObject.Instantiate(productContainer);
        g.name = (i + 1).ToString();
        g.transform.SetParent(containerTransform);
        g.transform.SetAsFirstSibling();
        g.transform.localScale = Vector3.one;
        g.transform.localEulerAngles = Vector3.zero;
        QuotationProductNode node = g.GetComponent<QuotationProductNode>();

        if (node != null)
        {
            node.item = g;
            node.titleBtn.onClick.AddListener(() =>
            {
                node.titlefield.text = node.title.text;
                node.titlefield.Select();
            });

            node.DeleteBtn.onClick.AddListener(delegate ()
            {
                GlobalAlterPanel.Instance.Open("是否删除该房间单元?", "取消", "确定", "", n =>
                {
                    if (n)
                    {
                        DeleteProductNode(node);
                    }
                });
            });

            node.titlefield.onEndEdit.AddListener((a) =>
            {
                if (!string.IsNullOrEmpty(node.titlefield.text))
                {
                    node.title.text = node.titlefield.text;
                    if (productNode != null && productNode.Count > 0)
                    {
                        for (int j = 0; j < productNode.Count; j++)
                        {
                            if (productNode[j].gameObject.activeSelf && productNode[j].RoomGuid == node.RoomGuid)
                            {
                                productNode[j].RoomName = node.titlefield.text;

                                for (int k = 0; k < productNode[j].node.Count; k++)
                                {
                                    if (productNode[j].node[k].item.activeSelf)
                                    {
                                        productNode[j].node[k].RoomName = node.titlefield.text;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    changedProduct = true;
                }
            });

            node.title.text = "新建房间" + i.ToString();
            node.RoomName = "新建房间" + i.ToString();
            node.RoomGuid = System.Guid.NewGuid().ToString();
            node.solutionGUID = null;
            node.DeleteCallBack -= DeleteBack;
            node.DeleteCallBack += DeleteBack;
            node.tempOrders = orderItem;
            node._writeData = _writeData;

            node.CallBack -= TotalCallBack;
            node.CallBack += TotalCallBack;

            node.ChangedCallback -= ChangedBack;
            node.ChangedCallback += ChangedBack;

            node.EditorState = !MineState;


            productNode.Insert(0, node);

            node.titleBtn.onClick.Invoke();
        }
    }

    /// <summary>
    /// Finds the first visible room whose product area covers the pointer's y with a 100-unit
    /// margin and returns it. Index is 0 when the room matches, then becomes the last visible
    /// product, other than the dragged one, within 100 units of y, and the placeholder moves there.
    /// Example: a room at y 500 with height 200 matches y from 300 to 700. With no match the
    /// placeholder goes back to the panel root, and null is returned with Index -1.
    /// </summary>
    public QuotationProductNode GetNodeDragPos(QuotationButtonNode dragNode, float y, out int Index, GameObject spaceObj)
    {
        Index = -1;
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].item != null)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        Vector2 size = productNode[i].productParent.GetComponent<RectTransform>().sizeDelta;
                        if (productNode[i].productParent.transform.position.y - size.y / 2 < y + 100 &&
                         productNode[i].productParent.transform.position.y + size.y / 2 > y - 100)
                        {
                            Index = 0;

                            if (productNode[i].node.Count > 0)
                            {
                                for (int j = 0; j < productNode[i].node.Count; j++)
                                {
                                    if (productNode[i].node[j].item != null
                                    && productNode[i].node[j].item.activeSelf
                                    && dragNode.item != productNode[i].node[j].item
                                     && productNode[i].node[j].item.transform.position.y < y + 100 &&
                                    productNode[i].node[j].item.transform.position.y > y - 100)
                                    {
                                        Index = j;
                                        if (spaceObj != null)
                                        {
                                            spaceObj.transform.SetParent(productNode[i].productParent.transform);
                                            spaceObj.transform.SetSiblingIndex(j);
                                        }

                                    }
                                }
                            }
                            return productNode[i];
                        }
                    }
                }
            }
        }
        if (spaceObj != null)
        {
            spaceObj.transform.SetParent(Instance.transform);
        }
        return null;
    }

    /// <summary>
    /// Commits a drag. The dragged item takes the target room's GUID, name and solution GUID and
    /// reports amounts to that room. Between rooms, its view node and data row move from the source
    /// to the target at Index, and its amount moves between the room totals; within one room both
    /// lists are reordered. The item is then re-parented in the UI and every visible room is laid
    /// out again.
    /// </summary>
    public void DragNodeEnd(QuotationButtonNode dragNode, QuotationProductNode newProduct, QuotationProductNode oldProduct, int Index, int oldIndex)
    {
        int newIndex = -1;
        int oldProductIndex = -1;

        bool isSameParent = false;

        if (newProduct.item == oldProduct.item)
        {
            isSameParent = true;
        }

        for (int i = 0; i < productNode.Count; i++)
        {
            if (productNode[i].item == newProduct.item)
            {
                oldProductIndex = i;
                if (productNode[i].SortData == null)
                {
                    productNode[i].SortData = new List<PrintDataproductlist>();
                }
                dragNode.SolutionGuid = newProduct.solutionGUID;
                dragNode.RoomGuid = newProduct.RoomGuid;
                dragNode.RoomName = newProduct.RoomName;
                dragNode.AmountCallBack = null;
                dragNode.AmountCallBack += productNode[i].CountBack;
                if (!isSameParent)
                {
                    productNode[i].node.Insert(Index, dragNode);
                    productNode[i].node[Index].ImageBtn.onClick.RemoveAllListeners();
                    productNode[i].node[Index].ImageBtn.onClick.AddListener(() =>
                    {
                        productNode[i].ChangeImageNode = dragNode;
                        SelectPicturePanel.Instance.OpenDiaogBack(productNode[i].UploadImageCallback);
                    });
                }
                else
                {
                    // The insert happens before the remove, so one index shifts: oldIndex 1 to
                    // Index 3 inserts at 4 and removes at 1, leaving the item at 3, while oldIndex
                    // 3 to Index 1 inserts at 1 and removes at 4.
                    int newIndexInsert = Index;
                    int oldIndexRemove = oldIndex;
                    if (oldIndex <= Index)
                    {
                        newIndexInsert++;
                    }
                    else
                    {
                        oldIndexRemove++;
                    }
                    productNode[i].node.Insert(newIndexInsert, dragNode);
                    productNode[i].node.RemoveAt(oldIndexRemove);

                    newIndex = i;
                    var tempModel = productNode[i].SortData[oldIndex];
                    productNode[i].SortData.Insert(newIndexInsert, tempModel);
                    productNode[i].SortData.RemoveAt(oldIndexRemove);

                }

                double addItem = 0;
                double.TryParse(dragNode.amountText.text, out addItem);
                productNode[i].TotalCount += addItem;

                break;
            }
        }

        #region 移除
        if (!isSameParent)
        {

            if (oldProductIndex != -1)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item == oldProduct.item)
                    {
                        PrintDataproductlist model = null;
                        int j = 0;
                        for (j = 0; j < productNode[i].SortData.Count; j++)
                        {
                            if (productNode[i].SortData[j].ID == dragNode.productID.ToString())
                            {
                                model = productNode[i].SortData[j];
                                break;
                            }
                        }
                        // Without the row in the source room nothing is moved, and the item goes
                        // back to its old place below.
                        if (model == null)
                        {
                            break;
                        }
                        newIndex = i;
                        model.RoomGUID = newProduct.RoomGuid;
                        model.RoomName = newProduct.RoomName;
                        model.SolutionGuid = newProduct.solutionGUID;
                        productNode[oldProductIndex].SortData.Insert(Index, model);
                        productNode[i].SortData.Remove(model);

                        double delteItem = 0;
                        double.TryParse(dragNode.amountText.text, out delteItem);
                        productNode[i].TotalCount -= delteItem;
                        productNode[i].node.Remove(dragNode);
                        break;
                    }
                }
            }
        }
        #endregion END

        // Both indices are set only when the move was recorded; otherwise the item is put back at
        // oldIndex in its old room.
        if (oldProductIndex != -1 && newIndex != -1)
        {
            dragNode.item.transform.SetParent(newProduct.productParent);
            dragNode.item.transform.SetSiblingIndex(Index);
        }
        else
        {
            dragNode.item.transform.SetParent(oldProduct.productParent);
            dragNode.item.transform.SetSiblingIndex(oldIndex);
        }


        for (int i = 0; i < productNode.Count; i++)
        {
            if (productNode[i].item.activeSelf)
            {
                if (productNode[i].productParent != null)
                {
                    RectTransform rectTra = productNode[i].productParent.GetComponent<RectTransform>();
                    if (rectTra != null)
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTra);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the panel for the next Open. It clears the groups, product list, order, saved data,
    /// export flag, total and paths, destroys every room node at once, and finally turns edit mode
    /// off to restore the buttons. An open SingleDetailItem panel also has its product info reset.
    /// </summary>
    public void Close()
    {
        if (UIManger.Instance != null && UIManger.Instance.OpenPanel<SingleDetailItem>() != null && UIManger.Instance.OpenPanel<SingleDetailItem>().gameObject)
        {
            UIManger.Instance.OpenPanel<SingleDetailItem>().ResetProductInfo();
        }
        dic.Clear();
        isCrateOrder = false;
        _writeData = null;
        if (returnData == null)
        {
            returnData = new returnPrintData();
        }
        if (returnData.ProductList == null)
        {
            returnData.ProductList = new List<PrintDataproductlist>();
        }
        returnData.ProductList.Clear();
        tempIndex = 0;
        orderItem = null;
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                productNode[i].DeleteAmmountCallback();
                productNode[i].DeleteCallBack -= DeleteBack;
                productNode[i].CallBack -= TotalCallBack;
                GameObject.DestroyImmediate(productNode[i].item);
            }
            productNode.Clear();
        }
        gameObject.SetActive(false);
        // Only the backing field is reset, so the labels are not redrawn until the next open.
        totalCount = 0;
        tempGUID = string.Empty;

        isSingleItem = false;
        singlePath = string.Empty;
        disGameObject.SetActive(false);

        AllSelectTog.isOn = false;

        var text = MoveBtn.transform.GetComponentInChildren<Text>();

        EditorState = false;
    }

    /// <summary>
    /// Builds the PDF data from the header fields and each visible room's TempData, keyed by title
    /// plus index so rooms with the same name stay separate. The total is discounted when
    /// tempDiscount lies in (0,1]; remindCount holds the balance and disCount the deposit amount.
    /// Example: 1000 at 0.9 with a 30% deposit gives 900, 630.00 and 270.00. Notes and banks are
    /// added only when their fetch succeeded, and the PDF is saved either way.
    /// </summary>
    public void GetRemarkCallback(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData Remarkdata)
    {
        ZFTools.CloseLoadingPanel();
        if (returnData == null)
        {
            ZFTools.AlertTips("数据为空，请重试", 1f);
            return;
        }
        var exportData = new ExportData();
        exportData.companyName = companyInput.text;
        exportData.userName = userName.text;
        exportData.userPhone = userNumber.text;
        exportData.clientName = clientName.text;
        exportData.clientContanctName = clientContactName.text;
        exportData.clientPhone = clientNumber.text;
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].gameObject.activeSelf && productNode[i].TempData != null && productNode[i].TempData.Count > 0)
                {
                    exportData.dicProducts.Add($"{productNode[i].title.text}{i}", productNode[i].TempData);
                }
            }
        }
        double tempTotalcount = TotalCount;
        if (tempDiscount > 0 && tempDiscount <= 1)
        {
            tempTotalcount *= tempDiscount;
        }
        exportData.totalCount = tempTotalcount.ToString();
        int DepositNumber = 30;
        int.TryParse(DepositInputText.text, out DepositNumber);
        exportData.DepositPercent = DepositNumber;
        exportData.remindCount = (tempTotalcount * (100 - DepositNumber) / 100.0).ToString("F2");
        exportData.disCount = (tempTotalcount * DepositNumber / 100.0).ToString("F2");
        exportData.dis = DisTipsMessage;
        if (isSuceess && Remarkdata.IsOperationSuccess)
        {
            exportData.Notes = Remarkdata.Result.Notes;
            exportData.Banks = Remarkdata.Result.Banks;
        }
        SelectPicturePanel.Instance.SavePdf(exportData);
    }

    /// <summary>
    /// Empty when there is no discount or it is within 0.001 of 1; otherwise it gives the discount
    /// in tenths, so 0.85 yields (已折扣8.5折).
    /// </summary>
    private string DisTipsMessage
    {
        get
        {
            var message = "";

            if (tempDiscount == -1 || Math.Abs(tempDiscount - 1) <= 0.001f)
            {
                message = "";
            }
            else
            {
                var count = tempDiscount * 10;
                message = $"(已折扣{count}折)";
            }

            return message;
        }
    }

    /// <summary>
    /// Builds a quotation save request each time it is read, and each read creates a new GUID that
    /// replaces tempGUID. It carries the cover image key (empty in cart mode), the deposit percent,
    /// the client with category 潜在客户 when none is set, the details and counts from visible rooms,
    /// fixed payment and delivery terms, and the totals: FormulaTotalAmount undiscounted,
    /// PriceDiscount 1 when there is none, FinalTotalAmount discounted.
    /// </summary>
    SaveQuotationOrder2ReqeustData GetData
    {
        get
        {
            SaveQuotationOrder2ReqeustData reqeustData = new SaveQuotationOrder2ReqeustData();
            reqeustData.Version = 3;
            if (isSingleItem)
            {
                reqeustData.CoverImageKey = "";
            }
            else
            {
                reqeustData.CoverImageKey = "";
                try
                {
                    // The key is the file name of ImageUrl without its extension, so a URL ending
                    // in /abc.png gives abc; it stays empty if this throws.
                    reqeustData.CoverImageKey = Path.GetFileNameWithoutExtension(returnData.ImageUrl);
                }
                catch (Exception)
                {
                }
            }
            reqeustData.IsSendingFinanceAuditing = false;
            int DepositNumber = 0;
            try
            {
                int.TryParse(DepositInputText.text, out DepositNumber);
            }
            catch (Exception)
            {
            }
            reqeustData.DepositPercent = DepositNumber;
            Client client = new Client();
            if (clientData != null)
            {
                client.GUID = clientData.GUID;
                if (string.IsNullOrEmpty(clientData.Category))
                {
                    client.Category = "潜在客户";
                }
                else
                {
                    client.Category = clientData.Category;
                }
            }
         
            try
            {
                client.Name = clientName.text;
                client.ContactName = clientContactName.text;
                client.ContactPhoneNumber = clientNumber.text;
            }
            catch (Exception)
            {
            }
            reqeustData.Client = client;

            List<DetailsData> details = new List<DetailsData>();
            int pcount = 0;
            double total = 0;
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    // Only visible rooms with details count; their NumberCount and
                    // TotalOriginalAmount add up to ProductTotalCount and TotalOriginalAmount.
                    if (productNode[i].Details != null && productNode[i].Details.Count > 0 && productNode[i] != null
                    && productNode[i].item != null && productNode[i].item.activeSelf)
                    {
                        details.AddRange(productNode[i].Details);
                        pcount += productNode[i].NumberCount;
                        total += productNode[i].TotalOriginalAmount;
                    }
                }
            }

            reqeustData.Details = details;

            Payment payment = new Payment();
            payment.MethodDescription = "银行转帐";
            payment.PayerTypeDescription = "客户本身";
            payment.PaymentTermsCode = "15";
            payment.PaymentTermsDescription = "预付30%订金，余款到账发货；此金额含税金，含运费及安装费。";
            reqeustData.Payment = payment;

            Delivery delivery = new Delivery();
            delivery.CountryName = "中国";
            delivery.CountryCode = "中国";
            delivery.ProvienceID = "110000";
            delivery.CityID = "110100";
            if (userData != null)
            {
                delivery.Address = userData.AddressDetail;
            }
            delivery.DeliveryTimeDay = "15";
            delivery.PackageTypeDescription = "单套包装";
            reqeustData.Delivery = delivery;

            reqeustData.CustomerID = ZFTools.GetCustomerID();
            reqeustData.FormulaTotalAmount = TotalCount;
            reqeustData.GUID = System.Guid.NewGuid().ToString();
            tempGUID = reqeustData.GUID;
            reqeustData.TotalOriginalAmount = total;
            reqeustData.PriceDiscount = tempDiscount == -1 ? 1 : tempDiscount;
            reqeustData.FinalTotalAmount = tempDiscount == -1 ? TotalCount : TotalCount * tempDiscount;
            reqeustData.ProductTotalCount = pcount;
            reqeustData.CreatedTime = DateTime.Now.ToString();
            reqeustData.Note = "备注";
            return reqeustData;
        }
    }


    #region 保存相关


    /// <summary>
    /// Takes a snapshot of the scheme identifiers and every visible room's WriteData for saving,
    /// and returns null when there is no returnData. disCount is saved as -1 when no items remain,
    /// so an empty save carries no discount.
    /// </summary>
    private WriteData AssemblyWriteData()
    {
        WriteData data = new WriteData();
        if (returnData == null)
        {
            return null;
        }
        data.GUID = returnData.GUID;
        data.soulutionGUID = returnData.soulutionGUID;
        data.ImageUrl = returnData.ImageUrl;
        data.SmallImageUrl = returnData.SmallImageUrl;
        data.DefaultRoomGuid = returnData.DefaultRoomGuid;


        data.info = new List<DetailsInfo>();
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].gameObject.activeSelf)
                {
                    if (productNode[i].WriteData != null)
                    {
                        data.info.AddRange(productNode[i].WriteData);
                    }
                }
            }
        }
        if (data.info.Count > 0)
        {
            data.disCount = tempDiscount.ToString();
        }
        else
        {
            data.disCount = $"{-1}";
        }
        return data;
    }

    /// <summary>
    /// Saves the current snapshot to the cart file in cart mode and otherwise to the solution file
    /// at TxtPath, creating the save directory when needed.
    /// </summary>
    private void WriteSaveData()
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        if (AssemblyWriteData() != null)
        {
            string content = JsonConvert.SerializeObject(AssemblyWriteData());

            string filePath = null;
            if (isSingleItem && !string.IsNullOrEmpty(singlePath))
            {
                filePath = singlePath;
            }
            else
            {
                filePath = TxtPath;
            }
            SaveDataToLocal(filePath, content);
        }

    }

    /// <summary>
    /// Writes the given data to a chosen file; SelectSet uses it to update a client's cart while a
    /// different list is on screen.
    /// </summary>
    private void WriteSaveData(string filepath, WriteData data)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        if (data != null)
        {
            string content = JsonConvert.SerializeObject(data);
            SaveDataToLocal(filepath, content);
        }

    }

    /// <summary>
    /// 将数据保存到本地
    /// </summary>
    /// <param name="path">保存路径</param>
    /// <param name="content">保存数据</param>
    private void SaveDataToLocal(string path, string content)
    {
        // Both branches encode the JSON as UTF-8 and pass it to ZFTools.FileWrite.
        if (File.Exists(path))
        {
            byte[] oldJsonBytes = System.Text.Encoding.UTF8.GetBytes(content);
            ZFTools.FileWrite(path, oldJsonBytes);
        }
        else
        {
            FileInfo a = new FileInfo(path);
            byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(content);
            ZFTools.FileWrite(path, jsonBytes);
        }
    }

    /// <summary>
    /// Reads the solution's saved edits; it returns empty when there are none, which ColleactData
    /// treats as no local changes.
    /// </summary>
    private string ReadSaveData()
    {
        if (File.Exists(TxtPath))
        {
            return File.ReadAllText(TxtPath, System.Text.Encoding.UTF8);
        }

        return string.Empty;
    }

    private void deleteSaveData()
    {
        if (File.Exists(TxtPath))
        {
            File.Delete(TxtPath);
        }
    }


    /// <summary>
    /// Local file for a scheme's edits, {path}/{soulutionGUID}.txt; without returnData it is just
    /// the directory.
    /// </summary>
    private string TxtPath
    {
        get
        {
            if (returnData != null)
            {
                return $"{path}/{returnData.soulutionGUID}.txt";
            }
            return path;
        }
    }

    #endregion



    /// <summary>
    /// Saves the current state when the panel is destroyed while it still holds rooms.
    /// </summary>
    private void OnDestroy()
    {
        //保存文件
        if (productNode != null && productNode.Count > 0)
        {
            WriteSaveData();
        }
        // Forces a full garbage collection after teardown.
        System.GC.Collect();
    }


}
