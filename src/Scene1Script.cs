/*
 * Parses a house layout from JSON, passes it to a new DrawRoomScript's ChangeCurDataGUID, and
 * reports the resulting JSON or an "Error_" message through
 * CUserInterface.fnSaveAsHouseChangeAllGUIDEnd.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

public class Scene1Script : MonoBehaviour
{
    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void changeHouseGUID(string jsonvalue)
    {
        try
        {
            // Empty input sends no callback at all.
            if (!string.IsNullOrEmpty(jsonvalue))
            {
                HouseLayoutSolutionDto houseLayoutSolutionDto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(jsonvalue);
                Debug.Log("111 house = " + houseLayoutSolutionDto.gUID);
                DrawRoomScript drawRoom = new DrawRoomScript();
                drawRoom.ChangeCurDataGUID(houseLayoutSolutionDto, true);
                Debug.Log("222 house = " + houseLayoutSolutionDto.gUID);

                CUserInterface.fnSaveAsHouseChangeAllGUIDEnd(JsonConvert.SerializeObject(houseLayoutSolutionDto));

            }
        }
        catch (Exception e)
        {
            string _str = "Error_创建副本失败 : " + e.Message;
            Debug.Log("333 eooro = " + _str);
            CUserInterface.fnSaveAsHouseChangeAllGUIDEnd(_str);
        }
    }

}
