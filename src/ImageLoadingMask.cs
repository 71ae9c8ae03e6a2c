/*
 * Loops a frame animation on the attached Image, and clears and re-enables a RawImage on the
 * parent; the sprite array needs at least one entry.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageLoadingMask : MonoBehaviour
{
	public float animSpeed = 10f;

	public Sprite[] sprite;

	private Image tipImage;
	private int spriteLength;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		tipImage = transform.GetComponent<Image>();
		spriteLength = sprite.Length;
		tipImage.sprite = sprite[0];
	}

	private void FixedUpdate()
	{
		// For example, time 2.35 at speed 10 with 8 sprites gives 23 % 8 = 7.
		int index = (int)(Time.time * animSpeed) % spriteLength;
		tipImage.sprite = sprite[index];
	}

	private void OnEnable()
	{

        Init();
		
		transform.parent.GetComponent<RawImage>().texture = null;
	}

	private void OnDisable()
	{
		transform.parent.GetComponent<RawImage>().enabled = true;
	}
}
