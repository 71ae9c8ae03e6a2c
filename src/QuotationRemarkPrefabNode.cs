/*
 * UI row holding one remark input field and its delete button.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuotationRemarkPrefabNode : MonoBehaviour
{
    public InputField Fieild;
    public Button DeleteBtn;
}
