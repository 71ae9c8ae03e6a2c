/*
 * Drives one panorama row in a list. SetPanoData shows the row's thumbnail, date and room type,
 * and Start wires its toggles and room-type dropdown. The pano toggle and the front toggle are
 * kept consistent, with the front toggles of all rows sharing one ToggleGroup. Choosing a room
 * type sends the row's RoomGUID and type id as JSON.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class KrPanoPrefab : MonoBehaviour
{
    public Image SmallImage;
    public Toggle SelectPano;
    public Toggle SelectFront;
    public Text Date;
    public Dropdown RoomTypeSelect;
    public ToggleGroup FirstLookGroup;

    public string SmallImageUrl { get; private set; }

    public string RoomGUID { get; private set; }

    private PanoRoomType panoroomType = new PanoRoomType();

    public void Start()
    {
        // The group is looked up under this row's grandparent, so the row must sit two levels
        // below the object that holds "FirstLookGrouop".
        FirstLookGroup = gameObject.transform.parent.parent.Find("FirstLookGrouop").GetComponent<ToggleGroup>();
        SelectFront.group = FirstLookGroup;
        SelectPano.onValueChanged.AddListener((a) =>
        {
            // Unchecking the pano clears its front mark; checking it makes it the front one when
            // no row in the group has one yet.
            if (!SelectPano.isOn && SelectFront.isOn)
            {
                SelectFront.isOn = false;
            }
            if (SelectPano.isOn && !FirstLookGroup.AnyTogglesOn())
            {
                SelectFront.isOn = true;
            }
        });

        SelectFront.onValueChanged.AddListener((a) =>
        {
            // Marking a row as front also selects its pano.
            if (!SelectPano.isOn && SelectFront.isOn)
            {
                SelectPano.isOn = true;
            }
        });

        RoomTypeSelect.onValueChanged.AddListener((a) =>
        {
            int typeID;
            ShareMethods.shareMethods.ReturnRoomTypeID(RoomTypeSelect.captionText.text, out typeID);

            // A type id of 0 counts as no match, and nothing is sent.
            if (typeID != 0)
            {
                panoroomType.RoomGUID = RoomGUID;
                panoroomType.RoomTypeId = typeID;
                string jsonStr = JsonConvert.SerializeObject(panoroomType);
                CUserInterface.userInterface.fnSetPanoramRoomType(jsonStr);
            }
        });
    }

    public void SetPanoData(string smallImageUrl,  string roomType, string roomGUID, string date)
    {
        this.SmallImageUrl = smallImageUrl;
        if (!string.IsNullOrEmpty(SmallImageUrl))
        {
            StartCoroutine(LoadSprite(this.SmallImageUrl, SmallImage));
        }

        var list = new System.Collections.Generic.List<string>();
        list.AddRange(RoomStyleAndType.Instance.CurrentRangeType);
        // Old options are cleared only when a room type is given; with an empty one the list is
        // added after the existing options. Example: range ["A","B"] with "C" gives ["C","A","B"]
        // and value 0, while "B" gives ["A","B"] and value 1.
        if (!string.IsNullOrEmpty(roomType))
        {
            RoomTypeSelect.ClearOptions();
            if (!list.Contains(roomType))
            {
                list.Insert(0, roomType);
            }
        }
        RoomTypeSelect.AddOptions(list);
        RoomTypeSelect.value = 0;

        for (int i = 0; i < RoomTypeSelect.options.Count; i++)
        {
            if (!string.IsNullOrEmpty(RoomTypeSelect.options[i].text) && RoomTypeSelect.options[i].text.Equals(roomType))
            {
                RoomTypeSelect.value = i;
                break;
            }
        }

        this.RoomGUID = roomGUID;
        this.Date.text = date;
    }


    private IEnumerator LoadSprite(string str, Image image)
    {
        WWW www = new WWW(str);
        yield return www;
        if (www.isDone && String.IsNullOrEmpty(www.error))
        {
            Texture2D http = www.texture;
            // The sprite covers the whole texture and has its pivot at the centre.
            Sprite sprite = Sprite.Create(http, new Rect(0, 0, http.width, http.height), new Vector2(0.5f, 0.5f));
            if (string.IsNullOrEmpty(str))
            {
                image.sprite = null;
            }
            else
            {
                image.sprite = sprite;
            }
        }
    }
}
