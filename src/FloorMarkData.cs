using UnityEngine;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Links a scene object to the floor mark it draws.
/// </summary>
public class FloorMarkData : MonoBehaviour
{
    [HideInInspector]
    public RoomFloorMark myRoomFloorMark;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
