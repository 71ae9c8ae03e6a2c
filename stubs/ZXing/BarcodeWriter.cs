// Stands in for the engine build of ZXing's BarcodeWriter, whose Write gives Color32[] pixels; it hands on to the
// served ZXing.Net. It sits in the global namespace because ZXing.Net already has a ZXing.BarcodeWriter (writing
// System.Drawing bitmaps): a global class is found before a `using ZXing;` import.
using UnityEngine;
using ZXing.Rendering;

public class BarcodeWriter : ZXing.BarcodeWriter<Color32[]>
{
    public BarcodeWriter()
    {
        Renderer = new Color32Renderer();
    }
}
