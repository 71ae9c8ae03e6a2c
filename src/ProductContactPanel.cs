/*
 * Contact form for one product. The first access to Instance loads the panel from Resources and
 * keeps it across scene loads. OpenPanel fills in the brand, product and ID and pre-fills the
 * phone number from the stored login data. ConfirmContact checks the phone number, shows a loading
 * panel and uploads a '#'-joined string with code 201; FeedbackCallback closes the loading panel
 * and reports the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Events;

public class ProductContactPanel : MonoBehaviour
{
    private static ProductContactPanel instance;
    public static ProductContactPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject g = GameObject.Instantiate(Resources.Load<GameObject>("PC/3D/ProductContactPanel")) as GameObject;
                instance = g.GetComponent<ProductContactPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public Button cancelBtn;
    public Button ConfirmBtn;

    public Text BrandNameText;
    public Text ProductNameText;
    public InputField PhoneNumberField;


    public int ProductID;


    public void Start()
    {
        cancelBtn.onClick.AddListener(delegate{
             Close();
         });
        ConfirmBtn.onClick.AddListener(delegate{
             ConfirmContact();
         });
        PhoneNumberField.onEndEdit.AddListener(OnCheckPhoneNumber);
    }

   
    public void ConfirmContact()
    {
        if (!Validateion)
            return;
        ZFTools.OpenLoadingPanel("正在提交,请稍候...", true);
        // The content is phone#productID#productName#brandName, in that order.
        string content = PhoneNumberField.text+"#"+ProductID.ToString()+"#"+ProductNameText.text+"#"+BrandNameText.text;
        PCController.pcController.personUploadFeedBack(content,201, FeedbackCallback);

    }

    private  void FeedbackCallback(bool isSuceess, UploadFeedBackResponsetData data)
    {
        ZFTools.CloseLoadingPanel();
        if (isSuceess)
        {
            // Only ActionResult.Result equal to "Success" counts as submitted; everything else
            // shows the retry tip.
            if (data != null && data.ActionResult != null && data.ActionResult.Result == "Success")
            {
                ZFTools.AlertTips("提交成功", 1f);
                Close();
            }
            else
            {
                ZFTools.AlertTips("提交失败,请重试", 1f);
            }
        }
        else
        {
            ZFTools.AlertTips("提交失败,请重试", 1f);
        }
    }

    public void OpenPanel(string brandName,string productName,int productID)
    {
        gameObject.SetActive(true);
        BrandNameText.text=brandName;
        ProductNameText.text = productName;
        ProductID = productID;

        // The phone number is pre-filled only when the stored login data has a non-empty one;
        // otherwise the field keeps its previous text.
        var old = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        if (old != null && !string.IsNullOrEmpty(old.PhoneNumber))
        {
            PhoneNumberField.text = old.PhoneNumber;
        }
        
    }

    private bool Validateion
    {
        get
        {
            // Entries shorter than two characters are rejected before the ZFTools phone check.
            if (PhoneNumberField.text.Length < 2)
                return false;

            return ZFTools.ValidateionPhone(PhoneNumberField.text);
        }
    }
    private void OnCheckPhoneNumber(string value)
    {
        if (!Validateion)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("亲输入正确的手机号", 1.5f);
        }
    }
    public void Close()
    {
        // An active panel closes with its animation, and an inactive one is just deactivated; the
        // fields are reset right away in both cases.
        if (gameObject.activeSelf)
            transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        else
            gameObject.SetActive(false);
        BrandNameText.text="";
        ProductNameText.text = "";
        ProductID = 0;
    }
}
