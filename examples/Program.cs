using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORDELIX.Examples
{
    /// <summary>
    /// Examples.exe &lt;subcommand&gt; [arguments]: does the host program's part for one part of the product.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Subcommand names match regardless of case.
        /// </summary>
        static readonly Dictionary<string, Func<string[], int>> Subcommands = new Dictionary<string, Func<string[], int>>(StringComparer.OrdinalIgnoreCase)
        {
            { "tableeditor", TableEditor.Run },
            { "userconfig", UserConfig.Run },
            { "deliverytime", DeliveryTime.Run },
            { "opusminor", OpusMinor.Run },
        };

        /// <summary>
        /// WinForms needs a single-threaded apartment for its UI thread.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Func<string[], int> run;
            // No subcommand, or an unknown one, prints the names and exits with 2.
            if (args.Length == 0 || !Subcommands.TryGetValue(args[0], out run))
            {
                Console.Error.WriteLine("usage: Examples.exe <" + string.Join("|", new List<string>(Subcommands.Keys).ToArray()) + "> [arguments]");
                return 2;
            }
            Application.EnableVisualStyles();
            // The subcommand gets the arguments after its name, and its result becomes the exit
            // code.
            string[] rest = new string[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            return run(rest);
        }
    }
}
