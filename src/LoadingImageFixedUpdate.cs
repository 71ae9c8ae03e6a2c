/*
 * Animates a loading tip while its Image is active by picking the sprite from elapsed time times
 * fps, modulo the sprite count. For example, 0.5 s at 30 fps over 10 sprites shows sprite 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingImageFixedUpdate : MonoBehaviour
{
    public Sprite[] sprite;
    public Image tipImage;
    public float fps = 30;
    private float time = 0;

    // Update is called once per frame
    private void Update()
    {
        if (tipImage.gameObject.activeSelf && sprite.Length!=0)
        {
            time += Time.deltaTime;

            int frame = ((int)(time * fps)) % sprite.Length;
            if (tipImage != null)
            {
                tipImage.sprite = sprite[frame];
            }
        }
    }
}
