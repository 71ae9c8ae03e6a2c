// Stands in for UniRx's Subscribe(Action) on a stream: wraps the action in an observer.
using System;

namespace UniRx
{
    public static class ObserverExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        // Observer that hands each value to an action and ignores errors and completion.
        sealed class ActionObserver<T> : IObserver<T>
        {
            readonly Action<T> onNext;

            public ActionObserver(Action<T> onNext)
            {
                this.onNext = onNext;
            }

            public void OnNext(T value)
            {
                onNext(value);
            }

            public void OnError(Exception error)
            {
                throw error;
            }

            public void OnCompleted()
            {
            }
        }
    }
}
