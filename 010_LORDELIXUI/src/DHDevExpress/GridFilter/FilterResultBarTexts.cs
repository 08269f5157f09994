using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Beinhaltet alle Texte, welche in einer <see cref="FilterResultBar"/> verwendet werden können.
    /// </summary>
    public sealed class FilterResultBarTexts
    {
        #region Public Properties

        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher vor der Anzahl der Datensätze angezeigt werden soll.
        /// Der Standardtext ist 'Datensätze:'.
        /// </summary>
        [Category("Contoso Controls"), Description("Beschriftung des Labels für die Gesamtanzahl der Datensätze."), DefaultValue("Datensätze:")]
        public string DataCount
        {
            get
            {
                return _dataCount;
            }
            set
            {
                _dataCount = value;
                // Every assignment notifies, even when the value is unchanged. The bar then
                // rewrites all three labels and resizes.
                OnPropertyChanged?.Invoke();
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher vor der Anzahl der gefilterten Datensätze angezeigt werden soll.
        /// Der Standardtext ist 'Gefiltert:'.
        /// </summary>
        [Category("Contoso Controls"), Description("Beschriftung des Labels für die Anzahl der gefilterten Datensätze."), DefaultValue("Gefiltert:")]
        public string FilterCount
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
                OnPropertyChanged?.Invoke();
            }
        }



        /// <summary>
        /// Gibt den Text zurück, bzw. legt diesen fest, welcher vor der Anzahl der sichtbaren Datensätze angezeigt werden soll.
        /// Der Standardtext ist 'Angezeigt:'.
        /// </summary>
        [Category("Contoso Controls"), Description("Beschriftung des Labels für die Anzahl der sichtbaren Datensätze."), DefaultValue("Angezeigt:")]
        public string ViewCount
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
                OnPropertyChanged?.Invoke();
            }
        }

        #endregion

        #region Private Member

        /// <summary>
        /// These defaults must stay equal to the DefaultValue attributes, or the designer will
        /// serialize them as changed values.
        /// </summary>
        private string _dataCount = "Datensätze:";
        private string _filter = "Gefiltert:";
        private string _view = "Angezeigt:";

        #endregion

        #region Events

        /// <summary>
        /// Internal, so only this assembly can subscribe. The event carries no argument about which
        /// property changed.
        /// </summary>
        internal delegate void Delegate_OnPropertyChanged();

        /// <summary>
        /// The bar subscribes to at most one instance at a time. Sharing one instance between bars
        /// notifies each of them.
        /// </summary>
        internal event Delegate_OnPropertyChanged OnPropertyChanged;

        #endregion
    }
}
