/*
 * Base WinForms form for the program's dialogs. InitializeComponent wires Load, Activated, Resize,
 * FormClosing and FormClosed to virtual handlers, so subclasses override those methods instead of
 * subscribing again. Loading fills control captions from their Tag keys and runs one resize pass,
 * activation registers the form with Core, and closing removes its menu entry. The protected Data_
 * methods each send one specific request through a new Communication object and return its string
 * result or DataSet, or null after an error tooltip. CheckInput and SetLanguageTexts walk the
 * control tree recursively.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.Controls;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using static LORDELIX.Opus.Nucleus.Core;
using DevExpress.XtraGrid.Views.Grid;
namespace LORDELIX.Opus.Minor.Pattern
{
    public class Dialogs : Form
    {
        public Dialogs()
        {
            InitializeComponent();
        }
        protected virtual void Form_Load(object sender, EventArgs e)
        {
            this.SetLanguageTexts(this);  //-->> Aufruf, Beschriftung:Label.
            // Runs the resize logic once on load, so a subclass's layout is applied before any
            // real Resize event arrives.
            Form_Resize(this, new EventArgs());
        }
        /// <summary>
        /// Empty hooks for subclasses; the base form does nothing on resize or closing.
        /// </summary>
        protected virtual void Form_Resize(object sender, EventArgs e)
        {
        }
        protected virtual void Form_Closing(object sender, FormClosingEventArgs e)
        {
        }
        protected virtual void Form_Activated(object sender, EventArgs e)
        {
            // Records this form as Core.ActiveForm on every activation and sets the main window
            // caption to the dialog's title with a " - " prefix.
            Core.ActiveForm = this;
            Core.MainWíndowText = " - " + this.Text;
            
        }
        protected virtual void Dialogs_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Any exception from removing the menu entry is swallowed, so closing always
            // completes.
            try
            {
                Core.RemoveMenuItem(this);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sends one request built from the main and sub request types, with p passed in order as
        /// its parameters, and returns the first request object's string result. Null means
        /// failure, and showError decides whether a tooltip explains it.
        /// </summary>
        protected string Data_Load(Request.MainType mainRequest, Request.Type subRequest, bool showError, params string[] p)
        {
            Communication com = new Communication (Core.UserIdentity);
                           com.WebService = Core.WebService;
            ServerRequest  sr = com.CreateServerRequest (true);
            RequestObject  ro = sr.CreateRequestObject ();
                           ro.CreateSpecificRequest (mainRequest, subRequest, new List<Object>(p));
                           sr.AddRequestObject (ro);
            sr = com.Response_Get (sr);
            // No response at all gets a generic load-failure tooltip, while a server-side error
            // shows the error text returned in the request object.
            if (sr == null)
            {
                if (showError == true)
                    Core.ShowToolTip (3, "Fehler", "Laden fehlgeschlagen, bitte versuchen sie es erneut");

                return null;
            }
            if (sr.RequestObjects [0].HasError == true)
            {
                if (showError == true)
                    Core.ShowToolTip (3, "Fehler", sr.RequestObjects [0].Error);

                return null;
            }
            return sr.RequestObjects [0].SpecificRequest.Result;
        }
        /// <summary>
        /// Same path as Data_Load, but returns the request's ResultData DataSet instead of the
        /// string result.
        /// </summary>
        protected DataSet Data_Load_AsDataSet(Request.MainType mainRequest, Request.Type subRequest, bool showError, params string[] p)
        {
            Communication com = new Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerRequest sr = com.CreateServerRequest(true);
            RequestObject ro = sr.CreateRequestObject();
            ro.CreateSpecificRequest(mainRequest, subRequest, new List<Object>(p));
            sr.AddRequestObject(ro);
            sr = com.Response_Get(sr);
            if (sr == null)
            {
                if (showError == true)
                    Core.ShowToolTip(3, "Fehler", "Laden fehlgeschlagen, bitte versuchen sie es erneut");

                return null;
            }
            if (sr.RequestObjects[0].HasError == true)
            {
                if (showError == true)
                    Core.ShowToolTip(3, "Fehler", sr.RequestObjects[0].Error);

                return null;
            }
            return sr.RequestObjects[0].SpecificRequest.ResultData;
        }
        /// <summary>
        /// Like Data_Load, except that errors are always shown, with a save-failure message when no
        /// response arrives.
        /// </summary>
        protected string Data_Save(Request.MainType mainRequest, Request.Type subRequest, params string[] p)
        {
            Communication com = new Communication(Core.UserIdentity);
                           com.WebService = Core.WebService;
            ServerRequest  sr = com.CreateServerRequest (true);
            RequestObject  ro = sr.CreateRequestObject ();
                           ro.CreateSpecificRequest (mainRequest, subRequest, new List<Object>(p));
                           sr.AddRequestObject (ro);
            sr = com.Response_Get (sr);
            if (sr == null)
            {
                Core.ShowToolTip (3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut");
                return null;
            }
            if (sr.RequestObjects[0].HasError == true)
            {
                Core.ShowToolTip(3, "Fehler", sr.RequestObjects[0].Error);
                return null;
            }
            return sr.RequestObjects[0].SpecificRequest.Result;
        }
        /// <summary>
        /// Sends the same save request as the overload above but checks each stage of the response
        /// separately; the bracketed numbers in the messages tell which check failed, 1 to 4 in
        /// order.
        /// </summary>
        protected string Data_Save (Request.MainType mainRequest, Request.Type subRequest, CheckList checkdata, params string[] p)
        {
            ServerRequest sr = null;
            Communication com = new Communication (Core.UserIdentity);
            com.WebService = Core.WebService;
            if (com == null)
            {
                Core.ShowToolTip (3, "Fehler", "Fehler beim Erstellen der com-Klasse");
                return null;
            }

            sr = com.CreateServerRequest (true);
            if (sr == null)
            {
                Core.ShowToolTip (3, "Fehler", "Fehler beim Erstellen des ServerRequests");
                return null;
            }
            RequestObject ro = sr.CreateRequestObject ();
            if (sr == null)
            {
                Core.ShowToolTip (3, "Fehler", "Fehler beim Erstellen des RequestObjects");
                return null;
            }

            ro.CreateSpecificRequest (mainRequest, subRequest, new List<Object> (p));
            sr.AddRequestObject (ro);
            sr = com.Response_Get (sr);
            if (sr == null)
            {
                Core.ShowToolTip (3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut");
                return null;
            }

            if (sr.RequestObjects == null)
            {
                Core.ShowToolTip (3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut [1]");
                return null;
            }

            if (sr.RequestObjects.Count == 0)
            {
                Core.ShowToolTip (3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut [2]");
                return null;
            }

            if (sr.RequestObjects [0] == null)
            {
                Core.ShowToolTip (3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut [3]");
                return null;
            }

            if (sr.RequestObjects [0].HasError == true)
            {
                // The server error is prefixed with "Dialog.cs:" to mark where it was reported.
                Core.ShowToolTip (3, "Fehler", "Dialog.cs:" + sr.RequestObjects [0].Error);
                return null;
            }

            if (sr.RequestObjects [0].SpecificRequest == null)
            {
                Core.ShowToolTip (3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut [4]");
                return null;
            }

            return sr.RequestObjects [0].SpecificRequest.Result;
        }
        /// <summary>
        /// Always sends the Loeschen sub request for the main type, with p as its parameters, and
        /// shows any failure.
        /// </summary>
        protected string Data_Delete(Request.MainType mainRequest, params string[] p)
        {
            Communication com = new Communication(Core.UserIdentity);
                           com.WebService = Core.WebService;
            ServerRequest  sr = com.CreateServerRequest (true);
            RequestObject  ro = sr.CreateRequestObject();
                           ro.CreateSpecificRequest (mainRequest, Request.Type.Loeschen, new List<Object>(p)); 
                           sr.AddRequestObject (ro);
            sr = com.Response_Get(sr);
            if (sr == null)
            {
                Core.ShowToolTip(3, "Fehler", "Löschen fehlgeschlagen, bitte versuchen sie es erneut");
                return null;
            }
            if (sr.RequestObjects[0].HasError == true)
            {
                Core.ShowToolTip(3, "Fehler", sr.RequestObjects[0].Error);
                return null;
            }
            return sr.RequestObjects[0].SpecificRequest.Result;
        }
        /// <summary>
        /// Sends the same request as the overload without checkData and handles failures the same
        /// way.
        /// </summary>
        protected string Data_Delete(Request.MainType mainRequest, CheckList checkData, params string[] p)
        {
            Communication com = new Communication(Core.UserIdentity);
                           com.WebService = Core.WebService;
            ServerRequest  sr = com.CreateServerRequest (true);
            RequestObject  ro = sr.CreateRequestObject ();
                           ro.CreateSpecificRequest (mainRequest, Request.Type.Loeschen, new List<Object>(p));   
                           sr.AddRequestObject (ro);
            sr = com.Response_Get (sr);
            if (sr == null)
            {
                Core.ShowToolTip (3, "Fehler", "Löschen fehlgeschlagen, bitte versuchen sie es erneut");
                return null;
            }
            if (sr.RequestObjects [0].HasError == true)
            {
                Core.ShowToolTip (3, "Fehler", sr.RequestObjects [0].Error);
                return null;
            }
            return sr.RequestObjects [0].SpecificRequest.Result;
        }
        protected virtual void SetInformation()
        {
        }
        protected virtual void SetDataGridHeader()
        {
        }
        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        protected virtual CheckList GetCheckData()
        {
            return null;
        }
        protected virtual void SetDataGridHeader(DataGridView dgv)
        {
            try
            {
                // The guid column is shown only in debug mode and captioned with the loaded "id_t"
                // text. A grid without that column throws, and the empty catch skips both lines.
                dgv.Columns["guid"].Visible = Core.DebugMode;
                dgv.Columns["guid"].HeaderText = Core.GetLoadedText("id_t");
            }
            catch
            {
            }
        }
        #region Controltexts
        /// <summary>
        /// Returns false when any enabled Textfeld with CheckInput set, whether c itself or a
        /// nested control, has empty text, and paints each such field yellow. Fields that pass keep
        /// their colour, so earlier yellow marks are not cleared here.
        /// </summary>
        protected virtual bool CheckInput(Control c)
        {
            bool Result = true;
            // Exact type comparison, so controls derived from Textfeld are not checked.
            if (c.GetType() == typeof(Textfeld))
            {
                if (c.Enabled == true)
                {
                    if (((Textfeld)c).CheckInput == true)
                    {
                        if (c.Text == null || c.Text.Length == 0)
                        {
                            c.BackColor = System.Drawing.Color.Yellow;
                            Result = false;
                        }
                    }
                }
            }
            foreach (Control ControlItem in c.Controls)
            {
                // Every child is checked even after a failure, so all empty required fields are
                // marked in one pass, not only the first.
                if (ControlItem.Controls.Count > 0)
                {
                    if (!CheckInput(ControlItem))
                    {
                        Result = false;
                    }
                }
                if (ControlItem.GetType() == typeof(Textfeld))
                {
                    if (ControlItem.Enabled == true)
                    {
                        if (((Textfeld)ControlItem).CheckInput == true)
                        {
                            if (ControlItem.Text == null || ControlItem.Text.Length == 0)
                            {
                                ControlItem.BackColor = System.Drawing.Color.Yellow;
                                Result = false;
                            }
                        }
                    }
                }
            }
            return Result;
        }
        public void SetLanguageTexts(Control ctrl)
        {
            Dialogs.SetLanguageTexts_(ctrl);
        }
        public static void SetLanguageTexts_(Control ctrl)
        {
            // Tag holds the text key and Core.GetLoadedText supplies the caption; any exception
            // leaves the control's old text in place.
            if (ctrl.Tag != null)
            {
                if (!String.IsNullOrEmpty(ctrl.Tag.ToString()))
                {
                    try
                    {
                        ctrl.Text = Core.GetLoadedText(ctrl.Tag.ToString());
                    }
                    catch
                    {
                    }
                }
            }
            // Children are handled depth-first, so one call on the form gives every nested control
            // with a Tag its text.
            foreach (Control ChildControl in ctrl.Controls)
            {
                Dialogs.SetLanguageTexts_(ChildControl);
            }
            // Only an exact ListView gets its column headers translated; a header whose Tag is
            // null throws on ToString and is skipped by the catch.
            if (ctrl.GetType() == typeof(ListView))
            {
                foreach (ColumnHeader ch in ((ListView)ctrl).Columns)
                {
                    try
                    {
                        ch.Text = Core.GetLoadedText(ch.Tag.ToString());
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion
        #region component designer generated code
        protected System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when called with disposing true, then lets the
            // base form release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets up a borderless form and wires the five form events to the virtual handlers above,
        /// which is why overrides take effect without subscribing.
        /// </summary>
        protected void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Dialogs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(962, 478);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Dialogs";
            this.Text = "Dialogs";
            this.Load += new System.EventHandler(this.Form_Load);
            this.Activated += new System.EventHandler(this.Form_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Dialogs_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Resize += new System.EventHandler(this.Form_Resize);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
