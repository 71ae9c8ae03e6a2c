// Stands in for the engine's UnityEngine.EventSystems.PointerEventData: one pointer's position, press and drag state.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// This class has fewer members than Unity's, which also has a click count and time, a hovered
    /// list and useDragThreshold.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }

        public Camera enterEventCamera
        {
            get { return pointerCurrentRaycast.module?.eventCamera; }
        }

        public Camera pressEventCamera
        {
            get { return pointerPressRaycast.module?.eventCamera; }
        }
    }
}
