// Stands in for UniRx's Unit: the value of a stream that carries no data.
namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }
}
