using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Light packages from the start: a room drawn on a new design, clicked, and its own light packages created,
    /// copied and deleted through the host's messages.
    /// </summary>
    [Collection("Engine")]
    public class LightPackageTests
    {
        // The mouse at a screen point, its left button held or not, for a few frames.
        private static void Mouse(float x, float y, bool down)
        {
            Input.SetMousePosition(new Vector3(x, y, 0f));
            Input.SetMouseButton(0, down);
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
        }

        [Fact]
        public void AnAddedLampStandsInTheRoomAndACurtainLightNeedsAWindow()
        {
            View3DTests.Design(server =>
            {
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                CUserInterface.userInterface.fnOpenOrCloseAddLight("Open");
                Transform lights = GlobalObject.lightsParent.transform;
                int before = lights.childCount;

                // A curtain light dropped where no window is adds nothing; a down light is hung 2.6 m up.
                CUserInterface.userInterface.fnAddLight("{\"LightType\":\"204\",\"brightness\":500,\"pos\":\"960_540\",\"color\":\"255_255_255\",\"intensityType\":\"LM\"}");
                Assert.Equal(before, lights.childCount);
                CUserInterface.userInterface.fnAddLight("{\"LightType\":\"102\",\"brightness\":600,\"pos\":\"960_540\",\"color\":\"255_241_230\",\"intensityType\":\"LM\"}");
                Transform lamp = lights.GetChild(lights.childCount - 1);
                Assert.Equal(before + 1, lights.childCount);
                Assert.True(lamp.CompareTag("MyLightTag"));
                Assert.Equal(2600f / ShareMethods.exceptNum / ShareMethods.furnitureScale, lamp.localPosition.y, 3);
                Assert.NotNull(lamp.GetChild(0).GetComponent<BoxCollider>());
                CUserInterface.userInterface.fnOpenOrCloseAddLight("Close");
            });
        }

        [Fact]
        public void AClickedRoomKeepsItsCreatedCopiedAndDeletedLightPackages()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                View3DTests.SignInAnswered();
                // A scene switch asked for while the last one still fades out is dropped.
                ReplacementServer.RunUntil(() => GameObject.Find("SceneSwitch/SwitchCamera") == null);
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
                Mouse(300, 300, false);
                Mouse(300, 300, true);
                for (int i = 1; i <= 4; i++)
                {
                    Mouse(300 + 50 * i, 300 + 25 * i, true);
                }
                Mouse(500, 400, false);
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single(r => r.DeleteStatus == 0);

                // The drawn room is the clicked one; a package type that is no number creates nothing.
                Assert.Equal(room.gUID, ShareMethods.currentClickRoomGUID);
                CUserInterface.userInterface.fnCreateCustomLightPackage("Warm");
                Assert.Empty(room.customerLightModeList);

                CUserInterface.userInterface.fnCreateCustomLightPackage("1_Warm");
                CUserInterface.userInterface.fnCreateCustomLightPackage("2");
                // The newest comes first.
                Assert.Equal(new[] { "我的灯光2", "Warm" }, room.customerLightModeList.Select(m => m.name));
                CUserInterface.userInterface.fnCopyCustomLightPackage(room.customerLightModeList[1].GUID);
                CUserInterface.userInterface.fnDeleteCustomLightPackage(room.customerLightModeList.Single(m => m.name == "我的灯光2").GUID);
                Assert.Equal(new[] { "Warm", "Warm副本" }, room.customerLightModeList.Select(m => m.name).OrderBy(n => n.Length));

                // In 3D an owner opens the render panel's custom lights and creates one from a listed package.
                Engine.Step();
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.is3D);
                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                try
                {
                    UIBaseManger.GetWindow<TopOpratePanel>().worldRenderBtn.onClick.Invoke();
                    RenderImagePanel render = UIBaseManger.GetWindow<RenderImagePanel>();
                    ReplacementServer.RunUntil(() => render.gameObject.activeInHierarchy);
                    render.CusLightBtn.isOn = true;
                    Engine.Step();
                    render.CreatCusLightBtn.onClick.Invoke();
                    RenderCreateLightPanel create = UIBaseManger.GetWindow<RenderCreateLightPanel>();
                    ReplacementServer.RunUntil(() => create.gameObject.activeInHierarchy);
                    RenderImageItemNode[] items = create.LightTrans.GetComponentsInChildren<RenderImageItemNode>();
                    Assert.True(items.Length > 1);
                    items[1].Toggle.isOn = true;
                    create.ConfirmBtn.onClick.Invoke();
                    Engine.Step();
                    Assert.Equal(3, room.customerLightModeList.Count);
                    RenderImageLightSettingPanel setting = UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
                    Assert.True(setting.gameObject.activeInHierarchy);

                    // A lamp dropped in the room: a double click on it opens its settings, whose copy adds a second one.
                    CUserInterface.userInterface.fnAddLight("{\"LightType\":\"102\",\"brightness\":600,\"pos\":\"1300_300\",\"color\":\"255_241_230\",\"intensityType\":\"LM\"}");
                    Transform lights = GlobalObject.lightsParent.transform;
                    Vector3 lamp = GlobalObject.camera3D.WorldToScreenPoint(lights.GetChild(lights.childCount - 1).GetChild(0).position);
                    for (int i = 0; i < 2; i++)
                    {
                        Mouse(lamp.x, lamp.y, true);
                        Mouse(lamp.x, lamp.y, false);
                    }
                    Assert.True(setting.RightPanel.activeSelf);
                    setting.LightCopybtn.onClick.Invoke();
                    Assert.Equal(2, room.addLightList.Count);

                    // A colour picked with the dot, then a red typed: the lamp takes that red.
                    RenderColorSelectPanel picker = setting.renderColorSelectPanel;
                    Vector2 square = RectTransformUtility.WorldToScreenPoint(null, picker.ColorRec.position);
                    Input.SetMousePosition(new Vector3(square.x + 17, square.y + 23, 0f));
                    picker.OnPointerClick(null);
                    picker.Rinput.text = "200";
                    picker.Rinput.onEndEdit.Invoke("200");
                    Assert.Contains(room.addLightList, l => Mathf.Round(float.Parse(l.color.Split('_')[0])) == 200);

                    // The sun: a typed temperature past the range stops at the afternoon's, the morning button sets
                    // 3500 K; done saves it with that temperature's colour on the room's sun.
                    setting.SunColorTemField.text = "9000";
                    setting.SunColorTemField.onEndEdit.Invoke(setting.SunColorTemField.text);
                    Assert.Equal("6500", setting.SunColorTemField.text);
                    setting.MorningBtn.onClick.Invoke();
                    setting.SunLightnessField.text = "50";
                    setting.SunLightnessField.onEndEdit.Invoke("50");
                    setting.AccomplishBtn.onClick.Invoke();
                    Engine.Step();
                    SunDto sun = ShareMethods.getSunDtoByRoom(room.gUID);
                    Assert.Equal(3500, sun.kNum);
                    ColorTempNode colour = RoomStyleAndType.Instance.ColorTempList.Single(c => c.Knum == 3500);
                    Assert.Equal(new double[] { colour.R, colour.G, colour.B }, new[] { sun.r, sun.g, sun.b });
                    Assert.True(sun.SunBrightness > 0);

                    // Back to the plan.
                    UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                    ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                    Assert.False(ShareMethods.is3D);
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                }
            }
        }
    }
}
