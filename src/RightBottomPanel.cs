/*
 * Controls the right-bottom menu toggle, which expands either the 2D or the 3D submenu depending
 * on ShareMethods.is3D. Init wires the toggle, sizes both submenus through SetButton, then hides
 * them. Switching the toggle on closes other popups. In 2D it also cancels any drawing or
 * selection state first. Switching it off, or closing the panel, animates the visible submenu
 * closed.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using LitJson;
//一键AR，3Dviewer,实景，摄影图UI
public class RightBottomPanel : UIBase {
    //顶部右侧菜单
    public Toggle menuTog;
    public Image menuImage;
    public Text menuText;
    //2D操作状态菜单
    public GameObject menu2dPanel;
    //3D操作状态菜单
    public GameObject menu3dPanel;

    public override void Init()
    {
        menuTog.onValueChanged.AddListener((a) => {
            //按钮状态切换
            menuImage.color = menuTog.isOn ? Color.white : PCController.textGreenColor;
            menuText.color = menuTog.isOn ? Color.white : new Color(0.3f, 0.3f, 0.3f, 1);
            if (menuTog.isOn)
            {
                UIBaseManger.ClosePopPanel();
                if (ShareMethods.is3D)
                {
                    menu2dPanel.SetActive(false);
                    menu3dPanel.SetActive(true);
                }
                else
                {
                    // Clears the current drawing or selection before the 2D menu opens, then
                    // re-runs the menu's Init so its buttons reflect the current state.
                    CloseOtherState2D();
                    menu2dPanel.SetActive(true);
                    menu2dPanel.GetComponent<RightBottomBase>().Init();
                    menu3dPanel.SetActive(false);
                }
            }
            else
            {
                //2D3D状态下关闭所有二级菜单
                if (menu2dPanel.activeSelf || menu3dPanel.activeSelf)
                {
                    CloseRightPop();
                }
            }
        });

        // Runs while both submenus are still in their scene state, so the active-child counts in
        // SetButton are taken before they are hidden.
        SetButton();
        //隐藏二级菜单
        menu2dPanel.SetActive(false);
        menu3dPanel.SetActive(false);
    }
    //通过是否有户型动画参数设置下载户型动画按钮,或下载CAD户型背景按钮
    public void SetButton()
    {
        // Does nothing unless both submenus carry their scripts.
        RightBottomBase RightBottomScript = menu2dPanel.GetComponent<RightBottomBase>();
        RightBottom3DPanel R_3dScript = menu3dPanel.GetComponent<RightBottom3DPanel>();
        if (RightBottomScript != null && R_3dScript != null)
        {
            // Shows the layout animation download button when a download URL exists and loading
            // did not fail. Otherwise it shows the CAD background button, but only if DXF data is
            // present.
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && !DrawRoomScript.drawRoomScript.FailedLoadFas)
            {
                RightBottomScript.facsiBtn.gameObject.SetActive(true);
            }
            else
            {
                if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.dxfDataJsonString))
                {
                    RightBottomScript.CADbackBtn.gameObject.SetActive(true);
                }
            }
            // Submenu height is 90 plus 63 for each active child. For example, 4 active buttons
            // give 90 + 4 × 63 = 342, which is passed to the appear animation as moveY.
            float y = 90;
            for (int i = 0; i < menu2dPanel.transform.childCount; i++)
            {
                if (menu2dPanel.transform.GetChild(i).gameObject.activeSelf)
                {
                    y += 63;
                }
            }
            RightBottomScript.moveYEvent.moveY = y;

            y = 90;
            for (int i = 0; i < menu3dPanel.transform.childCount; i++)
            {
                if (menu3dPanel.transform.GetChild(i).gameObject.activeSelf)
                {
                    y += 63;
                }
            }
            R_3dScript.moveYEvent.moveY = y;
        }
    }
    //退出其他状态
    public void CloseOtherState2D()
    {
        // While a room is being drawn, cancelling that drawing is the only step taken. Wall,
        // point, room and line selections are cleared only when no drawing is in progress.
        if (DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom)
        {
            WallCenterLineDrawScript.current.OnTapCancel();
            UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
            return;
        }
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        DrawRoomScript.drawRoomScript.clearCurChooseWall();
        DrawRoomScript.drawRoomScript.clearCurChosePoint();
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        DrawRoomScript.drawRoomScript.ontapGObj = null;
        DrawLineTo2D.current.OnDragMoveEnd();
        DrawLineTo2D.current.clearCurDrawLine2DProduct();
    }
    public override void Open(string str) {
        // The panel stays closed while the solution library is open.
        if (!ShareMethods.isOpenSolutionLibrary){
            base.Open(str);
            // If the toggle was on, setting it off fires the listener above, which closes any open
            // submenu.
            menuTog.isOn = false;
        }
    }
    public override void Close() {
        //关闭二级菜单
        CloseRightPop();
        base.Close();
    }

    //关闭右菜单栏2D，3D菜单带动画效果
    public void CloseRightPop() {
        if (menu2dPanel.activeSelf) {
            menu2dPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        if (menu3dPanel.activeSelf) {
            menu3dPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
    }
}
