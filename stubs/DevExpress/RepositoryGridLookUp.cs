// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit): the grid view of a
// grid lookup's drop-down, whose columns follow the bound table; written from the callers in 005 (ucShares, ucUser).
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemGridLookUpEdit
    {
        GridView _view = new GridView();

        /// <summary>The drop-down's grid view; it gets one column per field as soon as DataSource is set.</summary>
        public GridView View
        {
            get { return _view; }
            set
            {
                _view = value ?? new GridView();
                if (DataSource != null) _view.PopulateColumns(DataSource);
            }
        }

        protected override void OnDataSourceChanged()
        {
            if (DataSource != null) _view.PopulateColumns(DataSource);
        }
    }
}
