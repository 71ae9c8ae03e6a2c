using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Info tip of a product card: while the pointer is on it, the large preview (ShowObject, with a
/// BigShowEnterOrExit) opens with the product's image and its texts.
/// </summary>
public class MouseEnterOrExit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject ShowObject;
    public string imageUrl;

    private string productName;
    private string price;
    private string price2;
    private string size;
    private string material;

    public void SetObj(string id, string name, string price, string price2, string size, string material)
    {
        productName = name;
        this.price = price;
        this.price2 = price2;
        this.size = size;
        this.material = material;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        BigShowEnterOrExit bigShow = ShowObject.GetComponent<BigShowEnterOrExit>();
        bigShow.EnterInTip = true;
        ShowObject.SetActive(true);
        setText("Name", productName);
        setText("Price", price);
        setText("Price2", price2);
        setText("Size", size);
        setText("Material", material);
        if (!string.IsNullOrEmpty(imageUrl) && bigShow.image != null)
        {
            if (bigShow.Loading != null) bigShow.Loading.SetActive(true);
            bigShow.StartCoroutine(loadImage(bigShow, imageUrl));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ShowObject.GetComponent<BigShowEnterOrExit>().EnterInTip = false;
    }

    /// <summary>
    /// Closes the preview after its delay unless the pointer is on it or on the tip again.
    /// </summary>
    public IEnumerator waitClose()
    {
        BigShowEnterOrExit bigShow = ShowObject.GetComponent<BigShowEnterOrExit>();
        bigShow.EnterInTip = false;
        yield return bigShow.waitClose();
    }

    private void setText(string childName, string value)
    {
        Transform child = ShowObject.transform.Find(childName);
        if (child != null && child.GetComponent<Text>() != null)
        {
            child.GetComponent<Text>().text = value;
        }
    }

    // The image is shown only if the preview still belongs to this tip's product.
    private IEnumerator loadImage(BigShowEnterOrExit bigShow, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (bigShow.Loading != null) bigShow.Loading.SetActive(false);
        if (string.IsNullOrEmpty(www.error) && url == imageUrl && bigShow.EnterInTip)
        {
            Texture2D texture = www.texture;
            bigShow.image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
