using System;
using System.IO;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// A fresh folder under the temp path, removed again on Dispose.
    /// </summary>
    internal sealed class TempDir : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps parallel tests and leftovers of earlier runs apart.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "opus007_" + Guid.NewGuid().ToString("N"));

        public TempDir()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name, string content)
        {
            string file = System.IO.Path.Combine(Path, name);
            // Lets name hold subfolders such as "src/data/table.dht", which are made first.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, content);
            return file;
        }

        public void Dispose()
        {
            // An IOException, such as from a file still open, leaves the folder behind instead of
            // failing the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
