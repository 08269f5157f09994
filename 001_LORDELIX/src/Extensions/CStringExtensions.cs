using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LORDELIX.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace LORDELIX.Extensions
{
    public static class CStringExtensions
    {
        /// <summary>
        /// http://stackoverflow.com/questions/1725927/substring-of-a-character
        /// </summary>
        /// <param name="str"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static bool Contains(this string str, char character)
        {
            string test = character.ToString();
            // string.Contains(string) compares ordinally.
            return str.Contains(test);
        }


        /// <summary>
        /// http://stackoverflow.com/questions/1725927/substring-of-a-character
        /// </summary>
        /// <param name="str"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static bool EndsWith(this string str, char character)
        {
            string test = character.ToString();
            // EndsWith(string) compares using the current culture, unlike the ordinal Contains
            // above.
            return str.EndsWith(test);
        }


        /// <summary>
        /// http://stackoverflow.com/questions/1725927/substring-of-a-character
        /// </summary>
        /// <param name="str"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static bool StartsWith(this string str, char character)
        {
            string test = character.ToString();
            // StartsWith(string) also compares using the current culture.
            return str.StartsWith(test);
        }

        public static string AppendPathSeperatorIfNeeded(this string path)
        {
            // Null or empty input returns null, not a lone separator. A path that already ends in
            // the separator is returned unchanged.
            if (String.IsNullOrEmpty(path))
                return null;

            if (!path.EndsWith(Path.DirectorySeparatorChar))
                path += Path.DirectorySeparatorChar;

            return path;
        }


        public static object StringToEnum(this string str, Type t)
        {
            if (!t.IsEnum)
                throw new ArgumentException("Not an enum");

            // Enum.Parse is case-sensitive and throws ArgumentException on an unknown name. It
            // also accepts numeric strings, including values with no named member.
            return Enum.Parse(t, str);
        }


        /// <summary>
        /// Boolean Convert.ToBoolean handles booleans as well.
        /// Instead we search for exact equalty "1" to int 1 etc.pp.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool ConvertToBool(this string str)
        {
            Boolean result = false;
            // TryParse accepts "true" and "false" in any case, with surrounding white space.
            // Beyond that only exactly "1" is true, so null, "0" and "yes" all give false.
            if (Boolean.TryParse(str, out result))
                return result;

            //"1" is not Boolean. "yes" is not Boolean.
            if (String.Equals("1", str))
                return true;

            return false;
        }


        public static List<string> ToList(this string thisString, char delimiter)
        {
            List<string> result = new List<string>();

            // Split keeps empty entries: "a,,b" with ',' gives three items, the middle one empty.
            // A null string throws.
            string[] strings = thisString.Split(delimiter);

            foreach (var item in strings)
            {
                result.Add(item);
            }

            return result;
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            // Trim removes all white space, so the result matches String.IsNullOrWhiteSpace. As an
            // extension method it can be called on a null reference.
            if (!(String.IsNullOrEmpty(str) || str.Trim().Length == 0))
                return false;
            return true;
        }
        public static bool IsNullOrEmpty(this string str)
        {
            return String.IsNullOrEmpty(str);
        }

        public static bool IsNull(this Object obj)
        {
            return obj == null;
        }


        /// <summary>
        /// Only a space starts a new word. After a hyphen or apostrophe the letters are lowered, so
        /// "top-LEVEL it's" gives "Top-level It's". A null string throws.
        /// </summary>
        public static string Capitalize(this string str)
        {
            string result = "";
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (i > 0 && str[i - 1] == ' ' || i == 0)
                {
                    //First string char has to be upper, if exists. Else start.
                    result = result + char.ToUpper(c);
                }
                else
                {
                    //Lower cap chars interior and exterior
                    result = result + char.ToLower(c);
                }
            }
            return result;
        }



        /// <summary>
        /// Parses a date in the format yyyyMMddHHmm.
        /// Parts that are missing keep the current date / time.
        /// </summary>
        public static DateTime DateTime_FromString(this String dateString)
        {
            //1st down row: yyyy - MM - dd
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;
            //2nd down row: HH - mm
            int hour = DateTime.Now.Hour;
            int minute = DateTime.Now.Minute;

            // Fixed offsets: year 0-3, month 4-5, day 6-7, hour 8-9, minute 10-11.
            int index = 0;
            try
            {
                // Only a null or empty string keeps the current date and time. Once parsing
                // starts, any part that is missing or not numeric becomes 0, not the current
                // value.
                if (!String.IsNullOrEmpty(dateString))
                {
                    //Grab Year Digits
                    year = dateString.GetIntFromSubstring(0, 4);
                    index = index + 4;

                    //Grab Month Digits
                    month = dateString.GetIntFromSubstring(index, 2);
                    index = index + 2;

                    //Grab Day Digits
                    day = dateString.GetIntFromSubstring(index, 2);
                    index = index + 2;

                    //Grab Hour Digits
                    hour = dateString.GetIntFromSubstring(index, 2);
                    index = index + 2;

                    //Grab Minute Digits
                    minute = dateString.GetIntFromSubstring(index, 2);
                }
            }
            catch
            {
            }


            // Seconds are always 0. This call is outside the try, so a string shorter than 8
            // characters leaves month or day at 0 and throws ArgumentOutOfRangeException here. An
            // 8-character string gives midnight.
            return new DateTime(year, month, day, hour, minute, 0);
        }

        private static int GetIntFromSubstring(this string str, int start, int length)
        {
            if (String.IsNullOrEmpty(str))
                return 0;

            if (length <= 0)
                return 0;

            // Returns 0 when the string is too short to hold the whole part.
            if ((str.Length - start) < length)
                return 0;

            int result = 0;
            string sub = str.Substring(start, length);
            // int.TryParse also accepts a leading sign or surrounding white space, so " 5" parses
            // as 5.
            if (!int.TryParse(sub, out result))
                result = 0;

            return result;
        }


        /// <summary>
        /// Parses a date in the format yyyyMMddHHmm and flags invalid input.
        /// </summary>
        /// <param name="dateString"></param>
        /// <param name="isErrorDate"></param>
        /// <returns></returns>
        public static DateTime DateTime_FromString(this string dateString, out bool isErrorDate)
        {
            // Unlike the overload without an out flag, a string shorter than 8 characters, or a
            // non-numeric year, month or day, sets isErrorDate.
            isErrorDate = false;
            int dtYear = DateTime.Now.Year;
            int dtMonth = DateTime.Now.Month;
            int dtDay = DateTime.Now.Day;
            var dtHour = DateTime.Now.Hour;
            int dtMinute = DateTime.Now.Minute;


            try
            {
                if (dateString != null)
                {
                    // Values parsed before an exception are kept. With 6 characters, year and
                    // month come from the string while day, hour and minute stay at the current
                    // values.
                    dtYear = Convert.ToInt32(dateString.Substring(0, 4));
                    dtMonth = Convert.ToInt32(dateString.Substring(4, 2));

                    var tempDay = dateString.Substring(6, 2);
                    if (tempDay.Length > 2)
                    {
                        tempDay = tempDay.Substring(0, 2);
                    }
                    dtDay = Convert.ToInt32(tempDay);

                    try
                    {
                        // Hour and minute are optional. When missing or not numeric they become 0
                        // and do not set isErrorDate.
                        dtHour = Convert.ToInt32(dateString.Substring(8, 2));
                    }
                    catch
                    {
                        dtHour = 0;
                    }

                    try
                    {
                        dtMinute = Convert.ToInt32(dateString.Substring(10, 2));
                    }
                    catch
                    {
                        dtMinute = 0;
                    }

                }
                else
                {
                    isErrorDate = true;
                }
            }
            catch
            {
                isErrorDate = true;
            }

            // An out-of-range value such as month 13 sets isErrorDate. Seconds are always 0.
            try
            {
                return new DateTime(dtYear, dtMonth, dtDay, dtHour, dtMinute, 0);
            }
            catch (ArgumentOutOfRangeException)
            {
                isErrorDate = true;
                return DateTime.MinValue;
            }
        }

        public static bool IsGuid(this string s)
        {
            // Null throws instead of returning false.
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            // Accepts 32 bare hex digits, the dashed 8-4-4-4-12 form with optional braces or
            // parentheses, or the brace-enclosed hex-list form. The whole string must match.
            Regex regex = new Regex(@"^[A-Fa-f0-9]{32}$|^({|\()?[A-Fa-f0-9]{8}-([A-Fa-f0-9]{4}-){3}[A-Fa-f0-9]{12}(}|\))?$|^({)?[0xA-Fa-f0-9]{3,10}(, {0,1}[0xA-Fa-f0-9]{3,6}){2}, {0,1}({)([0xA-Fa-f0-9]{3,4}, {0,1}){7}[0xA-Fa-f0-9]{3,4}(}})$");
            Match match = regex.Match(s);
            if (match.Success)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Removes string from string.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="removeStr"></param>
        /// <returns></returns>
        public static string Remove(this string str, string removeStr)
        {
            // Null or empty input returns null. removeStr must be non-empty, since String.Replace
            // throws on a null or empty old value. Matching is ordinal and case-sensitive.
            if (String.IsNullOrEmpty(str))
                return null;

            return str.Replace(removeStr, "");
        }


        /// <summary>
        /// String.Replace is "case-sensitive".
        /// In case-insensitive scenarios, we want to lower-case / upper-case the new character(s), 
        /// based on changed characters.
        /// </summary>
        /// <param name="haystack">sequence to search</param>
        /// <param name="needle">string to replace</param>
        /// <param name="replacement">the replacement character(s)</param>
        /// <param name="defaultUpper">whether characters beyond the needle's length should be set to uppercase</param>
        public static string ReplaceStringToUpper(this string haystack, string needle, string replacement, bool defaultUpper = false)
        {
            StringBuilder sb = new StringBuilder();
            int previousIndex = 0;
            var search = StringComparison.OrdinalIgnoreCase;
            // Matches ignore case ordinally, but the case given to each replacement character
            // comes from needle, not from the matched text.
            int index = haystack.IndexOf(needle, search);

            // needle must not be empty. An empty needle matches at the same index on every pass,
            // so the loop would never advance.
            while (index != -1)
            {
                sb.Append(haystack.Substring(previousIndex, index - previousIndex));
                string result = "";

                // For example, "abcABC" with needle "Ab" and replacement "xyz" gives "XyzcXyzC": X
                // from 'A', y from 'b', z kept as given. A replacement shorter than needle drops
                // the rest of the match.
                for (int i = 0; i < replacement.Length; i++)
                {
                    if (i <= (needle.Length - 1))
                    {
                        // Get characters of needle in upper / lower case.
                        char c = needle[i];

                        // Non-letter characters in needle are not lower-case, so they upper-case
                        // the matching replacement character.
                        if (Char.IsLower(c))
                            result += Char.ToLower(replacement[i]);
                        else
                            result += Char.ToUpper(replacement[i]);
                    }
                    else
                    {
                        // If replacement is longer than needle, preserve current character or default to upper.
                        char c = replacement[i];
                        if (defaultUpper)
                            c = Char.ToUpper(c);
                        result = result + c;
                    }
                }

                sb.Append(result);
                // The search resumes after the match, so matches never overlap and inserted text
                // is never searched again.
                index += needle.Length;
                previousIndex = index;
                index = haystack.IndexOf(needle, index, search);
            }
            sb.Append(haystack.Substring(previousIndex));

            return sb.ToString();
        }


        /// <summary>
        /// Same logic as ReplaceStringToUpper. Applies to Folder names in Paths.
        /// Example:
        /// AlarmResources\Test_Cold_Alerts\Test_Cold_Alerts.xml         should become
        /// AlarmResources\Test_Cold_First\Test_Cold_Alerts.xml
        /// </summary>
        /// <param name="str">path or directory</param>
        /// <param name="oldValue">old folder name or old string</param>
        /// <param name="newValue">new folder name or new text</param>
        /// <param name="defaultUpper">whether unmatched characters should be set to uppercase</param>
        /// <returns></returns>
        public static string RenameFolderNameAdaptOfString(this string str, string oldValue, string newValue, bool defaultUpper = false)
        {

            //return unchanged path
            string result = str;

            //last part of the path. Needs to be handled as string
            string folderName = CExtensionMethods.Last(str.Split(Path.DirectorySeparatorChar));

            //Has string contained in oldValue
            if (folderName.ToUpper().Contains(oldValue.ToUpper()))
            {
                // The new text replaces the characters where oldValue occurs in the folder name
                // and takes their case.
                string newFolderName = "";
                int start = folderName.ToUpper().IndexOf(oldValue.ToUpper(), StringComparison.Ordinal);

                // Based on StringOfUpper
                for (int i = 0; i < newValue.Length; i++)
                {
                    if (i <= (oldValue.Length - 1))
                    {
                        // Get characters of needle in upper / lower case.
                        char c = folderName[start + i];

                        // folderName[start + i] is in range because the folder name contains
                        // oldValue at start.
                        if (Char.IsLower(c))
                            newFolderName += Char.ToLower(newValue[i]);
                        else
                            newFolderName += Char.ToUpper(newValue[i]);
                    }
                    else
                    {
                        // If replacement is longer than needle, preserve current character or default to upper.
                        char c = newValue[i];
                        if (defaultUpper)
                            c = Char.ToUpper(c);
                        newFolderName = newFolderName + c;
                    }
                }

                //Remove old folder name from path
                result = str.Remove(str.LastIndexOf(folderName), folderName.Length);

                //Replace old values with new values
                newFolderName = folderName.Substring(0, start) + newFolderName + folderName.Substring(start + oldValue.Length);
                // For example, folder "alerts_old" with oldValue "ALERTS" and newValue "warnings"
                // gives "warnings_old". "warnin" follows the lower-case letters, and "gs" lies
                // beyond oldValue and is kept as given.
                result = Path.Combine(result, newFolderName);
            }

            // When the last segment does not contain oldValue, str is returned unchanged.
            return result;
        }
    }
}
