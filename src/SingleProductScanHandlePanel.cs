/*
 * Lets the user crop a scanned image. Open fits the texture into a 450 by 450 area, lays the
 * selection box over the whole image and records the four handle positions as movement limits.
 * Dragging a corner handle resizes the box through CalDragVec, which also moves the two
 * neighbouring handles so the box stays rectangular. Dragging the box itself moves all handles
 * together, but only if none would leave its limit. Confirm scales the box from display units to
 * texture pixels, copies those pixels into a new texture, writes it as PNG and passes it to the
 * image panel. Open must run before any drag or confirm, since the limits and the fitted size come
 * from it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class SingleProductScanHandlePanel : MonoBehaviour
{
	public Button CancelBtn;
	public Button ConfirmBtn;

	public RawImage scanImage;
	public EventTrigger[] dragHandles;
	public RectTransform selectionBox;
	public EventTrigger selectTrigger;
	public Transform BlackBG;
	/// <summary>
	/// Filled by Open with the selection box's world corners (bottom-left, top-left, top-right,
	/// bottom-right), then overwritten with each handle's anchored position, so entry i is the
	/// limit for dragHandles[i].
	/// </summary>
	private Vector3[] corners = new Vector3[4];
	/// <summary>
	/// Displayed size of the fitted image, set by Open and used by SaveSnap to map display units to
	/// texture pixels.
	/// </summary>
	private Vector2 sizedelta;
	Vector2 maxVec = new Vector2(450, 450);

	public void Start()
	{
		CancelBtn.onClick.AddListener(() => { Close(); });
		ConfirmBtn.onClick.AddListener(() => { SaveSnap(); });

		foreach (EventTrigger trigger in dragHandles)
		{
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.Drag;
			// The foreach variable is fresh on each iteration in C#, so each listener passes its
			// own handle.
			entry.callback.AddListener((BaseEventData data) => { OnHandleDrag((PointerEventData)data, trigger.gameObject); });
			trigger.triggers.Add(entry);
		}

		EventTrigger.Entry entry0 = new EventTrigger.Entry();
		entry0.eventID = EventTriggerType.Drag;
		entry0.callback.AddListener((BaseEventData data) => { OnImageHandleDrag((PointerEventData)data, selectTrigger.gameObject); });
		selectTrigger.triggers.Add(entry0);
	}

	private void SaveSnap()
	{
		// The cast throws if the texture given to Open was not a Texture2D, and GetPixels further
		// needs it to be readable.
		var t2d = (Texture2D)scanImage.texture;
		//求得临界坐标
		Vector2 minVec = (maxVec - sizedelta) / 2;
		// minVec is the margin on each side when the fitted image sits centred in the 450 by 450
		// area; a 450 by 300 image gives (0, 75).
		Vector2 handlePos = dragHandles[0].GetComponent<RectTransform>().anchoredPosition - minVec;
		// A 900 by 600 texture shown at 450 by 300 gives a scale of (2, 2), so a 200 by 100 box
		// becomes 400 by 200 pixels.
		Vector2 scale = new Vector2(t2d.width / sizedelta.x, t2d.height / sizedelta.y);
		handlePos = Vector2.Scale(handlePos, scale);
		int width = (int)(selectionBox.sizeDelta.x * scale.x);
		int height = (int)(selectionBox.sizeDelta.y * scale.y);
		Texture2D texture2D = new Texture2D(width, height);
		// GetPixels reads from the texture's own pixel grid, so the displayed offsets and size
		// are scaled to texture pixels first.
		Color[] pixels = t2d.GetPixels((int)handlePos.x, (int)handlePos.y, width, height);

		texture2D.SetPixels(pixels);
		texture2D.Apply();
		string path = ZFTools.GetWindowsSaveFilePath() + "ScanImg.png";
		var bt = texture2D.EncodeToPNG();
		// Only a successful encode writes the file, opens the result panel and closes this one;
		// otherwise a tip is shown and the panel stays open for another try.
		if (bt != null) {
			ZFTools.FileWrite(path, bt);
			UIManger.Instance.OpenPanel<SingleProductScanImagePanel>().Open(path, texture2D, true);
			Close();
		}
		else {
			ZFTools.AlertTips("截取失败，请重试", 1f);
		}
	}

	public void OnImageHandleDrag(PointerEventData eventData, GameObject handle)
	{
		// The move is all or nothing: if any handle would cross its own limit, nothing moves, so
		// the box keeps its size at the edge.
		bool b = true;
		foreach (var trigger in dragHandles)
		{
			var oldpos = trigger.transform.GetComponent<RectTransform>().anchoredPosition;
			var newpos = trigger.transform.GetComponent<RectTransform>().anchoredPosition + eventData.delta;
			// Handle 0 is bottom-left, so it may not go left of or below its limit; the other
			// three handles test their matching sides.
			if (trigger == dragHandles[0])
			{
				if ((newpos.x < corners[0].x) || (newpos.y < corners[0].y))
				{
					b = false;
					break;
				}
			}
			else if (trigger == dragHandles[1])
			{
				if ((newpos.x < corners[1].x) || (newpos.y > corners[1].y))
				{
					b = false;
					break;
				}
			}
			else if (trigger == dragHandles[2])
			{
				if ((newpos.x > corners[2].x) || (newpos.y > corners[2].y))
				{
					b = false;
					break;
				}
			}
			else if (trigger == dragHandles[3])
			{
				if ((newpos.x > corners[3].x) || (newpos.y < corners[3].y))
				{
					b = false;
					break;
				}
			}
		}
		if (b)
		{
			selectionBox.anchoredPosition += eventData.delta;
			foreach (var trigger in dragHandles)
			{
				trigger.transform.GetComponent<RectTransform>().anchoredPosition += eventData.delta;
			}
			BlackBG.transform.position = scanImage.transform.position;
		}
	}

	public void OnHandleDrag(PointerEventData eventData, GameObject handle)
	{
		var rect = selectionBox.rect;
		RectTransform rectTransform = handle.transform.GetComponent<RectTransform>();

		// 将拖拽的屏幕空间坐标转换为世界坐标
		Vector3 worldPos;
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.enterEventCamera, out worldPos);

		// 更新选择框大小和位置
		float width = 0;
		float height = 0;
		// Each corner passes the two handles that share one of its coordinates, plus its bound
		// directions: each flag picks a minimum (true) or a maximum (false) for x and y.
		if (handle == dragHandles[0].gameObject)
		{
			CalDragVec(rectTransform, dragHandles[1].transform.GetComponent<RectTransform>(), dragHandles[3].transform.GetComponent<RectTransform>(), eventData.delta, true, true, 0);
		}
		else if (handle == dragHandles[1].gameObject)
		{
			CalDragVec(rectTransform, dragHandles[0].transform.GetComponent<RectTransform>(), dragHandles[2].transform.GetComponent<RectTransform>(), eventData.delta, true, false, 1);

		}
		else if (handle == dragHandles[2].gameObject)
		{
			CalDragVec(rectTransform, dragHandles[3].transform.GetComponent<RectTransform>(), dragHandles[1].transform.GetComponent<RectTransform>(), eventData.delta, false, false,2);
		}
		else if (handle == dragHandles[3].gameObject)
		{
			CalDragVec(rectTransform, dragHandles[2].transform.GetComponent<RectTransform>(), dragHandles[0].transform.GetComponent<RectTransform>(), eventData.delta, false, true,3);
		}
		// The box centre is where diagonals 0–2 and 1–3 cross, and width and height are the edges
		// 0–3 and 0–1, so the box follows the handles after CalDragVec has moved them.
		selectionBox.anchoredPosition = GetLineIntersection(dragHandles[0].GetComponent<RectTransform>().anchoredPosition, dragHandles[2].GetComponent<RectTransform>().anchoredPosition, dragHandles[1].GetComponent<RectTransform>().anchoredPosition, dragHandles[3].GetComponent<RectTransform>().anchoredPosition);
		width = Vector2.Distance(dragHandles[0].transform.localPosition, dragHandles[3].transform.localPosition);
		height = Vector2.Distance(dragHandles[0].transform.localPosition, dragHandles[1].transform.localPosition);

		selectionBox.sizeDelta = new Vector2(width, height);
		BlackBG.transform.position = scanImage.transform.position;
	}

	/// <summary>
	/// Intersects the line through p1 and p2 with the line through p3 and p4 using the two-point
	/// determinant form; parallel lines return zero. Example: (0,0)-(200,100) with (0,100)-(200,0)
	/// gives a denominator of -40000 and the point (100,50).
	/// </summary>
	Vector2 GetLineIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		float x1 = p1.x, y1 = p1.y;
		float x2 = p2.x, y2 = p2.y;
		float x3 = p3.x, y3 = p3.y;
		float x4 = p4.x, y4 = p4.y;

		float denominator = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);

		if (Mathf.Approximately(denominator, 0))
		{
			return Vector2.zero;
		}

		float prefix = (x1 * y2 - y1 * x2);
		float suffix = (x3 * y4 - y3 * x4);

		float x = (prefix * (x3 - x4) - (x1 - x2) * suffix) / denominator;
		float y = (prefix * (y3 - y4) - (y1 - y2) * suffix) / denominator;

		return new Vector2(x, y);
	}

	private void CalDragVec(RectTransform rectTransform, RectTransform rectA, RectTransform rectB, Vector2 delta, bool _xvalue, bool _yvalue,int i)
	{
		// Clamps the dragged handle against its own limit, undoing the whole delta if either axis
		// crosses, then moves rectA to the new x and rectB to the new y so the adjacent corners
		// stay aligned.
		var oldpos = rectTransform.anchoredPosition;
		var newpos = rectTransform.anchoredPosition + delta;
		if (_xvalue) {
			if (newpos.x < corners[i].x)
			{
				newpos = oldpos;
			}
		}
		else {
			if (newpos.x > corners[i].x)
			{
				newpos = oldpos;
			}
		}

		if (_yvalue)
		{
			if (newpos.y < corners[i].y)
			{
				newpos = oldpos;
			}
		}
		else
		{
			if (newpos.y > corners[i].y)
			{
				newpos = oldpos;
			}
		}
		// The distance from a to newpos is the vertical side length and the distance from b is the
		// horizontal one, each capped at 450 below.
		Vector2 a = new Vector2(newpos.x, rectA.anchoredPosition.y);
		Vector2 b = new Vector2(rectB.anchoredPosition.x, newpos.y);
		// A move that would push a neighbour further away than the display limit is refused, and
		// a and b are rebuilt from the restored position.
		if (Mathf.Abs(Vector2.Distance(a,newpos)) > maxVec.y)
		{
			newpos = oldpos;
			 a = new Vector2(newpos.x, rectA.anchoredPosition.y);
			 b = new Vector2(rectB.anchoredPosition.x, newpos.y);
		}
		if (Mathf.Abs(Vector2.Distance(b, newpos)) > maxVec.x)
		{
			newpos = oldpos;
			 a = new Vector2(newpos.x, rectA.anchoredPosition.y);
			 b = new Vector2(rectB.anchoredPosition.x, newpos.y);
		}
		rectTransform.anchoredPosition = newpos;
		rectA.anchoredPosition = a;
		rectB.anchoredPosition = b;
	}

	public void Open(Texture texture)
	{
		var b = scanImage.GetComponent<RectTransform>();
		// Fits the longer side to 450 and scales the other to keep the aspect ratio: a 900 by 600
		// texture becomes 450 by 300.
		if (texture.width > texture.height)
		{
			b.sizeDelta = new Vector2(maxVec.x, texture.height * (maxVec.x / texture.width));
		}
		else
		{
			b.sizeDelta = new Vector2(texture.width * (maxVec.y / texture.height), maxVec.y);
		}
			sizedelta = b.sizeDelta;
		selectionBox.sizeDelta = sizedelta;
		selectionBox.anchoredPosition = Vector2.zero;
		BlackBG.transform.localPosition = Vector2.zero;
		// GetWorldCorners gives bottom-left, top-left, top-right, bottom-right, which fixes the
		// handle order every drag method relies on.
		selectionBox.GetWorldCorners(corners);
		for (int i = 0; i < corners.Length; i++)
		{
			dragHandles[i].transform.position = corners[i];
			corners[i] = dragHandles[i].GetComponent<RectTransform>().anchoredPosition;
		}
		scanImage.texture = texture;
		gameObject.SetActive(true);

	}

	public void Close()
	{
		transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
		// After the close animation starts, unused assets are unloaded and a full garbage
		// collection is forced.
		Resources.UnloadUnusedAssets();//清除没有使用的东西
		System.GC.Collect();
	}
}
