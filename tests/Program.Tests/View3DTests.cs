using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class View3DTests
    {
        [Fact]
        public void LoadedPlanGoesTo3DAndADroppedProductIsDownloadedAndPlaced()
        {
            Design(server =>
            {
                // The room goes to 3D; the sofa is listed from the catalogue, the camera orbits round to the room's far
                // side, the sofa is dragged onto the floor; its model is downloaded and placed.
                RoomProductDto sofa = PlaceSofa();

                Assert.True(ShareMethods.is3D);
                Assert.Equal(4, CHouse3D.all3DWallParent.Count(w => w != null));
                Assert.Equal(2.8f, CHouse3D.all3DCeilingParent.Single(c => c != null).GetComponent<Collider>().bounds.center.y, 1);

                GameObject model = ShareMethods.GetProduct3DGObj(sofa.gUID);
                Assert.Equal(sofa.gUID + "_3D", model.name);
                Assert.InRange(model.transform.position.x, 0f, 4f);
                Assert.InRange(model.transform.position.z, 0f, 3f);
                Bounds size = model.transform.GetChild(0).Find("Mesh").GetComponent<Renderer>().bounds;
                Assert.Equal(2.1f, size.size.x, 2);
                Assert.Equal(0.85f, size.size.y, 2);

                // Back to the plan.
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                Assert.False(ShareMethods.is3D);
            });
        }

        [Fact]
        public void ATappedProductIsSelectedRotatedUndoneAndDeleted()
        {
            Design(server =>
            {
                RoomProductDto sofa = PlaceSofa();
                // A click on the sofa selects it.
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                Assert.Equal(sofa.gUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);

                // The host's rotate button turns it, 3D undo turns it back, the delete button removes it.
                CUserInterface.userInterface.fnRotationProductFromCClient("90");
                Assert.Equal(90, sofa.angle, 3);
                CUserInterface.userInterface.fnUndoOrRedoOperation_Undo3D();
                RunFor(1);
                Assert.Equal(0, sofa.angle, 3);
                CUserInterface.userInterface.fnDeleteProductFromCClient();
                RunFor(1);
                Assert.Equal(1, sofa.DeleteStatus);
                Assert.Null(ShareMethods.GetProduct3DGObj(sofa.gUID));
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void AProductDraggedOntoThePlanIsPlacedIn2DAndNotOffIt()
        {
            Design(server =>
            {
                // The sofas are listed in 3D, then the host drags one onto the plan's room and one off the plan.
                ListSofas();
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                foreach (string point in new[] { "100_60", "970_510" })
                {
                    CUserInterface.userInterface.fnDragProduce2DStart("1001");
                    CUserInterface.userInterface.fnMoveingProduce2D("1001_" + point);
                    CUserInterface.userInterface.fnDragProduce2DEnd("1001_" + point);
                }
                RoomProductDto sofa = ShareMethods.currentProgramData.RoomProductDtoList.Single();
                ReplacementServer.RunUntil(() => ShareMethods.GetProductGObj(sofa.gUID, null) != null);
                Assert.NotNull(ShareMethods.GetProductGObj(sofa.gUID, null));
                Assert.InRange(float.Parse(sofa.coordinate.Split('_')[0]), 0f, 400f);
                Assert.InRange(float.Parse(sofa.coordinate.Split('_')[1]), 0f, 300f);
            });
        }

        [Fact]
        public void TheSelectedProductIsEditedByCommandJsonResizedAndPickedFromAStack()
        {
            Design(server =>
            {
                RoomProductDto sofa = PlaceSofa();
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                string x = sofa.coordinate.Split('_')[0];

                // One nudge left, a mirror and a copy through the command JSON; then a new size.
                CUserInterface.userInterface.fnModifyProduce3D("{\"methodType\":\"finetuning_3DProduct\",\"paramsAry\":{\"changeType\":\"left\"}}");
                Assert.Equal(float.Parse(x) - 5f, float.Parse(sofa.coordinate.Split('_')[0]), 2);
                CUserInterface.userInterface.fnModifyProduce3D("{\"methodType\":\"mirror_3DProduct\",\"paramsAry\":{\"MirrorValue\":\"10\"}}");
                Assert.Equal("10", sofa.FlipStatus);
                CUserInterface.userInterface.fnModifyProduce3D("{\"methodType\":\"copy_3DProduct\",\"paramsAry\":{}}");
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Count == 2);
                Assert.Equal(2, ShareMethods.currentProgramData.RoomProductDtoList.Count(p => p.productID == "1001"));
                CUserInterface.userInterface.fnClickToModifyTheProductSize("{\"paramsAry\":{\"length\":1500,\"width\":800,\"height\":700}}");
                Assert.Equal("1500_800_700", sofa.realSize);
                Bounds size = ShareMethods.GetProduct3DGObj(sofa.gUID).transform.GetChild(0).Find("Mesh").GetComponent<Renderer>().bounds;
                Assert.Equal(1.5f, size.size.x, 2);

                // Picking the sofa from the stacked items' list selects it and opens its panel.
                CUserInterface.userInterface.fnSelectDoubleClickFurGUIDToU3D(sofa.gUID);
                RunFor(1);
                Assert.Equal(sofa.gUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);
                Assert.True(GameObject.Find("PCCanvas/UIBaseManger/HouseClickMessagePanel") != null);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void ADoorDroppedOnAWallOfThePlanSitsInItAndGivesTheWallsLengthAndRoomHeight()
        {
            Design(server =>
            {
                // The doors are listed in 3D, then one is dropped on the top wall.
                RoomWallDoorDto door = DropDoor("182", "-w1");

                // With the door chosen, the 4 m wall and the 2.8 m room are read in millimetres, "1" marking a door.
                DrawLineTo2D.current.currentDrawLine2DProductObj = GameObject.Find(door.gUID);
                Assert.Equal("4000_2800_1", CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1"));
            });
        }

        [Fact]
        public void ADoorDroppedOnADoorOfThePlanByTheOfflineRouteIsRefused()
        {
            Design(server =>
            {
                // A second door, its data at hand, dropped where the first stands: the host is told not to add it.
                RoomWallDoorDto door = DropDoor("182", "-w1");
                DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultMenID);
                DragProductToU3D.dragProductToU3D.moveDrag(new Vector2(960, 182));
                DragProductToU3D.dragProductToU3D.endDrag(CSencesController.Instance.fnGetProducts("1011"), new Vector2(960, 182));
                Assert.True(UnityToPC.unityToPC.m_SpriteState);
                Assert.Single(ShareMethods.currentProgramData.WallList.SelectMany(w => w.WallDoorList ?? new List<RoomWallDoorDto>()));
            });
        }

        [Fact]
        public void ADoubleClickOnADoorInTheFarWallOpensItsPanelWhoseWidthIsConfirmed()
        {
            Design(server =>
            {
                // A door dropped on the bottom wall stands in the far wall of the 3D view; a double click on it hits the
                // wall first, whose door along the ray opens its panel with the door's size in millimetres.
                RoomWallDoorDto door = DropDoor("898", "-w3");
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => ShareMethods.is3D && ShareMethods.GetWinAndDoor3DGObj(door.gUID) != null);
                RunFor(1);
                for (int tap = 0; tap < 2; tap++)
                {
                    Mouse(997, 415, true);
                    Mouse(997, 415, false);
                }
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/ClickWinsowAndDoorMessag3DPanel") != null);
                ClickWinsowAndDoorMessag3DPanel panel = GameObject.Find("PCCanvas/UIBaseManger/ClickWinsowAndDoorMessag3DPanel").GetComponent<ClickWinsowAndDoorMessag3DPanel>();
                Assert.Equal("900", panel.widthInput.text);

                // A new width, confirmed, resizes the door.
                panel.widthInput.text = "800";
                panel.sureBtn.onClick.Invoke();
                Assert.Equal("800_50_2100", door.realSize);
            });
        }

        [Fact]
        public void AFavouriteGroupDraggedFromTheFavouritesIsDownloadedAndBuiltWhereItIsDropped()
        {
            Design(server =>
            {
                // Two sofas are combined on the combine bar and the group is favourited from its panel.
                PlayerPrefs.SetInt("CustomerID", 7);
                PlaceSofa();
                CUserInterface.userInterface.fnDragProduce3DStart("1001");
                CUserInterface.userInterface.fnMoveingProduce3D("960_250");
                CUserInterface.userInterface.fnDragProduce3DEnd("1001_960_250");
                ReplacementServer.RunUntil(() => GlobalObject.furniturePanel.transform.childCount == 2);
                RunFor(1);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/worldCombineBtn");
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                RunFor(1);
                Mouse(960, 250, true);
                Mouse(960, 250, false);
                RunFor(1);
                Click("PCCanvas/UIBaseManger/CombinePanel/completBtn");
                for (int tap = 0; tap < 2; tap++)
                {
                    Mouse(960, 400, true);
                    Mouse(960, 400, false);
                }
                RunFor(1);
                Click("PCCanvas/UIBaseManger/ClickFurnitureGroupPanel/favroiteBtn");
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("favoriteGroups").Count == 1);

                // The favourites' group tab lists it; dragged into the room, its loading box waits for the group's
                // download, then the group is built there with its own two sofas.
                Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/1");
                GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/favrioutGroBtn").GetComponent<Toggle>().isOn = true;
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/ProductParent/1_0") != null);
                DragProductItem item = GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/ProductParent/1_0").GetComponent<DragProductItem>();
                UnityEngine.EventSystems.PointerEventData drag = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                Input.SetMousePosition(new Vector3(700, 400, 0));
                item.OnBeginDrag(drag);
                item.OnDrag(drag);
                item.OnEndDrag(drag);
                Assert.Single(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic);
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.groupProductList.Count == 2);
                RunFor(1);
                Assert.Empty(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic);
                Assert.Equal(4, ShareMethods.currentProgramData.RoomProductDtoList.Count(p => ShareMethods.GetProduct3DGObj(p.gUID) != null));
                Assert.InRange(float.Parse(ShareMethods.currentProgramData.groupProductList[1].coordinate.Split('_')[0]), 0f, 100f);
            });
            PlayerPrefs.DeleteKey("CustomerID");
        }

        [Fact]
        public void WhileTheOrbitIsHeldTheUpArrowLiftsTheSelectedProductToTheCeilingAndBack()
        {
            Design(server =>
            {
                RoomProductDto sofa = PlaceSofa();
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                Transform model = ShareMethods.GetProduct3DGObj(sofa.gUID).transform;

                // The host holds the orbit while the item moves on its elevation: "1" hangs the 0.85 m sofa under the
                // 2.8 m ceiling, "0" sets it back on the floor, the plan data following.
                CUserInterface.userInterface.fnCancelDragEnabled_False();
                Assert.False(GlobalObject.camera3D.GetComponent<TBOrbit>().enabled);
                CUserInterface.userInterface.fnSetUpArrowProductPosition("1_" + sofa.gUID);
                Assert.Equal(1.95f, model.localPosition.y, 2);
                Assert.Equal(195.0, sofa.marginFloor, 0);
                CUserInterface.userInterface.fnSetUpArrowProductPosition("0_" + sofa.gUID);
                Assert.Equal(0f, model.localPosition.y, 2);

                // Letting the orbit go drops the selection.
                CUserInterface.userInterface.fnCancelDragEnabled_True();
                Assert.True(GlobalObject.camera3D.GetComponent<TBOrbit>().enabled);
                Assert.Null(DrawWallSizeInfo.current.currentObj);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void TheMouseDragsTheSelectedProductAnArrowKeyNudgesItAndTheWheelZooms()
        {
            Design(server =>
            {
                RoomProductDto sofa = PlaceSofa();
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);

                // Dragged by the mouse across the screen, the sofa moves across the floor.
                float x = float.Parse(sofa.coordinate.Split('_')[0]);
                for (float at = 960f; at <= 1040f; at += 20f)
                {
                    Mouse(at, 400, true);
                }
                Mouse(1040, 400, false);
                float dragged = float.Parse(sofa.coordinate.Split('_')[0]);
                Assert.NotEqual(x, dragged, 0);

                // The right arrow key nudges it 5 cm along the plan's x.
                Input.SetKey(KeyCode.RightArrow, true);
                Engine.Step();
                Input.SetKey(KeyCode.RightArrow, false);
                Engine.Step();
                Assert.Equal(dragged + 5f, float.Parse(sofa.coordinate.Split('_')[0]), 1);

                // The mouse wheel brings the camera nearer.
                TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
                float distance = orbit.IdealDistance;
                Input.SetAxis("Mouse ScrollWheel", 0.5f);
                Engine.Step();
                Assert.True(orbit.IdealDistance < distance);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void ALoadingBoxWaitingForItsModelIsTappedAndDeleted()
        {
            Design(server =>
            {
                // The server stops answering (a listener that never replies stands on its port), so the sofa's model
                // never comes and its loading box stays in the room.
                int port = int.Parse(System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(server.StreamingAssets, "ServiceConfig.xml")), @"127\.0\.0\.1:(\d+)").Groups[1].Value);
                System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
                try
                {
                    RoomProductDto sofa = PlaceSofa(() =>
                    {
                        server.Listener.Stop();
                        silent.Start();
                    });
                    RunFor(1);
                    Assert.True(DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(sofa.gUID));

                    // A tap on the box asks to delete it; confirmed, the box and its product go.
                    Mouse(960, 400, true);
                    Mouse(960, 400, false);
                    ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/DeleteLoadingBoxPanel") != null);
                    Click("PCCanvas/UIBaseManger/DeleteLoadingBoxPanel/delBtn");
                    Engine.Step();
                    Assert.Equal(1, sofa.DeleteStatus);
                    Assert.False(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(sofa.gUID));
                    Assert.Null(GameObject.Find(sofa.gUID + "_3D"));
                }
                finally
                {
                    silent.Stop();
                }
                // The model's download, cut off with the silent listener, fails and leaves no box waiting for it.
                ReplacementServer.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Count == 0);
            });
        }

        [Fact]
        public void AUserImageOfTheLoadedPlanIsPlacedOnAWallAndDeleted()
        {
            string image = Guid.NewGuid().ToString("N");
            Design(server =>
            {
                // The plan's image comes with the user's uploads into the local table; the host places it again on the far wall.
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch = 40f;
                ReplacementServer.RunUntil(() => GlobalObject.camera3D.transform.position.y > 5f);
                RunFor(2);
                Assert.Equal(800, CSencesController.Instance.fnGetUserCustomImageLocal(image).DefaultWidth);
                CUserInterface.userInterface.fnsendCreateCustomObject(image + "_960_540");
                HouseUsedCustomImage placed = ShareMethods.currentProgramData.HouseUsedCustomImage.Last();
                Assert.Equal(2, ShareMethods.currentProgramData.HouseUsedCustomImage.Count);
                Assert.EndsWith("-w3", placed.WallGUID);
                ReplacementServer.RunUntil(() => ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, placed.gUID) != null);

                // A click chooses it, the host deletes it.
                Mouse(960, 540, true);
                Mouse(960, 540, false);
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.name == placed.gUID);
                CUserInterface.userInterface.fnsendDeleteCustomObject("");
                Engine.Step();
                Assert.Equal(1, placed.State);
                Assert.Null(ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, placed.gUID));
                // A drop above the house meets no wall, floor or ceiling and places nothing.
                CUserInterface.userInterface.fnsendCreateCustomObject(image + "_960_1075");
                Assert.Equal(2, ShareMethods.currentProgramData.HouseUsedCustomImage.Count);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            }, (server, plan) =>
            {
                // The user's uploaded 800 by 600 image on the server, and the plan's north wall showing it.
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(800, 600);
                MemoryStream png = new MemoryStream();
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                string path = "uploads/" + ZFTools.GetCustomerID() + "/" + image + "/wall.png";
                server.Listener.Store.Table("uploads").Add(new Newtonsoft.Json.Linq.JObject
                {
                    ["ID"] = 1, ["GUID"] = image, ["CustomerID"] = ZFTools.GetCustomerID(), ["Name"] = "wall.png", ["Path"] = path,
                    ["Url"] = server.Listener.Store.SaveFile(path, png.ToArray()), ["IsImage"] = true, ["Width"] = 800, ["Height"] = 600,
                    ["CreatedOn"] = "2026-01-01 00:00:00",
                });
                Newtonsoft.Json.Linq.JObject house = Newtonsoft.Json.Linq.JObject.Parse(plan);
                Newtonsoft.Json.Linq.JToken wall = house["WallList"].First(w => ((string)w["gUID"]).EndsWith("-w1"));
                wall["WallCustomImageList"] = new Newtonsoft.Json.Linq.JArray(new Newtonsoft.Json.Linq.JObject
                {
                    ["gUID"] = Guid.NewGuid().ToString(), ["ImageGUID"] = image, ["WallGUID"] = wall["gUID"], ["WallMeshName"] = "WallMesh_A",
                    ["Width"] = 800, ["Height"] = 600, ["ShowType"] = 2,
                });
                return house.ToString();
            });
        }

        [Fact]
        public void ADoubleClickOnAPlacedProductOpensItsPanelWhoseSizeIsConfirmed()
        {
            Design(server =>
            {
                // On the PC a double click, not a click, opens the product's panel with its size in millimetres.
                RoomProductDto sofa = PlaceSofa();
                for (int tap = 0; tap < 2; tap++)
                {
                    Mouse(960, 400, true);
                    Mouse(960, 400, false);
                }
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/HouseChick3DEventPanel") != null);
                InputField length = GameObject.Find("PCCanvas/UIBaseManger/HouseChick3DEventPanel/lengthInput").GetComponent<InputField>();
                Assert.Equal("2100", length.text);

                // A new length, confirmed, resizes the sofa and closes the panel.
                length.text = "1500";
                Click("PCCanvas/UIBaseManger/HouseChick3DEventPanel/sureBtn");
                Assert.Equal("1500_900_850", sofa.realSize);
                Assert.Null(GameObject.Find("PCCanvas/UIBaseManger/HouseChick3DEventPanel"));
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void TheWallHeightButtonsLowerAndHideTheWallBeforeTheCamera()
        {
            Design(server =>
            {
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch = 40f;
                ReplacementServer.RunUntil(() => GlobalObject.camera3D.transform.position.y > 5f);
                // The south wall stands between the camera and the room; the others stay whole.
                Transform near = CHouse3D.all3DWallParent.First(w => w != null && w.name.EndsWith("-w1")).transform;
                Transform far = CHouse3D.all3DWallParent.First(w => w != null && w.name.EndsWith("-w3")).transform;
                Click("PCCanvas/UIBaseManger/TopOpratePanel/halfwallBtn");
                Assert.Equal(0.3f, near.localScale.y, 3);
                Assert.Equal(1f, far.localScale.y, 3);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/nonewallBtn");
                Assert.False(near.Find("WallMesh_A").gameObject.activeSelf);
                Assert.True(far.Find("WallMesh_A").gameObject.activeSelf);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/fullwallBtn");
                Assert.Equal(1f, near.localScale.y, 3);
                Assert.True(near.Find("WallMesh_A").gameObject.activeSelf);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void ProductsDroppedOnThePlanLoadIn3DUnderTheLoadingPanelsProgress()
        {
            Design(server =>
            {
                // Two sofas dropped onto the plan's room have no 3D model yet.
                ListSofas();
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                foreach (string point in new[] { "1010_600", "1200_700" })
                {
                    CUserInterface.userInterface.fnDragProduce2DStart("1001");
                    CUserInterface.userInterface.fnMoveingProduce2D("1001_" + point);
                    CUserInterface.userInterface.fnDragProduce2DEnd("1001_" + point);
                }
                Assert.Equal(2, ShareMethods.currentProgramData.RoomProductDtoList.Count);
                DropsLoaded();

                // Going to 3D, the loading panel counts their downloads up to 100% and fades once both stand in the room.
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                LoadingPanel loading = LoadingPanel.loadingPanel;
                Assert.Equal("正在进入3d...", loading.titleMsg.text);
                ReplacementServer.RunUntil(() => loading.LoadingProgress.text == "100%");
                ReplacementServer.RunUntil(() => loading.GetComponent<CanvasGroup>().alpha == 0f);
                Assert.Equal(2, GlobalObject.furniturePanel.transform.childCount);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void ADoubleTapOnTheEntranceDoorOpensItsSizeEditorIn3DWhichTheHostSteersAndCloses()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                // A double tap on the precise plan's entrance door turns to the door's size editor in 3D.
                PreciseDrawingTests.NewPreciseDesign(server);
                Vector3 door = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawRoom.current.entranceDoor.transform.position);
                for (int tap = 0; tap < 2; tap++)
                {
                    Mouse(door.x, door.y, true);
                    Mouse(door.x, door.y, false);
                }
                AccurateDrawShareMathods editor = AccurateDrawShareMathods.current;
                ReplacementServer.RunUntil(() => editor.EditView.activeSelf && ShareMethods.is3D);
                Assert.Equal(29998f, GlobalObject.camera3DTarget.transform.localPosition.x, 0);

                // The host names the size being edited: its guide alone shows.
                CUserInterface.userInterface.fnCurChangeDoorWinHoleSizeType("height");
                Assert.True(editor.EditViewHeightLine.activeSelf);
                Assert.False(editor.EditViewLengthLine.activeSelf);

                // Closed, the plan comes back.
                CUserInterface.userInterface.fnCloseDoorWinHoleEditView();
                Assert.False(editor.EditView.activeSelf);
                Assert.False(ShareMethods.is3D);
            }
        }

        [Fact]
        public void ADropOffTheFloorPlacesNothingAndHoldsTheViewUntilTheHostOpensIt()
        {
            Design(server =>
            {
                // A second sofa dropped low on the screen lands on the near wall: nothing is placed, and the view
                // ignores clicks while it waits for the host.
                RoomProductDto sofa = PlaceSofa();
                CUserInterface.userInterface.fnDragProduce3DStart("1001");
                CUserInterface.userInterface.fnMoveingProduce3D("960_150");
                CUserInterface.userInterface.fnDragProduce3DEnd("1001_960_150");
                Assert.Single(ShareMethods.currentProgramData.RoomProductDtoList);
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                RunFor(1);
                Assert.True(CHouse3D.cHouse3D.currentChooseProduct == null);

                // The host's fnOpenUnityFinger lets the next click choose the sofa.
                CUserInterface.userInterface.fnOpenUnityFinger("");
                Mouse(960, 400, true);
                Mouse(960, 400, false);
                ReplacementServer.RunUntil(() => CHouse3D.cHouse3D.currentChooseProduct != null);
                Assert.Equal(sofa.gUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            });
        }

        [Fact]
        public void ASofasModelFetchedAgainOnceLoadedIsReportedAsDownloaded()
        {
            Design(server =>
            {
                // The sofa's model is in; a second load of its bundle by the same key finds it there and counts as done.
                PlaceSofa();
                string key = ShareMethods.shareMethods.loaderObjectDic.Keys.First();
                bool? reported = null;
                Dictionary<string, object> userInfo = new Dictionary<string, object> { { "UrlStr", key }, { "FunctionType", "downLoadProductDtoAsset" }, { "ResourceSize", 0 }, { "UrlType", "1" }, { "ProDto", null } };
                DiliDownload download = DownloadManage.downloadManage.diliDownload;
                download.StartCoroutine(download.downloadByDownloadDic(new Dictionary<string, object> { { "URLStr", key }, { "UserInfo", userInfo } }, (dic, isSuccess) => reported = isSuccess));
                ReplacementServer.RunUntil(() => reported != null);
                Assert.True(reported);
            });
        }

        [Fact]
        public void APuttysTexturesAreFetchedThoughOneOfItsModelsListsNoMakeups()
        {
            Design(server =>
            {
                // A model whose makeup list is null adds no files; the other model's (none to fetch) answer at once.
                Products putty = new Products { ID = "1001" };
                putty.ModelList.Add(new ProductModels { ModelMakeUPList = new List<ProductModelTextures> { new ProductModelTextures() } });
                putty.ModelList.Add(new ProductModels { ModelMakeUPList = null });
                Products answered = null;
                DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(putty, null, (pro, obj, subTex) => answered = pro, null, null);
                Assert.Same(putty, answered);
            });
        }

        // Runs the engine's frames for that many seconds, on the clock and in the frames' own time.
        internal static void RunFor(int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            float until = Time.time + seconds;
            ReplacementServer.RunUntil(() => DateTime.Now > end && Time.time >= until);
        }

        // The mouse at a screen point, its left button held or not, for a few frames.
        static void Mouse(float x, float y, bool down)
        {
            Input.SetMousePosition(new Vector3(x, y, 0f));
            Input.SetMouseButton(0, down);
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
        }

        // Starts the program against the replacement server, opens a new design, loads a saved four-wall room into
        // it as the host does (edited by plan when given), then runs the body; nothing may be logged as an error.
        internal static void Design(Action<ReplacementServer> body, Func<ReplacementServer, string, string> plan = null)
        {
            Logged(server =>
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                SignInAnswered();
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                Click("PCCanvas/DrawWayPanel(Clone)/freeBtn");
                CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(new PlayU3DData
                {
                    houseLayoutSolutionData = plan == null ? File.ReadAllText(Seed("files/communities/2.json")) : plan(server, File.ReadAllText(Seed("files/communities/2.json"))),
                    ProviderVersion = 1,
                }));
                ReplacementServer.RunUntil(() => GlobalObject.lines != null && GlobalObject.lines.transform.childCount >= 4);
                body(server);
            });
        }

        // Runs the body with a replacement server; nothing may be logged as an error.
        internal static void Logged(Action<ReplacementServer> body)
        {
            List<string> errors = new List<string>();
            Application.LogCallback listen = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    errors.Add(condition + stackTrace);
                }
            };
            Application.logMessageReceived += listen;
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    body(server);
                    Assert.Empty(errors);
                }
            }
            finally
            {
                Application.logMessageReceived -= listen;
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        // Goes to 3D, lists the sofas from the catalogue, tilts the camera to look down into the room and drags the first sofa
        // (or that product) onto the floor, as the host sends the drag; gives the placed product once its model stands in the
        // room (at once when something is done before the drop).
        internal static RoomProductDto PlaceSofa(Action beforeDrop = null, string product = "1001")
        {
            Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
            ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
            ListSofas();
            GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch = 40f;
            ReplacementServer.RunUntil(() => GlobalObject.camera3D.transform.position.y > 5f);
            beforeDrop?.Invoke();
            CUserInterface.userInterface.fnDragProduce3DStart(product);
            CUserInterface.userInterface.fnMoveingProduce3D("960_400");
            CUserInterface.userInterface.fnDragProduce3DEnd(product + "_960_400");
            RoomProductDto sofa = ShareMethods.currentProgramData.RoomProductDtoList.Single();
            ReplacementServer.RunUntil(() => beforeDrop != null || ShareMethods.GetProduct3DGObj(sofa.gUID) != null);
            return sofa;
        }

        // Lists the sofas from the 3D view's catalogue, so their data is in the local database.
        internal static void ListSofas()
        {
            if (!ShareMethods.is3D)
            {
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
            }
            Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/2");
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/Level2/0") != null);
            Click("PCCanvas/UIBaseManger/LeftMenuManger/Level2/0");
            ReplacementServer.RunUntil(() => !string.IsNullOrEmpty(CSencesController.Instance.fnGetProducts("1001").ID));
        }

        // Lists the doors from the 3D view's catalogue (their category's kind as sign-in stores it), then drops door
        // 1011 on the plan's wall at that screen height and gives it once the wall (whose GUID ends so) holds it.
        internal static RoomWallDoorDto DropDoor(string y, string wallEnd)
        {
            PCDatabase.pcDatabase.insertCategoryProperties(new List<CategoryConfigResponseDataCategoryConfig> { new CategoryConfigResponseDataCategoryConfig { ID = 5, Mark = "门", CategoryIDText = "201" } });
            Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
            ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
            Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/3");
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/Level2/0") != null);
            Click("PCCanvas/UIBaseManger/LeftMenuManger/Level2/0");
            ReplacementServer.RunUntil(() => !string.IsNullOrEmpty(CSencesController.Instance.fnGetProducts("1011").ID));
            Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
            ReplacementServer.RunUntil(() => !ShareMethods.is3D);
            CUserInterface.userInterface.fnDragProduce2DStart("1011");
            CUserInterface.userInterface.fnMoveingProduce2D("1011_960_" + y);
            CUserInterface.userInterface.fnDragProduce2DEnd("1011_960_" + y);
            Func<RoomWallDto> wall = () => ShareMethods.currentProgramData.WallList.FirstOrDefault(w => w.gUID.EndsWith(wallEnd) && w.WallDoorList != null && w.WallDoorList.Count == 1);
            ReplacementServer.RunUntil(() => wall() != null);
            // The door stands in the wall's data at once; the 3D view builds it only from the models that its drop's reply brings.
            DropsLoaded();
            return wall().WallDoorList.Single();
        }

        // Runs the frames until the start's version check and automatic sign-in are answered: the loading view that says it
        // is signing in has closed, as its user sees before a design begins.
        internal static void SignInAnswered()
        {
            ReplacementServer.RunUntil(() => LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.titleMsg.text == "正在登录，请稍候...." && LoadingPanel.loadingPanel.GetComponent<CanvasGroup>().alpha == 0f);
        }

        // Runs the frames until each drop's loading box has given way to its product: the program's list of waiting
        // loads is empty once the drops' model replies are in.
        internal static void DropsLoaded()
        {
            ReplacementServer.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0);
        }

        static void Click(string path)
        {
            GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        }

        static string Seed(string file, [CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "Server", "seed", file));
        }
    }
}
