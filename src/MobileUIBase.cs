/*
 * Base for mobile panels: Open and Close only toggle the game object, and Init and Update are
 * empty hooks to override.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileUIBase : MonoBehaviour
{
    public virtual void Init() { }
    public virtual void Update() { }
    public virtual void Open() { gameObject.SetActive(true); }
    public virtual void Close() { gameObject.SetActive(false); }
    // The registered panel of type T, as MobileUIManager.GetWindow.
    public static T GetWindow<T>() where T : MobileUIBase { return MobileUIManager.GetWindow<T>(); }
}
