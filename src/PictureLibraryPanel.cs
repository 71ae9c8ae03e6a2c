/*
 * Drives a three-tab gallery panel for photos (type 0), render results (types 1 to 5) and CAD
 * images (type 6). Open destroys the old nodes, clears the lists and calls fnEffectPictureLibrary
 * with "PhotoList". createGObjByData sorts received RoomImage entries into three lists, and
 * CreatePicture builds one prefab node per entry under each tab's parent, naming nodes so a tap
 * can index the matching URL list. setCurRenderProgress applies cloud render progress to labels
 * found by render ID, while edit-mode deletion and the detail viewer both go through
 * DeleteCallBack, which prunes the lists and rebuilds all nodes via Refresh. Thumbnail downloads
 * run as coroutines kept in Coroutines so Close can stop them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class PictureLibraryPanel : UIBase
{
	public string CloudPanorama { get; private set; }

	/// <summary>
	/// Switching edit mode relabels the edit button, toggles selection marks on eligible nodes,
	/// empties the pending delete list and shows or hides the delete button; setting the current
	/// value again does nothing. Main images are never put in selection mode, render nodes only
	/// once they have an image path, and CAD nodes are not touched.
	/// </summary>
	public bool EditorState
	{
		get
		{
			return this.editorState;
		}
		set
		{
			if (this.editorState == value)
			{
				return;
			}
			// The label takes one text when entering edit mode and the other when leaving it.
			this.editorBtn.GetComponentInChildren<Text>().text = ((!value) ? "选择" : "取消");
			for (int i = 0; i < this._renderNode.Count; i++)
			{
				if (!this._renderNode[i].isMainImage && !string.IsNullOrEmpty(this._renderNode[i].imagePath))
				{
					this._renderNode[i].SelectImageState(value);
				}
			}
			for (int j = 0; j < this._picNode.Count; j++)
			{
				if (!this._picNode[j].isMainImage)
				{
					this._picNode[j].SelectImageState(value);
				}
			}
			this.deleteGUID.Clear();
			this.delBtn.gameObject.SetActive(value);
			this.editorState = value;
		}
	}

	public override void Init()
	{
		// Leaving edit mode before closing drops selection marks and hides the delete button, so
		// the next open starts unselected.
		this.closeBtn.onClick.AddListener(delegate()
		{
			if (this.EditorState)
			{
				this.EditorState = false;
			}
			this.Close();
		});
		// Each tab handler returns early when its tab is already showing, so the underline tween
		// is not restarted; otherwise it leaves edit mode, shows only its own container,
		// highlights its own label and slides GreenLine to the tab's x position (-150, -12 and 136
		// for render, photo and CAD).
		this.RenderBtn.onClick.AddListener(delegate()
		{
			if (this.RenderParent.activeSelf)
			{
				return;
			}
			if (this.EditorState)
			{
				this.EditorState = false;
			}
			this.RenderParent.SetActive(true);
			this.ShotParent.SetActive(false);
			this.CADshotParent.SetActive(false);
			this.RenderBtn.GetComponentInChildren<Text>().color = ZFTools.BrandGreen;
			this.ShotBtn.GetComponentInChildren<Text>().color = this.TextColor;
			this.CADshotBtn.GetComponentInChildren<Text>().color = this.TextColor;
			this.GreenLine.DOLocalMoveX(-150f, 0.2f, false);
		});
		this.ShotBtn.onClick.AddListener(delegate()
		{
			if (this.ShotParent.activeSelf)
			{
				return;
			}
			if (this.EditorState)
			{
				this.EditorState = false;
			}
			this.RenderParent.SetActive(false);
			this.CADshotParent.SetActive(false);
			this.ShotParent.SetActive(true);
			this.ShotBtn.GetComponentInChildren<Text>().color = ZFTools.BrandGreen;
			this.RenderBtn.GetComponentInChildren<Text>().color = this.TextColor;
			this.CADshotBtn.GetComponentInChildren<Text>().color = this.TextColor;
			this.GreenLine.DOLocalMoveX(-12f, 0.2f, false);
		});
		this.CADshotBtn.onClick.AddListener(delegate()
		{
			if (this.CADshotParent.activeSelf)
			{
				return;
			}
			if (this.EditorState)
			{
				this.EditorState = false;
			}
			this.CADshotParent.SetActive(true);
			this.RenderParent.SetActive(false);
			this.ShotParent.SetActive(false);
			this.ShotBtn.GetComponentInChildren<Text>().color = this.TextColor;
			this.RenderBtn.GetComponentInChildren<Text>().color = this.TextColor;
			this.CADshotBtn.GetComponentInChildren<Text>().color = ZFTools.BrandGreen;
			this.GreenLine.DOLocalMoveX(136f, 0.2f, false);
		});
		this.editorBtn.onClick.AddListener(delegate()
		{
			this.EditorState = !this.EditorState;
		});
		// Sends the selected GUIDs joined by underscores, e.g. ["a1","b2"] becomes "a1_b2", then
		// removes them locally; DeleteCallBack must run before Clear because it reads this same
		// list.
		this.delBtn.onClick.AddListener(delegate()
		{
			string jsonvalue = string.Join("_", this.deleteGUID.ToArray());
			CUserInterface.userInterface.fnDeleteSolutionTexture(jsonvalue);
			this.DeleteCallBack(this.deleteGUID, 2);
			this.deleteGUID.Clear();
			this.EditorState = false;
		});
		// Edit mode starts off, so the delete button starts hidden.
		this.delBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Takes the small URL of the entry flagged isMainPhoto in the current program data, keeping
	/// the last flagged one if several are; once set it is reused until Close resets it to empty,
	/// and it stays empty when none is flagged.
	/// </summary>
	private void SetMainImage()
	{
		if (!string.IsNullOrEmpty(this.mainImageSmallURL))
		{
			return;
		}
		for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
		{
			if (ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto)
			{
				this.mainImageSmallURL = ShareMethods.currentProgramData.solutionTextures[i].SmallImageUrl;
			}
		}
	}

	/// <summary>
	/// Stops camera orbit rotation while the panel is open in 3D mode (Close turns it back on),
	/// destroys every node and clears the data and URL lists before requesting the list. No nodes
	/// are built here; createGObjByData builds them.
	/// </summary>
	public override void Open(string str)
	{
		base.Open(str);
		UnityToPC.unityToPC.OpenEffectPictureLibraryType = 0;
		if (GlobalObject.camera3D != null && ShareMethods.is3D)
		{
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
		}
		if (this.renderParent.childCount > 0)
		{
			// Children are destroyed from the last index down because DestroyImmediate removes a
			// child at once, which would shift the indices under an ascending loop.
			for (int i = this.renderParent.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.DestroyImmediate(this.renderParent.GetChild(i).gameObject);
			}
		}
		if (this.pictureParent.childCount > 0)
		{
			for (int j = this.pictureParent.childCount - 1; j >= 0; j--)
			{
				UnityEngine.Object.DestroyImmediate(this.pictureParent.GetChild(j).gameObject);
			}
		}
		if (this.cadParent.childCount > 0)
		{
			for (int k = this.cadParent.childCount - 1; k >= 0; k--)
			{
				UnityEngine.Object.DestroyImmediate(this.cadParent.GetChild(k).gameObject);
			}
		}
		this.renderImage.Clear();
		this.pictureImage.Clear();
		this.CADImage.Clear();
		this.pictureUrl.Clear();
		this.renderUrl.Clear();
		this.cadUrl.Clear();
		CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
	}

	/// <summary>
	/// Appends to whatever the three lists hold, so Open's clearing is what keeps entries from
	/// doubling; types outside 0 to 6 are dropped.
	/// </summary>
	public void createGObjByData(string str)
	{
		this.JsonValue = str;
		for (int i = 0; i < this.RLibray.RoomImages.Count; i++)
		{
			int type = this.RLibray.RoomImages[i].Type;
			switch (type)
			{
			case 0:
				this.pictureImage.Add(this.RLibray.RoomImages[i]);
				break;
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				this.renderImage.Add(this.RLibray.RoomImages[i]);
				break;
			case 6:
				this.CADImage.Add(this.RLibray.RoomImages[i]);
				break;
			}
		}
		this.CreatePicture();
	}

	/// <summary>
	/// Parses JsonValue on every read, so each access returns new RoomImage objects; the loop in
	/// createGObjByData parses the string again on each pass.
	/// </summary>
	public RoomImageLibrary RLibray
	{
		get
		{
			return JsonConvert.DeserializeObject<RoomImageLibrary>(this.JsonValue);
		}
	}

	/// <summary>
	/// SetMainImage runs first because Create compares each thumbnail URL with mainImageSmallURL to
	/// flag the main image. Each page control then returns to page 1.
	/// </summary>
	private void CreatePicture()
	{
		this.SetMainImage();
		this.Create(PictureLibraryPanel.libraryType.picture, this.pictureImage, this.pictureParent, this._picNode);
		this.Create(PictureLibraryPanel.libraryType.render, this.renderImage, this.renderParent, this._renderNode);
		this.Create(PictureLibraryPanel.libraryType.cad, this.CADImage, this.cadParent, this._cadNode);
		this.RenderPageCtr.ChangePage(1);
		this.ShotPageCtr.ChangePage(1);
		this.CadPageCtr.ChangePage(1);
	}

	/// <summary>
	/// Builds one prefab node per entry of list under parent and refills tempNode in the same
	/// order, so tempNode[i] belongs to list[i] and carries index i.
	/// </summary>
	private void Create(PictureLibraryPanel.libraryType _libraryType, List<RoomImage> list, Transform parent, List<PictureLibraryNode> tempNode)
	{
		tempNode.Clear();
		int nameNumber = 0;
		for (int i = 0; i < list.Count; i++)
		{
			GameObject nodeObject = UnityEngine.Object.Instantiate<GameObject>(this.picturePrefab, parent);
			// Panorama nodes are named with their list index plus a "110" suffix, e.g. index 2
			// gives "2110"; these names don't advance nameNumber.
			if (list[i].Type == 3)
			{
				nodeObject.name = i.ToString() + "110";
			}
			else
			{
				// For non-panorama items this counter is only a numeric placeholder; photo and CAD
				// items with a path get their index in pictureUrl or cadUrl as the name further down.
				nodeObject.name = nameNumber.ToString();
				nameNumber++;
			}
			nodeObject.transform.localEulerAngles = Vector3.zero;
			nodeObject.transform.localScale = Vector3.one;
			PictureLibraryNode pictureLibraryNode = nodeObject.GetComponent<PictureLibraryNode>();
			if (pictureLibraryNode == null)
			{
				pictureLibraryNode = nodeObject.AddComponent<PictureLibraryNode>();
			}
			pictureLibraryNode.cloudRenderID = list[i].CloudRenderID;
			pictureLibraryNode.index = i;
			pictureLibraryNode.guid = list[i].imageID;
			pictureLibraryNode.soltionGuid = list[i].HouseGUID;
			pictureLibraryNode.roomgGUid = list[i].RoomGUID;
			pictureLibraryNode.type = list[i].Type;
			pictureLibraryNode.imagePath = list[i].imagepath;
			// Unsubscribing before subscribing keeps a single subscription even if the same node
			// passes through here twice.
			pictureLibraryNode.CallBack -= this.ClickPictureBacak;
			pictureLibraryNode.CallBack += this.ClickPictureBacak;
			pictureLibraryNode.LoadText.GetComponentInChildren<Text>().text = "";
			// Thumbnails load only for photos, whole-house tours (type 5) and finished renders;
			// e.g. a type 2 render at 40% gets none and only shows progress text. Each coroutine
			// is kept in Coroutines so Close can stop it.
			if (list[i].SmallImageUrl != null && (pictureLibraryNode.type == 0 || pictureLibraryNode.type == 5 || list[i].CloudRenderProgress == 100))
			{
				this.Coroutines.Add(this.PictureLibraryPanelLoadSprite(list[i].SmallImageUrl, pictureLibraryNode.ImageShow, pictureLibraryNode.LoadingImage));
				base.StartCoroutine(this.Coroutines[this.Coroutines.Count - 1]);
				// isMainImage is set only inside this branch; nodes without a thumbnail load keep
				// the prefab's value.
				if (list[i].SmallImageUrl == this.mainImageSmallURL)
				{
					pictureLibraryNode.isMainImage = true;
				}
				else
				{
					pictureLibraryNode.isMainImage = false;
				}
			}
			// Photo and CAD paths are added once each and the node is renamed to the path's
			// position, so two entries with the same path share one index. Render nodes keep their
			// counter names, and panorama paths stay out of renderUrl.
			if (!string.IsNullOrEmpty(list[i].imagepath))
			{
				switch (_libraryType)
				{
				case PictureLibraryPanel.libraryType.picture:
					if (!this.pictureUrl.Contains(list[i].imagepath))
					{
						this.pictureUrl.Add(list[i].imagepath);
					}
					nodeObject.name = this.pictureUrl.IndexOf(list[i].imagepath).ToString();
					break;
				case PictureLibraryPanel.libraryType.render:
					if (list[i].Type != 3 && !this.renderUrl.Contains(list[i].imagepath))
					{
						this.renderUrl.Add(list[i].imagepath);
					}
					break;
				case PictureLibraryPanel.libraryType.cad:
					if (!this.cadUrl.Contains(list[i].imagepath))
					{
						this.cadUrl.Add(list[i].imagepath);
					}
					nodeObject.name = this.cadUrl.IndexOf(list[i].imagepath).ToString();
					break;
				}
			}
			pictureLibraryNode.SelectCallBack -= this.ClickPictureSelectBack;
			pictureLibraryNode.SelectCallBack += this.ClickPictureSelectBack;
			Text text = pictureLibraryNode.LoadText.GetComponentInChildren<Text>();
			text.fontSize = 25;
			// Unfinished cloud jobs get a progress label: a nonzero progress such as 37 shows
			// "37%", zero shows one status text for types 5 and 6 and another for other positive
			// types, and type 0 at zero shows nothing. The label is stored under its CloudRenderID
			// for setCurRenderProgress; a later node with the same ID replaces the earlier one.
			if (list[i].CloudRenderID >= 0 && list[i].CloudRenderProgress < 100)
			{
				if (list[i].CloudRenderProgress != 0)
				{
					text.text = list[i].CloudRenderProgress.ToString() + "%";
				}
				else if (list[i].Type > 0)
				{
					if (list[i].Type == 5 || list[i].Type == 6)
					{
						text.text = "正在生成...";
					}
					else
					{
						text.text = "正在渲染...";
					}
				}
				if (!this.curRenderGObj.ContainsKey(list[i].CloudRenderID))
				{
					this.curRenderGObj.Add(list[i].CloudRenderID, text);
				}
				else
				{
					this.curRenderGObj[list[i].CloudRenderID] = text;
				}
			}
			// The type badge is shown by default and hidden only for photos; the other known types
			// write their label into ShowType.
			pictureLibraryNode.ShowType.transform.parent.gameObject.SetActive(true);
			int type = pictureLibraryNode.type;
			switch (type)
			{
			case 0:
				pictureLibraryNode.ShowType.transform.parent.gameObject.SetActive(false);
				break;
			case 1:
				pictureLibraryNode.ShowType.text = "预览图";
				break;
			case 2:
				pictureLibraryNode.ShowType.text = "高清图";
				break;
			case 3:
				pictureLibraryNode.ShowType.text = "全景图";
				break;
			case 4:
				pictureLibraryNode.ShowType.text = "4K图";
				break;
			case 5:
				pictureLibraryNode.ShowType.text = "全屋漫游";
				break;
			case 6:
				pictureLibraryNode.ShowType.text = "CAD";
				break;
			}
			// Unfinished renders of types 1 to 4 move to the top of their parent; since each moves
			// to index 0 when reached, they end up in reverse list order.
			if (pictureLibraryNode.type > 0 && pictureLibraryNode.type < 5 && list[i].CloudRenderProgress < 100)
			{
				nodeObject.transform.SetSiblingIndex(0);
			}
			tempNode.Add(pictureLibraryNode);
		}
	}

	/// <summary>
	/// Does nothing if no label is registered for setData.RenderID or it has been destroyed. At 100
	/// or more the label and mask are hidden, the matching renderImage entries take the final URLs,
	/// and the first matching render node gets its path, IDs and thumbnail, with the path added to
	/// renderUrl unless it is a panorama. Below 100 the label shows a queued text when status is 0,
	/// otherwise the percent.
	/// </summary>
	public void setCurRenderProgress(string loadingimageURL, int status, SetRenderProgressData setData)
	{
		if (this.curRenderGObj.Count > 0 && this.curRenderGObj.ContainsKey(setData.RenderID) && this.curRenderGObj[setData.RenderID] != null)
		{
			Text text = this.curRenderGObj[setData.RenderID];
			text.fontSize = 25;
			if (setData.RenderProgress >= 100)
			{
				GameObject maskGObj = ShareMethods.GetSubGameObjectBySubName(text.gameObject, "mask");
				if (maskGObj != null)
				{
					maskGObj.SetActive(false);
				}
				text.transform.parent.gameObject.SetActive(false);
				int imageType = 0;
				string imageID = string.Empty;
				string roomGUID = string.Empty;
				string houseGUID = string.Empty;
				// Every entry with this RenderID is updated; if several match, the IDs copied to
				// the node come from the last one.
				foreach (RoomImage roomImage in this.renderImage)
				{
					if (roomImage.CloudRenderID == setData.RenderID)
					{
						roomImage.CloudRenderProgress = 100;
						roomImage.imagepath = setData.ImageURL;
						roomImage.SmallImageUrl = setData.SmallImageURL;
						imageType = roomImage.Type;
						imageID = roomImage.imageID;
						roomGUID = roomImage.RoomGUID;
						houseGUID = roomImage.HouseGUID;
					}
				}
				foreach (PictureLibraryNode pictureLibraryNode in this._renderNode)
				{
					if (pictureLibraryNode.cloudRenderID == setData.RenderID)
					{
						pictureLibraryNode.imagePath = setData.ImageURL;
						pictureLibraryNode.guid = imageID;
						pictureLibraryNode.roomgGUid = roomGUID;
						pictureLibraryNode.soltionGuid = houseGUID;
						this.Coroutines.Add(this.PictureLibraryPanelLoadSprite(setData.SmallImageURL, pictureLibraryNode.ImageShow, pictureLibraryNode.LoadingImage));
						base.StartCoroutine(this.Coroutines[this.Coroutines.Count - 1]);
						if (imageType != 3)
						{
							this.renderUrl.Add(setData.ImageURL);
						}
						return;
					}
				}
				return;
			}
			text.transform.parent.gameObject.SetActive(true);
			if (status == 0)
			{
				text.text = "排队中,请稍等";
			}
			else
			{
				text.text = setData.RenderProgress.ToString() + "%";
			}
			// A server preview, when given, is loaded into the first matching node's loading image
			// only while that still shows the default sprite, so repeated updates download it
			// once. No loading object is passed, so nothing is hidden when it finishes.
			if (string.IsNullOrEmpty(loadingimageURL))
			{
				return;
			}
			foreach (PictureLibraryNode pictureLibraryNode in this._renderNode)
			{
				if (pictureLibraryNode.cloudRenderID == setData.RenderID)
				{
					if (pictureLibraryNode.loadingServeImage.sprite == pictureLibraryNode.DefualtLoadSprite)
					{
						this.Coroutines.Add(this.PictureLibraryPanelLoadSprite(loadingimageURL, pictureLibraryNode.loadingServeImage, null));
						base.StartCoroutine(this.Coroutines[this.Coroutines.Count - 1]);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first render entry whose imageID equals the argument, or null when none does.
	/// </summary>
	private RoomImage FindIndex(string imageID)
	{
		return this.renderImage.Find((RoomImage n) => imageID == n.imageID);
	}

	/// <summary>
	/// Rebuilds every node from the in-memory lists without requesting data again. The URL lists
	/// are cleared first because Create refills them and node names are indices into them.
	/// </summary>
	public void Refresh()
	{
		this.pictureUrl.Clear();
		this.renderUrl.Clear();
		this.cadUrl.Clear();
		if (this.renderParent.childCount > 0)
		{
			for (int i = this.renderParent.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.DestroyImmediate(this.renderParent.GetChild(i).gameObject);
			}
		}
		if (this.pictureParent.childCount > 0)
		{
			for (int j = this.pictureParent.childCount - 1; j >= 0; j--)
			{
				UnityEngine.Object.DestroyImmediate(this.pictureParent.GetChild(j).gameObject);
			}
		}
		if (this.cadParent.childCount > 0)
		{
			for (int k = this.cadParent.childCount - 1; k >= 0; k--)
			{
				UnityEngine.Object.DestroyImmediate(this.cadParent.GetChild(k).gameObject);
			}
		}
		this.CreatePicture();
	}

	/// <summary>
	/// Removes entries whose imageID appears in guid from all three lists, then rebuilds through
	/// Refresh; an empty guid list returns before any rebuild. Each list is walked from the end so
	/// a removal doesn't shift entries not yet checked, and the inner loop stops at the first
	/// match.
	/// </summary>
	public void DeleteCallBack(List<string> guid, int type)
	{
		if (guid.Count <= 0)
		{
			return;
		}
		for (int i = this.renderImage.Count - 1; i >= 0; i--)
		{
			for (int j = 0; j < guid.Count; j++)
			{
				if (this.renderImage[i].imageID.Equals(guid[j]))
				{
					this.renderImage.Remove(this.renderImage[i]);
					break;
				}
			}
		}
		for (int k = this.pictureImage.Count - 1; k >= 0; k--)
		{
			for (int l = 0; l < guid.Count; l++)
			{
				if (this.pictureImage[k].imageID.Equals(guid[l]))
				{
					this.pictureImage.Remove(this.pictureImage[k]);
					break;
				}
			}
		}
		for (int m = this.CADImage.Count - 1; m >= 0; m--)
		{
			for (int n = 0; n < guid.Count; n++)
			{
				if (this.CADImage[m].imageID.Equals(guid[n]))
				{
					this.CADImage.Remove(this.CADImage[m]);
					break;
				}
			}
		}
		this.Refresh();
	}

	/// <summary>
	/// Taps are ignored until the node's thumbnail sprite has loaded, and photo or CAD taps also
	/// need an image path. Types 1, 2 and 4 open ClickPhotoPanel with all render entries, focused
	/// on this node's guid, and close this panel.
	/// </summary>
	private void ClickPictureBacak(GameObject go)
	{
		// The name is parsed as an integer for every type, so it must be numeric; only the photo
		// and CAD branches use the value.
		int pictureIndex = int.Parse(go.name);
		PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();
		if (node.ImageShow.sprite == null)
		{
			return;
		}
		if ((node.type == 0 || node.type == 6) && string.IsNullOrEmpty(node.imagePath))
		{
			return;
		}
		if (node != null)
		{
			if (node.type == 3)
			{
				// Panorama paths ending in .html, compared case-insensitively, are shown as a QR
				// code and opened directly; other paths go to personRenderHousePanorama with the
				// image GUID to get a link, and the loading panel is closed in every outcome.
				if (node.imagePath.ToLower().EndsWith(".html"))
				{
					QrCodeManger.Instance.InitializeQC(node.imagePath, "");
					PictureLibraryPanel.OpenInBrowser(node.imagePath);
				}
				else
				{
					RenderHousePanoramaRequestData requestData = new RenderHousePanoramaRequestData
					{
						RoomGUID = "",
						SolutionGUID = "",
						ImageGUID = node.guid,
						ImageURL = node.imagePath
					};
					ZFTools.OpenLoadingPanel("正在生成链接,请稍候...", true);
					if (requestData != null && !string.IsNullOrEmpty(node.imagePath))
					{
						PCController.pcController.personRenderHousePanorama(requestData, delegate(bool n, RenderHousePanoramaReponseData tempData)
						{
							ZFTools.CloseLoadingPanel();
							if (n && tempData.IsOperationSuccess && !string.IsNullOrEmpty(tempData.Result))
							{
								QrCodeManger.Instance.InitializeQC(tempData.Result, "");
								PictureLibraryPanel.OpenInBrowser(tempData.Result);
							}
							else
							{
								ZFTools.AlertTips("生成失败" + tempData.ErrorMessage, 1f);
							}
						});
					}
					else
					{
						ZFTools.CloseLoadingPanel();
					}
				}
			}
			else if (node.type == 5)
			{
				if (!string.IsNullOrEmpty(node.imagePath))
				{
					QrCodeManger.Instance.InitializeQC(node.imagePath, "");
					PictureLibraryPanel.OpenInBrowser(node.imagePath);
				}
			}
			else if (node.type == 0)
			{
				// pictureIndex comes from the node's name, which is the position of its path in
				// pictureUrl.
				UIBaseManger.GetWindow<PictureDetailPanel>().SetTextureNew(this._picNode, false, this.pictureUrl, pictureIndex, this.pictureUrl.Count, new Action<List<string>, int>(this.DeleteCallBack));
			}
			else if (node.type == 6)
			{
				// Mirrors the photo branch with cadUrl and the CAD nodes; both pass DeleteCallBack
				// so deletions made in the viewer update this panel.
				UIBaseManger.GetWindow<PictureDetailPanel>().SetTextureNew(this._cadNode, false, this.cadUrl, pictureIndex, this.cadUrl.Count, new Action<List<string>, int>(this.DeleteCallBack));
			}
			else if (node.type > 0)
			{
				ClickPhotoPanel.Instance.Open(this.renderImage, node.guid);
				this.Close();
			}
		}
	}

	/// <summary>
	/// Replaces temp with a new list of the render nodes whose type differs from type; _renderNode
	/// itself is left unchanged.
	/// </summary>
	private void RemoveType(int type, ref List<PictureLibraryNode> temp)
	{
		IEnumerable<PictureLibraryNode> source = from m in this._renderNode
		where m.type != type
		select m;
		temp = source.ToList<PictureLibraryNode>();
	}

	/// <summary>
	/// Keeps deleteGUID in step with selection marks; List.Remove drops only the first occurrence
	/// of the guid.
	/// </summary>
	private void ClickPictureSelectBack(GameObject go, bool state)
	{
		PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();
		if (node != null)
		{
			if (state)
			{
				this.deleteGUID.Add(node.guid);
			}
			else
			{
				this.deleteGUID.Remove(node.guid);
			}
		}
	}

	/// <summary>
	/// Only absolute http or https URLs reach Process.Start; any other URL, or a failure to start,
	/// shows a tip instead.
	/// </summary>
	private static void OpenInBrowser(string url)
	{
		Uri uri;
		if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
		{
			try
			{
				System.Diagnostics.Process.Start(url);
			}
			catch (Exception)
			{
				ZFTools.AlertTips("浏览器打开失败，请扫描二维码查看", 1f);
			}
		}
		else
		{
			ZFTools.AlertTips("浏览器打开失败，请扫描二维码查看", 1f);
		}
	}

	/// <summary>
	/// A type 5 record with the cover image and a new GUID is serialized and sent with the request.
	/// The GUID in CurKrPanoGuid marks the request as pending, and the loading panel's cancel type
	/// is krPano while it runs.
	/// </summary>
	public void GenerateKrPano(GenerateKrPanoNavUrlRequestData data, string FrontCoverImageUrl)
	{
		LoadingPanel.loadingPanel.cancelType = LoadingCancelType.krPano;
		AddScreenshotRelationship addScreenshotRelationship = new AddScreenshotRelationship
		{
			SmallImageUrl = FrontCoverImageUrl,
			Type = 5,
			CloudRenderID = 0,
			CloudRenderProgress = 0,
			gUID = Guid.NewGuid().ToString()
		};
		this.CurKrPanoGuid = addScreenshotRelationship.gUID;
		string tempStr = JsonConvert.SerializeObject(addScreenshotRelationship);
		ZFTools.OpenLoadingPanel("正在生成全屋漫游...", true);
		PCController.pcController.PersonGenerateKrPanoNavUrl(data, tempStr, new PCController.PersonGenerateKrPanoNavUrlCallback(this.PersonGenerateKrPanoNavUrlCallback));
	}

	/// <summary>
	/// Clearing CurKrPanoGuid makes the reply handler return at once, so a cancelled request adds
	/// no record and opens no browser.
	/// </summary>
	public void CancelKrPano()
	{
		this.CurKrPanoGuid = null;
		AlertGlobalTipPanel.Instance.ShowTipsMessgae("取消成功!", 2.5f);
	}

	/// <summary>
	/// A success needs a result starting with http, case-insensitive; the record parsed from json
	/// then gets that URL and progress 100, goes to fnAddCloudRenderToPhotoList, and is shown as a
	/// QR code and opened. The success tip appears even when json is empty. CurKrPanoGuid is
	/// cleared on every path past the first check.
	/// </summary>
	private void PersonGenerateKrPanoNavUrlCallback(bool IsSuccess, GenerateKrPanoNavUrlResultData data, string json)
	{
		if (string.IsNullOrEmpty(this.CurKrPanoGuid))
		{
			return;
		}
		ZFTools.CloseLoadingPanel();
		LoadingPanel.loadingPanel.cancelType = LoadingCancelType.none;
		if (IsSuccess && !string.IsNullOrEmpty(data.Result) && data.Result.ToLower().StartsWith("http"))
		{
			if (!string.IsNullOrEmpty(json))
			{
				AddScreenshotRelationship addScreenshotRelationship = JsonConvert.DeserializeObject<AddScreenshotRelationship>(json);
				if (addScreenshotRelationship != null)
				{
					addScreenshotRelationship.downLoadUrl = data.Result;
					addScreenshotRelationship.RoomGUID = null;
					addScreenshotRelationship.CloudRenderProgress = 100;
					string jsonValue = JsonConvert.SerializeObject(addScreenshotRelationship);
					CUserInterface.userInterface.fnAddCloudRenderToPhotoList(jsonValue);
					QrCodeManger.Instance.InitializeQC(data.Result, "");
					PictureLibraryPanel.OpenInBrowser(data.Result);
				}
			}
			AlertGlobalTipPanel.Instance.ShowTipsMessgae("全屋漫游生成成功,请在图库中查看", 2.5f);
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae("全屋漫游生成错误,请重新尝试", 2.5f);
		}
		this.CurKrPanoGuid = null;
	}

	/// <summary>
	/// Sizes the image to fit a 290 by 210 box by its longer side: 800x600 becomes 290 by 217.5,
	/// 600x800 becomes 157.5 by 210, and a square takes the second branch to 210 by 210. The
	/// loading object is hidden only after a successful download; an empty URL or failed download
	/// clears the sprite.
	/// </summary>
	private IEnumerator PictureLibraryPanelLoadSprite(string str, Image image, GameObject loading)
	{
		if (string.IsNullOrEmpty(str))
		{
			image.sprite = null;
			yield return 0;
		}
		else
		{
			WWW www = new WWW(str);
			yield return www;
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				Texture2D texture = www.texture;
				// The sprite covers the whole texture with its pivot at the centre.
				Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
				if (image != null)
				{
					Vector2 boxSize = new Vector2(290f, 210f);
					if (texture.width > texture.height)
					{
						image.GetComponent<RectTransform>().sizeDelta = new Vector2(boxSize.x, (float)texture.height * boxSize.x / (float)texture.width);
					}
					else
					{
						image.GetComponent<RectTransform>().sizeDelta = new Vector2((float)texture.width * boxSize.y / (float)texture.height, boxSize.y);
					}
					if (string.IsNullOrEmpty(str))
					{
						image.sprite = null;
					}
					else
					{
						image.sprite = sprite;
					}
				}
				if (loading != null)
				{
					loading.SetActive(false);
				}
			}
			else
			{
				image.sprite = null;
			}
		}
	}

	/// <summary>
	/// Resets to the render tab for the next open, plays the close animation, forgets the main
	/// image URL so SetMainImage looks it up again, clears the URL lists, turns camera orbit
	/// rotation back on in 3D mode and stops every tracked thumbnail coroutine.
	/// </summary>
	public override void Close()
	{
		this.RenderParent.SetActive(true);
		this.ShotParent.SetActive(false);
		this.CADshotParent.SetActive(false);
		this.RenderBtn.GetComponentInChildren<Text>(true).color = ZFTools.BrandGreen;
		this.ShotBtn.GetComponentInChildren<Text>(true).color = this.TextColor;
		this.CADshotBtn.GetComponentInChildren<Text>(true).color = this.TextColor;
		this.GreenLine.DOLocalMoveX(-150f, 0.2f, false);
		base.transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
		this.mainImageSmallURL = string.Empty;
		if (this.renderUrl.Count > 0)
		{
			this.renderUrl.Clear();
		}
		if (this.pictureUrl.Count > 0)
		{
			this.pictureUrl.Clear();
		}
		if (this.cadUrl.Count > 0)
		{
			this.cadUrl.Clear();
		}
		if (GlobalObject.camera3D != null && ShareMethods.is3D)
		{
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		}
		using (List<IEnumerator>.Enumerator enumerator = this.Coroutines.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				IEnumerator routine = enumerator.Current;
				base.StopCoroutine(routine);
			}
		}
		this.Coroutines.Clear();
	}

	/// <summary>
	/// Label colour of inactive tabs; the active tab uses ZFTools.BrandGreen.
	/// </summary>
	private Color TextColor = new Color(0.42745098f, 0.44705883f, 0.47058824f);

	/// <summary>
	/// imageIDs selected in edit mode, sent to fnDeleteSolutionTexture by the delete button.
	/// </summary>
	private List<string> deleteGUID = new List<string>();

	/// <summary>
	/// Render entries (types 1 to 5); setCurRenderProgress updates them in place and
	/// ClickPhotoPanel receives the whole list.
	/// </summary>
	private List<RoomImage> renderImage = new List<RoomImage>();

	private List<RoomImage> pictureImage = new List<RoomImage>();

	private List<RoomImage> CADImage = new List<RoomImage>();

	/// <summary>
	/// Nodes built from renderImage in the same order; Create refills it on every rebuild.
	/// </summary>
	private List<PictureLibraryNode> _renderNode = new List<PictureLibraryNode>();

	private List<PictureLibraryNode> _picNode = new List<PictureLibraryNode>();

	private List<PictureLibraryNode> _cadNode = new List<PictureLibraryNode>();

	public Button closeBtn;

	public Button editorBtn;

	public Button delBtn;

	public Button RenderBtn;

	public Button ShotBtn;

	public Button CADshotBtn;

	public Transform GreenLine;

	public GameObject RenderParent;

	public GameObject ShotParent;

	public GameObject CADshotParent;

	public Transform renderParent;

	public Transform pictureParent;

	public Transform cadParent;

	public PictureLibraryPage RenderPageCtr;

	public PictureLibraryPage ShotPageCtr;

	public PictureLibraryPage CadPageCtr;

	public GameObject picturePrefab;

	/// <summary>
	/// Small URL of the main photo; empty means SetMainImage should look it up.
	/// </summary>
	private string mainImageSmallURL = string.Empty;

	/// <summary>
	/// Distinct full-size photo paths in first-seen order; photo node names are indices into it.
	/// </summary>
	private List<string> pictureUrl = new List<string>();

	/// <summary>
	/// Distinct non-panorama render paths; setCurRenderProgress appends newly finished renders.
	/// </summary>
	private List<string> renderUrl = new List<string>();

	private List<string> cadUrl = new List<string>();

	/// <summary>
	/// Every thumbnail coroutine this panel starts, kept so Close can stop them all.
	/// </summary>
	public List<IEnumerator> Coroutines = new List<IEnumerator>();

	/// <summary>
	/// Maps a cloud render ID to its node's progress label; filled by Create and read by
	/// setCurRenderProgress.
	/// </summary>
	private Dictionary<int, Text> curRenderGObj = new Dictionary<int, Text>();

	/// <summary>
	/// Selects which tab Create builds for, which decides how node names and URL lists are handled.
	/// </summary>
	public enum libraryType
	{
		picture,
		render,
		cad
	}

	private bool editorState = false;

	/// <summary>
	/// GUID of the pending tour request; null or empty means none is pending or it was cancelled.
	/// </summary>
	private string CurKrPanoGuid;
}
