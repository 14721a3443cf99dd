/*
 * Stand-in for TCoreAPI's INI helpers: reads and writes "key=value" lines under "[section]"
 * headers, names compared without case. Calls that name no encoding use UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TCoreAPI
{
    public static class Util
    {
        private const string DefaultEncoding = "utf-8";
        private static readonly object fileLock = new object();

        public static string ReadString(string section, string key, string defaultValue, string fileName)
        {
            return ReadString(section, key, defaultValue, fileName, DefaultEncoding, int.MaxValue);
        }

        /// <summary>
        /// The key's value, cut to size - 1 characters as a buffer of that size holds it; the
        /// default when the file, section or key is missing.
        /// </summary>
        public static string ReadString(string section, string key, string defaultValue, string fileName, string encoding, int size)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines(fileName, encoding);
                int keyIndex = FindKey(lines, FindSection(lines, section), key);
                if (keyIndex < 0) return defaultValue;
                string line = lines[keyIndex];
                string value = line.Substring(line.IndexOf('=') + 1).Trim();
                return value.Length < size ? value : value.Substring(0, Math.Max(size - 1, 0));
            }
        }

        public static void WriteString(string section, string key, string value, string fileName)
        {
            WriteString(section, key, value, fileName, DefaultEncoding);
        }

        /// <summary>
        /// Creates the file and the section when needed and replaces the key's value; a null value
        /// removes the key.
        /// </summary>
        public static void WriteString(string section, string key, string value, string fileName, string encoding)
        {
            lock (fileLock)
            {
                List<string> lines = ReadLines(fileName, encoding);
                int sectionIndex = FindSection(lines, section);
                if (sectionIndex < 0)
                {
                    if (value == null) return;
                    lines.Add("[" + section + "]");
                    sectionIndex = lines.Count - 1;
                }
                int keyIndex = FindKey(lines, sectionIndex, key);
                if (value == null)
                {
                    if (keyIndex < 0) return;
                    lines.RemoveAt(keyIndex);
                }
                else if (keyIndex >= 0)
                    lines[keyIndex] = key + "=" + value;
                else
                {
                    // After the section's last non-blank line.
                    int end = sectionIndex + 1;
                    while (end < lines.Count && !IsSection(lines[end])) end++;
                    while (end > sectionIndex + 1 && lines[end - 1].Trim().Length == 0) end--;
                    lines.Insert(end, key + "=" + value);
                }
                File.WriteAllLines(fileName, lines, Encoding.GetEncoding(encoding));
            }
        }

        private static List<string> ReadLines(string fileName, string encoding)
        {
            if (!File.Exists(fileName)) return new List<string>();
            return new List<string>(File.ReadAllLines(fileName, Encoding.GetEncoding(encoding)));
        }

        private static bool IsSection(string line)
        {
            line = line.Trim();
            return line.StartsWith("[") && line.EndsWith("]");
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (IsSection(line) && string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static int FindKey(List<string> lines, int sectionIndex, string key)
        {
            if (sectionIndex < 0) return -1;
            for (int i = sectionIndex + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                string line = lines[i];
                int equals = line.IndexOf('=');
                if (equals > 0 && !line.TrimStart().StartsWith(";") && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
