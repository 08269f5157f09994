namespace LORDELIX.TCPCom
{
    /// <summary>
    /// Transport of a client or server: a raw Socket or a TcpClient/TcpListener.
    /// </summary>
    public enum ComType
    {
        Socket,
        TcpClient
    }

    /// <summary>
    /// The fixed addresses of System.Net.IPAddress (see Core.GetIPAddress).
    /// </summary>
    public enum IpAddress
    {
        Any,
        Broadcast,
        IPv6Any,
        IPv6Loopback,
        IPv6None,
        Loopback,
        None
    }

    /// <summary>
    /// Text encodings of the messages (see Core.GetEncoding).
    /// </summary>
    public enum Encoding
    {
        ASCII,
        BigEndianUnicode,
        Default,
        Unicode,
        UTF32,
        UTF7,
        UTF8
    }

    /// <summary>
    /// Type of a shown message, with the values of ToolTipIcon (TcpClientDH passes 3 for errors).
    /// </summary>
    public enum MessageType
    {
        Info = 1,
        Error = 3
    }
}
