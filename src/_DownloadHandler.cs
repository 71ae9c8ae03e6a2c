using System;
using System.IO;
using System.Net;

/// <summary>
/// One download of DownlaodFile. The body goes to path + ".tmp" and is renamed to path when
/// complete. Total length (bytes), progress (0 to 1) and completion (url, path) are reported on
/// the main thread.
/// </summary>
public class _DownloadHandler
{
    private readonly string url;
    private readonly string path;
    private Action<float> progressBack;
    private Action<int> totalLengthBack;
    private Action<string, string> completeBack;
    private volatile bool stopped;

    public _DownloadHandler(string url, string path)
    {
        this.url = url;
        this.path = path;
    }

    public void RegisteProgressBack(Action<float> back)
    {
        progressBack = back;
    }

    public void RegisteReceiveTotalLengthBack(Action<int> back)
    {
        totalLengthBack = back;
    }

    public void RegisteCompleteBack(Action<string, string> back)
    {
        completeBack = back;
    }

    public void Stop()
    {
        stopped = true;
    }

    // Runs on a pool thread.
    public void Run()
    {
        string tempPath = path + ".tmp";
        using (WebResponse response = WebRequest.Create(url).GetResponse())
        using (Stream input = response.GetResponseStream())
        using (FileStream output = File.Create(tempPath))
        {
            long total = response.ContentLength;
            Loom.QueueOnMainThread(() => { if (totalLengthBack != null) totalLengthBack((int)total); });
            byte[] buffer = new byte[81920];
            long done = 0;
            float reported = 0;
            int read;
            while (!stopped && (read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
                done += read;
                float progress = total > 0 ? (float)done / total : 0;
                // Progress is reported in steps of at least one percent.
                if (progress - reported >= 0.01f || progress >= 1)
                {
                    reported = progress;
                    Loom.QueueOnMainThread(() => { if (progressBack != null) progressBack(progress); });
                }
            }
        }
        if (stopped)
        {
            File.Delete(tempPath);
            return;
        }
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        File.Move(tempPath, path);
        Loom.QueueOnMainThread(() => { if (completeBack != null) completeBack(url, path); });
    }
}
