using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Leiste, um Suchergebnis-Statistiken aus der <see cref="FilterBar"/> anzuzeigen.
    /// </summary>
    public partial class FilterResultBar : UserControl
    {
        #region Private Member

        /// <summary>
        /// Created in Initialize, so never null after construction. The Texts setter replaces a
        /// null value with a fresh instance, which keeps this field non-null.
        /// </summary>
        private FilterResultBarTexts _texts;
        private FilterResultBarView _view;
        private Boolean _autoSize;
        private FilterBar _filterbar;
        /// <summary>
        /// Extra pixels added per visible label in CalculateSize. Exposed as CalculateSizeMargin;
        /// the default of 10 matches its DefaultValue attribute.
        /// </summary>
        private int _calcSizeWidth = 10;

        #endregion

        #region Constructors



        /// <summary>
        /// Erstellt eine neue <see cref="FilterResultBar"/>
        /// </summary>
        public FilterResultBar()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the change handlers wired up here write
            // to the designer labels.
            Initialize();
        }



        #endregion

        #region Public Properties

        /// <summary>
        /// Gibt zurück bzw. legt fest, ob die Größe dieses Controls automatisch berechnet werden soll.
        /// </summary>
        [Category("Contoso Controls"), Description("Aktiviert die automatische Größenapassung."), DefaultValue(false)]
        public new bool AutoSize
        {
            get
            {
                return _autoSize;
            }
            set
            {
                // Store the flag before calling CalculateSize, which returns early while it is
                // false.
                _autoSize = value;
                // Turning AutoSize off leaves the last computed Width unchanged; nothing restores
                // the designer width.
                CalculateSize();
            }
        }



        /// <summary>
        /// Gibt die <see cref="FilterBar"/> zurück bzw. legt diese fest, an welche diese Komponente gebunden werden soll.
        /// </summary>
        [Category("Contoso Controls"), Description("Die FilterBar, welche dieses Control ansteuert.")]
        public FilterBar FilterBar
        {
            get
            {
                return _filterbar;
            }
            set
            {
                // alten Handler entfernen
                if (_filterbar != null)
                {
                    try
                    {
                        // Detaching first means a replaced FilterBar no longer updates this
                        // control. Any exception during removal is swallowed so the new bar is
                        // still assigned.
                        _filterbar.OnDataFiltered -= FilterBar_OnDataFiltered;
                    }
                    catch
                    {
                    }
                }

                // Null is accepted and leaves the bar unbound. The labels keep their last counts.
                _filterbar = value;

                // With no bar, there is nothing to subscribe to or query.
                if (_filterbar == null)
                {
                    return;
                }

                // eigenen Handler installieren
                _filterbar.OnDataFiltered += FilterBar_OnDataFiltered;

                // kurze Anfrage starten, um aktuelle stats abzurufen
                _filterbar.NeedFilterCount();
            }
        }



        /// <summary>
        /// Gibt die Texte im Control zurück bzw. legt diese fest.
        /// </summary>
        [Category("Contoso Controls"), Description("Sichtbare Texte in diesem Control."), TypeConverter(typeof(ExpandableObjectConverter))]
        public FilterResultBarTexts Texts
        {
            get
            {
                return _texts;
            }
            set
            {
                // wenn die Texte neu gesetzt werden sollen, den alten Event Handler löschen.
                if (_texts != null)
                {
                    // Unsubscribe from the old instance so a replaced texts object no longer
                    // drives this control's labels.
                    try
                    {
                        _texts.OnPropertyChanged -= Texts_OnPropertyChanged;
                    }
                    catch
                    {
                    }
                }

                // ist value != NULL nehme den value an, sonst erstelle eine neue Texte-Klasse
                _texts = value ?? new FilterResultBarTexts();

                // Event-Handler neu installieren
                _texts.OnPropertyChanged += Texts_OnPropertyChanged;

                // texte holen
                Texts_OnPropertyChanged();
            }
        }



        /// <summary>
        /// Gibt die Sichtbarkeit der Labels zurück bzw. legt diese fest.
        /// </summary>
        [Category("Contoso Controls"), Description("Anzeige der Labels in diesem Control."), TypeConverter(typeof(ExpandableObjectConverter))]
        public FilterResultBarView View
        {
            get
            {
                return _view;
            }
            set
            {
                // wenn die Ansicht neu gesetzt werden soll, den alten Event Handler löschen.
                if (_view != null)
                {
                    try
                    {
                        _view.OnPropertyChanged -= View_OnPropertyChanged;
                    }
                    catch
                    {
                    }
                }

                // Null is replaced by a fresh instance with all labels visible, so _view is never
                // null.
                _view = value ?? new FilterResultBarView();

                // Subscribe before applying, so later changes made directly on the instance also
                // reach the labels.
                _view.OnPropertyChanged += View_OnPropertyChanged;

                // Apply the new visibility at once, because assigning the object raises no event
                // of its own.
                View_OnPropertyChanged();
            }
        }


        /// <summary>
        /// Gibt den Wert zurück, bzw. legt den Wert fest, welcher pro Element addiert werden muss um eine automatische Berechnung der benötigten Größe zu erhalten.
        /// </summary>
        [Category("Contoso Controls"), Description("Der Wert, welcher pro Element auf diesem Control bei der Größenberechnung hinzuaddiert werden soll."), DefaultValue(10)]
        public int CalculateSizeMargin
        {
            get
            {
                return _calcSizeWidth;
            }
            set
            {
                // Only later size calculations use the new margin; the current Width stays as it
                // is.
                _calcSizeWidth = value;
            }
        }

        #endregion

        #region Private Methods



        /// <summary>
        /// Initialisiert dieses Control.
        /// </summary>
        private void Initialize()
        {
            // init views
            _view = new FilterResultBarView();
            // Initialize skips the immediate apply that the View setter performs. The designer
            // defaults already match the flags, which are all true.
            _view.OnPropertyChanged += View_OnPropertyChanged;

            // init texts
            _texts = new FilterResultBarTexts();
            // The default texts equal the designer label texts, so no initial apply is needed
            // here.
            _texts.OnPropertyChanged += Texts_OnPropertyChanged;
        }



        /// <summary>
        /// Setzt die in <see cref="Texts"/> festgelegten Texte.
        /// </summary>
        private void Texts_OnPropertyChanged()
        {
            // inhalt neu schreiben
            lblView_Text.Text = _texts.ViewCount;
            // Label AutoSize is on, so a new text changes the label's Width that CalculateSize
            // reads afterwards.
            lblFilter_Text.Text = _texts.FilterCount;
            lblAll_Text.Text = _texts.DataCount;

            // calc size
            CalculateSize();
        }



        /// <summary>
        /// Setzt die in <see cref="View"/> festgelegte Sichtbarkeit.
        /// </summary>
        private void View_OnPropertyChanged()
        {
            // labels und wert sichtbarkeit festlegen
            lblAll_Text.Visible = _view.DataCount;
            // Each text label and its count label are always shown or hidden as a pair.
            lblAll_Count.Visible = _view.DataCount;

            lblFilter_Text.Visible = _view.FilterCount;
            lblFilter_Count.Visible = _view.FilterCount;

            lblView_Text.Visible = _view.ViewCount;
            lblView_Count.Visible = _view.ViewCount;

            // calc size
            CalculateSize();
        }



        /// <summary>
        /// Wird von der <see cref="FilterBar"/> aufgerufen, wenn sich die Filterergebnisse geändert haben.
        /// </summary>
        /// <param name="dataCount">Gesamtzahl der Datensätze.</param>
        /// <param name="filterCount">Anzahl der gefilterten Datensätze.</param>
        /// <param name="viewCount">Anzahl der sichtbaren Datensätze.</param>
        private void FilterBar_OnDataFiltered(int dataCount, int filterCount, int viewCount)
        {
            // ergebnis in label schreiben
            lblAll_Count.Text = dataCount.ToString();
            // Counts are written as plain ToString output, with no grouping separators.
            lblFilter_Count.Text = filterCount.ToString();
            lblView_Count.Text = viewCount.ToString();

            // calc size
            CalculateSize();
        }



        /// <summary>
        /// Berechnt die notwendige Größe, wenn <see cref="AutoSize"/> auf True steht.
        /// </summary>
        private void CalculateSize()
        {
            // Without AutoSize, every change to texts, visibility or counts leaves Width alone.
            if (!_autoSize)
            {
                return;
            }

            // Width is the sum of (label width + margin) over the visible labels. With the
            // designer widths 75, 14, 57, 14, 67, 14 and margin 10: 241 + 60 = 301.
            int size = 0;

            // Hidden labels add nothing. With every label hidden, Width becomes 0.
            if (_view.DataCount)
            {
                size += lblAll_Count.Width + _calcSizeWidth;
            }

            if (_view.DataCount)
            {
                size += lblAll_Text.Width + _calcSizeWidth;
            }

            if (_view.FilterCount)
            {
                size += lblFilter_Count.Width + _calcSizeWidth;
            }

            if (_view.FilterCount)
            {
                size += lblFilter_Text.Width + _calcSizeWidth;
            }

            if (_view.ViewCount)
            {
                size += lblView_Count.Width + _calcSizeWidth;
            }

            if (_view.ViewCount)
            {
                size += lblView_Text.Width + _calcSizeWidth;
            }

            // Overwrites any width set by a container or the designer.
            Width = size;
        }

        #endregion

        private void FilterResultBar_Load(object sender, EventArgs e)
        {
            // Takes the control color of the current default skin, so the panel blends with the
            // application look and feel.
            Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            Color backColor = skin.Colors["Control"];

            // Runs on Load and overrides the gradient colors set in the designer.
            panelControl1.BackColor = backColor;
        }
    }
}
