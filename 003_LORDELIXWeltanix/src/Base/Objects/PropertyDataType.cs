/*
 * Holds the validation rule for a value: a data type from DataTypes.Type, optional min and max
 * bounds stored as strings, and whether null is allowed. Check picks a per-type test that parses
 * the value and compares it with the bounds; parse or conversion failures inside these tests give
 * false instead of throwing. Bounds are inclusive, and date bounds accept "act" for today. The
 * copy constructor copies all four fields; Equals compares the bounds and AllowNull.
 */
using LORDELIX.Extensions;
using System;
using System.Text.RegularExpressions;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class PropertyDataType : BaseClass
    {
        private DataTypes.Type _dataType;
        private string _minValue;
        private string _maxValue;
        /// <summary>
        /// Null values pass unless AllowNull is set to false.
        /// </summary>
        private bool _allowNull = true;

        public PropertyDataType()
        {
        }

        public PropertyDataType(PropertyDataType pDataType)
        {
            _dataType = pDataType._dataType;
            _allowNull = pDataType._allowNull;
            _minValue = pDataType._minValue;
            _maxValue = pDataType._maxValue;
        }

        public DataTypes.Type DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                _dataType = value;
            }
        }

        public string MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        public string MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }

        public bool AllowNull
        {
            get
            {
                return _allowNull;
            }
            set
            {
                _allowNull = value;
            }
        }

        public bool Check(object value)
        {
            // Checks against the stored data type; the overload below accepts any type but uses
            // this object's bounds and AllowNull.
            return Check(value, _dataType);
        }

        /// <summary>
        /// Methode prüft das übergebene object auf den übergebenen Datentyp.
        /// </summary>
        /// <param name="value">der zu prüfende Wert</param>
        /// <param name="dataType">der Datentyp der gepüft wird.</param>
        /// <returns></returns>
        public bool Check(object value, DataTypes.Type dataType)
        {
            // Null is decided before the switch, so with AllowNull a null passes for every type.
            if (value == null && !_allowNull)
            {
                return false;
            }
            if (value == null && _allowNull)
            {
                return true;
            }

            switch (dataType)
            {
                case DataTypes.Type.String:
                    // Any non-null value passes for String; bounds are not used.
                    return true;
                case DataTypes.Type.Long:
                    // With AllowNull an empty text counts as valid for numbers; without it ""
                    // fails the parse below.
                    if (_allowNull && string.IsNullOrEmpty(value.SafelyToString()))
                    {
                        return true;
                    }

                    return Check_Long(value);
                case DataTypes.Type.Double:
                    if (_allowNull && string.IsNullOrEmpty(value.SafelyToString()))
                    {
                        return true;
                    }

                    return Check_Double(value);
                case DataTypes.Type.EMail:
                    // For EMail and Date an empty text is not exempt, even with AllowNull.
                    return Check_Mail(value);
                case DataTypes.Type.Date:
                    return Check_Date(value);
                default:
                    // Values outside the named enum members always pass.
                    return true;
            }
        }

        #region Check Methodes

        private bool Check_Long(object value)
        {
            long l_value = 0;
            long l_minValue = 0;
            long l_maxValue = 0;

            try
            {
                // Integers only: "12" passes, while "12.5" fails here.
                if (!long.TryParse(value.ToString(), out l_value))
                {
                    return false;
                }

                if (_minValue != null)
                {
                    // Bounds are inclusive: with min "1" and max "10", 10 passes and 11 fails. A
                    // bound that is not an integer throws, and the catch makes every value fail.
                    l_minValue = Convert.ToInt64(_minValue);
                    if (l_value.CompareTo(l_minValue) < 0)
                    {
                        return false;
                    }
                }

                if (_maxValue != null)
                {
                    l_maxValue = Convert.ToInt64(_maxValue);
                    if (l_value.CompareTo(l_maxValue) > 0)
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool Check_Double(object value)
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            double d_value = 0;
            double d_minValue = 0;
            double d_maxValue = 0;

            try
            {
                // The value is parsed in the current culture as it is; only the bounds get the
                // separator replacement below.
                if (!double.TryParse(value.ToString(), out d_value))
                {
                    return false;
                }

                if (_minValue != null)
                {
                    // Bounds may be written with "." as decimal point: under a culture with comma
                    // separator "2.5" becomes "2,5" and reads as 2.5; under a dot culture it stays
                    // unchanged.
                    d_minValue = Convert.ToDouble(_minValue.ToString().Replace(".", ci.NumberFormat.NumberDecimalSeparator), ci);
                    if (d_value.CompareTo(d_minValue) < 0)
                    {
                        return false;
                    }
                }

                if (_maxValue != null)
                {
                    d_maxValue = Convert.ToDouble(_maxValue.ToString().Replace(".", ci.NumberFormat.NumberDecimalSeparator), ci);
                    if (d_value.CompareTo(d_maxValue) > 0)
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool Check_Mail(object value)
        {
            string mailString = value.ToString();
            return Regex.IsMatch(mailString, @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
        }

        private bool Check_Date(object value)
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;

            object date;
            DateTime dateValue_c = new DateTime();
            DateTime dateValue_min = new DateTime();
            DateTime dateValue_max = new DateTime();

            try
            {
                // Strings are first converted with DateTime_FromString; other objects, such as a
                // DateTime, are used directly. Either way the result is turned to text and parsed
                // again with DateTime.TryParse.
                if (value.GetType() == typeof(string))
                {
                    date = value.DateTime_FromString();
                }
                else
                {
                    date = value;
                }

                if (!DateTime.TryParse(date.ToString(), out dateValue_c))
                {
                    return false;
                }

                if (_minValue != null)
                {
                    // "act" in any case means today at midnight: as min, any time today passes and
                    // yesterday fails; as max, a value later than midnight today fails.
                    if (string.Compare(_minValue.ToString(), "act", true) == 0)
                    {
                        DateTime now = DateTime.Now;
                        dateValue_min = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    }
                    else
                    {
                        // Other bounds are converted in the current culture; a bound that does not
                        // convert makes the check fail through the catch.
                        dateValue_min = Convert.ToDateTime(_minValue, ci);
                    }

                    if (dateValue_c.CompareTo(dateValue_min) < 0)
                    {
                        return false;
                    }
                }

                if (_maxValue != null)
                {
                    if (string.Compare(_maxValue.ToString(), "act", true) == 0)
                    {
                        DateTime now = DateTime.Now;
                        dateValue_max = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    }
                    else
                    {
                        dateValue_max = Convert.ToDateTime(_maxValue, ci);
                    }
                    if (dateValue_c.CompareTo(dateValue_max) > 0)
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion


        public override bool Equals(object obj)
        {
            if (obj == null
                || this.GetType() != obj.GetType())
            {
                return false;
            }

            PropertyDataType completed = obj as PropertyDataType;

            // && binds before ||, so this reads as both null or equal; the data type itself is not
            // compared.
            bool isEqually = _minValue == null && completed._minValue == null || _minValue != null && _minValue.Equals(completed._minValue);
            isEqually &= (_maxValue == null && completed._maxValue == null) || (_maxValue != null && _maxValue.Equals(completed._maxValue));
            isEqually &= _allowNull.Equals(completed._allowNull);

            return isEqually;
        }

        public override int GetHashCode()
        {
            int primeNumber1 = 37;
            int primeNumber2 = 47;
            int hashCode = _dataType.GetHashCode();
            hashCode = _minValue != null ? _minValue.GetHashCode() : 0;
            hashCode += _maxValue != null ? _maxValue.GetHashCode() : 0;
            hashCode += _allowNull.GetHashCode();
            // 37 * 47 adds a fixed 1739 to the field hashes.
            return primeNumber1 * primeNumber2 + hashCode;
        }
    }
}
