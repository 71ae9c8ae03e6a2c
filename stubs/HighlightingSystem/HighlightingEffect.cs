// Stands in for the Highlighting System's HighlightingEffect, the camera image effect that draws the glow of
// highlighted objects; it only holds its setting (drawing is plain).
using UnityEngine;

public class HighlightingEffect : MonoBehaviour
{
    public float blurIntensity = 0.3f;
}
