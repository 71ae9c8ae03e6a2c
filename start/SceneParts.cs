using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// How the scene builders make objects: roots, children, panels with their animation, the parts a script looks up
    /// by path, list item prefabs and inspector references.
    /// </summary>
    public static partial class Scenes
    {
        // Panels whose scripts drive a sliding (PanelMoveXEvent) or fading (UiappearAnmiEvent) open and close.
        static readonly string[] sliding =
        {
            "LeftMenuManger", "ScanImagePanel", "ScanImageHandlePanel", "CustomerDataInfoPanel", "SingleProductScanImagePanel",
            "ChangeMatPadPanel", "ClickPhotoPanel", "ViewSolutionsDetailsPanel", "ActivityPanel", "SingleDetailItem",
            "ChangePhotoPanel", "AbortUsPanel", "ChangeMatPanel", "RenderMangerPanel",
        };
        static readonly string[] fading =
        {
            "ProductContactPanel", "PictureLibraryPanel", "RightBottomPanel", "EditQuotationRemarkPanel", "SelectCutomerPanel",
            "CreateDesignCustomerPanel", "SaveRoomPanel", "CreateProductPanel", "ShowSingleProduct", "SingleProductScanHandlePanel",
            "GetPermissionPanel", "QrCodeManger", "RenderCreateLightPanel", "SaveWithEditPanel", "SaveWithSolutionPanel",
            "GenerateKrPanoNavUrlPanel", "SingleSelectCustomerPanel", "PutTheChairPanel", "UpdatePanel", "NoPermissionPanel",
            "CADExportPanel", "CreateCustomPanel", "NewBuildPanel", "ProductShow3DPanel", "AddLicencePanel", "ChangePhotoBigShowPanel",
            "CategorySelectPanel", "TopOpratePanel", "GlobalAlterPanel",
        };

        // A new root object holding the given components.
        static GameObject Root(string name, params Type[] components)
        {
            return new GameObject(name, components);
        }

        // A new child of parent holding the given components.
        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject child = new GameObject(name, components);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // One child for each panel class of the program deriving from the given base, but the left-out ones; active, as
        // in the scene files, until the manager closes them.
        static void Panels(GameObject parent, Type panelBase, params Type[] leftOut)
        {
            foreach (Type type in typeof(UIManger).Assembly.GetTypes()
                .Where(t => panelBase.IsAssignableFrom(t) && t != panelBase && !t.IsAbstract && !t.ContainsGenericParameters && !leftOut.Contains(t))
                .OrderBy(t => t.Name))
            {
                Animated(Child(parent, type.Name, typeof(RectTransform)), type);
            }
        }

        // Adds a panel's script with the animation component its script drives.
        static GameObject Animated(GameObject panel, Type script)
        {
            if (sliding.Contains(script.Name))
            {
                panel.AddComponent<PanelMoveXEvent>();
            }
            if (fading.Contains(script.Name))
            {
                panel.AddComponent<CanvasGroup>();
                panel.AddComponent<UiappearAnmiEvent>();
            }
            panel.AddComponent(script);
            return panel;
        }

        // The parts a panel looks up by path (transform.Find), each holding the given component; gives the last.
        static GameObject Parts(GameObject parent, string panel, Type component, params string[] paths)
        {
            GameObject part = null;
            foreach (string path in paths)
            {
                part = Part(parent.transform.Find(panel).gameObject, path, component);
            }
            return part;
        }

        // The object at that path below root, made where missing, with the component (a button with its label).
        static GameObject Part(GameObject root, string path, Type component)
        {
            Transform t = root.transform;
            foreach (string name in path.Split('/'))
            {
                t = t.Find(name) ?? Child(t.gameObject, name, typeof(RectTransform)).transform;
            }
            if (component != null)
            {
                t.gameObject.AddComponent(component);
            }
            if (component == typeof(Button))
            {
                Child(t.gameObject, "Text", typeof(RectTransform), typeof(Text));
            }
            return t.gameObject;
        }

        // A list item's prefab: a root holding the given component, with parts given as "path" (a Text),
        // "path:Type" (a UI or program component, such as path:Image) or "path:" (a plain object).
        static GameObject Item(Type component, params string[] parts)
        {
            return Engine.NewPrefab("Item", p =>
            {
                p.AddComponent(component);
                foreach (string part in parts)
                {
                    string[] pair = part.Split(':');
                    Type type = pair.Length == 1 ? typeof(Text) : pair[1] == "" ? null
                        : typeof(Image).Assembly.GetType("UnityEngine.UI." + pair[1]) ?? typeof(UIManger).Assembly.GetType(pair[1]);
                    Part(p, pair[0], type);
                }
            });
        }

        // The panel script on the child of that name.
        static Component Panel(GameObject parent, string name)
        {
            return parent.transform.Find(name).GetComponents<MonoBehaviour>().First(c => c.GetType().Name == name);
        }

        // Sets an inspector reference (public or [SerializeField]) as the scene file would.
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
