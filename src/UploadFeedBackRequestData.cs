/*
 * Request body that sends feedback text with a numeric type and a user ID.
 */
using UnityEngine;

public class UploadFeedBackRequestData 
{
    public string  Content { get; set; }

    public int  Type { get; set; }

    public int UserID{ get; set; }
}
