/*
 * Request body that removes a favorite, identified by object ID, object type and customer ID.
 */
using UnityEngine;

public class DelFavoriteRequestData
{
    public int objectID { get; set; }
    public int objectType { get; set; }
    public int customerID { get; set; }
} 
