using System.Collections.Generic;
using LORDELIX.DHTable;
using LORDELIX.Texts.Encoding;

namespace LORDELIX.Texts
{
    /// <summary>
    /// Reads texts by key from a DHT text table: row 0 names the columns, column 0 holds the key
    /// and each language has its own column, named by the language key or "lng_" plus it.
    /// </summary>
    public class TextLoader
    {
        private readonly string _languageKey;
        private readonly string _path;
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public TextLoader(string languageKey, string path)
        {
            _languageKey = languageKey;
            // The native table reader gets the path as it is, so a path written with backslashes
            // is turned to this system's separator.
            _path = path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Reads the language's column. With decodeNCR the NCR references in the texts are turned
        /// into their characters. Returns false when the file has no column for the language.
        /// </summary>
        public bool LoadTexts(bool decodeNCR)
        {
            _texts.Clear();
            using (CSimpleTableEditor table = new CSimpleTableEditor(_path))
            {
                int column = -1;
                for (int col = 0; col < table.GetColCount(0); col++)
                {
                    string name = table.GetString(col, 0, "");
                    if (name == _languageKey || name == "lng_" + _languageKey)
                    {
                        column = col;
                        break;
                    }
                }
                if (column == -1)
                    return false;

                for (int row = 1; row < table.GetRowCount(); row++)
                {
                    string key = table.GetString(0, row, "");
                    if (key.Length == 0 || _texts.ContainsKey(key))
                        continue;
                    string text = table.GetString(column, row, "");
                    _texts.Add(key, decodeNCR ? CNCRConverter.NCR2String(text) : text);
                }
            }
            return true;
        }

        /// <summary>
        /// The text of the key, or the key itself when the table has none.
        /// </summary>
        public string GetLanguageText(string key)
        {
            string text;
            if (_texts.TryGetValue(key, out text) && text.Length > 0)
                return text;
            return key;
        }
    }
}
