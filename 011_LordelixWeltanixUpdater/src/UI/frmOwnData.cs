using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Config = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;
using MainType = LORDELIX.Opus.Nucleus.Core.Request.MainType;
using Request = LORDELIX.Opus.Nucleus.Core.Request;

namespace Lordelix.Weltanix.Updater.UI
{
    /// <summary>
    /// Fenster für das Ändern der eigenen Benutzerdaten des angemeldeten Benutzers.
    /// Die Daten kommen aus den Benutzereinstellungen (User/UserSettings) und werden
    /// mit fChangeOwnData/Set (Spaltenname = Wert) auf dem Server geändert.
    /// </summary>
    public class frmOwnData : XtraForm
    {
        /// <summary>
        /// Spalte der Benutzereinstellungen, Textschlüssel und Vorgabetext je Eingabefeld
        /// </summary>
        private static readonly string[,] _fields =
        {
            { "anrede", "salutation", "Salutation:" },
            { "vorname", "firstname", "First name:" },
            { "nachname", "lastname", "Last name:" },
            { "firma", "company", "Company:" },
            { "strasse_haus", "street", "Street:" },
            { "plz", "zip", "ZIP code:" },
            { "ort", "city", "City:" },
            { "telefon", "phone", "Phone:" },
            { "mail", "mail", "E-mail:" }
        };

        private readonly Dictionary<string, TextEdit> _edits = new Dictionary<string, TextEdit>();
        private TableLayoutPanel tlpControls;
        private CheckEdit chkNewsletter;
        private SimpleButton btnSave;
        private SimpleButton btnClose;

        public frmOwnData()
        {
            // InitializeComponent fills _edits, so LoadData must come after it, because the
            // lookups by column name would throw on an empty dictionary.
            InitializeComponent();
            LoadData();
        }

        /// <summary>
        /// Liest die Benutzereinstellungen neu vom Server und zeigt sie an.
        /// </summary>
        private void LoadData()
        {
            // The settings are read again from the server each time, so after saving, the form
            // shows what the server stored rather than what was typed.
            Core.UserIdentity.SetFields(Core.Response_Get(Core.UserIdentity.UserIdentity, true, MainType.User, Request.Type.UserSettings, Core.UserIdentity._GUID.ToString()));

            _edits["anrede"].Text = Core.UserIdentity._Anrede;
            _edits["vorname"].Text = Core.UserIdentity._Vorname;
            _edits["nachname"].Text = Core.UserIdentity._Nachname;
            _edits["firma"].Text = Core.UserIdentity._Firma;
            _edits["strasse_haus"].Text = Core.UserIdentity._Strasse;
            _edits["plz"].Text = Core.UserIdentity._Postleitzahl;
            _edits["ort"].Text = Core.UserIdentity._Ort;
            _edits["telefon"].Text = Core.UserIdentity._Telefon;
            _edits["mail"].Text = Core.UserIdentity._Mail;
            chkNewsletter.Checked = Core.UserIdentity._Newsletter;
        }

        /// <summary>
        /// Schickt die geänderten Daten an den Server; true, wenn er sie übernommen hat.
        /// </summary>
        internal bool SaveData()
        {
            // The values are trimmed, so a field holding only blanks counts as empty. Last name
            // and e-mail are the only required fields.
            if (string.IsNullOrEmpty(_edits["nachname"].Text.Trim()) || string.IsNullOrEmpty(_edits["mail"].Text.Trim()))
            {
                Core.ShowError(Config.LanguageTexts.GetText("err_owndata_required", "Please, give a last name and an e-mail address."));
                return false;
            }

            var data = new Dictionary<string, string>();
            // The keys are the settings column names from _fields plus "guid" and "newsletter".
            // Add throws on a duplicate, so no field may use either name.
            data.Add("guid", Core.UserIdentity._GUID.ToString());
            foreach (var edit in _edits)
                data.Add(edit.Key, edit.Value.Text.Trim());
            // The check box is sent as "1" or "0".
            data.Add("newsletter", chkNewsletter.Checked ? "1" : "0");

            // Any non-null answer counts as accepted.
            return Core.Response_Get(Core.UserIdentity.UserIdentity, true, MainType.fChangeOwnData, Request.Type.Set, data) != null;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (SaveData())
            {
                // The form reloads only after a save the server accepted.
                LoadData();
                Core.ShowInformation(Config.LanguageTexts.GetText("owndata_saved", "Your data have been changed."));
            }
            Cursor = Cursors.Default;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            tlpControls = new TableLayoutPanel();
            chkNewsletter = new CheckEdit();
            btnSave = new SimpleButton();
            btnClose = new SimpleButton();
            SuspendLayout();

            tlpControls.ColumnCount = 2;
            tlpControls.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tlpControls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpControls.Dock = DockStyle.Fill;
            tlpControls.Padding = new Padding(8);
            tlpControls.BackColor = Color.Transparent;

            for (int i = 0; i < _fields.GetLength(0); i++)
            {
                var label = new Label
                {
                    Text = Config.LanguageTexts.GetText(_fields[i, 1], _fields[i, 2]),
                    ForeColor = Color.White,
                    AutoSize = true,
                    Anchor = AnchorStyles.Left
                };
                var edit = new TextEdit { Name = "txt_" + _fields[i, 0], Dock = DockStyle.Fill };
                _edits.Add(_fields[i, 0], edit);
                tlpControls.Controls.Add(label, 0, i);
                tlpControls.Controls.Add(edit, 1, i);
            }

            chkNewsletter.Properties.Caption = Config.LanguageTexts.GetText("newsletter", "Newsletter");
            chkNewsletter.Properties.Appearance.ForeColor = Color.White;
            chkNewsletter.Properties.Appearance.Options.UseForeColor = true;
            tlpControls.Controls.Add(chkNewsletter, 1, _fields.GetLength(0));

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            btnClose.Text = Config.LanguageTexts.GetText("close", "Close");
            btnClose.Click += btnClose_Click;
            btnSave.Text = Config.LanguageTexts.GetText("save", "Save");
            btnSave.Click += btnSave_Click;
            buttons.Controls.Add(btnClose);
            buttons.Controls.Add(btnSave);
            tlpControls.Controls.Add(buttons, 1, _fields.GetLength(0) + 1);

            Appearance.BackColor = Color.FromArgb(88, 88, 88);
            Appearance.Options.UseBackColor = true;
            ClientSize = new Size(420, 360);
            Controls.Add(tlpControls);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmOwnData";
            StartPosition = FormStartPosition.CenterParent;
            Text = Config.LanguageTexts.GetText("changeowndata_t", "Change user data");
            ResumeLayout(false);
        }
    }
}
