/*
 * Keeps this object alive across scene loads. The design button fills a fresh PlayU3DData with
 * solution ID -1, no layout data or room GUID, and the current company range, then asks for scene
 * 1. Once scene 1 loads in mobile UI mode, it starts a one-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnterDesign : MonoBehaviour
{
    public Button designBtn;

    private PlayU3DData playU3DData;
    private void Start()
    {
        // Without this, the object would be destroyed by the scene switch and OnLevelWasLoaded
        // would never see scene 1.
        DontDestroyOnLoad(gameObject);
        designBtn.onClick.AddListener(LoadToDesign);
    }

    private void LoadToDesign()
    {
        playU3DData = new PlayU3DData();
	    playU3DData.houseLayoutSolutionID = -1;
	    playU3DData.houseLayoutSolutionData = null;
	    playU3DData.ProviderVersion = 1;
	    playU3DData.RoomGUID = null;
	    playU3DData.UserCompanyRange = PCController.getCurrentRangeTypeString();
        SceneSwitchEventHandler.CallSwitchScenes(1);
    }

    private void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            if (DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                StartCoroutine(MobileLoadScene());
            }
        }
    }

    IEnumerator MobileLoadScene()
    {
        yield return new WaitForSeconds(1);
    }
}
