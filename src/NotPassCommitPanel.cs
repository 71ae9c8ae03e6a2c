/*
 * Shows a rejection dialog that requires a reason. Instance creates the panel from the
 * "PC/3D/NotPassCommit" resource on first use and keeps it across scene loads. Awake finds the
 * input field and the two buttons under "Alert". Open clears the input and rebinds both buttons to
 * the given callback: confirming passes (true, text) only when the text is not empty. Cancelling
 * passes (false, null). Either choice then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotPassCommitPanel : MonoBehaviour
{
    private static NotPassCommitPanel instance;
    private InputField inputField;
    private Button sureBtn;
    private Button cancelBtn;



    //读取面板
    public static NotPassCommitPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/NotPassCommit")).GetComponent<NotPassCommitPanel>();
                // The component is passed here, but Unity keeps its whole root GameObject, so the
                // dialog survives scene changes.
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    private void Awake()
    {
        inputField = transform.Find("Alert/InputField").GetComponent<InputField>();
        sureBtn = transform.Find("Alert/SureBtn").GetComponent<Button>();
        cancelBtn = transform.Find("Alert/Cancelbtn").GetComponent<Button>();

    }


    /// <summary>
    /// 显示面板
    /// </summary>
    public void Open(System.Action<bool, string> callback)
    {
        inputField.text = null;
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasScaler>().scaleFactor = 1;
        // Removing old listeners ensures only the callback from the latest Open call runs.
        sureBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
        sureBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(inputField.text))
            {
                // An empty reason shows a tip, leaves the dialog open and never calls the
                // callback.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入否决原因", 2.5f);
            }
            else
            {
                callback(true, inputField.text);
                Close();
            }
        });

        cancelBtn.onClick.AddListener(() =>
        {
            callback(false, null);
            Close();
        });
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

}
