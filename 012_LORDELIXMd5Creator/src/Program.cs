using System;
using System.Collections.Generic;
using LORDELIX.Hash;

namespace LORDELIX.Md5Creator
{
    public class Program
    {
        public static int Main(params string[] args)
        {
            //Eintritt in die Konsolenanwendung
            Md5 lCreator = new Md5();
            // Any exception not caught more locally ends with exit code UnknownError (3).
            try
            {
                if (args.Length == 0) //Ohne Parameter ist ein Aufruf nicht möglich
                    return (Int32)ErrorCodes.ParameterError;

                //Ein Anwender kann verschiedene Optionen z.B. f=DATEI[...] vorgeben.
                //Wird die Konsolenanwendung z.B. durch .NET CreateProcess aufgerufen und 
                //die Parameter nicht in Anführungszeichen gesetzt, so ist der komplette
                //Aufruf im args[0] Parameter vorhanden
                // Beispiel:
                //Aufruf md5.exe alle Sourcen im Verzeichnis E:\Projekte\Md5Creator hash
                //erzeugen und zusammen
                //md5.exe  f=*.cs o=C:\source.md5 d=E:\Projekte\Md5Creator

                //Hat man alle Parameter untereinander wie unten dargestellt,
                //so ist dies kein Problem. Das Problem entsteht aber, wenn
                //die Anwendung als Prozess mit der CreateProcess Funktion aufgerufen
                //wird und die dort für lpCommandLine vorgegebenen Parameter
                //(siehe MSDN) nicht in Hochkommata gesetzt werden und somit alle
                //Parameter im args[0] Parameter vorhanden sind.

                //Fehlerhafter Aufruf aus .NET Framework:
                //Process.Start("md5.exe f=*.dd d=C:\Source");

                //Normaler Aufruf von der Konsole (ist für args[] i.O.)
                //md5.exe d=C:\Source f=*.dd o=C:\source.md5

                args = HandleStartOptionsProblem(args);  //Jetzt ist alles ok

                bool lGenString = false;
                foreach (string lTemp in args)
                {
                    // Keys are case-insensitive. Unknown arguments are ignored, and a repeated key
                    // keeps its last value.
                    if (lTemp.ToLower().StartsWith("d="))
                        lCreator.Directory = lTemp.Substring(2);
                    else if (lTemp.ToLower().StartsWith("o="))
                        lCreator.Output = lTemp.Substring(2);
                    else if (lTemp.ToLower().StartsWith("r="))
                    {
                        try
                        {
                            // Only the single character after "r=" is read, and only "1" turns
                            // recursion on. A non-digit or a missing character throws and leaves
                            // the setting unchanged.
                            lCreator.Recursive = Convert.ToInt32(lTemp.Substring(2, 1))
                                                 == 1;
                        }
                        catch
                        {
                            //wahrscheinlich Konvertierungsfehler
                            //einfach ignorieren
                            continue;
                        }
                    }
                    else if (lTemp.ToLower().StartsWith("f="))
                        lCreator.Filter = lTemp.Substring(2);
                    else if (lTemp.ToLower().StartsWith("fd="))
                        lCreator.FilterDirectory = lTemp.Substring(3);
                    else if (lTemp.ToLower().StartsWith("c="))
                    {
                        try
                        {
                            // Same rule as for "r=": only "1" prints the checksums instead of
                            // writing a file.
                            lGenString = Convert.ToInt32(lTemp.Substring(2, 1))
                                         == 1;
                        }
                        catch
                        {
                        }
                    }
                }

                if (!(lCreator.CheckSettings()))
                    return (Int32)ErrorCodes.ParameterError;

                //Entweder als Datei erzeugen, oder Checksummen als Zeichenkette ausgeben
                if (lGenString)
                {
                    var lTxt = lCreator.Generate();
                    // A null or empty result is treated as a failure, not as an empty folder.
                    if (String.IsNullOrEmpty(lTxt))
                    {
                        Console.WriteLine(@"Error. Could not generate checksums");
                        return (Int32)ErrorCodes.MD5CreateError;
                    }
                    Console.WriteLine(lTxt);
                    return (Int32)ErrorCodes._NoError;
                }
                if (!(lCreator.GenerateFile()))
                    return (Int32)ErrorCodes.MD5CreateError;

                return (Int32)ErrorCodes._NoError;
            }
            catch (Exception)
            {
                return (Int32)ErrorCodes.UnknownError;
            }
        }

        private static string[] HandleStartOptionsProblem(string[] args)
        {
            if (args.Length == 1)
            {
                //Es besteht die schwache Vermutung, dass alle Parameter im args[0] Parameter sind
                //wir prüfen einfach auf ein =
                //der Benutzer kann jederzeit Anführungszeichen für z.B. Pfadnamen mit Leerzeichen verwenden
                var lArg0 = args[0];
                // A single argument with an '=' is taken as a whole command line passed unquoted
                // and is split into separate options.
                if (lArg0.Split('=').Length > 1)
                {
                    var lArgs = new List<string>();
                    while (args[0].Contains("="))
                    {
                        // The key starts right after the last space before the first '=', so
                        // keys of one or more characters are kept whole.
                        var lEq = args[0].IndexOf('=');
                        var lStart = args[0].LastIndexOf(' ', lEq) + 1;
                        // The piece ends at the last space before the next '=', leaving the key
                        // of the next option whole. For "f=*.cs o=C:\x", the next '=' is at 8 and
                        // the space before it at 6, so the length is 6 and the piece is "f=*.cs".
                        var lNext = args[0].IndexOf('=', lEq + 1);
                        var lLenght = lNext < 0 ? -1 : args[0].LastIndexOf(' ', lNext) - lStart;
                        // With no further '=', the length is negative, so the rest of the string
                        // is taken instead.
                        if (lLenght < 1)
                            lLenght = args[0].Length - lStart;
                        var lTemp = args[0].Substring(lStart, lLenght);
                        lArgs.Add(lTemp);
                        // Removing the piece shrinks args[0] until no '=' is left, which ends the
                        // loop. The separating space stays in front of the next key, and the
                        // Substring(lStart) above skips it.
                        args[0] = args[0].Remove(lStart, lLenght);
                    }
                    args = lArgs.ToArray();
                }
            }
            return args;
        }

        /// <summary>
        /// These values are the process exit codes seen by callers.
        /// </summary>
        public enum ErrorCodes
        {
            _NoError = 0,
            ParameterError = 1,
            MD5CreateError = 2,
            UnknownError = 3
        }
    }
}
