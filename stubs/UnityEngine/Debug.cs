// Stand-in for Unity's Debug, written for this project: logs go to StandIn.Log (the host prints
// them); drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { StandIn.Log("", message); }
        public static void LogWarning(object message) { StandIn.Log("Warning: ", message); }
        public static void LogWarning(object message, Object context) { StandIn.Log("Warning: ", message); }
        public static void LogError(object message) { StandIn.Log("Error: ", message); }

        public static void LogException(Exception exception)
        {
            StandIn.errorCount++;
            StandIn.Log("Exception: ", exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
