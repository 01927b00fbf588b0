// Stand-in for UnityEngine (Unity is not here): Time, Input, Screen, Application and Debug. Time comes from
// the player loop's frames; input and the screen size are set by the host (EngineHost) and the frame's
// input is cleared after each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_FixedTime;
        internal static float s_Delta;
        internal static int s_Frame;
        static bool inFixed;
        static int fixedStepsLeft;

        // Inside FixedUpdate these give the fixed step and the fixed clock, as the engine does.
        public static float deltaTime => inFixed ? fixedDeltaTime : s_Delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_Frame;

        internal static void BeginFrame(float dt)
        {
            s_Frame++;
            s_Delta = dt * timeScale;
            s_Time += s_Delta;
            // At most a third of a second of fixed steps a frame, like the engine's maximum delta time.
            fixedStepsLeft = Math.Max(1, (int)Math.Ceiling(0.3333 / fixedDeltaTime));
        }

        // True while the fixed clock is behind the frame clock: advances it one fixed step.
        internal static bool BeginFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_FixedTime >= s_Time - 1e-9 || fixedStepsLeft-- <= 0)
                return false;
            s_FixedTime += fixedDeltaTime;
            inFixed = true;
            return true;
        }

        internal static void EndFixedStep() => inFixed = false;

        internal static void EndFixedSteps()
        {
            if (s_FixedTime < s_Time - 0.3333)
                s_FixedTime = s_Time;
        }

        internal static void Reset()
        {
            s_Time = s_FixedTime = 0;
            s_Delta = 0f;
            s_Frame = 0;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        internal static readonly HashSet<int> s_MouseUp = new HashSet<int>();

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static int touchCount => s_Touches.Length;

        public static bool GetKeyUp(KeyCode key) => s_KeysUp.Contains(key);

        public static bool GetMouseButtonUp(int button) => s_MouseUp.Contains(button);

        internal static void Clear()
        {
            s_Touches = new Touch[0];
            s_KeysUp.Clear();
            s_MouseUp.Clear();
        }
    }

    public static class Screen
    {
        internal static int s_Width = 1080, s_Height = 1920;
        static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        public static int width => s_Width;
        public static int height => s_Height;

        public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };

        // Setting a fixed orientation turns the screen (width and height swap when needed); under
        // AutoRotation the orientation read back is the one the screen's shape shows.
        public static ScreenOrientation orientation
        {
            get
            {
                if (s_Orientation != ScreenOrientation.AutoRotation)
                    return s_Orientation;
                return s_Width > s_Height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            }
            set
            {
                s_Orientation = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if ((portrait && s_Width > s_Height) || (landscape && s_Height > s_Width))
                {
                    int w = s_Width;
                    s_Width = s_Height;
                    s_Height = w;
                }
            }
        }

        internal static void Reset()
        {
            s_Width = 1080;
            s_Height = 1920;
            s_Orientation = ScreenOrientation.Portrait;
        }
    }

    public static class Application
    {
        // This stand-in plays the app's main target, an Android phone.
        public static RuntimePlatform platform => RuntimePlatform.Android;

        // The language of the process's UI culture (English for the invariant culture).
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh":
                        string n = c.Name;
                        bool traditional = n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO");
                        return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "id": return SystemLanguage.Indonesian;
                    case "ru": return SystemLanguage.Russian;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "fr": return SystemLanguage.French;
                    case "pl": return SystemLanguage.Polish;
                    case "vi": return SystemLanguage.Vietnamese;
                    case "ar": return SystemLanguage.Arabic;
                    case "hu": return SystemLanguage.Hungarian;
                    case "fi": return SystemLanguage.Finnish;
                    case "en":
                    case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // POSER_DATA_DIR, else a folder under the system temp dir; made if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("POSER_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "poser-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        // No browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));

        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
    }
}
