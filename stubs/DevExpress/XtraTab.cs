// Stand-in for DevExpress WinForms XtraTab (DevExpress.XtraTab and DevExpress.XtraTab.ViewInfo), written from the
// callers in 005, 008, 010 and 011. XtraTabControl is a TabControl whose pages are XtraTabPages; it raises
// SelectedPageChanged whenever the selected page changes (also by code and when pages are added or removed), and with
// HeaderButtons = Close draws a close mark on the selected tab's header whose click raises HeaderButtonClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    [Flags]
    public enum TabButtons { None = 0, Close = 1, Next = 2, Prev = 4, Default = 8 }

    public enum TabButtonShowMode { Default, Always, WhenNeeded, Never }

    public enum TabHeaderLocation { Top, Bottom, Left, Right }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>The appearances of the page headers and page area.</summary>
    public class PageAppearance
    {
        public PageAppearance()
        {
            Header = new AppearanceObject();
            HeaderActive = new AppearanceObject();
            HeaderDisabled = new AppearanceObject();
            HeaderHotTracked = new AppearanceObject();
            PageClient = new AppearanceObject();
        }

        public AppearanceObject Header { get; private set; }
        public AppearanceObject HeaderActive { get; private set; }
        public AppearanceObject HeaderDisabled { get; private set; }
        public AppearanceObject HeaderHotTracked { get; private set; }
        public AppearanceObject PageClient { get; private set; }
    }

    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { }

        public XtraTabPage(string text) : base(text) { }

        /// <summary>The header's tool tip.</summary>
        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value ?? string.Empty; }
        }

        /// <summary>A disposed page leaves its tab control.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TabControl owner = Parent as TabControl;
                if (owner != null) owner.TabPages.Remove(this);
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The pages of an XtraTabControl.</summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        readonly XtraTabControl _owner;

        internal XtraTabPageCollection(XtraTabControl owner) { _owner = owner; }

        TabControl.TabPageCollection Pages { get { return ((TabControl)_owner).TabPages; } }

        public int Count { get { return Pages.Count; } }

        public XtraTabPage this[int index] { get { return (XtraTabPage)Pages[index]; } }

        public void Add(XtraTabPage page)
        {
            Pages.Add(page);
            _owner.CheckSelectedPage();
        }

        /// <summary>Adds a new page with the given header text.</summary>
        public XtraTabPage Add(string text)
        {
            XtraTabPage page = new XtraTabPage(text);
            Add(page);
            return page;
        }

        public void AddRange(XtraTabPage[] pages)
        {
            Pages.AddRange(pages);
            _owner.CheckSelectedPage();
        }

        public void Remove(XtraTabPage page)
        {
            Pages.Remove(page);
            _owner.CheckSelectedPage();
        }

        public void Clear()
        {
            Pages.Clear();
            _owner.CheckSelectedPage();
        }

        public bool Contains(XtraTabPage page) { return Pages.Contains(page); }

        public int IndexOf(XtraTabPage page) { return Pages.IndexOf(page); }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            List<XtraTabPage> pages = new List<XtraTabPage>();
            foreach (TabPage page in Pages) pages.Add((XtraTabPage)page);
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Unlike DevExpress, where XtraTabControl and XtraTabPage are controls of their own and not a
    /// WinForms TabControl and TabPage, this stub builds both on the WinForms classes, so members
    /// such as SelectedIndex, SelectedTab, Alignment and DrawMode come from TabControl.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        const int CloseSize = 9;
        XtraTabPage _selectedPage, _pendingPage;
        TabButtons _headerButtons = TabButtons.Default;
        TabButtonShowMode _headerButtonsShowMode = TabButtonShowMode.Default;
        TabHeaderLocation _headerLocation = TabHeaderLocation.Top;
        int _initLock;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            Appearance = new AppearanceObject();
            AppearancePage = new PageAppearance();
            HeaderAutoFill = DefaultBoolean.Default;
            ShowToolTips = true;
            // Only the font of Appearance reaches the control here, and only while UseFont is set;
            // its colors and other settings are never used, unlike DevExpress, which paints the
            // control with them.
            Appearance.Changed += delegate { if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font; };
        }

        public event TabPageChangedEventHandler SelectedPageChanged;
        /// <summary>Raised by a click on a header button (the close mark).</summary>
        public event HeaderButtonEventHandler HeaderButtonClick;

        public new XtraTabPageCollection TabPages { get; private set; }
        public new AppearanceObject Appearance { get; private set; }
        /// <summary>
        /// The page appearances are only kept: this stub never draws the headers or the page area
        /// with them, unlike DevExpress, which applies them to the page headers in each state and
        /// to the page client area.
        /// </summary>
        public PageAppearance AppearancePage { get; private set; }
        /// <summary>
        /// HeaderAutoFill is only stored and never read here, so the headers keep their own widths,
        /// unlike DevExpress, where True stretches the page headers to fill the header area.
        /// </summary>
        public DefaultBoolean HeaderAutoFill { get; set; }

        /// <summary>The selected page, or null when there is none.</summary>
        public XtraTabPage SelectedTabPage
        {
            get
            {
                int index = SelectedIndex;
                return index >= 0 && index < base.TabPages.Count ? base.TabPages[index] as XtraTabPage : null;
            }
            set
            {
                // a page that is not added yet is selected once it is added
                _pendingPage = value != null && !base.TabPages.Contains(value) ? value : null;
                if (value != null && _pendingPage == null) SelectedTab = value;
                CheckSelectedPage();
            }
        }

        /// <summary>Close shows a close mark on the selected page's header.</summary>
        public TabButtons HeaderButtons
        {
            get { return _headerButtons; }
            set
            {
                _headerButtons = value;
                UpdateHeaders();
            }
        }

        public TabButtonShowMode HeaderButtonsShowMode
        {
            get { return _headerButtonsShowMode; }
            set
            {
                _headerButtonsShowMode = value;
                UpdateHeaders();
            }
        }

        /// <summary>Where the page headers sit.</summary>
        public TabHeaderLocation HeaderLocation
        {
            get { return _headerLocation; }
            set
            {
                _headerLocation = value;
                switch (value)
                {
                    case TabHeaderLocation.Left: Alignment = TabAlignment.Left; break;
                    case TabHeaderLocation.Right: Alignment = TabAlignment.Right; break;
                    case TabHeaderLocation.Bottom: Alignment = TabAlignment.Bottom; break;
                    default: Alignment = TabAlignment.Top; break;
                }
                Multiline = value == TabHeaderLocation.Left || value == TabHeaderLocation.Right;
                UpdateHeaders();
            }
        }

        bool ShowClose
        {
            get
            {
                return (_headerButtons & TabButtons.Close) != 0 && _headerButtonsShowMode != TabButtonShowMode.Never
                    && (Alignment == TabAlignment.Top || Alignment == TabAlignment.Bottom);
            }
        }

        void UpdateHeaders()
        {
            if (ShowClose)
            {
                DrawMode = TabDrawMode.OwnerDrawFixed;
                Padding = new Point(CloseSize + 8, Padding.Y);
            }
            else DrawMode = TabDrawMode.Normal;
            Invalidate();
        }

        public void BeginInit() { _initLock++; }

        public void EndInit()
        {
            if (_initLock > 0 && --_initLock == 0) CheckSelectedPage();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            CheckSelectedPage();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            CheckSelectedPage();
            // the tab control may pick the next page only after the removal
            if (IsHandleCreated) BeginInvoke((MethodInvoker)CheckSelectedPage);
        }

        /// <summary>Raises SelectedPageChanged when the selected page is another one than last time.</summary>
        internal void CheckSelectedPage()
        {
            if (IsDisposed) return;
            if (_pendingPage != null && base.TabPages.Contains(_pendingPage))
            {
                XtraTabPage pending = _pendingPage;
                _pendingPage = null;
                SelectedTab = pending;
            }
            if (_initLock > 0) return;
            XtraTabPage page = SelectedTabPage;
            if (page != null && (page.IsDisposed || !base.TabPages.Contains(page))) page = null;
            // while a page is being removed the tab control may have no valid selection for a moment
            if (page == null && base.TabPages.Count > 0) return;
            if (page == _selectedPage) return;
            XtraTabPage prev = _selectedPage;
            _selectedPage = page;
            // with the last page gone the event comes with no page
            if (SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs(prev, page));
        }

        Rectangle CloseBounds(int index)
        {
            Rectangle tab = GetTabRect(index);
            return new Rectangle(tab.Right - CloseSize - 5, tab.Top + (tab.Height - CloseSize) / 2, CloseSize, CloseSize);
        }

        /// <summary>Draws the header text, and the close mark on the selected page.</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= base.TabPages.Count) return;
            TabPage page = base.TabPages[e.Index];
            Rectangle bounds = e.Bounds;
            TextRenderer.DrawText(e.Graphics, page.Text, Font, new Rectangle(bounds.X + 4, bounds.Y, bounds.Width - CloseSize - 10, bounds.Height),
                page.Enabled ? SystemColors.ControlText : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            if (!ShowClose || e.Index != SelectedIndex) return;
            Rectangle mark = CloseBounds(e.Index);
            using (Pen pen = new Pen(SystemColors.ControlText, 1.6f))
            {
                e.Graphics.DrawLine(pen, mark.Left, mark.Top, mark.Right, mark.Bottom);
                e.Graphics.DrawLine(pen, mark.Right, mark.Top, mark.Left, mark.Bottom);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || !ShowClose || SelectedIndex < 0) return;
            Rectangle mark = CloseBounds(SelectedIndex);
            mark.Inflate(3, 3);
            if (!mark.Contains(e.Location)) return;
            if (HeaderButtonClick != null) HeaderButtonClick(this, new HeaderButtonEventArgs(TabButtons.Close, SelectedTabPage));
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class HeaderButtonEventArgs : EventArgs
    {
        public HeaderButtonEventArgs(TabButtons button, XtraTabPage activePage)
        {
            Button = button;
            ActivePage = activePage;
        }

        public TabButtons Button { get; private set; }
        public XtraTabPage ActivePage { get; private set; }
    }

    public delegate void HeaderButtonEventHandler(object sender, HeaderButtonEventArgs e);
}
