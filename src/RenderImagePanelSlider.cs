using UnityEngine;
using UnityEngine.EventSystems;

//软件右侧3d实景渲染取消按钮Drag限制
public class RenderImagePanelSlider : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The empty drag handlers still claim drag events, so a drag that starts on this object is
	/// consumed here and not passed to a parent.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}
}
