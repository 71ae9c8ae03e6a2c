/*
 * Singleton that finds every UIBase under its object, inactive ones included, and registers each
 * by its concrete type for GetWindow. It initializes all of them, closes them all, then opens the
 * main panels. It also keeps a list of popups to close together, and intercepts application quit
 * to ask about saving when undo records exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
///控制ui界面的显示和隐藏
public class UIBaseManger : MonoBehaviour
{
    //组件脚本FontPanel挂载的所有panel预设中类型和预设的对应表
    Dictionary<Type, UIBase> dict = new Dictionary<Type, UIBase>();
    /// <summary>
    /// 挂载fontpanel的所有结点下的组件
    /// </summary>
    UIBase[] uIBases;
    private static UIBaseManger _instance;
    public UIBase NewBulidTipPanel;

    public static UIBaseManger Instance
    {
        get
        {
            return _instance;
        }
    }
    private void Awake()
    {
        // A second manager destroys its own object, so the first one stays the instance.
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;
    }

    public void Start()
    {
        ExitSystem = false;
        elpise = 0.0f;
        //获取transform组件下所有结点下的uibase组件
        uIBases = transform.GetComponentsInChildren<UIBase>(true);
        for (int i = 0; i < uIBases.Length; i++)
        {
            // Keys are concrete types, so two panels of the same type make Dictionary.Add throw;
            // each type therefore maps to exactly one panel.
            dict.Add(uIBases[i].GetType(), uIBases[i]);
            uIBases[i].Init();
        }
        //此面板预设不在fronpanel下
        dict.Add(NewBulidTipPanel.GetType(), NewBulidTipPanel);
        NewBulidTipPanel.Init();
        CloseAll();
        Open();
        GetWindow<SetCameraScalePanel>().Open("");
        GetWindow<TopOpratePanel>().SetCameraScale();
    }
    /// <summary>
    /// Throws KeyNotFoundException for a type that was never registered.
    /// </summary>
    public static T GetWindow<T>() where T : UIBase
    {
        return _instance.dict[typeof(T)] as T;
    }
    public void Open()
    {
        GetWindow<SetCameraScalePanel>().Open("");
        // Outside HomeMode, the left menu and right bottom panel open too.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
        {
            GetWindow<LeftMenuManger>().Open("");
            GetWindow<RightBottomPanel>().Open("");

        }
        GetWindow<TopOpratePanel>().Open("");
    }
    /// <summary>
    /// 关闭主界面各结构
    /// </summary>
    public static void CloseOpenPane()
    {
        GetWindow<LeftMenuManger>().Close();
        GetWindow<TopOpratePanel>().Close();
        GetWindow<RightBottomPanel>().Close();
    }

    List<UIBase> _listPop = new List<UIBase>();
    public static void AddPop(UIBase bases)
    {
        if (!_instance._listPop.Contains(bases))
        {
            _instance._listPop.Add(bases);
        }
    }
    public static void ClosePopPanel()
    {
        for (int i = 0; i < _instance._listPop.Count; i++)
        {
            _instance._listPop[i].Close();
        }
        GetWindow<RightBottomPanel>().CloseRightPop();
    }

    public void CloseAll()
    {
        for (int i = 0; i < uIBases.Length; i++)
        {
            uIBases[i].Close();
        }
    }
    public bool ExitSystem { get; set; }


    private void OnApplicationQuit()
    {
        // Quit is cancelled until ExitSystem is set. With 2D or 3D undo records, the new build
        // panel asks whether to save; otherwise the flag is set and quit is requested again.
        if (!ExitSystem)
        {
            Application.CancelQuit();
            if (CHouse2D_UndoAndRedo.isRecordHave2D || CHous3D_UndoAndRedo.isRecordHave3D)
            {
                CUserInterface.fnSetLoading("0");

                GetWindow<NewBuildPanel>().IsExitPCApp = true;
                GetWindow<NewBuildPanel>().SetContent("是否保存当前样板方案？");
            }
            else
            {
                ExitSystem = true;
                Application.Quit();
            }
        }
    }

    private IEnumerator WaitFor()
    {
        yield return new WaitForSeconds(2f);
        ExitSystem = true;
        Application.Quit();
    }

    private float elpise = 0.0f; //计时时间
}
