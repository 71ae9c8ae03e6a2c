/*
 * Edits a tile product's size, offset and rotation, and its favourite flag. Open parses JsonValue,
 * split on '_', into the length, width and product-ID fields. Every edit is sent to CiZhuanGuiGe
 * as an underscore string led by an operation code: 0 for offset, 1 for size and 2 for rotation.
 * The text field holds the product ID, which the favourite logic reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class CiZhuanViewMessagePanel : UIBase
{
  public Button closeBtn;
  public Text text;
  public Button sureBtn;
  public DragRotationProduct dragRotation;
  public Toggle rotationTog;
  public Button upBtn;
  public Button downBtn;
  public Button leftBtn;
  public Button rightBtn;
  public InputField lengthInput;
  public InputField widthInput;
  public GameObject TitleText;
  public GameObject rotationPanel;
  public GameObject funPanel;

  public Button favroiteBtn;
  public UnityEngine.Sprite unFavrioutSprite;
  public UnityEngine.Sprite favrioutSprite;

  private const string exterion = "_3DProduct";

  private bool favrioutSate = false;

  /// <summary>
  /// Ignores unchanged values and an empty ID. The state is stored at once, but the icon changes
  /// only when the call reports success.
  /// </summary>
  public bool FavrioutState
  {
    get { return favrioutSate; }
    private set
    {
      if (value == favrioutSate)
      {
        return;
      }
      if (string.IsNullOrEmpty(text.text))
      {
        return;
      }
      ZFTools.SetFavrioutState(int.Parse(text.text), value, (n) =>
       {
         if (n)
         {
           if (ChangeFavrioutSprite != null)
           {
             ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
           }
         }
       }, 1);
      favrioutSate = value;
    }
  }

  private UnityEngine.UI.Image favSprtie;
  /// <summary>
  /// Looks up the favourite button's Image child once and caches it.
  /// </summary>
  public UnityEngine.UI.Image ChangeFavrioutSprite
  {
    get
    {
      if (favroiteBtn == null)
      {
        return null;
      }
      if (favSprtie == null)
      {
        favSprtie = favroiteBtn.transform.Find("Image").GetComponent<UnityEngine.UI.Image>();
      }
      return favSprtie;
    }
  }

  public override void Init()
  {
    closeBtn.onClick.AddListener(() =>
    {
      text.text = "";
      Close();
    });
    sureBtn.onClick.AddListener(() =>
    {
      // Length must lie between 25 and 10000000, and width between 25 and 1000000.
      if (!ZFTools.JudgeInput(lengthInput, 25, 10000000, "长"))
      {
        return;
      }
      if (!ZFTools.JudgeInput(widthInput, 25, 1000000, "宽"))
      {
        return;
      }
      // For example, a length of 600 and width of 300 send "1_600_300".
      string change = string.Format("{0}_{1}_{2}", 1, double.Parse(lengthInput.text), double.Parse(widthInput.text));
      CiZhuanValueChange(change);
      text.text = "";
      Close();
    });
    dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
    if (dragRotation != null)
    {
      dragRotation.RotationAngleHandle += RotationHandle;
    }
    upBtn.onClick.AddListener(() =>
    {
      // Up and down shift the second field by ±0.5, and left and right shift the third.
      string change = string.Format("{0}_{1}_{2}", 0, 0.5f, 0);
      CiZhuanValueChange(change);
    });
    downBtn.onClick.AddListener(() =>
    {
      string change = string.Format("{0}_{1}_{2}", 0, -0.5f, 0);
      CiZhuanValueChange(change);
    });
    leftBtn.onClick.AddListener(() =>
    {
      string change = string.Format("{0}_{1}_{2}", 0, 0, 0.5f);
      CiZhuanValueChange(change);
    });
    rightBtn.onClick.AddListener(() =>
    {
      string change = string.Format("{0}_{1}_{2}", 0, 0, -0.5f);
      CiZhuanValueChange(change);
    });

    // Only switching on has any effect.
    rotationTog.onValueChanged.AddListener((n) =>
    {
      if (n)
      {
        rotationPanel.SetActive(true);
        funPanel.SetActive(false);
        rotationTog.isOn = true;
      }
    });

    favroiteBtn.onClick.AddListener(() =>
    {
      FavrioutState = !FavrioutState;
    });
    rotationPanel.SetActive(true);
    funPanel.SetActive(false);
  }

  private UnityEngine.Coroutine returnDetial;
  public override void Open(string str)
  {
    base.Open(str);
    Debug.Log(str);
    Initialized();
    if (!string.IsNullOrEmpty(text.text))
    {
      favroiteBtn.gameObject.SetActive(true);
      // Result 0 means favourite and 1 means not, while 2 leaves the state unchanged. The field is
      // written directly, so no request is sent.
      returnDetial = ZFTools.GetProductFavrioutState(text.text, (a) =>
      {
        bool state = false;
        switch (a)
        {
          case 0:
            state = true;
            break;
          case 1:
            state = false;
            break;
          case 2:
            return;
        }
        if (ChangeFavrioutSprite != null)
        {
          ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
        }
        favrioutSate = state;
      });
    }
    else
    {
      favroiteBtn.gameObject.SetActive(false);
    }
    // Forces the rotation panel visible on every open.
    rotationTog.onValueChanged.Invoke(true);
  }

  private void Initialized()
  {
    IsPopup = true;
    UIBaseManger.AddPop(this);
    // Four or more parts give length, width and, at index 3, the product ID. Category 2330 hides
    // the size inputs and title. Two parts give a size with no ID, which hides the favourite
    // button.
    string[] JsonValue_Array = JsonValue.Split('_');
    if (JsonValue_Array.Length >= 4)
    {
      text.text = JsonValue_Array[3];
      lengthInput.text = JsonValue_Array[0];
      widthInput.text = JsonValue_Array[1];
	    Products pro = CSencesController.Instance.fnGetProducts(JsonValue_Array[3]);
      if (pro != null)
      {
        lengthInput.gameObject.SetActive((pro.CategoryID != 2330));
        widthInput.gameObject.SetActive((pro.CategoryID != 2330));
        TitleText.SetActive((pro.CategoryID != 2330));
      }
    }
    else if (JsonValue_Array.Length == 2)
    {
      text.text = "";
      lengthInput.text = JsonValue_Array[0];
      widthInput.text = JsonValue_Array[1];
    }
    else
    {
      text.text = "";
      lengthInput.text = "";
      widthInput.text = "";
    }
  }


  private void RotationHandle(float angle)
  {
    // Sends the drag angle as "2_angle".
    string change = string.Format("{0}_{1}", 2, angle);
    CiZhuanValueChange(change);
  }

  private void CiZhuanValueChange(string change)
  {
    CUserInterface.userInterface.CiZhuanGuiGe(change);
  }
}
