/*
 * Shows a pooled drop-down list of strings. AddOptions fills reused item objects made from the
 * prefab, shows one per value and sets the list height. Clicking an item passes its string to the
 * registered callback and then closes the list. Item objects are created only when the pool is too
 * small and are never destroyed. Each item's GameObject name holds its index, which Click uses to
 * look up the string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DropDownTemplate : MonoBehaviour
{

    public Transform parent;
    public GameObject prefab;
    public RectTransform rect;
    /// <summary>
    /// The value 46 is only a default. Start replaces it with the cell height of the parent's
    /// GridLayoutGroup.
    /// </summary>
    public float itemHeight = 46;
    public Vector2 Spacing = new Vector2(0, 0);

    private List<string> templateValue = new List<string>();
    public List<string> TemplateValue { get { return templateValue; } }

    /// <summary>
    /// The pool only grows. It holds as many items as the largest list shown so far.
    /// </summary>
    List<DropItemTemplate> items;
    #region MyRegion
    class DropItemTemplate
    {
        public GameObject item;
        public Text contextText;
    }
    #endregion

    /// <summary>
    /// Close clears the callback, so each AddOptions call delivers at most one click.
    /// </summary>
    Action<string> pointCallBack;
    // Use this for initialization
    void Start()
    {
        prefab.SetActive(false);
        // The parent must carry a GridLayoutGroup, or GetComponent returns null and this line
        // throws.
        itemHeight = parent.GetComponent<GridLayoutGroup>().cellSize.y;

    }

    void OnEnable()
    {
        //目的是每次打开先初始化大小为0条件，
        //因为FileDropDownPanel.OpenFilePanel里面涉及到Close()方法，详情请看该方法
        rect.sizeDelta = new Vector2(0, 0);
    }

    public void AddOptions(List<string> values, Action<string> CallBack)
    {

        //为了防止 多次打开下拉列表，所以先关闭列表
        Close();
        // This keeps a copy of the caller's list, so Close() empties only this component's
        // list.
        templateValue = new List<string>(values);

        // Activating the object runs OnEnable, which sets the height to 0. The real height is set
        // at the end of this method.
        base.gameObject.SetActive(true);

        //注册点击回调
        pointCallBack = CallBack;

        //创建对象且初始化dropdown
        float size;

        // CreateGame returns false when no prefab is set. No items are shown then, but the height
        // is still computed from the value count.
        if (CreateGame(values.Count))
        {
            //初始化文本
            for (int i = 0; i < values.Count; i++)
            {
                items[i].item.SetActive(true);
                items[i].item.transform.localScale = Vector3.one;
                items[i].contextText.text = values[i];
            }
        }

        //设置列表大小
        size = values.Count * itemHeight;

        //控制显示 的 个数
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.Android:
            case MyDeviceType.iPad:
                //当大于5个的时候，设置成5个
                if (size >= itemHeight * 5)
                    size = itemHeight * 5 > 150 ? 150 : itemHeight * 5;
                break;
            case MyDeviceType.Windows:
            case MyDeviceType.Default:
                // On desktop the cap is ten rows. With itemHeight 46, 12 values give 552, which is
                // cut to 460.
                if (size >= itemHeight * 10)
                {
                    size = itemHeight * 10;
                }
                break;
        }

        // An x of 0 in sizeDelta keeps the width set by the anchors. Only the height changes.
        rect.sizeDelta = new Vector2(0, size);
    }

    /// <summary>
    /// 创建对象 当个数不足就动态创建 减少场景物体
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreateGame(int count)
    {
        if (prefab == null)
        {
            return false;
        }

        //创建泛型
        if (items == null) items = new List<DropItemTemplate>();
        // Only the missing items are created. With 3 pooled items and a count of 5, the new
        // objects are named "3" and "4".
        for (int i = items.Count; i < count; i++)
        {
            GameObject go = Instantiate(prefab);

            go.name = i + "";
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.SetParent(parent);

            //添加回调事件
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The lambda captures this item's own GameObject, so a click reports the row it
                // belongs to.
                Click(go);
            });
            var a = new DropItemTemplate();
            a.item = go;
            a.contextText = go.transform.GetComponentInChildren<Text>();
            items.Add(a);
        }

        //关闭所有对象的显示  把对象以Tabel的形式进行放置  因为要显示的个数物体是根据template 大小赋值的 赋值完成后的物体 设置setActive为true;
        for (int i = 0; i < items.Count; i++)
        {
            // Every item is hidden, including extras left from a longer earlier list. AddOptions
            // then turns on only the first count items.
            items[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// 点击之后进行html的赋值回调
    /// </summary>
    /// <param name="go"></param>
    void Click(GameObject go)
    {
        // The index comes from the object name set in CreateGame. The callback reads the string
        // before Close clears the list.
        int index = int.Parse(go.name);
        if (templateValue != null && templateValue.Count > 0 && pointCallBack != null)
        {
            pointCallBack(TemplateValue[index]);
        }
        Close();
    }

    public void Close()
    {
        // 当设置了池子之后不需要销毁 直接移动到 池子里面
        if (items != null && items.Count > 0)
        {
            for (int i = 1; i < items.Count; i++)
            {
                if (items[i] != null && items[i].item != null)
                {
                    items[i].item.SetActive(false);
                }
            }
        }
        templateValue.Clear();
        // Clearing the callback here means a click that arrives after closing does nothing.
        pointCallBack = null;
        gameObject.SetActive(false);
    }
}
