/// <summary>
/// A wall-hung product recorded when a wall drag begins: which side of the wall it is on and its
/// distances from the wall's begin point and from the wall.
/// </summary>
public class DragBeginWallProDto
{
    public RoomProductDto roomPro;
    public bool inWallMeshARoom;
    public float marginBP;
    public float marginWall;
}
