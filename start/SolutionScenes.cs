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
            // The display preference toggles sit each in its own row, which the range type shows or hides.
            foreach (string toggle in new[] { "PhotoBrandTog", "DesignBrandTog", "ShopBrandTog", "NoPriceTog" })
            {
                Set(Panel(canvas, "PersonHomePanel"), toggle, Parts(canvas, "PersonHomePanel", typeof(Toggle), toggle + "Row/" + toggle).GetComponent<Toggle>());
            }
            GameObject list = Parts(canvas, "PersonHomePanel", typeof(PersonSoluionPanel), "personSolutionGameObject");
            Set(Panel(canvas, "PersonHomePanel"), "personSolutionGameObject", list);
            Set(list.GetComponent<PersonSoluionPanel>(), "solutionPrefab", Item(typeof(SolutionButtonNode), "RangeText"));
            // The details panel's favourite button shows its state in its icon.
            GameObject favourite = Parts(canvas, "ViewSolutionsDetailsPanel", typeof(Button), "favrioutnBtn");
            Part(favourite, "Image", typeof(Image));
            Set(Panel(canvas, "ViewSolutionsDetailsPanel"), "favrioutnBtn", favourite.GetComponent<Button>());
        }
    
        // Scene 1: the parts that starting, saving and leaving a design reach.
        static void DesignParts(GameObject manager)
        {
            // The default wall and floor materials that a plan's rooms get.
            GlobalObject global = GameObject.Find("GlobalObject").GetComponent<GlobalObject>();
            foreach (string material in new[] { "_defWallMat", "_defWallColorMat", "_defFloorColorMat", "_floor52856", "_floor124396", "_floor52838", "_floor127113", "_floor68455" })
            {
                Set(global, material, new Material(Shader.Find("Custom/RotateUVs")));
            }
            // The roaming camera, turned off while the plan's pictures are taken.
            Set(global, "_cameraRoam", Root("CameraRoam", typeof(Camera)));
            // The 2D plan's prefabs that loading a plan instantiates: points, walls and floors with their label.
            DrawRoomScript draw = GameObject.Find("HouseAnchor").GetComponent<DrawRoomScript>();
            draw.pointPrefab = Engine.NewPrefab("Point", p => { p.AddComponent<BoxCollider>(); p.AddComponent<UISprite>(); });
            draw.wallPrefab = Engine.NewPrefab("Wall", p =>
            {
                p.AddComponent<MeshFilter>();
                p.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
                p.AddComponent<MeshCollider>();
                // The length label with its background, the solid line and the box that takes clicks.
                Child(Child(Child(p, "Sprite_B", typeof(UISprite), typeof(BoxCollider)), "Label", typeof(UILabel), typeof(BoxCollider)), "bg", typeof(UISprite));
                Child(p, "Sprite_A", typeof(UISprite));
                Child(p, "BOX", typeof(UISprite), typeof(BoxCollider));
            });
            draw.floorPrefab = Engine.NewPrefab("Floor", p =>
            {
                p.AddComponent<MeshFilter>();
                p.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/RotateUVs"));
                Child(p, "NameLabel", typeof(UILabel));
                Child(p, "AreaLabel", typeof(UILabel));
            });
            // The left menu's buttons, built when a design opens, carry the script marking their selection,
            LeftMenuManger menu = (LeftMenuManger)Panel(manager, "LeftMenuManger");
            // and their first part and they themselves are pictures.
            menu.btnType[0].AddComponent<LeftMenuCtor>();
            menu.btnType[0].AddComponent<Image>();
            menu.btnType[0].transform.GetChild(0).gameObject.AddComponent<Image>();
            // The top bar's drawing toggles, which a loaded plan turns off, with their icon and label.
            foreach (string toggle in new[] { "drawRoomBtn", "drawWallBtn", "planedisBtn" })
            {
                GameObject t = Parts(manager, "TopOpratePanel", typeof(Toggle), toggle);
                Part(t, "Image", typeof(Image));
                Part(t, "Text", typeof(Text));
                Set(Panel(manager, "TopOpratePanel"), toggle, t.GetComponent<Toggle>());
            }
        }
    }
}
