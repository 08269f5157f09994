/*
 * Holds the texts shown on the filter bar: button captions, the input label, the column headers
 * and buttons of the extended filter, and the export menu entries, plus the strings used for
 * check-edit values on export. Each text is a string property over a private field whose
 * initializer matches its DefaultValue attribute, so the WinForms designer writes only texts that
 * were changed. Every setter except the three check-edit ones stores the value and then raises
 * OnPropertyChanged. Code in the same assembly can therefore react to any text change through a
 * single event.
 */
using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Texte für die einzelnen Komponenten der FilterBar festlegen
    /// </summary>
    public class FilterBarTexts
    {
        /// <summary>
        /// Takes no arguments, so a handler learns only that some text changed, not which one or
        /// its new value; it has to read back the properties it needs.
        /// </summary>
        internal delegate void Delegate_OnPropertyChanged();
        /// <summary>
        /// Internal, so only code in this assembly can subscribe; it stays null until the first
        /// handler is attached.
        /// </summary>
        internal event Delegate_OnPropertyChanged OnPropertyChanged;

        /// <summary>
        /// The initializer and the DefaultValue attribute must stay identical. If they differ, the
        /// designer treats the initial text as changed and serializes it, and Reset in the property
        /// grid restores the attribute's value rather than this one.
        /// </summary>
        private string _filter = "Filtern";

        /// <summary>
        /// Beschriftung des Buttons für das Filtern.
        /// </summary>
        [DefaultValue("Filtern")]
        [Description("Beschriftung des Buttons für das Filtern.")]
        [Category("Contoso Controls")]
        public string Filter
        {
            get { return _filter; }
            set
            {
                // Stored as given with no check: null and empty strings are accepted, and
                // assigning the current value again still counts as a change.
                _filter = value;

                // The null check skips the call when nobody has subscribed, since invoking a null
                // event throws a NullReferenceException. Handlers run synchronously after the
                // field is updated, so they already read the new text.
                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private string _search = "Suchen";

        /// <summary>
        /// Beschriftung des Buttons für die Suche.
        /// </summary>
        [DefaultValue("Suchen")]
        [Description("Beschriftung des Buttons für die Suche.")]
        [Category("Contoso Controls")]
        public string Search
        {
            get { return _search; }
            set
            {
                // No comparison comes before the notification. Setting Search to "Suchen" on a
                // fresh instance still raises the event once, even though the text is unchanged.
                _search = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Has the same default text as ExtendedFilter_ButtonReset but its own field. Changing one
        /// leaves the other as it was.
        /// </summary>
        private string _reset = "Zurücksetzen";

        /// <summary>
        /// Beschriftung des Buttons zum Zurücksetzen der Eingabe.
        /// </summary>
        [DefaultValue("Zurücksetzen")]
        [Description("Beschriftung des Buttons zum Zurücksetzen der Eingabe.")]
        [Category("Contoso Controls")]
        public string Reset
        {
            get { return _reset; }
            set
            {
                _reset = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Caption of the button that opens the extended filter; it is separate from
        /// ExtendedFilterActive, which labels the checkbox.
        /// </summary>
        private string _extendedFilter = "Erweiterter Filter";

        /// <summary>
        /// Beschriftung des Buttons für den erweiterten Filter.
        /// </summary>
        [DefaultValue("Erweiterter Filter")]
        [Description("Beschriftung des Buttons für den erweiterten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter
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
        /// Longer sentence-style default, because it labels a checkbox rather than a button; the
        /// notification works the same way as for the button texts.
        /// </summary>
        private string _extendedFilterActive = "Erweiterter Filter ist aktiv";

        /// <summary>
        /// Beschriftung der CheckBox, ob der erweiterte Filter aktiv ist.
        /// </summary>
        [DefaultValue("Erweiterter Filter ist aktiv")]
        [Description("Beschriftung der CheckBox, ob der erweiterte Filter aktiv ist.")]
        [Category("Contoso Controls")]
        public string ExtendedFilterActive
        {
            get { return _extendedFilterActive; }
            set
            {
                _extendedFilterActive = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// First of three column headers of the extended filter (value, column name, active). Each
        /// is set and notified on its own, so renaming all three raises the event three times.
        /// </summary>
        private string _exFilter_Value = "Wert";

        /// <summary>
        /// Beschriftung der Spalte \"Wert\" im erweiterteten Filter.
        /// </summary>
        [DefaultValue("Wert")]
        [Description("Beschriftung der Spalte \"Wert\" im erweiterteten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter_Value
        {
            get { return _exFilter_Value; }
            set
            {
                _exFilter_Value = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Header of the column that lists the grid's column names in the extended filter.
        /// </summary>
        private string _exFilter_Column = "Spalte";

        /// <summary>
        /// Beschriftung der Spalte mit den Spaltennamen im erweiteterten Filter.
        /// </summary>
        [DefaultValue("Spalte")]
        [Description("Beschriftung der Spalte mit den Spaltennamen im erweiterteten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter_Column
        {
            get { return _exFilter_Column; }
            set
            {
                _exFilter_Column = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Header of the column that switches a single condition of the extended filter on or off.
        /// </summary>
        private string _exFilter_Active = "Aktiv";

        /// <summary>
        /// Beschriftung der Spalte \"Aktiv\" im erweiterteten Filter.
        /// </summary>
        [DefaultValue("Aktiv")]
        [Description("Beschriftung der Spalte \"Aktiv\" im erweiterteten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter_Active
        {
            get { return _exFilter_Active; }
            set
            {
                _exFilter_Active = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }



        /// <summary>
        /// Default caption "Abbrechen" for the close button of the extended filter. Unlike the
        /// other two extended-filter buttons, its default differs from the matching main-bar text.
        /// </summary>
        private string _exFilter_Close = "Abbrechen";

        /// <summary>
        /// Beschriftung der Buttones zum Schließen des erweiterten Filter.
        /// </summary>
        [DefaultValue("Abbrechen")]
        [Description("Beschriftung der Buttones zum Schließen des erweiterten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter_ButtonClose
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
        /// Same default as Reset, but stored in a separate field so the two captions can differ.
        /// </summary>
        private string _exFilter_Reset = "Zurücksetzen";

        /// <summary>
        /// Beschriftung der Buttones zum Zurücksetzen der Daten im erweiterten Filter.
        /// </summary>
        [DefaultValue("Zurücksetzen")]
        [Description("Beschriftung der Buttones zum Zurücksetzen der Daten im erweiterten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter_ButtonReset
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
        /// Same default as Filter, but a separate field; changing the main Filter caption does not
        /// rename this button.
        /// </summary>
        private string _exFilter_Filter = "Filtern";

        /// <summary>
        /// Beschriftung der Buttones zum Filtern der Daten im erweiterten Filter.
        /// </summary>
        [DefaultValue("Filtern")]
        [Description("Beschriftung der Buttones zum Filtern der Daten im erweiterten Filter.")]
        [Category("Contoso Controls")]
        public string ExtendedFilter_ButtonFilter
        {
            get { return _exFilter_Filter; }
            set
            {
                _exFilter_Filter = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// The colon is part of the stored text, so a replacement text loses it unless the new
        /// value includes it.
        /// </summary>
        private string _input = "Eingabe:";

        /// <summary>
        /// Beschriftung des Eingabe-Labels.
        /// </summary>
        [DefaultValue("Eingabe:")]
        [Description("Beschriftung des Eingabe-Labels.")]
        [Category("Contoso Controls")]
        public string Input
        {
            get { return _input; }
            set
            {
                // Empty strings are stored unchanged and still raise the event, like every other
                // text setter except the three check-edit ones.
                _input = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Caption of the export button; the format-specific entries below each have their own
        /// text.
        /// </summary>
        private string _export = "Export";

        /// <summary>
        /// Beschriftung des Buttons für den Export.
        /// </summary>
        [DefaultValue("Export")]
        [Description("Beschriftung des Buttons für den Export.")]
        [Category("Contoso Controls")]
        public string Export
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
        /// Format entries follow; each default names only the format, for example "Excel", "Html"
        /// or "Pdf".
        /// </summary>
        private string _export_excel = "Excel";

        /// <summary>
        /// Beschriftung des Buttons für den Export der Ansicht als XLS-Datei.
        /// </summary>
        [DefaultValue ("Excel")]
        [Description("Beschriftung des Buttons für den Export der Ansicht als XLS-Datei.")]
        [Category("Contoso Controls")]
        public string Export_Excel
        {
            get { return _export_excel; }
            set
            {
                _export_excel = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private string _export_html = "Html";

        /// <summary>
        /// Beschriftung des Buttons für den Export der Ansicht als HTML-Datei.
        /// </summary>
        [DefaultValue("Html")]
        [Description("Beschriftung des Buttons für den Export der Ansicht als HTML-Datei.")]
        [Category("Contoso Controls")]
        public string Export_Html
        {
            get { return _export_html; }
            set
            {
                _export_html = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private string _export_pdf = "Pdf";

        /// <summary>
        /// Beschriftung des Buttons für den Export der Ansicht als Pdf-Datei.
        /// </summary>
        [DefaultValue("Pdf")]
        [Description("Beschriftung des Buttons für den Export der Ansicht als Pdf-Datei.")]
        [Category("Contoso Controls")]
        public string Export_Pdf
        {
            get { return _export_pdf; }
            set
            {
                _export_pdf = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Kept apart from Export_Excel so the two Excel variants can carry different captions.
        /// </summary>
        private string _export_excel2007 = "Excel2007";

        /// <summary>
        /// Beschriftung des Buttons für den Export der Ansicht als Excel2007-Datei.
        /// </summary>
        [DefaultValue("Excel2007")]
        [Description("Beschriftung des Buttons für den Export der Ansicht als Excel2007-Datei.")]
        [Category("Contoso Controls")]
        public string Export_Excel2007
        {
            get { return _export_excel2007; }
            set
            {
                _export_excel2007 = value;

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private string _export_rtf = "Rtf";

        /// <summary>
        /// Beschriftung des Buttons für den Export der Ansicht als Rtf-Datei.
        /// </summary>
        [DefaultValue("Rtf")]
        [Description("Beschriftung des Buttons für den Export der Ansicht als Rtf-Datei.")]
        [Category("Contoso Controls")]
        public string Export_Rtf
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
        /// Unlike the other export labels, the default here is "Txt-Datei" rather than the bare
        /// format name, and the DefaultValue attribute repeats it exactly.
        /// </summary>
        private string _export_text = "Txt-Datei";

        /// <summary>
        /// Beschriftung des Buttons für den Export der Ansicht als Txt-Datei.
        /// </summary>
        [DefaultValue("Txt-Datei")]
        [Description("Beschriftung des Buttons für den Export der Ansicht als Txt-Datei.")]
        [Category("Contoso Controls")]
        public string Export_Text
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
        /// From here on the setters only assign and raise no event, so a change to these export
        /// values notifies no OnPropertyChanged subscriber.
        /// </summary>
        private string _checkEdit_ValueCheckedText = "Ja";

        /// <summary>
        /// Exportwert, bei einem RepositoryItemCheckEdit, wenn Checked = True ist.
        /// </summary>
        [DefaultValue("Ja")]
        [Description("Exportwert, bei einem RepositoryItemCheckEdit, wenn Checked = True ist.")]
        [Category("Contoso Controls")]
        public string CheckEdit_ValueCheckedText
        {
            get { return _checkEdit_ValueCheckedText; }
            // Plain assignment: null is stored as given, and no handler is told about the change.
            set { _checkEdit_ValueCheckedText = value; }
        }


        /// <summary>
        /// Default "Nein" for the unchecked state; the grayed text below has the same default, so
        /// both states give the same string until one is changed.
        /// </summary>
        private string _checkEdit_ValueUnCheckedText = "Nein";

        /// <summary>
        /// Exportwert, bei einem RepositoryItemCheckEdit, wenn Checked = False ist.
        /// </summary>
        [DefaultValue("Nein")]
        [Description("Exportwert, bei einem RepositoryItemCheckEdit, wenn Checked = False ist.")]
        [Category("Contoso Controls")]
        public string CheckEdit_ValueUnCheckedText
        {
            get { return _checkEdit_ValueUnCheckedText; }
            // Like the other check-edit setters, assigns without raising OnPropertyChanged.
            set { _checkEdit_ValueUnCheckedText = value; }
        }


        /// <summary>
        /// Text for the grayed (indeterminate) state; it has its own field, so it can be set apart
        /// from the unchecked text even though both start as "Nein".
        /// </summary>
        private string _checkEdit_ValueGrayedText = "Nein";

        /// <summary>
        /// Exportwert, bei einem RepositoryItemCheckEdit, wenn CheckedValue = Grayed ist.
        /// </summary>
        [DefaultValue("Nein")]
        [Description("Exportwert, bei einem RepositoryItemCheckEdit, wenn CheckedValue = Grayed ist.")]
        [Category("Contoso Controls")]
        public string CheckEdit_ValueGrayedText
        {
            get { return _checkEdit_ValueGrayedText; }
            // Plain assignment without notification; null and empty strings are accepted
            // unchanged.
            set { _checkEdit_ValueGrayedText = value; }
        }
    }
}
