// Stands in for NGUI's UITexture: a widget showing a texture, or the uvRect part of it (drawing is plain).
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }

    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}
