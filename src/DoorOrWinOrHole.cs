/// <summary>
/// Kinds of wall openings, numbered as FurnitureInfo3D.myType.
/// </summary>
public static class DoorOrWinOrHole
{
    public const int Door = 1;
    public const int Window = 2;
    public const int Hole = 3;
}
