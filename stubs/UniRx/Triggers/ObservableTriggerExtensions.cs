// Stands in for UniRx's trigger extensions: LateUpdateAsObservable gives the LateUpdate stream of a component's
// GameObject, adding the trigger component on first use.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> LateUpdateAsObservable(this Component component)
        {
            GameObject go = component.gameObject;
            ObservableLateUpdateTrigger trigger = go.GetComponent<ObservableLateUpdateTrigger>();
            if (trigger == null)
            {
                trigger = go.AddComponent<ObservableLateUpdateTrigger>();
            }
            return trigger;
        }
    }
}
