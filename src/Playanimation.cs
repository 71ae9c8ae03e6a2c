/*
 * Cycles the UISprite on Point through sprite names "1" to "4", advancing one frame every second
 * fixed update, so the loop repeats every eight fixed updates.
 */
using UnityEngine;

public class Playanimation : MonoBehaviour
{

    public GameObject Point;
    private int frameNumber = 1;
    private int number = 1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        number = number + 1;
        if (number == 3)
        {
            changeSprite();
            number = 1;
        }
    }

    private void changeSprite()
    {
        string currentS = frameNumber.ToString();
        Point.GetComponent<UISprite>().spriteName = currentS;
        frameNumber++;
        if (frameNumber == 5)
        {
            frameNumber = 1;
        }
    }
}
