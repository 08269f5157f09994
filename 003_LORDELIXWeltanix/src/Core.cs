using System;
using System.Collections.Generic;

namespace LORDELIX.Weltanix
{
    /// <summary>
    /// Shared state of the user-configuration parts: language texts by index, the edit flags set by
    /// the host, and the paths of the user-configuration database.
    /// </summary>
    public static class Core
    {
        private static readonly object _lock = new object();
        private static Dictionary<int, string> _languageTexts = new Dictionary<int, string>();

        public const string USERCONFIG_FILENAME = "UserConfig.mdb";

        /// <summary>
        /// Template copied by CUserConfig where no configuration exists yet; by default the one
        /// shipped in the program's folder.
        /// </summary>
        public static string UserConfig_Default = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserConfig_Default.mdb");

        /// <summary>
        /// Set by the host: guids and global flags may be edited.
        /// </summary>
        public static bool CanEdit { get; set; }

        /// <summary>
        /// Set by the host: changes are written at once.
        /// </summary>
        public static bool SaveDirect { get; set; }

        public static void SetLanguageTexts(Dictionary<int, string> languageTexts)
        {
            lock (_lock)
            {
                _languageTexts = languageTexts == null ? new Dictionary<int, string>() : new Dictionary<int, string>(languageTexts);
            }
        }

        public static bool LanguageIndexExists(int index)
        {
            lock (_lock)
            {
                return _languageTexts.ContainsKey(index);
            }
        }

        /// <summary>
        /// An unknown index gives the index itself as text.
        /// </summary>
        public static string GetLanguageText(int index)
        {
            lock (_lock)
            {
                string text;
                return _languageTexts.TryGetValue(index, out text) ? text : index.ToString();
            }
        }

        /// <summary>
        /// The user-configuration database in the projects' config folder.
        /// </summary>
        public static string GetUserConfigProjectsPath()
        {
            return System.IO.Path.Combine(System.IO.Path.Combine(CConfigurationPaths._GetValue("pathproject") ?? string.Empty, "config"), USERCONFIG_FILENAME);
        }
    }
}
