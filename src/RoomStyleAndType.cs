/*
 * Holds shared lookup data for room and lighting choices as a lazily created singleton that
 * persists across scenes. Awake fills room styles, spot and area light types, colour temperatures
 * and a province–city–area tree from JSON text assets. Room types come later from a server request
 * made by GetRoomType, whose callback replaces RoomTypeList. The Find and Get methods translate
 * between codes, names and indexes over these lists, each with its own fallback when nothing
 * matches. The same object also relays a per-frame callback to subscribers and offers a coroutine
 * that downloads an image into a UI Image.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RoomStyleAndType : MonoBehaviour {

    private static RoomStyleAndType _instance;

    /// <summary>
    /// Created on first access on a new GameObject named Load. AddComponent runs Awake at once, so
    /// the lists are filled before the getter returns. DontDestroyOnLoad keeps the object through
    /// the scene unloads done during a switch.
    /// </summary>
    public static RoomStyleAndType Instance  {
        get
        {
            if (_instance == null )
            {
                GameObject load = new GameObject("Load");
                _instance = load.AddComponent<RoomStyleAndType>();  
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
    /// <summary>
    /// 房间风格列表
    /// </summary>
    public List<RoomStyleAndTypeData> RoomStyleList { get; private set; }
    /// <summary>
    /// 房间功能列表
    /// </summary>
    public List<RoomStyleAndTypeData> RoomTypeList { get; private set; }

    public List<LightTypeData> SpotLightList { get; private set; }
    public List<LightTypeData> MianGuagnList { get; private set; }

    /// <summary>
    /// 色温列表
    /// </summary>
    public List<ColorTempNode> ColorTempList { get; private set; }

    /// <summary>
    /// 省市区数据
    /// </summary>
    public Dictionary<string,Dictionary<string,List<string>>> proviceDic { get; private set; }

    public Action<float> OnUpdate;

    public bool IsRender { get; private set; }

    private void Awake()
    {
        RoomStyleList = new List<RoomStyleAndTypeData>();
        RoomTypeList = new List<RoomStyleAndTypeData>();
        SpotLightList = new List<LightTypeData>();
        MianGuagnList = new List<LightTypeData>();
        proviceDic = new Dictionary<string, Dictionary<string, List<string>>>();
        // A missing asset makes Resources.Load return null, so reading text throws and the rest of
        // Awake does not run.
        var tempStr = Resources.Load<TextAsset>("Share/RoomStyle").text;
        var lightJson = Resources.Load<TextAsset>("Share/LightJson").text;
        var areaJson = Resources.Load<TextAsset>("Share/arejson").text;
        var colorTempJson = Resources.Load<TextAsset>("Share/ColorTempJson").text;
        ParseText(areaJson);
        var roomStyle = JsonConvert.DeserializeObject<RoomStyle>(tempStr);
        // Replaces the empty list created above with the deserialized one.
        RoomStyleList = roomStyle.RoomStyles;
        var sheDengDeng = JsonConvert.DeserializeObject<LightTypeList>(lightJson);
        var colorTemp = JsonConvert.DeserializeObject<ColorTemList>(colorTempJson);
        ColorTempList = colorTemp.TempList;
        SpotLightList = sheDengDeng.SheDengList;
        MianGuagnList = sheDengDeng.MianGuangList;
    }

    public void GetRoomType()
    {
        var cutomerId = ZFTools.GetCustomerID();
        var rangeType = PCController.CurrentRangeType;
        PCController.pcController.personProductGetRoomTypes(cutomerId,rangeType, personProductGetRoomTypesCallback);
    }
    private void personProductGetRoomTypesCallback(bool IsSuccess, GetRoomTypesResponseData data)
    {
        // The reply can arrive after this component is destroyed; Unity's overloaded == makes a
        // destroyed component equal null, so the callback stops there.
        if (this == null || this.gameObject == null)
        {
            return;
        }

        if (IsSuccess)
        {
            if (RoomTypeList != null)
            {
                // On success the list is cleared and refilled in the order the server returned;
                // Sort is copied but the list is not sorted by it.
                RoomTypeList.Clear();

                for (int i = 0; i < data.Result.Length; i++)
                {
                    var rst = new RoomStyleAndTypeData();
                    rst.Name = data.Result[i].Name;
                    rst.Code = data.Result[i].Code;
                    rst.ID = data.Result[i].ID;
                    rst.SolutionRangeType = data.Result[i].SolutionRangeType;
                    rst.Sort = data.Result[i].Sort;
                    RoomTypeList.Add(rst);
                }
            }

            // An open RoomChickMessage2DPanel is refreshed so it shows the new types.
            if (UIBaseManger.GetWindow<RoomChickMessage2DPanel>() != null && UIBaseManger.GetWindow<RoomChickMessage2DPanel>().gameObject!=null
                && UIBaseManger.GetWindow<RoomChickMessage2DPanel>().gameObject.activeSelf)
                UIBaseManger.GetWindow<RoomChickMessage2DPanel>().setType();
        }
        else
        {
            // On failure the previous list is kept and only a tip is shown.
            if (AlertGlobalTipPanel.Instance != null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("房间功能获取失败", 2.5f);
            }
        }
        if(LoadingPanel.loadingPanel != null)
        {
            // The loading panel is closed after success or failure, except while DrawRoomScript's
            // load2DOrGo3DScene flag is set, in which case it is left open.
            if(!(DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.load2DOrGo3DScene))
            {
                if(LoadingPanel.loadingPanel.gameObject != null && LoadingPanel.loadingPanel.gameObject.activeSelf )
                {
                    LoadingPanel.loadingPanel.closeLoading();
                }
            }
        }
    }

    /// <summary>
    /// 解析Json文件
    /// </summary>
    /// <param name="text">Json文件文本</param>
    private void ParseText(string text)
    {
        // Each province becomes a key mapping city names to their area lists; Dictionary.Add
        // throws on a repeated province name, or on a repeated city within one province.
        ProviceList proviceList = JsonUtility.FromJson<ProviceList>(text);
        for(int i = 0;i<proviceList.inforList.Count;i++)
        {
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach( var item in proviceList.inforList[i].city)
            {
                dic.Add(item.name, item.area);
            }
            proviceDic.Add(proviceList.inforList[i].name, dic);
        }
    }

    /// <summary>
    /// 通过代码获得灯光属性
    /// </summary>
    /// <value>The <see cref="LightTypeData"/>.</value>
    /// <param name="lihgtType">Lihgt type.</param>
    public LightTypeData this[string lihgtType]
    {
        get
        {
            // Spot lights are searched before area lights, so if both lists hold the same type the
            // spot entry is returned; null means no match.
            foreach (var item in SpotLightList)
            {
                if (item.LightType.Equals(lihgtType))
                    return item;
            }
            foreach (var item in MianGuagnList)
            {
                if (item.LightType.Equals(lihgtType))
                    return item;
            }
            return null;
        }

    }
    /// <summary>
    /// 获取点灯灯光类
    /// </summary>
    /// <returns>The spot light data.</returns>
    public LightTypeData GetSpotData(int index)
    {
        // Out-of-range indexes, negatives included, give null instead of throwing.
        if (index >= 0 && index < SpotLightList.Count)
            return SpotLightList[index];
        else
            return null;
    }
    /// <summary>
    /// 获取面光灯光类
    /// </summary>
    /// <returns>The area light data.</returns>
    public LightTypeData GetAreaData(int index)
    {
        if (index >= 0 && index < MianGuagnList.Count)
            return MianGuagnList[index];
        else
            return null;
    }
    /// <summary>
    /// 获得亮度的显示名称
    /// </summary>
    /// <returns>The light type bright name.</returns>
    /// <param name="brightNumebr">Bright numebr.</param>
    public string GetLightTypeBrightName(int brightNumebr, string lightType)
    {
        string returnStr = string.Empty;
        // The loop has no break, so when several entries share the number the last one's name
        // wins; no match gives an empty string.
        foreach (var item in Instance[lightType].Brightness)
        {
            if (item.Number == brightNumebr)
                returnStr = item.Name;

        }
        return returnStr;
    }
    /// <summary>
    /// 获取亮度的代码
    /// </summary>
    /// <returns>The light bright number by name.</returns>
    /// <param name="brightName">Bright name.</param>
    public int GetLightBrightNumberByName(string brightName, string lightType)
    {
        int returnStr = 0;
        // Reverse of the lookup above: the last matching entry wins, and an unknown name gives 0.
        foreach (var item in Instance[lightType].Brightness)
        {
            if (item.Name == brightName)
                returnStr = item.Number;
        }
        return returnStr;
    }

    /// <summary>
    /// 查询房间功能
    /// </summary>
    /// <returns>The type by code.</returns>
    /// <param name="code">Code.</param>
    public string FindRoomTypeByCode(int code)
    {
        // A negative code gives an empty string. An empty list, code 0, or a code not in the list
        // all give 全部; for example, code 7 with only codes 1 to 3 loaded returns 全部.
        if (RoomTypeList.Count < 0 || code < 0)
            return "";
        else if (RoomTypeList.Count == 0)
            return "全部";

        else if (code == 0)
            return "全部";
        else if (RoomTypeList.Find(n => n.Code == code) == null)
            return "全部";
        else
            return RoomTypeList.Find(n => n.Code == code).Name;
    }
    /// <summary>
    /// 查询风格
    /// </summary>
    /// <returns>The style by code.</returns>
    /// <param name="code">Code.</param>
    public string FindRoomStyleByCode(int code)
    {
        if (RoomStyleList.Count > 0 && code >= 0 && RoomStyleList.Find(n => n.Code == code) != null)
            return RoomStyleList.Find(n => n.Code == code).Name;
        return "";
    }
    /// <summary>
    /// 搜索方案房间功能对应代码
    /// </summary>
    /// <param name="name"></param>
    public int FindRTypeCodeByName(string name)
    {
        // An empty list, a null or empty name, and the placeholder names 未命名 and 全部 all map to 0,
        // the code FindRoomTypeByCode turns back into 全部.
        if (RoomTypeList.Count <= 0 || string.IsNullOrEmpty(name) || name.Equals("未命名") || name.Equals("全部"))
            return 0;
        // An unknown name also maps to 0; FindRStyleCodeByName returns -1 for an unknown name.
        if (RoomTypeList.Find(n => n.Name == name) == null)
            return 0;
        return RoomTypeList.Find(n => n.Name == name).Code;
    }
    /// <summary>
    /// 找风格的代码
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int FindRStyleCodeByName(string name)
    {
        // -1 means no style is found: the list is empty, or the name is null, empty or unknown.
        if (RoomStyleList.Count <= 0 || string.IsNullOrEmpty(name))
            return -1;

        if (RoomStyleList.Find(n => n.Name == name) == null)
            return -1;
        return RoomStyleList.Find(n => n.Name == name).Code;
    }

    /// <summary>
    /// 当前企业可用的功能列表
    /// </summary>
    /// <returns></returns>
    public List<string> CurrentRangeType
    {
        get
        {
            // Gives names in list order and builds a new list on each read, so it stays empty
            // until the room-type request has succeeded.
            return RoomTypeList.Select(m => m.Name).ToList();
        }
    }

    /// <summary>
    /// 当前企业可用的风格列表
    /// </summary>
    /// <returns></returns>
    public List<string> CurrentRangeStyle
    {
        get
        {
            var tempType = PCController.CurrentRangeType;
            // Keeps styles whose SolutionRangeType is 2 or equals the current range type; with a
            // current type of 1, styles of type 1 and 2 are listed and type 0 is not.
            return RoomStyleList.Where(m => m.SolutionRangeType == 2|| m.SolutionRangeType == tempType).Select(m => m.Name).ToList();
        }
    }

    void Update()
    {
        if (OnUpdate != null)
        {
            // Passes the frame time to every subscriber.
            OnUpdate(Time.deltaTime);
        }
    }

    public void AddOnUpdate(Action<float> callback)
    {
        OnUpdate += callback;
        // IsRender follows the latest add or remove call, not the subscriber count: after adding A
        // and B and removing A it is false while B still runs.
        IsRender = true;
    }

    public void RemoveUpdate(Action<float> callback)
    {
        OnUpdate -= callback;
        IsRender = false;
    }

    public IEnumerator LoasSprite(string url, Image image)
    {
        // Must be started with StartCoroutine; yielding the WWW waits until the download finishes.
        var tempWWW = new WWW(url);
        yield return tempWWW;
        // On a download error the image keeps its current sprite.
        if (tempWWW.isDone && string.IsNullOrEmpty(tempWWW.error))
        {
            var texture = tempWWW.texture;
            // The sprite covers the whole texture, with its pivot at the centre.
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // The check comes after the download, so an Image destroyed while waiting is skipped
            // through Unity's null check.
            if (image != null)
            {
                image.sprite = sprite;
            }
        }
    }

    void OnDestroy()
    {
        IsRender = false;
    }
}
