// Stand-in for DevExpress WinForms (DevExpress.Utils, DevExpress.LookAndFeel, DevExpress.Skins, DevExpress.Data):
// appearance objects, default booleans, look-and-feel and skin colours, written from the callers in 005, 008, 010, 011
// and 013. Appearance and look-and-feel are plain settings; controls that show them read them on Changed.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum HorzAlignment { Default, Near, Center, Far }

    /// <summary>Colours, font and alignment of an element; <see cref="Changed"/> tells the owner to repaint.</summary>
    public partial class AppearanceObject
    {
        Color _backColor = Color.Empty, _backColor2 = Color.Empty, _borderColor = Color.Empty, _foreColor = Color.Empty;
        Font _font;
        LinearGradientMode _gradientMode = LinearGradientMode.Horizontal;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
            TextOptions = new TextOptions(this);
        }

        public event EventHandler Changed;

        public Color BackColor { get { return _backColor; } set { _backColor = value; Options.UseBackColor = true; } }
        public Color BackColor2 { get { return _backColor2; } set { _backColor2 = value; OnChanged(); } }
        public Color BorderColor { get { return _borderColor; } set { _borderColor = value; Options.UseBorderColor = true; } }
        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; Options.UseForeColor = true; } }
        public Font Font { get { return _font; } set { _font = value; Options.UseFont = true; } }
        public LinearGradientMode GradientMode { get { return _gradientMode; } set { _gradientMode = value; OnChanged(); } }
        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }

        internal void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    public partial class AppearanceOptions
    {
        readonly AppearanceObject _owner;
        bool _useBackColor, _useBorderColor, _useFont, _useForeColor;

        internal AppearanceOptions(AppearanceObject owner) { _owner = owner; }

        public bool UseBackColor { get { return _useBackColor; } set { _useBackColor = value; _owner.OnChanged(); } }
        public bool UseBorderColor { get { return _useBorderColor; } set { _useBorderColor = value; _owner.OnChanged(); } }
        public bool UseFont { get { return _useFont; } set { _useFont = value; _owner.OnChanged(); } }
        public bool UseForeColor { get { return _useForeColor; } set { _useForeColor = value; _owner.OnChanged(); } }
    }

    public partial class TextOptions
    {
        readonly AppearanceObject _owner;
        HorzAlignment _hAlignment = HorzAlignment.Default;

        internal TextOptions(AppearanceObject owner) { _owner = owner; }

        public HorzAlignment HAlignment { get { return _hAlignment; } set { _hAlignment = value; _owner.OnChanged(); } }
    }

    /// <summary>How a value is shown: a .NET format string applied to dates or numbers.</summary>
    public partial class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;
        public FormatType FormatType { get; set; } = FormatType.None;

        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            IFormattable f = value as IFormattable;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && f != null)
                return f.ToString(FormatString, null);
            return value.ToString();
        }
    }

    public partial class ToolTipController : Component
    {
        public ToolTipController() { }
        public ToolTipController(IContainer container) { if (container != null) container.Add(this); }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>Skin name and paint style of a control; plain settings.</summary>
    public partial class UserLookAndFeel
    {
        static readonly UserLookAndFeel _default = new UserLookAndFeel();

        public static UserLookAndFeel Default { get { return _default; } }

        public string SkinName { get; set; } = "DevExpress Style";
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
    }

    public partial class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { if (container != null) container.Add(this); }

        /// <summary>The application-wide look and feel.</summary>
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}

namespace DevExpress.Skins
{
    using DevExpress.LookAndFeel;

    public static class SkinManager
    {
        static bool _formSkins;

        public static bool AllowFormSkins { get { return _formSkins; } }

        /// <summary>
        /// This only records the flag. In DevExpress, this call also makes skinned forms paint
        /// their title bars and borders with the skin.
        /// </summary>
        public static void EnableFormSkins() { _formSkins = true; }
    }

    public static class CommonSkins
    {
        public static Skin GetSkin(UserLookAndFeel lookAndFeel) { return new Skin(lookAndFeel); }
    }

    public static class CommonColors
    {
        public const string Control = "Control";
        public const string ControlText = "ControlText";
    }

    /// <summary>The colours of a skin: each key names a system colour.</summary>
    public partial class Skin
    {
        internal Skin(UserLookAndFeel lookAndFeel)
        {
            LookAndFeel = lookAndFeel;
            Colors = new SkinColors();
        }

        public UserLookAndFeel LookAndFeel { get; private set; }
        public SkinColors Colors { get; private set; }
    }

    public partial class SkinColors
    {
        public Color this[string name]
        {
            get
            {
                KnownColor known;
                // The key is read as a system colour name, whatever the skin, and an unknown key
                // gives Color.Empty. In DevExpress, the value is the colour that the current skin
                // defines for the key.
                return Enum.TryParse(name, true, out known) ? Color.FromKnownColor(known) : Color.Empty;
            }
        }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
