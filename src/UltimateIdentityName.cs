/*
 * Collects a name after the factory identity is chosen. Confirm first sends the identity type
 * given to Open and, only if the server accepts it, sends the name and opens the home panel; close
 * returns to the identity choice. Open focuses the input and Close clears it, so each visit starts
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UltimateIdentityName : UIView
{
    private Button closeBtn;
    private Button sureBtn;
    private InputField mInput;
    const string preFix = "BG/";
    CustomerIdentity identity;
    public override void Init()
    {
        base.Init();
        closeBtn = transform.Find("BG/closeBtn").GetComponent<Button>();
        sureBtn = transform.Find("BG/sureBtn").GetComponent<Button>();
        mInput = transform.Find("BG/nameInput").GetComponent<InputField>();
        sureBtn.onClick.AddListener(delegate ()
        {
            // An empty name is rejected locally, without any request.
            if (!string.IsNullOrEmpty(mInput.text))
            {
                // As in the address panel, a failed type or name call shows the server's
                // ErrorMessage and leaves the panel open for another try.
                PCController.pcController.personIdentityType((int)identity, new PCController.PersonIdentityType(
                    delegate (bool n, defaultAddData data)
                    {
                        if (n && data.IsOperationSuccess)
                        {
                            PCController.pcController.personIdentityName(mInput.text, new PCController.PersonIdentityTypeName(
                                delegate (bool state, defaultAddData TempData)
                                {
                                    if (state && TempData.IsOperationSuccess)
                                    {
                                        UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                                        Close();
                                    }
                                    else
                                    {
                                        ZFTools.AlertTips(TempData.ErrorMessage, 1.5f);
                                    }

                                }));
                        }
                        else
                        {
                            ZFTools.AlertTips(data.ErrorMessage, 1.5f);
                        }
                    }));
            }
            else
            {
                ZFTools.AlertTips("姓名不能为空", 1.5f);
            }
        });

        closeBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
        });
    }
    /// <summary>
    /// identity must be set here before confirm is pressed. Select puts the cursor in the name
    /// field.
    /// </summary>
    public void Open(CustomerIdentity tity)
    {
        base.Open();
        identity = tity;
        mInput.Select();
    }

    public override void Close()
    {
        mInput.text = "";
        base.Close();
    }
}
