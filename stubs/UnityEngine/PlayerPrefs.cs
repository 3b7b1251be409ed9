// Stand-in for Unity's PlayerPrefs: kept in a text file (one "type<TAB>key<TAB>value" line per key), written on every Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, (char type, string value)> values = new Dictionary<string, (char, string)>();

        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static PlayerPrefs()
        {
            Load();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v.type == 'I' ? int.Parse(v.value) : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v.type == 'S' ? v.value : "";
        public static void SetInt(string key, int value) => Set(key, 'I', value.ToString());
        public static void SetString(string key, string value) => Set(key, 'S', value ?? "");

        static void Set(string key, char type, string value)
        {
            values[key] = (type, value);
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                sb.Append(pair.Value.type).Append('\t').Append(pair.Key).Append('\t').Append(Escape(pair.Value.value)).Append('\n');
            }
            // Each Set rewrites the whole file at once. Unity's PlayerPrefs keeps changes in
            // memory until Save is called or the application quits.
            File.WriteAllText(FilePath, sb.ToString());
        }

        // Forgets what is in memory and reads the file again (Engine.Reset).
        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t', 3);
                if (parts.Length == 3 && parts[0].Length == 1)
                {
                    values[parts[1]] = (parts[0][0], Unescape(parts[2]));
                }
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
