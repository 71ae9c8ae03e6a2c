/*
 * Lets the user pick one PNG or JPG image through a native file dialog, loads it into a Texture2D,
 * and reports the outcome through a stored callback. It also opens native save dialogs for writing
 * a texture to disk, for handing a URL and a chosen path to a caller, and for exporting a PDF. The
 * single instance is created on first access to Instance. OpenDiaogBack stores its callback in a
 * field before the dialog opens. The dialog's result handler reads that field only when the dialog
 * closes, so a second call before then changes which callback gets the result.
 */
using System;
using System.IO;
using SFB;
using UnityEngine;
using UnityEngine.UI;

public class SelectPicturePanel
{
    private static SelectPicturePanel _instance;

    public static SelectPicturePanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SelectPicturePanel();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Called once for each picked-file outcome with the texture, the path and a success flag;
    /// every failure path passes false, and none of them hands back a loaded texture.
    /// </summary>
    private Action<Texture2D, string, bool> CallBack;

    public void OpenDiaogBack(Action<Texture2D, string, bool> callback)
    {
        this.CallBack = callback;

        this.OpenDialog();
    }

    private void OpenDialog()
    {
        // Both locals stay null unless an image loads, so the cancel branch reports nulls.
        string imagePath = null;
        Texture2D texture = null;

        var extensions = new[] {
            new ExtensionFilter("Image Files", "png", "jpg" ),
        };

        // Multiselect is false, and the handler runs only after the panel closes.
        StandaloneFileBrowser.OpenFilePanelAsync("打开文件", "", extensions, false, (string[] paths) =>
        {
            string imgP = string.Empty;

            // An empty array means the dialog was cancelled; this reports failure without showing
            // an alert.
            if (paths.Length == 0)
            {
                if (this.CallBack != null)
                {
                    this.CallBack(texture, imagePath, false);
                }
                return;
            }

            // Matching paths are joined with newlines; with single selection there is at most one,
            // and the Trim below drops the trailing newline, e.g. "C:\pics\a.png\n" becomes
            // "C:/pics/a.png".
            for (var i = 0; i < paths.Length; ++i)
            {
                // The match ignores case, so a name ending in ".PNG" or ".JPG" is accepted as well.
                if (paths[i].EndsWith(".png", StringComparison.OrdinalIgnoreCase) || paths[i].EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                    imgP += paths[i] + "\n";
            }
            if (!string.IsNullOrEmpty(imgP))
            {
                imgP = imgP.Replace("\\", "/").Trim();
                // bytes starts as null, so if the read throws and the retry never runs, the null
                // check below shows the permission alert.
                byte[] bytes = null;
                Vector2 imgSize = Vector2.zero;
         

                try
                {
                    FileUtility.FileInfo(imgP,out bytes,out imgSize);
                }
                catch (UnauthorizedAccessException err)
                {
                    // Handles only a read-only file: clear that attribute and retry the read once;
                    // any other cause leaves bytes null.
                    FileAttributes attr = System.IO.File.GetAttributes(imgP);

                    if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        attr = attr & ~FileAttributes.ReadOnly;
                        File.SetAttributes(imgP, attr);
                        FileUtility.FileInfo(imgP, out bytes, out imgSize);
                    }
                }
 
                if (bytes != null)
                {
                    // Either side over 4096 rejects the image, e.g. 5000 by 300 fails, but 4096 by
                    // 4096 passes.
                    if (imgSize.x > 4096 || imgSize.y > 4096)
                    {
                        ZFTools.AlertTips("图片宽度和高度最大不能超过4096像素,当前图片宽:" + imgSize.x + " 高:" + imgSize.y, 3f);
                        if (this.CallBack != null)
                        {
                            this.CallBack(null, null, false);
                        }
                    }
                    else
                    {
                        // The 2x2 size is a placeholder; LoadImage resizes the texture to the
                        // decoded image.
                        texture = new Texture2D(2, 2);
                        texture.LoadImage(bytes);
                        texture.Apply();
                        texture.EncodeToPNG();
                        imagePath = imgP;
                        if (this.CallBack != null)
                        {
                            this.CallBack(texture, imagePath, true);
                        }
                    }
                }
                else
                {
                    ZFTools.AlertTips("没有权限读取该文件,请确认系统权限后重试", 3f);

                    if (this.CallBack != null)
                    {
                        this.CallBack(null, null, false);
                    }
                }
            }
            else
            {
                ZFTools.AlertTips("文件格式有误,请确认后重试", 3f);

                if (this.CallBack != null)
                {
                    this.CallBack(null, null, false);
                }
            }

        });

    }

    /// <summary>
    /// A null texture does nothing. Pixels are copied into a new ARGB32 texture, so the source must
    /// allow GetPixels.
    /// </summary>
    public void SaveProject(Texture2D texture)
    {
        if(texture!=null)
        {
            var extensions = new[] {
            new ExtensionFilter("","png"),
            new ExtensionFilter("","jpg"),
        };

            // The default file name is a twelve-digit stamp running from year to second.
            string str = System.DateTime.Now.ToString("yyMMddHHmmss");

            StandaloneFileBrowser.SaveFilePanelAsync("保存文件", "", str, extensions, (string path) =>
            {
                if (!string.IsNullOrEmpty(path))
                {
                    string temp = path;
                    Texture2D temTexture = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);

                    temTexture.SetPixels(0, 0, texture.width, texture.height, texture.GetPixels());
                    temTexture.Apply();

                    var extension = Path.GetExtension(temp);

                    Byte[] fileData = null;
                    // Only an exact lowercase ".png" gets PNG encoding; any other extension,
                    // including ".PNG", is written as JPG.
                    if (extension.Equals(".png"))
                    {
                        fileData = temTexture.EncodeToPNG();
                    }
                    else
                    {
                        fileData = temTexture.EncodeToJPG();
                    }

                    if (fileData != null)
                    {
                        ZFTools.FileWrite(temp, fileData);
                    }

                    // The temporary copy is destroyed after writing; the tip is shown whether or
                    // not data was written.
                    GameObject.Destroy(temTexture);
                    
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存图片", 1f);
                }

            });
        }
    }
    
    /// <summary>
    /// Does nothing unless both url and callback are given; it only picks a path and leaves the
    /// saving to callback.
    /// </summary>
    public void SaveProject(string url, SaveProjectCallback callback)
    {
        if (!string.IsNullOrEmpty(url) && callback != null)
        {
            var extensions = new[] {
            new ExtensionFilter("","png"),
            new ExtensionFilter("","jpg"),
        };

            string str = System.DateTime.Now.ToString("yyMMddHHmmss");

            StandaloneFileBrowser.SaveFilePanelAsync("保存文件", "", str, extensions, (string path) =>
            {
                if (!string.IsNullOrEmpty(path))
                {
                    callback(url, path);
                }

            });
        }
    }

    public void SavePdf(ExportData data)
    {
        var extensions = new[] {
            new ExtensionFilter("","pdf"),
       };

        var now = System.DateTime.Now.ToString("yyMMddHHmmss");

        string Spotting = "";

        if (ZFTools.IsCurrentScene(SceneType.Scene3D))
        {
            // In the 3D scene the name is client-time-suffix; otherwise the current program name
            // is inserted after the client name.
            Spotting = string.Format("{0}-{1}-{2}", data.clientName, now, "方案");
        }
        else
        {
            Spotting = string.Format("{0}-{1}-{2}-{3}", data.clientName, ShareMethods.currentProgramData.name, now, "方案");
        }

        StandaloneFileBrowser.SaveFilePanelAsync("保存文件", "", Spotting, extensions, (string path) =>
        {
            if (!string.IsNullOrEmpty(path))
            {
                GeneratingPdf.Instance.Open(data, path);
                // The success tip follows as soon as Open returns.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存pdf成功", 1f);
            }

        });
    }

    public delegate void SaveProjectCallback(string url,string savePath);
    
}
