using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The program's objects as its scene files would hold them: the persistent roots, the two build scenes and the
    /// prefabs whose script is not named by their path. Inspector references the engine does not fill are set here.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Registers the scenes and prefabs and loads scene 0.
        /// </summary>
        public static void Boot()
        {
            // The Android shell names its files' folder (fnSetFilePathFromAndroid) before the design scene's scripts start.
            if (Application.platform == RuntimePlatform.Android)
            {
                CSencesController.strAndroidPath = Application.persistentDataPath + "/APP/";
            }
            Engine.AddScene(0, "Scene_Personal", Personal);
            Engine.AddScene(1, "Scene_HouseLayout", HouseLayout);
            Prefabs();
            SolutionPrefabs();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

        // The roots kept across scenes, made with the first scene so that they wake together with it.
        static void Persistent()
        {
            GameObject[] roots =
            {
                Root("PCController", typeof(PCController)),
                Root("UnityToPC", typeof(UnityToPC)),
                Root("UnityToService", typeof(UnityToService)),
                Root("LoadingPanel", typeof(Canvas), typeof(CanvasGroup), typeof(LoadingPanel)),
                Root("SceneSwitch", typeof(Canvas), typeof(SceenSwitchUI)),
                Root("PCExampleClass", typeof(PCExampleClass)),
                Root("IntenetTipPanel", typeof(Canvas), typeof(IntenetTipPanel)),
                Root("AiRoomCancelPanel", typeof(Canvas), typeof(AiRoomCancelPanel)),
            };
            // The scene-switch overlay starts clear, its camera off.
            GameObject cover = Child(roots[4], "UI", typeof(RectTransform), typeof(CanvasGroup));
            cover.GetComponent<CanvasGroup>().alpha = 0f;
            Set(roots[4].GetComponent<SceenSwitchUI>(), "UI", cover.GetComponent<CanvasGroup>());
            GameObject camera = Child(roots[4], "SwitchCamera", typeof(Camera));
            camera.SetActive(false);
            Set(roots[4].GetComponent<SceenSwitchUI>(), "camera", camera.GetComponent<Camera>());
            // The loading animation's frames: one blank frame.
            Set(roots[3].GetComponent<LoadingPanel>(), "sprite", new[] { Blank() });
            foreach (GameObject root in roots)
            {
                UnityEngine.Object.DontDestroyOnLoad(root);
            }
        }

        /// <summary>
        /// Scene 0: login, home and solution lists under Canvas with UIManger and every UIView panel.
        /// </summary>
        public static void Personal()
        {
            // Made once: they stay across scenes until the program ends.
            if (PCController.pcController == null)
            {
                Persistent();
            }
            Root("EventSystem", typeof(EventSystem));
            GameObject canvas = Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(UIManger));
            Panels(canvas, typeof(UIView));
            Parts(canvas, "HomePanel", typeof(Button), "Bttom/RegisterBtn", "Bttom/LoginBtn");
            Parts(canvas, "LoginPanel", typeof(Button), "Top/CloseBtn", "Center/Check/VeriCodeBtn", "Center/LoginBtn");
            Parts(canvas, "LoginPanel", typeof(InputField), "Center/PhoneInput", "Center/Check/CheckInput");
            Parts(canvas, "CustomerIdentityPanel", typeof(Image), "Mask");
            Parts(canvas, "RegisterPanel", typeof(Text), "VersionText");
            Parts(canvas, "RegisterPanel", typeof(InputField), "CenterPoint/PhoneInput", "CenterPoint/CheckImage/CheckInput", "CenterPoint/InviteInput");
            Parts(canvas, "RegisterPanel", typeof(Button), "CenterPoint/CheckImage/VeriCodeBtn", "Bottom/RegisterBtn", "Top/CloseBtn");
            Set(Panel(canvas, "PersonHomePanel"), "customItemPrefab", Item(typeof(Button), "CustomerName", "Category", "Number", "UpdateTime"));
            // The quotation notes editor's rows: a note, and a bank account with its five fields.
            Set(Panel(canvas, "EditQuotationRemarkPanel"), "RemarkPrefab", Item(typeof(QuotationRemarkPrefabNode)));
            Set(Panel(canvas, "EditQuotationRemarkPanel"), "PaymentPrefab", Item(typeof(QuotationPaymentPrefabNode)));
            Set(Panel(canvas, "RenderMangerPanel"), "textPerfab", Item(typeof(Button), "1", "2", "3"));
            // The purchase, usage and earnings tabs choose one of the three; purchases, which the panel opens on, is on.
            RenderMangerPanel coins = (RenderMangerPanel)Panel(canvas, "RenderMangerPanel");
            ToggleGroup kinds = Part(coins.gameObject, "RecordType", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            foreach (string kind in new[] { "buyRdToggle", "useRdToggle", "earnRdToggle" })
            {
                Toggle tab = Part(kinds.gameObject, kind, typeof(Toggle)).GetComponent<Toggle>();
                tab.isOn = kind == "buyRdToggle";
                tab.group = kinds;
                Set(coins, kind, tab);
            }
            Set(Panel(canvas, "SaveWithSolutionPanel"), "imagePrefab", Item(typeof(Button), "image:Image", "select:", "Type/Text"));
            GameObject product = Item(typeof(Button), "idText", "Bottom/finnalPriceText", "Bottom/crossPriceText", "MaskImage/contentImage:RawImage", "3D:Button", "brand:RawImage");
            Set(Panel(canvas, "ShowSingleProduct"), "productSummariesPrefab", product);
            Set(Panel(canvas, "SingleProductScanImagePanel"), "productSummariesPrefab", product);
            Set(Panel(canvas, "SingleSelectCustomerPanel"), "customItemPrefab", Item(typeof(Button), "title", "timer"));
            Parts(canvas, "UltimateIdentityAddressPanel", typeof(Button), "BG/closeBtn", "BG/sureBtn", "BG/localBtn");
            Parts(canvas, "UltimateIdentityAddressPanel", typeof(InputField), "BG/addressInput");
            Parts(canvas, "UltimateIdentityName", typeof(Button), "BG/closeBtn", "BG/sureBtn");
            Parts(canvas, "UltimateIdentityName", typeof(InputField), "BG/nameInput");
            Parts(canvas, "UltimateIdentityPanel", typeof(Button), "Bg/FactoryBtn", "Bg/DealerBtn");
            Set(Panel(canvas, "ViewSolutionsDetailsPanel"), "furPrefab", Item(typeof(Button), "TitleText", "BrandText", "Image:Image"));
            // The licence change field sits in its own group, which the panel hides.
            Set(Panel(canvas, "CustomerDataInfoPanel"), "ChangeLicenseField", Parts(canvas, "CustomerDataInfoPanel", typeof(InputField), "ChangeLicense/Field").GetComponent<InputField>());
            CatalogueParts(canvas);
            GameObject camera = Parts(canvas, "ProductShow3DPanel", typeof(Camera), "CamCtl/Camera");
            camera.transform.parent.gameObject.AddComponent<SingleProductCamCtl>();
            Set(camera.GetComponentInParent<SingleProductCamCtl>(), "cam_TF", camera.transform);
            Child(camera, "Volume", typeof(UnityEngine.Rendering.PostProcessing.PostProcessVolume));
            AccountParts(canvas);
            SolutionParts(canvas);
        }

        /// <summary>
        /// Scene 1: the 2D/3D editor's roots in the order their Awake-time lookups need.
        /// </summary>
        public static void HouseLayout()
        {
            GameObject camera3D = Root("Camera3D", typeof(Camera), typeof(TBOrbit), typeof(DragRecognizer), typeof(PinchRecognizer), typeof(HighlightingEffect));
            // The 2D view's camera: orthographic, one unit a pixel, NGUI's ray caster of the plan's colliders; it stands
            // within the 100 units that the plan's drop rays reach (the plan lies between z -40 and 5, a phone's drawn
            // points with their click boxes between -57.5 and -42.5).
            GameObject camera2D = Root("Camera2D", typeof(Camera), typeof(UICamera));
            camera2D.GetComponent<Camera>().orthographic = true;
            camera2D.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
            camera2D.transform.position = new Vector3(0f, 0f, -60f);
            Root("Initial", typeof(ChangeDoorWin));
            GameObject house3D = Root("CHouse3D", typeof(CHouse3D));
            Set(house3D.GetComponent<CHouse3D>(), "_3DCamera", camera3D);
            // The traced image in 3D: a quad that takes the plan image's texture and mesh, hidden until shown.
            GameObject facsimile3D = Part(house3D, "facsimile3D", typeof(MeshFilter));
            facsimile3D.AddComponent<MeshRenderer>();
            Set(house3D.GetComponent<CHouse3D>(), "facsimile3D", facsimile3D);
            facsimile3D.SetActive(false);
            // Presses, taps, double taps, long presses, drags and pinches in the 3D view.
            house3D.AddComponent<FingerDownDetector>();
            house3D.AddComponent<TapRecognizer>();
            TapRecognizer doubleTap3D = house3D.AddComponent<TapRecognizer>();
            doubleTap3D.RequiredTaps = 2;
            doubleTap3D.EventMessageName = "OnDoubleTap";
            house3D.AddComponent<LongPressRecognizer>();
            house3D.AddComponent<DragRecognizer>();
            house3D.AddComponent<PinchRecognizer>();
            // The point the 3D camera orbits and looks at.
            GameObject target3D = Root("3DTarget", typeof(CHouse3D_Set3DCameraTarget));
            Set(house3D.GetComponent<CHouse3D>(), "_3DTarget", target3D);
            camera3D.GetComponent<TBOrbit>().target = target3D.transform;
            // The plan opens in 2D, where the 3D camera's orbit is off until going to 3D turns it on, so plan drags leave it be.
            camera3D.GetComponent<TBOrbit>().enabled = false;
            GameObject anchor = Root("HouseAnchor", typeof(DrawRoomScript), typeof(CHouse2D), typeof(CSencesController), typeof(DragRecognizer), typeof(PinchRecognizer));
            // The measuring lines' controller, on the object their clicks are sent to.
            anchor.AddComponent<DistanceLineController>();
            // The drawing cursor is a sprite.
            Set(anchor.GetComponent<DrawRoomScript>(), "followMouseGObj", Part(anchor, "followMouseGObj", typeof(UISprite)));
            SingleModelViewer(anchor);
            // The loading boxes shown while a product's model downloads: the plan's box with its shape, the 3D box.
            Set(anchor.GetComponent<CHouse2D>(), "ga2DBox", Engine.NewPrefab("2DBox", p => Child(p, "Box", typeof(MeshFilter), typeof(MeshRenderer))));
            // A placed product in the plan: its top view, with its size labels.
            Set(anchor.GetComponent<CHouse2D>(), "_2DTopImage", Engine.NewPrefab("2DTopImage", p =>
            {
                p.AddComponent<UITexture>();
                p.AddComponent<BoxCollider>();
                Child(p, "leftLabel", typeof(UILabel));
                Child(p, "bottomLabel", typeof(UILabel));
            }));
            // The 3D loading box: its cube first, by which a tap knows a box waiting for its model.
            Set(anchor.GetComponent<CHouse2D>(), "gaLoadingBox", Engine.NewPrefab("LoadingBox", p =>
            {
                p.AddComponent<MeshFilter>();
                p.AddComponent<MeshRenderer>();
                Child(p, "Cube", typeof(MeshFilter), typeof(MeshRenderer));
            }));
            // The TCP scanning service mode, when the setting tcpScanning asks for it.
            anchor.GetComponent<DrawRoomScript>().isTcpScanningService = Engine.Setting("tcpScanning") == "true";
            GameObject global = Root("GlobalObject", typeof(GlobalObject));
            Set(global.GetComponent<GlobalObject>(), "_camera3D", camera3D.GetComponent<Camera>());
            Set(global.GetComponent<GlobalObject>(), "_camera2D", camera2D.GetComponent<Camera>());
            Set(global.GetComponent<GlobalObject>(), "_houseAnchor", anchor);
            Set(global.GetComponent<GlobalObject>(), "_camera3DTarget", target3D);
            // The debug test canvas the host can open: the API call log's fields.
            Set(global.GetComponent<GlobalObject>(), "_DebugCanvas", Engine.NewPrefab("MyDebugCanvas", p => { p.AddComponent<Canvas>(); p.AddComponent<MyDebugTest>(); }));
            // The tracing scale: a ruler (blank ruler texture) with its length label first, its two drag points, its background.
            GlobalObject globals = global.GetComponent<GlobalObject>();
            globals._bilichiTexture = new Texture2D(64, 28);
            globals._bilichiObj = Child(global, "Bilichi", typeof(BoxCollider), typeof(BilichiDrag));
            GameObject length = Child(globals._bilichiObj, "length", typeof(UILabel), typeof(BoxCollider));
            Child(length, "line", typeof(UITexture));
            Child(length, "unit", typeof(UILabel));
            Child(globals._bilichiObj, "ruler", typeof(UITexture));
            globals._leftDragPointObj = Child(global, "LeftDragPoint", typeof(UISprite), typeof(BoxCollider), typeof(BilichiDrag));
            globals._rightDragPointObj = Child(global, "RightDragPoint", typeof(UISprite), typeof(BoxCollider), typeof(BilichiDrag));
            globals._fasDragBG = Child(global, "FasDragBG", typeof(UISprite));
            // The handles' click boxes, big enough to grab with the mouse.
            globals._leftDragPointObj.GetComponent<BoxCollider>().size = globals._rightDragPointObj.GetComponent<BoxCollider>().size = new Vector3(40f, 60f, 1f);
            // The magnifier shown over a dragged handle, with its camera and background.
            GameObject magnifier = Part(global, "magnifier", null);
            Part(magnifier, "magnifybg", null);
            Set(anchor.GetComponent<DrawRoomScript>(), "magnifierObj", magnifier);
            Set(anchor.GetComponent<DrawRoomScript>(), "magnifyCamera", Part(magnifier, "Camera", typeof(Camera)).GetComponent<Camera>());
            magnifier.SetActive(false);
            foreach (BilichiDrag ruler in global.GetComponentsInChildren<BilichiDrag>(true))
            {
                ruler.CurrentLength = length;
            }
            // The added lights (spot lights, panel light, ball light): each a lamp with its click box under the light's root.
            foreach (string light in new[] { "_sheDeng1", "_sheDeng2", "_sheDeng3", "_sheDeng4", "_sheDeng5", "_sheDeng6", "_sheDeng7", "_mianGuang", "_qiuGuang" })
            {
                Set(globals, light, Engine.NewPrefab(light.Substring(1), p => Child(p, "Lamp", typeof(BoxCollider)).tag = "MyLightTag"));
            }
            // The skirting and crown strips: a mesh the wall's edge is drawn into, with its click box.
            foreach (string strip in new[] { "_tijiaoxian", "_dingxian" })
            {
                Set(globals, strip, Engine.NewPrefab(strip.Substring(1), p => { p.AddComponent<MeshFilter>(); p.AddComponent<MeshRenderer>(); p.AddComponent<BoxCollider>(); }));
            }
            // The diatom-mud finish laid on a wall: its model holds the surface mesh and the click box that knows the product.
            Set(globals, "_GuiZaoNiSuCai", Engine.NewPrefab("GuiZaoNiSuCai", p =>
            {
                GameObject model = Child(p, "Model");
                // A unit square across the wall's plane, whose four corners the finish's panel is drawn from.
                Child(model, "Furniture01", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().mesh = new Mesh
                {
                    vertices = new[] { new Vector3(-0.5f, 0f, 0.5f), new Vector3(0.5f, 0f, 0.5f), new Vector3(-0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, -0.5f) },
                    triangles = new[] { 0, 1, 2, 2, 1, 3 },
                };
                Child(model, "Furniture_XNT", typeof(BoxCollider), typeof(FurnitureInfo3D));
            }));
            // The traced image: a quad that loading and the scale step size.
            Set(globals, "_facsimileTexture", Part(global, "_facsimileTexture", typeof(MeshFilter)));
            globals._facsimileTexture.AddComponent<MeshRenderer>();
            Root("CUserInterface", typeof(CUserInterface));
            GameObject managers = Root("Managers", typeof(ShareMethods), typeof(CHouse2D_UndoAndRedo), typeof(CHous3D_UndoAndRedo), typeof(DrawLineTo2D),
                typeof(DrawWallSizeInfo), typeof(AccurateDrawCreateGObj), typeof(AccurateDrawShareMathods), typeof(AccurateDrawRoom),
                typeof(DownloadAndCreateAssect), typeof(DiliDownload), typeof(DownloadManage), typeof(DragProductToU3D), typeof(ChangeProduct),
                typeof(EditSculptureFurredCeiling), typeof(IntelligenceIsPut), typeof(WallCenterLineDrawScript), typeof(WallWithinController),
                typeof(DrawCeilingPartition), typeof(CHouse3D_Drag), typeof(CHouse3D_DragObject), typeof(DragPoingOrWall),
                typeof(DragFurnitureOrDoorWin), typeof(FreeDrawRoom), typeof(DrawHouseImage), typeof(FastLoadShowRoom), typeof(GroupController),
                typeof(AlignController), typeof(ReplaceProductScript), typeof(FurnitureSize2D),
                typeof(DrawCastingBase), typeof(CreateCADdata), typeof(DXFToCyleLix), typeof(SaveasHouseScript), typeof(UnityDownloadTexture),
                typeof(RenderCameraController), typeof(ToCSelectState), typeof(AIRoomManager), typeof(DrawHouseV2SenseController),
                typeof(ExportPPTv2), typeof(PlatformDefaultValue), typeof(ShortCutKeys));
            // The room-closing suggestions' maker, on its own object, which a phone's point drag hides meanwhile.
            Root("CustomDrawCreateObj", typeof(CustomDrawCreateObj));
            Plan2D(anchor, global.GetComponent<GlobalObject>(), house3D.GetComponent<CHouse3D>(), managers);
            // The plan's world (its camera, HouseAnchor, the tracing ruler and image) stands apart from the 3D house: above
            // it, so the plan camera's rays pass over it, and beyond the 3D view's rays (10000 units), so that the plan's
            // colliders and its background's click box never catch a 3D click or drop.
            GameObject planWorld = Root("PlanWorld");
            planWorld.transform.position = new Vector3(0f, 5000f, -20000f);
            camera2D.transform.position += planWorld.transform.position;
            anchor.transform.SetParent(planWorld.transform, false);
            foreach (string part in new[] { "Bilichi", "LeftDragPoint", "RightDragPoint", "FasDragBG", "magnifier", "_facsimileTexture" })
            {
                global.transform.Find(part).SetParent(planWorld.transform, false);
            }
            // The product picked in the plan and in 3D: none (a missing object) until one is clicked.
            GameObject picked = Child(managers, "None", typeof(RectTransform));
            UnityEngine.Object.DestroyImmediate(picked);
            Set(managers.GetComponent<DrawLineTo2D>(), "currentDrawLine2DProductObj", picked);
            Set(house3D.GetComponent<CHouse3D>(), "currentChooseProduct", picked);
            // The plan's marking lines: coloured textures in 2D, rendered lines in 3D, sprites by doors.
            // A placed product's size labels in the plan.
            Set(managers.GetComponent<FurnitureSize2D>(), "labelPrefab", Engine.NewPrefab("SizeLabel", p => p.AddComponent<UILabel>()));
            AccurateDrawCreateGObj lines = managers.GetComponent<AccurateDrawCreateGObj>();
            for (int i = 1; i <= 4; i++)
            {
                // Each with its click box and, first, its length title's sprite and label.
                GameObject marking = Part(managers, "MarkingLine" + i, typeof(UITexture));
                marking.AddComponent<BoxCollider>();
                marking.tag = "MarkingLine";
                Part(marking, "title", typeof(UISprite));
                Part(marking, "title/Label", typeof(UILabel));
                Set(lines, "MarkingLine" + i, marking);
            }
            foreach (string side in new[] { "Left", "Right", "Up", "Down" })
            {
                Set(lines, "Marking3DLine" + side, Part(managers, "Marking3DLine" + side + "/Marking3DLine", typeof(MeshRenderer)).transform.parent.gameObject);
            }
            for (int i = 1; i <= 2; i++)
            {
                Set(lines, "DoorMarkingLine" + i, Part(managers, "DoorMarkingLine" + i, typeof(UISprite)));
            }
            GameObject pcCanvas = Root("PCCanvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(HouseUIManger));
            // The prefabs of the panels HouseUIManger builds when first asked.
            // The picture that follows the pointer while a product is dragged from the catalogue.
            GameObject drag = Child(pcCanvas, "DragImage", typeof(RectTransform), typeof(DragImage));
            Set(drag.GetComponent<DragImage>(), "dragimage", Part(drag, "Image", typeof(Image)));
            drag.transform.Find("Image").gameObject.AddComponent<CanvasGroup>();
            HouseUIManger house = pcCanvas.GetComponent<HouseUIManger>();
            Set(house, "drawObj", Resources.Load<GameObject>("PC/3D/DrawWayPanel"));
            Set(house, "houseTypeObj", Resources.Load<GameObject>("PC/3D/HouseTypeSearchPanel"));
            Set(house, "houseResultObj", Resources.Load<GameObject>("PC/3D/HouseSearchResultPanel"));
            Set(house, "miniMatObj", Resources.Load<GameObject>("PC/3D/ChangeMatPadPanel"));
            Set(house, "miniMatNodeObj", Resources.Load<GameObject>("PC/3D/ChangeMatNodePadPanel"));
            Set(house, "measureObj", Resources.Load<GameObject>("PC/3D/ClickMeasurPanel"));
            // UIBase panels sit one level down, where deleteOtherDviceGObj does not destroy them by name.
            GameObject manager = Child(pcCanvas, "UIBaseManger", typeof(UIBaseManger));
            // MenuListManger, which no script reaches, loads its button from a resource path no prefab is registered for: it is not in the scene.
            Panels(manager, typeof(UIBase), typeof(NewBuildPanel), typeof(MenuListManger));
            Panels2D(manager);
            // The number entry that wall sizes open, found by name under PCCanvas.
            Child(pcCanvas, "InputNumberPanel", typeof(RectTransform), typeof(InputNumberPanel)).SetActive(false);
            // The number entry's hint text.
            Set(Panel(pcCanvas, "InputNumberPanel"), "facText", Part(pcCanvas.transform.Find("InputNumberPanel").gameObject, "facText", typeof(Text)));
            // The size labels' GUI skin in 2D and 3D; the 3D view's gap boxes (a button with its number) on PCCanvas, under
            // their own raycaster, which a drag turns off so that the boxes do not catch it; the 3D fine-adjust line hidden
            // until shown.
            Set(managers.GetComponent<DrawLineTo2D>(), "skin", new GUISkin());
            Set(managers.GetComponent<DrawWallSizeInfo>(), "skin", managers.GetComponent<DrawLineTo2D>().skin);
            Set(managers.GetComponent<DrawWallSizeInfo>(), "MarginInputParent", Part(pcCanvas, "MarginInputParent", typeof(GraphicRaycaster)).transform);
            Set(managers.GetComponent<DrawWallSizeInfo>(), "MarginInputPrefab", Engine.NewPrefab("MarginInput", p =>
            {
                p.AddComponent<Button>();
                Child(p, "Text", typeof(RectTransform), typeof(Text));
            }));
            globals._weiTiao3DLine = Part(global, "weiTiao3DLine", null);
            globals._weiTiao3DLine.SetActive(false);
            GameObject newBuild = Animated(Child(pcCanvas, "NewBulidTipPanel", typeof(RectTransform)), typeof(NewBuildPanel));
            newBuild.SetActive(false);
            Set(manager.GetComponent<UIBaseManger>(), "NewBulidTipPanel", newBuild.GetComponent<NewBuildPanel>());
            // The left menu's three levels and their buttons.
            GameObject left = manager.transform.Find("LeftMenuManger").gameObject;
            Set(Panel(manager, "LeftMenuManger"), "contentArr", new[] { Part(left, "Level1", null), Part(left, "Level2", null), Part(left, "Level3", null) });
            GameObject menuButton = Item(typeof(Button), "mask:Image", "Text", "Image:Image", "Image1:Image", "recordID/ID:", "recordID/ButtonImageUrl:",
                "logo/logo:Image", "mutiMat:", "Tip:MouseEnterOrExit", "Vip:");
            menuButton.AddComponent<Image>();
            // Its title is on the button itself, where the menu finds it while the closed menu is rebuilt.
            menuButton.AddComponent<Text>();
            menuButton.AddComponent<LeftMenuCtor>();
            Set(Panel(manager, "LeftMenuManger"), "btnType", new[] { menuButton, menuButton, menuButton });
            Set(Panel(manager, "LeftMenuManger"), "parent", Part(left, "Products/Page", null).transform.parent);
            // A product of the list: its picture, ID and image URL kept as names, brand logo; dragged into the plan.
            GameObject productItem = Item(typeof(Button), "Image:Image", "recordID/ID:", "recordID/ButtonImageUrl:", "mutiMat:", "logo:Image", "logo/logo:RawImage", "Vip:",
                "Tip:MouseEnterOrExit");
            productItem.AddComponent<DragProductItem>();
            Set(Panel(manager, "LeftMenuManger"), "productPerfab", productItem);
            // The enlarged product view, closed until a product is pointed at.
            GameObject bigger = Part(left, "BiggerShow", typeof(CanvasGroup));
            bigger.AddComponent<UiappearAnmiEvent>();
            bigger.AddComponent<BigShowEnterOrExit>();
            Set(Panel(manager, "LeftMenuManger"), "BiggerShow", bigger);
            bigger.SetActive(false);
            // The matching-products part of each product panel: a list of the left menu's product item, with its enlarged view.
            foreach (string panel in new[] { "HouseChick3DEventPanel", "HouseClickMessagePanel", "HouseChickWallDecorMessagePanel", "ClickCeilLightPanel", "HouseChickScuplature3DPanel", "HouseChick3DFurrMessagePanel" })
            {
                AssortPanelCtl assort = Parts(manager, panel, typeof(AssortPanelCtl), "assortPanelCtl").GetComponent<AssortPanelCtl>();
                assort.ProductItem = productItem;
                assort.BiggerShow = bigger;
                Set(Panel(manager, panel), "assortPanelCtl", assort);
            }
            // The product list, which slides away for the filter panel; the filter panel with its loading note, shown until
            // the category's choices arrive, and where they go: a title (a text), a row, and a choice (a button with its label).
            Set(Panel(manager, "LeftMenuManger"), "showItem", Part(left, "showItem", typeof(PanelMoveXEvent)));
            GameObject filter = Part(left, "filterPanel", null);
            Set(Panel(manager, "LeftMenuManger"), "filterPanel", filter);
            Part(filter, "FilterLoadingAlert", null);
            Set(Panel(manager, "LeftMenuManger"), "filtParent", Part(filter, "filtParent", null).transform);
            Set(Panel(manager, "LeftMenuManger"), "filtTitleText", Engine.NewPrefab("FilterTitle", p => p.AddComponent<Text>()));
            Set(Panel(manager, "LeftMenuManger"), "filterContentPanel", Engine.NewPrefab("FilterRow", p => { }));
            GameObject choice = Item(typeof(Button), "Text");
            choice.AddComponent<Image>();
            Set(Panel(manager, "LeftMenuManger"), "filtButton", choice);
            // The left menu's image search, closed until a photo is chosen: the photo's products in pages of the list's
            // product item, their enlarged view, and its crop panel.
            GameObject scan = Animated(Child(left, "ScanImagePanel", typeof(RectTransform)), typeof(ScanImagePanel));
            Set(scan.GetComponent<ScanImagePanel>(), "parent", Part(scan, "Products/Page", null).transform.parent);
            Set(scan.GetComponent<ScanImagePanel>(), "productPerfab", productItem);
            Set(scan.GetComponent<ScanImagePanel>(), "BiggerShow", bigger);
            Set(scan.GetComponent<ScanImagePanel>(), "Handlepanel", CropPanel(scan, typeof(ScanImageHandlePanel)));
            Set(Panel(manager, "LeftMenuManger"), "ScanImagePanel", scan.GetComponent<ScanImagePanel>());
            scan.SetActive(false);
            // The AI rooms' page of the left menu: one tile per room, its picture dragged onto the plan.
            GameObject aiRooms = Child(left, "AIRoomPanel", typeof(RectTransform), typeof(AIRoomPanel));
            Set(aiRooms.GetComponent<AIRoomPanel>(), "roomItem", Item(typeof(DragAIRoomImage), "Image:Image"));
            aiRooms.SetActive(false);
            Parts(manager, "ClickSunPanel", null, "center/brightToggle", "center/OutDoorGroup");
            // The stacked products' list: its row template, a button with the product's picture, ID and name.
            GameObject stackedRow = Part(Part(manager.transform.Find("MultipleFurniturePanel").gameObject, "List", null), "Row", typeof(Button));
            Part(stackedRow, "BottomBg/idTxt", typeof(Text));
            Part(stackedRow, "BottomBg/nameTxt", typeof(Text));
            Part(stackedRow, "Content", typeof(Image));
            Set(Panel(manager, "MultipleFurniturePanel"), "parent", stackedRow.transform.parent);
            Parts(manager, "MultipleFurniturePanel", typeof(Button), "Top/CloseBtn");
            GameObject image = Item(typeof(Button), "image:Image", "select:", "Type/Text");
            foreach (string panel in new[] { "SaveClientSolutionPanel", "SaveWithEditPanel", "YeZhuSolutionPanel" })
            {
                Set(Panel(manager, panel), "imagePrefab", image);
            }
            Set(Panel(manager, "SelectCutomerPanel"), "customItemPrefab", Item(typeof(Button), "Name", "Time"));
            Set(Panel(manager, "PutTheChairPanel"), "chairPrefab", Item(typeof(Image), "bottom/Text", "Mask:Button", "Mask/MaskGame:", "Image:"));
            // The chair set's bend, 1 to 10 tenths of the widest arc its chairs can take.
            Slider bend = Parts(manager, "PutChairGroupPanel", typeof(Slider), "arroundSlider").GetComponent<Slider>();
            Set(Panel(manager, "PutChairGroupPanel"), "arroundSlider", bend);
            bend.minValue = 1;
            bend.maxValue = 10;
            foreach (string button in new[] { "planeLockBtn", "worldLockBtn", "ShowFasBtn", "planAndWorldBtn" })
            {
                Set(Panel(manager, "TopOpratePanel"), button, Parts(manager, "TopOpratePanel", typeof(Button), button).GetComponent<Button>());
                Parts(manager, "TopOpratePanel", typeof(Image), button + "/Image");
            }
            // The drawing-mode toggles colour their icon and label by state.
            foreach (string toggle in new[] { "drawRoomBtn", "drawWallBtn", "planedisBtn" })
            {
                Set(Panel(manager, "TopOpratePanel"), toggle, Parts(manager, "TopOpratePanel", typeof(Toggle), toggle).GetComponent<Toggle>());
                Parts(manager, "TopOpratePanel", typeof(Image), toggle + "/Image");
                Parts(manager, "TopOpratePanel", typeof(Text), toggle + "/Text");
            }
            // The 3D wall-height list fades out when a height is picked.
            GameObject wallHeights = Parts(manager, "TopOpratePanel", typeof(CanvasGroup), "selectwallpanel");
            wallHeights.AddComponent<UiappearAnmiEvent>();
            Set(Panel(manager, "TopOpratePanel"), "selectwallpanel", wallHeights);
            Parts(manager, "HouseChick3DFurrMessagePanel", null, "center/orderPanel", "center/movePanel");
            // The sculpture and furred-ceiling panels' favourite buttons show their state in a picture.
            foreach (string panel in new[] { "HouseChickScuplature3DPanel", "HouseChick3DFurrMessagePanel" })
            {
                Set(Panel(manager, panel), "favrioutBtn", Parts(manager, panel, typeof(Button), "favrioutBtn").GetComponent<Button>());
                Parts(manager, panel, typeof(Image), "favrioutBtn/Image");
            }
            // The group, product, skirting and 2D and 3D door/window panels' favourite buttons show their state in a picture.
            foreach (string panel in new[] { "ClickFurnitureGroupPanel", "ClickWinsowAndDoorMessag3DPanel", "HouseChick3DEventPanel", "HouseClickMessagePanel", "PutChairGroupPanel", "HouseClickTiJiaoXian3DPanel",
                "ClickDoorPanel" })
            {
                Set(Panel(manager, panel), "favroiteBtn", Parts(manager, panel, typeof(Button), "favroiteBtn").GetComponent<Button>());
                Parts(manager, panel, typeof(Image), "favroiteBtn/Image");
            }
            // The picture library's tab buttons with their labels, which closing the panel recolours.
            foreach (string button in new[] { "RenderBtn", "ShotBtn", "CADshotBtn" })
            {
                Set(Panel(manager, "PictureLibraryPanel"), button, Parts(manager, "PictureLibraryPanel", typeof(Button), button).GetComponent<Button>());
            }
            foreach (string panel in new[]
            {
                "CiZhuanViewMessagePanel", "Click3DHolePanel", "Click3DSolriRelPanel", "ClickDoorPanel", "ClickFurnitureGroupPanel",
                "ClickWinsowAndDoorMessag3DPanel", "HouseChick3DEventPanel", "HouseChick3DFurrMessagePanel", "HouseChickScuplature3DPanel",
                "HouseChickWallDecorMessagePanel", "HouseClickMessagePanel", "HouseClickTiJiaoXian3DPanel", "HouseClickYaoXian3DPanel",
            })
            {
                Parts(manager, panel, typeof(Image), "Image");
            }
            // The tile panel's favourite button shows its state in its icon.
            GameObject tileFavourite = Parts(manager, "CiZhuanViewMessagePanel", typeof(Button), "favroiteBtn");
            Part(tileFavourite, "Image", typeof(Image));
            Set(Panel(manager, "CiZhuanViewMessagePanel"), "favroiteBtn", tileFavourite.GetComponent<Button>());
            // The picture library's tile: its label, shown type and thumbnail.
            // The toolbar menu's 2D and 3D button groups, shown by its toggle.
            GameObject toolbar = manager.transform.Find("RightBottomPanel").gameObject;
            foreach (Type menu in new[] { typeof(RightBottomBase), typeof(RightBottom3DPanel) })
            {
                GameObject group = Child(toolbar, menu == typeof(RightBottomBase) ? "menu2dPanel" : "menu3dPanel", typeof(RectTransform), typeof(CanvasGroup), typeof(UiappearAnmiEvent), menu);
                group.SetActive(false);
                Set(Panel(manager, "RightBottomPanel"), group.name, group);
                Set(group.GetComponent(menu), "MenuTog", ((RightBottomPanel)Panel(manager, "RightBottomPanel")).menuTog);
            }
            GameObject tile = Item(typeof(PictureLibraryNode), "LoadText/Text", "TypeTag/ShowType");
            Set(tile.GetComponent<PictureLibraryNode>(), "LoadText", tile.transform.Find("LoadText").gameObject);
            Set(tile.GetComponent<PictureLibraryNode>(), "ShowType", tile.transform.Find("TypeTag/ShowType").GetComponent<Text>());
            Set(Panel(manager, "PictureLibraryPanel"), "picturePrefab", tile);
            // The panorama tour's row, and its first-look toggle group two levels above the rows.
            Set(Panel(manager, "GenerateKrPanoNavUrlPanel"), "PanoImageprefab", Item(typeof(KrPanoPrefab)));
            Part(Panel(manager, "GenerateKrPanoNavUrlPanel").gameObject, "FirstLookGrouop", typeof(ToggleGroup));
            // The render panel's capture frames, each with its four corner markers, and the padding beside the 3D one.
            RenderImagePanel render = (RenderImagePanel)Panel(manager, "RenderImagePanel");
            // Its 3D and 2D views and the contents the plan picture moves between.
            foreach (string view in new[] { "center3Dpanel", "center2Dpanel", "ImageContent", "centerImageContent" })
            {
                GameObject part = Part(render.gameObject, view, null);
                Set(render, view, view.StartsWith("center") && view.EndsWith("panel") ? (object)part : part.transform);
            }
            foreach (string frame in new[] { "CutBG", "CutBG2D" })
            {
                GameObject parent = frame == "CutBG" ? render.center3Dpanel : render.center2Dpanel;
                GameObject cut = Part(parent, frame, null);
                for (int i = 0; i < 4; i++)
                {
                    Part(cut, "Corner" + i, null);
                }
                Set(render, frame, cut.GetComponent<RectTransform>());
            }
            Part(render.center3Dpanel, "Panding", null);
            // The saved views' list begins with the button that saves one more.
            GameObject views = Part(render.gameObject, "SaveCameraTrans", null);
            Set(render, "SaveCameraTrans", views.transform);
            Set(render, "SaveCameraLocatedBtn", Part(views, "SaveCameraLocatedBtn", typeof(Button)).GetComponent<Button>());
            // The picture that flies to the library button when a render starts.
            Set(render, "BeginRenderAnimiImage", Part(render.gameObject, "BeginRenderAnimiImage", null).transform);
            // Its list items: sizes (a toggle with name, pixels and coins), proportions (a labelled toggle), light packages
            // and outside pictures, custom light packages, saved cameras.
            GameObject size = Item(typeof(Toggle), "Label");
            Set(size.AddComponent<ResolutionPrefabNode>(), "Toggle", size.GetComponent<Toggle>());
            Set(render, "ResolutionPrefab", size);
            Set(render, "ProportionPrefab", Item(typeof(Toggle), "Label"));
            Set(render, "ImageSelectPrefab", Item(typeof(RenderImageItemNode)));
            Set(render, "CusRenderLightPrefab", Item(typeof(CusRenderlightNode)));
            Set(render, "SaveCameraPrefab", Item(typeof(SaveCameraPrefabNode)));
            // The lists whose toggles choose one item each.
            foreach (string list in new[] { "ResolutionTrans", "ProportionTrans", "LightTrans", "CusLightTrans", "OutsideImageTrans" })
            {
                Set(render, list, Part(render.gameObject, list, typeof(ToggleGroup)).transform);
            }
            // The field-of-view marks, coloured as the angle passes them.
            foreach (string dot in new[] { "CameraFovStandDotBtn", "CameraFovSingleDotBtn" })
            {
                GameObject mark = Part(render.gameObject, dot, typeof(Button));
                mark.AddComponent<Image>();
                Set(render, dot, mark.GetComponent<Button>());
            }
            // The field-of-view slider's range, 45 to 120 as the panel's input box clamps it.
            Slider fov = Part(render.gameObject, "CameraFov/CameraFovSlider", typeof(Slider)).GetComponent<Slider>();
            fov.minValue = 45;
            fov.maxValue = 120;
            Set(render, "CameraFovSlider", fov);
            // The field of view's box in its row; the near clip's row with its box and slider, 0.01 to 3 as the box clamps it.
            Set(render, "CameraFovInput", Part(render.gameObject, "CameraFov/CameraFovInput", typeof(InputField)).GetComponent<InputField>());
            Set(render, "CameraCutDeepInput", Part(render.gameObject, "CameraCutDeep/CameraCutDeepInput", typeof(InputField)).GetComponent<InputField>());
            Slider clip = Part(render.gameObject, "CameraCutDeep/CameraCutDeepSlider", typeof(Slider)).GetComponent<Slider>();
            clip.minValue = 0.01f;
            clip.maxValue = 3;
            Set(render, "CameraCutDeepSlider", clip);
            // The normal and panorama toggles choose one of the two.
            ToggleGroup kinds = Part(render.gameObject, "RenderType", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            foreach (string kind in new[] { "NormalRenderTog", "PanoRenderTog" })
            {
                Toggle toggle = Part(kinds.gameObject, kind, typeof(Toggle)).GetComponent<Toggle>();
                toggle.group = kinds;
                Set(render, kind, toggle);
            }
            // The 3D camera's orbit, which the render panel moves.
            Set(render, "Camera3dTBorbit", GameObject.Find("Camera3D").GetComponent<TBOrbit>());
            // The camera angle dial with its field-of-view wedge.
            GameObject dial = Part(render.gameObject, "CameraAngleSlider", typeof(RenderAngleScalerController));
            Set(render, "CameraAngleSlider", dial.GetComponent<RenderAngleScalerController>());
            Set(dial.GetComponent<RenderAngleScalerController>(), "fovImage", Part(dial, "fovImage", typeof(Image)));
            GameObject colors = Parts(manager, "RenderImageLightSettingPanel", typeof(RenderColorSelectPanel), "ColorSelect");
            Set(colors.GetComponent<RenderColorSelectPanel>(), "ColorMat", new Material(Shader.Find("UI/Default")));
            // The custom light package dialog: its package list (one toggle on), its item, and the render panel it hides.
            RenderCreateLightPanel createLight = (RenderCreateLightPanel)Panel(manager, "RenderCreateLightPanel");
            Set(createLight, "LightTrans", Part(createLight.gameObject, "LightTrans", typeof(ToggleGroup)).transform);
            Set(createLight, "ImageSelectPrefab", Item(typeof(RenderImageItemNode)));
            Set(createLight, "RenderImagePanelObj", render.gameObject);
            // The light setting panel's lamp item, dragged into the room.
            GameObject lamp = Item(typeof(RenderDragLightPrefabNode));
            lamp.AddComponent<DragLight>();
            RenderImageLightSettingPanel lightSetting = (RenderImageLightSettingPanel)Panel(manager, "RenderImageLightSettingPanel");
            Set(lightSetting, "LightPrefab", lamp);
            // The more-colours toggle shows the chosen lamp's colour on its image.
            Set(lightSetting, "MoreColorTog", Part(lightSetting.gameObject, "MoreColorTog", typeof(Image)).AddComponent<Toggle>());
            // The sun's two dials: where it stands round the room (type 2) and how high (type 3).
            foreach (string sunDial in new[] { "SunLocateDragBtn", "SunAngleDragBtn" })
            {
                GameObject handle = Part(lightSetting.gameObject, sunDial, typeof(Button));
                handle.AddComponent<RenderAngleScalerController>().type = sunDial == "SunLocateDragBtn" ? 2 : 3;
                Set(lightSetting, sunDial, handle.GetComponent<Button>());
            }
            // The sun's colour temperature in hundreds of kelvin (sunrise 20 to afternoon 65) and its brightness in percent.
            Slider sunTemperature = Part(lightSetting.gameObject, "SunColorTemSlider", typeof(Slider)).GetComponent<Slider>();
            sunTemperature.minValue = 20;
            sunTemperature.maxValue = 65;
            Set(lightSetting, "SunColorTemSlider", sunTemperature);
            Slider sunBrightness = Part(lightSetting.gameObject, "SunLightnessSlider", typeof(Slider)).GetComponent<Slider>();
            sunBrightness.maxValue = 100;
            Set(lightSetting, "SunLightnessSlider", sunBrightness);
            // The per-part material editor: its sliding lists (closed until their tab opens them), the category columns (one toggle on each) with their
            // item, and a page list of materials for each tab with its material item.
            ChangeMatPanel materials = (ChangeMatPanel)Panel(manager, "ChangeMatPanel");
            foreach (string side in new[] { "MatsCatePanel", "MatCateSubPanel", "MatsPanel", "FavPanel", "MinePanel", "SearchPanel" })
            {
                Set(materials, side, Part(materials.gameObject, side, typeof(PanelMoveXEvent)));
                materials.transform.Find(side).gameObject.SetActive(false);
            }
            foreach (string column in new[] { "MatCateContentTrans", "MatCateSubContentTrans" })
            {
                Set(materials, column, Part(materials.gameObject, column, typeof(ToggleGroup)).transform);
            }
            // A subcategory's toggle switches itself off once chosen.
            materials.MatCateSubContentTrans.GetComponent<ToggleGroup>().allowSwitchOff = true;
            Set(materials, "CatePrefabs", Item(typeof(Toggle), "Label"));
            GameObject material = Item(typeof(ChangeMatItem));
            foreach (string[] list in new[] { new[] { "MatPageCtl", "MatsPanel" }, new[] { "FavPageCrl", "FavPanel" }, new[] { "MinePageCrl", "MinePanel" }, new[] { "SearchPageCtl", "SearchPanel" } })
            {
                GameObject pages = Part(materials.gameObject, list[1] + "/Pages", typeof(ChangeMatPageCtl));
                Set(pages.GetComponent<ChangeMatPageCtl>(), "ChangeMatPrefab", material);
                Set(pages.GetComponent<ChangeMatPageCtl>(), "ParentTrans", Part(pages, "Content", null).transform);
                Set(materials, list[0], pages.GetComponent<ChangeMatPageCtl>());
            }
            // The chosen part's sliders in the ranges its input fields clamp to: scale 10 to 300 percent (as factors), rotation
            // 0 to 360 degrees, offsets 0 to 360.
            ChangeMatNodePanel matPart = (ChangeMatNodePanel)Panel(manager, "ChangeMatNodePanel");
            foreach (string name in new[] { "ScaleHorizonSlider", "ScaleVerticleSlder", "RotateSlider", "MoveHorizonSlider", "MoveVerticleSlder" })
            {
                Slider slider = Part(matPart.gameObject, name, typeof(Slider)).GetComponent<Slider>();
                slider.minValue = name.StartsWith("Scale") ? 0.1f : 0f;
                slider.maxValue = name.StartsWith("Scale") ? 3f : 360f;
                Set(matPart, name, slider);
            }
            GameObject mobile = Root("MobileCanvas", typeof(Canvas), typeof(CanvasScaler), typeof(MobileUIManager));
            // Of the phone panels, the two the PC scripts reach; closed on a PC.
            Animated(Child(mobile, "MobileTipPanel", typeof(RectTransform)), typeof(MobileTipPanel)).SetActive(false);
            GameObject mobileTop = Animated(Child(mobile, "MobileTopBtnPanel", typeof(RectTransform)), typeof(MobileTopBtnPanel));
            mobileTop.SetActive(false);
            // The phone's ruler guide, which the PC's ruler handles check, is not showing.
            Set(mobileTop.GetComponent<MobileTopBtnPanel>(), "MobileFasGuid", Part(mobileTop, "MobileFasGuid", null));
            mobileTop.GetComponent<MobileTopBtnPanel>().MobileFasGuid.SetActive(false);
            MobilePanels(mobile);
            Root("EventSystem", typeof(EventSystem));
            DesignParts(manager);
        }

        // Prefabs whose script is not named by the last part of their path.
        static void Prefabs()
        {
            // The picture beautifier: its filter shader, and its sliders from 0 to 2 with 1 neutral, as its fields map them.
            Engine.AddPrefab("PC/3D/ChangePotoPanel", p =>
            {
                ChangePhotoPanel photo = Animated(p, typeof(ChangePhotoPanel)).GetComponent<ChangePhotoPanel>();
                photo.ProcessShader = Shader.Find("Hidden/PhotoFilter");
                foreach (string name in new[] { "LightSlider", "ContrastSlider", "SaturabilitySlider", "GradationSlider" })
                {
                    Slider slider = Part(p, name, typeof(Slider)).GetComponent<Slider>();
                    slider.maxValue = 2;
                    Set(photo, name, slider);
                }
            });
            Engine.AddPrefab("PC/3D/BigShowPanel", p => Animated(p, typeof(ChangePhotoBigShowPanel)));
            Engine.AddPrefab("PC/3D/RegisterGiftCanvas", p => { p.AddComponent<Canvas>(); Child(p, "RegisterGiftPanel", typeof(RegisterGiftPanel)); });
            Engine.AddPrefab("PC/3D/NotPassCommit", p => p.AddComponent<NotPassCommitPanel>());
            // Panels made from prefabs named after them, with the animation their scripts drive.
            foreach (Type panel in new[]
            {
                typeof(ClickPhotoPanel), typeof(QrCodeManger), typeof(ProductContactPanel),
                typeof(DrawWayPanel), typeof(HouseTypeSearchPanel), typeof(HouseSearchResultPanel), typeof(ChangeMatPadPanel),
                typeof(ChangeMatNodePadPanel), typeof(ClickMeasurPanel),
            })
            {
                Engine.AddPrefab("PC/3D/" + panel.Name, p => Animated(p, panel));
            }
            // The measure panel: its distance box and buttons, and the toggles of the two products it measures between,
            // each with the picture of its product.
            Engine.AddPrefab("PC/3D/ClickMeasurPanel", p =>
            {
                ClickMeasurPanel measure = Animated(p, typeof(ClickMeasurPanel)).GetComponent<ClickMeasurPanel>();
                measure.toggles = new Toggle[2];
                for (int i = 0; i < 2; i++)
                {
                    measure.toggles[i] = Part(p, "Toggle" + i, typeof(Toggle)).GetComponent<Toggle>();
                    Part(measure.toggles[i].gameObject, "Background", typeof(Image));
                }
            });
            // The upgrade panel, whose main part and enquiry form slide in and out.
            Engine.AddPrefab("PC/3D/NoPermissionPanel", p =>
            {
                NoPermissionPanel upgrade = Animated(p, typeof(NoPermissionPanel)).GetComponent<NoPermissionPanel>();
                upgrade.MainPanel = Child(p, "MainPanel", typeof(RectTransform), typeof(PanelMoveYEvent));
                upgrade.FormPanel = Child(p, "FormPanel", typeof(RectTransform), typeof(PanelMoveYEvent));
            });
            // The render viewer with its thumbnails and its list of larger sizes.
            Engine.AddPrefab("PC/3D/ClickPhotoPanel", p =>
            {
                ClickPhotoPanel viewer = (ClickPhotoPanel)Animated(p, typeof(ClickPhotoPanel)).GetComponent<ClickPhotoPanel>();
                viewer.RightImagePrefab = Item(typeof(ClickPhotoRightNode), "TypeText", "SelectToggle:Toggle", "image:Image");
                ClickPhotoRightNode thumb = viewer.RightImagePrefab.GetComponent<ClickPhotoRightNode>();
                thumb.TypeText = thumb.transform.Find("TypeText").GetComponent<Text>();
                thumb.SelectToggle = thumb.transform.Find("SelectToggle").GetComponent<Toggle>();
                thumb.image = thumb.transform.Find("image").GetComponent<Image>();
                viewer.UpGraphPrefab = Item(typeof(UpGrapPrefabNode), "toggle:Toggle", "image:Image", "PropText", "CoinText");
                UpGrapPrefabNode size = viewer.UpGraphPrefab.GetComponent<UpGrapPrefabNode>();
                size.toggle = size.transform.Find("toggle").GetComponent<Toggle>();
                size.image = size.transform.Find("image").GetComponent<Image>();
                size.PropText = size.transform.Find("PropText").GetComponent<Text>();
                size.CoinText = size.transform.Find("CoinText").GetComponent<Text>();
            });
            // The QR card, on its own canvas over the others: its background at the screen's centre, which the download
            // captures, holding the code's picture (256 pixels, as the code makes it) and the title.
            Engine.AddPrefab("PC/3D/QrCodeManger", p =>
            {
                p.AddComponent<Canvas>().sortingOrder = 10;
                p.AddComponent<CanvasScaler>();
                p.AddComponent<GraphicRaycaster>();
                QrCodeManger qr = Animated(p, typeof(QrCodeManger)).GetComponent<QrCodeManger>();
                GameObject card = Part(p, "BG", typeof(Image));
                card.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 360f);
                qr.BG = card.transform;
                qr.image = Part(card, "image", typeof(Image)).GetComponent<Image>();
                qr.image.rectTransform.sizeDelta = new Vector2(256f, 256f);
                qr.TitleText = Part(card, "TitleText", typeof(Text)).GetComponent<Text>();
            });
            Engine.AddPrefab("UnityCore/3DDragArrowParent", p => p.AddComponent<My3DDragArrow>());
            Engine.AddPrefab("UnityCore/MargineLine", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
                Child(Child(p, "Label", typeof(UILabel), typeof(BoxCollider)), "Texture", typeof(UITexture));
            });
            // The quotation: fields with their frames, a room block holding product rows.
            Engine.AddPrefab("PC/3D/QuotationOrder", p =>
            {
                QuotationOrderPanel panel = p.AddComponent<QuotationOrderPanel>();
                Framed(panel, p, "companyInput", "userName", "userNumber", "clientContactName", "clientNumber", "DepositInputText", "disInput");
                Set(panel, "productContainer", Engine.NewPrefab("Room", r =>
                {
                    QuotationProductNode room = r.AddComponent<QuotationProductNode>();
                    // The row whose picture is being changed is chosen at run time: none (a missing object) in the scene file.
                    GameObject none = Child(r, "None", typeof(QuotationButtonNode));
                    Set(room, "ChangeImageNode", none.GetComponent<QuotationButtonNode>());
                    UnityEngine.Object.DestroyImmediate(none);
                    Set(room, "productPrefab", Engine.NewPrefab("Row", row =>
                    {
                        QuotationButtonNode node = row.AddComponent<QuotationButtonNode>();
                        Framed(node, row, "nameInput", "sizeInput", "numberInput", "priceInput", "describInput");
                        Part(row, "describInput/Text", null);
                        Part(row, "describInput/Placeholder", null);
                    }));
                }));
                // The PPT picture choice, closed until opened: block titles, and a picture tile (a toggle on its image, its type label).
                SelectPPTphotoPanel ppt = Child(p, "pptImagePanel", typeof(RectTransform), typeof(SelectPPTphotoPanel)).GetComponent<SelectPPTphotoPanel>();
                ppt.gameObject.SetActive(false);
                Set(panel, "pptImagePanel", ppt);
                GameObject tile = Item(typeof(Toggle), "Type/Text");
                tile.AddComponent<Image>();
                Set(ppt, "imagePrefab", tile);
                Set(ppt, "ImageNameTitletextObj", Item(typeof(Text)));
                Set(ppt, "ImageNametextObj", Item(typeof(Text)));
            });
        }

        // A blank picture.
        static Sprite Blank()
        {
            return Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
        }

        // Input fields of a script, each with the frame image its script turns on and off.
        static void Framed(Component script, GameObject root, params string[] fields)
        {
            foreach (string field in fields)
            {
                Set(script, field, Part(root, field, typeof(Image)).AddComponent<InputField>());
            }
        }
    }
}
