using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Xunit;
using static LORDELIX.Tests.Updater011.UpdaterHost;

namespace LORDELIX.Tests.Updater011
{
    /// <summary>Own data, log off and the keep-alive of a signed-in user; the password reset before it.</summary>
    [Collection("UpdaterConfiguration")]
    public class SessionTests : IClassFixture<UpdaterServer>, IDisposable
    {
        private readonly UpdaterServer _server;
        private readonly Dialogs _dialogs = new Dialogs();

        public SessionTests(UpdaterServer server)
        {
            _server = server;
            // Each test repoints the configuration file at this fixture's server, because other
            // classes in the collection rewrite the same file with their own URL.
            UpdaterServer.PointAt(server.Server.Url);
        }

        public void Dispose()
        {
            _dialogs.Dispose();
            // The signed-in identity is static, so it is cleared here to make the next test start
            // signed out.
            Core.UserIdentity = null;
        }

        [Fact]
        public void Own_data_changes_the_users_data_on_the_server_and_shows_them_again()
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                DownloadPage(main);
                using (var own = new frmOwnData())
                {
                    var phone = own.Controls.Find("txt_telefon", true)[0];
                    Assert.Equal("089 200", phone.Text);
                    phone.Text = "089 222";
                    // The private click handler is invoked by reflection with a null sender, the
                    // same way as a button press without the UI.
                    Call(own, "btnSave_Click", null, EventArgs.Empty);
                    Assert.Equal("089 222", phone.Text);
                }
                // The first check reads the stored row on the server and the second reads the
                // in-memory identity, so both must be updated by the save.
                Assert.Equal("089 222", _server.Sql("select telefon from tbContact where onlinename = @n", "@n", "dealer").Rows[0][0]);
                Assert.Equal("089 222", Core.UserIdentity._Telefon);
            }
        }

        [Fact]
        public void Log_off_deletes_the_autologin_file_signs_off_and_shows_the_login()
        {
            // keepLoggedIn true writes the autologin file at sign-in, so the file check below
            // really tests that log-off deletes it.
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001, true))
            {
                ucDownload page = DownloadPage(main);
                // The uid is taken before log-off because the identity becomes null afterwards.
                string uid = Core.UserIdentity.UserIdentity;
                Call(page, "btnLogOff_Click", null, EventArgs.Empty);

                Assert.False(File.Exists(LORDELIX.AutoLogin.Login.GetAutologinFile("WeltanixUpdaterAL.config")));
                Assert.Null(Core.UserIdentity);
                Assert.NotNull(Find<ucLogin>(main, "__LOGIN__"));
                Assert.Equal("Licensee_LogOff", _server.Sql("select action from tbSessions where uid = @u", "@u", uid).Rows[0][0]);
            }
        }

        [Fact]
        public void Keep_alive_shows_the_servers_shutdown_notice_and_an_answer_False_returns_to_the_login()
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                DownloadPage(main);
                // The shutdown lies 15 minutes ahead in the server's text format; the keep-alive
                // runs on its interval, hence the 45 second wait.
                _server.Sql("insert into tbServerShutdown (shutdown, textKey) values (@t, @k)", "@t", DateTime.Now.AddMinutes(15).ToString("yyyy-MM-dd HH:mm:ss"), "@k", "shutdown_maintenance");
                Assert.True(PumpUntil(() => _dialogs.Saw(Configuration.LanguageTexts.GetText("shutdown_maintenance")), 45));
                // The server ends the session (as a forced log-off does); the next USER_ALIVE answers False.
                _server.Sql("delete from tbSessions where uid = @u", "@u", Core.UserIdentity.UserIdentity);
                Assert.True(PumpUntil(() => Find<ucLogin>(main, "__LOGIN__") != null, 45));
                Assert.True(PumpUntil(() => _dialogs.Saw(Configuration.LanguageTexts.GetText("inf_syslogoff")), 5));
            }
        }

        [Fact]
        public void Password_reset_mails_a_user_with_one_address_and_stores_the_reset_id()
        {
            var reset = new ucPasswordReset { txtKdnr = "10001" };
            reset.txtUserNameForNewPassword.Text = "dealer";
            // DoWork runs directly on the test thread, so the reset is finished when the call
            // returns.
            Call(reset, "BwResetPassword_DoWork", null, new System.ComponentModel.DoWorkEventArgs(null));

            string id = (string)_server.Sql("select newPasswordId from tbContact where onlinename = @n", "@n", "dealer").Rows[0][0];
            // Single() fails if the mail folder holds more than one file, so exactly one mail must
            // have been written.
            string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(_server.Server.Work, "files", "mail")).Single());
            Assert.Contains("To: dealer@moebel.invalid", mail);
            Assert.Contains("/opus/ResetPassword.aspx?id=" + id, mail);
        }

        [Fact]
        public void Password_reset_without_a_mail_address_asks_to_call_support_and_writes_a_ticket()
        {
            _server.Sql("update tbContact set mail = null where onlinename = @n", "@n", "admin");
            var reset = new ucPasswordReset();
            reset.txtUserNameForNewPassword.Text = "admin";
            Call(reset, "BwResetPassword_DoWork", null, new System.ComponentModel.DoWorkEventArgs(null));

            Assert.True(PumpUntil(() => _dialogs.Saw(Configuration.LanguageTexts.GetText("fpu_errpassword", "Password could not be reset. Please contact our support.")), 5));
            // The note is expected in the info row of contact 1 and is compared word for word.
            Assert.Equal("Keine Emailadresse gepflegt.", _server.Sql("select text_long from tbContact_Info where contact = @c", "@c", 1).Rows[0][0]);
        }
    }
}
