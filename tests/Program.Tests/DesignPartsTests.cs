/*
 * Exercises parts of the design scene by pressing buttons, setting toggles and sending simulated
 * mouse input and drag events, then asserts on panel contents and on the program's design data.
 * Most tests run inside View3DTests.Design; two start from View3DTests.Logged and boot the program
 * or draw the plan themselves. The helpers make a two-tone PNG photo, load it as a texture,
 * double-click, drag a crop handle down in steps and read product IDs from list items. Results
 * that arrive asynchronously are awaited with ReplacementServer.RunUntil before the asserts.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The design scene's parts that a click reaches from the start: the tracing image in 3D, the menu after bird view, the
    /// image search and its crop, the catalogue filter, a product's matching products and the tip panel's language.
    /// </summary>
    [Collection("Engine")]
    public class DesignPartsTests
    {
        // A photo of that many pixels whose upper half is near white and lower half purple, saved as PNG; gives its path.
        private static string Photo(int size)
        {
            // A new GUID in the name on each call, so photos made by different tests do not clash
            // in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), "photo-" + Guid.NewGuid().ToString("N") + ".png");
            // 24 bits per pixel, so the photo has no alpha channel.
            using (Bitmap photo = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(photo))
            {
                // The upper half covers rows 0 up to size/2; for 450 that is 225 rows.
                g.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(250, 250, 250)), 0, 0, size, size / 2);
                // The lower half starts at size/2 and takes size - size/2 rows, so an odd size
                // still covers every row: 451 gives 225 rows, then 226.
                g.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(130, 60, 150)), 0, size / 2, size, size - size / 2);
                photo.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        private static Texture2D Load(string path)
        {
            // 2 by 2 is only an initial size: LoadImage resizes the texture to the PNG's own
            // dimensions.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            return texture;
        }

        // A double click of the left button at that screen point.
        private static void DoubleClick(Vector3 point)
        {
            // Two press and release pairs in a row at the same point.
            for (int tap = 0; tap < 2; tap++)
            {
                PlanEditTests.Mouse(point.x, point.y, true);
                PlanEditTests.Mouse(point.x, point.y, false);
            }
        }

        // A crop panel's handle dragged down by that much, as its event trigger takes a drag.
        private static void DragDown(EventTrigger handle, float by)
        {
            // The drag is sent as five events, each a fifth of the distance, so 225 moves the
            // handle 45 units per event; the y delta is negative because screen y grows upward.
            for (int step = 0; step < 5; step++)
            {
                // The drag handler is run directly on the handle, without pointer-down or
                // begin-drag events before it.
                ExecuteEvents.Execute(handle.gameObject, new PointerEventData(EventSystem.current) { delta = new Vector2(0f, -by / 5f) }, ExecuteEvents.dragHandler);
            }
        }

        // The product IDs a list's items carry (under recordID), in order.
        private static string[] Listed(Transform list)
        {
            // Items without a recordID child are skipped, and items whose first recordID child is
            // still named ID are left out as well.
            return list.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.Find("recordID") != null)
                .Select(t => t.Find("recordID").GetChild(0).name).Where(n => n != "ID").ToArray();
        }

        [Fact]
        public void TheTracingImageButtonShowsTheImageIn3DAndHidesItAgain()
        {
            View3DTests.Design(server =>
            {
                // Switches to 3D and waits for ShareMethods.is3D before the 3D tracing image is
                // used.
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D);
                TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
                top.ShowFasBtn.onClick.Invoke();
                Assert.True(CHouse3D.cHouse3D.facsimile3D.activeSelf);
                // The 3D image must show the very texture instance of the 2D tracing image.
                Assert.Same(GlobalObject.facsimileTexture.GetComponent<MeshRenderer>().material.mainTexture, CHouse3D.cHouse3D.facsimile3D.GetComponent<MeshRenderer>().material.mainTexture);
                // A second press hides the image again.
                top.ShowFasBtn.onClick.Invoke();
                Assert.False(CHouse3D.cHouse3D.facsimile3D.activeSelf);
            });
        }

        [Fact]
        public void AfterBirdViewThePlanAndWorldButtonRebuildsTheMenuWithItsTitles()
        {
            View3DTests.Design(server =>
            {
                TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
                top.planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D);
                // Bird view is entered and then the plan and world button is pressed, each given
                // one second to take effect.
                top.BirdViewBtn.onClick.Invoke();
                View3DTests.RunFor(1);
                top.planAndWorldBtn.onClick.Invoke();
                View3DTests.RunFor(1);
                Transform menu = UIBaseManger.GetWindow<LeftMenuManger>().contentArr[0].transform;
                Assert.True(menu.gameObject.activeInHierarchy);
                // Every shown top-level button must have a non-empty title, so a rebuilt menu with
                // blank labels fails.
                Assert.All(menu.Cast<Transform>().Where(b => b.gameObject.activeSelf), b => Assert.NotEqual("", b.GetComponentInChildren<Text>().text));
            });
        }

        [Fact]
        public void TheDesignScenesImageSearchListsProductsAndItsCropSearchesAgain()
        {
            View3DTests.Design(server =>
            {
                ScanImagePanel search = UIBaseManger.GetWindow<LeftMenuManger>().ScanImagePanel;
                string photo = Photo(450);
                search.Open(photo, Load(photo));
                // Eight listed items is the first page of results.
                ReplacementServer.RunUntil(() => Listed(search.ProductParent).Length == 8);
                string[] whole = Listed(search.ProductParent);
                Assert.Equal(8, whole.Length);
                // A second step while page 2 loads: page 3 is fetched once page 2 is in.
                search.nextBtn.onClick.Invoke();
                // Pressed again before page 2 has arrived; more than 16 items listed shows that
                // page 3 was fetched as well.
                search.nextBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => Listed(search.ProductParent).Length > 16);

                // The photo shown one unit a pixel, as the crop reads it: its handles span the whole 450.
                search.Handlepanel.scanImage.transform.parent.localScale = Vector3.one;
                // HandleBtn opens the crop panel, which gets one second before the handle is
                // dragged.
                search.HandleBtn.onClick.Invoke();
                View3DTests.RunFor(1);
                // Dragging handle 1 down by 225, half of 450, leaves a selection 225 tall, which
                // is checked to one decimal place.
                DragDown(search.Handlepanel.dragHandles[1], 225f);
                Assert.Equal(225f, search.Handlepanel.selectionBox.sizeDelta.y, 1);
                search.Handlepanel.ConfirmBtn.onClick.Invoke();
                // The cropped search fills eight items again, but a different list; its first item
                // is expected to be the same as before.
                ReplacementServer.RunUntil(() => Listed(search.ProductParent).Length == 8 && !Listed(search.ProductParent).SequenceEqual(whole));
                Assert.Equal(whole[0], Listed(search.ProductParent)[0]);
                Assert.NotEqual(whole, Listed(search.ProductParent));
            });
        }

        [Fact]
        public void TheCataloguesPhotoSearchCropSearchesAgain()
        {
            View3DTests.Logged(server =>
            {
                // This test does not go through Design, so it writes the database and boots the
                // program itself.
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                // Until the start has closed the panels (the search's slide out done) and the failed auto-login opened sign-in.
                ReplacementServer.RunUntil(() => UIManger.Instance != null && UIManger.Instance.OpenPanel<SignInPanel>().gameObject.activeInHierarchy);
                View3DTests.SignInAnswered();
                SingleProductScanImagePanel search = UIManger.Instance.OpenPanel<SingleProductScanImagePanel>();
                // The panel is awaited hidden, so its slide out has finished before Open shows it
                // with the photo.
                ReplacementServer.RunUntil(() => !search.gameObject.activeSelf);
                // Reads the idText label of each shown item, in display order.
                Func<string[]> listed = () => search.productSummariesParent.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                    .Select(t => t.Find("idText").GetComponent<Text>().text).ToArray();
                string photo = Photo(450);
                search.Open(photo, Load(photo));
                ReplacementServer.RunUntil(() => listed().Length > 1);
                string[] whole = listed();

                // The photo's purple lower half alone finds the products in another order.
                search.HandleBtn.onClick.Invoke();
                View3DTests.RunFor(1);
                // Here the photo's scale is left as the panel sets it, unlike in the design
                // scene's crop test.
                DragDown(search.Handlepanel.dragHandles[1], 225f);
                search.Handlepanel.ConfirmBtn.onClick.Invoke();
                // The crop is expected to give the same number of products in a different order.
                ReplacementServer.RunUntil(() => listed().Length == whole.Length && !listed().SequenceEqual(whole));
                Assert.NotEqual(whole, listed());
            });
        }

        [Fact]
        public void AFilterChoiceNarrowsTheLeftCatalogue()
        {
            View3DTests.Design(server =>
            {
                View3DTests.ListSofas();
                LeftMenuManger menu = UIBaseManger.GetWindow<LeftMenuManger>();
                ReplacementServer.RunUntil(() => Listed(menu.ProductParent).Length > 1);
                // The unfiltered count is kept as the upper bound for the filtered list.
                int all = Listed(menu.ProductParent).Length;
                menu.filtBtn.onClick.Invoke();
                // A cloned FilterRow means the filter options have been built; by then the loading
                // alert must be hidden.
                ReplacementServer.RunUntil(() => menu.filtParent.Find("FilterRow(Clone)") != null);
                Assert.False(menu.filterPanel.transform.Find("FilterLoadingAlert").gameObject.activeSelf);
                // Option 1 of the first row is chosen and then confirmed with sureBtn.
                menu.filtParent.Find("FilterRow(Clone)/1").GetComponent<Button>().onClick.Invoke();
                menu.sureBtn.onClick.Invoke();
                // At least one product and fewer than before: a filter that hides all of them, or
                // none, fails.
                ReplacementServer.RunUntil(() => Listed(menu.ProductParent).Length > 0 && Listed(menu.ProductParent).Length < all);
                Assert.InRange(Listed(menu.ProductParent).Length, 1, all - 1);
            });
        }

        [Fact]
        public void ASofasPanelListsItsMatchingProductsInItsOwnList()
        {
            View3DTests.Design(server =>
            {
                View3DTests.PlaceSofa();
                DoubleClick(new Vector3(960, 400, 0f));
                HouseChick3DEventPanel panel = UIBaseManger.GetWindow<HouseChick3DEventPanel>();
                ReplacementServer.RunUntil(() => panel.gameObject.activeSelf);
                // The matching-products panel must sit directly under the sofa's event panel.
                Assert.Same(panel.transform, panel.assortPanelCtl.transform.parent);
                panel.assortPanelCtl.assortTog.isOn = true;
                AssortPanelCtl assort = panel.assortPanelCtl;
                ReplacementServer.RunUntil(() => Listed(assort.AssortTrans).Length > 0);
                // Six a page, as the page count reckons them: the next page lists the ones after.
                Assert.Equal(6, Listed(assort.AssortTrans).Length);
                string first = Listed(assort.AssortTrans)[0];
                assort.nextBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => Listed(assort.AssortTrans).Length > 0);
                Assert.InRange(Listed(assort.AssortTrans).Length, 1, 6);
                // The second page must not repeat the first page's first product.
                Assert.DoesNotContain(first, Listed(assort.AssortTrans));
                Assert.Equal("/2页", assort.PageCountText.text);
            });
        }

        [Fact]
        public void ADoubleClickOnADoorOfThePlanOpensItsPanelWhoseNewWidthIsConfirmed()
        {
            View3DTests.Logged(server =>
            {
                // A room drawn by mouse on the plan, a door dropped on its top wall.
                PlanEditTests.NewFreeDesign(server);
                // A release and then a press at 700,340 start the drag; four held moves of 130 by
                // 100 pixels each end at 1220,740, the room's opposite corner.
                PlanEditTests.Mouse(700, 340, false);
                PlanEditTests.Mouse(700, 340, true);
                for (int i = 1; i <= 4; i++)
                {
                    PlanEditTests.Mouse(700 + 130 * i, 340 + 100 * i, true);
                }
                PlanEditTests.Mouse(1220, 740, false);
                RoomWallDoorDto door = View3DTests.DropDoor("340", "");
                View3DTests.RunFor(1);
                // The double click is at x 960 on y 340, the same y as the room's top edge drawn
                // above.
                DoubleClick(new Vector3(960, 340, 0f));
                ClickDoorPanel panel = UIBaseManger.GetWindow<ClickDoorPanel>();
                ReplacementServer.RunUntil(() => panel.gameObject.activeSelf);
                // The door's panel opens with the width 900.
                Assert.Equal("900", panel.widthInput.text);
                // Its favourite state comes back from the server before the new width is confirmed.
                View3DTests.RunFor(1);
                panel.widthInput.text = "1000";
                panel.sureBtn.onClick.Invoke();
                // realSize starts with the new width, followed by an underscore and further parts.
                Assert.StartsWith("1000_", door.realSize);
            });
        }

        [Fact]
        public void TheRulersClickOpensTheMeasurePanelWhichRefusesADistancePastTheRoom()
        {
            View3DTests.Design(server =>
            {
                // The sofas' plan x coordinates, as strings, from before the refused change.
                string[] before = MaterialTests.MeasureTwoSofas().Select(x => x.ToString()).ToArray();
                string measured = DrawRoomScript.drawRoomScript.biaoChi.GetComponentInChildren<UILabel>().text;
                Transform line = DrawRoomScript.drawRoomScript.biaoChi.GetComponentInChildren<UIButtonMessage>().transform;
                // The ruler line's world position is turned into a screen point with the 2D camera
                // and clicked there.
                MaterialTests.Click(GlobalObject.camera2D.GetComponent<Camera>().WorldToScreenPoint(line.position));
                ClickMeasurPanel panel = HouseUIManger.Instance.MeaasurePanel;
                Assert.True(panel.gameObject.activeSelf);
                // The panel starts with the ruler's measured text.
                Assert.Equal(measured, panel.disInput.text);

                // A distance that puts the sofa outside the room is refused; the sofas stay where they were.
                panel.disInput.text = "50000";
                panel.sureBtn.onClick.Invoke();
                Assert.Equal("输入距离过大，导致产品在房间外，请重新输入", AlertGlobalTipPanel.Instance.text.text);
                // Each product's x, the first part of its coordinate, must be unchanged.
                Assert.Equal(before, ShareMethods.currentProgramData.RoomProductDtoList.Select(p => p.coordinate.Split('_')[0]));
            });
        }

        [Fact]
        public void AChangeOfLanguageRelabelsTheTips()
        {
            View3DTests.Design(server =>
            {
                // With the language set to EN, the tip must be the translation of its key and no
                // longer the key itself.
                CUserInterface.userInterface.fnSetCurLanguage("EN");
                MobileTipPanel tips = MobileUIManager.GetWindow<MobileTipPanel>();
                Assert.Equal(MultilingualController.getMultilingualByKey("滑动我开始绘制"), tips.SliderDrawTip.GetComponentInChildren<Text>().text);
                Assert.NotEqual("滑动我开始绘制", tips.SliderDrawTip.GetComponentInChildren<Text>().text);
                // Set back to zh-Hans so later tests see the Chinese labels.
                CUserInterface.userInterface.fnSetCurLanguage("zh-Hans");
            });
        }
    }
}
