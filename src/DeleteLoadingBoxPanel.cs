/*
 * A popup where the delete button asks CSencesController to delete the loading box and closes, and
 * the close button only closes.
 */
using UnityEngine.UI;
using UnityEngine;

public class DeleteLoadingBoxPanel : UIBase
{
    public Button delBtn, closeBtn;

    public override void Init()
    {
        IsPopup = true;
        delBtn.onClick.AddListener(delegate
        {
            CSencesController.Instance.DeleteLoadingBoxToU3d();
            Close();
        });
        closeBtn.onClick.AddListener(delegate
        {
            Close();
        });
    }
}
