/*
 * Holds a component type's id, name and description, filled either from explicit values or from a
 * DataRow; Clone returns a shallow copy.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{

	/// <summary>
	/// [MODUL: 6319]
	/// </summary>
	public class ComponentType
	{
		private int			_guid;
		private string		_name;
		private string		_descr;


		public ComponentType()
		{
		}

		public ComponentType(int guid, string name, string descr)
		{
			_guid = guid;
			_name = name;
			_descr = descr;
		}

		public ComponentType(DataRow row)
		{
			_guid = Convert.ToInt32(row["guid"]);
			// ToString turns a DBNull name or descr into an empty string rather than null, while
			// guid must be numeric.
			_name = row["name"].ToString();
			_descr = row["descr"].ToString();
		}

		public int _Guid { get { return _guid; } }
		public string _Name { get { return _name; } }
		public string _Description { get { return _descr; } }


		/// <summary>
		/// Clone-Methode liefert eine Kopie des aktuellen Objektes
		/// </summary>
		public ComponentType Clone()
		{
			return (ComponentType)this.MemberwiseClone(); 
		}
	}
}
