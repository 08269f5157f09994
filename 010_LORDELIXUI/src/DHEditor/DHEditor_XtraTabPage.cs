using System.Data;

namespace LORDELIX.UI.DHEditor
{
    /// <summary>
    /// A tab of the editor: keeps the table as read from the file and whether it is shown NCR-translated.
    /// </summary>
    public class DHEditor_XtraTabPage : DevExpress.XtraTab.XtraTabPage
    {
        public DataTable _tblCurrentData;
        public bool _bNCREncodingIsActive;
    }
}
