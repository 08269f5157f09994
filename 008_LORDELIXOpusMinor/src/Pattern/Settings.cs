/*
 * Lists records from a server in a read-only grid and edits the selected record in the gbSettings
 * group box. Entering a row stores its guid and refills the group box through SetInformation. Add
 * and Change enable the group box controls, and Cancel clears and disables them. Data_Get binds a
 * fetched DataSet through SetDataSource. Data_Set sends values and hands the response to SetData,
 * which rebinds the grid, reselects a row and calls DataChanged on sibling Settings forms in the
 * same TabControl. The fAdd flag separates adding from changing across these paths, and
 * ParameterAdd sends it to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static LORDELIX.Opus.Nucleus.Core.Request;
using LORDELIX.Opus.ServerCom;
using System.Data;
using LORDELIX.Opus.ServerCom.Server_Requests;
using static LORDELIX.Opus.Nucleus.Core;
using System.Drawing;
using Request = LORDELIX.Opus.Nucleus.Core.Request;

namespace LORDELIX.Opus.Minor.Pattern
{
    public partial class Settings : Dialogs
    {

        #region Variables

        /// <summary>
        /// True only while a new record is being entered. btnAdd_Click sets it; RowEnter and Cancel
        /// clear it, and so does SetData unless the request was Order_deletePosition. SetData reads
        /// it to decide whether the guid label holds a real id.
        /// </summary>
        protected internal bool fAdd = false;
        /// <summary>
        /// Guid of the row last entered, kept so dgvData_Sorted can select that row again after
        /// sorting moves it. It starts at 0 until a row is entered.
        /// </summary>
        private int selectedGuid = 0;
        /// <summary>
        /// The control fields are protected internal so derived settings forms can fill and toggle
        /// them; InitializeComponent creates them.
        /// </summary>
        protected internal Label lblDatagridHeader;
        protected internal Panel pnlDatagridButtons;
        protected internal Button btnDelete;
        protected internal GroupBox gbSettings;
        protected internal Label lblGuid_Current;
        protected internal Label lblGuid_Text;
        protected internal Button btnCancel;
        protected internal Button btnSave;
        protected internal Panel pnlData;
        protected internal Button btnChange;
        protected internal Button btnAdd;
        public DataGridView dgvData;

        #endregion

        #region Constructors

        public Settings()
        {
            InitializeComponent();

            // Shows the guid labels only in debug mode; any exception is swallowed so the form
            // still opens.
            try
            {
                lblGuid_Current.Visible = Core.DebugMode;
                lblGuid_Text.Visible = Core.DebugMode;
            }
            catch { }
        }

        #endregion

        #region Events

        /// <summary>
        /// Treats a double-click like the Change button, enabling editing while keeping the loaded
        /// texts.
        /// </summary>
        protected virtual void dgvData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            btnChange_Click(this, new EventArgs());
        }

        protected virtual void dgvData_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowEnter can fire while nothing is selected, for example during binding; without a
            // selection there is no record to load.
            if ( dgvData.SelectedRows.Count==0 )
            {
                return;
            }

            // Uses the row being entered, given by e.RowIndex, to read the guid column, which
            // every bound table must have.
            DataGridViewRow row = dgvData.Rows[e.RowIndex];

            fAdd = false;
            selectedGuid = Convert.ToInt32(row.Cells["guid"].Value);

            try
            {            
                // Reloads the detail only when the entered row differs from the one shown, so
                // entering the same row again keeps unsaved edits. If the label holds "AUTO ID"
                // after a reset, Convert.ToInt32 throws and the catch block performs the same
                // reload.
                if ( Convert.ToInt32(lblGuid_Current.Text) != Convert.ToInt32(row.Cells["guid"].Value) )
                {
                    EnableSettingControls(false);
                    SetInformation();
                    btnChange.Enabled = true;
                    btnDelete.Enabled = true;
                }
            }
            catch
            {
                EnableSettingControls(false);
                SetInformation();
                btnChange.Enabled = true;
                btnDelete.Enabled = true;
            }
        }

        /// <summary>
        /// Enables editing but passes false so existing texts stay; ResetInformation then only
        /// recolours the text fields according to their enabled state.
        /// </summary>
        protected virtual void btnChange_Click(object sender, EventArgs e)
        {
            EnableSettingControls(true);
            ResetInformation(false);
        }

        /// <summary>
        /// Add clears every field and sets the guid label to "AUTO ID"; fAdd is set first so a
        /// later save is sent as an insert.
        /// </summary>
        protected virtual void btnAdd_Click(object sender, EventArgs e)
        {
            fAdd = true;
            EnableSettingControls(true);
            ResetInformation();
        }

        /// <summary>
        /// Clears the fields and shows "AUTO ID" before disabling them. The grid selection stays
        /// unchanged, and the old record is reloaded only when another row is entered.
        /// </summary>
        protected virtual void btnCancel_Click(object sender, EventArgs e)
        {
            fAdd = false;
            ResetInformation();
            EnableSettingControls(false);
        }

        /// <summary>
        /// Keeps Cancel 5 pixels from the group box's right edge, e.g. width 362 and button width
        /// 86 give Left 271. Exceptions from the base resize are swallowed.
        /// </summary>
        protected internal void Settings_Resize(object sender, EventArgs e)
        {
            try
            {
                base.Form_Resize(sender, e);

                btnCancel.Left = gbSettings.Width - btnCancel.Width - 5;
            }
            catch { }
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Walks only the direct children of gbSettings and skips controls whose exact type is
        /// Label. A child that has children of its own stays as it is, and its children are toggled
        /// one level deep through EnableControls. Other children, including btnSave and btnCancel,
        /// are toggled directly, which is how Add and Change make Save and Cancel usable.
        /// </summary>
        protected void EnableSettingControls(bool enable)
        {
            foreach ( Control c in gbSettings.Controls )
            {
                if ( c.GetType() == typeof(Label) )
                {
                    continue;
                }

                if ( c.Controls.Count != 0 )
                {
                    EnableControls(c, enable);
                }
                else
                {
                    c.Enabled = enable;
                }

                // Each top-level Textfeld gets the window background and a TextHasChanged call so
                // it redraws for its new state.
                if ( c.GetType() == typeof(LORDELIX.Opus.Nucleus.Controls.Textfeld) )
                {
                    (c as Control).BackColor = SystemColors.Window;
                    (c as LORDELIX.Opus.Nucleus.Controls.Textfeld).TextHasChanged(c, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Toggles only the immediate children of c, not deeper levels, and skips exact Label
        /// types. Each Textfeld gets black text and a TextHasChanged call.
        /// </summary>
        protected void EnableControls(Control c, bool enable)
        {
            foreach ( Control control in c.Controls )
            {
                if ( control.GetType() == typeof(Label) )
                {
                    continue;
                }

                control.Enabled = enable;

                if ( control.GetType() == typeof(LORDELIX.Opus.Nucleus.Controls.Textfeld) )
                {
                    (control as Control).ForeColor = System.Drawing.Color.Black;
                    (control as LORDELIX.Opus.Nucleus.Controls.Textfeld).TextHasChanged(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Called with no argument, it clears the fields; with false it only recolours them. The
        /// same array is passed on to ResetControlInformation, so nested containers follow the same
        /// choice.
        /// </summary>
        protected internal void ResetInformation(params bool[] resetText)
        {
            bool resetTxt = false;
            if ( resetText.Length == 0 )
            {
                resetTxt = true;
            }
            else
            {
                resetTxt = resetText[0];
            }

            foreach ( Control c in gbSettings.Controls )
            {
                // Exact-type checks are used here, so subclasses of TextBox other than Textfeld
                // are neither cleared nor recoloured. Enabled fields get the window colour and
                // disabled ones the control colour.
                if ( c.GetType() == typeof(TextBox) || c.GetType() == typeof(LORDELIX.Opus.Nucleus.Controls.Textfeld) )
                {
                    if ( resetTxt )
                    {
                        c.Text = null;
                    }

                    if ( c.Enabled )
                    {
                        c.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        c.BackColor = SystemColors.Control;
                    }
                }

                if ( c.GetType() == typeof(ComboBox) )
                {
                    if ( resetTxt )
                    {
                        // Selects the first entry as the default; an empty ComboBox throws here,
                        // and the exception is swallowed.
                        try { (c as ComboBox).SelectedIndex = 0; }
                        catch { }
                    }
                }

                if ( c.Controls.Count > 0 )
                {
                    ResetControlInformation(c, resetText);
                }
            }

            // "AUTO ID" marks a record that has no server guid yet, and SetInformation overwrites
            // it when a row is selected.
            if ( resetTxt )
            {
                lblGuid_Current.Text = "AUTO ID";
            }
        }

        /// <summary>
        /// Same rules as ResetInformation, applied recursively to any nesting depth. Unlike the top
        /// level, ListView items are also cleared here.
        /// </summary>
        protected internal void ResetControlInformation(Control c, params bool[] resetText)
        {
            bool resetTxt = false;
            if ( resetText.Length == 0 )
            {
                resetTxt = true;
            }
            else
            {
                resetTxt = resetText[0];
            }

            foreach ( Control control in c.Controls )
            {
                if ( control.GetType() == typeof(TextBox) || control.GetType() == typeof(LORDELIX.Opus.Nucleus.Controls.Textfeld) )
                {
                    if ( resetTxt )
                    {
                        control.Text = null;
                    }

                    if ( control.Enabled )
                    {
                        control.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        control.BackColor = SystemColors.Control;
                    }
                }

                if ( control.GetType() == typeof(ListView) )
                {
                    if ( resetTxt )
                    {
                        (control as ListView).Items.Clear();
                    }
                }

                if ( control.GetType() == typeof(ComboBox) )
                {
                    if ( resetTxt )
                    {
                        try { (control as ComboBox).SelectedIndex = 0; }
                        catch { }
                    }
                }

                if ( control.Controls.Count > 0 )
                {
                    ResetControlInformation(control, resetText);
                }
            }
        }

        /// <summary>
        /// Clears all fields first so the base class writes into empty controls. Then it shows the
        /// selected row's guid. With no selected row the indexer throws, the exception is
        /// swallowed, and the label keeps "AUTO ID".
        /// </summary>
        protected override void SetInformation()
        {
            ResetInformation();

            base.SetInformation();

            lblGuid_Text.Visible = Core.DebugMode;
            lblGuid_Current.Visible = Core.DebugMode;

            try
            {
                lblGuid_Current.Text = dgvData.SelectedRows[0].Cells["guid"].Value.ToString();
            }
            catch { }
        }

        /// <summary>
        /// Sets data grid header.
        /// </summary>
        protected override void SetDataGridHeader()
        {
            // After the base class formats the header, an empty grid leaves the editing controls
            // disabled because there is nothing to edit.
            base.SetDataGridHeader(dgvData);

            if ( dgvData.Rows.Count == 0 )
            {
                EnableSettingControls(false);
            }
        }

        /// <summary>
        /// This function is called when data changed.
        /// To refresh data, get information from Database.
        /// </summary>
        public virtual void DataChanged(object sender)
        {
        }

        /// <summary>
        /// Requests specific data from Database.
        /// </summary>
        protected internal void Data_Get(MainType mainRequest, Request.Type subRequest)
        {
            // Builds a request with one request object, so only RequestObjects[0] is checked. A
            // null response or an error object shows a tooltip and leaves the grid unchanged.
            // Otherwise ResultData is bound through SetDataSource.
            Communication com = new Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerRequest request = com.CreateServerRequest(true);
            RequestObject requestObject = request.CreateRequestObject();
            requestObject.CreateSpecificRequest(mainRequest, subRequest);
            request.AddRequestObject(requestObject);
            request = com.Response_Get(request);
            if (request == null)
            {
                Core.ShowToolTip(3, "Fehler", "Laden fehlgeschlagen, bitte versuchen sie es erneut");
                return;
            }

            if ( request.RequestObjects[0].HasError )
            {
                Core.ShowToolTip(3, "Fehler", request.RequestObjects[0].Error);
                return;
            }

            SetDataSource(request.RequestObjects[0].SpecificRequest.ResultData);
        }

        /// <summary>
        /// Same as the overload without parameters, but the strings are passed to the server as a
        /// list of objects.
        /// </summary>
        protected internal void Data_Get(MainType mainRequest, Request.Type subRequest, params string[] p)
        {
            Communication com = new Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerRequest request = com.CreateServerRequest(true);
            RequestObject requestObject = request.CreateRequestObject();
            requestObject.CreateSpecificRequest(mainRequest, subRequest, new List<object>(p));
            request.AddRequestObject(requestObject);
            request = com.Response_Get(request);
            if (request == null)
            {
                Core.ShowToolTip(3, "Fehler", "Laden fehlgeschlagen, bitte versuchen sie es erneut");
                return;
            }

            if ( request.RequestObjects[0].HasError )
            {
                Core.ShowToolTip(3, "Fehler", request.RequestObjects[0].Error);
                return;
            }

            SetDataSource(request.RequestObjects[0].SpecificRequest.ResultData);
        }

        /// <summary>
        /// Requests specific data and parameter to set into Database.
        /// </summary>
        protected internal void Data_Set(MainType mainRequest, Request.Type subRequest, params string[] p)
        {
            // Same request sequence as Data_Get, but on success the raw Result string goes to
            // SetData, which rebinds the grid. On failure the editing controls stay enabled, so
            // the input is not lost.
            Communication com = new Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerRequest request = com.CreateServerRequest(true);
            RequestObject requestObject = request.CreateRequestObject();
            requestObject.CreateSpecificRequest(mainRequest, subRequest, new List<object>(p));
            request.AddRequestObject(requestObject);
            request = com.Response_Get(request);
            if (request == null)
            {
                Core.ShowToolTip(3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut");
                return;
            }

            if ( request.RequestObjects[0].HasError )
            {
                Core.ShowToolTip(3, "Fehler", request.RequestObjects[0].Error);
                return;
            }

            SetData(request.RequestObjects[0].SpecificRequest.Result, subRequest);
        }

        /// <summary>
        /// Same as the void overload, but reports whether the server accepted the request, so a
        /// caller can skip follow-up steps after a failure.
        /// </summary>
        protected internal bool Data_Set(MainType mainRequest, Request.Type subRequest, LORDELIX.Opus.Nucleus.CheckList checkData, params string[] p)
        {
            Communication com = new Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerRequest request = com.CreateServerRequest(true);
            RequestObject requestObject = request.CreateRequestObject();
            requestObject.CreateSpecificRequest(mainRequest, subRequest, new List<object>(p));
            request.AddRequestObject(requestObject);
            request = com.Response_Get(request);
            if (request == null)
            {
                Core.ShowToolTip(3, "Fehler", "Speichern fehlgeschlagen, bitte versuchen sie es erneut");
                return false;
            }

            if ( request.RequestObjects[0].HasError )
            {
                Core.ShowToolTip(3, "Fehler", request.RequestObjects[0].Error);
                return false;
            }

            SetData(request.RequestObjects[0].SpecificRequest.Result, subRequest);
            return true;
        }

        /// <summary>
        /// The selected index and, unless adding, the current guid must be read before
        /// ResetInformation, because the reset replaces the label text with "AUTO ID".
        /// </summary>
        private void SetData(string response, Request.Type subRequest)
        {
            int index = 0;
            int guid = 0;
            try
            {
                // With no selected row the index stays 0.
                index = dgvData.SelectedRows[0].Index;
            }
            catch { }

            if ( !fAdd )
            {
                guid = Convert.ToInt32(lblGuid_Current.Text);
            }

            ResetInformation();
            EnableSettingControls(false);

            // The response string is turned into a DataSet and bound; this rebinding changes the
            // selection, which is why the earlier values were saved.
            SetDataSource(LORDELIX.Opus.Nucleus.Coding.Response.Get_DataSet(response));

            // After a position is deleted, the row above the old index is selected, e.g. index 3
            // selects row 2. Index 0 selects nothing.
            if ( subRequest == Request.Type.Order_deletePosition )
            {
                if ( index > 0 )
                {
                    foreach ( DataGridViewColumn col in dgvData.Columns )
                    {
                        if ( col.Visible )
                        {
                            // Selecting the first visible cell selects the whole row, because the
                            // grid uses full-row selection.
                            dgvData.Rows[index - 1].Cells[col.Index].Selected = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A change selects the same record again by its guid. An add, where guid stays 0,
                // selects the highest guid, which is assumed to be the new record.
                if ( guid != 0 )
                {
                    SelectRow(guid);
                }
                else
                {
                    SelectHighestGuidRow();
                }

                fAdd = false;
            }

            SetChangedData(this);
        }

        /// <summary>
        /// Returns success of input in specific Groupbox.
        /// </summary>
        protected internal bool CheckInput()
        {
            // Validates only the controls inside gbSettings.
            return base.CheckInput(gbSettings);
        }

        /// <summary>
        /// Resize Datagrid columns automatically and faster than the standart method.
        /// </summary>
        public void FastAutoSizeColumns(DataGridView targetGrid, int table = 0)
        {
            // Finds the bound table, either the DataSource itself or Tables[table] of a DataSet;
            // any other source returns without changes. For each column it measures the longest
            // non-null value with the grid font. It sets the width to that value or the header
            // width, whichever is larger. This assumes grid column i matches data column i.
            DataTable dataSource = null;

            if(targetGrid.DataSource is DataTable)
                dataSource = (DataTable)targetGrid.DataSource;
            else if(targetGrid.DataSource is DataSet)
                dataSource = ((DataSet)targetGrid.DataSource).Tables[table];

            if(dataSource == null) return;
            
            using (Graphics g = targetGrid.CreateGraphics())
            {
                for(int i = 0; i < dataSource.Columns.Count; i++)
                {
                    // Field<object> returns null for DBNull, so empty cells drop out. For values
                    // "7" and "123", sorting by length puts "123" last, and that string is
                    // measured.
                    string[] cellTexts = dataSource.AsEnumerable().Where(r => r.Field<object>(i) != null).Select(r => r.Field<object>(i).ToString()).ToArray();
                    cellTexts = cellTexts.OrderBy(x => x.Length).ToArray();

                    string cellWithMaxLength = cellTexts.DefaultIfEmpty(null).Last();
                    
                    // A column with no non-null values keeps its current width.
                    if(cellWithMaxLength == null)
                        continue;

                    int width = (int)g.MeasureString(cellWithMaxLength, targetGrid.Font).Width;
                    targetGrid.Columns[i].Width = Math.Max(width, targetGrid.Columns[i].HeaderCell.Size.Width);
                }
            }
        }
        
        protected internal void SetDataSource(DataSet ds)
        {
            // Binds the first table of the DataSet.
            SetDataSource(ds, 0);
        }

        /// <summary>
        /// Sets DataSource and selects the given table.
        /// </summary>
        protected internal void SetDataSource(DataSet ds, int tableNumber)
        {
            // Layout is suspended and editing disabled before binding, so rebinding does not leave
            // an edit in progress. ds must not be null, because its table name is read right after
            // binding.
            dgvData.SuspendLayout();
            EnableSettingControls(false);

            dgvData.DataSource = ds;
            // DataMember selects which table of the DataSet the grid shows.
            dgvData.DataMember = ((DataSet)dgvData.DataSource).Tables[tableNumber].TableName;

            SetInformation();

            // Change and Delete are usable only when binding left a row selected.
            if ( dgvData.SelectedRows.Count > 0 )
            {
                btnChange.Enabled = true;
                btnDelete.Enabled = true;
            }

            SetDataGridHeader();
            FastAutoSizeColumns(dgvData, tableNumber);
            dgvData.ResumeLayout();
        }

        /// <summary>
        /// Selects the row in Datagrid of specific guid.
        /// </summary>
        protected internal void SelectRow(int guid)
        {
            // Scans the rows in order and selects the first row whose guid matches. If no row
            // matches, the current selection is kept.
            bool selected = false;
            
            foreach ( DataGridViewRow row in dgvData.Rows )
            {
                if ( Convert.ToInt32(row.Cells["guid"].Value) == guid )
                {
                    foreach ( DataGridViewColumn col in dgvData.Columns )
                    {
                        if ( row.Cells[col.Index].Visible )
                        {
                            dgvData.Rows[row.Index].Cells[col.Index].Selected = true;
                            selected = true;
                            break;
                        }
                    }

                    if ( selected )
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the row in Datagrid of highest guid.
        /// </summary>
        protected internal void SelectHighestGuidRow()
        {
            // The search starts at 0, so only rows with a positive guid qualify, and a tie keeps
            // the earlier row. For guids 4, 9 and 2, the row at index 1 is selected.
            int highestGuid = 0;
            int highestGuidIndex = -1;

            foreach ( DataGridViewRow row in dgvData.Rows )
            {
                if ( Convert.ToInt32(row.Cells["guid"].Value) > highestGuid )
                {
                    highestGuid = Convert.ToInt32(row.Cells["guid"].Value);
                    highestGuidIndex = row.Index;
                }
            }

            if ( highestGuidIndex != -1 )
            {
                foreach ( DataGridViewColumn col in dgvData.Columns )
                {
                    if ( dgvData.Rows[highestGuidIndex].Cells[col.Index].Visible )
                    {
                        dgvData.Rows[highestGuidIndex].Cells[col.Index].Selected = true;
                        break;
                    }
                }
            }
        }

        private void dgvData_Sorted(object sender, EventArgs e)
        {
            // Sorting reorders the rows, so the record entered last is selected again by its guid.
            SelectRow(selectedGuid);
        }

        /// <summary>
        /// Tells other opened forms that data changed.
        /// Other forms can react in the function "public virtual void DataChanged(object sender)".
        /// </summary>
        private void SetChangedData(Form sender)
        {
            // Runs only when the form sits directly in a TabPage. It then visits the controls on
            // every page of that TabControl. Controls whose direct base type is Settings get
            // DataChanged, except those of the sender's own type, and exceptions from any one of
            // them are swallowed.
            if ( sender.Parent.GetType() != typeof(TabPage) )
            {
                return;
            }

            foreach ( TabPage tp in (((TabPage)sender.Parent).Parent as TabControl).TabPages )
            {
                foreach ( Control c in tp.Controls )
                {
                    try
                    {
                        if ( c.GetType().BaseType == typeof(Settings) )
                        {
                            if ( c.GetType() == sender.GetType() )
                            {
                                continue;
                            }

                            (c as Settings).DataChanged(this);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Prepends the add flag as its bool text, e.g. fAdd true with {"a","b"} gives
        /// {"True","a","b"}.
        /// </summary>
        protected internal string[] ParameterAdd(string[] p)
        {
            string[] param = new string[p.Length + 1];
            param[0] = fAdd.ToString();
            for ( int i = 0; i < p.Length; i++ )
            {
                param[i + 1] = p[i];
            }
            return param;
        }

        #endregion

        #region Events

        /// <summary>
        /// Re-measures the columns whenever the grid resizes, always using table 0.
        /// </summary>
        private void dgvData_SizeChanged(object sender, EventArgs e)
        {
            if(sender is DataGridView)
            {
                FastAutoSizeColumns(sender as DataGridView);
            }
        }
        #endregion
    }
}
