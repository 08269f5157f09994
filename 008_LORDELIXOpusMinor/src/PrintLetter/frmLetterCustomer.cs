/*
 * Lists customers of the chosen customer type, lets the user tick which ones should get a letter,
 * and sends one print job for the ticked ones. Form_Load and every customer-type change call
 * LoadData. LoadData resets the grid header, shows the wait panel and starts a BackgroundWorker.
 * Its DoWork fetches the server response and hands it to ShowData, which switches to the UI thread
 * to parse the DataSet and build the rows. The "print" column of _dsPrintData table 0 holds the
 * selection: the grid checkbox controller and both select buttons write to it, and btnSave_Click
 * reads it to collect customer numbers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using ImgLib = LORDELIX.Opus.ImgLib;
using System.Windows.Forms;

using Nucleus = LORDELIX.Opus.Nucleus;

using Minor = LORDELIX.Opus.Minor;

using Response = LORDELIX.Opus.Nucleus.Coding.Response;
using Compress = LORDELIX.Opus.Nucleus.Coding.Compress;

using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Editors;

using Transferro = LORDELIX.Opus.Transferro;

using Print = LORDELIX.Opus.Transferro.Print;

using static LORDELIX.Opus.Nucleus.Core;
using LORDELIX.Opus.Minor.Tools;
using LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar;

namespace LORDELIX.Opus.Minor.PrintLetter
{
    public partial class frmLetterCustomer : Pattern.Dialogs
    {
        // 0 = Standard
        // 1 = Administrator
        int customerType = 0;

        /// <summary>
        /// Created anew by each LoadData call and set to null again in
        /// bwLoadData_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker bwLoadData;
        /// <summary>
        /// The template, strand and version combos are filled only on the first load that reaches
        /// ShowData. Later reloads after a customer-type change rebuild only the grid.
        /// </summary>
        private bool _loadDataFirst = true;

        /// <summary>
        /// Replaced by every response. Tables used: 0 holds customers (kdnr_dh, print, …), 2 holds
        /// print templates, 3 holds distribution strands and 4 holds their versions.
        /// </summary>
        private DataSet _dsPrintData = new DataSet();

        public frmLetterCustomer()
        {
            InitializeComponent();

            // fill IMGs
            btnDeliveryAll.Image = ImgLib.Images.png.PNG.mail_forward;
            btnDontDeliveryAll.Image = ImgLib.Images.png.PNG.mail_delete;

            btnClose.Image = ImgLib.Images.png.PNG.stop;
            btnSave.Image = ImgLib.Images.png.PNG.printer_ok;

            // fill Standard/Administrator combobox
            DataTable dtCustomerType = new DataTable();
            // The columns are added without a type, so they default to string and the ids are
            // stored as "0" and "1". cbCustomerType_SelectedIndexChanged turns them back into an
            // int with Convert.ToInt32.
            dtCustomerType.Columns.Add("id");
            dtCustomerType.Columns.Add("name");

            DataRow dr = dtCustomerType.NewRow();
            dr["id"] = 0;
            dr["name"] = Core.GetLoadedText("customer_standard_t");
            dtCustomerType.Rows.Add(dr);

            dr = dtCustomerType.NewRow();
            dr["id"] = 1;
            dr["name"] = Core.GetLoadedText("customer_adm_t");
            dtCustomerType.Rows.Add(dr);

            cbCustomerType.DataSource = dtCustomerType;
            cbCustomerType.DisplayMember = "name";
            cbCustomerType.ValueMember = "id";


            // Passes the loaded language texts to the grid toolbar so its built-in items are
            // labelled in the same language as the form.
            sourceGridToolBar1.SetLanguageTexts(Core.LoadedTexts);

            // panel1 holds only btnClose, so the close button is hidden. btnSave sits in panel3
            // under the grid and stays visible.
            panel1.Visible = false;
        }

        
        /// <summary>
        /// Calls the base handler first, then starts the first data load.
        /// </summary>
        protected override void Form_Load(object sender, EventArgs e)
        {
            base.Form_Load(sender, e);

            LoadData();
        }

        #region load data

        /// <summary>
        /// GenerateGridHeader shrinks the grid back to its header row, so old customer rows vanish
        /// before the new request runs. The wait panel covers the form until RunWorkerCompleted
        /// removes it.
        /// </summary>
        private void LoadData()
        {
            GenerateGridHeader();
            SetWaitPanelVisible(true);

            bwLoadData = new BackgroundWorker();
            bwLoadData.DoWork += new DoWorkEventHandler(bwLoadData_DoWork);
            bwLoadData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwLoadData_RunWorkerCompleted);
            bwLoadData.RunWorkerAsync();
        }

        private void bwLoadData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. customerType is sent as text, "0" or "1". If the response
            // is null, the grid stays header-only, and the wait panel is still removed on
            // completion.
            string response = Core.Response_Get(Request.MainType.Printporcess, Request.Type.PrintCustomerLetter, customerType.ToString());
            if (response == null)
                return;

            ShowData(response);
        }

        private delegate void ShowDataDelegate(string response);
        /// <summary>
        /// Control.Invoke is synchronous, so DoWork does not return until the grid is built, and
        /// RunWorkerCompleted hides the wait panel only after the rows are shown.
        /// </summary>
        private void ShowData(string response)
        {
            if (this.InvokeRequired)
            {
                ShowDataDelegate del = new ShowDataDelegate(ShowData);
                this.Invoke(del, new object[] { response });
            }
            else
            {
                _dsPrintData = Response.Get_DataSet(response);

                // Example: 3 customer rows give Redim(3 + 1, 8), i.e. four rows with row 0 as the
                // header, and the loop fills rows 1 to 3.
                int count = _dsPrintData.Tables[0].Rows.Count;

                grid1.Redim(count + grid1.FixedRows, 8);
                int tmp_row_start = grid1.FixedRows;
                foreach (DataRow dr in _dsPrintData.Tables[0].Rows)
                {
                    // GenerateGridRow returns the index of the next free row, which becomes the
                    // start index for the following customer.
                    tmp_row_start = GenerateGridRow(dr, tmp_row_start);
                }
                grid1.Columns.AutoSize(false);
                
                if (_loadDataFirst)
                {
                    // The template name is both display and value. btnSave_Click passes
                    // SelectedValue to PrintContainer as that name.
                    cbPrintTemplate.DataSource = _dsPrintData.Tables[2];
                    cbPrintTemplate.DisplayMember = "name";
                    cbPrintTemplate.ValueMember = "name";

                    // The strand combo is bound to a copy of table 3 with guid as its value. If
                    // strands exist, the first one is preselected.
                    cbDistribution_Strang.DataSource = _dsPrintData.Tables[3].Copy();
                    cbDistribution_Strang.DisplayMember = "name";
                    cbDistribution_Strang.ValueMember = "guid";
                    if (_dsPrintData.Tables[3].Rows.Count > 0)
                        cbDistribution_Strang.SelectedValue = _dsPrintData.Tables[3].Rows[0]["guid"];

                    // Called directly so that the version list is built for the preselected strand
                    // whether or not setting SelectedValue raised the change event.
                    cbDistribution_Strang_SelectedIndexChanged(cbDistribution_Strang, new EventArgs());
                    _loadDataFirst = false;
                }
                // Runs after all rows exist, so the toolbar filter acts on the complete new row
                // set.
                sourceGridToolBar1.Filter();
            }
        }

        private void bwLoadData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetWaitPanelVisible(false);

            bwLoadData = null;
        }

        #endregion load data


        #region waitpanel

        private delegate void SetWaitPanelVisibileDelegate(bool visible);
        /// <summary>
        /// Creates a throwaway uc_Wait only to learn its Name and searches direct children by that
        /// name. Showing adds a panel only if none is present, and hiding removes the first match,
        /// so repeated calls never stack panels.
        /// </summary>
        private void SetWaitPanelVisible(bool visible)
        {
            if (this.InvokeRequired)
            {
                SetWaitPanelVisibileDelegate del = new SetWaitPanelVisibileDelegate(SetWaitPanelVisible);
                this.Invoke(del, new object[] { visible });
            }
            else
            {
                // Resets the application-wide wait cursor in both directions; the uc_Wait panel
                // alone signals loading.
                System.Windows.Forms.Application.UseWaitCursor = false;

                if (visible)
                {
                    uc_Wait parent = new uc_Wait();
                    Control[] ctrl = Controls.Find(parent.Name, false);

                    if (ctrl == null || ctrl.Length == 0)
                    {
                        parent.Parent = this;
                        parent.Dock = DockStyle.Fill;
                        parent.WaitText = Core.GetLoadedText("loaddata_t");
                        parent.Show();
                        parent.BringToFront();
                    }
                }
                else
                {
                    uc_Wait parent = new uc_Wait();
                    Control[] ctrl = Controls.Find(parent.Name, false);

                    if (ctrl != null && ctrl.Length > 0)
                    {
                        Controls.Remove(ctrl[0]);
                    }
                }
            }
        }

        #endregion waitpanel

        #region Grid

        /// <summary>
        /// Sets one fixed header row and eight columns. The column order must match
        /// GenerateGridRow, because other code addresses column 0 (kdnr_dh) and column 7 (print
        /// checkbox) by index.
        /// </summary>
        private void GenerateGridHeader()
        {
            grid1.FixedColumns = 0;
            grid1.FixedRows = 1;
            grid1.Redim(grid1.FixedRows, 8);

            int tmp_col = 0;

            #region kdnr_dh

            var header_kdnr = new SourceGrid.Cells.ColumnHeader();
            header_kdnr.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("kdnr_t");
            // Each column may size to its content and stretch to share the spare width.
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion kdnr_dh

            #region firma

            var header_firma = new SourceGrid.Cells.ColumnHeader();
            header_firma.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("company_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion firma

            #region land

            var header_land = new SourceGrid.Cells.ColumnHeader();
            header_land.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("country_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion land

            #region plz

            var header_plz = new SourceGrid.Cells.ColumnHeader();
            header_plz.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("poi_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion plz

            #region ort

            var header_ort = new SourceGrid.Cells.ColumnHeader();
            header_ort.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("town_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion ort

            #region strasse_haus

            var header_strasse_haus = new SourceGrid.Cells.ColumnHeader();
            header_strasse_haus.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("street_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion strasse_haus

            #region fpclient

            var header_fpclient = new SourceGrid.Cells.ColumnHeader();
            header_fpclient.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            grid1[0, tmp_col].Value = Core.GetLoadedText("fpclient_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            tmp_col++;

            #endregion fpclient

            #region print

            var header_print = new SourceGrid.Cells.ColumnHeader();
            header_print.AutomaticSortEnabled = false;

            grid1[0, tmp_col] = new SourceGrid.Cells.ColumnHeader();
            grid1[0, tmp_col].View = new SourceGrid.Cells.Views.Header();
            // Column 7, the last one, holds the per-customer selection checkbox, so tmp_col is not
            // advanced after it.
            grid1[0, tmp_col].Value = Core.GetLoadedText("distribute_t");
            grid1.Columns[tmp_col].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;

            #endregion print
        }

        /// <summary>
        /// Fills the eight cells of one customer in header order and returns rowIndex + 1 for the
        /// next row.
        /// </summary>
        private int GenerateGridRow(DataRow row, int rowIndex)
        {
            int tmp_col = 0;

            #region id

            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.Cell();
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.Cell();
            // Column 0 holds kdnr_dh. The checkbox controller and both select buttons use it to
            // build a DataTable.Select filter that finds the matching data row.
            grid1[rowIndex, tmp_col].Value = row["kdnr_dh"];

            tmp_col++;

            #endregion id

            #region firma

            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.Cell();
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.Cell();
            grid1[rowIndex, tmp_col].Value = row["firma"];

            tmp_col++;

            #endregion firma

            #region land

            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.Cell();
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.Cell();
            grid1[rowIndex, tmp_col].Value = row["land"];

            tmp_col++;

            #endregion land

            #region plz

            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.Cell();
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.Cell();
            grid1[rowIndex, tmp_col].Value = row["plz"];

            tmp_col++;

            #endregion plz

            #region ort

            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.Cell();
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.Cell();
            grid1[rowIndex, tmp_col].Value = row["ort"];

            tmp_col++;

            #endregion ort

            #region strasse_haus

            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.Cell();
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.Cell();
            grid1[rowIndex, tmp_col].Value = row["strasse_haus"];

            tmp_col++;

            #endregion strasse_haus

            #region fpclient

            // Read-only display of fpclient: any nonzero integer shows as checked, e.g. 2 gives
            // true and 0 gives false. Because EnableEdit is false, the user cannot change it.
            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.CheckBox(null, Convert.ToInt32(row["fpclient"]) == 0 ? false : true);
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.CheckBox();
            grid1[rowIndex, tmp_col].Value = Convert.ToInt32(row["fpclient"]) == 0 ? false : true;
            grid1[rowIndex, tmp_col].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
            grid1[rowIndex, tmp_col].Editor.EnableEdit = false;

            tmp_col++;

            #endregion fpclient

            #region print

            // Starts unchecked whatever the row's "print" value is. The controller mirrors each
            // click into _dsPrintData.
            grid1[rowIndex, tmp_col] = new SourceGrid.Cells.CheckBox(null, false);
            grid1[rowIndex, tmp_col].View = new SourceGrid.Cells.Views.CheckBox();
            grid1[rowIndex, tmp_col].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
            grid1[rowIndex, tmp_col].AddController(new CheckBoxCell_ValueChangedEvent(this));

            rowIndex++;

            #endregion print

            return rowIndex;
        }

        /// <summary>
        /// Grid controller for the selection column. After the base click handling it flips the
        /// cell value and writes the new state into every table-0 row with the same kdnr_dh.
        /// </summary>
        internal class CheckBoxCell_ValueChangedEvent : SourceGrid.Cells.Controllers.CheckBox
        {
            frmLetterCustomer parent = null;

            public CheckBoxCell_ValueChangedEvent(frmLetterCustomer parent)
            {
                this.parent = parent;
            }

            public override void OnClick(SourceGrid.CellContext sender, EventArgs e)
            {
                base.OnClick(sender, e);

                // Flips the current value, e.g. false becomes true; Convert.ToBoolean turns a null
                // value into false first.
                sender.Value = !Convert.ToBoolean(sender.Value);

                // Example filter: "kdnr_dh = 1042". The number comes from column 0 of the clicked
                // row, and every data row with that number is updated.
                DataRow[] drArr_Check = parent._dsPrintData.Tables[0].Select("kdnr_dh = " + parent.grid1[sender.Position.Row, 0].Value.ToString());
                if (drArr_Check != null && drArr_Check.Length > 0)
                {
                    for (int i = 0; i < drArr_Check.Length; i++)
                    {
                        drArr_Check[i]["print"] = Convert.ToBoolean(sender.Value);
                        // Commits the edit so the row keeps RowState Unchanged while still
                        // carrying the new print value.
                        drArr_Check[i].AcceptChanges();
                    }
                }
            }
        }
        #endregion Grid

        #region events

        #region comboboxen

        /// <summary>
        /// If SelectedValue cannot be converted to an int, the handler returns without reloading.
        /// Otherwise the grid is reloaded for the new customer type.
        /// </summary>
        private void cbCustomerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                customerType = Convert.ToInt32(cbCustomerType.SelectedValue);
            }
            catch
            {
                return;
            }
            LoadData();
        }

        #endregion comboboxen

        #region buttons

        /// <summary>
        /// Marks only visible rows, so rows hidden by the toolbar filter keep their state. Each
        /// marked row sets its grid cell in column 7 and print = true in the matching data rows.
        /// </summary>
        private void btnDeliveryAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            for (int i = grid1.FixedRows; i < grid1.RowsCount; i++)
            {
                if (grid1.Rows[i].Visible)
                {
                    grid1[i, 7].Value = true;

                    DataRow[] drArr_Check = _dsPrintData.Tables[0].Select("kdnr_dh = " + grid1[i, 0].Value.ToString());
                    if (drArr_Check != null && drArr_Check.Length > 0)
                    {
                        for (int x = 0; x < drArr_Check.Length; x++)
                        {
                            drArr_Check[x]["print"] = true;
                            drArr_Check[x].AcceptChanges();
                        }
                    }
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Mirror of btnDeliveryAll_Click: every visible row is unticked in the grid and print =
        /// false is written to its data rows.
        /// </summary>
        private void btnDontDeliveryAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            for (int i = grid1.FixedRows; i < grid1.RowsCount; i++)
            {
                if (grid1.Rows[i].Visible)
                {
                    grid1[i, 7].Value = false;

                    DataRow[] drArr_Check = _dsPrintData.Tables[0].Select("kdnr_dh = " + grid1[i, 0].Value.ToString());
                    if (drArr_Check != null && drArr_Check.Length > 0)
                    {
                        for (int x = 0; x < drArr_Check.Length; x++)
                        {
                            drArr_Check[x]["print"] = false;
                            drArr_Check[x].AcceptChanges();
                        }
                    }
                }
            }

            this.Cursor = Cursors.Default;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Nothing happens unless a template is chosen, since an empty template list leaves
            // Text empty.
            if (cbPrintTemplate.Text != null && cbPrintTemplate.Text.Length > 0)
            {
                Print.PrintContainer objPrint = new Print.PrintContainer(cbPrintTemplate.SelectedValue.ToString(), Core.User._Guid);
                objPrint.StateIdent = "6D65C938-B5ED-4f26-B478-A32917110774";

                objPrint.GenerateTicket = chk_GenerateTicket.Checked;

                objPrint.PrintType = Nucleus.Core.PrintTypes.PrintType.Printer;

                // When "no distribution" is checked, both values are sent as null. Otherwise the
                // strand's guid and the version's id are converted to int.
                objPrint.Distribution_Strang = chk_NoDistribution.Checked ? (int?)null : Convert.ToInt32(cbDistribution_Strang.SelectedValue);
                objPrint.Distribution_Version = chk_NoDistribution.Checked ? (int?)null : Convert.ToInt32(cbDistribution_Version.SelectedValue);

                // The filter "print = True" returns only rows explicitly ticked by a click or
                // select-all. Rows whose print column was never set are not included.
                DataRow[] drArr_Check = _dsPrintData.Tables[0].Select("print = " + true.ToString());
                if (drArr_Check != null && drArr_Check.Length > 0)
                {
                    foreach (DataRow dr in drArr_Check)
                    {
                        objPrint.Customers.Add(Convert.ToInt32(dr["kdnr_dh"]));
                    }
                }

                // Sends the serialized and compressed print container as the request payload.
                string response = Core.Response_Get(
                    Request.MainType.Printporcess, 
                    Request.Type.PrintChangeToPrintJobNoUser, 
                    Compress.CompressData(objPrint.Serialize()));

                // A null response ends the method without the confirmation tooltip.
                if (response == null)
                    return;

                // The count is the number of ticked rows, e.g. 5 ticked customers give "… für 5
                // Händler erzeugt.".
                Core.ShowToolTip(1, "Drucken des Anschreibens " + objPrint.PrintTemplate, "Der Job wurde für " + drArr_Check.Length.ToString() + " Händler erzeugt.");
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion buttons

        /// <summary>
        /// Rebuilds the version list from table 4 rows whose dstrang equals the selected strand's
        /// guid, using guid as the id and vstring as the display text. On any exception, such as no
        /// selection or a missing table before the first load, the previous list stays.
        /// </summary>
        private void cbDistribution_Strang_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("name", typeof(string));
                dt.Columns.Add("id", typeof(int));

                DataRow dr;
                DataRow[] drArr = _dsPrintData.Tables[4].Select("dstrang = " + cbDistribution_Strang.SelectedValue.ToString());

                foreach (DataRow drTmp in drArr)
                {
                    dr = dt.NewRow();
                    dr["id"] = drTmp["guid"];
                    dr["name"] = drTmp["vstring"];
                    dt.Rows.Add(dr);
                }

                cbDistribution_Version.DataSource = dt;
                cbDistribution_Version.DisplayMember = "name";
                cbDistribution_Version.ValueMember = "id";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disables both distribution combos while the box is checked, matching btnSave_Click,
        /// which then sends null for strand and version.
        /// </summary>
        private void chk_NoDistribution_CheckedChanged(object sender, EventArgs e)
        {
            cbDistribution_Strang.Enabled = !chk_NoDistribution.Checked;
            cbDistribution_Version.Enabled = !chk_NoDistribution.Checked;
        }

        #endregion events
    }
}
