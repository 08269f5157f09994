/*
 * Classifies an exception by comparing its HResult with two fixed codes; any other code returns
 * false, and a null exception throws NullReferenceException.
 */
using System;

namespace LORDELIX.IO
{
    public class ExceptionChecker
    {
        /// <summary>
        /// https://stackoverflow.com/questions/13897511/how-to-detect-if-a-filestream-is-writing-to-a-usb-drive-and-it-gets-unplugged-m
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static bool IsDiskFull(Exception ex)
        {
            return ex.HResult == -2147024857 ||
                   ex.HResult == -2147024784;
        }
    }
}
