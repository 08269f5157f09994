// Stand-in for DevExpress WinForms (DevExpress.Accessibility): the accessible objects of the editors, which tell
// accessibility clients an editor's state; written from the callers in 011 (CustomTextAccessible).
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Accessibility
{
    /// <summary>Reports an editor's accessible state.</summary>
    public partial class BaseAccessible
    {
        protected virtual AccessibleStates GetState() { return AccessibleStates.None; }

        internal AccessibleStates QueryState() { return GetState(); }
    }

    /// <summary>The accessible object of a text editor: focusable, unavailable when disabled, read-only when locked.</summary>
    public partial class TextAccessible : BaseAccessible
    {
        public TextAccessible(RepositoryItemTextEdit item) { Item = item; }

        public RepositoryItem Item { get; private set; }

        /// <summary>The editor control the item belongs to.</summary>
        public Control Edit { get { return Item.OwnerEdit; } }

        protected override AccessibleStates GetState()
        {
            AccessibleStates state = AccessibleStates.Focusable;
            if (Edit != null && !Edit.Enabled) state |= AccessibleStates.Unavailable;
            if (Edit != null && !Edit.Visible) state |= AccessibleStates.Invisible;
            return state;
        }

        protected AccessibleStates UpdateReadonlyState(AccessibleStates state)
        {
            return Item.ReadOnly ? state | AccessibleStates.ReadOnly : state;
        }
    }
}
