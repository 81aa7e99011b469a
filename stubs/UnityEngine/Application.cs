// Stand-in for Unity's Application, written for this project: the data folder the host sets,
// OpenURL prints the address, Quit ends the host's loop.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            StandIn.quitRequested = true;
        }
    }
}
