/*
 * Builds a clickable three-level category menu from server menu data and passes the chosen
 * category's ID and label to a caller-supplied action. Open rebuilds the content only when the
 * range type has changed or nothing is built yet. Callback then builds groups under the top-level
 * entry that matches the current range type. Each second-level entry becomes a group made of a
 * disabled title cell and wrapping rows of third-level buttons. A click calls SelectAction and
 * closes the panel, and Close drops the action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CategorySelectPanel : UIView
{
    public Button CancelBtn;
    public Transform Content;
    public GameObject TitleContentPrefab;
    public GameObject Level1ContentPrefab;
    public GameObject Level2ContentPrefab;
    public GameObject categoryPrefab;
    public GameObject Line;

    public Action<int, string> SelectAction;

    /// <summary>
    /// Range type the current content was built for; -1 forces a build on the first opening.
    /// </summary>
    int CurShowRangeType = -1;
    public override void Init()
    {
        CancelBtn.onClick.AddListener(() => { Close(); });
    }

    public void Open(Action<int,string> action)
    {
        base.Open();
        if(CurShowRangeType != PCController.CurrentRangeType || Content.childCount == 0)
        {
            CurShowRangeType = PCController.CurrentRangeType;
            // Old groups are destroyed before the new request, so a rebuild never adds to existing
            // content.
            for (int i = Content.childCount - 1; i >= 0; i--)
            {
                Destroy(Content.GetChild(i).gameObject);
            }
            PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
        }
        // A null action keeps the current SelectAction. After Close that value is null, so items
        // then ignore clicks and the panel stays open.
        if (action != null)
        {
            this.SelectAction = action;
        }
    }

    public void Callback(bool isSucess, GetClientMeunMateResponseData data)
    {
        if (isSucess && data.IsOperationSuccess)
        {
            CreateCategroys(data.Result);
        }
    }
    public void CreateCategroys(List<ClientMeunData> clientMenuData)
    {
        // Range type 0 selects one top-level title and any other value selects the other. Only
        // menus whose Title matches it exactly are built.
        string temp = PCController.CurrentRangeType == 0 ? "办 公" : "家 具";
        for (int i = 0; i < clientMenuData.Count; i++)  //第一级目录
        {
            if (clientMenuData[i].Title == temp)
            {
                CreateLevel1(clientMenuData[i].SubMenus);
            }
        }
    }
    public void CreateLevel1(List<ClientMeunData> clientMenuData)
    {
        foreach (ClientMeunData data in clientMenuData)  //第二级目录
        {
            GameObject obj = Instantiate(Level1ContentPrefab, Content);
            CreateLevel2(data, obj.transform);
        }
    }

    public void CreateLevel2(ClientMeunData clientMenuData, Transform level1Content)
    {
        Transform level2T = Instantiate(Level2ContentPrefab, level1Content).transform;
        // The first cell shows the group title and is made non-clickable. Its Text is reused to
        // build the label of each child choice.
        GameObject titleObj = Instantiate(categoryPrefab, level2T);
        Text Titletext = titleObj.GetComponentInChildren<Text>();
        Button titleBtn = titleObj.GetComponent<Button>();
        if (Titletext != null && titleBtn != null)
        {
            Titletext.text = clientMenuData.Title;
            titleBtn.interactable = false;
        }
        if (clientMenuData.SubMenus.Count > 0)
        {
            foreach (ClientMeunData data in clientMenuData.SubMenus)  //第三级目录
            {
                GameObject obj = Instantiate(categoryPrefab, level2T);
                Text text = obj.GetComponentInChildren<Text>();
                Button btn = obj.GetComponent<Button>();
                if (text != null && btn != null)
                {
                    text.text = data.Title;
                    btn.onClick.AddListener(() =>
                    {
                        if ( SelectAction != null)
                        {
                            // The label joins the group and item titles with '-', so group "A" and
                            // item "B" give "A-B".
                            string str = Titletext.text + "-" + text.text;
                            SelectAction(data.ID, str);
                            Close();
                        }
                    });

                }
                // The layout is rebuilt at once so the new cell's localPosition is current. Once a
                // cell lies past x 350, the remaining items go into a fresh row of the same group.
                LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
                if (obj.transform.localPosition.x > 350)
                {
                    level2T = Instantiate(Level2ContentPrefab, level1Content).transform;
                }
            }
        }
        else
        {
            // A group without children gets a clickable copy of its title cell, which selects the
            // group's own ID and title.
            GameObject obj = Instantiate(titleObj, level2T);
            Button btn = obj.GetComponent<Button>();
            if (btn != null)
            {
                btn.interactable = true;
                btn.onClick.AddListener(() =>
                {
                    if ( SelectAction != null)
                    {
                        SelectAction(clientMenuData.ID, clientMenuData.Title);
                        Close();
                    }
                });
            }
        }
        // A separator line follows each group.
        Instantiate(Line, level1Content);
        LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
    }

    public override void Close()
    {
        SelectAction = null;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
