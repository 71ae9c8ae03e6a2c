/*
 * Hover tilt. On enter, rect rotates over 0.3 seconds to this object's current local angles plus
 * the three offsets; on exit, it rotates back to zero rotation whatever its starting angle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RotationAnimiEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform rect;

    public float angleX,angleY,angleZ;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Quaternion target = Quaternion.Euler(transform.localEulerAngles + new Vector3(angleX, angleY, angleZ));
        rect.DOLocalRotateQuaternion(target, 0.3f);

    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Quaternion target = Quaternion.Euler(Vector3.zero);
        rect.DOLocalRotateQuaternion(target, 0.3f);
    }
}
