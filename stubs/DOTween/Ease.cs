// Stands in for DOTween's Ease: the curve a tween follows from start to end. With no flashes set, the Flash eases
// follow the linear and quadratic curves.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        OutQuad,
        InCubic,
        OutCubic,
        OutQuint,
        InExpo,
        OutExpo,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash
    }

    static class EaseCurve
    {
        // The eased fraction for a time fraction t in [0, 1].
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.OutQuad:
                case Ease.OutFlash:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InFlash:
                    return t * t;
                case Ease.InOutFlash:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.OutQuint:
                    return 1f - Mathf.Pow(1f - t, 5f);
                case Ease.InExpo:
                    return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                default:
                    return t;
            }
        }
    }
}
