/*
 * Maps the two dependency kinds between their enum members, their names and their integer codes,
 * and presents them as a two-column table for Windows Forms binding. Lookups by name or by number,
 * and the type check built on them, fall back to Property when nothing matches. The combo box
 * helper works only because the display and value member properties return the same column names
 * that GetTypeTable creates.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace LORDELIX.Weltanix.Base.Objects
{
    public struct DependencyTypes
    {
        [Serializable]
        public enum DependencyType : int
        {
            Property = 1,
            Value = 2
        }

        /// <summary>
        /// Compares typeName case-sensitively with each member's name. A null, empty or unknown
        /// name falls through to Property, so "Value" gives Value but "value" gives Property.
        /// </summary>
        public static DependencyType GetType(string typeName)
        {
            DependencyType result = DependencyType.Property;
            foreach (DependencyType type in Enum.GetValues(typeof(DependencyType)))
            {
                if (type.ToString() == typeName)
                {
                    result = type;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same fallback for numeric codes: 2 gives Value, while 0 or 5 give Property.
        /// </summary>
        public static DependencyType GetType(int type)
        {
            DependencyType result = DependencyType.Property;
            foreach (DependencyType tp in Enum.GetValues(typeof(DependencyType)))
            {
                if ((int)tp == type)
                {
                    result = tp;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// This name and the one from GetName_ValueMember must equal the column names added in
        /// GetTypeTable, or the combo box binding cannot find the columns.
        /// </summary>
        public static string GetName_DisplayMember
        {
            get { return "name"; }
        }

        public static string GetName_ValueMember
        {
            get { return "value"; }
        }

        /// <summary>
        /// Returnes all DependencyTypes as Table
        /// </summary>
        /// <returns></returns>
        public static DataTable GetTypeTable()
        {
            DataTable retVal = new DataTable("Types");
            retVal.Columns.Add("name");
            retVal.Columns.Add("value");
            DataRow dr;
            foreach (DependencyType tp in Enum.GetValues(typeof(DependencyType)))
            {
                dr = retVal.NewRow();
                dr["name"] = tp.ToString();
                dr["value"] = tp;
                retVal.Rows.Add(dr);
            }
            return retVal;
        }

        /// <summary>
        /// bind values
        /// </summary>
        /// <param name="comboBox"></param>
        public static void BindTypesTo_ComboBox(ComboBox comboBox)
        {
            // Each call builds a new table, so two bound combo boxes never share one data source.
            comboBox.DataSource = GetTypeTable();
            comboBox.DisplayMember = GetName_DisplayMember;
            comboBox.ValueMember = GetName_ValueMember;
        }

        /// <summary>
        /// checks an object against specified types value and returns true or false
        /// </summary>
        /// <param name="checkValue"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool CheckType(object checkValue, DependencyType type)
        {
            if (checkValue == null)
            {
                return false;
            }
            int intVal;
            DependencyType valType = DependencyType.Property;
            // Text that parses as an integer is looked up by code, and anything else by name.
            // Since both lookups fall back to Property, "1", "Property" and an unrecognised "abc"
            // all count as Property, while only "2" or "Value" count as Value.
            if (Int32.TryParse(checkValue.ToString(), out intVal))
            {
                valType = GetType(intVal);
            }
            else
            {
                valType = GetType(checkValue.ToString());
            }

            if(valType == type)
            {
                return true;
            }
            return false;
        }
    }
}
