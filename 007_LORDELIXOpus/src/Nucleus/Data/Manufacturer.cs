namespace LORDELIX.Opus.Nucleus.Data {
using System;
using System.Data;

	/// <summary>
	/// Zusammenfassung für Hersteller.
	/// </summary>
	public sealed class Manufacturer {
		/// <summary>
		/// Manufacturer data. The key and the name come from the database row as text.
		/// </summary>
		private int _guid;
			private string _name;
			/// <summary>
			/// Der Key des Herstellers
			/// </summary>
			public string _key;
		private int _k_rechnung;

		public Manufacturer(){
		}
		/// <summary>
		/// Constructor für einen neuen Hersteller.
		/// </summary>
		/// <param name="guid">Die GUID des Herstellers.</param>
		/// <param name="key">Der Schluesselname des Herstellers.</param>
		/// <param name="name">Der Herstellername.</param>
		/// <param name="k_rechnung">Rechnungskontakt</param>
		public Manufacturer(int guid, string key, string name, int k_rechnung) {
			_guid = guid;
			_key = key;
			_name = name;
			_k_rechnung = k_rechnung;
		}
		/// <summary>
		/// Constructor für einen neuen Hersteller.
		/// </summary>
		/// <param name="row">DataRow des Datensatzes</param>
		public Manufacturer(DataRow row) {
			_guid = Convert.ToInt32(row["guid"]);			
			_key = row["key_intern"].ToString();
			_name = row["name"].ToString();

			// Without a billing contact in the row, the field keeps its default of 0. So 0 means
			// "no billing contact" to callers.
			if (row["k_rechnung"] != System.DBNull.Value) {
				_k_rechnung = Convert.ToInt32(row["k_rechnung"]);
			}
		}
		/// <summary>
		/// Die GUID des Herstellers
		/// </summary>
		public int _Guid { get { return _guid; } }
		/// <summary>
		/// Der Name des Herstellers
		/// </summary>
		public string _Name { get { return _name; } }
		/// <summary>
		/// Der Schluesselname des Herstellers.
		/// </summary>
		public string _Schluesselwort { get { return _key; } }
		/// <summary>
		/// Der Kontakt für Rechnungen.
		/// </summary>
		public int _Rechnungskontakt { get { return _k_rechnung; } }
		/// <summary>
		/// Klont den Hersteller
		/// </summary>
		/// <returns>Die Kopie des Herstellers.</returns>
		public Manufacturer Clone() {
			// Shallow copy. Every field is copied as it is, so the clone and the original share
			// the same string instances.
			return (Manufacturer)MemberwiseClone();
		}
	}
}
