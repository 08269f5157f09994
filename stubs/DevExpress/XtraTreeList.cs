// Stand-in for DevExpress WinForms XtraTreeList (DevExpress.XtraTreeList, .Columns and .Nodes), written from the
// callers in 008 and 011. TreeList is a TreeView whose nodes carry one value per column; a node shows the value of the
// first visible column, which can be renamed in place when that column allows editing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode;
            Node = node;
        }

        public TreeListNode OldNode { get; private set; }
        public TreeListNode Node { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value)
        {
            Node = node;
            Column = column;
            Value = value;
        }

        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class TreeListOptionsBehavior
    {
        public TreeListOptionsBehavior() { Editable = true; }

        /// <summary>False keeps every node from being renamed.</summary>
        public bool Editable { get; set; }
        public bool PopulateServiceColumns { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public TreeListOptionsMenu() { EnableColumnMenu = true; }

        public bool EnableColumnMenu { get; set; }
    }

    public class TreeListOptionsView
    {
        public TreeListOptionsView() { ShowColumns = ShowHorzLines = ShowIndicator = ShowVertLines = true; }

        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowColumns { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowVertLines { get; set; }
    }

    /// <summary>
    /// Being a TreeView, this stub shows only the first visible column's value and no column
    /// headers, so ShowColumns, the grid lines, the indicator, the odd and even row appearances and
    /// the column menu change nothing. A DevExpress TreeList shows every visible column side by
    /// side.
    /// </summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        TreeListNode _focused;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(base.Nodes);
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsMenu = new TreeListOptionsMenu();
            OptionsView = new TreeListOptionsView();
            HideSelection = false;
            LabelEdit = true;
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        /// <summary>Raised after the shown value of a node was edited in place.</summary>
        public event CellValueChangedEventHandler CellValueChanged;

        public TreeListColumnCollection Columns { get; private set; }
        public new TreeListNodes Nodes { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }

        /// <summary>The images that ImageIndex and SelectImageIndex of the nodes pick from.</summary>
        public ImageList SelectImageList
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        /// <summary>The focused node, or null.</summary>
        public TreeListNode FocusedNode
        {
            get { return SelectedNode == null ? null : SelectedNode.Tag as TreeListNode; }
            set { SelectedNode = value == null ? null : value.TreeNode; }
        }

        /// <summary>Adds a node; nodeData is an array with one value per column (or a single value), parentNode null
        /// adds a root node.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            object[] values = nodeData as object[];
            if (values == null) values = new object[] { nodeData };
            TreeListNode node = new TreeListNode(this, (object[])values.Clone());
            if (parentNode == null) base.Nodes.Add(node.TreeNode);
            else parentNode.TreeNode.Nodes.Add(node.TreeNode);
            return node;
        }

        /// <summary>The first visible column: the one whose value the nodes show.</summary>
        internal TreeListColumn ShownColumn
        {
            get
            {
                TreeListColumn shown = null;
                foreach (TreeListColumn c in Columns)
                    if (c.Visible && (shown == null || c.VisibleIndex < shown.VisibleIndex)) shown = c;
                return shown;
            }
        }

        internal void RefreshTexts()
        {
            foreach (TreeNode node in base.Nodes) RefreshTexts(node);
        }

        void RefreshTexts(TreeNode node)
        {
            TreeListNode n = node.Tag as TreeListNode;
            if (n != null) n.RefreshText();
            foreach (TreeNode child in node.Nodes) RefreshTexts(child);
        }

        public void BeginInit() { BeginUpdate(); }

        public void EndInit()
        {
            EndUpdate();
            RefreshTexts();
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            RaiseFocusedNodeChanged();
        }

        void RaiseFocusedNodeChanged()
        {
            TreeListNode node = FocusedNode;
            if (node == _focused) return;
            TreeListNode old = _focused;
            _focused = node;
            if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(old, node));
        }

        /// <summary>Only the shown column is renamed in place, when its AllowEdit is set.</summary>
        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            TreeListColumn column = ShownColumn;
            // ReadOnly is not checked, so a ReadOnly column that allows editing can still be
            // renamed here; in DevExpress, ReadOnly keeps users from changing the column's values.
            if (column == null || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) e.CancelEdit = true;
            base.OnBeforeLabelEdit(e);
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            TreeListNode node = e.Node.Tag as TreeListNode;
            TreeListColumn column = ShownColumn;
            // the node keeps the text its value has after the handlers ran
            e.CancelEdit = true;
            if (e.Label == null || node == null || column == null) return;
            node.SetValue(column, e.Label);
            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(node, column, e.Label));
            if (IsHandleCreated) BeginInvoke((MethodInvoker)node.RefreshText);
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public TreeListOptionsColumn() { AllowEdit = AllowMove = AllowSort = ShowInCustomizationForm = true; }

        /// <summary>Lets the shown value be renamed in place.</summary>
        public bool AllowEdit { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; }
    }

    /// <summary>A column of a tree list: each node holds one value for it.</summary>
    public class TreeListColumn : Component
    {
        bool _visible;
        int _visibleIndex = -1;

        public TreeListColumn() { OptionsColumn = new TreeListOptionsColumn(); }

        internal XtraTreeList.TreeList TreeList { get; set; }

        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (TreeList != null) TreeList.RefreshTexts();
            }
        }

        public int VisibleIndex
        {
            get { return _visible ? _visibleIndex : -1; }
            set
            {
                _visibleIndex = value;
                _visible = value >= 0;
                if (TreeList != null) TreeList.RefreshTexts();
            }
        }

        /// <summary>The position in the tree's Columns: the index of this column's value in each node.</summary>
        public int AbsoluteIndex { get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); } }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly XtraTreeList.TreeList _owner;

        internal TreeListColumnCollection(XtraTreeList.TreeList owner) { _owner = owner; }

        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            base.InsertItem(index, item);
            item.TreeList = _owner;
            _owner.RefreshTexts();
        }

        protected override void RemoveItem(int index)
        {
            this[index].TreeList = null;
            base.RemoveItem(index);
            _owner.RefreshTexts();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;

    /// <summary>A node of a tree list with one value per column.</summary>
    public class TreeListNode
    {
        readonly TreeList _treeList;
        object[] _values;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            _treeList = treeList;
            _values = values;
            TreeNode = new TreeNode { Tag = this };
            RefreshText();
        }

        internal TreeNode TreeNode { get; private set; }

        public bool HasChildren { get { return TreeNode.Nodes.Count > 0; } }

        public bool Expanded
        {
            get { return TreeNode.IsExpanded; }
            set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); }
        }

        /// <summary>True selects (focuses) the node.</summary>
        public bool Selected
        {
            get { return TreeNode.IsSelected; }
            set
            {
                if (value) _treeList.SelectedNode = TreeNode;
                else if (TreeNode.IsSelected) _treeList.SelectedNode = null;
            }
        }

        public int ImageIndex { get { return TreeNode.ImageIndex; } set { TreeNode.ImageIndex = value; } }
        public int SelectImageIndex { get { return TreeNode.SelectedImageIndex; } set { TreeNode.SelectedImageIndex = value; } }

        internal object GetValue(TreeListColumn column)
        {
            int i = column == null ? -1 : column.AbsoluteIndex;
            return i >= 0 && i < _values.Length ? _values[i] : null;
        }

        /// <summary>The node's value for a column as text; empty when it has none.</summary>
        public string GetDisplayText(TreeListColumn column)
        {
            object value = GetValue(column);
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        public void SetValue(TreeListColumn column, object value)
        {
            int i = column == null ? -1 : column.AbsoluteIndex;
            if (i < 0) return;
            if (i >= _values.Length) Array.Resize(ref _values, i + 1);
            _values[i] = value;
            RefreshText();
        }

        internal void RefreshText()
        {
            TreeListColumn shown = _treeList.ShownColumn;
            string text = shown != null ? GetDisplayText(shown) : _values.Length > 0 && _values[0] != null ? _values[0].ToString() : string.Empty;
            if (TreeNode.Text != text) TreeNode.Text = text;
        }
    }

    /// <summary>The child nodes of a tree list or node.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly TreeNodeCollection _nodes;

        internal TreeListNodes(TreeNodeCollection nodes) { _nodes = nodes; }

        public int Count { get { return _nodes.Count; } }

        public TreeListNode this[int index] { get { return (TreeListNode)_nodes[index].Tag; } }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            foreach (TreeNode node in _nodes) yield return (TreeListNode)node.Tag;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
