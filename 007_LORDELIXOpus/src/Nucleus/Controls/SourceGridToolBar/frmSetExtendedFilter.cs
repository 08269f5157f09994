/*
 * Lets the user edit the extended filter of a SourceGridToolBar. On Load, LoadData scans the
 * toolbar's bound Grid and builds dgvFilter with one title row and one row per visible, filterable
 * source column. Each row has six cells: the source column index, its caption, an Active checkbox,
 * a value editor, and WholeWord and CaseSensitive checkboxes. The kind of value editor is chosen
 * from the view type of the column's first data cell. Two nested controllers and a combo handler
 * tick Active when the user enters a value; the flags _fLoadData and _fChangeActiveFlag stop this
 * while the form itself is setting values. OK replaces the toolbar's ExtendedFilter with one built
 * from the active rows; Cancel only sets CancelInput.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar
{
    [System.ComponentModel.Description("Dieses Formular dient zum Einstellen des erweiterten Filters einer SourceGridToolBar." +
        "Dazu werden alle Spalten des gebundenen SourceGrids analysiert und deren Filtermöglichkeiten" +                             
        "hier angezeigt.")]
    public partial class frmSetExtendedFilter : Form
    {
        /// <summary>
        /// Toolbar that owns this dialog. It supplies the source Grid and the language texts, and
        /// it receives the new ExtendedFilter on OK.
        /// </summary>
        SourceGridToolBar _parent;
        /// <summary>
        /// _fChangeActiveFlag is true while CheckBoxCell_ValueChangedEvent resets cells, so the
        /// text controller and the combo handler do not tick Active again. _fLoadData is true
        /// during LoadData, so values set while building are not treated as user edits.
        /// </summary>
        protected internal bool _fChangeActiveFlag, _fLoadData;
        /// <summary>
        /// Set only by the Cancel button. It stays false when the form closes through OK or any
        /// other way.
        /// </summary>
        private bool _fCancelInput;
        /// <summary>
        /// Cap on the list of distinct values, counting the leading empty entry. With 49 distinct
        /// values the list has 50 entries and becomes a combo; with 50 distinct values it has 51
        /// and the column falls back to a free-text box.
        /// </summary>
        int _maxValuesInColumn = 50;

        /// <summary>
        /// parent must not be null, because Load calls it before doing anything else.
        /// </summary>
        public frmSetExtendedFilter(SourceGridToolBar parent)
        {
            InitializeComponent();
            this._parent = parent;
        }

        /// <summary>
        /// Read by the caller after the form has closed, to tell Cancel apart from OK. No
        /// DialogResult is set by either button.
        /// </summary>
        protected internal bool CancelInput
        {
            get { return _fCancelInput; }
        }
        /// <summary>
        /// Applies the translated texts to the designer controls first, then builds the filter grid
        /// from the toolbar's current Grid and ExtendedFilter.
        /// </summary>
        private void frmSetExtendedFilter_Load(object sender, EventArgs e)
        {
            _parent.SetLanguageTexts(this);
            LoadData();
        }

        /// <summary>
        /// Builds a brand-new ExtendedFilter instead of editing the old one. Rows whose Active cell
        /// is unchecked are left out entirely, so any values typed into them are dropped. For
        /// example, three rows with only the second one active give a filter with one Column.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            _parent.ExtendedFilter = new ExtendedFilter();
            ExtendedFilter.Column oColumn = null;
            _parent.ExtendedFilter.AllValues = chkAllValues.Checked;
            // Starts after the title row, so only the rows built by LoadData are read.
            for (int iRow = dgvFilter.FixedRows; iRow < dgvFilter.Rows.Count; iRow++)
            {
                if (Convert.ToBoolean(dgvFilter[iRow, 2].Value) == true)
                {
                    oColumn = new ExtendedFilter.Column();
                    // Column 0 holds the source grid column index that LoadData wrote into the row
                    // header.
                    oColumn.Index = Convert.ToInt32(dgvFilter[iRow, 0].Value);
                    oColumn.Name = Convert.ToString(dgvFilter[iRow, 1].Value);
                    oColumn.Active = Convert.ToBoolean(dgvFilter[iRow, 2].Value);
                    // Records the View type of the value cell: Cell for free text, CheckBox, or
                    // ComboBox. A text column offered as a list of distinct values is therefore
                    // stored with the ComboBox view type.
                    oColumn.ColumnType = dgvFilter[iRow, 3].View.GetType();
                    oColumn.Value = dgvFilter[iRow, 3].Value;
                    oColumn.WholeWord = Convert.ToBoolean(dgvFilter[iRow, 4].Value);
                    oColumn.CaseSensitive = Convert.ToBoolean(dgvFilter[iRow, 5].Value);
                    _parent.ExtendedFilter.Columns.Add(oColumn);
                }
            }
            // Closes without a DialogResult; CancelInput stays false here.
            Close();
        }

        /// <summary>
        /// Controller for the Active checkbox (column 2) and for checkbox value cells (column 3).
        /// It is also attached to WholeWord and CaseSensitive (columns 4 and 5) when the value cell
        /// is a plain text cell. Clicking Active off resets the row; clicking any other column it
        /// is attached to ticks Active.
        /// </summary>
        internal class CheckBoxCell_ValueChangedEvent : SourceGrid.Cells.Controllers.CheckBox
        {
            frmSetExtendedFilter parent;
            public CheckBoxCell_ValueChangedEvent(frmSetExtendedFilter parent)
            {
                this.parent = parent;
            }

            public override void OnClick(SourceGrid.CellContext sender, EventArgs e)
            {
                // After the base handler runs, the cell's value is inverted here, unless the form
                // is still loading.
                base.OnClick(sender, e);
                if (parent._fLoadData == true)
                    return;
                // Raised before any cells change, so that clearing the value cell below does not
                // make TextCell_ValueChangedEvent or the combo handler tick Active again.
                parent._fChangeActiveFlag = true;
                sender.Value = !Convert.ToBoolean(sender.Value);
                // Column 2 is Active. Only unchecking it resets the row; checking it changes
                // nothing else.
                if (sender.Position.Column == 2)
                {
                    if (Convert.ToBoolean(parent.dgvFilter[sender.Position.Row, sender.Position.Column].Value) == false)
                    {
                        // The value cell's view type decides the reset value: null for text, false
                        // for a checkbox, and index 0 for a combo.
                        System.Type oType = parent.dgvFilter[sender.Position.Row, sender.Position.Column + 1].View.GetType();
                        if (oType == typeof(SourceGrid.Cells.Views.Cell))
                            parent.dgvFilter[sender.Position.Row, sender.Position.Column + 1].Value = null;
                        else if (oType == typeof(SourceGrid.Cells.Views.CheckBox))
                            parent.dgvFilter[sender.Position.Row, sender.Position.Column + 1].Value = false;
                        else if (oType == typeof(SourceGrid.Cells.Views.ComboBox))
                        {
                            // Failures are swallowed, for example when the editor is not a
                            // SourceGrid ComboBox editor or its list is empty.
                            try
                            {
                                // The combo editor's underlying DevAgeComboBox is moved to its
                                // first entry, and the cell takes that entry's text.
                                DevAge.Windows.Forms.DevAgeComboBox control = ((SourceGrid.Cells.Editors.ComboBox)parent.dgvFilter[sender.Position.Row, sender.Position.Column + 1].Editor).Control;
                                control.SelectedIndex = 0;
                                parent.dgvFilter[sender.Position.Row, sender.Position.Column + 1].Value = control.SelectedText;
                            }
                            catch { }
                        }
                        else if (oType == typeof(SourceGrid.Cells.Views.Button) ||
                                 oType == typeof(SourceGrid.Cells.Views.ColumnHeader) ||
                                 oType == typeof(SourceGrid.Cells.Views.Header) ||
                                 oType == typeof(SourceGrid.Cells.Views.Link) ||
                                 oType == typeof(SourceGrid.Cells.Views.MultiImages) ||
                                 oType == typeof(SourceGrid.Cells.Views.RowHeader))
                            return;
                        else
                        {
                            try
                            {
                                // For any other view type, a null value is tried and any failure
                                // is ignored.
                                parent.dgvFilter[sender.Position.Row, sender.Position.Column + 1].Value = null;
                            }
                            catch { }
                        }

                        // An inactive row also loses its WholeWord and CaseSensitive settings.
                        parent.dgvFilter[sender.Position.Row, 4].Value = false;
                        parent.dgvFilter[sender.Position.Row, 5].Value = false;
                    }
                }
                else
                    parent.dgvFilter[sender.Position.Row, 2].Value = true;
                // From here on, user edits mark rows active again.
                parent._fChangeActiveFlag = false;
            }
        }

        /// <summary>
        /// Controller for free-text value cells. Any change made by the user ticks the row's Active
        /// checkbox in column 2.
        /// </summary>
        internal class TextCell_ValueChangedEvent : SourceGrid.Cells.Controllers.ControllerBase
        {
            frmSetExtendedFilter parent;
            public TextCell_ValueChangedEvent(frmSetExtendedFilter parent)
            {
                this.parent = parent;
            }
            public override void OnValueChanged(SourceGrid.CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);
                if (parent._fLoadData == true)
                    return;
                // Skipped while the checkbox controller is clearing the cell, so an unchecked row
                // does not become active again.
                if (parent._fChangeActiveFlag == false)
                    parent.dgvFilter[sender.Position.Row, 2].Value = true;
            }
        }

        /// <summary>
        /// Runs in two passes over the source Grid's columns. The first pass only counts rows, so
        /// that dgvFilter can be sized. The second pass fills one row per counted column and
        /// restores the settings from the existing ExtendedFilter.
        /// </summary>
        private void LoadData()
        {
            try
            {
                // ExtendedFilter may be null before any filter has been set. The exception is then
                // swallowed, and the checkbox keeps its designer default, which is checked.
                chkAllValues.Checked = _parent.ExtendedFilter.AllValues;
            }
            catch { }

            // Row indexes of dgvFilter rows to delete once building is finished. They are
            // collected for image cells that have no Tag.
            List<int> mustRemove = new List<int>();
            
            // Without a bound Grid, the filter grid is left empty.
            if (_parent.Grid != null)
            {
                // Stops the controllers from reacting to values assigned during building.
                _fLoadData = true;
                System.Type itemType;
                int iItemCount = 0;
                int iFixedColumns = 0;
                try
                {
                    // Finds where the data columns begin. Each fixed column adds one. A Header or
                    // RowHeader cell at i restarts the count at i + 1. Example: FixedColumns 2,
                    // header at column 1: after i=0 the count is 1, after i=1 it is 2.
                    for (int i = 0; i < _parent.Grid.FixedColumns; i++)
                    {
                        try
                        {
                            // Compares the type of the cell itself, not its View. A missing cell
                            // throws, and that column is then not counted.
                            itemType = _parent.Grid[_parent.Grid.FixedRows, i].GetType();
                            if(itemType == typeof(SourceGrid.Cells.Header) || itemType == typeof(SourceGrid.Cells.RowHeader))
                                iFixedColumns = i;
                            iFixedColumns++;
                        }
                        catch { }
                    }
                }
                catch { }

                // Counting pass. It uses the same skip rules as the building pass so that the
                // sizes match: header-like, button, link and image-list views, and hidden columns.
                // A column whose first data cell cannot be read is not counted.
                for (int col = iFixedColumns; col < _parent.Grid.Columns.Count; col++)
                {
                    try
                    {
                        // Only the first data row (index FixedRows) is inspected to decide a
                        // column's kind.
                        itemType = _parent.Grid[_parent.Grid.FixedRows, col].View.GetType();
                        if (itemType == typeof(SourceGrid.Cells.Views.Button) ||
                             itemType == typeof(SourceGrid.Cells.Views.ColumnHeader) ||
                             itemType == typeof(SourceGrid.Cells.Views.Header) ||
                             itemType == typeof(SourceGrid.Cells.Views.Link) ||
                             itemType == typeof(SourceGrid.Cells.Views.MultiImages) ||
                             itemType == typeof(SourceGrid.Cells.Views.RowHeader))
                            continue;
                        else if (_parent.Grid.Columns[col].Visible == false)
                            continue;
                        iItemCount++;
                    }
                    catch { }
                }


                // One title row plus one row per counted column, with six columns.
                dgvFilter.Redim(iItemCount + 1, 6);
                dgvFilter.FixedColumns = 1;
                dgvFilter.FixedRows = 1;

                // title
                int leftRow = 1;
                SourceGrid.Cells.ColumnHeader headerCell = new SourceGrid.Cells.ColumnHeader();
                headerCell.AutomaticSortEnabled = false;

                // Here leftRow serves as a column index. It fills the five title cells of row 0,
                // columns 1 to 5, with translated captions.
                dgvFilter[0, leftRow] = new SourceGrid.Cells.ColumnHeader();
                dgvFilter[0, leftRow].View = new SourceGrid.Cells.Views.Header();
                dgvFilter[0, leftRow].Value = _parent.GetLanguageText("column_t");
                dgvFilter.Columns[leftRow].AutoSizeMode = SourceGrid.AutoSizeMode.EnableStretch | SourceGrid.AutoSizeMode.EnableAutoSize;

                leftRow++;
                dgvFilter[0, leftRow] = new SourceGrid.Cells.ColumnHeader();
                dgvFilter[0, leftRow].View = new SourceGrid.Cells.Views.Header();
                dgvFilter[0, leftRow].Value = _parent.GetLanguageText("filteractive_t");
                dgvFilter.Columns[leftRow].AutoSizeMode = SourceGrid.AutoSizeMode.EnableStretch | SourceGrid.AutoSizeMode.EnableAutoSize;

                leftRow++;
                dgvFilter[0, leftRow] = new SourceGrid.Cells.ColumnHeader();
                dgvFilter[0, leftRow].View = new SourceGrid.Cells.Views.Header();
                dgvFilter[0, leftRow].Value = _parent.GetLanguageText("value_t");
                dgvFilter.Columns[leftRow].AutoSizeMode = SourceGrid.AutoSizeMode.EnableStretch | SourceGrid.AutoSizeMode.EnableAutoSize;

                leftRow++;
                dgvFilter[0, leftRow] = new SourceGrid.Cells.ColumnHeader();
                dgvFilter[0, leftRow].View = new SourceGrid.Cells.Views.Header();
                dgvFilter[0, leftRow].Value = _parent.GetLanguageText("wholeword_t");
                dgvFilter.Columns[leftRow].AutoSizeMode = SourceGrid.AutoSizeMode.EnableStretch | SourceGrid.AutoSizeMode.EnableAutoSize;

                leftRow++;
                dgvFilter[0, leftRow] = new SourceGrid.Cells.ColumnHeader();
                dgvFilter[0, leftRow].View = new SourceGrid.Cells.Views.Header();
                dgvFilter[0, leftRow].Value = _parent.GetLanguageText("casesensitive_t");
                dgvFilter.Columns[leftRow].AutoSizeMode = SourceGrid.AutoSizeMode.EnableStretch | SourceGrid.AutoSizeMode.EnableAutoSize;

                // Building pass. iRow advances only for columns that actually get a row.
                int iRow = dgvFilter.FixedRows;
                //to be sure, that no rows counting from start position and with possibility to edit the row
                if (_parent.Grid.Rows.Count - _parent.Grid.FixedRows > 0)
                {
                    // Runs only when the source grid has data rows. Otherwise the rows sized by
                    // Redim stay without cells.
                    for (int col = iFixedColumns; col < _parent.Grid.Columns.Count; col++)
                    {
                        try
                        {
                            // A cell that cannot be read skips the column, just as in the counting
                            // pass.
                            itemType = _parent.Grid[_parent.Grid.FixedRows, col].View.GetType();
                        }
                        catch
                        {
                            continue;
                        }
                        if (itemType == typeof(SourceGrid.Cells.Views.Button) ||
                                itemType == typeof(SourceGrid.Cells.Views.ColumnHeader) ||
                                itemType == typeof(SourceGrid.Cells.Views.Header) ||
                                itemType == typeof(SourceGrid.Cells.Views.Link) ||
                                itemType == typeof(SourceGrid.Cells.Views.MultiImages) ||
                                itemType == typeof(SourceGrid.Cells.Views.RowHeader))
                            continue;

                        if (_parent.Grid.Columns[col].Visible == false)
                            continue;

                        leftRow = 0;
                        // The row header stores the source column index. btnOk_Click reads it back
                        // as Index, and it is also used below as a fallback lookup key.
                        dgvFilter[iRow, leftRow] = new SourceGrid.Cells.RowHeader();
                        dgvFilter[iRow, leftRow].Value = col;

                        leftRow = 1;
                        // Caption is the source grid's row-0 value. When that is empty and the
                        // column has a Tag, the translated Tag text is used instead.
                        dgvFilter[iRow, leftRow] = new SourceGrid.Cells.Cell();
                        dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.Cell();
                        if ((_parent.Grid[0, col].Value == null || _parent.Grid[0, col].Value.ToString().Length == 0) &&
                            _parent.Grid.Columns[col].Tag != null)
                            dgvFilter[iRow, leftRow].Value = _parent.GetLanguageText(_parent.Grid.Columns[col].Tag.ToString());
                        else
                            dgvFilter[iRow, leftRow].Value = _parent.Grid[0, col].Value;


                        // Matches the stored filter column first by caption, then by index. When
                        // there is no filter or no match, oColumn stays null, and each restore
                        // below fails inside its try and keeps the defaults.
                        ExtendedFilter.Column oColumn = null;
                        if (_parent.ExtendedFilter != null)
                        {
                            oColumn = _parent.ExtendedFilter.GetColumn(Convert.ToString(dgvFilter[iRow, 1].Value));
                            if (oColumn == null)
                                oColumn = _parent.ExtendedFilter.GetColumn(Convert.ToInt32(dgvFilter[iRow, 0].Value));
                        }

                        leftRow = 2;
                        // Active checkbox, false by default. Its Tag keeps a reference to its
                        // view.
                        dgvFilter[iRow, leftRow] = new SourceGrid.Cells.CheckBox(null, false);
                        dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.CheckBox();
                        dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;
                        dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
                        dgvFilter[iRow, leftRow].AddController(new CheckBoxCell_ValueChangedEvent(this));
                        
                        try
                        {
                            dgvFilter[iRow, leftRow].Value = oColumn.Active;
                        }
                        catch {
                        }

                        leftRow = 3;
                        try
                        {
                            // Text columns collect the distinct values of all data rows. A short
                            // list becomes a combo; otherwise a free-text box is used.
                            if (itemType == typeof(SourceGrid.Cells.Views.Cell)) // textbox (or something like checkbox as text)
                            {
                                List<string> items = new List<string>();
                                // The leading empty entry allows "no value" to be picked. It is
                                // also why a final count of 1 means no values were found.
                                items.Add("");
                                for (int row = _parent.Grid.FixedRows; row < _parent.Grid.Rows.Count; row++)
                                {
                                    try
                                    {
                                        System.Type cellType = _parent.Grid[row, col].GetType();
                                        // Image cells contribute their Tag text instead of their
                                        // Value. A Tag longer than 25 characters switches the
                                        // column to free text. An image cell with no Tag marks
                                        // this filter row for removal.
                                        if (cellType == typeof(SourceGrid.Cells.Image))
                                        {
                                            if (_parent.Grid[row, col].Tag != null)
                                            {
                                                if (_parent.Grid[row, col].Tag.ToString().Length > 25)
                                                {
                                                    items = null;
                                                    break;
                                                }
                                                if (!items.Contains(_parent.Grid[row, col].Tag.ToString()))
                                                    items.Add(_parent.Grid[row, col].Tag.ToString());
                                                if (items.Count > _maxValuesInColumn)
                                                {
                                                    items = null;
                                                    break;
                                                }
                                            }
                                            else if(mustRemove.Contains(iRow) == false)
                                                mustRemove.Add(iRow);
                                            // Skips the Value check, which applies only to
                                            // non-image cells.
                                            continue;
                                        }
                                        if (_parent.Grid[row, col].Value != null)
                                        {
                                            if (!items.Contains(_parent.Grid[row, col].Value.ToString()))
                                                items.Add(_parent.Grid[row, col].Value.ToString());

                                            // The check runs after each new entry, so the scan
                                            // stops as soon as the cap is passed.
                                            if (items.Count > _maxValuesInColumn)
                                            {
                                                items = null;
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                // Only the empty entry means no values were found, so a free-text
                                // box is used.
                                if (items != null && items.Count == 1)
                                    items = null;
                                if (items == null)
                                {
                                    // Free-text editor. Its changes tick Active through
                                    // TextCell_ValueChangedEvent.
                                    dgvFilter[iRow, leftRow] = new SourceGrid.Cells.Cell();
                                    dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.Cell();
                                    dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;
                                    dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.TextBox(typeof(string));
                                    dgvFilter[iRow, leftRow].AddController(new TextCell_ValueChangedEvent(this));
                                    try
                                    {
                                        // A null oColumn throws here, and the catch leaves the
                                        // value null.
                                        if (oColumn.Value != null)
                                            dgvFilter[iRow, leftRow].Value = oColumn.Value;
                                    }
                                    catch
                                    {
                                        dgvFilter[iRow, leftRow].Value = null;
                                    }
                                }
                                else
                                {
                                    // Distinct-value combo. Unlike the other branches, its Tag
                                    // holds a plain Cell view rather than the cell's own view.
                                    dgvFilter[iRow, leftRow] = new SourceGrid.Cells.Cell();
                                    dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.ComboBox();
                                    dgvFilter[iRow, leftRow].Tag = new SourceGrid.Cells.Views.Cell();
                                    // The combo is a sorted drop-down list. Its selection handler
                                    // ticks Active.
                                    dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.ComboBox(typeof(string), items, false);
                                    dgvFilter[iRow, leftRow].Editor.EditableMode = SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.Focus;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.DropDownStyle = ComboBoxStyle.DropDownList;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.Sorted = true;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.SelectedIndexChanged += new EventHandler(SourceGridComboBox_SelectedIndexChanged);
                                    try
                                    {
                                        if (oColumn.Value != null)
                                        {
                                            ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.SelectedText = oColumn.Value.ToString();
                                            // Restores the stored value both in the combo control
                                            // and in the cell.
                                            dgvFilter[iRow, leftRow].Value = oColumn.Value;
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (itemType == typeof(SourceGrid.Cells.Views.CheckBox)) // checkbox
                            {
                                // Checkbox column: the value cell is itself a checkbox. Because it
                                // is not in column 2, clicking it ticks Active through the same
                                // controller.
                                dgvFilter[iRow, leftRow] = new SourceGrid.Cells.CheckBox(null, false);
                                dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.CheckBox();
                                dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;
                                dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
                                dgvFilter[iRow, leftRow].AddController(new CheckBoxCell_ValueChangedEvent(this));
                                try
                                {
                                    if (oColumn.Value != null)
                                        dgvFilter[iRow, leftRow].Value = oColumn.Value;
                                }
                                catch { }
                            }
                            else if (itemType == typeof(SourceGrid.Cells.Views.ComboBox))// combobox
                            {
                                // Combo column: its choices are copied from the editor of the
                                // source column's first data cell. A failing cast is caught by the
                                // surrounding catch, and the row is still completed.
                                dgvFilter[iRow, leftRow] = new SourceGrid.Cells.Cell();
                                dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.ComboBox();
                                dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;

                                // The source cell's editor must be a SourceGrid ComboBox editor
                                // for its control to be read.
                                DevAge.Windows.Forms.DevAgeComboBox oControl = ((SourceGrid.Cells.Editors.ComboBox)_parent.Grid[_parent.Grid.FixedRows, col].Editor).Control;
                                //  if this one is listdata based
                                if (oControl.DataSource != null)
                                {
                                    // Data-bound combo: it shares the source's DataSource,
                                    // DisplayMember and ValueMember. The stored value is restored
                                    // through SelectedValue.
                                    dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.ComboBox(typeof(string));
                                    dgvFilter[iRow, leftRow].Editor.EditableMode = SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.Focus;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.DataSource = oControl.DataSource;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.DisplayMember = oControl.DisplayMember;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.ValueMember = oControl.ValueMember;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.DropDownStyle = ComboBoxStyle.DropDownList;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.SelectedIndexChanged += new EventHandler(SourceGridComboBox_SelectedIndexChanged);
                                    try
                                    {
                                        if (oColumn.Value != null)
                                        {
                                            dgvFilter[iRow, leftRow].Value = oColumn.Value;
                                            ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.SelectedValue = oColumn.Value;
                                        }
                                    }
                                    catch { }
                                }
                                else // this one is item based
                                {
                                    // Item-based combo: each source item is copied as its string
                                    // text into a sorted drop-down list.
                                    List<string> items = new List<string>();
                                    foreach (var item in oControl.Items)
                                        items.Add(item.ToString());
                                    dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.ComboBox(typeof(string), items, false);
                                    dgvFilter[iRow, leftRow].Editor.EditableMode = SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.Focus;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.DropDownStyle = ComboBoxStyle.DropDownList;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.Sorted = true;
                                    ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.SelectedIndexChanged += new EventHandler(SourceGridComboBox_SelectedIndexChanged);
                                    try
                                    {
                                        if (oColumn.Value != null)
                                        {
                                            ((SourceGrid.Cells.Editors.ComboBox)dgvFilter[iRow, leftRow].Editor).Control.SelectedText = oColumn.Value.ToString();
                                            dgvFilter[iRow, leftRow].Value = oColumn.Value;
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else if (itemType == typeof(SourceGrid.Cells.Views.Button) ||
                                     itemType == typeof(SourceGrid.Cells.Views.ColumnHeader) ||
                                     itemType == typeof(SourceGrid.Cells.Views.Header) ||
                                     itemType == typeof(SourceGrid.Cells.Views.Link) ||
                                     itemType == typeof(SourceGrid.Cells.Views.MultiImages) ||
                                     itemType == typeof(SourceGrid.Cells.Views.RowHeader))
                                continue;
                            else
                            {
                                // default textbox
                                dgvFilter[iRow, leftRow] = new SourceGrid.Cells.Cell();
                                // Any other view type gets a free-text editor, like the text-cell
                                // fallback.
                                dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.Cell();
                                dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;
                                dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.TextBox(typeof(string));
                                dgvFilter[iRow, leftRow].AddController(new TextCell_ValueChangedEvent(this));
                                try
                                {
                                    if (oColumn.Value != null)
                                        dgvFilter[iRow, leftRow].Value = oColumn.Value;
                                }
                                catch
                                {
                                    dgvFilter[iRow, leftRow].Value = null;
                                }
                            }
                        }
                        catch
                        {
                        }


                        // WholeWord checkbox in column 4, restored from the stored filter when
                        // there is one.
                        leftRow = 4;
                        dgvFilter[iRow, leftRow] = new SourceGrid.Cells.CheckBox(null, false);
                        dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.CheckBox();
                        dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;
                        dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
                        try
                        {
                            dgvFilter[iRow, leftRow].Value = oColumn.WholeWord;
                        }
                        catch { }
                        // CaseSensitive checkbox in column 5.
                        leftRow = 5;
                        dgvFilter[iRow, leftRow] = new SourceGrid.Cells.CheckBox(null, false);
                        dgvFilter[iRow, leftRow].View = new SourceGrid.Cells.Views.CheckBox();
                        dgvFilter[iRow, leftRow].Tag = dgvFilter[iRow, leftRow].View;
                        dgvFilter[iRow, leftRow].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
                        try
                        {
                            dgvFilter[iRow, leftRow].Value = oColumn.CaseSensitive;
                        }
                        catch { }

                        // WholeWord and CaseSensitive stay editable only for free-text value
                        // cells, where ticking them also ticks Active. For combo and checkbox
                        // value cells, they are locked.
                        if (dgvFilter[iRow, 3].View.GetType() != typeof(SourceGrid.Cells.Views.Cell))
                        {
                            dgvFilter[iRow, 4].Editor.EnableEdit = false;
                            dgvFilter[iRow, 5].Editor.EnableEdit = false;
                        }
                        else
                        {
                            dgvFilter[iRow, 4].AddController(new CheckBoxCell_ValueChangedEvent(this));
                            dgvFilter[iRow, 5].AddController(new CheckBoxCell_ValueChangedEvent(this));
                        }

                        // Advances only after a row is complete. The columns skipped above do not
                        // consume a row, which keeps the count equal to the first pass.
                        iRow++;
                    }

                    // Corner cell of the filter grid.
                    dgvFilter[0, 0] = new SourceGrid.Cells.Header();
                }

                // Removes rows from the highest index down, so earlier removals do not shift the
                // indexes still waiting. Each index appears once, because of the Contains check
                // when it was added.
                for (int i = mustRemove.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        dgvFilter.Rows.Remove(mustRemove[i]);
                    }
                    catch { }
                }

                // Auto-sizes all columns, then widens the value column to at least 100 pixels so
                // the editors stay usable.
                dgvFilter.Columns.AutoSizeView();
                if(dgvFilter.Columns[3].Width < 100)
                    dgvFilter.Columns[3].Width = 100;
                // Cleared last, so only edits made by the user from now on tick Active.
                _fLoadData = false;
            }
        }

        /// <summary>
        /// Shared by every combo value editor. It ticks the Active cell one column to the left of
        /// the active cell, which relies on value cells sitting in column 3, directly right of
        /// Active in column 2.
        /// </summary>
        void SourceGridComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the checkbox controller resets a combo to its first entry, so
            // unchecking Active is not undone.
            if (_fChangeActiveFlag == true)
                return;
            dgvFilter[dgvFilter.Selection.ActivePosition.Row, dgvFilter.Selection.ActivePosition.Column - 1].Value = true;
        }

        /// <summary>
        /// Leaves the toolbar's ExtendedFilter unchanged and flags the cancel for the caller.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this._fCancelInput = true;
            Close();
        }
    }
}
