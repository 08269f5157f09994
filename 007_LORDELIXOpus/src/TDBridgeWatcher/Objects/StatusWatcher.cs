/*
 * Parses a status text file made of bracketed section headers and key=value lines into a list of
 * Publisher objects and a list of Job objects, and can list the publishers as a DataTable. Read
 * loads the whole text first, then walks it line by line. Each header hands the object built so
 * far to WorkOnLastObject and picks a mode, and each key line is routed by that mode to
 * SetPublisherData or SetJobData. WorkOnLastObject appends publishers, merges jobs that share an
 * Id, and links each job to a sibling file in the same folder whose job_id line matches. That
 * folder is taken from the path given to Read and kept in a field for the search.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Data;
using System.Threading;

namespace LORDELIX.Opus.TDBridgeWatcher.Objects
{
    /// <summary>
    /// Marked serializable and XML-mapped. XmlSerializer writes only the two public lists, not the
    /// private folder field, so a deserialized instance has no folder for the job file search until
    /// Read runs.
    /// </summary>
    [System.Serializable()]
    public class StatusWatcher
    {
        #region "Class"
        #region "Variablen"
        /// <summary>
        /// Directory of the last status file that passed Read's empty-name and missing-file checks.
        /// WorkOnLastObject scans it for job files, so it must be set before any job is committed.
        /// It is null until such a Read.
        /// </summary>
        string _monitoringFolder;
        #endregion

        #region "Konstruktoren"
        /// <summary>
        /// Starts with empty lists so that WorkOnLastObject and GetPublisherTable can add to and
        /// enumerate them. XmlSerializer also needs this parameterless constructor.
        /// </summary>
        public StatusWatcher()
        {
            this.Publisher = new List<Publisher>();
            this.Jobs = new List<Job>();
        }
        /// <summary>
        /// Creates no lists itself. Read creates them only once the name is non-empty and the file
        /// exists, so for an empty name or a missing file Publisher and Jobs stay null.
        /// </summary>
        public StatusWatcher(string filePath)
        {
            this.Read(filePath);
        }
        #endregion

        #region "Eigenschaften"
        /// <summary>
        /// Written as a Publisher element with one P child per entry. Read fills it in the order of
        /// the publisher sections and does not merge sections with the same index.
        /// </summary>
        [XmlArray("Publisher")]
        [XmlArrayItem("P")]
        public List<Publisher> Publisher { get; set; }
        /// <summary>
        /// Written as a Jobs element with J children. Read keeps one entry per Id, compared
        /// case-sensitively, because WorkOnLastObject merges a job into a stored one with the same
        /// Id instead of adding it.
        /// </summary>
        [XmlArray("Jobs")]
        [XmlArrayItem("J")]
        public List<Job> Jobs { get; set; }

        #endregion
        #endregion
        #region "Statics"
        /// <summary>
        /// Same as the path constructor, including null lists when the name is empty or the file is
        /// missing.
        /// </summary>
        public static StatusWatcher Get(string filePath)
        {
            return new StatusWatcher(filePath);
        }
        #endregion

        #region "Methoden"
        #region "Methoden"
        /// <summary>
        /// Replaces both lists with what the file holds. The text is read in full, then parsed with
        /// mode and lastWorkedObject as running state. Each header commits the previous object
        /// through WorkOnLastObject before a new one takes its place, and the last object is
        /// committed after the loop. An empty name or a missing file returns before the lists are
        /// reset, so they keep their earlier contents.
        /// </summary>
        public void Read(string fileName)
        {
            // The Publisher or Job that the current section fills. It is null in tdb and job list
            // sections, where nothing is pending, so committing it there does nothing.
            object lastWorkedObject;
            string line;
            int index;
            // Section kind of the current line. It is null before the first header; key lines
            // there match no switch case and are dropped.
            string mode;
            string readedFile;
            // First signals that the file was read, then is reused as the keep-going flag of the
            // parse loop.
            bool mWork = false;
            // Counts empty or null lines in a row; reaching ten ends the parse.
            int emptyLines;

            #region "Einschub: Wenn Publisher neu gestartet / einen Fehler hatte, ist erstmal kein Status vorhande."
            // A null or empty name returns at once and leaves the lists and the folder field
            // untouched.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            // No status file exist => no publisher
            if (!File.Exists(fileName))
            {
                return;
            }

            // Must be set before the first job is committed, because WorkOnLastObject searches
            // this folder for each job's file. A path ending in status/TDBStatus.txt gives its
            // status directory.
            this._monitoringFolder = System.IO.Path.GetDirectoryName(fileName);

            // The lists are replaced, not cleared, so a list obtained earlier from the Publisher
            // or Jobs getter keeps its old contents.
            this.Publisher = new List<Publisher>();
            Jobs = new List<Job>();
            #endregion

            readedFile = null;
            mWork = false;
            // The whole file is read in one pass, so a half-written file can't be mixed with a
            // later one. A read that throws, for example while another process holds the file, is
            // retried every 10 ms with no limit, so this call can block for as long as the file
            // stays locked. A file that is gone or denied ends the read with empty lists.
            do
            {
                #region "Datei lesen"
                try
                {
                    // Content einlesen
                    // All Lines mix zusammenrühren
                    using (StreamReader mStreamReader = new StreamReader(fileName))
                    {
                        // mWork turns true only after ReadToEnd returns, so a read that throws
                        // leaves it false and the loop sleeps and tries again.
                        readedFile = mStreamReader.ReadToEnd();
                        mStreamReader.Close();
                        mStreamReader.Dispose();
                        mWork = true;
                    }
                }
                catch (FileNotFoundException)
                {
                    // Retrying cannot help for these three exceptions, so Read returns with the
                    // fresh empty lists. Every other exception goes to the catch-all below and is
                    // retried.
                    return;
                }
                catch (DirectoryNotFoundException)
                {
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }
                catch
                {
                    mWork = false;
                }
                #endregion

                if (!mWork)
                {
                    Thread.Sleep(10);
                }
            } while (!mWork);

            // Resets state for the parse. From here mWork keeps the parse loop running until ten
            // empty lines or an exception clear it.
            mWork = true;
            line = null;
            index = 0;
            mode = null;
            lastWorkedObject = null;
            emptyLines = 0;
            // An empty file leaves both lists empty and triggers no folder search.
            if (!string.IsNullOrEmpty(readedFile))
            {
                using (StringReader mStringReader = new StringReader(readedFile))
                {
                    do
                    {
                        #region "Aus dem Status Eigenschaften bilden"
                        try
                        {
                            // ReadLine returns null at the end of the text, and IsNullOrEmpty
                            // treats that as an empty line. The loop therefore ends once ten empty
                            // or null lines have been counted in a row; every non-empty line
                            // restarts the count.
                            line = mStringReader.ReadLine();
                            if (string.IsNullOrEmpty(line))
                            {
                                emptyLines++;
                                // The tenth empty line in a row ends the loop, so up to nine blank
                                // lines between sections are tolerated. In a do-while, continue
                                // jumps to the while test, which then sees mWork false.
                                if (emptyLines == 10)
                                {
                                    mWork = false;
                                }
                                continue;
                            }
                            // A non-empty line resets the count, so only ten blank lines in a row
                            // end parsing.
                            emptyLines = 0;

                            #region "Datencontainer Klasse ermitteln (ByRef)"
                            // NEU Publsher noch anlegen
                            if (line.ToLower().StartsWith("[publisher"))
                            {
                                mode = "publisher";
                                // Example: [Publisher2] lowers to [publisher2], and the three
                                // Replace calls leave 2, so index is 2. A header written as
                                // [Publisher] leaves an empty string; Convert.ToInt32 then throws,
                                // and the catch below ends parsing.
                                index = Convert.ToInt32(line.ToLower().Replace("[", null).Replace("]", null).Replace("publisher", null));
                                // Commits the previous section's object before this one replaces
                                // it; swapping these two steps would lose that object.
                                WorkOnLastObject(lastWorkedObject);
                                // Only Index comes from the header; the other fields come from the
                                // key lines that follow.
                                lastWorkedObject = new Publisher { Index = index };
                            }
                            else if (line.ToLower().StartsWith("[tdb_info"))
                            {
                                // These section headers only switch the mode. The tdb mode has no
                                // switch case below, so its key lines are skipped; the two job list
                                // modes mark the listed jobs.
                                mode = "tdb";
                                WorkOnLastObject(lastWorkedObject);
                                lastWorkedObject = null;
                            }
                            else if (line.ToLower().StartsWith("[active"))
                            {
                                mode = "jobsactive";
                                WorkOnLastObject(lastWorkedObject);
                                lastWorkedObject = null;
                            }
                            else if (line.ToLower().StartsWith("[complete"))
                            {
                                mode = "jobscomplete";
                                WorkOnLastObject(lastWorkedObject);
                                lastWorkedObject = null;
                            }
                            // ggf. ist der Job schon vorhanden.
                            else if (line.ToLower().StartsWith("["))
                            {
                                // Any other bracketed line is a job header. The Id keeps its
                                // original case, so [Job7] gives Id Job7.
                                mode = "job";
                                WorkOnLastObject(lastWorkedObject);
                                // The previous job has just been committed, so the lookup sees it.
                                // With no stored jobs a new Job is started. Otherwise a stored job
                                // with the same Id is reused and filled in place, so a later
                                // section's values override earlier ones.
                                if (Jobs.Count == 0)
                                {
                                    lastWorkedObject = new Job { Id = line.Replace("[", null).Replace("]", null) };
                                }
                                else
                                {
                                    lastWorkedObject = null;
                                    string jobId = line.Replace("[", null).Replace("]", null);
                                    foreach (Job mJob in this.Jobs)
                                    {
                                        if (string.Compare(mJob.Id, jobId) == 0)
                                        {
                                            lastWorkedObject = mJob;
                                            break;
                                        }
                                    }

                                    if (lastWorkedObject == null)
                                    {
                                        lastWorkedObject = new Job { Id = line.Replace("[", null).Replace("]", null) };
                                    }
                                }
                            }
                            #endregion

                            // Inhalte eintragen
                            string[] values = line.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                            // Headers contain no equals sign and stop here once the section is set
                            // up. Empty parts are dropped, so Name= yields one part and is
                            // skipped. A value containing its own equals sign yields three parts
                            // and is skipped too. Status=3 gives the two parts Status and 3.
                            if (values.Length != 2)
                                continue;

                            #region "Inhalte eintragen"
                            // The tdb and null modes have no case, so their key lines are parsed
                            // but not used.
                            switch (mode)
                            {
                                case "publisher":
                                    // The setter returns the object it received, or a new one for
                                    // null. Reassigning therefore keeps lastWorkedObject pointing
                                    // at the section's object.
                                    lastWorkedObject = SetPublisherData(values, (Publisher)lastWorkedObject);
                                    break;
                                case "job":
                                    lastWorkedObject = SetJobData(values, mode, (Job)lastWorkedObject);
                                    break;
                                case "jobsactive":
                                case "jobscomplete":
                                    {
                                        // In the job lists the key is a JobN counter and the value
                                        // is a job Id. Job1=A12 looks up the job with Id A12. If
                                        // there is none, a new job with that Id is created, marked
                                        // and committed at once, because lastWorkedObject stays
                                        // null in these sections.
                                        Job listedJob = this.Jobs.Find(j => string.Compare(j.Id, values[1]) == 0);
                                        if (listedJob == null)
                                        {
                                            WorkOnLastObject(SetJobData(values, mode, new Job { Id = values[1] }));
                                        }
                                        else
                                        {
                                            // A stored job is marked in place; it is already in
                                            // Jobs, so no commit is needed.
                                            SetJobData(values, mode, listedJob);
                                        }
                                    }
                                    break;
                            }
                            #endregion
                        }
                        catch
                        {
                            // Any exception, such as a non-numeric value for an integer field,
                            // stops parsing the rest of the file. Objects committed so far are
                            // kept, and the pending one is committed below.
                            mWork = false;
                        }
                        #endregion
                    } while (mWork);

                    // Commits the object of the last section, since no later header did. This call
                    // is outside the try, so an exception from its folder search leaves Read.
                    WorkOnLastObject(lastWorkedObject);
                }
            }
        }
        /// <summary>
        /// With isFile true the path is read as given. Otherwise the fixed status file name is
        /// appended to the directory, so with / as separator /data becomes /data/TDBStatus.txt.
        /// </summary>
        public void Read(string fileOrDirectory, bool isFile)
        {
            if (isFile)
            {
                this.Read(fileOrDirectory);
                return;
            }

            string fileName = $"{fileOrDirectory}{Path.DirectorySeparatorChar}TDBStatus.txt";
            this.Read(fileName);
        }
        /// <summary>
        /// Applies one key=value pair to publisher and returns it; data must hold two entries,
        /// which Read ensures. Keys match case-insensitively. Stackers, drives and colours are
        /// looked up by Id or name and created on first mention, so two keys for one part land on
        /// one entry. Stacker, Color, Drives and Informations are used without null checks, so they
        /// must already exist on the Publisher. Unknown keys are ignored, and a non-numeric value
        /// for a numeric key throws to the caller.
        /// </summary>
        Publisher SetPublisherData(string[] data, Publisher publisher)
        {
            // A null publisher is replaced by a new one, which reaches the caller only through the
            // return value.
            if (publisher == null)
            {
                publisher = new Publisher();
            }
            // Records whether the loop in the chosen case found an existing entry. It is local, so
            // it starts false on every call.
            bool gefunden = false;

            #region "Inhalte eintragen"
            switch (data[0].ToLower())
            {
                case "name":
                    publisher.Name = data[1];
                    break;
                case "stacker1":
                    // The empty-list branch and the not-found branch add the same new stacker.
                    // Only Discs is set, so Setting keeps its default until a stacker1_setting
                    // line arrives. Stacker1=50 followed by Stacker1_Setting=2 leaves one stacker
                    // with Id 1, Discs 50 and Setting 2.
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 1, Discs = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 1)
                            {
                                mStacker.Discs = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 1, Discs = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "stacker2":
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 2, Discs = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 2)
                            {
                                mStacker.Discs = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 2, Discs = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "stacker3":
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 3, Discs = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 3)
                            {
                                mStacker.Discs = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 3, Discs = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "stacker4":
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 4, Discs = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 4)
                            {
                                mStacker.Discs = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 4, Discs = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "ink_c":
                    // Colours are matched by name ignoring case and stored under fixed names.
                    // Ink_C=40 sets Capacity 40 on the Cyan entry and adds that entry if it is
                    // absent.
                    if (publisher.Color.Count == 0)
                    {
                        publisher.Color.Add(new Publisher_Color { Name = "Cyan", Capacity = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Color mColor in publisher.Color)
                        {
                            if (string.Compare(mColor.Name, "cyan", true) == 0)
                            {
                                mColor.Capacity = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Color.Add(new Publisher_Color { Name = "Cyan", Capacity = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "ink_m":
                    if (publisher.Color.Count == 0)
                    {
                        publisher.Color.Add(new Publisher_Color { Name = "Magenta", Capacity = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Color mColor in publisher.Color)
                        {
                            if (string.Compare(mColor.Name, "magenta", true) == 0)
                            {
                                mColor.Capacity = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Color.Add(new Publisher_Color { Name = "Magenta", Capacity = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "ink_y":
                    if (publisher.Color.Count == 0)
                    {
                        publisher.Color.Add(new Publisher_Color { Name = "Yellow", Capacity = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Color mColor in publisher.Color)
                        {
                            if (string.Compare(mColor.Name, "yellow", true) == 0)
                            {
                                mColor.Capacity = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Color.Add(new Publisher_Color { Name = "Yellow", Capacity = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "ink_b":
                    if (publisher.Color.Count == 0)
                    {
                        publisher.Color.Add(new Publisher_Color { Name = "Black", Capacity = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Color mColor in publisher.Color)
                        {
                            if (string.Compare(mColor.Name, "black", true) == 0)
                            {
                                mColor.Capacity = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Color.Add(new Publisher_Color { Name = "Black", Capacity = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "ink_lc":
                    if (publisher.Color.Count == 0)
                    {
                        publisher.Color.Add(new Publisher_Color { Name = "LightCyan", Capacity = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Color mColor in publisher.Color)
                        {
                            if (string.Compare(mColor.Name, "lightcyan", true) == 0)
                            {
                                mColor.Capacity = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Color.Add(new Publisher_Color { Name = "LightCyan", Capacity = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "ink_lm":
                    if (publisher.Color.Count == 0)
                    {
                        publisher.Color.Add(new Publisher_Color { Name = "LightMagenta", Capacity = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Color mColor in publisher.Color)
                        {
                            if (string.Compare(mColor.Name, "lightmagenta", true) == 0)
                            {
                                mColor.Capacity = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Color.Add(new Publisher_Color { Name = "LightMagenta", Capacity = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                // Id is kept as the text after the equals sign, whereas Index comes from the
                // section header.
                case "id":
                    publisher.Id = data[1];
                    break;
                case "stacker1_setting":
                    if (publisher.Stacker.Count == 0)
                    {
                        // The integer is cast straight to the enum; C# does not check such casts,
                        // so a number without a named member is stored as it is.
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 1, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 1)
                            {
                                mStacker.Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 1, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "stacker2_setting":
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 2, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 2)
                            {
                                mStacker.Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 2, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "stacker3_setting":
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 3, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 3)
                            {
                                mStacker.Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 3, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "stacker4_setting":
                    if (publisher.Stacker.Count == 0)
                    {
                        publisher.Stacker.Add(new Publisher_Stacker { Id = 4, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Stacker mStacker in publisher.Stacker)
                        {
                            if (mStacker.Id == 4)
                            {
                                mStacker.Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Stacker.Add(new Publisher_Stacker { Id = 4, Setting = (Publisher_Stacker.StackerSetting)Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "printer_status":
                    // Printer is created by whichever of the three printer keys comes first; later
                    // keys update the same object.
                    if (publisher.Printer == null)
                    {
                        publisher.Printer = new Publisher_Printer { Status = (Publisher_Printer.PrinterStatus)Convert.ToInt32(data[1]) };
                    }
                    else
                    {
                        publisher.Printer.Status = (Publisher_Printer.PrinterStatus)Convert.ToInt32(data[1]);
                    }

                    break;
                case "printed_copies":
                    if (publisher.Printer == null)
                    {
                        publisher.Printer = new Publisher_Printer { Copies = Convert.ToInt32(data[1]) };
                    }
                    else
                    {
                        publisher.Printer.Copies = Convert.ToInt32(data[1]);
                    }

                    break;
                case "printable_copies":
                    if (publisher.Printer == null)
                    {
                        publisher.Printer = new Publisher_Printer { Printable = Convert.ToInt32(data[1]) };
                    }
                    else
                    {
                        publisher.Printer.Printable = Convert.ToInt32(data[1]);
                    }

                    break;
                case "drive1_status":
                    // Drives follow the stacker pattern with Ids 1 and 2. PlugIn stays text, while
                    // Status and Life are parsed as integers.
                    if (publisher.Drives.Count == 0)
                    {
                        publisher.Drives.Add(new Publisher_Drive { Id = 1, Status = (Publisher_Drive.DriveStatus)Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Drive mDrive in publisher.Drives)
                        {
                            if (mDrive.Id == 1)
                            {
                                mDrive.Status = (Publisher_Drive.DriveStatus)Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Drives.Add(new Publisher_Drive { Id = 1, Status = (Publisher_Drive.DriveStatus)Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "drive1_plug_in":
                    if (publisher.Drives.Count == 0)
                    {
                        publisher.Drives.Add(new Publisher_Drive { Id = 1, PlugIn = data[1] });
                    }
                    else
                    {
                        foreach (Publisher_Drive mDrive in publisher.Drives)
                        {
                            if (mDrive.Id == 1)
                            {
                                mDrive.PlugIn = data[1];
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Drives.Add(new Publisher_Drive { Id = 1, PlugIn = data[1] });
                        }
                    }
                    break;
                case "drive1_life":
                    if (publisher.Drives.Count == 0)
                    {
                        publisher.Drives.Add(new Publisher_Drive { Id = 1, Life = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Drive mDrive in publisher.Drives)
                        {
                            if (mDrive.Id == 1)
                            {
                                mDrive.Life = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Drives.Add(new Publisher_Drive { Id = 1, Life = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "drive2_status":
                    if (publisher.Drives.Count == 0)
                    {
                        publisher.Drives.Add(new Publisher_Drive { Id = 2, Status = (Publisher_Drive.DriveStatus)Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Drive mDrive in publisher.Drives)
                        {
                            if (mDrive.Id == 2)
                            {
                                mDrive.Status = (Publisher_Drive.DriveStatus)Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Drives.Add(new Publisher_Drive { Id = 2, Status = (Publisher_Drive.DriveStatus)Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "drive2_plug_in":
                    if (publisher.Drives.Count == 0)
                    {
                        publisher.Drives.Add(new Publisher_Drive { Id = 2, PlugIn = data[1] });
                    }
                    else
                    {
                        foreach (Publisher_Drive mDrive in publisher.Drives)
                        {
                            if (mDrive.Id == 2)
                            {
                                mDrive.PlugIn = data[1];
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Drives.Add(new Publisher_Drive { Id = 2, PlugIn = data[1] });
                        }
                    }
                    break;
                case "drive2_life":
                    if (publisher.Drives.Count == 0)
                    {
                        publisher.Drives.Add(new Publisher_Drive { Id = 2, Life = Convert.ToInt32(data[1]) });
                    }
                    else
                    {
                        foreach (Publisher_Drive mDrive in publisher.Drives)
                        {
                            if (mDrive.Id == 2)
                            {
                                mDrive.Life = Convert.ToInt32(data[1]);
                                gefunden = true;
                                break;
                            }
                        }

                        if (!gefunden)
                        {
                            publisher.Drives.Add(new Publisher_Drive { Id = 2, Life = Convert.ToInt32(data[1]) });
                        }
                    }
                    break;
                case "mode":
                    // Cast without a range check, like the other enum fields.
                    publisher.Mode = (Publisher.Publisher_Mode)Convert.ToInt32(data[1]);
                    break;
                case "serial_number":
                    publisher.Serial = data[1];
                    break;
                default:
                    // Keys that begin with info, such as Info1, each add one Error built from the
                    // value and Watcher.Settings. That static is set by Watcher.Start and is null
                    // before it. Entries accumulate in line order.
                    if (data[0].ToLower().StartsWith("info"))
                    {
                        if (!string.IsNullOrEmpty(data[1]))
                            publisher.Informations.Add(new Error(data[1], Watcher.Settings));
                    }
                    break;
            }
            #endregion

            return publisher;
        }
        /// <summary>
        /// Applies one key=value pair to job and returns it, creating a Job for null. contentType
        /// matters only for JobN keys: in jobsactive and jobscomplete sections they mark the job
        /// Active or Complete, and in a job section they change nothing. Enum fields are cast from
        /// integers without checks, and a non-numeric value for a numeric field throws to the
        /// caller.
        /// </summary>
        Job SetJobData(string[] data, string contentType, Job job)
        {
            if (job == null)
            {
                job = new Job();
            }

            #region "Inhalte eintragen"
            switch (data[0].ToLower())
            {
                case "publisher":
                    job.Publisher = data[1];
                    break;
                case "status":
                    job.Status = (Job.JobStatus)Convert.ToInt32(data[1]);
                    break;
                case "publication_number":
                    job.Disc_Publication = Convert.ToInt32(data[1]);
                    break;
                case "completion_number":
                    job.Disc_Completion = Convert.ToInt32(data[1]);
                    break;
                case "error_number":
                    job.Disc_Error = Convert.ToInt32(data[1]);
                    break;
                case "type":
                    job.Type = (Job.JobType)Convert.ToInt32(data[1]);
                    break;
                case "in_stacker":
                    job.Stacker_Input = data[1];
                    break;
                case "out_stacker":
                    job.Stacker_Output = data[1];
                    break;
                case "error":
                    // The Error is built with Watcher.Settings, which is null until Watcher.Start
                    // has loaded it.
                    job.Error = new Error(data[1], Watcher.Settings);
                    break;
                case "detail_status":
                    job.DetailStatus = (Job.JobDetailStatus)Convert.ToInt32(data[1]);
                    break;
                default:
                    // Job3 lowers to job3, the Replace leaves 3, which converts, so the status is
                    // set. A key such as job_id leaves _id; the conversion throws, and the empty
                    // catch skips it. Only job keys followed by a number mark the job.
                    if (data[0].ToLower().StartsWith("job"))
                    {
                        try
                        {
                            var jobCount = Convert.ToInt32(data[0].ToLower().Replace("job", null));
                            if (contentType == "jobsactive")
                            {
                                job.CompleteStatus = Job.JobCompleteStatus.Active;
                            }
                            else if (contentType == "jobscomplete")
                            {
                                job.CompleteStatus = Job.JobCompleteStatus.Complete;
                            }
                        }
                        catch
                        {
                        }
                    }
                    break;
            }
            #endregion

            return job;
        }
        /// <summary>Setzt die letzte Arbeitsdaten in die Ablagevariable</summary>
        void WorkOnLastObject(object lastWorkedObject)
        {
            // Commits a finished section object. Null is ignored, a Publisher is appended, and a
            // Job is merged or appended and then linked to its job file. Types are compared
            // exactly, so an object of a subclass of Publisher or Job matches neither branch and
            // is not stored.
            if (lastWorkedObject == null)
            {
                return;
            }

            if (lastWorkedObject.GetType() == typeof(Publisher))
            {
                // Appended without a duplicate check, so a repeated publisher index yields two
                // entries.
                this.Publisher.Add((Publisher)lastWorkedObject);
            }
            else if (lastWorkedObject.GetType() == typeof(Job))
            {
                // Wurde schon ein Namensgleicher Job der Liste zugewiesen
                // Ist der derzeit bereits übergebene Job komplett oder willl er die Daten des übergebenen Jobs weiter completen.?
                Job mJob = (Job)lastWorkedObject;
                // The first job is added directly; later jobs are looked up by Id with a
                // case-sensitive comparison.
                if (Jobs.Count == 0)
                {
                    Jobs.Add(mJob);
                }
                else
                {
                    string jobId = mJob.Id;
                    Job xJob = null;
                    foreach (Job job in Jobs)
                    {
                        if (string.Compare(job.Id, jobId) == 0)
                        {
                            xJob = job;
                            break;
                        }
                    }

                    if (xJob == null)
                    {
                        Jobs.Add((Job)lastWorkedObject);
                    }
                    else
                    {
                        // A job with this Id is already stored, so the new data goes into that
                        // entry through Join, and mJob switches to it for the file search below.
                        // When Read reused the stored job for a later section, xJob and mJob are
                        // the same instance here.
                        xJob.Join(mJob);
                        mJob = xJob;
                    }
                }

                // Es wird einmal mit dem Monitor die Jobverzeichnisse gesichtet und dessen Inhalt überprüft auf die Job ID
                // Danach werden die gelesenen Daten, dem File und diesem Inhalt dem Job übergeben
                if (string.IsNullOrEmpty(mJob.File))
                {
                    // The search runs only while File is unset, so a job that already has a file
                    // skips the folder scan on later commits. Each run reads every other file in
                    // the folder again, because the dictionary lives only for this call.
                    System.Collections.Generic.Dictionary<string, string> mContents;
                    mContents = new System.Collections.Generic.Dictionary<string, string>();
                    foreach (string mFile in Directory.GetFiles(this._monitoringFolder))
                    {
                        // The status file itself is skipped, matched by name ignoring case.
                        if (string.Compare(Path.GetFileName(mFile), "tdbstatus.txt", true) == 0)
                        {
                            continue;
                        }

                        string mContent;
                        mContent = null;
                        if (!mContents.ContainsKey(mFile))
                        {
                            // A file that cannot be opened or read is skipped, and the scan goes
                            // on with the next one.
                            try
                            {
                                using (StreamReader mStreamReader = new StreamReader(mFile))
                                {
                                    mContent = mStreamReader.ReadToEnd();
                                    mContents.Add(mFile, mContent);
                                    mStreamReader.Close();
                                    mStreamReader.Dispose();
                                }
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        else
                        {
                            mContent = mContents[mFile];
                        }

                        if (!string.IsNullOrEmpty(mContent))
                        {
                            using (StringReader mStringReader = new StringReader(mContent))
                            {
                                bool mWork = true;
                                string line = null;
                                do
                                {
                                    try
                                    {
                                        line = mStringReader.ReadLine();
                                        // Only the first line that starts with job_id=, in any
                                        // case, is checked, and the break then stops reading the
                                        // file whether or not the Id matched. At the end of the
                                        // text ReadLine returns null and ToLower throws; the catch
                                        // turns that into the loop's exit. job_id=A12 links a job
                                        // with Id A12 but not one with Id a12.
                                        if (line.ToLower().StartsWith("job_id="))
                                        {
                                            string[] mValue = line.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                            // Without exactly one value after the split, as in a
                                            // bare job_id=, the file is left.
                                            if (mValue.Length != 2)
                                                break;
                                            if (string.Compare(mValue[1], mJob.Id) == 0)
                                            {
                                                // The scan continues over the remaining files, so if
                                                // several files name the same Id, the one enumerated
                                                // last sets File and FileContent.
                                                mJob.File = mFile;
                                                mJob.FileContent = mContent;
                                            }
                                            break;
                                        }
                                    }
                                    catch
                                    {
                                        mWork = false;
                                    }
                                } while (mWork);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region "Funktionen"
        /// <summary>Fasst die Publisher in einer Tabelle zusammen</summary>
        /// <returns>Fertige Tabelle mit den Publisher Informationen</returns>
        public DataTable GetPublisherTable()
        {
            // Builds one row per publisher, in list order, with index, id, name and serial
            // columns. Publisher must not be null, and it is null after the path constructor has
            // been given an empty name or a missing file.
            DataTable mTable = new DataTable();
            mTable.Columns.Add("index", typeof(int));
            mTable.Columns.Add("id", typeof(string));
            mTable.Columns.Add("name", typeof(string));
            mTable.Columns.Add("serial", typeof(string));
            DataRow mRow;
            foreach (Publisher publisher in this.Publisher)
            {
                mRow = mTable.NewRow();
                mRow["index"] = publisher.Index;
                mRow["id"] = publisher.Id;
                mRow["name"] = publisher.Name;
                mRow["serial"] = publisher.Serial;
                mTable.Rows.Add(mRow);
            }
            return mTable;
        }
        #endregion
        #endregion
    }
}
