/*
 * Debug panel for API traffic between the program and its host. callAPI appends each incoming call
 * to apiList and shows its input JSON, and createAPIListData then rebuilds one button per entry
 * under scrollContent. Clicking a button fills the input and return fields from the first entry
 * with that name and swaps its colours with the last selected button. unityCallHost shows the
 * latest outgoing call in the return field.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MyDebugTest:MonoBehaviour
{   
	//调用API
	public InputField inputJson, returnJson;
	public Button postJson;
	public Button resetJson;
	
	//API界面
	public ScrollRect scrollView;
	public Transform scrollContent;
	public GameObject scrollContentBtn;
	
	//Btn用来置灰选中
	UnityEngine.UI.ColorBlock defCB, selCB;
	public void createAPIListData() //增加新API在这里增加数据
	{
		// One button per API call logged so far.
		createAPIUI();
	}
	
	private List<apiData> apiList = new List<apiData>();//API界面保存

	private void createAPIUI()
	{
		if (apiList != null)
		{
			foreach (var cApiData in apiList)
			{
				// Old buttons are found by name with GameObject.Find, which only sees active
				// objects and returns one per call, so an entry listed twice removes up to two
				// buttons with that name.
				GameObject apiBtn = GameObject.Find(cApiData.apiName);
				if (apiBtn != null)
				{
					DestroyImmediate(apiBtn);
				}
			}
			
			foreach (var cApiData in apiList)
			{
				// Each copy is named after its entry, which is how the lookup above and
				// ClickMaterialBg find it again.
				GameObject obj = Instantiate(scrollContentBtn, scrollContent);
				obj.SetActive(true);
				obj.name = cApiData.apiName;
				obj.GetComponent<Button>().onClick.AddListener(delegate ()
				{
					ClickMaterialBg(obj);
				});
				obj.GetComponent<Button>().colors = defCB;
				obj.GetComponentInChildren<Text>().text = cApiData.apiName;
			}
		}
	}

	private void ClickMaterialBg(GameObject go)
	{
		if (lastBtn != null)
		{
			lastBtn.GetComponent<Button>().colors = defCB;
		}
		foreach (var cApiData in apiList)
		{
			// Duplicate names all map to the first matching entry.
			if (go.name == cApiData.apiName)
			{
				inputJson.text = cApiData.defInputJson;
				returnJson.text = cApiData.defReturnAPIAndJson;
				break;
			}
		}
		
		lastBtn = go;
		lastBtn.GetComponent<Button>().colors = selCB;
		
	}
	GameObject lastBtn;

	
	apiData curApiData;
	
	public void callAPI(string name, string jsonValue)
	{
		// Logs the host's call and shows its input.
		curApiData = new apiData { apiName = name, defInputJson = jsonValue };
		// Repeated calls with the same name are all kept as separate entries.
		apiList.Add(curApiData);
		inputJson.text = jsonValue;
		Debug.Log("MyDebugTest callAPI " + name + " " + jsonValue);
	}
	
	string curunityCallHostStr;
	string curunityCallHostAPIStr;
	
	public void unityCallHost(string apiName, string json) 
	{
		// Shows the program's last call to the host.
		curunityCallHostAPIStr = apiName;
		curunityCallHostStr = json;
		returnJson.text = apiName + " " + json;
		Debug.Log("MyDebugTest unityCallHost " + apiName + " " + json);
	}
}
/// <summary>
/// One logged API call; apiName doubles as the name of its button object.
/// </summary>
class apiData
{
	public string apiName;
	public string defInputJson;
	public string defReturnAPIAndJson;
	
}
