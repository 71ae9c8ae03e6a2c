/*
 * Request body that adds a favorite by customer ID, object type and object ID.
 */
using UnityEngine;

public class CustomerAddFavoriteRequestData  
{
    public int CustomerID { get; set; }
    public int Type { get; set; }
    public int ObjectID { get; set; }
}
