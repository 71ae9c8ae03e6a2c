// Stands in for the engine's UnityEngine.Random: a shared pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        // Integer range: min inclusive, max exclusive.
        public static int Range(int min, int max) => max <= min ? min : Source.Next(min, max);
    }
}
