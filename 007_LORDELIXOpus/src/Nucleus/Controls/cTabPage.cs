/*
 * A TabPage that keeps per-tab settings for close and menu buttons, a close confirmation and an
 * arbitrary Information object. The button flags are only stored, except that they widen the Text
 * the page reports. ShowCloseConfirm turns the stored text and caption into a Yes/No question.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace LORDELIX.Opus.Nucleus.Controls
{

	public class cTabPage : TabPage
    {
        private bool _showCloseButton;
        private bool _showMenuButton;
        private bool _confirmClose;
        private string _confirmCloseText;
        private string _confirmCloseCaption;
        private Object _information;
        private ContextMenuStrip _contextMenu;
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public cTabPage()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        /// <summary>
        /// Registers the page with the given container so it is disposed together with it; a null
        /// container throws before InitializeComponent runs.
        /// </summary>
        public cTabPage(System.ComponentModel.IContainer container)
        {
            ///
            /// Erforderlich für die Unterstützung des Windows.Forms-Klassenzusammensetzungsdesigners
            ///
            container.Add(this);

            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set { _showCloseButton = value; }
        }

        public bool ShowMenuButton
        {
            get { return _showMenuButton; }
            set { _showMenuButton = value; }
        }

        public bool ConfirmClose
        {
            get { return _confirmClose; }
            set { _confirmClose = value; }
        }

        public string ConfirmCloseText
        {
            get { return _confirmCloseText; }
            set { _confirmCloseText = value; }
        }

        public string ConfirmCloseCaption
        {
            get { return _confirmCloseCaption; }
            set { _confirmCloseCaption = value; }
        }

        public Object Information
        {
            get { return _information; }
            set { _information = value; }
        }

        /// <summary>
        /// The getter appends a run of blanks for each enabled button, while base.Text keeps the
        /// plain title. With ShowCloseButton set, a tab titled "Daten" reports "Daten" plus the
        /// first run, and with both flags set it reports both runs. Reading Text and assigning it
        /// back stores the blanks in base.Text, so they pile up.
        /// </summary>
        public override string Text
        {
            get
            {
                string _spaces = "";
                if (_showCloseButton == true) { _spaces = "         "; }
                if (_showMenuButton == true) { _spaces += "           "; }
                return base.Text + _spaces;
            }
            set { base.Text = value; }
        }

        public ContextMenuStrip Menu
        {
            get { return _contextMenu; }
            set { _contextMenu = value; }
        }

        /// <summary>
        /// Shows the stored text and caption with Yes and No buttons and hands the user's choice
        /// back as a DialogResult.
        /// </summary>
        internal DialogResult ShowCloseConfirm()
        {
            return MessageBox.Show(_confirmCloseText, _confirmCloseCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Disposes the designer container created in InitializeComponent before TabPage releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
