// Stand-in for SevenZipSharp's SevenZipCompressor and SevenZipSfx (see SevenZipBase.cs): packs with
// `7z a`; the SFX is Debian p7zip-full's module followed by its configuration and the archive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace SevenZip
{
    public class SevenZipCompressor : SevenZipBase
    {
        private readonly string m_TempFolder;
        private int m_HoldFinished;

        public event EventHandler<ProgressEventArgs> Compressing;
        public event EventHandler<EventArgs> CompressionFinished;

        public SevenZipCompressor()
            : this(Path.GetTempPath())
        {
        }

        /// <summary>
        /// temporaryPath holds the file lists and the archives made for streams.
        /// </summary>
        public SevenZipCompressor(string temporaryPath)
        {
            m_TempFolder = temporaryPath;
            ArchiveFormat = OutArchiveFormat.SevenZip;
            CompressionLevel = CompressionLevel.Normal;
            CompressionMethod = CompressionMethod.Default;
            CompressionMode = CompressionMode.Create;
            DirectoryStructure = true;
            CustomParameters = new Dictionary<string, string>();
        }

        public OutArchiveFormat ArchiveFormat { get; set; }
        public CompressionLevel CompressionLevel { get; set; }
        public CompressionMethod CompressionMethod { get; set; }
        public CompressionMode CompressionMode { get; set; }
        /// <summary>
        /// Packing a folder, its empty subfolders are stored too.
        /// </summary>
        public bool IncludeEmptyDirectories { get; set; }
        /// <summary>
        /// CompressDirectory: entry names start with the folder's own name.
        /// </summary>
        public bool PreserveDirectoryRoot { get; set; }
        /// <summary>
        /// false stores file names only.
        /// </summary>
        public bool DirectoryStructure { get; set; }
        /// <summary>
        /// Method parameters passed as -m&lt;name&gt;=&lt;value&gt; (for example "d" the dictionary size as a power of 2).
        /// </summary>
        public Dictionary<string, string> CustomParameters { get; private set; }

        public void CompressDirectory(string directory, string archiveName)
        {
            CompressDirectory(directory, archiveName, "", "*", true);
        }

        public void CompressDirectory(string directory, string archiveName, string password, string searchPattern, bool recursion)
        {
            directory = Path.GetFullPath(LocalPath(directory)).TrimEnd(Path.DirectorySeparatorChar);
            var option = recursion ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var names = Directory.GetFiles(directory, searchPattern, option).ToList();
            if (IncludeEmptyDirectories)
            {
                names.AddRange(Directory.GetDirectories(directory, "*", option).Where(d => !Directory.EnumerateFileSystemEntries(d).Any()));
            }
            string root = PreserveDirectoryRoot ? Path.GetDirectoryName(directory) : directory;
            Pack(archiveName, root, names.Select(n => n.Substring(root.Length + 1)), password);
        }

        /// <summary>
        /// Entry names are taken relative to the files' common folder.
        /// </summary>
        public void CompressFiles(string archiveName, params string[] fileFullNames)
        {
            fileFullNames = fileFullNames.Select(LocalPath).ToArray();
            CompressFiles(archiveName, CommonRootLength(fileFullNames), fileFullNames);
        }

        /// <summary>
        /// Entry names are the paths minus their first commonRootLength characters.
        /// </summary>
        public void CompressFiles(string archiveName, int commonRootLength, params string[] fileFullNames)
        {
            fileFullNames = fileFullNames.Select(LocalPath).ToArray();
            if (!DirectoryStructure)
            {
                Pack(archiveName, null, fileFullNames.Select(Path.GetFullPath), "");
                return;
            }
            string root = fileFullNames[0].Substring(0, commonRootLength);
            Pack(archiveName, root.Length == 0 ? "." : root, fileFullNames.Select(f => f.Substring(commonRootLength)), "");
        }

        public void CompressFiles(Stream archiveStream, params string[] fileFullNames)
        {
            ToStream(archiveStream, archive => CompressFiles(archive, fileFullNames));
        }

        /// <summary>
        /// Packs the data of inStream as the archive's one entry into outStream.
        /// </summary>
        public void CompressStream(Stream inStream, Stream outStream)
        {
            ToStream(outStream, archive =>
            {
                Run(Switches("a", archive, "").Concat(new[] { "-si" }), null, OnCompressing, null, inStream);
                OnFinished();
            });
        }

        public void BeginCompressDirectory(string directory, string archiveName)
        {
            Begin(() => CompressDirectory(directory, archiveName));
        }

        public void BeginCompressDirectory(string directory, string archiveName, string password, string searchPattern, bool recursion)
        {
            Begin(() => CompressDirectory(directory, archiveName, password, searchPattern, recursion));
        }

        public void BeginCompressDirectory(string directory, Stream archiveStream, string password, string searchPattern, bool recursion)
        {
            Begin(() => ToStream(archiveStream, archive => CompressDirectory(directory, archive, password, searchPattern, recursion)));
        }

        public void BeginCompressFiles(string archiveName, params string[] fileFullNames)
        {
            Begin(() => CompressFiles(archiveName, fileFullNames));
        }

        public void BeginCompressFiles(string archiveName, int commonRootLength, params string[] fileFullNames)
        {
            Begin(() => CompressFiles(archiveName, commonRootLength, fileFullNames));
        }

        /// <summary>
        /// Length of the files' common folder with its separator.
        /// </summary>
        private int CommonRootLength(string[] files)
        {
            string root = Path.GetDirectoryName(files[0]);
            while (!string.IsNullOrEmpty(root) && !files.All(f => f.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal)))
            {
                root = Path.GetDirectoryName(root);
            }
            return string.IsNullOrEmpty(root) ? 0 : root.TrimEnd(Path.DirectorySeparatorChar).Length + 1;
        }

        private IEnumerable<string> Switches(string command, string archive, string password)
        {
            var args = new List<string> { command, ArchiveFormat == OutArchiveFormat.Zip ? "-tzip" : "-t7z", CompressionLevel == CompressionLevel.None ? "-mx0" : "-mx5", "-bsp1", "-sccUTF-8" };
            if (ArchiveFormat == OutArchiveFormat.SevenZip && CompressionMethod != CompressionMethod.Default)
            {
                args.Add(CompressionMethod == CompressionMethod.Lzma ? "-m0=LZMA" : "-m0=LZMA2");
            }
            args.AddRange(CustomParameters.Select(p => "-m" + p.Key + "=" + p.Value));
            if (!string.IsNullOrEmpty(password))
            {
                args.Add("-p" + password);
            }
            args.Add(archive);
            return args;
        }

        /// <summary>
        /// Packs the named files (relative to workingDirectory, or absolute to keep the name only)
        /// into a new archive, then raises CompressionFinished.
        /// </summary>
        private void Pack(string archiveName, string workingDirectory, IEnumerable<string> names, string password)
        {
            archiveName = Path.GetFullPath(LocalPath(archiveName));
            if (CompressionMode == CompressionMode.Create && File.Exists(archiveName))
            {
                File.Delete(archiveName);
            }
            Directory.CreateDirectory(m_TempFolder);
            string list = Path.Combine(m_TempFolder, Guid.NewGuid() + ".lst");
            File.WriteAllLines(list, names, new UTF8Encoding(false));
            try
            {
                Run(Switches("a", archiveName, password).Concat(new[] { "-spd", "-scsUTF-8", "@" + list }), workingDirectory, OnCompressing);
            }
            finally
            {
                File.Delete(list);
            }
            OnFinished();
        }

        /// <summary>
        /// Lets pack write a temporary archive, then copies it into stream.
        /// </summary>
        private void ToStream(Stream stream, Action<string> pack)
        {
            Directory.CreateDirectory(m_TempFolder);
            string archive = Path.Combine(m_TempFolder, Guid.NewGuid() + (ArchiveFormat == OutArchiveFormat.Zip ? ".zip" : ".7z"));
            Interlocked.Increment(ref m_HoldFinished);
            try
            {
                pack(archive);
                using (var file = File.OpenRead(archive))
                {
                    file.CopyTo(stream);
                }
                stream.Flush();
            }
            finally
            {
                Interlocked.Decrement(ref m_HoldFinished);
                File.Delete(archive);
            }
            OnFinished();
        }

        /// <summary>
        /// Runs on a worker thread; CompressionFinished is raised there even when packing failed,
        /// so waiting callers go on.
        /// </summary>
        private void Begin(Action pack)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Interlocked.Increment(ref m_HoldFinished);
                try
                {
                    pack();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                finally
                {
                    Interlocked.Decrement(ref m_HoldFinished);
                }
                OnFinished();
            });
        }

        private void OnCompressing(byte percent)
        {
            var handler = Compressing;
            if (handler != null)
            {
                handler(this, new ProgressEventArgs(percent));
            }
        }

        /// <summary>
        /// Raises CompressionFinished once, after the outermost step (stream copy, worker) is done.
        /// </summary>
        private void OnFinished()
        {
            var handler = CompressionFinished;
            if (handler != null && m_HoldFinished == 0)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Makes a self-extracting archive. Debian p7zip-full's module (7zCon.sfx) stands in for the
    /// Windows installer module; the configuration between module and archive is 7-Zip's.
    /// </summary>
    public class SevenZipSfx : SevenZipBase
    {
        internal const string ModulePath = "/usr/lib/p7zip/7zCon.sfx";

        private readonly SfxModule m_Module;

        public SevenZipSfx(SfxModule module)
        {
            m_Module = module;
        }

        public void MakeSfx(string archiveFileName, Dictionary<string, string> settings, string sfxFileName)
        {
            var config = new StringBuilder(";!@Install@!UTF-8!\n");
            foreach (var setting in settings)
            {
                config.Append(setting.Key).Append("=\"").Append(setting.Value).Append("\"\n");
            }
            config.Append(";!@InstallEnd@!\n");
            using (var sfx = File.Create(LocalPath(sfxFileName)))
            {
                byte[] module = File.ReadAllBytes(ModulePath);
                sfx.Write(module, 0, module.Length);
                byte[] text = Encoding.UTF8.GetBytes(config.ToString());
                sfx.Write(text, 0, text.Length);
                using (var archive = File.OpenRead(LocalPath(archiveFileName)))
                {
                    archive.CopyTo(sfx);
                }
            }
        }
    }
}
