using System;
using System.Data;
using System.Windows.Forms;

namespace LORDELIX.Weltanix.Base.Objects
{
    /// <summary>
    /// Property kinds, with lookup by name or number and a name/value table for combo box binding.
    /// </summary>
    public struct PropertyType
    {
        /// <summary>
        /// Methode gibt den Propertytype des entsprechenden Namens zurück.
        /// </summary>
        /// <param name="typeName">der Name des Propertytyps</param>
        /// <returns>der Property Typ. Text falls nicht gefunden.</returns>
        public static Type GetType(string typeName)
        {
            // Unknown names fall back to Text, not Unknown.
            Type returnType = Type.Text;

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
        /// Methode gibt den Propertytype zurück welcher dem übergebenen Typ entspricht.
        /// </summary>
        /// <param name="type">der Typ des gesucht wird.</param>
        /// <returns>der geferundene Property Typ. Text falls nicht gefunden.</returns>
        public static Type GetType(int type)
        {
            Type returnType = Type.Text;

            foreach (var mtype in Enum.GetValues(typeof(Type)))
            {
                if ((int)mtype == type)
                {
                    // Casts the input integer. This is the same value as mtype, because they just
                    // compared equal.
                    returnType = (Type)type;
                    break;
                }
            }
            return returnType;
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
            DataTable tabelle = new DataTable("Types");
            tabelle.Columns.Add("name");
            tabelle.Columns.Add("value");

            foreach (var type in Enum.GetValues(typeof(Type)))
            {
                DataRow row = tabelle.NewRow();
                row["name"] = type.ToString();
                // The value column is an untyped (string) column, so the stored value is the enum
                // name, not the number.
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
            Type returnType = Type.Unknown;

            if (int.TryParse(checkValue.ToString(), out i_value))
            {
                // Numeric input such as "1" is read as the enum value. For example, "1" resolves
                // to Date. An unknown number or name resolves to Text, so CheckType(x, Text) is
                // true for unrecognised input.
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

        public enum Type
        {
            Unknown = -1,
            Text = 0,
            Date = 1,
            CheckBox = 2,
            DropDown = 3,
            Memo = 4,
        }
    }
}
