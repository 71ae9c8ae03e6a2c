using UnityEngine;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Keeps a WallMark on the scene object. It is hidden in the inspector, so it is set from code.
/// </summary>
public class WallMarkData : MonoBehaviour 
{
    [HideInInspector]
    public WallMark myWallMark;
    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
