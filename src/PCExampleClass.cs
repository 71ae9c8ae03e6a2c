/*
 * Turns the first error or exception logged by Unity into a crash report. A log handler
 * unsubscribes itself, then picks one of two coroutines by scene index; each shows a notice to the
 * user. Both coroutines end in UploadAppDiagnosis, which deletes the old crash text and zip and
 * writes the report to a crash file under persistentDataPath. It then zips that file with
 * whichever log and database files exist and hands the zip to PCController for upload. On the
 * crash path the upload callback deletes the files and quits, while UploadAppDiagnosisForError
 * sends the same bundle and leaves the app running.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.SceneManagement;
using Ionic.Zip;
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using RequestDataObject;

public class PCExampleClass : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently; DontDestroyOnLoad in Start keeps that
    /// object alive across scene loads.
    /// </summary>
    public static PCExampleClass current;

    public string output = "";
    public string stack = "";
    /// <summary>
    /// Both names resolve under persistentDataPath/APP/Person; crashTxtName is also the token
    /// replaced with app.sqlite3 to find the database next to the crash text.
    /// </summary>
    string zipName = "pcCrash.zip";
    string crashTxtName = "pcCrash.txt";
    /// <summary>
    /// Extra text other code can fill; it is appended to the crash report and cleared as soon as
    /// the report string is built.
    /// </summary>
    public string pcLogStr = "";

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled or destroyed object stops
        // receiving log callbacks.
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    /// <summary>
    /// Set by the first handled error and not reset in this class, so together with the
    /// unsubscription a second error cannot start another report.
    /// </summary>
    bool Uploading = false;
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Warnings, asserts and plain logs fall through; only Error and Exception entries start a
        // report.
        if (type == LogType.Exception || type == LogType.Error)
        {
            if (!Uploading)
            {
                //停止响应log回调
                Application.logMessageReceived -= HandleLog;

                Uploading = true;

                // One string with message, stack, log type, the ZFTools.Verison value and any
                // pcLogStr content, e.g. "logString = X stackTrace = Y type = Exception version =
                // ..." followed by a line break and the extra log.
                string str = "logString = " + logString + " stackTrace = " + stackTrace
                    + " type = " + type.ToString() + " version = " + ZFTools.Verison + " \r\n pcLogStr = " + pcLogStr;

                pcLogStr = "";
                // Scene index 1 takes the path that also saves the current house layout; any other
                // scene takes exitLevel0.
                if (ZFTools.IsCurrentScene(1))
                {
                    StartCoroutine(exitLevel1(str));
                }
                else {
                    StartCoroutine(exitLevel0(str));                
                }
            }
        }
    }



    IEnumerator exitLevel0(string str)
    {       
        string errToUser = "啊欧抱歉~程序出了点小意外，即将重启修复";
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(errToUser, 2.5f);
        // The one-second wait leaves the tip visible before uploading; once the upload callback
        // fires the application quits, whatever isSuccess says.
        yield return new WaitForSeconds(1);
   
        UploadAppDiagnosis(errToUser + str);
    }

    //PC退出 针对户型页面并继续保存并崩溃反馈
    IEnumerator exitLevel1(string str)
    {
        // Prefixes the report with the loaded program's gUID so the report can be matched to that
        // layout; skipped when no program is loaded.
        if (ShareMethods.currentProgramData != null)
            str = "HouseGUID = " + ShareMethods.currentProgramData.gUID + " " + str; 
        CUserInterface.fnSetLoading("1");
        string errToUser = "啊欧抱歉~程序出了点小意外，即将重启修复";
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(errToUser, 2.5f);
        // Waits for the layout JSON write to finish before the upload starts, so the save
        // completes before the quit that follows the upload.
        yield return StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());

        yield return new WaitForSeconds(1);

        UIBaseManger.Instance.ExitSystem = true;

        UploadAppDiagnosis(errToUser + str);
    }



    /// <summary>
    /// 上传app诊断信息's'
    /// </summary>
    public void UploadAppDiagnosisForError(string str)
    {
        // Does nothing unless UnityToService.callAPISendLog is set.
        if (UnityToService.callAPISendLog)
        {
            // The true flag selects uploadErrorLogCallback, so the app keeps running after this
            // upload.
            UploadAppDiagnosis(str, true);
        }
    }

    private void UploadAppDiagnosis(string str)
    {
        // Crash path: false selects uploadAppDiagnosisCallback, which deletes the files and quits
        // once the upload returns.
        UploadAppDiagnosis(str, false);
    }

    private void UploadAppDiagnosis(string str, bool onlyErrorLog)
    {
        //先删除之前的Log 并压缩
        delLogAndZip();

        // delLogAndZip ran just before, so unless that delete failed the append branch below finds
        // no file and the crash text holds only this report.
        string errorlogPath = getErrorLogPath();
        string[] errlogPathStr = errorlogPath.Split('/');

        // Cuts the file name off the path: .../APP/Person/pcCrash.txt becomes .../APP/Person/,
        // created if missing.
        string errDir = errorlogPath.Replace(errlogPathStr[errlogPathStr.Length - 1], "");
        if (!Directory.Exists(errDir)) {
            Directory.CreateDirectory(errDir);
        }          

        StreamWriter sw;
        // CreateText when the file is missing, AppendText otherwise; the writer is closed right
        // after the single WriteLine so the zip step can read the file.
        FileInfo t = new FileInfo(errorlogPath);
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            sw = t.AppendText();
        }
      
        sw.WriteLine(str);

        sw.Close();
        sw.Dispose();

        string deviceTypeStr = "";
        UploadAppDiagnosisRequest uploadAppDiagnosisRequest = new UploadAppDiagnosisRequest();

        // Only Windows sets AppID (to 2); every other device type only changes the label prefixed
        // to Version.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            uploadAppDiagnosisRequest.AppID = 2;
            deviceTypeStr = "PC: (经销商版) ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.iPhone)
        {
            deviceTypeStr = "iPhone: ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            deviceTypeStr = "Android: ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            deviceTypeStr = "iPad: ";
        }
        else
        {
            deviceTypeStr = "Unknown Device: ";
        }

        uploadAppDiagnosisRequest.CustomerID = ZFTools.GetCustomerID();
        // Both times are reads of DateTime.Now taken at send time, not a session span.
        uploadAppDiagnosisRequest.EndTime = DateTime.Now;
        uploadAppDiagnosisRequest.StartTime = DateTime.Now;
        uploadAppDiagnosisRequest.IsCrashDiagnosis = true;
        uploadAppDiagnosisRequest.IsManualDiagnosis = false;
        // e.g. "iPhone: " followed by the ZFTools.Verison value.
        uploadAppDiagnosisRequest.Version = deviceTypeStr + ZFTools.Verison;

        uploadAppDiagnosisRequest.ZipFileName = zipName;
        string zipPath = getZipPath();
       
        // Entries are added at the archive root (empty directory name), each only if its file
        // exists at this moment.
        using (ZipFile zip = new ZipFile(zipPath))
        {
            //zip 错误日志
            if (File.Exists(errorlogPath))
                zip.AddFile(errorlogPath, "");

            //zip 客户端储存数据库
            if (File.Exists(errorlogPath.Replace(crashTxtName, "app.sqlite3")))
                zip.AddFile(errorlogPath.Replace(crashTxtName, "app.sqlite3"), "");


            // Inside scene 1 the software log and the model-download error file are added, each
            // only when its owner object exists and its path names an existing file.
            if (ZFTools.IsCurrentScene(1))//.兼容scenceindex为0时候关闭程序时获取shareMethods出错
            {
                //zip 软件日志                           
                if (ShareMethods.shareMethods != null)
                {
                    string logPath = ShareMethods.shareMethods.getWriteLogFilePath();
                    if (!string.IsNullOrEmpty(logPath) && File.Exists(logPath))
                        zip.AddFile(logPath, "");
                }

                if (PCController.pcController != null)
                {
                    //模型下载失败错误日志
                    string pcTemporaryPath = PCController.pcController.pcTemporaryPath;
                    if (!string.IsNullOrEmpty(pcTemporaryPath)&&File.Exists(pcTemporaryPath)) {
                        zip.AddFile(pcTemporaryPath, "");
                    }
                }
            }

           
            // Writes the archive to zipPath before the upload call below reads it.
            zip.Save();
        }

        if (onlyErrorLog)
        {
            // Both branches send the same request and zip; only the completion callback differs.
            PCController.pcController.uploadAppDiagnosis(uploadAppDiagnosisRequest, zipPath, uploadErrorLogCallback);
        }
        else {
            PCController.pcController.uploadAppDiagnosis(uploadAppDiagnosisRequest, zipPath, uploadAppDiagnosisCallback);
        }
    }


    private void uploadAppDiagnosisCallback(bool isSuccess, defaultData resultData)
    {
        // Deletes the crash text and zip regardless of the result, then quits; isSuccess and
        // resultData are not read.
        delLogAndZip();
        Application.Quit();
    }

    //不退出
    private void uploadErrorLogCallback(bool isSuccess, defaultData resultData)
    {
       
    }


    //删除日志文件和压缩包
    private void delLogAndZip()
    {
        // Deletion errors are swallowed so cleanup cannot stop the report or the quit that follows
        // it.
        try {
            string zipPath = getZipPath();
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }

            string errLogpath = getErrorLogPath();
            if (File.Exists(errLogpath))
            {
                File.Delete(errLogpath);
            }
        }
        catch(Exception) {
        }
    }


    private string getZipPath()
    {
        // Both paths share persistentDataPath/APP/Person, which UploadAppDiagnosis creates if
        // absent.
        return Application.persistentDataPath + "/APP/Person/" + zipName;
    }

    private string getErrorLogPath()
    {
        return Application.persistentDataPath + "/APP/Person/" + crashTxtName;
    }
    
    #region 没有用到


    /// <summary>
    /// Removes the restart.bat that ReStart writes one folder above the data path.
    /// </summary>
    private void deleteBat()
    {
        string bat = Application.dataPath + "/../restart.bat";

        if (File.Exists(bat))
        {
            File.Delete(bat);
        }
    }

    //app没法运行代码不会执行
    private void ReStart()
    {
        //Start 入口.Net 程序集  
        string[] cmds = new string[]
        {
                "@echo off",
                "echo wscript.sleep 500 > sleep.vbs",
                "start /wait /M sleep.vbs",
                "start /d \"{0}\" {1}",
                "del /f /s /q sleep.vbs",
                "exit"
         };


        string _dataPath = Application.dataPath + "/../";
        List<string> appName = new List<string>();
        string[] bb = Directory.GetFiles(Application.dataPath + "/../", "*.exe", SearchOption.AllDirectories);
        foreach (string item in new List<string>(bb))
        {
            string workDir = Application.dataPath;
            // Drops the last path segment, e.g. .../Game/Game_Data becomes .../Game/, used as the
            // working directory in cmds[3].
            workDir = workDir.Remove(workDir.LastIndexOf('/')) + "/";
            string Exename = Path.GetFileName(item);
            // Fills the {0} and {1} placeholders of the start line with the working directory and
            // the exe file name.
            cmds[3] = string.Format(cmds[3], workDir, Exename);
            Application.OpenURL(_dataPath);
        }

        //重启执行脚本
        string toLaunchPath;
        toLaunchPath = Application.dataPath + "/../restart.bat";

        if (File.Exists(toLaunchPath))
        {
            File.Delete(toLaunchPath);
        }
        // The script is written as UTF-8, one command per line.
        using (FileStream fs = File.OpenWrite(toLaunchPath))
        {
            using (StreamWriter swriter = new StreamWriter(fs, Encoding.GetEncoding("UTF-8")))
            {
                foreach (string item in cmds)
                {
                    swriter.WriteLine(item);
                }
                swriter.Close();
            }
        }

        //退出mu
        Application.Quit();

        //执行脚本
        Application.OpenURL(toLaunchPath);
    }
    #endregion
}
