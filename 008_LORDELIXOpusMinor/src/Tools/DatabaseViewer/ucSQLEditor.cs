/*
 * Lets the user type SQL into a rich text box and colours its comments and keywords again on every
 * text change. It then sends the text to the server on a background worker and shows each returned
 * table on its own tab. The constructor loads the keyword list and the Load handler opens the
 * server connection. TextChanged runs FindKeyWords, which also enables the execute button when
 * there is text. F5 or the button disables the editor, shows a wait panel and starts the worker.
 * The worker hands its result to ShowResult, which switches to the UI thread and enables the
 * editor again, and the completed handler removes the wait panel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;

namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    public partial class ucSQLEditor : UserControl
    {
        /// <summary>
        /// Each entry's Text is used as a regular expression together with a colour and a font
        /// style, and FindKeyWords applies the entries in list order.
        /// </summary>
        private KeyWordList _keyWords;
        /// <summary>
        /// Stays null when creating the connection in the Load handler throws.
        /// </summary>
        private Communication _comObject;

        public ucSQLEditor()
        {
            InitializeComponent();

            // The keyword list is read once per control instance from a resource string.
            _keyWords = KeyWordList.Deserialize(Minor.Properties.Resources.SQLEditor_KeyWords);
        }

        private void ucSQLEditor_Load(object sender, EventArgs e)
        {
            System.Drawing.Graphics g = this.txtSQLText.CreateGraphics();
            // The tab stop is twice the truncated width of "M" in the editor font; for example, an
            // "M" measured at 8.9 px gives 8, so the tab stop is at 16 px.
            int dis = (int)g.MeasureString("M", this.txtSQLText.Font).Width;
            txtSQLText.SelectionTabs = new int[] { (int)(dis * 2) };

            try
            {
                _comObject = new Communication(Core.UserIdentity, true) { WebService = Core.WebService };
            }
            catch
            {
                // The exception is swallowed, so the control still loads without a server
                // connection.
                _comObject = null;
            }
        }

        private void txtSQLText_TextChanged(object sender, EventArgs e)
        {
            FindKeyWords();
        }

        /// <summary>
        /// Works in three passes over the whole text: reset everything to black regular, colour
        /// line comments and block comments slate gray, then colour keywords. The box is hidden
        /// while the selection moves from match to match.
        /// </summary>
        private void FindKeyWords()
        {
            txtSQLText.SuspendLayout();
            txtSQLText.Visible = false;

            // Every pass moves the selection, so the caret is saved here and restored at the end.
            int originalIndex = txtSQLText.SelectionStart;

            txtSQLText.SelectionStart = 0;
            txtSQLText.SelectionLength = txtSQLText.Text.Length;
            txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, System.Drawing.FontStyle.Regular);
            txtSQLText.SelectionColor = System.Drawing.Color.Black;

            // Zeilenkommentare suchen und gefunden Text als Kommentar markieren
            int selectionStart = -1;
            int selectionEnd = -1;
            do
            {
                // Searching from the previous hit plus one finds each "--" once; the initial -1
                // makes the first search start at 0.
                selectionStart = txtSQLText.Text.IndexOf("--", selectionStart + 1);
                if (selectionStart != -1)
                {
                    // Ende der Zeile suchen
                    selectionEnd = txtSQLText.Text.IndexOf("\n", selectionStart);
                    // A comment on the last line has no newline, so it runs to the end of the
                    // text.
                    if (selectionEnd == -1)
                    {
                        selectionEnd = txtSQLText.Text.Length;
                    }

                    // Kommentar markieren
                    txtSQLText.SelectionStart = selectionStart;
                    txtSQLText.SelectionLength = selectionEnd - selectionStart;
                    txtSQLText.SelectionColor = System.Drawing.Color.SlateGray;
                    txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, System.Drawing.FontStyle.Regular);

                    // restlichen Text als normal markieren
                    txtSQLText.SelectionStart = selectionEnd + 1;
                    txtSQLText.SelectionLength = txtSQLText.Text.Length - selectionEnd;
                    txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, System.Drawing.FontStyle.Regular);
                    txtSQLText.SelectionColor = System.Drawing.Color.Black;
                }
            } while (selectionStart != -1);

            // Blockkommentare suchen und gefunden Text als Kommentar markieren
            do
            {
                // selectionStart is -1 again when the line-comment loop ends, so this search also
                // starts at index 0.
                selectionStart = txtSQLText.Text.IndexOf("/*", selectionStart + 1);
                if (selectionStart != -1)
                {
                    // Ende des Kommentars suchen
                    selectionEnd = txtSQLText.Text.IndexOf("*/", selectionStart);
                    if (selectionEnd == -1)
                    {
                        selectionEnd = txtSQLText.Text.Length;
                    }
                    else
                    {
                        selectionEnd += 2;
                    }

                    // Kommentar markieren
                    txtSQLText.SelectionStart = selectionStart;
                    txtSQLText.SelectionLength = selectionEnd - selectionStart;
                    txtSQLText.SelectionColor = System.Drawing.Color.SlateGray;
                    txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, System.Drawing.FontStyle.Regular);

                    // restlichen Text als normal markieren
                    txtSQLText.SelectionStart = selectionEnd + 1;
                    txtSQLText.SelectionLength = txtSQLText.Text.Length - selectionEnd;
                    txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, System.Drawing.FontStyle.Regular);
                    txtSQLText.SelectionColor = System.Drawing.Color.Black;
                }
            } while (selectionStart != -1);

            foreach (KeyWord kw in _keyWords)
            {
                // Matching ignores case, and a new Regex is built for every keyword on every text
                // change.
                Regex r = new Regex(kw.Text, RegexOptions.IgnoreCase);
                for (Match m = r.Match(txtSQLText.Text); m.Success; m = m.NextMatch())
                {
                    bool corr = true;
                    // ist das nächste Zeichen kein Trennzeichen -> Schlüsselwort nicht markieren
                    // ist das vorherige Zeichen kein Trennzeichen -> Schlüsselwort nicht markieren
                    if (!kw.Text.StartsWith("'") && !kw.Text.StartsWith("@"))
                    {
                        if (m.Index > 0)
                        {
                            string sign = txtSQLText.Text.Substring(m.Index - 1, 1);
                            // CheckSign is true for letters, digits, underscore, square brackets
                            // and @. So "SELECTED" is not coloured as SELECT, while "(SELECT" is.
                            if (CheckSign(sign))
                            {
                                corr = false;
                            }
                        }

                        if (corr && txtSQLText.Text.Length > (m.Index + m.Length))
                        {
                            string sign = txtSQLText.Text.Substring(m.Index + m.Length, 1);
                            if (CheckSign(sign))
                            {
                                corr = false;
                            }
                        }
                    }

                    if (corr)
                    {
                        txtSQLText.Select(m.Index, m.Length);
                        // Only text still black is coloured, so comments stay gray and an earlier
                        // keyword wins over a later overlapping one.
                        if (txtSQLText.SelectionColor == System.Drawing.Color.Black)
                        {
                            txtSQLText.SelectionColor = kw.Color;
                            txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, kw.FontStyle);
                        }
                    }
                }
            }

            // start editing at original position
            txtSQLText.SelectionStart = originalIndex;
            txtSQLText.SelectionLength = 0;

            // if cursor at end set default format
            if (txtSQLText.Text.Length <= originalIndex)
            {
                txtSQLText.SelectionFont = new System.Drawing.Font(txtSQLText.Font, System.Drawing.FontStyle.Regular);
                txtSQLText.SelectionColor = System.Drawing.Color.Black;
            }

            // An empty editor cannot be executed, and this enabled state is also what F5 checks.
            btnExecute.Enabled = !string.IsNullOrEmpty(txtSQLText.Text);

            txtSQLText.ResumeLayout();
            txtSQLText.Visible = true;
            txtSQLText.Focus();

            // Die Cursorposition wieder an dieselbe Stelle in den Text stellen
            txtSQLText.SelectionStart = originalIndex;
            txtSQLText.SelectionLength = 0;

        }

        private bool CheckSign(string str)
        {
            Regex r = new Regex(@"[^a-zA-Z0-9_\[\]@]");
            return !r.IsMatch(str);
        }

        private void txtSQLText_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 is always marked handled, but it executes only while the button is enabled, that
            // is, with text present and no run in progress.
            if (e.KeyCode == Keys.F5)
            {
                e.Handled = true;
                if (btnExecute.Enabled)
                {
                    btnExecute_Click(btnExecute, new EventArgs());
                }
            }
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            xtcResult.TabPages.Clear();

            // The editor and button stay disabled until ShowResult runs on every path of the
            // worker.
            gcSQLText.Enabled = false;
            btnExecute.Enabled = false;

            ShowWaitPanel(true, gcResult);

            System.ComponentModel.BackgroundWorker bwExecuteSQL = new System.ComponentModel.BackgroundWorker();
            bwExecuteSQL.RunWorkerCompleted += BwExecuteSQL_RunWorkerCompleted;
            bwExecuteSQL.DoWork += BwExecuteSQL_DoWork;
            // A new worker is created per run, and the text is passed as its argument because
            // DoWork does not run on the UI thread.
            bwExecuteSQL.RunWorkerAsync(txtSQLText.Text);
        }

        private void BwExecuteSQL_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A null _comObject throws here, and the worker reports that exception through e.Error
            // in the completed handler.
            ServerRequest serverRequest = _comObject.CreateServerRequest();
            RequestObject requestObject = serverRequest.CreateRequestObject();
            requestObject.SQL = e.Argument as string;
            serverRequest.AddRequestObject(requestObject);

            // Response holen
            serverRequest = _comObject.Response_Get(serverRequest);

            // Check ob ein Fehler im ServerRequest vorhanden ist
            foreach (RequestObject ro in serverRequest.RequestObjects)
            {
                if (ro.HasError)
                {
                    // The first request object with an error stops processing; ShowResult(null)
                    // still enables the editor again.
                    Core.ShowToolTip(3, "Fehler", ro.Error);
                    ShowResult(null);
                    return;
                }
            }

            // Only the first request object's result is read, matching the single object added
            // above.
            System.Data.DataSet ds = serverRequest.RequestObjects[0].Result;

            // A missing or table-less result still goes through ShowResult so the controls are
            // enabled again.
            if (ds == null || ds.Tables.Count == 0)
            {
                ShowResult(null);
                return;
            }

            ShowResult(ds);
        }

        private void BwExecuteSQL_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Called without a parent, which only matters for showing; hiding removes every wait
            // panel found by name.
            ShowWaitPanel(false);

            // e.Error holds any exception thrown in DoWork, such as a failed server call.
            if (e.Error != null)
            {
                Core.ShowToolTip(3, "Fehler", e.Error.Message);
                ShowResult(null);
            }
        }

        private delegate void Delegate_ShowResult(DataSet ds);

        private void ShowResult(DataSet ds)
        {
            // When called from the worker thread, Invoke blocks until the UI thread has run the
            // same method with the same data set.
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ShowResult(ShowResult), new object[] { ds });
                return;
            }

            if (ds != null)
            {
                foreach (System.Data.DataTable dt in ds.Tables)
                {
                    // One tab per table, titled with the table's name, each showing a ucResult
                    // filled with that table.
                    XtraTabPage tp = xtcResult.TabPages.Add(dt.TableName);
                    ucResult ucResult = new ucResult(dt) { Dock = DockStyle.Fill };
                    tp.Controls.Add(ucResult);
                }
            }

            gcSQLText.Enabled = true;
            btnExecute.Enabled = true;
        }

        private delegate void Delegate_ShowWaitPanel(bool show, params Control[] parent);

        private void ShowWaitPanel(bool show, params Control[] parent)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ShowWaitPanel(ShowWaitPanel), new object[] { show, parent });
                return;
            }

            // Searches all nested controls, so a panel added inside gcResult is also found.
            Control[] ctls = this.Controls.Find("__WAIT__", true);

            if (!show)
            {
                foreach (Control c in ctls)
                {
                    c.Parent.Controls.Remove(c);
                }

                return;
            }

            // An existing wait panel is reused and brought to the front instead of adding a second
            // one.
            if (ctls.Length != 0)
            {
                ctls[0].BringToFront();
                return;
            }

            uc_Wait _wait = new uc_Wait()
            {
                Name = "__WAIT__",
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            // Only the first given parent is used, and without one the panel covers this whole
            // control.
            if (parent.Length != 0)
            {
                parent[0].Controls.Add(_wait);
            }
            else
            {
                this.Controls.Add(_wait);
            }

            _wait.Show();
            _wait.BringToFront();
        }

        private void txtSQLText_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                // Marks Tab as an input key so it reaches the editor as text instead of moving the
                // focus.
                e.IsInputKey = true;
            }
        }
    }
}
