/*
 * Holds the state of one dialog setting: a string value, a data type and a display name, each
 * readable and writable through a property. Each constructor sets some of these, and anything not
 * passed keeps its field default. DialogSettings builds these objects in its settings table, and
 * its Get method checks DataType to turn an empty Boolean value into "1".
 */
using System;

namespace LORDELIX.Opus.Minor.Pattern
{
    /// <summary>
    /// DialogSetting class.
    /// </summary>
    public class DialogSetting
    {
        #region Instance fields.
        /// <summary>
        /// Null until assigned; DialogSettings.Read stores null here for keys the dialog defines
        /// but the user has not saved.
        /// </summary>
        private string _value = null;
        /// <summary>
        /// String unless a constructor or the DataType property sets another member, so settings
        /// made from defaults or by Set count as strings.
        /// </summary>
        private DialogSettings.ColumnDataTypes _dataType = DialogSettings.ColumnDataTypes.String;
        /// <summary>
        /// Empty by default; DialogSettings.Get_VisibleName treats empty as unset and falls back to
        /// the key.
        /// </summary>
        private string _visibleName = string.Empty;
        #endregion
        #region Constructors.
        /// <summary>
        /// DialogSetting constructor.
        /// </summary>
        public DialogSetting()
        {
        }
        /// <summary>
        /// DialogSetting constructor.
        /// </summary>
        /// <param name="value"></param>
        public DialogSetting(String value)
        {
            this._value = value;
        }
        /// <summary>
        /// DialogSetting constructor.
        /// </summary>
        /// <param name="visbileName"></param>
        /// <param name="value"></param>
        public DialogSetting(String visbileName, String value)
        {
            // The argument order here is visible name first, then value, while the two-argument
            // overload with a data type takes the value first.
            this._value = value;
            this._visibleName = visbileName;
        }
        /// <summary>
        /// DialogSetting constructor.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dataType"></param>
        public DialogSetting(String value, DialogSettings.ColumnDataTypes dataType)
        {
            this._value = value;
            this._dataType = dataType;
        }
        /// <summary>
        /// DialogSetting constructor.
        /// </summary>
        /// <param name="visibleName"></param>
        /// <param name="value"></param>
        /// <param name="dataType"></param>
        public DialogSetting(String visibleName, String value, DialogSettings.ColumnDataTypes dataType)
        {
            this._value = value;
            this._visibleName = visibleName;
            this._dataType = dataType;
        }
        #endregion
        #region Properties.
        /// <summary>
        /// Value property.
        /// </summary>
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }
        /// <summary>
        /// VisibleName property.
        /// </summary>
       public string VisibleName
        {
            get
            {
                return this._visibleName;
            }
            set
            {
                this._visibleName = value;
            }
        }
        /// <summary>
        /// DataType property.
        /// </summary>
        public DialogSettings.ColumnDataTypes DataType
        {
            get
            {
                return this._dataType;
            }
            set
            {
                this._dataType = value;
            }
        }
        #endregion
    }
}
