/*
 * Shows BtnPar and hides SelectIcon while the pointer is over this node. When the pointer leaves,
 * BtnPar is hidden again, and SelectIcon comes back only if Toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class CusRenderlightNode : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    public Text Text;
    public Toggle Toggle;
    public GameObject BtnPar;
    public GameObject SelectIcon;
    public Button EditBtn, CopyBtn, DeleteBtn;

    [HideInInspector]
    public RenderLightPackage renderlighType;


    public void OnPointerEnter(PointerEventData eventData)
    {
        SelectIcon.SetActive(false);
        BtnPar.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        BtnPar.SetActive(false);
        if (Toggle.isOn)
        {
            SelectIcon.SetActive(true);
        }
    }
}
