using System.Xml.Serialization;
using System.Windows.Forms;
using System;
using System.Data;

namespace LORDELIX.Weltanix.Base.Objects
{
    /// <summary>
    /// Value kinds checked by PropertyDataType, with mapping to the matching .NET type and combo
    /// box binding.
    /// </summary>
    public struct DataTypes
    {
        /// <summary>
        /// Serialised under the XML type name "DataType".
        /// </summary>
        [XmlType("DataType")]
        public enum Type
        {
            String = 0,
            Long = 1,
            Double = 2,
            EMail = 3,
            Date = 4
        }

        /// <summary>
        /// Methode gibt den DatenTyp des entsprechenden Namens zurück.
        /// </summary>
        /// <param name="typeName">der Name des DatenTyps</param>
        /// <returns>der DatenTyp. String falls nicht gefunden.</returns>
        public static Type GetType(string typeName)
        {
            // Unknown names fall back to String.
            Type returnType = Type.String;

            foreach (var type in Enum.GetValues(typeof(Type)))
            {
                if (type.ToString() == typeName)
                {
                    returnType = (Type)type;
                    break;
                }
            }
            return returnType;
        }

        /// <summary>
        /// Methode gibt den DatenTyp zurück welcher dem übergebenen Typ entspricht.
        /// </summary>
        /// <param name="type">der Typ des gesucht wird.</param>
        /// <returns>der geferundene DatenTyp. String falls nicht gefunden.</returns>
        public static Type GetType(int type)
        {
            // Unknown numbers fall back to String. For example, GetType(9) returns String.
            Type returnType = Type.String;

            foreach (var mtype in Enum.GetValues(typeof(Type)))
            {
                if ((int)mtype == type)
                {
                    returnType = (Type)type;
                    break;
                }
            }
            return returnType;
        }

        /// <summary>
        /// Wandelt den DataType in den dazugehörigen .NET Datentype um.
        /// </summary>
        /// <returns>
        /// Der gewandelte DateType.
        /// </returns>
        /// <param name="dataType">Der zu wandelnde DataType, der zum gewünschten dotNET Datatype passt.</param>
        public static System.Type GetType(Type dataType)
        {
            System.Type type = typeof(string);

            switch (dataType)
            {
                case Type.String:
                    type = typeof(string);
                    break;

                case Type.Long:
                    type = typeof(long);
                    break;

                case Type.Double:
                    type = typeof(Double);
                    break;

                case Type.EMail:
                    // An e-mail address is held as a plain string. Only PropertyDataType validates
                    // its format.
                    type = typeof(string);
                    break;

                case Type.Date:
                    type = typeof(DateTime);
                    break;

                default:
                    type = typeof(string);
                    break;
            }

            return type;
        }

        public static string GetName_DisplayMember
        {
            get
            {
                return "name";
            }
        }

        public static string GetName_ValueMember
        {
            get
            {
                return "value";
            }
        }

        /// <summary>
        /// Gibt eine DataTable mit den Datentypen zurück.
        /// Es sind zwei Column enthalten. Name = der serialisierte Name. Value = der Wert des Typs
        /// </summary>
        /// <returns>DataTable mit den Datentypen. Name = der serialisierte Name. Value = der Wert des Typs.</returns>
        public static DataTable GetTypeTable()
        {
            // This table has the same name, "Types", as PropertyType's table.
            DataTable tabelle = new DataTable("Types");
            tabelle.Columns.Add("name");
            tabelle.Columns.Add("value");

            foreach (var type in Enum.GetValues(typeof(Type)))
            {
                DataRow row = tabelle.NewRow();
                row["name"] = type.ToString();
                // Stored in a string column, so rows hold enum names such as "Long" rather than
                // numbers.
                row["value"] = (Type)type;

                tabelle.Rows.Add(row);
            }

            return tabelle;
        }

        /// <summary>
        /// Bindet der Kombobox eine DataTable mit den verfügbaren Datentypen.
        /// Die Combobox zeigt NICHT die Eigenschaften aus der Enum Type an, sondern die serialisierten Werte.
        /// </summary>
        /// <param name="comboBox">die zu bindende Combobox.</param>
        public static void BindTypesTo_ComboBox(ComboBox comboBox)
        {
            comboBox.DataSource = GetTypeTable();
            comboBox.DisplayMember = PropertyType.GetName_DisplayMember;
            comboBox.ValueMember = PropertyType.GetName_ValueMember;
        }

        /// <summary>
        /// Methode prüft ob der tatsächliche Wert mit dem übergebenem übereinstimmt.
        /// Die Methode kann sowohl die Serialisierten Werte, als auch die Werte innerhalb der Enum vergleichen.
        /// Die Code in den Werten, respektive der Serialisierte Wert, wird ignoriert. z.b. Text = "Text";
        /// </summary>
        /// <param name="checkValue">Der zu prüfende Wert. Nach bestätigung wird implizit der All Wert zurückgegeben.</param>
        /// <param name="type">zu prüfender Typ.</param>
        /// <returns>true wenn der übergebene Wert mit dem tatsächlichen Typ übereinstimmt.</returns>
        public static bool CheckType(object checkValue, Type type)
        {
            if (checkValue == null)
            {
                return false;
            }

            int i_value = 0;
            Type returnType = Type.String;

            // Numbers and names are both accepted, and unrecognised input resolves to String. So
            // CheckType("abc", String) returns true.
            if (int.TryParse(checkValue.ToString(), out i_value))
            {
                returnType = GetType(i_value);
            }
            else
            {
                returnType = GetType(checkValue.ToString());
            }

            if (returnType == type)
            {
                return true;
            }

            return false;
        }
    }
}
