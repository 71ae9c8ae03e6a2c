// Stands in for FingerGestures' TBOrbit camera (with this program's added fields): the camera orbits target at a
// distance, yaw and pitch. A drag (OnDrag) turns it while isrotate is set, a pinch (OnPinch) zooms and a two-finger
// drag (OnTwoFingerDrag) pans. Each LateUpdate eases (smoothMotion) or jumps toward the ideal values and places the
// camera. The Ideal* properties clamp to the distance and pitch limits; the ideal* fields take a value as given.
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    const float MinDistance = 1f;
    const float MaxPitch = 80f;
    const float DegreesPerPixel = 0.2f;
    const float ZoomPerPixel = 0.02f;
    const float PanPerPixel = 0.01f;
    const float SmoothSpeed = 4f;

    public Transform target;
    public float maxDistance = 30f;
    public float minPitch = -20f;
    public bool smoothMotion = true;
    public bool isrotate = true;
    public bool isInRenderImage;
    public bool onDragCamera;
    public bool onKeyDragCamera;
    public float RenderImageMaxHeight;
    public float idealDistance = 10f;
    public float idealYaw;
    public float idealPitch;

    float distance;
    float yaw;
    float pitch;
    Vector3 panOffset;
    Vector3 idealPanOffset;

    public float IdealDistance
    {
        get { return idealDistance; }
        set { idealDistance = Mathf.Clamp(value, MinDistance, maxDistance); }
    }

    public float IdealYaw
    {
        get { return idealYaw; }
        set { idealYaw = value; }
    }

    public float IdealPitch
    {
        get { return idealPitch; }
        set { idealPitch = Mathf.Clamp(value, minPitch, MaxPitch); }
    }

    // The pitch the camera has now.
    public float Pitch
    {
        get { return pitch; }
    }

    // True when the last LateUpdate moved or turned the camera.
    public bool PosMoved { get; private set; }

    public void ResetPanning()
    {
        idealPanOffset = Vector3.zero;
    }

    // The camera starts at the ideal values set so far.
    void Start()
    {
        distance = idealDistance;
        yaw = idealYaw;
        pitch = idealPitch;
    }

    void OnDrag(DragGesture gesture)
    {
        onDragCamera = gesture.Phase != ContinuousGesturePhase.Ended;
        if (enabled && isrotate)
        {
            IdealYaw += gesture.DeltaMove.x * DegreesPerPixel;
            IdealPitch -= gesture.DeltaMove.y * DegreesPerPixel;
        }
    }

    void OnPinch(PinchGesture gesture)
    {
        if (enabled)
        {
            IdealDistance -= gesture.Delta * ZoomPerPixel;
        }
    }

    void OnTwoFingerDrag(DragGesture gesture)
    {
        if (enabled)
        {
            idealPanOffset -= (transform.right * gesture.DeltaMove.x + transform.up * gesture.DeltaMove.y) * PanPerPixel;
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        float t = smoothMotion ? Mathf.Clamp01(SmoothSpeed * Time.deltaTime) : 1f;
        distance = Mathf.Lerp(distance, idealDistance, t);
        yaw = Mathf.Lerp(yaw, idealYaw, t);
        pitch = Mathf.Lerp(pitch, idealPitch, t);
        panOffset = Vector3.Lerp(panOffset, idealPanOffset, t);

        Vector3 oldPosition = transform.position;
        Quaternion oldRotation = transform.rotation;
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.rotation = rotation;
        transform.position = target.position + panOffset - rotation * Vector3.forward * distance;
        PosMoved = transform.position != oldPosition || transform.rotation != oldRotation;
    }
}
