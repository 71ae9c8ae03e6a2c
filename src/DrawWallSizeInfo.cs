/*
 * Draws distance lines, size labels and selection outlines for the object picked in the 3D room
 * view, and lets the user type a gap to reposition it. Tap handlers set currentObj (the object
 * that moves), currentXNT (the object measured and outlined) and parentWall (the surface measured
 * against). refreshWallSize then fills the shared static wallLineJoint and wallSizeLines with up,
 * down, left and right segments. OnPostRender draws those segments and bounding boxes with GL
 * quads. OnGUI places a margin button or a plain label at each segment's screen centre; confirming
 * a number in InputNumberPanel moves currentObj through EndEditChangePos and rebuilds the
 * segments. OnTapChooseEnd resets all of this state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DrawWallSizeInfo : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the instance that woke last is the one reached here; OnTapChooseEnd clears
	/// the selection through it.
	/// </summary>
	public static DrawWallSizeInfo current;
	/// <summary>
	/// Set true when something is selected and false in OnTapChooseEnd. OnDragMoveUpDate rebuilds
	/// the lines only while this flag and showObjectBounds are both true, and showFurSize draws
	/// nothing while it is false.
	/// </summary>
	public static bool showWallSize = false;
	/// <summary>
	/// Gates the GL distance lines in OnPostRender and the labels and margin buttons in OnGUI.
	/// OnDragMoveEnd keeps it true only for custom cabinets.
	/// </summary>
	public static bool showObjectBounds = false;
	/// <summary>
	/// In this class it is only read in OnGUI, where it turns on the labels and buttons without the
	/// GL lines.
	/// </summary>
	public static bool accurateShowObjectBounds = false;
	/// <summary>
	/// Cleared and refilled by both refresh methods. It holds the same LineJoint instances as
	/// wallLineJoint, so OnGUI can tell which side an entry is by comparing references.
	/// </summary>
	public static List<LineJoint> wallSizeLines = new List<LineJoint>();
	private Vector3 wallPoint = Vector3.zero;
	/// <summary>
	/// Holds one LineJoint per side plus HeightUp and HeightDown. The refresh methods copy new
	/// values into these instances with setValue rather than replacing them, which keeps the
	/// reference checks in OnGUI working.
	/// </summary>
	public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();
	/// <summary>
	/// Holds one entry on each selection: the bounds of the selected renderer, or the bounding
	/// rectangle of a boDaXianFenQu object.
	/// </summary>
	public static List<LineJoint> furnitureBounds = new List<LineJoint>();
	public GUISkin skin;
	public Material matGL;
	public Material matGreen;
	public GameObject MarginInputPrefab;
	public Transform MarginInputParent;
	/// <summary>
	/// The endlessly looping colour tween on currentObj's material. A non-null value tells the
	/// currentObj setter that it must kill the tween and restore white.
	/// </summary>
	Tween ColorFade;
	/// <summary>
	/// Label box size in GUI pixels; labels are centred by subtracting half of each from the
	/// projected point.
	/// </summary>
	private float labelWidth = 320;
	private float labelHeight = 60;
	private GameObject _currentObj;
	public GameObject LoadingBOX;
	private GameObject _currentXNT;

	/// <summary>
	/// OnPostRender clears this at the start of every frame that has a selection; while LoadingBOX
	/// is set it points to LoadingBOX until the next frame.
	/// </summary>
	public GameObject lastDrawLine2DProductObj;
	/// <summary>
	/// The surface the selected object is measured against. refreshWallSize returns at once while
	/// it is null, and its tag (Wall, Celling or other) picks the measuring branch.
	/// </summary>
	public GameObject parentWall;
	/// <summary>
	/// While true, OnPostRender draws a box from boDaXianLeftDown to boDaXianRightUp;
	/// OnTapChooseBoDaXian sets both corners for boDaXianFenQu objects.
	/// </summary>
	public bool isBoDaXianDrawLine;
	public Vector3 boDaXianLeftDown;
	public Vector3 boDaXianRightUp;

	/// <summary>
	/// Filled by OnDragMoveBegin. A non-null level-1 group makes refreshWallSize measure with the
	/// group's realSize instead of the object's collider.
	/// </summary>
	private HouseGroupProduct cDragObjHouseGroup;
	private HouseGroupProduct cDragObjHouseGroupLeve1;
	private bool isLightDrawLine;
	/// <summary>
	/// Line thickness factor, turned into world units by dividing by Screen.width. At a width of
	/// 1920 it gives 90 / 1920 × 0.25 ≈ 0.0117 in drawLine and twice that, ≈ 0.0234, in
	/// drawWallSize.
	/// </summary>
	private int lineWidth = 90;

	public GameObject currentObj
	{
		get { return _currentObj; }
		// Changing the selection first stops the fade on the old object and resets its material to
		// white, but only if a tween was running. Floor, Wall and Celling objects then get a tween
		// toward green over 1.3 s that loops back and forth forever (-1 loops, Yoyo).
		set
		{
			if (_currentObj != null && _currentObj != value)
			{
				if (ColorFade != null)
				{
					_currentObj.GetComponent<MeshRenderer>().material.DOKill();
					_currentObj.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1);
				}
			}
			ColorFade = null;
			_currentObj = value;
			if (_currentObj != null)
			{
				if (_currentObj.CompareTag("Floor") || _currentObj.CompareTag("Wall") || _currentObj.CompareTag("Celling"))
				{
					ColorFade = _currentObj.GetComponent<MeshRenderer>().material.DOColor(new Color(0.58f, 0.79f, 0.53f), 1.3f).SetLoops(-1, LoopType.Yoyo);
				}
			}
		}
	}
	public GameObject currentXNT
	{
		get { return _currentXNT; }
		// Swapping always turns the outline off on the old object before storing the new one,
		// because HighlightSwitch acts on whatever _currentXNT holds at the time of the call.
		set
		{
			if (value != null)
			{
				HighlightSwitch(false);
				_currentXNT = value;
				HighlightSwitch(true);
			}
			else
			{
				HighlightSwitch(false);
				_currentXNT = null;
			}
		}
	}
	/// <summary>
	/// Picks the object that carries the outline. A product in a group outlines its level-1 group
	/// node. Ceiling partitions and boDaXian pieces outline themselves. Other furniture outlines
	/// its parent. _mark stops a grouped product from also outlining its own parent.
	/// </summary>
	private void HighlightSwitch(bool _switch)
	{
		if (_currentXNT != null)
		{
			bool _mark = false;

			GlobalObject.camera3D.GetComponent<HighlightingEffect>().blurIntensity = 0;
			GlobalObject.camera3D.GetComponent<HighlightingEffect>().blurIntensity = 0.4f;

			RoomProductDto _roomproductDtoChild = null;
			FurnitureInfo3D Tmp = _currentXNT.GetComponent<FurnitureInfo3D>();
			// Only myType 0 gets a product DTO, so other furniture types never take the group
			// path.
			if (Tmp != null && Tmp.myType == 0)
			{
				_roomproductDtoChild = Tmp.GetMyProductDto();
			}
			if (_roomproductDtoChild != null)
			{
				HouseGroupProduct _cHouseIsGroup = null;
				HouseGroupProduct _cHouseIsGroupLeve1 = null;

				GroupController.Instance.GetProductInGroupAndLevel1Group(_roomproductDtoChild.gUID, out _cHouseIsGroup, out _cHouseIsGroupLeve1);

				// The node is fetched by the level-1 group's GUID, so the outline always goes on
				// the outermost group, not on the group that directly holds the product.
				if (_cHouseIsGroup != null)
				{
					GameObject _gObj3Dnow = GroupController.Instance.getGroupNodeObjIn3D(_cHouseIsGroupLeve1.GUID);

					if (_gObj3Dnow != null)
					{
						HighlightableObject _highlght;
						HighlightableObject[] allChildLights = _gObj3Dnow.GetComponentsInChildren<HighlightableObject>();
						foreach (var item in allChildLights)
						{
							if (item != null)
							{
								// Removes HighlightableObject components on the node's descendants
								// whose GameObject name differs from the node's, so only the
								// node's own component draws the group outline.
								if (item.name != _gObj3Dnow.name)
								{
									DestroyObject(item);
								}
							}
						}
						// A component added to a group node keeps its default colour; the
						// BrandGreen colour is set only on the partition and furniture paths, and
						// only when the component is newly added.
						_highlght = _gObj3Dnow.GetComponent<HighlightableObject>();
						if (_highlght == null)
						{
							_highlght = _gObj3Dnow.AddComponent<HighlightableObject>();
						}
						if (_switch)
						{
							_highlght.ConstantOn();
						}
						else
						{
							_highlght.ConstantOff();
						}
					}
					_mark = true;
				}
			}
			// Tagged objects outline themselves even if they belong to a group, so these tags can
			// set the outline twice in one call.
			if (_currentXNT.CompareTag("CeilingPartition") || _currentXNT.CompareTag("CeilingPartitionFloor") || _currentXNT.CompareTag("boDaXian") || _currentXNT.CompareTag("boDaXianFenQu"))
			{
				HighlightableObject _highlght = _currentXNT.GetComponent<HighlightableObject>();
				if (_highlght == null)
				{
					_highlght = _currentXNT.AddComponent<HighlightableObject>();
					_highlght.ConstantParams(ShareMethods.shareMethods.BrandGreen);
				}
				if (_switch)
				{
					_highlght.ConstantOn();
				}
				else
				{
					_highlght.ConstantOff();
				}
			}
			else
			{
				// Reached only for furniture that has a FurnitureInfo3D and was not handled as a
				// group member; the outline goes on the hit object's parent when there is one.
				if (Tmp != null && !_mark)
				{
					GameObject child = _currentXNT;
					if ((_currentXNT.transform.parent != null) && (_currentXNT.transform.parent != null))
					{
						child = _currentXNT.transform.parent.gameObject;
					}
					HighlightableObject _highlght = child.GetComponent<HighlightableObject>();
					if (_highlght == null)
					{
						_highlght = child.AddComponent<HighlightableObject>();
						_highlght.ConstantParams(ShareMethods.shareMethods.BrandGreen);
					}
					if (_switch)
					{
						_highlght.ConstantOn();
					}
					else
					{
						_highlght.ConstantOff();
					}
				}
			}
		}
	}
	public void HighlightGroupSwitch(bool _switch, GameObject _gObj)
	{
	}

	/// <summary>
	/// The static current is assigned here so other scripts can reach this instance before its
	/// Start runs.
	/// </summary>
	private void Awake()
	{
		current = this;
	}

	void Start()
	{
	}

	/// <summary>
	/// Runs once per GUI event. First it lays out labels or margin buttons for each distance line,
	/// then it parses the selected item's size, then it draws the red weiTiao label.
	/// </summary>
	void OnGUI()
	{
		if (showObjectBounds || accurateShowObjectBounds)
		{

			// Each entry is named by reference identity with a wallLineJoint member. A height
			// entry whose showLabel is false gets no name and has its button hidden right away.
			for (int i = 0; i < wallSizeLines.Count; i++)
			{
				string tmpName = "";
				if (wallSizeLines[i] == wallLineJoint.up)
				{
					tmpName = "up";
				}
				else if (wallSizeLines[i] == wallLineJoint.down)
				{
					tmpName = "down";
				}
				else if (wallSizeLines[i] == wallLineJoint.left)
				{
					tmpName = "left";
				}
				else if (wallSizeLines[i] == wallLineJoint.right)
				{
					tmpName = "right";
				}
				else if (wallSizeLines[i] == wallLineJoint.HeightUp)
				{
					if (wallLineJoint.HeightUp.showLabel)
					{
						tmpName = "HeightUp";
					}
					else
					{
						if (MarginInputParent.Find("HeightUp") != null)
						{
							MarginInputParent.Find("HeightUp").gameObject.SetActive(false);
						}
					}
				}
				else if (wallSizeLines[i] == wallLineJoint.HeightDown)
				{
					if (wallLineJoint.HeightDown.showLabel)
					{
						tmpName = "HeightDown";
					}
					else
					{
						if (MarginInputParent.Find("HeightDown") != null)
						{
							MarginInputParent.Find("HeightDown").gameObject.SetActive(false);
						}
					}
				}
				// A line needs both isShow and showLabel to get a label. Otherwise its named
				// button is only deactivated, and stays under MarginInputParent for later reuse.
				if (wallSizeLines[i].isShow && wallSizeLines[i].showLabel)
				{
					// WorldToScreenPoint gives pixels with the origin at the bottom left. The
					// button path uses this as a UI position as it is, while the GUI.Label path
					// flips y with Screen.height, because GUI's origin is at the top left.
					Vector3 posUI = GlobalObject.camera3D.WorldToScreenPoint(wallSizeLines[i].center);
					if (!string.IsNullOrEmpty(tmpName))
					{
						// Buttons are looked up by side name under MarginInputParent and created
						// only when missing, so there is at most one button per side name.
						if (MarginInputParent.Find(tmpName) != null)
						{
							GameObject tmpinputobj = MarginInputParent.Find(tmpName).gameObject;
							showUIInputText(tmpinputobj, posUI, tmpName, wallSizeLines[i].length);
						}
						else
						{
							GameObject tmpinputobj = Object.Instantiate(MarginInputPrefab, MarginInputParent) as GameObject;
							tmpinputobj.name = tmpName;
							showUIInputText(tmpinputobj, posUI, tmpName, wallSizeLines[i].length);
						}
					}
					else
					{
						// Four white copies drawn one pixel off diagonally and a dark copy in the
						// centre give the text an outline, so it stays readable on any background.
						skin.label.normal.textColor = Color.white;
						// The cast truncates before the ×10, so the label is always a multiple of
						// 10 mm.
						int _length = (int)(wallSizeLines[i].length * ShareMethods.exceptNum);
						_length *= 10;
						GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", _length));
						GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", _length));
						GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", _length));
						GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", _length));
						skin.label.normal.textColor = black;
						GUI.Label(new Rect(posUI.x - labelWidth / 2, Screen.height - posUI.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", _length));
					}
				}
				else
				{
					// An entry that is not shown hides its existing button; without this, a button
					// from an earlier frame would stay on screen at its old position.
					if (!string.IsNullOrEmpty(tmpName))
					{
						if (MarginInputParent.Find(tmpName) != null)
						{
							MarginInputParent.Find(tmpName).gameObject.SetActive(false);
						}
					}
				}
			}
		}
		// Parses the selected item's realSize in the form length_width_height. Products in a group
		// are skipped, and windows, doors and holes are tried in that order when there is no
		// product DTO.
		if (currentXNT != null && (currentXNT.GetComponent<FurnitureInfo3D>() != null) && currentXNT.GetComponent<FurnitureInfo3D>().myProGUID != null)
		{
			int _Length = 0;
			int _Width = 0;
			int _Height = 0;
			bool _mark = false;
			if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
			{
				RoomProductDto rDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
				HouseGroupProduct _cHouseIsGroup = null;
				HouseGroupProduct _cHouseIsGroupLeve1 = null;
				GroupController.Instance.GetProductInGroupAndLevel1Group(rDto.gUID, out _cHouseIsGroup, out _cHouseIsGroupLeve1);
				if (_cHouseIsGroup == null)
				{
					_mark = true;
					// Each part is cut at '.' and parsed as an integer, with 0 when parsing fails:
					// '1200.5_600_750' gives 1200, 600 and 750. A string with fewer than three
					// parts throws on the index.
					string[] _size = rDto.realSize.Split('_');
					if (!int.TryParse(_size[0].Split('.')[0], out _Length))
						_Length = 0;
					if (!int.TryParse(_size[1].Split('.')[0], out _Width))
						_Width = 0;
					if (!int.TryParse(_size[2].Split('.')[0], out _Height))
						_Height = 0;
				}
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false) != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false).realSize.Split('_');
				if (!int.TryParse(_size[0].Split('.')[0], out _Length))
					_Length = 0;
				if (!int.TryParse(_size[1].Split('.')[0], out _Width))
					_Width = 0;
				if (!int.TryParse(_size[2].Split('.')[0], out _Height))
					_Height = 0;
				_mark = true;
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false) != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false).realSize.Split('_');
				if (!int.TryParse(_size[0].Split('.')[0], out _Length))
					_Length = 0;
				if (!int.TryParse(_size[1].Split('.')[0], out _Width))
					_Width = 0;
				if (!int.TryParse(_size[2].Split('.')[0], out _Height))
					_Height = 0;
				_mark = true;
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false) != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false).realSize.Split('_');
				if (!int.TryParse(_size[0].Split('.')[0], out _Length))
					_Length = 0;
				if (!int.TryParse(_size[1].Split('.')[0], out _Width))
					_Width = 0;
				if (!int.TryParse(_size[2].Split('.')[0], out _Height))
					_Height = 0;
				_mark = true;
			}
		}
		// Draws weiTiaoNum at weiTiaoPoint as the number was given, with no unit conversion, in
		// red with the same white outline.
		if (GlobalObject.weiTiao3DLine.activeSelf)
		{
			GUI.skin = skin;
			Vector3 posUI = GlobalObject.camera3D.WorldToScreenPoint(weiTiaoPoint);
			skin.label.normal.textColor = Color.white;
			GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
			GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
			GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
			GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
			skin.label.normal.textColor = Color.red;
			GUI.Label(new Rect(posUI.x - labelWidth / 2, Screen.height - posUI.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
		}
	}

	int weiTiaoNum = 0;
	Vector3 weiTiaoPoint = Vector3.zero;
	/// <summary>
	/// Stores the value and point that the next OnGUI pass draws while GlobalObject.weiTiao3DLine
	/// is active.
	/// </summary>
	public void setWeiTiaoNumAndPoint(int num, Vector3 pointV3)
	{
		weiTiaoNum = num;
		weiTiaoPoint = pointV3;
	}

	/// <summary>
	/// Called from OnGUI for every shown side, so it repositions and rewires the button on every
	/// GUI event.
	/// </summary>
	private void showUIInputText(GameObject inputObj, Vector3 v1, string typestring, float value)
	{
		inputObj.SetActive(true);

		inputObj.transform.position = v1;
		int MaxValue = 100000;
		// The number pad's cap is the sum of the two opposite gaps in millimetres, using the same
		// truncation as the labels. If the up and down lines give 1200 and 800 after conversion,
		// the cap is 2000, so the object cannot be pushed past the far wall. Other names keep
		// 100000.
		if (typestring == "up" || typestring == "down")
		{
			MaxValue = (int)((wallLineJoint.up.length + wallLineJoint.down.length) * ShareMethods.exceptNum) * 10;
		}
		else if (typestring == "left" || typestring == "right")
		{
			MaxValue = (int)((wallLineJoint.left.length + wallLineJoint.right.length) * ShareMethods.exceptNum) * 10;
		}
		else if (typestring == "HeightUp" || typestring == "HeightDown")
		{
			MaxValue = (int)((wallLineJoint.HeightUp.length + wallLineJoint.HeightDown.length) * ShareMethods.exceptNum) * 10;
		}
		Button tmpInput = inputObj.transform.GetComponent<Button>();
		if (tmpInput != null)
		{
			int displayLength = (int)(value * 1000);

			Text inputText = tmpInput.GetComponentInChildren<Text>();

			// The text is refreshed only while the number pad is closed, so digits being typed are
			// not overwritten on the next GUI event.
			if (!InputNumberPanel.Instance.gameObject.activeSelf)
			{
				if (inputText != null)
				{
					inputText.text = displayLength + "";
				}
			}
			// Old listeners are removed first because this method runs on every GUI event;
			// otherwise one click would open the pad once for each frame the button had been
			// shown.
			tmpInput.onClick.RemoveAllListeners();
			tmpInput.onClick.AddListener(() =>
			{
				// The confirm callback turns the typed millimetres back into length units by
				// dividing by 1000; float.Parse throws on non-numeric text. The second callback
				// copies the text being typed into the button label.
				InputNumberPanel.Instance.Open((n) =>
				{
					EndEditChangePos(typestring, value, float.Parse(n) / 1000);
				}, displayLength + "", (n) =>
				{
					inputText.text = n;
				}, MaxValue);
			});
		}
	}

	/// <summary>
	/// Moves currentObj along one world axis so that the gap on the chosen side becomes the entered
	/// value. It does nothing unless both currentObj and currentXNT are set.
	/// </summary>
	private void EndEditChangePos(string typestring, float NowLength, float InputLength)
	{
		// A positive delta moves toward that side's wall, and the extra 0.0001 leaves the new gap
		// just above the entered value. Example: gap 0.8, input 500 mm → 0.5, delta 0.2999, so
		// "up" adds 0.2999 to z.
		float _length = NowLength - InputLength - 0.0001f;

		if (currentObj != null && currentXNT != null)
		{
			switch (typestring)
			{
				case "up":
					currentObj.transform.position = new Vector3(currentObj.transform.position.x, currentObj.transform.position.y, currentObj.transform.position.z + _length);
					break;
				case "down":
					currentObj.transform.position = new Vector3(currentObj.transform.position.x, currentObj.transform.position.y, currentObj.transform.position.z - _length);
					break;
				case "left":
					currentObj.transform.position = new Vector3(currentObj.transform.position.x - _length, currentObj.transform.position.y, currentObj.transform.position.z);
					break;
				case "right":
					currentObj.transform.position = new Vector3(currentObj.transform.position.x + _length, currentObj.transform.position.y, currentObj.transform.position.z);
					break;
				case "HeightUp":
					currentObj.transform.position = new Vector3(currentObj.transform.position.x, currentObj.transform.position.y + _length, currentObj.transform.position.z);
					break;
				case "HeightDown":
					currentObj.transform.position = new Vector3(currentObj.transform.position.x, currentObj.transform.position.y - _length, currentObj.transform.position.z);
					break;
			}
			//刷新品牌库数据
			FurnitureInfo3D _rInfo3D = currentXNT.GetComponent<FurnitureInfo3D>();
			// The object is moved first, then the stored data is synced, the bounds and inputs are
			// updated, and the lines are rebuilt, so the new lines measure from the new position.
			CHouse3D_Drag.current.moveEndReflushData(_rInfo3D, currentObj.transform, currentXNT, true);
			OnDragMoveEnd();
			refreshWallSize();
			if (ShareMethods.shareMethods.my3DDragArrow != null)
			{
				ShareMethods.shareMethods.my3DDragArrow.setMyLocalPos();
			}
		}
	}

	/// <summary>
	/// Must be called from inside an OnGUI pass because it uses GUI.Label. It draws the three sizes
	/// at the midpoints that setPro3DSizePoint last computed.
	/// </summary>
	private void showFurSize(int length, int width, int height)
	{
		if (!showWallSize)
		{
			return;
		}
		GUI.skin = skin;
		Vector3 posUI = GlobalObject.camera3D.WorldToScreenPoint(proLengthCenter);
		skin.label.normal.textColor = Color.white;
		GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
		skin.label.normal.textColor = black;
		GUI.Label(new Rect(posUI.x - labelWidth / 2, Screen.height - posUI.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", length));

		posUI = GlobalObject.camera3D.WorldToScreenPoint(proWidthCenter);
		skin.label.normal.textColor = Color.white;
		GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
		skin.label.normal.textColor = black;
		GUI.Label(new Rect(posUI.x - labelWidth / 2, Screen.height - posUI.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", width));

		posUI = GlobalObject.camera3D.WorldToScreenPoint(proHeightCenter);
		skin.label.normal.textColor = Color.white;
		GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 + 1, Screen.height - posUI.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
		GUI.Label(new Rect(posUI.x - labelWidth / 2 - 1, Screen.height - posUI.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
		skin.label.normal.textColor = black;
		GUI.Label(new Rect(posUI.x - labelWidth / 2, Screen.height - posUI.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", height));
	}


	/// <summary>
	/// World positions written by setPro3DSizePoint; they keep their old values until it runs again
	/// with a selected item.
	/// </summary>
	private Vector3 proLengthCenter = Vector3.zero;
	private Vector3 proWidthCenter = Vector3.zero;
	private Vector3 proHeightCenter = Vector3.zero;
	/// <summary>
	/// P1–P4 are the base rectangle and P5–P8 the same corners moved by the height along the item's
	/// local z.
	/// </summary>
	private Vector3 proP1Position = Vector3.zero;
	private Vector3 proP2Position = Vector3.zero;
	private Vector3 proP3Position = Vector3.zero;
	private Vector3 proP4Position = Vector3.zero;
	private Vector3 proP5Position = Vector3.zero;
	private Vector3 proP6Position = Vector3.zero;
	private Vector3 proP7Position = Vector3.zero;
	private Vector3 proP8Position = Vector3.zero;

	/// <summary>
	/// Converts the selected item's size from realSize (divided by 1000) into world-space corner
	/// and edge-midpoint positions. A temporary child of currentXNT is moved to each local offset
	/// and its world position read back, so the item's rotation and scale apply.
	/// </summary>
	public void setPro3DSizePoint()
	{
		if (currentXNT != null && (currentXNT.GetComponent<FurnitureInfo3D>() != null) && currentXNT.GetComponent<FurnitureInfo3D>().myProGUID != null)
		{
			float _Length = 0;
			float _Width = 0;
			float _Height = 0;
			bool _2D = false;
			if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().realSize.Split('_');
				// float.Parse throws when realSize has fewer than three parts or a non-numeric
				// part; unlike OnGUI, nothing here falls back to 0.
				_Length = float.Parse(_size[0]) / 1000;
				_Width = float.Parse(_size[1]) / 1000;
				_Height = float.Parse(_size[2]) / 1000;
				if (currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDing ||
						currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDengID ||
						currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultXiDingDengID ||
						currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultLiang)
				{
					_2D = true;
				}
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false) != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false).realSize.Split('_');
				_Length = float.Parse(_size[0]) / 1000;
				_Width = float.Parse(_size[1]) / 1000;
				_Height = float.Parse(_size[2]) / 1000;
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false) != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false).realSize.Split('_');
				_Length = float.Parse(_size[0]) / 1000;
				_Width = float.Parse(_size[1]) / 1000;
				_Height = float.Parse(_size[2]) / 1000;
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false) != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false).realSize.Split('_');
				_Length = float.Parse(_size[0]) / 1000;
				_Width = float.Parse(_size[1]) / 1000;
				_Height = float.Parse(_size[2]) / 1000;
			}

			// World position is set before parenting. Assigning transform.parent keeps the world
			// position, so the local position ends up at about zero and the corners become pure
			// ±half-size offsets.
			GameObject proObj = new GameObject();
			proObj.transform.position = currentXNT.transform.position;
			// Zero local rotation makes the temporary object's axes match currentXNT's, so the
			// x/y/z offsets below follow the item's own length, width and height axes.
			proObj.transform.parent = currentXNT.transform;
			proObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			Vector3 proP1 = Vector3.zero;
			Vector3 proP2 = Vector3.zero;
			Vector3 proP3 = Vector3.zero;
			Vector3 proP4 = Vector3.zero;
			Vector3 proP5 = Vector3.zero;
			Vector3 proP6 = Vector3.zero;
			// For ceiling items, pendant lights, ceiling lights and beams the box hangs below the
			// origin, with its base at -height and its top at 0; every other item stands from 0 up
			// to +height.
			if (_2D)
			{
				proP1 = new Vector3(proObj.transform.localPosition.x - _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z - _Height);
				proP2 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z - _Height);
				proP3 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y + _Width / 2, proObj.transform.localPosition.z - _Height);
				proP4 = new Vector3(proObj.transform.localPosition.x - _Length / 2, proObj.transform.localPosition.y + _Width / 2, proObj.transform.localPosition.z - _Height);
				proP5 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z - _Height);
				proP6 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z);

			}
			else
			{
				proP1 = new Vector3(proObj.transform.localPosition.x - _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z);
				proP2 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z);
				proP3 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y + _Width / 2, proObj.transform.localPosition.z);
				proP4 = new Vector3(proObj.transform.localPosition.x - _Length / 2, proObj.transform.localPosition.y + _Width / 2, proObj.transform.localPosition.z);
				proP5 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z);
				proP6 = new Vector3(proObj.transform.localPosition.x + _Length / 2, proObj.transform.localPosition.y - _Width / 2, proObj.transform.localPosition.z + _Height);
			}


			// Each corner is written as a local position and read back as a world position, one
			// after another with the same object, so the order of these pairs matters.
			proObj.transform.localPosition = proP1;
			proP1Position = proObj.transform.position;
			proObj.transform.localPosition = proP2;
			proP2Position = proObj.transform.position;
			proObj.transform.localPosition = proP3;
			proP3Position = proObj.transform.position;
			proObj.transform.localPosition = proP4;
			proP4Position = proObj.transform.position;
			proObj.transform.localPosition = new Vector3(proP1.x, proP1.y, proP1.z + _Height);
			proP5Position = proObj.transform.position;
			proObj.transform.localPosition = new Vector3(proP2.x, proP2.y, proP2.z + _Height);
			proP6Position = proObj.transform.position;
			proObj.transform.localPosition = new Vector3(proP3.x, proP3.y, proP3.z + _Height);
			proP7Position = proObj.transform.position;
			proObj.transform.localPosition = new Vector3(proP4.x, proP4.y, proP4.z + _Height);
			proP8Position = proObj.transform.position;
			// GetCenterPoint returns a Vector2, so when it is assigned to localPosition the z
			// becomes 0 and the label points sit in the item's local z = 0 plane.
			Vector2 center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(proP1, proP2);

			proObj.transform.localPosition = center;
			proLengthCenter = proObj.transform.position;
			center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(proP2, proP3);

			proObj.transform.localPosition = center;
			proWidthCenter = proObj.transform.position;

			// MoveTowards over half the distance gives the midpoint of the P2–P6 edge.
			proHeightCenter = Vector3.MoveTowards(proP2Position, proP6Position, Vector3.Distance(proP2Position, proP6Position) / 2);
			// Destroy is deferred to the end of the frame, but the object is already detached from
			// further use here.
			Object.Destroy(proObj);
		}
	}

	/// <summary>
	/// Draws GL geometry after the camera renders: distance lines, the LoadingBOX box, the boDaXian
	/// rectangle, the selected light's box and the boxes of a group being built.
	/// </summary>
	void OnPostRender()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPostRender  start");
		// Lines are drawn only when there is something to draw; drawWallSize also filters each
		// side by its in-bounds check and its Is flag.
		if (showObjectBounds)
		{
			if (wallSizeLines.Count > 0)
			{
				drawWallSize();
			}
		}
		if (currentXNT != null)
		{
			// Any frame with a selection resets the stored object before the group is looked up
			// again.
			if (lastDrawLine2DProductObj != null)
			{
				setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
				lastDrawLine2DProductObj = null;
			}
			getFirstGroup(currentXNT);
		}

		// While LoadingBOX is set, its collider box is drawn every frame, and the size points of
		// currentXNT, not of LoadingBOX, are recomputed every frame.
		if (LoadingBOX != null)
		{
			if (lastDrawLine2DProductObj != null)
			{
				setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
				lastDrawLine2DProductObj = null;
			}
			getFirstGroup(LoadingBOX);

			Vector3 lcSizeMin = new Vector3(0, 0, 0);
			Vector3 lcSizeMax = new Vector3(0, 0, 0);
			lcSizeMin = LoadingBOX.GetComponent<BoxCollider>().bounds.min;
			lcSizeMax = LoadingBOX.GetComponent<BoxCollider>().bounds.max;
			drawLine(lcSizeMin, lcSizeMax);

			// setPro3DSizePoint creates and destroys a temporary GameObject on each call, so this
			// runs once per rendered frame while LoadingBOX exists.
			setPro3DSizePoint();

			// Because the block above clears it, this ends up pointing at LoadingBOX for the rest
			// of every such frame.
			if (lastDrawLine2DProductObj == null)
			{
				lastDrawLine2DProductObj = LoadingBOX;
			}
		}

		if (isBoDaXianDrawLine)
		{
			drawLine(boDaXianLeftDown, boDaXianRightUp);
		}

		// The box comes from the light's first child's BoxCollider; a light with no children would
		// throw at GetChild(0).
		if (isLightDrawLine && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOneSelectLight.transform != null)
		{
			Vector3 lcSizeMin = new Vector3(0, 0, 0);
			Vector3 lcSizeMax = new Vector3(0, 0, 0);
			lcSizeMin = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.min;
			lcSizeMax = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.max;
			drawLine(lcSizeMin, lcSizeMax);
		}
		// Each group member's box is taken from the renderer of the object that getXNT returns for
		// its first child; members with no children or no such object are skipped.
		if (ShareMethods.is3D)
		{
			if (ShareMethods.shareMethods.isAddProductGroup)
			{
				if (ShareMethods.shareMethods.currentGroupObjs3D != null)
				{
					if (ShareMethods.shareMethods.currentGroupObjs3D.Count > 0)
					{
						foreach (var item in ShareMethods.shareMethods.currentGroupObjs3D)
						{
							if (item != null)
							{
								if (item.transform.childCount > 0)
								{
									GameObject tmpChildObj = CHouse3D_Drag.getXNT(item.transform.GetChild(0).gameObject);
									if (tmpChildObj != null)
									{
										Vector3 lcSizeMin = new Vector3(0, 0, 0);
										Vector3 lcSizeMax = new Vector3(0, 0, 0);
										lcSizeMin = tmpChildObj.GetComponent<Renderer>().bounds.min;
										lcSizeMax = tmpChildObj.GetComponent<Renderer>().bounds.max;
										drawLine(lcSizeMin, lcSizeMax);
									}
								}
							}
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPostRender  end");
	}

	/// <summary>
	/// Goes through the currentXNT property, so the outline on the old object is turned off before
	/// the reference is dropped.
	/// </summary>
	public void setCurrentXNTNull()
	{
		if (currentXNT != null)
		{
			if (getFirstGroup(currentXNT) != null)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurrentXNTNull");
				setGroupObjsColor(currentXNT, Color.white);
			}
			currentXNT = null;
			lastDrawLine2DProductObj = null;
		}
	}

	/// <summary>
	/// Looks for a FurnitureInfo3D on cObj or its descendants, resolves the product by GUID and
	/// returns its level-1 group. It returns null when there is no info, no product, or the product
	/// is not in a group.
	/// </summary>
	HouseGroupProduct getFirstGroup(GameObject cObj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFirstGroup start");

		HouseGroupProduct level1Group = null;
		if (cObj != null)
		{
			FurnitureInfo3D cFurObj = cObj.GetComponentInChildren<FurnitureInfo3D>();
			if (cFurObj != null && cFurObj.myProGUID != null)
			{
				RoomProductDto _cDtoRD = ShareMethods.GetProductDataByGUID(cFurObj.myProGUID);
				HouseGroupProduct cHouseLeve1Group = null;
				if (_cDtoRD != null)
				{
					// The first out is the group that directly holds the product and the second is
					// the level-1 group; only the second is returned.
					GroupController.Instance.GetProductInGroupAndLevel1Group(_cDtoRD.gUID, out cHouseLeve1Group, out level1Group);
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFirstGroup end");

		return level1Group;
	}


	void setGroupObjsColor(GameObject cObj, Color cColor)
	{
	}
	/// <summary>
	/// Draws a filled green frame between an inner and an outer outline, raised by marginFloor and
	/// extruded by height. Plan points (x, y) map to furniturePanel local (x, z).
	/// </summary>
	void drawLine_3DFruniture(List<Vector2> innerV2s, List<Vector2> outV2s, float height, float marginFloor)
	{
		// The list is built in order: inner bottom, outer bottom, inner top, outer top. With four
		// points per outline these take indices 0–3, 4–7, 8–11 and 12–15; any other count shifts
		// every index used below.
		List<Vector3> points = new List<Vector3>();
		foreach (var item in innerV2s)
		{
			Vector3 tmpV3 = GlobalObject.furniturePanel.transform.TransformPoint(
					new Vector3(item.x, marginFloor, item.y));
			points.Add(tmpV3);
		}
		foreach (var item in outV2s)
		{
			Vector3 tmpV3 = GlobalObject.furniturePanel.transform.TransformPoint(
					new Vector3(item.x, marginFloor, item.y));
			points.Add(tmpV3);
		}
		foreach (var item in innerV2s)
		{
			Vector3 tmpV3 = GlobalObject.furniturePanel.transform.TransformPoint(
					new Vector3(item.x, marginFloor + height, item.y));
			points.Add(tmpV3);
		}
		foreach (var item in outV2s)
		{
			Vector3 tmpV3 = GlobalObject.furniturePanel.transform.TransformPoint(
	new Vector3(item.x, marginFloor + height, item.y));
			points.Add(tmpV3);
		}

		// GL calls use whatever pass was set last, so matGreen.SetPass must come before GL.Begin.
		GL.PushMatrix();
		matGreen.SetPass(0);

		// The first four quads form the bottom ring between the inner and outer outlines, the next
		// four the top ring.
		GL.Begin(GL.QUADS);
		GL.Vertex(points[0]);
		GL.Vertex(points[1]);
		GL.Vertex(points[5]);
		GL.Vertex(points[4]);

		GL.Vertex(points[1]);
		GL.Vertex(points[2]);
		GL.Vertex(points[6]);
		GL.Vertex(points[5]);

		GL.Vertex(points[2]);
		GL.Vertex(points[3]);
		GL.Vertex(points[7]);
		GL.Vertex(points[6]);

		GL.Vertex(points[3]);
		GL.Vertex(points[0]);
		GL.Vertex(points[4]);
		GL.Vertex(points[7]);



		GL.Vertex(points[8]);
		GL.Vertex(points[9]);
		GL.Vertex(points[13]);
		GL.Vertex(points[12]);

		GL.Vertex(points[9]);
		GL.Vertex(points[10]);
		GL.Vertex(points[14]);
		GL.Vertex(points[13]);

		GL.Vertex(points[10]);
		GL.Vertex(points[11]);
		GL.Vertex(points[15]);
		GL.Vertex(points[14]);

		GL.Vertex(points[11]);
		GL.Vertex(points[8]);
		GL.Vertex(points[12]);
		GL.Vertex(points[15]);



		// These last four quads stand vertically at each corner, linking the inner and outer
		// points from the bottom to the top.
		GL.Vertex(points[0]);
		GL.Vertex(points[4]);
		GL.Vertex(points[12]);
		GL.Vertex(points[8]);

		GL.Vertex(points[1]);
		GL.Vertex(points[5]);
		GL.Vertex(points[13]);
		GL.Vertex(points[9]);

		GL.Vertex(points[2]);
		GL.Vertex(points[6]);
		GL.Vertex(points[14]);
		GL.Vertex(points[10]);

		GL.Vertex(points[3]);
		GL.Vertex(points[7]);
		GL.Vertex(points[15]);
		GL.Vertex(points[11]);

		GL.End();


		GL.PopMatrix();

	}
	/// <summary>
	/// Draws the 12 edges of the axis-aligned box spanned by a and b as thin green quads.
	/// </summary>
	void drawLine(Vector3 a, Vector3 b)
	{
		GL.PushMatrix();

		List<Vector3> points = new List<Vector3>();
		// Points come in pairs, one pair per edge: four bottom edges at a.y, four top edges at
		// b.y, then four vertical edges, 24 points in total.
		points.Add(new Vector3(a.x, a.y, a.z));
		points.Add(new Vector3(a.x, a.y, b.z));

		points.Add(new Vector3(a.x, a.y, b.z));
		points.Add(new Vector3(b.x, a.y, b.z));

		points.Add(new Vector3(b.x, a.y, b.z));
		points.Add(new Vector3(b.x, a.y, a.z));

		points.Add(new Vector3(b.x, a.y, a.z));
		points.Add(new Vector3(a.x, a.y, a.z));

		points.Add(new Vector3(a.x, b.y, a.z));
		points.Add(new Vector3(a.x, b.y, b.z));

		points.Add(new Vector3(a.x, b.y, b.z));
		points.Add(new Vector3(b.x, b.y, b.z));

		points.Add(new Vector3(b.x, b.y, b.z));
		points.Add(new Vector3(b.x, b.y, a.z));

		points.Add(new Vector3(b.x, b.y, a.z));
		points.Add(new Vector3(a.x, b.y, a.z));


		//垂直线
		points.Add(new Vector3(a.x, a.y, a.z));
		// Vertical edges join the same corner at a.y and at b.y.
		points.Add(new Vector3(a.x, b.y, a.z));

		points.Add(new Vector3(a.x, a.y, b.z));
		points.Add(new Vector3(a.x, b.y, b.z));

		points.Add(new Vector3(b.x, a.y, b.z));
		points.Add(new Vector3(b.x, b.y, b.z));

		points.Add(new Vector3(b.x, a.y, a.z));
		points.Add(new Vector3(b.x, b.y, a.z));
		// The loop runs over ptNumX2 / 2 pairs, which is 12 quads.
		int ptNumX2 = points.Count;

		// The thickness depends only on screen width, not on distance, so far-away edges look
		// thinner on screen.
		float xThickness = (1f / Screen.width) * (lineWidth) * (0.25f);
		matGreen.SetPass(0);
		GL.Begin(GL.QUADS);
		// A quad is the edge widened by ±vOff at both ends. An edge of zero length normalises to a
		// zero offset and draws nothing visible.
		for (int i = 0; i < ptNumX2 / 2; i++)
		{
			Vector3 vOff;
			vOff = default(Vector3);
			// For a horizontal edge, swapping x and z turns an edge along x into an offset along z
			// and the reverse, so the quad lies flat and across the edge.
			if (points[i * 2].y == points[i * 2 + 1].y)
			{
				vOff = (new Vector3(points[i * 2].z, points[i * 2].y, points[i * 2].x) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].y, points[i * 2 + 1].x)).normalized * xThickness;

			}
			else
			{
				// For a vertical edge, the (z, x, y) swap turns the y difference into a z offset.
				vOff = (new Vector3(points[i * 2].z, points[i * 2].x, points[i * 2].y) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].x, points[i * 2 + 1].y)).normalized * xThickness;
			}

			Vector3 p1 = new Vector3(points[i * 2].x, points[i * 2].y, points[i * 2].z);
			Vector3 p2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, points[i * 2 + 1].z);
			GL.Vertex(p1 - vOff);
			GL.Vertex(p1 + vOff);
			GL.Vertex(p2 + vOff);
			GL.Vertex(p2 - vOff);
		}
		GL.End();


		GL.PopMatrix();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Handles a tap in 3D. It does nothing while the scene is locked or while isSetCloudLight is
	/// on. It then selects a grouped product, a solrirel product, ordinary furniture or a custom
	/// image, or clears the selection for any other hit or no hit.
	/// </summary>
	public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj)
	{
		ShareMethods.shareMethods.AddLogStrMessage("onTapChooseBegin 1");
		// Returns before any change when the 3D view or both views are locked.
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		if (!CHouse3D.cHouse3D.isSetCloudLight)
		{
			// With no object passed in, the tap point is raycast here.
			if (hitGObj == null)
			{
				Vector3 hitPoint = Vector3.zero;
				OnTap3DSelectGameObject.Get3DHitGameObject(fingerPos, out hitGObj, out hitPoint);
			}
			if (hitGObj != null)
			{
				// Default window, door and YaKou pieces are selectable like furniture only when
				// both provider type fields equal 1.
				if (hitGObj.CompareTag("Furniture") || (ShareMethods.currentProgramData.basicsProviderType==1 && ShareMethods.currentProgramData.ProviderType == 1 &&(hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag") || hitGObj.CompareTag("3DDefaultDoorTag"))))
				{
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin Furniture");
					if (hitGObj.GetComponent<FurnitureInfo3D>() != null)
					{
						FurnitureInfo3D info3D = hitGObj.GetComponent<FurnitureInfo3D>();

						RoomProductDto cChildDto = ShareMethods.GetProductDataByGUID(info3D.myProGUID);
						HouseGroupProduct cHouseLeve1Group = getFirstGroup(hitGObj);

						// For a grouped product, the group's 3D node becomes the moving object and
						// the tapped piece stays currentXNT, so the outline goes on the whole
						// group.
						if (cHouseLeve1Group != null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null");
							GameObject tmpNode = GroupController.Instance.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
							currentObj = tmpNode;
							currentXNT = hitGObj;
							parentWall = currentXNT;
							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null end");
							ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, currentObj, cChildDto, null, cHouseLeve1Group);

							GameObject _gPodObj = ShareMethods.GetProductGObj(info3D.myProGUID, null);

							DrawLineTo2D.current.currentDrawLine2DProductObj = _gPodObj;
						}
						else if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(cChildDto))  //拼花
						{
							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin is solrirel ");

							// Tapping the already selected object deselects it, so a second tap
							// works as a toggle.
							if (currentObj != null && currentObj.name == hitGObj.name)
							{
								OnTapChooseEnd();
								return;
							}
							currentObj = hitGObj;
							currentXNT = hitGObj;
							isBoDaXianDrawLine = false;
							// Adding a MeshRenderer makes sure the GetComponent<Renderer>() on the
							// next lines is not null.
							if (currentXNT.GetComponent<MeshRenderer>() == null)
							{
								currentXNT.AddComponent<MeshRenderer>();
							}
							furnitureBounds.Clear();
							furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
							showWallSize = true;
						}
						else
						{
							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel ");
							// Ordinary furniture moves as its grandparent, so a hit object without
							// two ancestors cannot be selected and the selection is cleared.
							if ((hitGObj.transform.parent == null) || (hitGObj.transform.parent.parent == null))
							{
								OnTapChooseEnd();
								return;
							}
							// The toggle-off applies only to fingerIndex 1; other indices select
							// the same object again.
							if (fingerIndex == 1 && currentObj != null && currentObj.name == hitGObj.transform.parent.parent.name)
							{
								OnTapChooseEnd();
								return;
							}

							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel 1");

							// The grandparent is the object dragged and moved by the margin
							// inputs.
							currentObj = hitGObj.transform.parent.parent.gameObject;
							ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, currentObj, cChildDto, null, null);
							currentXNT = hitGObj;
							isBoDaXianDrawLine = false;

							// The great-grandparent is taken as the surface to measure against, or
							// null when the chain is shorter.
							if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && hitGObj.transform.parent.parent.parent != null)
							{
								parentWall = hitGObj.transform.parent.parent.parent.gameObject;
							}
							else
							{
								parentWall = null;
							}

							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel 2");
							// Under a WallParent, measuring uses its WallMesh_A child, because
							// refreshWallSize needs a Wall-tagged object carrying WallMeshInfo.
							if (hitGObj != null && hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && hitGObj.transform.parent.parent.parent != null && hitGObj.transform.parent.parent.parent.CompareTag("WallParent") && parentWall != null && !parentWall.name.Contains("WallMesh"))
							{
								Transform _tWallMesh = parentWall.transform.Find("WallMesh_A");
								if (_tWallMesh != null)
								{
									parentWall = _tWallMesh.gameObject;
								}
							}
							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel 3");

							// A product bound to a wall by wallGUID uses that wall's WallMesh_A,
							// overriding the hierarchy result above.
							if (cChildDto != null && cChildDto.wallGUID != null && cChildDto.wallGUID != "")
							{
								RoomWallDto _aWall = ShareMethods.GetWallDataByGUID(cChildDto.wallGUID);
								if (_aWall != null)
								{
									GameObject _wallObj = ShareMethods.GetWall3DGObj(_aWall);
									if (_wallObj != null)
									{
										Transform _tWallMesh = _wallObj.transform.Find("WallMesh_A");
										if (_tWallMesh != null)
										{
											parentWall = _tWallMesh.gameObject;
										}
									}
								}
							}


							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel 4");

							if (currentXNT.GetComponent<MeshRenderer>() == null)
							{
								currentXNT.AddComponent<MeshRenderer>();
							}
							furnitureBounds.Clear();
							furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
							showWallSize = true;
							if (currentXNT.GetComponent<BoxCollider>() != null)
							{
								currentXNT.GetComponent<BoxCollider>().enabled = true;
							}

							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel 5");

							// Only custom cabinets show the distance lines and inputs right after
							// a tap; for others every margin button is hidden.
							if (cChildDto != null && cChildDto.checkCustomCabinet())
							{
								showObjectBounds = true;
							}
							else
							{
								for (int i = 0; i < MarginInputParent.childCount; i++)
								{
									MarginInputParent.GetChild(i).gameObject.SetActive(false);
								}

							}
							ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont solrirel 6");
							// The lines are built immediately, so they are ready even before any
							// drag.
							refreshWallSize();
						}
					}
				}
				else if (hitGObj.transform.CompareTag("CustomImage"))
				{
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 111");
					if (currentObj != null && currentObj.name == hitGObj.name)
					{
						OnTapChooseEnd();
						return;
					}
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 222");
					currentObj = hitGObj;
					currentXNT = hitGObj;
					isBoDaXianDrawLine = false;
					if (currentXNT.GetComponent<MeshRenderer>() == null)
					{
						currentXNT.AddComponent<MeshRenderer>();
					}
					furnitureBounds.Clear();
					furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
					showWallSize = true;
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage end");
				}
				else
				{
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else");
					// Tapping some other tagged object clears only currentXNT and the stored 2D
					// object; currentObj and its colour fade stay as they are.
					if (getFirstGroup(currentXNT) != null)
					{
						setGroupObjsColor(currentXNT, Color.white);
					}
					currentXNT = null;
					lastDrawLine2DProductObj = null;
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else end");
				}
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit");
				// Tapping empty space drops only the outline target; the lines and currentObj are
				// left as they are.
				if (currentXNT != null)
				{
					ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin currentXNT != null");
					if (getFirstGroup(currentXNT) != null)
					{
						setGroupObjsColor(currentXNT, Color.white);
					}
					currentXNT = null;
					lastDrawLine2DProductObj = null;
				}
				ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit end");
			}
			ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose end");
		}
		ShareMethods.shareMethods.AddLogStrMessage("onTapChooseBegin end");
	}

	/// <summary>
	/// OnPostRender draws the selected light's box while this flag is set; OnTapChooseLightEnd
	/// clears it.
	/// </summary>
	public void OnTapChooseLight()
	{
		isLightDrawLine = true;
	}

	public void OnTapChooseLightEnd()
	{
		isLightDrawLine = false;
	}

	/// <summary>
	/// Toggles the selection of a boDaXian piece. cBoObj must carry a FurnitureInfo3D, because its
	/// boDaXianDto is read without a null check.
	/// </summary>
	public void OnTapChooseBoDaXian(int fingerIndex, GameObject cBoObj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian start");
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 1");
		if (CHouse3D.cHouse3D.isSetCloudLight)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 2");
			return;
		}
		else
		{
			// A second tap on the object already selected (matched by name) just deselects it.
			if (currentObj != null && currentObj.name == cBoObj.transform.name)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 3");
				OnTapChooseEnd();
				return;
			}
			else
			{
				OnTapChooseEnd();
				// Any old selection is cleared first, so old lines and outlines never mix with the
				// new selection.
				BoDaXianDto _boDaXianDto1 = cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
				if (_boDaXianDto1 != null)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian 4");
					currentObj = cBoObj.transform.gameObject;
					// A FenQu piece is measured by the axis-aligned rectangle around its points
					// and becomes currentObj only; currentXNT stays null, so it gets no outline.
					if (cBoObj.CompareTag("boDaXianFenQu"))
					{
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian boDaXianFenQu");
						List<Vector2> _tBo = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(_boDaXianDto1.BoDaXianPoints, true);
						Vector2 _l;
						Vector2 _r;
						// _l and _r are the lower-left and upper-right corners; plan y is used as
						// world z below.
						ShareMethods.getLeftDownAndRightUpPoint(_tBo, out _l, out _r);
						furnitureBounds.Clear();
						// The stored bounds run from height 0 to 1, while the rectangle drawn in
						// OnPostRender is only 0.05 tall.
						furnitureBounds.Add(new LineJoint(new Vector3(_l.x, 0, _l.y), new Vector3(_r.x, 1, _r.y)));
						showWallSize = true;
						isBoDaXianDrawLine = true;
						parentWall = GlobalObject.boDaXianParent;
						boDaXianLeftDown = new Vector3(_l.x, 0, _l.y);
						boDaXianRightUp = new Vector3(_r.x, 0.05f, _r.y);
					}
					else
					{
						// Other boDaXian pieces become currentXNT, which turns on their outline
						// through HighlightSwitch.
						currentXNT = cBoObj.transform.gameObject;
					}
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseBoDaXian end");
	}

	/// <summary>
	/// Selects a ceiling partition. istap lets a real tap on the current object deselect it; other
	/// calls always clear and select again.
	/// </summary>
	public void OnTapChooseCeilingPartition(int fingerIndex, GameObject cBoObj, bool istap)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition start");
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		if (CHouse3D.cHouse3D.isSetCloudLight)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition return 1");
			return;
		}
		else
		{
			// The name comparison reads cBoObj.transform, so cBoObj must not be null when
			// something is already selected.
			if (currentObj != null && currentObj.name == cBoObj.transform.name)
			{
				if (istap)
				{
					OnTapChooseEnd();
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition return 2");
					return;
				}
			}
			// The old selection is always cleared before the new one is set, including when the
			// same object is selected again.
			OnTapChooseEnd();

			if (cBoObj != null)
			{
				currentObj = cBoObj.transform.gameObject;
				currentXNT = cBoObj.transform.gameObject;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTapChooseCeilingPartition end");
	}

	/// <summary>
	/// Decides at the start of a drag whether the lines should follow it: both flags turn on only
	/// when the dragged object belongs to the current selection.
	/// </summary>
	public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin start");
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		// With nothing outlined there is nothing to measure, so a drag on an unselected object
		// changes nothing here.
		if (currentXNT == null)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 1");
		// In isSetCloudLight mode only the bounds flag turns on, and the drag group fields keep
		// their old values.
		if (CHouse3D.cHouse3D.isSetCloudLight)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 2");
			showObjectBounds = true;
		}
		else
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 3");
			// Cleared before each drag so an earlier group cannot make refreshWallSize use a stale
			// group size.
			cDragObjHouseGroup = null;
			cDragObjHouseGroupLeve1 = null;
			if (hitGObj != null)
			{

				if (hitGObj.CompareTag("Furniture"))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 4");

					FurnitureInfo3D info3D = hitGObj.GetComponent<FurnitureInfo3D>();

					RoomProductDto _roomproductDtoChild = null;
					if (info3D != null)
					{
						_roomproductDtoChild = ShareMethods.GetProductDataByGUID(info3D.myProGUID);
					}
					if (_roomproductDtoChild != null)
					{
						GroupController.Instance.GetProductInGroupAndLevel1Group(_roomproductDtoChild.gUID, out cDragObjHouseGroup, out cDragObjHouseGroupLeve1);
					}
					if (cDragObjHouseGroupLeve1 != null)
					{
						// A grouped drag counts only when the selected node's name equals the
						// level-1 group's GUID.
						if (currentObj != null && currentObj.name == cDragObjHouseGroupLeve1.GUID)
						{
							showObjectBounds = true;
							showWallSize = true;
						}
					}
					else
					{
						if (_roomproductDtoChild != null)
						{
							if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(_roomproductDtoChild))
							{
								if (currentObj != null && currentObj.name == hitGObj.transform.name)
								{
									showObjectBounds = true;
									showWallSize = true;
								}
							}
							else
							{
								if (currentObj != null)
								{
									// Ordinary furniture matches when the selected object is the
									// hit object's grandparent.
									if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && currentObj.name == hitGObj.transform.parent.parent.name)
									{
										showObjectBounds = true;
										showWallSize = true;
									}
									else
									if (currentObj.name.ToLower().Contains("_xnt") && hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && currentObj.transform.parent.parent.name == hitGObj.transform.parent.parent.name)
									{
										// This branch covers a selection holding the inner object
										// itself (its name contains _xnt) whose grandparent
										// matches the hit object's grandparent.
										showObjectBounds = true;
										showWallSize = true;

										// The selection is lifted to that grandparent, so the drag
										// and the margin inputs move the whole product.
										currentObj = currentObj.transform.parent.parent.gameObject;
									}
								}
							}
						}
					}

				}
				else if (hitGObj.transform.CompareTag("boDaXian") || hitGObj.transform.CompareTag("boDaXianFenQu"))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 5");
					if (currentObj != null && currentObj.name == hitGObj.transform.name)
					{
						showObjectBounds = true;
						showWallSize = true;
					}

				}
				else if (hitGObj.transform.CompareTag("CustomImage"))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 6");
					if (currentObj != null && currentObj.name == hitGObj.transform.name)
					{
						showObjectBounds = true;
						showWallSize = true;
					}

				}
				// The margin buttons' raycaster is turned off during the drag so they cannot take
				// the touches; OnDragMoveEnd turns it back on.
				if (MarginInputParent.GetComponent<UnityEngine.UI.GraphicRaycaster>() != null)
				{
					MarginInputParent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin end");
	}
	/// <summary>
	/// Called on each drag update. It rebuilds the distance lines for the selected object while
	/// both display flags are on.
	/// </summary>
	public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate start");
		if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate 1");

		// Both flags are set only by OnDragMoveBegin when the drag matched the selection, so other
		// drags skip the refresh.
		if (showWallSize && showObjectBounds)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate 2");
			if (currentObj != null)
			{
				// A grouped drag refreshes whatever currentObj's tag is, because the group's size
				// overrides the collider size.
				if (cDragObjHouseGroupLeve1 != null)
				{
					refreshWallSize();
				}
				else if (currentObj.CompareTag("Furniture"))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate Furniture");
					refreshWallSize();
				}
				else if (currentObj.CompareTag("CustomImage"))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate CustomImage");
					refreshWallSize();
				}
				else if (currentObj.CompareTag("boDaXian"))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate boDaXian");
					// boDaXian pieces use the wall-midpoint raycast method; boDaXianFenQu and
					// other tags get no refresh during the drag.
					refreshWallSizeOfBoDaXian(fingerPos);
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate end");
	}
	/// <summary>
	/// Called at drag end and after a typed margin edit. It decides whether the lines and inputs
	/// stay visible and turns the button raycaster back on.
	/// </summary>
	public void OnDragMoveEnd()
	{
		ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveEnd end");
		if (currentXNT != null)
		{
			FurnitureInfo3D info3D = currentXNT.GetComponent<FurnitureInfo3D>();
			// Only custom cabinets keep the lines after a drag; every other case hides the lines
			// and all margin buttons.
			if (info3D!=null && info3D.GetMyProductDto()!=null)
			{
				if (info3D.GetMyProductDto().checkCustomCabinet())
				{
					showObjectBounds = true;
				}
				else
				{
					showObjectBounds = false;
					for (int i = 0; i < MarginInputParent.childCount; i++)
					{
						MarginInputParent.GetChild(i).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				showObjectBounds = false;
				for (int i = 0; i < MarginInputParent.childCount; i++)
				{
					MarginInputParent.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
		else
		{
			showObjectBounds = false;
			for (int i = 0; i < MarginInputParent.childCount; i++)
			{
				MarginInputParent.GetChild(i).gameObject.SetActive(false);
			}
		}
		// Always turned back on, including when the drag never disabled it.
		if (MarginInputParent.GetComponent<UnityEngine.UI.GraphicRaycaster>() != null)
		{
			MarginInputParent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
		}
	}

	/// <summary>
	/// Full deselect: clears lines, bounds and inputs, closes the number pad, hides the drag arrow
	/// and gives rotation back to the orbit camera. With no currentXNT it clears currentObj and the
	/// outline state.
	/// </summary>
	public void OnTapChooseEnd()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("void OnTapChooseEnd ");

		// This path clears only currentObj, the boDaXian box, showWallSize and furnitureBounds;
		// wallSizeLines, showObjectBounds and the margin buttons stay as they were.
		if (currentXNT == null)
		{
			if (current.currentObj != null)
			{
				// Going through the property kills the colour fade and restores white on the old
				// object.
				current.currentObj = null;
			}
			isBoDaXianDrawLine = false;
			showWallSize = false;
			furnitureBounds.Clear();
			return;
		}

		if (getFirstGroup(currentXNT) != null)
		{
			setGroupObjsColor(currentXNT, Color.white);
		}
		showWallSize = false;
		wallSizeLines.Clear();
		furnitureBounds.Clear();
		showObjectBounds = false;
		for (int i = 0; i < MarginInputParent.childCount; i++)
		{
			MarginInputParent.GetChild(i).gameObject.SetActive(false);
		}
		if (InputNumberPanel.Instance.gameObject.activeSelf)
		{
			InputNumberPanel.Instance.Close();
		}

		// Both are cleared through their properties, so the fade and the outline are each switched
		// off before the references are dropped.
		currentObj = null;
		currentXNT = null;
		lastDrawLine2DProductObj = null;
		isBoDaXianDrawLine = false;
		ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false, null, null, null, null);

		// Gives rotation back to the orbit camera after a selection ends.
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("void OnTapChooseEnd end");
	}

	/// <summary>
	/// Builds the four side lines for a boDaXian piece. It starts at the middle of the piece's wall
	/// segment and raycasts along the world axes to the nearest hit wall.
	/// </summary>
	private void refreshWallSizeOfBoDaXian(Vector2 fingerPos)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSizeOfBoDaXian start");
		FurnitureInfo3D _furniture3dInfo = currentObj.GetComponent<FurnitureInfo3D>();
		// currentObj's name is the key into the piece's wall list. The wall and both of its points
		// are used without null checks, so the name must match an entry.
		BoDaXianWallDto _aWall = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(currentObj.name, _furniture3dInfo.boDaXianDto);
		BoDaXianPointDto _aPointB = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(_aWall.BeginPointGUID, _furniture3dInfo.boDaXianDto);
		BoDaXianPointDto _aPointE = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(_aWall.EndPointGUID, _furniture3dInfo.boDaXianDto);
		// Midpoint of the two end points, scaled into world units by dividing by exceptNum; plan y
		// becomes world z below.
		Vector2 _pointWB = new Vector2((float)(_aPointB.X + _aPointE.X) / 2 / ShareMethods.exceptNum, (float)(_aPointB.Y + _aPointE.Y) / 2 / ShareMethods.exceptNum);
		wallLineJoint.onWall = false;
		wallSizeLines.Clear();
		LineJoint up = null;
		LineJoint down = null;
		LineJoint left = null;
		LineJoint right = null;

		Vector3 wallNewPos = Vector3.zero;
		Vector3 childScale = currentObj.GetComponent<Collider>().bounds.size;
		Bounds _afterChildBound = currentObj.GetComponent<Renderer>().bounds;

		Transform parent = CHouse3D_Drag.tmpTransform.transform;
		// The shared helper transform takes the start point at height 1 and the piece's rotation,
		// so the line start offsets follow the piece's axes.
		parent.position = new Vector3(_pointWB.x, 1, _pointWB.y);
		parent.rotation = currentObj.transform.rotation;
		wallNewPos = new Vector3(_pointWB.x, 1, _pointWB.y);
		parent.position = wallNewPos;
		// Ray normalises its direction and RaycastAll has no distance limit by default, so the
		// ×100 does not change how far these rays reach.
		RaycastHit hitUp = raycastWall(wallNewPos, Vector3.forward * 100);
		RaycastHit hitDown = raycastWall(wallNewPos, Vector3.back * 100);
		RaycastHit hitLeft = raycastWall(wallNewPos, Vector3.left * 100);
		RaycastHit hitRight = raycastWall(wallNewPos, Vector3.right * 100);
		Transform upTransform = hitUp.transform;
		Transform downTransform = hitDown.transform;
		Transform leftTransform = hitLeft.transform;
		Transform rightTransform = hitRight.transform;

		// A missed ray returns a default RaycastHit with a null transform and a zero point; its
		// flag is then false and drawWallSize leaves that side out.
		IsUp = upTransform != null ? true : false;
		IsDown = downTransform != null ? true : false;
		IsRight = rightTransform != null ? true : false;
		IsLeft = leftTransform != null ? true : false;

		// Each line starts half the collider size out from the centre along the piece's rotated
		// axis and ends at the hit point.
		up = new LineJoint(parent.position + parent.TransformDirection(0f, 0f, childScale.z / 2), hitUp.point, IsUp);
		down = new LineJoint(parent.position + parent.TransformDirection(0f, 0f, -childScale.z / 2), hitDown.point, IsDown);
		left = new LineJoint(parent.position + parent.TransformDirection(-childScale.x / 2, 0f, 0f), hitLeft.point, IsLeft);
		right = new LineJoint(parent.position + parent.TransformDirection(childScale.x / 2, 0f, 0f), hitRight.point, IsRight);

		// setValue copies into the shared instances, so wallSizeLines still holds the objects that
		// OnGUI checks by reference.
		wallLineJoint.up.setValue(up);
		wallLineJoint.down.setValue(down);
		wallLineJoint.left.setValue(left);
		wallLineJoint.right.setValue(right);

		wallSizeLines.Add(wallLineJoint.up);
		wallSizeLines.Add(wallLineJoint.down);
		wallSizeLines.Add(wallLineJoint.left);
		wallSizeLines.Add(wallLineJoint.right);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSizeOfBoDaXian end");
	}

	/// <summary>
	/// Rebuilds the distance lines for currentXNT against parentWall. Walls measure to the wall
	/// mesh outline, items on a ZhuZi mesh measure to its outline, and everything else measures
	/// across the room plan to walls and nearby furniture. It needs currentXNT, currentObj and
	/// parentWall to be set.
	/// </summary>
	public void refreshWallSize()
	{
		ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize start");
		// Returning here leaves wallSizeLines and wallLineJoint exactly as they were.
		if (currentXNT == null || currentObj == null || parentWall == null)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 1");
		// Cleared before any check that can return, so an early return below leaves no lines
		// listed.
		wallSizeLines.Clear();
		Transform parent = CHouse3D_Drag.tmpTransform.transform;
		// Only the helper's rotation is set from the moving object; its position is set later from
		// the measured object's bounds.
		parent.rotation = currentObj.transform.rotation;
		ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2");
		Ray ray;
		Transform _parentWall = parentWall.transform;
		parent.rotation = currentObj.transform.rotation;
		// The default size is the collider's world-space bounds, which include rotation.
		Vector3 childScale = currentXNT.GetComponent<Collider>().bounds.size;
		bool _is16 = false;
		// For a level-1 group the size comes from the group's realSize (length and width, height
		// 0) divided by exceptNum, and _is16 switches the floor branch to an unrotated helper.
		if (cDragObjHouseGroupLeve1 != null)
		{
			string[] _size = cDragObjHouseGroupLeve1.realSize.Split('_');
			childScale = new Vector3(float.Parse(_size[0]) / ShareMethods.exceptNum, 0, float.Parse(_size[1]) / ShareMethods.exceptNum);
			_is16 = true;
		}

		// The lines are centred on currentXNT's renderer bounds, not on currentObj's position.
		Bounds _afterChildBound = currentXNT.GetComponent<Renderer>().bounds;
		parent.position = _afterChildBound.center;
		Vector3 wallNewPos = Vector3.zero;
		LineJoint up = null;
		LineJoint down = null;
		LineJoint left = null;
		LineJoint right = null;
		LineJoint hUp = null;
		LineJoint hDown = null;

		// Wall-mounted items measure to the top, bottom and two ends of the wall mesh.
		if (_parentWall.CompareTag("Wall"))
		{
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2 111");
			// Line starts are pushed this far along the helper's local z: 0.001 for products, 0.1
			// for windows, doors and holes.
			float small = 0.001f;
			if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
			{
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().realSize.Split('_');
				// realSize is length_width_height, so the height goes into y and the width into z;
				// e.g. '800_300_600' gives (0.8, 0.6, 0.3).
				childScale = new Vector3(float.Parse(_size[0]) / 1000f, float.Parse(_size[2]) / 1000f, float.Parse(_size[1]) / 1000f);
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false) != null)
			{
				// The first DTO found wins, in the order product, window, door, hole.
				small = 0.1f;
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto(false).realSize.Split('_');
				childScale = new Vector3(float.Parse(_size[0]) / 1000f, float.Parse(_size[2]) / 1000f, float.Parse(_size[1]) / 1000f);
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false) != null)
			{
				small = 0.1f;
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto(false).realSize.Split('_');
				childScale = new Vector3(float.Parse(_size[0]) / 1000f, float.Parse(_size[2]) / 1000f, float.Parse(_size[1]) / 1000f);
			}
			else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false) != null)
			{
				small = 0.1f;
				string[] _size = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto(false).realSize.Split('_');
				childScale = new Vector3(float.Parse(_size[0]) / 1000f, float.Parse(_size[2]) / 1000f, float.Parse(_size[1]) / 1000f);
			}
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2 222");
			// Without WallMeshInfo on parentWall there are no wall points to measure to, and the
			// method stops with the list empty.
			WallMeshInfo wallMeshInfo = _parentWall.GetComponent<WallMeshInfo>();
			if (wallMeshInfo == null)
			{
				return;
			}
			wallLineJoint.onWall = true;
			wallNewPos = _afterChildBound.center;
			// Every hit on the ray is scanned for parentWall itself, and the first such hit moves
			// the start onto the wall surface; if parentWall is not hit, the bounds centre is
			// kept.
			ray = new Ray(wallNewPos, wallNewPos + parent.TransformDirection(Vector3.back * 100));

			parent.position = wallNewPos;
			if (parentWall != null)
			{
				// Only the parentWall hit is used, so other walls or furniture on the ray do not
				// change the start.
				RaycastHit[] hit = Physics.RaycastAll(ray);
				for (int i = 0; i < hit.Length; i++)
				{
					if (hit[i].transform == parentWall.transform)
					{
						wallNewPos = hit[i].point;
						parent.position = wallNewPos;
						break;
					}
				}
			}
			Vector3 wPoint1 = Vector3.zero;
			Vector3 wPoint2 = Vector3.zero;
			Vector3 wPoint3 = Vector3.zero;
			// With exactly four wall points, point 1 and point 0 are the horizontal ends, point 0
			// gives the up height and point 2 the down height. Any other count leaves all three at
			// the origin, so the lines run to x/z 0 or height 0.
			if (wallMeshInfo.points.Count == 4)
			{
				wPoint1 = wallMeshInfo.points[1];
				wPoint2 = wallMeshInfo.points[0];
				wPoint3 = wallMeshInfo.points[2];
			}
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 2 333");
			// The up and down lines start at the item's top and bottom edges, straight above and
			// below its centre.
			Vector3 upVector3T = parent.position + parent.TransformDirection(0f, (childScale.y / 2), small);
			Vector3 downVector3T = parent.position + parent.TransformDirection(0f, -(childScale.y / 2), small);

			// Up and down lines are vertical, keeping the start's x and z and taking only the
			// height from the wall point.
			up = new LineJoint(upVector3T, new Vector3(upVector3T.x, wPoint2.y, upVector3T.z), true);
			down = new LineJoint(downVector3T, new Vector3(downVector3T.x, wPoint3.y, downVector3T.z), true);
			left = new LineJoint(
					parent.position + parent.TransformDirection(-childScale.x / 2, 0f, small),
					new Vector3(wPoint1.x, wallNewPos.y, wPoint1.z), true
			);
			right = new LineJoint(
					parent.position + parent.TransformDirection(childScale.x / 2, 0f, small),
					new Vector3(wPoint2.x, wallNewPos.y, wPoint2.z), true
			);
		}
		else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().onZhuZiGUID != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().onZhuZiGUID.Length > 5)
		{
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 3");
			// Taken when the product has an onZhuZiGUID longer than 5 characters; it measures to
			// the ZhuZi mesh instead of a wall.
			RoomProductDto roomProductDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
			float small = 0.001f;
			string[] _size = roomProductDto.realSize.Split('_');
			childScale = new Vector3(float.Parse(_size[0]) / 1000f, float.Parse(_size[2]) / 1000f, float.Parse(_size[1]) / 1000f);
			GameObject _zhuziGobj = ShareMethods.shareMethods.GetOnZhuZiMeshGObj(roomProductDto);
			if (_zhuziGobj == null)
			{
				return;
			}

			wallLineJoint.onWall = true;
			wallNewPos = _afterChildBound.center;
			ray = new Ray(wallNewPos, wallNewPos + parent.TransformDirection(Vector3.back * 100));
			parent.position = wallNewPos;

			Vector3 cMinv3 = Vector3.zero;
			Vector3 cMidv3 = Vector3.zero;
			Vector3 cMaxv3 = Vector3.zero;
			// The list is read at indices 0 to 2 without a count check, so GetZhuZiMeshV3s must
			// return at least three points.
			List<Vector3> _tempV3s = ShareMethods.shareMethods.GetZhuZiMeshV3s(_zhuziGobj);
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 3 111");
			// Index 1 gives the left end, index 2 the right end and the up height, and index 0 the
			// down height.
			cMinv3 = _tempV3s[1];
			cMidv3 = _tempV3s[2];
			cMaxv3 = _tempV3s[0];
			Vector3 upV3 = parent.position + parent.TransformDirection(0f, (childScale.y / 2), small);
			Vector3 downV3 = parent.position + parent.TransformDirection(0f, -(childScale.y / 2), small);

			// Built like the wall case, with both vertical lines keeping the start's x and z.
			up = new LineJoint(upV3, new Vector3(upV3.x, cMidv3.y, upV3.z), true);
			down = new LineJoint(downV3, new Vector3(downV3.x, cMaxv3.y, downV3.z), true);
			left = new LineJoint(
					parent.position + parent.TransformDirection(-childScale.x / 2, 0f, small),
					new Vector3(cMinv3.x, wallNewPos.y, cMinv3.z), true
			);
			right = new LineJoint(
					parent.position + parent.TransformDirection(childScale.x / 2, 0f, small),
					new Vector3(cMidv3.x, wallNewPos.y, cMidv3.z), true
			);
		}
		else
		{
			// Floor and ceiling items: the room plan is used to find the nearest wall or furniture
			// in each world direction.
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4");
			wallLineJoint.onWall = false;
			wallNewPos = currentObj.transform.position;
			// Under a ceiling the lines sit 0.1 below the object, otherwise 0.02 above it.
			if (_parentWall.CompareTag("Celling"))
			{
				wallNewPos.y -= 0.1f;
			}
			else
			{
				wallNewPos.y += 0.02f;
			}
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 00 aa");
			GameObject tmpParO = null;
			// A group uses a temporary, unrotated transform in the helper's parent space, so the
			// local position read below is not affected by the group's rotation.
			if (_is16)
			{
				tmpParO = new GameObject();
				tmpParO.transform.parent = parent.parent;
				tmpParO.transform.localPosition = parent.localPosition;
				tmpParO.transform.localEulerAngles = new Vector3(0, 0, 0);
				parent = tmpParO.transform;
			}
			parent.position = wallNewPos;
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 00 bb");
			// Plan coordinates scaled by exceptNum: local x stays x and local z becomes plan y,
			// with the third value 0.
			Vector3 animationGroupMoveOutV3Center = new Vector3(parent.transform.localPosition.x * ShareMethods.exceptNum,
						(parent.transform.localPosition.z) * ShareMethods.exceptNum, 0);

			// Each far point lies 10000 plan units away along one axis, giving the probe segments
			// that CalculateIntersectionPoint tests against walls.
			Vector3 preUP = animationGroupMoveOutV3Center + new Vector3(0, 10000, 0);
			Vector3 preDown = animationGroupMoveOutV3Center + new Vector3(0, -10000, 0);
			Vector3 preLeft = animationGroupMoveOutV3Center + new Vector3(-10000, 0, 0);
			Vector3 preRight = animationGroupMoveOutV3Center + new Vector3(10000, 0, 0);
			// Scaling up here and dividing again below leaves _childscaleNoexcept equal to the
			// earlier childScale.
			childScale = childScale * ShareMethods.exceptNum;

			// Custom cabinets draw their lines at their top surface, the base height plus the
			// item's height.
			float Height = parent.position.y;
			RoomProductDto currentDrgDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
			if (currentDrgDto != null)
			{
				if (currentDrgDto.checkCustomCabinet())
				{
					Height = Height + childScale.y / ShareMethods.exceptNum;
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 00 cc");
			// The four start points lie on the item's footprint edges along the world axes, not
			// along its rotation.
			Vector3 _childscaleNoexcept = childScale / ShareMethods.exceptNum;

			//Create the 4 points based on the size of the furniture and the position of the furniture
			Vector3 _UPPoint = new Vector3(parent.position.x, Height, parent.position.z + (_childscaleNoexcept.z / 2));
			// The down start is half the depth toward -z; left and right use half the width along
			// x.
			Vector3 _DownPoint = new Vector3(parent.position.x, Height, parent.position.z - (_childscaleNoexcept.z / 2));
			Vector3 _LeftPoint = new Vector3(parent.position.x - (_childscaleNoexcept.x / 2), Height, parent.position.z);
			Vector3 _RightPoint = new Vector3(parent.position.x + (_childscaleNoexcept.x / 2), Height, parent.position.z);

			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 111");

			// Other products in the room that line up with this item are stored by GUID with a
			// direction string. Their bounds, rotated footprint and position go under
			// GUID-plus-suffix keys, and CalculateIntersectionPoint clamps to them.
			Dictionary<string, string> hitOthersFurGUID = new Dictionary<string, string>();
			Dictionary<string, Vector3> hitOthersFurV3s = new Dictionary<string, Vector3>();
			RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
			if (_roomDto != null)
			{
				List<string> ListZhuoPuProductGUID = new List<string>();
				foreach (HouseGroupProduct groupProduct in ShareMethods.currentProgramData.groupProductList)
				{
					if (groupProduct == null)
						continue;

					if (groupProduct.DeleteStatus == 1)
						continue;

					if (!ListZhuoPuProductGUID.Contains(groupProduct.GUID))
					{
						ListZhuoPuProductGUID.Add(groupProduct.GUID);
					}
				}

				Vector3 cuPosition = new Vector3(animationGroupMoveOutV3Center.x, 0, animationGroupMoveOutV3Center.y);
				cuPosition = cuPosition / ShareMethods.exceptNum;
				// Candidates must be live, not the dragged product, listed in the clicked room,
				// and have a 3D object whose descendants include a Furniture_XNT renderer.
				foreach (RoomProductDto _wallProductDataDto in ShareMethods.currentProgramData.RoomProductDtoList)
				{
					if (_wallProductDataDto == null)
						continue;

					if (_wallProductDataDto.DeleteStatus == 1)
						continue;

					if (currentDrgDto != null)
					{
						if (currentDrgDto == _wallProductDataDto)
							continue;
					}
					// Only products whose GUID is listed in the clicked room can stop the lines.
					if (!_roomDto.RoomProductDtoGUIDList.Contains(_wallProductDataDto.gUID))
					{
						continue;
					}
					GameObject child = ShareMethods.GetProduct3DGObj(_wallProductDataDto.gUID);
					if (child == null)
					{
						continue;
					}
					if (child.transform.childCount <= 0)
					{
						continue;
					}
					if (child.transform.GetChild(0) == null)
					{
						continue;
					}
					// The Furniture_XNT child's renderer bounds are used as the other product's
					// box.
					if (ShareMethods.GetSubGameObjectOnAllChildrenBySubName(child, "Furniture_XNT") == null
							|| ShareMethods.GetSubGameObjectOnAllChildrenBySubName(child, "Furniture_XNT").GetComponent<Renderer>() == null)
					{
						continue;
					}
					Transform zhuoPuObj = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(child, "Furniture_XNT").transform;

					Vector3 minSize = zhuoPuObj.GetComponent<Renderer>().bounds.min;
					Vector3 maxSize = zhuoPuObj.GetComponent<Renderer>().bounds.max;
					bool _isadd = false;
					string proDragDirect = "up_down";
					// A product overlapping in x but not in z lies above or below on the plan, so
					// it can stop the up and down lines. A product overlapping in z only can stop
					// the left and right lines. One overlapping both is skipped.
					if (cuPosition.x > minSize.x && cuPosition.x < maxSize.x)
					{
						if (cuPosition.z > minSize.z && cuPosition.z < maxSize.z)
						{
							continue;
						}
						_isadd = true;
						proDragDirect = "up_down";
					}
					else if (cuPosition.z > minSize.z && cuPosition.z < maxSize.z)
					{
						if (cuPosition.x > minSize.x && cuPosition.x < maxSize.x)
						{
							continue;
						}
						_isadd = true;
						proDragDirect = "left_right";
					}
					// Each GUID is added once, so the first direction found stays.
					if (_isadd)
					{
						if (!hitOthersFurGUID.ContainsKey(_wallProductDataDto.gUID))
						{
							int _proXLength = 0;
							int _proXWidth = 0;
							// Parse failures leave the sizes at 0, which makes the rotated
							// footprint below zero-sized.
							int.TryParse(_wallProductDataDto.realSize.Split('_')[0], out _proXLength);
							int.TryParse(_wallProductDataDto.realSize.Split('_')[1], out _proXWidth);
							Vector3 hitProXv3 = Vector3.zero;
							//以上变量是计算旋转过后的xnt的尺寸 begin
							Vector2 _toXNTpoint = new Vector2(float.Parse(_wallProductDataDto.coordinate.Split('_')[0]), float.Parse(_wallProductDataDto.coordinate.Split('_')[1]));
							// 0.017453292 is π/180, so the stored angle in degrees is passed in
							// radians. The x and y extent of the four rotated corners gives the
							// footprint, divided by 10.
							List<Vector2> xntVs = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(_proXLength, _proXWidth, _toXNTpoint, 0.017453292f * (float)_wallProductDataDto.angle);
							if (xntVs.Count == 4)
							{
								double xLenMax = xntVs[0].x;
								double xLenMin = xntVs[0].x;
								double yLenMax = xntVs[0].y;
								double yLenMin = xntVs[0].y;
								foreach (Vector2 _vv in xntVs)
								{
									if (xLenMax < _vv.x)
									{
										xLenMax = _vv.x;
									}
									if (xLenMin > _vv.x)
									{
										xLenMin = _vv.x;
									}
									if (yLenMax < _vv.y)
									{
										yLenMax = _vv.y;
									}
									if (yLenMin > _vv.y)
									{
										yLenMin = _vv.y;
									}
								}
								// With the corners spanning 800 and 400 plan units, this gives 80
								// and 40.
								hitProXv3.x = Mathf.Abs((float)((xLenMax - xLenMin) / 10));
								hitProXv3.y = Mathf.Abs((float)((yLenMax - yLenMin) / 10));
							}
							//以上变量是计算旋转过后的xnt的尺寸 end
							hitOthersFurGUID.Add(_wallProductDataDto.gUID, proDragDirect);
							// These keys must match the suffixes that CalculateIntersectionPoint
							// reads back; a missing key there would throw.
							hitOthersFurV3s.Add(_wallProductDataDto.gUID + "_minSize", minSize);
							hitOthersFurV3s.Add(_wallProductDataDto.gUID + "_maxSize", maxSize);
							hitOthersFurV3s.Add(_wallProductDataDto.gUID + "_proXntSize", hitProXv3);
							hitOthersFurV3s.Add(_wallProductDataDto.gUID + "_v3", child.transform.position);
						}
					}
				}
			}

			// Each far point is replaced by the nearest stop that was found: a wall crossing
			// offset by its thickness, then clamped to any lined-up furniture.
			preUP = CalculateIntersectionPoint(animationGroupMoveOutV3Center, preUP, _roomDto, "up", hitOthersFurGUID, hitOthersFurV3s);
			preDown = CalculateIntersectionPoint(animationGroupMoveOutV3Center, preDown, _roomDto, "down", hitOthersFurGUID, hitOthersFurV3s);
			preLeft = CalculateIntersectionPoint(animationGroupMoveOutV3Center, preLeft, _roomDto, "left", hitOthersFurGUID, hitOthersFurV3s);
			preRight = CalculateIntersectionPoint(animationGroupMoveOutV3Center, preRight, _roomDto, "right", hitOthersFurGUID, hitOthersFurV3s);

			// A line is shown only when its start lies between the two stops on its axis: with up
			// at z 3 and down at z -1, an up start at z 2 shows, but at z 3.2 it is past the wall
			// and hidden.
			IsUp = _UPPoint.z <= preUP.z && _UPPoint.z >= preDown.z;
			IsDown = _DownPoint.z >= preDown.z && _DownPoint.z <= preUP.z;
			IsLeft = _LeftPoint.x >= preLeft.x && _LeftPoint.x <= preRight.x;
			IsRight = _RightPoint.x <= preRight.x && _RightPoint.x >= preLeft.x;

			// Each line runs from the footprint edge to the stop, at the same height so it stays
			// level.
			up = new LineJoint(_UPPoint, new Vector3(preUP.x, Height, preUP.z), IsUp);
			down = new LineJoint(_DownPoint, new Vector3(preDown.x, Height, preDown.z), IsDown);
			left = new LineJoint(_LeftPoint, new Vector3(preLeft.x, Height, preLeft.z), IsLeft);
			right = new LineJoint(_RightPoint, new Vector3(preRight.x, Height, preRight.z), IsRight);

			// The temporary group transform is removed once the points are computed.
			if (tmpParO != null)
			{
				Destroy(tmpParO);
			}
			ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 4 222");
		}
		ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 55");
		// The side values are copied into the shared instances, and the list is refilled with
		// those same instances in a fixed order.
		wallLineJoint.up.setValue(up);
		wallLineJoint.down.setValue(down);
		wallLineJoint.left.setValue(left);
		wallLineJoint.right.setValue(right);
		// hUp and hDown stay null in every branch here, so HeightUp and HeightDown keep their old
		// endpoints but get showLabel false, which hides their buttons and their GL lines.
		if (hUp != null)
		{
			wallLineJoint.HeightUp.setValue(hUp);
		}
		else
		{
			wallLineJoint.HeightUp.showLabel = false;
		}
		if (hDown != null)
		{
			wallLineJoint.HeightDown.setValue(hDown);
		}
		else
		{
			wallLineJoint.HeightDown.showLabel = false;
		}
		wallSizeLines.Add(wallLineJoint.up);
		wallSizeLines.Add(wallLineJoint.down);
		wallSizeLines.Add(wallLineJoint.left);
		wallSizeLines.Add(wallLineJoint.right);
		wallSizeLines.Add(wallLineJoint.HeightUp);
		wallSizeLines.Add(wallLineJoint.HeightDown);
		ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize end");
	}
	/// <summary>
	/// 计算碰撞点
	/// </summary>
	private Vector3 CalculateIntersectionPoint(Vector3 StartPos, Vector3 EndPos, RoomDto _room, string Direct, Dictionary<string, string> allProTypeDic, Dictionary<string, Vector3> all3DProV3)
	{
		// Start and end are scaled plan points. Horizontal directions start at StartPos /
		// exceptNum and stop at the first room wall the probe crosses, offset by the wall's
		// thickness; heights start at EndPos. Lined-up furniture can then pull the result closer.
		// With no room, the zero vector is returned.
		Vector3 closetPoint = Vector3.zero;
		if (_room != null)
		{
			// A probe that crosses no wall leaves the result at StartPos / exceptNum.
			if (Direct != "HeightUp" && Direct != "HeightDown")
			{
				// The result stays at this point until a wall is crossed.
				closetPoint = StartPos / ShareMethods.exceptNum;
				foreach (string wallGUID in _room.WallGUIDList)
				{
					RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
					if (wallDto == null)
						continue;
					if (wallDto.DeleteStatus == 1)
						continue;
					RoomPointDto wallStartPoint;
					RoomPointDto wallEndPoint;
					ShareMethods.GetWallBeginAndEndPoint(wallDto, out wallStartPoint, out wallEndPoint);
					if (wallStartPoint != null && wallEndPoint != null)
					{
						if (wallStartPoint.DeleteStatus == 1 || wallEndPoint.DeleteStatus == 1)
							continue;

						Vector2 pointA = new Vector2((float)wallStartPoint.x, (float)wallStartPoint.y);
						Vector2 pointB = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);
						Vector2 closetIntersection;
						// 1 means the wall segment crosses the probe, and the crossing point is
						// written to closetIntersection.
						int intersection = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(pointA, pointB, new Vector2(StartPos.x, StartPos.y), new Vector2(EndPos.x, EndPos.y), out closetIntersection);
						float tmpAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointA, pointB);
						// Walls within 45° of the x axis (angle under 45, between 135 and 225, or
						// over 315) can stop only up and down probes; all other walls can stop
						// only left and right probes.
						if (tmpAngle < 45 || (tmpAngle < 225 && tmpAngle > 135) || tmpAngle > 315)
						{
							if ((Direct == "left") || (Direct == "right"))
							{
								continue;
							}
						}
						else
						{
							if ((Direct == "up") || (Direct == "down"))
							{
								continue;
							}
						}
						//计算偏移方向用到的将会影响X端的数值
						float xoff = 0;
						//计算偏移方向用到的将会影响Z端的数值
						float zoff = 0;
						// The thickness is projected onto the probe axis: a wall at 0° with
						// thickness 24 gives zoff 24 / cos 0 = 24, and a wall at 90° gives xoff 24
						// / sin 90 = 24.
						if ((Direct == "left") || (Direct == "right"))
						{
							// Angles at exact multiples of 180° make sin zero, but those walls
							// were already skipped for left and right above.
							xoff = (float)wallDto.thickness / Mathf.Sin((Mathf.PI / 180) * tmpAngle);
						}
						else
						{
							zoff = (float)wallDto.thickness / Mathf.Cos((Mathf.PI / 180) * tmpAngle);
						}
						// The first crossing wall in WallGUIDList order is used, and the loop
						// stops there.
						if (intersection == 1)
						{
							// The offset crossing is scaled back to world units, and plan y
							// becomes world z.
							closetPoint = new Vector3(closetIntersection.x - xoff, closetPoint.y, closetIntersection.y + zoff) / ShareMethods.exceptNum;
							break;
						}
					}
				}
			}
			else
			{
				// Height directions skip the wall search and start from the far point itself.
				closetPoint = EndPos;
			}
			RoomProductDto currentDrgDto = null;
			if (currentXNT != null && (currentXNT.GetComponent<FurnitureInfo3D>() != null) && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
			{
				currentDrgDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
			}

			// Each stored product can pull the stop closer along its direction; the dragged
			// product is skipped by GUID.
			foreach (string _hitProDto in allProTypeDic.Keys)
			{
				if (currentDrgDto != null)
				{
					if (currentDrgDto.gUID == _hitProDto)
						continue;
				}
				// The stored direction is 'up_down' or 'left_right', and a substring match on
				// Direct selects it.
				if (!allProTypeDic[_hitProDto].Contains(Direct))
					continue;

				Vector3 _getMinSizeV3;
				Vector3 _getMaxSizeV3;
				Vector3 _getProV3;
				Vector3 _proXntSize;
				_getMinSizeV3 = all3DProV3[_hitProDto + "_minSize"];
				_getMaxSizeV3 = all3DProV3[_hitProDto + "_maxSize"];
				_getProV3 = all3DProV3[_hitProDto + "_v3"];
				_proXntSize = all3DProV3[_hitProDto + "_proXntSize"];
				Vector3 _tNowPos = StartPos;
				if (Direct != "HeightUp" && Direct != "HeightDown")
				{
					// For horizontal directions the start is converted to world x/z for comparison
					// with the world bounds below.
					_tNowPos = new Vector3(StartPos.x, 0.0f, StartPos.y) / ShareMethods.exceptNum;
				}

				float _xtnLong = _getMaxSizeV3.x - _getMinSizeV3.x;
				float _xtnHeight = _getMaxSizeV3.y - _getMinSizeV3.y;
				float _xtnWidth = _getMaxSizeV3.z - _getMinSizeV3.z;

				// A stop moves only when the other box covers the start's x, lies on the probe's
				// side by its centre, and its near face is closer than the current stop.
				if (Direct == "up" || Direct == "down")
				{
					if (_tNowPos.x > _getMinSizeV3.x && _tNowPos.x < _getMaxSizeV3.x)
					{
						if (_tNowPos.z > _getMinSizeV3.z && _tNowPos.z < _getMaxSizeV3.z)
						{//z在中间表示前后面相交
							continue;
						}
						else
						{
							// Example: another box centred at z 1.0 with depth 0.6 has its near
							// face at 1.3, so a down stop at 0.2 from a start at z 2.5 becomes
							// 1.3.
							if (_tNowPos.z > _getProV3.z && Direct == "down" && (closetPoint.z < _getProV3.z + _xtnWidth / 2))
							{
								closetPoint = new Vector3(closetPoint.x, closetPoint.y, (_getProV3.z + _xtnWidth / 2));
							}
							else if (_tNowPos.z < _getProV3.z && Direct == "up" && (closetPoint.z > _getProV3.z - _xtnWidth / 2))
							{
								closetPoint = new Vector3(closetPoint.x, closetPoint.y, (_getProV3.z - _xtnWidth / 2));
							}
						}
					}
				}
				else if (Direct == "left" || Direct == "right")
				{
					if (_tNowPos.z > _getMinSizeV3.z && _tNowPos.z < _getMaxSizeV3.z)
					{
						if (_tNowPos.x > _getMinSizeV3.x && _tNowPos.x < _getMaxSizeV3.x)
						{
							continue;
						}
						else
						{
							if (_tNowPos.x > _getProV3.x && Direct == "left" && (closetPoint.x < _getProV3.x + _xtnLong / 2))
							{
								closetPoint = new Vector3((_getProV3.x + _xtnLong / 2), closetPoint.y, closetPoint.z);
							}
							else if (_tNowPos.x < _getProV3.x && Direct == "right" && (closetPoint.x > _getProV3.x - _xtnLong / 2))
							{
								closetPoint = new Vector3((_getProV3.x - _xtnLong / 2), closetPoint.y, closetPoint.z);
							}
						}
					}
				}
				else if (Direct == "HeightUp" || Direct == "HeightDown")
				{
					// Height stops apply only when the start lies inside the other box's
					// footprint: HeightDown stops on its top, HeightUp stops at its base position.
					if (_tNowPos.x > _getMinSizeV3.x && _tNowPos.x < _getMaxSizeV3.x && _tNowPos.z > _getMinSizeV3.z && _tNowPos.z < _getMaxSizeV3.z)
					{
						if (_tNowPos.y > _getProV3.y && Direct == "HeightDown" && closetPoint.y < _getProV3.y + _xtnHeight)
						{
							closetPoint = new Vector3(closetPoint.x, (_getProV3.y + _xtnHeight), closetPoint.z);
						}
						else if (_tNowPos.y < _getProV3.y && Direct == "HeightUp" && closetPoint.y > _getProV3.y)
						{
							closetPoint = new Vector3(closetPoint.x, _getProV3.y, closetPoint.z);
						}
					}
				}
			}
		}
		return closetPoint;
	}

	/// <summary>
	/// Returns the first hit in the array that is a wall, or a default hit (null transform, zero
	/// point) when none is; Physics.RaycastAll gives no distance order.
	/// </summary>
	private RaycastHit raycastWall(Vector3 start, Vector3 dir)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("raycastWall start");
		// A hit with FurnitureInfo3D counts when its proSort maps to the tag 'wall' or
		// 'wallparent'; a hit without it counts when tagged Wall. Furniture with no dtoParms is
		// skipped.
		RaycastHit[] hitInfo = Physics.RaycastAll(new Ray(start, dir));
		RaycastHit wallHit = new RaycastHit();
		for (int i = 0; i < hitInfo.Length; i++)
		{
			FurnitureInfo3D info3D = hitInfo[i].transform.GetComponent<FurnitureInfo3D>();
			if (info3D != null)
			{
				if (info3D.dtoParms == null)
					continue;

				ProduceSortList tmpType = info3D.dtoParms.proSort;
				// TypeManager.getTag is compared in lower case, unlike the GameObject tag check
				// below.
				if (TypeManager.getTag(tmpType) == "wall" || TypeManager.getTag(tmpType) == "wallparent")
				{
					wallHit = hitInfo[i];
					break;
				}
			}
			else if (hitInfo[i].transform.CompareTag("Wall"))
			{
				wallHit = hitInfo[i];
				break;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("raycastWall end");
		// Callers check hit.transform for null to learn whether a wall was found.
		return wallHit;
	}

	/// <summary>
	/// Draws the visible distance lines as red quads with matGL. Sides need their in-bounds check
	/// and their Is flag, and heights need showLabel.
	/// </summary>
	void drawWallSize()
	{
		GL.PushMatrix();
		List<Vector3> linePoints = new List<Vector3>();
		// Points go in begin, end pairs, so the loop below steps by two.
		if (wallLineJoint.upInBounds() && IsUp)
		{
			linePoints.Add(wallLineJoint.up.begin);
			linePoints.Add(wallLineJoint.up.end);
		}
		if (wallLineJoint.downInBounds() && IsDown)
		{
			linePoints.Add(wallLineJoint.down.begin);
			linePoints.Add(wallLineJoint.down.end);
		}
		if (wallLineJoint.leftInBounds() && IsLeft)
		{
			linePoints.Add(wallLineJoint.left.begin);
			linePoints.Add(wallLineJoint.left.end);
		}
		if (wallLineJoint.rightInBounds() && IsRight)
		{
			linePoints.Add(wallLineJoint.right.begin);
			linePoints.Add(wallLineJoint.right.end);
		}
		// Height lines use only showLabel, which refreshWallSize sets to false when it has no
		// height values.
		if (wallLineJoint.HeightUp.showLabel)
		{
			linePoints.Add(wallLineJoint.HeightUp.begin);
			linePoints.Add(wallLineJoint.HeightUp.end);
		}
		if (wallLineJoint.HeightDown.showLabel)
		{
			linePoints.Add(wallLineJoint.HeightDown.begin);
			linePoints.Add(wallLineJoint.HeightDown.end);
		}

		// Double drawLine's thickness: 90 / 1920 × 0.5 ≈ 0.0234 world units on a 1920-pixel-wide
		// screen.
		float lineBoxXLength = ((float)1 / Screen.width) * (lineWidth) * (0.5f);
		// The lambda is built and then called once right away, so all quads go into a single
		// GL.QUADS batch.
		System.Action DrawInit = () =>
		{
			matGL.SetPass(0);
			GL.Color(Color.red);

			GL.Begin(GL.QUADS);
			for (int i = 0; i < linePoints.Count; i += 2)
			{
				Vector3 vOff;
				vOff = default(Vector3);
				Vector3 p1tmp = new Vector3(linePoints[i].x, linePoints[i].y, linePoints[i].z);
				Vector3 p2tmp = new Vector3(linePoints[i + 1].x, linePoints[i + 1].y, linePoints[i + 1].z);
				// A vertical line gets two crossed quads, one widened along x and one along z, so
				// it stays visible from any direction around it.
				if (p1tmp.x == p2tmp.x && p1tmp.z == p2tmp.z)
				{
					// Each quad is sent twice in opposite winding, so it shows whichever face the
					// camera sees.
					vOff = (new Vector3(linePoints[i].y, linePoints[i].x, linePoints[i].z) - new Vector3(linePoints[i + 1].y, linePoints[i + 1].x, linePoints[i + 1].z)).normalized * lineBoxXLength;
					GL.Vertex(p2tmp - vOff);
					GL.Vertex(p2tmp + vOff);
					GL.Vertex(p1tmp + vOff);
					GL.Vertex(p1tmp - vOff);
					GL.Vertex(p1tmp - vOff);
					GL.Vertex(p1tmp + vOff);
					GL.Vertex(p2tmp + vOff);
					GL.Vertex(p2tmp - vOff);

					// The (x, z, y) swap turns the y difference into a z offset for the second
					// quad.
					vOff = (new Vector3(linePoints[i].x, linePoints[i].z, linePoints[i].y) - new Vector3(linePoints[i + 1].x, linePoints[i + 1].z, linePoints[i + 1].y)).normalized * lineBoxXLength;
					GL.Vertex(p2tmp - vOff);
					GL.Vertex(p2tmp + vOff);
					GL.Vertex(p1tmp + vOff);
					GL.Vertex(p1tmp - vOff);
					GL.Vertex(p1tmp - vOff);
					GL.Vertex(p1tmp + vOff);
					GL.Vertex(p2tmp + vOff);
					GL.Vertex(p2tmp - vOff);


				}
				else
				{
					// For horizontal lines, swapping x and z gives an offset across the line when
					// it runs along a world axis.
					vOff = (new Vector3(linePoints[i].z, linePoints[i].y, linePoints[i].x) - new Vector3(linePoints[i + 1].z, linePoints[i + 1].y, linePoints[i + 1].x)).normalized * lineBoxXLength;
					GL.Vertex(p2tmp - vOff);
					GL.Vertex(p2tmp + vOff);
					GL.Vertex(p1tmp + vOff);
					GL.Vertex(p1tmp - vOff);
					GL.Vertex(p1tmp - vOff);
					GL.Vertex(p1tmp + vOff);
					GL.Vertex(p2tmp + vOff);
					GL.Vertex(p2tmp - vOff);

				}
			}
			GL.End();
		};

		DrawInit();
		GL.PopMatrix();
	}

	/// <summary>
	/// Draws the 12 edges of an axis-aligned box as one-pixel red GL lines, each edge a vertex
	/// pair.
	/// </summary>
	void drawObjectBounds(Vector3 min, Vector3 max)
	{
		GL.PushMatrix();
		matGL.SetPass(0);
		GL.Begin(GL.LINES);
		GL.Color(Color.red);
		GL.Vertex3(min.x, min.y, min.z);
		GL.Vertex3(min.x, min.y, max.z);

		GL.Vertex3(min.x, min.y, max.z);
		GL.Vertex3(max.x, min.y, max.z);

		GL.Vertex3(max.x, min.y, max.z);
		GL.Vertex3(max.x, min.y, min.z);

		GL.Vertex3(max.x, min.y, min.z);
		GL.Vertex3(min.x, min.y, min.z);

		GL.Vertex3(min.x, max.y, min.z);
		GL.Vertex3(min.x, max.y, max.z);

		GL.Vertex3(min.x, max.y, max.z);
		GL.Vertex3(max.x, max.y, max.z);

		GL.Vertex3(max.x, max.y, max.z);
		GL.Vertex3(max.x, max.y, min.z);

		GL.Vertex3(max.x, max.y, min.z);
		GL.Vertex3(min.x, max.y, min.z);

		GL.Vertex3(min.x, min.y, min.z);
		GL.Vertex3(min.x, max.y, min.z);

		GL.Vertex3(min.x, min.y, max.z);
		GL.Vertex3(min.x, max.y, max.z);

		GL.Vertex3(max.x, min.y, max.z);
		GL.Vertex3(max.x, max.y, max.z);

		GL.Vertex3(max.x, min.y, min.z);
		GL.Vertex3(max.x, max.y, min.z);
		GL.End();
		GL.PopMatrix();
	}
	/// <summary>
	/// Written by refreshWallSizeOfBoDaXian and by refreshWallSize's floor branch, and read by
	/// drawWallSize. The wall and ZhuZi branches leave these flags from the previous run.
	/// </summary>
	bool IsUp = true;
	bool IsDown = true;
	bool IsRight = true;
	bool IsLeft = true;
	/// <summary>
	/// Near-black fill for labels, drawn over the white outline copies.
	/// </summary>
	private Color black = new Color(0.1f, 0.1f, 0.1f, 1);

}
