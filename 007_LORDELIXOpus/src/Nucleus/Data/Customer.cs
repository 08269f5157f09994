/*
 * Builds a read-only customer record from one DataRow: customer number, iln, address and contact
 * ids, billing data, licence period, delivery type and the fpclient settings. Optional columns are
 * only read when not DBNull, so a missing value leaves the field at 0, null or DateTime's default,
 * while required columns throw on DBNull. Clone returns a shallow copy.
 */
using System;
using System.Data;


namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// Liefert die Definitionen zu einem Kunden (kundenlisten).
	/// [MODUL: 6621]
	/// </summary>
	public sealed class Customer
	{
		private int _kdnr_dh;
		private string _iln;
		private int _adress;
		private int _install;
		private int _user;
		private int _admin;
		private int _bill;
		private int _cdBill;
		private DateTime _licStart = new DateTime();
		private DateTime _licEnd   = new DateTime();
		private DateTime _billDate = new DateTime();
		private LORDELIX.Opus.Nucleus.Core.CustomerDeliveryType _type;
		private bool _isbilldate;
		private bool _fpclient;
		private int _fpcount;

	
		public Customer(DataRow row)
		{
			// kdnr_dh, adress, lic_start, lic_end, type, isbilldate, fpclient and fpcount are
			// converted without a DBNull check, so each must hold a value or the constructor
			// throws.
			_kdnr_dh = Convert.ToInt32(row["kdnr_dh"]);
			if (row["iln"] != System.DBNull.Value)
			{
				_iln = row["iln"].ToString();
			}
			_adress = Convert.ToInt32(row["adress"]);
			if (row["k_installation"] != System.DBNull.Value)
			{
				_install = Convert.ToInt32(row["k_installation"]);
			}
			if (row["k_anwendung"] != System.DBNull.Value)
			{
				_user = Convert.ToInt32(row["k_anwendung"]);
			}
			if (row["k_admin"] != System.DBNull.Value)
			{
				_admin = Convert.ToInt32(row["k_admin"]);
			}
			if (row["k_rechnung"] != System.DBNull.Value)
			{
				_bill = Convert.ToInt32(row["k_rechnung"]);
			}
			if (row["d_rechnung"] != System.DBNull.Value)
			{
				_cdBill = Convert.ToInt32(row["d_rechnung"]);
			}
			// Dates of UTC or unspecified kind are taken as UTC and shifted to local time.
			_licStart = Convert.ToDateTime(row["lic_start"]).ToLocalTime();
			_licEnd   = Convert.ToDateTime(row["lic_end"]).ToLocalTime();
			_type = LORDELIX.Opus.Nucleus.Core.GetCustomerDeliveryType(Convert.ToInt32(row["type"]));
			// A DBNull billdate leaves DateTime's default, regardless of the isbilldate flag.
			if (row["billdate"] != System.DBNull.Value)
			{
				_billDate = Convert.ToDateTime(row["billdate"]).ToLocalTime();
			}
			// Only the value 1 means true; 0, 2 or -1 all give false.
			_isbilldate = (Convert.ToInt32(row["isbilldate"]) == 1) ? true : false;
			_fpclient   = (Convert.ToInt32(row["fpclient"]) == 1) ? true : false;
			_fpcount    = Convert.ToInt32(row["fpcount"]);
		}

		public int _Kdnr_DH { get { return _kdnr_dh; } }
        public string _ILN { get { return _iln; } }
        public int _Hausadresse { get { return _adress; } }
        public int _Installatinskontakt { get { return _install; } }
        public int _Hauptanwender { get { return _user; } }
        public int _Administrator { get { return _admin; } }
        public int _Rechnungskontakt { get { return _bill; } }
        public int _Rechnungshändler { get { return _cdBill; } }
        public LORDELIX.Opus.Nucleus.Core.CustomerDeliveryType _Typ { get { return _type; } }
        public bool _RechnungAbDatum { get { return _isbilldate; } }
		public DateTime _Rechnungsdatum { get { return _billDate; } }
        public DateTime _Lizenzbeginn { get { return _licStart; } }
        public DateTime _Lizenzende { get { return _licEnd; } }
        public bool _Weltanixkunde { get { return _fpclient; } }
        public int _AnzahlVersionen { get { return _fpcount; } }
	

		public Customer Clone()
		{
			return (Customer)this.MemberwiseClone();
		}
	}
}
