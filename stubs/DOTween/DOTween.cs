// Stands in for DOTween's DOTween: keeps the running tweens and advances them once a frame through the engine
// loop's posted actions.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool ticking;

        // Nothing to set up: recycling and logging make no difference here; safe mode is always on.
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        internal static Tween Add(Tween tween)
        {
            tweens.Add(tween);
            if (!ticking)
            {
                ticking = true;
                Engine.Post(Tick);
            }
            return tween;
        }

        // Stops the tweens of target without completing them; gives how many there were.
        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween tween in tweens)
            {
                if (!tween.killed && Equals(tween.target, target))
                {
                    tween.killed = true;
                    count++;
                }
            }
            return count;
        }

        static void Tick()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                bool running;
                try
                {
                    running = tween.Step(Time.deltaTime);
                }
                catch (System.Exception e)
                {
                    // Safe mode: a tween that throws (a missing target, its callback) is dropped with a warning; the others
                    // run on.
                    Debug.LogWarning(e.Message);
                    running = false;
                }
                if (!running)
                {
                    tweens.Remove(tween);
                }
            }
            ticking = tweens.Count > 0;
            if (ticking)
            {
                Engine.Post(Tick);
            }
        }
    }
}
