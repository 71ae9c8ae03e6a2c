/*
 * Lets the user pick one identity tile and submit it to the server. Init builds an IdentityNode
 * for each tile in initGame and sends tile clicks to OnClickGame, which stores the chosen tile
 * number in index and highlights that tile. The complete button sends index to the server; on
 * success it stores the identity locally and opens PersonHomePanel. Open resets the selection and
 * loginValue, so SetLogingState must be called after Open for its value to count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LantaviaUnityShare;

public class CustomerIdentityPanel : UIView
{
    public Button completeBtn;
    public Sprite selectSprite;
    public Sprite unSelectSprite;

    public GameObject tips;

    List<IdentityNode> node = new List<IdentityNode>();
    int index = 0;
    public List<GameObject> initGame = new List<GameObject>();
    int loginValue = 0;

    public override void Init()
    {
        tips.SetActive(false);
        completeBtn.onClick.AddListener(
            delegate
        {
            PCController.pcController.personIdentityType(index,
                (bool isSuceess, defaultAddData data)=> {
                if (isSuceess && data.IsOperationSuccess)
                {
                    // The reply can arrive after the panel has been destroyed or hidden. Unity's
                    // overloaded null check catches the destroyed case, and in either case nothing
                    // is opened.
                    if (this == null || gameObject == null || !gameObject.activeSelf) 
                    {
                        return;
                    }

                    Close();
                    ZFTools.SetCutomerIdentity((int)index);
                    CustomerIdentity identity = ((CustomerIdentity)index);

                    UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                    // The home panel is told which library type to use only when loginValue is not
                    // 4. Office maps to OFFICE and every other identity maps to CIVILIAN.
                    if (loginValue != 4)
                    {
                        UIManger.Instance.OpenPanel<PersonHomePanel>().SetCivleOrOffice(identity == CustomerIdentity.Office ? 
                                                                                    CreateLibraryForCivilOrOfficeType.OFFICE : CreateLibraryForCivilOrOfficeType.CIVILIAN);
                    }
                  

                }
                else {
                    PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);

                    PCExampleClass example = new PCExampleClass();
                    example.UploadAppDiagnosisForError("CustomerIdentityPanel - Init ErrorMessage: " + data.ErrorMessage);
                }
            });
        }
        );
        // Each tile needs a child named "Mask". Its Image is the one that switches between the
        // selected and unselected sprites.
        for (int i = 0; i < initGame.Count; i++) 
        {
            IdentityNode identity = new IdentityNode();
            Image mask = initGame[i].transform.Find("Mask").GetComponent<Image>();
            mask.sprite = unSelectSprite;

            identity.item = initGame[i];
            identity.mask = mask;
            node.Add(identity);

            EventTriggerListener.Get(initGame[i]).onClick += OnClickGame;

        }
    }

    public void SetLogingState(int loginValue) 
    {
        this.loginValue = loginValue;
    }

    void OnClickGame(GameObject go) 
    {
        // Tile names must be integer text, or int.Parse throws. The parsed number is what gets
        // stored in index and sent on submit.
        int curClick = int.Parse(go.name);
      
        if (curClick == 10)
        {
            tips.gameObject.SetActive(true);
        }
        else {
            tips.SetActive(false);
        }



        foreach (IdentityNode identity in node) 
        {
            if (identity.Index == curClick)
            {
                // Clicking the tile that is already selected changes nothing, and the button stays
                // enabled.
                if (index != curClick)
                {
                    identity.mask.sprite = selectSprite;
                    completeBtn.interactable = true;
                    index = curClick;
                }
            }
            else {
                identity.mask.sprite = unSelectSprite;
            }
        }

    }

    public override void Open()
    {
        base.Open();
        // 初始化状态
        index = 0;
        loginValue = 0;
        for (int i = 0; i < node.Count; i++)
        {
            node[i].mask.sprite = unSelectSprite;
        }
        // The button stays disabled until OnClickGame records a first selection.
        completeBtn.interactable = false;
    }

    public class IdentityNode
    {
        public GameObject item;
        public Image mask;
        public int Index {
            get
            {
                // The value is parsed from the object name on every read, so renaming a tile
                // changes its identity value.
                return int.Parse(item.name);
            }
        }
    }
}
