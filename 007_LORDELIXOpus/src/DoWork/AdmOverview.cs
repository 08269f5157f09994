/*
 * Describes an admin overview mail job that can be serialized: its mail server and message
 * settings, which range of data to gather, and two table payloads. Each payload is stored as a
 * string and also exposed as a DataTable property that XML serialization ignores. Setting a table
 * turns it into DataSet XML, encodes that as Base64 and compresses it into the string. Reading the
 * table reverses those steps. Saving and loading go through Base using this type.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Compression = LORDELIX.SQLStatements.Compression;

namespace LORDELIX.Opus.DoWork
{
    [Serializable]
    public class AdmOverview : Base
    {
        #region Enums

        public enum GetDataType
        {
            SinceLastGenerating = 1,

            WholeTimeline = 2,

            BetweenDates = 3,

            SinceDate = 4,

            CurrentData = 5
        }

        #endregion

        #region Constructors/Destructors

        public AdmOverview()
        {
            // Mail settings start out empty apart from port 587 with SSL enabled, so a caller only
            // has to supply the server, the sender and the credentials.
            TypeOfWork = WorkType.AdmOverview;

            Mail = null;

            Data = null;
            DataAsTable = null;

            LanguageTexts = null;
            LanguageTextsAsTable = null;

            MailFrom = null;
            MailServer = null;
            MailServerPort = 587;
            MailUseSSL = true;
            MailUsername = null;
            MailPassword = null;

            MailBody = null;
            MailSubject = null;
        }

        #endregion

        #region Properties


        public string Mail { get; set; }

        public GetDataType TypeOfData { get; set; }

        public string Data { get; set; }

        [XmlIgnore()]
        public DataTable DataAsTable
        {
            get
            {
                // Null or empty Data returns null, as do a DataSet with no tables and any failure
                // while decompressing, decoding or reading the XML.
                if (string.IsNullOrEmpty(Data))
                    return null;

                try
                {
                    using (DataSet set = new DataSet())
                    {
                        byte[] data = Convert.FromBase64String(Compression.DecompressString(Data));
                        using (MemoryStream stream = new MemoryStream(data))
                        {
                            set.ReadXml(stream);
                            stream.Close();
                            stream.Dispose();
                        }

                        if (set.Tables.Count == 0)
                            return null;

                        // Only the first table is used, and it is copied so the returned table
                        // does not belong to the DataSet that is disposed here.
                        return set.Tables[0].Copy();
                    }
                }
                catch (Exception)
                {
                    return null;
                }

            }
            set
            {
                if (value == null)
                {
                    Data = null;
                    return;
                }

                using (DataSet set = new DataSet())
                {
                    // The table is copied first, because a DataTable that already belongs to
                    // another DataSet cannot be added to a second one.
                    set.Tables.Add(value.Copy());

                    using (System.IO.MemoryStream stream = new MemoryStream())
                    {
                        // WriteSchema puts the column definitions into the XML, so the getter's
                        // ReadXml gets the original column types back instead of inferring them.
                        set.WriteXml(stream, XmlWriteMode.WriteSchema);
                        Data = Compression.CompressString(Convert.ToBase64String(stream.ToArray()));
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
        }

        public string LanguageTexts { get; set; }

        [XmlIgnore()]
        public DataTable LanguageTextsAsTable
        {
            get
            {
                // Works like the DataAsTable getter but reads LanguageTexts, with the same null
                // results for empty input, no tables or any exception.
                if (string.IsNullOrEmpty(LanguageTexts))
                    return null;

                try
                {
                    using (DataSet set = new DataSet())
                    {
                        byte[] data = Convert.FromBase64String(Compression.DecompressString(LanguageTexts));
                        using (MemoryStream stream = new MemoryStream(data))
                        {
                            set.ReadXml(stream);
                            stream.Close();
                            stream.Dispose();
                        }

                        if (set.Tables.Count == 0)
                            return null;

                        return set.Tables[0].Copy();
                    }
                }
                catch (Exception)
                {
                    return null;
                }

            }
            set
            {
                if (value == null)
                {
                    LanguageTexts = null;
                    return;
                }

                using (DataSet set = new DataSet())
                {
                    set.Tables.Add(value.Copy());

                    // Unlike the Data setter, GetXml writes no schema, so when the getter reads
                    // this back the column types are inferred from the XML.
                    String xml = set.GetXml();

                    // The XML string is encoded as UTF-8 bytes before Base64, which gives the
                    // getter's FromBase64String and ReadXml a byte stream to read.
                    byte[] queryBytes = Encoding.UTF8.GetBytes(xml);

                    LanguageTexts = Compression.CompressString(Convert.ToBase64String(queryBytes));
                }
            }
        }

        public string MailFrom { get; set; }

        public string MailServer { get; set; }

        public int MailServerPort { get; set; }

        public bool MailUseSSL { get; set; }

        public string MailUsername { get; set; }

        public string MailPassword { get; set; }

        public string MailSubject { get; set; }

        public string MailBody { get; set; }

        #endregion

        #region Methods

        public string Serialize()
        {
            return Serialize(typeof(AdmOverview));
        }

        public bool Save(string directory)
        {
            return Save(directory, typeof(AdmOverview));
        }

        public static AdmOverview ReadFile(string fileName)
        {
            // Passes true here, while ReadXml passes false for the same type. A result that is not
            // an AdmOverview also comes back as null through the as cast.
            object result = Deserialize(fileName, typeof(AdmOverview), true);

            if (result == null)
                return null;

            return result as AdmOverview;

        }

        public static AdmOverview ReadXml(string xml)
        {
            object result = Deserialize(xml, typeof(AdmOverview), false);

            if (result == null)
                return null;

            return result as AdmOverview;

        }

        #endregion
    }

}
