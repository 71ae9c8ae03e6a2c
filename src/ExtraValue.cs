/*
 * Pairs an extra-config ID with its values; GetProductsRequestData sends these as search filters.
 */
using UnityEngine;


public class ExtraValue
{    
    public string[] Values;    
    public int ExtraConfID;
}
