using System;
using System.IO;

namespace LORDELIX.Tests.Lib001
{
    /// <summary>
    /// A fresh folder under the temp path, deleted with its content on Dispose.
    /// </summary>
    internal sealed class TestDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lib001_" + Guid.NewGuid().ToString("N"));

        public TestDir() { Directory.CreateDirectory(Path); }

        public string this[string name] => System.IO.Path.Combine(Path, name);

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
