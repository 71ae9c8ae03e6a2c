/*
 * Drives one solution list tile: its button reports the tile's index through CallBack, and State
 * swaps the selection sprite. The owner sets index and CallBack; Start adds the click listener and
 * points item at this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SolutionButtonNode : MonoBehaviour
{
    public Action<int> CallBack;
    public Action<int, bool> SelectCallBack;
    public int index;
    public GameObject item;
    public Image ImageShow;
    public GameObject Loading;
    public Button button;
    private bool state;

    public Image selectImage;
    public Text timerText;
    public Text nameText;
    public Text rangeText;

    public Sprite defautSprite;
    public Sprite selectSprite;
    public GameObject TimeRemaingObj;
    public Text TimeRemaingText;

    public bool State
    {
        get
        {
            return state;
        }
        private set
        {
            // The sprite changes only when the value actually changes.
            if (this.state == value)
            {
                return;
            }
            state = value;
            
            if (value == false)
            {
                selectImage.sprite = defautSprite;
            }
            else
            {
                selectImage.sprite = selectSprite;
            }

        }
    }

    /// <summary>
    /// Shows or hides the selection image and resets the state to unselected.
    /// </summary>
    public void SelectImageState(bool isVisible)
    {
        selectImage.gameObject.SetActive(isVisible);
        State = false;
    }

    // Use this for initialization
    void Start()
    {
        // Overwrites any item set in the inspector.
        item = this.transform.gameObject;
        button.onClick.AddListener(delegate ()
        {
            if(CallBack != null)
            {
                CallBack(index);
            }
        });
    }


}
