// Stand-in for UnityEngine (Unity is not here): the engine enums src names.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    // Key codes (the Android back button arrives as Escape).
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Delete = 127,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }

    /// <summary>
    /// These members count up from 0, so their numbers differ from Unity's, where Arabic is 1 and
    /// English 10; only the names match.
    /// </summary>
    public enum SystemLanguage
    {
        Arabic,
        ChineseSimplified,
        ChineseTraditional,
        English,
        Finnish,
        French,
        German,
        Hungarian,
        Indonesian,
        Japanese,
        Korean,
        Polish,
        Portuguese,
        Russian,
        Spanish,
        Vietnamese,
        Unknown,
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
}
