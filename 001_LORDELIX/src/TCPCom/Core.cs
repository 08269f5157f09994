/*
 * Translates the library's own IpAddress and Encoding enum values into the matching framework
 * objects, System.Net.IPAddress and System.Text.Encoding. Each method is a one-to-one switch with
 * a fallback for values it does not list.
 */
using System.Net;
using System.Text;

namespace LORDELIX.TCPCom
{
    /// <summary>
    /// With no access modifier, the class is internal to its assembly.
    /// </summary>
    class Core
    {
        internal static IPAddress GetIPAddress(IpAddress ipAddress)
        {
            switch (ipAddress)
            {
                case IpAddress.Any:
                    return System.Net.IPAddress.Any;
                case IpAddress.Broadcast:
                    return System.Net.IPAddress.Broadcast;
                case IpAddress.IPv6Any:
                    return System.Net.IPAddress.IPv6Any;
                case IpAddress.IPv6Loopback:
                    return System.Net.IPAddress.IPv6Loopback;
                case IpAddress.IPv6None:
                    return System.Net.IPAddress.IPv6None;
                case IpAddress.Loopback:
                    return System.Net.IPAddress.Loopback;
                case IpAddress.None:
                    return System.Net.IPAddress.None;
                default:
                    // Values outside the listed members map to IPv6Any.
                    return System.Net.IPAddress.IPv6Any;
            }
        }

        /// <summary>
        /// The parameter type is this namespace's Encoding enum, which hides System.Text.Encoding
        /// here. That is why the framework type and the case labels are written fully qualified.
        /// </summary>
        internal static System.Text.Encoding GetEncoding(Encoding encoding)
        {
            switch (encoding)
            {
                case LORDELIX.TCPCom.Encoding.ASCII:
                    return System.Text.Encoding.ASCII;
                case LORDELIX.TCPCom.Encoding.BigEndianUnicode:
                    return System.Text.Encoding.BigEndianUnicode;
                case LORDELIX.TCPCom.Encoding.Default:
                    return System.Text.Encoding.Default;
                case LORDELIX.TCPCom.Encoding.Unicode:
                    return System.Text.Encoding.Unicode;
                case LORDELIX.TCPCom.Encoding.UTF32:
                    return System.Text.Encoding.UTF32;
                case LORDELIX.TCPCom.Encoding.UTF7:
                    return System.Text.Encoding.UTF7;
                case LORDELIX.TCPCom.Encoding.UTF8:
                    return System.Text.Encoding.UTF8;
                default:
                    // Unlisted values fall back to UTF-8, the same result as the UTF8 member.
                    return System.Text.Encoding.UTF8;
            }
        }
    }
}
