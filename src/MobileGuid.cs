/*
 * Runs a numbered on-screen guide made of step panels and marker points. nextStep raises stepState
 * toward 6, and reloadStepGObj shows the objects for the new step. Step 1 also puts the scene into
 * guided drawing by disabling drag and pinch on the house anchor, and steps 1, 3 and 5 set
 * SimlatePoint from a marker's screen position. MobileGuidEnd restores the recognizers and hides
 * every guide object. BGSelect reassigns BG and BG2, so it has to run before step 1 for the wider
 * backgrounds to be the ones toggled.
 */
using UnityEngine;

public class MobileGuid : MonoBehaviour
{
    public static MobileGuid mobileguid;
    public GameObject BG;
    public GameObject BGbigger;
    public GameObject BG2;
    public GameObject BG2bigger;
    public GameObject OK;
    public GameObject Congratulation;
    public GameObject QuardLine;
    public GameObject Step1;
    public GameObject Step2;
    public GameObject Step3;
    public GameObject Step4;
    public GameObject Step5;
    public GameObject Step1Point;
    public GameObject Step2Point;
    public GameObject Step4Point;

    /// <summary>
    /// Screen-space position of the current marker. Steps 1, 3 and 5 set it through camera2D, and
    /// the other steps leave it unchanged.
    /// </summary>
    public static Vector2 SimlatePoint=new Vector2(0,0);
    public static bool SelfOnTap = false;
    /// <summary>
    /// Set to true when step 1 is shown.
    /// </summary>
    public static bool IsMobileGuid = false;
    /// <summary>
    /// The value is 0 before the guide starts. nextStep raises it by one up to 6, and calls at 6
    /// change nothing.
    /// </summary>
    public static int stepState = 0;

    void Awake()
    {
        // The static reference is set in Awake, so it points to the instance that awoke most
        // recently.
        mobileguid = this;
    }

    public void BGSelect()
    {
        // Only screens wider than 16:9 swap in the larger backgrounds, stretched to the aspect
        // ratio times 1080. For 2340×1080, 2340/1080 ≈ 2.17 gives a width of 2340. At exactly 16:9
        // or narrower, the default backgrounds stay.
        if ((float)Screen.width / (float)Screen.height > 1.7777778f)
        {
            BG = BGbigger as GameObject;
            BG2 = BG2bigger as GameObject;
            BG.GetComponent<UITexture>().width = (int)((float)Screen.width / (float)Screen.height * 1080);
            BG2.GetComponent<UITexture>().width = (int)((float)Screen.width / (float)Screen.height * 1080);
        }
    }

    public void nextStep()
    {
        // The step advances and refreshes only below 6, so step 6 runs once and later calls are
        // ignored.
        if(stepState < 6)
        {
            stepState++;
            reloadStepGObj();
        }
    }
    private void reloadStepGObj()
    {
        // Each case shows its own step panel and marker and hides the other step objects, while
        // values outside 1 to 6 change nothing.
        switch (stepState)
        {
            case 1:
                // Step 1's marker is projected to the screen with camera2D to set SimlatePoint
                // before the guide objects appear.
                SimlatePoint = (Vector2)(GlobalObject.camera2D.WorldToScreenPoint(Step1Point.transform.position));
                Step1.SetActive(true);
                Step1Point.SetActive(true);
                Step2.SetActive(false);
                Step2Point.SetActive(false);
                Step3.SetActive(false);
                Step4.SetActive(false);
                Step4Point.SetActive(false);
                Step5.SetActive(false);
                BG.SetActive(true);
                QuardLine.SetActive(true);
                IsMobileGuid = true;
                // Drag and pinch on the house anchor stay disabled for the guide until
                // MobileGuidEnd turns them back on.
                GlobalObject.houseAnchor.GetComponent<DragRecognizer>().enabled = false;
                GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = false;
                DrawRoomScript.drawRoomScript.isDrawRoom = true;
                DrawRoomScript.drawRoomScript.isAddClosePoints = true;
				PanelManger.CombineInfo (1);
                break;
            case 2:
                Step1.SetActive(false);
                Step1Point.SetActive(false);
                Step2.SetActive(true);
                Step2Point.SetActive(true);
                Step3.SetActive(false);
                Step4.SetActive(false);
                Step4Point.SetActive(false);
                Step5.SetActive(false);
                break;
            case 3:
                // Step 3 takes SimlatePoint from Step2Point while hiding that marker.
                SimlatePoint = (Vector2)(GlobalObject.camera2D.WorldToScreenPoint(Step2Point.transform.position));
                Step1.SetActive(false);
                Step1Point.SetActive(false);
                Step2.SetActive(false);
                Step2Point.SetActive(false);
                Step3.SetActive(true);
                Step4.SetActive(false);
                Step4Point.SetActive(false);
                Step5.SetActive(false);
                break;
            case 4:
                Step1.SetActive(false);
                Step1Point.SetActive(false);
                Step2.SetActive(false);
                Step2Point.SetActive(false);
                Step3.SetActive(false);
                Step4.SetActive(true);
                Step4Point.SetActive(true);
                Step5.SetActive(false);
                break;
            case 5:
                // Step 5 takes SimlatePoint from Step4Point in the same way, then hides that
                // marker.
                SimlatePoint = (Vector2)(GlobalObject.camera2D.WorldToScreenPoint(Step4Point.transform.position));
                Step1.SetActive(false);
                Step1Point.SetActive(false);
                Step2.SetActive(false);
                Step2Point.SetActive(false);
                Step3.SetActive(false);
                Step4.SetActive(false);
                Step4Point.SetActive(false);
                Step5.SetActive(true);
                break;
            case 6:
                // The last step starts the fitment guide, swaps BG for BG2 and hides the guide
                // line.
                CUserInterface.fnStartFitmentGuide();
                Step1.SetActive(false);
                Step1Point.SetActive(false);
                Step2.SetActive(false);
                Step2Point.SetActive(false);
                Step3.SetActive(false);
                Step4.SetActive(false);
                Step4Point.SetActive(false);
                Step5.SetActive(false);
                BG.SetActive(false);
                BG2.SetActive(true);
                QuardLine.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void MobileGuidEnd()
    {
        // Ends the guide from any step. Drawing mode is turned off, drag and pinch on the house
        // anchor come back, and every step, background and message object is hidden. stepState and
        // SimlatePoint are left as they are.
        DrawRoomScript.drawRoomScript.isDrawRoom = false;
        GlobalObject.houseAnchor.GetComponent<DragRecognizer>().enabled = true;
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
        Step1.SetActive(false);
        Step1Point.SetActive(false);
        Step2.SetActive(false);
        Step2Point.SetActive(false);
        Step3.SetActive(false);
        Step4.SetActive(false);
        Step4Point.SetActive(false);
        Step5.SetActive(false);
        BG.SetActive(false);
        BG2.SetActive(false);
        QuardLine.SetActive(false);
        OK.SetActive(false);
        Congratulation.SetActive(false);
    }
}
