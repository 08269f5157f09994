/*
 * Defines the common base for copy jobs and the Windows logon helper it uses. A TransferObject
 * holds a list of source/destination pairs, an error list and a UserIdentity. Callers add pairs
 * with Add_CopyData, may set credentials, and then start a run through CopyProcess_Start; the base
 * versions of that method do nothing, so a subclass such as Simple.Copy does the work. Subclasses
 * report back through the protected internal Send* helpers, which raise the four events.
 * UserIdentity stores credentials and, on LogOn, impersonates that user on the calling thread
 * until LogOff undoes it; with no user name set, LogOn succeeds without impersonating.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LORDELIX.TransferLib.Native;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;



namespace LORDELIX.TransferLib.Objects
{
    /// <summary>
    /// Objekt, ueber welches die Dateien kopiert werden.
    /// </summary>
    [Serializable()]
    public class TransferObject : BaseClass
    {
        #region Delegates
        public delegate void Delegate_OnGetMessage(TransferMessage message, params string[] additionalString);
        public delegate void Delegate_OnGetElementCount(int elements);
        public delegate void Delegate_OnReportProgress(int percent);
        public delegate void Delegate_OnCopyFinished(bool wasError);
        #endregion

        #region Events
        public event Delegate_OnGetMessage OnGetMessage;
        public event Delegate_OnGetElementCount OnGetElementCount;
        public event Delegate_OnReportProgress OnReportProgress;
        public event Delegate_OnCopyFinished OnCopyFinished;


        #endregion

        #region Protecteds
        /// <summary>
        /// Backing list for Errors. A subclass may replace it with a fresh list for each run, and
        /// Dispose sets it to null, so code that reads it must allow for both.
        /// </summary>
        protected internal List<string> _errors = new List<string>();
        #endregion

        #region Internals
        /// <summary>
        /// Only subclass constructors create this (each Copy constructor builds and initializes
        /// one). The base class never assigns it, so LogOn, LogOff and SetUserIdentity depend on
        /// that having happened.
        /// </summary>
        internal UserIdentity _userIdentity;
        #endregion


        #region Fields
        /// <summary>
        /// When greater than zero, SendMessage prefixes single-string messages; the default of zero
        /// leaves them unchanged.
        /// </summary>
        public int _iKdNr = 0;

        /// <summary>
        /// True while a background run is in progress. The subclass sets and clears it, and callers
        /// read it through IsWorking.
        /// </summary>
        internal bool _working = false;
        #endregion






        #region Create-Methods

        /// <summary>
        /// Returns a Simple.Copy typed as the base class, so callers get working copy logic without
        /// naming the subclass.
        /// </summary>
        internal static TransferObject CreateTransferObject()
        {
            return new Simple.Copy();
        }







        /// <summary>
        /// The attributes name the XML array DataToCopyList and each of its items DataToCopy. The
        /// list stays null until the first Add_CopyData or a subclass constructor fills it.
        /// </summary>
        [XmlArrayItem("DataToCopy")]
        [XmlArray("DataToCopyList")]
        public CopyDataList DataToCopy {get;set;}

        /// <summary>
        /// Reads and writes _errors directly, so replacing the list here also replaces the list
        /// that a copy run appends to.
        /// </summary>
        [XmlArray("Errors")]
        [XmlArrayItem("Error")]
        public List<string> Errors
        {
            get
            {
                return this._errors;
            }
            set
            {
                this._errors = value;
            }
        }





        /// <summary>
        /// Runtime state only: XmlIgnore keeps it out of the XML, and callers can only read it.
        /// </summary>
        [XmlIgnore()]
        public bool IsWorking
        {
            get
            {
                return this._working;
            }
        }






        #endregion

        #region Public-Methods

        /// <summary>
        /// Fügt einen Quelle/Ziel-Pfad-Kombination den Kopierjobs hinzu.
        /// </summary>
        /// <param name="path_Source">Quelle</param>
        /// <param name="path_Destination">Ziel</param>
        public void Add_CopyData(string path_Source, string path_Destination)
        {
            // Creates the list lazily, so a job built with no pairs gets a list on the first add.
            if (this.DataToCopy == null)
                this.DataToCopy = new CopyDataList();

            this.DataToCopy.Add(new CopyData(path_Source, path_Destination));
        }

        /// <summary>
        /// Fügt einen Quelle/Ziel-Pfad-Kombination den Kopierjobs hinzu.
        /// </summary>
        /// <param name="copyData">Kopierelement mit Quellpfaden und Zielpfaden.</param>
        public void Add_CopyData(CopyData copyData)
        {
            if (this.DataToCopy == null)
                this.DataToCopy = new CopyDataList();

            // Stores a new CopyData built from the argument rather than the caller's instance
            // itself.
            this.DataToCopy.Add(new CopyData(copyData));
        }


        /// <summary>
        /// Only stores the credentials; impersonation happens later, in LogOn. Only the first
        /// domain argument is used, and an empty name means LogOn will not impersonate at all.
        /// </summary>
        public void SetUserIdentity(string name, string pass, params string[] domain)
        {
            this._userIdentity.Set(name, pass, domain);
        }


        /// <summary>
        /// Startet den internen Kopierprozess.
        /// </summary>
        /// <param name="reportProgress">True, wenn ein progress-Event ausgelöst werden soll.</param>
        public virtual void CopyProcess_Start(bool reportProgress)
        {

        }


        /// <summary>
        /// Startet den internen Kopierprozess.
        /// </summary>
        public virtual void CopyProcess_Start()
        {

        }




        /// <summary>
        /// Bricht den internen Kopierprozess ab.
        /// </summary>
        public virtual void CopyProcess_Abort()
        {
            
        }
        /// <summary>
        /// Base defaults: DeleteFiles reports success, while FileOrDirectoryExists and GetFile
        /// report false, so an object that does not override them does no file work.
        /// </summary>
        public virtual bool DeleteFiles(IEnumerable<string> filesOrDirectories, bool logOffAfterWork)
        {
            return true;
        }

        public virtual bool FileOrDirectoryExists(string path, bool logOffAfterWork)
        {
            return false;
        }

        public virtual bool GetFile(string pathSource, string pathDestination, bool logOffAfterWork)
        {
            return false;
        }
        /// <summary>
        /// Both wrap the shared UserIdentity. LogOn returns true without impersonating when no user
        /// name is set.
        /// </summary>
        public virtual bool LogOn()
        {
            return this._userIdentity.LogOn();
        }
        public virtual void LogOff()
        {
            this._userIdentity.LogOff();
        }
        
        /// <summary>
        /// MemberwiseClone copies fields only, so the clone shares the same DataToCopy list, error
        /// list, UserIdentity and event handlers as the original.
        /// </summary>
        public virtual TransferObject Clone()
        {
            return (TransferObject)this.MemberwiseClone();
        }

        /// <summary>
        /// Hides BaseClass.Serialize and simply calls it.
        /// </summary>
        public string Serialize()
        {
            return base.Serialize();
        }
        public static TransferObject Deserialize(string xmlString)
        {
            // A temporary BaseClass parses the XML for the requested type; the cast throws if the
            // result is not a TransferObject.
            object obj = new BaseClass().Deserialize(typeof(TransferObject), xmlString);
            return (TransferObject)obj;
        }
        #endregion

        #region Protected
        /// <summary>
        /// Protected-Methode, um die OnGetMessage-Events auslösen zu können.
        /// </summary>
        protected internal void SendMessage(TransferMessage message, params string[] additionalString)
        {
            // With a positive _iKdNr and exactly one extra string, the literal text "[{0}] " is
            // put in front of that string by writing into the caller's params array. For example,
            // "Copy a to b" reaches handlers as "[{0}] Copy a to b". With zero or several strings,
            // nothing is changed.
            if (this._iKdNr > 0 && additionalString.Length==1)
                additionalString[0] = "[{0}] " + additionalString[0];

            // Each Send* helper raises its event only when a handler is attached, so raising an
            // event with no subscribers does nothing.
            if(this.OnGetMessage != null)
                this.OnGetMessage(message, additionalString);
        }

        /// <summary>
        /// Protected-Methode, um die OnGetElementCount-Events auslösen zu können.
        /// </summary>
        protected internal void SendElementCount(int elements)
        {
            if (this.OnGetElementCount != null)
                this.OnGetElementCount(elements);
        }
        /// <summary>
        /// Protected-Methode, um die OnReportProgress-Events auslösen zu können.
        /// </summary>
        protected internal void SendProgress(int percent)
        {
            if (this.OnReportProgress != null)
                this.OnReportProgress(percent);
        }
        /// <summary>
        /// Protected-Methode, um die OnCopyFinished-Events auslösen zu können.
        /// </summary>
        protected internal void SendCopyFinished(bool withError)
        {
            if (this.OnCopyFinished != null)
                this.OnCopyFinished(withError);
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
            // Handlers are cleared after base disposal so that nothing calls back into a disposed
            // object; the data and the errors are dropped too.
            base.Dispose();

            this.OnCopyFinished = null;
            this.OnGetElementCount = null;
            this.OnGetMessage = null;
            this.OnReportProgress = null;
            this.DataToCopy = null;
            this.Errors = null;
            // The LogOff call is wrapped in try because _userIdentity is null after a first
            // Dispose; the null check below then skips the second disposal.
            try
            {
                this._userIdentity.LogOff();
            }
            catch { }
            if (this._userIdentity != null)
                this._userIdentity.Dispose();
            this._userIdentity = null;

        }
        #endregion

        
    }
    #region -> UserIdentity
    /// <summary>
    /// UserIdentity-Klasse für das Anmelden an anderen Windowssystemen.
    /// </summary>
    public class UserIdentity : IDisposable
    {
        #region Fields
        /// <summary>
        /// Non-null only between a LogOn that impersonates successfully and the next LogOff.
        /// </summary>
        private System.Security.Principal.WindowsImpersonationContext _impersonationContext;
        /// <summary>
        /// ImpersonateUser sets this when it fails, and each LogOn clears it first, so it describes
        /// only the latest attempt.
        /// </summary>
        private string _logOnError;
        #endregion

        #region Properties
        /// <summary>
        /// Name des Benutzers.
        /// </summary>
        public string Name;
        /// <summary>
        /// Kennwort des Benutzers.
        /// </summary>
        public string Pass;
        /// <summary>
        /// Domäne oder Computername, mit dem der Benutzer verknüpft ist.
        /// </summary>
        public string Domain;
        /// <summary>
        /// True, wenn UserIdentity gesetzt ist.
        /// </summary>
        public bool IsSet;

        /// <summary>
        /// Letzte LogonError.
        /// </summary>
        public string LogOnError 
        {get
            {
                return this._logOnError;
            }
        }

        #endregion

        /// <summary>
        /// Leert die UserIdentity-Struktur.
        /// </summary>
        public void Initialize()
        {
            // Resets to the not-set state, in which LogOn succeeds without impersonating.
            this.Name = string.Empty;
            this.Pass = string.Empty;
            this.Domain = string.Empty;
            this.IsSet = false;
        }
        public void Set(string userName, string userPass, params string[] userDomain)
        {
            // A null name or password and an empty one both become string.Empty.
            this.Name = string.IsNullOrEmpty(userName) ? string.Empty : userName;
            this.Pass = string.IsNullOrEmpty(userPass) ? string.Empty : userPass;
            // Only the first domain argument counts. With none, Domain is empty and
            // ImpersonateUser falls back to the local machine name.
            this.Domain = userDomain.Length > 0 ? userDomain[0] : string.Empty; 
            // IsSet depends only on the name: a password or domain without a name still leaves
            // impersonation off.
            if(string.IsNullOrEmpty(this.Name))
                this.IsSet = false;
            else
                this.IsSet = true;
        }


        /// <summary>
        /// Wird verwendete, um den Windows-User wechseln zu können.
        /// </summary>
        private System.Security.Principal.WindowsImpersonationContext ImpersonateUser()
        {
            IntPtr tokenHandle = new IntPtr(0);
            IntPtr dupeTokenHandle = new IntPtr(0);
            tokenHandle = IntPtr.Zero;
            dupeTokenHandle = IntPtr.Zero;

            // An empty Domain means a local account, looked up under this machine's name.
            string userMachine = Environment.MachineName;
            if (!string.IsNullOrEmpty(this.Domain))
            {
                userMachine = this.Domain;
            }


            try
            {
                
                string strErrorMessage = null;
                // The native logon returns a token handle. On failure, the code from
                // Marshal.GetLastWin32Error is recorded in _logOnError.
                bool returnValue = LORDELIX.TransferLib.Native.Methods.LogonUser(this.Name, userMachine, this.Pass, 9, 3, ref tokenHandle);

                if (!returnValue)
                {
                    int ret = Marshal.GetLastWin32Error();
                    strErrorMessage = "LogonUser() failed with error code: " + ret;
                    this._logOnError = strErrorMessage;
                }

                // The duplicated token is the one turned into a WindowsIdentity. If duplication
                // fails, the method returns null and LogOn reports false.
                bool retVal = LORDELIX.TransferLib.Native.Methods.DuplicateToken(tokenHandle, 2, ref dupeTokenHandle);

                if (!retVal)
                {
                    int ret = Marshal.GetLastWin32Error();
                    LORDELIX.TransferLib.Native.Methods.CloseHandle(tokenHandle);

                    strErrorMessage += "DuplicateToken() failed with error code: " + ret + "\r\n";
                    this._logOnError = strErrorMessage;

                    return null;
                }

                WindowsIdentity winIdentity = new WindowsIdentity(dupeTokenHandle);
                // Impersonate switches the calling thread to the new identity; the returned
                // context is what LogOff later undoes.
                WindowsImpersonationContext impContext = winIdentity.Impersonate();
                return impContext;
            }
            catch (Exception ex)
            {
                // Any exception is stored as text, and the method falls through to return null,
                // which LogOn treats as a failed logon.
                this._logOnError = ex.ToString();
            }
            finally
            {
                // Runs on every path, including after a successful Impersonate, so neither raw
                // handle stays open.
                if (tokenHandle != IntPtr.Zero) LORDELIX.TransferLib.Native.Methods.CloseHandle(tokenHandle);
                if (dupeTokenHandle != IntPtr.Zero) LORDELIX.TransferLib.Native.Methods.CloseHandle(dupeTokenHandle);
            }
            return null;
        }

        /// <summary>
        /// Wird verwendet, um einen Windows-User anzumelden.
        /// </summary>
        /// <returns>Gibt true zurück, wenn die Anmeldung erfolgreich war.</returns>
        public bool LogOn()
        {
            this._logOnError = String.Empty;
            // Any active impersonation is undone first, so repeated LogOn calls do not stack
            // contexts.
            if (this._impersonationContext != null)
                this.LogOff();

            // When Impersonation is not needed.
            if (IsSet == false)
                return true;

            // Null here means ImpersonateUser failed, and LogOnError holds the reason.
            WindowsImpersonationContext impersonationContext = ImpersonateUser();
            if (impersonationContext == null)
                return false;
            else
                this._impersonationContext = impersonationContext;

            return true;
        }

        /// <summary>
        /// Meldet den Windowsuser wieder ab.
        /// </summary>
        public void LogOff()
        {
            // With no active context there is nothing to undo, so a call after a LogOn that did
            // not impersonate, or a second call in a row, does nothing.
            if (this._impersonationContext == null)
                return;

            // Undo restores the identity the thread had before Impersonate. The field is cleared
            // only if the following Dispose does not throw.
            this._impersonationContext.Undo();
            try
            {
                this._impersonationContext.Dispose();
                this._impersonationContext = null;
            }
            catch { }
        }

        /// <summary>
        /// Führt im .NET-Umfeld vorhandene anwendungsspezifische Aufgaben aus, die mit dem Freigeben, Zurückgeben oder Zurücksetzen von nicht verwalteten Ressourcen zusammenhängen.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Both steps swallow exceptions. After a successful LogOff the context is null, so
                // the second step throws and that exception is discarded.
                this.LogOff();
            }
            catch { }

            try
            {
                this._impersonationContext.Dispose();
            }
            catch { }

           

            this._logOnError = null;
        }

    }
    #endregion
}
