using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Left-menu page of AI rooms (活动搭配): the room types in a dropdown, the rooms of the chosen type
/// as images to drag onto the plan, and after a drop how many of the room's products were placed.
/// </summary>
public class AIRoomPanel : LeftSingleBase
{
    public Dropdown typeDropdown;
    // One copy of roomItem (a DragAIRoomImage with a child "Image") per room.
    public Transform roomContent;
    public GameObject roomItem;
    public GameObject usedPanel;
    public Text usedText;

    private List<AIRoomTypeReponseListData> roomTypes;
    private readonly List<GameObject> items = new List<GameObject>();

    public override void Init()
    {
        typeDropdown.onValueChanged.AddListener(index => LoadRooms(roomTypes[index].RoomType));
    }

    public override void Open()
    {
        base.Open();
        usedPanel.SetActive(false);
        if (roomTypes != null && roomTypes.Count > 0)
        {
            LoadRooms(roomTypes[typeDropdown.value].RoomType);
            return;
        }
        PCController.pcController.personGetAIRoomTypes((isSuccess, data) =>
        {
            if (this == null || !isSuccess || data.Result == null || data.Result.Count == 0)
            {
                return;
            }
            roomTypes = data.Result;
            typeDropdown.ClearOptions();
            List<string> names = new List<string>();
            foreach (AIRoomTypeReponseListData type in roomTypes)
            {
                names.Add(type.Description);
            }
            typeDropdown.AddOptions(names);
            LoadRooms(roomTypes[0].RoomType);
        });
    }

    private void LoadRooms(int roomType)
    {
        PCController.pcController.personGetAIRooms(ZFTools.GetCustomerID(), null, roomType, 1, (isSuccess, data) =>
        {
            if (this == null || !isSuccess || !data.IsOperationSuccess || data.Result == null || data.Result.Rooms == null)
            {
                return;
            }
            foreach (GameObject item in items)
            {
                Destroy(item);
            }
            items.Clear();
            // A dropped room is read back from the local database by its GUID.
            CSencesController.Instance.fnSaveAIRoomData(data.Result.Rooms);
            foreach (AIRoomsData room in data.Result.Rooms)
            {
                GameObject item = Instantiate(roomItem, roomContent);
                item.SetActive(true);
                item.GetComponent<DragAIRoomImage>().guid = room.GUID;
                StartCoroutine(loadImage(item.transform.Find("Image").GetComponent<Image>(), room.SmallImageFilePath));
                items.Add(item);
            }
        });
    }

    private IEnumerator loadImage(Image image, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && image != null)
        {
            Texture2D texture = www.texture;
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// Shows the result of the last drop, kept in UnityToPC.ReturnData.
    /// </summary>
    public void ShowUsedPanel()
    {
        returnUnuserdProducts result = UnityToPC.unityToPC.ReturnData;
        usedPanel.SetActive(true);
        usedText.text = string.Format("已摆放{0}件，未摆放{1}件", result.Load.Count, result.NoLoad.Count);
    }
}
