/*
 * Provides a throwaway folder tree for the zip tests. Each instance builds its own GUID-named root
 * with two text files, one of them in a subfolder and with non-ASCII text. Tree turns a folder
 * into sorted "path=content" lines, so a source and an unpacked copy can be compared in one
 * assertion.
 */
using System;
using System.IO;
using System.Linq;

namespace LORDELIX.Tests.Zip014
{
    /// <summary>
    /// A fresh temp folder with a small tree under src/ (a.txt, sub/b.txt), deleted on Dispose.
    /// </summary>
    internal sealed class Sample : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "zip014_" + Guid.NewGuid().ToString("N"));

        public Sample()
        {
            Directory.CreateDirectory(Path.Combine(Root, "src", "sub"));
            File.WriteAllText(Src("a.txt"), "Stuhl 42");
            File.WriteAllText(Src("sub", "b.txt"), "grüße aus der Werkstatt");
        }

        /// <summary>
        /// Joins any names below Root; nothing is created, so tests use it for output paths.
        /// </summary>
        public string this[params string[] names] => Path.Combine(new[] { Root }.Concat(names).ToArray());

        /// <summary>
        /// Without arguments this is the src folder itself.
        /// </summary>
        public string Src(params string[] names) => Path.Combine(new[] { Root, "src" }.Concat(names).ToArray());

        public string[] Files => new[] { Src("a.txt"), Src("sub", "b.txt") };

        /// <summary>
        /// The files below folder as "relative/name=content", sorted.
        /// </summary>
        public static string[] Tree(string folder) =>
            Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1) + "=" + File.ReadAllText(f))
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();

        public void Dispose()
        {
            // An IOException during the delete, such as on a file still open, is ignored; other
            // exceptions pass to the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
