/*
 * Describes an extra customer file by id, file name and description for XML transfer through
 * BaseClass, and AdditionalFile_KVP pairs such a file with an integer key.
 */
using System;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.CustomerFiles
{
    [Serializable()]
    public class AdditionalFile : BaseClass
    {
        private int _id = 0;
        private string _filename;
        private string _descr;

        #region "ctors"
        public AdditionalFile() { }
        #endregion

        #region "properties"
        /// <summary>
        /// Exposed as FileId although the field is _id; a new file has id 0.
        /// </summary>
        public int FileId
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        public string Description
        {
            get { return _descr; }
            set { _descr = value; }
        }
        #endregion
    }

    [Serializable()]
    public class AdditionalFile_KVP
    {
        public int Key = 0;
        public AdditionalFile Value;

        public AdditionalFile_KVP() {}
        public AdditionalFile_KVP(int key, AdditionalFile value)
        {
            this.Key = key;
            this.Value = value;
        }

        /// <summary>
        /// Sets Key just as writing the public field would; the parameter shares the field's name,
        /// hence this.Key.
        /// </summary>
        public void SetKey(int Key)
        {
            this.Key = Key;
        }
    }
}
