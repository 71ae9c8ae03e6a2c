using System.Collections.Generic;

/// <summary>
/// File downloads for the update and download panels: one pool thread per URL, callbacks on the
/// main thread.
/// </summary>
public class DownlaodFile
{
    public static readonly DownlaodFile _Instance = new DownlaodFile();

    private readonly Dictionary<string, _DownloadHandler> running = new Dictionary<string, _DownloadHandler>();

    /// <summary>
    /// Starts fetching url into path. Null when either is empty or url is already being fetched.
    /// </summary>
    public _DownloadHandler StartDownload(string url, string path)
    {
        if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(path) || running.ContainsKey(url))
        {
            return null;
        }
        _DownloadHandler handler = new _DownloadHandler(url, path);
        running.Add(url, handler);
        Loom.RunAsync(() =>
        {
            try
            {
                handler.Run();
            }
            finally
            {
                Loom.QueueOnMainThread(() =>
                {
                    if (running.ContainsKey(url) && running[url] == handler) running.Remove(url);
                });
            }
        });
        return handler;
    }

    /// <summary>
    /// Stops the download of url; its partial file is removed and no completion is reported.
    /// </summary>
    public void StopDownload(string url)
    {
        _DownloadHandler handler;
        if (url != null && running.TryGetValue(url, out handler))
        {
            handler.Stop();
            running.Remove(url);
        }
    }
}
