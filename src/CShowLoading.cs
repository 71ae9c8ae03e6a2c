/*
 * Plays a looping loading animation by stepping the renderer's main texture down a vertical strip
 * of frames once per second, switching to the English material first when the language is "en".
 */
using UnityEngine;

public class CShowLoading : MonoBehaviour {

    public int rowNum;// 行数
    public int lineNum;// 列数
    public float iconwidth;
    public float iconheight;

    public float texWidth;
    public float texHeight;

    public int tileNum = 6;

    [HideInInspector]
    public int achievementIndex = 1;
    private float uWidth;
    private float vHeight;
    void Start()
    {
        // These are UV fractions; an icon height of 64 on a 384 texture gives a vHeight of 1/6.
        uWidth = iconwidth / texWidth;
        vHeight = iconheight / texHeight;
        if (CSencesController.curLanguageStr.ToLower() == "en")
        {
            gameObject.GetComponent<Renderer>().material = ShareMethods.shareMethods.loading_ENMat;
        }
        // The first frame is drawn at once and then one frame each second.
        InvokeRepeating("AnimationTexture", 0, 1f);

    }

    void AnimationTexture()
    {
        if (achievementIndex > tileNum)
        {
            achievementIndex = 1;
        }
        // Frame 1 is the top row; each following frame moves down one row.
        int index_y = achievementIndex - 1;
        // With a vHeight of 1/6, frame 2 gives an offset of 1 - 2/6 ≈ 0.667.
        float offset_y = 1f - (index_y + 1) * vHeight;
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, offset_y));
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(uWidth, vHeight));

        achievementIndex++;
    }

}
