using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Xunit;
using static LORDELIX.Tests.Updater011.UpdaterHost;

namespace LORDELIX.Tests.Updater011
{
    [Collection("UpdaterConfiguration")]
    public class LoginTests : IClassFixture<UpdaterServer>, IDisposable
    {
        private readonly UpdaterServer _server;
        private readonly Dialogs _dialogs = new Dialogs();

        public LoginTests(UpdaterServer server)
        {
            _server = server;
            UpdaterServer.PointAt(server.Server.Url);
        }

        public void Dispose()
        {
            _dialogs.Dispose();
            Core.UserIdentity = null;
            // Otherwise the next test would log in by itself.
            File.Delete(LORDELIX.AutoLogin.Login.GetAutologinFile("WeltanixUpdaterAL.config"));
        }

        [Fact]
        public void A_wrong_password_is_refused_with_the_clients_message()
        {
            using (frmMain main = LogOn("dealer", "wrong", 10001))
            {
                Assert.True(_dialogs.Saw(Configuration.LanguageTexts.GetText("LogOnError")));
                // A refused logon sets no identity and keeps the login page.
                Assert.Null(Core.UserIdentity);
                Assert.NotNull(Find<ucLogin>(main, "__LOGIN__"));
            }
        }

        [Fact]
        public void The_right_password_opens_the_download_page_with_the_users_name()
        {
            using (frmMain main = LogOn("dealer", "secret-dealer", 10001))
            {
                ucDownload page = DownloadPage(main);
                Assert.Null(Find<ucLogin>(main, "__LOGIN__"));
                // The label carries text in front of the name, so only the end is compared.
                Assert.EndsWith("Berger, Berta", ((Control)Field(page, "lblLoginUser")).Text);
                // The customer number comes from the logon.
                Assert.Equal(10001, Core.Kdnr_dh);
            }
        }

        [Fact]
        public void Keep_me_logged_in_writes_the_autologin_file_and_the_next_start_logs_in_by_itself()
        {
            using (LogOn("dealer", "secret-dealer", 10001, true))
                Assert.True(File.Exists(LORDELIX.AutoLogin.Login.GetAutologinFile("WeltanixUpdaterAL.config")));
            // Cleared so that the next logon can only come from the file.
            Core.UserIdentity = null;

            // A new start of the program reads the file once.
            typeof(LORDELIX.AutoLogin.Login).GetField("_fFirstShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            using (var main = new frmMain(true))
            {
                main.Show();
                // The download page appears without any input only if the file logged the user in.
                Assert.True(PumpUntil(() => Find<ucDownload>(main, "__DOWNLOAD__") != null));
                Assert.Equal("dealer", Core.UserIdentity._Onlinename);
            }
        }

        [Fact]
        public void Changing_the_language_reloads_the_texts()
        {
            using (var main = new frmMain(true))
            {
                main.Show();
                var login = Find<ucLogin>(main, "__LOGIN__");
                ((DevExpress.XtraEditors.LookUpEdit)Field(login, "leLanguage")).EditValue = 1;
                // Value 1 loads the English texts, value 2 the German ones.
                Assert.Equal(1, Configuration.LanguageTexts.LoadedLanguage);
                Assert.Equal("Sign-in failed", Configuration.LanguageTexts.GetText("LogOnError"));
                ((DevExpress.XtraEditors.LookUpEdit)Field(login, "leLanguage")).EditValue = 2;
                Assert.Equal("Anmeldung fehlgeschlagen", Configuration.LanguageTexts.GetText("LogOnError"));
            }
        }

        [Fact]
        public void A_failed_auto_login_from_the_command_line_leaves_the_login_screen()
        {
            using (var main = new frmMain(false))
            {
                main.AutoLogin("dealer", "secret-dealer");
                main.Show();
                // The result is ignored: the loop runs the full limit of 2 so the auto login can
                // finish.
                PumpUntil(() => false, 2);
                var login = Find<ucLogin>(main, "__LOGIN__");
                Assert.True(login.Visible);
                // The user name given on the command line stays in the field.
                Assert.Equal("dealer", ((Control)Field(login, "txtUserName")).Text);
                Assert.Null(Core.UserIdentity);
            }
        }
    }
}
