namespace LORDELIX.Opus.Nucleus.Data {
	/// <summary>
	/// Rechteeinheit.
	/// </summary>
	public class Rights {
		/// <summary>
		/// One right with its id, its right name and its description. The values are set only
		/// through the constructor.
		/// </summary>
		private int _guid;
		private string _recht;
		private string _descr;
		/// <summary>
		/// Erstellt ein leeres Rechteobjekt.
		/// </summary>
		public Rights() { }
		/// <summary>
		/// Erstellt ein Rechteobjekt.
		/// </summary>
		/// <param name="guid">Die GUID des Rechts.</param>
		/// <param name="recht">Das Recht.</param>
		/// <param name="descr">Die Beschreibung des Rechts.</param>
		public Rights(int guid, string recht, string descr) {
			_descr = descr;
			_guid = guid;
			_recht = recht;
		}
		/// <summary>
		/// Die GUID des Rechts.
		/// </summary>
		public int _Guid { get { return _guid; } }
		/// <summary>
		/// Das Recht.
		/// </summary>
		public string _Recht { get { return _recht; } }
		/// <summary>
		/// Die Beschreibung des Rechts.
		/// </summary>
		public string _Beschreibung { get { return _descr; } }
	}
}
