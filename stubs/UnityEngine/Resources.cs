// Stand-in for Unity's Resources and TextAsset: assets the host registered by path, else a text file under
// Host.ResourcesFolder (path + any extension) as a TextAsset, else null.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Hosting.Host.assets.TryGetValue(path, out Object o))
                return systemTypeInstance.IsInstanceOfType(o) ? o : null;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string pasta = Path.Combine(Hosting.Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(pasta)) return null;
            string arquivo = Directory.GetFiles(pasta, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (arquivo == null) return null;
            return new TextAsset(File.ReadAllText(arquivo)) { name = Path.GetFileName(path) };
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string prefixo = path.TrimEnd('/') + "/";
            return Hosting.Host.assets.Where(a => a.Key.StartsWith(prefixo, StringComparison.Ordinal) && systemTypeInstance.IsInstanceOfType(a.Value))
                .OrderBy(a => a.Key, StringComparer.Ordinal).Select(a => a.Value).ToArray();
        }

        /// <summary>
        /// Does nothing and returns void here, unlike Unity, which returns an AsyncOperation and
        /// unloads assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
