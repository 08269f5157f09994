/*
 * Holds one filter condition as a column name and a value string, both of which may be null.
 * LoadFilterValue_List stores these by key and also looks them up by ColumnName.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class LoadFilterValue : BaseClass {
        public LoadFilterValue() {

        }

        /// <summary>
        /// Takes the name first and the value second, the order that
        /// LoadFilterValue_List.SetValue(string, string) uses.
        /// </summary>
        public LoadFilterValue(string columnName, string columnValue) {
            this._columnValue = columnValue;
            this._columnName = columnName;
        }

        string _columnValue;
        /// <summary>
        /// Wert
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string ColumnValue {
            get { return _columnValue; }
            set { _columnValue = value; }
        }


        string _columnName;
        /// <summary>
        /// Name des Eigenschaft
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string ColumnName {
            get { return _columnName; }
            set { _columnName = value; }
        }
    }
}
