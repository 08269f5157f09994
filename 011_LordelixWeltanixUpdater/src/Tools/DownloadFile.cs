namespace Lordelix.Weltanix.Updater.Tools
{
    /// <summary>
    /// Klasse, die gedownloaded werden soll
    /// </summary>
    class DownloadFile
    {
        /// <summary>
        /// By default nothing is unpacked or copied, but an entry is created.
        /// </summary>
        public DownloadFile()
        {
            this.Extract = false;
            this.CreateEntry = true;
            this.Copy = false;
        }

        /// <summary>
        /// Verzeichnis, aus dem die Dateien heruntergeladen werden sollen
        /// </summary>
        public string Directory { get; set; }
        /// <summary>
        /// Datei, die heruntergeladen werden soll. z.B. *.txt oder a*.txt
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Zielausdruck
        /// </summary>
        public string Destination { get; set; }
        /// <summary>
        /// gibt an, ob die Datei, wenn es sich um eine ZIP-Datei handelt, entpackt werden kann.
        /// Wenn die Datei entpackt wurde, wird diese im TEMP Ordner kopiert und die Zip-Datei
        /// wird gelöscht!
        /// </summary>
        public bool Extract { get; set; }
        /// <summary>
        /// gibt an, ob die entpackte Datei im Temp-Ordner erstellt werden soll
        /// </summary>
        public bool CreateEntry { get; set; }
        /// <summary>
        /// gibt nur an, aus welchen Hersteller die Datei geholt wird
        /// </summary>
        public string Manufacturer { get; set; }
        /// <summary>
        /// gibt an, ob die Datei kopiert werden soll
        /// </summary>
        public bool Copy { get; set; }
        /// <summary>
        /// parameter.name=parameter.value
        /// </summary>
        public string[] DownloadParameter { get; set; }
        /// <summary>
        /// CheckSumme der Datei
        /// </summary>
        public string CRC { get; set; }
        /// <summary>
        /// Gets the local file name.
        /// </summary>
        /// <returns></returns>
        public string GetLocalFileName()
        {
            // A non-empty Destination takes precedence over FileName, and only its last path
            // segment is returned, e.g. "sub\a.zip" gives "a.zip". For a pattern such as "*.txt"
            // the pattern itself is returned.
            if (!string.IsNullOrEmpty(this.Destination))
            {
                return System.IO.Path.GetFileName(this.Destination);
            }
            else
            {
                return System.IO.Path.GetFileName(this.FileName);
            }
        }
    }
}
