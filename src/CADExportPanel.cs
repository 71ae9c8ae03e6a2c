/*
 * Collects CAD export options and an email address, checks them and sends them as JSON through
 * CUserInterface. The toggle listeners keep at least one map type and one format checked.
 * ExportEnd is later called with a drawing ID and asks for download URLs. Its callback matches
 * them against the export in progress, lets the user pick a folder, downloads the DWG and PDF
 * files and opens the folder. SetCommitState shows one of four result views, and Close hides them
 * all again.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class CADExportPanel : UIBase
{
  private enum AcommplishType
  {
    Acommplish,
    Wait,
    Close,
    Fail
  }

  public Button CloseBtn;
  public Toggle WallAllethicMapTog;
  public Toggle FurnitureDimensionMapTog;
  public Toggle formatDwgTog;
  public Toggle formatPDFTog;
  public InputField EmailInput;
  public Button ConfirmBtn;
  public GameObject SurePanel;
  public GameObject LoadingImage;
  public GameObject AccomplishShow;
  public GameObject AccomplishWaitShow;
  public GameObject AccomplishCloseShow;
  public GameObject AccomplishFailShow;
  public Button CompleteBtn;

  public override void Init()
  {
    //退出button点击关闭窗口
    CloseBtn.onClick.AddListener(() =>
    {
      Close();
    });
    // Unchecking the last map type re-checks the other one.
    WallAllethicMapTog.onValueChanged.AddListener(a =>
    {
      if (!WallAllethicMapTog.isOn && !FurnitureDimensionMapTog.isOn)
      {
        FurnitureDimensionMapTog.isOn = true;
      }
    });
    FurnitureDimensionMapTog.onValueChanged.AddListener(a =>
    {
      if (!WallAllethicMapTog.isOn && !FurnitureDimensionMapTog.isOn)
      {
        WallAllethicMapTog.isOn = true;
      }
    });
    // When neither format is left checked, DWG is re-checked, whichever toggle was cleared.
    formatDwgTog.onValueChanged.AddListener(a =>
    {
      if (!formatDwgTog.isOn && !formatPDFTog.isOn)
      {
        formatDwgTog.isOn = true;
      }
    });
    formatPDFTog.onValueChanged.AddListener(a =>
    {
      if (!formatDwgTog.isOn && !formatPDFTog.isOn)
      {
        formatDwgTog.isOn = true;
      }
    });
    ConfirmBtn.onClick.AddListener(() =>
    {
      CommitCAD();
    });
    CompleteBtn.onClick.AddListener(() =>
    {
      Close();
    });
  }

  public bool CheckEmail(string strEmail)
  {
    var ret = false;
    var strbuf = "abcdefghijklmnopqrstuvwxyz_-.0123456789";
    var strnew = strEmail.Trim();
    if (strnew != null && strnew.Length != 0)
    {

      //判断是否存在@符号
      if (strnew.IndexOf("@") < 0)
      {
        ret = true;
        return ret;
      }

      string[] strarry = strnew.Split('@');

      foreach (var strarr in strarry)
      {
        int nLen = strarr.Length;

        if (nLen == 0)
        {
          ret = true;
          return ret;
        }

        int i;
        string strch;
        for (i = 0; i < nLen; i++)
        {
          // Lowercasing lets uppercase letters pass the lowercase character list.
          strch = strarr.Substring(i, 1).ToLower();
          if (strbuf.IndexOf(strch) < 0)
          {
            ret = true;
            return ret;
          }
        }
      }
    }
    return ret;
  }

  public void CommitCAD()
  {
    if (string.IsNullOrEmpty(EmailInput.text))
    {
      AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入您的邮箱地址", 2.5f);
      return;
    }
    if (CheckEmail(EmailInput.text))
    {
      AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入正确的邮箱地址", 2.5f);
      return;
    }
    ZFTools.setCADEmailAddress(EmailInput.text);
    LoadingImage.SetActive(true);
    SurePanel.SetActive(true);
    AccomplishShow.SetActive(false);
    CompleteBtn.gameObject.SetActive(false);

    CAD_RequestData reqdata;
    reqdata = new CAD_RequestData();
    reqdata.WallAllethicMap = WallAllethicMapTog.isOn;
    reqdata.FurnitureDimensionMap = FurnitureDimensionMapTog.isOn;
    // DWG only gives "_dwg", both give "_dwg_pdf" and PDF only gives "_pdf". Neither falls back to
    // "dwg", without the underscore.
    var format = "";
    if (formatDwgTog.isOn)
    {
      format += "_dwg";
    }
    if (formatPDFTog.isOn)
    {
      format += "_pdf";
    }
    if ((!formatDwgTog.isOn) && (!formatPDFTog.isOn))
    {
      format = "dwg";
    }
    reqdata.Format = format;
    reqdata.Email = EmailInput.text;

    var data = JsonConvert.SerializeObject(reqdata);
    CUserInterface.userInterface.fnCADExportCommit(data);
  }

  public override void Open(string str)
  {
    base.Open(str);
    var emailStr = ZFTools.getCADEmailAddress();
    if (!string.IsNullOrEmpty(emailStr))
    {
      EmailInput.text = emailStr;
    }
  }
  public override void Close()
  {
    LoadingImage.SetActive(false);
    SurePanel.SetActive(false);
    AccomplishShow.SetActive(false);
    AccomplishWaitShow.SetActive(false);
    AccomplishCloseShow.SetActive(false);
    AccomplishFailShow.SetActive(false);
    CompleteBtn.gameObject.SetActive(false);
    transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
  }

  public void ExportEnd(int DwgID)
  {
    // The URLs arrive asynchronously in GetURLsForDwgCallback.
    PCController.pcController.personGetURLsForDwgGenerated(DwgID, GetURLsForDwgCallback);
  }

  public void ExportOutTime()
  {
    // A timeout shows the waiting result view.
    SetCommitState(AcommplishType.Wait);
  }
  void GetURLsForDwgCallback(bool status, GetURLsForDwgGeneratedResponseData data)
  {
    // Needs a successful call and an export in progress, marked by a nonzero CadExportingID.
    if (status && data.IsOperationSuccess && CreateCADdata.createCADdata.CadExportingID != 0)
    {
      foreach (var _result in data.Result)
      {
        if (CreateCADdata.createCADdata.CadExportingID == _result.DwgID)
        {
          // An entry needs at least one URL. If no entry matches with a URL, the method returns
          // without changing the panel.
          if (!string.IsNullOrEmpty(_result.DwgDownloadURL)||!string.IsNullOrEmpty(_result.PDFDownloadURL))
          {
            CreateCADdata.createCADdata.CadExportingEnd();
            var exportName = "";
            var timeStr = System.DateTime.Now.ToString("yyMMddHHmmss");
            if (ZFTools.IsCurrentScene(0))
            {
              // The name is built from the drawing ID, a yyMMddHHmmss timestamp and a suffix.
              // Outside scene 0, the current program's name is inserted after the ID.
              exportName = string.Format("{0}-{1}-{2}", _result.DwgID, timeStr, "方案");
            }
            else
            {
              exportName = string.Format("{0}-{1}-{2}-{3}", _result.DwgID, ShareMethods.currentProgramData.name, timeStr, "方案");
            }
            SFB.StandaloneFileBrowser.OpenFolderPanelAsync("选择文件夹", "", false, (path) =>
            {
              // Cancelling the picker yields a null or empty path array.
              if (path != null && path.Length != 0 && !string.IsNullOrEmpty(path[0]))
              {
                Dictionary<string, string> pathDic = new Dictionary<string, string>();
                // Only formats that are still checked and have a URL are downloaded, each to the
                // chosen folder joined with a backslash.
                if (formatDwgTog.isOn && !string.IsNullOrEmpty(_result.DwgDownloadURL))
                {
                  pathDic.Add(path[0] + "\\" + exportName + ".dwg", _result.DwgDownloadURL);
                }
                if (formatPDFTog.isOn && !string.IsNullOrEmpty(_result.PDFDownloadURL))
                {
                  pathDic.Add(path[0] + "\\" + exportName + ".pdf", _result.PDFDownloadURL);
                }
                DownloadCanvas.Instance.StartDownload(pathDic, (strpath) =>
                {
                  SetCommitState(AcommplishType.Acommplish);
                  var result = path[0];
                  // Opens the chosen folder in Explorer, with any quotes stripped before it is
                  // wrapped in quotes.
                  System.Diagnostics.Process.Start("explorer.exe", "\"" + result.Replace("\"", "") + "\"");
                }, (n) =>
                {
                  SetCommitState(AcommplishType.Close);
                });
              }
              else
              {
                SetCommitState(AcommplishType.Close);
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("您已取消保存", 1f);
              }
            });
            return;
          }
        }
      }
    }
    else
    {
      SetCommitState(AcommplishType.Fail);
      ZFTools.AlertTips("CAD生成提交失败 : "+data.ErrorMessage, 2f);
    }
  }

  /// <summary>
  /// Hides loading and shows the result panel and the complete button. It only switches views on,
  /// and Close is what hides them.
  /// </summary>
  void SetCommitState(AcommplishType type)
  {
    LoadingImage.SetActive(false);
    SurePanel.SetActive(true);
    CompleteBtn.gameObject.SetActive(true);

    switch (type)
    {
      case AcommplishType.Acommplish:
        AccomplishShow.SetActive(true);
        break;
      case AcommplishType.Wait:
        AccomplishWaitShow.SetActive(true);
        break;
      case AcommplishType.Close:
        AccomplishCloseShow.SetActive(true);
        break;
      case AcommplishType.Fail:
        AccomplishFailShow.SetActive(true);
        break;
    }
  }
}
