// Stand-in for DevExpress WinForms (DevExpress.XtraEditors forms, buttons, labels, panels, group and split containers,
// scroll bars and DevExpress.XtraEditors.DXErrorProvider), each over the nearest WinForms control; written from the
// callers in 005, 008, 010, 011 and 013. Appearance colours and fonts are shown; skins are plain settings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>Shows an AppearanceObject on a control: colours and font, and a two-colour gradient background.</summary>
    internal static class AppearancePainter
    {
        public static void Apply(Control control, AppearanceObject appearance)
        {
            if (appearance.Options.UseBackColor && !appearance.BackColor.IsEmpty) control.BackColor = appearance.BackColor;
            if (appearance.Options.UseForeColor && !appearance.ForeColor.IsEmpty) control.ForeColor = appearance.ForeColor;
            if (appearance.Options.UseFont && appearance.Font != null) control.Font = appearance.Font;
            control.Invalidate();
        }

        /// <summary>Paints BackColor to BackColor2 when both are set; false when the plain background is to be painted.</summary>
        public static bool PaintGradient(Graphics g, Rectangle bounds, AppearanceObject appearance)
        {
            if (!appearance.Options.UseBackColor || appearance.BackColor.IsEmpty || appearance.BackColor2.IsEmpty
                || bounds.Width <= 0 || bounds.Height <= 0) return false;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, appearance.BackColor, appearance.BackColor2, appearance.GradientMode))
                g.FillRectangle(brush, bounds);
            return true;
        }
    }

    public partial class XtraForm : Form
    {
        public XtraForm()
        {
            Appearance = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel();
            Appearance.Changed += delegate { AppearancePainter.Apply(this, Appearance); };
        }

        public AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!AppearancePainter.PaintGradient(e.Graphics, ClientRectangle, Appearance)) base.OnPaintBackground(e);
        }
    }

    public partial class XtraUserControl : UserControl
    {
    }

    /// <summary>A push button; ImageLocation places the image, ToolTip is shown on hover.</summary>
    public partial class SimpleButton : Button
    {
        static readonly ToolTip _toolTips = new ToolTip();
        ImageLocation _imageLocation = ImageLocation.Default;
        string _toolTip = string.Empty;

        public SimpleButton() { LookAndFeel = new UserLookAndFeel(); }

        public UserLookAndFeel LookAndFeel { get; private set; }

        public ImageLocation ImageLocation
        {
            get { return _imageLocation; }
            set
            {
                _imageLocation = value;
                switch (value)
                {
                    case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                    case ImageLocation.TopLeft: ImageAlign = ContentAlignment.TopLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                    case ImageLocation.TopRight: ImageAlign = ContentAlignment.TopRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    case ImageLocation.MiddleLeft: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                    case ImageLocation.MiddleRight: ImageAlign = ContentAlignment.MiddleRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    case ImageLocation.BottomCenter: ImageAlign = ContentAlignment.BottomCenter; TextImageRelation = TextImageRelation.TextAboveImage; break;
                    case ImageLocation.BottomLeft: ImageAlign = ContentAlignment.BottomLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                    case ImageLocation.BottomRight: ImageAlign = ContentAlignment.BottomRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    default: ImageAlign = ContentAlignment.MiddleCenter; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                }
            }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value ?? string.Empty;
                _toolTips.SetToolTip(this, _toolTip);
            }
        }
    }

    /// <summary>A label that sizes itself to its text (in width, or in height with AutoSizeMode Vertical).</summary>
    public partial class LabelControl : Label
    {
        LabelAutoSizeMode _autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel();
            Appearance.Changed += delegate { ApplyAppearance(); };
        }

        public AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set
            {
                _autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                FitHeight();
            }
        }

        void ApplyAppearance()
        {
            AppearancePainter.Apply(this, Appearance);
            switch (Appearance.TextOptions.HAlignment)
            {
                case HorzAlignment.Center: TextAlign = ContentAlignment.TopCenter; break;
                case HorzAlignment.Far: TextAlign = ContentAlignment.TopRight; break;
                default: TextAlign = ContentAlignment.TopLeft; break;
            }
        }

        /// <summary>With AutoSizeMode Vertical the width stays and the height follows the wrapped text.</summary>
        void FitHeight()
        {
            if (_autoSizeMode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            Size text = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak);
            int height = text.Height + Padding.Vertical;
            if (Height != height) Height = height;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }
    }

    /// <summary>A panel with a DevExpress border style and an appearance that may be a gradient.</summary>
    public partial class PanelControl : Panel, ISupportInitialize
    {
        BorderStyles _borderStyle = BorderStyles.Default;

        public PanelControl()
        {
            Appearance = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel();
            Appearance.Changed += delegate { AppearancePainter.Apply(this, Appearance); };
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }

        public new BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!AppearancePainter.PaintGradient(e.Graphics, ClientRectangle, Appearance)) base.OnPaintBackground(e);
        }
    }

    public partial class XtraPanel : Panel
    {
        public XtraPanel()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { AppearancePainter.Apply(this, Appearance); };
        }

        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>A panel that scrolls its content.</summary>
    public partial class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { AppearancePainter.Apply(this, Appearance); };
        }

        public AppearanceObject Appearance { get; private set; }
        /// <summary>
        /// This is only stored, and the stub never acts on it; in DevExpress, true makes wheel
        /// scrolling raise the Scroll event.
        /// </summary>
        public bool FireScrollEventOnMouseWheel { get; set; }
    }

    /// <summary>A captioned frame around child controls.</summary>
    public partial class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A group frame docked at the top that collapses to CollapsedSize and expands to ExpandedSize in height.</summary>
    public partial class ExpandGroupControl : GroupControl
    {
        bool _expanded = true;

        public int ExpandedSize { get; set; }
        public int CollapsedSize { get; set; }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                Height = value ? ExpandedSize : CollapsedSize;
            }
        }
    }

    public partial class SplitterControl : Splitter
    {
    }

    /// <summary>One side of a SplitContainerControl.</summary>
    public partial class SplitGroupPanel : Panel
    {
    }

    /// <summary>Two panels side by side with a bar between them that the user drags; Controls holds only the two panels.</summary>
    public partial class SplitContainerControl : Control
    {
        const int SplitterWidth = 5;
        int _splitterPosition = 100;
        BorderStyles _borderStyle = BorderStyles.Default;
        int _dragOffset = -1;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel();
            Panel2 = new SplitGroupPanel();
            Controls.Add(Panel1);
            Controls.Add(Panel2);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public SplitGroupPanel Panel1 { get; private set; }
        public SplitGroupPanel Panel2 { get; private set; }

        public BorderStyles BorderStyle { get { return _borderStyle; } set { _borderStyle = value; PerformLayout(); Invalidate(); } }

        /// <summary>The width of the left panel.</summary>
        public int SplitterPosition { get { return _splitterPosition; } set { _splitterPosition = Math.Max(0, value); PerformLayout(); } }

        Rectangle Inner
        {
            get
            {
                Rectangle r = ClientRectangle;
                if (_borderStyle != BorderStyles.NoBorder) r.Inflate(-1, -1);
                return r;
            }
        }

        Rectangle SplitterBounds
        {
            get
            {
                Rectangle r = Inner;
                int pos = Math.Min(_splitterPosition, Math.Max(0, r.Width - SplitterWidth));
                return new Rectangle(r.X + pos, r.Y, SplitterWidth, r.Height);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle r = Inner, bar = SplitterBounds;
            Panel1.Bounds = new Rectangle(r.X, r.Y, bar.X - r.X, r.Height);
            Panel2.Bounds = new Rectangle(bar.Right, r.Y, Math.Max(0, r.Right - bar.Right), r.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_borderStyle != BorderStyles.NoBorder)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && SplitterBounds.Contains(e.Location)) _dragOffset = e.X - SplitterBounds.X;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = _dragOffset >= 0 || SplitterBounds.Contains(e.Location) ? Cursors.VSplit : Cursors.Default;
            if (_dragOffset >= 0) SplitterPosition = Math.Max(0, e.X - _dragOffset - Inner.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragOffset = -1;
        }
    }

    public partial class HScrollBar : System.Windows.Forms.HScrollBar
    {
    }

    public partial class VScrollBar : System.Windows.Forms.VScrollBar
    {
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>An error provider that remembers whether any control has an error since the last ClearErrors.</summary>
    public partial class DXErrorProvider : ErrorProvider
    {
        readonly Dictionary<Control, string> _errors = new Dictionary<Control, string>();

        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) : base(container) { }

        /// <summary>True when a control has a non-empty error.</summary>
        public bool HasErrors
        {
            get
            {
                foreach (string error in _errors.Values)
                    if (!string.IsNullOrEmpty(error)) return true;
                return false;
            }
        }

        public new void SetError(Control control, string value)
        {
            base.SetError(control, value);
            _errors[control] = value;
        }

        public void ClearErrors()
        {
            _errors.Clear();
            Clear();
        }
    }
}
