// Stand-in for UnityEngine (Unity is not here): Resources, TextAsset and AssetBundle, reading plain files.
//
// Resources.Load(path) looks in the folder "Resources" beside the running assembly
// (AppContext.BaseDirectory/Resources; src/Poser.csproj copies src/Resources there). The path has no
// extension and is matched without regard to case. By the file found (first match in this order):
//   <path>.prefab.json   a prefab: a GameObject template (see PrefabLoader.cs for the format)
//   <path>.mat.json      a Material: { "name", "color", "colors": {"_Color": [r,g,b,a]}, "floats": {..}, "textures": {"_MainTex": "res:.."} }
//   <path>.asset.json    another asset: { "type": "RuntimeAnimatorController" | "Mesh" | ..., members... }
//   <path>.png           a Texture2D
//   <path>.<other>       (.xml, .txt, .bytes, .json, ...) a TextAsset
// Loaded assets are cached: the same path gives the same object. Templates never run messages; Instantiate
// makes live copies.
//
// AssetBundle.LoadFromFile(file) reads one JSON file:
//   { "assets": { "<asset path>": <asset>, ... } }
// with asset paths as the engine names them (lower case, e.g.
// "assets/resources/assetbundleresources/dragonpack/prefabs/prefab_dragon_01.prefab"). The asset is read by
// its path's extension: ".prefab" a prefab object, ".mat" a material object, ".controller" a
// RuntimeAnimatorController object, ".png" a base64 PNG string; another string is a TextAsset, another
// object an asset with a "type". LoadAsset takes the full path or just the file name without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        // The bytes as text (UTF-8 unless a byte-order mark says otherwise; the mark is dropped).
        public string text
        {
            get
            {
                using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
                    return r.ReadToEnd();
            }
        }

        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] order = { ".prefab.json", ".mat.json", ".asset.json", ".png" };

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            if (cache.TryGetValue(key, out Object hit) && hit != null)
                return hit;
            string file = Find(key);
            if (file == null)
                return null;
            Object o = PrefabLoader.LoadFile(file, null);
            cache[key] = o;
            return o;
        }

        public static T Load<T>(string path) where T : Object => PrefabLoader.Adapt(Load(path), typeof(T)) as T;

        static string Find(string key)
        {
            string[] parts = key.Split('/');
            string dir = Root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir))
                    return null;
                dir = Directory.EnumerateDirectories(dir)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null)
                    return null;
            }
            if (!Directory.Exists(dir))
                return null;
            string stem = parts[parts.Length - 1] + ".";
            List<string> files = Directory.EnumerateFiles(dir)
                .Where(f => Path.GetFileName(f).StartsWith(stem, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (string ext in order)
                foreach (string f in files)
                    if (f.EndsWith(ext, StringComparison.OrdinalIgnoreCase) && Path.GetFileName(f).Length == stem.Length - 1 + ext.Length)
                        return f;
            return files.OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => Path.GetFileName(f).IndexOf('.', stem.Length) < 0);
        }

        internal static void Clear() => cache.Clear();
    }

    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, JsonElement> assets = new Dictionary<string, JsonElement>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        AssetBundle() { }

        // Null (and an error logged) if the file is missing or not a bundle.
        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(path)))
                {
                    var b = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
                    foreach (JsonProperty p in doc.RootElement.GetProperty("assets").EnumerateObject())
                        b.assets[p.Name.ToLowerInvariant()] = p.Value.Clone();
                    return b;
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is KeyNotFoundException || e is UnauthorizedAccessException)
            {
                Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")");
                return null;
            }
        }

        public string[] GetAllAssetNames() => assets.Keys.ToArray();

        public Object LoadAsset(string name)
        {
            if (m_Destroyed || string.IsNullOrEmpty(name))
                return null;
            string key = name.ToLowerInvariant();
            if (!assets.ContainsKey(key))
                key = assets.Keys.FirstOrDefault(k => Path.GetFileNameWithoutExtension(k) == key);
            if (key == null)
                return null;
            if (loaded.TryGetValue(key, out Object o) && o != null)
                return o;
            o = PrefabLoader.LoadBundleAsset(this, key, assets[key]);
            loaded[key] = o;
            return o;
        }
    }
}
