using UnityEngine;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Links a scene object to the Beam it draws.
/// </summary>
public class BeamData : MonoBehaviour
{
    [HideInInspector]
    public Beam myBeam;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
