/*
 * Keeps one persistent cancel panel: the first instance becomes Instance and later copies destroy
 * themselves. Start hides it and keeps it across scene loads. Open shows a button that calls
 * fnCancelAiRoom and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiRoomCancelPanel : MonoBehaviour
{
    public Button cancelBtn;

    public static AiRoomCancelPanel Instance;

    private void OnEnable()
    {
        CheckInit();
    }

    private void Awake()
    {
        CheckInit();
    }

    private void Start()
    {
        Close();
        DontDestroyOnLoad(gameObject);
    }

    private void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Open()
    {
        cancelBtn.gameObject.SetActive(true);
        // Listeners are cleared first, so repeated Open calls leave a single cancel handler on the
        // button.
        cancelBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCancelAiRoom();
            Close();
        });

        gameObject.SetActive(true);
    }

    public void Close()
    {
        cancelBtn.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
