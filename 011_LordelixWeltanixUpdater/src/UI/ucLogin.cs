/*
 * Builds a login panel that collects a number, user name and password, checks them locally and
 * sends a logon request through Core, then raises OnUserLoggedOn so the host can move on. During
 * construction it fills the language picker, applies translated label texts and tries to prefill
 * txtKdnr from an opus_dealerinfo.dht table located through a configuration directory or the
 * registry. On Load it asks the AutoLogin helper for stored credentials and, once all three fields
 * hold text, runs the same click handler a user would. Helpers that touch controls move themselves
 * onto the UI thread with Invoke.
 */
using LORDELIX.Cypher;
using LORDELIX.DHTable;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using static LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using Configuration = LORDELIX.Weltanix.UpdaterLib.Kernel.Configuration;
using Core = LORDELIX.Weltanix.UpdaterLib.Kernel.Core;
using Request = LORDELIX.Opus.Nucleus.Core.Request;
using LORDELIX.Opus.Nucleus.Data;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Lordelix.Weltanix.Updater.UI
{
	/// <summary>
	/// User control hosting the login fields and an overlaid password-reset panel; the host
	/// subscribes to OnUserLoggedOn to learn when a logon succeeded.
	/// </summary>
	public class ucLogin : System.Windows.Forms.UserControl
	{
		internal delegate void Delegate_OnUserLoggedOn(ucLogin login);
		internal delegate void Delegate_OnLanguageChanged();

		private delegate void Delegate_EnableControls(bool enable);
		private delegate void Delegate_SetCursor(System.Windows.Forms.Cursor cursor);
		private delegate void Delegate_ShowMessage(string title, string text);
		private delegate void Delegate_ShowErrorCallSupport();

		/// <summary>
		/// Raised only after a successful server logon; when it has a subscriber, the click handler
		/// returns without re-enabling the controls.
		/// </summary>
		internal event Delegate_OnUserLoggedOn OnUserLoggedOn;
		internal event Delegate_OnLanguageChanged OnLanguageChanged;
		/// <summary>
		/// Stays false until the constructor finishes, so that setting leLanguage.EditValue during
		/// construction does not reload texts through leLanguage_EditValueChanged.
		/// </summary>
		private readonly bool _initialized;
        /// <summary>
        /// Server connection used only by CreateTicket in this class; the logon itself goes through
        /// Core.Response_Get.
        /// </summary>
        private readonly Communication _comObject;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblKdnr;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.Label lblPassword;
		private DevExpress.XtraEditors.TextEdit txtKdnr;
		private DevExpress.XtraEditors.TextEdit txtUserName;
		private DevExpress.XtraEditors.LookUpEdit leLanguage;
		private DevExpress.XtraEditors.SimpleButton btnLogin;
		private CustomTxtPassword txtPassword;
		private CheckBox chkKeepMeLoggedIn;
		private LinkLabel linklblPasswordForgot;
		private ucPasswordReset ucPasswordReset;

		public ucLogin()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent, so it replaces the Black background set by the
			// designer code.
			BackColor = Color.Transparent;

            _comObject = new Communication("YOUR_APPLICATION_ID", true);
            // The timeout is multiplied by 60 * 1000, so it is read as minutes; for example, 5
            // becomes 300000 milliseconds.
            _comObject.WebService = new LORDELIX.Opus.Nucleus.WebService.Service(ProxyInformation.GenerateProxy(), ServiceInformation._timeout * 60 * 1000);
            _comObject.WebService.Initialize(ServiceInformation._url, ServiceInformation._name);


			leLanguage.Properties.DataSource = LanguageTexts._Languages;
			leLanguage.Properties.ShowFooter = false;
			leLanguage.Properties.ShowHeader = false;
			leLanguage.Properties.Columns.Add(new LookUpColumnInfo("kuerzel"));
			leLanguage.Properties.DisplayMember = "kuerzel";
			leLanguage.Properties.ValueMember = "guid";
			// The drop-down height is shrunk only for short lists. With 3 languages it shows 3
			// rows, and with 10 it keeps the editor default.
			if (LanguageTexts._Languages.Rows.Count < 7)
			{
				leLanguage.Properties.DropDownRows = LanguageTexts._Languages.Rows.Count;
			}
			if (LanguageTexts.LoadedLanguage == 0)
			{
				// With no language loaded yet, the row named 'Deutsch' is chosen; the [0] index
				// requires such a row to exist in the table.
				leLanguage.EditValue = Convert.ToInt32(LanguageTexts._Languages.Select("name='Deutsch'")[0]["guid"]);
            }
			else
			{
				leLanguage.EditValue = LanguageTexts.LoadedLanguage;
            }
			SetLanguageTexts();

			GetCustomerNumber();
			_initialized = true;
		}

		/// <summary>
		/// Fills the name and password and runs the normal login path; the handler ignores its
		/// sender and args, so nulls are accepted.
		/// </summary>
		public void AutoLogin(string username, string password)
		{
			txtUserName.Text = username;
			txtPassword.Text = password;
			btnLogin_Click(null, null);
		}

		private void txtKdnr_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Keys.Return and Keys.Enter share the value 13, so either test matches the Enter key;
			// marking the event handled stops the key from being processed further.
			if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.Enter)
			{
				txtUserName.Focus();
				e.Handled = true;
			}
		}

		private void txtUserName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.Enter)
			{
				txtPassword.Focus();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Enter in the password field submits the form directly, the same as clicking the login
		/// button.
		/// </summary>
		private void txtPassword_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.Enter)
			{
				btnLogin_Click(btnLogin, new EventArgs());
				e.Handled = true;
			}
		}

		private void leLanguage_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!_initialized)
			{
				return;
			}

			// Controls stay disabled while LoadTexts runs and the listeners of OnLanguageChanged
			// redraw, then are enabled again.
			Cursor = Cursors.WaitCursor;
			EnableControls(false);
			LanguageTexts.LoadTexts(leLanguage.EditValue.ToString());
			SetLanguageTexts();
			if (OnLanguageChanged != null)
			{
				OnLanguageChanged();
			}
			EnableControls(true);
			Cursor = Cursors.Default;
		}

		private void btnLogin_Click(object sender, System.EventArgs e)
		{
			bool loginAllowed = true;
			// Resolves to the parent of the application directory plus
			// projects/tables/opus_dealerinfo.dht, using the platform separator.
			string filename = Path.Combine(Configuration._ApplicationPath, string.Format("..{0}projects{0}tables{0}opus_dealerinfo.dht", Path.DirectorySeparatorChar));
			Control focusControl = null;
			EnableControls(false);
			Cursor = Cursors.WaitCursor;

			//Read Kdnr from opus_dealerinfo.dht
			if (File.Exists(filename))
			{
				try
				{
					var jdTablehandling = new CSimpleTableEditor();
					jdTablehandling.ReadFile(filename);
					// Every row whose first column exactly and case-sensitively equals HAUSADRESSE
					// overwrites txtKdnr, so the last such row wins. An empty column 18 in any
					// such row blocks the login.
					for (long row = 0; row < jdTablehandling.GetRowCount(); row++)
					{
						if (string.Compare(jdTablehandling.GetString(0, row, string.Empty), "HAUSADRESSE") == 0)
						{
							string tmpStr = jdTablehandling.GetString(1, row, null);
							txtKdnr.Text = tmpStr;

							if (string.IsNullOrEmpty(jdTablehandling.GetString(18, row, string.Empty)))
							{
								loginAllowed = false;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// A read failure is shown and traced but does not block the login; the value
					// already in txtKdnr is then used.
					MessageBox.Show(ex.Message, "Warn6");
					Core._Trace.Warning("Warn6 Could not read opus_dealerinfo.dht: " + ex.Message);
				}
			}

			if (!loginAllowed)
			{
				Core._Trace.Warning("User can not login with this type of license.");
				ShowError(null, LanguageTexts.GetText("err_nodownloadright", "With your license you can not log on to the server."));
			}

			// The checks run in sequence and each one is guarded by loginAllowed, so only the
			// first failing field shows a message and receives focus.
			if (loginAllowed)
			{
				if (string.IsNullOrEmpty(txtKdnr.Text))
				{
					Core.ShowError(LanguageTexts.GetText("err_nokdnr", "Please, give an customer number."));
					loginAllowed = false;
					focusControl = txtKdnr;
				}
				else
				{
					try
					{
						// Non-numeric or overflowing text makes Convert throw, and values below
						// 10000 are thrown on purpose. For example, "abc" and "9999" are both
						// rejected and cleared, while "12345" passes.
						int k = Convert.ToInt32(txtKdnr.Text);
						if (k < 10000)
						{
							throw new Exception();
						}
					}
					catch
					{
						Core.ShowError(LanguageTexts.GetText("err_nokdnr", "Please, give an customer number."));
						txtKdnr.Text = null;
						loginAllowed = false;
						focusControl = txtKdnr;
					}
				}
			}
			if (loginAllowed && string.IsNullOrEmpty(txtUserName.Text))
			{
				Core.ShowError(LanguageTexts.GetText("err_noname", "Please, give a user name."));
				loginAllowed = false;
				focusControl = txtUserName;
			}
			if (loginAllowed && string.IsNullOrEmpty(txtPassword.Text))
			{
				Core.ShowError(LanguageTexts.GetText("err_nopwd", "Please, give a password."));
				loginAllowed = false;
				focusControl = txtPassword;
			}

			//Check login and start the main dialog.
			if (loginAllowed)
			{
				// The server receives the user name, a SHA512 hash of the password, a fresh GUID,
				// the number and a fixed client string, in that order.
				var data = new[] { txtUserName.Text, Hash.GetHashFromString(txtPassword.Text, Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), txtKdnr.Text, "FunplanUpdater" };
				var result = Core.Response_Get(null, false, Request.MainType.User, Request.Type.UserLogon, data);
				// A null or empty response is treated as a failed logon.
				if (!string.IsNullOrEmpty(result))
				{
					// get UserInformation
					var ident = new User();
					ident.SetUserInformations(result);
					Core.Kdnr_dh = Convert.ToInt32(txtKdnr.Text);
					// Core.UserIdentity must be set before the settings request, because that call
					// reads its arguments from Core.UserIdentity.
					Core.UserIdentity = ident;
					//Get user settings
					Core.UserIdentity.SetFields(Core.Response_Get(Core.UserIdentity.UserIdentity, true, Request.MainType.User, Request.Type.UserSettings, Core.UserIdentity._GUID.ToString()));
					try
					{
						// The plain password is RSA-encrypted with the server public key and kept
						// Base64-encoded in Core.Password. An encryption error is only written to
						// the console, and the logon continues.
						byte[] data_encrypted = Crypt.RSAEncrypt(txtPassword.Text, Core.GetPublicKey());
						Core.Password = Convert.ToBase64String(data_encrypted);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.Message + " " + ex.StackTrace);
					}

					LORDELIX.AutoLogin.Config configAutoLogIn = new LORDELIX.AutoLogin.Config();

					if (chkKeepMeLoggedIn.Checked)
					{
						// When the checkbox is ticked, the entered values are handed to the
						// AutoLogin config under WeltanixUpdaterAL.config, which ucLogin_Load
						// reads back later.
						configAutoLogIn.Get_Config("WeltanixUpdaterAL.config", txtKdnr.Text, txtUserName.Text, txtPassword.Text);
					}
					//Start main dialog
					if (OnUserLoggedOn != null)
					{
						OnUserLoggedOn(this);
						// This early return leaves the controls disabled and the wait cursor in
						// place. Without a subscriber, execution falls through and the form
						// becomes usable again.
						return;
					}
				}
				else
				{
					Core.ShowError(LanguageTexts.GetText("LogOnError"));
				}
			}
			EnableControls(true); //enable all controls again, the login was not OK
			if (focusControl != null)
			{
				focusControl.Focus();
			}
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// Reveals the overlay reset panel, which the designer places over the whole control, and
		/// copies the current name and number into it.
		/// </summary>
		private void linklblPasswordForgot_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ucPasswordReset.Visible = true;
			ucPasswordReset.txtUserNameForNewPassword.Text = txtUserName.Text;
			ucPasswordReset.txtKdnr = txtKdnr.Text;
		}


		private void EnableControls(bool enable)
		{
			// Lets callers on any thread use this method; the call is re-run on the UI thread
			// through Invoke.
			if (InvokeRequired)
			{
				Invoke(new Delegate_EnableControls(EnableControls), enable);
				return;
			}

			txtKdnr.Enabled = enable;
			txtPassword.Enabled = enable;
			txtUserName.Enabled = enable;
			leLanguage.Enabled = enable;
			btnLogin.Enabled = enable;
			linklblPasswordForgot.Enabled = enable;
		}

		private void SetCursor(Cursor cursor)
		{
			if (InvokeRequired)
			{
				Invoke(new Delegate_SetCursor(SetCursor), cursor);
				return;
			}

			Cursor = cursor;
		}

		private void SetLanguageTexts()
		{
			lblKdnr.Text = LanguageTexts.GetText("kdnr_dh", "Customer number:");
            // A colon is appended only when it is missing, so a translation "Username" becomes
            // "Username:" and "Username:" stays unchanged. Empty texts are left empty.
            if (!string.IsNullOrEmpty(lblKdnr.Text) && !lblKdnr.Text.EndsWith(":"))
            {
                lblKdnr.Text += ":";
            }
			lblUserName.Text = LanguageTexts.GetText("username", "Username:");
            if (!string.IsNullOrEmpty(lblUserName.Text) && !lblUserName.Text.EndsWith(":"))
            {
                lblUserName.Text += ":";
            }
			lblPassword.Text = LanguageTexts.GetText("password", "Password:");
            if (!string.IsNullOrEmpty(lblPassword.Text) && !lblPassword.Text.EndsWith(":"))
            {
                lblPassword.Text += ":";
            }
			chkKeepMeLoggedIn.Text = LanguageTexts.GetText("Keep_me_logged_in", "angemeldet bleiben?");
			btnLogin.Text = LanguageTexts.GetText("login", "Login");

			//Text for ucPasswordReset
			ucPasswordReset.lblUserNameForNewPassword.Text = lblUserName.Text;
			ucPasswordReset.btnCancel.Text = LanguageTexts.GetText("cancel", "Cancel");
			ucPasswordReset.btnPasswordReset.Text = LanguageTexts.GetText("sendnewpassword", "Reset password");
			linklblPasswordForgot.Text = LanguageTexts.GetText("resetpassword", "Forgot your password?");

		}

		private void GetCustomerNumber()
		{
		    // The configuration directory lies two levels above the application path. If it
		    // exists, PathProject comes from its configuration; otherwise it comes from the HKLM
		    // SOFTWARE\Weltanix registry key, and registry errors are ignored.
		    string tmpStr = Path.Combine(Configuration._ApplicationPath, string.Format("..{0}..{0}manufacturer{0}_global{0}_global{0}bin", Path.DirectorySeparatorChar));
		    if (Directory.Exists(tmpStr))
		    {
		        CConfigurationPaths._GetPathes(tmpStr);
		        tmpStr = CConfigurationPaths._GetValue("PathProject");
		    }
		    else
		    {
		        //Get the path of Opus
		        try
		        {
		            object result = Registry.GetValue(string.Format("{0}{1}SOFTWARE{1}Weltanix", Registry.LocalMachine, Path.DirectorySeparatorChar),"PathProject",null);
		            if (result != null)
		            {
		                tmpStr = result.ToString(); //Value found, so store it
		            }
		        }
		        catch { }
		    }
		    // Appends tables/opus_dealerinfo.dht to the resolved directory; a missing file leaves
		    // txtKdnr unchanged.
		    tmpStr = string.Format("{0}{1}tables{1}opus_dealerinfo.dht", tmpStr, Path.DirectorySeparatorChar);
		    if(!File.Exists(tmpStr))
		    {
		        return;
		    }
		    var jdTablehandling = new CSimpleTableEditor();
		    jdTablehandling.ReadFile(tmpStr);

		    int iCoun = jdTablehandling.GetRowCount();
		    for (long i = 0; i < iCoun; i++)
		    {
		        // Unlike the click handler, this match ignores case and stops at the first
		        // HAUSADRESSE row. Focus moves to the user name when a number was found and stays
		        // on txtKdnr otherwise.
		        if (string.Compare(jdTablehandling.GetString(0, i, string.Empty), "HAUSADRESSE", true) == 0)
		        {
		            txtKdnr.Text = jdTablehandling.GetString(1, i, string.Empty);
		            if (!string.IsNullOrEmpty(txtKdnr.Text))
		            {
		                txtUserName.Focus();
		            }
		            else
		            {
		                txtKdnr.Focus();
		            }
		            break;
		        }
		    }
		}

        private void CreateTicket(string message, int userId)
        {
            // Clearing RequestObjects makes the outgoing request carry only this INSERT. Its
            // values are bound as named SQL parameters rather than being placed in the command
            // text.
            ServerRequest srvReq = _comObject.CreateServerRequest();
            RequestObject reqObj = srvReq.CreateRequestObject();
            string sqlCmd = "INSERT INTO tbContact_Info (contact, date_gen, text_short, text_long) VALUES(@contact, @date, @short, @long)";
            
            srvReq.RequestObjects.Clear();
            reqObj = srvReq.CreateRequestObject(sqlCmd);
            reqObj.AddSQLParameter("@contact", System.Data.DbType.Int32, userId);
            reqObj.AddSQLParameter("@date", System.Data.DbType.DateTime, System.DateTime.Now);
            reqObj.AddSQLParameter("@short", System.Data.DbType.String, "Passwort zurücksetzen gescheitert");
            reqObj.AddSQLParameter("@long", System.Data.DbType.String, message);

            srvReq.AddRequestObject(reqObj);

            srvReq = _comObject.Response_Get(srvReq);

        }

		private void ShowError_CallSupport()
		{
			if (InvokeRequired)
			{
				// Reuses the no-argument delegate type to re-enter on the UI thread, shows the
				// support message and then resets the cursor.
				Invoke(new Delegate_ShowErrorCallSupport(ShowError_CallSupport));
				return;
			}

			ShowError(LanguageTexts.GetText("fpu_support_call", "Please contact the support"), LanguageTexts.GetText("fpu_errpassword", "Password could not be reset. Please contact our support."));
			SetCursor(Cursors.Default);
		}

		private void ShowError_NoLicense()
		{
			if (InvokeRequired)
			{
				// Uses the same parameterless delegate type as ShowError_CallSupport, since both
				// methods take no arguments.
				Invoke(new Delegate_ShowErrorCallSupport(ShowError_NoLicense));
				return;
			}

			ShowError(LanguageTexts.GetText("fpu_support_call", "Please contact the support"), LanguageTexts.GetText("fpu_errlicense", "You have not a valid license. Please contact our support."));
			SetCursor(Cursors.Default);
		}

		private void ShowError(string title, string text)
		{
			if (InvokeRequired)
			{
				Invoke(new Delegate_ShowMessage(ShowError), title, text);
				return;
			}

			// A null or empty title selects the single-argument Core.ShowError overload, which is
			// the case for the license message in the click handler.
			if (string.IsNullOrEmpty(title))
			{
				Core.ShowError(text);
			}
			else
			{
				Core.ShowError(title, text);
			}
		}

		private void ShowInformation(string title, string text)
		{
			if (InvokeRequired)
			{
				Invoke(new Delegate_ShowMessage(ShowInformation), title, text);
				return;
			}

			// Same title rule as ShowError, applied to Core.ShowInformation.
			if (string.IsNullOrEmpty(title))
			{
				Core.ShowInformation(text);
			}
			else
			{
				Core.ShowInformation(title, text);
			}
		}

        private void ucLogin_Load(object sender, EventArgs e)
        {
            LORDELIX.AutoLogin.Login al = new LORDELIX.AutoLogin.Login();
            

            // Blocks the UI thread for 500 ms before the fields are read.
            Thread.Sleep(500);
            // The current field values are passed by ref, so they survive unchanged when
            // GetAutoLogin returns false.
            string k = txtKdnr.Text;
            string u = txtUserName.Text;
            string p = txtPassword.Text;
            
            if (al.GetAutoLogin("WeltanixUpdaterAL.config", ref k, ref u, ref p))
            {
                txtKdnr.Text = k;
                txtUserName.Text = u;
                txtPassword.Text = p;
                
            }
            TextBoxes_Are_Filled();
        }

        private void TextBoxes_Are_Filled()
        {
            // Logs in automatically only when all three fields hold text, whether they came from
            // the stored config, from GetCustomerNumber or from both.
            if (txtKdnr.Text.Length > 0 && txtUserName.Text.Length > 0 && txtPassword.Text.Length > 0)
            {
                btnLogin_Click(this, new EventArgs());
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer-created components only on explicit disposal, not during
			// finalization.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lblKdnr = new System.Windows.Forms.Label();
			lblUserName = new System.Windows.Forms.Label();
			lblPassword = new System.Windows.Forms.Label();
			txtKdnr = new DevExpress.XtraEditors.TextEdit();
			txtUserName = new DevExpress.XtraEditors.TextEdit();
			leLanguage = new DevExpress.XtraEditors.LookUpEdit();
			btnLogin = new DevExpress.XtraEditors.SimpleButton();
			chkKeepMeLoggedIn = new System.Windows.Forms.CheckBox();
			linklblPasswordForgot = new System.Windows.Forms.LinkLabel();
			ucPasswordReset = new ucPasswordReset();
			txtPassword = new CustomTxtPassword();
			((System.ComponentModel.ISupportInitialize)(txtKdnr.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtUserName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(leLanguage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtPassword.Properties)).BeginInit();
			SuspendLayout();
			// 
			// lblKdnr
			// 
			lblKdnr.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lblKdnr.ForeColor = System.Drawing.Color.White;
			lblKdnr.Location = new System.Drawing.Point(-3, 22);
			lblKdnr.Name = "lblKdnr";
			lblKdnr.Size = new System.Drawing.Size(104, 13);
			lblKdnr.TabIndex = 0;
			lblKdnr.Text = "Kundennummer:";
			lblKdnr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUserName
			// 
			lblUserName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lblUserName.ForeColor = System.Drawing.Color.White;
			lblUserName.Location = new System.Drawing.Point(-3, 48);
			lblUserName.Name = "lblUserName";
			lblUserName.Size = new System.Drawing.Size(104, 13);
			lblUserName.TabIndex = 1;
			lblUserName.Text = "Benutzername:";
			lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPassword
			// 
			lblPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lblPassword.ForeColor = System.Drawing.Color.White;
			lblPassword.Location = new System.Drawing.Point(-3, 74);
			lblPassword.Name = "lblPassword";
			lblPassword.Size = new System.Drawing.Size(104, 13);
			lblPassword.TabIndex = 2;
			lblPassword.Text = "Passwort:";
			lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtKdnr
			// 
			txtKdnr.Location = new System.Drawing.Point(107, 19);
			txtKdnr.Name = "txtKdnr";
			txtKdnr.Size = new System.Drawing.Size(173, 20);
			txtKdnr.TabIndex = 0;
			txtKdnr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtKdnr_KeyPress);
			// 
			// txtUserName
			// 
			txtUserName.Location = new System.Drawing.Point(107, 45);
			txtUserName.Name = "txtUserName";
			txtUserName.Size = new System.Drawing.Size(241, 20);
			txtUserName.TabIndex = 1;
			txtUserName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtUserName_KeyPress);
			// 
			// leLanguage
			// 
			leLanguage.Location = new System.Drawing.Point(286, 19);
			leLanguage.Name = "leLanguage";
			leLanguage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			leLanguage.Properties.NullText = "";
			leLanguage.Size = new System.Drawing.Size(62, 20);
			leLanguage.TabIndex = 3;
			leLanguage.EditValueChanged += new System.EventHandler(leLanguage_EditValueChanged);
			// 
			// btnLogin
			// 
			btnLogin.Location = new System.Drawing.Point(239, 97);
			btnLogin.Name = "btnLogin";
			btnLogin.Size = new System.Drawing.Size(109, 23);
			btnLogin.TabIndex = 4;
			btnLogin.Text = "Anmelden";
			btnLogin.Click += new System.EventHandler(btnLogin_Click);
			// 
			// chkKeepMeLoggedIn
			// 
			chkKeepMeLoggedIn.AutoSize = true;
			chkKeepMeLoggedIn.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			chkKeepMeLoggedIn.ForeColor = System.Drawing.Color.White;
			chkKeepMeLoggedIn.Location = new System.Drawing.Point(107, 97);
			chkKeepMeLoggedIn.Name = "chkKeepMeLoggedIn";
			chkKeepMeLoggedIn.Size = new System.Drawing.Size(130, 17);
			chkKeepMeLoggedIn.TabIndex = 13;
			chkKeepMeLoggedIn.Text = "Eingeloggt bleiben?";
			chkKeepMeLoggedIn.UseVisualStyleBackColor = true;
			// 
			// linklblPasswordForgot
			// 
			linklblPasswordForgot.AutoSize = true;
			linklblPasswordForgot.LinkColor = System.Drawing.Color.White;
			linklblPasswordForgot.Location = new System.Drawing.Point(236, 132);
			linklblPasswordForgot.Name = "linklblPasswordForgot";
			linklblPasswordForgot.Size = new System.Drawing.Size(112, 13);
			linklblPasswordForgot.TabIndex = 14;
			linklblPasswordForgot.TabStop = true;
			linklblPasswordForgot.Text = "Passwort vergessen?";
			linklblPasswordForgot.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linklblPasswordForgot_LinkClicked);
			// 
			// ucPasswordReset
			// 
			ucPasswordReset.BackColor = System.Drawing.Color.Transparent;
			ucPasswordReset.Location = new System.Drawing.Point(3, -3);
			ucPasswordReset.Name = "ucPasswordReset";
			ucPasswordReset.Size = new System.Drawing.Size(357, 156);
			ucPasswordReset.TabIndex = 15;
			ucPasswordReset.Visible = false;
			// 
			// txtPassword
			// 
			txtPassword.Location = new System.Drawing.Point(107, 71);
			txtPassword.Name = "txtPassword";
			txtPassword.Properties.PasswordChar = '*';
			txtPassword.Size = new System.Drawing.Size(241, 20);
			txtPassword.TabIndex = 2;
			txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtPassword_KeyPress);
			// 
			// ucLogin
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.Black;
			Controls.Add(ucPasswordReset);
			Controls.Add(linklblPasswordForgot);
			Controls.Add(chkKeepMeLoggedIn);
			Controls.Add(btnLogin);
			Controls.Add(leLanguage);
			Controls.Add(lblUserName);
			Controls.Add(txtUserName);
			Controls.Add(txtPassword);
			Controls.Add(lblPassword);
			Controls.Add(lblKdnr);
			Controls.Add(txtKdnr);
			DoubleBuffered = true;
			Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Name = "ucLogin";
			Size = new System.Drawing.Size(360, 156);
			Load += new System.EventHandler(ucLogin_Load);
			((System.ComponentModel.ISupportInitialize)(txtKdnr.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtUserName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(leLanguage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtPassword.Properties)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
