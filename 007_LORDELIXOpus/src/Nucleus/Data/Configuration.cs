/*
 * Holds a configuration record (id, name, description, manufacturer, country and generation date),
 * filled from a DataRow or from a RequestParams list through SetFields. The row path never reads a
 * country, so _country stays as it was, which is 0 on a new object; only the request path sets it.
 * Clone returns a shallow copy.
 */
using System;
using System.Data;

using static LORDELIX.Opus.Nucleus.Coding;


namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// [MODUL: 6624] OPUS CFG
	/// </summary>
	public class Configuration
	{
		private int _guid;
		private string _name;
		private string _descr;
		private int _manufacturer;
		private int _country;
		private DateTime _date_gen = new DateTime();


		public Configuration()
		{
			_guid = 0;
			_name = null;
			_descr = null;
			_manufacturer = 0;
			_country = 0;
		}

		public Configuration(DataRow row)
		{
			SetFields(row);
		}
 
		public int		_GUID { get { return _guid; }}
		public string	_Name { get { return _name; }}
		public string	_Beschreibung { get { return _descr; }}
		public int			_Hersteller { get { return _manufacturer; }}
		public int			_Land { get { return _country; }}
		public DateTime	_DateGenerated { get { return _date_gen; } }


		public void SetFields(DataRow dr)
		{
			// guid must be numeric; name, descr and manufacturer fall back to null, null and 0 on
			// DBNull.
			_guid = Convert.ToInt32(dr["guid"]);

			if (dr["name"] != System.DBNull.Value)
			{
				_name = dr["name"].ToString();
			}
			else
			{
				_name = null;
			}
			if (dr["descr"] != System.DBNull.Value)
			{
				_descr = dr["descr"].ToString();
			}
			else
			{
				_descr = null;
			}
			if (dr["manufacturer"] != System.DBNull.Value)
			{
				_manufacturer = Convert.ToInt32(dr["manufacturer"]);
			}
			else
			{
				_manufacturer = 0;
			}
			try
			{
				// A failed date conversion is swallowed and keeps the previous date. UTC or
				// unspecified values are shifted to local time.
				if (dr["date_gen"] != System.DBNull.Value)
				{
					_date_gen = Convert.ToDateTime(dr["date_gen"]).ToLocalTime();
				}
			}
			catch
			{
			}
		}

		public void SetFields(RequestParams parameter)
		{
			// Expected layout: index 2 id, 3 name, 4 description, 5 manufacturer, 6 country, 7
			// generation date.
			_guid = Convert.ToInt32(parameter[2]);
			_name = parameter[3];
			_descr = parameter[4];

			if (parameter[5].Length > 0)
			{
				_manufacturer = Convert.ToInt32(parameter[5]);
			}
			else
			{
				_manufacturer = 0;
			}
			try
			{
				// A non-numeric country falls back to 0 instead of throwing, unlike a non-empty
				// manufacturer, which must convert.
				if (parameter[6].Length > 0)
				{
					_country = Convert.ToInt32(parameter[6]);
				}
				else
				{
					_country = 0;
				}
			}
			catch
			{
				_country = 0;
			}
			try
			{
				// A missing or unparsable date keeps the previous value.
				_date_gen = Convert.ToDateTime(parameter[7]).ToLocalTime();
			}
			catch
			{
			}			
		}


		public Configuration Clone()
		{
			return (Configuration)this.MemberwiseClone();
		}
	}
}
