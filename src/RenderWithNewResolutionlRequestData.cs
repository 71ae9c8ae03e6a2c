/*
 * Request body that re-renders one render image at a chosen resolution ID, for a given customer,
 * client and device.
 */
using UnityEngine;

public class RenderWithNewResolutionlRequestData 
{
    public int  CustomerID { get; set; }        //客户ID
    public int ClientOSType { get; set; }       //客户端类型
    public int DeviceType { get; set; }         //设备类型
    public int RenderID { get; set; }           //渲染图ID	                          
    public int ExportImageResolutionID { get; set; }        //渲染图尺寸ＩＤ
}
