// Stand-in for Unity's PlayerPrefs: keys kept in memory, written by Save to a plain text file,
// one "key<TAB>value" a line, and read back when a scene is loaded. The file is named by the
// PLAYERPREFS_FILE environment variable, or PlayerPrefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        internal static void Load()
        {
            values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (string[] pair in File.ReadLines(FilePath).Select(line => line.Split('\t', 2)))
                {
                    values[pair[0]] = pair[1];
                }
            }
        }

        public static void Save() => File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "\t" + pair.Value));

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string value) ? value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
    }
}
