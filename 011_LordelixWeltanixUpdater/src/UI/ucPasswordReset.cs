/*
 * Runs a password reset for a user name typed into the control. A click starts a BackgroundWorker
 * whose DoWork batches lookups over the shared _comObject: the contact, an optional license row
 * for txtKdnr, and the contact's customer deliveries. It then checks the license, requires a
 * single contact with a mail address used only once, stores a new GUID on the contact and mails a
 * reset link carrying that GUID through the configured web service. Every failure path after the
 * contact is known logs a note with CreateTicket, and every message or control change from the
 * worker is marshalled to the UI thread with Invoke.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using LORDELIX.Cypher;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UpdaterLib.Kernel;

using Config = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;

namespace Lordelix.Weltanix.Updater.UI
{
    public class ucPasswordReset : UserControl
    {
        #region Declarations
        private const string weltanixUpdaterGuid = "00000000-0000-0000-0000-000000000000";
        private System.ComponentModel.IContainer components;
        public TextEdit txtUserNameForNewPassword;
        public Label lblUserNameForNewPassword;
        /// <summary>
        /// Set up once in the constructor; DoWork and CreateTicket each build a fresh ServerRequest
        /// from it, so no request state is shared between calls.
        /// </summary>
        private readonly Communication _comObject;
        public SimpleButton btnCancel;
        public SimpleButton btnPasswordReset;
        /// <summary>
        /// Customer number as text, assigned from outside; when it is non-empty DoWork adds a
        /// license lookup sent as an Int32 parameter, and when empty the license is judged from the
        /// contact's deliveries.
        /// </summary>
        public string txtKdnr;
        #endregion Declarations
        #region Initialize
        public ucPasswordReset()
        {
            _comObject = new Communication(weltanixUpdaterGuid, true);
            // The configured _timeout is multiplied by 60 * 1000, so a setting of 2 is passed as
            // 120000.
            _comObject.WebService = new LORDELIX.Opus.Nucleus.WebService.Service(Config.ProxyInformation.GenerateProxy(),
                                                                                (Config.ServiceInformation._timeout * 60 * 1000));
            _comObject.WebService.Initialize(Config.ServiceInformation._url, Config.ServiceInformation._name);
            InitializeComponent();
        }
        #endregion
        #region Button-Events
        /// <summary>
        /// Only hides the control; the typed user name stays in place.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Visible = false;
        }
        /// <summary>
        /// A new worker is created per click; its DoWork disables the controls and
        /// RunWorkerCompleted enables them again.
        /// </summary>
        private void btnPasswordReset_Click(object sender, EventArgs e)
        {
            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BwResetPassword_RunWorkerCompleted);
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(BwResetPassword_DoWork);
            bw.RunWorkerAsync();
        }
        #endregion
        #region BackgroundWorker
        private void BwResetPassword_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            #region Settings
            // DoWork runs off the UI thread, so these helpers re-invoke themselves through Invoke.
            EnableControls(false);
            SetCursor(Cursors.WaitCursor);
            // This early return still reaches RunWorkerCompleted, which re-enables the controls.
            if (string.IsNullOrEmpty(txtUserNameForNewPassword.Text))
            {
                ShowError(Config.LanguageTexts.GetText("fpu_username_missing", "Missing username"),
                          Config.LanguageTexts.GetText("fpu_username_insert", "Please enter a username"));
                return;
            }

            // Keeps the URL up to and including "/opus", e.g. "a/opus/b.asmx" gives "a/opus"; if
            // "/opus" is absent IndexOf returns -1 and only the first 4 characters remain.
            string resetPasswordUrl = Config.ServiceInformation._url.Substring(0, Config.ServiceInformation._url.IndexOf("/opus") + 5);
            // The new GUID is appended after "id=" when the mail body is built.
            resetPasswordUrl = string.Format("{0}/ResetPassword.aspx?id=", resetPasswordUrl);

            string kdnr = string.IsNullOrEmpty(txtKdnr) ? null : txtKdnr;
            #endregion Settings
            #region Preparations (Database)
            // Index 0 of the batch is always the contact lookup; later code reads guid and mail
            // from it.
            ServerRequest request = _comObject.CreateServerRequest();
            RequestObject rObj = request.CreateRequestObject(@"SELECT [guid], [mail] FROM tbContact WHERE [onlinename] = @onlinename");
            rObj.AddSQLParameter("@onlinename", DbType.String, txtUserNameForNewPassword.Text);
            request.AddRequestObject(rObj);

            // Only with a customer number does index 1 hold the license query, so the delivery
            // query ends up at index 1 or 2 and is read below as the last entry.
            if (!string.IsNullOrEmpty(kdnr))
            {
                rObj = request.CreateRequestObject(@"select fpclient from tbCustomerDelivery where kdnr_dh = @kdnr");
                rObj.AddSQLParameter("@kdnr", DbType.Int32, kdnr);
                request.AddRequestObject(rObj);
            }

            // Finds every customer delivery in which the contact appears in any role column or in
            // tbDeliveryContacts, grouped so each kdnr_dh and fpclient pair appears once.
            string onlyProductiveContactSql = "declare @contact int " +
                                              "set @contact = (select [guid] from tbContact where onlinename = @oname) " +
                                              "select cd.kdnr_dh, cd.fpclient from tbCustomerDelivery cd " +
                                              "inner join tbDeliveryContacts dc on dc.cdID = cd.kdnr_dh " +
                                              "where cd.adress = @contact or cd.k_rechnung = @contact or cd.k_admin = @contact or cd.k_anwendung = @contact or cd.k_installation = @contact " +
                                              "or dc.contactID = @contact group by kdnr_dh, cd.fpclient";

            rObj = request.CreateRequestObject(onlyProductiveContactSql);
            rObj.AddSQLParameter("@oname", DbType.String, txtUserNameForNewPassword.Text);

            request.AddRequestObject(rObj);
            // All queued queries go in one round trip; the returned request carries a Result per
            // request object in the same order.
            request = _comObject.Response_Get(request);

            // An error in any query aborts with the generic support message and no ticket, since
            // the contact id is not known yet.
            foreach (RequestObject ro in request.RequestObjects)
                if (ro.HasError)
                {
                    ShowError_CallSupport();
                    return;
                }

            if (!string.IsNullOrEmpty(kdnr))
            {
                try
                {
                    // An fpclient of 0 on the first license row means no license; any exception
                    // here, for instance when no row exists, is swallowed and the reset continues.
                    if (Convert.ToInt32(request.RequestObjects[1].Result.Tables[0].Rows[0]["fpclient"]) == 0)
                    {
                        ShowError_NoLicense();
                        return;
                    }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    // Exactly one delivery with fpclient 0 means no license, zero deliveries means
                    // the support message, and two or more deliveries skip the license check
                    // entirely.
                    if (request.RequestObjects[request.RequestObjects.Count - 1].Result.Tables[0].Rows.Count == 1)
                    {
                        if (Convert.ToInt32(request.RequestObjects[request.RequestObjects.Count - 1].Result.Tables[0].Rows[0]["fpclient"]) == 0)
                        {
                            ShowError_NoLicense();
                            return;
                        }
                    }
                    else if (request.RequestObjects[request.RequestObjects.Count - 1].Result.Tables[0].Rows.Count == 0)
                    {
                        ShowError_CallSupport();
                        return;
                    }
                }
                catch
                {
                }
            }
            

            // userId 0 marks "no contact found"; CreateTicket is only called once it is non-zero.
            int userId = 0;
            string email = null;

            // If several contacts share the online name, only the first returned row is used.
            DataSet requestResult = request.RequestObjects[0].Result;
            if (requestResult != null && requestResult.Tables.Count > 0 && requestResult.Tables[0].Rows.Count > 0)
            {
                userId = Convert.ToInt32(requestResult.Tables[0].Rows[0]["guid"]);
                email = null;
                if (requestResult.Tables[0].Rows[0]["mail"] != DBNull.Value)
                {
                    try
                    {
                        email = requestResult.Tables[0].Rows[0]["mail"].ToString();
                    }
                    catch { }
                }
            }

            // Missing mail or missing contact both end here; a ticket is only written when the
            // contact is known, because the ticket row is keyed by contact.
            if (string.IsNullOrEmpty(email) || userId == 0)
            {
                if (userId != 0)
                {
                    CreateTicket("Keine Emailadresse gepflegt.", userId);
                }

                ShowError_CallSupport();
                return;
            }

            // The same request object is reused for each following step, so its old request
            // objects are cleared and index 0 is the new query.
            request.RequestObjects.Clear();
            rObj = request.CreateRequestObject(@"SELECT count([mail]) from tbContact WHERE [mail] = @mail");
            rObj.AddSQLParameter("@mail", DbType.String, email);
            request.AddRequestObject(rObj);
            request = _comObject.Response_Get(request);

            if (request.RequestObjects[0].HasError)
            {
                CreateTicket("Anzahl der Emailadressen konnte nicht ermittelt werden.", userId);
                ShowError_CallSupport();
                return;
            }

            // COUNT returns one row; more than one contact with this address stops the reset and
            // logs the count in the ticket.
            if (Convert.ToInt32(request.RequestObjects[0].Result.Tables[0].Rows[0][0]) > 1)
            {
                CreateTicket(string.Format("Emailadresse wurde {0} mal vergeben.", request.RequestObjects[0].Result.Tables[0].Rows[0][0]), userId);
                ShowError_CallSupport();
                return;
            }

            // This GUID is the reset token: it is stored in newPasswordId and appended to the link
            // in the mail.
            string guidString = Guid.NewGuid().ToString();

            request.RequestObjects.Clear();
            rObj = request.CreateRequestObject(@"Update tbContact SET [newPasswordId] = @newPass WHERE [guid] = @guid");
            rObj.AddSQLParameter("@newPass", DbType.String, guidString);
            rObj.AddSQLParameter("@guid", DbType.Int32, userId);
            request.AddRequestObject(rObj);
            // The token is written before any mail is sent, so a later mail failure leaves the
            // token stored.
            request = _comObject.Response_Get(request);

            if (request.RequestObjects[0].HasError)
            {
                CreateTicket("Daten konnten in der Datenbank nicht aktualisiert werden.", userId);
                ShowError_CallSupport();
                return;
            }

            // GetText without a default is treated as unresolved when it returns the key itself,
            // which the comparisons below turn into null.
            string mailSubject = Config.LanguageTexts.GetText("fpu_mailsubject_passreset");
            string mailBody = Config.LanguageTexts.GetText("fpu_mailbody_passreset").Replace("#1", string.Format("{0}{1}", resetPasswordUrl, guidString));

            if (string.Compare(mailSubject, "fpu_mailsubject_passreset") == 0)
                mailSubject = null;

            if (string.Compare(mailBody, "fpu_mailbody_passreset") == 0)
                mailBody = null;
            #endregion Preparations (Database)
            #region MissingTextsLocal
            // Falls back to reading the texts straight from tbLanguageText, column lng_2.
            if (string.IsNullOrEmpty(mailSubject) || string.IsNullOrEmpty(mailBody))
            {
                request.RequestObjects.Clear();
                rObj = request.CreateRequestObject(@"SELECT [key], lng_2 FROM tbLanguageText WHERE [key] = 'fpu_mailsubject_passreset' OR [key] = 'fpu_mailbody_passreset'");
                request.AddRequestObject(rObj);
                request = _comObject.Response_Get(request);

                if (request.RequestObjects[0].HasError)
                {
                    // If that query fails, built-in English texts are used with the same #1 link
                    // placeholder.
                    mailSubject = "Reset the password for the weltanix Updater";

                    mailBody = @"You have requested through the weltanix updater a new password. Click on the link below if you want to reset your password." + Environment.NewLine +
                    @"#1" + Environment.NewLine + @"You should not have requested a new password, you can simply ignore this email." + Environment.NewLine + Environment.NewLine +
                    @"Sincerely," + Environment.NewLine + " Your weltanix support team" + Environment.NewLine + Environment.NewLine +
                    @"[This is an automatically generated message, please do not respond to the sender.]";
                    mailBody = mailBody.Replace("#1", string.Format("{0}{1}", resetPasswordUrl, guidString));
                }
                else
                {
                    requestResult = request.RequestObjects[0].Result;
                    // DataTable.Select filters the fetched rows by key; a missing key leaves that
                    // text null and the check below aborts.
                    DataRow[] rows = requestResult.Tables[0].Select("key='fpu_mailsubject_passreset'");
                    if (rows.Length > 0)
                        mailSubject = rows[0]["lng_2"].ToString();

                    rows = requestResult.Tables[0].Select("key='fpu_mailbody_passreset'");
                    if (rows.Length > 0)
                        mailBody = rows[0]["lng_2"].ToString().Replace("#1", string.Format("{0}{1}", resetPasswordUrl, guidString));
                }

            }
            #endregion MissingTextsLocal
            #region EmailSenden
            // Reached with a null text only when the table lookup lacked a key or returned empty
            // text.
            if (string.IsNullOrEmpty(mailSubject) || string.IsNullOrEmpty(mailBody))
            {
                CreateTicket("Betreff oder Text der Email konnten nicht ermittelt werden.", userId);
                ShowError_CallSupport();
                return;
            }

            // Token, recipient, subject and body are each passed through Hash.EncryptMessage with
            // their own key before sending.
            string token_Var = LORDELIX.Cypher.Hash.EncryptMessage("<mail-service-token>", "<mail-token-key>", Hash.HashAlgorithm.MD5);
            string to_Var = LORDELIX.Cypher.Hash.EncryptMessage(email, "<mail-recipient-key>", Hash.HashAlgorithm.MD5);
            string subject_Var = LORDELIX.Cypher.Hash.EncryptMessage(mailSubject, "<mail-subject-key>", Hash.HashAlgorithm.MD5);
            string body_Var = LORDELIX.Cypher.Hash.EncryptMessage(mailBody, "<mail-body-key>", Hash.HashAlgorithm.MD5);


            // SendEMail receives the four values in this fixed order: token, recipient, subject,
            // body.
            string[] mailObj = new string[4];
            mailObj[0] = token_Var;
            mailObj[1] = to_Var;
            mailObj[2] = subject_Var;
            mailObj[3] = body_Var;

            // The mail goes through Config._WebService, not through _comObject; a false return
            // logs the recipient address in a ticket.
            if (!Config._WebService.Service.SendEMail(mailObj))
            {
                CreateTicket(string.Format("Email konnte nicht an die Adresse {0} gesendet werden.", email), userId);
                ShowError_CallSupport();
                return;
            }

            ShowInformation(Config.LanguageTexts.GetText("fpu_passmailsended", "Email sent"),
                            Config.LanguageTexts.GetText("fpu_passwordsended", "An email with further instructions has been sent to your email address."));
            #endregion EmailSenden
        }
        /// <summary>
        /// Runs after every DoWork exit, early returns included, and restores the controls and the
        /// cursor.
        /// </summary>
        private void BwResetPassword_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            EnableControls(true);
            SetCursor(Cursors.Default);
        }
        #endregion BackgroundWorker
        #region SteuerungWindows
        /// <summary>
        /// When called from the worker thread it re-enters itself on the UI thread through a
        /// synchronous Invoke and returns.
        /// </summary>
        private void EnableControls(bool enable)
        {
            if (InvokeRequired)
            {
                Delegate_EnableControls del = new Delegate_EnableControls(EnableControls);
                Invoke(del, new object[] { enable });
                return;
            }
            txtUserNameForNewPassword.Enabled = enable;
            btnPasswordReset.Enabled = enable;
            btnCancel.Enabled = enable;
        }
        private void SetCursor(Cursor cursor)
        {
            if (InvokeRequired)
            {
                Delegate_SetCursor del = new Delegate_SetCursor(SetCursor);
                Invoke(del, new object[] { cursor });
                return;
            }
            this.Cursor = cursor;
        }
        #endregion
        #region ShowErrors
        /// <summary>
        /// Besides the message it resets the cursor, which RunWorkerCompleted sets again later.
        /// </summary>
        private void ShowError_CallSupport()
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_ShowErrorCallSupport(this.ShowError_CallSupport));
                return;
            }
            ShowError(Config.LanguageTexts.GetText("fpu_support_call", "Please contact the support"),
                           Config.LanguageTexts.GetText("fpu_errpassword", "Password could not be reset. Please contact our support."));
            SetCursor(Cursors.Default);
        }
        private void ShowError_NoLicense()
        {
            if (InvokeRequired)
            {
                // Reuses Delegate_ShowErrorCallSupport because that parameterless signature fits
                // this method as well.
                Invoke(new Delegate_ShowErrorCallSupport(this.ShowError_NoLicense));
                return;
            }
            ShowError(Config.LanguageTexts.GetText("fpu_support_call", "Please contact the support"),
                           Config.LanguageTexts.GetText("fpu_errlicense", "You have not a valid license. Please contact our support."));
            SetCursor(Cursors.Default);
        }
        private void ShowError(string title, string text)
        {
            if (InvokeRequired)
            {
                Delegate_ShowMessage del = new Delegate_ShowMessage(ShowError);
                Invoke(del, new object[] { title, text });
                return;
            }
            // An empty title selects the single-argument Core overload.
            if (string.IsNullOrEmpty(title))
            {
                Core.ShowError(text);
                return;
            }
            Core.ShowError(title, text);
        }
        private void ShowInformation(string title, string text)
        {
            if (InvokeRequired)
            {
                Delegate_ShowMessage del = new Delegate_ShowMessage(ShowInformation);
                Invoke(del, new object[] { title, text });
                return;
            }
            if (string.IsNullOrEmpty(title))
            {
                Core.ShowInformation(text);
                return;
            }
            Core.ShowInformation(title, text);
        }
        #endregion
        /// <summary>
        /// Logs a failed reset as a tbContact_Info row with the contact, the current local time, a
        /// fixed short text and the given message; the response is not checked, so a failed insert
        /// goes unnoticed.
        /// </summary>
        private void CreateTicket(string message, int userId)
        {
            ServerRequest request = _comObject.CreateServerRequest();
            RequestObject rObj = request.CreateRequestObject();

            string sql = "INSERT INTO tbContact_Info (contact, date_gen, text_short, text_long) VALUES(@contact, @date, @short, @long)";

            request.RequestObjects.Clear();
            rObj = request.CreateRequestObject(sql);
            rObj.AddSQLParameter("@contact", DbType.Int32, userId);
            rObj.AddSQLParameter("@date", DbType.DateTime, DateTime.Now);
            rObj.AddSQLParameter("@short", DbType.String, "Passwort zurücksetzen gescheitert");
            rObj.AddSQLParameter("@long", DbType.String, message);
            request.AddRequestObject(rObj);
            request = _comObject.Response_Get(request);
        }
        #region Designer generierter Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.btnPasswordReset = new DevExpress.XtraEditors.SimpleButton();
            this.txtUserNameForNewPassword = new DevExpress.XtraEditors.TextEdit();
            this.lblUserNameForNewPassword = new System.Windows.Forms.Label();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserNameForNewPassword.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPasswordReset
            // 
            this.btnPasswordReset.Location = new System.Drawing.Point(97, 77);
            this.btnPasswordReset.Name = "btnPasswordReset";
            this.btnPasswordReset.Size = new System.Drawing.Size(128, 23);
            this.btnPasswordReset.TabIndex = 13;
            this.btnPasswordReset.Text = "Passwort zurücksetzen";
            this.btnPasswordReset.Click += new System.EventHandler(this.btnPasswordReset_Click);
            // 
            // txtUserNameForNewPassword
            // 
            this.txtUserNameForNewPassword.Location = new System.Drawing.Point(97, 51);
            this.txtUserNameForNewPassword.Name = "txtUserNameForNewPassword";
            this.txtUserNameForNewPassword.Size = new System.Drawing.Size(256, 20);
            this.txtUserNameForNewPassword.TabIndex = 14;
            // 
            // lblUserNameForNewPassword
            // 
            this.lblUserNameForNewPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserNameForNewPassword.ForeColor = System.Drawing.Color.White;
            this.lblUserNameForNewPassword.Location = new System.Drawing.Point(-13, 54);
            this.lblUserNameForNewPassword.Name = "lblUserNameForNewPassword";
            this.lblUserNameForNewPassword.Size = new System.Drawing.Size(104, 13);
            this.lblUserNameForNewPassword.TabIndex = 15;
            this.lblUserNameForNewPassword.Text = "Benutzername:";
            this.lblUserNameForNewPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(225, 77);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(128, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ucPasswordReset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblUserNameForNewPassword);
            this.Controls.Add(this.txtUserNameForNewPassword);
            this.Controls.Add(this.btnPasswordReset);
            this.Name = "ucPasswordReset";
            this.Size = new System.Drawing.Size(358, 147);
            ((System.ComponentModel.ISupportInitialize)(this.txtUserNameForNewPassword.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Delegate types matching the helper signatures, used to re-invoke them through Invoke.
        /// </summary>
        private delegate void Delegate_EnableControls(bool enable);
        private delegate void Delegate_SetCursor(Cursor cursor);
        private delegate void Delegate_ShowMessage(string title, string text);
        private delegate void Delegate_ShowErrorCallSupport();
    }
}
