namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    /// <summary>
    /// Server-side root of a transfer path, sent as its one-digit prefix "n_": the shares lie in
    /// the service's not-coded directory, the root the downloads name with "4_".
    /// </summary>
    enum Server
    {
        Directory = (int)LORDELIX.Opus.Nucleus.Core.ServiceDirectories.Directories.notCoded
    }
}
