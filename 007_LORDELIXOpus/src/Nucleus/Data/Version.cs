namespace LORDELIX.Opus.Nucleus.Data {
	using System;
	using System.Data;
	using System.Collections.Generic;
	using LORDELIX.Database;

	/// <summary>
	/// Dieser Klasse enthält die Daten einer Version.
	/// </summary>
	public class Version{
		#region description rows
		/// <summary>
		/// Version descriptions keyed by language id, so there is at most one description per
		/// language.
		/// </summary>
		public class VersionDescriptions : Dictionary<int, VersionDescription> { }
		public class VersionDescription{
			private int _languageId;
			private string _shortText;
			private string _descr;
			public VersionDescription(int languageId, string shortText, string description) {
				_languageId = languageId;
				_shortText = shortText;
				_descr = description;
			}
			public int LanguageId { get { return _languageId; } }
			public string ShortText { get { return _shortText; } }
			public string Description { get { return _descr; } }
		}
		#endregion
		private int _guid;
		private int _hv;
		private int _nv;
		private int _rv;
		private int _strang;
		/// <summary>
		/// 1700-01-01 stands for "no date". It stays in place when the row has NULL or the
		/// constructor gets no date.
		/// </summary>
		private DateTime _date_gen = new DateTime(1700,1,1);
		private DateTime _date_free = new DateTime(1700, 1, 1);
		private VersionDescriptions _versionDescription = new VersionDescriptions();
		/// <summary>
		/// Constructor für eine Version
		/// </summary>
		public Version() {}
		/// <summary>
		/// Constructor für eine Version
		/// </summary>
		/// <param name="guid">GUID der Version</param>
		/// <param name="hv">Hauptversion</param>
		/// <param name="nv">Nebenversion</param>
		/// <param name="rv">Revisionsnummer</param>
		/// <param name="date_gen">Datum der Generierung</param>
		public Version(int guid, int hv, int nv, int rv, int languageId, string shortText, string description, DateTime date_gen) {
			_guid = guid;
			_hv = hv;
			_nv = nv;
			_rv = rv;
			_date_gen = date_gen;
			// Dictionary.Add throws on a duplicate key. The exception is swallowed, so the
			// description may be missing without an error.
			try {
				_versionDescription.Add(languageId, new VersionDescription(languageId, shortText, description));
			} catch {
			}
		}
		/// <summary>
		/// Constructor für eine Version.
		/// </summary>
		/// <param name="guid">GUID der Vesion</param>
		/// <param name="hv">Hauptversion</param>
		/// <param name="nv">Nebenversion</param>
		/// <param name="rv">Revisionsnummer</param>
		/// <param name="date_gen">Datum der Generierung</param>
		/// <param name="date_free">Datum der Freigabe</param>
		public Version(int guid, int hv, int nv, int rv, int languageId, string shortText, string description, DateTime date_gen,  DateTime date_free) {
			_guid = guid;
			_hv = hv;
			_nv = nv;
			_rv = rv;
			_date_gen = date_gen;
			_date_free = date_free;
			try {
				_versionDescription.Add(languageId, new VersionDescription(languageId, shortText, description));
			} catch {
			}
		}
		/// <summary>
		/// Constructor für eine Version.
		/// </summary>
		/// <param name="row">Der DataRow mit Versionsdaten.</param>
		public Version(DataRow row) {
            cDatabase db = new cDatabase(); //Wird benötigt, damit das GlobaleArray gefüllt wird

			_guid = Convert.ToInt32(row["guid"]);			
			_hv = Convert.ToInt32(row["hv"]);
			_nv = Convert.ToInt32(row["nv"]);
			_rv = Convert.ToInt32(row["rv"]);
			if (row["date_gen"] != System.DBNull.Value) {
				// The stored value is converted to local time. Values from the other constructors
				// are taken as they are.
				_date_gen = Convert.ToDateTime(row["date_gen"]).ToLocalTime();
			}
			if (row["date_free"] != System.DBNull.Value) {
				_date_free = Convert.ToDateTime(row["date_free"]).ToLocalTime();
			}
			// Only the row constructor sets the version line. With the other constructors it stays
			// 0.
			_strang = Convert.ToInt32(row["versionsstrang"]);
		}	
		/// <summary>
		/// GUID der Version
		/// </summary>
		public int _Guid { get { return _guid; } }
		/// <summary>
		/// Hauptversion der Komponente
		/// </summary>
		public int _Hauptversion { get { return _hv; } }
		/// <summary>
		/// Nebenversion der Komponente
		/// </summary>
		public int _Nebenversion { get { return _nv; } }
		/// <summary>
		/// Revisionsnummer der Komponente
		/// </summary>
		public int _Revision { get { return _rv; } }
		/// <summary>
		/// Zu welchem Versionsstrang gehört die Version.
		/// </summary>
		public int _Versionsstrang { get { return _strang; } }
		/// <summary>
		/// Datum der Generierung der Version.
		/// </summary>
		public DateTime _Generierungsdatum { get { return _date_gen; } }
		/// <summary>
		/// Datum der Freigabe der Version.
		/// </summary>
		public DateTime _Freigabedatum { get { return _date_free; } }
		/// <summary>
		/// Gibt die Bechreibungen zur Version wieder.
		/// </summary>
		public VersionDescriptions _Descriptions { get { return _versionDescription; } }
		/// <summary>
		/// Reproduziert die Version.
		/// </summary>
		/// <returns>Die Kopie der Version.</returns>
		public Version Clone() {
			// Shallow copy. The clone shares the description dictionary with the original.
			return (Version)MemberwiseClone();
		}
		/// <summary>
		/// Erzeugt den Versionsstring X.XX.XX
		/// </summary>
		/// <returns>Der Versionsstring</returns>
		public string GetVersionString() {
			// No zero padding. Example: 2, 5 and 13 give "2.5.13", and 1, 0 and 3 give "1.0.3".
			return _hv.ToString() + "." + _nv.ToString() + "." + _rv.ToString();
		}
	}
}
