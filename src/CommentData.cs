using UnityEngine;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Links a scene object to the Comment it shows.
/// </summary>
public class CommentData : MonoBehaviour
{
    [HideInInspector]
    public Comment myComment;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
