using System;
using System.Data;
using static LORDELIX.Opus.Nucleus.Coding;

namespace LORDELIX.Opus.Nucleus.Data {
	/// <summary>
	/// Enthält die Daten einer Preisliste
	/// </summary>
	public class Prices {
		/// <summary>
		/// Price list. A manufacturer value of 0 means the list is not bound to a manufacturer.
		/// </summary>
		private int _guid;
		private string _name;
		private string _descr;
		private int _manufacturer;
		/// <summary>
		/// Constructor für die Preisliste
		/// </summary>
		public Prices() {
			_guid = 0;
			_name = null;
			_descr = null;
			_manufacturer = 0;
		}
		/// <summary>
		/// Constructor für eine Preisliste
		/// </summary>
		/// <param name="guid">GUID der Preisliste</param>
		/// <param name="name">Name der Preisliste</param>
		/// <param name="descr">Preislistenbeschreibung</param>
		/// <param name="manufacturer">Hersteller der Preisliste (wenn es keine offizielle ist .. dann 0)</param>
		public Prices(int guid, string name, string descr, int manufacturer) {
			_guid = guid;
			_name = name;
			_descr = descr;
			_manufacturer = manufacturer;
		}
		/// <summary>
		/// GUID der Preisliste
		/// </summary>
		public int _GUID {
			get { return _guid; }
		}
		/// <summary>
		/// Name der Preisliste
		/// </summary>
		public string _Name{
			get { return _name; }
		}
		/// <summary>
		/// Beschreibung der Preisliste
		/// </summary>
		public string _Description {
			get { return _descr; }
		}
		/// <summary>
		/// Hersteller dieser Preisliste. (wenn es keine offizielle Preisliste ist, dann 0)
		/// </summary>
		public int _Manufacturer {
			get { return _manufacturer; }
		}
		/// <summary>
		/// Setzt die Felder für eine Preisliste anhand eines Datasets
		/// </summary>
		/// <param name="ds">Das Dataset mit den Preisdaten</param>
		public void SetFields(DataSet ds) {
			// Every row overwrites all fields, so only the last row counts. An empty table leaves
			// the object unchanged.
			foreach (DataRow dr in ds.Tables[0].Rows) {
				SetFields(dr);
			}
		}
		/// <summary>
		/// Setze die Felder für eine Preisliste anhand einer Datarow.
		/// </summary>
		/// <param name="dr">Datarow mit den Preisdaten.</param>
		public void SetFields(DataRow dr) {
			// The name and description columns may be NULL and then become null. A NULL
			// manufacturer becomes 0. The guid column must be set, or the conversion throws.
			_guid = Convert.ToInt32(dr["guid"]);
			if (dr["name"] != System.DBNull.Value) {
				_name = dr["name"].ToString();
			}
			else {
				_name = null;
			}
			if (dr["descr"] != System.DBNull.Value) {
				_descr = dr["descr"].ToString();
			}
			else {
				_descr = null;
			}
			if (dr["manufacturer"] != System.DBNull.Value) {
				_manufacturer = Convert.ToInt32(dr["manufacturer"]);
			}
			else {
				_manufacturer = 0;
			}
		}
		/// <summary>
		/// Setze die Felder für eine Preisliste anhand der Serverantwort.
		/// </summary>
		/// <param name="serverResponse">Serverantwort</param>
		public void SetFields(string serverResponse) {
			// Reads response parameters 1, 2, 3 and 5; parameter 4 is not read. An empty parameter
			// 5 maps to manufacturer 0.
			_guid = Convert.ToInt32(Response.Get_Parameter(serverResponse, 1));
			_name = Response.Get_Parameter(serverResponse, 2);
			_descr = Response.Get_Parameter(serverResponse, 3);
			if (Response.Get_Parameter(serverResponse, 5).Length > 0) {
				_manufacturer = Convert.ToInt32(Response.Get_Parameter(serverResponse, 5));
			}
			else {
				_manufacturer = 0;
			}
		}
		/// <summary>
		/// Setze die Felder für eine Preisliste anhand der Chatparameter.
		/// </summary>
		/// <param name="parameter">Chatparameter</param>
		public void SetFields(RequestParams parameter) {
			// Chat parameters start at index 2: guid, name, description, manufacturer. Any slot
			// before index 2 is not read here.
			_guid = Convert.ToInt32(parameter[2]);
			_name = parameter[3];
			_descr = parameter[4];
			if (parameter[5].Length > 0) {
				_manufacturer = Convert.ToInt32(parameter[5]);
			}
			else {
				_manufacturer = 0;
			}
		}
		/// <summary>
		/// Erstelle ein String-Array für eine Preisliste.
		/// </summary>
		/// <returns>Ein Array, gefüllt mit der Preisliste.</returns>
		public string[] GetFields() {
			// Fixed layout of id, name, description, manufacturer. Slot 3 stays null when the
			// manufacturer is 0, so the 0 never goes out as text.
			String[] value = new string[4];
			value[0] = _guid.ToString();
			value[1] = _name;
			value[2] = _descr;
			if (_manufacturer != 0) {
				value[3] = _manufacturer.ToString();
			}
			return value;
		}
	}
}
