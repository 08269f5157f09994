using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LORDELIX.Weltanix.UserConfig.Objects;
using LORDELIX.Weltanix.UserConfig.UI;

namespace LORDELIX.Tests.UserConfigUI005
{
    /// <summary>
    /// A user configuration in a temp folder, 005's window on it (on an STA thread), and calls of the
    /// controls' own handlers.
    /// </summary>
    internal static class Host
    {
        static Host()
        {
            JetOleDb.JetOleDbFactory.Register();
        }

        /// <summary>Writes a new configuration (the default database plus what fill adds) and returns its path.</summary>
        public static string NewConfig(Action<CUserConfig> fill)
        {
            string dir = Path.Combine(Path.GetTempPath(), "uc005_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "UserConfig.mdb");
            CUserConfig config = new CUserConfig(path);
            config.Read();
            fill(config);
            config.Write();
            return path;
        }

        public static CUserConfig Read(string path)
        {
            CUserConfig config = new CUserConfig(path);
            config.Read();
            return config;
        }

        /// <summary>Runs body on an STA thread with the window open on the configuration; the window is closed after.</summary>
        public static void Run(string path, Action<frmUserConfig> body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    using (frmUserConfig form = new frmUserConfig(path))
                    {
                        form.Show();
                        Pump();
                        body(form);
                        form.Close();
                    }
                }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception(error.ToString(), error);
        }

        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static T Get<T>(object owner, string name)
        {
            Type type = owner.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null) return (T)field.GetValue(owner);
            return (T)type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner, null);
        }

        /// <summary>A page of the window, brought to the front (its control loads when first shown).</summary>
        public static T Page<T>(frmUserConfig form, string name) where T : Control
        {
            T page = Get<T>(form, name);
            TabPage tab = (TabPage)page.Parent;
            ((TabControl)tab.Parent).SelectedTab = tab;
            Pump();
            return page;
        }

        /// <summary>Calls a handler or method of a control by name.</summary>
        public static object Call(object owner, string name, params object[] args)
        {
            MethodInfo[] methods = owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (MethodInfo method in methods)
                if (method.Name == name && method.GetParameters().Length == args.Length)
                    return method.Invoke(owner, args);
            throw new MissingMethodException(owner.GetType().Name, name);
        }

        /// <summary>Clicks a button handler with empty event arguments.</summary>
        public static void Click(object owner, string handler)
        {
            Call(owner, handler, owner, EventArgs.Empty);
            Pump();
        }

        /// <summary>Answers the next message box with Yes (the controls ask before deleting).</summary>
        public static void AnswerYes()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (!open.Modal) continue;
                    timer.Stop();
                    open.DialogResult = DialogResult.Yes;
                    return;
                }
            };
            timer.Start();
        }

        /// <summary>Ticks or clears a check cell the way the grid does: CellValueChanging with the new value.</summary>
        public static void Tick(object owner, string view, string column, int rowHandle, bool value)
        {
            object gridColumn = Get<object>(owner, column);
            Call(owner, view + "_CellValueChanging", Get<object>(owner, view),
                new DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs(rowHandle, (DevExpress.XtraGrid.Columns.GridColumn)gridColumn, value));
        }

        /// <summary>The handle of the first row of a control's grid whose field holds the value.</summary>
        public static int Row(object owner, string view, string field, object value)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = Get<DevExpress.XtraGrid.Views.Grid.GridView>(owner, view);
            for (int i = 0; i < gridView.RowCount; i++)
                if (Convert.ToString(gridView.GetDataRow(i)[field]) == Convert.ToString(value)) return i;
            return -1;
        }
    }
}
