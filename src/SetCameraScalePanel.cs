/*
 * Binds a zoom slider and plus/minus buttons to the camera. In 2D the value goes to the room
 * drawing script; in 3D it sets the 3D camera's orthographic size and orbit distance. Slider
 * changes act only while the pointer is over the panel, and leaving the panel ends the 2D scaling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
//
// MonoBehaviour 里定义相机缩放的uislider事件
//
public class SetCameraScalePanel : UIBase, IPointerEnterHandler, IPointerExitHandler
{
    //相机Size
    private float currentValue;
    //最小
    private float minValue;
    //最大
    private float maxValue;
    public Slider slider;

    public Button BiggerBtn;  // (+)
    public Button SmallerBtn; // (-)

    /// <summary>
    /// Set by pointer enter and exit; value changes made while it is false, such as from
    /// SetInitValue, leave the camera alone.
    /// </summary>
    private bool isclick;

    public override void Init()
    {
        base.Init();
        isclick = false;
        slider.onValueChanged.AddListener((float value) =>
        {
            if (!isclick)
                return;
            if (!ShareMethods.is3D)
            {
                DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScalebegin(slider.value);

            }
            else
            {
                // Orthographic size is 20 minus the value, but at least 1: a value of 12 gives 8,
                // and a value of 19.5 gives 1.
                GlobalObject.camera3D.GetComponent<Camera>().orthographicSize = (20 - slider.value) > 1 ? (20 - slider.value) : 1;
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance = maxValue - slider.value;
            }
        });
        BiggerBtn.onClick.AddListener(() => {
            // Each press steps 0.5; the slider clamps the result to its range and raises
            // onValueChanged.
            slider.value += 0.5f;
        });
        SmallerBtn.onClick.AddListener(() => {
            slider.value -= 0.5f;
        });
    }
    //参数相机大小 最小 最大
    public void SetInitValue(float current, float min, float max)
    {
        currentValue = current;
        minValue = min;
        maxValue = max;
        // The range is set before the value, so the slider clamps it against the new min and max.
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = current;
    }


    //是否选中slider
    public void OnPointerEnter(PointerEventData eventData)
    {
        isclick = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isclick = false;
        DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScaleEnd();
    }
}
