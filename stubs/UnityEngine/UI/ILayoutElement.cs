// Stands in for the engine's UnityEngine.UI.ILayoutElement: a component that reports minimum and preferred sizes.
namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
    }
}
