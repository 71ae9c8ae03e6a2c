/*
 * Lets the user adjust field of view, near clip and distance for the cloud perspective camera.
 * Each slider sends "index_value" to fnSetCloudPerspective using index 0, 1 or 2, and reset sends
 * "3_0". Open removes the listeners, syncs the sliders to the camera and then re-attaches them, so
 * the sync itself sends nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSettingPanel : UIBase
{
    public Text fovText;
    public Text clipText;
    public Text disText;
    public Slider fovSlider;
    public Slider clipSlider;
    public Slider disSlider;
    public Button resetBtn;

    private float fov = 60;
    private float clip = 0.3f;
    private float dis = 1.4f;

    public override void Init()
    {
        resetBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnSetCloudPerspective(string.Format("{0}_{1}", 3, 0));
            ResetValue();
        });
        ResetValue();
    }

    public override void Open(string str)
    {
        base.Open(str);
        fovSlider.onValueChanged.RemoveAllListeners();
        clipSlider.onValueChanged.RemoveAllListeners();
        disSlider.onValueChanged.RemoveAllListeners();
        // Camera field of view is scaled by 4/3, so 45 shows as 60 on the slider.
        fovSlider.value = GlobalObject.camera3D.fieldOfView * (4.0f / 3);
        // The minimum is lowered before the value is set so that near-clip values down to 0.1 are
        // not clamped.
        clipSlider.minValue = 0.1f;
        clipSlider.value = GlobalObject.camera3D.nearClipPlane;
        disSlider.value = GlobalObject.camera3D.gameObject.transform.localPosition.y;
        fovSlider.onValueChanged.AddListener((value) =>
        {
            string tempValue = string.Format("{0}_{1}", 0, value);
            CSencesController.Instance.fnSetCloudPerspective(tempValue);
            fovText.text = string.Format("{0:F0}°", value);
        });

        clipSlider.onValueChanged.AddListener((value) =>
        {
            string tempValue = string.Format("{0}_{1}", 1, value);
            CSencesController.Instance.fnSetCloudPerspective(tempValue);
            clipText.text = string.Format("{0:F1}m", value);
        });

        disSlider.onValueChanged.AddListener((value) =>
        {
            string tempValue = string.Format("{0}_{1}", 2, value);
            CSencesController.Instance.fnSetCloudPerspective(tempValue);
            disText.text = string.Format("{0:F1}m", value);
        });
    }

    /// <summary>
    /// Once Open has attached listeners, each assignment also sends its value to the camera.
    /// </summary>
    private void ResetValue()
    {
        fovSlider.value = fov;
        clipSlider.value = clip;
        disSlider.value = dis;
    }
}
