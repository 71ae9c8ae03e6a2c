using UnityEngine;

public class Playanimation : MonoBehaviour
{

    public GameObject Point;
    private int num = 1;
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
        string currentS = num.ToString();
        Point.GetComponent<UISprite>().spriteName = currentS;
        num++;
        // Sprite names cycle through "1", "2", "3", "4".
        if (num == 5)
        {
            num = 1;
        }
    }
}
