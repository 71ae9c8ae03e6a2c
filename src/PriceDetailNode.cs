/*
 * Shows one product's price details. SetPriceDetail removes earlier rows, adds a bold text row
 * cloned from txtPrefab for each space-separated Description entry, and may add a red final-price
 * row. It then assigns PriceData, whose setter fills the fixed fields and sizes the material
 * description box.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PriceDetailNode : MonoBehaviour
{
    public Transform detailParent;
    public GameObject txtPrefab;
    public Text mMaterialDesTxt;
    public RectTransform MaterialTrans;
    public Text mCodeTxt;
    public Text mUnitTxt;
    public Text mVolumeTxt;
    public Text mNumberUnitTxt;
    public Text mKgTxt;
    public GameObject Sizeobj;
    public Text mSizeTxt;
    /// <summary>
    /// Unit text stored by SetPriceDetail before PriceData is assigned, because the setter reads
    /// it.
    /// </summary>
    string unit;
    ServiceResponseProductPriceData PriceData
    {
        set
        {
            mMaterialDesTxt.text = string.Format("{0}", value.MaterialDescription);
            var lines = mMaterialDesTxt.text.Split('\n');
            int lineCount = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                // Each newline-separated line counts ceil(length / 23) rows; lines of 30 and 10
                // characters give 2 + 1 = 3 rows, so the height is 60. One row or fewer gives
                // height 35.
                lineCount += Mathf.CeilToInt(lines[i].Length / 23.0f);
            }
            MaterialTrans.sizeDelta = new Vector2(MaterialTrans.sizeDelta.x, lineCount > 1 ? 20 * lineCount : 35);
            mCodeTxt.text = string.Format("{0}", value.ProductCode);
            mUnitTxt.text = string.Format("{0}", unit);
            mVolumeTxt.text = string.Format("{0}", value.VolumeCubicMeter);
            mNumberUnitTxt.text = string.Format("{0}", value.PackageCount);
            mKgTxt.text = string.Format("{0}", value.WeightKG);
        }
    }
    private void Awake()
    {
        // The template stays hidden, so only the active clones show.
        txtPrefab.SetActive(false);
    }
    public void SetPriceDetail(ServiceResponseProductPriceData data, string unit,string size)
    {
        // Old rows are cleared before the null check, so null data leaves only the first child.
        DestroyTxtParentChild();
        this.unit = unit;
        if (data == null)
            return;
        var spt = data.Description.Split(' ');
        // The last space-separated piece is skipped; for "A:x B:y " it is the empty trailing
        // piece. The text after the first colon is kept, and an entry without a colon is kept
        // whole.
        for (int i = 0; i < spt.Length - 1; i++)
        {
            int index = spt[i].IndexOf(":");
            string text = spt[i].Remove(0, index + 1);
            var detailRow = Instantiate(txtPrefab);
            detailRow.transform.SetParent(detailParent, true);
            detailRow.gameObject.SetActive(true);
            detailRow.transform.localScale = Vector3.one;
            detailRow.GetComponent<Text>().text = string.Format(" {0}", text); 
            detailRow.GetComponent<Text>().fontStyle = FontStyle.Bold;
        }
        //实装价
        if (data.FinallyPrice > 0 && PCController.CurrentRangeType!= 0)
        {
            var priceRow = Instantiate(txtPrefab);
            priceRow.transform.SetParent(detailParent, true);
            priceRow.gameObject.SetActive(true);
            priceRow.transform.localScale = Vector3.one;
            priceRow.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
            priceRow.GetComponent<Text>().text = string.Format("<color=red>￥:{0:F2}</color>  ", data.FinallyPrice);
            priceRow.GetComponent<Text>().fontStyle = FontStyle.Bold;
        }

        PriceData = data;
    }
    /// <summary>
    /// 只保留第一个物体
    /// </summary>
    private void DestroyTxtParentChild()
    {
        // Walks backward from the last child down to index 1, so the first child is kept.
        for (int i = detailParent.childCount - 1; i >= 1; i--)
        {
            DestroyObject(detailParent.GetChild(i).gameObject);
        }
    }
}
