// Stands in for the engine's UnityEngine.UI.GraphicRaycaster: finds the active graphics of its canvas under a screen
// point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>
        /// Unity returns null here for a Screen Space - Overlay canvas; this stub returns
        /// worldCamera whatever the render mode.
        /// </summary>
        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                return canvas != null ? canvas.worldCamera : null;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isActiveAndEnabled)
            {
                return;
            }
            canvas.FitScreen();
            Camera cam = eventCamera;
            Graphic[] graphics = canvas.GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic g = graphics[i];
                // Unlike Unity, this stub does not skip graphics whose raycastTarget is off and
                // does not sort the hits; depth is only the graphic's place in
                // GetComponentsInChildren.
                if (g.isActiveAndEnabled && g.canvas == canvas
                    && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam) && g.Raycast(eventData.position, cam))
                {
                    resultAppendList.Add(new RaycastResult
                    {
                        gameObject = g.gameObject,
                        module = this,
                        depth = i,
                        sortingOrder = canvas.sortingOrder
                    });
                }
            }
        }
    }
}
