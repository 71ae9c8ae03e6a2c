/*
 * Landing panel whose register and login buttons, found by path under "Bttom", each close it and
 * open the register or sign-in panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : UIView
{
    Button registerBtn;
    Button LoginBtn;

    public override void Init()
    {
        registerBtn = transform.Find("Bttom/RegisterBtn").GetComponent<Button>();
        registerBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<RegisterPanel>().Open();
        });

        LoginBtn = transform.Find("Bttom/LoginBtn").GetComponent<Button>();
        LoginBtn.onClick.AddListener(() =>
        {
            Close();

            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        });

    }
}
