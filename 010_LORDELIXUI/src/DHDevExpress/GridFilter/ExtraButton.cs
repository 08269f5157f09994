using System;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;


namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Wraps a SimpleButton for the filter toolbar. Property changes raise OnChange so the owner
    /// can re-layout, and clicks raise OnClick with this wrapper as sender.
    /// </summary>
    public class ExtraButton
    {
        internal delegate void Delegate_OnChange( ExtraButton sender );
        /// <summary>
        /// Tritt auf, wenn Eingenschaften geändert wurden.
        /// </summary>
        internal event Delegate_OnChange OnChange;
        

        public delegate void Delegate_OnClick( ExtraButton sender );
        /// <summary>
        /// Tritt auf, wenn Benutzer den Button anklickt.
        /// </summary>
        public event Delegate_OnClick OnClick;
        

        #region Felder
        private Image _image;
        private string _caption;
        private bool _before;
        private Object _dhTag;

		private SimpleButton _button;
        #endregion
        
        #region Konstruktoren
        /// <summary>
        /// Neuen ExtraButton generieren.
        /// </summary>
        public ExtraButton()
        {
            _caption = null;
            _image = null;
            // Without a caption, this button keeps the SimpleButton default height and dock. The
            // other constructors dock it right at height 20.
            _button = new SimpleButton
            {
                Image = _image,
                Text = _caption,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter
            };
            _button.Click += new EventHandler( Button_Click );            
        }
        /// <summary>
        /// Neuen ExtraButton generieren.
        /// </summary>
        /// <param name="caption">Textbeschriftung des Buttons.</param>
        public ExtraButton( string caption )
        {
            // Fields are set directly, so the width calculation in Caption does not run here and
            // the button keeps its default width.
            _caption    = caption;
            _image      = null;
            _button = new SimpleButton
            {
                Image = _image,
                Text = _caption,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter,
                Height = 20,
                Dock = System.Windows.Forms.DockStyle.Right
            };
            _button.Click += new EventHandler( Button_Click );
        }
        /// <summary>
        /// Neuen ExtraButton generieren.
        /// </summary>
        /// <param name="caption">Textbeschriftung des Buttons.</param>
        /// <param name="image">Bild des Buttons.</param>
        public ExtraButton( string caption, Image image )
        {
            _caption = caption;
            _image = image;
            _button = new SimpleButton
            {
                Image = _image,
                Text = _caption,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter,
                Height = 20,
                Dock = System.Windows.Forms.DockStyle.Right
            };
            _button.Click += new EventHandler( Button_Click );
        }
        /// <summary>
        /// Neuen ExtraButton generieren.
        /// </summary>
        /// <param name="caption">Textbeschriftung des Buttons.</param>
        /// <param name="image">Bild des Buttons.</param>
        /// <param name="before">Flag, ob der Button links von den Filtereinstellungen platziert werden soll.</param>
        public ExtraButton( string caption, Image image, bool before )
        {
            _caption = caption;
            _image = image;
            _before = before;
            _button = new SimpleButton
            {
                Image = _image,
                Text = _caption,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter,
                Height = 20,
                Dock = System.Windows.Forms.DockStyle.Right
            };
            _button.Click += new EventHandler( Button_Click );
        }
        /// <summary>
        /// Neuen ExtraButton generieren.
        /// </summary>
        /// <param name="caption">Textbeschriftung des Buttons.</param>
        /// <param name="image">Bild des Buttons.</param>
        /// <param name="before">Flag, ob der Button links von den Filtereinstellungen platziert werden soll.</param>
        /// <param name="width">Breite des Buttons.</param>
        /// <param name="height">Höhe des Buttons.</param>
        /// <param name="toolTip">Tooltip des Buttons.</param>
        public ExtraButton( string caption, Image image, bool before, int width, int height, string toolTip )
        {
            _caption = caption;
            _image = image;
            _before = before;
            // Only this constructor sets Width and ToolTip, and it places the image top left
            // instead of top center.
            _button = new SimpleButton
            {
                Image = _image,
                Text = _caption,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.TopLeft,
                Height = height,
                Width = width,
                Dock = System.Windows.Forms.DockStyle.Right,
                ToolTip = toolTip
            };
            _button.Click += new EventHandler( Button_Click );
        }
        /// <summary>
        /// Neuen ExtraButton generieren.
        /// </summary>
        /// <param name="caption">Textbeschriftung des Buttons.</param>
        /// <param name="before">Flag, ob der Button links von den Filtereinstellungen platziert werden soll.</param>
        public ExtraButton( string caption, bool before )
        {
            _caption = caption;
            _image = null;
            _before = before;
            _button = new SimpleButton
            {
                Image = _image,
                Text = _caption,
                ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter,
                Height = 20,
                Dock = System.Windows.Forms.DockStyle.Right
            };
            _button.Click += new EventHandler( Button_Click );
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gibt die Textbeschriftung des Buttons zurück bzw. legt sie fest.
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set 
            { 
                _caption = value;
                _button.Text = _caption;
                // Kalkulierte Größe der Beschriftung
                Graphics formGraphics;
                // Width is the measured text plus 10 plus a 10 buffer, and if an image is set,
                // plus the image width and 10 more. Example: a 50.4 px text rounds to 50, giving
                // 70. With a 16 px image it gives 96.
                formGraphics = _button.CreateGraphics();
                SizeF stringSize = new SizeF();
                stringSize = formGraphics.MeasureString( _button.Text, _button.Font );
                _button.Width = Convert.ToInt32( stringSize.Width ) + 10;
                // Puffer
                _button.Width = _button.Width + 10;
                // Wegen des Bildes
                if( _image != null )
                    _button.Width = _button.Width + this._image.Width + 10;

                // Raised after the width is set, so listeners lay out with the new size.
                if( OnChange != null )
                    OnChange( this );
            }
        }
        /// <summary>
        /// Bild des ExtraButtons
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { 
                // The width is not recalculated here. Set Image before Caption so the Caption
                // width includes the image.
                _image = value;
                _button.Image = _image;

                if( OnChange != null )
                    OnChange( this );
            }
        }
        /// <summary>
        /// Gibt an, ob der Button links von den Filtereinstellungen angezeigt werden soll. Ansonsten rechts.
        /// </summary>
        public bool Before
        {
            get { return _before; }
            set
            {
                // Only stores the flag. Placing the button left or right is up to the OnChange
                // listener.
                _before = value;

                if( OnChange != null )
                    OnChange( this );
            }
        }
        /// <summary>
        /// Object-Tag eines ExtraButtons.
        /// </summary>
        public Object DhTag
        {
            // Raises no OnChange. It is free data for the caller, for example to read in an
            // OnClick handler.
            get { return _dhTag; }
            set { _dhTag = value; }
        }
        /// <summary>
        /// Gibt den ExtraButton zurück bzw. legt ihn fest.
        /// </summary>
		internal SimpleButton Button
        {
            get { return _button; }
            set { _button = value; }
        }
        #endregion

        /// <summary>
        /// Forwards the click with the wrapper as sender instead of the SimpleButton, so handlers
        /// can reach Caption and DhTag.
        /// </summary>
        private void Button_Click( object sender, EventArgs e )
        {
            if( OnClick != null )
                OnClick( this );
        }
    }
}
