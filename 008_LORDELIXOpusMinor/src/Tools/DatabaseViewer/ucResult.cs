/*
 * Shows a DataTable in a read-only grid built at runtime: ShowData creates a GridControl with one
 * GridView, adds one grid column per table column in table order, binds the table, docks the grid
 * in the data panel and hands it to the filter bar. The parameterless constructor leaves the panel
 * empty.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    /// <summary>
    /// User control to show the result of a sql code run.
    /// </summary>
    public partial class ucResult : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LORDELIX.Opus.Minor.Tools.DatabaseViewer.ucResult"/> class.
        /// </summary>
        public ucResult()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LORDELIX.Opus.Minor.Tools.DatabaseViewer.ucResult"/> class.
        /// </summary>
        /// <param name="dtResult">data to be displayed</param>
        public ucResult(DataTable dtResult)
        {
            InitializeComponent();
            this.ShowData(dtResult);
        }

        #region private methods
        /// <summary>
        /// Shows the data.
        /// </summary>
        /// <param name="table">data to be displayed</param>
        private void ShowData(DataTable table)
        {
            // A null table leaves the panel empty and the filter bar without a grid.
            if (table == null)
            {
                return;
            }
            GridControl gc= new GridControl();
            GridView gv = new GridView();
            gc.ViewCollection.Add(gv);

            // i gives each column its VisibleIndex, so grid columns keep the table's order; for
            // example, columns Id, Name, Created get indices 0, 1, 2.
            int i = 0;
            foreach (DataColumn column in table.Columns)
            {
                GridColumn gridColumn= new GridColumn{ FieldName = column.ColumnName };
                if (column.DataType==typeof(DateTime))
                {
                    // DateTime columns get a read-only date editor that uses the general "g"
                    // pattern (short date plus short time) for both display and edit, and they are
                    // kept out of the customization form and the expression editor.
                    var dateediterepositoryItem = new RepositoryItemDateEdit
                     {
                         AutoHeight = false,
                         DisplayFormat = { FormatString = "g", FormatType = FormatType.DateTime },
                         EditFormat = { FormatString = "g", FormatType = FormatType.DateTime },
                         Name = "repItemDateEdit_" + column.ColumnName,
                         ReadOnly = true
                     };
                    gridColumn.ColumnEdit = dateediterepositoryItem;
                    gridColumn.OptionsColumn.AllowEdit = false;
                    gridColumn.OptionsColumn.ReadOnly = true;
                    gridColumn.OptionsColumn.ShowInCustomizationForm = false;
                    gridColumn.OptionsColumn.ShowInExpressionEditor = false;
                }
                gridColumn.Visible = true;
                gridColumn.VisibleIndex = i;
                i++;
                gv.Columns.Add(gridColumn);
            }

            gv.GridControl = gc;
            gv.OptionsMenu.EnableColumnMenu = false;
            gv.OptionsView.EnableAppearanceEvenRow = true;
            gv.OptionsView.EnableAppearanceOddRow = true;
            gv.OptionsView.ShowIndicator = false;
            gv.OptionsCustomization.AllowQuickHideColumns = false;
            gv.OptionsBehavior.Editable = false;

            gc.MainView = gv;
            // Once the table is bound as DataSource, each grid column is matched to the DataColumn
            // with the same name through its FieldName.
            gc.DataSource = table;
            gc.Dock = DockStyle.Fill;
            pnlData.Controls.Add(gc);
            // The filter bar gets this grid here, since the designer leaves its GridControl set to
            // null.
            fbFilter.GridControl = gc;
        }
        #endregion
    }
}
