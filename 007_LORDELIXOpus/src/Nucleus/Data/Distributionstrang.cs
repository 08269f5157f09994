/*
 * Holds one dstrang's id, name and global flag, set from values or from a DataRow; Clone is
 * shallow.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// Beschreibt die Datenstruktur eine Distributionsstranges
	/// [MODUL: 6410] 
	/// </summary>
	public class Distributionstrang
	{
		private int _guid;
		private string _name;
		private bool _global;


		public Distributionstrang()
		{
		}

		public Distributionstrang(int guid, string name, int global)
		{
			_guid = guid;
			_name = name;
			// Any nonzero value counts as global: 1, 2 or -1 give true, and only 0 gives false.
			_global = (global == 0) ? false : true;
		}

		public Distributionstrang(DataRow row)
		{
			_guid = Convert.ToInt32(row["guid"]);
			_name = row["name"].ToString();
			// Same rule as the int constructor; a DBNull global throws, and a DBNull name becomes
			// an empty string.
			_global = (Convert.ToInt32(row["global"]) == 0) ? false : true;
		}

		public int _Guid { get { return _guid; } }
		public string _Name { get { return _name; } }
		public bool _Global { get { return _global; } }


		public Distributionstrang Clone()
		{
			return (Distributionstrang)this.MemberwiseClone(); 
		}
	}
}
