using System;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    /// <summary>
    /// Klasse für die Shares
    /// </summary>
    public class Share : ChangeBase
    {
        /// <summary>
        /// Delegate für Change in der Share-Klasse
        /// </summary>
        /// <param name="share">Die Share, welche sich geändert hat</param>
        public delegate void Delegate_OnChanged(Share share);

        /// <summary>
        /// Enum für den Share-Typ
        /// </summary>
        public enum ShareTypes { User, Group, Section, Store }

        #region Fields

        /// <summary>
        /// The sender and receiver Guids are never null: every constructor, setter and Set stores
        /// an empty string in place of null or empty input.
        /// </summary>
        private String _guidFrom;
        private String _guidTo;
        private DateTime? _dateFrom;
        private DateTime? _dateTo;
        private Boolean _fromAdmin;
        private ShareTypes _shareType;
        /// <summary>
        /// Per instance here, unlike the static flag in SectionCollection; when true, the property
        /// setters change values without raising OnChanged.
        /// </summary>
        private Boolean internalCall;

        #endregion
        #region Events

        /// <summary>
        /// Event für Change in der Share-Klasse
        /// </summary>
        public static event Delegate_OnChanged OnChanged;
        /// <summary>
        /// Liste von Event-Funktionen für Change in der Share-Klasse
        /// </summary>
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        #endregion
        #region Constructors

        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        public Share() { this.Initialize(); }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="guidFrom">Von welchem Benutzer geht diese Freigabe aus</param>
        /// <param name="guidTo">An welchen Benutzer geht diese Freigabe</param>
        public Share(String guidFrom, String guidTo)
        {
            // Initialize has to run first: it assigns a new Guid and the defaults, and the lines
            // after it then overwrite only the values that were passed.
            this.Initialize();

            _guidFrom = string.IsNullOrEmpty(guidFrom) ? string.Empty : guidFrom;
            _guidTo = string.IsNullOrEmpty(guidTo) ? string.Empty : guidTo;
        }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="guidFrom">Von welchem Benutzer geht diese Freigabe aus</param>
        /// <param name="guidTo">An welchen Benutzer geht diese Freigabe</param>
        /// <param name="fromAdmin">In welchem Benutzer-Kontext wurde die Freigabe erstellt</param>
        public Share(String guidFrom, String guidTo, Boolean fromAdmin)
        {
            this.Initialize();

            _guidFrom = string.IsNullOrEmpty(guidFrom) ? string.Empty : guidFrom;
            _guidTo = string.IsNullOrEmpty(guidTo) ? string.Empty : guidTo;
            _fromAdmin = fromAdmin;
        }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="guidFrom">Von welchem Benutzer geht diese Freigabe aus</param>
        /// <param name="guidTo">An welchen Benutzer geht diese Freigabe</param>
        /// <param name="dateFrom">Datum ab welchem die Config freigegeben wird</param>
        public Share(String guidFrom, String guidTo, DateTime? dateFrom)
        {
            this.Initialize();

            _guidFrom = string.IsNullOrEmpty(guidFrom) ? string.Empty : guidFrom;
            _guidTo = string.IsNullOrEmpty(guidTo) ? string.Empty : guidTo;
            _dateFrom = dateFrom;
        }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="guidFrom">Von welchem Benutzer geht diese Freigabe aus</param>
        /// <param name="guidTo">An welchen Benutzer geht diese Freigabe</param>
        /// <param name="dateFrom">Datum ab welchem die Config freigegeben wird</param>
        /// <param name="fromAdmin">In welchem Benutzer-Kontext wurde die Freigabe erstellt</param>
        public Share(String guidFrom, String guidTo, DateTime? dateFrom, Boolean fromAdmin)
        {
            this.Initialize();

            _guidFrom = string.IsNullOrEmpty(guidFrom) ? string.Empty : guidFrom;
            _guidTo = string.IsNullOrEmpty(guidTo) ? string.Empty : guidTo;
            _dateFrom = dateFrom;
            _fromAdmin = fromAdmin;
        }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="guidFrom">Von welchem Benutzer geht diese Freigabe aus</param>
        /// <param name="guidTo">An welchen Benutzer geht diese Freigabe</param>
        /// <param name="dateFrom">Datum ab welchem die Config freigegeben wird</param>
        /// <param name="dateTo">Datum bis wann die Config freigegeben wird</param>
        public Share(String guidFrom, String guidTo, DateTime? dateFrom, DateTime? dateTo)
        {
            this.Initialize();

            _guidFrom = string.IsNullOrEmpty(guidFrom) ? string.Empty : guidFrom;
            _guidTo = string.IsNullOrEmpty(guidTo) ? string.Empty : guidTo;
            _dateFrom = dateFrom;
            _dateTo = dateTo;
        }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="guidFrom">Von welchem Benutzer geht diese Freigabe aus</param>
        /// <param name="guidTo">An welchen Benutzer geht diese Freigabe</param>
        /// <param name="dateFrom">Datum ab welchem die Config freigegeben wird</param>
        /// <param name="dateTo">Datum bis wann die Config freigegeben wird</param>
        /// <param name="fromAdmin">In welchem Benutzer-Kontext wurde die Freigabe erstellt</param>
        public Share(String guidFrom, String guidTo, DateTime? dateFrom, DateTime? dateTo, Boolean fromAdmin)
        {
            this.Initialize();

            _guidFrom = string.IsNullOrEmpty(guidFrom) ? string.Empty : guidFrom;
            _guidTo = string.IsNullOrEmpty(guidTo) ? string.Empty : guidTo;
            _dateFrom = dateFrom;
            _dateTo = dateTo;
            _fromAdmin = fromAdmin;
        }
        /// <summary>
        /// User.Share-Instanz initialisieren
        /// </summary>
        /// <param name="share">User.Share-Instanz</param>
        public Share(Share share)
        {
            // Set copies the Guid and state, so the copy has the same identity as the source, and
            // it raises OnChanged once unless the event has no handlers.
            this.Initialize();
            this.Set(share);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Der Benutzer von welchem die Config-Freigabe stammt
        /// </summary>
        public String UserFrom
        {
            get { return _guidFrom; }
            set
            {
                _guidFrom = string.IsNullOrEmpty(value) ? string.Empty : value;
                if (internalCall) { return; }

                // The value is stored before the internal check, so an internal set still changes
                // the field and skips only the notification.
                if (OnChanged != null) { OnChanged(this); }
            }
        }
        /// <summary>
        /// Der Benutzer an welchen die Config-Freigabe geht
        /// </summary>
        public String UserTo
        {
            get { return _guidTo; }
            set
            {
                _guidTo = string.IsNullOrEmpty(value) ? string.Empty : value;
                if (internalCall) { return; }

                if (OnChanged != null) { OnChanged(this); }
            }
        }
        /// <summary>
        /// Share-Type
        /// </summary>
        public ShareTypes ShareType 
        {
            get { return _shareType; }
            // The event passes this share to its handlers. The static Events list is never used by
            // this class.
            set { _shareType = value; if (!internalCall && OnChanged != null) { OnChanged(this); } }
        }
        /// <summary>
        /// In welchem Benutzer-Kontext wurde diese Freigabe erstellt
        /// </summary>
        public Boolean FromAdmin
        {
            get { return _fromAdmin; }
            set
            {
                _fromAdmin = value;
                if (!internalCall && OnChanged != null) { OnChanged(this); }
            }
        }
        /// <summary>
        /// Datum ab welchem die Config freigegeben wird
        /// </summary>
        public DateTime? DateFrom
        {
            get { return _dateFrom; }
            set
            {
                _dateFrom = value;
                if (!internalCall && OnChanged != null) { OnChanged(this); }
            }
        }
        /// <summary>
        /// Datum bis wann die Config freigegeben wird
        /// </summary>
        public DateTime? DateTo
        {
            get { return _dateTo; }
            set
            {
                _dateTo = value;
                if (!internalCall && OnChanged != null) { OnChanged(this); }
            }
        }

        /// <summary>
        /// interner Aufruf
        /// </summary>
        public Boolean InternalCall
        {
            get { return internalCall; }
            set { internalCall = value; }
        }

        #endregion
        #region Methodes

        /// <summary>
        /// Weist das übergebene <see cref="Share"/>-Objekt der Instanz zu
        /// </summary>
        /// <param name="share">zuweisendes <see cref="Share"/>-Objekt</param>
        public void Set(Share share) { this.Set(share, false); }

        /// <summary>
        /// With suppress set to true, the values are copied silently; otherwise OnChanged is raised
        /// once after all fields are set, not once per field.
        /// </summary>
        internal void Set(Share share, Boolean suppress)
        {
            _guid = share.Guid;
            _guidFrom = string.IsNullOrEmpty(share.UserFrom) ? string.Empty : share.UserFrom;
            _guidTo = string.IsNullOrEmpty(share.UserTo) ? string.Empty : share.UserTo;
            _dateFrom = share.DateFrom;
            _dateTo = share.DateTo;
            _fromAdmin = share.FromAdmin;
            _shareType = share.ShareType;
            // The state is read from the field of the other share, so a share marked deleted stays
            // deleted in the copy.
            _state = share._state;

            if (!suppress && OnChanged != null) { OnChanged(this); }
        }

        private void Initialize()
        {
            // Every new share gets a new Guid, the User sharing type, no admin context and an open
            // date range (both dates null).
            _guid = System.Guid.NewGuid().ToString();
            _shareType = ShareTypes.User;
            _fromAdmin = false;
            _guidFrom = string.Empty;
            _guidTo = string.Empty;
            _dateFrom = null;
            _dateTo = null;
        }

        #endregion
    }
}
