// Stands in for UniRx's ObservableLateUpdateTrigger: a component that sends a Unit to its subscribers in every
// LateUpdate of its GameObject. Subscriptions end when disposed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableLateUpdateTrigger : MonoBehaviour, IObservable<Unit>
    {
        readonly List<IObserver<Unit>> observers = new List<IObserver<Unit>>();

        void LateUpdate()
        {
            foreach (IObserver<Unit> observer in observers.ToArray())
            {
                observer.OnNext(Unit.Default);
            }
        }

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            observers.Add(observer);
            return new Subscription(() => observers.Remove(observer));
        }

        // Removes an observer when disposed.
        sealed class Subscription : IDisposable
        {
            Action remove;

            public Subscription(Action remove)
            {
                this.remove = remove;
            }

            public void Dispose()
            {
                if (remove != null)
                {
                    remove();
                    remove = null;
                }
            }
        }
    }
}
