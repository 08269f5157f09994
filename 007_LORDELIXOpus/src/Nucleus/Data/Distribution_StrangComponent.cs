/*
 * Links a component to a dstrang, with its name, compid string, upload user and upload date. It is
 * filled from explicit values or a DataRow, and only _Name is writable afterwards. Clone is
 * shallow.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// Klasse beschreibt eine Komponente eines Distributionsstranges.
	/// [MODUL: 6423] 
	/// </summary>
	public class Distribution_StrangComponent
	{
		private int _dstrang;
		private int _component;
		private string _name;
		private string _compid;
		private string _uploadUser;
		private DateTime _uploadDate = new DateTime();

		public Distribution_StrangComponent()
		{
		}

		/// <summary>
		/// Sets no name, so _Name stays null until assigned through the property.
		/// </summary>
		public Distribution_StrangComponent(int strang, int component, string compGuid, string uploadUser, DateTime uploadDate)
		{
			_dstrang = strang;
			_component = component;
			_compid = compGuid;
			_uploadUser = uploadUser;
			_uploadDate = uploadDate;
		}

		public Distribution_StrangComponent(DataRow row)
		{
			// dstrang and component must be numeric and a DBNull name becomes an empty string.
			// compid, up_userName and up_date keep null or DateTime's default on DBNull.
			_dstrang = Convert.ToInt32(row["dstrang"]);
			_component = Convert.ToInt32(row["component"]);
			_name = row["name"].ToString();
			if (row["compid"] != System.DBNull.Value)
			{
				_compid = row["compid"].ToString();
			}
			if (row["up_userName"] != System.DBNull.Value)
			{
				_uploadUser = row["up_userName"].ToString();
			}
			if (row["up_date"] != System.DBNull.Value)
			{
				// Dates of UTC or unspecified kind are taken as UTC and shifted to local time.
				_uploadDate = Convert.ToDateTime(row["up_date"]).ToLocalTime();
			}
		}

		public int _Distributionsstrang { get { return _dstrang; } }
		public int _Component { get { return _component; } }
		public string _Name { get { return _name; } set{ _name = value; } }
		public string _ComponentID { get { return _compid; } }
		public string _UploadUser { get { return _uploadUser; } }
		public DateTime _UploadDate { get { return _uploadDate; } }


		public Distribution_StrangComponent Clone()
		{
			return (Distribution_StrangComponent)this.MemberwiseClone(); 
		}
	}
}
