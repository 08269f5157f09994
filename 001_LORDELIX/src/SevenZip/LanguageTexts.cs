namespace LORDELIX.SevenZip
{
    /// <summary>
    /// Messages ToExe shows while it builds a setup; the host sets them in its language.
    /// </summary>
    public static class LanguageTexts
    {
        public static string StartCompression { get; set; } = "Compressing files...";
        public static string CompressionReady { get; set; } = "Compression complete";
        public static string MakeExe { get; set; } = "Create executable file...";
        public static string MakeExeReady { get; set; } = "Executable file generated";
    }
}
