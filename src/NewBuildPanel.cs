/*
 * Asks whether to save before a new design or before quitting. IsExitPCApp picks the path: when it
 * is set, "don't save" quits the application and "save" only sends the save request. Otherwise
 * both buttons clear the current program data for a scene name chosen from
 * PCController.backExitDesign and close the render view. SetContent opens the panel and pauses
 * auto-save, and Close resumes it and resets the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBuildPanel : UIBase
{
    public Button closeBtn, dontSaveBtn, saveBtn;
    public bool IsExitPCApp;
    public Text text;
    private float elpise;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        dontSaveBtn.onClick.AddListener(() =>
        {
            if (IsExitPCApp)
            {
                UIBaseManger.Instance.ExitSystem = true;
                Application.Quit();
            }
            else
            {
                // Here backExitDesign alone selects "QuitUnity", while LoadScene also requires
                // fascimlie to be false.
                string sceneName = "ClearView";
                PCController.saveStatus = 0;
                if (PCController.backExitDesign)
                {
                    sceneName = "QuitUnity";
                }
                CUserInterface.userInterface.fnClearCurrentProgramData(sceneName);
                Close();
                if (PCController.backExitDesign)
                {
                    if (!UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
                    {
                        UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
                    }
                }
                UIBaseManger.GetWindow<RenderImagePanel>().CloseRender();
            }
        });

        saveBtn.onClick.AddListener(() =>
        {
            if (IsExitPCApp)
            {
                var dto = new SaveDataBaseDto(0, 1);
                CUserInterface.userInterface.fnModifySaveDataBase(dto.toJsonStr());
                Close();
            }
            else
            {
                string sceneName = "ClearView";
                // The reverse of the other button: "QuitUnity" needs fascimlie to be false, while
                // LoadScene runs whenever backExitDesign is set.
                if (PCController.backExitDesign)
                {
                    if (!UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
                    {
                        sceneName = "QuitUnity";
                    }
                }
                PCController.saveStatus = 0;
                SaveDataBaseDto dto = new SaveDataBaseDto(0, 1);
                // The save is requested before the data is cleared.
                CUserInterface.userInterface.fnModifySaveDataBase(dto.toJsonStr());
                CUserInterface.userInterface.fnClearCurrentProgramData(sceneName);
                if (PCController.backExitDesign)
                {
                    UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
                }
                Close();
                UIBaseManger.GetWindow<RenderImagePanel>().CloseRender();
            }
        });
    }

    public override void Close()
    {
        AutoSave.beginAutoSaveTime = true;
        IsExitPCApp = false;
        PCController.isNewBuildBtnClick = false;
        PCController.isDesignBtnClick = false;
        // base.Close is not called; hiding runs through the panel's closing animation.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    public void SetContent(string content)
    {
        base.Open("");
        AutoSave.beginAutoSaveTime = false;
        text.text = content;
    }

}
