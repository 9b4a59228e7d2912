/*
 * Stands in for Unity's PlayerPrefs: keys and values kept in a plain text file, a "key=value" line
 * each, written at every change so that they last from one run to the next.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        internal static Dictionary<string, string> values;

        /// <summary>The file the preferences live in; setting it reads them anew from there.</summary>
        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static float GetFloat(string key) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;

        public static int GetInt(string key) => Values.TryGetValue(key, out string v) ? int.Parse(v) : 0;

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetInt(string key, int value) => Set(key, value.ToString());

        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
