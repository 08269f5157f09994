/*
 * Holds one currency's id, ISO code, waehrung and zeichen, set through the constructor and exposed
 * read-only. The parameterless constructor leaves id 0 and all strings null.
 */
namespace LORDELIX.Opus.Nucleus.Data
{
	/// <summary>
	/// [MODUL: 6623] OPUS WÄHRUNG
	/// </summary>
	public sealed class Currency
	{
		private int			guid;
		private string		iso_code;
		private string		waehrung;
		private string		zeichen;


		public Currency()
		{
		}

		public Currency(int guid, string iso_code, string waehrung, string zeichen)
		{
			this.guid = guid;
			this.iso_code = iso_code;
			this.waehrung = waehrung;
			this.zeichen = zeichen;
		}

		public int _GUID { get { return guid; }}
		public string _IsoCode { get { return iso_code; }}
		public string _Currency { get { return waehrung; }}
		public string _Sign { get { return zeichen; }}
	}
}
