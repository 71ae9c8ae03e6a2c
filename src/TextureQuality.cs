/// <summary>
/// Values of ShareMethods.curTextureQuality, compared by name.
/// </summary>
public enum TextureQuality
{
    Low,
    High,
}
