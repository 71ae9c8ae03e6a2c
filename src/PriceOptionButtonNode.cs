/*
 * A selectable price option button. A click passes its own GameObject to CallBack, and SelectState
 * shows or hides the child named Image as a selection mask. Children are looked up lazily on first
 * use: the Text child for the title and the first child for ContentImage. The option data and
 * image URL are only stored here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PriceOptionButtonNode : MonoBehaviour
{
    public Action<GameObject> CallBack;

    Button button;
    public ServiceResponseProductPriceOptionDetailData priceOptionDetailData { get; set; }

    GameObject mask;
    GameObject Mask
    {
        get
        {
            if (mask == null)
            {
                // Find returns null when no direct child is named Image, and reading gameObject
                // from that null result throws.
                mask = transform.Find("Image").gameObject;
            }
            return mask;
        }
    }

    Text contextText;
    Text ContentText
    {
        get
        {
            if (contextText == null)
            {
                contextText = transform.Find("Text").GetComponent<Text>();
            }
            return contextText;
        }
    }

    bool selectState = false;
    public bool SelectState
    {
        get { return selectState; }

        set
        {
            Mask.SetActive(value);
            selectState = value;
        }
    }

    Image contentImage;
    public Image ContentImage
    {
        get
        {
            if (contentImage == null)
            {
                contentImage = transform.GetChild(0).GetComponent<Image>();
            }
            return contentImage;
        }
    }

    public string ContextTitle
    {
        get { return ContentText.text; }
        set { ContentText.text = value; }
    }

    string contextImageURL;
    public string ContextImageURL
    {
        get { return contextImageURL; }
        set { contextImageURL = value; }
    }

    private void Start()
    {
        button = GetComponent<Button>();
        // The listener is added once in Start, but CallBack is read at click time, so it can be
        // assigned or replaced later.
        button.onClick.AddListener(() =>
        {

            if (CallBack != null)
                CallBack(gameObject);
        });
    }
}
