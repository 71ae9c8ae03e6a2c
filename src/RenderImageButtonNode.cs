/*
 * Clickable image entry. Start caches its own GameObject in item and forwards clicks to CallBack
 * with this node's index, so the owner must set index and CallBack before any click.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class RenderImageButtonNode : MonoBehaviour
{

    public Action<int> CallBack;
    public Action<int, bool> SelectCallBack;
    public int index = 0;
    public GameObject item;
    public Image ImageShow;
    public GameObject Loading;
    public Button button;
    public Text timerText;
    public Text nameText;
    public Sprite defautSprite;
    public Sprite selectSprite;
    public GameObject panoalert;
    void Start()
    {
        item = transform.gameObject;
        button.onClick.AddListener(() =>
        {
            if (CallBack != null)
            {
                CallBack(index);
            }
        });
    }
}
