/*
 * Maps a member name or an int to ImportErrors.ErrorCode, falling back to ErrorCode._None when
 * nothing matches.
 */
using System;

namespace LORDELIX.Opus.Transferro.Import
{
    public struct ImportErrors
    {
        public enum ErrorCode
        {
            _None,
            _Unknown,
            KdnrDhNotInDatabase,
            CouldNotFindKdnrDH,
            ProgramInDatabase
        };

        /// <summary>
        /// Matches member names exactly and case-sensitively, e.g. "ProgramInDatabase" returns that
        /// member but "programindatabase" returns _None.
        /// </summary>
        public static ErrorCode Get(string code)
        {
            ErrorCode tempCode = ErrorCode._None;
            foreach (var item in Enum.GetValues(typeof(ErrorCode)))
            {
                if (item.ToString() == code)
                {
                    tempCode = (ErrorCode)item;
                    break;
                }
            }
            return tempCode;
        }

        /// <summary>
        /// Values run from 0 to 4 in declaration order, so Get(2) gives KdnrDhNotInDatabase and
        /// Get(9) gives _None.
        /// </summary>
        public static ErrorCode Get(int code)
        {
            ErrorCode tempCode = ErrorCode._None;
            foreach (var item in Enum.GetValues(typeof(ErrorCode)))
            {
                if ((int)item == code)
                {
                    tempCode = (ErrorCode)item;
                    break;
                }
            }
            return tempCode;
        }
    }
}
