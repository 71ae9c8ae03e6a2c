/*
 * Request body listing render image IDs whose valid resolutions are wanted, together with
 * customer, client and device types.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetValidResolutionForRenderIDRequestData 
{
    public int CustomerID { get; set; }         //客户ID
    public int ClientOSType { get; set; }       //客户端类型
    public int DeviceType { get; set; }         //发送设备类型
    public List<int> RenderIDs { get; set; }    //渲染图ID
}
