/*
 * Lets the user pick a payment print type (contract, bill or reminder), tick customers in a grid
 * and send one print job for them. A background worker fetches one DataSet whose first table holds
 * customer rows tagged by an ident string and whose second table holds print templates grouped by
 * folder. ShowData rebuilds the grid and the template list for the selected type, and is called
 * again when the type changes. Checkbox clicks and the select-all buttons write the "print" flag
 * back into that DataSet. The print button then gathers the flagged rows of the current type into
 * a PrintContainer and sends it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LORDELIX.Opus.Minor.PrintLetter;
using LORDELIX.Opus.Transferro.Print;
using static LORDELIX.Opus.Nucleus.Coding;
using LORDELIX.Opus.Minor.Pattern;
using LORDELIX.Opus.Minor.Tools;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using SourceGrid.Cells.Controllers;

namespace LORDELIX.Opus.Minor.PrintLetter
{
    public class frmLetterPayment : LORDELIX.Opus.Minor.Pattern.Dialogs
    {
        /// <summary>
        /// Created fresh for each load and set back to null once the worker has finished.
        /// </summary>
        private BackgroundWorker bwLoadData = null;
        /// <summary>
        /// Shared by the worker result, the grid builder, the checkbox controller and the buttons,
        /// so the "print" flags set in the grid live here and not in grid cells. It starts with no
        /// tables, which the type-change handler checks for.
        /// </summary>
        private DataSet _dsPrintData = new DataSet();
        /// <summary>
        /// True only while the type combo is being bound in the constructor, so the selection event
        /// raised by that binding is ignored.
        /// </summary>
        private bool _fLoad;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbPaymentprintType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbPrintTemplate;
        private System.Windows.Forms.Button btnDeliveryAll;
        private System.Windows.Forms.Button btnDontDeliveryAll;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel panel1;
        private SourceGrid.Grid dgvData;
        private LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar.SourceGridFilterDetailView sourceGridFilterDetailView1;
        private LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar.SourceGridToolBar sourceGridToolBar1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// Both delegates let worker-thread calls re-enter the same method on the UI thread through
        /// Invoke.
        /// </summary>
        private delegate void SetWaitPanelVisibileDelegate(bool visible);
        private delegate void ShowDataDelegate(string response);

        public frmLetterPayment()
        {
            InitializeComponent();

            // Builds the three print types as id/value rows with localized texts. ShowData and
            // btnSave turn the selected id back into a PrintType by casting.
            sourceGridToolBar1.SetLanguageTexts(Core.LoadedTexts);

            // Drucktypen
            DataTable dtPrintType = new DataTable();
            dtPrintType.Columns.Add("id");
            dtPrintType.Columns.Add("value");

            DataRow noe1 = dtPrintType.NewRow();
            noe1["id"] = 1;
            noe1["value"] = Core.GetLoadedText("contract_t");
            dtPrintType.Rows.Add(noe1);

            noe1 = dtPrintType.NewRow();
            noe1["id"] = 2;
            noe1["value"] = Core.GetLoadedText("bill_t");
            dtPrintType.Rows.Add(noe1);

            noe1 = dtPrintType.NewRow();
            noe1["id"] = 3;
            noe1["value"] = Core.GetLoadedText("payremind_t");
            dtPrintType.Rows.Add(noe1);

            // Binding the DataSource raises SelectedIndexChanged, and the handler must not run
            // before any data is loaded.
            _fLoad = true;
            cbPaymentprintType.DataSource = dtPrintType;
            cbPaymentprintType.DisplayMember = "value";
            cbPaymentprintType.ValueMember = "id";

            _fLoad = false;

            // The close button is hidden, so the dialog is closed by the base form's own means.
            btnClose.Visible = false;
        }

        /// <summary>
        /// Loading starts only when the form loads, so the controls and the type combo's selection
        /// already exist.
        /// </summary>
        protected override void Form_Load(object sender, EventArgs e)
        {
            base.Form_Load(sender, e);
            LoadData();
        }

        #region LoadData
        /// <summary>
        /// The header is built first because ShowData only resizes the row count and fills cells
        /// below the fixed header row. The wait panel is shown before the worker starts and is
        /// removed in RunWorkerCompleted.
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
        /// <summary>
        /// Runs on a worker thread. It requests print data for all three idents at once, so
        /// switching types later only filters the DataSet already loaded and needs no new request.
        /// A null response skips ShowData, which leaves the grid with only its header, and
        /// RunWorkerCompleted still removes the wait panel.
        /// </summary>
        private void bwLoadData_DoWork(object sender, DoWorkEventArgs e)
        {
            string response = Core.Response_Get(LORDELIX.Opus.Nucleus.Core.Request.MainType.PRINT, LORDELIX.Opus.Nucleus.Core.Request.Type.PRINT_PAYMENT,
                                                "c3e216c6-b6fa-4397-9e54-fbb65ce81a04", // contract
                                                "8b56f78d-e2b0-4ebc-86a4-0cc18cb1054d", // bill
                                                "1591bc1b-bc61-4a4a-a88e-b5661c0cc9f2"); // reminder

            if (response == null) return;

            // ShowData marshals itself to the UI thread with Invoke, which blocks until it
            // returns, so the wait panel stays up until the grid is filled.
            ShowData(response);
        }

        /// <summary>
        /// With a response, the DataSet is replaced. With null, as passed after a type change, the
        /// DataSet already loaded is reused with its current "print" flags.
        /// </summary>
        private void ShowData(string response)
        {
            if (this.InvokeRequired)
            {
                ShowDataDelegate sdd = new ShowDataDelegate(ShowData);
                Invoke(sdd, new object[] { response });
                return;
            }

            if (response != null)
                _dsPrintData = LORDELIX.Opus.Nucleus.Coding.Response.Get_DataSet(response);

            #region Daten
            DataRow[] drFilter = null;
            // Keeps only the customer rows whose ident matches the selected type, using the same
            // ident strings sent in the request. A selected id that matches no case leaves
            // drFilter null, and the grid keeps only its header.
            switch (System.Convert.ToInt32(cbPaymentprintType.SelectedValue))
            {
                case (int)LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.CONTRACT:
                    drFilter = _dsPrintData.Tables[0].Select("ident='c3e216c6-b6fa-4397-9e54-fbb65ce81a04'");
                    break;
                case (int)LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.INVOICE:
                    drFilter = _dsPrintData.Tables[0].Select("ident='8b56f78d-e2b0-4ebc-86a4-0cc18cb1054d'");
                    break;
                case (int)LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.PAYMENT_REMINDER:
                    drFilter = _dsPrintData.Tables[0].Select("ident='1591bc1b-bc61-4a4a-a88e-b5661c0cc9f2'");
                    break;
            }

            // The grid is resized to the header plus one row per match; 3 matching rows with one
            // fixed row give Redim(4, 8), filled at rows 1 to 3.
            if (drFilter == null)
                dgvData.Redim(dgvData.FixedRows, 8);
            else
                dgvData.Redim(drFilter.Length + dgvData.FixedRows, 8);

            int rowIndex = dgvData.FixedRows;
            // GenerateGridRow returns the next free row index, which is threaded through the loop.
            foreach (DataRow row in drFilter ?? new DataRow[0])
                rowIndex = GenerateGridRow(row, rowIndex);

            dgvData.Columns.AutoSize(false);

            // Druckvorlagen
            switch (System.Convert.ToInt32(cbPaymentprintType.SelectedValue))
            {
                case (int)LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.CONTRACT:
                    drFilter = _dsPrintData.Tables[1].Select("dir='" + "contract" + "'");
                    break;
                case (int)LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.INVOICE:
                    drFilter = _dsPrintData.Tables[1].Select("dir='" + "bill" + "'");
                    break;
                case (int)LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.PAYMENT_REMINDER:
                    drFilter = _dsPrintData.Tables[1].Select("dir='" + "payremind" + "'");
                    break;
            }

            // Only the template names are copied into a new one-column table. Because ValueMember
            // is also "name", SelectedValue is the name that btnSave passes to PrintContainer.
            DataTable dtTemplates = new DataTable();
            dtTemplates.Columns.Add("name");
            if (drFilter != null && drFilter.Length > 0)
            {
                foreach (DataRow row in drFilter)
                {
                    DataRow newRow = dtTemplates.NewRow();
                    newRow["name"] = row["name"];
                    dtTemplates.Rows.Add(newRow);
                }
            }

            cbPrintTemplate.DataSource = dtTemplates;
            cbPrintTemplate.DisplayMember = "name";
            cbPrintTemplate.ValueMember = "name";
            // The first template is preselected when any exist; with none, the combo text stays
            // empty and btnSave does nothing.
            if (dtTemplates.Rows.Count > 0)
                cbPrintTemplate.SelectedIndex = 0;

            // Runs after the rows are rebuilt so the toolbar's filtering covers the new rows; the
            // select-all buttons then act only on rows left visible.
            sourceGridToolBar1.Filter();
            #endregion
        }

        /// <summary>
        /// Raised after DoWork returns, whether or not ShowData ran, so the wait panel is always
        /// removed.
        /// </summary>
        private void bwLoadData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetWaitPanelVisible(false);
            bwLoadData = null;
        }

        /// <summary>
        /// Application.UseWaitCursor is reset on every call. A new uc_Wait is created only to read
        /// its Name. Controls.Find with false searches direct children only, so at most one panel
        /// is added, and hiding removes the first one found.
        /// </summary>
        private void SetWaitPanelVisible(bool visible)
        {
            if (this.InvokeRequired)
            {
                SetWaitPanelVisibileDelegate swp = new SetWaitPanelVisibileDelegate(SetWaitPanelVisible);
                this.Invoke(swp, new object[] { visible });
                return;
            }

            Application.UseWaitCursor = false;

            // Create Instances
            if (visible)
            {
                uc_Wait wc = new uc_Wait();

                Control[] controls = this.Controls.Find(wc.Name, false);
                if (controls == null || controls.Length == 0)
                {
                    wc.Parent = this;
                    wc.Dock = DockStyle.Fill;
                    wc.WaitText = Core.GetLoadedText("loaddata_t");
                    wc.Show();
                    wc.BringToFront();
                }
            }
            else
            {
                uc_Wait wc = new uc_Wait();
                Control[] controls = this.Controls.Find(wc.Name, false);
                if (controls != null && controls.Length > 0)
                    this.Controls.Remove(controls[0]);
            }
        }
        #endregion

        #region Grid
        /// <summary>
        /// Defines one fixed header row and eight columns, in the order GenerateGridRow fills them.
        /// Column 0 holds the customer number that the checkbox code and the buttons read back, and
        /// column 7 holds the print checkbox. Sorting on the headers is switched off.
        /// </summary>
        private void GenerateGridHeader()
        {
            dgvData.FixedColumns = 0;
            dgvData.FixedRows = 1;
            dgvData.Redim(dgvData.FixedRows, 8);

            // Zeile 1
            int colIndex = 0;

            // kdnr_dh
            SourceGrid.Cells.ColumnHeader columnHeader_kdnr_dh = new SourceGrid.Cells.ColumnHeader();
            columnHeader_kdnr_dh.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_kdnr_dh;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("kdnr_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // firma
            SourceGrid.Cells.ColumnHeader columnHeader_firma = new SourceGrid.Cells.ColumnHeader();
            columnHeader_firma.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_firma;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("company_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // land
            SourceGrid.Cells.ColumnHeader columnHeader_land = new SourceGrid.Cells.ColumnHeader();
            columnHeader_land.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_land;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("country_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // plz
            SourceGrid.Cells.ColumnHeader columnHeader_plz = new SourceGrid.Cells.ColumnHeader();
            columnHeader_plz.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_plz;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("poi_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // ort
            SourceGrid.Cells.ColumnHeader columnHeader_ort = new SourceGrid.Cells.ColumnHeader();
            columnHeader_ort.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_ort;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("town_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // strasse_haus
            SourceGrid.Cells.ColumnHeader columnHeader_strasse_haus = new SourceGrid.Cells.ColumnHeader();
            columnHeader_strasse_haus.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_strasse_haus;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("street_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // fpclient
            SourceGrid.Cells.ColumnHeader columnHeader_fpclient = new SourceGrid.Cells.ColumnHeader();
            columnHeader_fpclient.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_fpclient;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("fpclient_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
            colIndex++;

            // print
            SourceGrid.Cells.ColumnHeader columnHeader_print = new SourceGrid.Cells.ColumnHeader();
            columnHeader_print.AutomaticSortEnabled = false;
            dgvData[0, colIndex] = columnHeader_print;
            dgvData[0, colIndex].View = new SourceGrid.Cells.Views.Header();
            dgvData[0, colIndex].Value = Core.GetLoadedText("distribute_t");
            dgvData.Columns[colIndex].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize | SourceGrid.AutoSizeMode.EnableStretch;
        }

        /// <summary>
        /// Fills one grid row from a customer DataRow and returns rowIndex + 1. Six text cells come
        /// first, followed by two checkboxes.
        /// </summary>
        private int GenerateGridRow(DataRow row, int rowIndex)
        {
            int colIndex = 0;

            // kdnr_dh
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.Cell();
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.Cell();
            dgvData[rowIndex, colIndex].Value = row["kdnr_dh"];
            colIndex++;

            // firma
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.Cell();
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.Cell();
            dgvData[rowIndex, colIndex].Value = row["firma"];
            colIndex++;

            // land
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.Cell();
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.Cell();
            dgvData[rowIndex, colIndex].Value = row["land"];
            colIndex++;

            // plz
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.Cell();
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.Cell();
            dgvData[rowIndex, colIndex].Value = row["plz"];
            colIndex++;

            // ort
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.Cell();
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.Cell();
            dgvData[rowIndex, colIndex].Value = row["ort"];
            colIndex++;

            // strasse_haus
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.Cell();
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.Cell();
            dgvData[rowIndex, colIndex].Value = row["strasse_haus"];
            colIndex++;

            // FPs
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.CheckBox(null, (Convert.ToInt32(row["fpclient"]) == 0 ? false : true));
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.CheckBox();
            dgvData[rowIndex, colIndex].Value = Convert.ToInt32(row["fpclient"]) == 0 ? false : true;
            dgvData[rowIndex, colIndex].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
            dgvData[rowIndex, colIndex].Editor.EnableEdit = false;
            colIndex++;

            // Print
            dgvData[rowIndex, colIndex] = new SourceGrid.Cells.CheckBox(null, false);
            dgvData[rowIndex, colIndex].View = new SourceGrid.Cells.Views.CheckBox();
            dgvData[rowIndex, colIndex].Editor = new SourceGrid.Cells.Editors.EditorBase(typeof(bool));
            dgvData[rowIndex, colIndex].AddController(new CheckBoxCell_ValueChangedEvent(this));

            rowIndex++;
            return rowIndex;
        }
        #endregion

        #region CheckBoxCell_ValueChangedEvent
        /// <summary>
        /// Grid controller attached to each print checkbox. It keeps the DataSet's "print" column
        /// in step with the box the user clicks.
        /// </summary>
        internal class CheckBoxCell_ValueChangedEvent : SourceGrid.Cells.Controllers.CheckBox
        {
            /// <summary>
            /// Gives access to the form's private DataSet and grid.
            /// </summary>
            private frmLetterPayment parent;

            public CheckBoxCell_ValueChangedEvent(frmLetterPayment parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// After the base click handling, the cell value is inverted, and the new value is
            /// written to every first-table row with the clicked row's customer number.
            /// </summary>
            public override void OnClick(SourceGrid.CellContext sender, EventArgs e)
            {
                base.OnClick(sender, e);

                sender.Value = !Convert.ToBoolean(sender.Value);

                // The filter uses the customer number from column 0 unquoted, so it is compared as
                // a number. It matches that customer's rows of every ident, and btnSave narrows
                // the flagged rows by ident again.
                DataRow[] drFilter = parent._dsPrintData.Tables[0].Select("kdnr_dh = " + parent.dgvData[sender.Position.Row, 0].Value.ToString());
                if (drFilter != null && drFilter.Length > 0)
                {
                    for (int i = 0; i < drFilter.Length; i++)
                    {
                        drFilter[i]["print"] = Convert.ToBoolean(sender.Value);
                        // AcceptChanges commits each change at once, so the rows carry no pending
                        // edits.
                        drFilter[i].AcceptChanges();
                    }
                }
            }
        }
        #endregion

        #region cbPaymentprintType_SelectedIndexChanged
        /// <summary>
        /// Clears all "print" flags before showing another type. Ticks from one type would
        /// otherwise stay set in the whole table when another type is shown.
        /// </summary>
        private void cbPaymentprintType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during constructor binding and before the first load has produced any
            // tables.
            if (_fLoad)
                return;

            if (_dsPrintData.Tables.Count == 0)
                return;

            DataTable dt = _dsPrintData.Tables[0];
            foreach (DataRow row in dt.Select("print = " + true.ToString()))
                row["print"] = false.ToString();

            ShowData(null);
        }
        #endregion

        #region btnDeliveryAll_Click
        /// <summary>
        /// Ticks the print box of every visible grid row and sets "print" on all DataSet rows with
        /// the same customer number. Rows hidden by the toolbar filter keep their state.
        /// </summary>
        private void btnDeliveryAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            for (int i = dgvData.FixedRows; i < dgvData.RowsCount; i++)
            {
                if (dgvData.Rows[i].Visible)
                {
                    dgvData[i, 7].Value = true;

                    DataRow[] drFilter = _dsPrintData.Tables[0].Select("kdnr_dh = " + dgvData[i, 0].Value.ToString());
                    if (drFilter != null && drFilter.Length > 0)
                    {
                        for (int j = 0; j < drFilter.Length; j++)
                        {
                            drFilter[j]["print"] = true;
                            drFilter[j].AcceptChanges();
                        }
                    }
                }
            }

            this.Cursor = Cursors.Default;
        }
        #endregion

        #region btnDontDeliveryAll_Click
        /// <summary>
        /// Mirror of btnDeliveryAll_Click: it clears the box and the "print" flag for visible rows
        /// only.
        /// </summary>
        private void btnDontDeliveryAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            for (int i = dgvData.FixedRows; i < dgvData.RowsCount; i++)
            {
                if (dgvData.Rows[i].Visible)
                {
                    dgvData[i, 7].Value = false;

                    DataRow[] drFilter = _dsPrintData.Tables[0].Select("kdnr_dh = " + dgvData[i, 0].Value.ToString());
                    if (drFilter != null && drFilter.Length > 0)
                    {
                        for (int j = 0; j < drFilter.Length; j++)
                        {
                            drFilter[j]["print"] = false;
                            drFilter[j].AcceptChanges();
                        }
                    }
                }
            }

            this.Cursor = Cursors.Default;
        }
        #endregion

        #region Click Buttons
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Acts only when a template is selected. It builds a PrintContainer for the chosen
        /// template and the current user, gives it the type's state ident, and adds the customer
        /// numbers of flagged rows.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (cbPrintTemplate.Text != null && cbPrintTemplate.Text.Length > 0)
            {
                PrintContainer pc = new PrintContainer(cbPrintTemplate.SelectedValue.ToString(), Core.User._Guid);
                pc.PrintType = LORDELIX.Opus.Nucleus.Core.PrintTypes.GetPrintType(System.Convert.ToInt32(cbPaymentprintType.SelectedValue));
                string printIdent = null;

                // Each type sets both the state ident sent with the container and the ident used
                // below to keep only rows of that type.
                switch (pc.PrintType)
                {
                    case (LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.CONTRACT):
                        pc.StateIdent = "e3892c5d-1de9-4bd0-9e24-6e6febf1026a";
                        printIdent = "c3e216c6-b6fa-4397-9e54-fbb65ce81a04";
                        break;
                    case (LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.INVOICE):
                        pc.StateIdent = "97ddb5fb-e16d-44ae-b5ca-f060035f127b";
                        printIdent = "8b56f78d-e2b0-4ebc-86a4-0cc18cb1054d";
                        break;
                    case (LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.PAYMENT_REMINDER):
                        pc.StateIdent = "993c4d9d-d367-46d1-bdf8-b40df45e52df";
                        printIdent = "1591bc1b-bc61-4a4a-a88e-b5661c0cc9f2";
                        break;
                }

                pc.GenerateTicket = true;
                pc.Distribution_Strang = null;
                pc.Distribution_Version = null;
                // Kunden
                DataRow[] drFilter = _dsPrintData.Tables[0].Select("print = " + true.ToString() + (printIdent != null ? " AND ident='" + printIdent + "'" : ""));
                if (drFilter != null && drFilter.Length > 0)
                {
                    // Each flagged row adds its customer number as an int. If no rows are flagged,
                    // the container is still sent with no customers.
                    foreach (DataRow row in drFilter)
                        pc.Customers.Add(System.Convert.ToInt32(row["kdnr_dh"]));
                }

                // The serialized container is compressed and sent as one request. A null response
                // ends the method without any notice to the user.
                string response = Core.Response_Get(LORDELIX.Opus.Nucleus.Core.Request.MainType.PRINT, LORDELIX.Opus.Nucleus.Core.Request.Type.PRINT_CONTAINER, Compress.CompressData(pc.Serialize()));
                if (response == null) return;

                // The tooltip reports the number of flagged rows sent, under a title that depends
                // on the type.
                switch (pc.PrintType)
                {
                    case (LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.CONTRACT):
                        Core.ShowToolTip(1, "Drucken des Vertrages " + pc.PrintTemplate, "Der Job wurde für " + drFilter.Length + " Händler erzeugt.");
                        break;
                    case (LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.INVOICE):
                        Core.ShowToolTip(1, "Drucken der Rechnung " + pc.PrintTemplate, "Der Job wurde für " + drFilter.Length + " Händler erzeugt.");
                        break;
                    case (LORDELIX.Opus.Nucleus.Core.PrintTypes.PrintType.PAYMENT_REMINDER):
                        Core.ShowToolTip(1, "Drucken der Zahlungserinnerung " + pc.PrintTemplate, "Der Job wurde für " + drFilter.Length + " Händler erzeugt.");
                        break;
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer's component container, if there is one, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. A top row holds the type combo; a stretching middle row holds the
        /// toolbar, the grid and the count view. The row below has the template combo and the two
        /// select buttons, and the bottom row has the print and close buttons. It also wires the
        /// click and selection events handled above.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.cbPrintTemplate = new System.Windows.Forms.ComboBox();
            this.btnDeliveryAll = new System.Windows.Forms.Button();
            this.btnDontDeliveryAll = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvData = new SourceGrid.Grid();
            this.sourceGridFilterDetailView1 = new LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar.SourceGridFilterDetailView();
            this.sourceGridToolBar1 = new LORDELIX.Opus.Nucleus.Controls.SourceGridToolBar.SourceGridToolBar();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.cbPaymentprintType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbPrintTemplate, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnDeliveryAll, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnDontDeliveryAll, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(712, 444);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 375);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 29);
            this.label2.TabIndex = 2;
            this.label2.Tag = "printtemplate";
            this.label2.Text = "Druckvorlage:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbPrintTemplate
            // 
            this.cbPrintTemplate.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbPrintTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrintTemplate.FormattingEnabled = true;
            this.cbPrintTemplate.Location = new System.Drawing.Point(96, 378);
            this.cbPrintTemplate.Name = "cbPrintTemplate";
            this.cbPrintTemplate.Size = new System.Drawing.Size(257, 21);
            this.cbPrintTemplate.TabIndex = 5;
            // 
            // btnDeliveryAll
            // 
            this.btnDeliveryAll.AutoSize = true;
            this.btnDeliveryAll.Location = new System.Drawing.Point(513, 378);
            this.btnDeliveryAll.Name = "btnDeliveryAll";
            this.btnDeliveryAll.Size = new System.Drawing.Size(87, 23);
            this.btnDeliveryAll.TabIndex = 9;
            this.btnDeliveryAll.Tag = "select_all_t";
            this.btnDeliveryAll.Text = "alle auswählen";
            this.btnDeliveryAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDeliveryAll.UseVisualStyleBackColor = true;
            this.btnDeliveryAll.Click += new System.EventHandler(this.btnDeliveryAll_Click);
            // 
            // btnDontDeliveryAll
            // 
            this.btnDontDeliveryAll.AutoSize = true;
            this.btnDontDeliveryAll.Location = new System.Drawing.Point(606, 378);
            this.btnDontDeliveryAll.Name = "btnDontDeliveryAll";
            this.btnDontDeliveryAll.Size = new System.Drawing.Size(103, 23);
            this.btnDontDeliveryAll.TabIndex = 10;
            this.btnDontDeliveryAll.Tag = "select_none_t";
            this.btnDontDeliveryAll.Text = "keinen auswählen";
            this.btnDontDeliveryAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDontDeliveryAll.UseVisualStyleBackColor = true;
            this.btnDontDeliveryAll.Click += new System.EventHandler(this.btnDontDeliveryAll_Click);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.Location = new System.Drawing.Point(3, 417);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 24);
            this.btnSave.TabIndex = 12;
            this.btnSave.Tag = "print_t";
            this.btnSave.Text = "drucken";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = true;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClose.Location = new System.Drawing.Point(634, 417);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 24);
            this.btnClose.TabIndex = 13;
            this.btnClose.Tag = "close";
            this.btnClose.Text = "schließen";
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 5);
            this.panel1.Controls.Add(this.dgvData);
            this.panel1.Controls.Add(this.sourceGridFilterDetailView1);
            this.panel1.Controls.Add(this.sourceGridToolBar1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(706, 336);
            this.panel1.TabIndex = 14;
            // 
            // dgvData
            // 
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 25);
            this.dgvData.Name = "dgvData";
            this.dgvData.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.dgvData.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.dgvData.Size = new System.Drawing.Size(706, 293);
            this.dgvData.TabIndex = 2;
            this.dgvData.TabStop = true;
            this.dgvData.ToolTipText = "";
            // 
            // sourceGridFilterDetailView1
            // 
            this.sourceGridFilterDetailView1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.sourceGridFilterDetailView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sourceGridFilterDetailView1.CountData_Tag = "count_data";
            this.sourceGridFilterDetailView1.CountData_Text = "Anzahl der Datensätze:";
            this.sourceGridFilterDetailView1.CountData_Value = "0";
            this.sourceGridFilterDetailView1.CountFilter_Tag = "count_data";
            this.sourceGridFilterDetailView1.CountFilter_Text = "Anzahl der Datensätze:";
            this.sourceGridFilterDetailView1.CountFilter_Value = "0";
            this.sourceGridFilterDetailView1.CountView_Tag = "count_viewdata";
            this.sourceGridFilterDetailView1.CountView_Text = "Anzahl der angezeigten Datensätze:";
            this.sourceGridFilterDetailView1.CountView_Value = "0";
            this.sourceGridFilterDetailView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sourceGridFilterDetailView1.Location = new System.Drawing.Point(0, 318);
            this.sourceGridFilterDetailView1.Name = "sourceGridFilterDetailView1";
            this.sourceGridFilterDetailView1.Size = new System.Drawing.Size(706, 18);
            this.sourceGridFilterDetailView1.TabIndex = 1;
            // 
            // sourceGridToolBar1
            // 
            this.sourceGridToolBar1.ExportName = null;
            this.sourceGridToolBar1.FilterDetailView = this.sourceGridFilterDetailView1;
            this.sourceGridToolBar1.Grid = this.dgvData;
            this.sourceGridToolBar1.Location = new System.Drawing.Point(0, 0);
            this.sourceGridToolBar1.Name = "sourceGridToolBar1";
            this.sourceGridToolBar1.ShowDefaultItems = true;
            this.sourceGridToolBar1.Size = new System.Drawing.Size(706, 25);
            this.sourceGridToolBar1.TabIndex = 0;
            this.sourceGridToolBar1.Text = "sourceGridToolBar1";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 5);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 375F));
            this.tableLayoutPanel2.Controls.Add(this.cbPaymentprintType, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(706, 27);
            this.tableLayoutPanel2.TabIndex = 15;
            // 
            // cbPaymentprintType
            // 
            this.cbPaymentprintType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPaymentprintType.FormattingEnabled = true;
            this.cbPaymentprintType.Location = new System.Drawing.Point(71, 3);
            this.cbPaymentprintType.Name = "cbPaymentprintType";
            this.cbPaymentprintType.Size = new System.Drawing.Size(257, 21);
            this.cbPaymentprintType.TabIndex = 1;
            this.cbPaymentprintType.SelectedIndexChanged += new System.EventHandler(this.cbPaymentprintType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 27);
            this.label1.TabIndex = 0;
            this.label1.Tag = "printtype";
            this.label1.Text = "Drucktyp:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmLetterPayment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(712, 444);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "frmLetterPayment";
            this.Text = "frmPayment";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
