/*
 * Describes a path to delete and round-trips it through XML via BaseClass, with Path and a
 * DoesNotExist flag in the serialized form. Unlike CopyData, nothing touches the file system on
 * construction; ExistsPath checks the path live each time it is called.
 */
namespace LORDELIX.TransferLib.Objects
{
    using System;
    using System.Xml.Serialization;
    using LORDELIX.IO;

    [Serializable]
    public class DelFile : BaseClass
    {
        /// <summary>
        /// Объект удаления файла
        /// </summary>
        #region -= Field =-

        private string _sPath;
        /// <summary>
        /// Changed only through its setter; each constructor starts it at false.
        /// </summary>
        private bool _bDoesNotExist;

        #endregion
        #region -= Constructor =-

        public DelFile()
        {
            this._sPath = string.Empty;
            this._bDoesNotExist = false;
        }

        public DelFile(string sPath)
        {
            this._sPath = sPath;
            this._bDoesNotExist = false;
        }

        /// <summary>
        /// Copies the path only; DoesNotExist is not carried over.
        /// </summary>
        public DelFile(DelFile DelData)
        {
            this._sPath = DelData._sPath;
            this._bDoesNotExist = false;
        }
        #endregion


        #region -= Public Properties =-
        public string Path
        {
            get
            {
                return this._sPath;
            }
            set
            {
                this._sPath = value;
            }
        }
        public bool DoesNotExist
        {
            get
            {
                return this._bDoesNotExist;
            }
            set
            {
                this._bDoesNotExist = value;
            }
        }
        #endregion

        #region -= Public Properties =-


        #endregion
        /// <summary>
        /// Like the copy constructor, the clone has DoesNotExist reset to false.
        /// </summary>
        public DelFile Clone()
        {
            return new DelFile(this._sPath);
        }
        /// <summary>
        /// DoesNotExist has no XmlIgnore, so it is written alongside Path.
        /// </summary>
        public string Serialize()
        {
            return base.Serialize();
        }

        /// <summary>
        /// Parses the XML as a DelFile.
        /// </summary>
        public static DelFile Deserialize(string xmlString)
        {
            // The flag is restored from the XML here, not recomputed.
            DelFile result = (DelFile)new BaseClass().Deserialize(typeof(DelFile), xmlString);
            return result;
        }

        public override void Dispose()
        {
            base.Dispose();
            // With the path null, ExistsPath returns false.
            this._sPath = null;
        }

        /// <summary>
        /// Returns false for a null or empty path. Otherwise it checks the path through
        /// LORDELIX.IO.Directory.Exists and System.IO.File.Exists.
        /// </summary>
        public bool ExistsPath()
        {
            if (string.IsNullOrEmpty(this._sPath) == true)
            {
                return false;
            }

            // The || stops after the directory check when that check succeeds.
            return LORDELIX.IO.Directory.Exists(this._sPath) || System.IO.File.Exists(this._sPath);
        }
    }
}
