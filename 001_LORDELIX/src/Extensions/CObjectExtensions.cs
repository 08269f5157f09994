using System;
using System.Security;

namespace LORDELIX.Extensions
{
    public static class CObjectExtensions
    {
        /// <summary>
        /// Convert Object to DateTime with format: yyyyMMddHHmm
        /// </summary>
        /// <param name="dateString"></param>
        /// <returns></returns>
        public static DateTime DateTime_FromString(this object dateString)
        {
            // Key is String, Data is DateTime
            // For some reason it's an Object here Date -> Object
            if (dateString != null)
            {
                // Non-null values are parsed from their ToString form. A null object instead gets
                // DateTime.Now with its seconds, while parsed results always have 0 seconds.
                return CStringExtensions.DateTime_FromString(dateString.ToString());
            }

            //We are retrieving only dates, so use the time component based on the current date / time
            return DateTime.Now;
        }

        /// <summary>
        /// Convert Object to DateTime with format: yyyyMMddHHmm
        /// </summary>
        /// <param name="dateString"></param>
        /// <returns></returns>
        public static DateTime DateTime_FromString(this object dateString, out bool isErrorDate)
        {
            isErrorDate = false;

            // Key is String, Data is DateTime
            // For some reason it's an Object here Date -> Object
            if (dateString != null)
            {
                return CStringExtensions.DateTime_FromString(dateString.ToString(), out isErrorDate);
            }

            // A null object goes through the string overload too, which sets isErrorDate and
            // returns the current time with seconds set to 0.
            return CStringExtensions.DateTime_FromString(String.Empty, out isErrorDate);
        }

        public static int EnumToInt(this object enumValue, Type t)
        {
            if (!t.IsEnum)
                throw new ArgumentException("Not an enum");

            // Only t is checked, not the type of enumValue. Convert.ToInt32 throws
            // OverflowException for underlying values outside the int range.
            return Convert.ToInt32(enumValue);
        }


        /// <summary>
        /// Do not use for streams or binary data. Overrides ToString, isNull + ?? string.Empty, in one call. 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SafelyToString(this object value)
        {
            // DBNull is mapped to an empty string, just like null.
            if (value == null || value == DBNull.Value)
                return String.Empty;

            string result = value.ToString();
            return result;
        }


        /// <summary>
        /// Variant to specific type
        /// https://stackoverflow.com/questions/818704/how-to-convert-securestring-to-system-string
        /// </summary>
        public static string SafelyToString(this SecureString value)
        {
            // ptr starts at zero, so the finally block has a defined pointer even if the
            // conversion throws.
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(value);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                // This zeroes and frees the unmanaged copy. The returned managed string is an
                // ordinary string and is not cleared.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }


        /// <summary>
        /// https://stackoverflow.com/questions/16689211/c-sharp-is-dbnull-alternative
        /// https://referencesource.microsoft.com/#mscorlib/system/dbnull.cs,83
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsDbNull(this object obj)
        {
            // Reference check against the DBNull singleton. A null object returns false.
            return obj == DBNull.Value;
        }
    }
}
