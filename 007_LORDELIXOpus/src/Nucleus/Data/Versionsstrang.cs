/*
 * Holds a version line's guid, name, manufacturer and global flag, filled from values or a DataRow
 * and exposed read-only.
 */
namespace LORDELIX.Opus.Nucleus.Data {
	using System;
	using System.Data;

	/// <summary>
	/// Versionsstrang-Klasse
	/// </summary>
	public class Versionsstrang{
		private int _guid;
		private string _name;
		private int _manufacturer;
		private bool _global;
		public Versionsstrang() {}
		public Versionsstrang(int guid, string name, int manufacturer, int global) {
			_guid = guid;
			_name = name;
			_manufacturer = manufacturer;
			// Any nonzero value counts as global, so 2 and -1 both give true; only 0 gives false.
			_global = (global != 0) ? true : false;
		}
		public Versionsstrang(DataRow row) {
			_guid = Convert.ToInt32(row["guid"]);			
			// No DBNull checks here: a DBNull name becomes an empty string, while a DBNull in any
			// int column throws.
			_name = row["name"].ToString();
			_manufacturer = Convert.ToInt32(row["manufacturer"]);
			_global = (Convert.ToInt32(row["global"]) != 0) ? true : false;
		}
		public int _Guid{ get { return _guid; } }
		public string _Name { get { return _name; } }
		public int _Manufacturer { get { return _manufacturer; } }
		public bool _Global { get { return _global; } }
		public Versionsstrang Clone() {
			return (Versionsstrang)this.MemberwiseClone();
		}
	}
}
