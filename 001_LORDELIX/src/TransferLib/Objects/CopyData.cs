/*
 * Describes one copy job from a source path to a destination path, and round-trips it through XML
 * via BaseClass. Only the two paths are serialized. CheckIsDirectory works out the existence and
 * directory flags from the file system whenever the source is set through a constructor, the
 * setter or Deserialize. CountElements then walks the source and fills FilesToCopy with the file
 * paths it finds, relying on those flags, so they must be current before counting.
 */
namespace LORDELIX.TransferLib.Objects
{
    using System;
    using System.Xml.Serialization;
    using LORDELIX.IO;
    using System.Collections.Generic;

    [Serializable]
    public class CopyData : BaseClass
    {
        /// <summary>
        /// Объект копирования файлов
        /// </summary>
 
        #region -= Field =-

        private string _path_Source;
        private string _path_Destination;

        private bool _isDirectory;
        private bool _sourceExists;
        
        #endregion

        #region -= Constructor =-

        /// <summary>
        /// XmlSerializer uses this constructor; both flags stay false until Path_Source is
        /// assigned.
        /// </summary>
        public CopyData()
        {
            this._path_Source = string.Empty;
            this._path_Destination = string.Empty;
        }

        public CopyData(string path_Source, string path_Destination)
        {
            this._path_Source = path_Source;
            this._path_Destination = path_Destination;
           
            this.CheckIsDirectory();
        }


        /// <summary>
        /// Copies only the paths; the flags are probed again and FilesToCopy starts empty.
        /// </summary>
        public CopyData(CopyData copyData)
        {
            this._path_Source = copyData._path_Source;
            this._path_Destination = copyData._path_Destination;

            this.CheckIsDirectory();
        }

        #endregion

        #region -= Public Properties =-
        public string Path_Source
        {
            get
            {
                return this._path_Source;
            }
            set
            {
                this._path_Source = value;
                // Re-probes on every source change; the destination setter does no check.
                this.CheckIsDirectory();
            }
        }

        public string Path_Destination
        {
            get
            {
                return this._path_Destination;
            }
            set
            {
                this._path_Destination = value;
            }
        }
        [XmlIgnore]
        public bool IsDirectory
		{
			get
			{
                return this._isDirectory;
			}
		}

        [XmlIgnore]
        public bool SourceExists
        {
            get
            {
                return this._sourceExists;
            }
        }

        [XmlIgnore]
        public List<string> FilesToCopy
        {
            get { return this._filesToCopy; }
        }
#endregion

        #region -= Public Properties =-

        #endregion
        public CopyData Clone()
        {
            return new CopyData(this._path_Source, this._path_Destination);
        }

        public string Serialize()
		{
			return base.Serialize();
		}

        public static CopyData Deserialize(string xmlString)
		{
            CopyData result = (CopyData)new BaseClass().Deserialize(typeof(CopyData), xmlString);
            // The flags are not in the XML, so they are recomputed here against the local file
            // system.
            result.CheckIsDirectory();
            return result;
		}

        /// <summary>
        /// The directory test comes before the file test. An existing folder gives SourceExists
        /// true and IsDirectory true. An existing file gives true and false. A missing path sets
        /// SourceExists false and leaves IsDirectory at its earlier value.
        /// </summary>
        private void CheckIsDirectory()
        {
            if (string.IsNullOrEmpty(this._path_Source) == true)
        {
            this._isDirectory = false;
                this._sourceExists = false;
            return;
        }

            this._sourceExists = true;
            DirectoryInfo d = new DirectoryInfo(this._path_Source);
            FileInfo     f = new FileInfo(this._path_Source);

            if (d.Exists == true)
        {
            this._isDirectory = true;
            return;
        }

            if (f.Exists == true)
            {
                this._isDirectory = false;
                return;
            }

            this._sourceExists = false;
        }

        private List<string> _filesToCopy = new List<string>();

        /// <summary>
        /// Clears the list first, so repeated calls don't accumulate paths; the returned count
        /// equals the number of paths added.
        /// </summary>
        public int CountElements()
        {
            this._filesToCopy = new List<string>();
            return this.CountFiles(this._path_Source);
        }

        private int CountFiles(string path_Source)
        {
            // Both flags describe the root source, not path_Source, so during recursion every
            // subfolder takes the directory branch.
            if (this._sourceExists == false)
            {
                return 0;
            }

            if (this._isDirectory == false)
            {
                _filesToCopy.Add(path_Source);
                return 1;
            }
            else
            {
                string[] files = LORDELIX.IO.Directory.GetFiles(path_Source);

                foreach (string fileName in files)
                {
                    _filesToCopy.Add(fileName);
                }

                int count = files.Length;
                
                // Only files go into the list, never folders. For example, a folder with two files
                // and a subfolder of three gives 2 + 3 = 5, with the root's files listed first.
                string[] folders = LORDELIX.IO.Directory.GetDirectories(path_Source);
                foreach (string folder in folders)
                {
                    count += this.CountFiles(folder);
                }
                
                return count;
            }
        }
        /// <summary>
        /// Clears the paths and the file list; FilesToCopy returns null afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this._path_Destination = null;
            this._path_Source = null;
            this._filesToCopy = null;
        }

    }
    
}
