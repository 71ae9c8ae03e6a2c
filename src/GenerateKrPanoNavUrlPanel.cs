/*
 * Lets the user pick finished panoramas and one cover image to build a panoramic tour request.
 * Open sets a library-type flag on UnityToPC and asks CUserInterface for the render list.
 * createGObjByData receives that list as JSON, keeps it in JsonValue and creates one KrPanoPrefab
 * child per qualifying image, named by its CloudRenderID. The generate button reads those children
 * back, builds GenerateKrPanoNavUrlRequestData and passes it to
 * PictureLibraryPanel.GenerateKrPano.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class GenerateKrPanoNavUrlPanel : UIBase
{
    /// <summary>
    /// Every read deserializes JsonValue again, so each RLibray access in the loops parses the JSON
    /// anew.
    /// </summary>
    public RoomImageLibrary RLibray { get { return JsonConvert.DeserializeObject<RoomImageLibrary>(JsonValue); } }

    List<RoomImage> PanoImage = new List<RoomImage>();

    public Button CanelBtn, GenerateBtn;

    public Transform parent;

    public GameObject PanoImageprefab;

    /// <summary>
    /// Holds the cover URL that is passed to GenerateKrPano alongside the request.
    /// </summary>
    string FrontCoverImageUrl;

    public override void Init()
    {
        CanelBtn.onClick.AddListener(delegate
        {
            Close();
        });
        GenerateBtn.onClick.AddListener(delegate
        {
            GenerateKrPanoNavUrlRequestData requestData = new GenerateKrPanoNavUrlRequestData();
            requestData.PanoImages = new List<PanoImagesList>();
            // Children are read in hierarchy order. If several selected children have SelectFront
            // on, the last one becomes the cover.
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).GetComponent<KrPanoPrefab>().SelectPano.isOn)
                {

                    PanoImagesList panoImage = new PanoImagesList();
                    panoImage.SmallImageUrl = parent.GetChild(i).GetComponent<KrPanoPrefab>().SmallImageUrl;
                    // The child's name is the CloudRenderID text set in createGObjByData, so
                    // parsing it recovers the number.
                    panoImage.CloudRenderID = int.Parse(parent.GetChild(i).name);
                    panoImage.RoomTypeName = parent.GetChild(i).GetComponent<KrPanoPrefab>().RoomTypeSelect.captionText.text;
                    requestData.PanoImages.Add(panoImage);

                    if (parent.GetChild(i).GetComponent<KrPanoPrefab>().SelectFront.isOn)
                    {
                        requestData.FrontCoverImageUrl = parent.GetChild(i).GetComponent<KrPanoPrefab>().SmallImageUrl;
                        FrontCoverImageUrl = parent.GetChild(i).GetComponent<KrPanoPrefab>().SmallImageUrl;
                    }
                }
            }

            if (requestData.PanoImages.Count == 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("至少选择一张全景图喔", 2.5f);
                return;
            }

            // This stays null unless a selected child also has SelectFront on. The cover toggle of
            // an unselected child is ignored.
            if (requestData.FrontCoverImageUrl == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请选择一张主图喔", 2.5f);
                return;
            }

            if (string.IsNullOrEmpty(ShareMethods.currentProgramData.name))
            {
                // A missing program name becomes a fixed prefix plus a ten-digit yyMMddHHmm
                // timestamp of the current local time.
                ShareMethods.currentProgramData.name = "效果图" + DateTime.Now.ToString("yyMMddHHmm");
            }

            requestData.PanoNavName = ShareMethods.currentProgramData.name;

            requestData.SolutionGUID = ShareMethods.currentProgramData.gUID;

            UIBaseManger.GetWindow<PictureLibraryPanel>().GenerateKrPano(requestData, FrontCoverImageUrl);
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        UnityToPC.unityToPC.OpenEffectPictureLibraryType = 1;
        CUserInterface.userInterface.fnEffectPictureLibrary("RenderList");
    }

    public void createGObjByData(string str)
    {
        JsonValue = str;
        for (int i = 0; i < RLibray.RoomImages.Count; i++)
        {
            // Only images of Type 3 whose CloudRenderProgress is 100 become children; all others
            // are skipped.
            if (RLibray.RoomImages[i].Type == 3 && RLibray.RoomImages[i].CloudRenderProgress == 100)
            {
                PanoImage.Add(RLibray.RoomImages[i]);

                GameObject render = Instantiate(PanoImageprefab, parent);

                render.name = RLibray.RoomImages[i].CloudRenderID.ToString();


                if (!string.IsNullOrEmpty(RLibray.RoomImages[i].RoomGUID))
                {
                    // The label comes from the room found in program data. The image's
                    // roomTypeName is used instead when there is no GUID or no matching room.
                    RoomDto room= ShareMethods.GetRoomDtoDataByGUID(RLibray.RoomImages[i].RoomGUID);

                    if (room != null)
                        render.GetComponent<KrPanoPrefab>().SetPanoData(RLibray.RoomImages[i].SmallImageUrl, room.name, RLibray.RoomImages[i].RoomGUID, RLibray.RoomImages[i].CreatTime);
                    else
                        render.GetComponent<KrPanoPrefab>().SetPanoData(RLibray.RoomImages[i].SmallImageUrl, RLibray.RoomImages[i].roomTypeName, RLibray.RoomImages[i].RoomGUID, RLibray.RoomImages[i].CreatTime);

                }
                else
                {
                    render.GetComponent<KrPanoPrefab>().SetPanoData(RLibray.RoomImages[i].SmallImageUrl, RLibray.RoomImages[i].roomTypeName, RLibray.RoomImages[i].RoomGUID, RLibray.RoomImages[i].CreatTime);

                }
            }
        }

        // With no qualifying image, an alert is shown and the panel closes through base.Close,
        // which skips the animated Close below.
        if (parent.childCount == 0)
        {
            GlobalAlterPanel.Instance.Open("请先在3D模式渲染全景图       再制作全屋漫游喔!", "", "我知道了", "", delegate (bool isOK)
            {
            });

            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
            base.Close();
            StopAllCoroutines();
        }
    }

    public override void Close()
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        // Closes through the UiappearAnmiEvent animation instead of base.Close, after the children
        // have been destroyed.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        StopAllCoroutines();
    }
}
