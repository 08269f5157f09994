/*
 * Holds a row linking a distribution version to a vstrang, with an optional version id and a
 * logiccomp id string. Constructors take three or four ints or read a DataRow. Clone is shallow.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// Klasse beschreibt eine Komponente einer Distributionsversion.
	/// [MODUL: 6424] 
	/// </summary>
	public class Distribution_Versionstrang
	{
		private int _guid;
		private int _dversion;
		private int _vstrang;
		private int _version;
		private string _logiccompId;

		public Distribution_Versionstrang()
		{
		}

		/// <summary>
		/// Leaves _version at 0 and _LogicComponentGUID null.
		/// </summary>
		public Distribution_Versionstrang(int guid, int dversion, int vstrang)
		{
			_guid = guid;
			_dversion = dversion;
			_vstrang = vstrang;
		}

		public Distribution_Versionstrang(int guid, int dversion, int vstrang, int version)
		{
			_guid = guid;
			_dversion = dversion;
			_vstrang = vstrang;
			_version = version;
		}

		public Distribution_Versionstrang(DataRow row)
		{
			// guid, dversion and vstrang must be numeric. version and logiccomp are optional and
			// keep 0 and null on DBNull.
			_guid = Convert.ToInt32(row["guid"]);
			_dversion = Convert.ToInt32(row["dversion"]);
			_vstrang = Convert.ToInt32(row["vstrang"]);
			if (row["version"] != System.DBNull.Value)
			{
				_version = Convert.ToInt32(row["version"]);
			}
			if (row["logiccomp"] != System.DBNull.Value)
			{
				_logiccompId = row["logiccomp"].ToString();
			}
		}

		public int _Guid { get { return _guid; } }
		public int _Distributionsversion { get { return _dversion; } }
		public int _Versionsstrang { get { return _vstrang; } }
		public int _Version { get { return _version; } }
		public string _LogicComponentGUID { get { return _logiccompId; } }


		public Distribution_Versionstrang Clone()
		{
			return (Distribution_Versionstrang)this.MemberwiseClone(); 
		}
	}
}
