// Stands in for the engine's UnityEngine.EventSystems.EventTriggerType: the events an EventTrigger entry can take.
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        Drag = 5
    }
}
