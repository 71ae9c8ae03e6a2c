/*
 * Offers the two customer identities and routes each to its follow-up panel, passing the choice
 * along. Factory goes to UltimateIdentityName and Dealer goes to UltimateIdentityAddressPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UltimateIdentityPanel : UIView
{
    private Button factoryBtn;
    private Button dealerBtn;
    public override void Init()
    {
        factoryBtn = transform.Find("Bg/FactoryBtn").GetComponent<Button>();
        dealerBtn = transform.Find("Bg/DealerBtn").GetComponent<Button>();
        factoryBtn.onClick.AddListener(delegate ()
        {
            UpdateIdentity(CustomerIdentity.Factory);
        });
        dealerBtn.onClick.AddListener(delegate ()
        {
            UpdateIdentity(CustomerIdentity.Dealer);
        });
    }
    /// <summary>
    /// Closes itself after opening the next panel. An identity with no case here only closes the
    /// panel.
    /// </summary>
    private void UpdateIdentity(CustomerIdentity type)
    {
        switch (type)
        {
            case CustomerIdentity.Factory:
                UIManger.Instance.OpenPanel<UltimateIdentityName>().Open(type);
                break;
            case CustomerIdentity.Dealer:
                UIManger.Instance.OpenPanel<UltimateIdentityAddressPanel>().Open(type);
                break;
        }
        Close();
    }
}
