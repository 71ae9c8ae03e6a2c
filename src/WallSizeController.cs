/*
 * A lazily created singleton that tracks which wall-length label is being edited. InitLabelCompent
 * deselects the previous label, then highlights the new one, capturing its text and rotation.
 * ExternalWallSize writes a typed value into it, and WallInputFiledSubmit applies that value to
 * the wall through WallCenterLineDrawScript. UnSelect drops the selection. oldValue and oldQua are
 * the shared state: they are captured on select and restored on deselect. oldValue is also
 * overwritten on submit, so a later deselect keeps the new length.
 */
using System;
using UnityEngine;

public class WallSizeController
{
    private static WallSizeController instance;
    private bool selectState = false;

    [HideInInspector]
    public Int32 changePointWallMaxNum;


    public static WallSizeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WallSizeController();
            }

            return instance;
        }
    }

    /// <summary>
    /// Private, so the only instance comes from Instance.
    /// </summary>
    private WallSizeController() { }

    public bool SelectState
    {
        get
        {
            return this.selectState;
        }
    }

    public UILabel myLabel { get; set; }

    /// <summary>
    /// Text the label had when selected, or the last submitted value; deselecting writes it back.
    /// </summary>
    private string oldValue { get; set; }

    /// <summary>
    /// Rotation captured on select, restored on deselect and after submit.
    /// </summary>
    private Quaternion oldQua { get; set; }


    public void ExternalWallSize(string value)
    {
        if (this.myLabel != null)
        {
            this.myLabel.text = value;

            WallInputFiledSubmit();
        }
    }

    /// <summary>
    /// true highlights the label and starts editing; false restores the captured text, rotation and
    /// default colours.
    /// </summary>
    private void WallLabelSelect(UILabel label, bool value, bool isDrawRoomSelectWall, bool openInputNumberPanel = true)
    {
        var texture = label.GetComponentInChildren<UITexture>();

        if (value)
        {
            this.selectState = value;


            this.oldValue = label.text;
            this.oldQua = label.gameObject.transform.localRotation;

            label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;

            GameObject bgObj = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
            if (bgObj != null)
            {
                bgObj.transform.localScale = new Vector3(1, 1, 1);

                // The background width follows the character count, e.g. "350" gets 3 ×
                // wallLabelwidth.
                bgObj.GetComponent<UIWidget>().width = label.text.Length * PlatformDefaultValue.wallLabelwidth;
                bgObj.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
            }

            if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                float eulerAngles = label.gameObject.transform.parent.localEulerAngles.z;
                // localEulerAngles is in 0..360, so values above 91 become negative: 270 gives -90
                // and the label is set to 90, cancelling the parent's turn. 180 gives -180, fails
                // the test and is left alone.
                eulerAngles = eulerAngles > 91f ? eulerAngles - 360f : eulerAngles;
                if (Mathf.Abs(eulerAngles) - 90f < 0.1f)
                {
                    label.gameObject.transform.localEulerAngles = new Vector3(0, 0, -eulerAngles);
                }
            }
            else
            {
                // On other platforms, a selection made while drawing the room changes only the
                // font, not the rotation.
                if (isDrawRoomSelectWall)
                {
                    label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                }
                else
                {
                    float eulerAngles = label.gameObject.transform.parent.localEulerAngles.z;
                    eulerAngles = eulerAngles > 91f ? eulerAngles - 360f : eulerAngles;
                    if (Mathf.Abs(eulerAngles) - 90f < 0.1f)
                    {
                        label.gameObject.transform.localEulerAngles = new Vector3(0, 0, -eulerAngles);
                    }
                }

            }


            texture.color = new Color(1, 1, 1, 1);
            label.transform.tag = "ChangeWallLabel";
            // The z of -30 and depths 19 over 18 keep the text drawn above its own background.
            label.transform.localPosition = new Vector3(0, 0, -30);

            label.depth = 19;
            texture.depth = 18;

            label.GetComponent<BoxCollider>().enabled = true;

            ZFTools._UserSetWallSize(label.text, openInputNumberPanel: openInputNumberPanel);

            CUserInterface.fnExternalWallSize(label.text);

            label.color = ShareMethods.shareMethods.BrandGreen; // BrandGreen
        }
        else
        {
            this.selectState = value;

            // Deselect closes the input panel only when it is not in change-wall mode; UnSelect
            // closes it only when it is.
            if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf)
            {
                if (!InputNumberPanel.Instance.IsChangeWall)
                {
                    InputNumberPanel.Instance.Close(false);
                }
            }

            texture.color = new Color(0, 0, 0, 0);
            label.gameObject.transform.localRotation = this.oldQua;
            // Unsubmitted edits are discarded by restoring the captured or last submitted text.
            label.text = this.oldValue;
            label.color = PlatformDefaultValue.wallLabelDefaultFontColor;
            label.fontSize = PlatformDefaultValue.wallLabelFontSize;
        }
    }

    private void WallInputFiledSubmit()
    {
        if (this != null && this.myLabel != null)
        {
            int newSize;
            // Non-numeric text is ignored entirely.
            if (Int32.TryParse(this.myLabel.text, out newSize))
            {
                int oldSize;
                var myLabel = this.myLabel;

                var newText = this.myLabel.text;
                var labelTransform = myLabel.gameObject.transform;


                // If the previous value is not numeric, old equals new: oldValue "" with "350"
                // calls changeWallSize(350, 350).
                if (!int.TryParse(this.oldValue, out oldSize))
                    oldSize = int.Parse(newText);


                var texture = labelTransform.GetComponentInChildren<UITexture>();


                // Updated first so a later deselect restores the new length rather than the old
                // one.
                this.oldValue = newText;

                myLabel.gameObject.transform.localRotation = this.oldQua;
                WallCenterLineDrawScript.current.changeWallSize(int.Parse(newText),
                        oldSize);
                    WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

                    myLabel.color = Color.black;


                if (texture != null)
                {
                    if (texture.color == Color.white)
                    {
                        texture.color = new Color(0, 0, 0, 1);
                    }

                    // The width is at least three characters: "80" uses 3 × wallLabelwidth, "1200"
                    // uses 4.
                    texture.width = ((newText.Length > 2 ? newText.Length : 3) * PlatformDefaultValue.wallLabelwidth);
                }

                myLabel.GetComponent<BoxCollider>().enabled = true;

            }
        }
    }

    /// <summary>
    ///    mLine上绑定脚本，获取component 
    /// </summary>
    /// <param name="label"></param>
    public void InitLabelCompent(UILabel label, bool isDrawRoomSelectWall, int num = 0, bool openInputNumberPanel = true)
    {
        // Stored here but not read elsewhere in this class.
        this.changePointWallMaxNum = num;

        if (this.myLabel != null)
        {
            // The previous label is deselected first so its saved text and rotation are restored
            // before the new selection overwrites them.
            this.WallLabelSelect(this.myLabel, false, isDrawRoomSelectWall, openInputNumberPanel);
            if (isDrawRoomSelectWall)
            {
                // 0 gives a transparent white background, 1 an opaque black one.
                Instance.SetUITextureColor(this.myLabel, 0);
            }
            else
            {
                Instance.SetUITextureColor(this.myLabel, 1);

            }
        }


        this.myLabel = label;

        // Reset, then set only when the label text parses as a long.
        this.currentValue = 0;

        if (!string.IsNullOrEmpty(this.myLabel.text))
        {
            long parsedValue = 0;
            if (long.TryParse(this.myLabel.text, out parsedValue))
            {
                this.currentValue = parsedValue;
            }
        }


        this.WallLabelSelect(this.myLabel, true, isDrawRoomSelectWall, openInputNumberPanel);
    }
    /// <summary>
    /// 强制反选
    /// </summary>
    public bool UnSelect
    {
        set
        {
            if (this.myLabel != null)
            {
                if (!value)
                {

                    // false deselects and restores the label; true just forgets it without
                    // restoring.
                    this.WallLabelSelect(this.myLabel, false, false, false);
                }
                this.myLabel = null;
            }


            if (null != InputNumberPanel.Instance)
            {
                if (InputNumberPanel.Instance.gameObject.activeSelf)
                {
                    if (InputNumberPanel.Instance.IsChangeWall)
                    {
                        InputNumberPanel.Instance.Close(false);
                    }
                }
            }
        }
    }

    private long currentValue = 0;
    public void SetUITextureColor(UILabel label, int a)
    {
        UITexture texture = label.GetComponentInChildren<UITexture>();


        // a doubles as the alpha; any value other than 0 or 1 leaves the colour unchanged.
        switch (a)
        {
            case 0:
                texture.color = new Color(1, 1, 1, a);
                break;
            case 1:
                texture.color = new Color(0, 0, 0, a);
                break;
        }
    }
}
