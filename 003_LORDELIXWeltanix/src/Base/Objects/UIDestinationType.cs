using System;
using System.Data;
using System.Windows.Forms;

namespace LORDELIX.Weltanix.Base.Objects
{
    /// <summary>
    /// Target UI locations, with lookup and combo box binding shaped like PropertyType.
    /// </summary>
    public struct UIDestinationType
    {
        /// <summary>
        /// Methode gibt den Propertytype des entsprechenden Namens zurück.
        /// </summary>
        /// <param name="typeName">der Name des Propertytyps</param>
        /// <returns>der Property UIType. All falls nicht gefunden.</returns>
        public static UIType GetType(string typeName)
        {
            // Unknown names fall back to All.
            UIType returnType = UIType.All;

            foreach (var type in Enum.GetValues(typeof(UIType)))
            {
                if (type.ToString() == typeName)
                {
                    returnType = (UIType)type;
                    break;
                }
            }
            return returnType;
        }

        /// <summary>
        /// Methode gibt den Propertytype zurück welcher dem übergebenen Typ entspricht.
        /// </summary>
        /// <param name="type">der Typ des gesucht wird.</param>
        /// <returns>der geferundene Property UIType. All falls nicht gefunden.</returns>
        public static UIType GetType(int type)
        {
            UIType returnType = UIType.All;

            foreach (var mtype in Enum.GetValues(typeof(UIType)))
            {
                if ((int)mtype == type)
                {
                    returnType = (UIType)type;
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
            // The value column is a string column, so the value stored per row is the enum name.
            DataTable tabelle = new DataTable("UITypes");
            tabelle.Columns.Add("name");
            tabelle.Columns.Add("value");

            foreach (var type in Enum.GetValues(typeof(UIType)))
            {
                DataRow row = tabelle.NewRow();
                row["name"] = type.ToString();
                row["value"] = (UIType)type;

                tabelle.Rows.Add(row);
            }

            return tabelle;
        }

        /// <summary>
        /// Bindet der Kombobox eine DataTable mit den verfügbaren Datentypen.
        /// Die Combobox zeigt NICHT die Eigenschaften aus der Enum UIType an, sondern die serialisierten Werte.
        /// </summary>
        /// <param name="comboBox">die zu bindende Combobox.</param>
        public static void BindTypesTo_ComboBox(ComboBox comboBox)
        {
            comboBox.DataSource = GetTypeTable();
            // Uses PropertyType's member names. They are the same strings, "name" and "value", as
            // this type's own.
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
        public static bool CheckType(object checkValue, UIType type)
        {
            if (checkValue == null)
            {
                return false;
            }

            int i_value = 0;
            UIType returnType = UIType.All;

            if (int.TryParse(checkValue.ToString(), out i_value))
            {
                // Unknown numbers and names resolve to All, so CheckType(x, All) is true for
                // unrecognised input. For example, CheckType("7", All) returns true.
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

        public enum UIType
        {
            All = 0,
            Folder = 1,
            File = 2
        }
    }
}
