// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a bar manager whose bars are ToolStrips placed in the dock
// control of their side, with buttons, check buttons and sub-menus raising ItemClick; written from the callers in 010
// (EditorControlBar).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    [Flags]
    public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }

    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>Owns the bars and items of a form and places each bar in the dock control of its side.</summary>
    public partial class BarManager : Component, ISupportInitialize
    {
        int _initLock;

        public BarManager() : this(null) { }

        public BarManager(IContainer container)
        {
            if (container != null) container.Add(this);
            Bars = new BarCollection(this);
            DockControls = new BarDockControlCollection(this);
            Items = new BarItemCollection();
        }

        public BarCollection Bars { get; private set; }
        public BarDockControlCollection DockControls { get; private set; }
        public BarItemCollection Items { get; private set; }
        public Control Form { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { _initLock++; }

        public void EndInit()
        {
            if (_initLock > 0) _initLock--;
            PlaceBars();
        }

        /// <summary>Puts each docked bar's ToolStrip into the dock control of the same side.</summary>
        internal void PlaceBars()
        {
            foreach (Bar bar in Bars)
            {
                DockStyle side = bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right
                    : bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : bar.DockStyle == BarDockStyle.Top ? DockStyle.Top : DockStyle.None;
                foreach (BarDockControl dock in DockControls)
                {
                    if (dock.Dock != side || side == DockStyle.None) continue;
                    if (bar.ToolStrip.Parent != dock)
                    {
                        dock.Controls.Add(bar.ToolStrip);
                        bar.ToolStrip.Location = Point.Empty;
                    }
                    if (side == DockStyle.Top || side == DockStyle.Bottom)
                        dock.Height = Math.Max(dock.Height, bar.ToolStrip.Height);
                    break;
                }
            }
        }
    }

    public partial class BarCollection : Collection<Bar>
    {
        readonly BarManager _manager;

        internal BarCollection(BarManager manager) { _manager = manager; }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar b in bars) Add(b);
        }

        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = _manager;
            _manager.PlaceBars();
        }
    }

    public partial class BarDockControlCollection : Collection<BarDockControl>
    {
        readonly BarManager _manager;

        internal BarDockControlCollection(BarManager manager) { _manager = manager; }

        protected override void InsertItem(int index, BarDockControl item)
        {
            base.InsertItem(index, item);
            _manager.PlaceBars();
        }
    }

    public partial class BarItemCollection : Collection<BarItem>
    {
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem i in items) Add(i);
        }
    }

    /// <summary>The strip along one side of the form in which the bars are shown; other controls may be put in it too.</summary>
    public partial class BarDockControl : Panel
    {
    }

    public partial class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }

    /// <summary>One place where an item is shown (on a bar or in a sub-menu).</summary>
    public partial class BarItemLink
    {
        internal BarItemLink(BarItem item, ToolStripItem view)
        {
            Item = item;
            View = view;
        }

        public BarItem Item { get; private set; }
        internal ToolStripItem View { get; private set; }
    }

    /// <summary>A row of items shown as a ToolStrip.</summary>
    public partial class Bar
    {
        readonly List<BarItemLink> _links = new List<BarItemLink>();
        BarDockStyle _dockStyle = BarDockStyle.Top;
        int _dockRow;

        public Bar()
        {
            ToolStrip = new ToolStrip { Dock = System.Windows.Forms.DockStyle.None, AutoSize = true, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false };
            OptionsBar = new OptionsBar();
            BarName = string.Empty;
            Text = string.Empty;
        }

        internal ToolStrip ToolStrip { get; private set; }
        internal BarManager Manager { get; set; }

        public string BarName { get; set; }
        public string Text { get { return ToolStrip.Text; } set { ToolStrip.Text = value; } }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int DockCol { get; set; }
        public Point FloatLocation { get; set; }
        public OptionsBar OptionsBar { get; private set; }

        public BarDockStyle DockStyle
        {
            get { return _dockStyle; }
            set
            {
                _dockStyle = value;
                if (Manager != null) Manager.PlaceBars();
            }
        }

        /// <summary>The row of the dock control the bar is in; bars are stacked by row.</summary>
        public int DockRow
        {
            get { return _dockRow; }
            set
            {
                _dockRow = value;
                ToolStrip.Top = value * ToolStrip.Height;
            }
        }

        /// <summary>The links of the items, in display order.</summary>
        public IEnumerable<BarItemLink> ItemLinks { get { return _links.AsReadOnly(); } }

        /// <summary>The space before the first item: the strip's padding and the first item's margin.</summary>
        public int BarItemHorzIndent
        {
            get { return ToolStrip.Padding.Left + (ToolStrip.Items.Count > 0 ? ToolStrip.Items[0].Margin.Left : 0); }
        }

        /// <summary>The bar's distance from the left of its dock control.</summary>
        public int Offset { get { return ToolStrip.Left; } }

        public void AddItems(BarItem[] items)
        {
            foreach (BarItem item in items)
            {
                BarItemLink link = item.CreateLink(false);
                _links.Add(link);
                ToolStrip.Items.Add(link.View);
            }
            if (Manager != null) Manager.PlaceBars();
        }
    }

    /// <summary>An item that may be shown on bars and in menus; each place gets its own ToolStripItem.</summary>
    public partial class BarItem : Component
    {
        protected readonly List<BarItemLink> Links = new List<BarItemLink>();
        string _caption = string.Empty;
        bool _enabled = true;
        Image _glyph;

        public BarItem() { Name = string.Empty; }

        public event ItemClickEventHandler ItemClick;

        public BarManager Manager { get; set; }

        /// <summary>The item's key; callers read it back from the click event.</summary>
        public string Name { get; set; }
        public int Id { get; set; }

        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; Update(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; Update(); } }
        public Image Glyph { get { return _glyph; } set { _glyph = value; Update(); } }

        internal BarItemLink CreateLink(bool inMenu)
        {
            ToolStripItem view = CreateView(inMenu);
            BarItemLink link = new BarItemLink(this, view);
            view.Click += delegate { OnClick(link); };
            Links.Add(link);
            Update();
            return link;
        }

        protected virtual ToolStripItem CreateView(bool inMenu)
        {
            return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
        }

        protected virtual void OnClick(BarItemLink link)
        {
            if (_enabled && ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }

        /// <summary>Shows the item's settings in every place it is shown: a glyph alone on a bar, glyph and text in a menu.</summary>
        protected virtual void Update()
        {
            foreach (BarItemLink link in Links)
            {
                ToolStripItem v = link.View;
                v.Text = _caption;
                v.Image = _glyph;
                v.Enabled = _enabled;
                v.ToolTipText = _caption;
                v.DisplayStyle = _glyph != null && !(v is ToolStripMenuItem) ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            }
        }
    }

    /// <summary>A button; with ButtonStyle Check a click toggles Down.</summary>
    public partial class BarButtonItem : BarItem
    {
        bool _down;

        public BarButtonItem() { }

        public BarButtonItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
            if (manager != null) manager.Items.Add(this);
        }

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>The pressed state of a check button; setting it raises no click.</summary>
        public bool Down { get { return _down; } set { _down = value; Update(); } }

        protected override void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = !_down;
            base.OnClick(link);
        }

        protected override void Update()
        {
            base.Update();
            foreach (BarItemLink link in Links)
            {
                ToolStripButton button = link.View as ToolStripButton;
                if (button != null) button.Checked = _down;
                ToolStripMenuItem menu = link.View as ToolStripMenuItem;
                if (menu != null) menu.Checked = _down;
            }
        }
    }

    /// <summary>A drop-down menu of items.</summary>
    public partial class BarSubItem : BarItem
    {
        readonly List<BarItem> _items = new List<BarItem>();

        public BarSubItem() { }

        public BarSubItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
            if (manager != null) manager.Items.Add(this);
        }

        public void AddItems(BarItem[] items)
        {
            foreach (BarItem item in items)
            {
                _items.Add(item);
                foreach (BarItemLink link in Links) AddTo(link.View, item);
            }
        }

        protected override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripDropDownItem view = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            foreach (BarItem item in _items) AddTo(view, item);
            return view;
        }

        protected override void Update()
        {
            base.Update();
            foreach (BarItemLink link in Links) link.View.DisplayStyle = ToolStripItemDisplayStyle.Text;
        }

        static void AddTo(ToolStripItem view, BarItem item)
        {
            ((ToolStripDropDownItem)view).DropDownItems.Add(item.CreateLink(true).View);
        }
    }
}

namespace DevExpress.XtraBars.Helpers
{
    // 010 imports this namespace without using anything from it; a namespace exists in an assembly only through a type.
    internal static class NamespaceAnchor
    {
    }
}
