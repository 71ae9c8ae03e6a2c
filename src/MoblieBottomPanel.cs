/*
 * Bottom-panel component whose Awake, Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoblieBottomPanel : MonoBehaviour
{
    void Awake() {
    }

    void Start() {

    }

    void Update() {
    }
}
