// Stands in for NGUI's UILabel: a widget's text and font size (drawing is plain).
public class UILabel : UIWidget
{
    public string text { get; set; } = "";

    public int fontSize { get; set; } = 16;
}
