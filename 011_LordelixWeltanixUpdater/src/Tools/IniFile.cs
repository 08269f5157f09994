using System;
using System.IO;
using System.Text;

namespace Lordelix.Weltanix.Updater.Tools
{
    /// <summary>
    /// Liest Werte aus einer INI-Datei (z.B. setup.ini) wie GetPrivateProfileString:
    /// Abschnitt und Schlüssel ohne Beachtung der Groß-/Kleinschreibung, fehlende Werte ergeben "".
    /// </summary>
    class IniFile
    {
        private readonly string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public string IniReadValue(string Section, string Key)
        {
            // A missing file reads like a missing key: empty string.
            if (!File.Exists(path))
                return string.Empty;

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(path, Encoding.Default))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                int pos = line.IndexOf('=');
                // pos > 0 skips lines without '=' and lines with an empty key. The first match in
                // the section wins. The value is everything after the first '=', so "a=b=c" gives
                // "b=c".
                if (inSection && pos > 0 && string.Equals(line.Substring(0, pos).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(pos + 1).Trim();
            }

            return string.Empty;
        }
    }
}
