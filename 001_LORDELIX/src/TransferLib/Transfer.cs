/*
 * Wraps a single TransferObject that does the copying, and passes every call from callers straight
 * through to it. The constructor turns the given string into an int, creates the inner object
 * through its factory, hands it that number and subscribes to its four events. Each inner event is
 * raised again from this class with this instance added as sender, so callers only ever subscribe
 * here. Dispose detaches outside handlers before disposing the inner object.
 */
using LORDELIX.TransferLib.Objects;
using System;
using System.Collections.Generic;

namespace LORDELIX.TransferLib
{
    public class Transfer : IDisposable
    {
        public int _iKdNr = 0;
        #region EventDef

        /// <summary>
        /// Raised by the handler below with the TransferMessage and the extra strings exactly as
        /// the inner object sent them.
        /// </summary>
        public event Delegate_OnGetMessage OnGetMessage;

        public event Delegate_OnGetElementCount OnGetElementCount;

        public event Delegate_OnReportProgress OnReportProgress;

        public event Delegate_OnCopyFinished OnCopyFinished;

        public delegate void Delegate_OnGetMessage(Transfer sender, TransferMessage message, params string[] additionalString);

        public delegate void Delegate_OnGetElementCount(Transfer sender, int elements);

        public delegate void Delegate_OnReportProgress(Transfer sender, int percent);

        public delegate void Delegate_OnCopyFinished(Transfer sender, bool wasError);

        #endregion EventDef

        private TransferObject _transferObject;

        public TransferObject _TransferObject { get { return _transferObject; } }

        /// <summary>
        /// Reads and writes go directly to the inner object's list, so no copy is kept here.
        /// </summary>
        public CopyDataList _DataToCopy
        {
            get
            {
                return _transferObject.DataToCopy;
            }
            set
            {
                _transferObject.DataToCopy = value;
            }
        }

        public List<string> _Errors { get { return _transferObject.Errors; } }

        public Transfer(string sKdNr)
        {
            Initialize(sKdNr);
        }

        public void CopyProcess_Start(bool reportProgress)
        {
            _transferObject.CopyProcess_Start(reportProgress);
        }

        public void CopyProcess_Start()
        {
            _transferObject.CopyProcess_Start();
        }

        public void CopyProcess_Abort()
        {
            _transferObject.CopyProcess_Abort();
        }

        public void Add_CopyData(string path_Source, string path_Destination)
        {
            _transferObject.Add_CopyData(path_Source, path_Destination);
        }

        public void Add_CopyData(CopyData copyData)
        {
            _transferObject.Add_CopyData(copyData);
        }

        public void SetUserIdentity(string name, string pass, params string[] domain)
        {
            _transferObject.SetUserIdentity(name, pass, domain);
        }

        #region Internal

        /// <summary>
        /// Must run before any other member is used, since every member reaches through
        /// _transferObject; the constructor always calls it first.
        /// </summary>
        private void Initialize(string sKdNr = "")
        {
            this._iKdNr = 0;
            // TryParse leaves 0 in the field when parsing fails, so "42" gives 42 while "", "4a"
            // or null all give 0.
            Int32.TryParse(sKdNr, out this._iKdNr);
            _transferObject = TransferObject.CreateTransferObject();
            // The number is handed to the inner object before any event is subscribed.
            _transferObject._iKdNr = this._iKdNr;
            _transferObject.OnCopyFinished += _transferObject_OnCopyFinished;
            _transferObject.OnGetElementCount += _transferObject_OnGetElementCount;
            _transferObject.OnGetMessage += _transferObject_OnGetMessage;
            _transferObject.OnReportProgress += _transferObject_OnReportProgress;
        }

        private void _transferObject_OnReportProgress(int percent)
        {
            // Raising an event with no subscribers would throw a NullReferenceException, so each
            // forwarding handler checks for null first.
            if (OnReportProgress != null)
                this.OnReportProgress(this, percent);
        }

        private void _transferObject_OnGetMessage(TransferMessage message, params string[] additionalString)
        {
            if (OnGetMessage != null)
                this.OnGetMessage(this, message, additionalString);
        }

        private void _transferObject_OnGetElementCount(int elements)
        {
            if (OnGetElementCount != null)
                this.OnGetElementCount(this, elements);
        }

        private void _transferObject_OnCopyFinished(bool wasError)
        {
            if (OnCopyFinished != null)
                this.OnCopyFinished(this, wasError);
        }

        public void Dispose()
        {
            // With the outside handlers cleared, the null checks above make any later inner event
            // end here without reaching callers.
            this.OnCopyFinished = null;
            this.OnGetElementCount = null;
            this.OnGetMessage = null;
            this.OnReportProgress = null;

            this._transferObject.Dispose();
            _DataToCopy = null;
        }

        #endregion Internal
    }
}
