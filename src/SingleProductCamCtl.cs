/*
 * Orbits the camera around rotTarget and zooms it with the scroll wheel, for inspecting one
 * product model. Start subscribes to LateUpdate, and each frame it runs CameraRotate and then
 * CameraFOV, but only while isCanControlCam is true and rotTarget is set. CamMove frames a model
 * from its bounding size, sets the zoom limits from that size, and turns control on after 1.5 s.
 * CamMoveInitPos tweens the camera back to the origin and leaves control off, so CamMove has to
 * run again before the user can orbit.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class SingleProductCamCtl : MonoBehaviour
{
    private static SingleProductCamCtl _instance;

    [Header("相机点击UI前进和返回的速度")]
    public float cameraMoveSpeed = 400;

    public Transform cam_TF;
    public bool isCanControlCam;
    [Header("旋转的目标点：")]
    public Transform rotTarget;

    [Header("旋转速度和缩放速度：")]
    public float rotateSpeed = 5f;
    public float wheelSpeed = 5f;

    [Header("摄像机的最远距离和最近距离：")]
    public float minDist = 1;
    public float maxDist = 3;

    [Header("最大俯仰角：")]
    public float maxAngle = 90f;
    [Header("最小俯仰角：")]
    public float minAngle = -90f;

    private float mobileRotateSpeed = 1.5f;
    private float moblieWheelSpeed = 2.5f;

    /// <summary>
    /// Pitch accumulated in degrees and checked against minAngle and maxAngle; it is tracked here
    /// because the transform's own rotation is not read back.
    /// </summary>
    public float nowCamEulerX = 0f;

    private Vector2 mousePos;
    /// <summary>
    /// Smoothed mouse delta; it keeps easing toward zero after the button is released, so the orbit
    /// coasts to a stop.
    /// </summary>
    private Vector2 mouseLerpPos = Vector2.zero;

    private float wheelValue;
    /// <summary>
    /// Smoothed zoom step, carried between frames and eased toward the latest wheel input.
    /// </summary>
    private float wheelTargetValue;
    private Vector2 oldPos1;
    private Vector2 oldPos2;
    private void Start()
    {
        Debug.Log("StartStartStartStart");
        QualitySettings.shadows = ShadowQuality.All;

        // Control stays off until CamMove finishes framing the model.
        isCanControlCam = false;
        cam_TF.LookAt(rotTarget);
        nowCamEulerX = 0;

        string name = SystemInfo.graphicsDeviceName;
        // Post-processing stays enabled only on a 64-bit OS with multithreaded graphics, more than
        // one render target, more than 4096 MB of memory, and a device name with one of two vendor
        // prefixes.
        if (!(SystemInfo.operatingSystem.Contains("64") &&
            SystemInfo.graphicsMultiThreaded &&
            SystemInfo.supportedRenderTargetCount > 1 &&
            SystemInfo.systemMemorySize > 4096 &&
            (name.StartsWith("NVIDIA") || name.StartsWith("ATI "))))
        {
            cam_TF.GetComponentInChildren<PostProcessVolume>().enabled = false;
        }
        // LateUpdate moves the camera after the frame's Update work has run.
        this.LateUpdateAsObservable().Subscribe(_ =>
        {
            //这个脚本中所有使用到rotTarget的地方都是控制单品的选中物体，在3D模型没有下载完时可能会有null，需要加判断
            if (isCanControlCam == false || null == rotTarget)
            {
                return;
            }

            //旋转
            CameraRotate();

            //缩放
            CameraFOV();
        });
    }

    public IEnumerator CamMoveInitPos()
    {
        isCanControlCam = false;
        mouseLerpPos = Vector2.zero;
        nowCamEulerX = 0f;
        cam_TF.DORotate(Vector3.zero, 1);
        cam_TF.DOMove(Vector3.zero, 1);
        // The wait is 0.5 s longer than the 1 s tweens, so the tweens have finished when the
        // caller resumes.
        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Frames the largest extent of size. For example, size (2,1,3) gives max 3, a move to
    /// (0,1.5,-6), minDist 3 and maxDist 6. Only the position is tweened, not the rotation.
    /// </summary>
    public IEnumerator CamMove(Vector3 size)
    {
        Debug.Log("CamMove time =  " + ShareMethods.GetCurTime("HH:mm:ss:fff"));
        isCanControlCam = false;
        float max = 0;
        max = size.x >= size.y ? size.x : size.y;
        max = max >= size.z ? max : size.z;
        cam_TF.DOMove(new Vector3(0, size.z / 2, -max * 2), 1);
        minDist = max;
        maxDist = max * 2;
        yield return new WaitForSeconds(1.5f);
        isCanControlCam = true;
    }

    /// <summary>
    /// 相机旋转转换
    /// </summary>
    private void CameraRotate()
    {
        float rotateResult = rotateSpeed;
        mousePos.x = Input.GetAxis("Mouse X");
        mousePos.y = Input.GetAxis("Mouse Y");

        if (Input.GetMouseButton(0))
        {
            // With a factor of 5·deltaTime, each frame at 60 fps closes about 8% of the gap to the
            // raw delta.
            mouseLerpPos.x = Mathf.Lerp(mouseLerpPos.x, mousePos.x, 5f * Time.deltaTime);
            mouseLerpPos.y = Mathf.Lerp(mouseLerpPos.y, mousePos.y, 5f * Time.deltaTime);
        }
        else
        {
            mouseLerpPos.x = Mathf.Lerp(mouseLerpPos.x, 0, 5f * Time.deltaTime);
            mouseLerpPos.y = Mathf.Lerp(mouseLerpPos.y, 0, 5f * Time.deltaTime);
        }

        // Yaw turns around the world up axis through the target, by mouseLerpPos.x·rotateSpeed
        // degrees.
        cam_TF.RotateAround(rotTarget.position, Vector3.up, mouseLerpPos.x * rotateResult);

        nowCamEulerX -= mouseLerpPos.y * rotateResult;

        // A step that leaves the pitch range is undone and the vertical velocity is zeroed. For
        // example, with maxAngle 90, a pitch of 89, mouseLerpPos.y −0.4 and speed 5, the pitch
        // would reach 91, so it is reverted to 89.
        if (nowCamEulerX > maxAngle || nowCamEulerX < minAngle)
        {
            nowCamEulerX += mouseLerpPos.y * rotateResult;
            mouseLerpPos.y = 0;
        }
        else
        {
            // Steps below 0.02 are not applied, though nowCamEulerX has already counted them.
            if (Mathf.Abs(-mouseLerpPos.y * rotateResult) < 0.02f)
            {
                return;
            }
            // Only half of the tracked pitch step is applied, so the applied tilt is half of
            // nowCamEulerX's change.
            cam_TF.RotateAround(rotTarget.position, cam_TF.right, -mouseLerpPos.y * rotateResult * 0.5f);
        }
    }

    /// <summary>
    /// 缩放转换，相机视野改变
    /// </summary>
    private void CameraFOV()
    {
        float wheelResult = wheelSpeed;
        wheelValue = Input.GetAxis("Mouse ScrollWheel");
        // At a distance limit, input pushing further past it is ignored for that frame, with no
        // translate and no smoothing update.
        if (Vector3.Distance(cam_TF.position, rotTarget.position) < minDist && wheelValue > 0)
        {
        }
        else if (Vector3.Distance(cam_TF.position, rotTarget.position) > maxDist && wheelValue < 0)
        {
        }
        else
        {
            // Any wheel movement becomes a fixed ±0.1, whatever its size.
            if (wheelValue > 0) wheelValue = 0.1f;
            if (wheelValue < 0) wheelValue = -0.1f;
            if (wheelTargetValue > 0f && wheelTargetValue < 0.0000001) wheelTargetValue = 0f;
            if (wheelTargetValue < 0f && wheelTargetValue > -0.0000001) wheelTargetValue = 0f;

            // Clamping before the lerp bounds each step. At 60 fps, going from 0.01 toward 0.1
            // gives about 0.0175, and with wheelSpeed 5 that is about 0.0875 units forward.
            if (wheelTargetValue > 0.01) wheelTargetValue = 0.01f;
            if (wheelTargetValue < -0.01) wheelTargetValue = -0.01f;

            wheelTargetValue = Mathf.Lerp(wheelTargetValue, wheelValue, 5f * Time.deltaTime);
            // The move is along the camera's local forward axis.
            cam_TF.Translate(Vector3.forward * wheelTargetValue * wheelResult);
        }
    }

    /// <summary>
    /// Compares the spread of two touch points between the old and new samples. It returns true
    /// only when the spread grew; an equal spread returns false.
    /// </summary>
    private bool IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //放大手势
            return true;
        }
        return false;
    }
}
