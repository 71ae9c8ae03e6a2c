// Stands in for the engine's UnityEngine.ScriptableObject: a data object that is not attached to a GameObject.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
