// Stand-in for Unity's PlayerPrefs: kept in memory; Save writes a JSON file at Host.PrefsPath, first use reads it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Dados
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Dados dados;

        static Dados D
        {
            get
            {
                if (dados != null) return dados;
                string p = Hosting.Host.PrefsPath;
                dados = File.Exists(p) ? JsonSerializer.Deserialize<Dados>(File.ReadAllText(p)) : new Dados();
                return dados;
            }
        }

        static void Remover(string key) { D.strings.Remove(key); D.floats.Remove(key); }

        public static void SetString(string key, string value) { Remover(key); D.strings[key] = value; }
        public static void SetFloat(string key, float value) { Remover(key); D.floats[key] = value; }
        public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => D.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => D.strings.ContainsKey(key) || D.floats.ContainsKey(key);

        public static void Save()
        {
            string p = Hosting.Host.PrefsPath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(p)));
            File.WriteAllText(p, JsonSerializer.Serialize(D));
        }
    }
}
