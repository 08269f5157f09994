using System;
using System.Security.Principal;

namespace LORDELIX.DHExtension.DBGlobal
{
    /// <summary>
    /// Base of objects served over remoting, with the account names they need.
    /// </summary>
    public class BaseClass : MarshalByRefObject
    {
        /// <summary>
        /// The local name of the "Everyone" group (SID S-1-1-0), e.g. "Jeder" on German Windows.
        /// </summary>
        public static string GetGroupName_Everyone()
        {
            return new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)).Value;
        }
    }
}
