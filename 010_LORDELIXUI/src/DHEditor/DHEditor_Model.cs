namespace LORDELIX.UI.DHEditor
{
    /// <summary>
    /// State of the editor: the file "save" writes to, and the tab name that marks the compare tab.
    /// </summary>
    public class DHEditor_Model
    {
        private string _parentWorkingDirectory = "";
        private readonly string _checkString = "DHEditor_Compare";

        /// <summary>
        /// Path of the current file; empty for a table that was never saved.
        /// </summary>
        public string ParentWorkingDirectory
        {
            get { return _parentWorkingDirectory; }
            set { _parentWorkingDirectory = value; }
        }

        /// <summary>
        /// Name given to the compare tab, so the toolbar commands can tell it from a table tab.
        /// </summary>
        public string CheckString
        {
            get { return _checkString; }
        }
    }
}
