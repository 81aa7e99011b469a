// Stand-in for Unity's Screen, Display and Cursor, written for this project: values the game sets
// and reads back; nothing is shown.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1920, 1080, true); }
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth { get { return 1920; } }
        public int systemHeight { get { return 1080; } }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
