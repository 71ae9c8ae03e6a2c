// Stands in for DOTween's LoopType: a repeated tween starts over (Restart) or runs back and forth (Yoyo).
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
