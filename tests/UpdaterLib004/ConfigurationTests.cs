using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using LORDELIX.Weltanix.UpdaterLib.UI;
using Xunit;

namespace LORDELIX.Tests.UpdaterLib004
{
    /// <summary>
    /// This shares the collection with the updater tests because both write the same configuration
    /// file and static settings.
    /// </summary>
    [Collection("UpdaterConfiguration")]
    public class ConfigurationTests
    {
        public ConfigurationTests()
        {
            // Configuration logs through the static trace, so it is set before any test.
            Core._Trace = new LORDELIX.Logging.DhTrace.Trace(Path.GetTempPath(), "tests004");
        }

        [Fact]
        public void Write_then_Read_gives_back_every_setting_from_the_encrypted_file()
        {
            Configuration.ServiceInformation._url = "http://127.0.0.1:1/opus/OpusGeminum.asmx";
            Configuration.ServiceInformation._name = "Opus2";
            Configuration.ServiceInformation._timeout = 3;
            Configuration.ProxyInformation._adress = "http://127.0.0.1:3128";
            Configuration.ProxyInformation._user = "pu";
            Configuration.ProxyInformation._password = "pp";
            Configuration.ProxyInformation._domain = "dom";
            Configuration.OtherInformation._keepalivetime = 45;
            Configuration.OtherInformation._useWebServiceDownload = true;
            Configuration.OtherInformation._showOneZipFileButton = true;
            Configuration.OtherInformation._debug = true;
            Configuration.OtherInformation._updatefilter.Clear();
            Configuration.OtherInformation._updatefilter.Add("a.txt");
            Configuration.OtherInformation._updatefilter.Add("b.dll");
            Configuration.Write();

            string file = Path.Combine(Configuration._ApplicationPath, "WeltaNix_Updater.config");
            // The file on disk must not hold the settings as plain text.
            Assert.DoesNotContain("Opus2", File.ReadAllText(file));

            // Every setting is cleared so that Read has to restore each one from the file rather
            // than from memory.
            Configuration.ServiceInformation._url = null;
            Configuration.ServiceInformation._timeout = 0;
            Configuration.ProxyInformation.Reset();
            Configuration.OtherInformation._keepalivetime = 0;
            Configuration.OtherInformation._useWebServiceDownload = false;
            Configuration.OtherInformation._showOneZipFileButton = false;
            Configuration.OtherInformation._debug = false;
            Configuration.OtherInformation._updatefilter.Clear();

            string error = null;
            Assert.True(Configuration.Read(ref error), error);
            Assert.Equal("http://127.0.0.1:1/opus/OpusGeminum.asmx", Configuration.ServiceInformation._url);
            Assert.Equal("Opus2", Configuration.ServiceInformation._name);
            Assert.Equal(3, Configuration.ServiceInformation._timeout);
            Assert.Equal(new[] { "http://127.0.0.1:3128", "pu", "pp", "dom" }, new[] { Configuration.ProxyInformation._adress, Configuration.ProxyInformation._user, Configuration.ProxyInformation._password, Configuration.ProxyInformation._domain });
            Assert.Equal(45, Configuration.OtherInformation._keepalivetime);
            Assert.True(Configuration.OtherInformation._useWebServiceDownload && Configuration.OtherInformation._showOneZipFileButton && Configuration.OtherInformation._debug);
            // The filter list is read back as a comma-joined string.
            Assert.Equal("a.txt,b.dll", Configuration.OtherInformation._updatefilter.ToString());
            // The stored timeout of 3 minutes becomes 3 * 60 * 1000 = 180000 ms on the web
            // service.
            Assert.Equal(3 * 60 * 1000, Configuration._WebService.Service.Timeout);
            Assert.Equal("http://127.0.0.1:1/opus/OpusGeminum.asmx", Configuration._WebService.Service.Url);
        }

        [Fact]
        public void Read_refuses_a_file_that_is_not_the_encrypted_configuration()
        {
            // Plain XML overwrites the encrypted file, and Read must refuse it with an error text.
            File.WriteAllText(Path.Combine(Configuration._ApplicationPath, "WeltaNix_Updater.config"), "<configuration/>");
            string error = null;
            Assert.False(Configuration.Read(ref error));
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void GetText_replaces_numbered_placeholders_and_falls_back_to_defaults()
        {
            var texts = new DataTable();
            texts.Columns.Add("key");
            texts.Columns.Add("text");
            texts.Rows.Add("file_t", "File #1 of #2");
            texts.Rows.Add("empty_t", "");
            Configuration.LanguageTexts.SetTexts(texts);

            // The first argument after the key is the default; the following ones fill #1, #2 and
            // so on.
            Assert.Equal("File 3 of 7", Configuration.LanguageTexts.GetText("file_t", "x", "3", "7"));
            // An empty text counts as missing, so the default is used.
            Assert.Equal("Default", Configuration.LanguageTexts.GetText("empty_t", "Default"));
            Assert.Equal("Missing #1", Configuration.LanguageTexts.GetText("missing_t", "Missing #1"));
            Assert.Equal("Missing 5", Configuration.LanguageTexts.GetText("missing_t", "Missing #1", "5"));
            // Without a default, the key itself is returned.
            Assert.Equal("missing_t", Configuration.LanguageTexts.GetText("missing_t"));
        }

        static DialogResult Answer(string buttonText, Func<DialogResult> show)
        {
            // A Windows Forms timer ticks on the UI thread inside ShowDialog's modal loop, so it
            // can press the button while show() blocks.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<BetterDialog>().FirstOrDefault();
                var button = dialog?.Controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
                // The dialog may not be open yet, so the next tick tries again.
                if (button == null) return;
                timer.Stop();
                button.PerformClick();
            };
            timer.Start();
            return show();
        }

        [Fact]
        public void BetterDialog_answers_OK_for_the_first_button_and_No_for_the_second()
        {
            // The first button answers OK, not Yes.
            Assert.Equal(DialogResult.OK, Answer("Yes", () => BetterDialog.ShowDialog("c", "t", "m", "Yes", "No", null)));
            Assert.Equal(DialogResult.No, Answer("No", () => BetterDialog.ShowDialog("c", "t", "m", "Yes", "No", null)));
            Assert.Equal(DialogResult.OK, Answer("Ok", () => BetterDialog.ShowDialog("c", "t", "m", "Ok", null)));
        }
    }
}
