/*
 * Pages through a material library in a side panel, fills a grid with one item per material, and
 * lets the user apply a chosen material to the part selected in ChangeMatNodePanel. Assigning
 * PageIndex clears the grid and asks PCController for that page; MaterialsCallBack then works out
 * the page count and hands the list to CreateMaterials. CreateMaterials builds the items, takes
 * thumbnails from a disk cache where a file exists, and queues the rest in waitLoading.
 * ChangeMatPanellLoadImage drains that queue, downloading and caching each image. Each started
 * loader is kept in loadingCoroutine so CloseRestPageCtl can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Object = UnityEngine.Object;

public class ChangeMatPageCtl : MonoBehaviour
{
   
    /// <summary>
    /// Thumbnails still to download. Each entry maps "url" to the image address, "image" to the
    /// Image to fill, and "name" to the material ID used as the cache folder. The queue is cleared
    /// on every page load and by CloseRestPageCtl.
    /// </summary>
    List<Dictionary<string, object>> waitLoading=new List<Dictionary<string, object>>();
    public GameObject ChangeMatPrefab;
    public Transform ParentTrans;
    public Image dragImage;
    public Button PreBtn;
    public Button NextBtn;
    public InputField pageIndexField;
    [HideInInspector]
    public int PageCount;
    [HideInInspector]
    public int categoryID;
    [HideInInspector]
    public int PageNum;
    [HideInInspector]
    public int Type;
    [HideInInspector]
    public string SearchChar;
    /// <summary>
    /// Pages are numbered from 1.
    /// </summary>
    private int pageindex=1;
	public Text PageCountText;
	public GameObject BigShowObj;
	public Image bigshowImage;
	public Image bigshowLogoImage;
	public GameObject BigShowLoading;
	public Text bigshowName;
	public Text bigshowBrand;
    /// <summary>
    /// Each loader coroutine this class starts is added here, and entries are removed only by
    /// CloseRestPageCtl.
    /// </summary>
    public List<IEnumerator> loadingCoroutine = new List<IEnumerator>();
    /// <summary>
    /// Assigning always reloads, even with the same value, and nothing clamps it here. The buttons
    /// rely on SetBtnState disabling them at the ends, and the page field clamps before assigning.
    /// </summary>
    public int PageIndex
    {
        get
        {
            return pageindex;
        }
        set
        {
            pageindex = value;
            SetBtnState();
            LoadMaterails();
        }
    }


	/// <summary>
	/// Prev is off on page 1 and Next is off on the last page. When PageCount is 1, both are off.
	/// </summary>
	public void SetBtnState() {
		if (pageindex == 1) {
			PreBtn.interactable = false;
		} else {
			PreBtn.interactable = true;
		}
		if (PageIndex == PageCount) {
			NextBtn.interactable = false;
		} else {
			NextBtn.interactable = true;
		}
	}
    // Use this for initialization
    public void Start()
    {
        PreBtn.onClick.AddListener(() =>
        {
            PageIndex--;
        });

        NextBtn.onClick.AddListener(() =>
        {
            PageIndex++;

        });

        pageIndexField.onEndEdit.AddListener((string a) =>
        {
            int index = 0;
            if (int.TryParse(pageIndexField.text,out index))
            {
                // With PageCount 5, typing 9 gives 5, and typing 0 or -3 gives 1. Text that does
                // not parse leaves the page unchanged.
                index = index >= 1 ? (index <= PageCount ? index : PageCount) : 1;
                PageIndex = index;
            }
        });
    }


    public void SetPageState(int id,int num,int type,string searchchar = null)
    {
        this.categoryID = id;
        this.PageNum = num;
        this.Type = type;
        this.SearchChar = searchchar;
        // PageCount is reset to 1 so both buttons stay disabled until the response gives the real
        // count. The PageIndex assignment below starts the load.
        this.PageCount = 1;
        PageIndex = 1;
    }

    /// <summary>
    /// 加载材质库信息
    /// </summary>
    void LoadMaterails()
    {
        // 销毁子对象
        DestroyTransPrefab();
        // The grid is always emptied, but a request is sent only when the panel is active, its
        // parent has an open PanelMoveXEvent, and ZFTools.IsCurrentScene(1) holds.
        waitLoading.Clear();
        if (this != null && this.gameObject != null && this.gameObject.activeSelf && this.transform.parent.GetComponent<PanelMoveXEvent>() != null && this.transform.parent.GetComponent<PanelMoveXEvent>().IsOpen && ZFTools.IsCurrentScene(1))
        {
            // The queue was just cleared, so this run finds nothing to load. The thumbnails are
            // fetched by the run that CreateMaterials starts.
            var tt = ChangeMatPanellLoadImage();
            StartCoroutine(tt);
            loadingCoroutine.Add(tt);
            pageIndexField.text = PageIndex.ToString();
            PCController.pcController.personGetMaterials(categoryID, PageIndex, PageNum, Type, SearchChar, MaterialsCallBack);
        }

    }

    // 删除对象
    public void DestroyTransPrefab()
    {
        if (ParentTrans.childCount >= 1)
        {
            // The children are walked backwards because DestroyImmediate removes each one from the
            // hierarchy at once, which shifts the indexes of the later ones.
            for (int i = ParentTrans.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(ParentTrans.GetChild(i).gameObject);
            }
        }
        // Frees the textures and sprites that belonged to the destroyed thumbnails.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
	/// <summary>
	/// Each item calls this through setBigSHow. A non-empty URL is downloaded into the large image
	/// with BigShowLoading shown; otherwise the given sprite is used directly.
	/// </summary>
	public void SetBigShow(string imageUrl,string ID,Sprite sprite,Sprite Logo,string name,string brand)
	{
		if (!string.IsNullOrEmpty (imageUrl)) {
            DownLoadUIManger.Instance.DownLoadTexture(imageUrl, bigshowImage,ID,true,BigShowLoading);
		} else {
			bigshowImage.sprite = sprite;
		}

		if (Logo != null) {
			bigshowLogoImage.gameObject.SetActive(true);
			int imageW = Logo.texture.width;
			int imageH = Logo.texture.height;
			float maxW = 168;
			float maxH = 45;
			// The logo is fitted into a 168x45 box with its aspect kept. A 400x100 logo scaled to
			// width 168 is 42 high, so it becomes 168x42. A 200x100 logo would be 84 high, so it
			// becomes 90x45.
			if ((maxW / imageW) * imageH > maxH) {
				bigshowLogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2((maxH / imageH) * imageW, maxH);
			} else {
				bigshowLogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(maxW, (maxW / imageW) * imageH);
			}
			bigshowLogoImage.sprite = Logo;
		} else {
			bigshowLogoImage.gameObject.SetActive(false);
			bigshowLogoImage.sprite = null;
		}

		bigshowName.text = name;
		bigshowBrand.text = brand;
	}

    void MaterialsCallBack(bool state, MaterialsReponseResultData data) 
    {
        // A response that arrives after the panel was destroyed or hidden is dropped. A response
        // is also ignored unless EditSculptureFurredCeiling is editing a mini model material.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf) return;
        if (data != null&&EditSculptureFurredCeiling.Instance!=null&&EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            if (state && data.IsOperationSuccess)
            {
                if (data.Result.Materials != null&&data.Result.Materials.Count>0)
                {
					// For example, 45 records with PageNum 20 gives ceil(2.25), which is 3 pages.
					// An empty list shows a toast and leaves PageCount unchanged.
					PageCount = Mathf.CeilToInt((float)data.Result.RecordCount / (float)PageNum);
					PageCountText.text = string.Format("/{0}",PageCount);
                    SetBtnState();
                    CreateMaterials(data.Result.Materials);
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("暂无材质", 0);
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
    }

    private void CreateMaterials(List<MaterialLibraryData> jsonData)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf) return;
        ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 11 ");
        if (jsonData.Count <= 0)
        {
            return;
        }
        foreach (var matData in jsonData)
        {
            GameObject objCreate = Instantiate(ChangeMatPrefab, ParentTrans);
            ChangeMatItem matitem = objCreate.GetComponent<ChangeMatItem>();
            // The item gets the callbacks and objects it needs for the large preview and for drag
            // and drop.
            matitem.setBigSHow = SetBigShow;
            matitem.DragImage = dragImage;
            matitem.BigShowObj = BigShowObj;
            matitem.NameText.text = matData.Name;
            matitem.ID = matData.ID;
			// The large image URL is set only when it differs from the thumbnail URL.
			if (matData.DisplayBigImageUrl != matData.DisplayImageUrl) {
				matitem.ImageUrl = matData.DisplayBigImageUrl;
			}
            matitem.SpriteSet = matData.IsCustomerFavorite;
            // A click applies the material to the selected part and refreshes the node panel with
            // the item's current sprite texture. It then reports the material through
            // personAddFavorite and shows a toast if that call fails. With no part selected, it
            // only shows a hint.
            matitem.ClickBtn.onClick.AddListener(() =>
            {
                if (UIBaseManger.GetWindow<ChangeMatNodePanel>().CurSelectMat != null)
                {
                    ShareMethods.shareMethods.miniModelChangMaterial
                    .changeMiniModelMaterial(matData, UIBaseManger.GetWindow<ChangeMatNodePanel>().CurSelectMat);
                    UIBaseManger.GetWindow<ChangeMatNodePanel>().ChangeMatRefresh(matData, matitem.Image.sprite.texture);
                    PCController.pcController.personAddFavorite(ZFTools.GetCustomerID(), 7, matitem.ID,
                        ((bool n, defaultData data) =>
                    {
                        if (!n || !data.IsOperationSuccess)
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(string.Format("添加到已使用失败，请检查网络状况{0}", data.ErrorMessage));
                        }
                    }));
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先选择替换部分，或将材质拖拽至替换位置");
                }
            });
            ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 22 ");
            // This entry is queued below only when no cached thumbnail exists.
            Dictionary<string,object> dic = new Dictionary<string, object>();
            dic["url"] = matData.DisplayImageUrl;
            dic["image"] = matitem.Image;
            dic["name"] = matData.ID;
            bool loadSucc = false;
            string name = Path.GetFileName(matData.DisplayImageUrl);
            // ChangeMatPanellLoadImage writes downloads to this same path (material ID and file
            // name), so a later visit to the page reads the image from disk.
            string cachePath = ShareMethods.materialsPath(matData.ID.ToString(), name);
			if (DisplaySprite (cachePath) != null) {
				matitem.Image.sprite = DisplaySprite (cachePath);
				matitem.Image.rectTransform.sizeDelta = new Vector2 (126, 126);
                loadSucc = true;
			} 
            if (!loadSucc) {
                waitLoading.Add(dic);
            }
           
            ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 33 ");
			// The company logo is read from a local file and shown only when that file exists. It
			// is fitted into 55x15 by the same rule as the large preview; a 110x20 logo becomes
			// 55x10.
			string logoUrl = ZFTools.GetLogoPath (matData.CompanyID.ToString());
			if (!string.IsNullOrEmpty (logoUrl) && ZFTools.isExit (logoUrl)) {
				matitem.LogoImage.gameObject.SetActive(true);
				matitem.LogoImage.sprite = ZFTools.DisplaySprite (logoUrl);
				int imageW = matitem.LogoImage.sprite.texture.width;
				int imageH = matitem.LogoImage.sprite.texture.height;
				float maxW = 55;
				float maxH = 15;
				if ((maxW / imageW) * imageH > maxH) {
					matitem.LogoImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 ((maxH / imageH) * imageW, maxH);
				} else {
					matitem.LogoImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 (maxW, (maxW / imageW) * imageH);
				}
			} else {
				matitem.LogoImage.gameObject.SetActive(false);
			}
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 44 ");
        


        // This is the same gate as in LoadMaterails. This run is the one that drains the queued
        // thumbnails.
        if (this != null && this.gameObject != null && this.gameObject.activeSelf && this.transform.parent.GetComponent<PanelMoveXEvent>() != null && this.transform.parent.GetComponent<PanelMoveXEvent>().IsOpen && ZFTools.IsCurrentScene(1))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 55 ");
            var tt = ChangeMatPanellLoadImage();
            StartCoroutine(tt);
            loadingCoroutine.Add(tt);
        }
    }


    IEnumerator ChangeMatPanellLoadImage()
    {
        // Unlike LoadMaterails, this check lets a parent with no PanelMoveXEvent pass.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf||!this.enabled||(this.transform.parent.GetComponent<PanelMoveXEvent>()!=null && !this.transform.parent.GetComponent<PanelMoveXEvent>().IsOpen))
        {
            yield return null;
            yield break;
        }
        while (waitLoading.Count>0)
        {
           
            var tempobj = waitLoading[0];
            string url=tempobj["url"].ToString();
            Image image=tempobj["image"] as Image;
            string name = tempobj["name"].ToString();
            // Each queued thumbnail is downloaded one at a time; the entry is removed after each
            // attempt, so a failed URL or a destroyed Image is skipped rather than requested again.
            WWW www = new WWW(url);
            yield return www;

            // If the Image was destroyed while downloading, because the page changed, the bytes
            // are neither cached nor shown.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                if (image != null)
                {
                    string imgname = Path.GetFileName(url);
                    string cachePath = ShareMethods.materialsPath(name, imgname);

                    ShareMethods.CreateAssetsFile(cachePath, www.bytes, www.bytes.Length);
                    var tex2d = www.texture;
                    Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
                    image.sprite = sprite;
                    image.rectTransform.sizeDelta = new Vector2(126, 126);
                }
             
            }
            // The panel can clear waitLoading, or another run can take the same entry, while this
            // coroutine is suspended on the download, so the entry is removed by reference.
            waitLoading.Remove(tempobj);
            // Releases textures that are no longer referenced after each thumbnail, instead of
            // once at the end.
            Resources.UnloadUnusedAssets();

        }
    


    }
    /// <summary>
    /// 关闭协程
    /// </summary>
    public void CloseRestPageCtl() {
        // Clearing the queue also ends loops that are still running once their current download
        // finishes.
        this.waitLoading.Clear();
        foreach (IEnumerator item in loadingCoroutine)
        {
            if (item!=null)
            {
                StopCoroutine(item);
            }
        }
        loadingCoroutine.Clear();
    }

    /// <summary>
    /// Returns null when the cache file does not exist.
    /// </summary>
    private Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;
        Texture2D texture = this.ReadTexture(url);
        if (texture != null)
        {
            sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }

    private Texture2D ReadTexture(string url)
    {
        if (!File.Exists(url))
        {
            return null;
        }
        FileStream fileStream = new FileStream(url, FileMode.Open);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] mTextureByte = new byte[fileStream.Length];
        fileStream.Read(mTextureByte, 0, mTextureByte.Length);
        fileStream.Close();
        fileStream.Dispose();
        // The 2x2 size is only a placeholder, because LoadImage resizes the texture to the decoded
        // image.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(mTextureByte);
        tex.Apply();
        return tex;
    }
}
