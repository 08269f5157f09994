/*
 * Maps a member name or an int to ImportTypes.Type, falling back to Roles when nothing matches.
 */
using System;

namespace LORDELIX.Opus.Transferro.Import
{
    public struct ImportTypes
    {
        public enum Type { Roles = 1, Programs = 2 };

        /// <summary>
        /// Exact, case-sensitive match: "Programs" gives Programs, and any other text gives Roles.
        /// </summary>
        public static Type Get(string type)
        {
            Type tempType = Type.Roles;
            foreach (var item in Enum.GetValues(typeof(Type)))
            {
                if (item.ToString() == type)
                {
                    tempType = (Type)item;
                    break;
                }
            }
            return tempType;
        }

        /// <summary>
        /// Get(2) gives Programs, while 0 or 3 fall back to Roles, whose value is 1.
        /// </summary>
        public static Type Get(int type)
        {
            Type tempType = Type.Roles;
            foreach (var item in Enum.GetValues(typeof(Type)))
            {
                if ((int)item == type)
                {
                    tempType = (Type)item;
                    break;
                }
            }
            return tempType;
        }
    }
}
