using System;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using Xunit;
using static LORDELIX.Tests.Updater011.UpdaterHost;

namespace LORDELIX.Tests.Updater011
{
    /// <summary>
    /// Sharing the collection keeps these tests from running in parallel with other classes that
    /// write the same configuration file.
    /// </summary>
    [Collection("UpdaterConfiguration")]
    public class StartTests : IClassFixture<UpdaterServer>
    {
        private readonly UpdaterServer _server;

        public StartTests(UpdaterServer server)
        {
            _server = server;
            UpdaterServer.PointAt(server.Server.Url);
        }

        [Fact]
        public void Splash_checks_the_server_loads_the_texts_and_gives_way_to_the_main_window()
        {
            var splash = new frmSplash(true);
            splash.Show();
            // The splash disposes itself once its checks are done.
            Assert.True(PumpUntil(() => splash.IsDisposed));

            Assert.False(Program.CloseProgram);
            Assert.Single(Configuration.LanguageTexts._Languages.Select("name='Deutsch'"));
            Assert.StartsWith(_server.Server.Url.Substring(0, _server.Server.Url.IndexOf("/opus")) + "/opus/transfer.aspx", Program.DownloadUrl);

            var main = new frmMain(true);
            Assert.NotNull(Find<ucLogin>(main, "__LOGIN__"));
            main.Dispose();
        }

        [Fact]
        public void Splash_without_server_shows_its_connection_error_with_Settings_and_Close()
        {
            // Port 1 refuses the connection, so the splash shows its error state.
            UpdaterServer.PointAt("http://127.0.0.1:1/opus/OpusGeminum.asmx");
            var splash = new frmSplash(true);
            splash.Show();
            var close = Find<Control>(splash, "btnClose");
            Assert.True(PumpUntil(() => close.Visible));
            Assert.True(Find<Control>(splash, "btnSettings").Visible);
            Assert.Equal("Could not connect to webservice.", Find<Control>(splash, "lblState").Text);

            Call(splash, "btnClose_Click", null, EventArgs.Empty);
            Assert.True(Program.CloseProgram);
            // CloseProgram and the URL are static, so both are reset for later tests.
            Program.CloseProgram = false;
            UpdaterServer.PointAt(_server.Server.Url);
        }
    }
}
