// Stand-in for the game engine's Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is left out
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        // both ends can come out
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }
}
