/*
 * A vertical scroll picker. Init clones the first child as a row template, shows one row per
 * string and places the panel so row 0 sits at the reference point. While the pointer is down,
 * Update moves the panel by the mouse's vertical delta and clamps it at both ends. On release the
 * position is rounded to the nearest row, snapped, stored in Value and reported through CallBack.
 * A row's position is y = Value * itemHeight - MinPos, where MinPos is half the height of all
 * active rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// 实现简单的下拉列表选择器
/// </summary>
public class ProvicialSelector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 单个item的高度
    /// </summary>
    [Header("单个item的高度")]
    public float itemHeight = 30;

    /// <summary>
    /// 当前选择项值
    /// </summary>
    public int Value { get; private set; }

    /// <summary>
    /// 子节点数量
    /// </summary>
    public int ChildCount
    {
        get
        {
            int temp = 0;
            // Counts active children only, so the hidden template and rows left over from a longer
            // earlier list add no height.
            if (currentRect != null && currentRect.childCount > 0)
            {
                for (int i = 0; i < currentRect.childCount; i++)
                {
                    if (currentRect.GetChild(i).gameObject.activeSelf)
                        temp++;
                }
            }
            return temp;
        }
    }
    /// <summary>
    /// 面板高度
    /// </summary>
    private float CurrentRectHeight
    {
        get { return ChildCount * itemHeight; }
    }
    /// <summary>
    /// 面板坐标
    /// </summary>
    public Vector3 CurrentRectLoacalPos
    {
        get { return currentRect == null ? Vector3.zero : currentRect.transform.localPosition; }
        private set
        {
            if (currentRect != null)
                currentRect.transform.localPosition = value;
        }
    }
    /// <summary>
    /// 最小坐标
    /// </summary>
    private float MinPos
    {
        // Half the total row height; e.g. 5 rows of 30 give 75, so row 0 rests at y = -75.
        get { return CurrentRectHeight / 2; }
    }

    /// <summary>
    /// 最大坐标
    /// </summary>
    private float MaxPos
    {
        // Equals the snapped position of the last row, since (n-1)*h - n*h/2 = n*h/2 - h; with 5
        // rows of 30 that is 45, the upper drag limit.
        get { return MinPos - itemHeight; }
    }

    /// <summary>
    /// 获取指定索引的文本
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string this[int index]
    {
        // Indexes the node list, which can hold more rows than are active after a shorter Init.
        get { return node[index].text.text; }
    }

    /// <summary>
    /// 弹框关闭时执行
    /// </summary>
    public Action<string> CallBack;

    List<string> values = new List<string>();

    /// <summary>
    /// 使用前初始化
    /// </summary>
    /// <param name="temp"></param>
    public void Init(List<string> temp)
    {
        // The first child must be the row template; it is hidden so it never counts as a row, and
        // clones are appended after it, so it stays child 0 on later calls.
        currentRect = GetComponent<RectTransform>();
        prefab = currentRect.GetChild(0).gameObject;
        prefab.SetActive(false);
        Value = 0;
        // Create reuses rows from earlier calls and hides them all; the first temp.Count are then
        // shown with the new text.
        if (Create(temp.Count))
        {
            for (int i = 0; i < temp.Count; i++)
            {
                node[i].item.SetActive(true);
                node[i].text.text = temp[i];
            }
        }
        // Puts row 0 at the reference point, i.e. 0 * itemHeight - MinPos.
        currentRect.localPosition = new Vector3(currentRect.localPosition.x, -MinPos, 0);
        if (CallBack != null)
            CallBack(node[Value].text.text);
    }

    /// <summary>
    /// 设置当前索引
    /// </summary>
    /// <param name="name"></param>
    public void SetCurrentPos(string name)
    {

        // A null or empty name changes nothing and skips the callback; an unmatched name keeps the
        // previous Value but still repositions and calls CallBack.
        if (string.IsNullOrEmpty(name))
            return;

        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].text.text.Equals(name))
            {
                Value = i;
                break;
            }
        }

        // Snaps to the row: with 5 rows of 30 and Value 2, y is 60 - 75 = -15.
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);
        if (CallBack != null)
            CallBack(node[Value].text.text);
    }

    #region 私有变量
    private bool clickDown = false;
    private Vector3 originsMousePos;
    private float offset;
    private RectTransform currentRect;
    private List<ItemNode> node;
    private GameObject prefab;
    #endregion

    #region 创建GameObject
    private bool Create(int count)
    {
        if (prefab == null)
            return false;
        if (node == null)
            node = new List<ItemNode>();
        // Starts at the existing count, so only the missing clones are created, each named by its
        // index.
        for (int i = node.Count; i < count; i++)
        {

            GameObject item = Instantiate(prefab, currentRect);
            item.name = i.ToString();
            ItemNode t = new ItemNode();
            t.item = item;
            t.text = item.GetComponent<Text>();
            node.Add(t);

        }
        for (int i = 0; i < node.Count; i++)
        {

            node[i].item.SetActive(false);

        }
        return true;
    }



    /// <summary>
    /// item节点
    /// </summary>
    public class ItemNode
    {
        public GameObject item;
        public Text text;
    }
    #endregion

    #region UGUI事件
    public void OnPointerDown(PointerEventData eventData)
    {
        // Records the starting mouse position; Update consumes the deltas from here until pointer
        // up.
        originsMousePos = Input.mousePosition;
        clickDown = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        clickDown = false;
        Vector3 uilocalpos = currentRect.transform.localPosition;
        // Rounds to the nearest row: y = -20 with MinPos 75 and height 30 gives 55 / 30 ≈ 1.83, so
        // Value 2, snapped back to -15.
        Value = (int)Mathf.Round((uilocalpos.y + MinPos) / itemHeight);
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);
        if (CallBack != null)
            CallBack(node[Value].text.text);

    }
    /// <summary>
    /// 点击拖动
    /// </summary>
    private void Update()
    {
        if (clickDown)
        {
            //计算偏移差
            Vector3 moveValue = Input.mousePosition;
            // Uses the per-frame mouse delta and resets the origin every frame, so the panel
            // follows the pointer one-to-one on y.
            offset = moveValue.y - originsMousePos.y;
            originsMousePos = moveValue;
            CurrentRectLoacalPos = CurrentRectLoacalPos + new Vector3(0, offset, 0);
            float localpos = CurrentRectLoacalPos.y;
            // Past either end the panel is pinned: an upward move clamps to MaxPos, any other to
            // -MinPos.
            if (localpos > MaxPos || localpos < -MinPos)
            {

                localpos = offset > 0 ? MaxPos : -MinPos;
                CurrentRectLoacalPos = new Vector3(0, localpos, 0);

            }
        }
    }
    #endregion
}
