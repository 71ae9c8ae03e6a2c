/*
 * Singleton that lazily builds and caches UI panels under the PCCanvas canvas. Awake publishes the
 * instance, finds the canvas and makes its CanvasScaler follow screen height, so it must run
 * before any panel property is read. Each panel property instantiates its serialized prefab under
 * that canvas on first read, runs the panel's own init method, and returns the cached component
 * afterwards. State shows or hides the manager's own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class HouseUIManger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null before that runs, and a later instance's Awake overwrites it.
    /// </summary>
    static HouseUIManger instance;
    /// <summary>
    /// Name-to-object map, filled only through Add.
    /// </summary>
    Dictionary<string, GameObject> list = new Dictionary<string, GameObject>();
    public static HouseUIManger Instance
    {
        get { return instance; }
    }

    public bool State
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if (gameObject != null)
            {
                gameObject.SetActive(value);
            }
        }
    }

    CanvasScaler canvasScaler;
    Transform parent;
    const string parentName = "PCCanvas";

    void Awake()
    {
        instance = this;
        // Needs an active object named PCCanvas when Awake runs, because GameObject.Find skips
        // inactive objects and a null result would make .transform throw.
        parent = GameObject.Find(parentName).transform;
        canvasScaler = parent.GetComponent<CanvasScaler>();
        // A value of 1 scales the UI by screen height alone, ignoring width.
        canvasScaler.matchWidthOrHeight = 1;
    }

    #region  猫步面板
    DrawWayPanel drawWay = null;
    [SerializeField] GameObject drawObj;
    public DrawWayPanel DrawWay
    {
        get
        {
            // Unity's == also reports a destroyed component as null, so a panel destroyed
            // elsewhere is rebuilt on the next read.
            if(drawWay == null)
            {
                GameObject taskobjclone = Instantiate(drawObj,parent);
                drawWay = taskobjclone.GetComponent<DrawWayPanel>();
                drawWay.Initialize();
            }
            return drawWay;
        }
        // Allows swapping the cached panel; setting it to null makes the next get instantiate a
        // new one.
        set
        {
            drawWay = value;
        }
    }
    #endregion 

    #region  猫步房型搜搜面板
    HouseTypeSearchPanel houseTypeSearch = null;
    [SerializeField]
    GameObject houseTypeObj;
    public HouseTypeSearchPanel HouseTypeSearch
    {
        get
        {
            if (houseTypeSearch == null)
            {
                GameObject homePropertytObjclone = Instantiate(houseTypeObj, parent);
                houseTypeSearch = homePropertytObjclone.GetComponent<HouseTypeSearchPanel>();
                houseTypeSearch.Initialize();
            }
            return houseTypeSearch;
        }
    }
    #endregion

    #region  猫步房型搜索结果面板
    HouseSearchResultPanel houseResult = null;
    [SerializeField]GameObject houseResultObj;
    public HouseSearchResultPanel HouseResult
    {
        get
        {
            if (houseResult == null)
            {
                GameObject homePropertytObjclone = Instantiate(houseResultObj, parent);
                houseResult = homePropertytObjclone.GetComponent<HouseSearchResultPanel>();
                houseResult.Initialize();
            }
            return houseResult;
        }
    }
    #endregion


    #region  模型材质替换面板
    ChangeMatPadPanel miniMatePanel = null;
    [SerializeField] GameObject miniMatObj;
    public ChangeMatPadPanel MiniMatPanel
    {
        get
        {
            if (miniMatePanel == null)
            {
                GameObject matpanelclone = Instantiate(miniMatObj, parent);
                miniMatePanel = matpanelclone.GetComponent<ChangeMatPadPanel>();
                miniMatePanel.Initialize();
            }
            return miniMatePanel;
        }
    }

	#endregion
	
	
	#region  模型材质节点替换面板
	ChangeMatNodePadPanel miniMatNodePanel = null;
	[SerializeField] GameObject miniMatNodeObj;
	public ChangeMatNodePadPanel MiniMatNodePanel
	{
		get
		{
			if (miniMatNodePanel == null)
			{
				GameObject matpanelclone = Instantiate(miniMatNodeObj, parent);
				miniMatNodePanel = matpanelclone.GetComponent<ChangeMatNodePadPanel>();
				miniMatNodePanel.Initialize();
			}
			return miniMatNodePanel;
		}
	}
	#endregion
	
	#region  测量面板
	ClickMeasurPanel measurePanel = null;
	[SerializeField] GameObject measureObj;
	public ClickMeasurPanel MeaasurePanel
	{
		get
		{
			if (measurePanel == null)
			{
				GameObject measureclone = Instantiate(measureObj, parent);
				measurePanel = measureclone.GetComponent<ClickMeasurPanel>();
				// The measure panel is initialised and closed at once, so unlike the other panels
				// its first read returns a hidden panel.
				measurePanel.Init();
			    measurePanel.Close();
			}
			return measurePanel;
		}
	}

	#endregion

	void Add(string name, GameObject game)
    {
        // The first object stored under a name wins; later duplicates are ignored rather than
        // replacing it.
        if (!list.ContainsKey(name))
        {
            list[name] = game;
        }
    }
}
