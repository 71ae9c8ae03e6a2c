/*
 * Cascading province and city picker built on the nested dictionary held by RoomStyleAndType.
 * Province names fill the first selector, and choosing one refills the city selector with that
 * province's cities. Init must run once before use because it wires the selection callbacks. The
 * chosen names are read back through LocalPos as "province-city", and SetSelectPos applies such a
 * string back to the selectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地区选择类
/// </summary>
public class OptionSelector : MonoBehaviour
{
    public ProvicialSelector provice;
    public ProvicialSelector city;
    public ProvicialSelector country;

    string ProvinceName { get; set; }
    string CityName { get; set; }
    string CountryName { get; set; }

    /// <summary>
    /// Nesting is province, then city, then a list of third-level names.
    /// </summary>
    Dictionary<string, Dictionary<string, List<string>>> dic
    {
        get
        {
            return RoomStyleAndType.Instance.proviceDic;
        }
    }




    void Start()
    {

    }
    public void Init()
    {
        provice.CallBack += ProvinceCallBack;
        city.CallBack += CityCallBack;
        provice.Init(RefreshProvince);

    }
    public void BackPos()
    {
       
        provice.Init(RefreshProvince);
    }
    /// <summary>
    /// 设置默认的信息
    /// </summary>
    /// <param name="localPos"></param>
    public void SetSelectPos(string localPos)
    {
        string[] strs = localPos.Split('-');

        // Input without a '-', such as an empty string, splits into one part and is ignored.
        if (strs.Length <= 1) return;

        string pro = strs[0];
        // A 省 or 市 causes the last character to be dropped, so "广东省-广州市" selects 广东 and 广州.
        if (pro.Contains("市") || pro.Contains("省"))
        {
            pro = pro.Remove(pro.Length - 1);
        }
        string c = strs[1];
        if (c.Contains("市"))
        {
            c = c.Remove(c.Length - 1);
        }
        provice.SetCurrentPos(pro);
        city.SetCurrentPos(c);
    }
    //返回地区 格式 省-市
    public string LocalPos
    {
        get
        {
            // Before any selection both names are null, so this returns just "-".
            return string.Format("{0}-{1}", ProvinceName, CityName);
        }
    }

    void ProvinceCallBack(string name)
    {
        ProvinceName = name;
        // dic[key] throws KeyNotFoundException if the chosen name is not a province key.
        city.Init(RefreshCity(ProvinceName));
    }

    void CityCallBack(string name)
    {
        CityName = name;
    }
    void CountryCallBack(string name)
    {
        CountryName = name;
    }


    List<string> RefreshProvince
    {
        get
        {
            List<string> tempList = new List<string>();
            foreach (string key in dic.Keys)
            {
                tempList.Add(key);
            }
            return tempList;
        }
    }
    List<string> RefreshCity(string key)
    {
        List<string> tempList = new List<string>();
        foreach (var item in dic[key])
        {
            tempList.Add(item.Key);
        }
        return tempList;
    }

    List<string> RefreshCountry(string provice, string city)
    {
        return dic[provice][city];
    }
    private void OnDestroy()
    {
        provice.CallBack -= ProvinceCallBack;
        city.CallBack -= CityCallBack;
        country.CallBack-= CountryCallBack;
    }





}
