// Stand-in for Unity's Application, RuntimePlatform, SystemLanguage, Screen, Handheld, Cursor and WWW.EscapeURL.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
        Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static RuntimePlatform platform => Hosting.Host.Platform;
        public static SystemLanguage systemLanguage => Hosting.Host.SystemLanguage;
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Hosting.Host.AbrirURL(url);
        // Unity writes PlayerPrefs to disk when the application quits.
        public static void Quit() { PlayerPrefs.Save(); Hosting.Host.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class Handheld
    {
        /// <summary>How many times the game asked the phone to vibrate.</summary>
        internal static int vibracoes;
        public static void Vibrate() => vibracoes++;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public class WWW
    {
        /// <summary>As Unity's WWW: spaces as '+', reserved characters as %XX in upper case (UTF-8).</summary>
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
