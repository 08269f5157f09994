namespace LORDELIX.Opus.Nucleus.Data {
using System;

	/// <summary>
	/// Definiert ein Objekt für eine Sprache. (Können bei den Bauteilen hinzugefügt werden.
	/// </summary>
	public sealed class Language {
		private int guid;
		private string name;
		private string kuerzel;

		public Language() { }
		public Language(int guid, string name, string kuerzel){
			this.guid = guid;
			this.name = name;
			this.kuerzel = kuerzel;
		}
		public int _GUID{
			get { return guid; }
		}
		public string _Name{
			get { return name; }
		}
		public string _Short {
			get { return kuerzel; }
		}
		/// <summary>
		/// Array order is id, name, short code. Anyone reading the array depends on these
		/// positions.
		/// </summary>
		public string[] ToStringArray(){
			return new String[] {
									guid.ToString(), 
									name,
									kuerzel};
		}
	}
}
