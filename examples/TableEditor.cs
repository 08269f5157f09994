using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LORDELIX.UI.DHEditor;

namespace LORDELIX.Examples
{
    /// <summary>
    /// tableeditor [languageKey] [file.dht|file.xls ...]: 010's DHT table editor in a window, with the files opened.
    /// A language key reads the toolbar captions from data\texts.dht beside the program.
    /// </summary>
    static class TableEditor
    {
        public static int Run(string[] args)
        {
            string languageKey = null;
            Form form = new Form();
            form.Text = "DHEditor";
            form.ClientSize = new Size(1100, 600);
            if (args.Length > 0 && !File.Exists(args[0]))
                languageKey = args[0];
            DHEditor_UI editor = languageKey == null ? new DHEditor_UI() : new DHEditor_UI(languageKey);
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);
            form.Load += delegate
            {
                foreach (string file in args)
                    if (File.Exists(file))
                        editor.FillTable(Path.GetFullPath(file));
            };
            Application.Run(form);
            return 0;
        }
    }
}
