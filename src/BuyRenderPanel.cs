/*
 * Shows the price of whichever of four plan toggles is chosen and opens a purchase sub-panel from
 * the buy button. Each toggle, when turned on, writes its fixed amount into three labels, and both
 * Init and Open start from toggle1's amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyRenderPanel : UIView
{
    public Button closeBtn;
    public Text totalText;
    public Text totalText1;
    public Text totalText2;
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;
    public Toggle toggle4;
    public Button buyBtn;
    public GameObject panle;
    public Button closePanel;
    string tex = "￥";
    private string temp;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        toggle1.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("50");
            }
        });
        toggle2.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("300");
            }
        });
        toggle3.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("3000");
            }
        });
        toggle4.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                UpdateText("5000");
            }
        });
        buyBtn.onClick.AddListener(() =>
        {
            panle.SetActive(true);
        });
        closePanel.onClick.AddListener(() =>
        {
            panle.SetActive(false);
        });
        panle.SetActive(false);
        toggle1.onValueChanged.Invoke(true);
    }

    /// <summary>
    /// Two labels get the currency prefix and two decimals, and the third gets the bare number, so
    /// "300" gives "￥300.00", "￥300.00" and "300".
    /// </summary>
    private void UpdateText(string str)
    {
        totalText.text = tex + str + ".00";
        totalText1.text = tex + str + ".00";
        totalText2.text = str;
    }

    public override void Open()
    {
        base.Open();
        // Invoking the event directly shows the first amount without changing toggle1.isOn or the
        // other toggles.
        toggle1.onValueChanged.Invoke(true);
    }
}
