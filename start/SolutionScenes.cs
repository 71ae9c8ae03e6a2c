using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The scene parts of the solution lists, the start-a-design panels and the save dialogs.
    /// </summary>
    public static partial class Scenes
    {
        // Prefabs of the dialogs these jobs open: the alert is a canvas of its own, its scaler reset on each open.
        static void SolutionPrefabs()
        {
            Engine.AddPrefab("PC/3D/GlobalAlterPanel", p => Animated(p, typeof(GlobalAlterPanel)).AddComponent<CanvasScaler>());
        }

        // Scene 0: the home panel's solution list with its cards.
        static void SolutionParts(GameObject canvas)
        {
            // The list (made with the catalogue parts) gets its card prefab.
            GameObject list = ((PersonHomePanel)Panel(canvas, "PersonHomePanel")).personSolutionGameObject;
            Set(list.GetComponent<PersonSoluionPanel>(), "solutionPrefab", Item(typeof(SolutionButtonNode), "RangeText"));
            // The details panel's favourite button shows its state in its icon.
            GameObject favourite = Parts(canvas, "ViewSolutionsDetailsPanel", typeof(Button), "favrioutnBtn");
            Part(favourite, "Image", typeof(Image));
            Set(Panel(canvas, "ViewSolutionsDetailsPanel"), "favrioutnBtn", favourite.GetComponent<Button>());
            // The store's card, its parts filled as a scene fills them.
            Set(Panel(canvas, "SolutionStorePanel"), "SolutionPrefab", Item(typeof(SolutionStoreItemNode)));
            LibrarySearchPrefabs();
            ClientTypePicker(canvas, "CreateCustomPanel");
            // The client picker is the panel that creating a client looks up by its scene name.
            canvas.transform.Find("SingleSelectCustomerPanel").name = "MyCustomPanel";
        }

        // The floor-plan library's search and result panels, which the design scene builds when first asked: the city
        // picker's province and city wheels (each with its item template), the community name suggestions and the
        // result list with its template item.
        static void LibrarySearchPrefabs()
        {
            Engine.AddPrefab("PC/3D/HouseTypeSearchPanel", p =>
            {
                Part(p, "BG", null);
                GameObject city = Part(p, "cityPanel", null);
                GameObject picker = Part(city, "OptionSelector", typeof(OptionSelector));
                foreach (string wheel in new[] { "provice", "city", "country" })
                {
                    Part(picker, wheel + "/0", typeof(Text));
                    Set(picker.GetComponent<OptionSelector>(), wheel, picker.transform.Find(wheel).gameObject.AddComponent<ProvicialSelector>());
                }
                GameObject drop = Part(p, "DropDown", typeof(DropDownTemplate));
                Set(drop.GetComponent<DropDownTemplate>(), "parent", Part(drop, "Grid", typeof(GridLayoutGroup)).transform);
                Set(drop.GetComponent<DropDownTemplate>(), "prefab", Item(typeof(Button), "Text"));
                Set(drop.GetComponent<DropDownTemplate>(), "rect", drop.GetComponent<RectTransform>());
                Animated(p, typeof(HouseTypeSearchPanel));
                Set(p.GetComponent<HouseTypeSearchPanel>(), "cityPanel", city);
            });
            Engine.AddPrefab("PC/3D/HouseSearchResultPanel", p =>
            {
                HouseSearchResultPanel result = (HouseSearchResultPanel)Animated(p, typeof(HouseSearchResultPanel)).GetComponent(typeof(HouseSearchResultPanel));
                Set(result, "parent", Part(Part(p, "List", null), "Image", null).transform.parent);
                Set(result, "prefab", Item(typeof(Button), "houseType", "houseLocation", "contentImage:Image", "LoadingImage:Image", "bg:"));
                Set(result, "ToDesignBtn", Part(p, "ToDesign/ToDesignBtn", typeof(Button)).GetComponent<Button>());
            });
        }

        // A client panel's type picker with its options, the types ClientData names.
        static void ClientTypePicker(GameObject parent, string panel)
        {
            Dropdown types = Parts(parent, panel, typeof(Dropdown), "CustomerTypeList").GetComponent<Dropdown>();
            types.AddOptions(new System.Collections.Generic.List<string> { "老客户", "潜在客户" });
            Set(Panel(parent, panel), "CustomerTypeList", types);
        }

        // Scene 1: the parts that starting, saving and leaving a design reach.
        static void DesignParts(GameObject manager)
        {
            ClientTypePicker(manager, "CreateDesignCustomerPanel");
            // The client form's backdrop, made clear as the form opens.
            manager.transform.Find("CreateDesignCustomerPanel").gameObject.AddComponent<Image>();
            // The roaming camera, turned off while the plan's pictures are taken.
            Set(GameObject.Find("GlobalObject").GetComponent<GlobalObject>(), "_cameraRoam", Root("CameraRoam", typeof(Camera)));
        }
    }
}
