using System.Data;
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    /// <summary>
    /// Shows the server's answer to a file-properties request (code "5"): each table of the
    /// DataSet in a read-only grid.
    /// </summary>
    public class frmFileInfo : Form
    {
        private TabControl tcInfo;
        private Button btnClose;

        public frmFileInfo(DataSet ds)
        {
            InitializeComponent();

            // One read-only tab per table, titled with the table name. A DataSet without tables
            // leaves the tab control empty.
            foreach (DataTable dt in ds.Tables)
            {
                DataGridView dgv = new DataGridView();
                dgv.Dock = DockStyle.Fill;
                dgv.ReadOnly = true;
                dgv.AllowUserToAddRows = false;
                dgv.AllowUserToDeleteRows = false;
                dgv.RowHeadersVisible = false;
                dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                dgv.DataSource = dt;

                TabPage tp = new TabPage(dt.TableName);
                tp.Controls.Add(dgv);
                tcInfo.TabPages.Add(tp);
            }
        }

        /// <summary>
        /// The close button is both AcceptButton and CancelButton, so Enter and Esc both close the
        /// window with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcInfo = new TabControl();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // tcInfo
            // 
            this.tcInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tcInfo.Location = new System.Drawing.Point(8, 8);
            this.tcInfo.Name = "tcInfo";
            this.tcInfo.Size = new System.Drawing.Size(424, 226);
            this.tcInfo.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(357, 242);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Schließen";
            // 
            // frmFileInfo
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(440, 275);
            this.Controls.Add(this.tcInfo);
            this.Controls.Add(this.btnClose);
            this.MinimizeBox = false;
            this.Name = "frmFileInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Dateieigenschaften";
            this.ResumeLayout(false);
        }
    }
}
