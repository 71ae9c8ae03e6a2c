// Stands in for NGUI's UISprite: a widget showing the named sprite of an atlas (drawing is plain).
public class UISprite : UIWidget
{
    public UIAtlas atlas { get; set; }

    public string spriteName { get; set; }
}
