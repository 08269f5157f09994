using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Bilder zur Verwendung in den jeweiligen Buttons festlegen
    /// </summary>
    public class FilterBarImages
    {
        /// <summary>
        /// Raised by every setter, so one listener can redraw the bar after any image is replaced.
        /// </summary>
        internal delegate void Delegate_OnPropertyChanged();
        internal event Delegate_OnPropertyChanged OnPropertyChanged;


        /// <summary>
        /// Each default image is taken from the resources when the instance is built, so every new
        /// FilterBarImages starts with the full set.
        /// </summary>
        private System.Drawing.Image _filter = UI.Resources.filter;

        /// <summary>
        /// Icon des Buttons für das Filtern.
        /// </summary>
        [Description("Icon des Buttons für das Filtern.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Filter
        {
            get { return _filter; }
            set
            {
                // Null is stored as given, with no fallback to the resource image, so anything
                // drawing the button has to cope with a missing image.
                _filter = value;

                // The event is raised even when the new image is the same object as the old one,
                // so each assignment triggers a redraw.
                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private System.Drawing.Image _search = UI.Resources.search;

        /// <summary>
        /// Icon des Buttons für die Suche.
        /// </summary>
        [Description("Icon des Buttons für die Suche.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Search
        {
            get { return _search; }
            set
            {
                _search = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Reset uses the same resource image as the reset button of the extended filter.
        /// </summary>
        private System.Drawing.Image _reset = UI.Resources.undo;

        /// <summary>
        /// Icon des Buttons zum Zurücksetzen der Eingabe.
        /// </summary>
        [Description("Icon des Buttons zum Zurücksetzen der Eingabe.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Reset
        {
            get { return _reset; }
            set
            {
                _reset = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private System.Drawing.Image _extendedFilter = UI.Resources.extendeffilter;

        /// <summary>
        /// Icon des Buttons für den erweiterten Filter.
        /// </summary>
        [Description("Icon des Buttons für den erweiterten Filter.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image ExtendedFilter
        {
            get { return _extendedFilter; }
            set
            {
                _extendedFilter = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }



        /// <summary>
        /// The close button of the extended filter defaults to the cancel image, which matches its
        /// default caption "Abbrechen" in FilterBarTexts.
        /// </summary>
        private System.Drawing.Image _exFilter_Close = UI.Resources.cancel;

        /// <summary>
        /// Icon der Buttones zum Schließen des erweiterten Filter.
        /// </summary>
        [Description("Icon der Buttones zum Schließen des erweiterten Filter.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image ExtendedFilter_ButtonClose
        {
            get { return _exFilter_Close; }
            set
            {
                _exFilter_Close = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Same resource image as the plain Reset button; replacing one leaves the other unchanged.
        /// </summary>
        private System.Drawing.Image _exFilter_Reset = UI.Resources.undo;

        /// <summary>
        /// Icon der Buttones zum Zurücksetzen der Daten im erweiterten Filter.
        /// </summary>
        [Description("Icon der Buttones zum Zurücksetzen der Daten im erweiterten Filter.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image ExtendedFilter_ButtonReset
        {
            get { return _exFilter_Reset; }
            set
            {
                _exFilter_Reset = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// The filter button inside the extended filter uses the ok image, not the filter image of
        /// the main Filter button.
        /// </summary>
        private System.Drawing.Image _exFilter_Filter = UI.Resources.ok;

        /// <summary>
        /// Icon der Buttones zum Filtern der Daten im erweiterten Filter.
        /// </summary>
        [Description("Icon der Buttones zum Filtern der Daten im erweiterten Filter.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image ExtendedFilter_ButtonFilter
        {
            get { return _exFilter_Filter; }
            set
            {
                _exFilter_Filter = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private System.Drawing.Image _export = UI.Resources.export;

        /// <summary>
        /// Icon des Buttons für den Export.
        /// </summary>
        [Description("Icon des Buttons für den Export.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Export
        {
            get { return _export; }
            set
            {
                _export = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }



        /// <summary>
        /// The XLS export gets a different resource image from the Excel2007 export, so the two
        /// entries can be told apart.
        /// </summary>
        private System.Drawing.Image _export_excel = UI.Resources.page_white_excel;

        /// <summary>
        /// Icon des Buttons für den Export der Ansicht als XLS-Datei.
        /// </summary>
        [Description("Icon des Buttons für den Export der Ansicht als XLS-Datei.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Export_Excel
        {
            get { return _export_excel; }
            set
            {
                _export_excel = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private System.Drawing.Image _export_html = UI.Resources.html;

        /// <summary>
        /// Icon des Buttons für den Export der Ansicht als HTML-Datei.
        /// </summary>
        [Description("Icon des Buttons für den Export der Ansicht als HTML-Datei.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Export_Html
        {
            get { return _export_html; }
            set
            {
                _export_html = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private System.Drawing.Image _export_pdf = UI.Resources.pdf;

        /// <summary>
        /// Icon des Buttons für den Export der Ansicht als Pdf-Datei.
        /// </summary>
        [Description("Icon des Buttons für den Export der Ansicht als Pdf-Datei.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Export_Pdf
        {
            get { return _export_pdf; }
            set
            {
                _export_pdf = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        
        private System.Drawing.Image _export_rtf = UI.Resources.rtf;

        /// <summary>
        /// Icon des Buttons für den Export der Ansicht als Rtf-Datei.
        /// </summary>
        [Description("Icon des Buttons für den Export der Ansicht als Rtf-Datei.")]
        [Category("Contoso Controls")]
        public System.Drawing.Image Export_Rtf
        {
            get { return _export_rtf; }
            set
            {
                _export_rtf = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// This property carries a DefaultValue string although its type is an Image, so the value
        /// never matches and the designer always treats the image as changed and keeps it.
        /// </summary>
        private System.Drawing.Image _export_text = UI.Resources.txt;

        /// <summary>
        /// Icon des Buttons für den Export der Ansicht als Txt-Datei.
        /// </summary>
        [Description("Icon des Buttons für den Export der Ansicht als Txt-Datei.")]
        [Category("Contoso Controls")]
        [DefaultValue("Txt-Datei")]
        public System.Drawing.Image Export_Text
        {
            get { return _export_text; }
            set
            {
                _export_text = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Like Export_Text, the DefaultValue is a string on an Image property, so it never matches
        /// the stored image.
        /// </summary>
        private System.Drawing.Image _export_excel2007 = UI.Resources.page_excel;

        /// <summary>
        /// Icon des Buttons für den Export der Ansicht als Excel2007-Datei.
        /// </summary>
        [Description("Icon des Buttons für den Export der Ansicht als Excel2007-Datei.")]
        [Category("Contoso Controls")]
        [DefaultValue("Excel2007")]
        public System.Drawing.Image Export_Excel2007
        {
            get { return _export_excel2007; }
            set
            {
                _export_excel2007 = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }
    }
}
