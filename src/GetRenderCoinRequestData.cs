/*
 * Request body that asks for a customer's render-coin amount, by customer ID and client OS type.
 */
using UnityEngine;

public class GetRenderCoinRequestData 
{
    public int CustomerID { get; set; }         //客户
    public int ClientOSType { get; set; }       //客户端类型
}
