using System;

namespace LORDELIX.Opus.Transferro
{
    /// <summary>
    /// Result of a login. When bLoginOk is false, iError holds one of the codes below and sError
    /// may hold text.
    /// </summary>
    public class CFWLoginReturnClass
    {
        public bool bLoginOk;

        // *** Fehlercodes *** //
        // 0: no Error
        // 1: invalid Email or Password
        // 2: invalid Email
        // 3: invalid Password
        // 4: User didn't accept AGB's
        // 5: Empty LoginParam Object!
        // 6: ERROR CFW!
        // 7: DTF Unknown Version
        // 8: User have no Transferro Login
        // 9: Can't get Proxy
        // 10: Can't create Proxy
        // 11: Empty User
        // Reserved from 100-199 for manufacturer Login Errors
        public int iError;
        /// <summary>
        /// Empty string rather than null by default, so callers can use it without a null check.
        /// </summary>
        public string sError = "";
        public string sDHTFileContent = "";

    }
}
