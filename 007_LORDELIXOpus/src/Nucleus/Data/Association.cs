/*
 * Holds one association record (id, name, description, a virtual flag and a manufacturer id).
 * Three SetFields overloads fill the same five fields: one from database rows, one from a
 * positional server response string and one from a RequestParams list. GetFields writes the fields
 * back out as a five-slot string array. The positional orders line up: response parameters 1 to 5,
 * RequestParams indices 2 to 6 and GetFields slots 0 to 4 all carry id, name, description, virtual
 * and manufacturer, in that order. A manufacturer of 0 is what each reader stores for a missing
 * value, and GetFields turns it back into a null slot.
 */
using System;
using System.Data;

using static LORDELIX.Opus.Nucleus.Coding;


namespace LORDELIX.Opus.Nucleus.Data
{

	/// <summary>
	/// [MODUL: 6612] 
	/// </summary>
	public class Association
	{
		private int _guid;
		private string _name;
		private string _descr;
		private bool _virtual;
		private int _manufacturer;


		public Association()
		{
			_guid = 0;
			_name = null;
			_descr = null;
			_virtual = false;
			_manufacturer = 0;
		}

		public Association(int guid, string name, string descr, bool virtuell, int manufacturer)
		{
			_guid = guid;
			_name = name;
			_descr = descr;
			_virtual = virtuell;
			_manufacturer = manufacturer;
		}

		public int		_GUID { get { return _guid; } }
		public string	_Name { get { return _name; } }
		public string	_Description { get { return _descr; } }
		public bool		_Virtual { get { return _virtual; } }
		public int		_Manufacturer { get { return _manufacturer; } }

		
		/// <summary>
		/// Setztgrupfields anhand eines DataSets.
		/// </summary>
		public void SetFields(DataSet ds)
		{
			// Each row overwrites all five fields, so with several rows the last one wins, and an
			// empty table leaves the object unchanged.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				SetFields(dr);
			}
		}

		public void SetFields(DataRow dr)
		{
			// guid has no DBNull guard and must be numeric, while the other columns fall back to
			// null, false or 0.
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
			// Any positive number counts as virtual: 1 or 5 gives true, and 0 or -1 gives false.
			if (dr["virtual"] != System.DBNull.Value)
			{
				if (Convert.ToInt32(dr["virtual"]) > 0)
				{
					_virtual = true;
				}
				else
				{
					_virtual = false;
				}
			}
			else
			{
				_virtual = false;
			}
			if (dr["manufacturer"] != System.DBNull.Value)
			{
				_manufacturer = Convert.ToInt32(dr["manufacturer"]);
			}
			else
			{
				_manufacturer = 0;
			}
		}


		public void SetFields(string serverResponse)
		{
			_guid = Convert.ToInt32(Coding.Response.Get_Parameter(serverResponse, 1));
			_name = Coding.Response.Get_Parameter(serverResponse, 2);
			_descr = Coding.Response.Get_Parameter(serverResponse, 3);

			// The length check is needed because Convert.ToInt32 throws a FormatException on an
			// empty string, so an empty manufacturer becomes 0 instead.
			if (Coding.Response.Get_Parameter(serverResponse, 5).Length > 0)
			{
				_manufacturer = Convert.ToInt32(Coding.Response.Get_Parameter(serverResponse, 5));
			}
			else
			{
				_manufacturer = 0;
			}
			
			// Parameter 4 has no emptiness check, so it must hold numeric text.
			if (Convert.ToInt32(Coding.Response.Get_Parameter(serverResponse, 4)) > 0)
			{
				_virtual = true;
			}
			else
			{
				_virtual = false;
			}
		}

		public void SetFields(RequestParams parameter)
		{
			// Indices start at 2 here, one higher than in the response string and two higher than
			// in GetFields, with the same field order.
			_guid = Convert.ToInt32(parameter[2]);
			_name = parameter[3];
			_descr = parameter[4];
			
			if (Convert.ToInt32(parameter[5]) > 0)
			{
				_virtual = true;
			}
			else
			{
				_virtual = false;
			}

			if (parameter[6].Length > 0)
			{
				_manufacturer = Convert.ToInt32(parameter[6]);
			}
			else
			{
				_manufacturer = 0;
			}
		}

		/// <summary>
		/// Liefert die Request-Parameter als primitives Stringarray zurück
		/// </summary>
		public string[] GetFields()
		{
			// Slot 4 is only filled for a nonzero manufacturer. For id 7, name "A", description
			// "B", virtual true and manufacturer 0, the result is {"7","A","B","1",null}.
			string[] tmp = new string[5];

			tmp[0] = _guid.ToString();
			tmp[1] = _name;
			tmp[2] = _descr;
			if (_virtual == true)
			{
				tmp[3] = "1";
			}
			else
			{
				tmp[3] = "0";
			}
			if (_manufacturer != 0)
			{
				tmp[4] = _manufacturer.ToString();
			}

			return tmp;
		}
	}
}
