/*
 * Contract for objects that resize to minimum or maximum and toggle visibility.
 */
using UnityEngine;

public interface IResizeObject
{
    GameObject gameObject { get; }
    void SetSetWidth();
    void ToMin();
    void ToMax();
    void HideOrShow();
}
