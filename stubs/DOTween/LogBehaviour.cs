// Stands in for DOTween's LogBehaviour: how much DOTween logs.
namespace DG.Tweening
{
    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }
}
