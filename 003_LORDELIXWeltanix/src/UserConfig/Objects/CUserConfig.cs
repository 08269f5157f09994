/*
 * Keeps a user administration in memory and loads it from, and saves it to, a database file
 * reached through the System.Data.OleDb provider. It covers users, groups, rights, shares and
 * sections. Read copies a default configuration file into place when the target is missing,
 * applies numbered schema patches tracked in the Features table, fills the collections, and then
 * attaches link-table rows (stores, rights, groups, sections) to the entities already loaded.
 * Write walks the collections in the order rights, groups, sections, users, shares, sends a
 * DELETE, INSERT or UPDATE per entry according to its change state, rewrites its link rows, and
 * afterwards drops deleted entries from memory. Join merges another instance in by guid, the
 * Remove methods cascade a removal across collections, and the rights checks and share queries
 * answer questions about one user by combining that user's direct rights, group memberships,
 * sections and stores.
 */
namespace LORDELIX.Weltanix.UserConfig.Objects {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.IO;

    using LORDELIX.Database;
    using LORDELIX.Extensions;
    using LORDELIX.Weltanix.Base;
    using LORDELIX.IO;
    using LORDELIX.Logging;
    using LORDELIX.Weltanix.UserConfig.Interfaces;

    /// <summary>
    /// Implementierung IUserConfig
    /// </summary>
    public class CUserConfig : IUserConfig {
        // --- ATTRIBUTE ---
        private string _pathConfig;
        /// <summary>
        /// Definiert das Delegate für die OnChanged Events
        /// </summary>
        public delegate void Delegate_OnChanged();

        /// <summary>
        /// This field and the four collection fields below are only assigned through their
        /// properties, whose setters turn null into an empty collection. Initialize runs in every
        /// constructor, so none of them is null once construction ends.
        /// </summary>
        private UserCollection _user;

        private GroupCollection _groups;

        private RightCollection _rights;

        private ShareCollection _shares;

        private SectionCollection _sections;

        /// <summary>
        /// Static, so one list is shared by every CUserConfig instance, including copies made by
        /// Clone. Handlers added here stay registered for the life of the process unless they are
        /// removed. CallOnChange invokes them in list order.
        /// </summary>
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        // --- KONSTRUKTOREN ---
        private CUserConfig() {
            // Every public constructor chains to this one. The collections therefore exist, and
            // PathConfig is empty, before the constructor body assigns anything.
            this.Initialize();
        }

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        /// <param name="pathConfig">Pfad zur Konfigurationsdatei</param>
        public CUserConfig(string pathConfig) : this() {
            // Goes through the private setter, so a null or empty argument leaves PathConfig as
            // string.Empty. Read() and Write() then pass that empty path on.
            PathConfig = pathConfig;
        }

        /// <summary>
        /// Konstruktor zur erstellung einer kopie
        /// </summary>
        /// <param name="CUserConfig">Eine Instanz vom Typ CUserConfig, die kopiert werden soll</param>
        public CUserConfig(CUserConfig CUserConfig) : this() {
            // Each collection comes from its own Clone method instead of being shared by
            // reference. How deep that copy goes is decided by the collection classes.
            this.User = CUserConfig.User.Clone();
            this.Groups = CUserConfig.Groups.Clone();
            this.Rights = CUserConfig.Rights.Clone();
            this.Shares = CUserConfig.Shares.Clone();
            this.Sections = CUserConfig.Sections.Clone();
            // PathConfig and Active are copied as values. The copy therefore reads and writes the
            // same file as its source unless another path is passed to Read or Write.
            this.PathConfig = CUserConfig.PathConfig;
            this.Active = CUserConfig.Active;
        }

		// --- PROPERTIES ---
		/// <summary>
		/// Refernezierung zur Verwaltungsdatei
		/// </summary>
        public string PathConfig {
            get {
                return this._pathConfig;
            }

            private set {
                // Turns null into string.Empty, so a value set through this setter is never null.
                // Read(string) and Write(string) assign _pathConfig directly after opening a file,
                // which bypasses this step.
                this._pathConfig = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// Gibt an oder legt fest ob die Benutzerverwaltung aktiv ist
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Gibt die Benutzerliste zurück
        /// </summary>
        public UserCollection User {
            get {
                // Returns the live collection, so callers that add to or remove from it change
                // this configuration directly.
                return this._user;
            }

            set {
                // A null assignment yields a fresh empty collection instead of null. Code such as
                // RemoveUser, Write and GetViewableUsers can therefore enumerate User without a
                // null check.
                this._user = value ?? new UserCollection();
            }
        }

        /// <summary>
        /// Gibt die Gruppenliste zurück
        /// </summary>
        public GroupCollection Groups {
            get {
                return this._groups;
            }

            set {
                this._groups = value ?? new GroupCollection();
            }
        }

        /// <summary>
        /// Gibt die Rechteliste zurück
        /// </summary>
        public RightCollection Rights {
            get {
                return this._rights;
            }

            set {
                this._rights = value ?? new RightCollection();
            }
        }

        /// <summary>
        /// Gibt die Freigabenliste zurück
        /// </summary>
        public ShareCollection Shares {
            get {
                return this._shares;
            }

            set {
                this._shares = value ?? new ShareCollection();
            }
        }

        /// <summary>
        /// Gibt die Abteilungsliste zurück
        /// </summary>
        public SectionCollection Sections {
            get {
                return this._sections;
            }

            set {
                this._sections = value ?? new SectionCollection();
            }
        }

        //-- Funktionenm

        /// <summary>
        /// Initialisiert die Instanz mit ihren Startwerten
        /// </summary>
        private void Initialize() {
            // Runs before any constructor body. The copy constructor then overwrites every value
            // set here, while the path constructor overwrites only PathConfig.
            this.PathConfig = string.Empty;
            this.Active = false;
            this.User = new UserCollection();
            this.Groups = new GroupCollection();
            this.Rights = new RightCollection();
            this.Shares = new ShareCollection();
            this.Sections = new SectionCollection();
        }

		/// <summary>
		/// Erstellt eine Kopie dieser Instanz
		/// </summary>
        public CUserConfig Clone(){
            // Delegates to the copy constructor, so the clone gets cloned collections and the same
            // PathConfig and Active. The static Events list is not per instance and stays shared.
            var retValue = new CUserConfig(this);

            return retValue;
        }

        /// <summary>
        /// Entfernt ein Recht aus der Liste, den Gruppen und von allen Benutzern
        /// </summary>
        /// <param name="guid">Guid des zu entfernenden Eintrages in den Misc Ressoucen</param>
        public void RemoveRight(string guid) {
            // The right leaves the right list first and is then stripped from users and groups
            // through their Remove_Right calls. Nothing is written to the database here; what
            // reaches the file depends on the change states Write finds later.
            this.Rights.Remove(guid);
            this.User.Remove_Right(guid);
            this.Groups.Remove_Right(guid);
        }

		/// <summary>
		/// Entfernt eine Gruppe aus allen Benutzern
		/// </summary>
        public void RemoveGroup(string guid) {
            // Only the group list and the users are touched. Shares and the group's own right list
            // are left as they are by this method.
            this.Groups.Remove(guid);
            this.User.Remove_Group(guid);
        }

		/// <summary>
		/// Entfernt einen Benutzer von allen Freigaben
		/// </summary>
        public void RemoveUser(string guid) {
            // Shares are cleaned while the user is still in the User collection; the user entry is
            // removed last.
            this.Shares.RemoveFromUser(guid);
            this.User.Remove(guid);
        }

        /// <summary>
        /// Entfernt eine Abteilung aus all den Benutzern und freigaben
        /// </summary>
        /// <param name="guid">Guid der zu entfernenden Abteilung</param>
        public void RemoveSection(string guid) {

            // Users and shares are detached from the section first, and the section entry itself
            // goes last.
            this.User.Remove_Section(guid);
            this.Shares.RemoveBySection(guid);
           this.Sections.Remove(guid);
        }

        /// <summary>
        /// Vereinigt diese Instanz mit der übergebenen
        /// </summary>
        /// <param name="CUserConfig">Die Instanz mit deren Daten diese Instanz erweitert werden soll</param>
        public void Join(CUserConfig CUserConfig) {
            // Raises InternalCall on the four merged collections for the whole merge. It is
            // lowered again just before the CallChange calls at the end, which therefore run once
            // per collection after all entries are in.
            this.Groups.InternalCall = true;
            this.Sections.InternalCall = true;
            this.User.InternalCall = true;
            this.Shares.InternalCall = true;
            // Each of the four phases follows the same pattern. An incoming entry whose guid
            // already exists overwrites the local entry through Set and is marked changed; any
            // other entry is collected and, after the loop, marked new and added. Rights are not
            // part of the merge.
            Group gG; 
            // The empty catch ends only the current phase on an exception. Entries handled before
            // it stay merged, and the following phases still run.
            try{
                var tmpGroups = new List<Group>();
                foreach(var group in CUserConfig.Groups){
                    gG = this.Groups.Get(group.Guid);
                    if(gG == null) {
                        // The incoming object itself is collected, not a copy. SetStateNew later
                        // changes the state of that object, which is also the object held by the
                        // source's Groups.
                        tmpGroups.Add(group);
                        continue;
                    }
                    // The local group keeps its object identity. Set copies the incoming data onto
                    // it, and it is marked changed for the next Write.
                    gG.Set(group);
                    gG.SetStateChanged();
                }
                // Adding only after the loop keeps this.Groups unchanged while it is searched, so
                // an incoming group is matched only against groups that existed before the merge.
                foreach(var group in tmpGroups) {
                    group.SetStateNew();
                    this.Groups.Add(group);
                }
            } catch { }

            Section gS;
            try{
                var tmpSections = new List<Section>();
                foreach(var section in CUserConfig.Sections) {
                    gS = this.Sections.Get(section.Guid);
                    if(gS == null) {
                        tmpSections.Add(section);
                        continue;
                    }

                    // Same overwrite-and-mark step as for groups: the existing local section keeps
                    // its identity and takes the incoming data.
                    gS.Set(section);
                    gS.SetStateChanged();
                }

                foreach(var section in tmpSections) {
                    section.SetStateNew();
                    this.Sections.Add(section);
                }
            } catch { }
            User gU;
            try{
                var tmpUser = new List<User>();
                foreach(var user in CUserConfig.User) {
                    gU = this.User.Get(user.Guid);
                    if(gU == null) {
                        // A new user gets the current time in ticks as TimeStamp before it is
                        // added. Write stores that number as a string in the [timestamp] column.
                        // Users that already exist get no new stamp here.
                        user.TimeStamp = DateTime.Now.Ticks;
                        tmpUser.Add(user);
                        continue;
                    }

                    gU.Set(user);
                    gU.SetStateChanged();
                }

                foreach(var user in tmpUser) {
                    user.SetStateNew();
                    this.User.Add(user);
                }
            } catch { }

            Share gShare;
            try{
                var tmpShares = new List<Share>();
                foreach(var share in CUserConfig.Shares) {
                    gShare = this.Shares.Get(share.Guid);
                    if(gShare == null) {
                        tmpShares.Add(share);
                        continue;
                    }

                    // Shares use the two-argument Set with true, the same overload GetAllShares
                    // uses when it copies shares into its result.
                    gShare.Set(share, true);
                    gShare.SetStateChanged();
                }

                foreach(var share in tmpShares) {
                    share.SetStateNew();
                    this.Shares.Add(share);
                }
            } catch { }

            // Lowered before CallChange, so the change calls below run with the flag cleared on
            // every collection.
            this.Groups.InternalCall = false;
            this.Sections.InternalCall = false;
            this.User.InternalCall = false;
            this.Shares.InternalCall = false;

            // One CallChange per collection, in the order groups, sections, users, shares, after
            // all four have been merged.
            this.Groups.CallChange();
            this.Sections.CallChange();
            this.User.CallChange();
            this.Shares.CallChange();
        }
		
        /// <summary>
        /// Liest die Benutzerkonfiguration aus der gespeicherten Datei
        /// </summary>
        public bool Read() {
            // Uses the stored path. After the path constructor was given an empty path, this
            // passes string.Empty, and the file-existence check in Read(string) then treats the
            // file as missing.
            return this.Read(this.PathConfig);
        }

		/// <summary>
		/// Liest die Benutzerkonfiguration aus der angegebenen Datei
		/// </summary>
		/// <param name="pathConfig">Pfad zur Benutzerkonfiguration</param>
        public bool Read(string pathConfig) {
            // When the target file is missing, a configured default configuration file is copied
            // over it. If no default is configured, or the default file does not exist, the method
            // goes on and the database initialization below decides the outcome. A copy that
            // throws is reported through CDHTraceEx.Assert and returns false.
            if(!System.IO.File.Exists(pathConfig)) {
                var config = Weltanix.Core.UserConfig_Default;
                if(!string.IsNullOrEmpty(config)) {
                    if(System.IO.File.Exists(config)) {
                        try {
                            System.IO.File.Copy(config, pathConfig, true);
                        } catch(Exception ex) {
                            CDHTraceEx.Assert(false, ex);
                            return false;
                        }
                    }
                }
            }
            // Each Read opens its own connection. The provider string selects System.Data.OleDb,
            // and the connection string is built from the path by Quadladug.MakeConnectionString.
            var db = new cDatabase();
            if(!db.Initialize("System.Data.OleDb", Quadladug.MakeConnectionString(pathConfig, false))) {
                // The error text carries the database object's last exception message, so the
                // reason for a failed open appears in the assertion.
                var str = "Error while reading CUserConfig.mdb" + " - Could not initialize database" + " - Error: " + db._LastException_Message;
                CDHTraceEx.Assert(false, str);
                return (false);
            }

            // The path is adopted only after the database opened. A Read that fails before this
            // point leaves PathConfig at its previous value.
            this._pathConfig = pathConfig;
            // This is the schema patch pattern, repeated for patch01 to patch07. The flag is read
            // from the first Features row, and if the query returns null the flag column is added.
            // While the flag is 0 the patch is applied and the flag is then set to 1, so the next
            // Read skips it.
            var _ds = db.Data_Get("Select patch01 from Features");
            int i = 0;
            if(_ds != null) {
                try {
                    // Throws, and is caught, when Features has no row or the value is DBNull. i
                    // then stays 0 and the patch is applied. Only this first patch reports the
                    // exception through CDHTraceEx.Assert; the later ones swallow it.
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch01"]);
                } catch(Exception ex) {
                    CDHTraceEx.Assert(false, ex);
                }
            } else {
                // After the column is added, i is still 0, so a file that never had the flag goes
                // straight on to apply the patch.
                db.Data_Set("Alter table [Features] Add Column [patch01] integer");
            }

            // The flag is set only when the ALTER succeeded, so a failed column change is retried
            // on the next Read. Example: with patch01 absent, the column is added, i stays 0, [to]
            // is altered to Text(100), and patch01 becomes 1.
            if(i == 0) {
                var b = db.Data_Set("Alter table Share Alter Column [to] Text(100)");
                if(b) {
                    b = db.Data_Set("Update [Features] Set [patch01] = 1");
                }
            }

            // i is reset to 0 before every patch query, so a value left over from the previous
            // patch cannot skip this one.
            _ds = db.Data_Get("Select patch02 from [Features]");
            i = 0;
            if(_ds != null) {
                try {
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch02"]);
                } catch {
                }
            } else {
                db.Data_Set("Alter table [Features] Add Column [patch02] integer");
            }

            // Inserts the right whose guid CanShareUser checks. Its two numbers land in rName and
            // rDesc, which Write otherwise fills from IndexText and IndexDescription. The flag is
            // set even when the insert fails, unlike patch01 and patch03.
            if(i == 0) {
                db.Data_Set("Insert into [Rights] ([guid], [rName], [rDesc]) VALUES('3891f7e4-b631-4026-b592-a64810a11a27', 28006, 28256)");
                db.Data_Set("Update [Features] Set [patch02] = 1");
            }

            _ds = db.Data_Get("Select patch03 from [Features]");
            i = 0;
            if(_ds != null) {
                try {
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch03"]);
                } catch {
                }
            } else {
                db.Data_Set("Alter table [Features] Add Column [patch03] integer");
            }

            if(i == 0) {
                // Links the right inserted by patch02 to one group through GroupRights; this patch
                // runs after patch02. The flag is set only when this insert succeeded, so a failed
                // link is retried on the next Read.
                var b = db.Data_Set("Insert into [GroupRights] ([rGuid], [gGuid]) VALUES('3891f7e4-b631-4026-b592-a64810a11a27', '0b099285-5187-4df5-ac63-f79ff95c2d34')");
                if(b) {
                    b = db.Data_Set("Update [Features] Set [patch03] = 1");
                }
            }

            // Same flag pattern as above. Each Data_Set in these patch blocks runs whether or not
            // the previous one succeeded.
            _ds = db.Data_Get("Select patch04 from [Features]");
            i = 0;
            if(_ds != null) {
                try {
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch04"]);
                } catch {
                }
            } else {
                db.Data_Set("Alter table [Features] Add Column [patch04] integer");
            }

            if(i == 0) {
                // Adds a text [timestamp] column and sets it to '0' for existing users. Write
                // stores User.TimeStamp there through ToString. Each of the three statements runs
                // regardless of the others' results.
                db.Data_Set("ALTER TABLE [User] ADD COLUMN [timestamp] text(255);");
                db.Data_Set("UPDATE [User] SET [timestamp] = '0';");
                db.Data_Set("Update [Features] Set [patch04] = 1");
            }

            // Same flag pattern, this time guarding the insert of a second right.
            _ds = db.Data_Get("Select patch05 from [Features]");
            i = 0;
            if(_ds != null) {
                try {
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch05"]);
                } catch {
                }
            } else {
                db.Data_Set("Alter table [Features] Add Column [patch05] integer");
            }

            if(i == 0) {
                // Inserts the right whose guid CanViewOnlySection checks. As with patch02, the
                // flag is set without checking the insert's result.
                db.Data_Set("Insert into [Rights] ([guid], [rName], [rDesc]) VALUES('f66abb6c-c621-4e8b-834a-7e35ff53e983', 28010, 28258)");
                db.Data_Set("Update [Features] Set [patch05] = 1");
            }

            _ds = db.Data_Get("Select patch06 from [Features]");
            i = 0;
            if(_ds != null) {
                try {
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch06"]);
                } catch {
                }
            } else {
                db.Data_Set("Alter table [Features] Add Column [patch06] integer");
            }

            if(i == 0) {
                // Adds the password policy columns that Write fills for users: a BIT for
                // ChangePwOnNextLogin and two Text(20) columns. On update, Write stamps
                // lastPasswordChange with DateTime ticks when a password is set.
                db.Data_Set("Alter table [User] Add Column [changePwOnNextLogin] BIT");
                db.Data_Set("Alter table [User] Add Column [passwordLifeTime] Text(20)");
                db.Data_Set("Alter table [User] Add Column [lastPasswordChange] Text(20)");
                db.Data_Set("Update [Features] Set [patch06] = 1");
            }

            // Last patch in the sequence. Any new schema patch would follow the same read-flag,
            // add-column, apply, set-flag steps with its own column.
            _ds = db.Data_Get("Select patch07 from [Features]");
            i = 0;
            if(_ds != null) {
                try {
                    i = Convert.ToInt32(_ds.Tables[0].Rows[0]["patch07"]);
                } catch {
                }
            } else {
                db.Data_Set("Alter table [Features] Add Column [patch07] integer");
            }

            if(i == 0) {
                // Adds creation and last-login columns and sets both to '0' for existing users.
                // SetLastLoginTime later writes lastLogin as the string form of a long.
                db.Data_Set("ALTER TABLE [User] ADD COLUMN [userCreationDate] text(255);");
                db.Data_Set("ALTER TABLE [User] ADD COLUMN [lastLogin] text(255);");
                db.Data_Set("UPDATE [User] SET [userCreationDate] = '0';");
                db.Data_Set("UPDATE [User] SET [lastLogin] = '0';");
                db.Data_Set("Update [Features] Set [patch07] = 1");
            }

            // [1]Features
            _ds = db.Data_Get("SELECT [active] FROM [Features]");
            // From here on, each table query that returns null ends Read with false. Collections
            // filled before that point keep their new contents, so a failed Read can leave this
            // instance partly loaded.
            if(_ds == null) return false;
            // Active comes from the first Features row only. With no rows it keeps its current
            // value.
            if(_ds.Tables[0].Rows.Count > 0) this.Active = Convert.ToBoolean(_ds.Tables[0].Rows[0]["active"]);
            // [2]Right
            _ds = db.Data_Get("SELECT * FROM [Rights]");
            if(_ds == null) return false;
            // Entity tables are filled first, in the order rights, groups, users, shares,
            // sections. The link tables read afterwards look up users, groups and sections by
            // guid, so the entities must already be in memory.
            this.Rights.Fill(_ds.Tables[0]);
            // [3]Group
            _ds = db.Data_Get("SELECT * FROM [Group]");
            if(_ds == null) return false;
            this.Groups.Fill(_ds.Tables[0]);
            // [4]User
            _ds = db.Data_Get("SELECT * FROM [User]");
            if(_ds == null) return false;
            // Users are filled before UserStore, UserGroups, UserRights and UserSection are read,
            // because each of those rows is matched to a user through this collection.
            this.User.Fill(_ds.Tables[0]);
            // [5]Share
            _ds = db.Data_Get("SELECT * FROM [Share]");
            if(_ds == null) return false;
            // The full Share table is loaded here. ReadShares offers the same fill without the
            // rest of the configuration.
            this.Shares.Fill(_ds.Tables[0]);
            // [6]Section
            _ds = db.Data_Get("SELECT * FROM [Section]");
            if(_ds == null) return false;
            // Sections must be filled before SetStores below receives the SectionStore rows.
            this.Sections.Fill(_ds.Tables[0]);
            // [7]SectionStore
            _ds = db.Data_Get("SELECT * FROM [SectionStore]");
            if(_ds == null) return false;
            // SectionStore rows go to Sections.SetStores in one call, unlike the group and user
            // link tables, which are applied row by row here.
            this.Sections.SetStores(_ds.Tables[0]);
            // [9]GroupStore
            _ds = db.Data_Get("SELECT * FROM [GroupStore]");
            if(_ds == null) return false;
            Group _grp;
            // Each GroupStore row attaches one store number to the group with the row's gGuid.
            // Rows whose group was not loaded are skipped.
            foreach(DataRow row in _ds.Tables[0].Rows) {
                _grp = this.Groups.Get(row["gGuid"].ToString());
                if(_grp != null) {
                    _grp.InternalCall = true;
                    // InternalCall is raised on the group only around this single Add_Store call
                    // and lowered right after it.
                    _grp.Add_Store(Convert.ToInt32(row["store"]));
                    _grp.InternalCall = false;
                }
            }
            // [8]GroupRights
            _ds = db.Data_Get("SELECT * FROM [GroupRights]");
            if(_ds == null) return false;
            Group _grp2;
            // GroupRights rows add right guids to groups already loaded. The right guid itself is
            // not checked against Rights here.
            foreach(DataRow row in _ds.Tables[0].Rows) {
                _grp2 = this.Groups.Get(row["gGuid"].ToString());
                if(_grp2 != null) {
                    _grp2.InternalCall = true;
                    _grp2.Add_Right(row["rGuid"].ToString());
                    _grp2.InternalCall = false;
                }
            }
            // [11]UserStore
            _ds = db.Data_Get("SELECT * FROM [UserStore]");
            if(_ds == null) return false;
            User _usr;
            // The four user link tables follow the same pattern: look up the user by uGuid, skip
            // unknown users, and add one store, group guid, right guid or section per row with
            // InternalCall raised around the call.
            foreach(DataRow row in _ds.Tables[0].Rows) {
                _usr = this.User.Get(row["uGuid"].ToString());
                if(_usr != null) {
                    _usr.InternalCall = true;
                    _usr.AddStore(Convert.ToInt32(row["store"]));
                    _usr.InternalCall = false;
                }
            }
            // [12]UserGroups
            _ds = db.Data_Get("SELECT * FROM [UserGroups]");
            if(_ds == null) return false;
            User _usr2;
            foreach(DataRow row in _ds.Tables[0].Rows) {
                _usr2 = this.User.Get(row["uGuid"].ToString());
                if(_usr2 != null) {
                    _usr2.InternalCall = true;
                    // Group guids are added as text from the row. Whether a matching group exists
                    // is not checked here; HasRight later looks groups up through
                    // Groups.GetWithRight.
                    _usr2.AddGroup(row["gGuid"].ToString());
                    _usr2.InternalCall = false;
                }
            }
            // [13]UserRights
            _ds = db.Data_Get("SELECT * FROM [UserRights]");
            if(_ds == null) return false;
            User _usr3;
            foreach(DataRow row in _ds.Tables[0].Rows) {
                _usr3 = this.User.Get(row["uGuid"].ToString());
                if(_usr3 != null) {
                    _usr3.InternalCall = true;
                    _usr3.AddRight(row["rGuid"].ToString());
                    _usr3.InternalCall = false;
                }
            }
            // [14]UserSection
            _ds = db.Data_Get("SELECT * FROM [UserSection]");
            if(_ds == null) return false;
            User _usr4;
            // Each section is added together with the store from its row. HasSection(sectionGuid,
            // storeId) later checks both values in the share and visibility queries.
            foreach(DataRow row in _ds.Tables[0].Rows) {
                _usr4 = this.User.Get(row["uGuid"].ToString());
                if(_usr4 != null) {
                    _usr4.InternalCall = true;
                    _usr4.AddSection(row["sGuid"].ToString(), Convert.ToInt32(row["store"]));
                    _usr4.InternalCall = false;
                }
            }
            db.Close();
            return (true);
        }

        /// <summary>
        /// Liest alle freigaben aus der gespeicherten Datei
        /// </summary>
        /// <returns>true wenn gelesen wurde</returns>
        public bool ReadShares() {
            // Loads only the Share table into Shares. An empty PathConfig, or a missing file that
            // cannot be created from the default, returns false.
            if(string.IsNullOrEmpty(this.PathConfig)) {
                return false;
            }
            // The existence check can succeed without the file existing, for example when no
            // default is configured. The database initialization below then decides.
            if(!EnsureUserConfigExists()) {
                return false;
            }
            var db = new cDatabase();
            // A failed open returns false here without an assertion, unlike Read and Write.
            if(!db.Initialize("System.Data.OleDb", Quadladug.MakeConnectionString(this.PathConfig, false))) {
                return false;
            }
            var _ds = db.Data_Get("SELECT * FROM [Share]");
            if(_ds == null) {
                return false;
            }
            // Fill receives every share row of the file, whoever created the share.
            this.Shares.Fill(_ds.Tables[0]);
            db.Close();
            return true;
        }

        /// <summary>
        /// Stellt sicher, dass die Benutzerkonfiguration existiert, ggf. als Kopie der Standardkonfiguration
        /// </summary>
        /// <returns>false wenn die Standardkonfiguration nicht kopiert werden konnte</returns>
        private bool EnsureUserConfigExists() {
            // Returns true when the file already exists, when no default is configured, and when
            // the default file does not exist. Only a copy that throws gives false, so true does
            // not guarantee that the file exists afterwards.
            var retValue = true;
            if(System.IO.File.Exists(this.PathConfig)) {
                return retValue;
            }
            if(string.IsNullOrEmpty(Weltanix.Core.UserConfig_Default)) {
                return retValue;
            }
            // The target directory is created first so that File.Copy has somewhere to write. Read
            // and ReadShares(string) do not create the directory.
            var directory = LORDELIX.IO.Path.GetDirectoryName(this.PathConfig);
            if(!LORDELIX.IO.Directory.Exists(directory)) {
                LORDELIX.IO.Directory.CreateDirectory(directory);
            }
            if(System.IO.File.Exists(Weltanix.Core.UserConfig_Default)) {
                try {
                    System.IO.File.Copy(Weltanix.Core.UserConfig_Default, this.PathConfig, true);
                } catch(Exception ex) {
                    // The exception goes to the console here, whereas Read reports through
                    // CDHTraceEx.
                    Console.Write(ex.ToString());
                    retValue = false;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Liest alle freigaben aus der gespeicherten Datei
        /// </summary>
        /// <param name="userFromGuid">der Benutzer dessen Freigaben ausgelesen werden sollen</param>
        /// <returns>true wenn gelesen wurde</returns>
        public bool ReadShares(string userFromGuid) {
            // Same preparation as ReadShares() but with the default copy written inline and
            // without creating the target directory. A copy that throws returns false without any
            // report.
            if(string.IsNullOrEmpty(this.PathConfig)) {
                return false;
            }
            if(!System.IO.File.Exists(this.PathConfig)) {
                var config = Weltanix.Core.UserConfig_Default;
                if(!string.IsNullOrEmpty(config)) {
                    if(System.IO.File.Exists(config)) {
                        try {
                            System.IO.File.Copy(config, this.PathConfig, true);
                        } catch {
                            return false;
                        }
                    }
                }
            }
            var db = new cDatabase();
            if(!db.Initialize("System.Data.OleDb", Quadladug.MakeConnectionString(this.PathConfig, false))) {
                return false;
            }

            // [5]Share
            var Com = db.Create_DbCommand();
            // The filter value is bound as a parameter, so the guid is not spliced into the SQL
            // text. Only shares whose [from] equals userFromGuid are passed to Fill.
            Com.CommandText = "SELECT * FROM [Share] WHERE [from] = @from";
            Com.Parameters.Add(db.Create_DbParameter("@from", DbType.String, userFromGuid));
            var _ds = db.Data_Get(Com);
            if(_ds == null)
                return false;
            this.Shares.Fill(_ds.Tables[0]);
            db.Close();
            return true;
        }

        /// <summary>
        /// Schreibt die Benutzerkonfiguration in die Aktuelle Datei
        /// </summary>
        public bool Write() {
            // Writes to the stored path. Write(string) requires that file to exist already.
            return this.Write(this.PathConfig);
        }

        /// <summary>
        /// Schreibt die Benutzerkonfiguration in die angegebene Datei
        /// </summary>
        /// <param name="pathConfig">Pfad zur Benutzerkonfiguration</param>
        public bool Write(string pathConfig) {
            // Write never creates the file from the default configuration. A missing file is
            // reported and returns false before any connection is opened.
            if(!System.IO.File.Exists(pathConfig)) {
                var str = "File \"" + pathConfig + "\" not found.";
                CDHTraceEx.Assert(false, str);
                return (false);
            }
            var db = new cDatabase();
            // Same connection setup as Read; each Write opens its own connection.
            if(!db.Initialize("System.Data.OleDb", Quadladug.MakeConnectionString(pathConfig, false))) {
                var str = "Could not initialize database.";
                CDHTraceEx.Assert(false, str);
                return (false);
            }

            // As in Read, the path is adopted only after the connection opened.
            this._pathConfig = pathConfig;

            // One command object is reused for every statement, and each step clears Parameters
            // before adding its own. With OleDb, parameters bind by position and not by name, so
            // the order of the Add calls must match the order in which the placeholders appear in
            // CommandText.
            var com = db.Create_DbCommand();
            // Any failing statement throws inside this try, and the catch logs, closes and returns
            // false. The method opens no transaction of its own, so statements already executed
            // are not undone here, and states already reset in memory stay reset.
            try{
                // [1]Features
                com.Parameters.Clear();
                // The UPDATE has no WHERE clause, so [active] is set on every Features row.
                com.CommandText = "UPDATE [Features] SET [active] = @active";
                com.Parameters.Add(db.Create_DbParameter("@active", DbType.Boolean, this.Active));
                if(!db.Data_Set(com)) {
                    throw new Exception("Featurues - " + com.CommandText + " - " + db._LastException_Message);
                }

                // Deleted entries are collected and removed from their collection only after its
                // loop, so the collection is not modified while it is being enumerated. The same
                // list is reused for each collection and cleared in between.
                var deleted = new List<ChangeBase>();
                // [2]Right
                foreach(var item in this.Rights) {
                    com.Parameters.Clear();
                    // Entries already saved are skipped. Otherwise deleted takes precedence over
                    // new, and new over changed. An entry in none of these states leaves
                    // Parameters empty, so no statement is sent.
                    if(!item.IsSaved) {
                        if(item.IsDeleted) {
                            com.CommandText = "DELETE FROM [Rights] WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        } else if(item.IsNew) {
                            // Column order and parameter order agree, which the positional OleDb
                            // binding requires.
                            com.CommandText = "INSERT INTO [Rights] ([guid], [rName], [rDesc]) VALUES (@guid, @indexText, @indexDescr)";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                            com.Parameters.Add(db.Create_DbParameter("@indexText", DbType.Int32, item.IndexText));
                            com.Parameters.Add(db.Create_DbParameter("@indexDescr", DbType.Int32, item.IndexDescription));
                        } else if(item.IsChanged) {
                            // In the UPDATE the guid placeholder comes last in the text, so @guid
                            // is also added last.
                            com.CommandText = "UPDATE [Rights] SET [rName] = @indexText, [rDesc] = @indexDescr WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@indexText", DbType.Int32, item.IndexText));
                            com.Parameters.Add(db.Create_DbParameter("@indexDescr", DbType.Int32, item.IndexDescription));
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        }
                    }
                    // Parameters.Count serves as the test for whether a statement was built; every
                    // branch above adds at least the guid.
                    if(com.Parameters.Count > 0) {
                        if(!db.Data_Set(com)) {
                            throw new Exception("Rights - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            item.SetStateSaved();
                        }
                        // Checked after SetStateSaved. The entry is queued for removal only if it
                        // still reports deleted at this point.
                        if(item.IsDeleted) deleted.Add(item);
                    }
                    // Every right ends the pass as UnChanged, whether or not a statement was sent.
                    item._state = ChangeBase.ChangeStates.UnChanged;
                }
                foreach(var item in deleted) {
                    ((Right)item).InternalCall = true;
                    this.Rights.Remove(item.Guid, true);
                }
                deleted.Clear();

                // [3]Group
                foreach(var item in this.Groups) {
                    com.Parameters.Clear();
                    if(!item.IsSaved) {
                        if(item.IsDeleted) {
                            com.CommandText = "DELETE FROM [Group] WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        } else if(item.IsNew) {
                            // Built-in groups store the numeric text indexes in gName and gDescr.
                            // User-defined groups store their own strings in nameUDef and
                            // descrUDef, and empty strings are written as NULL.
                            if(!item.UserDefined) {
                                com.CommandText = "INSERT INTO [Group] ([guid], [gName], [gDescr], [uDef]) VALUES (@guid, @name, @descr, @udef)";
                                com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                                com.Parameters.Add(db.Create_DbParameter("@name", DbType.Int32, item.IndexText));
                                com.Parameters.Add(db.Create_DbParameter("@descr", DbType.Int32, item.IndexDescription));
                                com.Parameters.Add(db.Create_DbParameter("@udef", DbType.Boolean, item.UserDefined));
                            } else {
                                com.CommandText = "INSERT INTO [Group] ([guid], [nameUDef], [descrUDef], [uDef]) VALUES (@guid, @name, @descr, @udef)";
                                com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                                if(string.IsNullOrEmpty(item.Name)) com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, DBNull.Value));
                                else com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, item.Name));
                                if(string.IsNullOrEmpty(item.Description)) com.Parameters.Add(db.Create_DbParameter("@descr", DbType.String, DBNull.Value));
                                else com.Parameters.Add(db.Create_DbParameter("@descr", DbType.String, item.Description));
                                com.Parameters.Add(db.Create_DbParameter("@udef", DbType.Boolean, item.UserDefined));
                            }
                        } else if(item.IsChanged) {
                            // The UPDATE writes both column pairs and clears the pair that does
                            // not apply. Example: a user-defined group named "Team" with an empty
                            // description gets NULL in gName and gDescr, "Team" in nameUDef, NULL
                            // in descrUDef, and true in uDef.
                            com.CommandText = "UPDATE [Group] SET [gName] = @name, [gDescr] = @descr, [nameUDef] = @nameU, [descrUDef] = @descrU, [uDef] = @udef WHERE [guid] = @guid";
                            if(!item.UserDefined) {
                                com.Parameters.Add(db.Create_DbParameter("@name", DbType.Int32, item.IndexText));
                                com.Parameters.Add(db.Create_DbParameter("@descr", DbType.Int32, item.IndexDescription));
                                com.Parameters.Add(db.Create_DbParameter("@nameU", DbType.String, DBNull.Value));
                                com.Parameters.Add(db.Create_DbParameter("@descrU", DbType.String, DBNull.Value));
                                com.Parameters.Add(db.Create_DbParameter("@udef", DbType.Boolean, item.UserDefined));
                                com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                            } else {
                                com.Parameters.Add(db.Create_DbParameter("@name", DbType.Int32, DBNull.Value));
                                com.Parameters.Add(db.Create_DbParameter("@descr", DbType.Int32, DBNull.Value));
                                if(string.IsNullOrEmpty(item.Name)) com.Parameters.Add(db.Create_DbParameter("@nameU", DbType.String, DBNull.Value));
                                else com.Parameters.Add(db.Create_DbParameter("@nameU", DbType.String, item.Name));
                                if(string.IsNullOrEmpty(item.Description)) com.Parameters.Add(db.Create_DbParameter("@descrU", DbType.String, DBNull.Value));
                                else com.Parameters.Add(db.Create_DbParameter("@descrU", DbType.String, item.Description));
                                com.Parameters.Add(db.Create_DbParameter("@udef", DbType.Boolean, item.UserDefined));
                                com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                            }
                        }
                    }
                    if(com.Parameters.Count > 0) {
                        if(!db.Data_Set(com)) {
                            throw new Exception("Groups - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            item.SetStateSaved();
                        }
                        if(item.IsDeleted) deleted.Add(item);
                    }
                    // Link rows are replaced wholesale. All GroupStore rows of the group are
                    // deleted and one row is inserted per entry in Stores, then the same is done
                    // for GroupRights. A store or right removed in memory therefore disappears
                    // from the file.
                    if(item.IsNew || item.IsChanged) {
                        com.Parameters.Clear();
                        com.CommandText = "DELETE FROM [GroupStore] WHERE [gGuid] = @guid";
                        com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("GroupStore - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            // One INSERT per store. A failure throws out of the whole Write,
                            // leaving the stores inserted so far in place.
                            foreach(var store in item.Stores) {
                                com.Parameters.Clear();
                                com.CommandText = "INSERT INTO [GroupStore] ([gGuid], [store]) VALUES (@guid, @store)";
                                com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                                com.Parameters.Add(db.Create_DbParameter("@store", DbType.Int32, store));
                                if(!db.Data_Set(com)) throw new Exception("GroupStore - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }

                        com.Parameters.Clear();
                        // The delete runs even when the group has no rights left, which is how an
                        // emptied right list reaches the file.
                        com.CommandText = "DELETE FROM [GroupRights] WHERE [gGuid] = @group";
                        com.Parameters.Add(db.Create_DbParameter("@group", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("GroupRights - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            foreach(var right in item.Rights) {
                                com.Parameters.Clear();
                                com.CommandText = "INSERT INTO [GroupRights] ([rGuid], [gGuid]) VALUES (@right, @group)";
                                com.Parameters.Add(db.Create_DbParameter("@right", DbType.String, right));
                                com.Parameters.Add(db.Create_DbParameter("@group", DbType.String, item.Guid));
                                if(!db.Data_Set(com)) throw new Exception("GroupRights - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }
                    }
                    // The state is reset only after the link rows were rewritten, because the
                    // IsNew/IsChanged check above decides whether they are rewritten at all.
                    item._state = ChangeBase.ChangeStates.UnChanged;
                }
                foreach(var item in deleted) {
                    ((Group)item).InternalCall = true;
                    this.Groups.Remove(item.Guid, true);
                }
                deleted.Clear();

                // [4]Section
                foreach(var item in this.Sections) {
                    com.Parameters.Clear();
                    if(!item.IsSaved) {
                        if(item.IsDeleted) {
                            com.CommandText = "DELETE FROM [Section] WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        } else if(item.IsNew) {
                            // The INSERT is assembled from two strings: _1 collects the column
                            // names and _2 the matching placeholders. Optional columns are left
                            // out when empty. Example: Name "A" with an empty Description gives
                            // INSERT INTO [Section] ([guid], [sName]) VALUES (@guid, @name).
                            var _1 = "INSERT INTO [Section] (";
                            var _2 = string.Empty;
                            _1 += "[guid]";
                            _2 += "(@guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                            if(!string.IsNullOrEmpty(item.Name)) {
                                _1 += ", [sName]";
                                _2 += ", @name";
                                com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, item.Name));
                            }
                            if(!string.IsNullOrEmpty(item.Description)) {
                                _1 += ", [sDescr]";
                                _2 += ", @descr";
                                com.Parameters.Add(db.Create_DbParameter("@descr", DbType.String, item.Description));
                            }
                            _1 += ") VALUES " + _2 + ")";
                            com.CommandText = _1;
                        } else if(item.IsChanged) {
                            // Unlike the INSERT, the UPDATE always writes both columns and turns
                            // empty strings into NULL, so clearing a description in memory clears
                            // it in the file.
                            com.CommandText = "UPDATE [Section] SET [sName] = @name, [sDescr] = @descr";
                            if(string.IsNullOrEmpty(item.Name)) com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, DBNull.Value));
                            else com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, item.Name));
                            if(string.IsNullOrEmpty(item.Description)) com.Parameters.Add(db.Create_DbParameter("@descr", DbType.String, DBNull.Value));
                            else com.Parameters.Add(db.Create_DbParameter("@descr", DbType.String, item.Description));
                            com.CommandText += " WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        }
                    }
                    if(com.Parameters.Count > 0) {
                        if(!db.Data_Set(com)) {
                            throw new Exception("Sections - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            item.SetStateSaved();
                        }
                        if(item.IsDeleted) deleted.Add(item);
                    }
                    // SectionStore is rewritten the same way as GroupStore: all rows of the
                    // section are deleted, then one row is inserted per store.
                    if(item.IsNew || item.IsChanged) {
                        com.Parameters.Clear();
                        com.CommandText = "DELETE FROM [SectionStore] WHERE [sGuid] = @section";
                        com.Parameters.Add(db.Create_DbParameter("@section", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("SectionStore - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            foreach(var store in item.Stores) {
                                com.Parameters.Clear();
                                com.CommandText = "INSERT INTO [SectionStore] ([sGuid], [store]) VALUES (@section, @store)";
                                com.Parameters.Add(db.Create_DbParameter("@section", DbType.String, item.Guid));
                                com.Parameters.Add(db.Create_DbParameter("@store", DbType.Int32, store));
                                if(!db.Data_Set(com)) throw new Exception("SectionStore - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }
                    }
                    item._state = ChangeBase.ChangeStates.UnChanged;
                }
                foreach(var item in deleted) {
                    ((Section)item).InternalCall = true;
                    this.Sections.Remove(item.Guid, true);
                }
                deleted.Clear();

                // [6]User
                foreach(var item in this.User) {
                    com.Parameters.Clear();
                    if(!item.IsSaved) {
                        if(item.IsDeleted) {
                            com.CommandText = "DELETE FROM [User] WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        } else if(item.IsNew) {
                            // userName, active, changePwOnNextLogin, timestamp, userCreationDate
                            // and lastLogin are always included. password, the names, telefon,
                            // passwordLifeTime and lastPasswordChange are included only when
                            // non-empty, so those columns get the table's defaults otherwise.
                            var _1 = "INSERT INTO [User] ";
                            var _2 = string.Empty;
                            _1 += "([guid]";
                            _2 += "(@guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                            _1 += ", [userName]";
                            _2 += ", @name";
                            com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, item.Username));
                            if(!string.IsNullOrEmpty(item.Password)) {
                                _1 += ", [password]";
                                _2 += ", @password";
                                com.Parameters.Add(db.Create_DbParameter("@password", DbType.String, item.Password));
                            }
                            _1 += ", [active]";
                            _2 += ", @active";
                            com.Parameters.Add(db.Create_DbParameter("@active", DbType.Boolean, item.Active));
                            if(!String.IsNullOrEmpty(item.Name_First)) {
                                _1 += ", [nameFirst]";
                                _2 += ", @nameF";
                                com.Parameters.Add(db.Create_DbParameter("@nameF", DbType.String, item.Name_First));
                            }
                            if(!String.IsNullOrEmpty(item.Name_Last)) {
                                _1 += ", [nameLast]";
                                _2 += ", @nameL";
                                com.Parameters.Add(db.Create_DbParameter("@nameL", DbType.String, item.Name_Last));
                            }
                            if(!string.IsNullOrEmpty(item.Telefon)) {
                                _1 += ", [telefon]";
                                _2 += ", @telefon";
                                com.Parameters.Add(db.Create_DbParameter("@telefon", DbType.String, item.Telefon));
                            }
                            _1 += ", [changePwOnNextLogin]";
                            _2 += ", @changePwOnNextLogin";
                            com.Parameters.Add(db.Create_DbParameter("@changePwOnNextLogin", DbType.Boolean, item.ChangePwOnNextLogin));
                            if(!string.IsNullOrEmpty(item.PasswordLifeTime)) {
                                _1 += ", [passwordLifeTime]";
                                _2 += ", @passwordLifeTime";
                                com.Parameters.Add(db.Create_DbParameter("@passwordLifeTime", DbType.String, item.PasswordLifeTime));
                            }
                            if(!string.IsNullOrEmpty(item.LastPasswordChange)) {
                                _1 += ", [lastPasswordChange]";
                                _2 += ", @lastPasswordChange";
                                com.Parameters.Add(db.Create_DbParameter("@lastPasswordChange", DbType.String, item.LastPasswordChange));
                            }
                            _1 += ", [timestamp]";
                            _2 += ", @timestamp";
                            // TimeStamp is a number stored as its ToString text, matching the text
                            // column added by patch04.
                            com.Parameters.Add(db.Create_DbParameter("@timestamp", DbType.String, item.TimeStamp.ToString()));
                            _1 += ", [userCreationDate]";
                            _2 += ", @userCreationDate";
                            com.Parameters.Add(db.Create_DbParameter("@userCreationDate", DbType.String, item.UserCreationDate));
                            _1 += ", [lastLogin]";
                            _2 += ", @lastLogin";
                            com.Parameters.Add(db.Create_DbParameter("@lastLogin", DbType.String, item.LastLogin));
                            _1 += ") VALUES " + _2 + ")";
                            com.CommandText = _1;
                        } else if(item.IsChanged) {
                            // The update leaves userCreationDate and lastLogin out, so both keep
                            // their stored values. lastLogin is written separately by
                            // SetLastLoginTime.
                            var _1 = "UPDATE [User] SET ";
                            _1 += "[userName] = @name";
                            com.Parameters.Add(db.Create_DbParameter("@name", DbType.String, item.Username));
                            // An empty Password keeps the stored one. A non-empty Password
                            // replaces it and stamps lastPasswordChange with the current DateTime
                            // ticks, ignoring LastPasswordChange on the object.
                            if(!String.IsNullOrEmpty(item.Password)) {
                                _1 += ", [password] = @password";
                                com.Parameters.Add(db.Create_DbParameter("@password", DbType.String, item.Password));
                                _1 += ", [lastPasswordChange] = @lastPasswordChange";
                                com.Parameters.Add(db.Create_DbParameter("@lastPasswordChange", DbType.String, DateTime.Now.Ticks.ToString()));
                            }
                            _1 += ", [active] = @active";
                            com.Parameters.Add(db.Create_DbParameter("@active", DbType.Boolean, item.Active));
                            // The names, telefon and passwordLifeTime are always written, so
                            // clearing them on the object stores NULL in the file.
                            _1 += ", [nameFirst] = @nameF";
                            if(!string.IsNullOrEmpty(item.Name_First)) {
                                com.Parameters.Add(db.Create_DbParameter("@nameF", DbType.String, item.Name_First));
                            } else {
                                com.Parameters.Add(db.Create_DbParameter("@nameF", DbType.String, DBNull.Value));
                            }
                            _1 += ", [nameLast] = @nameL";
                            if(!String.IsNullOrEmpty(item.Name_Last)) {
                                com.Parameters.Add(db.Create_DbParameter("@nameL", DbType.String, item.Name_Last));
                            } else {
                                com.Parameters.Add(db.Create_DbParameter("@nameL", DbType.String, DBNull.Value));
                            }
                            _1 += ", [telefon] = @telefon";
                            if(!string.IsNullOrEmpty(item.Telefon)) {
                                com.Parameters.Add(db.Create_DbParameter("@telefon", DbType.String, item.Telefon));
                            } else {
                                com.Parameters.Add(db.Create_DbParameter("@telefon", DbType.String, DBNull.Value));
                            }
                            _1 += ", [changePwOnNextLogin] = @changePwOnNextLogin";
                            com.Parameters.Add(db.Create_DbParameter("@changePwOnNextLogin", DbType.Boolean, item.ChangePwOnNextLogin));
                            _1 += ", [passwordLifeTime] = @passwordLifeTime";
                            if(!String.IsNullOrEmpty(item.PasswordLifeTime)) {
                                com.Parameters.Add(db.Create_DbParameter("@passwordLifeTime", DbType.String, item.PasswordLifeTime));
                            } else {
                                com.Parameters.Add(db.Create_DbParameter("@passwordLifeTime", DbType.String, DBNull.Value));
                            }
                            _1 += ", [timestamp] = @timestamp";
                            com.Parameters.Add(db.Create_DbParameter("@timestamp", DbType.String, item.TimeStamp.ToString()));
                            _1 += " WHERE [guid] = @guid";
                            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                            com.CommandText = _1;
                        }
                    }
                    if(com.Parameters.Count > 0) {
                        if(!db.Data_Set(com)) {
                            throw new Exception("User - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            item.SetStateSaved();
                        }
                        if(item.IsDeleted) deleted.Add(item);
                    }
                    // Four link tables are rewritten for a new or changed user: stores, sections
                    // with their store, groups and rights. Each is rewritten by deleting the
                    // user's rows and inserting the entries currently held in memory.
                    if(item.IsNew || item.IsChanged) {
                        com.Parameters.Clear();
                        com.CommandText = "DELETE FROM [UserStore] WHERE [uGuid] = @user";
                        com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("UserStore - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            foreach(var store in item.Stores) {
                                com.Parameters.Clear();
                                com.CommandText = "INSERT INTO [UserStore] ([uGuid], [store]) VALUES (@user, @store)";
                                com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                                com.Parameters.Add(db.Create_DbParameter("@store", DbType.Int32, store));
                                if(!db.Data_Set(com)) throw new Exception("UserStore - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }

                        com.Parameters.Clear();
                        com.CommandText = "DELETE FROM [UserSection] WHERE [uGuid] = @user";
                        com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("UserSection - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            foreach(var section in item.Sections) {
                                com.Parameters.Clear();
                                // Each section entry supplies both its section guid and its store,
                                // which are the two values Read passes back to AddSection.
                                com.CommandText = "INSERT INTO [UserSection] ([sGuid], [uGuid], [store]) VALUES (@section, @user, @store)";
                                com.Parameters.Add(db.Create_DbParameter("@section", DbType.String, section.Section));
                                com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                                com.Parameters.Add(db.Create_DbParameter("@store", DbType.Int32, section.Store));
                                if(!db.Data_Set(com)) throw new Exception("UserSection - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }

                        com.Parameters.Clear();
                        com.CommandText = "DELETE FROM [UserGroups] WHERE [uGuid] = @user";
                        com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("UserGroups - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            foreach(var group in item.Groups) {
                                com.Parameters.Clear();
                                com.CommandText = "INSERT INTO [UserGroups] ([gGuid], [uGuid]) VALUES (@group, @user)";
                                com.Parameters.Add(db.Create_DbParameter("@group", DbType.String, group));
                                com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                                if(!db.Data_Set(com)) throw new Exception("UserGroups - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }

                        com.Parameters.Clear();
                        com.CommandText = "DELETE FROM [UserRights] WHERE [uGuid] = @user";
                        com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                        if(!db.Data_Set(com)) {
                            throw new Exception("UserRights - " + com.CommandText + " - " + db._LastException_Message);
                        } else {
                            foreach(var right in item.Rights) {
                                com.Parameters.Clear();
                                com.CommandText = "INSERT INTO [UserRights] ([rGuid], [uGuid]) VALUES (@right, @user)";
                                com.Parameters.Add(db.Create_DbParameter("@right", DbType.String, right));
                                com.Parameters.Add(db.Create_DbParameter("@user", DbType.String, item.Guid));
                                if(!db.Data_Set(com)) throw new Exception("UserRights - " + com.CommandText + " - " + db._LastException_Message);
                            }
                        }
                    }
                    item._state = ChangeBase.ChangeStates.UnChanged;
                }
                foreach(var item in deleted) {
                    ((User)item).InternalCall = true;
                    this.User.Remove(item.Guid, true);
                }
                deleted.Clear();

                // [5]Shares
                foreach(var item in this.Shares) {
                    // Shares are handled without the IsSaved check used for the other collections.
                    // A deleted share is always deleted by guid. A new share first has any row
                    // with its guid removed, so the INSERT replaces rather than duplicates an
                    // existing row.
                    com.Parameters.Clear();
                    if(item.IsDeleted) {
                        com.CommandText = "DELETE FROM [Share] WHERE guid = @guid";
                        com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                    } else if(item.IsNew) {
                        com.CommandText = "DELETE FROM [Share] WHERE [guid] = @guid";
                        com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        // The result of this preparatory DELETE is not checked. For a guid not yet
                        // in the table it simply affects no row.
                        db.Data_Set(com);
                        com.Parameters.Clear();

                        var _1 = "INSERT INTO [Share] (";
                        var _2 = string.Empty;
                        _1 += "[guid]";
                        _2 += "(@guid";
                        com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                        if(!string.IsNullOrEmpty(item.UserFrom)) {
                            _1 += ", [from]";
                            _2 += ", @from";
                            com.Parameters.Add(db.Create_DbParameter("@from", DbType.String, item.UserFrom));
                        }
                        if(!string.IsNullOrEmpty(item.UserTo)) {
                            _1 += ", [to]";
                            _2 += ", @to";
                            com.Parameters.Add(db.Create_DbParameter("@to", DbType.String, item.UserTo));
                        }
                        _1 += ", [type]";
                        _2 += ", @type";
                        // ShareType is stored as its int value, so the numeric values of that enum
                        // are what the file holds.
                        com.Parameters.Add(db.Create_DbParameter("@type", DbType.Int32, (int)item.ShareType));
                        _1 += ", [fromAdmin]";
                        _2 += ", @fromAdmin";
                        com.Parameters.Add(db.Create_DbParameter("@fromAdmin", DbType.Boolean, item.FromAdmin));
                        if(item.DateFrom.HasValue) {
                            _1 += ", [dateFrom]";
                            _2 += ", @dFrom";
                            // Dates are stored as text through the DateTime_ToString extension.
                            // Absent dates leave the column out of the INSERT.
                            com.Parameters.Add(db.Create_DbParameter("@dFrom", DbType.String, item.DateFrom.Value.DateTime_ToString()));
                        }
                        if(item.DateTo.HasValue) {
                            _1 += ", [dateTo]";
                            _2 += ", @dTo";
                            com.Parameters.Add(db.Create_DbParameter("@dTo", DbType.String, item.DateTo.Value.DateTime_ToString()));
                        }
                        _1 += ") VALUES " + _2 + ")";
                        com.CommandText = _1;
                    } else if(item.IsChanged) {
                        // The update writes every column. Empty user guids and absent dates are
                        // stored as NULL.
                        com.CommandText = "UPDATE [Share] SET ";
                        com.CommandText += "[from] = @from";
                        if(string.IsNullOrEmpty(item.UserFrom))
                            com.Parameters.Add(db.Create_DbParameter("@from", DbType.String, DBNull.Value));
                        else
                            com.Parameters.Add(db.Create_DbParameter("@from", DbType.String, item.UserFrom));
                        com.CommandText += ", [to] = @to";
                        if(string.IsNullOrEmpty(item.UserTo))
                            com.Parameters.Add(db.Create_DbParameter("@to", DbType.String, DBNull.Value));
                        else
                            com.Parameters.Add(db.Create_DbParameter("@to", DbType.String, item.UserTo));
                        com.CommandText += ", [type] = @type";
                        com.Parameters.Add(db.Create_DbParameter("@type", DbType.Int32, (int)item.ShareType));
                        com.CommandText += ", [fromAdmin] = @fromAdmin";
                        com.Parameters.Add(db.Create_DbParameter("@fromAdmin", DbType.Boolean, item.FromAdmin));
                        com.CommandText += ", [dateFrom] = @dFrom";
                        if(item.DateFrom.HasValue)
                            com.Parameters.Add(db.Create_DbParameter("@dFrom", DbType.String, item.DateFrom.Value.DateTime_ToString()));
                        else
                            com.Parameters.Add(db.Create_DbParameter("@dFrom", DbType.String, DBNull.Value));
                        com.CommandText += ", [dateTo] = @dTo";
                        if(item.DateTo.HasValue)
                            com.Parameters.Add(db.Create_DbParameter("@dTo", DbType.String, item.DateTo.Value.DateTime_ToString()));
                        else
                            com.Parameters.Add(db.Create_DbParameter("@dTo", DbType.String, DBNull.Value));
                        com.CommandText += " WHERE [guid] = @guid";
                        com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, item.Guid));
                    }
                    // No SetStateSaved is called here. After the statement, a deleted share is
                    // queued for removal and every other share is reset to UnChanged.
                    if(com.Parameters.Count > 0) {
                        if(!db.Data_Set(com)) {
                            throw new Exception("Share - " + com.CommandText + " - " + db._LastException_Message);
                        }
                    }
                    if(item.IsDeleted) {
                        deleted.Add(item);
                    } else {
                        item._state = ChangeBase.ChangeStates.UnChanged;
                    }
                }
                // After this loop the Shares collection no longer holds the shares deleted in this
                // pass.
                foreach(var item in deleted) {
                    ((Share)item).InternalCall = true;
                    this.Shares.Remove(item.Guid, true);
                }
                db.Close();
            } catch(Exception ex) {
                CDHTraceEx.Assert(false, ex);
                db.Close();
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Updates one column of one user row directly in the file at configPath, independent of
        /// PathConfig and of the in-memory User collection, which keeps its old value. The result
        /// of the update is not checked.
        /// </summary>
        public void SetLastLoginTime(string configPath, long val, string userGuid) {
            var db = new cDatabase();
            if(!db.Initialize("System.Data.OleDb", Quadladug.MakeConnectionString(configPath, false))) {
                var str = "Could not initialize database.";
                CDHTraceEx.Assert(false, str);
                return;
            }
            var com = db.Create_DbCommand();
            com.CommandText = "UPDATE [User] SET [lastLogin] = @lastLogin WHERE [guid] = @guid";
            com.Parameters.Add(db.Create_DbParameter("@lastLogin", DbType.String, val.ToString()));
            // A null userGuid becomes an empty string, which matches only a row whose guid is
            // empty.
            com.Parameters.Add(db.Create_DbParameter("@guid", DbType.String, userGuid ?? string.Empty));
            db.Data_Set(com);
            db.Close();
        }

        /// <summary>
        /// Ruft alle OnChanged events auf
        /// </summary>
        public void CallOnChange() {
            // Invokes the shared static handlers in registration order. An exception from one
            // handler propagates and the remaining handlers are not called. A handler that adds to
            // or removes from Events during the call makes the foreach throw.
            foreach(var method in CUserConfig.Events) {
                method.Invoke();
            }
        }

        /// <summary>
        /// currentUser must not be null, since IsAdmin is called on it first. An admin receives the
        /// User collection itself, not a copy, so changes to the result change this configuration.
        /// </summary>
        public UserCollection GetViewableUsers(IUser currentUser) {
            if(currentUser.IsAdmin()) {
                return this.User;
            }
            // Non-admins get a new collection filled according to the first matching right: store
            // view, then section view, then own-section view. The current user is always left out,
            // and a user with none of these rights gets an empty collection.
            var storeId = currentUser.CurrentStore;
            var retValue = new UserCollection();
            if(this.CanViewStore(currentUser)) {
                var users = this.User.GetUserByStore(storeId, this);
                foreach(var user in users) {
                    // string.Compare returns 0 for equal guids, so this skips the current user.
                    if(string.Compare(user.Guid, currentUser.Guid) == 0) {
                        continue;
                    }
                    retValue.Add(user);
                }
            } else if(this.CanViewSection(currentUser)) {
                // Section view covers every section of the current store and, for each, the users
                // who hold it for that store.
                var sections = this.Sections.Get_ByStore(storeId);
                foreach(var section in sections) {
                    var users = this.User.GetUserBySection(section.Guid, storeId);
                    foreach(var user in users) {
                        if(string.Compare(user.Guid, currentUser.Guid) == 0) {
                            continue;
                        }
                        retValue.Add(user);
                    }
                }
            } else if(this.CanViewOnlySection(currentUser)) {
                // Own-section view covers only the sections the current user holds. Each entry's
                // Section guid is paired with the current store, not with the store recorded in
                // that entry.
                foreach(var section in currentUser.Sections) {
                    var users = this.User.GetUserBySection(section.Section, storeId);
                    foreach(var user in users) {
                        if(string.Compare(user.Guid, currentUser.Guid) == 0) {
                            continue;
                        }
                        retValue.Add(user);
                    }
                }
            }
            return retValue;
        }

        public bool CanChangeOwnData(IUser user) {
            // Each Can method is HasRight with one fixed right guid, so each guid string must
            // match a row in the Rights table.
            return this.HasRight("439b3b5a-7017-4cfd-b670-276b5041d150", user);
        }

        public bool CanChangeLogInData(IUser user) {
            return this.HasRight("d1512a59-dde1-45e6-be8d-84d9b92d0cab", user);
        }

        public bool CanViewSection(IUser user) {
            return this.HasRight("d33639c9-bf95-4335-a038-412ef16caffc", user);
        }

        public bool CanViewOnlySection(IUser user) {
            return this.HasRight("f66abb6c-c621-4e8b-834a-7e35ff53e983", user);
        }

        public bool CanViewStore(IUser user) {
            return this.HasRight("ae7e16c8-539e-4ba6-9f22-49dcd0179471", user);
        }

        public bool CanShareSection(IUser user) {
            return this.HasRight("98f09e72-181a-4802-976f-3c99483adf06", user);
        }

        public bool CanShareStore(IUser user) {
            return this.HasRight("c7c238e3-28c9-40d0-bfdc-ad19a6d4daaf", user);
        }

        /// <summary>
        /// Short-circuits in the order section sharing, store sharing, user sharing. When all three
        /// fail, the last result, false, is returned.
        /// </summary>
        public bool CanShare(IUser user) {
            bool retValue = false;

            retValue = this.CanShareSection(user);
            if(retValue) {
                return true;
            }

            retValue = this.CanShareStore(user);
            if(retValue) {
                return true;
            }

            retValue = this.CanShareUser(user);
            if(retValue) {
                return true;
            }

            return retValue;
        }

        public bool CanShareUser(IUser user) {
            return this.HasRight("3891f7e4-b631-4026-b592-a64810a11a27", user);
        }

        /// <summary>
        /// A null user has no rights. Otherwise a right counts when it is held by the user directly
        /// or by any group the user belongs to. Example: the user lacks right R but is in group G,
        /// and G is among Groups.GetWithRight(R), so the result is true.
        /// </summary>
        private bool HasRight(string rightGuid, IUser user) {
            if(user == null) {
                return false;
            }
            // A direct assignment on the user is checked first and ends the search without looking
            // at groups.
            if(user.Rights.Contains(rightGuid)) {
                return true;
            }
            var groups = this.Groups.GetWithRight(rightGuid);
            foreach(var group in groups) {
                if(user.HasGroup(group._guid)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The IUser is cast to User, so any other IUser implementation throws InvalidCastException
        /// here. A user not assigned to storeId gets an empty collection.
        /// </summary>
        public ShareCollection GetAllShares(int storeId, IUser user) {
            ShareCollection retValue = new ShareCollection();
            User _user = (User)user;
            if(!this.IsAssignedToStore(storeId, _user)) {
                return retValue;
            }
            // The user's own shares start the result. Group, section and store shares are then
            // appended as new Share objects copied with Set(share, true).
            retValue = this.Shares.GetByUser(_user.Guid, storeId, this);
            this.AddGroupShares(storeId, _user, retValue);
            this.AddSectionShares(storeId, _user, retValue);
            // Store shares are appended for every user assigned to the store, with no further
            // per-user check.
            this.AddStoreShares(storeId, retValue);
            return retValue;
        }

        private void AddStoreShares(int storeId, ShareCollection shares) {
            // All shares of the store are copied into the target. InternalCall is raised on the
            // target collection around each Add.
            var allShares = this.Shares.GetByStore(storeId);
            Share cShare;
            foreach(var share in allShares) {
                cShare = new Share();
                cShare.Set(share, true);
                shares.InternalCall = true;
                shares.Add(cShare);
                shares.InternalCall = false;
            }
        }

        private void AddSectionShares(int storeId, IUser user, ShareCollection shares) {
            var sectionsOfStore = this.Sections.Get_ByStore(storeId);
            // temp starts as an empty collection and is replaced by each GetBySection result.
            var temp = new ShareCollection();
            Share cShare;
            foreach(var section in sectionsOfStore) {
                // Only sections of the store that the user holds for that same store contribute
                // shares.
                if(user.HasSection(section.Guid, storeId)) {
                    temp = this.Shares.GetBySection(section.Guid, storeId, this);
                    foreach(var share in temp) {
                        cShare = new Share();
                        cShare.Set(share, true);
                        shares.InternalCall = true;
                        shares.Add(cShare);
                        shares.InternalCall = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only groups of the store that the user belongs to contribute shares.
        /// </summary>
        private void AddGroupShares(int storeId, IUser user, ShareCollection shares) {
            Share cShare;
            // Iterates the groups of the store and skips those the user is not a member of before
            // asking for their shares.
            foreach(var group in this.Groups.GetByStore(storeId)) {
                if(!user.HasGroup(group.Guid)) {
                    continue;
                }
                foreach(var share in this.Shares.GetByGroup(group.Guid, storeId, this)) {
                    cShare = new Share();
                    cShare.Set(share, true);
                    shares.InternalCall = true;
                    shares.Add(cShare);
                    shares.InternalCall = false;
                }
            }
        }

        /// <summary>
        /// Unlike the overload above, this one takes no user and copies the shares of every group
        /// of the store.
        /// </summary>
        private void AddGroupShares(int storeId, ShareCollection shares) {
            var groupsOfStore = this.Groups.GetByStore(storeId);
            var temp = new ShareCollection();
            Share cShare;
            foreach(var group in groupsOfStore) {
                temp = this.Shares.GetByGroup(group.Guid, storeId, this);
                foreach(var share in temp) {
                    cShare = new Share();
                    cShare.Set(share, true);
                    shares.InternalCall = true;
                    shares.Add(cShare);
                    shares.InternalCall = false;
                }
            }
        }

        /// <summary>
        /// A user counts as assigned if the store is on the user itself or on one of the user's
        /// groups, or on a section of the store that the user holds for that store.
        /// </summary>
        private bool IsAssignedToStore(int storeId, User user) {
            if(user.HasStore(storeId)) {
                return true;
            }
            var groupsOfStore = this.Groups.GetByStore(storeId);
            foreach(var group in groupsOfStore) {
                if(user.HasGroup(group.Guid)) {
                    return true;
                }
            }
            // All sections are scanned, not only those of the store, so both conditions are
            // checked for each section.
            foreach(var section in this.Sections) {
                if(section.Contains_Store(storeId) && user.HasSection(section.Guid, storeId)) {
                    return true;
                }
            }
            // Reached only when none of the three ways applies; GetAllShares then returns its
            // empty collection.
            return false;
        }
    }

}
