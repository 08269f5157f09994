namespace LORDELIX.TransferLib.Objects
{
    /// <summary>
    /// Kind of a message a transfer sends to its listeners.
    /// </summary>
    public enum TransferMessage
    {
        Message,
        Error,
        CopyFile,
        CountFiles,
        LogOnError,
        Finished
    }
}
