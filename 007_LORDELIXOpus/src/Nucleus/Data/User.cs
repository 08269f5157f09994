namespace LORDELIX.Opus.Nucleus.Data {
	using System;
	using System.Data;
	using System.Collections.Generic;
	using static LORDELIX.Opus.Nucleus.Coding;
	using LORDELIX.Opus.Nucleus.Ressources;

	/// <summary>
	/// Zusammenfassung für Benutzer.
	/// </summary>
	public class User{
		#region user or group right constants

		/// <summary>
		/// Right keys. The right checks pass them through Ressources.GetString and compare the
		/// result, not the constant itself.
		/// </summary>
		const string USER_READ_ONLY = "4fd5e141-906b-489e-860e-42761e379e5b";
		const string USER_CAN_VIEW_TODO = "dba29576-be43-46ae-9f3b-e6ed353def33";
		const string ROLE_USER_DATACREATOR = "b8acf00a-af64-408f-b3e5-6a2f37f3b02e";
		const string ROLE_ADMIN = "32207a03-40ba-4b6b-bfe1-87e08b6e24c1";
		const string ROLE_CAN_LOGIN = "1b15a6bb-b364-411a-af6e-ae3b03f266a2";
		const string USER_CAN_DOWNLOAD = "2a8e5fac-9c6c-4f56-9bc6-6468b7337dcc";
		const string ROLE_DATA_ADMIN = "f88474ad-2b68-4bd1-936b-3ce67703ae16";
		const string ROLE_INT_SUPPORTER = "dbaf439e-14ce-4f9b-85d8-eac75994075a";
		const string ROLE_DVD_SCANNING = "a30c7d88-b87b-4370-9b42-b742f820f221";
		const string ROLE_CAN_COMPILE = "4040117f-9357-45b1-bb61-cd96ec39ed94";
		const string USER_IS_DISTRIBUTOR_Right = "33ac8d31-e14b-476e-9fdb-7e9ed100f98a";
		const string ROLE_DVD_BURN = "096655ed-8efd-4650-bc9a-8c02b7acc99f";
		const string USER_CAN_ACCESS_SERVER_EXPLORER = "43cc7267-7a09-4810-89d8-3f27956e8629";

		/// <summary>
		/// New member v-furnview (and c-furnview for group)
		/// This right (Weltanixview) shows to the user, if the manufacturer has enabled Furnview license to see weltanix structure
		/// in the Furnview.exe and for the Showroom
		/// </summary>
		const string USER_ALLOWED_FURNVIEW = "3bfcbbbb-ab30-497f-b377-fdd00be4dbf5";
		#endregion

		/// <summary>
		/// Numeric values are fixed at 0, 1 and 2 and may be stored or sent as numbers. Do not
		/// renumber them.
		/// </summary>
		public enum DownloadVersion {
			OnlyStandardVersion = 0, OnlyHomeVersion = 1, StandardAndHomeVersion = 2
		}
		/// <summary>
		/// Der grösste Vater aller Delegates.
		/// </summary>
		public delegate void OnChangedDelegate();
		/// <summary>
		/// Der globale Benutzerhandler.
		/// </summary>
		public event OnChangedDelegate OnChanged;

		/// <summary>
		/// Null until a login response sets it. The getters below treat null as "not logged in".
		/// </summary>
		private string uid;
		private UserRights _rights;
		private string _spwd;
		private List<int> _supportContactByManufacturer;

		private int _guid;
		private string _firma;
		private string _firma_alter;
		private string _adrZusatz;
		private string _anrede;
		private string _vorname;
		private string _nachname;
		private string _titel;
		private string _position;
		private string _abteilung;
		private string _telefon;
		private string _telefon_prv;
		private string _telefon_mobil;
		private string _mail;
		private string _strasse_haus;
		private string _plz;
		private string _ort;
		private string _postfach;
		private string _notizen;
		private int _sprache;
		private int _land;
		private bool _newletter;
		private string _onlinename;
		private int _manufacturer;
		private int _disableDownload;
		private int _enableFurnview;
		private string _CountryName;
		private int _downloadPrivateWeltanixVersion;

		/// <summary>
		/// Ein leerer User wird erstellt, ohne Inhalte.
		/// </summary>
		public User() {
			uid = null;
			_CountryName = "";
			_rights = new UserRights();
			_supportContactByManufacturer = new List<int>();
			return;
		}
		/// <summary>
		/// Diese Klasse erstellt einen neuen Benutzer anhand des Serverpasswortes.
		/// </summary>
		/// <param name="userGroupRights">Die Gruppenrechte des Benutzers.</param>
		public User(DataSet userGroupRights) {
			// Both values get fresh random GUIDs. This gives the user an identity and server
			// password without a login response.
			uid = Guid.NewGuid().ToString();
			_spwd = Guid.NewGuid().ToString();
			_CountryName = "";
			UserGroupRightsList grights = new UserGroupRightsList();
			// Every row adds its group right. The guid is overwritten on each row, so the last
			// row's guid wins. An empty table leaves the guid at 0.
			foreach (DataRow dr in userGroupRights.Tables[0].Rows) {
				grights.Add(dr["recht"].ToString());
				_guid = Convert.ToInt32(dr["guid"]);
			}
			this._rights = new UserRights(grights);
			_supportContactByManufacturer = new List<int>();
		}
		/// <summary>
		/// Diese Funktion erstellt einen neuen User anhand eines DataRows
		/// </summary>
		/// <param name="dr">Der DataRow</param>
		public User(DataRow dr) {
			// The rights object is not created here. Right checks depend on later calls that set
			// the rights.
			_CountryName = "";
			_supportContactByManufacturer = new List<int>();
			SetFields(dr);
		}
		#region Properties
		/// <summary>
		/// Gibt den Namen des Ortes zurück
		/// </summary>
		public string CountryName {
			get { return _CountryName; }
			// Every property setter raises OnChanged after storing the value, even if the value
			// did not change.
			set {
				_CountryName = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		/// <summary>
		/// Gibt die GUID wieder.
		/// </summary>
		public int _GUID { 
			get { return _guid; }
			set{
				 _guid = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		/// <summary>
		/// Gibt Firmennamen wieder
		/// </summary>
		public string _Firma { 
			get { return _firma; } 
			set {
				_firma = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Anrede { 
			get { return _anrede; } 
			set {
				_anrede = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Vorname { 
			get { return _vorname; } 
			set {
				_vorname = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Nachname { 
			get { return _nachname; } 
			set {
				_nachname = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Titel { 
			get { return _titel; } 
			set {
				_titel = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Position { 
			get { return _position; } 
			set {
				_position = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Abteilung { 
			get { return _abteilung; } 
			set {
				_abteilung = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Telefon { 
			get { return _telefon; } 
			set {
				_telefon = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Telefon_Privat { 
			get { return _telefon_prv; } 
			set {
				_telefon_prv = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Telefon_Mobil { 
			get { return _telefon_mobil; } 
			set {
				_telefon_mobil = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Mail { 
			get { return _mail; } 
			set {
				_mail = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Strasse { 
			get { return _strasse_haus; } 
			set {
				_strasse_haus = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Postleitzahl { 
			get { return _plz; } 
			set {
				_plz = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Ort { 
			get { return _ort; } 
			set {
				_ort = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Postfach { 
			get { return _postfach; } 
			set {
				_postfach = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Notizen { 
			get { return _notizen; } 
			set {
				_notizen = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public int _Sprache { 
			get { return _sprache; } 
			set {
				_sprache = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public int _Land { 
			get { return _land; } 
			set {
				_land = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public bool _Newsletter { 
			get { return _newletter; } 
			set {
				_newletter = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Onlinename { 
			get { return _onlinename; } 
			set {
				_onlinename = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public int _Manufacturer { 
			get { return _manufacturer; } 
			set {
				_manufacturer = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _Firma_Alter { 
			get { return _firma_alter; } 
			set {
				_firma_alter = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public string _AdrZusatz { 
			get { return _adrZusatz; } 
			set {
				_adrZusatz = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public int _DisableDownload { 
			get { return _disableDownload; }
			set {
				_disableDownload = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public int _EnableFurnview {
			get { return _enableFurnview; }
			set {
				_enableFurnview = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}
		public int _CanDownload_Weltanix_Homeversion {
			get { return _downloadPrivateWeltanixVersion; }
			set {
				_downloadPrivateWeltanixVersion = value;
				if (OnChanged != null) {
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gibt die Rechte des Users wieder, falls keine hier stehen sollten, so ist der Benutzer nicht angemeldet.
		/// </summary>
		public UserRights _Rights { 
			// When not logged in, a new empty rights object is returned each time. Changes made to
			// it are therefore lost.
			get { 
				if (uid == null) { 
					return new UserRights(); 
				}
				else {
					return _rights;
				}
			} 
		}
		/// <summary>
		/// Gibt die Herstellerliste der Supportkontakte des Users wieder
		/// Falls jedoch der User nicht angemeldet ist, wird eine leere Liste zurückgegeben.
		/// </summary>
		public List<int> _SupportContactByManufacturer {
			get {
				// Same rule as for the rights: when not logged in, callers get a new empty list,
				// not the stored list.
				if (uid == null) {
					return new List<int>();
				} else {
					return _supportContactByManufacturer;
				}
			}
		}
		/// <summary>
		/// Gibt die UserID wieder, ist das Objekt noch nicht mit der Userbank anhand des Logins bestückt, dann ist der Rückgabewert <code>null</code>.
		/// </summary>
		public string UserIdentity{
			get { return uid; }
		}
		/// <summary>
		/// Gibt das Serverpasswort wieder (zur späteren Innenkommunikation mit Singleton etc.)
		/// </summary>
		public string SPwd{
			get { return _spwd; }
		}
		#endregion
		#region public methods
		/// <summary>
		/// Setzt die Benutzerinformationen, anhand UID und SPWD
		/// </summary>
		/// <param name="response">Der RückgabeString vom Server.</param>
		public void SetUserInformations(string response) {
			// Parameters 1 to 3 are uid, server password and user guid. Every parameter from 4 on
			// is a group right, read until Get_Parameter returns null.
			string tmp = null;
			UserGroupRightsList rights = new UserGroupRightsList();
			uid = Response.Get_Parameter(response, 1);
			_spwd = Response.Get_Parameter(response, 2);
			// Throws if parameter 3 is not an integer. uid and the server password are already set
			// by then.
			_guid = Convert.ToInt32(Response.Get_Parameter(response, 3));
			int i = 3;
			do {
				i++;
				tmp = Response.Get_Parameter(response, i);
				if (tmp != null) {
					rights.Add(tmp);
				}
			} while (tmp != null);
			// Replaces the whole rights object. Rights set earlier through SetUserRights are
			// dropped with it.
			this._rights = new UserRights(rights);
		}
		/// <summary>
		/// Setzt die Benutzerinformation anhand des übergebenen Users.
		/// </summary>
		/// <param name="user">Der User, von dem die Daten verwendet werden sollen.</param>
		public void SetUserInformations(User user) {
			// Copies only the profile fields. uid, server password, rights, support contacts,
			// country name, address suffix and the download and Furnview flags stay as they were.
			_guid = user._guid;
			_abteilung = user._abteilung;
			_anrede = user._anrede;
			_downloadPrivateWeltanixVersion = user._downloadPrivateWeltanixVersion;
			_firma = user._firma;
			_firma_alter = user._firma_alter;
			_land = user._land;
			_mail = user._mail;
			_manufacturer = user._manufacturer;
			_nachname = user._nachname;
			_newletter = user._newletter;
			_notizen = user._notizen;
			_onlinename = user._onlinename;
			_ort = user._ort;
			_plz = user._plz;
			_position = user._position;
			_postfach = user._postfach;
			_sprache = user._sprache;
			_strasse_haus = user._strasse_haus;
			_telefon = user._telefon;
			_telefon_mobil = user._telefon_mobil;
			_telefon_prv = user._telefon_prv;
			_titel = user._titel;
			_vorname = user._vorname;
			// OnChanged fires only once, after all fields are copied.
			if (OnChanged != null) {
				OnChanged();
			}
		}
		public void SetUserRights(string response) {
			// Builds one entry per right key and collects the manufacturers bound to that key.
			// Example: rows (A, 5), (A, 7), (A, NULL) give entry A with manufacturers 5 and 7.
			UserRightsList userRights = new UserRightsList();
			DataSet rights = Response.Get_DataSet(response);
			string key = null;
			// With no data set in the response, the current user rights are kept.
			if (rights == null) {
				return;
			}
			foreach (DataRow dr in rights.Tables[0].Rows) {
				key = dr["userright"].ToString();
				if (userRights.ContainsKey(key)) {
					if (dr["manufacturer"] != System.DBNull.Value) {
						userRights[key].AddManufacturer(Convert.ToInt32(dr["manufacturer"]));
					}
				} else {
					// The musthavemanufacturer flag is read only from the first row of a key.
					// Later rows of the same key can only add manufacturers.
					userRights.Add(key, new UserRightsListObject(key, Convert.ToInt32(dr["musthavemanufacturer"])));
					if (dr["manufacturer"] != System.DBNull.Value) {
						userRights[key].AddManufacturer(Convert.ToInt32(dr["manufacturer"]));
					}
				}
			}
			// Hands the new list to the current rights object. A later SetUserInformations(string)
			// replaces that object.
			this._rights.SetUserRight(userRights);
		}
		/// <summary>
		/// 	Gibt alle für das (Chat)Login notwendigen Informationen wieder, 
		/// 	wie SPWD, UID und User-GUID.
		/// </summary>
		/// <returns>Die Werte den Benutzers als Array[userid, spwd, userguid, andere]</returns>
		public string[] GetLoggedUserData(){
			// GetRights leaves slots 0 to 2 empty. They are filled here, so group rights always
			// start at index 3.
			String [] result = _rights.GetRights();

			result[0] = uid;
			result[1] = _spwd;
			result[2] = _guid.ToString();
			
			return result;
		}
		/// <summary>
		/// Setzt die Benutzereigenschaften anhand des Datasets.
		/// </summary>
		/// <param name="ds">Das Dataset, mit den Benutzern.</param>
		public void SetFields(DataSet ds) {
			// Each row overwrites all profile fields, so the last row wins. An empty table changes
			// nothing.
			foreach (DataRow dr in ds.Tables[0].Rows) {
				SetFields(dr);
			}
		}
		/// <summary>
		/// Setzt die Benutzereigenschaften anhand der Serverantwort, welche ein Filter für die Benutzer enthielt.
		/// </summary>
		/// <param name="response">Die Antwort des Server als String.</param>
		public void SetFields(string response) {
			// A null response is ignored. Response.Get_DataSet gets any non-null response.
			if (response == null) {
				return;
			}
			SetFields(Response.Get_DataSet(response));
		}
		/// <summary>
		/// Klont den Benutzer.
		/// </summary>
		/// <returns>Die Kopie des Benutzers.</returns>
		public User Clone() {
			// Shallow copy. The clone shares the rights object, the support contact list and the
			// OnChanged subscribers with the original.
			return (User)MemberwiseClone();
		}
		#endregion

		#region private helper functions
		/// <summary>
		/// Setzt die Benutzereigenschaften anhand einer Datarow
		/// </summary>
		/// <param name="dr">Die Datarow, als Quelle für den neuen Benutzer.</param>
		private void SetFields(DataRow dr) {
			// Only the guid column is required. Every other missing or NULL column becomes null, 0
			// or false, so rows from different queries can be passed in.
			_guid			= Convert.ToInt32(dr["guid"]);
			_firma			= fieldNotNullAndExists("firma",		dr) ? dr["firma"].ToString()		: null;
			_firma_alter	= fieldNotNullAndExists("firma_alter",	dr) ? dr["firma_alter"].ToString()	: null;
			_adrZusatz		= fieldNotNullAndExists("adrZusatz",	dr) ? dr["adrZusatz"].ToString()	: null;
			_anrede			= fieldNotNullAndExists("anrede",		dr) ? dr["anrede"].ToString()		: null;
			_vorname		= fieldNotNullAndExists("vorname",		dr) ? dr["vorname"].ToString()		: null;
			_nachname		= fieldNotNullAndExists("nachname",		dr) ? dr["nachname"].ToString()		: null;
			_titel			= fieldNotNullAndExists("titel",		dr) ? dr["titel"].ToString()		: null;
			_position		= fieldNotNullAndExists("position",		dr) ? dr["position"].ToString()		: null;
			_abteilung		= fieldNotNullAndExists("abteilung",	dr) ? dr["abteilung"].ToString()	: null;
			_telefon		= fieldNotNullAndExists("telefon",		dr) ? dr["telefon"].ToString()		: null;
			_telefon_prv	= fieldNotNullAndExists("telefon_prv",	dr) ? dr["telefon_prv"].ToString()	: null;
			_telefon_mobil	= fieldNotNullAndExists("telefon_mobil",dr) ? dr["telefon_mobil"].ToString(): null;
			_mail			= fieldNotNullAndExists("mail",			dr) ? dr["mail"].ToString()			: null;
			_plz			= fieldNotNullAndExists("plz",			dr) ? dr["plz"].ToString()			: null;
			_strasse_haus	= fieldNotNullAndExists("strasse_haus",	dr) ? dr["strasse_haus"].ToString()	: null;
			_ort			= fieldNotNullAndExists("ort",			dr) ? dr["ort"].ToString()			: null;
			_postfach		= fieldNotNullAndExists("postfach",		dr) ? dr["postfach"].ToString()		: null;
			_notizen		= fieldNotNullAndExists("notizen",		dr) ? dr["notizen"].ToString()		: null;
			_onlinename		= fieldNotNullAndExists("onlinename",	dr) ? dr["onlinename"].ToString()	: null;
			_sprache		= fieldNotNullAndExists("language",		dr) ? Convert.ToInt32(dr["language"])		: 0;
			_land			= fieldNotNullAndExists("country",		dr) ? Convert.ToInt32(dr["country"])		: 0;
			_manufacturer	= fieldNotNullAndExists("manufacturer", dr) ? Convert.ToInt32(dr["manufacturer"])	: 0;
			_downloadPrivateWeltanixVersion = fieldNotNullAndExists("downloadWeltanixHomeVersion", dr) ? Convert.ToInt32(dr["downloadWeltanixHomeVersion"]) : 0;
			// Any value greater than 0 counts as subscribed. Negative values count as not
			// subscribed.
			_newletter		= fieldNotNullAndExists("newsletter",	dr) ? Convert.ToInt32(dr["newsletter"]) > 0	: false;
			_disableDownload = fieldNotNullAndExists("disableDownload", dr) ? Convert.ToInt32(dr["disableDownload"]) : 0;
			_enableFurnview = fieldNotNullAndExists("enableFurnview", dr) ? Convert.ToInt32(dr["enableFurnview"]) : 0;
		}
		/// <summary>
		/// Überprüft, ob Spalte im Datarow exitiert und ob ein Wert für die jeweiligen Spalte vorhanden ist.
		/// </summary>
		/// <param name="sFieldName">Name der Spalte</param>
		/// <param name="dr">Die zu prüfende Datarow</param>
		/// <returns>True, wenn die Spalte existiert und einen Wert enthält.</returns>
		public bool fieldNotNullAndExists(string sFieldName, DataRow dr) {
			// Any exception while checking, for example an unusable column name, is swallowed and
			// gives false.
			bool bValue = false;
			try {
				if (dr.Table.Columns[sFieldName] != null && dr[sFieldName] != System.DBNull.Value) {
					bValue = true;
				}
			} catch {
			}
			return bValue;
		}

		#endregion
		#region user right lists
		/// <summary>
		/// List of group rights
		/// </summary>
		protected internal class UserGroupRightsList : List<string> { }
		/// <summary>
		/// UserRight list
		/// </summary>
		protected internal class UserRightsList : Dictionary<string, UserRightsListObject> { }
		/// <summary>
		/// User Rightslist object
		/// contains manufacturer if exists OR rightslist
		/// </summary>
		protected internal class UserRightsListObject {
			/// <summary>
			/// One right key with the manufacturers it applies to. A list without entries means the
			/// right is held without a manufacturer binding.
			/// </summary>
			protected internal class ManufacturerList : List<int> { }
			/// <summary>
			/// Right must be bound to manufacturer
			/// </summary>
			private bool IsBoundToManufacturer = false;
			/// <summary>
			/// Key of right
			/// </summary>
			private string key;
			/// <summary>
			/// List of bound manufacturers
			/// </summary>
			private ManufacturerList Manufacturer = new ManufacturerList();
			/// <summary>
			/// Object is created by required right has to be bought to manufacturer
			/// </summary>
			/// <param name="key">Key of right</param>
			/// <param name="boundTomanufacturer">1=right must be present for manufacturer 0=right checks only the existance</param>
			internal UserRightsListObject(string key, int boundTomanufacturer) {
				this.key = key;
				// Every positive value means the right is bound; 0 or a negative value means it is
				// not.
				this.IsBoundToManufacturer = boundTomanufacturer > 0 ? true : false;
			}
			/// <summary>
			/// Add a new manufacturer to the current right
			/// </summary>
			/// <param name="manufacturer">Manufacturer to add</param>
			internal void AddManufacturer(int manufacturer) {
				// Keeps the list free of duplicates, so repeated rows for the same manufacturer
				// add it only once.
				if (this.Manufacturer.Contains(manufacturer)) {
					return;
				}
				this.Manufacturer.Add(manufacturer);
			}
			/// <summary>
			/// Returns if right exists for manufacturer (rightlist)
			/// </summary>
			/// <param name="manufacturer">Manufacturer to check</param>
			/// <returns>True if right is valid, otherwise false.</returns>
			internal bool HasManufacturer(int manufacturer) {
				return this.Manufacturer.Contains(manufacturer);
			}
			/// <summary>
			/// Return the list of groups and rights;
			/// </summary>
			/// <returns>List of groups and rights</returns>
			internal string[] GetManufacturer() {
				// Returns null, not an empty array, when no manufacturer is bound. Callers test
				// for null.
				if(this.Manufacturer.Count == 0) {
					return null;
				}
				string[] tmp = new string[Manufacturer.Count];
				for (int i = 0; i < Manufacturer.Count; i++) {
					tmp[i] = Manufacturer[i].ToString();
				}
				return tmp;
			}
		}
		#endregion
		#region right declaration
		/// <summary>
		/// Verwaltet die Rechte eines Benutzers
		/// </summary>
		public class UserRights{
			/// <summary>
			/// Liste der Benutzergruppenrechte
			/// </summary>
			private UserGroupRightsList ugrights;
			/// <summary>
			/// Liste mit den Benutzerrechten
			/// </summary>
			private UserRightsList urights;
			/// <summary>
			/// Initialisiert die Userrights
			/// </summary>
			internal UserRights() {
				// urights stays unset until SetUserRight is called.
				this.ugrights = new UserGroupRightsList();
			}
			/// <summary>
			/// Wird erstellt, wenn der User angemeldet ist
			/// </summary>
			/// <param name="rights">Die Rechteliste</param>
			internal UserRights(UserGroupRightsList rights) {
				// Keeps the list it is given. It does not copy it.
				this.ugrights = rights;
			}
			/// <summary>
			/// Setzt das User-Rights-Objekt.
			/// </summary>
			/// <param name="ul">Die Liste der Benutzerrechte</param>
			internal void SetUserRight(UserRightsList ul) {
				this.urights = ul;
			}
			/// <summary>
			/// Returns whether the data creator has read-only access
			/// </summary>
			/// <returns>Always false</returns>
			public bool IsDataCreatorReadOnlyAccess() {
				bool isReadOnlyDataCreator = false;
				if (urights != null && urights.ContainsKey(USER_READ_ONLY)) {
					isReadOnlyDataCreator = false;
				}
				return isReadOnlyDataCreator;
			}
			/// <summary>
			/// Checks if group right exists
			/// </summary>
			/// <param name="key">Key to consider</param>
			/// <returns>bool right GROUP RIGHT NAME/KEY for constants</returns>
			private bool HasGroupRight(string key) {
				// Group rights look the key up with GetString(key, true), user rights with false.
				// An unknown key gives null and therefore "no right".
				string right = Ressources.GetString(key, true);
				if (right == null) {
					return false;
				}
				return ugrights.Contains(right);
			}
			/// <summary>
			/// Returns if user has desired user right (and manufacturer if 'manufacturer!=0')
			/// </summary>
			/// <param name="key">Right Name</param>
			/// <param name="manufacturer">Manufacturer to consider OR '0' right if present is OK</param>
			/// <returns>RIGHT NAME FOR CONSTANTS</returns>
			public bool HasUserRight(string key, int manufacturer) {
				string right = Ressources.GetString(key, false);
				if (right == null) {
					return false;
				}
				if (this.urights == null) {
					return false;
				}
				// Manufacturer 0 only asks whether the right is present at all. Any other value
				// also needs that manufacturer in the right's list.
				if (manufacturer != 0) {
					return this.urights.ContainsKey(right) && urights[right].HasManufacturer(manufacturer);
				} else {
					return this.urights.ContainsKey(right);
				}
			}
			/// <summary>
			/// Return the list of assigned manufacturers for right
			/// </summary>
			/// <param name="key">Right constant to check </param>
			/// <returns>Right * (null for no manufacturer)</returns>
			public string[] GetUserRightManufacturers(string key) {
				string right = Ressources.GetString(key, false);
				if (right == null) {
					return null;
				}
				// Null here means either an unknown key or a right the user does not hold. Callers
				// cannot tell these apart from "no manufacturer bound".
				if (urights == null || !urights.ContainsKey(right)) {
					return null;
				}
				return urights[right].GetManufacturer();
			}
			/// <summary>
			/// Returns the desired right list for manufacturers or an empty list.
			/// </summary>
			/// <param name="key">Right constants</param>
			/// <returns>List of manufacturer GUIDs of empty list</returns>
			public List<int> GetUserRightManufacturers_List(string key) {
				// Never returns null. Entries that cannot be converted to a number are skipped.
				List<int> resultList = new List<int>();
				string right = Ressources.GetString(key, false);
				if (right == null) {
					return resultList;
				}
				if (urights != null && urights.ContainsKey(right)) {
					string[] manufacturers = urights[right].GetManufacturer();
					if (manufacturers != null) {
						foreach (string v in manufacturers) {
							try {
								resultList.Add(Convert.ToInt32(v));
							} catch {	}
						}
					}
					// add data creator manufacturers automatically (otherwise checks in Todo are not OK)
					if (String.Compare(key, USER_CAN_VIEW_TODO) == 0) {
						right = Ressources.GetString(ROLE_USER_DATACREATOR, false);
						if (right != null && urights.ContainsKey(right)) {
							manufacturers = urights[right].GetManufacturer();
							if (manufacturers != null) {
								foreach (string v in manufacturers) {
									if (!resultList.Contains(Convert.ToInt32(v))) {
										try {
											resultList.Add(Convert.ToInt32(v));
										} catch { }
									}
								}
							}
						}
					}
				}
				return resultList;
			}
			/// <summary>
			/// Gibt wieder, ob der Benutzer Adminrechte besitzt.
			/// </summary>
			/// <returns>True, wenn der Benutzer Adminrechte besitzt.</returns>
			public bool IsAdmin() {
				return HasGroupRight(ROLE_ADMIN);
			}
			/// <summary>
			/// Returns wether the user is creator of a catalog
			/// </summary>
			/// <returns>True if user is creator</returns>
			public bool IsWeltanixDataCreator() {
				return IsWeltanixDataCreator(0);
			}
			/// <summary>
			/// Returns wether the user is the creator for the manufacturer
			/// </summary>
			/// <param name="manufacturer">The manufacturer</param>
			/// <returns>True if true</returns>
			public bool IsWeltanixDataCreator(int manufacturer) {
				return HasUserRight(ROLE_USER_DATACREATOR, manufacturer);
			}
			/// <summary>
			/// Returns wether the user can view the todo
			/// </summary>
			/// <returns>True if yes</returns>
			public bool CanViewTodo() {
				return CanViewTodo(0);
			}
			/// <summary>
			/// Returns wether the user can view the todo of a manufacturer
			/// </summary>
			/// <param name="manufacturer">manufacturer</param>
			/// <returns>True if the user can view the todo</returns>
			public bool CanViewTodo(int manufacturer) {
				return HasUserRight(USER_CAN_VIEW_TODO, manufacturer) || HasUserRight(ROLE_USER_DATACREATOR, manufacturer);
			}
			/// <summary>
			/// Gibt wieder, ob der Benutzer sich einlogen kann.
			/// </summary>
			/// <returns>True, wenn der Benutzer sich einloggen kann.</returns>
			public bool CanLogIn() {
				return HasGroupRight(ROLE_CAN_LOGIN);
			}
			/// <summary>
			/// Gibt wieder, ob der Benutzer download genutzt werden kann.
			/// </summary>
			/// <returns>True, wenn Download genutzt werden kann</returns>
			public bool CanDownload() {
				return HasUserRight(USER_CAN_DOWNLOAD, 0);
			}
			/// <summary>
			/// Ist User IS_DATA_ADMIN
			/// </summary>
			/// <returns>True, wenn der Benutzer ein DataAdmin ist</returns>
			public bool IsDataAdmin() {
				return HasGroupRight(ROLE_DATA_ADMIN);
			}
			/// <summary>
			/// Ist User ein INT_SUPPORTER
			/// </summary>
			/// <returns>True, wenn der Benutzer ein Supporter ist</returns>
			public bool IsSupporter() {
				return HasGroupRight(ROLE_INT_SUPPORTER);
			}
			/// <summary>
			/// Ist User ein INT_POSTPRO
			/// </summary>
			/// <returns>True, wenn der Benutzer ein postpro ist</returns>
			public bool IsDVDScanner() {
				return HasGroupRight(ROLE_DVD_SCANNING);
			}
			/// <summary>
			/// Ist User ein INT_COMPUSER
			/// </summary>
			/// <returns>True, wenn der Benutzer ein Compile-User ist</returns>
			public bool IsCompileUser() {
				return HasUserRight(ROLE_CAN_COMPILE, 0);
			}
			/// <summary>
			/// Ist User ein Vertriebsmitarbeiter
			/// </summary>
			/// <param name="manufacturer">Hersteller bei dem der User Vertriebsmitarbeiter ist.</param>
			/// <returns>True, wenn der Benutzer ein Vertriebsmitarbeiter ist.</returns>
			public bool IsDistributor(int manufacturer) {
				return HasUserRight(USER_IS_DISTRIBUTOR_Right, manufacturer);
			}
			/// <summary>
			/// Ist User ein Vertriebsmitarbeiter
			/// </summary>
			/// <returns>True, wenn der benutzer ein Vertriebsmitarbeiter ist.</returns>
			public bool IsDistributor() {
				return HasUserRight(USER_IS_DISTRIBUTOR_Right, 0);
			}
			/// <summary>
			/// Ist User ein burn user?
			/// </summary>
			/// <returns>True, wenn der Benutzer ein burn user ist.</returns>
			public bool IsBurnUser() {
				return HasUserRight(ROLE_DVD_BURN, 0);
			}
			/// <summary>
			/// Can View Server Explorer;
			/// </summary>
			/// <returns>True, wenn View-Rechte vorhanden sind.</returns>
			public bool CanViewServerExplorer() {
				return HasUserRight(USER_CAN_ACCESS_SERVER_EXPLORER, 0);
			}
			/// <summary>
			/// New right: Is User allowed to use the furnview.exe und the showroom
			/// </summary>
			/// <returns>True, if User is allowed to use Furnview</returns>
			public bool IsFurnviewAllowed() {
				return HasUserRight(USER_ALLOWED_FURNVIEW, 0);
			}
			#region Chat intern
			/// <summary>
			/// Gibt die Rechte als String[] wieder.
			/// </summary>
			/// <returns>Die Gruppenrechte ab Index 3.</returns>
			internal string[] GetRights() {
				// Array length is the group right count plus 3. Example: two group rights give 5
				// slots, with the rights at indexes 3 and 4.
				String [] retTemp = new string[this.ugrights.Count + 3];
				int i = 0;
				for (i = 0; i < this.ugrights.Count; i++) {
					retTemp[i + 3] = this.ugrights[i];
				}
				return retTemp;
			}
			#endregion
		}
		#endregion
	}
}
