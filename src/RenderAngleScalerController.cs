/*
 * Turns a round UI dial into a control for the orbit camera or for GlobalObject.taiYang, with the
 * mode chosen by type. A press or drag snaps Hander to the dial's rim. setPos then turns that
 * point into an angle and writes it to TBOrbit's IdealYaw or IdealPitch, or moves taiYang around
 * or above the clicked room's center. In the other direction, FixedUpdate and
 * setHanderPositionBySun place Hander from the camera or from the room's saved sunDto. For types 2
 * and 3, OnEnable must run first, because it caches the room center and default distance that
 * setPos reads.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RenderAngleScalerController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    /// <summary>
    /// Mode selector: 0 drives camera yaw, 1 drives camera pitch, 2 drives the horizontal direction
    /// of taiYang around the room, and 3 drives how high taiYang sits above it.
    /// </summary>
    public int type = 0;
    /// <summary>
    /// When set, FixedUpdate keeps Hander in step with the camera. openAutoSet turns on the flag
    /// that matches type, and a drag turns both off.
    /// </summary>
    bool autoSetIdealYaw = false;
    bool autoSetIdealPitch = false;

    private Vector2 roomCenterV2 = Vector2.zero;
    private Vector2 sunDefV2 = Vector2.zero;
    private Vector2 curSunV2 = Vector2.zero;
    private RoomDto curRoom = null;
    private float curRoomMaxRadius = 0;
    private float sunDefDistance = 0;

    [SerializeField]
    private RectTransform m_Hander;
    public RectTransform Hander
    {
        get { return m_Hander; }
        set { m_Hander = value; }
    }


    float _Radius;
    /// <summary>
    /// Half the width of rectTransform, so a 200-wide dial gives 100; without rectTransform it is
    /// 1.
    /// </summary>
    public float Radius
    {
        get
        {
            if (rectTransform)
            {
                return rectTransform.rect.width / 2;
            }
            return 1;
        }
        set
        {
            _Radius = value;
        }
    }

    public RectTransform rectTransform;
    public Canvas canvas;

    public Vector2 lastPos;

    public GameObject cameraImage;
    public GameObject fovImage;

    //手动拖拽
    public void Drag(PointerEventData eventData)
    {
        setPos(eventData);
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Mirrors the camera onto the dial every physics step while auto-sync is on. For pitch, this
    /// happens only while RenderImagePanel's orbit camera reports onDragCamera.
    /// </summary>
    public void FixedUpdate()
    {
        if (type == 0)
        {
            if (autoSetIdealYaw)
            {
                setHanderPositionByIdealYaw();
            }
        }
        else if (type == 1)
        {
            if (autoSetIdealPitch)
            {

                if (UIBaseManger.GetWindow<RenderImagePanel>() != null &&
                    UIBaseManger.GetWindow<RenderImagePanel>().Camera3dTBorbit != null &&
                    UIBaseManger.GetWindow<RenderImagePanel>().Camera3dTBorbit.onDragCamera)
                {
                    setHanderPositionByIdealPitch();
                }
            }
        }
    }
    /// <summary>
    /// For types 2 and 3, caches the room before Hander is placed. If the GUID finds no room,
    /// curRoom becomes null, and the sunDto writes in OnEndDrag and OnPointerDown are skipped.
    /// </summary>
    private void OnEnable()
    {
        if (type == 2||type==3)
        {
            if (ShareMethods.shareMethods != null)
            {
                if ((curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID)) != null)
                {
                    roomCenterV2 = ShareMethods.GetRoomCenter(curRoom, out curRoomMaxRadius);
                    // Takes the room radius back to scene units and rounds it up to the next
                    // multiple of 15 above it. For example, 20 gives 30, and exactly 30 gives 45.
                    sunDefDistance = ((int)(curRoomMaxRadius / ShareMethods.exceptNum / 15f) + 1) * 15;
                    sunDefV2 = new Vector2(roomCenterV2.x + sunDefDistance * ShareMethods.exceptNum, roomCenterV2.y);
                    curSunV2 = new Vector2(GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum);
                }
            }
        }
        // Auto-sync is switched on first. Hander is then placed from the saved sunDto (types 2 and
        // 3 only), and for type 1 it is placed again from the current pitch.
        openAutoSet();
        setHanderPositionBySun();
        if (type == 1)
        {
            setHanderPositionByIdealPitch();
        }
    }

    private void OnDisable()
    {
        closeAutoSet();
    }

    void openAutoSet()
    {
        if (type == 0)
        {
            autoSetIdealYaw = true;
            autoSetIdealPitch = false;
        }
        else if (type == 1)
        {
            autoSetIdealYaw = false;
            autoSetIdealPitch = true;
        }
    }
    void closeAutoSet()
    {
        autoSetIdealYaw = false;
        autoSetIdealPitch = false;
    }

    /// <summary>
    /// Stops FixedUpdate from moving Hander back during the drag, and turns off TBOrbit smoothing
    /// until OnEndDrag restores it.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        closeAutoSet();
        GlobalObject.camera3D.GetComponent<TBOrbit>().smoothMotion = false;
    }
    public void OnDrag(PointerEventData eventData)
    {
        Drag(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {

        GlobalObject.camera3D.GetComponent<TBOrbit>().smoothMotion = true;

        openAutoSet();
        // Saves taiYang's final position to the room's sunDto. x and z are stored as an "x_z"
        // string scaled by exceptNum. Height is stored as marginFloor with furnitureScale applied,
        // which is the form that setHanderPositionBySun reads back for type 3.
        if (type == 2||type==3)
        {
            if (curRoom != null)
            {
                if (curRoom.sunDto != null)
                {
                    curRoom.sunDto.coordinate = (GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                    curRoom.sunDto.marginFloor = GlobalObject.taiYang.transform.localPosition.y * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                }
            }
        }
    }
    /// <summary>
    /// A single press also moves the dial, so the sunDto is written here as well, not only at drag
    /// end.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Drag(eventData);
        if (type == 2||type==3)
        {
            if (curRoom != null && curRoom.sunDto != null)
            {
                curRoom.sunDto.coordinate = (GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                curRoom.sunDto.marginFloor = GlobalObject.taiYang.transform.localPosition.y * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            }
        }
    }

    //控制Hander手柄位置
    public void setPos(PointerEventData eventData)
    {
        if (Hander)
        {
            Vector2 p;

            //安装ugui的功能，让父参照系包裹着子画面的参照系
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, canvas.worldCamera, out p);

            // Pushes the pointer onto the rim: the direction from anchoredPosition is scaled to
            // Radius, so a press inside or outside the circle lands on the edge. A press exactly
            // on the center gives a zero direction and leaves p there.
            p = rectTransform.anchoredPosition + Vector2.Scale((p - rectTransform.anchoredPosition).normalized, new Vector2(Radius, Radius));

            // The integer-truncated angle of the rim point; every mode below is driven by it.
            int angle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(rectTransform.localPosition, p);

            // An out-of-range angle returns before Hander moves, so nothing is applied. Type 1
            // accepts 180 and up, and type 3 accepts only 275 to 365.
            if(type == 1)
            {
                if (angle < 180)
                {
                    return;
                }
            }
            else if(type == 3)
            {
                if (angle < 275 || angle > 365)
                {
                    return;
                }
            }

            Hander.anchoredPosition = p;

            lastPos = p;
            if (type == 0)
            {
                // Yaw is 270 minus the dial angle, so angle 90 gives yaw 180.
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = (270 - (float)angle);
                setUIAngleAndFovByIdealYaw();
            }
            else if (type == 1)
            {
                // Pitch is the dial angle minus 270, so 300 gives 30.
                setHanderPositionByIdealPitchAngle(angle - 270, false);
            }
            else if (type == 2)
            {
                if (curRoom != null)
                {
                    if (curRoom.sunDto != null)
                    {
                        Vector2 currSunV2 = new Vector2(GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum);
                        // Keeps taiYang's current horizontal distance from the center. pointSun
                        // lies that far along +x and is turned about the center by angle plus 180.
                        // Height stays as it was, and the result is divided by exceptNum back into
                        // scene units.
                        Vector2 pointSun = new Vector2(roomCenterV2.x + Vector2.Distance(currSunV2, roomCenterV2), roomCenterV2.y);
                        Vector2 sunPos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(roomCenterV2, pointSun, angle + 180);
                        GlobalObject.taiYang.transform.localPosition = new Vector3(sunPos.x / ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.y, sunPos.y / ShareMethods.exceptNum);
                        // Mirrors Hander onto RenderImagePanel's CameraCtrl.Sun.
                        UIBaseManger.GetWindow<RenderImagePanel>().CameraCtrl.Sun.localPosition = Hander.localPosition;
                    }
                }
            }
            else if(type==3)
            {
                Vector2 currSunV2 = new Vector2(GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum);

                // Measures taiYang's angle about the center relative to sunDefV2, and adjusts it
                // differently depending on which side of the center its second coordinate falls.
                // It then rebuilds the horizontal point by turning sunDefV2 about the center by
                // that angle plus 180.
                float firstAngle = DrawRoomScript.drawRoomScript.shareMathD.Angle(roomCenterV2, sunDefV2, currSunV2);
                if ((currSunV2 - roomCenterV2).y < 0)
                {
                    firstAngle = 180 - firstAngle;
                }
                else
                {
                    firstAngle += 180;
                }

                currSunV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(roomCenterV2, sunDefV2, firstAngle + 180);
                Vector3 centerP = new Vector3(roomCenterV2.x, 0, roomCenterV2.y);
                Vector3 curSunP = new Vector3(currSunV2.x, 0, currSunV2.y);
                Vector3 toSunP = new Vector3(roomCenterV2.x, Vector2.Distance(roomCenterV2, currSunV2), roomCenterV2.y);
                float percent = 0;

                // Maps the dial angle to height. 360 gives 0, which stays on the ground point. 270
                // gives 1, which is straight above the center at a height equal to the horizontal
                // distance. 315 gives 0.5. MoveTowards follows the straight line between these two
                // points, not an arc.
                percent = (360 - angle) / 90.0f;
                Vector3 newSunP = Vector3.MoveTowards(curSunP, toSunP, Vector3.Distance(curSunP, toSunP) * percent);
                GlobalObject.taiYang.transform.localPosition = newSunP / ShareMethods.exceptNum;
            }
        }
    }

    /// <summary>
    /// 根据相机的yaw值设定圈的位置
    /// </summary>
    public void setHanderPositionByIdealYaw()
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null)
        {
            // Uses 360 minus yaw as the dial angle, and places Hander by turning a fixed reference
            // point by that angle.
            int angle = (int)(360 - GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw);
            Vector2 p = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(-0.4f, 0f), new Vector2(-1.2f, 50f), angle);

            Hander.localPosition = p;
            setUIAngleAndFovByIdealYaw();
        }
    }

    void setUIAngleAndFovByIdealYaw()
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null)
        {
            int angle = (int)(360 - GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw);

            // The handle and camera image turn by the angle. The fov wedge turns a further half of
            // the slider's fov, using integer division (45 gives 22). It is filled to fov/360 of a
            // circle, so 60 fills one sixth.
            Hander.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

            int fov = (int)(UIBaseManger.GetWindow<RenderImagePanel>().CameraFovSlider.value);

            if (cameraImage != null)
            {
                cameraImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            if (fovImage != null)
            {
                fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + fov / 2));
                fovImage.GetComponent<Image>().fillAmount = fov / 360.0f;
            }
        }
    }

    /// <summary>
    /// Sets IdealPitch directly. With isInput true, which is the default, Hander is also moved to
    /// match; setPos passes false because it has already placed Hander.
    /// </summary>
    public void setHanderPositionByIdealPitchAngle(int angle, bool isInput = true)
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null)
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch = angle;
            if (isInput)
            {
                Vector2 p = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(0f, 0f), new Vector2(0f, 49.8f), GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch - 360);
                Hander.localPosition = p;
            }
            setUIAngleAndFovByIdealPitch();
        }
    }

    /// <summary>
    /// 根据相机的pitch值设定圈的位置
    /// </summary>
    private void setHanderPositionByIdealPitch()
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null)
        {
            Vector2 p = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(0f, 0f), new Vector2(0f, 49.8f), GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch - 360);
            Hander.localPosition = p;
            setUIAngleAndFovByIdealPitch();
        }
    }

    void setUIAngleAndFovByIdealPitch()
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null)
        {
            // Applies the same rotation and fov wedge as the yaw version, but takes the angle from
            // IdealPitch directly and also writes it into CameraAngleInput.
            int angle = (int)(GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch);

            Hander.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            int fov = (int)(UIBaseManger.GetWindow<RenderImagePanel>().CameraFovSlider.value);
            if (cameraImage != null)
            {
                cameraImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            if (fovImage != null)
            {
                fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + fov / 2));
                fovImage.GetComponent<Image>().fillAmount = fov / 360.0f;
            }
            UIBaseManger.GetWindow<RenderImagePanel>().CameraAngleInput.text = angle.ToString();
        }
    }

    /// <summary>
    /// Places Hander from the room's saved sunDto rather than from taiYang. It looks the room up
    /// again, so it does not depend on OnEnable's cache. Types 0 and 1 do nothing here, and a
    /// missing room or sunDto, or a coordinate without an underscore, leaves Hander where it is.
    /// </summary>
    public void setHanderPositionBySun()
    {
        if (ShareMethods.shareMethods == null)
        {
            return;
        }
        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (curRoom != null)
        {
            if (curRoom.sunDto != null)
            {
                if (!string.IsNullOrEmpty(curRoom.sunDto.coordinate))
                {
                    if (curRoom.sunDto.coordinate.Split('_').Length >= 2)
                    {
                        float maxRadius = 0;
                        Vector2 center = ShareMethods.GetRoomCenter(curRoom, out maxRadius);
                        float toSunDistanceX = float.Parse(curRoom.sunDto.coordinate.Split('_')[0]);
                        float toSunDistanceZ = float.Parse(curRoom.sunDto.coordinate.Split('_')[1]);
                        if (type == 2)
                        {
                            int temp = 0;
                            Vector2 tempp;
                            // Takes the angle from the room center to the stored point and applies
                            // it to a fixed reference point on the dial. The result is copied to
                            // CameraCtrl.Sun when the panel and marker exist.
                            temp = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(center, new Vector2(toSunDistanceX, toSunDistanceZ));
                            tempp = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(0f, 0f), new Vector2(-92.2f, 0), temp);
                            Hander.localPosition = tempp;
                            if (UIBaseManger.GetWindow<RenderImagePanel>() != null &&
                                UIBaseManger.GetWindow<RenderImagePanel>().CameraCtrl != null &&
                                UIBaseManger.GetWindow<RenderImagePanel>().CameraCtrl.Sun != null)
                            {
                                UIBaseManger.GetWindow<RenderImagePanel>().CameraCtrl.Sun.localPosition = Hander.localPosition;
                            }
                        }
                        else if (type == 3)
                        {
                            // The stored floor height is converted back to scene units and divided
                            // by the default sun distance, giving a height rate. It is 1 when the
                            // sun is that far up.
                            float defDistance = ((int)(maxRadius / ShareMethods.exceptNum / 15f) + 1) * 15;
                            float angleRate = ((float)curRoom.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale) / defDistance;
                            // Maps the height rate onto a quarter circle: rate 0 gives (-Radius,
                            // 0), rate 1 gives (0, Radius), and 0.5 gives (-Radius/2, Radius/2).
                            // The angle of that point then places Hander on a fixed reference
                            // ring.
                            Vector2 tempp = new Vector2(-(Radius * (1 - angleRate)), Radius * angleRate);

                            int temp = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(0, 0), tempp);

                            Debug.Log("angle = " + temp);

                            tempp = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector2(0, 0), new Vector2(-188.29f, 0), temp);

                            Hander.localPosition = tempp;
                        }
                    }
                }
            }
        }
    }
}
