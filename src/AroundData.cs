/*
 * Holds a main product's length and width, plus a list of surrounding HouseProAround entries that
 * starts empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using LantaviaUnityShare;

/// <summary>
/// 造型环绕其他物体数据
/// </summary>
public class AroundData
{
    public double MainProLength { get; set; }
    public double MainProWidth { get; set; }
    public List<HouseProAround> proAroundList = new List<HouseProAround>();
}
