/*
 * Models a disc publishing job and a publisher's state as objects that XmlSerializer can read and
 * write. Job holds an identity, status codes, disc counters, stacker choices, an error and file
 * content. Join merges a later, partial Job into an existing one field by field, skipping any
 * value still at its default. Serialize and Deserialize convert a Job to and from XML text or a
 * file, and they report any failure as null or false rather than throwing. Publisher groups
 * colors, a printer, drives, stackers and informations, each written with short element names or
 * as attributes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using LORDELIX.Opus.TDBridgeWatcher.Configuration;

namespace LORDELIX.Opus.TDBridgeWatcher.Objects
{
    [Serializable()]
    public class Job
    {
        /// <summary>
        /// Every enum starts at its unknown member and Error starts at null, so Join can tell a
        /// field that was never reported from one that was.
        /// </summary>
        public Job()
        {
            Status = JobStatus.Unkonwn;
            Type = JobType.Unknown;
            DetailStatus = JobDetailStatus.Unkown;
            CompleteStatus = JobCompleteStatus.Unknown;
            Error = null;
        }

        public String Id { get; set; }
        public String File { get; set; }
        public String Publisher { get; set; }
        public JobStatus Status { get; set; }
        public JobDetailStatus DetailStatus { get; set; }
        public Int32 Disc_Publication { get; set; }
        public Int32 Disc_Completion { get; set; }
        public Int32 Disc_Error { get; set; }
        public JobType Type { get; set; }
        
        public String Stacker_Input { get; set; }
        public String Stacker_Output { get; set; }
        public Error Error { get; set; }
        public JobCompleteStatus CompleteStatus { get; set; }

        public String FileContent { get; set; }

        /// <summary>
        /// XmlIgnore leaves Settings out of the XML, so a Job returned by Deserialize has Settings
        /// null until a caller assigns it.
        /// </summary>
        [XmlIgnore]
        public Settings Settings { get; set; }

        /// <summary>
        /// Copies each field of job that holds a value: non-empty strings, non-zero counters, enums
        /// other than their unknown member, and a non-null Error. For example, if this job has
        /// Disc_Completion 5 and job reports 0, the 5 is kept, so a counter cannot be reset to zero
        /// through Join. Settings is never copied. job itself must not be null, because its fields
        /// are read without a check.
        /// </summary>
        internal void Join(Job job)
        {
            if (!String.IsNullOrEmpty(job.Id))
                Id = job.Id;
            if (!String.IsNullOrEmpty(job.File))
                File = job.File;
            if (!String.IsNullOrEmpty(job.Publisher))
                Publisher = job.Publisher;
            if (job.Status != JobStatus.Unkonwn)
                Status = job.Status;
            if (job.DetailStatus != JobDetailStatus.Unkown)
                DetailStatus = job.DetailStatus;
            if (job.Disc_Publication != 0)
                Disc_Publication = job.Disc_Publication;
            if (job.Disc_Error != 0)
                Disc_Error = job.Disc_Error;
            if (job.Disc_Completion != 0)
                Disc_Completion = job.Disc_Completion;
            if (job.Type != JobType.Unknown)
                Type = job.Type;
            if (!String.IsNullOrEmpty(job.Stacker_Input))
                Stacker_Input = job.Stacker_Input;
            if (!String.IsNullOrEmpty(job.Stacker_Output))
                Stacker_Output = job.Stacker_Output;
            if (job.Error != null)
                Error = job.Error;
            if (job.CompleteStatus != JobCompleteStatus.Unknown)
                CompleteStatus = job.CompleteStatus;
            if (!String.IsNullOrEmpty(job.FileContent))
                FileContent = job.FileContent;

        }

        /// <summary>
        /// Serializes into a memory stream and decodes the resulting bytes as UTF-8 text. Any
        /// exception, such as one from XmlSerializer, gives null instead.
        /// </summary>
        public String Serialize()
        {
            try 
            {
                XmlSerializer ser = new XmlSerializer(typeof(Job));

                String ret = null;

                using (MemoryStream m = new MemoryStream())
                {
                    ser.Serialize(m, this);
                    
                    ret = System.Text.Encoding.UTF8.GetString(m.ToArray());

                    m.Close();
                    m.Dispose();
                }

                return ret;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false both when Serialize gives null or empty text and when writing fails. An
        /// existing file is overwritten, because the append argument is false.
        /// </summary>
        public Boolean Serialize(String file)
        {
            String xml = this.Serialize();
            if (String.IsNullOrEmpty(xml))
                return false;

            try
            {

                using (StreamWriter s = new StreamWriter(file, false))
                {
                    s.Write(xml);
                    s.Close();
                    s.Dispose();
                }

                return true;

            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// JobCompleteStatus uses 0 for Unknown, while the other job enums use 99. In each case,
        /// Join treats the unknown member as "not reported".
        /// </summary>
        public enum JobCompleteStatus { Unknown = 0, Active = 1, Complete = 2 };
        public enum JobDetailStatus
        {
        RecptionProcessing = 1,
        WaitingForPublishing = 2,
        Publishing = 3,
        PauseProcessing = 4,
        WaitingForReturnProcessing = 5,
        CancelingProcessing = 6,
        Paused = 7,
        WaitingForReturn = 8,
        Done = 9,
        DoneWithAlarm = 10,
        DoneWithErrorDisk = 11,
        UserCancel = 12,
        ErrorCancel = 13,
        ReceptionRefused = 14,
        Unkown = 99
        }

        public enum JobStatus
        {
            Standby = 1,
            Processing = 2,
            Pause = 3,
            Completed = 4,
            CompletedAbnormaly = 5,
            NotAccepted = 6,
            Unkonwn = 99,
        }

        public enum JobType
        {
            OnlyBurn = 1,
            OnlyPrint = 2,
            Full = 3,
            OnlyErrorRateMeasurement = 4,
            Unknown = 99,
        }

        /// <summary>
        /// isFile chooses whether xmlOrFile is read as a path or parsed as the XML text itself. The
        /// method returns null for empty input, a missing file, invalid XML or any exception, so a
        /// caller cannot tell these cases apart.
        /// </summary>
        public static Job Deserialize(String xmlOrFile, Boolean isFile)
        {

            if (String.IsNullOrEmpty(xmlOrFile))
                return null;

            if (isFile && !System.IO.File.Exists(xmlOrFile))
                return null;

            try
            {
                Job ret = null;
                XmlSerializer ser = new XmlSerializer(typeof(Job));
                String xml = xmlOrFile;
                if (isFile)
                {
                    using (System.IO.StreamReader s = new System.IO.StreamReader(xmlOrFile))
                    {
                        xml = s.ReadToEnd();
                        s.Close();
                        s.Dispose();
                    }
                }


                // The text read from a file goes through the same StringReader path as direct XML,
                // so both inputs are parsed the same way.
                using (System.IO.StringReader r = new System.IO.StringReader(xml))
                {
                    ret = ser.Deserialize(r) as Job;
                    r.Close();
                    r.Dispose();
                }

                return ret;

            }
            catch
            {
                return null;
            }

        }
    }

    /// <summary>
    /// Holds a publisher's identity and mode, one printer, and lists of colors, drives, stackers
    /// and informations.
    /// </summary>
    [Serializable()]
    public class Publisher 
    {
        /// <summary>
        /// The lists start empty so that callers can add to them straight away. Printer, Id, Name
        /// and Serial stay null until they are assigned.
        /// </summary>
        public Publisher()
        {
            Index = 0;
            
            Color = new List<Publisher_Color>();
            Drives = new List<Publisher_Drive>();
            Stacker = new List<Publisher_Stacker>();
            Informations = new List<Error>();

            Mode = Publisher_Mode.Unknown;
        }

        public Int32 Index { get; set; }
        public String Id { get; set; }
        public String Name { get; set; }
        public String Serial { get; set; }

        public Publisher_Mode Mode { get; set; }

        /// <summary>
        /// XmlArray names the container element and XmlArrayItem names each entry, so each color is
        /// written as a C element inside Color. Drives use D, Stacker uses S and Informations uses
        /// I.
        /// </summary>
        [XmlArray("Color")]
        [XmlArrayItem("C")]
        public List<Publisher_Color> Color { get; set; }

        public Publisher_Printer Printer { get; set; }

        [XmlArray("Drives")]
        [XmlArrayItem("D")]
        public List<Publisher_Drive> Drives { get; set; }

        [XmlArray("Stacker")]
        [XmlArrayItem("S")]
        public List<Publisher_Stacker> Stacker { get; set; }

        [XmlArray("Informations")]
        [XmlArrayItem("I")]
        public List<Error> Informations { get; set; }

        /// <summary>
        /// Unknown is -1 here, not 99 as in the job enums, so a numeric check for an unset value
        /// differs between the two families.
        /// </summary>
        public enum Publisher_Mode
        {
            Unknown = -1, 
            StandardMode = 1, 
            ExternalOutputMode = 2, 
            BatchMode = 3, 
            ErrorRateMeasurementMode = 4,

        }

        

    }

    [Serializable()]
    public class Publisher_Color
    {
        public Publisher_Color() { }

        /// <summary>
        /// Name and Capacity are written as attributes on each C element, not as child elements.
        /// </summary>
        [XmlAttribute("Name")]
        public String Name { get; set; }
        [XmlAttribute("Capacity")]
        public Int32 Capacity { get; set; }
    }

    [Serializable()]
    public class Publisher_Drive
    {
        /// <summary>
        /// Status starts at Unknown (-1). Id and Life default to 0 and PlugIn to null until they
        /// are set.
        /// </summary>
        public Publisher_Drive()
        {
            Status = DriveStatus.Unknown;
        }

        [XmlAttribute("Id")]
        public Int32 Id { get; set; }

        [XmlAttribute("Status")]
        public DriveStatus Status { get; set; }

        [XmlAttribute("Life")]
        public Int32 Life { get; set; }

        [XmlAttribute("PlugIn")]
        public String PlugIn { get; set; }

        public enum DriveStatus
        { 
            Unknown = -1, 
            Standby = 1,
            Writing = 2,
            Verifying = 3,
            Unused = 4,
            Error = 5,
            Transferring = 6,
            Stopping = 7
        }
    }

    [Serializable()]
    public class Publisher_Printer
    {
        /// <summary>
        /// Status starts at Unknown (-1), while Copies and Printable default to 0.
        /// </summary>
        public Publisher_Printer() 
        {
            Status = Publisher_Printer.PrinterStatus.Unknown;
        }

        [XmlAttribute("Status")]
        public PrinterStatus Status { get; set; }
        
        [XmlAttribute("Copies")]
        public Int32 Copies { get; set; }
        
        [XmlAttribute("Printable")]
        public Int32 Printable { get; set; }

        public enum PrinterStatus
        {
            Unknown = -1, Standby = 1, Printing = 2, Drying = 3, Cleaning = 4, Error = 5, Transferring = 6, Stopping = 7
        }
    }

    [Serializable()]
    public class Publisher_Stacker
    {
        /// <summary>
        /// Discs starts at -1 until a count is assigned. Setting is not initialised, so it defaults
        /// to 0, which is Output rather than Unknown.
        /// </summary>
        public Publisher_Stacker()
        {
            Discs = -1;
        }

        [XmlAttribute("Id")]
        public Int32 Id { get; set; }

        [XmlAttribute("Setting")]
        public StackerSetting Setting { get; set; }

        [XmlAttribute("Discs")]
        public Int32 Discs { get; set; }


        /// <summary>
        /// Output is 0, so a stacker whose Setting is never assigned is written and read back as
        /// Output. Unknown is -1, NotInUse is 99 and Source is 100, all outside the media range 1
        /// to 9.
        /// </summary>
        public enum StackerSetting
        {
            Unknown = -1,
            Output = 0,
            CD = 1,
            DVD_R_Minus = 2,
            DVD_R_Plus = 3,
            DVD = 4,
            DVD_R_DL_Minus = 5,
            DVD_R_DL_Plus = 6,
            DVD_DL = 7,
            BD = 8,
            BD_DL = 9,
            NotInUse = 99,
            Source = 100
        }


        


    }

    
}
