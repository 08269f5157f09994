/*
 * Holds one customer-to-file record with ids and two flags, Active (true by default) and Once
 * (false by default), each also readable and writable as an int.
 */
using System;

namespace LORDELIX.Opus.Transferro.CustomerFiles
{
    [System.Serializable()]
    public class CustomerFile : BaseClass
    {
        private int _id;
        private int _customerId;
        private int _fileId;
        private bool _once;
        private bool _active = true;

        public CustomerFile() { }

        public int Id { get { return _id; } set { _id = value; } }
        public int CustomerId { get { return _customerId; } set { _customerId = value; } }
        public int FileId { get { return _fileId; } set { _fileId = value; } }
        public bool Active { get { return _active; } set { _active = value; } }
        /// <summary>
        /// Reads as 1 or 0. Any written value above zero sets true and zero or below sets false,
        /// e.g. 5 gives true and -1 gives false; Once_INT follows the same rule.
        /// </summary>
        public int Active_INT
        {
            get { if (_active) return 1; else return 0; }
            set { if (value <= 0) _active = false; else _active = true; }
        }
        public bool Once { get { return _once; } set { _once = value; } }
        public int Once_INT
        {
            get { if (_once) return 1; else return 0; }
            set { if (value <= 0) _once = false; else _once = true; }
        }

    }
}
