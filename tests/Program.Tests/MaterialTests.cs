using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The per-part material editor from the start: a sofa placed in 3D and selected, the server's material categories,
    /// subcategories and materials listed, cancelled back to the plan.
    /// </summary>
    [Collection("Engine")]
    public class MaterialTests
    {
        [Fact]
        public void ASelectedProductsMaterialEditorListsTheCataloguesMaterials()
        {
            View3DTests.Design(server =>
            {
                View3DTests.PlaceSofa();
                Input.SetMousePosition(new Vector3(960, 330, 0f));
                Input.SetMouseButton(0, true);
                Engine.Step();
                Engine.Step();
                Input.SetMouseButton(0, false);
                Engine.Step();
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);

                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                try
                {
                    CUserInterface.userInterface.fnEditMiniModelMaterial();
                    ChangeMatPanel panel = UIBaseManger.GetWindow<ChangeMatPanel>();
                    ReplacementServer.RunUntil(() => panel.gameObject.activeInHierarchy);
                    ReplacementServer.RunUntil(() => panel.MatCateContentTrans.childCount > 0);
                    // The first category is chosen; its first subcategory lists the server's materials.
                    panel.MatCateContentTrans.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
                    ReplacementServer.RunUntil(() => panel.MatCateSubContentTrans.childCount > 0);
                    panel.MatCateSubContentTrans.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
                    ReplacementServer.RunUntil(() => panel.MatPageCtl.ParentTrans.GetComponentsInChildren<ChangeMatItem>().Length > 0);
                    ChangeMatItem[] items = panel.MatPageCtl.ParentTrans.GetComponentsInChildren<ChangeMatItem>();
                    Assert.NotEmpty(items);

                    // A material clicked before a part is chosen changes nothing.
                    ChangeMatNodePanel parts = UIBaseManger.GetWindow<ChangeMatNodePanel>();
                    Assert.Null(parts.CurSelectMat);
                    items[0].ClickBtn.onClick.Invoke();
                    Engine.Step();
                    Assert.False(ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified());

                    // Cancel with nothing changed ends the editor.
                    panel.CancelBtn.onClick.Invoke();
                    ReplacementServer.RunUntil(() => !panel.gameObject.activeInHierarchy);
                    Assert.False(panel.gameObject.activeInHierarchy);

                    // Back to the plan.
                    UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                    ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                    Assert.False(ShareMethods.is3D);
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                }
            });
        }
    }
}
