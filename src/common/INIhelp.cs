using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TianMaoTaoBao_WholePage.common
{
    /// <summary>
    /// The program's settings: one section of key=value lines in Config.ini in the working
    /// directory.
    /// </summary>
    public static class INIhelp
    {
        private const string Section = "[Config]";

        // Page events write from the browser's thread while the form reads.
        private static readonly object FileLock = new object();

        private static string FilePath
        {
            get { return Directory.GetCurrentDirectory() + "\\Config.ini"; }
        }

        public static void SetValue(string key, string value)
        {
            lock (FileLock)
            {
                List<string> lines = File.Exists(FilePath) ? File.ReadAllLines(FilePath, Encoding.UTF8).ToList() : new List<string> { Section };
                int index = lines.FindIndex(l => l.StartsWith(key + "="));
                if (index >= 0)
                {
                    lines[index] = key + "=" + value;
                }
                else
                {
                    lines.Add(key + "=" + value);
                }
                File.WriteAllLines(FilePath, lines, Encoding.UTF8);
            }
        }

        /// <summary>
        /// "" when the file or the key is missing.
        /// </summary>
        public static string GetValue(string key)
        {
            lock (FileLock)
            {
                if (!File.Exists(FilePath))
                {
                    return "";
                }
                string line = File.ReadAllLines(FilePath, Encoding.UTF8).FirstOrDefault(l => l.StartsWith(key + "="));
                return line == null ? "" : line.Substring(key.Length + 1);
            }
        }
    }
}
