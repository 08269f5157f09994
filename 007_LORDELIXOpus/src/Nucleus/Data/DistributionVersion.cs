/*
 * Holds one distribution version: its id, dstrang, and hv, nv and rv numbers; its generation,
 * planned-release and release dates; and a free-version result and compiled-with-VS value.
 * Constructor overloads set progressively more of the dates. The DataRow constructor reads some
 * columns strictly and others leniently. _GetVersionString joins the three numbers, and Clone is
 * shallow.
 */
using System;
using System.Data;

using LORDELIX.Database;


namespace LORDELIX.Opus.Nucleus.Data
{

	/// <summary>
	/// Beschreibt die Datenstruktur einer Distributionsversion
	/// [MODUL: 6430] 
	/// </summary>
	public class DistributionVersion
	{
		private int _guid;
		private int _hv;
		private int _nv;
		private int _rv;
		private int _dstrang;
		/// <summary>
		/// 1 January 1700 is the value any date keeps when a constructor does not set it or its
		/// column is DBNull.
		/// </summary>
		private DateTime _date_gen = new DateTime(1700, 01, 01);
		private DateTime _date_free = new DateTime(1700, 01, 01);
		private DateTime _date_planfree = new DateTime(1700, 01, 01);
		/// <summary>
		/// Stays 1 unless the vs column is present and numeric or the setter changes it.
		/// </summary>
		private int _compiledWithVS = 1;
		private int _freeVersionResult = 0;
		public DistributionVersion()
		{
		}

		public DistributionVersion(int guid, int distributionstrang, int hauptversion, int nebenversion,
			int revision, DateTime generierungsDatum)
		{
			_guid = guid;
			_hv = hauptversion;
			_nv = nebenversion;
			_rv = revision;
			_dstrang = distributionstrang;
			_date_gen = generierungsDatum;
		}

		public DistributionVersion(int guid, int distributionstrang, int hauptversion, int nebenversion,
			int revision, DateTime generierungsDatum, DateTime geplanteFreigabe)
		{
			_guid = guid;
			_hv = hauptversion;
			_nv = nebenversion;
			_rv = revision;
			_dstrang = distributionstrang;
			_date_gen = generierungsDatum;
			_date_planfree = geplanteFreigabe;
		}

		public DistributionVersion(int guid, int distributionstrang, int hauptversion, int nebenversion,
			int revision, DateTime generierungsDatum, DateTime geplanteFreigabe, DateTime freigabeDatum)
		{
			_guid = guid;
			_hv = hauptversion;
			_nv = nebenversion;
			_rv = revision;
			_dstrang = distributionstrang;
			_date_gen = generierungsDatum;
			_date_planfree = geplanteFreigabe;
			_date_free = freigabeDatum;
		}

		public DistributionVersion(DataRow row)
		{
			new cDatabase();

			try
			{
				// If both guid and dversion convert, dversion wins because it is read second; if
				// neither does, _guid stays 0.
				_guid = Convert.ToInt32(row["guid"]);
			}
			catch
			{
			}
			try
			{
				_guid = Convert.ToInt32(row["dversion"]);
			}
			catch
			{
			}
			// hv, nv, rv and dstrang have no DBNull guard, so each must be present and numeric.
			_hv = Convert.ToInt32(row["hv"]);
			_nv = Convert.ToInt32(row["nv"]);
			_rv = Convert.ToInt32(row["rv"]);

			if (row["date_gen"] != System.DBNull.Value)
			{
				_date_gen = Convert.ToDateTime(row["date_gen"]).ToLocalTime();
			}

			if (row["date_planfree"] != System.DBNull.Value)
			{
				_date_planfree = Convert.ToDateTime(row["date_planfree"]).ToLocalTime();
			}

			if (row["date_free"] != System.DBNull.Value)
			{
				_date_free = Convert.ToDateTime(row["date_free"]).ToLocalTime();
			}

			_dstrang = Convert.ToInt32(row["dstrang"]);

			// A missing or unconvertible freeVersionResult keeps 0.
			try
			{
				_freeVersionResult = Convert.ToInt32(row["freeVersionResult"]);
			}
			catch
			{
			}

			try
			{
				_compiledWithVS = Convert.ToInt32(row["vs"]);
			}
			catch
			{
			}
		}

		public int _Guid { get { return _guid; } }
		public int _Hauptversion { get { return _hv; } }
		public int _Nebenversion { get { return _nv; } }
		public int _Revision { get { return _rv; } }
		public int _Distributionsstrang { get { return _dstrang; } }
		public DateTime _Generierungsdatum { get { return _date_gen; } }
		public DateTime _GeplanteFreigabe { get { return _date_planfree; } }
		public DateTime _Freigabedatum { get { return _date_free; } }



		public DistributionVersion Clone()
		{
			return (DistributionVersion)this.MemberwiseClone(); 
		}

		public string _GetVersionString()
		{
			// For hv 2, nv 5 and rv 13 this gives "2.5.13", with no padding.
			return _hv.ToString() + "." + _nv.ToString() + "." + _rv.ToString();
		}

		public int _FreeVersionResult
		{
			get { return _freeVersionResult; }
			set { _freeVersionResult = value; }
		}

		public int _CompildedWithVisualStudio
		{
			get { return _compiledWithVS; }
			set { _compiledWithVS = value; }
		}


	}
}
