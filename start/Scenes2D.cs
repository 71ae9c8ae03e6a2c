using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The 2D plan view's parts on HouseAnchor: the finger gestures its scripts listen to and the prefabs of the
    /// plan's points, walls and floors.
    /// </summary>
    public static partial class Scenes
    {
        static void Plan2D(GameObject anchor, GlobalObject global, CHouse3D house3D, GameObject managers)
        {
            // The panorama view shows once a panorama is opened.
            Set(house3D, "quanJingObj", Part(house3D.gameObject, "quanJingObj", null));
            house3D.quanJingObj.SetActive(false);
            // The default wall and floor materials.
            foreach (FieldInfo field in typeof(GlobalObject).GetFields().Where(f => f.FieldType == typeof(Material)))
            {
                field.SetValue(global, new Material(Shader.Find("Custom/RotateUVs")));
            }
            // The traced plan image shows once a picture is loaded.
            Set(global, "_facsimileTexture", Part(global.gameObject, "_facsimileTexture", typeof(UITexture)));
            global.transform.Find("_facsimileTexture").gameObject.SetActive(false);
            // Presses, releases, moves, taps, double taps, long presses and two-finger drags.
            anchor.AddComponent<FingerDownDetector>();
            anchor.AddComponent<FingerUpDetector>();
            anchor.AddComponent<FingerMotionDetector>();
            anchor.AddComponent<TapRecognizer>();
            TapRecognizer doubleTap = anchor.AddComponent<TapRecognizer>();
            doubleTap.RequiredTaps = 2;
            doubleTap.EventMessageName = "OnDoubleTap";
            anchor.AddComponent<LongPressRecognizer>();
            DragRecognizer doubleDrag = anchor.AddComponent<DragRecognizer>();
            doubleDrag.RequiredFingerCount = 2;
            doubleDrag.EventMessageName = "OnDoubleDrag";
            DrawRoomScript draw = anchor.GetComponent<DrawRoomScript>();
            // The plan's points, walls and floors sit on HouseAnchor, which pans and zooms; the floors' parent is
            // the one DrawRoomScript builds floors in and GlobalObject lists them from.
            Set(global, "_points", Part(anchor, "points", null));
            Set(global, "_lines", Part(anchor, "lines", null));
            Set(global, "_flools", Part(anchor, "floors", null));
            Set(draw, "floors", anchor.transform.Find("floors").gameObject);
            // The marker that the pick among overlapping products moves to the tapped point.
            Part(anchor, "OverlapProductPoint", null);
            // The plan's background: the click box under everything drawn, that taps place points on and drags pan.
            GameObject background = Part(anchor, "BGanchor/BG", typeof(BoxCollider));
            background.GetComponent<BoxCollider>().size = new Vector3(100000f, 100000f, 1f);
            background.transform.localPosition = new Vector3(0f, 0f, 10f);
            Set(draw, "BGanchor", background.transform.parent.gameObject);
            // A point: a sprite with its click box.
            Set(draw, "pointPrefab", Engine.NewPrefab("Point", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
            }));
            // A wall: its mesh, the length label (Sprite_B with a label and its background), the solid line
            // (Sprite_A) and the click box (BOX).
            Set(draw, "wallPrefab", Engine.NewPrefab("Wall", p =>
            {
                p.AddComponent<MeshFilter>();
                p.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
                p.AddComponent<MeshCollider>();
                GameObject label = Child(Child(p, "Sprite_B", typeof(UISprite), typeof(BoxCollider)), "Label", typeof(UILabel), typeof(BoxCollider));
                Child(label, "bg", typeof(UITexture));
                Child(p, "Sprite_A", typeof(UISprite));
                Child(p, "BOX", typeof(UISprite), typeof(BoxCollider));
                // The click box counts as the wall for hits (a door or window dropped on it).
                p.transform.Find("BOX").tag = "Wall";
            }));
            // The walls' inner-face length labels on HouseAnchor: a sprite with its click box, the label (its click box
            // and background) and the point it stands on.
            Set(managers.GetComponent<WallWithinController>(), "parentGObj", Part(anchor, "wallWithin", null));
            Set(managers.GetComponent<WallWithinController>(), "wallWithinPrefab", Engine.NewPrefab("WallWithin", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
                Child(Child(p, "Label", typeof(UILabel), typeof(BoxCollider)), "bg", typeof(UITexture));
                Child(p, "BottomPoint", typeof(RectTransform));
            }));
            // The marker shown on the ends of a selected wall.
            Set(draw, "wallSelectAlertAnimationPrefab", Engine.NewPrefab("WallSelectAlert", p => p.AddComponent<UISprite>()));
            // The dashed line and the button that suggest closing a room while walls are drawn.
            Set(GameObject.Find("CustomDrawCreateObj").GetComponent<CustomDrawCreateObj>(), "LinePreab", Engine.NewPrefab("ClosingLine", p => p.AddComponent<UITexture>()));
            Set(GameObject.Find("CustomDrawCreateObj").GetComponent<CustomDrawCreateObj>(), "ClosingButton", Engine.NewPrefab("ClosingButton", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
            }));
            // Precise drawing's doors, windows and holes: the sprite, click box, the attachment they draw and their
            // corner points. The default entrance door is 85 long and 20 thick: its ends at plus and minus half the
            // length, the closing flange point the thickness below its centre (as changeEntranceDoorSize places them).
            AccurateDrawCreateGObj attachments = managers.GetComponent<AccurateDrawCreateGObj>();
            foreach (string[] prefab in new[] { new[] { "AccurateDrawDoorPrefab", "2DDefaultDoorTag" }, new[] { "AccurateDrawWinPingKaiPrefab", "2DDefaultWinTag" },
                new[] { "AccurateDrawWinLuoDiPrefab", "2DDefaultWinTag" }, new[] { "AccurateDrawWinPiaoChuangPrefab", "2DDefaultWinTag" }, new[] { "AccurateDrawHolePrefab", "2DDefaultYaKouTag" } })
            {
                Set(attachments, prefab[0], Engine.NewPrefab(prefab[0].Substring(12, prefab[0].Length - 18), p =>
                {
                    p.AddComponent<UISprite>();
                    p.AddComponent<BoxCollider>();
                    p.AddComponent<DoubleFaceAttachmentData>();
                    p.tag = prefab[1];
                    Child(p, "rightpoint", typeof(RectTransform)).transform.localPosition = new Vector3(85 / 2, 0f, 0f);
                    Child(p, "leftpoint", typeof(RectTransform)).transform.localPosition = new Vector3(-85 / 2, 0f, 0f);
                    Child(p, "closingfalngpoint", typeof(RectTransform)).transform.localPosition = new Vector3(0f, -20f, 0f);
                    // The green point at the left corner that a tap starts a room from.
                    Child(p.transform.Find("leftpoint").gameObject, "BeginPoint", typeof(UISprite), typeof(BoxCollider)).tag = "2DBeginPoint";
                }));
            }
            // Precise drawing's floor marks (a sprite with its click box and its size box), wall marks (a sprite with
            // its click box and end points) and comments (the text, its anchor and the line between them).
            Set(attachments, "FloorMark_2DPrefab", Engine.NewPrefab("FloorMark", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
                p.AddComponent<FloorMarkData>();
                p.tag = "2DFloorMarkTag";
                Child(p, "BoxSize", typeof(BoxCollider));
            }));
            Set(attachments, "WallMark_2DPrefab", Engine.NewPrefab("WallMark", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
                p.AddComponent<WallMarkData>();
                p.tag = "2DWallMark";
                foreach (string point in new[] { "rightpoint", "leftpoint", "closingfalngpoint", "rightpointS", "leftpointS" })
                {
                    Child(p, point, typeof(RectTransform));
                }
            }));
            Set(attachments, "BeiZhuLabelPrefab", Engine.NewPrefab("CommentLabel", p =>
            {
                p.AddComponent<UILabel>();
                p.AddComponent<BoxCollider>();
                p.AddComponent<CommentData>();
                p.tag = "BeiZhuLabelTag";
            }));
            Set(attachments, "BeiZhuAnchorPrefab", Engine.NewPrefab("CommentAnchor", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<BoxCollider>();
                p.AddComponent<CommentData>();
                p.tag = "BeiZhuAnchorTag";
            }));
            Set(attachments, "BeiZhuLinePrefab", Engine.NewPrefab("CommentLine", p => p.AddComponent<UITexture>()));
            // Precise drawing's parent sits on HouseAnchor, in whose frame taps add points; in it the closing
            // suggestions: three points and their close buttons (tagged, named as the taps and biHeRoom tell them apart).
            AccurateDrawCreateGObj accurate = managers.GetComponent<AccurateDrawCreateGObj>();
            GameObject drawing = Part(anchor, "accurateDraw2DParent", null);
            Set(accurate, "accurateDraw2DParent", drawing);
            foreach (string[] closing in new[] { new[] { "biHePoint1", "biHeBtn", "biheBtn" }, new[] { "biHePoint11", "biHeBtn1", "biheBtn1" }, new[] { "biHePoint3", "biHeBtn3", "biheBtn3" } })
            {
                Set(accurate, closing[0], Child(drawing, closing[0], typeof(UIWidget)));
                GameObject button = Child(drawing, closing[2], typeof(UISprite), typeof(BoxCollider));
                button.tag = "biheBtn";
                button.SetActive(false);
                Set(accurate, closing[1], button);
            }
            // Precise drawing's wall: its line texture and click box, with the length label (Sprite_B) and the
            // marker at the open end of a room being drawn (Point).
            Set(managers.GetComponent<AccurateDrawCreateGObj>(), "LinePrefab", Engine.NewPrefab("Line", p =>
            {
                p.AddComponent<UITexture>();
                p.AddComponent<BoxCollider>();
                Child(Child(p, "Sprite_B", typeof(UISprite)), "Label", typeof(UILabel));
                Child(p, "Point", typeof(UISprite));
            }));
            // A floor: its mesh and the room's name and area labels.
            Set(draw, "floorPrefab", Engine.NewPrefab("Floor", p =>
            {
                p.AddComponent<MeshFilter>();
                p.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/RotateUVs"));
                p.AddComponent<MeshCollider>();
                // The area label comes first: its number decides whether the floor gets a click box.
                Child(p, "AreaLabel", typeof(UILabel));
                Child(p, "NameLabel", typeof(UILabel));
            }));
            // The measuring lines' parent on the plan, over the products, so that a click on a line reaches it.
            Set(draw, "biaoChi", Part(anchor, "biaoChi", null));
            draw.biaoChi.transform.localPosition = new Vector3(0f, 0f, -8f);
            // A measuring line: its sprite, its click box and its length label; a click on it opens the measure panel.
            Set(draw, "biaoChiPrefab", Engine.NewPrefab("BiaoChi", p =>
            {
                p.AddComponent<UISprite>();
                p.AddComponent<UIButtonMessage>().functionName = "ClickMeasurMent";
                p.AddComponent<BoxCollider>().size = new Vector3(1f, 20f, 1f);
                Child(p, "Label", typeof(UILabel));
            }));
        }

        // The 2D property panels' parts.
        static void Panels2D(GameObject manager)
        {
            // The wall panel's thickness slider spans the thicknesses (mm) that its box accepts.
            Slider thickness = Part(manager.transform.Find("Click2dWallpanel").gameObject, "thicknessSlider", typeof(Slider)).GetComponent<Slider>();
            thickness.minValue = 10f;
            thickness.maxValue = 1000f;
            Set(Panel(manager, "Click2dWallpanel"), "thicknessSlider", thickness);
        }
    }
}
