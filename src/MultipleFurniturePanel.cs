/*
 * Shows a list of several pieces of furniture to pick from. Open clones a hidden template for each
 * entry in JsonValue and loads its thumbnail, and a click reports that clone's GUID back and
 * closes the panel. Child 0 of parent is the template and survives every clearing; all other
 * children are rebuilt on each Open and destroyed on Close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
public class MultipleFurniturePanel : UIBase
{
    public Transform parent;

    private GameObject prefab;

    private Button closeBtn;

    public override void Init()
    {
        IsPopup = true;
        // The first child under parent is the template; it is hidden and only cloned.
        prefab = parent.GetChild(0).gameObject;
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(()=>{
            Close();
        });
        prefab.SetActive(false);
    }


    public override void Open(string str)
    {
        base.Open(str);
        // Stopping old downloads first keeps them from writing into items that are about to be
        // destroyed.
        StopAllCoroutines();
        DestroyParentChild();
        List<DoubleClickRoomProData> datas = JsonConvert.DeserializeObject<List<DoubleClickRoomProData>>(JsonValue);
        // An empty list closes the panel at once.
        if (datas.Count <= 0)
        {
            Close();
            return;
        }
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject go = Instantiate(prefab);
            go.SetActive(true);
            // The clone's name holds RoomProGUID, and ClickGame reads it back from there.
            go.name = datas[i].RoomProGUID;
            // World position is kept, then the scale is reset to one.
            go.transform.SetParent(parent,true);
            go.transform.localScale = Vector3.one;
            go.transform.Find("BottomBg/idTxt").GetComponent<Text>().text = datas[i].proData.ID;
            go.transform.Find("BottomBg/nameTxt").GetComponent<Text>().text = datas[i].proData.Name;
            StartCoroutine(LoadSprite(datas[i].proData.SmallImageURL, go.transform.Find("Content").GetComponent<Image>()));
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickGame(go);
            });
        }
    }

    private void ClickGame(GameObject go)
    {
        CUserInterface.userInterface.fnSelectDoubleClickFurGUIDToU3D(go.name);
        Close();
    }

    private IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D http = www.texture;
            Sprite sprite = Sprite.Create(http, new Rect(0, 0, http.width, http.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }

    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        DestroyParentChild();
    }

    private void DestroyParentChild()
    {
        // Runs backwards and stops at index 1, so the template at index 0 is kept.
        for (int i = parent.childCount-1; i >= 1; i--)
        {
            DestroyObject(parent.GetChild(i).gameObject);
        }
    }
}
