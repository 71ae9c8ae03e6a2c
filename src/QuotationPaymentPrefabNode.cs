/*
 * UI row for one bank payment entry: five input fields, a delete button, and a check that sorts
 * the row into empty, complete or partial.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuotationPaymentPrefabNode : MonoBehaviour
{
    public InputField NameFieild, BankFieild, AddressFieild, CardFieild, RemarkFieild;
    public Button DeleteBtn;
    //有一个没填就不能保存
    public int CheckCanSave()
    {
        // Returns 0 when all five fields are empty, 1 when name, bank, address and card are filled
        // (the remark may stay empty), and 2 otherwise; for example, only the card filled gives 2.
        if( string.IsNullOrEmpty(NameFieild.text) && string.IsNullOrEmpty(BankFieild.text) && string.IsNullOrEmpty(AddressFieild.text) && string.IsNullOrEmpty(CardFieild.text) && string.IsNullOrEmpty(RemarkFieild.text) )
        {
            return 0;
        }
        else if(!string.IsNullOrEmpty(NameFieild.text) && !string.IsNullOrEmpty(BankFieild.text) && !string.IsNullOrEmpty(AddressFieild.text) && !string.IsNullOrEmpty(CardFieild.text))
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }
}
