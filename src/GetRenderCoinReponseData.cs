/*
 * Response extending defaultData whose Result is a single render-coin amount stored as a double.
 */
using UnityEngine;

public class GetRenderCoinReponseData : defaultData
{
    public double Result { get; set; }    
}
