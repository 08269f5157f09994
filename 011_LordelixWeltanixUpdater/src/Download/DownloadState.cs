namespace Lordelix.Weltanix.Updater.Download
{
    /// <summary>
    /// State of the file currently fetched by Download_Http: None while it is under way,
    /// Succesfull once it arrived, Error after a failed attempt (retried while tries are left).
    /// </summary>
    enum DownloadState
    {
        None,
        Succesfull,
        Error
    }
}
