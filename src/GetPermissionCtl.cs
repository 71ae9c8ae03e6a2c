/*
 * Slide-to-match puzzle. SetValue picks a random sprite and a random target spot, and cuts the
 * matching piece into the mask. OnDrag slides the piece horizontally with the slider. OnEndDrag
 * accepts a drop within 3 units of the target x. ShowTip then shows success, calls CompleteAction
 * and closes the panel, or shows the failure tip while the piece and slider return to the left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetPermissionCtl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //尺寸为 430 * 270
    Vector3 ImageSize = new Vector3(430, 270);
    //尺寸 100 * 100
    float SquareSize = 100;

    public Slider DragSlider;

    public List<Sprite> images = new List<Sprite>();

    public Transform SliderTextTip;

    //失败提示
    public Transform FailTipTrans;
    //成功提示
    public Transform SucessTipTrans;
    //成功跳转提示
    public Transform SuceessPanelTrans;

    public Transform PhotoTrans;

    //点击显示坐标
    public Transform PhotoSquare;

    public Transform MaskParent;
    public Transform MaskTrans;
    public Transform MaskSquareTrans;
    public Transform MaskPhotoTrans;

    public void SetValue()
    {
        System.Random random = new System.Random();

        //重新初始化
        DragSlider.value = 0;

        // images must hold at least one sprite; the same sprite fills both the background and the
        // piece.
        int same = random.Next(0, images.Count);

        PhotoTrans.GetComponent<Image>().sprite = images[same];
        MaskPhotoTrans.GetComponent<Image>().sprite = images[same];

        int enx = random.Next(30, 100);
        SameValue = enx;
        int eny = random.Next(0, 100);

        // enx (30–99) and eny (0–99) are percentages of the free range, 330 by 170, shifted by
        // half the image size to centre-relative coordinates; enx 50 gives x = 165 − 215 = −50.
        Vector3 pos = new Vector3((ImageSize.x - SquareSize) * (enx / 100.0f), (ImageSize.y - SquareSize) * (eny / 100.0f), 0) - ImageSize / 2;
        //设置解锁背景的坐标
        PhotoSquare.localPosition = pos;

        //隐形方式设置坐标，设置到背景下
        MaskPhotoTrans.SetParent(MaskParent);
        // The photo is parked at the MaskParent origin while the piece is placed on the target,
        // then re-parented. SetParent keeps world position by default, so the photo inside the
        // piece lines up with the target region before the piece moves to the left edge at the
        // same height.
        MaskPhotoTrans.localPosition = Vector3.zero;

        MaskTrans.localPosition = pos;

        //恢复
        MaskPhotoTrans.SetParent(MaskSquareTrans);
        MaskTrans.localPosition = new Vector3(-ImageSize.x / 2, pos.y, pos.z);

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SliderTextTip.gameObject.SetActive(false);
    }

    int SameValue = 0;
    public void OnDrag(PointerEventData eventData)
    {
        // Scales the slider value by the 330-unit free width; with the default 0–1 range, the
        // piece's x runs from −215 to 115.
        float value = DragSlider.value * (ImageSize.x - SquareSize);

        MaskTrans.localPosition = new Vector3(value - (ImageSize.x / 2), MaskTrans.localPosition.y, MaskTrans.localPosition.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Only x is compared, because SetValue already gives the piece the target's y.
        if (MaskTrans.localPosition.x > PhotoSquare.localPosition.x - 3 && MaskTrans.localPosition.x < PhotoSquare.localPosition.x + 3)
        {
            StartCoroutine(ShowTip(true));
        }
        else
        {
            //拖动失败的情况
            StartCoroutine(ShowTip(false));

            //重新初始化
            DragSlider.value = 0;
            MaskTrans.localPosition = new Vector3(-ImageSize.x / 2, MaskTrans.localPosition.y, MaskTrans.localPosition.z);

            SliderTextTip.gameObject.SetActive(true);
        }


    }

    public System.Action<bool> CompleteAction;

    IEnumerator ShowTip(bool success)
    {
        if (success)
        {
            SucessTipTrans.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);

            SucessTipTrans.gameObject.SetActive(false);
            SuceessPanelTrans.gameObject.SetActive(true);
            if (CompleteAction != null)
            {
                CompleteAction(true);
            }


            // After the success panel has shown for a second, the puzzle panel is closed through
            // UIManger.
            yield return new WaitForSeconds(1);
            SuceessPanelTrans.gameObject.SetActive(false);
            UIManger.Instance.OpenPanel<GetPermissionPanel>().Close();
        }
        else
        {
            FailTipTrans.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);

            FailTipTrans.gameObject.SetActive(false);

        }
    }


}
