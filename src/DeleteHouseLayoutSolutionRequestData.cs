/*
 * Request body that deletes one layout solution by customer ID, solution GUID and client OS type.
 */
using UnityEngine;

public class DeleteHouseLayoutSolutionRequestData
{
    public int CustomerID { get; set; }         //用户ID
    public string GUID { get; set; }            //方案ID
    public int ClientOSType { get; set; }       //客户端类型
}
