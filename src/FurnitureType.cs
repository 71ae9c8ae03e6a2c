/// <summary>
/// FurnitureInfo3D.myType values: 0 product, 1 door, 2 window, 3 hole.
/// </summary>
public static class FurnitureType
{
    public const int common = 0;
    public const int door = 1;
    public const int DoorType = 1;
    public const int WindowType = 2;
    public const int HoleType = 3;
}
