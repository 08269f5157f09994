/*
 * Holds a contact record of string fields (Firma, Firma_Alternativ, Anrede, Titel, Vorname,
 * Nachname, Position, Abteilung and address parts) plus an int Guid. The record is filled either
 * through the settable properties or in one pass from a DataRow. The DataRow constructor reads
 * each column on its own, so a missing or DBNull column leaves only that field null while the
 * others still load. Contacts are stored by key in a Customer's Contact_List, and
 * Customer_List.Clone copies them through Clone.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class Contact : BaseClass {
        public Contact() {

        }

        /// <summary>
        /// Builds the contact from a row whose columns are looked up by name. guid is read outside
        /// any try block, so a row with no guid column, or with DBNull there, throws from the
        /// indexer or from Convert.ToInt32 and no Contact is created. Every other column is
        /// optional. For example, a row with plz = DBNull and no titel column gives Plz = null
        /// through the else branch and Titel = null through the catch.
        /// </summary>
        public Contact(DataRow dr) {
            this._guid = Convert.ToInt32(dr["guid"]);

            // The catch turns the ArgumentException that the DataRow indexer throws for an absent
            // column into null, the same result as DBNull; the same pattern repeats for each
            // string column below.
            try {
                if (dr["firma"] != DBNull.Value) {
                    this._firma = dr["firma"].ToString();
                } else {
                    this._firma = null;
                }
            } catch {
                this._firma = null;
            }

            try {
                if (dr["firma_alter"] != DBNull.Value) {
                    this._firma_alter = dr["firma_alter"].ToString();
                } else {
                    this._firma_alter = null;
                }
            } catch {
                this._firma_alter = null;
            }
            try {
                if (dr["anrede"] != DBNull.Value) {
                    this._anrede = dr["anrede"].ToString();
                } else {
                    this._anrede = null;
                }
            } catch {
                this._anrede = null;
            }

            try {
                if (dr["vorname"] != DBNull.Value) {
                    this._vorname = dr["vorname"].ToString();
                } else {
                    this._vorname = null;
                }
            } catch {
                this._vorname = null;
            }
            try {
                if (dr["nachname"] != DBNull.Value) {
                    this._nachname = dr["nachname"].ToString();
                } else {
                    this._nachname = null;
                }
            } catch {
                this._nachname = null;
            }
            try {
                if (dr["titel"] != DBNull.Value) {
                    this._titel = dr["titel"].ToString();
                } else {
                    this._titel = null;
                }
            } catch {
                this._titel = null;
            }
            try {
                if (dr["position"] != DBNull.Value) {
                    this._position = dr["position"].ToString();
                } else {
                    this._position = null;
                }
            } catch {
                this._position = null;
            }
            try {
                if (dr["abteilung"] != DBNull.Value) {
                    this._abteilung = dr["abteilung"].ToString();
                } else {
                    this._abteilung = null;
                }
            } catch {
                this._abteilung = null;
            }
            try {
                if (dr["plz"] != DBNull.Value) {
                    // ToString turns a non-string column into text, so a numeric plz value 1234 is
                    // stored as "1234".
                    this._plz = dr["plz"].ToString();
                } else {
                    this._plz = null;
                }
            } catch {
                this._plz = null;
            }
            try {
                // Unlike the other columns, this one is checked with Columns.Contains before
                // indexing, and the field is set to null first, so an absent column, DBNull and
                // any exception all leave it null.
                this._strasse_haus = null;
                if (dr.Table.Columns.Contains("strasse_haus")) {
                    if (dr["strasse_haus"] != DBNull.Value) {
                        this._strasse_haus = dr["strasse_haus"].ToString();
                    }
                }
            } catch {
            }

            try {
                if (dr["ort"] != DBNull.Value) {
                    this._ort = dr["ort"].ToString();
                } else {
                    this._ort = null;
                }
            } catch {
                this._ort = null;
            }
            try {
                if (dr["postfach"] != DBNull.Value) {
                    this._postfach = dr["postfach"].ToString();
                } else {
                    this._postfach = null;
                }
            } catch {
                this._postfach = null;
            }
            try {
                if (dr["land"] != DBNull.Value) {
                    this._land = dr["land"].ToString();
                } else {
                    this._land = null;
                }
            } catch {
                this._land = null;
            }
        }

        // verschiedene Variablen definieren, die spaeter Zeile fuer Zeile geladen werden koennen
        #region Variablen

        private int _guid;
        /// <summary>
        /// Backing fields for the properties below. Any string may be null after the DataRow
        /// constructor, and the setters neither check nor change the values.
        /// </summary>
        private string _anrede;
        private string _titel;
        private string _position;
        private string _abteilung;
        private string _firma;
        private string _firma_alter;
        private string _ort;
        private string _strasse_haus;
        private string _plz;
        private string _postfach;
        private string _land;
        private string _vorname;
        private string _nachname;

        #endregion Variablen

        #region Properties
        public string Abteilung {
            get {
                return this._abteilung;
            }
            set {
                this._abteilung = value;
            }
        }

        public string Anrede {
            get {
                return this._anrede;
            }
            set {
                this._anrede = value;
            }
        }

        public string Firma {
            get {
                return this._firma;
            }
            set {
                this._firma = value;
            }
        }

        /// <summary>
        /// Firma_Alternativ is backed by _firma_alter, which is loaded from the firma_alter column.
        /// </summary>
        public string Firma_Alternativ {
            get {
                return this._firma_alter;
            }
            set {
                this._firma_alter = value;
            }
        }

        /// <summary>
        /// Guid is a plain int taken from the guid column, not a System.Guid value.
        /// </summary>
        public int Guid {
            get {
                return this._guid;
            }
            set {
                this._guid = value;
            }
        }

        public string Land {
            get {
                return this._land;
            }
            set {
                this._land = value;
            }
        }

        public string Ort {
            get {
                return this._ort;
            }
            set {
                this._ort = value;
            }
        }

        public string Plz {
            get {
                return this._plz;
            }
            set {
                this._plz = value;
            }
        }

        public string Position {
            get {
                return this._position;
            }
            set {
                this._position = value;
            }
        }

        /// <summary>
        /// Adresse reads and writes _strasse_haus, the value of the strasse_haus column; no other
        /// field feeds it.
        /// </summary>
        public string Adresse {
            get {
                return this._strasse_haus;
            }
            set {
                this._strasse_haus = value;
            }
        }

        public string Postfach {
            get {
                return this._postfach;
            }
            set {
                this._postfach = value;
            }
        }

        public string Titel {
            get {
                return this._titel;
            }
            set {
                this._titel = value;
            }
        }

        public string Nachname {
            get {
                return this._nachname;
            }
            set {
                this._nachname = value;
            }
        }

        public string Vorname {
            get {
                return this._vorname;
            }
            set {
                this._vorname = value;
            }
        }

        #endregion Properties
    }
}
