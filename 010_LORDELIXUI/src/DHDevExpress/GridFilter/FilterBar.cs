using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Leiste, welche die grundlegenden Funktionen eines GridControls wie Suchen, Filtern und Exportieren ermöglicht.
    /// </summary>
    [Description("Leiste, welche die grundlegenden Funktionen eines GridControls wie Suchen, Filtern und Exportieren ermöglicht.")]
    public class FilterBar : XtraUserControl
    {
        #region Events

        public delegate void Delegate_OnDataFiltered(int dataCount, int filterCount, int viewCount);
        /// <summary>
        /// Tritt auf, wenn sich die Filterergebnisse geändert haben: Gesamtzahl, ausgefilterte und sichtbare Datensätze.
        /// </summary>
        public event Delegate_OnDataFiltered OnDataFiltered;

        #endregion

        #region Private Member

        private GridControl _gridControl;
        private bool _allowExport = true;
        private bool _allowExtendedFilter = true;
        private bool _allowReset = true;
        private bool _allowSearch = true;
        private bool _autoSize;
        private bool _extendedFilterActive;
        private Color _backColor2 = Color.Empty;
        private FilterBarButtonStyle _buttonStyle;
        private ExportModes _exportModes;
        private FilterBarImages _images;
        private Messages _messages = new Messages();
        private FilterBarTexts _texts;
        private ActionOnReturn _standardAction = ActionOnReturn.Filter;
        private ExtraButtonList _extraButtons;

        private PanelControl _panel;
        private LabelControl _lblInput;
        private TextEdit _txtInput;
        private SimpleButton _btnSearch;
        private SimpleButton _btnFilter;
        private SimpleButton _btnReset;
        private SimpleButton _btnExtendedFilter;
        private SimpleButton _btnExport;
        private ContextMenuStrip _exportMenu;
        private ucExtendedFilter _extendedFilter;
        private Form _extendedFilterPopup;
        private bool _inLayout;

        /// <summary>
        /// Breite des Eingabefeldes.
        /// </summary>
        private const int InputWidth = 150;

        #endregion

        #region Constructors

        /// <summary>
        /// Erstellt eine neue <see cref="FilterBar"/>
        /// </summary>
        public FilterBar()
        {
            _panel = new PanelControl();
            _panel.Dock = DockStyle.Fill;
            _panel.Appearance.GradientMode = LinearGradientMode.Vertical;
            this.Controls.Add(_panel);

            _lblInput = new LabelControl();
            _lblInput.AutoSize = true;
            _txtInput = new TextEdit();
            _txtInput.Width = InputWidth;
            _txtInput.KeyDown += new KeyEventHandler(txtInput_KeyDown);
            _btnSearch = NewButton(btnSearch_Click);
            _btnFilter = NewButton(btnFilter_Click);
            _btnReset = NewButton(btnReset_Click);
            _btnExtendedFilter = NewButton(btnExtendedFilter_Click);
            _btnExport = NewButton(btnExport_Click);
            _panel.Controls.AddRange(new Control[] { _lblInput, _txtInput, _btnSearch, _btnFilter, _btnReset, _btnExtendedFilter, _btnExport });
            _exportMenu = new ContextMenuStrip();

            this.Size = new Size(572, 26);
            // Null makes each setter create a default object and subscribe DoLayout to its
            // changes.
            this.ButtonStyle = null;
            this.ExportModes = null;
            this.Images = null;
            this.Texts = null;
            this.ExtraButtons = null;
        }

        private SimpleButton NewButton(EventHandler click)
        {
            SimpleButton button = new SimpleButton();
            button.Height = 20;
            button.Click += click;
            return button;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Das GridControl, an welches diese Leiste gebunden ist.
        /// </summary>
        [Category("Contoso Controls"), Description("Das GridControl, an welches diese Leiste gebunden ist.")]
        public GridControl GridControl
        {
            get { return _gridControl; }
            set
            {
                _gridControl = value;
                // Ein neues Grid beginnt ohne erweiterten Filter; die Spalten des Panels werden beim Öffnen neu gelesen.
                _extendedFilterActive = false;
                if (_extendedFilter != null)
                {
                    _extendedFilter.Dispose();
                    _extendedFilter = null;
                }
                // Reports the counts for the new grid right away.
                NeedFilterCount();
            }
        }

        [Category("Contoso Controls"), DefaultValue(true), Description("Flag, ob der Export erlaubt ist.")]
        public bool AllowExport
        {
            get { return _allowExport; }
            set { _allowExport = value; DoLayout(); }
        }

        [Category("Contoso Controls"), DefaultValue(true), Description("Flag, ob der erweiterte Filter erlaubt ist.")]
        public bool AllowExtendedFilter
        {
            get { return _allowExtendedFilter; }
            set { _allowExtendedFilter = value; DoLayout(); }
        }

        [Category("Contoso Controls"), DefaultValue(true), Description("Flag, ob das Zurücksetzen erlaubt ist.")]
        public bool AllowReset
        {
            get { return _allowReset; }
            set { _allowReset = value; DoLayout(); }
        }

        [Category("Contoso Controls"), DefaultValue(true), Description("Flag, ob die Suche erlaubt ist.")]
        public bool AllowSearch
        {
            get { return _allowSearch; }
            set { _allowSearch = value; DoLayout(); }
        }

        /// <summary>
        /// Passt die Breite an die angezeigten Elemente an.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue(false), Description("Aktiviert die automatische Größenanpassung.")]
        public new bool AutoSize
        {
            get { return _autoSize; }
            set { _autoSize = value; DoLayout(); }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                // The panel may not exist yet when BackColor is set, so this guard skips it in
                // that case.
                if (_panel != null)
                {
                    _panel.BackColor = value;
                    _panel.Appearance.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Zweite Farbe des Farbverlaufs im Hintergrund.
        /// </summary>
        [Category("Contoso Controls"), Description("Zweite Farbe des Farbverlaufs im Hintergrund.")]
        public Color BackColor2
        {
            get { return _backColor2; }
            set
            {
                _backColor2 = value;
                _panel.Appearance.BackColor2 = value;
                _panel.Invalidate();
            }
        }

        [Category("Contoso Controls"), Description("Rahmen der Leiste.")]
        public new BorderStyles BorderStyle
        {
            get { return _panel.BorderStyle; }
            set { _panel.BorderStyle = value; }
        }

        [Category("Contoso Controls"), TypeConverter(typeof(ExpandableObjectConverter))]
        public FilterBarButtonStyle ButtonStyle
        {
            get { return _buttonStyle; }
            set
            {
                // Unsubscribing the old object keeps it from triggering layout after it has been
                // replaced. The same applies to the setters below.
                if (_buttonStyle != null)
                    _buttonStyle.OnPropertyChanged -= DoLayout;
                _buttonStyle = value ?? new FilterBarButtonStyle();
                _buttonStyle.OnPropertyChanged += DoLayout;
                DoLayout();
            }
        }

        [Category("Contoso Controls"), TypeConverter(typeof(ExpandableObjectConverter))]
        public ExportModes ExportModes
        {
            get { return _exportModes; }
            set
            {
                if (_exportModes != null)
                    _exportModes.OnPropertyChanged -= DoLayout;
                _exportModes = value ?? new ExportModes();
                _exportModes.OnPropertyChanged += DoLayout;
                DoLayout();
            }
        }

        [Category("Contoso Controls"), TypeConverter(typeof(ExpandableObjectConverter))]
        public FilterBarImages Images
        {
            get { return _images; }
            set
            {
                if (_images != null)
                    _images.OnPropertyChanged -= DoLayout;
                _images = value ?? new FilterBarImages();
                _images.OnPropertyChanged += DoLayout;
                DoLayout();
            }
        }

        [Category("Contoso Controls"), TypeConverter(typeof(ExpandableObjectConverter))]
        public Messages Messages
        {
            get { return _messages; }
            set { _messages = value ?? new Messages(); }
        }

        [Category("Contoso Controls"), TypeConverter(typeof(ExpandableObjectConverter))]
        public FilterBarTexts Texts
        {
            get { return _texts; }
            set
            {
                if (_texts != null)
                    _texts.OnPropertyChanged -= DoLayout;
                _texts = value ?? new FilterBarTexts();
                _texts.OnPropertyChanged += DoLayout;
                DoLayout();
            }
        }

        /// <summary>
        /// Aktion, welche bei Return in der Eingabe ausgeführt wird.
        /// </summary>
        [Category("Contoso Controls"), DefaultValue(ActionOnReturn.Filter), Description("Aktion, welche bei Return in der Eingabe ausgeführt wird.")]
        public ActionOnReturn StandardAction
        {
            get { return _standardAction; }
            set { _standardAction = value; }
        }

        /// <summary>
        /// Zusätzliche Buttons, welche links (Before) oder rechts der Filtereinstellungen angezeigt werden.
        /// </summary>
        [Browsable(false)]
        public ExtraButtonList ExtraButtons
        {
            get { return _extraButtons; }
            set
            {
                if (_extraButtons != null)
                {
                    _extraButtons.OnChange -= DoLayout;
                    // Buttons of the old list leave the panel. DoLayout adds the new ones.
                    foreach (ExtraButton button in _extraButtons)
                        _panel.Controls.Remove(button.Button);
                }
                _extraButtons = value ?? new ExtraButtonList();
                _extraButtons.OnChange += DoLayout;
                DoLayout();
            }
        }

        /// <summary>
        /// Der Suchtext.
        /// </summary>
        [Browsable(false)]
        public string InputText
        {
            get { return _txtInput.Text; }
            set { _txtInput.Text = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hebt Filter und erweiterten Filter auf und leert die Eingabe.
        /// </summary>
        public void ResetFilter()
        {
            _txtInput.Text = "";
            _extendedFilterActive = false;
            GridView view = GetView();
            if (view != null)
                view.ActiveFilterString = "";
            NeedFilterCount();
        }

        /// <summary>
        /// Meldet die aktuellen Zahlen über <see cref="OnDataFiltered"/>.
        /// </summary>
        public void NeedFilterCount()
        {
            // Nothing is counted while no handler is attached.
            if (OnDataFiltered == null)
                return;
            int dataCount = 0, viewCount = 0;
            DataTable table = GetTable();
            GridView view = GetView();
            if (table != null && view != null)
            {
                // Select() without arguments returns the table's current rows, which serve as the
                // total.
                dataCount = table.Select().Length;
                viewCount = view.RowCount;
            }
            // The filtered-out count is derived: total minus visible. Example: 120 rows with 45
            // shown reports 120, 75, 45. With no table or view, all three counts are 0.
            OnDataFiltered(dataCount, dataCount - viewCount, viewCount);
        }

        /// <summary>
        /// Sucht die Eingabe ab der Zelle nach der fokussierten und fokussiert den Treffer.
        /// </summary>
        public void Search()
        {
            GridView view = GetView();
            string text = _txtInput.Text;
            if (view == null || string.IsNullOrEmpty(text))
                return;
            // Both sides are lowercased with the current culture, so the search ignores case.
            text = text.ToLower();

            List<GridColumn> columns = VisibleColumns(view);
            int rowCount = view.RowCount;
            if (columns.Count == 0 || rowCount == 0)
            {
                ShowNotFound();
                return;
            }

            // Die Suche beginnt nach der fokussierten Zelle und läuft einmal rund um das Grid, so
            // dass wiederholtes Suchen zum nächsten Treffer springt.
            int startRow = view.FocusedRowHandle >= 0 ? view.FocusedRowHandle : 0;
            // If the focused column is not among the visible ones, IndexOf gives -1 and the search
            // starts at the first column of the focused row. After the last column, the start
            // index spills into the next row. Example: 4 columns with the focus on row 1, column 3
            // gives start 1*4+4 = 8, which is row 2, column 0.
            int startColumn = view.FocusedRowHandle >= 0 ? columns.IndexOf(view.FocusedColumn) + 1 : 0;
            int cells = rowCount * columns.Count;
            int start = startRow * columns.Count + startColumn;
            for (int i = 0; i < cells; i++)
            {
                // The modulo wraps past the last cell back to row 0, so each cell is checked
                // exactly once and the focused cell itself comes last.
                int cell = (start + i) % cells;
                int row = cell / columns.Count;
                GridColumn column = columns[cell % columns.Count];
                // The match is on the displayed text, not the raw value, so formatted numbers and
                // dates are found as the user sees them.
                if (view.GetRowCellDisplayText(row, column).ToLower().IndexOf(text) != -1)
                {
                    view.FocusedRowHandle = row;
                    view.FocusedColumn = column;
                    view.MakeRowVisible(row);
                    return;
                }
            }
            ShowNotFound();
        }

        /// <summary>
        /// Zeigt nur noch die Zeilen, welche die Eingabe enthalten und dem erweiterten Filter entsprechen.
        /// </summary>
        public void Filter()
        {
            GridView view = GetView();
            DataTable table = GetTable();
            if (view == null || table == null)
                return;

            List<string> conditions = new List<string>();
            if (_extendedFilterActive && _extendedFilter != null)
            {
                foreach (DataRow row in _extendedFilter.FilterValues.Rows)
                    conditions.Add(ValueCondition(row["fieldname"].ToString(), row["value"], Type.GetType(row["dataType"].ToString()) ?? typeof(string)));
            }

            string text = _txtInput.Text;
            if (!string.IsNullOrEmpty(text))
            {
                List<string> matches = new List<string>();
                foreach (GridColumn column in VisibleColumns(view))
                {
                    // Columns without a field name, or whose field is not in the table, cannot
                    // appear in a filter expression and are skipped.
                    if (string.IsNullOrEmpty(column.FieldName) || !table.Columns.Contains(column.FieldName))
                        continue;
                    string condition = TextCondition(column.FieldName, table.Columns[column.FieldName].DataType, text);
                    if (condition != null)
                        matches.Add(condition);
                }
                // If no visible column can take the input (for example, letters typed while only
                // numeric columns are shown), "1 = 0" makes the filter show no rows instead of
                // silently dropping the text condition.
                conditions.Add(matches.Count == 0 ? "1 = 0" : "(" + string.Join(" OR ", matches.ToArray()) + ")");
            }

            // The text match across columns is an OR group, combined by AND with each extended
            // filter condition. With no conditions the empty string clears the filter.
            view.ActiveFilterString = string.Join(" AND ", conditions.ToArray());
            NeedFilterCount();
        }

        /// <summary>
        /// Exportiert die Ansicht in eine Datei des Formats (xls, xlsx, html, pdf, rtf, txt) und meldet das Ergebnis.
        /// </summary>
        public bool Export(string format, string fileName)
        {
            bool success = false;
            List<KeyValuePair<GridColumn, RepositoryItem>> swapped = new List<KeyValuePair<GridColumn, RepositoryItem>>();
            try
            {
                GridView view = GetView();
                // Häkchen-Spalten werden mit den Texten für Ja/Nein/unbestimmt exportiert.
                foreach (GridColumn column in view.Columns)
                {
                    RepositoryItemCheckEdit check = column.RealColumnEdit as RepositoryItemCheckEdit;
                    if (check == null)
                        continue;
                    // Stores ColumnEdit rather than RealColumnEdit, so the restore puts back
                    // exactly what was assigned before, even null.
                    swapped.Add(new KeyValuePair<GridColumn, RepositoryItem>(column, column.ColumnEdit));
                    // Check columns get a temporary lookup editor, so the export writes the
                    // configured texts instead of check boxes.
                    column.ColumnEdit = CheckTextEditor(check);
                }

                switch (format)
                {
                    case "xls": _gridControl.ExportToXls(fileName); break;
                    case "xlsx": _gridControl.ExportToXlsx(fileName); break;
                    case "html": _gridControl.ExportToHtml(fileName); break;
                    case "pdf": _gridControl.ExportToPdf(fileName); break;
                    case "rtf": _gridControl.ExportToRtf(fileName); break;
                    case "txt": _gridControl.ExportToText(fileName); break;
                    // An unknown format throws here and, like every other exception in this block,
                    // ends as a failed export.
                    default: throw new ArgumentException(format);
                }
                // Success also requires that the file exists afterwards.
                success = File.Exists(fileName);
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                // Runs on success and on failure, so the grid always returns to its own editors.
                foreach (KeyValuePair<GridColumn, RepositoryItem> pair in swapped)
                    pair.Key.ColumnEdit = pair.Value;
            }

            if (success)
                MessageBox.Show(_messages.ExportSuccessText.Replace("#1", Path.GetFileName(fileName)).Replace("#2", fileName),
                                _messages.ExportSuccessCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(_messages.ExportNotSuccessText.Replace("#1", Path.GetFileName(fileName)).Replace("#2", fileName),
                                _messages.ExportNotSuccessCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return success;
        }

        #endregion

        #region Private Methods

        private GridView GetView()
        {
            // Only a GridView main view is supported. With any other view type, the search, filter
            // and count functions do nothing.
            return _gridControl == null ? null : _gridControl.MainView as GridView;
        }

        private DataTable GetTable()
        {
            if (_gridControl == null || _gridControl.DataSource == null)
                return null;
            DataSet dataSet = _gridControl.DataSource as DataSet;
            if (dataSet != null)
                return dataSet.Tables.Contains(_gridControl.DataMember) ? dataSet.Tables[_gridControl.DataMember] : null;
            return _gridControl.DataSource as DataTable;
        }

        private static List<GridColumn> VisibleColumns(GridView view)
        {
            List<GridColumn> columns = new List<GridColumn>();
            foreach (GridColumn column in view.Columns)
                if (column.Visible)
                    columns.Add(column);
            // Sorted by VisibleIndex so the search order and the filter columns follow the
            // on-screen column order rather than the collection order.
            columns.Sort(delegate(GridColumn a, GridColumn b) { return a.VisibleIndex.CompareTo(b.VisibleIndex); });
            return columns;
        }

        private void ShowNotFound()
        {
            MessageBox.Show(_messages.NotFoundText, _messages.NotFoundCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Bedingung für die Eingabe in einer Spalte: Texte enthalten sie, andere Typen sind ihr gleich.
        /// Null, wenn die Eingabe nicht in den Typ der Spalte passt.
        /// </summary>
        private static string TextCondition(string field, Type type, string text)
        {
            if (type == typeof(string))
                return string.Format("[{0}] LIKE '%{1}%'", field, EscapeLike(text));
            object value;
            if (!TryParse(text, type, out value))
                return null;
            return ValueCondition(field, value, type);
        }

        /// <summary>
        /// Bedingung für einen Wert des erweiterten Filters. Ein leerer Wert passt nur zu leeren Zellen.
        /// </summary>
        private static string ValueCondition(string field, object value, Type type)
        {
            // An empty value matches only empty cells. For strings an empty string counts as empty
            // too, besides NULL.
            if (value == null || value == DBNull.Value || value.ToString().Length == 0)
                return type == typeof(string)
                    ? string.Format("([{0}] IS NULL OR [{0}] = '')", field)
                    : string.Format("[{0}] IS NULL", field);
            if (type == typeof(string))
                return string.Format("[{0}] LIKE '%{1}%'", field, EscapeLike(value.ToString()));

            object typed = value;
            // A string value that does not parse into the column type yields "1 = 0", so that
            // condition matches no row.
            if (value is string && !TryParse((string)value, type, out typed))
                return "1 = 0";
            if (type == typeof(DateTime))
            {
                DateTime day = Convert.ToDateTime(typed).Date;
                // A date matches the whole day: from midnight up to, but not including, the next
                // midnight. The invariant culture and the #MM/dd/yyyy# form keep the literal
                // independent of the user's date format.
                return string.Format(CultureInfo.InvariantCulture, "([{0}] >= #{1:MM/dd/yyyy}# AND [{0}] < #{2:MM/dd/yyyy}#)", field, day, day.AddDays(1));
            }
            if (type == typeof(bool))
                return string.Format("[{0}] = {1}", field, (bool)typed ? "True" : "False");
            // The invariant culture writes numbers with a decimal point. Input parsed as "1,5"
            // under a German culture becomes the literal 1.5.
            return string.Format(CultureInfo.InvariantCulture, "[{0}] = {1}", field, typed);
        }

        private static bool TryParse(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(bool))
                {
                    // Only "1", "0", "true" and "false" (any case) are accepted. Anything else
                    // leaves value null and returns false, so the column is left out of the text
                    // filter.
                    if (text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase))
                        value = true;
                    else if (text == "0" || string.Equals(text, "false", StringComparison.OrdinalIgnoreCase))
                        value = false;
                    return value != null;
                }
                // User input is parsed with the current culture. Any parse or conversion exception
                // is caught and reported as false.
                value = type == typeof(DateTime)
                    ? DateTime.Parse(text, CultureInfo.CurrentCulture)
                    : Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string EscapeLike(string text)
        {
            System.Text.StringBuilder escaped = new System.Text.StringBuilder();
            foreach (char c in text)
            {
                // Wildcards and brackets are wrapped in brackets so LIKE treats them literally,
                // and a single quote is doubled so it stays inside the string literal. Example:
                // "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil".
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    escaped.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Ein Editor, welcher die Werte einer Häkchen-Spalte als die Export-Texte anzeigt.
        /// </summary>
        private RepositoryItemLookUpEdit CheckTextEditor(RepositoryItemCheckEdit check)
        {
            DataTable values = new DataTable();
            values.Columns.Add("value", typeof(object));
            values.Columns.Add("text", typeof(string));
            // One row each for the checked and unchecked values. DBNull stands for the
            // indeterminate state.
            values.Rows.Add(check.ValueChecked, _texts.CheckEdit_ValueCheckedText);
            values.Rows.Add(check.ValueUnchecked, _texts.CheckEdit_ValueUnCheckedText);
            values.Rows.Add(DBNull.Value, _texts.CheckEdit_ValueGrayedText);
            RepositoryItemLookUpEdit lookUp = new RepositoryItemLookUpEdit();
            lookUp.DataSource = values;
            lookUp.ValueMember = "value";
            lookUp.DisplayMember = "text";
            // Values matching none of the rows are shown with the indeterminate text.
            lookUp.NullText = _texts.CheckEdit_ValueGrayedText;
            return lookUp;
        }

        /// <summary>
        /// Ordnet die Elemente nebeneinander an: Extra-Buttons mit Before, Eingabe, Suchen, Filtern,
        /// Zurücksetzen, erweiterter Filter, Export, übrige Extra-Buttons.
        /// </summary>
        private void DoLayout()
        {
            // The constructor assigns these five properties one after another, and each setter
            // calls DoLayout. Until the last one, ExtraButtons, is set, layout returns here.
            if (_texts == null || _images == null || _buttonStyle == null || _exportModes == null || _extraButtons == null)
                return;

            _lblInput.Text = _texts.Input;
            SetButton(_btnSearch, _texts.Search, _images.Search, _allowSearch);
            SetButton(_btnFilter, _texts.Filter, _images.Filter, true);
            SetButton(_btnReset, _texts.Reset, _images.Reset, _allowReset);
            SetButton(_btnExtendedFilter, _texts.ExtendedFilter, _images.ExtendedFilter, _allowExtendedFilter);
            SetButton(_btnExport, _texts.Export, _images.Export, _allowExport && ExportItems().Count > 0);

            // Sichtbarkeit nach den Einstellungen, denn Visible meldet false, solange die Leiste selbst nicht angezeigt wird.
            List<KeyValuePair<Control, bool>> order = new List<KeyValuePair<Control, bool>>();
            foreach (ExtraButton extra in _extraButtons)
                if (extra.Before)
                    order.Add(new KeyValuePair<Control, bool>(extra.Button, true));
            order.Add(new KeyValuePair<Control, bool>(_lblInput, true));
            order.Add(new KeyValuePair<Control, bool>(_txtInput, true));
            order.Add(new KeyValuePair<Control, bool>(_btnSearch, _allowSearch));
            order.Add(new KeyValuePair<Control, bool>(_btnFilter, true));
            order.Add(new KeyValuePair<Control, bool>(_btnReset, _allowReset));
            order.Add(new KeyValuePair<Control, bool>(_btnExtendedFilter, _allowExtendedFilter));
            order.Add(new KeyValuePair<Control, bool>(_btnExport, _allowExport && ExportItems().Count > 0));
            foreach (ExtraButton extra in _extraButtons)
                if (!extra.Before)
                    order.Add(new KeyValuePair<Control, bool>(extra.Button, true));

            int x = 3;
            foreach (KeyValuePair<Control, bool> item in order)
            {
                Control control = item.Key;
                // Extra buttons join the panel on their first layout. Dock is reset so that Left
                // and Top take effect.
                if (control.Parent != _panel)
                {
                    control.Dock = DockStyle.None;
                    _panel.Controls.Add(control);
                }
                // Hidden controls stay in the panel but take no horizontal space.
                if (!item.Value)
                    continue;
                control.Left = x;
                // Centered vertically in the bar, never above its top edge.
                control.Top = Math.Max(0, (this.Height - control.Height) / 2);
                x += control.Width + 3;
            }
            // The width includes the trailing 3-pixel gap after the last control.
            if (_autoSize)
                this.Width = x;
        }

        private void SetButton(SimpleButton button, string text, Image image, bool visible)
        {
            button.Text = text;
            button.Image = image;
            button.ImageLocation = ImageLocation.MiddleLeft;
            button.Visible = visible;
            if (string.IsNullOrEmpty(text))
            {
                // Without text the width is the default width plus the image width. With text the
                // image width is not added.
                button.Width = _buttonStyle.ButtonDefaultWidth + (image == null ? 0 : image.Width);
            }
            else
            {
                using (Graphics graphics = button.CreateGraphics())
                    button.Width = Convert.ToInt32(graphics.MeasureString(text, button.Font).Width) + _buttonStyle.ButtonMarginWidth;
            }
        }

        /// <summary>
        /// Die erlaubten Export-Formate als Menüeinträge; Tag ist das Format.
        /// </summary>
        private List<ToolStripMenuItem> ExportItems()
        {
            List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
            if (_exportModes.AllowExcel) items.Add(ExportItem(_texts.Export_Excel, _images.Export_Excel, "xls"));
            if (_exportModes.AllowExcel2007) items.Add(ExportItem(_texts.Export_Excel2007, _images.Export_Excel2007, "xlsx"));
            if (_exportModes.AllowHtml) items.Add(ExportItem(_texts.Export_Html, _images.Export_Html, "html"));
            if (_exportModes.AllowPdf) items.Add(ExportItem(_texts.Export_Pdf, _images.Export_Pdf, "pdf"));
            if (_exportModes.AllowRtf) items.Add(ExportItem(_texts.Export_Rtf, _images.Export_Rtf, "rtf"));
            if (_exportModes.AllowText) items.Add(ExportItem(_texts.Export_Text, _images.Export_Text, "txt"));
            return items;
        }

        private ToolStripMenuItem ExportItem(string text, Image image, string format)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image, exportItem_Click);
            item.Tag = format;
            return item;
        }

        #endregion

        #region Control

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            // Marked handled so Return is not processed further by the text box.
            e.Handled = true;
            // Return starts a search only when search is allowed. Otherwise it filters, even if
            // StandardAction is Search.
            if (_standardAction == ActionOnReturn.Search && _allowSearch)
                Search();
            else
                Filter();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            Filter();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetFilter();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (_gridControl == null)
                return;
            // The menu is rebuilt each time, so it reflects the current ExportModes, Texts and
            // Images.
            _exportMenu.Items.Clear();
            _exportMenu.Items.AddRange(ExportItems().ToArray());
            _exportMenu.Show(_btnExport, new Point(0, _btnExport.Height));
        }

        private void exportItem_Click(object sender, EventArgs e)
        {
            // Tag holds the format string that ExportItem assigned.
            string format = (string)((ToolStripMenuItem)sender).Tag;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // Gives a filter string such as "xls|*.xls".
                dialog.Filter = format + "|*." + format;
                dialog.DefaultExt = format;
                dialog.AddExtension = true;
                // Any result other than Cancel starts the export.
                if (dialog.ShowDialog() != DialogResult.Cancel)
                    Export(format, dialog.FileName);
            }
        }

        /// <summary>
        /// Öffnet das Panel des erweiterten Filters unter dem Button.
        /// </summary>
        private void btnExtendedFilter_Click(object sender, EventArgs e)
        {
            if (_gridControl == null)
                return;
            // The panel is created once per grid and kept, so it keeps its values between
            // openings. The GridControl setter discards it.
            if (_extendedFilter == null)
            {
                _extendedFilter = new ucExtendedFilter();
                // Reads the grid at call time, so the panel always gets the current data source.
                _extendedFilter.OnGetDataSource += delegate { return _gridControl == null ? null : _gridControl.DataSource; };
                _extendedFilter.OnClose += extendedFilter_OnClose;
                _extendedFilter.Dock = DockStyle.Fill;
                _extendedFilter.ShowIcons = true;
                _extendedFilter.GridControl = _gridControl;
            }
            // Texts and images are reassigned on every opening, so changes made since the last one
            // take effect.
            _extendedFilter.ColumnText_Column = _texts.ExtendedFilter_Column;
            _extendedFilter.ColumnText_Active = _texts.ExtendedFilter_Active;
            _extendedFilter.ColumnText_Value = _texts.ExtendedFilter_Value;
            _extendedFilter.IsActiveText = _texts.ExtendedFilterActive;
            _extendedFilter.ButtonFilter_Text = _texts.ExtendedFilter_ButtonFilter;
            _extendedFilter.ButtonReset_Text = _texts.ExtendedFilter_ButtonReset;
            _extendedFilter.ButtonClose_Text = _texts.ExtendedFilter_ButtonClose;
            _extendedFilter.ButtonFilter_Image = _images.ExtendedFilter_ButtonFilter;
            _extendedFilter.ButtonReset_Image = _images.ExtendedFilter_ButtonReset;
            _extendedFilter.ButtonClose_Image = _images.ExtendedFilter_ButtonClose;

            _extendedFilterPopup = new Form();
            _extendedFilterPopup.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            _extendedFilterPopup.ShowInTaskbar = false;
            _extendedFilterPopup.StartPosition = FormStartPosition.Manual;
            _extendedFilterPopup.Text = _texts.ExtendedFilter;
            // The window is at least 120 pixels high, even if the panel is lower.
            _extendedFilterPopup.ClientSize = new Size(452, Math.Max(_extendedFilter.Height, 120));
            // Opens directly below the button, in screen coordinates.
            _extendedFilterPopup.Location = _btnExtendedFilter.PointToScreen(new Point(0, _btnExtendedFilter.Height));
            _extendedFilterPopup.Controls.Add(_extendedFilter);
            // Das Panel bleibt erhalten, wenn das Fenster geschlossen wird, damit seine Werte beim nächsten Öffnen noch da sind.
            _extendedFilterPopup.FormClosing += delegate { _extendedFilterPopup.Controls.Remove(_extendedFilter); };
            _extendedFilterPopup.Show(this.FindForm());
        }

        private void extendedFilter_OnClose(bool filter)
        {
            if (_extendedFilterPopup != null)
            {
                // Close raises FormClosing, which removes the panel first. Dispose then does not
                // dispose the panel along with the form.
                _extendedFilterPopup.Close();
                _extendedFilterPopup.Dispose();
                _extendedFilterPopup = null;
            }
            // Nur "Filtern" mit gesetzter Checkbox lässt den erweiterten Filter wirken.
            _extendedFilterActive = filter;
            // Also runs when the extended filter is switched off, so its conditions disappear from
            // the active filter.
            Filter();
        }

        /// <summary>
        /// Ordnet neu an, wenn sich Größen geändert haben (auch durch die Skalierung des Formulars).
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // DoLayout changes sizes and positions, which raises Layout again. The flag stops that
            // recursion.
            if (_inLayout)
                return;
            _inLayout = true;
            try
            {
                DoLayout();
            }
            finally
            {
                _inLayout = false;
            }
        }

        #endregion
    }
}
