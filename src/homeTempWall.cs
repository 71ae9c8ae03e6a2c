/*
 * Holds a wall segment as two copied plan points and gives each instance a new GUID string when
 * constructed.
 */
using UnityEngine;

public class homeTempWall
{
    public string GUID { get; set; }
    public Vector2 p1 { get; set; }
    public Vector2 p2 { get; set; }
    public homeTempWall(Vector2 p1V2, Vector2 p2V2)
    {
        p1 = new Vector2(p1V2.x, p1V2.y);
        p2 = new Vector2(p2V2.x, p2V2.y);
        GUID = System.Guid.NewGuid().ToString();
    }
}
