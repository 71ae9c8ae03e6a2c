using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The product catalogue's scene parts: the home panel's solution list, the single-product panels' widgets and item
    /// prefabs in scene 0, and the design scene's left catalogue.
    /// </summary>
    public static partial class Scenes
    {
        // Scene 1's single-product viewer (the host's fnDisplaySingleModelByProID), closed: its panel and its camera,
        // which holds the model it shows.
        static void SingleModelViewer(GameObject anchor)
        {
            GameObject viewer = Root("SingleProductModel");
            GameObject camera = Part(viewer, "CamCtl", typeof(Camera));
            SingleProductCamCtl control = camera.AddComponent<SingleProductCamCtl>();
            Set(control, "cam_TF", camera.transform);
            Child(camera, "Volume", typeof(UnityEngine.Rendering.PostProcessing.PostProcessVolume));
            Set(Part(viewer, "MobelSingleModelUI", typeof(MobelSingleModelUI)).GetComponent<MobelSingleModelUI>(), "singleProductCamCtl", control);
            Set(anchor.GetComponent<DrawRoomScript>(), "singleProductModelGObj", viewer);
            viewer.SetActive(false);
        }

        // A photo search's crop panel, closed, on a 450 unit square: the photo (fitted to 450) and its selection box shown
        // at three quarters, and its four corner handles in the order the panel places them (lower left, upper left, upper
        // right, lower right), each measured from the square's lower left corner, from which the crop reads the photo.
        static Component CropPanel(GameObject search, Type script)
        {
            GameObject panel = Animated(Child(search, "Handlepanel", typeof(RectTransform)), script);
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(450f, 450f);
            GameObject photo = Part(panel, "Photo", null);
            photo.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            Set(panel.GetComponent(script), "scanImage", Part(photo, "scanImage", typeof(RawImage)).GetComponent<RawImage>());
            Set(panel.GetComponent(script), "selectionBox", Part(photo, "selectionBox", null).GetComponent<RectTransform>());
            EventTrigger[] handles = new EventTrigger[4];
            for (int i = 0; i < 4; i++)
            {
                RectTransform handle = Part(panel, "Handle" + i, typeof(EventTrigger)).GetComponent<RectTransform>();
                handle.anchorMin = handle.anchorMax = Vector2.zero;
                handles[i] = handle.GetComponent<EventTrigger>();
            }
            Set(panel.GetComponent(script), "dragHandles", handles);
            panel.SetActive(false);
            return panel.GetComponent(script);
        }

        // Scene 0's catalogue parts under Canvas.
        static void CatalogueParts(GameObject canvas)
        {
            // The photo search's crop panel.
            Set(Panel(canvas, "SingleProductScanImagePanel"), "Handlepanel", CropPanel(canvas.transform.Find("SingleProductScanImagePanel").gameObject, typeof(SingleProductScanHandlePanel)));
            Set(Panel(canvas, "PersonHomePanel"), "personSolutionGameObject", Parts(canvas, "PersonHomePanel", typeof(PersonSoluionPanel), "PersonSolution"));
            // The catalogue filter's options: a toggle with its label and swatch.
            GameObject option = Item(typeof(SingleProductFilterItem));
            Set(Panel(canvas, "SingleProductFilter"), "ColorPrefab", option);
            Set(Panel(canvas, "SingleProductFilter"), "FilterPrefab", option);
            Set(Panel(canvas, "CreateProductPanel"), "SelectPrefab", option);
            Set(Panel(canvas, "CreateProductPanel"), "ColorSelectPrefab", option);
            // A new product's photo: a button whose first child frames the picture.
            Set(Panel(canvas, "CreateProductPanel"), "photoPrefab", Item(typeof(Button), "Frame/Image:RawImage"));
            Set(Panel(canvas, "ShowImagesPanel"), "RightImagePrefab", Item(typeof(Toggle), "Image:Image"));
            // The category picker's rows and their buttons.
            Set(Panel(canvas, "CategorySelectPanel"), "categoryPrefab", Item(typeof(Button), "Text"));
            // A brand series' row: its title and a grid of its products' pictures.
            Set(Panel(canvas, "DeleteSeriesProductPanel"), "SeriesPrefab", Item(typeof(RectTransform), "Title", "Products:GridLayoutGroup"));
            Set(Panel(canvas, "DeleteSeriesProductPanel"), "ProductPrefab", Item(typeof(RectTransform), "Image:Image"));
            // The product detail's pictures, price option titles, their grids of choices and price rows.
            Component detail = Panel(canvas, "SingleDetailItem");
            Set(detail, "contentImagePrefab", Item(typeof(RectTransform), "RawImage:RawImage"));
            Set(detail, "titlePrefab", Item(typeof(Text)));
            Set(detail, "setContentPrefab", Item(typeof(GridLayoutGroup)));
            GameObject choice = Item(typeof(Button), "Image:Image", "Text");
            Set(detail, "contentTitlePrefab", choice);
            Set(detail, "contentPrefab", choice);
            Set(detail, "priceCellPrefab", Engine.NewPrefab("PriceCell", p =>
            {
                PriceDetailNode node = p.AddComponent<PriceDetailNode>();
                Set(node, "txtPrefab", Part(p, "Details/Text", typeof(Text)));
                Set(node, "detailParent", p.transform.Find("Details"));
            }));
            // The product lists' waiting cover fades out when a page arrives.
            foreach (string panel in new[] { "ShowSingleProduct", "SingleProductScanImagePanel" })
            {
                Parts(canvas, panel, typeof(CanvasGroup), "MaskBG");
                Set(Panel(canvas, panel), "MaskBG", Parts(canvas, panel, typeof(UiappearAnmiEvent), "MaskBG"));
            }
            // The favourite button shows its state by its picture.
            Parts(canvas, "SingleDetailItem", typeof(Image), "AddFavBtn");
            Set(detail, "AddFavBtn", Parts(canvas, "SingleDetailItem", typeof(Button), "AddFavBtn").GetComponent<Button>());
            Parts(canvas, "SingleDetailItem", typeof(CanvasGroup), "showPriceGame");
            Set(detail, "showPriceGame", Parts(canvas, "SingleDetailItem", typeof(UiappearAnmiEvent), "showPriceGame"));
            // The new product form: the category buttons in rows of a form (a category without sub-categories hides
            // its row), the brand and series lists in scrolling views, each with its row for a new name.
            Component create = Panel(canvas, "CreateProductPanel");
            Set(create, "CatBtn", Parts(canvas, "CreateProductPanel", typeof(Button), "Form/CatRow/CatBtn").GetComponent<Button>());
            Set(create, "abcCatBtn", Parts(canvas, "CreateProductPanel", typeof(Button), "Form/AbcRow/abcCatBtn").GetComponent<Button>());
            foreach (string list in new[] { "Brand", "Series" })
            {
                Set(create, list + "PopContent", Parts(canvas, "CreateProductPanel", null, list + "Pop/View/" + list + "PopContent").transform);
                Set(create, list + "AddInput", Parts(canvas, "CreateProductPanel", typeof(InputField), list + "Pop/AddRow/" + list + "AddInput").GetComponent<InputField>());
            }
            // The branding and price toggles each sit in a row of their own, which range types other than 0 hide.
            foreach (string toggle in new[] { "PhotoBrandTog", "DesignBrandTog", "ShopBrandTog", "NoPriceTog" })
            {
                Set(Panel(canvas, "PersonHomePanel"), toggle, Parts(canvas, "PersonHomePanel", typeof(Toggle), "Brands/" + toggle + "/Toggle").GetComponent<Toggle>());
            }
        }
    }
}
