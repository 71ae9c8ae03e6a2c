// Stands in for the engine's UnityEngine.Events.UnityEvent and UnityEvent<T>: listeners added in code, called on Invoke.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);

        public void Invoke()
        {
            foreach (UnityAction call in Listeners())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners())
            {
                call(arg0);
            }
        }
    }
}
