/*
 * Shows the panel for starting a new design and sends each choice on: free drawing, automatic
 * layout, house-type search, facsimile, or import of a CAD file. Initialize must run first: it
 * registers every button listener, applies the normal layout through JsonValue, and then hides the
 * panel until Open is called. The JsonValue setter turns a "true"/"false" string into button
 * visibility and panel width for the current device, and copies the result into the static
 * ShowState. A CAD import picks a file, checks its size, uploads it, asks the server to convert it
 * to DXF and loads that DXF through a coroutine. Close runs at the end of that import and on every
 * failure.
 */
using Newtonsoft.Json;
using SFB;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.IO;

//新建设计面板
public class DrawWayPanel : MonoBehaviour, UIInterface
{
    public Button closeBtn;//关闭按钮
    public Button autoBtn;//自动布局
    public Button freeBtn;//自由绘制
    public Button searchBtn;
    public Button FasBtn;//传真图
    public Button CADBtn;//CAD说明
    public Button CadTipBtn;//CAD说明

    private string jsonValue;
    public string JsonValue
    {
        get { return jsonValue; }
        set
        {
            // ToLower followed by bool.Parse accepts "True" or "FALSE" as well. Any other text
            // throws before jsonValue is assigned, so the old value stays.
            bool isNormalLayout = bool.Parse(value.ToLower());
            jsonValue = value;
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                // On Windows the auto-layout button is always hidden. The search button shows only
                // in the normal layout, and the panel is 850 wide with it and 715 without it.
                autoBtn.gameObject.SetActive(false);
                searchBtn.gameObject.SetActive(isNormalLayout);
                if(isNormalLayout)
                {
                    BGtransform.sizeDelta = new Vector3(850, 415);
                    Btntransform.sizeDelta = new Vector3(850, 415);
                }
                else
                {
                    BGtransform.sizeDelta = new Vector3(715, 415);
                    Btntransform.sizeDelta = new Vector3(715, 415);
                }
                
            }
            else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                // On iPad the facsimile button is shown and the CAD button is hidden. The search
                // button and the width follow the same rule as on Windows.
                FasBtn.gameObject.SetActive(true);
                CADBtn.gameObject.SetActive(false);
                searchBtn.gameObject.SetActive(isNormalLayout);
                if (isNormalLayout)
                {
                    BGtransform.sizeDelta = new Vector3(850, 415);
                    Btntransform.sizeDelta = new Vector3(850, 415);
                }
                else
                {
                    BGtransform.sizeDelta = new Vector3(715, 415);
                    Btntransform.sizeDelta = new Vector3(715, 415);
                }

            }

            // ShowState is static, so every panel instance and any other reader sees the last
            // layout that was set.
            ShowState = isNormalLayout;
        }
    }
    public static bool ShowState = false;

    public bool State { get { return this.gameObject.activeSelf; } }

    public RectTransform BGtransform;
    public RectTransform Btntransform;

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Initialize()
    {
        // Assigning through the property runs the setter, so the first layout is the normal one.
        // The serialized button and RectTransform fields must already be assigned at this point.
        JsonValue = "true";
        closeBtn.onClick.AddListener(() => {
            Close();
            // These PCController flags are reset before the view goes back to iOS.
            PCController.isNewBuildBtnClick = false;
            PCController.isDesignBtnClick = false;
            PCController.saveStatus = 0;
            PCController.backExitDesign = true;
            CUserInterface.fnBackToIosView();
        });
        autoBtn.onClick.AddListener(delegate {
            DesignInfoData(2);
        });
        freeBtn.onClick.AddListener(delegate {
            DesignInfoData(1);
        });

        searchBtn.onClick.AddListener(() =>
        {
            // Without an internet connection only a toast is shown and the panel stays open.
            if (ZFTools.IsConnectInternet())
            {
                HouseUIManger.Instance.HouseTypeSearch.Open();
                Close();
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请检查网络", 0);
            }
        });

        FasBtn.onClick.AddListener(() =>
        {
            UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = true;
            PCController.backExitDesign = false;
            CSencesController.Instance.fnClickHomePageLevel();
        });

        CADBtn.onClick.AddListener(() =>
        {
            var extensions = new[] {
            new ExtensionFilter("cad Files", "dwg", "dxf" ),
                };
            // The picker is asynchronous and single-select. An empty paths array means nothing was
            // chosen.
            StandaloneFileBrowser.OpenFilePanelAsync("打开文件", "", extensions, false, (string[] paths) =>
            {
                if (paths.Length > 0)
                {
                /// Bool:标记文件大小是否超过指定大小 true表示超过
                    if(GetFileSizeOut(paths[0], 50))
                    {
                        ZFTools.AlertTips("CAD文件不可超过50Mb,请修改后重试",3);
                        return;
                    }

                    ZFTools.OpenLoadingPanel("正在识别CAD",true);

                    // Backslashes become forward slashes before the path is uploaded.
                    string CADPath = paths[0].Replace("\\", "/").Trim();
                    uploadDwgFile(CADPath);



                }
                else
                {
                    ZFTools.AlertTips("CAD文件未打开",1);
                }
            });
        });


        CadTipBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open("1.CAD版本支持2019及以下版本\r\n2.支持上传dwg或dxf的文件.\r\n3.文件最大不超过50M\r\n4.打开图纸,输入UNITS后,在图形单位界面确认图纸单位为”毫米”  \r\n5.图纸在模型空间绘制 \r\n6.墙壁由两条平行线构成,平行线间距大于等于50毫米,小于等于400毫米 \r\n7.墙壁长度大于等于400毫米 \r\n8.墙壁需要设置图层为WALL或结尾是”墙”的图层 \r\n9.门由直线和弧线组成 \r\n10.门/窗/垭口,需要设置图层为WINDOW \r\n11.如果是多层图纸,需要手动框选将每一层复制到一个新的dwg文件中,然后保存成单层文件后再上传识别 \r\n", "", "我知道了", "CAD上传规范", (bool result) => { });
            GlobalAlterPanel.Instance.contentText.alignment = TextAnchor.LowerLeft;
        });



        this.gameObject.SetActive(false);
    }

    /**
    /// Bool:标记文件大小是否超过指定大小 true表示超过
    */
    private bool GetFileSizeOut(String filePath , float MB) {

        FileInfo fileInfo = new FileInfo(filePath);

        double sbytes = (double)fileInfo.Length;

        //超过的话 return true
        //没超过 return false
        if (sbytes/ (1024 * 1024) >= MB)
            return true;
        else
            return false;
    }

    private void DesignInfoData(int index) {
        //绘图方式  1:自由绘制 2:自动布局  1.7新增参数
        string json = JsonConvert.SerializeObject(new DesignHouseLayoutInfoData() {
            ProvideVersion = index, mobileSelectDrawType = -1, ScanningJsonUrl = null
        });
        // The serialized info always carries mobileSelectDrawType -1 and a null ScanningJsonUrl.
        // Only the draw mode changes between the two buttons.
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(json);
        Close();
    }

    public void uploadDwgFile(string dwgFilePath)
    {
        // The import has two server steps: upload the file, then identify its layout from the
        // returned server path. Each failure branch shows the same alert and calls Close, which
        // also hides the loading panel opened by the CAD button.
        PCController.pcController.personUploadFiles(dwgFilePath, Path.GetFileNameWithoutExtension(dwgFilePath), (bool n, UploadFilesReponseData tempData) =>
           {
               if (n && tempData.IsOperationSuccess)
               {
                   if (tempData.Result.Count > 0)
                   {
                       // Only the first upload result is used.
                       string ServerPathInfo = tempData.Result[0].ServerPathInfo;
                       
                       Debug.Log("pathInfo = " + ServerPathInfo);
                       PCController.pcController.personIdentifyLayoutDwgToDxf(ServerPathInfo, (bool isSuccess, IdentifyLayoutDwgToDxfReponseData resultData) =>
                       {
                           if (isSuccess && resultData.IsOperationSuccess)
                           {

                               // Close is not called here. Deactivating the GameObject would stop
                               // this coroutine, so Close waits until the DXF has loaded.
                               StartCoroutine(LoadDXF(isSuccess, resultData));

                           }
                           else
                           {
                               ZFTools.AlertTips("CAD文件导入失败，请重试", 1f);
                               Close();
                           }
                       });
                   }
                   else
                   {
                       ZFTools.AlertTips("CAD文件导入失败，请重试", 1f);
                       Close();
                   }
               }
               else
               {
                   ZFTools.AlertTips("CAD文件导入失败，请重试", 1f);
                   Close();
               }
           });
    }
    IEnumerator LoadDXF(bool isSuccess, IdentifyLayoutDwgToDxfReponseData resultData)
    {
        // The coroutine waits until DrawRoomScript has finished loading the returned DXF URL, then
        // closes the panel.
        yield return DrawRoomScript.drawRoomScript.LoadDXF(null, resultData.Result.dxfFileURL);

        Close();
    }
    public void Close()
    {

        ZFTools.CloseLoadingPanel();
        ZFTools.CleanCursStatus();

        this.gameObject.SetActive(false);
    }
}
