/*
 * Describes an outgoing mail job: server settings, addresses, text and attachments, converted to
 * and from XML through Base. Attachments are either embedded, with file bytes kept as a compressed
 * Base64 string in the XML, or referenced by their source path. Mail_AttachmentList.Add builds
 * attachments from files. Mail_Attachment.Save turns one back into a file in a given directory.
 * Delete removes that directory and can also remove a referenced source file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Compression = LORDELIX.SQLStatements.Compression;

namespace LORDELIX.Opus.DoWork
{
    [Serializable]
    public class Mail : Base
    {
        #region Constructors/Destructors

        public Mail()
        {
            Server = null;
            // Defaults are port 587 with SSL on.
            Port = 587;
            UseSSL = true;
            Username = null;
            Password = null;
            MailFrom = null;
            MailTo = null;
            Subject = null;
            Body = null;
            TypeOfWork = WorkType.Mail;

            // Starts non-null, so attachments can be added without a null check.
            Attachments = new Mail_AttachmentList();
        }

        #endregion

        #region Properties

        public string Server { get; set; }
        public int Port { get; set; }
        public bool UseSSL { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string MailFrom { get; set; }
        public string MailTo { get; set; }

        public string Subject { get; set; }
        public string Body { get; set; }

        public int Contact { get; set; }
        public int Manufacturer { get; set; }


        /// <summary>
        /// Serialized as an Attachments element holding one Attachment element per item.
        /// </summary>
        [XmlArray("Attachments")]
        [XmlArrayItem("Attachment")]
        public Mail_AttachmentList Attachments { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Hides Base.Serialize() and serializes as Mail, so the mail properties are written;
        /// returns null on failure.
        /// </summary>
        public string Serialize()
        {
            return Serialize(typeof(Mail));
        }

        public bool Save(string directory)
        {
            return Save(directory, typeof(Mail));
        }

        /// <summary>
        /// fileName must be an existing file; a missing file, unreadable file or invalid XML gives
        /// null.
        /// </summary>
        public static Mail ReadFile(string fileName)
        {
            object result = Deserialize(fileName, typeof(Mail), true);

            if (result == null)
                return null;

            return result as Mail;

        }

        public static Mail ReadXml(string xml)
        {
            object result = Deserialize(xml, typeof(Mail), false);

            if (result == null)
                return null;

            return result as Mail;

        }


        #endregion
    }

    #region Attachments

    [Serializable]
    public class Mail_Attachment
    {
        public Mail_Attachment()
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// True means Value holds the file bytes; false means Name is the source path and Save
        /// ignores Value.
        /// </summary>
        [XmlAttribute("IsContent")]
        public bool IsContent { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlText()]
        public string Value { get; set; }

        #endregion

        #region Methods

        private void Initialize()
        {
            // A random default name, so Save still has a file name for an embedded attachment
            // whose Name was never set.
            Name = Guid.NewGuid().ToString();
            IsContent = true;
            Value = null;

        }

        /// <summary>
        /// Creates directory if needed and returns the path of the resulting file, or null if any
        /// step throws.
        /// </summary>
        public string Save(string directory)
        {
            try
            {


                if (!System.IO.Directory.Exists(directory))
                    System.IO.Directory.CreateDirectory(directory);

                string fileName = null;

                if (IsContent)
                {
                    // Path.GetFileName drops any folder part of Name, so the file always lands
                    // directly in directory.
                    fileName = string.Format("{0}{1}{2}", directory, Path.DirectorySeparatorChar, Path.GetFileName(Name));

                    if (File.Exists(fileName))
                        File.Delete(fileName);

                    using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        byte[] buffer;

                        try
                        {
                            // Value is expected compressed, as Add writes it. If decompressing or
                            // decoding throws, Value is read as plain Base64 instead.
                            buffer = Convert.FromBase64String(Compression.DecompressString(Value));
                        }
                        catch
                        {
                            buffer = Convert.FromBase64String(Value);
                        }

                        stream.Write(buffer, 0, buffer.Length);
                        stream.Close();
                        stream.Dispose();
                    }

                    return fileName;
                }
                else
                {
                    // For a referenced attachment, Name is the source path, which must exist.
                    if (!File.Exists(Name))
                        return null;

                    fileName = string.Format("{0}{1}{2}", directory, Path.DirectorySeparatorChar, Path.GetFileName(Name));

                    // Compared without case: if the source already sits at the target path, that
                    // path is returned and no copy is made.
                    if (string.Compare(fileName, Name, true) == 0)
                        return Name;

                    File.Copy(Name, fileName, true);

                    return fileName;

                }
            }
            catch (Exception)
            {
                return null;
            }



        }

        /// <summary>
        /// Removes directory and everything in it, ignoring errors; a null or empty directory skips
        /// that step. For a referenced attachment with deleteSource true, the source file at Name
        /// is also deleted. A directory that does not exist returns at once, so the source file is
        /// then kept.
        /// </summary>
        public void Delete(string directory, bool deleteSource)
        {
            if (!string.IsNullOrEmpty(directory))
            {
                if (!System.IO.Directory.Exists(directory))
                    return;

                try
                {
                    System.IO.Directory.Delete(directory, true);
                }
                catch (Exception)
                { }

                if (!IsContent)
                {
                    if (deleteSource)
                    {
                        try
                        {
                            System.IO.File.Delete(Name);
                        }
                        catch (Exception)
                        { }
                    }
                }

            }
            else
            {
                if (!IsContent)
                {
                    if (deleteSource)
                    {
                        try
                        {
                            System.IO.File.Delete(Name);
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
        }

        #endregion
    }

    [Serializable]
    public class Mail_AttachmentList : List<Mail_Attachment>
    {
        public Mail_AttachmentList()
        {
        }

        public Mail_AttachmentList(int capacity) : base(capacity)
        {
        }

        public Mail_AttachmentList(IEnumerable<Mail_Attachment> collection) : base(collection)
        {
        }

        public void Add(string filename, bool asContent)
        {
            // Paths that do not exist are ignored without error in both modes.
            if (!File.Exists(filename))
                return;

            if (asContent)
            {
                try
                {
                    // Convert.ToInt32 throws for files longer than Int32.MaxValue bytes; the catch
                    // below then drops the attachment without notice.
                    int fileLength = Convert.ToInt32(new FileInfo(filename).Length);
                    byte[] fileBytes = new byte[fileLength];

                    using (FileStream streamRead = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        streamRead.Read(fileBytes, 0, fileLength);
                        streamRead.Close();
                        streamRead.Dispose();
                    }

                    // The bytes become Base64 and that text is compressed, the order that
                    // Mail_Attachment.Save reverses.
                    string value = Compression.CompressString(Convert.ToBase64String(fileBytes));

                    Add(new Mail_Attachment
                    {
                        IsContent = asContent,
                        Name = Path.GetFileName(filename),
                        Value = value
                    });

                }
                catch (Exception)
                { }
            }
            else
            {
                // A reference keeps the full path given, while an embedded attachment keeps only
                // the file name.
                Add(new Mail_Attachment
                {
                    Name = filename,
                    IsContent = false
                });
            }
        }
    }


    #endregion
}
