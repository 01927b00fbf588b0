// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (not here): values kept per key in memory and
// written by Save() to <Application.persistentDataPath>/ObscuredPrefs.txt, one "type<TAB>key<TAB>value" line
// an entry (strings and byte arrays in base64), read back on first access. No obfuscation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, KeyValuePair<char, string>> entries;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "ObscuredPrefs.txt");

        // The stand-in's own: forget what is in memory, so the next access reads the file again (a restart).
        public static void Reload()
        {
            lock (gate) entries = null;
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetBool(string key, bool value) => Set(key, 'b', value ? "1" : "0");
        public static void SetString(string key, string value) => Set(key, 's', Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? "")));
        public static void SetByteArray(string key, byte[] value) => Set(key, 'y', Convert.ToBase64String(value ?? new byte[0]));
        public static void SetVector3(string key, Vector3 value) => Set(key, 'v', string.Join(" ",
            value.x.ToString("R", CultureInfo.InvariantCulture),
            value.y.ToString("R", CultureInfo.InvariantCulture),
            value.z.ToString("R", CultureInfo.InvariantCulture)));

        public static int GetInt(string key, int defaultValue) =>
            TryGet(key, 'i', out string s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            TryGet(key, 'f', out string s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;

        public static bool GetBool(string key, bool defaultValue) =>
            TryGet(key, 'b', out string s) ? s == "1" : defaultValue;

        public static string GetString(string key, string defaultValue) =>
            TryGet(key, 's', out string s) ? Encoding.UTF8.GetString(Convert.FromBase64String(s)) : defaultValue;

        public static byte[] GetByteArray(string key, byte defaultValue = 0, int defaultLength = 0)
        {
            if (TryGet(key, 'y', out string s)) return Convert.FromBase64String(s);
            byte[] a = new byte[defaultLength];
            for (int i = 0; i < defaultLength; i++) a[i] = defaultValue;
            return a;
        }

        public static Vector3 GetVector3(string key, Vector3 defaultValue)
        {
            if (!TryGet(key, 'v', out string s)) return defaultValue;
            string[] p = s.Split(' ');
            return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture),
                float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
        }

        public static void Save()
        {
            lock (gate)
            {
                Load();
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, KeyValuePair<char, string>> e in entries)
                    sb.Append(e.Value.Key).Append('\t').Append(e.Key).Append('\t').Append(e.Value.Value).Append('\n');
                Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
                string temp = loadedFrom + ".tmp";
                File.WriteAllText(temp, sb.ToString());
                File.Move(temp, loadedFrom, true);
            }
        }

        /// <summary>
        /// In this stub, Set changes only memory, and nothing reaches the file until Save is
        /// called. The library instead writes each value into PlayerPrefs, which Unity also writes
        /// out when the application quits.
        /// </summary>
        static void Set(string key, char type, string value)
        {
            lock (gate)
            {
                Load();
                entries[key] = new KeyValuePair<char, string>(type, value);
            }
        }

        // A key stored as another type counts as missing.
        static bool TryGet(string key, char type, out string value)
        {
            lock (gate)
            {
                Load();
                value = null;
                if (!entries.TryGetValue(key, out KeyValuePair<char, string> e) || e.Key != type) return false;
                value = e.Value;
                return true;
            }
        }

        // Reads the file on first access, and again when the data folder has changed.
        static void Load()
        {
            string path = FilePath;
            if (entries != null && path == loadedFrom) return;
            entries = new Dictionary<string, KeyValuePair<char, string>>();
            loadedFrom = path;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3 && p[0].Length == 1) entries[p[1]] = new KeyValuePair<char, string>(p[0][0], p[2]);
            }
        }
    }
}
