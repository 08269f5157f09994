using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lordelix.Weltanix.Updater.UI;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using LORDELIX.Tests.OpusServer;
using LORDELIX.Weltanix.UpdaterLib.Kernel;
using LORDELIX.Weltanix.UpdaterLib.UI;

namespace LORDELIX.Tests.Updater011
{
    /// <summary>
    /// The server stand-in for the updater tests: the updater's configuration points at it (as the settings
    /// program writes it) and the splash has run once, so the web service and the language texts are there.
    /// </summary>
    public sealed class UpdaterServer : IDisposable
    {
        public OpusServerFixture Server { get; } = new OpusServerFixture();

        public UpdaterServer()
        {
            // The trace is static and set only once, so it is shared by every fixture.
            if (Core._Trace == null)
                Core._Trace = new LORDELIX.Logging.DhTrace.Trace(Path.GetTempPath(), "Updater011Tests", "0.0.0.0");
            PointAt(Server.Url);
            var splash = new frmSplash(true);
            var start = new System.ComponentModel.DoWorkEventArgs(null);
            // The splash's check runs synchronously without being shown; anything other than
            // "NoError" stops the fixture.
            UpdaterHost.Call(splash, "BwCheckSystem_DoWork", null, start);
            if (start.Result.ToString() != "NoError")
            {
                string err = null;
                // A failed start reads the configuration again only to add its error text to the
                // exception.
                Configuration.Read(ref err);
                throw new InvalidOperationException("The splash did not start: " + start.Result + " " + err);
            }
            splash.Dispose();
        }

        /// <summary>Writes the service URL into the updater's configuration file, as the settings program does.</summary>
        public static void PointAt(string url)
        {
            Configuration.ServiceInformation._url = url;
            // The timeout is in minutes: 1 gives the web service a 60000 ms timeout.
            Configuration.ServiceInformation._timeout = 1;
            Configuration.ProxyInformation.Reset();
            Configuration.OtherInformation._useWebServiceDownload = false;
            // The values take effect through the written file, which the updater reads.
            Configuration.Write();
        }

        /// <summary>The paths of the stand-in programs named name… that were started, from their calls logs in the server's working folder.</summary>
        public string[] Started(string name)
        {
            // Each log line is tab-separated and its second field is the started path, e.g.
            // "x\tC:\w\a.exe" gives "C:\w\a.exe".
            return Directory.GetFiles(Server.Work, name + "*.calls.log").SelectMany(File.ReadAllLines).Select(l => Path.GetFullPath(l.Split('\t')[1])).ToArray();
        }

        /// <summary>Runs SQL through the updater's own tunnel (ServerCom) and gives the first table.</summary>
        public DataTable Sql(string sql, params object[] nameValue)
        {
            var com = new Communication("00000000-0000-0000-0000-000000000000", true);
            com.WebService = Server.NewService();
            ServerRequest request = com.CreateServerRequest();
            RequestObject ro = request.CreateRequestObject(sql);
            for (int i = 0; i < nameValue.Length; i += 2)
                ro.AddSQLParameter((string)nameValue[i], nameValue[i + 1] is int ? DbType.Int32 : DbType.String, nameValue[i + 1]);
            request.AddRequestObject(ro);
            request = com.Response_Get(request);
            RequestObject done = request.RequestObjects[0];
            if (done.HasError)
                throw new InvalidOperationException(done.Error);
            // Statements without a result set, such as insert or update, give null.
            return done.Result == null || done.Result.Tables.Count == 0 ? null : done.Result.Tables[0];
        }

        public void Dispose()
        {
            Core.UserIdentity = null;
            Server.Dispose();
        }
    }

    /// <summary>Closes the updater's message windows as they appear and keeps their texts.</summary>
    public sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// volatile makes the watcher thread see the stop flag set by Dispose.
        /// </summary>
        private volatile bool _stop;
        private readonly List<string> _texts = new List<string>();

        public Dialogs()
        {
            new Thread(Watch) { IsBackground = true }.Start();
        }

        public List<string> Texts
        {
            // A copy is returned so callers can enumerate it without holding the lock.
            get { lock (_texts) return _texts.ToList(); }
        }

        private void Watch()
        {
            while (!_stop)
            {
                Thread.Sleep(150);
                List<Form> forms;
                try
                {
                    // OpenForms may change while another thread enumerates it; a failed pass is
                    // simply retried on the next round.
                    forms = Application.OpenForms.Cast<Form>().Where(f => f is BetterDialog || f.GetType().Name == "MessageBoxForm").ToList();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Form form in forms)
                {
                    try
                    {
                        // BeginInvoke runs on the form's UI thread, so dialogs are closed only
                        // while the test pumps messages.
                        form.BeginInvoke(new Action(() =>
                        {
                            // The form may have closed between the listing and this call.
                            if (form.IsDisposed || !form.Visible)
                                return;
                            // A BetterDialog keeps its text in lblMessage; other message boxes
                            // fall back to their title and contents.
                            var label = UpdaterHost.Field(form, "lblMessage") as Control;
                            lock (_texts)
                                _texts.Add(label != null ? label.Text : form.Text + ": " + Describe(form));
                            // Setting DialogResult ends the modal loop, so the dialog returns OK.
                            form.DialogResult = DialogResult.OK;
                        }));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static string Describe(Form form)
        {
            var text = UpdaterHost.Field(form, "msgbox_text");
            return text != null ? text.ToString() : string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text));
        }

        public bool Saw(string part)
        {
            return Texts.Any(t => t.Contains(part));
        }

        public void Dispose()
        {
            // The thread ends after its current sleep of up to 150 ms.
            _stop = true;
        }
    }

    public static class UpdaterHost
    {
        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            // The first method with a matching name and parameter count is taken; passing a Type
            // calls a static method.
            MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                // The inner exception is rethrown so that assertion failures and errors inside the
                // handler surface unchanged.
                throw e.InnerException;
            }
        }

        public static object Field(object target, string name)
        {
            // Base types are walked because GetField does not return private fields declared in a
            // base class.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(target);
            }
            return null;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().FirstOrDefault();
        }

        /// <summary>Lets the windows work until the condition holds or the time is up.</summary>
        public static bool PumpUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Opens the main window and signs in on its login, as the user does; gives the main window.</summary>
        public static frmMain LogOn(string user, string password, int kdnr, bool keepLoggedIn = false)
        {
            // A start without a kept log-in.
            File.Delete(LORDELIX.AutoLogin.Login.GetAutologinFile("WeltanixUpdaterAL.config"));
            var main = new frmMain(true);
            Lordelix.Weltanix.Updater.Program._MainFrame = main;
            main.Show();
            var login = Find<ucLogin>(main, "__LOGIN__");
            Fill(login, kdnr.ToString(), user, password);
            ((CheckBox)Field(login, "chkKeepMeLoggedIn")).Checked = keepLoggedIn;
            Call(login, "btnLogin_Click", null, EventArgs.Empty);
            return main;
        }

        public static void Fill(ucLogin login, string kdnr, string user, string password)
        {
            ((Control)Field(login, "txtKdnr")).Text = kdnr;
            ((Control)Field(login, "txtUserName")).Text = user;
            ((Control)Field(login, "txtPassword")).Text = password;
        }

        /// <summary>The download page of a signed-in main window once its distributions are loaded.</summary>
        public static ucDownload DownloadPage(frmMain main)
        {
            ucDownload page = null;
            // The wait's result is not checked: after 30 seconds the page is returned as found,
            // possibly null.
            PumpUntil(() => (page = Find<ucDownload>(main, "__DOWNLOAD__")) != null && (bool)Field(page, "_initialized")
                            && ((Control)Field(page, "btnDownload")).Enabled);
            return page;
        }
    }
}
