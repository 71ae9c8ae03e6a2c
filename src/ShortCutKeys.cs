/*
 * Polls the keyboard every frame and turns shortcuts into editor commands. With Ctrl held, S
 * saves, C or D copies, Z undoes and Y redoes. Delete or Backspace without Ctrl removes the
 * selection, unless the focused UI object has an InputField. Axis input zooms the 3D camera or
 * pans the 2D plan. Copy and delete inspect the current selection held in shared singletons in a
 * fixed priority order. Each action then becomes a JSON-serialized ChangeType or ChangeLightDto
 * carrying a method name, passed to a CUserInterface entry point, or a matching panel button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// 快捷键
/// </summary>
public class ShortCutKeys : MonoBehaviour
{
    public static ShortCutKeys shortCutKeys;
    public void Awake()
    {
        // The static reference points at whichever instance ran Awake last.
        shortCutKeys = this;
    }

    /// <summary>
    /// Camera distance change per frame while the vertical axis is non-zero.
    /// </summary>
    float scaleChangeNum = 0.125f;
    /// <summary>
    /// Not assigned in this class, so it holds 0f and zooming in stops at distance 0.
    /// </summary>
    float camera3DminScaleSize;
    float camera3DmaxScaleSize = 20f;

    /// <summary>
    /// The Ctrl branches form one else-if chain, so at most one shortcut fires per frame, and
    /// Delete is read only when Ctrl is up.
    /// </summary>
    public void Update()
    {
        //左右ctrl
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            //保存
            if (Input.GetKeyDown(KeyCode.S))
            {
                // Saving goes through the top panel's own save action.
                UIBaseManger.GetWindow<TopOpratePanel>().saveBtnAction();
            }
            //Ctrl+C Ctrl+D 复制复用
            else if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.D))
            {
                ShortCutCopy();
            }
            //上一步
            else if (Input.GetKeyDown(KeyCode.Z))
            {
                ShortCutUndoRedo(false);
            }
            //下一步
            else if (Input.GetKeyDown(KeyCode.Y))
            {
                ShortCutUndoRedo(true);
            }
        }
        //备用删除
        else if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace))
        {
            //增加判断，需要在非输入框是输入时才触发
            if ((UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null) || (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() == null))
            {
                //删除
                ShortCutDelete();
            }
        }

        //缩放
        float Horizontal = Input.GetAxis("Horizontal");
        float Vertical = Input.GetAxis("Vertical");

        //滑动
        if (Mathf.Abs(Horizontal) > 0 || Mathf.Abs(Vertical) > 0)
        {
            // Axis movement is ignored while the pointer is over UI.
            if (!PanelManger.IsClickOnUGUI)
            {
                if (ShareMethods.is3D)
                {
                    if (GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isInRenderImage == false)
                    {
                        if (DrawCeilingPartition.current.isDrawCeilingState == false)
                        {
                            // In 3D only the vertical axis matters; horizontal input alone changes
                            // nothing.
                            if (Mathf.Abs(Vertical) > 0)
                            {
                                float tar = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
                                // Negative input adds 0.125 up to 20, e.g. 19.9 becomes 20, not
                                // 20.025; positive input subtracts down to the floor, e.g. 0.1
                                // becomes 0.
                                if (Vertical < 0)
                                {
                                    if (tar + scaleChangeNum >= camera3DmaxScaleSize)
                                    {
                                        tar = camera3DmaxScaleSize;
                                    }
                                    else
                                    {
                                        tar = tar + scaleChangeNum;
                                    }
                                }
                                else
                                {
                                    if (tar - scaleChangeNum <= camera3DminScaleSize)
                                    {
                                        tar = camera3DminScaleSize;
                                    }
                                    else
                                    {
                                        tar = tar - scaleChangeNum;
                                    }
                                }

                                // Zoom is withheld when the selected 3D object is a type-0
                                // FurnitureInfo3D not tagged boDaXian, or when a cloud light and
                                // its DTO are selected in cloud-light mode.
                                bool isCloudGo = true;
                                //正打3d开口
                                if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>() != null && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>().myType == 0 && !DrawWallSizeInfo.current.currentXNT.tag.Contains("boDaXian"))
                                {
                                    isCloudGo = false;
                                }

                                //正打灯光
                                if (isCloudGo && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOnSelectLightDto != null && CHouse3D.cHouse3D.isSetCloudLight)
                                {
                                    isCloudGo = false;
                                }

                                if (isCloudGo)
                                {
                                    GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance = tar;

                                    // The panel gets 20 minus the distance along with 1 and 20, so
                                    // distance 20 maps to 0 and distance 0 to 20.
                                    UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(20 - tar, 1, 20);
                                }

                            }
                        }
                    }
                }
                else
                {
                    // The 2D plan pans only when CheckMoveFurniture is false and isOutBGBorder is
                    // true for the current scale.
                    if (!DrawRoomScript.drawRoomScript.CheckMoveFurniture())
                    {
                        if (DrawRoomScript.drawRoomScript.isOutBGBorder(DrawRoomScript.drawRoomScript.houseParent.transform.localScale.x, true))
                        {
                            // Each axis unit shifts 20 local units the opposite way, e.g.
                            // Horizontal 1 moves x by -20. The offset is taken from
                            // DrawRoomScript's own transform and applied to both houseParent and
                            // BGanchor.
                            Vector3 pos = DrawRoomScript.drawRoomScript.transform.localPosition + new Vector3(-20 * Horizontal, -20 * Vertical, 0);

                            DrawRoomScript.drawRoomScript.houseParent.transform.localPosition = pos;
                            DrawRoomScript.drawRoomScript.BGanchor.transform.localPosition = pos;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// 快捷键复制
    /// </summary>
    public void ShortCutCopy()
    {
        // Priority in 3D: a selected cloud light first, then a selected object carrying
        // FurnitureInfo3D; in 2D only the current product counts.
        if (ShareMethods.is3D)
        {
            

            if (CHouse3D.cHouse3D.isSetCloudLight && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOnSelectLightDto != null)
            {
                //如果白色面板在打开中
                if (UIBaseManger.GetWindow<RenderImageLightSettingPanel>().RightPanel.activeSelf)
                {
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().LightCopybtn.onClick.Invoke();
                    return;
                }

                // ChangeLightWithType sends only the action name, so the target light must be
                // stored in ShareMethods.curClickLight first.
                ShareMethods.curClickLight = CHouse3D.cHouse3D.curTapOneSelectLight;
                ChangeLightWithType("Copy");

                return;
            }
            else if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>() != null)
            {
                // myType 0 goes through the product route; every other type goes through the
                // door-and-window route.
                if (DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>().myType == 0)
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod3D("copy_3DProduct", ctype);
                }
                else
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod3D("copy_3DDoorAndWindow", ctype, true);
                }
                return;
            }
        }
        else
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                // Tags other than Furniture, Door, Window and Hole copy nothing.
                if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Furniture")
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod("copy_2DProduct", ctype);
                }
                else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Door" || DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Window" || DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Hole")
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod("copy_2DDoorAndWindow", ctype);
                }
                return;
            }
        }
    }

    /// <summary>
    /// 快捷键删除
    /// </summary>
    public void ShortCutDelete()
    {
        // Priority in 3D: cloud light, then a selected FurnitureInfo3D object, then an open side
        // panel's delete button, then a ceiling partition floor.
        if (ShareMethods.is3D)
        {
           

            if (CHouse3D.cHouse3D.isSetCloudLight && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOnSelectLightDto != null)
            {
                //如果白色面板在打开中
                if (UIBaseManger.GetWindow<RenderImageLightSettingPanel>().RightPanel.activeSelf)
                {
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().LightDeleteBtn.onClick.Invoke();
                    return;
                }

                ShareMethods.curClickLight = CHouse3D.cHouse3D.curTapOneSelectLight;

                ChangeLightWithType("Delete");
                return;
            }
            else if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>() != null)
            {
                if (DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>().myType == 0)
                {
                    // boDaXian objects need confirmation; the command targets the whole line and
                    // is sent straight to fnModifyProduce3D.
                    if (DrawWallSizeInfo.current.currentXNT.tag.Contains("boDaXian"))
                    {
                        GlobalAlterPanel.Instance.Open("是否删除整条波打线?", "取消", "确定", "",
                            (n) =>
                            {
                                // Only the confirming answer deletes. currentChooseProduct is set
                                // from the selection at confirm time, just before the command, so
                                // that selection is the one removed.
                                if (n == true)
                                {
                                    string _jsonData = JsonConvert.SerializeObject(new ChangeType() { methodType = "deleteBoDaXian" });

                                    CHouse3D.cHouse3D.currentChooseProduct = DrawWallSizeInfo.current.currentXNT;
                                    CUserInterface.userInterface.fnModifyProduce3D(_jsonData);
                                }
                            }
                        );

                        return;
                    }
                    else
                    {
                        ChangeType ctype = new ChangeType();
                        CombineMethod3D("delete_3DProduct", ctype);
                    }
                }
                else
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod3D("delete_3DDoorAndWindow", ctype, true);
                }
                return;
            }
            else
            {
                //判断是否显示侧板大小
                if (UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().gameObject.activeSelf)
                {
                    UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().delBtn.onClick.Invoke();
                    return;
                }

                if (UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().gameObject.activeSelf)
                {
                    UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().delBtn.onClick.Invoke();
                    return;
                }

                // Ceiling partitions are picked by tag; the chosen object is stored before the
                // delete call that reads it.
                if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.tag.Contains("CeilingPartitionFloor"))
                {
                    DrawCeilingPartition.current.currentChooseCeilingObj = DrawWallSizeInfo.current.currentXNT;
                    CUserInterface.userInterface.fnDeleteDrawCeilingPartition();
                }
            }
        }
        else
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Furniture")
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod("delete_2DProduct", ctype);
                }
                else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Door" || DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Window" || DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Hole")
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod("delete_2DDoorAndWindow", ctype);
                }
            }
            else
            {
                // In 2D with no product, a chosen wall is deleted first; a floor counts only if
                // its object is active.
                if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
                {
                    ChangeType ctype = new ChangeType();
                    CombineMethod("delete_WallAndPoint", ctype);
                }
                else if (DrawRoomScript.drawRoomScript.currentChooseFloor != null && DrawRoomScript.drawRoomScript.currentChooseFloor.activeSelf)
                {
                    // The floor object's name is used as the room GUID; if no room matches,
                    // nothing happens.
                    RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(DrawRoomScript.drawRoomScript.currentChooseFloor.name);

                    if (_room != null)
                    {
                        GlobalAlterPanel.Instance.Open("是否删除该房间?", "取消", "确定", "",
                            (n) =>
                            {
                                if (n == true)
                                {
                                    // The room selection is checked again when the dialog is
                                    // confirmed, and fixed through the floor lookup if its name
                                    // lacks the GUID; if that lookup fails, a tip is shown and
                                    // nothing is deleted.
                                    if (DrawRoomScript.drawRoomScript.currentChooseRoom == null || !DrawRoomScript.drawRoomScript.currentChooseRoom.name.Contains(_room.gUID))
                                    {
                                        GameObject curGo = ShareMethods.GetFloorGObj(_room.gUID);

                                        if (curGo != null)
                                        {
                                            DrawRoomScript.drawRoomScript.currentChooseRoom = curGo;
                                        }
                                        else
                                        {
                                            AlertGlobalTipPanel.Instance.ShowTipsMessgae("房间获取失败，请重新选择", 2.5f);
                                            return;
                                        }
                                    }

                                    if (DrawRoomScript.drawRoomScript.currentChooseRoom != null && DrawRoomScript.drawRoomScript.currentChooseRoom.name.Contains(_room.gUID))
                                    {
                                        ChangeType ctype = new ChangeType();
                                        CombineMethod("delete_Room", ctype);
                                    }
                                    else
                                    {
                                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("房间获取失败，请重新选择", 2.5f);
                                    }
                                }
                            }
                        );
                    }
                }
            }
        }
    }

    /// <summary>
    /// 指令合并2D
    /// </summary>
    /// <param name="method"></param>
    /// <param name="ctype"></param>
    private void CombineMethod(string method, ChangeType ctype)
    {
        // Writes the method name into the caller's ChangeType before serializing, so the passed
        // object is changed.
        ctype.methodType = method;

        string _jsonData = JsonConvert.SerializeObject(ctype);

        CUserInterface.userInterface.fnModifyProduce2D(_jsonData);
    }

    /// <summary>
    /// 指令合并3D
    /// </summary>
    /// <param name="method"></param>
    /// <param name="ctype"></param>
    private void CombineMethod3D(string method, ChangeType ctype,bool IsDoorWinHole=false)
    {
        ctype.methodType = method;

        string _jsonData = JsonConvert.SerializeObject(ctype);

        // The flag picks the door, window and hole route over the product route.
        if (IsDoorWinHole)
        {
            CUserInterface.userInterface.fnModifyDoorAndWindow3D(_jsonData);
        }
        else
        {
            CUserInterface.userInterface.fnModifyProduce3D(_jsonData);
        }
    }


    /// <summary>
    /// Only ChangeType is set on the DTO; the light itself is taken from
    /// ShareMethods.curClickLight, which callers set beforehand.
    /// </summary>
    private void ChangeLightWithType(string type)
    {
        string jsonData = JsonConvert.SerializeObject(new ChangeLightDto()
        {
            ChangeType = type
        });

        CUserInterface.userInterface.fnChangeLight(jsonData);
    }

    #region 上下步快捷键
    /// <summary>
    /// 上下步
    /// </summary>
    /// <param name="IsRedo">True:下一步，False：上一步</param>
    public void ShortCutUndoRedo(bool IsRedo)
    {
        // Undo and redo click the top panel's 2D or 3D buttons, so the same listeners run as with
        // a mouse click.
        bool is3D = ShareMethods.is3D;

        if (IsRedo)
        {
            if (is3D)
            {
                UIBaseManger.GetWindow<TopOpratePanel>()._3dNextBtn.onClick.Invoke();
            }
            else
            {
                UIBaseManger.GetWindow<TopOpratePanel>().nextBtn.onClick.Invoke();
            }
        }
        else
        {
            if (is3D)
            {
                UIBaseManger.GetWindow<TopOpratePanel>()._3dLastBtn.onClick.Invoke();
            }
            else
            {
                UIBaseManger.GetWindow<TopOpratePanel>().lastBtn.onClick.Invoke();
            }
        }
    }
    #endregion
}
