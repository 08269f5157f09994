/*
 * Holds the fields of one e-mail and either sends it over SMTP or passes it to a MapiMailMessage
 * dialog. Callers set the properties first. Send then builds a MailMessage, attaching only files
 * that exist, and sends it with the configured credentials and SSL flag. It reports failure by
 * returning false and keeping the exception in LastException. ShowDialog copies the subject, body,
 * recipient string and every attachment path into a MapiMailMessage and shows it. CheckMail is a
 * static format test that reads no instance state.
 */
using System;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace LORDELIX.Opus.Nucleus.Tools
{
    public class Mail
    {
        #region Fields
        private string mMailFrom;
        private string mMailTo;
        private string mMailSubject;
        private string mMailBody;
        private string mSMTPServer;
        /// <summary>
        /// Send uses port 25 unless SMTPPort is set.
        /// </summary>
        private int mSMTPPort = 25;

        private string mSMTPUsername;
        private string mSMTPPassword;
        private bool mSMTPSSL;
        private List<string> mAttachmentFiles = new List<string>();
        private object _tag;

        /// <summary>
        /// Set only when Send fails. A later successful Send does not clear it, so check it only
        /// after Send returns false.
        /// </summary>
        private Exception _lastException;
        #endregion

        #region Properties
        public Exception LastException
        {
            get { return this._lastException; }
        }

        public string MailFrom
        {
            get { return this.mMailFrom; }
            set { this.mMailFrom = value; }
        }
        public string MailTo
        {
            get { return this.mMailTo; }
            set { this.mMailTo = value; }
        }
        public string MailSubject
        {
            get { return this.mMailSubject; }
            set { this.mMailSubject = value; }
        }
        public string MailBody
        {
            get { return this.mMailBody; }
            set { this.mMailBody = value; }
        }

        public string SMTPServer
        {
            get { return this.mSMTPServer; }
            set { this.mSMTPServer = value; }
        }
        public int SMTPPort
        {
            get { return this.mSMTPPort; }
            set { this.mSMTPPort = value; }
        }
        public string SMTPUsername
        {
            get { return this.mSMTPUsername; }
            set { this.mSMTPUsername = value; }
        }
        public string SMTPPassword
        {
            get { return this.mSMTPPassword; }
            set { this.mSMTPPassword = value; }
        }
        public bool SMTPSSL
        {
            get { return this.mSMTPSSL; }
            set { this.mSMTPSSL = value; }
        }

        public List<string> AttachedFiles
        {
            get { return this.mAttachmentFiles; }
            set
            {
                // A null assignment becomes an empty list, so Count and foreach in Send and
                // ShowDialog always have a list to work on.
                if (value == null) this.mAttachmentFiles = new List<string>();
                else this.mAttachmentFiles = value;
            }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        #endregion

        #region Methods
        public static bool CheckMail(string inputEmail)
        {
            // The address must have a local part of letters, digits, '_', '-' or '.', then '@'.
            // The domain is either a bracketed three-number IP prefix such as "[10.0.0." or one or
            // more dot-terminated labels such as "mail.host.". The match must end with 2–4 letters
            // or 1–3 digits and an optional ']'.
            string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
            @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
            @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            Regex re = new Regex(strRegex);

            if (re.IsMatch(inputEmail)) return true;
            else return false;
        }
        public bool Send()
        {
            MailMessage mail = new MailMessage();
            // The sender address also serves as its display name.
            MailAddress FromAdrs = new MailAddress(this.mMailFrom, this.mMailFrom);
            mail.From = FromAdrs;
            // MailAddressCollection.Add parses the string, so a comma-separated MailTo gives
            // several recipients.
            mail.To.Add(mMailTo);
            mail.Subject = mMailSubject;
            mail.Body = mMailBody;
            if (mAttachmentFiles != null)
            {
                foreach (string strFile in this.mAttachmentFiles)
                {
                    // Paths that do not exist are skipped without error. ShowDialog, by contrast,
                    // adds every path unchecked.
                    if (System.IO.File.Exists(strFile))
                        mail.Attachments.Add(new System.Net.Mail.Attachment(strFile)); 
                }
            }
            SmtpClient smtp = new SmtpClient(this.mSMTPServer, this.mSMTPPort);
            // Credentials are always assigned, even when the username and password are null.
            smtp.Credentials = new System.Net.NetworkCredential(this.mSMTPUsername, this.mSMTPPassword);
            smtp.EnableSsl = this.mSMTPSSL;

            bool fSendMail = true;
            try
            {
                smtp.Send(mail);
            }
            catch (Exception exSMTP)
            {
                _lastException = exSMTP;
                fSendMail = false;
            }
            finally
            {
                // Runs on success and failure alike. Disposing the message also releases the
                // attachment file handles.
                mail.Dispose();
                smtp.Dispose();
            }

            return fSendMail;
        }
        public void ShowDialog()
        {
            MapiMailMessage message = new MapiMailMessage();

            message.Subject = this.MailSubject;
            message.Body = this.MailBody;

            //Add recipients to the mail
            message.Recipients.Add(this.MailTo);

            // Unlike Send, the whole MailTo string is added as a single recipient entry.
            if (this.AttachedFiles.Count > 0)
            {
                foreach (string sFile in this.AttachedFiles)
                {
                    message.Files.Add(sFile);
                }
            }

            message.ShowDialog();
        }
        #endregion 
    }
}
