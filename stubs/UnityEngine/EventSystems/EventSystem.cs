// Stands in for the engine's UnityEngine.EventSystems.EventSystem with its standalone input module folded in: the current
// selection, raycasts through the enabled raycasters, and each frame the mouse's enter/exit, down/up/click, drag and
// scroll events sent to handlers through ExecuteEvents.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        const float DragThreshold = 10f;

        static readonly List<EventSystem> systems = new List<EventSystem>();

        GameObject selected;
        PointerEventData mouse;

        public static EventSystem current
        {
            // This property is read-only here. In Unity, current can also be assigned, which moves
            // that system to the front of the list.
            get { return systems.Count > 0 ? systems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == this.selected)
            {
                return;
            }
            // Unity sends the deselect before switching, so OnDeselect there still reads the old
            // selection; here it already reads the new one. Unity's guard against a selection
            // change made during another is also absent.
            GameObject old = this.selected;
            this.selected = selected;
            ExecuteEvents.Execute(old, pointer, ExecuteEvents.deselectHandler);
            ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
        }

        // Hits of every enabled raycaster, topmost first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster raycaster in BaseRaycaster.all.ToArray())
            {
                if (raycaster != null && raycaster.IsActive())
                {
                    raycaster.Raycast(eventData, raycastResults);
                }
            }
            raycastResults.Sort(Compare);
        }

        /// <summary>
        /// Unity's comparer also weighs camera depth, sort and render order priorities, sorting
        /// layer, distance and hit index. Here only overlay-first, sortingOrder and depth decide
        /// the order.
        /// </summary>
        static int Compare(RaycastResult a, RaycastResult b)
        {
            if (a.module != b.module)
            {
                bool aOverlay = a.module.eventCamera == null;
                if (aOverlay != (b.module.eventCamera == null))
                {
                    return aOverlay ? -1 : 1;
                }
            }
            if (a.sortingOrder != b.sortingOrder)
            {
                return b.sortingOrder.CompareTo(a.sortingOrder);
            }
            return b.depth.CompareTo(a.depth);
        }

        // Whether a raycast at the mouse hits any UI.
        public bool IsPointerOverGameObject()
        {
            // Unity answers from the input module's pointer data of the last processed frame. This
            // stub raycasts the current mouse position afresh on each call.
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        /// <summary>
        /// Unlike Unity's StandaloneInputModule, only the mouse and its left button are read here:
        /// there are no touches, drop events, click counts or keyboard navigation.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            PointerEventData p = mouse ?? (mouse = new PointerEventData(this) { position = Input.mousePosition });
            Vector2 position = Input.mousePosition;
            p.delta = position - p.position;
            p.position = position;
            var hits = new List<RaycastResult>();
            RaycastAll(p, hits);
            p.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
            GameObject over = p.pointerCurrentRaycast.gameObject;
            EnterAndExit(p, over);
            if (Input.GetMouseButtonDown(0))
            {
                Press(p, over);
            }
            if (p.pointerDrag != null && Input.GetMouseButton(0))
            {
                Drag(p);
            }
            if (Input.GetMouseButtonUp(0))
            {
                Release(p, over);
            }
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            if (scroll != 0f)
            {
                p.scrollDelta = new Vector2(0f, scroll);
                ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.scrollHandler);
            }
        }

        // Exit for the objects the pointer left, enter for those it came over, up to their common parent.
        static void EnterAndExit(PointerEventData p, GameObject over)
        {
            if (p.pointerEnter == over)
            {
                return;
            }
            var entered = new List<GameObject>();
            for (Transform t = over != null ? over.transform : null; t != null; t = t.parent)
            {
                entered.Add(t.gameObject);
            }
            GameObject old = p.pointerEnter;
            p.pointerEnter = over;
            for (Transform t = old != null ? old.transform : null; t != null && !entered.Contains(t.gameObject); t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, p, ExecuteEvents.pointerExitHandler);
            }
            for (Transform t = old != null ? old.transform : null; t != null; t = t.parent)
            {
                entered.Remove(t.gameObject);
            }
            foreach (GameObject go in entered)
            {
                ExecuteEvents.Execute(go, p, ExecuteEvents.pointerEnterHandler);
            }
        }

        void Press(PointerEventData p, GameObject over)
        {
            p.pressPosition = p.position;
            p.pointerPressRaycast = p.pointerCurrentRaycast;
            p.eligibleForClick = true;
            p.dragging = false;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != selected)
            {
                SetSelectedGameObject(null, p);
            }
            p.pointerPress = ExecuteEvents.ExecuteHierarchy(over, p, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        }

        static void Drag(PointerEventData p)
        {
            if (!p.dragging && (p.position - p.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
                if (p.pointerPress != p.pointerDrag)
                {
                    ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
                    p.pointerPress = null;
                }
                p.eligibleForClick = false;
            }
            if (p.dragging && p.delta != Vector2.zero)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
            }
        }

        static void Release(PointerEventData p, GameObject over)
        {
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            if (p.pointerPress != null && p.eligibleForClick && p.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
            {
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            }
            if (p.dragging)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            }
            p.pointerPress = null;
            p.pointerDrag = null;
            p.dragging = false;
            p.eligibleForClick = false;
        }
    }
}
