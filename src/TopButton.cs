/*
 * Extension method that sets a button's Image sprite, loaded from a Resources path; a missing
 * sprite loads as null.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TopButton
{
    public static void setImg(this Button button, string imagePath)
    {
        button.GetComponent<Image>().sprite = LoadSprite(imagePath);
    }

    static Sprite LoadSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
