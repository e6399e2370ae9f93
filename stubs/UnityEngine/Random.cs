// A stand-in for the Unity engine, written for this project: Unity's Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        // The maximum is excluded; an empty range gives the minimum.
        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned here, unlike Unity, whose
            // float Range can return max.
            return min + (float)_random.NextDouble() * (max - min);
        }
    }
}
