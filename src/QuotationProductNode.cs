/*
 * Fills and manages the quotation rows of one room group. Setting SortData stops pending image
 * loads and passes the product list to CreatePool. CreatePool grows a pool of row objects from
 * productPrefab, hides them all, then shows and fills one row per product. It prefers saved edits
 * from _writeData and descriptions from tempOrders, and starts an image coroutine per URL. Rows
 * report amount changes through AmountCallBack into CountBack, which keeps TotalCount and the red
 * total label current and passes each change on through CallBack. The Details, TempData and
 * WriteData getters read the edited rows back by index next to SortData, so row i must stay paired
 * with sortData[i].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class QuotationProductNode : MonoBehaviour
{
    public Text title;
    public Button titleBtn;
    public Button DeleteBtn;
    public InputField titlefield;
    public Text totalText;
    public GameObject productPrefab;
    public Transform productParent;
    public GameObject item;
    public string solutionGUID;
    public string RoomGuid;
    public string RoomName;
    /// <summary>
    /// Receives each row's delete event, passed on by DeleteBack.
    /// </summary>
    public Action<string> DeleteCallBack;
    public Action<bool> ChangedCallback;
    /// <summary>
    /// Pooled rows. After CreatePool, row i shows sortData[i], and rows past the data count stay
    /// inactive.
    /// </summary>
    public List<QuotationButtonNode> node;

    #region 图片替换
    /// <summary>
    /// Holds the row whose image button was pressed last. UploadImageCallback uses it to find the
    /// row that gets the uploaded image, then sets it back to null.
    /// </summary>
    public QuotationButtonNode ChangeImageNode;
    #endregion

    public OrdersData tempOrders { get; set; }
    public WriteData _writeData { get; set; }
    List<PrintDataproductlist> sortData;
    public List<PrintDataproductlist> SortData
    {
        get { return sortData; }
        set
        {
            // Loads still running for the previous list are stopped, so their images cannot land
            // on rows that are about to be reused.
            foreach (var item in Coroutines)
            {
                StopCoroutine(item);
            }
            Coroutines.Clear();
            CoroutinesCount = 0;
            
            // An empty list skips CreatePool, so the rows keep what they showed before. CreatePool
            // adds to totalCount instead of resetting it; only Close sets it back to zero.
            if (value.Count > 0)
            {
               
                CreatePool(value);
            }
            sortData = value;
        }
    }

    

    /// <summary>
    /// Only visible rows count, so hidden pool rows add nothing.
    /// </summary>
    public int NumberCount
    {
        get
        {
            int count = 0;
            if (node!=null)
            {
                for(var i=0;i< node.Count;i++)
                {
                    if (node[i].gameObject.activeSelf)
                    {
                        count += node[i].NumberCount;
                    }
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Uses each row's original price, not the edited one. For example, visible rows of 3 × 10 and
    /// 1 × 25 give 55.
    /// </summary>
    public double TotalOriginalAmount
    {
        get
        {
            double total = 0;
            if (node!=null)
            {
                for (var i = 0; i < node.Count; i++)
                {
                    if (node[i].gameObject.activeSelf)
                    {
                        total += node[i].NumberCount * node[i].originPrice;
                    }
                }
            }
            return total;
        }
    }

    bool editorState;
    public bool EditorState
    {
        get { return editorState; }
        set
        {
            // Only visible rows are switched, and the title input field is shown only in edit
            // mode.
            for (var i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].EditorState = value;
                }
            }
            titlefield.gameObject.SetActive(value);
            editorState = value;
        }
    }
    
    
    bool toggleState;
    public bool ToggleState
    {
        get { return toggleState; }
        set
        {
            for (var i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].ToggleState = value;
                }
            }
            
            toggleState = value;
            
        }
    }
    
    
    
    bool moveState;
    public bool MoveState
    {
        get { return moveState; }
        set
        {
            // Turning move mode off renumbers the visible rows through ResetOrder.
            for (var i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].DragObj.SetActive(value);
                }
            }
            if (!value)
            {
                ResetOrder();
            }    
            moveState = value;
        }
    }
    
    
    bool setToggleState;
    public bool SetToggleState
    {
        get { return setToggleState; }
        set
        {
            for (var i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].SelectToggle.isOn = value;
                }
            }
            
            setToggleState = value;
            
        }
    }

    public int CoroutinesCount=0;
    double totalCount = 0;
    public double TotalCount
    {
        get { return totalCount; }
        set
        {
            // Negative totals are clamped to 0. CallBack gets the difference between the new and
            // old totals. For example, with an old total of 100, CountBack(-130) gives -30, which
            // is clamped to 0, so CallBack receives -100.
            if (value <= 0)
                value = 0;
            if (CallBack!=null)
            {
                CallBack(value-totalCount);
            }
            totalCount = value;

            TotalContent = value.ToString("F2");
        }
    }

    public string TotalContent
    {
        get
        {
            return totalText.text;
        }
        set
        {
            // The value is already a string here, so the F2 in the pattern has no effect. The two
            // decimals come from the ToString("F2") in TotalCount.
            totalText.text = string.Format("<color=red>￥{0:F2}</color>", value);
        }
    }

    public void CreatePool(List<PrintDataproductlist> data)
    {
        // Nothing is filled when CreateProduct reports that the prefab is missing.
        if (data != null && data.Count >0 && CreateProduct(data.Count))
        {
            for (var i = 0; i < data.Count; i++)
            {
                node[i].item.SetActive(true);
                node[i].orderText.text = (i + 1).ToString();
                node[i].originPrice = data[i].price;
                // The product ID must be numeric text, or int.Parse throws.
                node[i].productID = int.Parse(data[i].ID);
                //增加回调
                node[i].deleteCallBack -= DeleteBack;
                node[i].deleteCallBack += DeleteBack;
                // Removing each handler before adding it keeps a reused pooled row from holding it
                // twice when the pool is filled again. AmountCallBack below uses the same pattern.
                node[i].ChangedCallback -= ChangeBack;
                node[i].ChangedCallback += ChangeBack;
                node[i].priceID = data[i].PriceID;
                DetailsInfo detailsInfo = GetReadInfo(data[i].RoomGUID, data[i].ID, data[i].PriceID);
                // A saved edit counts only when a match with a non-empty ID was found. GetReadInfo
                // returns an empty DetailsInfo when no entry matches.
                bool noSavedEdit = (detailsInfo == null || string.IsNullOrEmpty(detailsInfo.ID))?true:false;
                node[i].nameInput.text = noSavedEdit?data[i].Name:detailsInfo.Name;
                node[i].sizeInput.text = noSavedEdit ? data[i].GuiGe : detailsInfo.GuiGe;
                if (!string.IsNullOrEmpty(data[i].imageurl))
                {
                    // The coroutine is stored so the SortData setter, Close and OnDestroy can stop
                    // it. CoroutinesCount goes up here and down when the load finishes.
                    Coroutines.Add(QuotationProductNodeLoadSprite(data[i].imageurl, node[i].image));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                    CoroutinesCount++;
                }
              
                // A reused row drops the previous product's contact action before it is shown
                // again.
                node[i].ContactButton.onClick.RemoveAllListeners();
                node[i].ContactButton.gameObject.SetActive(true);
                if (data[i].CompanyID !=0)
                {
                    if (!PCController.DisplayLogoOnQuotation) // 报价单是否显示logo
                    {
                        node[i].ContactButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        string CachePath = ZFTools.GetLogoPath(data[i].CompanyID.ToString());
                        if (!string.IsNullOrEmpty(CachePath)&&ZFTools.isExit(CachePath))
                        {
                            node[i].Logoimage.gameObject.SetActive(true);
                            Texture2D texture2D = ZFTools.ReadTexture(CachePath);
                            if (texture2D!=null)
                            {
                                texture2D.filterMode = FilterMode.Trilinear;
                                int x = texture2D.width;
                                int y = texture2D.height;
                                node[i].Logoimage.texture = texture2D;
                                // A logo's longer side is 50, or 25 when the logo is square or
                                // nearly square (side ratio above 0.8). A 200×100 logo has a ratio
                                // of 0.5 and gets 50×25. A 100×90 logo has a ratio of 0.9 and gets
                                // 25×22.5.
                                float weftLength = 50;
                                if (x == y)
                                {
                                    weftLength = 25;
                                    node[i].Logoimage.GetComponent<RectTransform>().sizeDelta =
                                        new Vector2(weftLength, weftLength);
                                }
                                else if (x > y)
                                {
                                    if (((float) y / x) > 0.8f)
                                    {
                                        weftLength = 25;
                                    }

                                    node[i].Logoimage.GetComponent<RectTransform>().sizeDelta =
                                        new Vector2(weftLength, weftLength / x * y);
                                }
                                else
                                {
                                    if (((float) x / y) > 0.8f)
                                    {
                                        weftLength = 25;
                                    }
                                 
                                    node[i].Logoimage.GetComponent<RectTransform>().sizeDelta =
                                        new Vector2(weftLength / y * x,weftLength);
                                }
                            }
                           

                           
                        }
                    }
                    // The listed company IDs and rows with an empty company name hide the contact
                    // button. Any other company gets a click action that opens the contact panel.
                    if (data[i].CompanyID != 21740 && data[i].CompanyID != 21746 && data[i].CompanyID != 21811 &&data[i].CompanyID !=1000&&!string.IsNullOrEmpty(data[i].CompanyName))
                    {
                        // These values are copied into locals so the lambda keeps this row's
                        // values and not the shared loop variable.
                        string companyname = data[i].CompanyName;
                        string name = data[i].ID.ToString();
                        int id = data[i].CompanyID;
                        // Earlier listeners were removed above, so only this product's listener stays.
                        node[i].ContactButton.onClick.AddListener(() =>
                        {
                            ProductContactPanel.Instance.OpenPanel(companyname, name, id);
                        });
                    }
                    else
                    {
                        node[i].ContactButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    node[i].ContactButton.gameObject.SetActive(false);
                }
                
                node[i].unitText.text =  data[i].unit;
                // The count may come from a saved edit, but the price and amount always come from
                // the product data.
                node[i].numberInput.text =noSavedEdit ? data[i].count.ToString():detailsInfo.count.ToString();
                node[i].priceInput.text = data[i].price.ToString("F2");
                node[i].amountText.text = (data[i].price *data[i].count).ToString("F2");

                // The total is added to the field directly, so neither CallBack nor the label
                // fires during filling. Parsing the rounded amount text keeps the total equal to
                // the shown amounts. For example, 3.333 × 3 = 9.999 shows as "10.00" and adds 10.
                totalCount += double.Parse(node[i].amountText.text);
                // Without tempOrders, the description is the material description, then the price
                // database entry, then the saved edit. A non-numeric PriceID leaves it empty. With
                // tempOrders, the matching order detail supplies it.
                if (tempOrders==null)
                {
                    int priceId = 0;
                    
                    if (int.TryParse(data[i].PriceID, out priceId))
                    {
                        string des = string.IsNullOrEmpty(data[i].MaterialDescription)?PCDatabase.pcDatabase.GetPriceDescription(priceId):data[i].MaterialDescription;
                        if (string.IsNullOrEmpty(des)&&!noSavedEdit)
                        {
                            des = detailsInfo.Description;
                        }
                        node[i].describInput.text = des;
                    }
                    else
                    {
                        node[i].describInput.text = "";
                    }
                }
                else
                {
                    // An empty PriceID is looked up as 0.
                    node[i].describInput.text = GetDescription(int.Parse(data[i].ID), string.IsNullOrEmpty(data[i].PriceID) ? 0 : int.Parse(data[i].PriceID));
                  
                }
             
                node[i].AmountCallBack -= CountBack;
                node[i].AmountCallBack += CountBack;
                node[i].totalCount =double.Parse(node[i].amountText.text);
                node[i].imageUrl = data[i].imageurl;
                node[i].SolutionGuid = data[i].SolutionGuid;
                node[i].RoomGuid = data[i].RoomGUID;
                node[i].RoomName = data[i].RoomName;
                node[i].CompanyID = data[i].CompanyID;
                node[i].CompanyName = data[i].CompanyName;
                if(!QuotationOrderPanel.Instance.MineState)
                {
                    // Each button captures its own row, so a click marks that row as the target
                    // for the upload.
                    QuotationButtonNode nodesave = node[i];
                    node[i].ImageBtn.onClick.RemoveAllListeners();
                    node[i].ImageBtn.onClick.AddListener(() =>
                    {
                        ChangeImageNode = nodesave;
                        SelectPicturePanel.Instance.OpenDiaogBack(UploadImageCallback);
                    });
                }
                else
                {
                    node[i].ImageBtn.interactable = false;
                }
               
            }
        }
       
    }

    /// <summary>
    /// 数量计算
    /// </summary>
    /// <param name="value"></param>
    public void CountBack(double value)
    {
        // The value is a change in amount, not a new total. Going through TotalCount applies the
        // clamp, CallBack and the label update.
        TotalCount += value;
    }

    /// <summary>
    /// 删除回调
    /// </summary>
    /// <param name="value"></param>
    private  void DeleteBack(string value)
    {
        if (DeleteCallBack!=null)
        {
            DeleteCallBack(value);
        }
    } 
    
    private  void ChangeBack(bool value)
    {
        if (ChangedCallback!=null)
        {
            ChangedCallback(value);
        }
    }

    /// <summary>
    /// Runs after a picture is chosen. On success it uploads the file, and when the upload returns
    /// a result, it loads the first returned URL into ChangeImageNode and stores that URL. A failed
    /// upload shows a toast with the error. Either way, the target row is cleared and the loading
    /// panel closes.
    /// </summary>
    public void UploadImageCallback(Texture2D texture,string ImagePath,bool succeeded)
    {
       
        if (succeeded)
        {
            ZFTools.OpenLoadingPanel("正在上传", true);
            PCController.pcController.personUploadFiles(ImagePath, name, (n, tempData) =>
            {
                if (n && tempData.IsOperationSuccess)
                {
                    if (tempData.Result.Count >0)
                    {
                        string uploadImageAddress = tempData.Result[0].FileUrl;
                        for (int i = 0; i < node.Count; i++)
                        {
                            if (node[i] == ChangeImageNode)
                            {
                                // An empty URL leaves the row's image as it was.
                                if(string.IsNullOrEmpty(uploadImageAddress))
                                    break;
                                Coroutines.Add(QuotationProductNodeLoadSprite(uploadImageAddress, node[i].image));
                                StartCoroutine(Coroutines[Coroutines.Count - 1]);
                                node[i].imageUrl = uploadImageAddress;
                                break;
                            }
                        }
                    }
                    else
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                            "图片上传失败.请重新尝试." + tempData.ErrorMessage, 0);
                    }
                   
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("图片上传失败.请重新尝试."+tempData.ErrorMessage, 0);
                }
                ChangeImageNode = null;
                ZFTools.CloseLoadingPanel();
            });
        }
       
    }

    /// <summary>
    /// 重置序号
    /// </summary>
    public void ResetOrder()
    {
      // Visible rows are numbered from 1 with no gaps, and hidden rows are skipped. For example,
      // visible rows at indices 0, 2 and 3 show 1, 2 and 3.
      int count = 1;
      for(int i=0;i<node.Count;i++)
        {
           if(node[i].item.activeSelf)
            {
                node[i].orderText.text = count.ToString();
                count++;
            }
        }
    }

    
    //检查池子是否够用
    private bool CreateProduct(int count)
    {
        // Returns false only when no prefab is set. Otherwise the pool holds at least count rows
        // afterwards.
        if (productPrefab == null)
        {
            return false;
        }
        if (node == null)
        {
            node = new List<QuotationButtonNode>();
        }
        // The pool only grows. New rows take their 1-based position as their name and their index.
        for (var i = node.Count; i < count; i++)
        {
            GameObject go = GameObject.Instantiate<GameObject>(productPrefab);
            go.name = (i + 1).ToString();
            go.transform.SetParent(productParent);
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;

            QuotationButtonNode nd = go.GetComponent<QuotationButtonNode>();
            if (nd != null)
            {
                nd.item = go;
                nd.index = i;
            }
            node.Add(nd);
        }
        // Every row is hidden here, so CreatePool shows only the first count rows.
        for (var i = 0; i < node.Count; i++)
        {
            node[i].item.SetActive(false);
        }
        return true;
    }

    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// Downloads an image into a row and sizes it by aspect ratio.
    /// </summary>
    private IEnumerator QuotationProductNodeLoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error)&&www.isDone)
        {
            Texture2D tex = www.texture;
            Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            image.sprite = sp;
            // Wide images get a width of 133, and tall or square images get a height of 100. A
            // 400×200 image becomes 133×66.5, and a 200×400 image becomes 50×100.
            if (tex.width > tex.height)
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(133, 133f / tex.width * tex.height);
            }
            else
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(100f / tex.height * tex.width, 100);
            }   
        }
        // The counter goes down on error too, because a failed load leaves the sprite unchanged
        // but still ends.
        CoroutinesCount--;
        yield break;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Stops loads, detaches the amount and delete handlers, clears the images and hides every
        // row.
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();
        CoroutinesCount = 0;
       
        if (node != null)
        {
            for (int i = 0; i < node.Count; i++)
            {
                node[i].AmountCallBack -= CountBack;
                node[i].deleteCallBack -= DeleteBack;
                node[i].image.sprite = null;
                node[i].item.SetActive(false);
            }
        }
        // The field is reset directly, so CallBack is not called and the label keeps its last
        // text.
        tempOrders = null;
        totalCount = 0;
    }

    /// <summary>
    /// Sets AmountCallBack to null on visible rows. This removes every subscriber, not only
    /// CountBack, while hidden rows keep theirs.
    /// </summary>
    public void DeleteAmmountCallback()
    {
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].item.activeSelf)
            {
                node[i].AmountCallBack = null;
            }
        }
    }


    private DetailsInfo GetReadInfo(string roomGUID, string id, string priceID)
    {
        // Returns null when there is no saved data or it is empty.
        if (_writeData != null && _writeData.info.Count>0)
        {
            DetailsInfo detailsInfo = new DetailsInfo();

            foreach (var item in _writeData.info)
            {
                if (item.RoomGUID == roomGUID&&item.ID==id&&item.PriceID==priceID)
                {
                    detailsInfo = item;
                    break;
                }
            }
            // Gives the first entry that matches on room, ID and price ID. If none matches, it
            // gives a new DetailsInfo with no ID, which CreatePool treats as no saved edit.
            return detailsInfo;
        }
        return null;
    }

    /// <summary>
    /// Gives the description of the first matching order detail, or an empty string when none matches.
    /// </summary>
    private string GetDescription(int id, int priceID)
    {
        if (tempOrders!=null)
        {
            string description = string.Empty;
            foreach (var item in tempOrders.Details)
            {
                if (item.ProductID==id&&item.PriceID==priceID)
                {
                    description = item.ProductMaterialDescription;
                    break;

                }
            }
            return description;
        }
        return string.Empty;
    }


    /// <summary>
    /// Builds one DetailsData per product not marked deleted, reading row i for product i.
    /// </summary>
    public List<DetailsData> Details
    {
        get
        {
            List<DetailsData> tempCount = new List<DetailsData>();
            
            if (SortData==null)
            {
                return null;
            }

            for (var i = 0; i < sortData.Count;i++)
            {
                if (!sortData[i].IsDeleted)
                {
                    DetailsData details = new DetailsData();
                    details.RoomGUID = sortData[i].RoomGUID;
                    details.SolutionGUID = solutionGUID;
                    details.IsCustomizedImage = false;
                    // An empty PriceID becomes 0, as in CreatePool.
                    details.PriceID = string.IsNullOrEmpty(sortData[i].PriceID) ? 0 : int.Parse(sortData[i].PriceID);
                    details.ProductID = int.Parse(sortData[i].ID);
                    details.ProductName = node[i].nameInput.text;
                    details.ProductSpecification = node[i].sizeInput.text;
                    details.ProductMaterialDescription = node[i].describInput.text;
                    details.ProductUnit =  node[i].unitText.text;
                    details.ProductCount = node[i].NumberCount;
                    details.Price = node[i].originPrice;
                    details.ModifiedPrice =  double.Parse(node[i].priceInput.text);
                    if (node[i].originPrice==0)
                    {
                        details.PriceDiscount = 0;
                    }
                    else
                    {
                        // The discount is the edited price over the original price, rounded to six
                        // decimals. For example, 80 / 100 gives 0.8, and 1 / 3 gives 0.333333. An
                        // original price of 0 gives a discount of 0 instead of a division.
                        details.PriceDiscount = double.Parse(string.Format("{0:F6}", (double.Parse(node[i].priceInput.text)/node[i].originPrice)));
                    }
                    
                    details.FormulaModifiledAmount = node[i].totalCount;
                    details.ProductImageUrl = node[i].imageUrl;
                    // The room name comes from the group's title text, not from the row.
                    details.RoomName = title.text;
                    tempCount.Add(details);
                }
                
            }
            
            
            return tempCount;
        }
    }


    //暂存数据
    public List<TempNode> TempData
    {
        // Collects the visible rows as strings. IDs and company data come from sortData, and the
        // rest comes from the row's current inputs.
        get
        {
            
            List<TempNode> TempNodes = new List<TempNode>();
            if (sortData==null)
            {
                return null;
            }
            for (var i = 0; i < sortData.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    TempNode tempNode = new TempNode();
                    tempNode.ID = sortData[i].ID;
                    tempNode.CompanyID = sortData[i].CompanyID;
                    tempNode.CompanyName = sortData[i].CompanyName;
                    tempNode.Name = node[i].nameInput.text;
                    tempNode.Size = node[i].sizeInput.text;
                    tempNode.Unit = node[i].unitText.text;
                    // A row with no image sprite gets no texture.
                    tempNode.texture = node[i].image.sprite != null ? node[i].image.sprite.texture : null;
                    tempNode.LogoTexture = node[i].Logoimage.mainTexture as Texture2D; 
                    tempNode.Number = node[i].NumberCount.ToString();
                    tempNode.Price = node[i].Price.ToString();
                    tempNode.modifyPrice = node[i].originPrice.ToString();
                    tempNode.Count = node[i].totalCount.ToString();
                    tempNode.Description = node[i].describInput.text;
                    TempNodes.Add(tempNode);
                }

            }

            return TempNodes;
        }
    }

    /// <summary>
    /// Builds the records that later fill saved edits through GetReadInfo.
    /// </summary>
    public List<DetailsInfo> WriteData
    {
        get
        {
            List<DetailsInfo> TempNodes = new List<DetailsInfo>();

            if (sortData == null)
            {
                return null;
            }

            // Returns null when the pool size differs from the data count, which happens after a
            // shorter list follows a longer one.
            if (node == null || SortData.Count == 0 || SortData.Count != node.Count)
            {
                return null;
            }
            for (var i =0;i<SortData.Count;i++)
            {
                // Deleted products and hidden rows are left out.
                if (node[i].gameObject.activeSelf&&!SortData[i].IsDeleted)
                {
                    DetailsInfo d = new DetailsInfo();
                    d.ID = node[i].productID.ToString();
                    d.Name = node[i].nameInput.text;
                    d.GuiGe = node[i].sizeInput.text;
                    d.imageurl = node[i].imageUrl;
                    d.count = node[i].NumberCount;
                    d.modifyPrice = node[i].Price;
                    d.price = node[i].originPrice;
                    d.Description = node[i].describInput.text;
                    d.RoomName = node[i].RoomName;
                    d.unit = node[i].unitText.text;
                    
                    d.RoomGUID = SortData[i].RoomGUID;
                    d.SolutionGuid = SortData[i].SolutionGuid;
                    d.PriceID = SortData[i].PriceID;
                    d.CompanyID = SortData[i].CompanyID;
                    d.CompanyName = SortData[i].CompanyName;
                    
                    TempNodes.Add(d);
                }
            }
            return TempNodes;
        }
    }

    /// <summary>
    /// Stops any image load still running when the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();
        CoroutinesCount = 0;
    }
    /// <summary>
    /// Receives each change of TotalCount as a difference, after clamping.
    /// </summary>
    public System.Action<double> CallBack;
}
