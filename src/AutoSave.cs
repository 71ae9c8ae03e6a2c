/*
 * Deserializes a house layout solution from JSON and sends it to the server together with the
 * currently selected client. When no client is selected, a placeholder client is built and stored
 * as the current selection first.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

public class AutoSave : MonoBehaviour {

    //自动保存
    public static int autoSaveTimer = 10 * 60;//十分钟存档一次

    public static int autoSaveCurTimer;
    public static bool autoSaving;

    public static bool beginAutoSaveTime;

    /// <summary>自动保存</summary>
    /// <param name="json"></param>
    public static void autoSave(string json)
    {
        HouseLayoutSolutionDto houseLayOutData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(json);

        //读取当前选择的客户对象
        ClientsResponseData ClientJson = ZFTools.GetCurSelectClientDataJsonStr();
        // The placeholder gets ID 0 and a new GUID. Storing it as the current selection lets later
        // calls reuse it.
        if (ClientJson == null)
        {
            ClientJson = new ClientsResponseData();
            ClientJson.ID = 0;
            ClientJson.GUID = Guid.NewGuid().ToString();
            ClientJson.Name = "未命名";
            ClientJson.CustomerID = ZFTools.GetCustomerID();
            ClientJson.Category = "潜在客户";

            ZFTools.SetCurSelectClientDataJsonStr(ClientJson);
        }

        //保存到服务器
        PCController.pcController.saveHouseLayoutSolution(houseLayOutData, ClientJson, null);

    }
}
