/*
 * Holds one component record read from a DataRow, with its type resolved through
 * ComponentTypes.GetType. The generation date and svn flag are read leniently. Clone copies every
 * field by hand into a fresh instance.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// [MODUL: 6310] 
	/// </summary>
	public class Component
	{
		private int _guid;
		private string _name;
		private string _directory;
		private bool _svn;
		private LORDELIX.Opus.Nucleus.Core.ComponentTypes.Type _type = LORDELIX.Opus.Nucleus.Core.ComponentTypes.Type.Standard;
		private DateTime _date_gen = new DateTime();


		public Component()
		{
		}

		public Component(DataRow row)
		{
			_guid = Convert.ToInt32(row["guid"]);
			_name = row["name"].ToString();
			_directory = row["directory"].ToString();
			_type = LORDELIX.Opus.Nucleus.Core.ComponentTypes.GetType(Convert.ToInt32(row["type"]));
			// A missing, DBNull or unconvertible date_gen is swallowed and leaves DateTime's
			// default. A date of unspecified or UTC kind is taken as UTC and shifted to local
			// time.
			try
			{
				_date_gen = Convert.ToDateTime(row["date_gen"]).ToLocalTime();
			}
			catch
			{
			}
			try
			{
				// Only the value 1 sets the flag; a missing, DBNull or other value leaves it
				// false.
				_svn = (Convert.ToInt32(row["svn"]) == 1) ? true : false;
			}
			catch
			{
				
			}
		}

		public int _Guid { get { return _guid; } }
		public LORDELIX.Opus.Nucleus.Core.ComponentTypes.Type _Type { get { return _type; } }
		public string _Name { get { return _name; } }
		public string _Directory { get { return _directory; } }
		public bool _SVN { get { return _svn; } }
		public DateTime _DateGenerated { get { return _date_gen; } }


		public Component Clone()
		{
			Component Copy = new Component();
			Copy._directory = this._directory;
			Copy._date_gen = this._date_gen;
			Copy._guid = this._guid;
			Copy._name = this._name;
			Copy._svn = this._svn;
			Copy._type = this._type;
			return Copy;
		}
	}
}
