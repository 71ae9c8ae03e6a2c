/*
 * Shows a single modal prompt that is shared across scenes and created from a Resources prefab the
 * first time Instance is read. Open fills in the title and body and picks a layout: a
 * cancel/confirm pair when a cancel label is given, otherwise one confirm button. It then rewires
 * the buttons so each one reports true or false to the caller's callback and closes the panel.
 * Closing is handed to a UiappearAnmiEvent component on the same object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GlobalAlterPanel : MonoBehaviour
{
    private static GlobalAlterPanel instance;

    public static GlobalAlterPanel Instance
    {
        get
        {
            // Unity's overloaded == also reports a destroyed object as null, so a fresh copy is
            // instantiated after the old one is destroyed.
            if (instance == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>("PC/3D/GlobalAlterPanel"));
                instance = go.GetComponent<GlobalAlterPanel>();
                // Keeps the panel alive across scene loads, so later reads of Instance reuse it
                // instead of loading the prefab again.
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }

    public Text TitleText;
    public Text contentText;
    public Button sureBtn;
    public Button canBtn;
    public Button oneSureBtn;

    string content;
    public string Content
    {
        private set
        {
            contentText.text = value;
            // Rebuilds the parent's layout in the same frame so its size matches the new text
            // before the panel is drawn.
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentText.transform.parent.GetComponent<RectTransform> ());
        }
        get
        {
            return content;
        }
    }

    string title;
    public string Title
    {
        private set
        {
            TitleText.text = value;
        }
        get
        {
            return title;
        }
    }

    private void Awake()
    {
    }

    public void Open(string ContentValue, string cancleBtnTitle, string sureBtnTitle, string TitleValue, Action<bool> callback)
    {
        contentText.alignment = TextAnchor.MiddleCenter;
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasScaler>().scaleFactor = 1.0f;
        Content = ContentValue;
        // A null or empty title falls back to a localized default looked up by key through
        // MultilingualController.
        Title = string.IsNullOrEmpty(TitleValue) ? MultilingualController.getMultilingualByKey("提 示") : TitleValue;

        // Listeners from an earlier Open are cleared first; without this, one click would also
        // fire every previous caller's callback.
        sureBtn.onClick.RemoveAllListeners();
        canBtn.onClick.RemoveAllListeners();
        oneSureBtn.onClick.RemoveAllListeners();
        // The cancel label alone selects the layout. For example, ("Delete?", "No", "Yes", null,
        // cb) shows the pair, while an empty cancel label shows only oneSureBtn.
        if (!string.IsNullOrEmpty(cancleBtnTitle))
        {
            canBtn.gameObject.SetActive(true);
            sureBtn.gameObject.SetActive(true);
            oneSureBtn.gameObject.SetActive(false);
            canBtn.GetComponentInChildren<Text>().text = cancleBtnTitle;
            sureBtn.GetComponentInChildren<Text>().text = sureBtnTitle;
        }
        else
        {
            canBtn.gameObject.SetActive(false);
            sureBtn.gameObject.SetActive(false);
            oneSureBtn.gameObject.SetActive(true);
            oneSureBtn.GetComponentInChildren<Text>().text = string.IsNullOrEmpty(sureBtnTitle) ? MultilingualController.getMultilingualByKey("确定") : sureBtnTitle;
            // Longer labels get a wider button. "OK" gives a width of 150, while any label over
            // five characters, such as "Continue", gives 250.
            if (!string.IsNullOrEmpty(sureBtnTitle) && sureBtnTitle.Length > 5)
            {
                oneSureBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, 56f);
            }
            else
            {
                oneSureBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 56f);
            }
        }
        // All three buttons get listeners even when hidden. A null callback is allowed, and the
        // panel still closes.
        sureBtn.onClick.AddListener(() =>
        {
            callback?.Invoke(true);
            Close();
        });
        canBtn.onClick.AddListener(() =>
        {
            callback?.Invoke(false);
            Close();
        });
        oneSureBtn.onClick.AddListener(() =>
        {
            callback?.Invoke(true);
            Close();
        });
    }

    public void Close()
    {
        // Called after the callback has run, so a callback that opens the panel again is followed
        // by this close animation.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
