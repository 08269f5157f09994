/*
 * Holds one country's id, kurzzeichen, name, brief_vorzeichen and tel_vorwahl, plus the ids of its
 * currency and language. Values are set only through the constructor, and every property is
 * read-only.
 */
namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// [MODUL: 6622] OPUS LAND
	/// </summary>
	public sealed class Country
	{
		private int				guid;
		private string			kurzzeichen;
		private string			land;
		private string			brief_vorzeichen;
		private string			tel_vorwahl;
		private int				currency;
		private int				language;


		public Country()
		{
		}

		public Country(int guid, string kurzzeichen, string land, string brief_vorzeichen, string tel_vorwahl, int currency, int language)
		{
			this.guid = guid;
			this.kurzzeichen = kurzzeichen;
			this.land = land;
			// Fields are assigned in a different order than the parameters, but each goes to its
			// matching field.
			this.language = language;
			this.currency = currency;
			this.tel_vorwahl = tel_vorwahl;
			this.brief_vorzeichen = brief_vorzeichen;
		}

		public int _GUID { get { return guid; }}
		public string _ShortSign { get { return kurzzeichen; }}
		public string _Name { get { return land; }}
		public string _MailPraefix { get { return brief_vorzeichen; }}
		public string _Telefon { get { return tel_vorwahl; }}
		public int _Currency { get { return currency; }}
		public int _Language { get { return language; }}
	}
}
