// Stand-in for SevenZipSharp (namespace SevenZip, over the native 7z.dll), which can't be had here:
// only the members 014 (LORDELIX.ZipLib) and 001's SevenZip/ToExe.cs call. The work is handed on to
// the `7z` command line of Debian's p7zip-full, found on the PATH.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace SevenZip
{
    public enum InArchiveFormat
    {
        SevenZip,
        Zip,
        PE
    }

    public enum OutArchiveFormat
    {
        SevenZip,
        Zip
    }

    public enum CompressionLevel
    {
        None,
        Normal
    }

    public enum CompressionMethod
    {
        Default,
        Lzma,
        Lzma2
    }

    public enum CompressionMode
    {
        Create
    }

    public enum SfxModule
    {
        Installer
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(byte percentDone)
        {
            PercentDone = percentDone;
        }

        public byte PercentDone { get; private set; }
    }

    /// <summary>
    /// Base of the extractor, compressor and SFX maker; runs the 7z command line for them.
    /// </summary>
    public abstract class SevenZipBase
    {
        private static string s_LibraryPath = "7z.dll";

        /// <summary>
        /// Names the native library the real SevenZipSharp loads. The command line needs none, so
        /// the path is only kept; repeated calls are harmless.
        /// </summary>
        public static void SetLibraryPath(string libraryPath)
        {
            s_LibraryPath = libraryPath;
        }

        /// <summary>
        /// The callers build Windows paths; on Linux their backslashes are folder separators.
        /// </summary>
        internal static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        internal static string TypeSwitch(InArchiveFormat format)
        {
            switch (format)
            {
                case InArchiveFormat.SevenZip: return "-t7z";
                case InArchiveFormat.Zip: return "-tzip";
                case InArchiveFormat.PE: return "-tpe";
                default: return null; // (InArchiveFormat)(-1): 7z detects the format
            }
        }

        /// <summary>
        /// Quotes one argument for the command line that Mono splits shell-like.
        /// </summary>
        private static string Quote(string arg)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in arg)
            {
                if (c == '"' || c == '\\' || c == '$' || c == '`')
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
            return sb.Append('"').ToString();
        }

        /// <summary>
        /// Runs `7z` with the given arguments. Percentages it prints (-bsp1) go to progress; with
        /// output set, stdout is the data (-so) and is copied there; input is fed to stdin (-si).
        /// Returns the printed text; throws on a fatal exit code (2 and above).
        /// </summary>
        internal static string Run(IEnumerable<string> args, string workingDirectory = null, Action<byte> progress = null, Stream output = null, Stream input = null)
        {
            var psi = new ProcessStartInfo("7z")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = input != null,
                StandardOutputEncoding = output == null ? Encoding.UTF8 : null,
                StandardErrorEncoding = Encoding.UTF8,
                CreateNoWindow = true,
            };
            var line = new StringBuilder();
            foreach (var arg in args)
            {
                if (arg != null)
                {
                    line.Append(line.Length == 0 ? "" : " ").Append(Quote(arg));
                }
            }
            psi.Arguments = line.ToString();
            if (workingDirectory != null)
            {
                psi.WorkingDirectory = workingDirectory;
            }

            var text = new StringBuilder();
            using (var p = Process.Start(psi))
            {
                var error = p.StandardError.ReadToEndAsync();
                Task feed = null;
                if (input != null)
                {
                    feed = Task.Run(() =>
                    {
                        input.CopyTo(p.StandardInput.BaseStream);
                        p.StandardInput.Close();
                    });
                }
                if (output != null)
                {
                    p.StandardOutput.BaseStream.CopyTo(output);
                }
                else
                {
                    int c, percent = -1, last = -1;
                    while ((c = p.StandardOutput.Read()) >= 0)
                    {
                        text.Append((char)c);
                        if (char.IsDigit((char)c))
                        {
                            percent = (percent < 0 ? 0 : percent * 10) + (c - '0');
                        }
                        else
                        {
                            if (c == '%' && percent >= 0 && percent <= 100 && percent != last && progress != null)
                            {
                                last = percent;
                                progress((byte)percent);
                            }
                            percent = -1;
                        }
                    }
                    if (last >= 0 && last < 100 && progress != null)
                    {
                        progress(100);
                    }
                }
                p.WaitForExit();
                if (feed != null)
                {
                    feed.Wait();
                }
                if (p.ExitCode >= 2)
                {
                    throw new IOException("7z " + psi.Arguments + " failed (" + p.ExitCode + "): " + error.Result.Trim() + " " + text.ToString().Trim());
                }
            }
            return text.ToString();
        }
    }
}
