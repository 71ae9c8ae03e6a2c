// Stands in for DOTween's shortcut extensions: DO* starts a tween of a transform, UI graphic, canvas group or
// material value toward endValue over duration seconds; DOKill stops a target's tweens.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Run(target, duration, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(Snap(x, snapping), p.y, p.z);
            }, endValue);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Run(target, duration, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, Snap(y, snapping), p.z);
            }, endValue);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here. DOTween instead rounds the moved values to
            // whole numbers when it is true.
            return Run(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here as well, whereas DOTween snaps to whole
            // numbers when it is true.
            return Run(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Run(target, duration, () => target.rotation, q => target.rotation = q, Quaternion.Euler(endValue));
        }

        public static Tween DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Run(target, duration, () => target.localRotation, q => target.localRotation = q, endValue);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Run(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return Run(target, duration, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x, y, s.z);
            }, endValue);
        }

        public static Tween DOAnchorPos3DX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Run(target, duration, () => target.anchoredPosition3D.x, x =>
            {
                Vector3 p = target.anchoredPosition3D;
                target.anchoredPosition3D = new Vector3(Snap(x, snapping), p.y, p.z);
            }, endValue);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return Run(target, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue);
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Run(target, duration, () => target.alpha, a => target.alpha = a, endValue);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return Run(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            return Run(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            // The complete argument is ignored, so tweens are only stopped. With complete set to
            // true, DOTween first sends them to their end values.
            return DOTween.Kill(target);
        }

        static float Snap(float value, bool snapping)
        {
            return snapping ? Mathf.Round(value) : value;
        }

        static Tween Run(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return DOTween.Add(new Tween(target, duration, () =>
            {
                float from = get();
                return t => set(from + (end - from) * t);
            }));
        }

        static Tween Run(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return DOTween.Add(new Tween(target, duration, () =>
            {
                Vector3 from = get();
                return t => set(from + (end - from) * t);
            }));
        }

        static Tween Run(object target, float duration, Func<Color> get, Action<Color> set, Color end)
        {
            return DOTween.Add(new Tween(target, duration, () =>
            {
                Color from = get();
                return t => set(from + (end - from) * t);
            }));
        }

        // Rotations blend by normalized lerp along the shorter way round.
        static Tween Run(object target, float duration, Func<Quaternion> get, Action<Quaternion> set, Quaternion end)
        {
            return DOTween.Add(new Tween(target, duration, () =>
            {
                Quaternion from = get();
                float sign = Quaternion.Dot(from, end) < 0f ? -1f : 1f;
                return t => set(Quaternion.Normalize(new Quaternion(
                    from.x + (sign * end.x - from.x) * t, from.y + (sign * end.y - from.y) * t,
                    from.z + (sign * end.z - from.z) * t, from.w + (sign * end.w - from.w) * t)));
            }));
        }
    }
}
