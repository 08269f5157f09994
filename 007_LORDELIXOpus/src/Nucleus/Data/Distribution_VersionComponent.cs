/*
 * Links a component to a distribution version, adding a name, an inherit value, a compid string
 * and upload user and date. It is filled from explicit values or a DataRow, and only _Name can
 * change afterwards. Clone is shallow.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// Klasse beschreibt eine Komponente Distributionsstranges.
	/// [MODUL: 6425] 
	/// </summary>
	public class Distribution_VersionComponent
	{
		private int _dversion;
		private int _component;
		private string _name;
		private int _inherit;
		private string _compid;
		private string _upUser;
		private DateTime _upDate = new DateTime();

		public Distribution_VersionComponent()
		{
		}

		/// <summary>
		/// Leaves the name null and inherit 0; the name can be set later through _Name, but inherit
		/// cannot.
		/// </summary>
		public Distribution_VersionComponent(int version, int component, string compGuid, string uploadUser, DateTime uploadDate)
		{
			_dversion = version;
			_component = component;
			_compid = compGuid;
			_upUser = uploadUser;
			_upDate = uploadDate;
		}

		public Distribution_VersionComponent(DataRow row)
		{
			// dversion, component and inherit are converted without a DBNull guard and must hold
			// values. A DBNull name becomes an empty string.
			_dversion = Convert.ToInt32(row["dversion"]);
			_component = Convert.ToInt32(row["component"]);
			_name = row["name"].ToString();
			_inherit = Convert.ToInt32(row["inherit"]);
			if (row["compid"] != System.DBNull.Value)
			{
				_compid = row["compid"].ToString();
			}
			if (row["up_userName"] != System.DBNull.Value)
			{
				_upUser = row["up_userName"].ToString();
			}
			if (row["up_date"] != System.DBNull.Value)
			{
				// Dates of UTC or unspecified kind are shifted to local time, and a DBNull up_date
				// keeps DateTime's default.
				_upDate = Convert.ToDateTime(row["up_date"]).ToLocalTime();
			}
		}
		
		public int _Distributionsversion { get { return _dversion; } }
		public int _Component { get { return _component; } }
		public string _Name { get { return _name; } set{ _name = value; } }
		public int _Inherit { get { return _inherit; } }
		public string _ComponentID { get { return _compid; } }
		public string _UploadUser { get { return _upUser; } }
		public DateTime _UploadDate { get { return _upDate; } }


		public Distribution_VersionComponent Clone()
		{
			return (Distribution_VersionComponent)this.MemberwiseClone(); 
		}
	}
}
