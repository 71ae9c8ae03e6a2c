using UnityEngine;

/// <summary>
/// A door or window block found in an imported CAD drawing: its block object, kind, midpoint on
/// the wall and opening length, used to place the catalogue door or window.
/// </summary>
public class CreateDoorWinDto
{
    public string guid;
    public GameObject doorWinGObj;
    public CAD_DoorWinHoleType type;
    public Vector2 point;
    public float length;
}
