// Stand-in for PartaGames' Android Permission Granter (no Android device here): answers from the setting
// POSER_PERMISSIONS: "denied" refuses every permission, "ask" grants one only once it is requested,
// anything else (default) grants all.
using System;
using System.Collections.Generic;

namespace PartaGames.Android
{
    public static class PermissionGranterUnity
    {
        static readonly HashSet<string> granted = new HashSet<string>();

        static string Setting => (Environment.GetEnvironmentVariable("POSER_PERMISSIONS") ?? "").Trim().ToLowerInvariant();

        public static bool IsPermissionGranted(string permission)
        {
            string s = Setting;
            if (s == "denied") return false;
            if (s == "ask") { lock (granted) return granted.Contains(permission); }
            return true;
        }

        public static void GrantPermission(string permission, Action<string, bool> callback)
        {
            bool ok = Setting != "denied";
            if (ok) { lock (granted) granted.Add(permission); }
            callback?.Invoke(permission, ok);
        }
    }
}
