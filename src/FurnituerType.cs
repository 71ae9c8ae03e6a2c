/// <summary>
/// FurnitureInfo3D.myType values: 0 product, 1 door, 2 window, 3 hole.
/// </summary>
public static class FurnituerType
{
    public const int MiniModle = 0;
    public const int Hard = 1;
    public const int Window = 2;
    public const int Holes = 3;
}
