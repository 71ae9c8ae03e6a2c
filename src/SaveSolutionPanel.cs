/*
 * Picks the customer and effect name before a solution is saved or a design is begun. Instance
 * loads the panel prefab on first access and stretches it over PCCanvas, and Awake wires the
 * buttons. Open sets the default name and, unless switching from code, reloads the stored client
 * and checks it against the server through SearchCallBack, which clears clientData when no
 * matching ID comes back. SaveClickHandle then takes the save-as path or starts a design,
 * depending on the flag Open received.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveSolutionPanel : MonoBehaviour
{
    private static SaveSolutionPanel instance;
    public static SaveSolutionPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = Instantiate(UnityEngine.Resources.Load<GameObject>("PC/3D/SaveSolutionPanel"));
                Transform pcCanvas = GameObject.Find("PCCanvas").transform;
                if (pcCanvas != null)
                {
                    go.transform.SetParent(pcCanvas);
                }
                go.transform.SetSiblingIndex(9);//层级强制调低,避免遮盖保存设计和另存为面板
                RectTransform rectTr = go.GetComponent<RectTransform>();
                // Zero insets at top and bottom, plus full anchors, stretch the panel over the
                // whole canvas.
                rectTr.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                rectTr.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
                rectTr.anchorMin = Vector2.zero;
                rectTr.anchorMax = Vector2.one;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<SaveSolutionPanel>();
            }

            return instance;

        }
    }
    public Button cancleBtn, saveBtn, oldClientsBtn;
    public Text NameText;
    public InputField effectInput;
    public bool IsSaveAs = false;//是否是另存为按钮调用的该方法


    /// <summary>
    /// 方案保存参数
    /// </summary>
    ClientsResponseData clientData
    {
        get;
        set;
    }

    public bool State
    {
        get
        {
            return gameObject.activeSelf;
        }
    }


    private void Awake()
    {
        Init();
    }

    void CallBack(ClientsResponseData data)
    {
        clientData = data;
        saveCurClientDataJson();
        NameText.text = data.Name;
    }



    public void Init()
    {
        cancleBtn.onClick.AddListener(() =>
        {
            // Cancel clears both flow flags; on Windows it also resets saveStatus to 0 and sets
            // backExitDesign before returning to the previous view.
            PCController.isNewBuildBtnClick = false;
            PCController.isDesignBtnClick = false;
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                PCController.saveStatus = 0;
                PCController.backExitDesign = true;
            }
            CUserInterface.fnBackToIosView();
        });

        oldClientsBtn.onClick.AddListener(() =>
        {
            //载入客户档案界面
            UIBaseManger.GetWindow<SelectCutomerPanel>().OpenPanel(CallBack);
        });
        saveBtn.onClick.AddListener(SaveClickHandle);
    }
    private void SaveClickHandle()
    {
        // A chosen customer and a non-empty label are required before either path runs; after
        // either path, the panel closes.
        if (clientData == null || string.IsNullOrEmpty(NameText.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("请先选择或创建客户");
            return;
        }
        if (IsSaveAs)//另存为的调用走这里
        {
            ShareMethods.currentProgramData.name = effectInput.text;
            UIBaseManger.GetWindow<TopOpratePanel>().saveBtnAction();
        }
        else//保存设计调用走这里
        {
            PCController.isDesignBtnClick = false;

            // The design request carries the customer ID, the log-upload setting and the current
            // range type as JSON.
            string dataStr = JsonConvert.SerializeObject(new DesingInfoData()
            {
                CustomerID = ZFTools.GetCustomerID(),
                IsCallApiUploadLog = UnityToService.callAPISendLog,
                CompanyRangeType = PCController.CurrentRangeType
            });
            ShareMethods.currentProgramData.name = effectInput.text;
            PCController.effectName = effectInput.text;
            CUserInterface.userInterface.BeginDesign(dataStr);
        }

        Close();

    }

    private void saveCurClientDataJson()
    {
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData);
    }

    public void Open(bool saveas = false)
    {
        Instance.gameObject.SetActive(true);
        IsSaveAs = saveas;
        // Save-as keeps the current solution name when there is one; otherwise a timestamped
        // default is used.
        if (IsSaveAs && ShareMethods.currentProgramData != null && !string.IsNullOrEmpty(ShareMethods.currentProgramData.name))
        {
            effectInput.text = ShareMethods.currentProgramData.name;
        }
        else
        {
            effectInput.text = "效果图" + System.DateTime.Now.ToString("yyMMddHHmm");
        }

        // After a switch from code, the flag is cleared and the stored client is ignored, so a
        // customer must be picked again.
        if (PCController.IsSwitchCode)//如果是从Code切来的
        {
            NameText.text = "请选择客户";
            PCController.IsSwitchCode = false;
            return;
        }
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null && !string.IsNullOrEmpty(clientData.Name))
        {
            // The stored client is only shown after the server search confirms it; until
            // SearchCallBack runs, the label keeps its previous text.
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), clientData.Name, SearchCallBack);
        }
        else
        {
            NameText.text = "请选择客户";
        }
    }

    void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // The reply may arrive after the panel is destroyed, and Unity's object bool check stops
        // it from touching a dead object.
        if (!this)
            return;
        // A failed search, another scene, an empty result or no matching ID drops the stored
        // client and resets the label, so SaveClickHandle will refuse to save.
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(1))
        {
            if (data.Result.Items.Count > 0)
            {
                bool has = false;
                foreach (ClientsResponseData item in data.Result.Items)
                {
                    // Matching is by ID, not by the name that was used for the search.
                    if (item.ID == clientData.ID)
                    {
                        NameText.text = clientData.Name;
                        has = true;
                        break;
                    }
                }

                if (!has)
                {
                    clientData = null;
                    NameText.text = "请选择客户";
                }

            }
            else
            {
                clientData = null;
                NameText.text = "请选择客户";
            }
        }
        else
        {
            clientData = null;
            NameText.text = "请选择客户";
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
