/*
 * Declares Windows API entry points for logging on an account, duplicating its access token and
 * closing the resulting handles; the enum lists impersonation levels for DuplicateToken.
 */
namespace LORDELIX.TransferLib.Native
{
    using System;
    using System.Security.Principal;
    using System.Runtime.InteropServices;

    internal class Methods
    {
        internal enum SECURITY_IMPERSONATION_LEVEL
        {
            SecurityAnonymous = 0,
            SecurityIdentification = 1,
            SecurityImpersonation = 2,
            SecurityDelegation = 3,
        }
 
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword,
            int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        internal static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Takes the level as an int, so a SECURITY_IMPERSONATION_LEVEL value must be cast; the
        /// duplicated handle also needs CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool DuplicateToken(IntPtr ExistingTokenHandle, 
            int SECURITY_IMPERSONATION_LEVEL, ref IntPtr DuplicateTokenHandle);
    }
}
