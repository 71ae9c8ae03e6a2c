// Stands in for the engine's UnityEngine.Camera: real projections between world, viewport and screen;
// rendering draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Once set, the aspect stays fixed, because this stub has no ResetAspect; Unity's Camera
        /// has ResetAspect to go back to the width-to-height ratio of pixelRect.
        /// </summary>
        private float? m_Aspect;

        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// There is no farClipPlane here, unlike Unity's Camera, so nothing in this stub takes a
        /// far limit.
        /// </summary>
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }

        // The viewport as fractions of the target.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged "MainCamera".
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
        private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect
        {
            get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight); }
            set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }

        public float aspect
        {
            get { return m_Aspect ?? (pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f); }
            set { m_Aspect = value; }
        }

        // Half the view's height at distance 1 (perspective) or in world units (orthographic).
        private float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return orthographic ? new Ray(start, transform.forward) : new Ray(start, start - transform.position);
        }

        // Drawing is plain: nothing is rendered.
        public void Render()
        {
        }
    }
}
