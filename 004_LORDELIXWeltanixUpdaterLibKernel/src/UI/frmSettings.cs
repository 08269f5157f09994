using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using LORDELIX.Weltanix.UpdaterLib.Kernel;

namespace LORDELIX.Weltanix.UpdaterLib.UI
{
    /// <summary>
    /// Settings window of the updater: web service, proxy and the other values of
    /// WeltaNix_Updater.config. Saving writes the file; opened from the running updater
    /// (restartProgram), it then raises OnRestartProgram so that the updater ends and starts anew
    /// with the new values.
    /// </summary>
    public class frmSettings : XtraForm
    {
        /// <summary>
        /// Handled by the updater to end and start anew after a save.
        /// </summary>
        public delegate void Delegate_OnRestartProgram();
        public event Delegate_OnRestartProgram OnRestartProgram;

        private readonly bool _restartProgram;
        private readonly TableLayoutPanel tlpMain = new TableLayoutPanel();
        private readonly TextEdit txtUrl = new TextEdit();
        private readonly TextEdit txtName = new TextEdit();
        private readonly TextEdit txtTimeout = new TextEdit();
        private readonly TextEdit txtProxyAdress = new TextEdit();
        private readonly TextEdit txtProxyUser = new TextEdit();
        private readonly TextEdit txtProxyPassword = new TextEdit();
        private readonly TextEdit txtProxyDomain = new TextEdit();
        private readonly TextEdit txtKeepAlive = new TextEdit();
        private readonly TextEdit txtUpdateFilter = new TextEdit();
        private readonly CheckEdit chkWebServiceDownload = new CheckEdit();
        private readonly CheckEdit chkOneZipFileButton = new CheckEdit();
        private readonly CheckEdit chkDebug = new CheckEdit();
        private readonly SimpleButton btnServiceDefault = new SimpleButton();
        private readonly SimpleButton btnProxyDefault = new SimpleButton();
        private readonly SimpleButton btnSave = new SimpleButton();
        private readonly SimpleButton btnCancel = new SimpleButton();

        /// <summary>
        /// Without an argument, the form acts as if opened from the running updater and may restart
        /// it.
        /// </summary>
        public frmSettings()
            : this(true)
        {
        }

        public frmSettings(bool restartProgram)
        {
            _restartProgram = restartProgram;

            Text = Configuration.LanguageTexts.GetText("settings_t", "Settings");
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(520, 470);

            tlpMain.Dock = DockStyle.Fill;
            tlpMain.ColumnCount = 2;
            // The label column is 170 pixels; the controls take the rest.
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tlpMain.Padding = new Padding(8);

            txtProxyPassword.Properties.PasswordChar = '*';
            chkWebServiceDownload.Text = Configuration.LanguageTexts.GetText("usewebservicedownload_t", "Download through the web service");
            chkOneZipFileButton.Text = Configuration.LanguageTexts.GetText("showonezipfilebutton_t", "Show the single zip button");
            chkDebug.Text = Configuration.LanguageTexts.GetText("debug_t", "Debug");

            AddRow("service_t", "Service URL", txtUrl);
            AddRow("servicename_t", "Service name", txtName);
            AddRow("timeout_t", "Timeout (minutes)", txtTimeout);
            // A row with a null key has no label; its control sits in column 1.
            AddRow(null, null, Button(btnServiceDefault, "defaultservice_t", "Service defaults", btnServiceDefault_Click));
            AddRow("proxy_t", "Proxy address", txtProxyAdress);
            AddRow("proxyuser_t", "Proxy user", txtProxyUser);
            AddRow("proxypassword_t", "Proxy password", txtProxyPassword);
            AddRow("proxydomain_t", "Proxy domain", txtProxyDomain);
            AddRow(null, null, Button(btnProxyDefault, "defaultproxy_t", "Proxy defaults", btnProxyDefault_Click));
            AddRow("keepalivetime_t", "Keep-alive time (s)", txtKeepAlive);
            AddRow("updatefilter_t", "Update filter", txtUpdateFilter);
            AddRow(null, null, chkWebServiceDownload);
            AddRow(null, null, chkOneZipFileButton);
            AddRow(null, null, chkDebug);

            // RightToLeft puts the first control added, Cancel, at the far right and Save to its
            // left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.Add(Button(btnCancel, "cancel", "Cancel", (s, e) => Close()));
            buttons.Controls.Add(Button(btnSave, "save", "Save", btnSave_Click));
            // The Fill panel is added before the Bottom one, so the buttons are docked first and
            // the table takes what is left.
            Controls.Add(tlpMain);
            Controls.Add(buttons);
            AcceptButton = btnSave;
            CancelButton = btnCancel;

            // Runs after the rows exist, so every control gets its value.
            ShowValues();
        }

        private SimpleButton Button(SimpleButton button, string key, string text, EventHandler click)
        {
            button.Text = Configuration.LanguageTexts.GetText(key, text);
            button.Width = 130;
            button.Click += click;
            return button;
        }

        private void AddRow(string key, string text, Control control)
        {
            // Post-increment makes the old count the row index, starting at 0.
            int row = tlpMain.RowCount++;
            // 14 rows * 28 = 392 pixels, plus 16 of padding, which fits above the 40-pixel button
            // bar in 470.
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
            if (key != null)
                tlpMain.Controls.Add(new LabelControl { Text = Configuration.LanguageTexts.GetText(key, text), AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            control.Dock = DockStyle.Fill;
            tlpMain.Controls.Add(control, 1, row);
        }

        private void ShowValues()
        {
            txtUrl.Text = Configuration.ServiceInformation._url;
            txtName.Text = Configuration.ServiceInformation._name;
            txtTimeout.Text = Configuration.ServiceInformation._timeout.ToString();
            txtProxyAdress.Text = Configuration.ProxyInformation._adress;
            txtProxyUser.Text = Configuration.ProxyInformation._user;
            txtProxyPassword.Text = Configuration.ProxyInformation._password;
            txtProxyDomain.Text = Configuration.ProxyInformation._domain;
            txtKeepAlive.Text = Configuration.OtherInformation._keepalivetime.ToString();
            txtUpdateFilter.Text = Configuration.OtherInformation._updatefilter.ToString();
            chkWebServiceDownload.Checked = Configuration.OtherInformation._useWebServiceDownload;
            chkOneZipFileButton.Checked = Configuration.OtherInformation._showOneZipFileButton;
            chkDebug.Checked = Configuration.OtherInformation._debug;
        }

        private void btnServiceDefault_Click(object sender, EventArgs e)
        {
            // Only with a web service set are the service values reset; in any case ShowValues
            // refills every field, which drops unsaved edits in the proxy and other fields too.
            if (Configuration._WebService != null)
                Configuration.ServiceInformation.Reset();
            ShowValues();
        }

        private void btnProxyDefault_Click(object sender, EventArgs e)
        {
            // Resets the in-memory configuration at once; Cancel does not undo it, only Save
            // writes it.
            Configuration.ProxyInformation.Reset();
            ShowValues();
        }

        private static string NullIfEmpty(string value)
        {
            // Whitespace-only becomes null; anything else is trimmed.
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int timeout, keepAlive;
            // Read refuses a file without a service address or with a timeout that is no number.
            if (NullIfEmpty(txtUrl.Text) == null || NullIfEmpty(txtName.Text) == null)
            {
                Core.ShowError(Configuration.LanguageTexts.GetText("service_missing_t", "Enter the service URL and name."));
                return;
            }
            // 0, negative numbers and anything int.TryParse refuses are rejected before any value
            // is changed.
            if (!int.TryParse(txtTimeout.Text, out timeout) || timeout <= 0 || !int.TryParse(txtKeepAlive.Text, out keepAlive) || keepAlive <= 0)
            {
                Core.ShowError(Configuration.LanguageTexts.GetText("number_wrong_t", "Timeout and keep-alive time must be whole numbers greater than 0."));
                return;
            }

            Configuration.ServiceInformation._url = txtUrl.Text.Trim();
            Configuration.ServiceInformation._name = txtName.Text.Trim();
            Configuration.ServiceInformation._timeout = timeout;
            // An empty proxy field is stored as null, not as "".
            Configuration.ProxyInformation._adress = NullIfEmpty(txtProxyAdress.Text);
            Configuration.ProxyInformation._user = NullIfEmpty(txtProxyUser.Text);
            Configuration.ProxyInformation._password = NullIfEmpty(txtProxyPassword.Text);
            Configuration.ProxyInformation._domain = NullIfEmpty(txtProxyDomain.Text);
            Configuration.OtherInformation._keepalivetime = keepAlive;
            Configuration.OtherInformation._useWebServiceDownload = chkWebServiceDownload.Checked;
            Configuration.OtherInformation._showOneZipFileButton = chkOneZipFileButton.Checked;
            Configuration.OtherInformation._debug = chkDebug.Checked;
            // Rebuilt from scratch: "a, b;c" gives a, b and c, and an empty box gives an empty
            // list.
            Configuration.OtherInformation._updatefilter.Clear();
            foreach (string filter in txtUpdateFilter.Text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                Configuration.OtherInformation._updatefilter.Add(filter);

            // Written before the restart event, so the new updater reads the new values.
            Configuration.Write();
            Core.ShowInformation(Configuration.LanguageTexts.GetText("configsaved_t", "The settings have been saved."));

            // Only when built with restartProgram and with a handler attached.
            if (_restartProgram && OnRestartProgram != null)
                OnRestartProgram();
            Close();
        }
    }
}
