// Stands in for the engine's UnityEngine.TouchScreenKeyboardType: the on-screen keyboard an input field asks for.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0,
        Search = 10
    }
}
