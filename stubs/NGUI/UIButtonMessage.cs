// Stands in for NGUI's UIButtonMessage: when UICamera reports a click on its GameObject, sends functionName to target
// with the clicked GameObject.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;

    public string functionName;

    void OnClick()
    {
        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
