/*
 * Static relay between callers that request scene transitions and a component that plays them,
 * such as SceenSwitchUI. Each raise method checks for subscribers first, so with no listener
 * enabled a request is silently ignored.
 */
using System;


public static class SceneSwitchEventHandler
{
    /// <summary>
    /// 场景切换
    /// </summary>
    public static Action<int, bool> SwitchScenes;

    /// <summary>
    /// 进入场景切换动画
    /// </summary>
    public static Action<int> EnterSwitch;
    /// <summary>
    /// 退出场景切换动画
    /// </summary>
    public static Action<int> ExitSwitch;

    /// <summary>
    /// 触发进入动画
    /// </summary>
    public static void EnterSwitchScenes(int targetScene)
    {
        if (EnterSwitch != null)
        {
            EnterSwitch(targetScene);
        }
    }
    /// <summary>
    /// 触发退出动画
    /// </summary>
    public static void ExitSwitchScenes(int targetScene)
    {
        if (ExitSwitch != null)
        {
            ExitSwitch(targetScene);
        }
    }
    /// <summary>
    /// 触发场景切换事件
    /// </summary>
    public static void CallSwitchScenes(int targetScene, bool isOpenSolutionLibrary = false)
    {
        if (SwitchScenes != null)
        {
            SwitchScenes(targetScene, isOpenSolutionLibrary);
        }
    }

}
