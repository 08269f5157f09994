using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LORDELIX.Opus.DeliveryTimeSettings;
using LORDELIX.Opus.DeliveryTimeSettings.AddTimeEntry;
using Xunit;

namespace LORDELIX.Tests.OpusServer
{
    [Collection("OpusServer")]
    public class DeliveryTimeTests
    {
        private readonly OpusServerFixture _server;

        public DeliveryTimeTests(OpusServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void Editor_LoadsItsTablesAndAProgramAddedThroughItsDialogIsThereAfterSavingAndReopening()
        {
            string uid = _server.Logon("admin", "secret-admin", 10000);
            using (Form form = Open(uid))
            {
                Assert.Equal(2, Find<DataGridView>(form, "dgvCountrys").Rows.Count);
                Assert.Equal("eiche", Find<DataGridView>(form, "dgvParameter").Rows[0].Cells["Key"].Value);
                // The add dialog is filled in and the "saved" message closed while they are shown.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because closing a form changes
                    // Application.OpenForms while it is being looked through.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f is AddTimeForm || f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        TextBox[] boxes = Descendants(open).OfType<TextBox>().ToArray();
                        // Message boxes are simply closed. The add dialog is filled only while its
                        // first box is empty, so later ticks do not submit it again.
                        if (!(open is AddTimeForm))
                            open.Close();
                        else if (boxes[0].Text.Length == 0)
                        {
                            boxes[0].Text = "Buero";
                            boxes[1].Text = "3";
                            open.AcceptButton.PerformClick();
                        }
                    }
                };
                timer.Start();
                // Both clicks block until their dialogs close, which is why the timer is started
                // first.
                Find<Button>(form, "btAdd").PerformClick();
                Find<Button>(form, "btAccept").PerformClick();
                timer.Stop();
            }
            // Opening again with the same uid reads the tables back from the server, not from the
            // first form.
            using (Form form = Open(uid))
                Assert.Contains(Find<DataGridView>(form, "dgvPrograms").Rows.Cast<DataGridViewRow>(), r => "Buero".Equals(r.Cells["Program"].Value) && 3.Equals(r.Cells["DeliveryTime"].Value));
        }

        /// <summary>Opens the editor as its host does and handles messages until the tables are loaded.</summary>
        private Form Open(string uid)
        {
            var form = new frmDeliveryTimeSettings(_server.Url, "OpusGeminum", uid, 1, 2, new Hashtable(), null, 100000);
            form.Show();
            // Waits at most 500 × 20 ms = 10 s for the programs table. It returns even if the
            // table is still empty.
            for (int i = 0; i < 500 && Find<DataGridView>(form, "dgvPrograms").Rows.Count == 0; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return form;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls. Single throws if the name is missing or found more
            // than once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Depth first, with each control yielded before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }
    }
}
