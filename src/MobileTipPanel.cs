/*
 * Drives the on-screen tips and the draggable crosshair (DragMouse) used to start drawing a floor
 * plan on mobile. Init wires the three buttons. FasSetAnchorBtnAction fixes the start point at the
 * crosshair. ResetAnchorBtnAction ends drawing and brings the crosshair back. GuidEnterAction
 * resumes drawing from the DotPos that FasSetAnchorBtnAction saved. SetMoveAnchor switches between
 * the "crosshair visible" state and the "reset tip visible" state, and other panels reach this
 * class through MobileUIManager.GetWindow. changeUILanguage refreshes every tip text and rebuilds
 * layouts so the sized backgrounds follow the new text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 移动端新手引导类
/// </summary>
public class MobileTipPanel : MobileUIBase
{
    /* 新手引导提示框 */
    public GameObject FascimileTip;//拖动量尺到底图处的提示
    public GameObject FasSliderHand;//引导拖动户型点的手型动画
    public GameObject FacDragDotTip;//拖动十字架小圆点到初始位置提示
    public GameObject SliderDrawTip;//滑动屏幕开始绘制房屋户型提示
    public GameObject DragDotTip;//拖动十字架到屏幕提示
    public GameObject DragDotPop;//户型线超出范围提示
    public GameObject ResetAnchorTip;//重置十字架提示
    public Button ResetAnchorBtn;
    public GameObject DragMouse;//拖拽的十字架小圆圈
    public Button FasSetAnchorBtn;//设置起点按钮
    public GameObject FasSetAnchorTip;//设置起点提示
    public Button MobileGuidePanel;//手动绘制功能入口按钮
    /// <summary>
    /// Only reset to false here by other panels (MobileTopBtnPanel); nothing in this class reads or
    /// sets it.
    /// </summary>
    [HideInInspector] public bool SliderHandOver;//引导是否完成
    /// <summary>
    /// Screen position of the crosshair, saved by FasSetAnchorBtnAction before the crosshair is
    /// reset, and read later by GuidEnterAction.
    /// </summary>
    [HideInInspector] public Vector2 DotPos;//手动绘制屏幕位置
    
    // 是否是第一次设置比例尺
    [HideInInspector]
    public bool IsFirstFasSet
    {
        get
        {
            // True only when a base image is configured (download URL and image name present,
            // loading not failed) and no stored point is live. A null or empty PointList counts as
            // no live points. Two points both with DeleteStatus 1 give true; one point with
            // DeleteStatus 0 gives false; no base image gives false.
            bool ISFirstFs = true;
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto != null
                && !string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl)
                && !string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename)
                && !DrawRoomScript.drawRoomScript.FailedLoadFas) //判断是否显示底图
            {
                if (ShareMethods.currentProgramData.PointList != null)
                {
                    foreach (var item in ShareMethods.currentProgramData.PointList)
                    {
                        if (item != null && item.DeleteStatus != 1)
                        {
                            ISFirstFs = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                ISFirstFs = false;
            }
            return ISFirstFs;
        }
    }
    public override void Open()
    {
        base.Open();
    }

    public override void Init()
    {
        // Listeners are added with no removal, so Init is expected to run once per panel instance.
        FasSetAnchorBtn.onClick.AddListener(delegate ()
        {
            FasSetAnchorBtnAction();
        });
        ResetAnchorBtn.onClick.AddListener(delegate ()
        {
            ResetAnchorBtnAction();
        });
        MobileGuidePanel.onClick.AddListener(delegate ()
        {
            GuidEnterAction();
        });
    }

    public void changeUILanguage()
    {
        #region 拖动量尺到墙面提示语言转换
        Debug.Log("changeUILanguage 0000000000 curL = " + CSencesController.curLanguageStr);
        // Each tip is localized in its own try block, so a missing Text or a failed lookup on one
        // tip is logged and does not stop the tips after it.
        try
        {
            FascimileTip.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("拖动量尺到墙面,输入该墙的真实尺寸");
            // ContentSizeFitter sizes are normally recomputed later; forcing the rebuild makes the
            // tip's size match the new text in this frame.
            ContentSizeFitter[] csfs = FascimileTip.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 11  = " + ex.Message);
        }
        #endregion
        #region 拖动十字架小圆点到初始位置提示语言转换
        try
        {
            FacDragDotTip.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("把我拖到起点位置");
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 22  = " + ex.Message);
        }
        #endregion
        #region 滑动屏幕开始绘制房屋户型提示语言转换
        try
        {
            SliderDrawTip.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("滑动我开始绘制");
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 33 = " + ex.Message);
        }
        #endregion
        #region 拖动十字架到屏幕提示语言转换
        try
        {
            // Reads Text on DragDotTip itself, not on its children as the other blocks do.
            DragDotTip.GetComponent<Text>().text = MultilingualController.getMultilingualByKey("把十字光标拖入画布中");
            ContentSizeFitter[] csfs = DragDotTip.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 44 = " + ex.Message);
        }
        #endregion
        #region 户型线超出范围提示语言转换
        try
        {
            DragDotPop.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("把我拖到正确的位置吧");
            ContentSizeFitter[] csfs = DragDotPop.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 55 = " + ex.Message);
        }
        #endregion
        #region 重置十字架提示语言转换
        try
        {
            ResetAnchorTip.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("重置十字光标");
            ContentSizeFitter[] csfs = ResetAnchorTip.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 66 = " + ex.Message);
        }
        #endregion
        #region 十字架文本语言转换
        //十字架
        try
        {
            MobileGuidePanel.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("手动滑动十字光标绘制墙面");
            ContentSizeFitter[] csfs = MobileGuidePanel.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 77 = " + ex.Message);
        }
        #endregion
        #region 设置起点文本语言转换
        try
        {
            FasSetAnchorBtn.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("设为起点");
            ContentSizeFitter[] csfs = FasSetAnchorBtn.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("MobileTipPanel error 88 = " + ex.Message);
        }
        #endregion
    }

    /// <summary>
    /// 设置起点按钮点击事件
    /// </summary>
    public void FasSetAnchorBtnAction()
    {
        FasSetAnchorBtn.gameObject.SetActive(false);
        FasSetAnchorTip.SetActive(false);
        DrawHouseImage.current.DestoryTip();
        CSencesController.Instance.fnStartDrawHouse(false);
        // Status 1 means the manual-draw entry hint has not been shown yet. On that first time,
        // the entry button is shown and drawing waits for GuidEnterAction. Later, drawing starts
        // at once under the crosshair.
        if (ZFTools.getMobileGuidStringStatus() == 1)
        {
            MobileGuidePanel.gameObject.SetActive(true);
            // Must be captured before SetMoveAnchor(false) below, which moves the crosshair back
            // to local zero.
            DotPos = DragMouse.transform.position;
            // Writing 0 means the next call takes the else branch.
            ZFTools.setMobileGuidStringStatus(0);//1显示需要提示标签,为0表示已显示过
        }
        else
        {
            SliderDrawTip.SetActive(true);
            // The layout is rebuilt before positioning so the tip is placed with its final size.
            ContentSizeFitter[] csfs = SliderDrawTip.GetComponentsInChildren<ContentSizeFitter>();
            foreach (ContentSizeFitter csf in csfs)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
            }
            // Places the tip 103 units above the crosshair in world space; the first tap point is
            // then the crosshair position itself.
            SliderDrawTip.transform.position = new Vector3(DragMouse.transform.position.x, DragMouse.transform.position.y + 103, 0);
            WallCenterLineDrawScript.current.OnTapDrawRoomPoint(DragMouse.transform.position, true);
        }
        // Hides the crosshair and drag tip and shows the reset tip, so the user can only reset
        // from here.
        SetMoveAnchor(false);
    }

    /// <summary>
    /// 重置按钮点击事件
    /// </summary>
    public void ResetAnchorBtnAction()
    {
        DrawRoomScript.drawRoomScript.EndDrawRoom();
        SliderDrawTip.SetActive(false);
        if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto != null && !string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl) && ShareMethods.currentProgramData.PointList != null)
        {
            //判断是否包含“设为起点”
            var counts = 0;
            foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
            {
                if (item != null && item.DeleteStatus == 0)
                {
                    counts++;
                }
                if (counts == 2)
                {
                    break;
                }
            }
        }
        // The out-of-range popup is shown on the first three resets only (counter 0, 1, 2), and
        // the counter is raised by one each time. Deactivating before activating makes components
        // on it get OnDisable/OnEnable again even if it was already visible.
        if (ZFTools.getMobileAnchorFirstResetStatus() < 3)
        {
            DragDotPop.SetActive(false);
            DragDotPop.SetActive(true);
            ZFTools.setMobileAnchorFirstResetStatus(ZFTools.getMobileAnchorFirstResetStatus() + 1);
        }
        // Brings back the crosshair at local zero with its drag tip, and hides the reset tip.
        SetMoveAnchor(true);
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            // Size labels are cleared only on iOS and Android builds.
            FurnitureSize2D.Instance.ClearSizeLabels();
        }
    }

    /// <summary>
    /// 进入“手动绘制”界面
    /// </summary>
    public void GuidEnterAction()
    {
        // Same start sequence as the else branch of FasSetAnchorBtnAction, but it uses the saved
        // DotPos, because by now the crosshair has been moved back to local zero.
        MobileGuidePanel.gameObject.SetActive(false);
        SliderDrawTip.SetActive(true);
        ContentSizeFitter[] csfs = SliderDrawTip.GetComponentsInChildren<ContentSizeFitter>();
        foreach (ContentSizeFitter csf in csfs)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
        }
        SliderDrawTip.transform.position = new Vector3(DotPos.x, DotPos.y + 103, 0);
        WallCenterLineDrawScript.current.OnTapDrawRoomPoint(DotPos, true);
    }

    public void SetMoveAnchor(bool value)
    {
        // true shows the crosshair and drag tip and hides the reset tip; false does the opposite.
        // Either way the crosshair snaps back to its parent's origin.
        ResetAnchorTip.SetActive(!value);//重置提示
        DragMouse.SetActive(value);//十字架是否显示
        DragMouse.transform.localPosition = Vector3.zero;
        DragDotTip.SetActive(value);//拖动提示
    }

    /// <summary>
    /// 设置底图时，打开底图滑块提示框
    /// </summary>
    public void openFascimileTip()
    {
        FascimileTip.SetActive(false);//隐藏拖动量尺到墙面的提示
        // Called after a scale is confirmed (see MobileTopBtnPanel.AccomplishFasmile) to move on
        // to placing the start point.
        setFascimileFirstDragMouse();
    }
    /// <summary>
    /// 设置第一次拖动十字架的提示
    /// </summary>
    public void setFascimileFirstDragMouse()
    {
        // Goes through SetMoveAnchor(false) for its reset-to-origin and hiding, which leaves the
        // reset tip shown. The crosshair is reactivated a few lines below.
        MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(false);
        FacDragDotTip.SetActive(true);//显示“把我拖到起点提示”
        // The rebuild happens before the tip's position is read below.
        ContentSizeFitter[] csfs = FacDragDotTip.GetComponentsInChildren<ContentSizeFitter>();
        foreach (ContentSizeFitter csf in csfs)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
        }
        DragMouse.SetActive(true);
        // Puts the crosshair 150 units below the "drag me" tip, so the tip appears to point at it.
        Vector2 vec = new Vector2(FacDragDotTip.transform.position.x, FacDragDotTip.transform.position.y - 150);
        DragMouse.transform.position = vec;
    }

    /// <summary>
    /// Hides the listed tips, the crosshair, the set-start button and the hand animation in one
    /// call. Used when leaving drawing or the scale setup.
    /// </summary>
    public void CloseAllTips()
    {
        FascimileTip.SetActive(false);
        FacDragDotTip.SetActive(false);
        SliderDrawTip.SetActive(false);
        DragDotTip.SetActive(false);
        ResetAnchorTip.SetActive(false);
        DragMouse.SetActive(false);
        FasSetAnchorBtn.gameObject.SetActive(false);
        DragDotPop.SetActive(false);
        FasSliderHand.SetActive(false);
    }
    public override void Close()
    {
        base.Close();
    }
}
