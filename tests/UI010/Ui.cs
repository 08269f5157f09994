using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace LORDELIX.Tests.UI010
{
    /// <summary>
    /// Runs WinForms code on its own STA thread and finds controls and bar items by their text.
    /// </summary>
    internal static class Ui
    {
        public static void Run(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                // Windows this thread left open (a notification, a popup) are closed with it.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated && !f.InvokeRequired).ToList())
                    form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>Handles window messages for a while, or until the condition holds.</summary>
        public static bool Pump(int milliseconds, Func<bool> until = null)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (until != null && until())
                    return true;
                Thread.Sleep(10);
            }
            return until == null || until();
        }

        public static Form Show(Control content, int width = 1100, int height = 500)
        {
            Form form = new Form { Width = width, Height = height };
            content.Dock = DockStyle.Fill;
            form.Controls.Add(content);
            form.Show();
            Pump(200);
            return form;
        }

        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }

        public static T Find<T>(Control root, Func<T, bool> match = null) where T : Control
        {
            return All(root).OfType<T>().First(c => match == null || match(c));
        }

        /// <summary>Clicks the toolbar or menu item with this text.</summary>
        public static void ClickItem(Control root, string text)
        {
            foreach (ToolStrip strip in All(root).OfType<ToolStrip>())
            {
                ToolStripItem item = FindItem(strip.Items, text);
                if (item != null)
                {
                    item.PerformClick();
                    Pump(100);
                    return;
                }
            }
            throw new InvalidOperationException("no item " + text);
        }

        static ToolStripItem FindItem(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Text == text)
                    return item;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                ToolStripItem inner = dropDown == null ? null : FindItem(dropDown.DropDownItems, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>Calls a protected or private method of a control (mouse and drag events a user would cause).</summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length);
            return info.Invoke(target, args);
        }

        /// <summary>Holds a modifier key (ControlKey, ShiftKey) down in Mono's X11 key state, which Control.ModifierKeys reads, while body runs.</summary>
        public static void Holding(Keys key, Action body)
        {
            Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            object keyboard = x11.GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
            state[(int)key] |= 0x80;
            try { body(); }
            finally { state[(int)key] &= 0x7f; }
        }
    }

    /// <summary>
    /// While alive, answers each modal dialog of its own thread: a message box with the button Answer
    /// (or OK), a file dialog with the next of the given file names.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        readonly Queue<string> _files;
        readonly HashSet<Form> _handled = new HashSet<Form>();
        public readonly List<string> Captions = new List<string>();
        public string Answer = "Yes";

        public Dialogs(params string[] files)
        {
            _files = new Queue<string>(files);
            // Mono's file dialog falls back to the desktop folder when the last folder it noted in ~/.mono/mwf_config
            // is gone, and refuses every name while the folder it shows doesn't exist.
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            _timer.Interval = 100;
            _timer.Tick += Tick;
            _timer.Start();
        }

        void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.InvokeRequired || !form.Modal || !form.Visible || _handled.Contains(form))
                    continue;
                _handled.Add(form);
                List<Button> buttons = Ui.All(form).OfType<Button>().Where(b => b.Visible).ToList();
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Captions.Add(form.Text);
                    (buttons.FirstOrDefault(b => b.Text == Answer) ?? buttons.First(b => b.Text == "OK")).PerformClick();
                }
                else if (_files.Count > 0)
                {
                    string file = _files.Dequeue();
                    foreach (ComboBox box in Ui.All(form).OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox) && c.Visible))
                        box.Text = file;
                    buttons.First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                }
            }
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
