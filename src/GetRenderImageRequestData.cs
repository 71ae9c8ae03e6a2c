/*
 * Request body that pages a user's render images, by user ID and client ID.
 */
using UnityEngine;

public class GetRenderImageRequestData 
{
    public int UserID { get; set; }
    public int ClientID { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
}
