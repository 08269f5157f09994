using System;
using System.IO;
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    /// <summary>
    /// Asks for the new name of a file or folder on the server, or for the name of a new folder
    /// (currentName null). After DialogResult.OK, _FileName holds the name.
    /// </summary>
    public class frmRenameFile : Form
    {
        private string _currentName;
        private string _fileName;

        private Label lblName;
        private TextBox txtName;
        private Button btnOk;
        private Button btnCancel;

        public frmRenameFile(string currentName, bool isDirectory)
        {
            InitializeComponent();

            _currentName = currentName;
            // A null name leaves the box empty for a new folder.
            txtName.Text = currentName;

            if (currentName == null)
            {
                Text = "Neues Verzeichnis";
            }
            else
            {
                Text = isDirectory ? "Verzeichnis umbenennen" : "Datei umbenennen";
            }
            // The label depends only on isDirectory, also for a new folder.
            lblName.Text = isDirectory ? "Verzeichnisname:" : "Dateiname:";
        }

        /// <summary>
        /// The name entered; null when none was confirmed or it is the old name.
        /// </summary>
        public string _FileName
        {
            get { return _fileName; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped: " a.txt " becomes "a.txt".
            string name = txtName.Text.Trim();

            // A name must be a single path part that Windows accepts (the server is a Windows share).
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0
                || name == "." || name == "..")
            {
                MessageBox.Show("Der Name ist ungültig: " + name, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Setting None keeps the dialog open for another try.
                DialogResult = DialogResult.None;
                return;
            }

            // The compare is case-sensitive, so "A.txt" against "a.txt" counts as a new name. With
            // no current name, any valid name is returned.
            _fileName = name == _currentName ? null : name;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new System.Drawing.Point(12, 35);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(336, 20);
            this.txtName.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(192, 70);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Abbrechen";
            // 
            // frmRenameFile
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 105);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRenameFile";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
