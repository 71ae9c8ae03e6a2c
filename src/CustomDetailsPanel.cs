/*
 * Shows the picked customer's name and phone, then fetches solutions from the server and lists
 * those belonging to that customer as buttons. Clicking a button opens the solution details panel
 * and loads that solution. Open fills the text fields first and then calls RefreshHouseLayout, and
 * solutionBtn runs the same refresh again. The items list holds the spawned buttons, so each
 * successful reply removes the old ones before building new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overview of the customer picked in the customer list: its name and phone, and under
/// solutionBtn the designer's solutions made for that customer. A solution opens in the
/// solution details panel.
/// </summary>
public class CustomDetailsPanel : UIView
{
    public Button closeBtn;
    public Button solutionBtn;
    public Text nameText;
    public Text phoneText;
    // Solution list: one copy of solutionItem (a Button with a child Text) per solution.
    public Transform solutionContent;
    public GameObject solutionItem;

    /// <summary>
    /// Buttons from the last successful reply. A failed request leaves the old ones in place.
    /// </summary>
    private readonly List<GameObject> items = new List<GameObject>();

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => Close());
        solutionBtn.onClick.AddListener(() => RefreshHouseLayout());
    }

    public override void Open()
    {
        base.Open();
        ClientsResponseData client = ZFTools.GetCurSelectClientDataJsonStr();
        nameText.text = client != null ? client.Name : "";
        phoneText.text = client != null ? client.PhoneNumber : "";
        RefreshHouseLayout();
    }

    /// <summary>
    /// Reloads the list from the server, keeping the solutions whose ClientGUID is the customer's.
    /// </summary>
    public void RefreshHouseLayout()
    {
        ClientsResponseData client = ZFTools.GetCurSelectClientDataJsonStr();
        // With no customer selected, nothing is requested and any buttons already shown stay on
        // screen.
        if (client == null)
        {
            return;
        }
        GetHouseLayoutSolutionsRequestData request = new GetHouseLayoutSolutionsRequestData();
        request.LoginCustomerID = ZFTools.GetCustomerID();
        request.SolutionAuthorityTypes = new[] { 0 };
        request.Status = new[] { 1, 2, 3, 4, 5, 6, 7 };
        request.OrderBy = 8;
        request.IsOrderByDescending = true;
        request.IsListCustomerAllSolutions = true;
        // Only the first page of up to 100 is fetched. The customer filter runs on that page
        // afterwards, so the list never shows more than 100 entries.
        request.PageSize = 100;
        request.PageIndex = 0;
        PCController.pcController.personGetHouseLayoutSolutions(request, "CUSTOMER", (isSuccess, data) =>
        {
            // Unity's == reports a destroyed component as null, so a reply that arrives after the
            // panel is gone does nothing.
            if (this == null || !isSuccess || !data.IsOperationSuccess)
            {
                return;
            }
            foreach (GameObject item in items)
            {
                Destroy(item);
            }
            items.Clear();
            if (data.Result == null || data.Result.Solutions == null)
            {
                return;
            }
            foreach (GetHouseLayoutMutiData solution in data.Result.Solutions)
            {
                // client was read when the request was sent, so a reply is matched against that
                // customer even if the selection changed meanwhile.
                if (solution.ClientGUID != client.GUID)
                {
                    continue;
                }
                GameObject item = Instantiate(solutionItem, solutionContent);
                item.SetActive(true);
                item.GetComponentInChildren<Text>().text = solution.SolutionName;
                GetHouseLayoutMutiData chosen = solution;
                item.GetComponent<Button>().onClick.AddListener(() => openSolution(chosen));
                items.Add(item);
            }
        });
    }

    private void openSolution(GetHouseLayoutMutiData solution)
    {
        // The panel opens before the details arrive. Once they arrive, OpenPanel is called again
        // to pass them to Initialize. On failure the panel stays open and a tip shows for 2
        // seconds.
        UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Open();
        PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), solution.SolutionGUID, (state, data) =>
        {
            if (state && data.IsOperationSuccess && data.Result != null)
            {
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, solution.SolutionID, true);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2.0f);
            }
        });
    }
}
