using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Sammlung der Meldungen, welche im Zusammenhang mit der <see cref="FilterBar"/> stehen.
    /// </summary>
    public class Messages
    {
        #region Constructors



        /// <summary>
        /// Erstellt eine neue <see cref="Messages"/>
        /// </summary>
        public Messages()
        {

        }



        #endregion

        #region Public Properties

        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher ausgegeben wird, wenn bei einer Suche keine Ergebnisse gefunden worden sind.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue("Es konnte keine Daten gefunden werden."), Description("Text der Meldung, wenn beim Suchen keine Daten gefunden werden konnten.")]
        public string NotFoundText
        {
            // Plain storage with no change notification, so a consumer reads the current value
            // when it shows the message.
            get
            {
                return _notFoundText;
            }
            set
            {
                _notFoundText = value;
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher als Titel verwendet wird, wenn bei einer Suche keine Ergebnisse gefunden worden sind.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue("Keine Daten gefunden"), Description("Titel der Meldung, wenn beim Suchen keine Daten gefunden werden konnten.")]
        public string NotFoundCaption
        {
            get
            {
                return _notFoundCaption;
            }
            set
            {
                _notFoundCaption = value;
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher als Titel verwendet wird, wenn ein Export erfolgreich war.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue("Export erfolgreich"), Description("Titel der Meldung, welche ausgegeben wird, wenn ein Export erfolgreich war.")]
        public string ExportSuccessCaption
        {
            get
            {
                return _exportSuccessCaption;
            }
            set
            {
                _exportSuccessCaption = value;
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher als Titel verwendet wird, wenn ein Export nicht erfolgreich war.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue("Export nicht erfolgreich"), Description("Titel der Meldung, welche ausgegeben wird, wenn ein Export nicht erfolgreich war.")]
        public string ExportNotSuccessCaption
        {
            get
            {
                return _exportNotSuccessCaption;
            }
            set
            {
                _exportNotSuccessCaption = value;
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher bei einem erfolgreichen Export angezeigt wird.
        /// #1 == Dateiname; #2 == Vollständiger Dateipfad
        /// </summary>
        [Category("Contoso Controls"), DefaultValue("Daten wurden erfolgreich nach #1 exportiert."), Description("Text der Meldung, welche ausgegeben wird, wenn ein Export erfolgreich war.")]
        public string ExportSuccessText
        {
            // The comment on this property gives #1 as the file name and #2 as the full path.
            // Replacing these placeholders is up to the code that displays the message.
            get
            {
                return _exportSuccessText;
            }
            set
            {
                // Any string is accepted, including one without placeholders and null. No check is
                // made here.
                _exportSuccessText = value;
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher bei einem nicht erfolgreichen Export angezeigt wird.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue("Daten wurden nicht exportiert, da ein Fehler aufgetreten ist."), Description("Text der Meldung, welche ausgegeben wird, wenn ein Export nicht erfolgreich war.")]
        public string ExportNotSuccessText
        {
            get
            {
                return _exportNotSuccessText;
            }
            set
            {
                _exportNotSuccessText = value;
            }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// Each default must stay equal to its DefaultValue attribute so the designer does not
        /// serialize it.
        /// </summary>
        private string _notFoundText = "Es konnte keine Daten gefunden werden.";
        private string _notFoundCaption = "Keine Daten gefunden";
        private string _exportSuccessCaption = "Export erfolgreich";
        private string _exportNotSuccessCaption = "Export nicht erfolgreich";
        private string _exportNotSuccessText = "Daten wurden nicht exportiert, da ein Fehler aufgetreten ist.";
        /// <summary>
        /// The default uses only #1, the file name, not the full path.
        /// </summary>
        private string _exportSuccessText = "Daten wurden erfolgreich nach #1 exportiert.";

        #endregion
    }
}
