/*
 * Records files queued for transfer, each with its size and an optional server file name, and
 * finds them by name. Entries are shallow copies when looked up.
 */
using System.Collections.Generic;
using System.IO;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    public class TransferFileList : List<TransferFile>
    {
        /// <summary>
        /// The match is exact and case-sensitive, and the first match wins. The result is a
        /// memberwise copy, so setting its size leaves the listed entry unchanged. Null is returned
        /// when nothing matches.
        /// </summary>
        public TransferFile GetTransferFile(string name)
        {
            TransferFile file = null;
            foreach (TransferFile tf in this)
            {
                if (tf._Name == name)
                {
                    file = tf.Clone();
                    break;
                }
            }

            return file;
        }

        /// <summary>
        /// Copies the list only: both lists hold the same TransferFile objects.
        /// </summary>
        public TransferFileList Clone()
        {
            TransferFileList list = new TransferFileList();
            list.AddRange(this);
            return list;
        }
    }

    public class TransferFile
    {
        long _size;
        string _name;
        string _serverFileName;

        public TransferFile(string filename)
        {
            // The name is set before FileInfo is read, so a missing or unreadable file still keeps
            // its name, with size left at 0.
            try
            {
                _name = filename;
                FileInfo fileinfo = new FileInfo(filename);
                _size = fileinfo.Length;
            }
            catch { }
        }

        public TransferFile(string filename, string serverFileName)
        {
            try
            {
                _name = filename;
                _serverFileName = serverFileName;
                FileInfo fileinfo = new FileInfo(filename);
                _size = fileinfo.Length;
            }
            catch { }
        }

        public long _Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string _Name
        {
            get { return _name; }
        }

        public string _ServerFileName
        { get { return _serverFileName; } }

        public TransferFile Clone()
        {
            return (TransferFile)this.MemberwiseClone();
        }
    }
}
