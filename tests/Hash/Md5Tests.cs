/*
 * Each test builds a fresh temp folder with a.txt, b.log and sub/c.txt. It hashes the folder
 * through the command-line entry point or the Md5 class and reads the text back with
 * Md5Result._Deserialze. The later tests change or delete files between two manifests and check
 * what CheckWith counts and marks and what GetChanged keeps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LORDELIX.Hash;
using Xunit;

namespace LORDELIX.Tests.Hash
{
    public class Md5Tests
    {
        static string NewFolder()
        {
            // The GUID in "N" form gives every test its own folder, so no test sees another's
            // files.
            var dir = Path.Combine(Path.GetTempPath(), "md5t_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(dir, "b.log"), "beta");
            File.WriteAllText(Path.Combine(dir, "sub", "c.txt"), "gamma");
            return dir;
        }

        [Fact]
        public void Md5Creator_writes_manifest_and_refuses_missing_arguments()
        {
            var dir = NewFolder();
            // The manifest is written beside the folder, not inside it, so it is not among the
            // files the assertions count.
            var output = Path.Combine(dir, "..", Path.GetFileName(dir) + ".md5");
            Assert.Equal(0, LORDELIX.Md5Creator.Program.Main("d=" + dir, "o=" + output, "f=b.log"));
            var manifest = (Md5Result)Md5Result._Deserialze(File.ReadAllText(output));
            // With b.log filtered out by f=, a.txt is the only top-level file left, while c.txt is
            // reached through Directories.
            Assert.Single(manifest.Files);
            Assert.Equal("a.txt", manifest.Files[0].Name);
            Assert.Equal("sub", Path.GetFileName(manifest.Directories[0].Name));
            // All arguments in one space-separated string are accepted too; fd= names a subfolder
            // to leave out, and the manifest records it in FilteredDirectories.
            Assert.Equal(0, LORDELIX.Md5Creator.Program.Main("d=" + dir + " o=" + output + " fd=sub"));
            manifest = (Md5Result)Md5Result._Deserialze(File.ReadAllText(output));
            Assert.Equal(dir, manifest.Name);
            Assert.Equal(new[] { "sub" }, manifest.FilteredDirectories);
            Assert.Equal(1, LORDELIX.Md5Creator.Program.Main());
        }

        [Fact]
        public void CheckWith_counts_changed_and_deleted_entries()
        {
            var dir = NewFolder();
            var old = new Md5 { Directory = dir, Recursive = true };
            var before = (Md5Result)Md5Result._Deserialze(old.Generate());
            File.WriteAllText(Path.Combine(dir, "a.txt"), "changed");
            File.Delete(Path.Combine(dir, "b.log"));
            var after = (Md5Result)Md5Result._Deserialze(new Md5 { Directory = dir, Recursive = true }.Generate());
            // Checking a manifest against its own serialized copy finds no differences, so the
            // round trip keeps everything CheckWith compares.
            Assert.Equal(0, after.CheckWith((Md5Result)Md5Result._Deserialze(after.Serialize())));
            int count = after.CheckWith(before);
            // Two differences: a.txt has a new hash, and b.log, listed only in before, is added to
            // after's files marked Deleted.
            Assert.Equal(2, count);
            Assert.True(after.Files.Find(f => f.Name == "a.txt").Changed);
            Assert.True(after.Files.Find(f => f.Name == "b.log").Deleted);
        }

        [Fact]
        public void CheckWith_compares_each_subfolder_with_the_one_of_the_same_name()
        {
            var dir = NewFolder();
            Directory.CreateDirectory(Path.Combine(dir, "sub2"));
            File.WriteAllText(Path.Combine(dir, "sub2", "d.txt"), "delta");
            File.WriteAllText(Path.Combine(dir, "sub2", "e.txt"), "epsilon");
            var local = (Md5Result)Md5Result._Deserialze(new Md5 { Directory = dir }.Generate());
            File.WriteAllText(Path.Combine(dir, "sub2", "d.txt"), "changed");
            File.Delete(Path.Combine(dir, "sub2", "e.txt"));
            var server = (Md5Result)Md5Result._Deserialze(new Md5 { Directory = dir }.Generate());
            // Recursive is left at its default here, yet both edits inside sub2 are counted.
            Assert.Equal(2, server.CheckWith(local));
            Md5Result changed = server.GetChanged().Directories.Single();
            Assert.EndsWith("sub2", changed.Name);
            // the file only the other manifest lists comes as deleted, unless left out
            Assert.Equal(new[] { "d.txt", "e.txt" }, changed.Files.Select(f => f.Name).ToArray());
            Assert.True(changed.Files[1].Deleted);
            // GetChanged(false) drops the deleted e.txt and keeps only the changed d.txt.
            Assert.Equal("d.txt", server.GetChanged(false).Directories.Single().Files.Single().Name);
        }
    }
}
