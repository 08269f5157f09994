/*
 * Holds a language's id, name and kuerzel, set through the constructor and exposed read-only.
 */
namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// [MODUL: 6640] 
	/// </summary>
	public sealed class Weltanix_Language
	{
		private int			guid;
		private string		name;
		private string		kuerzel;


		public Weltanix_Language()
		{
		}

		public Weltanix_Language(int guid, string name, string kuerzel)
		{
			this.guid = guid;
			this.name = name;
			this.kuerzel = kuerzel;
		}

		public int _GUID { get { return guid; }}
		public string _Name { get { return name; }}
		public string _Short { get { return kuerzel; }}



		public string[] ToStringArray()
		{
			// Order is id, name, kuerzel, for example {"3", name, kuerzel} for id 3.
			return new string[] {this.guid.ToString(), this.name, this.kuerzel};
		}
	}
}
