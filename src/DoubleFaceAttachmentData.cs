using UnityEngine;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Links a scene object to the door or window it draws.
/// </summary>
public class DoubleFaceAttachmentData : MonoBehaviour
{
    [HideInInspector]
    public DoubleFaceAttachment myDoubleFaceAttachment;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
