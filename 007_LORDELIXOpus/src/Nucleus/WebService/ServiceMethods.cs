/*
 * Holds the operation names that Service.CallServiceMethod compares, ignoring case, with its
 * method argument to choose which client operation to call. Each value is the field's own name as
 * text.
 */
namespace LORDELIX.Opus.Nucleus.WebService
{
    /// <summary>
    /// A name passed to CallService that matches none of these makes CallServiceMethod return null
    /// without calling the service. Static readonly fields are read at run time, so they can't
    /// serve as switch case labels.
    /// </summary>
    public struct ServiceMethods
    {
        public static readonly string Request = "Request";
        public static readonly string CreateVersion = "CreateVersion";
        public static readonly string CheckUpdate = "CheckUpdate";
        public static readonly string DownloadFile = "DownloadFile";
        public static readonly string DeleteFile = "DeleteFile";
        public static readonly string UploadFile = "UploadFile";
        public static readonly string ComponentDownload = "ComponentDownload";
        public static readonly string ServerInformation = "ServerInformation";
        public static readonly string UncompressCustomerComponent = "UncompressCustomerComponent";
        public static readonly string SVNGetInfo = "SVNGetInfo";
        public static readonly string GetFilesFromDirectory = "GetFilesFromDirectory";
        public static readonly string DownloadWeltanixUpdaterFile = "DownloadWeltanixUpdaterFile";
        public static readonly string CheckWeltanixUpdaterUpdate = "CheckWeltanixUpdaterUpdate";
        public static readonly string CheckForUpdate = "CheckForUpdate";
        public static readonly string BackUp_GetFiles = "BackUp_GetFiles";
        public static readonly string BackUp_DownloadFile = "BackUp_DownloadFile";
        public static readonly string SupportNotification_Generate = "SupportNotification_Generate";
        public static readonly string SendEMail = "SendEMail";
        public static readonly string SendEMail1 = "SendEMail1";
    }
}
