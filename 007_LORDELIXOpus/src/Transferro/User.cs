/*
 * Maps one database row onto a user record with contact, address, language, country and download
 * settings. The DataRow constructor reads each column in its own try block, so a missing or badly
 * typed column only resets that field to null, 0 or false while the rest still load; only guid is
 * read without a guard. The properties expose every field unchanged, some under names that differ
 * from their columns. ToString builds the text shown for a user from salutation, names and
 * company.
 */
using System;                                      
using System.Data;                                 

namespace LORDELIX.Opus.Transferro                      
{
    [Serializable()]
    public sealed class User : BaseClass
    {
        private int _guid;
        private string _firma;
        private string _firma_alter;
        private string _anrede;
        private string _vorname;
        private string _nachname;
        private string _titel;
        private string _position;
        private string _abteilung;
        private string _telefon;
        private string _telefon_prv;
        private string _telefon_mobil;
        private string _mail;
        private string _strasse_haus;
        private string _plz;
        private string _ort;
        private string _postfach;
        private string _notizen;
        /// <summary>
        /// Read from the language column; 0 when it is DBNull, missing or not convertible to int.
        /// </summary>
        private int _sprache;
        /// <summary>
        /// Read from the country column, with the same 0 fallback as _sprache.
        /// </summary>
        private int _land;
        /// <summary>
        /// Read from the newsletter column: 0 gives false and any other integer gives true.
        /// </summary>
        private bool _newletter;
        private string _onlinename;

        /// <summary>
        /// Numeric id from the manufacturer column; the matching name is read separately from
        /// manufacturerName.
        /// </summary>
        private int _manufacturer;
        /// <summary>
        /// Filled from the downloadWeltanixHomeVersion column, not from a column of its own name.
        /// </summary>
        private int _downloadPrivateWeltanixVersion;
        private string _manufacturerName;

        /// <summary>
        /// Both flags start false, and the DataRow constructor resets them again before reading, so
        /// a failed read leaves false.
        /// </summary>
        private bool _enableFurnview = false;
        private bool _disableDownload = false;

        /// <summary>
        /// Leaves every string null, every number 0 and both flags false, for callers that fill the
        /// properties themselves.
        /// </summary>
        public User() { }

        /// <summary>
        /// Each column below follows one pattern: DBNull gives null or 0, and the catch covers a
        /// column absent from the table (the DataRow indexer throws ArgumentException) or a value
        /// that won't convert.
        /// </summary>
        public User(DataRow row)
        {
            // Not wrapped in try, so a row without guid, with DBNull there or with a non-numeric
            // value throws, and no User is built.
            this._guid = Convert.ToInt32(row["guid"]);

            // Text columns keep the value's ToString form, so an empty string in the table stays
            // empty rather than becoming null.
            try
            {
                if (row["firma"] != DBNull.Value)
                {
                    this._firma = row["firma"].ToString();
                }
                else
                {
                    // Null rather than an empty string marks an absent value, which ToString
                    // relies on to skip parts.
                    this._firma = null;
                }
            }
            catch { this._firma = null; }

            try
            {
                if (row["firma_alter"] != DBNull.Value)
                {
                    this._firma_alter = row["firma_alter"].ToString();
                }
                else
                {
                    this._firma_alter = null;
                }
            }
            catch { this._firma_alter = null; }

            try
            {
                if (row["anrede"] != DBNull.Value)
                {
                    this._anrede = row["anrede"].ToString();
                }
                else
                {
                    this._anrede = null;
                }
            }
            catch { this._anrede = null; }

            try
            {
                if (row["vorname"] != DBNull.Value)
                {
                    this._vorname = row["vorname"].ToString();
                }
                else
                {
                    this._vorname = null;
                }
            }
            catch { this._vorname = null; }

            try
            {
                if (row["nachname"] != DBNull.Value)
                {
                    this._nachname = row["nachname"].ToString();
                }
                else
                {
                    this._nachname = null;
                }
            }
            catch { this._nachname = null; }

            try
            {
                if (row["titel"] != DBNull.Value)
                {
                    this._titel = row["titel"].ToString();
                }
                else
                {
                    this._titel = null;
                }
            }
            catch { this._titel = null; }

            try
            {
                if (row["position"] != DBNull.Value)
                {
                    this._position = row["position"].ToString();
                }
                else
                {
                    this._position = null;
                }
            }
            catch { this._position = null; }

            try
            {
                if (row["abteilung"] != DBNull.Value)
                {
                    this._abteilung = row["abteilung"].ToString();
                }
                else
                {
                    this._abteilung = null;
                }
            }
            catch { this._abteilung = null; }

            try
            {
                if (row["telefon"] != DBNull.Value)
                {
                    this._telefon = row["telefon"].ToString();
                }
                else
                {
                    this._telefon = null;
                }
            }
            catch { this._telefon = null; }

            try
            {
                if (row["telefon_prv"] != DBNull.Value)
                {
                    this._telefon_prv = row["telefon_prv"].ToString();
                }
                else
                {
                    this._telefon_prv = null;
                }
            }
            catch { this._telefon_prv = null; }

            try
            {
                if (row["telefon_mobil"] != DBNull.Value)
                {
                    this._telefon_mobil = row["telefon_mobil"].ToString();
                }
                else
                {
                    this._telefon_mobil = null;
                }
            }
            catch { this._telefon_mobil = null; }

            try
            {
                if (row["mail"] != DBNull.Value)
                {
                    this._mail = row["mail"].ToString();
                }
                else
                {
                    this._mail = null;
                }
            }
            catch { this._mail = null; }

            try
            {
                if (row["plz"] != DBNull.Value)
                {
                    this._plz = row["plz"].ToString();
                }
                else
                {
                    this._plz = null;
                }
            }
            catch { this._plz = null; }

            try
            {
                if (row["strasse_haus"] != DBNull.Value)
                {
                    this._strasse_haus = row["strasse_haus"].ToString();
                }
                else
                {
                    this._strasse_haus = null;
                }
            }
            catch { this._strasse_haus = null; }

            try
            {
                if (row["ort"] != DBNull.Value)
                {
                    this._ort = row["ort"].ToString();
                }
                else
                {
                    this._ort = null;
                }
            }
            catch { this._ort = null; }

            try
            {
                if (row["postfach"] != DBNull.Value)
                {
                    this._postfach = row["postfach"].ToString();
                }
                else
                {
                    this._postfach = null;
                }
            }
            catch { this._postfach = null; }

            try
            {
                if (row["notizen"] != DBNull.Value)
                {
                    this._notizen = row["notizen"].ToString();
                }
                else
                {
                    this._notizen = null;
                }
            }
            catch { this._notizen = null; }

            try
            {
                if (row["onlinename"] != DBNull.Value)
                {
                    this._onlinename = row["onlinename"].ToString();
                }
                else
                {
                    this._onlinename = null;
                }
            }
            catch { this._onlinename = null; }

            // Numeric columns go through Convert.ToInt32, so a string "3" gives 3, while "abc"
            // throws FormatException and the catch turns that into 0.
            try
            {
                if (row["language"] != DBNull.Value)
                {
                    this._sprache = Convert.ToInt32(row["language"]);
                }
                else
                {
                    // DBNull and a failed conversion both end as 0, so a stored 0 can't be told
                    // apart from a missing value.
                    this._sprache = 0;
                }
            }
            catch { this._sprache = 0; }

            try
            {
                if (row["country"] != DBNull.Value)
                {
                    this._land = Convert.ToInt32(row["country"]);
                }
                else
                {
                    this._land = 0;
                }
            }
            catch { this._land = 0; }

            // Only zero means no: a stored 1 or -1 both give true, and DBNull gives false.
            try
            {
                if (row["newsletter"] != DBNull.Value)
                {
                    if (Convert.ToInt32(row["newsletter"]) == 0)
                        this._newletter = false;
                    else
                        this._newletter = true;
                }
                else
                {
                    this._newletter = false;
                }
            }
            catch { this._newletter = false; }

            try
            {
                if (row["manufacturer"] != DBNull.Value)
                {
                    this._manufacturer = Convert.ToInt32(row["manufacturer"]);
                }
                else
                {
                    this._manufacturer = 0;
                }
            }
            catch { this._manufacturer = 0; }

            // No DBNull check here: Convert.ToInt32(DBNull.Value) throws InvalidCastException, and
            // the catch gives the same 0 as the other numeric fields.
            try
            {
                this._downloadPrivateWeltanixVersion = Convert.ToInt32(row["downloadWeltanixHomeVersion"]);
            }
            catch { this._downloadPrivateWeltanixVersion = 0; }

            // DBNull.Value.ToString() returns an empty string, so a DBNull manufacturerName
            // becomes "" while a missing column gives null.
            try
            {
                this._manufacturerName = row["manufacturerName"].ToString();
            }
            catch { this._manufacturerName = null; }

            // The flag is set only when the value is neither DBNull, "0" nor an empty string, so
            // "1" sets _disableDownload; an exception leaves the false assigned just before.
            try
            {
                this._disableDownload = false;
                if (row["disableDownload"] != DBNull.Value &&
                    row["disableDownload"].ToString() != "0" &&
                    row["disableDownload"].ToString() != "")
                    this._disableDownload = true;
            }
            catch { }

            // Same test as for disableDownload: any value other than DBNull, "0" or "" turns the
            // flag on.
            try
            {
                this._enableFurnview = false;
                if (row["enableFurnview"] != DBNull.Value &&
                    row["enableFurnview"].ToString() != "0" && 
                    row["enableFurnview"].ToString() != "")
                    this._enableFurnview = true;
            }
            catch { }

        }

        #region Properties

        public string Abteilung
        {
            get { return this._abteilung; }
            set { this._abteilung = value; }
        }

        /// <summary>
        /// Carries the downloadWeltanixHomeVersion column value, or 0 when the row lacked it.
        /// </summary>
        public int DownloadPrivateWeltanixVersion
        {
            get { return this._downloadPrivateWeltanixVersion; }
            set { this._downloadPrivateWeltanixVersion = value; }
        }

        /// <summary>
        /// An int read from the guid column, not a System.Guid.
        /// </summary>
        public int Guid
        {
            get { return this._guid; }
            set { this._guid = value; }
        }

        public string Firma
        {
            get { return this._firma; }
            set { this._firma = value; }
        }

        public string Firma_Alternativ
        {
            get { return this._firma_alter; }
            set { this._firma_alter = value; }
        }

        public string Anrede
        {
            get { return this._anrede; }
            set { this._anrede = value; }
        }


        public int Land
        {
            get { return this._land; }
            set { this._land = value; }
        }

        public string Mail
        {
            get { return this._mail; }
            set { this._mail = value; }
        }

        public int Manufacturer
        {
            get { return this._manufacturer; }
            set { this._manufacturer = value; }
        }

        public string Nachname
        {
            get { return this._nachname; }
            set { this._nachname = value; }
        }

        public string ManufacturerName
        {
            get { return this._manufacturerName; }
            set { this._manufacturerName = value; }
        }

        /// <summary>
        /// Spelled Newletter, but filled from the newsletter column.
        /// </summary>
        public bool Newletter
        {
            get { return this._newletter; }
            set { this._newletter = value; }
        }

        public string Notizen
        {
            get { return this._notizen; }
            set { this._notizen = value; }
        }

        public string Onlinename
        {
            get { return this._onlinename; }
            set { this._onlinename = value; }
        }

        public string Ort
        {
            get { return this._ort; }
            set { this._ort = value; }
        }

        public string Plz
        {
            get { return this._plz; }
            set { this._plz = value; }
        }

        public string Position
        {
            get { return this._position; }
            set { this._position = value; }
        }

        public string Postfach
        {
            get { return this._postfach; }
            set { this._postfach = value; }
        }

        /// <summary>
        /// Holds the language column value; Land holds the country column.
        /// </summary>
        public int Sprache
        {
            get { return this._sprache; }
            set { this._sprache = value; }
        }

        public string Strasse_haus
        {
            get { return this._strasse_haus; }
            set { this._strasse_haus = value; }
        }

        public string Telefon
        {
            get { return this._telefon; }
            set { this._telefon = value; }
        }

        public string Telefon_mobil
        {
            get { return this._telefon_mobil; }
            set { this._telefon_mobil = value; }
        }

        public string Telefon_prv
        {
            get { return this._telefon_prv; }
            set { this._telefon_prv = value; }
        }

        public string Titel
        {
            get { return this._titel; }
            set { this._titel = value; }
        }

        public string Vorname
        {
            get { return this._vorname; }
            set { this._vorname = value; }
        }

		/// <summary>
		/// Lower-case names, unlike the other properties; callers must use them as spelled.
		/// </summary>
		public bool disableDownload
		{
			get { return this._disableDownload; }
			set { this._disableDownload = value; }
		}

		public bool enableFurnview
		{
			get { return this._enableFurnview; }
			set { this._enableFurnview = value; }
		}

        #endregion

        /// <summary>
        /// Appends each present part to res, which starts null; string concatenation treats null as
        /// empty, so the first += simply yields its right side. With Anrede "X", Nachname "N",
        /// Vorname "V" and Firma "F" the result is "X N, V - F". A missing Anrede leaves a leading
        /// space, as in " N, V", and a user with every part null returns null, not an empty string.
        /// </summary>
        public override string ToString()
        {
            string res = null;

            // Anrede starts the text and is the only part added without a separator.
            if (this.Anrede != null)
                res += this.Anrede;
            if (this.Nachname != null)
                res += " " + this.Nachname;
            if (this.Vorname != null)
                res += ", " + this.Vorname;

            // Only one company is shown: the alternative name wins whenever it is non-null, even
            // if it is empty.
            if (this.Firma_Alternativ != null)
                res += " - " + this.Firma_Alternativ;
            else if (this.Firma != null)
                res += " - " + this.Firma;

            return res;
        }
    }
}
