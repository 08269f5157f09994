/*
 * Small extension helpers for string arrays, string lists, the bool-valued visibility
 * dictionaries, streams and enumerables. The array helpers return a default instead of throwing
 * when the position is past the end: an empty string, or the value the caller passes.
 * MergeDictionaries builds a fresh dictionary by feeding both inputs through AddRowVisibility, so
 * the merge follows that method's rule, in which true outranks false.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Contexts;
using LORDELIX.Logging;
using System.Collections.Generic;
using System.IO;

namespace LORDELIX.Extensions
{
    public static class CExtensionMethods
    {
        /// <summary>
        /// Returns the final element, or String.Empty for an empty array.
        /// </summary>
        public static string Last(this String[] str)
        {
            if (str.Length > 0)
                return str[str.Length - 1];
            else
                return String.Empty;
        }


        public static string First(this String[] str)
        {
            if (str != null && str.Length > 0)
                return str[0];
            else
                return String.Empty;
        }

        /// <summary>
        /// Every item gets a trailing comma, and then only the last comma is cut off. Example:
        /// ["a","b"] builds "a,b," and returns "a,b". An empty list never gains a comma and returns
        /// "".
        /// </summary>
        public static string ToCSVString(this List<string> thisList)
        {
            var sbCSVRow = string.Empty;

            foreach (string value in thisList)
            {
                sbCSVRow = sbCSVRow + value + ',';
            }

            if (sbCSVRow.Contains(","))
                sbCSVRow = sbCSVRow.Remove(sbCSVRow.LastIndexOf(','));

            return sbCSVRow;
        }

        /// <summary>
        /// Enum.Parse accepts the number's decimal text, so the result carries that numeric value
        /// even when the enum defines no member for it. A type that is not an enum throws
        /// ArgumentException before parsing.
        /// </summary>
        public static object IntToEnum(this int intValue, System.Type t)
        {
            if (!t.IsEnum)
                throw new ArgumentException("Not an enum");

            string tmp = intValue.ToString();

            object enumValue = Enum.Parse(t, tmp);
            return enumValue;
        }


        /// <summary>
        /// Only positions past the end fall back to defaultValue; an entry within range is
        /// converted by ConvertToBool.
        /// </summary>
        public static bool GetBoolAtPositionOrDefault(this string[] str, int position, bool defaultValue)
        {
            if (str.Length > position)
                return str[position].ConvertToBool();
            else
                return defaultValue;
        }

        public static Dictionary<string, bool> MergeDictionaries(this Dictionary<string, bool> first, Dictionary<string, bool> second)
        {
            var merged = new Dictionary<string, bool>();

            foreach (var keyValue in first)
                merged.AddRowVisibility(keyValue.Key, keyValue.Value);

            foreach (var keyValue in second)
                merged.AddRowVisibility(keyValue.Key, keyValue.Value);

            return merged;
        }

        /// <summary>
        /// Stores show for dependency so that true wins. A missing key is added, true always
        /// overwrites, and false overwrites only an existing false. Example: with "x" already true,
        /// adding ("x", false) leaves it true; with "x" false, adding ("x", true) makes it true.
        /// </summary>
        public static void AddRowVisibility(this Dictionary<string, bool> rowVisibilityStates, string dependency, bool show)
        {
            if (rowVisibilityStates.ContainsKey(dependency))
            {
                if (show)
                {
                    rowVisibilityStates.Remove(dependency);
                    rowVisibilityStates.Add(dependency, show);
                    return;
                }
            }
            if (rowVisibilityStates.ContainsKey(dependency))
            {
                if (!rowVisibilityStates[dependency])
                {
                    rowVisibilityStates.Remove(dependency);
                    rowVisibilityStates.Add(dependency, show);
                    return;
                }
            }
            else
            {
                rowVisibilityStates.Add(dependency, show);
            }
        }


        // Summary:
        //     Copies the contents of input to output. Doesn't close either stream.
        public static void CopyTo(this Stream input, Stream output)
        {
            byte[] buffer = new byte[16 * 1024]; // Fairly arbitrary size
            int bytesRead;

            // Read returning 0 marks the end of input, and each pass writes only the bytesRead
            // bytes that were actually filled.
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        public static List<T> EnumerableToList<T>(this IEnumerable<T> enumerable)
        {
            var retList = new List<T>();
            foreach (var obj in enumerable)
            {
                retList.Add(obj);
            }
            return retList;
        }

        /// <summary>
        /// Same bounds rule as GetBoolAtPositionOrDefault, but the entry is returned as text.
        /// </summary>
        public static string GetValueAtPositionOrDefault(this string[] str, int position, string defaultValue)
        {
            if (str.Length > position)
                return str[position];
            else
                return defaultValue;
        }


    }
}
