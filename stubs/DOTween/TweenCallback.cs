// Stands in for DOTween's TweenCallback: a callback a tween runs, e.g. when it completes.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
