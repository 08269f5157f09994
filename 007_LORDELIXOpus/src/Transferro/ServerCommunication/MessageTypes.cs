namespace LORDELIX.Opus.Transferro.ServerCommunication
{
    /// <summary>
    /// Direction of a ServerCom message: a request to the server or the server's answer to one.
    /// </summary>
    public enum MessageTypes
    {
        _None = 0,
        Request = 1,
        Response = 2
    }
}
