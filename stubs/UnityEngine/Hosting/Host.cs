// Stand-in for the Unity player's host side (first part): scenes, assets, frames and what the game asked of the platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Hosting
{
    public static partial class Host
    {
        static readonly Dictionary<string, Action> cenas = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<string> urls = new List<string>();
        static readonly List<string> log = new List<string>();

        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PrefsPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Qualario", "prefs.json");
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
        public static bool QuitRequested { get; internal set; }
        public static IReadOnlyList<string> OpenedURLs => urls;
        public static IReadOnlyList<string> Log => log;
        public static string CurrentScene { get; private set; }

        public static void RegisterScene(string name, Action build) => cenas[name] = build;
        public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

        /// <summary>A GameObject flagged as asset: not in the scene and gets no messages (children parented under it too).</summary>
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name, false) { ehAsset = true };
            return g;
        }

        /// <summary>Loads a scene now: destroys the objects not kept by DontDestroyOnLoad, then runs its builder.</summary>
        public static void LoadScene(string name)
        {
            if (!cenas.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Motor.LimparCena();
            CurrentScene = cenas.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            build();
        }

        public static void Frame() => Motor.Quadro();
        public static void Frames(int n) { for (int i = 0; i < n; i++) Motor.Quadro(); }
        public static void Seconds(float s) => Frames((int)Math.Ceiling(s * 60f - 1e-4f));

        /// <summary>The app goes to (true) or comes back from (false) the background: OnApplicationPause(pause)
        /// to every enabled MonoBehaviour of the active objects.</summary>
        public static void ApplicationPause(bool pause)
        {
            foreach (Component c in Motor.ComponentesDaCena().ToArray())
                if (c is MonoBehaviour mb && mb.enabled && mb.gameObject.activeInHierarchy)
                    Motor.Enviar(mb, "OnApplicationPause", pause);
        }

        internal static void Registrar(string linha) => log.Add(linha);
        internal static void AbrirURL(string url) => urls.Add(url);
    }
}
