/*
 * Exercises the LORDELIX.IO wrappers (File, Directory, Path, FileInfo, DirectoryInfo) inside a
 * fresh temporary folder from TestDir, which is disposed at the end of each test to remove what
 * the test wrote. The first test takes a small tree through create, copy, rename, append,
 * enumeration, moving the parent folder and recursive delete. The second covers paths longer than
 * MAX_PATH, timestamps, attributes and the stripping of the extended-length prefix. The third
 * fixes edge rules: Move and Delete return false instead of throwing, and an empty file reads back
 * as null lines.
 */
using System;
using System.Linq;
using LORDELIX.IO;
using Xunit;
using Native = LORDELIX.IO.Native;

namespace LORDELIX.Tests.Lib001
{
    public class IOTests
    {
        [Fact]
        public void FilesAndFoldersAreCreatedCopiedMovedEnumeratedAndDeleted()
        {
            using (var dir = new TestDir())
            {
                string sub = Path.Combine(dir.Path, "a", "b");
                Directory.CreateDirectory(sub);
                File.WriteAllText(Path.Combine(dir.Path, "a", "one.txt"), "eins");
                // The overwrite flag is false, which is fine here because two.txt does not exist
                // yet.
                File.Copy(Path.Combine(dir.Path, "a", "one.txt"), Path.Combine(sub, "two.txt"), false);
                Assert.True(File.Move(Path.Combine(sub, "two.txt"), Path.Combine(sub, "three.txt")));
                File.AppendAllText(Path.Combine(sub, "three.txt"), " und drei");

                Assert.Equal("eins und drei", File.ReadAllText(Path.Combine(sub, "three.txt")));
                // AllDirectories is needed to reach three.txt in a/b, and the names are sorted
                // because enumeration order is not part of the contract.
                Assert.Equal(new[] { "one.txt", "three.txt" },
                    Directory.GetFiles(dir.Path, "*.txt", Native.SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n));
                // GetDirectories and GetFiles look at one level only, so a holds just folder b and
                // one.txt, while three.txt stays below b.
                Assert.Equal(new[] { "b" }, new DirectoryInfo(Path.Combine(dir.Path, "a")).GetDirectories().Select(d => d.Name));
                Assert.Equal("one.txt", new DirectoryInfo(Path.Combine(dir.Path, "a")).GetFiles().Single().Name);
                Assert.Equal(Path.Combine(dir.Path, "a"), Directory.GetParent(sub).FullName);

                // Moving a to c carries b and its file along, so the later paths all start with c.
                Directory.Move(Path.Combine(dir.Path, "a"), Path.Combine(dir.Path, "c"));
                Assert.True(File.Delete(Path.Combine(dir.Path, "c", "one.txt")));
                Assert.False(File.Exists(Path.Combine(dir.Path, "c", "one.txt")));
                // The recursive flag is required because c still contains b with three.txt.
                Directory.Delete(Path.Combine(dir.Path, "c"), true);
                Assert.Empty(Directory.GetDirectories(dir.Path));
            }
        }

        [Fact]
        public void AttributesTimesAndLongPaths()
        {
            using (var dir = new TestDir())
            {
                // A path of more than 300 characters (MAX_PATH is 260).
                string deep = dir.Path;
                // Segments of 40 characters are appended until the length reaches 300, so a
                // 60-character temp path grows to 60 + 6 × 41 = 306.
                while (deep.Length < 300)
                    deep = Path.Combine(deep, new string('x', 40));
                Directory.CreateDirectory(deep);
                string file = Path.Combine(deep, "long.dat");
                File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
                Assert.Equal(3, new FileInfo(file).Length);

                var time = new DateTime(2020, 5, 17, 8, 30, 0, DateTimeKind.Local);
                File.SetLastWriteTime(file, time);
                // The time is set as local time and must come back equal both as local time and
                // converted to UTC.
                Assert.Equal(time, File.GetLastWriteTime(file));
                Assert.Equal(time.ToUniversalTime(), File.GetLastWriteTimeUtc(file));
                File.SetAttributes(file, Native.FileAttributes.ReadOnly);
                Assert.True(File.GetAttributes(file).HasFlag(Native.FileAttributes.ReadOnly));
                // The read-only flag is cleared again so the file can be removed when TestDir
                // cleans up.
                File.SetAttributes(file, Native.FileAttributes.Normal);

                Assert.Equal(file, Path.GetShortPath(file));
                // The \\?\ prefix is dropped, and \\?\UNC\ becomes a plain \\ UNC path.
                Assert.Equal(@"C:\data\x.txt", Path.GetNormalPath(@"\\?\C:\data\x.txt"));
                Assert.Equal(@"\\server\share\x.txt", Path.GetNormalPath(@"\\?\UNC\server\share\x.txt"));
            }
        }

        [Fact]
        public void FileAndDirectoryRules()
        {
            using (var dir = new TestDir())
            {
                string file = dir["f.txt"];
                File.WriteAllLines(file, new string[0]);
                // Writing zero lines and reading them back yields null, not an empty array.
                Assert.Null(File.ReadAllLines(file));
                // WriteAllBytes creates a new file only.
                Assert.Throws<System.IO.IOException>(() => File.WriteAllBytes(file, new byte[1]));
                using (var read = File.Open(file, Native.FileMode.Open, Native.FileAccess.Read))
                    Assert.False(read.CanWrite);
                // CreateText overwrites a longer file.
                File.AppendAllText(file, "a longer text");
                using (var writer = File.CreateText(file))
                    writer.Write("short");
                // No tail of the longer text is left, so CreateText truncated the file before
                // writing.
                Assert.Equal("short", File.ReadAllText(file));
                Assert.False(File.Delete(dir["missing.txt"]));
                Assert.False(File.Move(dir["missing.txt"], dir["other.txt"]));

                var folder = Directory.CreateDirectory(dir["full"]);
                File.WriteAllText(dir["full/inner.txt"], "x");
                // Without the recursive flag, deleting a non-empty folder returns false and leaves
                // it in place.
                Assert.False(folder.Delete());
                Assert.True(folder.Delete(true));
                Assert.False(folder.Exists);
            }
        }
    }
}
