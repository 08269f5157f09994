/*
 * Builds the editor form with its two tabs and, unless a per-user registry flag equals 1, removes
 * the SQL editor tab so only the stored procedures tab remains.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;

namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    /// <summary>
    /// Frm database editor.
    /// </summary>
    public partial class frmDatabaseEditor : XtraForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LORDELIX.Opus.Minor.Tools.DatabaseViewer.frmDatabaseEditor"/> class.
        /// </summary>
        public frmDatabaseEditor()
        {
            InitializeComponent();
            bool isDebug = false;
            try
            {
                // A missing value yields the default 0 and any read or conversion error is
                // swallowed, so both cases leave the tab hidden.
                var temp = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\DH_Software\Debug", "OpusSqlDirect", 0);
                if (Convert.ToInt32(temp) == 1)
                {
                    isDebug = true;
                }
            }
            catch
            {
            }

            if (!isDebug)
            {
                this.xtcSQLEditor.TabPages.Remove(tpSQLEditor);
            }
        }
    }
}
