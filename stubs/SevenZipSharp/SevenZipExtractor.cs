// Stand-in for SevenZipSharp's SevenZipExtractor and ArchiveFileInfo (see SevenZipBase.cs): lists
// with `7z l -slt`, extracts with `7z x` and one entry with `7z e -so`.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Threading;

namespace SevenZip
{
    /// <summary>
    /// This struct has only these members, which the listing fills; SevenZipSharp's ArchiveFileInfo
    /// also has attributes, encryption, comment and creation and access times.
    /// </summary>
    public struct ArchiveFileInfo
    {
        public int Index { get; set; }
        public string FileName { get; set; }
        public DateTime LastWriteTime { get; set; }
        public ulong Size { get; set; }
        public uint Crc { get; set; }
        public bool IsDirectory { get; set; }
    }

    public struct ArchiveProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class SevenZipExtractor : SevenZipBase, IDisposable
    {
        private readonly string m_Archive;
        private readonly string m_Type;
        private List<ArchiveFileInfo> m_Files;
        private List<ArchiveProperty> m_Properties;

        public event EventHandler<ProgressEventArgs> Extracting;
        public event EventHandler<EventArgs> ExtractionFinished;

        /// <summary>
        /// Opens the archive and lets 7z detect its format.
        /// </summary>
        public SevenZipExtractor(string archiveFullName)
            : this(archiveFullName, (InArchiveFormat)(-1))
        {
        }

        public SevenZipExtractor(string archiveFullName, InArchiveFormat format)
        {
            archiveFullName = LocalPath(archiveFullName);
            if (!File.Exists(archiveFullName))
            {
                throw new ArgumentException("The archive \"" + archiveFullName + "\" does not exist.");
            }
            m_Archive = Path.GetFullPath(archiveFullName);
            m_Type = TypeSwitch(format);
        }

        /// <summary>
        /// Size of the archive file.
        /// </summary>
        public long PackedSize
        {
            get { return new FileInfo(m_Archive).Length; }
        }

        public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData
        {
            get
            {
                List();
                return m_Files.AsReadOnly();
            }
        }

        /// <summary>
        /// The archive's own properties as 7z prints them ("Type", "Physical Size", ...).
        /// </summary>
        public ReadOnlyCollection<ArchiveProperty> ArchiveProperties
        {
            get
            {
                List();
                return m_Properties.AsReadOnly();
            }
        }

        private void List()
        {
            if (m_Files != null)
            {
                return;
            }
            string text = Run(new[] { "l", "-slt", "-sccUTF-8", m_Type, m_Archive });
            var files = new List<ArchiveFileInfo>();
            var properties = new List<ArchiveProperty>();
            Dictionary<string, string> block = null;
            bool inEntries = false;
            foreach (string raw in (text + "\n\n").Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line == "--" || line == "----------")
                {
                    inEntries = line == "----------";
                    block = null;
                    continue;
                }
                int eq = line.IndexOf(" = ", StringComparison.Ordinal);
                if (eq < 0 && !line.EndsWith(" =", StringComparison.Ordinal))
                {
                    if (inEntries && block != null)
                    {
                        files.Add(ToFileInfo(block, files.Count));
                    }
                    block = null;
                    continue;
                }
                string key = eq < 0 ? line.Substring(0, line.Length - 2) : line.Substring(0, eq);
                string value = eq < 0 ? "" : line.Substring(eq + 3);
                if (inEntries)
                {
                    if (block == null)
                    {
                        block = new Dictionary<string, string>();
                    }
                    block[key] = value;
                }
                else if (block != null || key == "Path")
                {
                    block = block ?? new Dictionary<string, string>();
                    properties.Add(new ArchiveProperty { Name = key, Value = value });
                }
            }
            m_Properties = properties;
            m_Files = files;
        }

        private static ArchiveFileInfo ToFileInfo(Dictionary<string, string> block, int index)
        {
            string value;
            ulong size;
            uint crc;
            DateTime modified;
            var info = new ArchiveFileInfo { Index = index, FileName = block["Path"] };
            if (block.TryGetValue("Size", out value) && ulong.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out size))
            {
                info.Size = size;
            }
            if (block.TryGetValue("CRC", out value) && uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out crc))
            {
                info.Crc = crc;
            }
            if (block.TryGetValue("Modified", out value) && DateTime.TryParseExact(value.Length > 19 ? value.Substring(0, 19) : value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out modified))
            {
                info.LastWriteTime = modified;
            }
            info.IsDirectory = (block.TryGetValue("Folder", out value) && value == "+")
                || (block.TryGetValue("Attributes", out value) && value.StartsWith("D", StringComparison.Ordinal));
            return info;
        }

        /// <summary>
        /// Extracts every entry with its folders below directory, raising Extracting.
        /// </summary>
        public void ExtractArchive(string directory)
        {
            directory = LocalPath(directory);
            Directory.CreateDirectory(directory);
            Run(new[] { "x", "-y", "-bsp1", "-sccUTF-8", "-o" + Path.GetFullPath(directory), m_Type, m_Archive }, null, OnExtracting);
        }

        /// <summary>
        /// Writes the data of the entry with the given index into stream.
        /// </summary>
        public void ExtractFile(int index, Stream stream)
        {
            List();
            if (index < 0 || index >= m_Files.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Run(new[] { "e", "-so", "-spd", "-bsp0", "-sccUTF-8", m_Type, m_Archive, m_Files[index].FileName }, null, null, stream);
        }

        /// <summary>
        /// Extracts on a worker thread; ExtractionFinished follows when it is done.
        /// </summary>
        public void BeginExtractArchive(string directory)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    ExtractArchive(directory);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                var handler = ExtractionFinished;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }

        private void OnExtracting(byte percent)
        {
            var handler = Extracting;
            if (handler != null)
            {
                handler(this, new ProgressEventArgs(percent));
            }
        }

        public void Dispose()
        {
            m_Files = null;
            m_Properties = null;
        }
    }
}
