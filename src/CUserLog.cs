/*
 * Reports the first error or exception logged by the Unity app. Start registers two log callbacks,
 * one for the main thread and one for other threads, and only when ShareMethods.isIOSandAndroid()
 * returns true. Both callbacks share the isGameOver flag, so the first qualifying message is
 * reported and every later one is dropped. UpLoadException turns that message plus device and
 * current-operation details into JSON. It appends the JSON to the shared log, writes it to an
 * errorLog.txt path chosen by device type, and outside debug mode notifies CSencesController.
 */
using Lantavia.EnterpriseCenter.AppData.Bean;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 用户行为日志
/// </summary>
public class CUserLog : MonoBehaviour
{
    /// <summary>
    /// 是否游戏结束了
    /// </summary>
    private bool isGameOver = false;
    void Start()
    {
        if (ShareMethods.isIOSandAndroid())
        {
            Application.RegisterLogCallback(new Application.LogCallback(ProgressExceptionReport));
            Application.RegisterLogCallbackThreaded(new Application.LogCallback(ProgressThreadExceptionReport));
        }
    }
    /// <summary>
    /// 主线程上的异常回调
    /// </summary>
    /// <param name="condtion"></param>
    /// <param name="statckTracr"></param>
    /// <param name="type"></param>
    public void ProgressExceptionReport(string condtion, string statckTracr, LogType type)
    {
        if (isGameOver) return;
        // Warnings, asserts and plain logs are ignored and leave the flag unset.
        if (type == LogType.Error || type == LogType.Exception)
        {
            // Here the stack trace becomes the module argument and the condition becomes the
            // affair.
            statckTracr = statckTracr.Replace(" ", "_");
            condtion = condtion.Replace(" ", "_");
            UpLoadException(statckTracr, "error", condtion);
            isGameOver = true;
        }
    }
    /// <summary>
    /// 开启线程中的回调
    /// </summary>
    /// <param name="condtion"></param>
    /// <param name="statckTracr"></param>
    /// <param name="type"></param>
    public void ProgressThreadExceptionReport(string condtion, string statckTracr, LogType type)
    {
        if (isGameOver) return;
        if (type == LogType.Error || type == LogType.Exception)
        {
            statckTracr = statckTracr.Replace(" ", "_");
            condtion = condtion.Replace(" ", "_");
            // Unlike the main-thread handler, the condition goes in as the module and the stack
            // trace as the affair.
            UpLoadException(condtion, "error", statckTracr);
            isGameOver = true;
        }
    }
    /// <summary>
    /// 上传异常数据
    /// </summary>
    /// <param name="module"> 模块</param>
    /// <param name="affairType">类型</param>
    /// <param name="affair">详情</param>
    public void UpLoadException(string module, string affairType, string affair)
    {
        // Spaces become underscores again, so direct callers get the same treatment as the log
        // callbacks.
        module = module.Replace(" ", "_");
        affair = affair.Replace(" ", "_");
        LogData mLogData = new LogData();
        mLogData.module = module;
        mLogData.affairType = affairType;
        mLogData.affair = affair;
        mLogData.Browser = SystemInfo.operatingSystem;
        mLogData.CPU = SystemInfo.processorType; //处理器
        mLogData.GPU = SystemInfo.graphicsDeviceName + " 显卡着色器级别:" + SystemInfo.graphicsShaderLevel + " 显卡版本:" + SystemInfo.graphicsDeviceVersion + " 当前现存:" + SystemInfo.graphicsMemorySize;
        mLogData.Memory = SystemInfo.systemMemorySize.ToString(); // 总内存
        // Reads the operation that ShareMethods.currentUpLoadLog holds at the moment of the error.
        mLogData.CurrentOperation = ShareMethods.currentUpLoadLog.OperateType;
        mLogData.Memo = ShareMethods.currentUpLoadLog.OperateMessage;
        mLogData.logtime = System.DateTime.Now.ToString();

        string strJson = JsonConvert.SerializeObject(mLogData);
        ShareMethods.shareMethods.AddLogStrMessage("end Operation Log Tmer:" + DateTime.Now.ToString() + " Cur Memory = " + ShareMethods.useMemoryInPadValue.ToString() + "M", false);
        ShareMethods.shareMethods.AddLogStrMessage("\n\nError Message:" + strJson, false);
        ShareMethods.shareMethods.exceptionWriteAllLog();

        // The default path applies on any device type other than Android and Windows, which
        // override it below.
        string mPath = Application.persistentDataPath + "/APP/errorLog.txt";
        if (ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            mPath = CSencesController.strAndroidPath + "errorLog.txt";
        }
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            mPath = Application.persistentDataPath + "/APP/Person/errorLog.txt";
        }
        ShareMethods.CreateU3dLogFile(mPath, strJson, 0);

        // ListeningLogMessage is called with an empty string only when isDebugModel is false.
        if (!ShareMethods.shareMethods.isDebugModel)
        {
            CSencesController.Instance.ListeningLogMessage("");
        }
    }

    //本地日志
    private void fnWriteLogOnU3d(string strLogMessage)
    {
        if (string.IsNullOrEmpty(strLogMessage))
            return;
        ShareMethods.CreateU3dLogFile(ShareMethods.ReturnChoosePath("LogError_u3d_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", "").Replace("file://", "").Replace("/Furnitures/", "/U3dWriterLog/"), strLogMessage, 0);
    }
}


/// <summary>
/// 用户行为日志
/// </summary>
public class UploadLog
{
    /// <summary>
    /// 用户行为类型
    /// </summary>
    public string OperateType { get; set; }

    /// <summary>
    /// 行为记录信息
    /// </summary>
    public string OperateMessage { get; set; }

}
