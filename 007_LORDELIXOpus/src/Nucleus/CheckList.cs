using System;
using System.Collections.Generic;
using System.Data;

namespace LORDELIX.Opus.Nucleus
{
    /// <summary>
    /// Check data of a request: per table the joins and the column values the client read, so the
    /// server can tell whether the row changed in the meantime. Keyed by table name.
    /// </summary>
    public sealed class CheckList : Dictionary<string, CheckTableData>
    {
        public void Add(CheckTableData table)
        {
            Add(table._TableName, table);
        }
    }

    /// <summary>
    /// One table of a CheckList: its joins by index and its columns by name.
    /// </summary>
    public sealed class CheckTableData
    {
        public string _TableName;
        public Dictionary<int, JoinData> _JoinList = new Dictionary<int, JoinData>();
        public Dictionary<string, ColunmData> _Columns = new Dictionary<string, ColunmData>();

        /// <summary>
        /// Exact, case-sensitive member name; anything else gives _None.
        /// </summary>
        public JoinData.JoinType GetJoinType(string type)
        {
            foreach (JoinData.JoinType t in Enum.GetValues(typeof(JoinData.JoinType)))
            {
                if (t.ToString() == type)
                    return t;
            }
            return JoinData.JoinType._None;
        }

        /// <summary>
        /// Exact DbType member name, as AddCheckListToXML writes it; anything else gives Object.
        /// </summary>
        public DbType GetDbType(string type)
        {
            foreach (DbType t in Enum.GetValues(typeof(DbType)))
            {
                if (t.ToString() == type)
                    return t;
            }
            return DbType.Object;
        }

        public CheckTableData Clone()
        {
            CheckTableData c = new CheckTableData();
            c._TableName = _TableName;
            foreach (KeyValuePair<int, JoinData> j in _JoinList)
                c._JoinList.Add(j.Key, j.Value.Clone());
            foreach (KeyValuePair<string, ColunmData> col in _Columns)
                c._Columns.Add(col.Key, col.Value.Clone());
            return c;
        }
    }

    /// <summary>
    /// A join from _JoinTable._JoinColumn to _DestinationTable._DestinationColumn.
    /// </summary>
    public sealed class JoinData
    {
        public enum JoinType { _None = 0, Inner = 1, Left = 2, Right = 3, Full = 4 }

        public int _Index;
        public string _JoinTable;
        public string _DestinationTable;
        public JoinType _Type;
        public string _DestinationColumn;
        public string _JoinColumn;

        public JoinData Clone()
        {
            return (JoinData)MemberwiseClone();
        }
    }

    /// <summary>
    /// A column value as read; DBNull stands for a database null.
    /// </summary>
    public sealed class ColunmData
    {
        public string _Name;
        public object _Value;
        public DbType _DataType;
        public string _Table;

        public ColunmData Clone()
        {
            return (ColunmData)MemberwiseClone();
        }
    }
}
