using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Klasse zur Einstellung der verfügbaren Export-Formate eines FlexFilters.
    /// </summary>
    public class ExportModes
    {
        /// <summary>
        /// Delegeier, für Änderungen am Objekt.
        /// </summary>
        internal delegate void Delegate_OnPropertyChanged();

        /// <summary>
        /// Raised without arguments after every setter, even when the value is unchanged, so
        /// listeners must reread all flags.
        /// </summary>
        internal event Delegate_OnPropertyChanged OnPropertyChanged; 

        #region Felder
        /// <summary>
        /// These initializers must match the DefaultValue attributes, or the designer serializes or
        /// resets the wrong values. Xls and Html are on by default, the rest are off.
        /// </summary>
        private bool _allowXls = true;
        private bool _allowHtml = true;
        private bool _allowPdf = false;
        private bool _allowRTF = false;
        private bool _allowText = false;
        private bool _allowXlsx = false;
        #endregion

        #region Properties

        /// <summary>
        /// AllowExcel covers only Xls. Xlsx is switched separately by AllowExcel2007.
        /// </summary>
        [DefaultValue( true )]
        [Description( "Flag, ob der Export als Xls-Datei erlaubt sein soll." )]
        [Category( "Contoso Controls" )]
        public bool AllowExcel
        {
            get { return _allowXls; }
            set 
            { 
                _allowXls = value;
                // The null check is needed because nothing is attached until an owner subscribes
                // to the internal event.
                if( OnPropertyChanged != null )
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag, ob der Export als Xlsx-Datei erlaubt sein soll.
        /// </summary>
        [DefaultValue( false )]
        [Description( "Flag, ob der Export als Xlsx-Datei erlaubt sein soll." )]
        [Category( "Contoso Controls" )]
        public bool AllowExcel2007
        {
            get { return _allowXlsx; }
            set 
            { 
                _allowXlsx = value;
                if( OnPropertyChanged != null )
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag, ob der Export als Html-Datei erlaubt sein soll.
        /// </summary>
        [DefaultValue( true )]
        [Description( "Flag, ob der Export als Html-Datei erlaubt sein soll." )]
        [Category( "Contoso Controls" )]
        public bool AllowHtml
        {
            get { return _allowHtml; }
            set
            {
                _allowHtml = value;
                if( OnPropertyChanged != null )
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag, ob der Export als Pdf-Datei erlaubt sein soll.
        /// </summary>
        [DefaultValue( false )]
        [Description( "Flag, ob der Export als Pdf-Datei erlaubt sein soll." )]
        [Category( "Contoso Controls" )]
        public bool AllowPdf
        {
            get { return _allowPdf; }
            set
            {
                _allowPdf = value;
                if( OnPropertyChanged != null )
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag, ob der Export als Rtf-Datei erlaubt sein soll.
        /// </summary>
        [DefaultValue( false )]
        [Description( "Flag, ob der Export als Rtf-Datei erlaubt sein soll." )]
        [Category( "Contoso Controls" )]
        public bool AllowRtf
        {
            get { return _allowRTF; }
            set
            {
                _allowRTF = value;
                if( OnPropertyChanged != null )
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag, ob der Export als Txt-Datei erlaubt sein soll.
        /// </summary>
        [DefaultValue( false )]
        [Description( "Flag, ob der Export als Txt-Datei erlaubt sein soll." )]
        [Category( "Contoso Controls" )]
        public bool AllowText
        {
            get { return _allowText; }
            set
            {
                _allowText = value;
                if( OnPropertyChanged != null )
                    OnPropertyChanged();
            }
        }

        #endregion

    }
}
