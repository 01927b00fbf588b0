// Stand-in for UnityEngine (Unity is not here): QualitySettings, SystemInfo, Handheld and Display,
// the device-level settings and facts the code reads and writes.
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static float shadowDistance { get; set; } = 150f;
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
    }

    // Handheld devices' native busy indicator: there is none here.
    public static class Handheld
    {
        public static void StopActivityIndicator() { }
    }

    // The one display, as large as the screen.
    public class Display
    {
        static readonly Display mainDisplay = new Display();

        public static Display main => mainDisplay;

        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
    }
}
