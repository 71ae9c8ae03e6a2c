// Stands in for NGUI's UIEventListener: hands the OnSelect message that UICamera sends to its GameObject on to the
// onSelect delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    public BoolDelegate onSelect;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnSelect(bool selected)
    {
        if (onSelect != null)
        {
            onSelect(gameObject, selected);
        }
    }
}
