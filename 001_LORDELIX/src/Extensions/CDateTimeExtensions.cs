using System;

namespace LORDELIX.Extensions
{
    public static class CDateTimeExtensions
    {
        public static bool DateBetween(this DateTime dt, DateTime start, DateTime end)
        {
           // Both bounds are exclusive, so a dt equal to start or to end returns false.
           return start.Ticks < dt.Ticks && end.Ticks > dt.Ticks;
        }



        public static string DateTime_ToString(this DateTime dateTime)
        {
            return dateTime.ToString("yyyyMMddHHmm");
        }


        /// <summary> 
        /// Set your format to specifiy since DateTime_ToString is used somewhere else. 
        /// For the DB ID, we need the seconds.
        /// </summary>
        public static string DBDateTime_ToString(this DateTime dateTime)
        {
            // Seconds are included here, giving 14 digits. DateTime_ToString stays at 12 digits.
            return dateTime.ToString("yyyyMMddHHmmss");
        }


    }
}
