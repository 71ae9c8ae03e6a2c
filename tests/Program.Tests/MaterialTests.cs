using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Materials from the start: a sofa placed in 3D, its per-part material editor opened, a part clicked in the
    /// edit view and a material of the server's list put on it.
    /// </summary>
    [Collection("Engine")]
    public class MaterialTests
    {
        [Fact]
        public void AClickedPartOfAProductTakesAListedMaterial()
        {
            View3DTests.Design(server =>
            {
                RoomProductDto sofa = View3DTests.PlaceSofa();
                Click(new Vector3(960, 400, 0f));
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                try
                {
                    CUserInterface.userInterface.fnEditMiniModelMaterial();
                    ChangeMatPanel panel = UIBaseManger.GetWindow<ChangeMatPanel>();
                    ReplacementServer.RunUntil(() => panel.MatCateContentTrans.childCount > 0);
                    panel.MatCateContentTrans.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
                    ReplacementServer.RunUntil(() => panel.MatCateSubContentTrans.childCount > 0);
                    panel.MatCateSubContentTrans.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
                    ReplacementServer.RunUntil(() => panel.MatPageCtl.ParentTrans.GetComponentsInChildren<ChangeMatItem>().Length > 1);
                    ChangeMatItem[] items = panel.MatPageCtl.ParentTrans.GetComponentsInChildren<ChangeMatItem>();

                    // A material clicked before a part is chosen changes nothing.
                    items[0].ClickBtn.onClick.Invoke();
                    Assert.Empty(sofa.miniModelChangeMat ?? new System.Collections.Generic.List<RoomProductMiniModelChangeMat>());

                    // In the edit view the model's part, not its hidden picking mesh, is what a click finds.
                    // (Clicked beside the middle, where the panel's controls lie over the view.)
                    ChangeMatNodePanel parts = UIBaseManger.GetWindow<ChangeMatNodePanel>();
                    Renderer mesh = ShareMethods.GetProduct3DGObj(sofa.gUID).transform.GetChild(0).Find("Mesh").GetComponent<Renderer>();
                    ReplacementServer.RunUntil(() =>
                    {
                        Click(GlobalObject.camera3D.GetComponent<Camera>().WorldToScreenPoint(mesh.bounds.center + new Vector3(mesh.bounds.size.x * 0.4f, 0f, 0f)));
                        return parts.CurSelectMat != null;
                    });
                    Assert.Equal("Mesh", parts.CurSelectMat.materialName.Replace(" (Instance)", ""));
                    items[1].ClickBtn.onClick.Invoke();
                    RoomProductMiniModelChangeMat changed = sofa.miniModelChangeMat.Single();
                    Assert.Equal(items[1].ID, changed.matLibraryID);
                    Assert.True(ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified());

                    // The panel's reset takes the change off again (the default textures put back once).
                    panel.ResetBtn.onClick.Invoke();
                    Assert.Empty(sofa.miniModelChangeMat);
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                }
            });
        }

        [Fact]
        public void MaterialsFoundByNameAndFavouritedInTheEditorAreListedUnderFavouritesUntilUnfavourited()
        {
            View3DTests.Design(server =>
            {
                View3DTests.PlaceSofa();
                Click(new Vector3(960, 400, 0f));
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                PlayerPrefs.SetInt("CustomerID", 5);
                try
                {
                    // No thumbnail is on disk yet and 胡桃木纹's is gone from the server: it is skipped and the next one still loads.
                    string thumbnails = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(ShareMethods.materialsPath("4", "m4.png")));
                    if (System.IO.Directory.Exists(thumbnails)) System.IO.Directory.Delete(thumbnails, true);
                    System.IO.File.Delete(System.IO.Path.Combine(server.DataFolder, "files", "catalogue", "images", "m4.png"));
                    // The search lists the materials whose name holds the text; each is favourited with its star.
                    CUserInterface.userInterface.fnEditMiniModelMaterial();
                    ChangeMatPanel panel = UIBaseManger.GetWindow<ChangeMatPanel>();
                    ReplacementServer.RunUntil(() => panel.MatCateContentTrans.childCount > 0);
                    panel.SearchTog.isOn = true;
                    panel.SearchInput.text = "木纹";
                    panel.SearchBtn.onClick.Invoke();
                    ReplacementServer.RunUntil(() => panel.SearchPageCtl.ParentTrans.childCount > 1);
                    Engine.Step();
                    ChangeMatItem[] found = panel.SearchPageCtl.ParentTrans.GetComponentsInChildren<ChangeMatItem>();
                    Assert.Equal(new[] { "胡桃木纹", "白橡木纹" }, found.Select(i => i.NameText.text));
                    ReplacementServer.RunUntil(() => found[1].Image.sprite != null);
                    foreach (ChangeMatItem item in found)
                    {
                        // One favourite request at a time: the controller keeps a single reply callback.
                        item.Fav.onClick.Invoke();
                        ReplacementServer.RunUntil(() => item.FavrioutState);
                        Assert.True(item.FavrioutState);
                    }

                    // The favourites tab lists both; unfavouriting one there takes it off the list.
                    panel.FavTog.isOn = true;
                    ReplacementServer.RunUntil(() => panel.FavPageCrl.ParentTrans.childCount == 2);
                    ChangeMatItem[] favourites = panel.FavPageCrl.ParentTrans.GetComponentsInChildren<ChangeMatItem>();
                    Assert.Equal(found.Select(i => i.ID).OrderBy(i => i), favourites.Select(i => i.ID).OrderBy(i => i));
                    Assert.All(favourites, i => Assert.True(i.FavrioutState));
                    Engine.Step();
                    favourites[0].Fav.onClick.Invoke();
                    ReplacementServer.RunUntil(() => panel.FavPageCrl.ParentTrans.childCount == 1 && panel.FavPageCrl.ParentTrans.GetChild(0).GetComponent<ChangeMatItem>().ID == favourites[1].ID);
                    Assert.Equal(favourites[1].ID, Assert.Single(panel.FavPageCrl.ParentTrans.GetComponentsInChildren<ChangeMatItem>()).ID);
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                    PlayerPrefs.SetInt("CustomerID", 0);
                }
            });
        }

        [Fact]
        public void TheSelectedProductsSpacingLinesRunToTheWallsAndClose()
        {
            View3DTests.Design(server =>
            {
                View3DTests.PlaceSofa();
                Click(new Vector3(960, 400, 0f));
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);

                // The first margin line runs along x to the wall, the second along z; closing hides the line.
                CUserInterface.userInterface.fnDisplayBianJu1Line();
                Assert.True(GlobalObject.weiTiao3DLine.activeSelf);
                Assert.Equal(0f, GlobalObject.weiTiao3DLine.transform.localRotation.eulerAngles.y, 1);
                float left = GlobalObject.weiTiao3DLine.transform.localScale.x;
                Assert.True(left > 0f);
                CUserInterface.userInterface.fnDisplayBianJu2Line();
                Assert.Equal(90f, GlobalObject.weiTiao3DLine.transform.localRotation.eulerAngles.y, 1);
                Assert.NotEqual(left, GlobalObject.weiTiao3DLine.transform.localScale.x);
                CUserInterface.userInterface.fnCloseBianJuLine();
                Assert.False(GlobalObject.weiTiao3DLine.activeSelf);
            });
        }

        [Fact]
        public void TheRulerMeasuresBetweenTwoClickedProductsOnThePlan()
        {
            View3DTests.Design(server =>
            {
                float[] x = MeasureTwoSofas();
                Assert.Single(ShareMethods.currentProgramData.preceptBiaoChiDto);
                UILabel label = DrawRoomScript.drawRoomScript.biaoChi.GetComponentInChildren<UILabel>();
                Assert.Equal(((x[1] - x[0]) * 10f).ToString("0"), label.text);

                // Turning the ruler off hides the measure.
                UIBaseManger.GetWindow<TopOpratePanel>().planedisBtn.isOn = false;
                Assert.False(DrawRoomScript.drawRoomScript.biaoChi.activeSelf);
            });
        }

        // Two sofas dropped side by side on the plan and measured with the top bar's ruler; gives their plan x.
        internal static float[] MeasureTwoSofas()
        {
            // Two sofas side by side on the plan, the ruler turned on from the top bar.
            View3DTests.ListSofas();
            UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            foreach (string point in new[] { "900_400", "1060_400" })
            {
                CUserInterface.userInterface.fnDragProduce2DStart("1001");
                CUserInterface.userInterface.fnMoveingProduce2D("1001_" + point);
                CUserInterface.userInterface.fnDragProduce2DEnd("1001_" + point);
            }
            // Until each sofa's plan object (which replaces its loading box) stands as furniture.
            string[] sofas = ShareMethods.currentProgramData.RoomProductDtoList.Select(p => p.gUID).ToArray();
            ReplacementServer.RunUntil(() => sofas.All(s => ShareMethods.GetProductGObj(s, "Furniture") != null));
            UIBaseManger.GetWindow<TopOpratePanel>().planedisBtn.isOn = true;

            // One sofa clicked, then the other: the ruler's label gives their distance in millimetres. The two overlap
            // at one depth, where either may take the click, so each is clicked near its outer end, where it lies alone.
            for (int i = 0; i < sofas.Length; i++)
            {
                Engine.Step(0.3f);
                GameObject sofa = ShareMethods.GetProductGObj(sofas[i], null);
                float reach = sofa.GetComponent<UIWidget>().width * 0.4f * sofa.transform.lossyScale.x;
                Click(GlobalObject.camera2D.GetComponent<Camera>().WorldToScreenPoint(sofa.transform.position + new Vector3(i == 0 ? -reach : reach, 0f, 0f)));
            }
            return ShareMethods.currentProgramData.RoomProductDtoList.Select(p => float.Parse(p.coordinate.Split('_')[0])).ToArray();
        }

        [Fact]
        public void ApplySameGivesTheChosenSofasPartMaterialsToTheRoomsOtherSofa()
        {
            View3DTests.Design(server =>
            {
                // Two sofas whose models take per-part materials; the first is clicked.
                RoomProductDto chosen = View3DTests.PlaceSofa();
                Drop("1001", "1150_400");
                RoomProductDto other = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p != chosen);
                ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(other.gUID) != null);
                Click(new Vector3(960, 400, 0f));
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                Assert.StartsWith(chosen.gUID, CHouse3D.cHouse3D.currentChooseProduct.name);
                HouseChick3DEventPanel buttons = UIBaseManger.GetWindow<HouseChick3DEventPanel>();
                Assert.True(buttons.editMatBtn.gameObject.activeSelf);
                Assert.True(buttons.ApplySameBtn.gameObject.activeSelf);

                chosen.miniModelChangeMat = new System.Collections.Generic.List<RoomProductMiniModelChangeMat>
                {
                    new RoomProductMiniModelChangeMat { subModelMatName = "Mesh", matLibraryID = 2, RGBColor = "110,140,170" },
                };
                buttons.ApplySameBtn.onClick.Invoke();
                Assert.Equal(2, other.miniModelChangeMat.Single().matLibraryID);
                Assert.NotSame(chosen.miniModelChangeMat, other.miniModelChangeMat);
            });
        }

        [Fact]
        public void BatchTexturesListTheRoomsSharedColourAndPutItOnBothSofas()
        {
            View3DTests.Design(server =>
            {
                // Two sofas whose served product offers two colours bound to textures; the signed-in program's categories
                // hold it, and the first sofa's options tab (its panel opened by a double click) stores its options.
                UIManger.Instance.LoginSucessGetCommonData();
                View3DTests.PlaceSofa(product: "1002");
                Drop("1002", "1150_400");
                Click(new Vector3(960, 400, 0f));
                Click(new Vector3(960, 400, 0f));
                UIBaseManger.GetWindow<HouseChick3DEventPanel>().orderTog.isOn = true;
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetD3ProductPriceOptionDetailByProductIDs("1002").Count == 2);

                // The host's list names each colour two products share; a colour no option has changes nothing.
                string reply = null;
                Application.LogCallback listen = (text, trace, type) => reply = text.StartsWith("MyDebugTest unityCallHost _BatchChangeReturnTextures") ? text : reply;
                Application.logMessageReceived += listen;
                CUserInterface.userInterface.fnOpenOrCloseDebugTestUI("Open");
                CUserInterface.userInterface.fnGetProductTitleList();
                CUserInterface.userInterface.fnOpenOrCloseDebugTestUI("Close");
                Application.logMessageReceived -= listen;
                Assert.Equal(new[] { "蓝色", "灰色" }, Newtonsoft.Json.JsonConvert.DeserializeObject<ProductTitleData>(reply.Split(new[] { ' ' }, 4)[3]).textures.Select(t => t.title));
                CUserInterface.userInterface.fnBatchChangeTexture("红色");
                Assert.All(ShareMethods.currentProgramData.RoomProductDtoList, p => Assert.Equal("10021", p.productPriceID));
                CUserInterface.userInterface.fnBatchChangeTexture("灰色");
                Assert.All(ShareMethods.currentProgramData.RoomProductDtoList, p => Assert.Equal("100212_10022", p.MakeupID + "_" + p.productPriceID));
                // Both sofas then wear the grey colour's texture.
                ReplacementServer.RunUntil(() => !ShareMethods.shareMethods.beginBatchChangeTexture);
                Assert.All(ShareMethods.currentProgramData.RoomProductDtoList, p => Assert.Equal(new Color32(128, 128, 128, 255), (Color32)
                    ((Texture2D)ShareMethods.GetProduct3DGObj(p.gUID).GetComponentsInChildren<Renderer>().Single(r => r.name == "Mesh").material.mainTexture).GetPixel(8, 8)));
                // A sofa standing in another room keeps its colour when this room's sofas go back to blue.
                ShareMethods.currentProgramData.RoomProductDtoList[0].RoomDtoGuid = "study";
                CUserInterface.userInterface.fnBatchChangeTexture("蓝色");
                ReplacementServer.RunUntil(() => !ShareMethods.shareMethods.beginBatchChangeTexture);
                Assert.Equal(new[] { "10022", "10021" }, ShareMethods.currentProgramData.RoomProductDtoList.Select(p => p.productPriceID));
            });
        }

        [Fact]
        public void AWallpaperDroppedOnAWallAndAFlooringOnTheFloorFinishThem()
        {
            View3DTests.Design(server =>
            {
                // The signed-in program's category settings say which products are wallpaper and flooring.
                UIManger.Instance.LoginSucessGetCommonData();
                View3DTests.PlaceSofa();
                Find("Level1/4").onClick.Invoke();
                ReplacementServer.RunUntil(() => Find("Level2/0") != null && Find("Level2/0").GetComponentInChildren<UnityEngine.UI.Text>().text == "墙纸");
                Find("Level2/0").onClick.Invoke();
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1015").proSort == ProduceSortList.defaultQiangZhiID);

                // Dropped beside the room's far wall, nothing changes; on its inner face, the face takes the wallpaper.
                Drop("1015", "1100_1000");
                Assert.All(ShareMethods.currentProgramData.WallList, w => Assert.True(string.IsNullOrEmpty(w.WallmeshBTextureID)));
                Drop("1015", "1100_600");
                RoomWallDto papered = ShareMethods.currentProgramData.WallList.Single(w => w.WallmeshBTextureID == "1015");
                Assert.Equal(1, papered.isTextureB);

                // The bare floor turned a quarter turn: its rotating shader gets the angle in radians, the room keeps degrees.
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single();
                ShareMethods.GetRoom3DFloorByRoomGUID(room.gUID, out GameObject floor);
                ShareMethods.SetFloorUVMeshChange(floor, "2_90");
                Assert.Equal(Mathf.PI / 2, floor.GetComponent<Renderer>().material.GetFloat("_RotationSpeed"), 3);
                Assert.Equal(90, room.FloorTex.TexAngle);

                Find("Level2/1").onClick.Invoke();
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1017").proSort == ProduceSortList.defaultDiBanID);
                Drop("1017", "1100_280");
                Assert.Equal("1017", ShareMethods.currentProgramData.RoomList.Single().floorTextureID);

                // A plan step kept with the flooring down, the floor then cleared: undoing it lays that flooring again.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFloor, null, null, room, null, null, null);
                room.floorTextureID = null;
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(UndoOrRedoStatus.UndoStatus);
                Assert.Equal("1017", room.floorTextureID);
            });
        }

        [Fact]
        public void ACeilingPartitionIsDrawnByDraggingOverTheRoomSeenFromAbove()
        {
            View3DTests.Design(server =>
            {
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                CUserInterface.userInterface.fnDrawCeiling();
                Engine.Step();
                Assert.True(GlobalObject.camera3D.GetComponent<Camera>().orthographic);

                // A drag before drawing begins draws nothing; after, it draws a rectangle from where it starts to where it ends.
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single();
                Drag(900, 480, 1100, 640);
                Assert.Empty(room.CeilingPartitionList);
                CUserInterface.userInterface.fnBeginOrEndDrawCeilingPartition("true");
                Drag(900, 480, 1100, 640);
                CeilingPartitionDto drawn = room.CeilingPartitionList.Single();
                Vector3 end = ShareMethods.DiliScreenToWorldPoint(new Vector3(1100, 640, 0f), GlobalObject.camera3D);
                Assert.Equal(end.x, (float)drawn.CeilingPartitionPointList[2].x, 2);
                Assert.Equal(end.z, (float)drawn.CeilingPartitionPointList[2].y, 2);
                Assert.True(drawn.CeilingPartitionPointList[0].x < drawn.CeilingPartitionPointList[2].x);

                CUserInterface.userInterface.fnBeginOrEndDrawCeilingPartition("false");
                CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
                Assert.False(GlobalObject.camera3D.GetComponent<Camera>().orthographic);
            });
        }

        // The left button pressed at one screen point, moved in steps and let go at another.
        static void Drag(float x0, float y0, float x1, float y1)
        {
            for (int i = 0; i <= 6; i++)
            {
                Input.SetMousePosition(new Vector3(x0 + (x1 - x0) * i / 6f, y0 + (y1 - y0) * i / 6f, 0f));
                Input.SetMouseButton(0, i > 0);
                for (int f = 0; f < 3; f++)
                {
                    Engine.Step();
                }
            }
            Input.SetMouseButton(0, false);
            for (int f = 0; f < 3; f++)
            {
                Engine.Step();
            }
        }

        [Fact]
        public void ADoubleClickedFlooringsTilesShiftFromItsTilePanel()
        {
            View3DTests.Design(server =>
            {
                UIManger.Instance.LoginSucessGetCommonData();
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 180f;
                ReplacementServer.RunUntil(() => GlobalObject.camera3D.transform.position.z > 7f);
                Find("Level1/4").onClick.Invoke();
                ReplacementServer.RunUntil(() => Find("Level2/1") != null);
                Find("Level2/1").onClick.Invoke();
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1017").proSort == ProduceSortList.defaultDiBanID);
                Drop("1017", "1100_280");
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single();

                // The floor double-clicked shows its tile size; the arrows shift the tiles half a step each.
                Engine.Step(0.3f);
                Click(new Vector3(1100, 280, 0f));
                Click(new Vector3(1100, 280, 0f));
                CiZhuanViewMessagePanel tiles = UIBaseManger.GetWindow<CiZhuanViewMessagePanel>();
                Assert.True(tiles.gameObject.activeInHierarchy);
                Assert.Equal(room.FloorTex.TexSize.Split('_')[0], tiles.lengthInput.text);
                tiles.rightBtn.onClick.Invoke();
                tiles.upBtn.onClick.Invoke();
                Assert.Equal("0.5_-0.5", room.FloorTex.TexOffset);
            });
        }

        [Fact]
        public void ASkirtingDroppedInTheRoomRunsAlongItsWallsAndTakesANewHeight()
        {
            View3DTests.Design(server =>
            {
                ShowLines("1019", ProduceSortList.defaultTiJiaoXian);
                Drop("1019", "1100_600");

                // The drop lines every inner wall face of the room; a chosen strip then takes a new height (mm) or goes.
                Assert.All(ShareMethods.currentProgramData.WallList, w => Assert.Equal("1019", w.WallMeshBTiJiaoXianID));
                CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = GlobalObject.tijiaoxianParent.transform.GetChild(0).gameObject;
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(CHouse3D.cHouse3D.curTiJiaoXianAndDingXian.name.Split('_')[0]);
                CUserInterface.userInterface.fnChangeTiJiaoXianAndDingXian("120");
                Assert.Equal(12, wall.WallMeshBTiJiaoXianHeight);
                GameObject strip = CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = GlobalObject.tijiaoxianParent.transform.GetChild(0).gameObject;
                CUserInterface.userInterface.fnChangeTiJiaoXianAndDingXian("Delete");
                Engine.Step();
                Assert.True(strip == null);
                Assert.True(string.IsNullOrEmpty(wall.WallMeshBTiJiaoXianID));
            });
        }

        [Fact]
        public void ABorderLineDroppedOnTheFloorIsLaidAtTheEnteredDistanceFromTheWalls()
        {
            View3DTests.Design(server =>
            {
                ShowLines("1021", ProduceSortList.defaultBoDaXian);
                Drop("1021", "1100_280");
                ClickCreateBoDaXianPanel panel = UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>();
                Assert.True(panel.gameObject.activeInHierarchy);
                panel.autoBtn.onClick.Invoke();

                // A distance the room has no room for gives no border; one it has gives a closed four-cornered border of that product.
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single();
                panel.disInput.text = "5000";
                panel.enterSureBtn.onClick.Invoke();
                Assert.Empty(room.BoDaXianList ?? new System.Collections.Generic.List<BoDaXianDto>());
                UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Open("");
                panel.autoBtn.onClick.Invoke();
                panel.disInput.text = "20";
                panel.enterSureBtn.onClick.Invoke();
                BoDaXianDto border = room.BoDaXianList.Single();
                Assert.Equal(20, border.DistanceWall);
                Assert.Equal(4, border.BoDaXianWalls.Count);
                Assert.Equal("1021", border.BoDaXianTex.ProductID);
                Assert.True(GlobalObject.boDaXianParent.transform.childCount > 0);
            });
        }

        [Fact]
        public void AWaistLineDroppedOnAWallTakesANewWidthAndHeight()
        {
            View3DTests.Design(server =>
            {
                ShowLines("1022", ProduceSortList.defaultYaoXian);
                Drop("1022", "1100_600");
                ReplacementServer.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Count > 0);
                YaoXianDto line = DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Single();
                Assert.Equal("b", line.WallMeshName);

                // The line clicked in the view is chosen; the host's width_height_1 then reshapes it (mm).
                GameObject strip = Object.FindObjectsOfType<FurnitureInfo3D>().First(f => f.yaoXianDto == line && f.GetComponent<Renderer>() != null).gameObject;
                Click(GlobalObject.camera3D.GetComponent<Camera>().WorldToScreenPoint(strip.GetComponent<Renderer>().bounds.center));
                Assert.Same(strip, CHouse3D.cHouse3D.currentChooseProduct);
                CUserInterface.userInterface.fnSetYaoXianType("80_1200_1");
                Assert.Equal(80, line.Width);
                Assert.Equal(1200, line.MarginFloor);
                Assert.Equal(1.24f, strip.GetComponent<Renderer>().bounds.center.y, 2);

                // With its zone above gone, a refresh of the line builds the zone again.
                Object.DestroyImmediate(ShareMethods.GetProduct3DGObj(line.WallTex.GUID));
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(line);
                Assert.Same(line, ShareMethods.GetProduct3DGObj(line.WallTex.GUID).GetComponent<FurnitureInfo3D>().yaoXianDto);

                // Asked for the whole room, every wall takes a line at the entered height, one holding another group's line too.
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single();
                RoomWallDto other = ShareMethods.GetWallDataByGUID(room.WallGUIDList[0]);
                Assert.NotEqual(line.WallGUID, other.gUID);
                other.YaoXianList.Add(DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(room, other, CSencesController.Instance.fnGetProducts("1022"), "another", 300));
                CUserInterface.userInterface.fnModifyProduce3D("{\"methodType\":\"modifyYaoXian\",\"paramsAry\":{\"width\":80,\"margin\":1500,\"isUseAllRoom\":1}}");
                List<YaoXianDto> group = DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Where(y => y.MyGroupGUID == line.MyGroupGUID).ToList();
                Assert.Equal(4, group.Count);
                Assert.All(group, y => Assert.Equal(1500, y.MarginFloor));

                // A line that has no texture of its own is still built, on a wall and on a column (its model's four corner meshes).
                line.YaoXianTex = null;
                Assert.Same(strip, DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObj(ShareMethods.GetWallDataByGUID(line.WallGUID), line, null, strip, null, false, true));
                RoomProductDto column = ShareMethods.currentProgramData.RoomProductDtoList.Single();
                for (int i = 0; i < 4; i++)
                {
                    GameObject corner = new GameObject("Furniture0" + (i + 1));
                    corner.transform.parent = ShareMethods.GetProduct3DGObj(column.gUID).transform.GetChild(0);
                    corner.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(i % 2, 0f, i / 2) } };
                }
                column.zhuZiYaoXianList.Add(new YaoXianDto { GUID = "columnline", Width = 80, MarginFloor = 300, YaoXianTex = null, WallTex = new MyTextureDto { GUID = "columnzone" } });
                Assert.Equal(new[] { "columnline" }, DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(column));
            });
        }

        [Fact]
        public void ADiatomMudDroppedOnAWallSpreadsOverIt()
        {
            View3DTests.Design(server =>
            {
                // Chosen in the view, it turns by the host's angle and takes the host's colour; spread full, it lies square over
                // the wall again; then it goes.
                RoomProductDto mud = LayDiatomMud();
                Assert.Equal(ShareMethods.currentProgramData.WallList[2].gUID, mud.wallGUID);
                CUserInterface.userInterface.fnRotationGuiZaoNiTuAn("90");
                Assert.Equal(90, mud.GuiZaoNiAngel);
                CUserInterface.userInterface.fnChangeGuiZaoNiColor("200_100_50");
                Assert.Equal("200_100_50", mud.guiZaoNiSuCaiColor);
                CUserInterface.userInterface.fnSetGuiZaoNiFull();
                Assert.Equal(0, mud.GuiZaoNiAngel);
                CUserInterface.userInterface.fnDeleteGuiZaoNi();
                Assert.Equal(1, mud.DeleteStatus);
            });
        }

        // A diatom-mud finish dropped on the room's far wall, shown and chosen in the view.
        static RoomProductDto LayDiatomMud()
        {
            ShowLines("1023", ProduceSortList.defaultGuiZaoNiChanPin, "Level2/3", "硅藻泥");
            Drop("1023", "1100_600");
            RoomProductDto mud = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "1023");
            ReplacementServer.RunUntil(() => GlobalObject.furniturePanel.transform.Find(mud.gUID + "_3D") != null);
            Click(new Vector3(1100, 600, 0f));
            Assert.Equal(mud.gUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);
            return mud;
        }

        // The catalogue's lines menu listed, with that product of it known as that kind.
        internal static void ShowLines(string product, ProduceSortList sort, string menu = "Level2/2", string title = "线条")
        {
            UIManger.Instance.LoginSucessGetCommonData();
            View3DTests.PlaceSofa();
            Find("Level1/4").onClick.Invoke();
            ReplacementServer.RunUntil(() => Find(menu) != null && Find(menu).GetComponentInChildren<UnityEngine.UI.Text>().text == title);
            Find(menu).onClick.Invoke();
            ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts(product).proSort == sort);
        }

        internal static UnityEngine.UI.Button Find(string path)
        {
            GameObject found = GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/" + path);
            return found == null ? null : found.GetComponent<UnityEngine.UI.Button>();
        }

        // A catalogue product dragged in 3D and let go at that screen point ("x_y"), as the host sends the drag.
        internal static void Drop(string product, string point)
        {
            CUserInterface.userInterface.fnDragProduce3DStart(product);
            CUserInterface.userInterface.fnMoveingProduce3D(point);
            CUserInterface.userInterface.fnDragProduce3DEnd(product + "_" + point);
            for (int i = 0; i < 30; i++)
            {
                Engine.Step();
            }
            View3DTests.DropsLoaded();
        }

        // A click of the left button at that screen point.
        internal static void Click(Vector3 point)
        {
            Input.SetMousePosition(point);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Engine.Step();
            Input.SetMouseButton(0, false);
            for (int i = 0; i < 5; i++)
            {
                Engine.Step();
            }
        }
    }
}
