/// <summary>
/// Name part of a model's collision proxy child, in lower case.
/// </summary>
public static class Constance
{
    public const string FURNITURE_3D_XNT = "xnt";
}
