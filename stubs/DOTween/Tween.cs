// Stands in for DOTween's Tween: moves one value from where it is when the tween first runs to an end value over
// duration seconds of the engine's frames, along an ease, for a number of loops (-1 for ever); then runs onComplete.
// A tween whose target was destroyed stops without completing.
using System;

namespace DG.Tweening
{
    public class Tween
    {
        internal readonly object target;
        readonly float duration;
        readonly Func<Action<float>> start;
        Action<float> apply;
        float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool killed;

        // start reads the start value when the tween first runs and gives back the setter for an eased fraction.
        internal Tween(object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
        }

        // Advances the tween; false once it has finished or was killed.
        internal bool Step(float deltaTime)
        {
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            if (killed || (target is UnityEngine.Object && unityTarget == null))
            {
                return false;
            }
            if (apply == null)
            {
                apply = start();
            }
            elapsed += deltaTime;
            int loop = duration > 0f ? (int)(elapsed / duration) : int.MaxValue;
            if (loops >= 0 && loop >= loops)
            {
                bool backward = loopType == LoopType.Yoyo && Math.Max(loops, 1) % 2 == 0;
                apply(EaseCurve.Evaluate(ease, backward ? 0f : 1f));
                if (onComplete != null)
                {
                    onComplete();
                }
                return false;
            }
            float t = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            apply(EaseCurve.Evaluate(ease, t));
            return true;
        }
    }
}
