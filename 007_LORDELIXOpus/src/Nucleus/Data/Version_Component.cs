/*
 * Holds one row that links a version to a component, filled either from separate values or from a
 * DataRow and read through getters only; Clone gives an independent copy because every field is an
 * int or an immutable string.
 */
namespace LORDELIX.Opus.Nucleus.Data {
using System;
using System.Data;

	/// <summary>
	/// Version_Component object
	/// </summary>
	public class Version_Component{
		private int _version;
		private int _component;
			private string _name;
		private int _inherit;
		private int _state;
		private string _compId;
		public Version_Component(){}
		public Version_Component(int version, int component, string name, int inherit, int state, string compId) {
			_version = version;
			_component = component;
			_name = name;
			_inherit = inherit;
			_state = state;
			_compId = compId;
		}
		public Version_Component(DataRow row) {
			_version = Convert.ToInt32(row["version"]);			
			_component = Convert.ToInt32(row["component"]);
			// Only the name column may be DBNull, which leaves _name null; the other columns are
			// converted directly, so a DBNull in any of them throws.
			if (row["name"] != System.DBNull.Value) {
				_name = row["name"].ToString();
			}
			_inherit = Convert.ToInt32(row["inherit"]);
			_state = Convert.ToInt32(row["state"]);
			_compId = row["compid"].ToString();
		}	
		public int _Version { get { return _version; } }
		public int _Component { get { return _component; } }
		public string _Name { get { return _name; } }
		public int _Inherit { get { return _inherit; } }
		public int _State {
			get { return _state; }
		}
		public string _ComponentID {
			get { return _compId; }
		}
		public Guid _ComponentIDAsGuid {
			// Parses on every read, so a null or non-Guid _compId makes the Guid constructor
			// throw.
			get { return new Guid(_compId); }
		}
		public Version_Component Clone() {
			return (Version_Component)this.MemberwiseClone();
		}
	}
}
