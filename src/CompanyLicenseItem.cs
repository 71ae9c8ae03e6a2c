using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holder for one business-licence entry; every field is hidden from the Inspector and must be
/// assigned from code.
/// </summary>
public class CompanyLicenseItem : MonoBehaviour
{
    [HideInInspector]
    /// <summary>
    /// logo图
    /// </summary>
    public RawImage LogoImage;
    /// <summary>
    /// 营业执照编号
    /// </summary>
    [HideInInspector]
    public Text IDText;
    /// <summary>
    /// 营业执照名字
    /// </summary>
    [HideInInspector]
    public Text NameText;
    /// <summary>
    /// 删除
    /// </summary>
    [HideInInspector]
    public Button DeleteBtn;
}
