namespace LORDELIX.Weltanix.UserConfig.UI
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;

    /// <summary>
    /// The checklist of the stores (Mandanten) a user belongs to, one row a store of Stores.
    /// </summary>
    public class ucStores : UserControl
    {
        internal delegate void Delegate_OnStoresChanged(List<Int32> stores);

        /// <summary>
        /// Raised on every change to a tick, with the ticked stores.
        /// </summary>
        internal event Delegate_OnStoresChanged OnStoresChanged;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Static, so one table is shared by every instance and by frmUserConfig. Rows added
        /// anywhere show in every grid built after that.
        /// </summary>
        private static DataTable _stores;

        /// <summary>
        /// The stores known to the host (Kdnr, Default, Firma, Land, Plz, Ort, Anschrift); the
        /// host fills it before the controls are shown.
        /// </summary>
        public static DataTable Stores
        {
            get
            {
                if (_stores == null)
                {
                    // The column order matters: Rows.Add(store, false) fills Kdnr and Default by
                    // position.
                    _stores = new DataTable("Stores");
                    _stores.Columns.Add("Kdnr", typeof(Int32));
                    _stores.Columns.Add("Default", typeof(Boolean));
                    _stores.Columns.Add("Firma", typeof(String));
                    _stores.Columns.Add("Land", typeof(String));
                    _stores.Columns.Add("Plz", typeof(String));
                    _stores.Columns.Add("Ort", typeof(String));
                    _stores.Columns.Add("Anschrift", typeof(String));
                }
                return _stores;
            }
        }

        /// <summary/>
        public ucStores()
        {
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Rebuilds the grid from Stores and ticks the stores in the list.
        /// </summary>
        internal void ShowStores(List<Int32> stores)
        {
            // A copy, so the Selected column and the ticks stay out of the shared table. Each call
            // starts afresh and drops ticks not yet read by Get().
            DataTable dataTable = Stores.Copy();
            dataTable.TableName = "AssignedStores";
            dataTable.Columns.Add("Selected", typeof(Boolean));
            // A null list ticks no row.
            foreach (DataRow row in dataTable.Rows)
                row["Selected"] = stores != null && stores.Contains(Convert.ToInt32(row["Kdnr"]));

            DataSet dataSource = new DataSet();
            dataSource.Tables.Add(dataTable);
            grid_Data.DataSource = dataSource;
            // DataMember must match the table name set above, or the grid binds no rows.
            grid_Data.DataMember = dataTable.TableName;
        }

        /// <summary>
        /// Returns a new list of the ticked stores; callers may add to it.
        /// </summary>
        internal List<Int32> Get()
        {
            List<Int32> stores = new List<Int32>();
            // Before the first ShowStores there is no data source, so the result is an empty list.
            if (grid_Data.DataSource == null) return stores;
            // The data source holds only the one table added in ShowStores.
            foreach (DataRow row in ((DataSet)grid_Data.DataSource).Tables[0].Rows)
            {
                // A DBNull tick counts as not ticked.
                if (row["Selected"] != DBNull.Value && Convert.ToBoolean(row["Selected"]))
                    stores.Add(Convert.ToInt32(row["Kdnr"]));
            }
            return stores;
        }
        #endregion

        #region Events

        /// <summary>
        /// The tick is written into the row at once, so Get() and the handlers of OnStoresChanged
        /// see it.
        /// </summary>
        private void view_Data_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column != gc_Selected) return;
            DataRow row = view_Data.GetDataRow(e.RowHandle);
            if (row == null) return;
            // The row gets the new value before the edit is posted, so Get() returns the ticks
            // including this change.
            row[e.Column.FieldName] = e.Value;
            // Every change raises the event with a fresh list.
            if (OnStoresChanged != null) OnStoresChanged(Get());
        }

        private void ucStores_Load(object sender, EventArgs e)
        {
            // These captions replace the designer captions when the control loads.
            SetLanguageTexts();
        }

        #endregion

        private void SetLanguageTexts()
        {
            gc_Selected.Caption = Core.GetLanguageText(20387);
            gc_Kdnr.Caption = Core.GetLanguageText(20352);
            gc_Firma.Caption = Core.GetLanguageText(25024);
            gc_Land.Caption = Core.GetLanguageText(25028);
            gc_Plz.Caption = Core.GetLanguageText(25026);
            gc_Ort.Caption = Core.GetLanguageText(25027);
            gc_Anschrift.Caption = Core.GetLanguageText(20353);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grid_Data = new DevExpress.XtraGrid.GridControl();
            this.view_Data = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_Selected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Kdnr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Firma = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Land = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Plz = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Ort = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Anschrift = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).BeginInit();
            this.SuspendLayout();
            // 
            // grid_Data
            // 
            this.grid_Data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_Data.Location = new System.Drawing.Point(0, 0);
            this.grid_Data.MainView = this.view_Data;
            this.grid_Data.Name = "grid_Data";
            this.grid_Data.Size = new System.Drawing.Size(494, 253);
            this.grid_Data.TabIndex = 0;
            this.grid_Data.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Data});
            // 
            // view_Data
            // 
            this.view_Data.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Selected,
            this.gc_Kdnr,
            this.gc_Firma,
            this.gc_Land,
            this.gc_Plz,
            this.gc_Ort,
            this.gc_Anschrift});
            this.view_Data.GridControl = this.grid_Data;
            this.view_Data.Name = "view_Data";
            this.view_Data.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.view_Data.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.view_Data.OptionsBehavior.AutoPopulateColumns = false;
            this.view_Data.OptionsCustomization.AllowColumnMoving = false;
            this.view_Data.OptionsCustomization.AllowQuickHideColumns = false;
            this.view_Data.OptionsView.ShowGroupPanel = false;
            this.view_Data.OptionsView.ShowIndicator = false;
            this.view_Data.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.view_Data_CellValueChanging);
            // 
            // columns: the tick is editable, the store fields are read-only
            // 
            this.gc_Selected.Caption = "Aktiv";
            this.gc_Selected.FieldName = "Selected";
            this.gc_Selected.Name = "gc_Selected";
            this.gc_Selected.Visible = true;
            this.gc_Selected.VisibleIndex = 0;
            this.gc_Kdnr.Caption = "Kdnr";
            this.gc_Kdnr.FieldName = "Kdnr";
            this.gc_Kdnr.Name = "gc_Kdnr";
            this.gc_Kdnr.OptionsColumn.AllowEdit = false;
            this.gc_Kdnr.Visible = true;
            this.gc_Kdnr.VisibleIndex = 1;
            this.gc_Firma.Caption = "Firma";
            this.gc_Firma.FieldName = "Firma";
            this.gc_Firma.Name = "gc_Firma";
            this.gc_Firma.OptionsColumn.AllowEdit = false;
            this.gc_Firma.Visible = true;
            this.gc_Firma.VisibleIndex = 2;
            this.gc_Land.Caption = "Land";
            this.gc_Land.FieldName = "Land";
            this.gc_Land.Name = "gc_Land";
            this.gc_Land.OptionsColumn.AllowEdit = false;
            this.gc_Land.Visible = true;
            this.gc_Land.VisibleIndex = 3;
            this.gc_Plz.Caption = "Plz";
            this.gc_Plz.FieldName = "Plz";
            this.gc_Plz.Name = "gc_Plz";
            this.gc_Plz.OptionsColumn.AllowEdit = false;
            this.gc_Plz.Visible = true;
            this.gc_Plz.VisibleIndex = 4;
            this.gc_Ort.Caption = "Ort";
            this.gc_Ort.FieldName = "Ort";
            this.gc_Ort.Name = "gc_Ort";
            this.gc_Ort.OptionsColumn.AllowEdit = false;
            this.gc_Ort.Visible = true;
            this.gc_Ort.VisibleIndex = 5;
            this.gc_Anschrift.Caption = "Anschrift";
            this.gc_Anschrift.FieldName = "Anschrift";
            this.gc_Anschrift.Name = "gc_Anschrift";
            this.gc_Anschrift.OptionsColumn.AllowEdit = false;
            this.gc_Anschrift.Visible = true;
            this.gc_Anschrift.VisibleIndex = 6;
            // 
            // ucStores
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid_Data);
            this.Name = "ucStores";
            this.Size = new System.Drawing.Size(494, 253);
            this.Load += new System.EventHandler(this.ucStores_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraGrid.GridControl grid_Data;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Data;
        private GridColumn gc_Selected;
        private GridColumn gc_Kdnr;
        private GridColumn gc_Firma;
        private GridColumn gc_Land;
        private GridColumn gc_Plz;
        private GridColumn gc_Ort;
        private GridColumn gc_Anschrift;
    }
}
