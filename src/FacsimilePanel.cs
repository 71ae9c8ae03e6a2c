/*
 * Runs a tracing-image scan. UploadImage sends a local image, keeps the returned server path in
 * scanPath and starts a layout scan. The retry button scans that same path again with the next
 * scan count. ScanHouseLaoutCallback passes the resulting JSON to CSencesController and stores the
 * returned image URL on the current program data. SetIndex ends the flow by reporting an index,
 * reopening the UI and switching the top panel to wall drawing; the confirm button passes "1", and
 * the other exits pass "2".
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class FacsimilePanel : UIBase
{
    public GameObject endUI;

    public Button sureBtn, agaginBtn, clearBtn;

    private string scanPath;

    // 扫描次数
    private int scaninIndex;

    public override void Init()
    {
        base.Init();
        sureBtn.onClick.AddListener(delegate
        {
            SetIndex("1");
        });
        agaginBtn.onClick.AddListener(delegate
        {
            // The count cycles 1, 2, 3. After Open sets it to 1, retries send 2, then 3, then
            // reset to 0 and increment to 1, and so on.
            if (scaninIndex > 2)
            {
                scaninIndex = 0;
            }
            scaninIndex++;
            ZFTools.OpenLoadingPanel("正在扫描", true); 
            // Clears the drawing script's earlier OpenCV data before the rescan.
            DrawRoomScript.drawRoomScript.clearOpenCVData();
            PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback);
        });
        clearBtn.onClick.AddListener(delegate
        {
            SetIndex("2");
        });
    }

    void SetIndex(string index)
    {
        CSencesController.Instance.closeFacsimileScanningStatus(index);
        UIBaseManger.Instance.CloseAll();
        UIBaseManger.Instance.Open();
        // These top-panel changes run after the UI has been reopened.
        UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
        UIBaseManger.GetWindow<TopOpratePanel>().drawWallBtn.isOn = true; 
    }

    public override void Open(string str)
    {
        base.Open(str);
        endUI.SetActive(false);
        // Each Open resets the scan state, so nothing from an earlier session is reused.
        scanPath = "";
        scaninIndex = 1;
    }
     
    public void UploadImage(string url)
    {
        // An empty url only closes the loading panel. A url whose file does not exist does nothing
        // further.
        if (string.IsNullOrEmpty(url))
        {
            ZFTools.CloseLoadingPanel();
            return;
        }
        string localImageName = Path.GetFileName(url);
        if (File.Exists(url) && !string.IsNullOrEmpty(localImageName))
        {
            PCController.pcController.personUploadFiles(url, localImageName, delegate (bool n, UploadFilesReponseData tempData)
            {
                if (n && tempData.IsOperationSuccess)
                {
                    // Only the first result is used: its server path feeds the scan, and its file
                    // URL goes to CUserInterface.
                    if (tempData.Result.Count > 0)
                    {
                        scanPath = tempData.Result[0].ServerPathInfo;
                        string fileNmaePicUrl = tempData.Result[0].FileUrl;
                        CUserInterface.userInterface.fnSetFasimilePicture(fileNmaePicUrl);
                        ZFTools.OpenLoadingPanel("正在上传中", true);
                        PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback); 
                    }
                    else
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("临摹图上传失败.请重新尝试." + tempData.ErrorMessage, 0);
                        SetIndex("2");
                    }
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("临摹图上传失败.请重新尝试." + tempData.ErrorMessage, 0);
                    SetIndex("2");
                }
            });
        }
    }

    void ScanHouseLaoutCallback(bool state, ScanCoreHouseLayoutDiagramReponseData data)
    {
        // Both of these run before the outcome is checked, so both branches get them.
        ZFTools.CloseLoadingPanel();
        DrawRoomScript.drawRoomScript.UserCompanyRange = PCController.getCurrentRangeTypeString();
        if (state && data.IsOperationSuccess)
        {
            CSencesController.Instance.facsimileScanningEnd(data.Result.Json);
            // The two URL fields change only when a non-empty image URL comes back; otherwise they
            // keep their earlier values.
            if (!string.IsNullOrEmpty(data.Result.ImageUrl))
            {
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = data.Result.ImageUrl;
				 ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = data.Result.ImageUrl;
            }
            SetIndex("2");
        }
        else
        {
            SetIndex("2");
        }
    }
}
