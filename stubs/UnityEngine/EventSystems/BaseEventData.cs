// Stands in for the engine's UnityEngine.EventSystems.BaseEventData: the data an event system passes to handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
