/*
 * Draws and removes the dashed suggestion lines and close buttons offered for closing an open wall
 * path, and turns a chosen suggestion into real walls. Creation stores the generated object names
 * on each ClosePathDto. Clearing and repainting find those objects by name under
 * ClosingButton2DParent and destroy them. CreateClosingElectPath adds one or two walls to the
 * layout solution, rebuilds rooms and walls, can record an undo step, and resets the last drawn
 * point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 更多的绘图建议闭合的提示点创建图片
/// </summary>
public class CustomDrawCreateObj : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake, so it is null until then.
    /// </summary>
    [HideInInspector]
    public static CustomDrawCreateObj instance;
    [SerializeField]
    private GameObject LinePreab;//创建一个线条的预设体
    [SerializeField]
    private GameObject ClosingButton;//创建一个墙体建议的闭合按钮
    public GameObject ClosingButton2DParent;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// With a suggestion point, two lines are drawn (current to suggestion, then suggestion to
    /// close) and the button sits midway between suggestion and close. Without one, a single line
    /// joins current and close, and the button sits at their midpoint. For example, suggestion
    /// (0,100) and close (100,100) put the button at (50,100). An empty list creates nothing and
    /// skips the rescale.
    /// </summary>
    public void createSuggestionClisingPoints(List<ClosePathDto> SuggestionClosingPoints) {
        if (SuggestionClosingPoints.Count > 0)
        {
            foreach (ClosePathDto item in SuggestionClosingPoints)
            {
                if (item.haveSuggestion) //如果有建议闭合点就要闭合两条线
                {
                    item.wall1GUID = createClosingLine(new Vector2((float)item.curPoint.x, (float)item.curPoint.y), item.suggestionPoint);
                    item.wall2GUID =  createClosingLine(item.suggestionPoint, new Vector2((float)item.closePoint.x, (float)item.closePoint.y));
                    Vector2 closeBtnPos = new Vector2(((float)item.closePoint.x + item.suggestionPoint.x) / 2, ((float)item.closePoint.y + item.suggestionPoint.y) / 2);

                    item.closeBtnGUID = CreateClosingBtn(closeBtnPos);
                }
                else //上方不存在suggestionClosingPoints那么左侧闭合按钮坐标为点击的坐标和闭合坐标中点的坐标
                {
                    Vector2 closeBtnPos = new Vector2(((float)item.closePoint.x + (float)item.curPoint.x) / 2, ((float)item.closePoint.y + (float)item.curPoint.y) / 2);
                    item.wall1GUID = createClosingLine(new Vector2((float)item.curPoint.x, (float)item.curPoint.y), new Vector2((float)item.closePoint.x, (float)item.closePoint.y));
                    item.closeBtnGUID = CreateClosingBtn(closeBtnPos);

                }

            }
            // Button scales are adjusted once, after all buttons exist.
            DrawRoomScript.drawRoomScript.setBiHeBtnScale();
        }
    }

    /// <summary>
    /// 创建一个搜索墙体和闭合的线条
    /// </summary>
    /// <param name="sV2"></param>
    /// <param name="eV2"></param>
    private string createClosingLine(Vector2 sV2, Vector2 eV2) {
        // The line starts at sV2 and its widget width is the segment distance, so after rotation
        // it spans the segment.
        GameObject CreateWallTxt = NGUITools.AddChild(ClosingButton2DParent, LinePreab);
        CreateWallTxt.transform.localPosition = new Vector3(sV2.x, sV2.y, PlatformDefaultValue.wallZNum);
        float distance = Vector2.Distance(sV2, eV2);
        // The UV rect repeats the texture once every 5 units; a distance of 123 gives 24 repeats.
        int dashCount = (int)distance / 5;
        CreateWallTxt.GetComponent<UITexture>().uvRect = new Rect(0f, 0f, (float)dashCount, 1);
        CreateWallTxt.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distance;
        float curAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(sV2, eV2);
        CreateWallTxt.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, curAngle + 180f));
        // A fresh GUID as the name lets the caller store it and later find this object by name.
        CreateWallTxt.name = Guid.NewGuid().ToString();
        CreateWallTxt.tag = "ClosingLine";
        return CreateWallTxt.name;
    }

    /// <summary>
    /// 创建一个闭合按钮
    /// </summary>
    /// <param name="_btnPos">按钮的坐标</param>
    private string CreateClosingBtn(Vector2 _btnPos) {
        GameObject closeBtn = NGUITools.AddChild(ClosingButton2DParent, ClosingButton);
        // The button sits one unit lower in z than the lines, at wallZNum minus 1.
        closeBtn.transform.localPosition = new Vector3(_btnPos.x, _btnPos.y, PlatformDefaultValue.wallZNum-1);
        closeBtn.name = Guid.NewGuid().ToString();
        closeBtn.tag = "ClosingBtn";
        // For English, the sprite switches to the English variant; other languages keep the
        // prefab's sprite.
        if (CSencesController.curLanguageStr.ToLower() == "en") {
            closeBtn.GetComponent<UISprite>().spriteName = "闭合_EN";
        }
        closeBtn.transform.localScale = new Vector3(1, 1, 1);
        closeBtn.GetComponent<BoxCollider>().size = new Vector3((float)PlatformDefaultValue.closeBtnBoxWidth, (float)PlatformDefaultValue.closeBtnBoxHeight, 30f);
        closeBtn.GetComponent<UISprite>().GetComponent<UIWidget>().width = PlatformDefaultValue.closeBtnWidth;
        closeBtn.GetComponent<UISprite>().GetComponent<UIWidget>().height = PlatformDefaultValue.closeBtnHeight;
        return closeBtn.name;
    }

    /// <summary>
    /// 清除当前SuggestionClosingPoints视图及数据
    /// </summary>
    /// <param name="SuggestionClosingPoints"></param>
    public void clearSuggestionClosingPoints(List<ClosePathDto> SuggestionClosingPoints) {

        // Each item's lines and button are destroyed and its points nulled, then the caller's list
        // itself is emptied.
        foreach(ClosePathDto item in SuggestionClosingPoints)
        {
            if (item.wall1GUID != null)
            {
                GameObject.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, item.wall1GUID));
            }
            if (item.wall2GUID != null)
            {
                GameObject.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, item.wall2GUID));
            }
            if (item.closeBtnGUID != null)
            {
                GameObject.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, item.closeBtnGUID));
            }
            item.closePoint = null;
            item.curPoint = null;
        }
        SuggestionClosingPoints.Clear();
    }


    /// <summary>
    /// Unlike clearing, this keeps the items and their points and redraws them, and the stored
    /// names are reassigned for whatever is recreated.
    /// </summary>
    public void repaintSuggestionClosingPath(List<ClosePathDto> SuggestionClosingPoints) {
        foreach (ClosePathDto item in SuggestionClosingPoints)
        {
            if (item.wall1GUID != null)
            {
                GameObject.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, item.wall1GUID));
            }
            if (item.wall2GUID != null)
            {
                GameObject.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, item.wall2GUID));
            }
            if (item.closeBtnGUID != null)
            {
                GameObject.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, item.closeBtnGUID));
            }

        }
        createSuggestionClisingPoints(SuggestionClosingPoints);
    }

    /// <summary>
    /// 创建一个建议构建出来的墙体
    /// </summary>
    /// <param name="_createPathDto">捕捉点与连接点参数</param>
    /// <param name="isInsertUndoAndRedo">是否插入</param>
    public void CreateClosingElectPath(ClosePathDto _createPathDto, bool isInsertUndoAndRedo) {
        // Holds the last drawn point's GUID, if there is one, for the undo record.
        string firstPointGUID = null;
        //创建一个闭合建议墙体的时候，第一个点如果有数据，第一个点要被挑战了样式
        if (DORBERIX.DrawRoom.lastPoint != null)
        {
            firstPointGUID = DORBERIX.DrawRoom.lastPoint.GUID;
        }
        //把创建操作之前的数据进行保存做撤销和前进操作用
        var _jsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;

        //保存进来的墙体
        List<RoomWallDto> _roomWallDtos = new List<RoomWallDto>();

        // Only the suggestion point is added to the point list here; the walls reference all three
        // points.
        AthenaPoint curPoint = new AthenaPoint(_createPathDto.curPoint);
        AthenaPoint closePoint = new AthenaPoint(_createPathDto.closePoint);
        AthenaPoint sugPoint = null;
        if (_createPathDto.haveSuggestion)
        {
            sugPoint = new AthenaPoint(_createPathDto.suggestionPoint);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(sugPoint);
            AthenaWall athenaWall1 = AthenaWall.CreateWall(curPoint, sugPoint, null, null);
            AthenaWall athenaWall2 = AthenaWall.CreateWall(sugPoint, closePoint, null, null);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(athenaWall1);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(athenaWall2);
        }
        else
        {
            AthenaWall athenaWall = AthenaWall.CreateWall(curPoint, closePoint, null, null);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(athenaWall);
        }

        // On mobile, an origin point selected while drawing is deselected and cleared before the
        // rebuild.
        if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (DrawRoomScript.drawRoomScript.isDrawRoom && DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
            {
                DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
                DrawRoomScript.drawRoomScript.gaOrigenPoint = null;
            }
        }
        //2、创建完毕以后把修改完以后的房间数据创建成新的房间
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);

        // Walls are reloaded after the rooms are rebuilt from the layout, so the view shows the
        // added walls.
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        //需要插入到撤销重做操作中去
        if (isInsertUndoAndRedo)
        {
            // The JSON captured before any walls were added serves as the undo snapshot.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.BiHeRoom, null, null, _jsonStr, firstPointGUID);
        }

        //手动创建一个画闭合墙体的时候 需要把，当前的lastpoint点重置了

        DrawRoomScript.drawRoomScript._lastPoint = null;
        // Both last-point references are reset so the next tap starts a new path.
        DORBERIX.DrawRoom.ClearLastPoint();
    }

}
