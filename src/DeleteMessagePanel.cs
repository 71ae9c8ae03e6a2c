/*
 * A confirm-delete popup whose action depends on the value given to OpenSetContent. On confirm,
 * the wall and room cases send a JSON-serialized ChangeType to CUserInterface, and the group case
 * asks CSencesController to split the group.
 */
using UnityEngine.UI;
using UnityEngine;

public class DeleteMessagePanel : UIBase
{
    public Button closeBtn, delBtn;

    public Text text;

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate
        {
            Close();
        });

        delBtn.onClick.AddListener(delegate
        {
            // An unmatched value does nothing, but the panel still closes.
            switch (JsonValue)
            {
                case "2dWall":
                    Combine2DMethod("delete_WallAndPoint");
                    break;
                case "2dRoom":
                    Combine2DMethod("delete_Room");
                    break;
                case "zuhe":
                    CSencesController.Instance.ConfirmSplitGroupToU3d();
                    break;
            }

            Close();
        });
    }

    public void OpenSetContent(string str, string value)
    {
        // Stored before Open because the delete handler switches on JsonValue.
        JsonValue=value;
        Open(JsonValue);
        text.text = str;
    }

    void Combine2DMethod(string str)
    {
        ChangeType type = new ChangeType()
        {
            methodType = str
        };

        string json = Newtonsoft.Json.JsonConvert.SerializeObject(type);

        CUserInterface.userInterface.fnModify2DWall(json);
    }
}
