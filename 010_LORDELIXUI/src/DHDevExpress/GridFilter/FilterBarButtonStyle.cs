using System.ComponentModel;

namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Stellt Eigenschaften zur Verfügung, wie die Buttons der FilterBar aufgebaut sein sollen.
    /// </summary>
    public class FilterBarButtonStyle
    {
        /// <summary>
        /// Parameterless callback, so a listener learns only that some setting changed, not which
        /// one, and has to re-read them all.
        /// </summary>
        internal delegate void Delegate_OnPropertyChanged();
        internal event Delegate_OnPropertyChanged OnPropertyChanged;


        private int _buttonMarginWidth = 50;

        /// <summary>
        /// Breite, welche zu dem Text eines Buttons hinzuaddiert werden soll.
        /// </summary>
        [DefaultValue(50)]
        [Description("Breite, welche zu dem Text eines Buttons hinzuaddiert werden soll.")]
        [Category("Contoso Controls")]
        public int ButtonMarginWidth
        {
            get { return _buttonMarginWidth; }
            set
            {
                // Negative widths are clamped to zero, so a setting of -5 is stored as 0 and the
                // getter never returns a negative value.
                _buttonMarginWidth = (value <= 0 ? 0 : value);

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }


        private int _buttonDefaultWidth = 10;

        /// <summary>
        /// Standardbreite eines leeren Buttons.
        /// </summary>
        [DefaultValue(10)]
        [Description("Standardbreite eines leeren Buttons.")]
        [Category("Contoso Controls")]
        public int ButtonDefaultWidth
        {
            get { return _buttonDefaultWidth; }
            set
            {
                // Same clamp as the margin: any value at or below zero is stored as 0.
                _buttonDefaultWidth = (value <= 0 ? 0: value);

                if (OnPropertyChanged != null)
                    OnPropertyChanged();
            }
        }
    }
}
