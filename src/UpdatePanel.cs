/*
 * Handles a found update. OpenCheckVersion shows the notice and hides cancel when the update is
 * forced. Download picks a local save path and streams the file through DownlaodFile while showing
 * progress, size and speed; on completion it launches the saved file and quits the app. A file
 * already at the save path is launched at once. Closing during a forced update stops the download
 * and reruns the version check instead of closing.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class UpdatePanel : UIView
{
    public GameObject CheckPar;
    public Text TitleText;
    public Text AlertText;
    public Button CancelBtn;
    public Button HandleBtn;

    public Button DownLoadButton;
    public GameObject DownLoadPar;
    public Slider ProcessSlider;
    public Text SpeedText;
    public Text ProcessText;
    public Text TotalText;

    public Button CloseBtn;

    string URL;
    string HandleDownLoadURL = "https://www.product-site.example/download.html";
    string SolriTiaHandleDownLoadURL = "https://www.product-site.example/edition.html";
    bool isForce;
    /// <summary>
    /// Total size in megabytes, set by TotalAction and used for the speed estimate.
    /// </summary>
    double M;
    public bool IsLoading;
    /// <summary>
    /// Seconds between speed readings.
    /// </summary>
    float fpsByDeltatime = 1.0f;
    float passedTime;
    public float lastprogress;
    public float Curprogress;
    public override void Init()
    {
        base.Init();
        CancelBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.checkTemporary();
        });
        HandleBtn.onClick.AddListener(delegate ()
        {
            try
            {
                System.Diagnostics.Process.Start(HandleDownLoadURL);
            }
            catch (Exception)
            {
                ZFTools.AlertTips("浏览器打开地址出错,请稍候再试", 1f);
            }
        });
        DownLoadButton.onClick.AddListener(delegate ()
        {
            ChecKDownload();
        });
        CloseBtn.onClick.AddListener(delegate ()
        {
            // Stops the transfer in both branches.
            DownlaodFile._Instance.StopDownload(URL);
            if (isForce)
            {
                PCController.pcController.checkVersion(new PCController.checkVersionCallback(UIManger.Instance.myCheckVersionCallback));
            }
            else
            {
                Close();
            }
        });
    }
    public void OpenCheckVersion(string AlertString, string downloadURL, bool isforce)
    {
        base.Open();
        DownLoadPar.SetActive(false);
        CheckPar.SetActive(true);
        AlertText.transform.parent.gameObject.SetActive(true);
        AlertText.text = AlertString;
        TitleText.text = "发现新版本";
        isForce = isforce;
        // Rebuilds the layout immediately so the container sizes to the new alert text this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(AlertText.transform.parent.GetComponent<RectTransform>());
        URL = downloadURL;
        if (isForce)
        {
            CancelBtn.gameObject.SetActive(false);
        }
        else
        {
            CancelBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Builds the save path from the last segment of URL, placed in the Downloads folder with the
    /// Desktop as a fallback. For example, a URL ending in /app.exe saves to
    /// &lt;Downloads&gt;\app.exe. If that file already exists, it is launched instead of
    /// downloaded.
    /// </summary>
    public void ChecKDownload()
    {
        string URLExtension;
        URLExtension = Path.GetExtension(URL);
        string appPath = null;
        try
        {
            appPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        }
        catch (Exception)
        {
            ZFTools.AlertTips("获取新版本出错,请前往官网下载", 1f);
            return;
        }

        // For archive URLs, the running program's file name is appended after a space, so it also
        // becomes part of the last path segment used as the file name.
        if (URLExtension.Contains("rar"))
        {
            URL = URL + " " + Path.GetFileName(appPath);

        }
        var aa = URL.Split('/');
        string savePath = GetDownloadsPath();
        if (string.IsNullOrEmpty(savePath) || !Directory.Exists(savePath))
        {
            savePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        if (string.IsNullOrEmpty(savePath))
        {
            ZFTools.AlertTips("获取本地下载路径失败,请前往官网下载", 1f);
            return;
        }
        var TempStr = savePath + "\\" + aa[aa.Length - 1];
        if (!File.Exists(TempStr))
        {
            DownLoadPar.SetActive(true);
            CheckPar.SetActive(false);
            CancelBtn.gameObject.SetActive(false);
            AlertText.transform.parent.gameObject.SetActive(false);
            TitleText.text = "下载更新";
            StartDownload(TempStr);
        }
        else
        {
            CompleteAction("", TempStr);
        }
    }

    [DllImport("Shell32.dll")]
    static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, System.IntPtr hToken, out System.IntPtr ppszPath);

    string downloadFolderGuid = "{374DE290-123F-4565-9164-39C4925E467B}";
    /// <summary>
    /// Asks the shell for the known folder named by downloadFolderGuid. A negative result returns
    /// null, and the caller then falls back to the Desktop.
    /// </summary>
    public string GetDownloadsPath()
    {
        IntPtr outPath;
        var result = SHGetKnownFolderPath(new Guid(downloadFolderGuid), 0x00004000, new IntPtr(0), out outPath);
        if (result >= 0)
        {
            return Marshal.PtrToStringUni(outPath);
        }
        else
        {
            return null;
        }
    }

    public void StartDownload(string path)
    {
        IsLoading = true;
        // Callbacks are registered only when DownlaodFile returns a handler.
        _DownloadHandler _Handler = DownlaodFile._Instance.StartDownload(URL, path);
        if (_Handler == null) return;
        _Handler.RegisteProgressBack(ProgressAction);
        _Handler.RegisteReceiveTotalLengthBack(TotalAction);
        _Handler.RegisteCompleteBack(CompleteAction);
    }

    private void TotalAction(int length)
    {
        // Converts bytes to decimal megabytes; for example, 52,428,800 bytes gives 52.43 Mb.
        M = length / (1000f * 1000f);
        TotalText.text = "Total:" + string.Format("{0:N2}", M) + "Mb";
    }

    private void ProgressAction(float progress)
    {
        // progress is a 0–1 fraction, while the slider and label use percent; for example, 0.4567
        // shows 45.67%.
        Curprogress = progress * 100;
        ProcessSlider.value = Curprogress;
        ProcessText.text = Curprogress.ToString("0.00") + "%";
    }

    /// <summary>
    /// Used both when the download finishes and when the file already existed. It starts the saved
    /// file and then exits the app.
    /// </summary>
    private void CompleteAction(string url, string path)
    {
        IsLoading = false;
        System.Diagnostics.Process.Start(path);
        Application.Quit();
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime is the fixed step, summed here until one second has passed.
    /// Speed is the percent gained since the last reading times M, in kilobytes. For example, going
    /// from 10% to 12% of 50 MB gives 0.02 × 50 × 1000 = 1000 kb/s.
    /// </summary>
    public void FixedUpdate()
    {
        if (IsLoading)
        {
            passedTime += Time.deltaTime;
            if (passedTime >= fpsByDeltatime)
            {
                passedTime = 0;
                double speed = (this.Curprogress - this.lastprogress) * 0.01 * M * 1000;
                SpeedText.text = ((int)speed).ToString() + "kb/s";
                lastprogress = Curprogress;
            }
        }
    }
    /// <summary>
    /// Resets state and text, then closes through the UiappearAnmiEvent animation instead of
    /// base.Close.
    /// </summary>
    public override void Close()
    {
        URL = null;
        ProcessSlider.value = 0;
        SpeedText.text = "";
        TotalText.text = "";
        ProcessText.text = "";
        AlertText.text = "";
        IsLoading = false;
        isForce = false;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
