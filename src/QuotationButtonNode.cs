/*
 * Drives one row of a quotation table in a Unity UI, whose input fields hold a product's name,
 * size, quantity, price and description. Ending an edit on any field calls ChangedCallback(true).
 * Editing the quantity or price also recomputes Amount, which shows the row total and sends
 * AmountCallBack only the change since the last report, so a listener can keep a running sum.
 * Delete hides the row, which through OnDisable takes its total back out of that sum, then reports
 * a product and price key. AddShoppingOrder either merges the row into a matching room entry of an
 * order or appends a new entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuotationButtonNode : MonoBehaviour
{
    public int index;
    public GameObject item;
    public int productID;
    public string imagePath;
    public Text orderText;
    public InputField nameInput;
    public InputField sizeInput;
    public Image image;
    public Button ImageBtn;
    public Text unitText;
    public InputField numberInput;
    public InputField priceInput;
    public double originPrice;
    public Text amountText;
    public InputField describInput;

    public string priceID;//项目单价ID

    /// <summary>
    /// The amount last reported through AmountCallBack; the Amount setter subtracts it from each
    /// new amount to get the change it reports.
    /// </summary>
    public double totalCount;


    public Transform ToggleParent;
    public Transform OrderParent;

    /// <summary>
    /// Receives the change in this row's total, not the total itself, so adding up every value
    /// received gives the current sum of all rows.
    /// </summary>
    public Action<double> AmountCallBack = null;
    public UnityEngine.Events.UnityAction<string> EditorEnd = null;

    public UnityEngine.Events.UnityAction<string> deleteCallBack = null;

    public Toggle SelectToggle;

    public GameObject DragObj;
    public RawImage Logoimage;
    public Button ContactButton;

    /// <summary>
    /// 项目表格是否发生改变
    /// </summary>
    public Action<bool> ChangedCallback;

    #region 属性

    private bool editorState = false;
    /// <summary>
    /// Setting this passes the same value to all five field states, so one assignment makes the
    /// whole row editable or read-only.
    /// </summary>
    public bool EditorState
    {
        get { return editorState; }
        set
        {
            NameState = value;
            SizeState = value;
            NumberState = value;
            PriceState = value;
            DescribState = value;
            editorState = value;
        }
    }

    private bool toggleState = false;
    /// <summary>
    /// The two parents are shown one at a time: true shows the toggle area and hides the
    /// order-number area, false does the reverse.
    /// </summary>
    public bool ToggleState
    {
        get { return toggleState; }
        set
        {
            toggleState = value;
            ToggleParent.gameObject.SetActive(value);
            OrderParent.gameObject.SetActive(!value);
        }
    }

    private bool nameState = false;
    public bool NameState
    {
        get { return nameState; }
        // Turning a field off hides its background Image and blocks input, so it reads as a plain
        // label; an unassigned field is skipped and only the flag changes. The four setters below
        // work the same way.
        private set
        {
            if (nameInput != null)
            {
                nameInput.GetComponent<Image>().enabled = value;
                nameInput.interactable = value;
            }
            nameState = value;
        }
    }

    private bool sizeState = false;
    public bool SizeState
    {
        get { return sizeState; }
        private set
        {
            if (sizeInput != null)
            {
                sizeInput.GetComponent<Image>().enabled = value;
                sizeInput.interactable = value;
            }
            sizeState = value;
        }
    }

    private bool numberState = false;
    public bool NumberState
    {
        get { return numberState; }
        private set
        {
            if (numberInput != null)
            {
                numberInput.GetComponent<Image>().enabled = value;
                numberInput.interactable = value;
            }
            numberState = value;
        }
    }

    private bool priceState = false;
    public bool PriceState
    {
        get { return priceState; }
        private set
        {
            if (priceInput != null)
            {
                priceInput.GetComponent<Image>().enabled = value;
                priceInput.interactable = value;
            }
            priceState = value;
        }
    }

    private bool describState = false;
    public bool DescribState
    {
        get { return describState; }
        private set
        {
            if (describInput != null)
            {
                describInput.GetComponent<Image>().enabled = value;
                describInput.interactable = value;
            }
            describState = value;
        }
    }

    /// <summary>
    /// Parses the quantity text on every read; text that is not a whole number, such as "2.5" or an
    /// empty field, gives 0 instead of throwing.
    /// </summary>
    public int NumberCount
    {
        get
        {
            int result = 0;
            if (int.TryParse(numberInput.text, out result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Parses the price text on every read, giving 0 for text such as "abc".
    /// </summary>
    public double Price
    {
        get
        {
            double result = 0;
            if (double.TryParse(priceInput.text, out result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }
    }

    private double amount;
    /// <summary>
    /// Example: if totalCount is 30 and Amount is set to 50, amountText shows "50.00",
    /// AmountCallBack gets 20 and totalCount becomes 50; setting 50 again reports 0.
    /// </summary>
    public double Amount
    {
        set
        {
            amount = value;
            amountText.text = value.ToString("F2");
            double dValue = value - totalCount;

            totalCount = value;

            if (AmountCallBack != null)
            {
                AmountCallBack(dValue);
            }
        }
        get { return amount; }
    }

    #endregion

    public string imageUrl;

    public string SolutionGuid;//方案GUID

    public string RoomGuid;//房间GUID

    public string RoomName;//房间名称

    public string CompanyName;//公司名称

    public int CompanyID;//公司id
    #region 系统方法
    /// <summary>
    /// The row starts editable, and every field's end-of-edit handler calls ChangedCallback
    /// directly, so ChangedCallback must be assigned before the user finishes any edit.
    /// </summary>
    void Awake()
    {
        //设置是否可编辑
        EditorState = true;

        nameInput.onEndEdit.AddListener((string n) =>
        {
            ChangedCallback(true);
        });
        sizeInput.onEndEdit.AddListener((string n) =>
        {
            ChangedCallback(true);
        });
        numberInput.onEndEdit.AddListener((string n) =>
        {
            ChangedCallback(true);
            //检查数字类型是否正确
            int result;
            // A quantity that does not parse is reset to "0" in the field, so the amount becomes
            // 0; otherwise a quantity of 4 with price text "12.5" gives Amount 50.
            if (!int.TryParse(n, out result))
            {
                numberInput.text = "0";
                result = 0;
            }
            Amount = result * double.Parse(priceInput.text);
        });
        priceInput.onEndEdit.AddListener((string n) =>
        {
            ChangedCallback(true);
            //检查数字类型是否正确
            double result;
            // Same as the quantity handler: a price that does not parse becomes "0", and the
            // quantity is read from its field with int.Parse.
            if (!double.TryParse(n, out result))
            {
                priceInput.text = "0";
                result = 0;
            }
            Amount = result * int.Parse(numberInput.text);
        });
        describInput.onEndEdit.AddListener((string n) =>
        {
            ChangedCallback(true);
        });
        describInput.onValueChanged.AddListener((string a) =>
        {
            // When the description field has exactly two children, each text change moves and
            // resizes the first child to match the second, keeping them overlaid.
            if (describInput.transform.childCount == 2)
            {
                describInput.transform.GetChild(0).GetComponent<RectTransform>().position = describInput.transform.GetChild(1).GetComponent<RectTransform>().position;
                describInput.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = describInput.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta;
            }
        });
    }
    #endregion

    #region 逻辑方法
    /// <summary>
    /// If the row was active, SetActive(false) runs OnDisable at once, which reports the row's
    /// negative total to AmountCallBack before deleteCallBack is called.
    /// </summary>
    public void Delete()
    {
        ChangedCallback(true);
        gameObject.SetActive(false);
        if (deleteCallBack != null)
        {
            // Example: productID 12 and priceID "p3" give the key "12_p3".
            string key = string.Format("{0}_{1}", productID, priceID);
            deleteCallBack(key);
        }
    }

    /// <summary>
    /// Changes orderData.info in place. Entries are matched first by RoomGUID and then by product
    /// ID; priceID is not compared. With an empty list the loop is skipped and a new entry is
    /// appended.
    /// </summary>
    public void AddShoppingOrder(ref WriteData orderData)
    {
        // 判断是否存在订单
        bool isAdd = false;
        if (orderData.info.Count > 0)
        {
            for (int i = 0; i < orderData.info.Count; i++)
            {
                // Every entry for this room gets the room name prefixed with the current program
                // name, even entries that do not match this product; without a program name the
                // room name stands alone, as below.
                if (orderData.info[i].RoomGUID == RoomGuid)
                {
                    if (ShareMethods.currentProgramData != null && !String.IsNullOrEmpty(ShareMethods.currentProgramData.name))
                    {
                        if (orderData.info[i].RoomName != ShareMethods.currentProgramData.name + "_" + RoomName)
                            orderData.info[i].RoomName = ShareMethods.currentProgramData.name + "_" + RoomName;
                    }
                    else
                    {
                        orderData.info[i].RoomName = RoomName;
                    }

                    // Only the first entry with this room and product ID is merged; any later
                    // matching entry gets only the room-name update.
                    if (!isAdd)
                    {
                        if (orderData.info[i].ID == productID.ToString())
                        {
                            // 存在订单 将信息保存到订单上
                            orderData.info[i].Name = nameInput.text;
                            orderData.info[i].GuiGe = sizeInput.text;
                            orderData.info[i].Description = describInput.text;
                            orderData.info[i].unit = unitText.text;
                            orderData.info[i].price = double.Parse(priceInput.text);
                            // The quantity is added, not replaced: an entry with count 2 and a
                            // quantity field of "3" ends with count 5, while name, size,
                            // description, unit, price and image are overwritten.
                            orderData.info[i].count += int.Parse(numberInput.text);

                            if (ShareMethods.currentProgramData != null && !String.IsNullOrEmpty(ShareMethods.currentProgramData.name))
                            {
                                orderData.info[i].RoomName = ShareMethods.currentProgramData.name + "_" + RoomName;
                            }
                            else
                            {
                                orderData.info[i].RoomName = RoomName;
                            }
                            orderData.info[i].imageurl = imageUrl;
                            isAdd = true;
                        }
                    }
                }

            }
        }

        // A new entry also gets priceID and the solution, room and company fields, which a merge
        // leaves as they were.
        if (!isAdd)
        {
            // 不存在订单  创建一个新的订单
            DetailsInfo info = new DetailsInfo();
            info.ID = productID.ToString();
            info.Name = nameInput.text;
            info.GuiGe = sizeInput.text;
            info.Description = describInput.text;
            info.unit = unitText.text;
            info.price = double.Parse(priceInput.text);
            info.PriceID = priceID;
            info.count = int.Parse(numberInput.text);
            info.imageurl = imageUrl;
            info.SolutionGuid = SolutionGuid;//添加方案GUID
            info.RoomGUID = RoomGuid;//添加房间GUID
            info.CompanyID = CompanyID;//添加公司ID
            info.CompanyName = CompanyName;//添加公司名称
            if (ShareMethods.currentProgramData != null && !String.IsNullOrEmpty(ShareMethods.currentProgramData.name))
            {
                info.RoomName = ShareMethods.currentProgramData.name + "_" + RoomName;
            }
            else
            {
                info.RoomName = RoomName;
            }
            orderData.info.Add(info);
        }
    }

    private void CallBack(Texture2D texutre, string path, bool state)
    {
    }

    /// <summary>
    /// Setting Amount to 0 reports minus the last total, for example -50, so a listener's sum drops
    /// this row; the setter already leaves totalCount at 0.
    /// </summary>
    void OnDisable()
    {
        Amount = 0;
        totalCount = 0;
    }

    #endregion
}
