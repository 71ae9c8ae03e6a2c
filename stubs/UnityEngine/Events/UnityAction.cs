// Stands in for the engine's UnityEngine.Events.UnityAction delegates (none or one argument).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
