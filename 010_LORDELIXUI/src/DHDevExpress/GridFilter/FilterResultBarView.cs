using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Beinhaltet die Einstellungen, wie die einzelnen Labels innerhalb einer <see cref="FilterResultBar"/> angezeigt werden.
    /// </summary>
    public class FilterResultBarView
    {
        #region Public Properties

        /// <summary>
        /// Gibt den Flag zurück, bzw. legt diesen fest, ob die Label, welche die Gesamtzahl der Datensätze angeben, angezeigt werden soll.
        /// </summary>
        [Category("Contoso Controls"), Description("Flag, ob die Label für die Gesamtanzahl der Datensätze angezeigt werden sollen."), DefaultValue(true)]
        public bool DataCount
        {
            get
            {
                return _showDataCount;
            }
            set
            {
                _showDataCount = value;
                // Raised on every set, which triggers a full visibility update and resize in the
                // bar.
                OnPropertyChanged?.Invoke();
            }
        }



        /// <summary>
        /// Gibt den Flag zurück, bzw. legt diesen fest, ob die Label, welche die Anzahl der gefilterten Datensätze angeben, angezeigt werden soll.
        /// </summary>
        [Category("Contoso Controls"), Description("Flag, ob die Label für die Anzahl der gefilterten Datensätze angezeigt werden sollen."), DefaultValue(true)]
        public bool FilterCount
        {
            get
            {
                return _showFilterCount;
            }
            set
            {
                _showFilterCount = value;
                OnPropertyChanged?.Invoke();
            }
        }



        /// <summary>
        /// Gibt den Flag zurück, bzw. legt diesen fest, ob die Label, welche die Anzahl der sichtbaren Datensätze angeben, angezeigt werden soll.
        /// </summary>
        [Category("Contoso Controls"), Description("Flag, ob die Label für die Anzahl der sichtbaren Datensätze angezeigt werden sollen."), DefaultValue(true)]
        public bool ViewCount
        {
            get
            {
                return _showViewCount;
            }
            set
            {
                _showViewCount = value;
                OnPropertyChanged?.Invoke();
            }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// All true by default, matching the DefaultValue(true) attributes used by the designer.
        /// </summary>
        private bool _showDataCount = true;
        private bool _showFilterCount = true;
        private bool _showViewCount = true;

        #endregion

        #region Events

        /// <summary>
        /// Has no parameters, so listeners re-read all three flags on every notification.
        /// </summary>
        internal delegate void Delegate_OnPropertyChanged();

        internal event Delegate_OnPropertyChanged OnPropertyChanged;

        #endregion
    }
}
