// Stand-in for Unity's Time, written for this project: advanced by the stand-in's frame loop.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            unscaledDeltaTime = dt;
            time += dt;
            unscaledTime += dt;
        }
    }
}
