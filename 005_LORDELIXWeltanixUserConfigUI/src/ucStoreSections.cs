/*
 * Shows a grid with one row for each pair of a store row from ucStores.Stores and a department
 * that lists that store's Kdnr. Each row also carries a Selected checkbox, the department name and
 * its guid. Either ShowSections overload rebuilds the table and binds it. Checkbox edits are
 * written into the bound DataRow at once and then OnSelectionChanged is raised. Get reads the
 * ticked pairs back, so it needs a prior ShowSections call to have set grid_Data.DataSource.
 */
namespace LORDELIX.Weltanix.UserConfig.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using LORDELIX.Weltanix.UserConfig.Objects;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;

    /// <summary/>
    public class ucStoreSections : UserControl
    {
        /// <summary>
        /// Handlers get no arguments, so subscribers call Get to read the current selection.
        /// </summary>
        internal delegate void Delegate_OnSelectionChanged();

        /// <summary>
        /// Raised only after the new checkbox value is stored in the row, so a handler calling Get
        /// already sees the change.
        /// </summary>
        internal event Delegate_OnSelectionChanged OnSelectionChanged;

        private System.ComponentModel.IContainer components = null;

        /// <summary/>
        public ucStoreSections()
        {
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Only the first element of resetSelection is read. With no argument or false, ticks in
        /// the current grid carry over to the same (SectionGuid, Kdnr) pairs in the new table. For
        /// example, a tick on guid A for Kdnr 7 survives if 7 is still in stores and A still lists
        /// store 7.
        /// </summary>
        internal void ShowSections(SectionCollection sections, List<Int32> stores, params Boolean[] resetSelection)
        {
            UserSectionCollection selectedSections = new UserSectionCollection();
            Boolean reset = false;
            if (resetSelection.Length > 0)
                reset = resetSelection[0];

            // Ausgewählte Abteilungen und Mandanten aus der vorhandenen Liste übernehmen
            if (!reset)
            {
                // On the first call nothing is bound yet, so no ticks are carried over.
                if (grid_Data.DataSource != null)
                {
                    DataTable dataSource = ((DataSet)grid_Data.DataSource).Tables[0];
                    foreach (DataRow row in dataSource.Rows)
                    {
                        if (Convert.ToBoolean(row["Selected"]))
                        {
                            Int32 kdnr = Convert.ToInt32(row["Kdnr"]);
                            String sectionGuid = row["SectionGuid"].ToString();

                            // Keeps a pair that is ticked in several rows from being added more
                            // than once.
                            if (!selectedSections.Contains(sectionGuid, kdnr))
                                selectedSections.Add(new UserSection(sectionGuid, kdnr));
                        }
                    }
                }
            }

            // Get_ByStores narrows the sections, but each store row is still checked against
            // section.Stores and stores below.
            SectionCollection filteredSections = sections.Get_ByStores(stores);
            DataTable mandanten = ucStores.Stores;
            // Clone copies the store table's columns but none of its rows, so each new row holds
            // every store column plus the three added ones.
            DataTable dataTable = mandanten.Clone();
            dataTable.TableName = "AssignedSections";
            dataTable.Columns.Add("Selected", typeof(Boolean));
            dataTable.Columns.Add("Section", typeof(String));
            dataTable.Columns.Add("SectionGuid", typeof(String));

            // A department listing two shown stores yields two rows, one under each store.
            foreach (DataRow rowMandant in mandanten.Rows)
            {
                Int32 kdnr = Convert.ToInt32(rowMandant["Kdnr"]);
                foreach (Section section in filteredSections)
                {
                    // Section hat diesen Mandanten nicht
                    if (!section.Stores.Contains(kdnr))
                        continue;
                    // Mandant wird nicht angezeigt
                    if (!stores.Contains(kdnr))
                        continue;

                    DataRow row = dataTable.NewRow();
                    foreach (DataColumn col in mandanten.Columns)
                        row[col.ColumnName] = rowMandant[col.ColumnName];

                    row["Section"] = section.Name;
                    row["SectionGuid"] = section.Guid;
                    row["Selected"] = selectedSections.Contains(section.Guid, kdnr);
                    dataTable.Rows.Add(row);
                }
            }

            // A new DataSet replaces the earlier binding, and DataMember names the table inside it
            // for the grid.
            DataSet dataSource2 = new DataSet();
            dataSource2.Tables.Add(dataTable);
            grid_Data.DataSource = dataSource2;
            grid_Data.DataMember = dataTable.TableName;
        }

        /// <summary>
        /// Builds the same table shape, but it filters stores through user.HasStore and takes ticks
        /// from the user's assignments instead of from the previous grid.
        /// </summary>
        internal void ShowSections(SectionCollection sections, User user)
        {
            SectionCollection filteredSections = sections.Get_ByStores(user.Stores);
            DataTable mandanten = ucStores.Stores;
            DataTable dataTable = mandanten.Clone();
            dataTable.TableName = "AssignedSections";
            dataTable.Columns.Add("Selected", typeof(Boolean));
            dataTable.Columns.Add("Section", typeof(String));
            dataTable.Columns.Add("SectionGuid", typeof(String));

            foreach (DataRow rowMandant in mandanten.Rows)
            {
                Int32 kdnr = Convert.ToInt32(rowMandant["Kdnr"]);
                foreach (Section section in filteredSections)
                {
                    if (!section.Stores.Contains(kdnr))
                        continue;

                    if (!user.HasStore(kdnr))
                        continue;
                        
                    // test for double entry
                    try
                    {
                        // Only the first row for a given pair of department guid and store is
                        // kept. A failing Select is swallowed and the row is added anyway.
                        DataRow[] dets = dataTable.Select("SectionGuid= '" + section.Guid.Replace("'", "''") + "' AND Kdnr = " + kdnr);
                        if (dets.Length > 0)
                            continue;
                    }
                    catch
                    { }

                    DataRow row = dataTable.NewRow();
                    foreach (DataColumn col in mandanten.Columns)
                        row[col.ColumnName] = rowMandant[col.ColumnName];

                    row["Section"] = section.Name;
                    row["SectionGuid"] = section.Guid;
                    // Ticked when the user already has this department for this Kdnr.
                    row["Selected"] = user.HasSection(section.Guid, kdnr);
                    dataTable.Rows.Add(row);
                }
            }
            DataSet dataSource2 = new DataSet();
            dataSource2.Tables.Add(dataTable);
            grid_Data.DataSource = dataSource2;
            grid_Data.DataMember = dataTable.TableName;
        }
        /// <summary>
        /// Each ticked row becomes one UserSection, in table order, with no duplicate check.
        /// </summary>
        internal UserSectionCollection Get()
        {
            UserSectionCollection selectedSections = new UserSectionCollection();
            DataTable dataSource = ((DataSet)grid_Data.DataSource).Tables[0];
            foreach (DataRow row in dataSource.Rows)
            {
                if (Convert.ToBoolean(row["Selected"]))
                {
                    selectedSections.Add(new UserSection(row["SectionGuid"].ToString(), Convert.ToInt32(row["Kdnr"])));
                }
            }
            return selectedSections;
        }
        #endregion

        #region Events

        /// <summary>
        /// Runs while the cell is still being edited. The value is written into the DataRow here
        /// instead of waiting for the editor to commit, so Get matches the checkbox when
        /// OnSelectionChanged fires.
        /// </summary>
        private void view_Data_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Only the checkbox column is handled; the other visible columns are set read-only by
            // the designer.
            if (e.Column == gc_Selected)
            {
                DataRow row = view_Data.GetDataRow(e.RowHandle);
                // Without a data row, nothing is written and no event is raised.
                if (row == null)
                    return;

                row[e.Column.FieldName] = e.Value;

                // Skips raising when no handler is attached.
                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged();
                }
            }
        }

        private void ucStoreSections_Load(object sender, EventArgs e)
        {
            SetLanguageTexts();
        }

        #endregion

        /// <summary>
        /// Replaces the designer captions with texts looked up by number; gc_Land and
        /// gc_SectionGuid keep their designer captions.
        /// </summary>
        private void SetLanguageTexts()
        {
            gc_Anschrift.Caption = Core.GetLanguageText(20353);
            gc_Firma.Caption = Core.GetLanguageText(25024);
            gc_Kdnr.Caption = Core.GetLanguageText(20352);
            gc_Ort.Caption = Core.GetLanguageText(25027);
            gc_Plz.Caption = Core.GetLanguageText(25026);
            gc_Section.Caption = Core.GetLanguageText(20350);
            gc_Selected.Caption = Core.GetLanguageText(20387);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.grid_Data = new DevExpress.XtraGrid.GridControl();
            this.view_Data = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_Selected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_SectionGuid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Section = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this.grid_Data.TabIndex = 8;
            this.grid_Data.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Data});
            // 
            // view_Data
            // 
            this.view_Data.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Selected,
            this.gc_SectionGuid,
            this.gc_Section,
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
            // gc_Selected
            // 
            this.gc_Selected.Caption = "Aktiv";
            this.gc_Selected.FieldName = "Selected";
            this.gc_Selected.Name = "gc_Selected";
            this.gc_Selected.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Selected.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Selected.OptionsColumn.AllowMove = false;
            this.gc_Selected.OptionsColumn.AllowShowHide = false;
            this.gc_Selected.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Selected.Visible = true;
            this.gc_Selected.VisibleIndex = 0;
            // 
            // gc_SectionGuid
            // 
            this.gc_SectionGuid.Caption = "SectionGuid";
            this.gc_SectionGuid.FieldName = "SectionGuid";
            this.gc_SectionGuid.Name = "gc_SectionGuid";
            this.gc_SectionGuid.OptionsColumn.AllowEdit = false;
            this.gc_SectionGuid.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_SectionGuid.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_SectionGuid.OptionsColumn.AllowMove = false;
            this.gc_SectionGuid.OptionsColumn.AllowShowHide = false;
            this.gc_SectionGuid.OptionsColumn.ReadOnly = true;
            this.gc_SectionGuid.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_SectionGuid.OptionsColumn.TabStop = false;
            // 
            // gc_Section
            // 
            this.gc_Section.Caption = "Abteilung";
            this.gc_Section.FieldName = "Section";
            this.gc_Section.Name = "gc_Section";
            this.gc_Section.OptionsColumn.AllowEdit = false;
            this.gc_Section.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Section.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Section.OptionsColumn.AllowMove = false;
            this.gc_Section.OptionsColumn.AllowShowHide = false;
            this.gc_Section.OptionsColumn.ReadOnly = true;
            this.gc_Section.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Section.OptionsColumn.TabStop = false;
            this.gc_Section.Visible = true;
            this.gc_Section.VisibleIndex = 1;
            // 
            // gc_Kdnr
            // 
            this.gc_Kdnr.Caption = "Kdnr";
            this.gc_Kdnr.FieldName = "Kdnr";
            this.gc_Kdnr.Name = "gc_Kdnr";
            this.gc_Kdnr.OptionsColumn.AllowEdit = false;
            this.gc_Kdnr.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Kdnr.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Kdnr.OptionsColumn.AllowMove = false;
            this.gc_Kdnr.OptionsColumn.AllowShowHide = false;
            this.gc_Kdnr.OptionsColumn.ReadOnly = true;
            this.gc_Kdnr.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Kdnr.OptionsColumn.TabStop = false;
            this.gc_Kdnr.Visible = true;
            this.gc_Kdnr.VisibleIndex = 2;
            // 
            // gc_Firma
            // 
            this.gc_Firma.Caption = "Firma";
            this.gc_Firma.FieldName = "Firma";
            this.gc_Firma.Name = "gc_Firma";
            this.gc_Firma.OptionsColumn.AllowEdit = false;
            this.gc_Firma.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Firma.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Firma.OptionsColumn.AllowMove = false;
            this.gc_Firma.OptionsColumn.AllowShowHide = false;
            this.gc_Firma.OptionsColumn.ReadOnly = true;
            this.gc_Firma.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Firma.OptionsColumn.TabStop = false;
            this.gc_Firma.Visible = true;
            this.gc_Firma.VisibleIndex = 3;
            // 
            // gc_Land
            // 
            this.gc_Land.Caption = "Land";
            this.gc_Land.FieldName = "Land";
            this.gc_Land.Name = "gc_Land";
            this.gc_Land.OptionsColumn.AllowEdit = false;
            this.gc_Land.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Land.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Land.OptionsColumn.AllowMove = false;
            this.gc_Land.OptionsColumn.AllowShowHide = false;
            this.gc_Land.OptionsColumn.ReadOnly = true;
            this.gc_Land.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Land.OptionsColumn.TabStop = false;
            this.gc_Land.Visible = true;
            this.gc_Land.VisibleIndex = 4;
            // 
            // gc_Plz
            // 
            this.gc_Plz.Caption = "Plz";
            this.gc_Plz.FieldName = "Plz";
            this.gc_Plz.Name = "gc_Plz";
            this.gc_Plz.OptionsColumn.AllowEdit = false;
            this.gc_Plz.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Plz.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Plz.OptionsColumn.AllowMove = false;
            this.gc_Plz.OptionsColumn.AllowShowHide = false;
            this.gc_Plz.OptionsColumn.ReadOnly = true;
            this.gc_Plz.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Plz.OptionsColumn.TabStop = false;
            this.gc_Plz.Visible = true;
            this.gc_Plz.VisibleIndex = 5;
            // 
            // gc_Ort
            // 
            this.gc_Ort.Caption = "Ort";
            this.gc_Ort.FieldName = "Ort";
            this.gc_Ort.Name = "gc_Ort";
            this.gc_Ort.OptionsColumn.AllowEdit = false;
            this.gc_Ort.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Ort.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Ort.OptionsColumn.AllowMove = false;
            this.gc_Ort.OptionsColumn.AllowShowHide = false;
            this.gc_Ort.OptionsColumn.ReadOnly = true;
            this.gc_Ort.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Ort.OptionsColumn.TabStop = false;
            this.gc_Ort.Visible = true;
            this.gc_Ort.VisibleIndex = 6;
            // 
            // gc_Anschrift
            // 
            this.gc_Anschrift.Caption = "Anschrift";
            this.gc_Anschrift.FieldName = "Anschrift";
            this.gc_Anschrift.Name = "gc_Anschrift";
            this.gc_Anschrift.OptionsColumn.AllowEdit = false;
            this.gc_Anschrift.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Anschrift.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gc_Anschrift.OptionsColumn.AllowMove = false;
            this.gc_Anschrift.OptionsColumn.AllowShowHide = false;
            this.gc_Anschrift.OptionsColumn.ReadOnly = true;
            this.gc_Anschrift.OptionsColumn.ShowInCustomizationForm = false;
            this.gc_Anschrift.OptionsColumn.TabStop = false;
            this.gc_Anschrift.Visible = true;
            this.gc_Anschrift.VisibleIndex = 7;
            // 
            // ucStoreSections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid_Data);
            this.Name = "ucStoreSections";
            this.Size = new System.Drawing.Size(494, 253);
            this.Load += new System.EventHandler(this.ucStoreSections_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid_Data)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Data)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraGrid.GridControl grid_Data;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Data;
        private GridColumn gc_Kdnr;
        private GridColumn gc_Firma;
        private GridColumn gc_Land;
        private GridColumn gc_Plz;
        private GridColumn gc_Ort;
        private GridColumn gc_Anschrift;
        private GridColumn gc_Selected;
        private GridColumn gc_Section;
        /// <summary>
        /// Has no visible index, so the guid stays hidden in the grid; Get reads it from the
        /// DataRow, not through this column.
        /// </summary>
        private GridColumn gc_SectionGuid;
    }
}
