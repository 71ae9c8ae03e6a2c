/*
 * Styles one left-menu entry through two independent boolean properties. selectState turns the
 * Image1 child and the label white and shows image when true; when false it turns them to the
 * green and gray colors and hides image. Level colors SelectMask, image and BtnText. Each setter
 * repaints before storing the value, so assigning the current value again reapplies the colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftMenuCtor : MonoBehaviour
{
    public Sprite spriteYes;
    public Sprite spriteNo;
    public Image image;

    private bool state;
    public bool selectState
    {
        set
        {
            if (value)
            {
                // Requires a direct child named "Image1" with an Image; otherwise the lookup fails
                // on every assignment.
                transform.Find("Image1").GetComponent<Image>().color = Color.white;
                GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
                image.gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Image1").GetComponent<Image>().color = PCController.textGreenColor;
                GetComponentInChildren<Text>().color = TextColor;
                image.gameObject.SetActive(false);
            }
            state = value;
        }
        get
        {
            return state;
        }
    }

    public Text BtnText;
    public ClientMeunData data;

    public Image SelectMask;

    Color TextColor = new Color(78f / 255f, 78f / 255f, 78f / 255f);
    Color BtnColor = new Color(78f / 255f, 78f / 255f, 78f / 255f, 135f / 255f);
    Color greenColor = new Color(89f / 255f, 163f / 255f, 72f / 255f, 187f / 255f);

    bool level;
    public bool Level
    {
        get
        {
            return level;
        }
        set
        {
            if (value)
            {
                SelectMask.color = greenColor;

                image.color = Color.white;
                BtnText.color = Color.white;

            }
            else
            {
                SelectMask.color = Color.white;
                // When not at this level, image is dimmed with the translucent gray BtnColor
                // rather than hidden.
                image.color = BtnColor;
                BtnText.color = TextColor;
            }
            level = value;
        }
    }

    public void Close()
    {
    }
}
