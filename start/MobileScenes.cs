using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The phone panels of the design scene's MobileCanvas, which the phone build opens through MobileUIManager;
    /// closed until opened.
    /// </summary>
    public static partial class Scenes
    {
        static void MobilePanels(GameObject mobile)
        {
            Panels(mobile, typeof(MobileUIBase), typeof(MobileTipPanel), typeof(MobileTopBtnPanel));
            // The start panel's lock masks show only for a first-time user.
            MobileDrawWay way = (MobileDrawWay)Panel(mobile, "MobileDrawWay");
            foreach (string mask in new[] { "houseTypeBtnMask", "FacsimileBtnMask" })
            {
                Set(way, mask, Part(way.gameObject, mask, typeof(Button)).GetComponent<Button>());
                Part(way.gameObject, mask, null).SetActive(false);
            }
            // The plan search's results: the no-result picture's button and the result cell (the grid's first, closed child).
            MobileSearchReeultPanel result = (MobileSearchReeultPanel)Panel(mobile, "MobileSearchReeultPanel");
            Set(result, "noResult", Part(result.gameObject, "noResult", null));
            Part(result.noResult, "RawImage", typeof(Button));
            Set(result, "parent", Part(result.gameObject, "parent", null).transform);
            GameObject cell = Part(result.gameObject, "parent/prefab", typeof(Button));
            Part(cell, "houseLocation", typeof(Text));
            foreach (string image in new[] { "contentImage", "LoadingImage", "Image" })
            {
                Part(cell, image, typeof(Image));
            }
            cell.SetActive(false);
            Set(result, "prefab", cell);
            // The plan search: the suggestion list (a grid with its row) and the province, city and district wheels,
            // each with its row of text.
            MobileSearchTypePanel search = (MobileSearchTypePanel)Panel(mobile, "MobileSearchTypePanel");
            GameObject drop = Part(search.gameObject, "dropTemplate", typeof(DropDownTemplate));
            Set(search, "dropTemplate", drop.GetComponent<DropDownTemplate>());
            Set(search.dropTemplate, "parent", Part(drop, "parent", typeof(GridLayoutGroup)).transform);
            Set(search.dropTemplate, "prefab", LabelButton(Part(drop, "parent", null), "prefab"));
            GameObject options = Part(search.gameObject, "optionSelector", typeof(OptionSelector));
            Set(search, "optionSelector", options.GetComponent<OptionSelector>());
            foreach (string wheel in new[] { "provice", "city", "country" })
            {
                GameObject selector = Part(options, wheel, typeof(ProvicialSelector));
                Set(search.optionSelector, wheel, selector.GetComponent<ProvicialSelector>());
                Part(selector, "Item", typeof(Text));
            }
            // The trace image's show and hide buttons, labelled on themselves (the bar relabels them while they are closed).
            MobileTopBtnPanel top = (MobileTopBtnPanel)Panel(mobile, "MobileTopBtnPanel");
            foreach (string button in new[] { "ShowFasmile", "HideFasmile" })
            {
                Set(top, button, LabelButton(top.gameObject, button).GetComponent<Button>());
            }
            // The undo and redo buttons with their images, in the holder the bar shows while walls are drawn.
            GameObject undoRedo = Part(top.gameObject, "UndoAndRedo", null);
            Set(top, "UndoAndRedo", undoRedo);
            foreach (string button in new[] { "Undo", "Redo" })
            {
                GameObject b = Part(undoRedo, button + "Btn", typeof(Button));
                Set(top, button + "Btn", b.GetComponent<Button>());
                Set(top, button + "Image", Part(b, "Image", typeof(Image)).GetComponent<Image>());
            }
            // The tracing tip, whose animation the tracing panel starts.
            MobileTipPanel tips = (MobileTipPanel)Panel(mobile, "MobileTipPanel");
            Set(tips, "FascimileTip", Part(tips.gameObject, "FascimileTip", typeof(Animator)));
            // The tips and buttons each hold their label, which a change of language relabels while the panel is closed.
            foreach (string tip in new[] { "FascimileTip", "FacDragDotTip", "SliderDrawTip", "DragDotTip", "DragDotPop", "ResetAnchorTip" })
            {
                Set(tips, tip, Part(tips.gameObject, tip, typeof(Text)));
            }
            foreach (string button in new[] { "MobileGuidePanel", "FasSetAnchorBtn" })
            {
                Set(tips, button, Part(tips.gameObject, button, typeof(Text)).AddComponent<Button>());
            }
            // The single-product viewer under the plan's product stage, with its camera.
            DrawRoomScript draw = GameObject.Find("HouseAnchor").GetComponent<DrawRoomScript>();
            Set(draw, "singleProductModelGObj", Part(draw.gameObject, "singleProductModelGObj", null));
            GameObject viewer = Part(draw.singleProductModelGObj, "MobelSingleModelUI", typeof(MobelSingleModelUI));
            GameObject camera = Part(viewer, "singleProductCamCtl", typeof(Camera));
            camera.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();
            SingleProductCamCtl orbit = camera.AddComponent<SingleProductCamCtl>();
            Set(orbit, "cam_TF", camera.transform);
            Set(viewer.GetComponent<MobelSingleModelUI>(), "singleProductCamCtl", orbit);
            draw.singleProductModelGObj.SetActive(false);
            // The draw-wall guide, whose steps (closed until it runs) the drawing scripts move on.
            MobileGuid guide = Child(mobile, "MobileGuid", typeof(RectTransform), typeof(MobileGuid)).GetComponent<MobileGuid>();
            foreach (System.Reflection.FieldInfo step in typeof(MobileGuid).GetFields())
            {
                if (step.FieldType == typeof(GameObject))
                {
                    step.SetValue(guide, Part(guide.gameObject, step.Name, null));
                    ((GameObject)step.GetValue(guide)).SetActive(false);
                }
            }
            // The old top bar of the phone builds, which copies its closed button prefab (its image and label on itself)
            // into its row.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                MoblieTopPanel bar = Child(mobile, "MoblieTopPanel", typeof(RectTransform), typeof(MoblieTopPanel)).GetComponent<MoblieTopPanel>();
                Set(bar, "prefab", Child(bar.gameObject, "prefab", typeof(RectTransform), typeof(Image), typeof(Text), typeof(Button)));
                Set(bar, "parent", Part(bar.gameObject, "parent", null).transform);
            }
            foreach (MobileUIBase panel in mobile.GetComponentsInChildren<MobileUIBase>())
            {
                panel.gameObject.SetActive(false);
            }
        }

        // A button whose label is on its own object, found by its scripts even while it is closed.
        static GameObject LabelButton(GameObject parent, string name)
        {
            return Child(parent, name, typeof(RectTransform), typeof(Text), typeof(Button));
        }
    }
}
