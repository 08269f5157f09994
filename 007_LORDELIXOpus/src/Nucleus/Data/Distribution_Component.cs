/*
 * Holds one component entry of a distribution: component id, name, compid string, upload user and
 * upload date. It is filled from explicit values or a DataRow, and only the name can be changed
 * afterwards. Clone is shallow.
 */
using System;
using System.Data;


namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// [MODUL: 6422] 
	/// </summary>
	public sealed class Distribution_Component
	{
		private int _component;
		private string _name;
		private string _compid;
		private string _upUser;
		private DateTime _upDate = new DateTime();

	
		public Distribution_Component(int component, string name, string compGuid, string userName, DateTime date)
		{
			_name = name;
			_component = component;
			_compid = compGuid;
			_upUser = userName;
			_upDate = date;
		}


		public Distribution_Component(DataRow row)
		{
			// component must be numeric and a DBNull name becomes an empty string. compid,
			// up_userName and up_date stay null or DateTime's default when DBNull.
			_component = Convert.ToInt32(row["component"]);
			_name = row["name"].ToString();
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
				// Dates of UTC or unspecified kind are shifted to local time.
				_upDate = Convert.ToDateTime(row["up_date"]).ToLocalTime();
			}
		}

		public int _Component { get { return _component; } }
		public string _Name { get { return _name; } set{ _name = value; } }
		public string _ComponentID { get { return _compid; } }
		public string _UploadUser { get { return _upUser; } }
		public DateTime _UploadDate { get { return _upDate; } }


		public Distribution_Component Clone()
		{
			return (Distribution_Component)this.MemberwiseClone();
		}
	}
}
