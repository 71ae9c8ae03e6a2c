/*
 * Requests one solution's detail by its SolutionGUID, scoped by customer, client OS and device
 * type.
 */
using UnityEngine;

public class GetHouseLayoutSolutionDetailRequestData {
    public int CustomerID { get; set; }
    public string SolutionGUID { get; set; }
    public int ClientOSType { get; set; }    //ClientOSType=1, Android
    public int DeviceType { get; set; }      //DeviceType=2, Android
}
