using System.Globalization;
using System.Threading;

namespace LORDELIX.Weltanix.UpdaterLib.LangResources
{
    /// <summary>
    /// Language of the updater's own windows.
    /// </summary>
    public static class LTrans
    {
        public enum AppLang
        {
            EN
        }

        /// <summary>
        /// Sets the interface language of the running thread and of every thread started after it.
        /// </summary>
        public static void LSet(object sender, AppLang language)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo(language.ToString().ToLower());
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
