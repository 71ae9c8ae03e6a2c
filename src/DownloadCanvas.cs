/*
 * A lazily created progress panel downloads files one at a time through DownlaodFile. The urls
 * dictionary holds pending downloads, keyed by local path. Each completion removes its path and
 * starts the next entry, and an empty dictionary triggers the completion callback and closes the
 * panel. FixedUpdate derives a speed once per second from the change in progress and the total
 * size, while the close button cancels every pending entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class DownloadCanvas : MonoBehaviour
{
    private static DownloadCanvas instance;
    /// <summary>
    /// On first access the panel is instantiated from a Resources prefab. DontDestroyOnLoad keeps
    /// it alive across scene loads.
    /// </summary>
    public static DownloadCanvas Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/DownloadCanvas")).GetComponent<DownloadCanvas>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    public Slider ProcessSlider;
    public Text SpeedText;
    public Text ProcessText;
    public Text TotalText;

    public Button CloseBtn;

    public Action<string> AccomplishAct;
    public Action<int> CloseAct;

    /// <summary>
    /// Maps the forward-slash local path to its URL. Add throws if the same path is queued twice.
    /// </summary>
    private Dictionary<string, string> urls = new Dictionary<string, string>();

    /// <summary>
    /// Total size in megabytes. For example, 2,500,000 bytes gives 2.5 and displays "Total:2.50Mb".
    /// </summary>
    private double M;

    public void Start()
    {
        // Stops all queued entries, not just the running one, then reports 0 to CloseAct.
        CloseBtn.onClick.AddListener(() =>
        {
            foreach (var url in urls)
            {
                DownlaodFile._Instance.StopDownload(url.Value);
            }
            urls.Clear();
            if (CloseAct != null)
                CloseAct.Invoke(0);
            Close();
        });
    }

    /// <summary>
    /// Queues one file without clearing earlier entries and starts it at once. It returns silently
    /// on an empty URL or path.
    /// </summary>
    public void StartDownload(string URL,string path,Action<string> accomplishAct)
    {
        if (string.IsNullOrEmpty(URL) || string.IsNullOrEmpty(path))
        {
            return;
        }
        
        gameObject.SetActive(true);
        IsLoading = true;
        AccomplishAct = accomplishAct;

        // The normalized path is the key that CompleteAction later removes.
        path = path.Replace('\\','/');

        urls.Add(path, URL);
        
        _DownloadHandler download;

        download = DownlaodFile._Instance.StartDownload(URL,path);

        // If the download could not start, the entry is dropped, and loading ends only when
        // nothing else is pending.
        if (download == null)
        {
            urls.Remove(path);
            if (urls.Count == 0)
                IsLoading = false;
            return;
        }

        download.RegisteProgressBack(ProgressAction);
        download.RegisteReceiveTotalLengthBack(TotalAction);
        download.RegisteCompleteBack(CompleteAction);
    }

    /// <summary>
    /// Replaces the pending set and starts only the first entry. CompleteAction chains the rest one
    /// by one, and a null or empty dictionary does nothing.
    /// </summary>
    public void StartDownload(Dictionary<string, string> urlDic, Action<string> accomplishAct, Action<int> closeAct = null)
    {
        if (urlDic != null && urlDic.Count > 0)
        {
            gameObject.SetActive(true);
            IsLoading = true;
            AccomplishAct = accomplishAct;
            CloseAct = closeAct;
            urls.Clear();
            foreach (var element in urlDic)
            {
                var path = element.Key.Replace('\\', '/');
                urls.Add(path, element.Value);
            }
            _DownloadHandler download;

            download = DownlaodFile._Instance.StartDownload(urls.First().Value, urls.First().Key);

            if (download == null)
            {
                return;
            }

            download.RegisteProgressBack(ProgressAction);
            download.RegisteReceiveTotalLengthBack(TotalAction);
            download.RegisteCompleteBack(CompleteAction);
        }
    }

    private void TotalAction(int length)
    {
        M = length / 1000000f;
        TotalText.text = "Total:" + string.Format("{0:N2}", M) + "Mb";
    }

    private float fpsByDeltatime = 1f;

    private float passedTime = 0;

    public float lastprogress = 0;
    public float Curprogress = 0;
    private void ProgressAction(float progress)
    {
        // Converts the 0–1 fraction to a percent. For example, 0.4567 becomes 45.67 and shows
        // "45.67%".
        Curprogress = progress*100f;
        ProcessSlider.value = Curprogress;
        ProcessText.text = Curprogress.ToString("0.00") + "%";
    }

    /// <summary>
    /// Each finished download triggers either the next queued one or, once the queue is empty, the
    /// completion tip, the callback with the last path, and Close.
    /// </summary>
    private void CompleteAction(string url, string path)
    {
        if (urls.ContainsKey(path))
        {
            urls.Remove(path);
        }
        if (urls.Count == 0)
        {
            IsLoading = false;
            if (AccomplishAct != null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("下载完成！", 2f);
                AccomplishAct.Invoke(path);
            }
            Close();
        }
        else
        {
            _DownloadHandler download;

            download = DownlaodFile._Instance.StartDownload(urls.First().Value, urls.First().Key);

            if (download == null)
            {
                return;
            }

            download.RegisteProgressBack(ProgressAction);
            download.RegisteReceiveTotalLengthBack(TotalAction);
            download.RegisteCompleteBack(CompleteAction);
        }
    }

    public bool IsLoading = false;
    /// <summary>
    /// Accumulates frame time and updates the speed text about once per second.
    /// </summary>
    public void FixedUpdate()
    {
        if (IsLoading)
        {
            passedTime += Time.deltaTime;

            if (passedTime >= fpsByDeltatime)
            {
                passedTime = 0;

                // Percent change times size gives kilobytes. For example, 40→45 with M = 2 gives
                // 0.05 × 2 × 1000 = 100 kb/s.
                var speed = ((Curprogress - lastprogress)*0.01) * M * 1000;//kb/s

                SpeedText.text = ((int)speed).ToString() + "kb/s";
                lastprogress = Curprogress;
            }
        }
    }

    /// <summary>
    /// Resets the UI and pending queue and clears AccomplishAct. CloseAct is kept, and downloads
    /// are stopped by the close button, not here.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);

        ProcessSlider.value = 0;
        SpeedText.text = "";
        TotalText.text = "";
        ProcessText.text = "";
        IsLoading = false;
        AccomplishAct = null;
        urls.Clear();
    }
}
