/*
 * Accessibility object for the custom text editor that reports password boxes as protected and
 * adds the focused state.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.Accessibility;
using System.Windows.Forms;

namespace Lordelix.Weltanix.Updater.UI
{
    public class CustomTextAccessible : TextAccessible
    {
        public CustomTextAccessible(RepositoryItemTextEdit item) : base(item)
        { }

        protected override AccessibleStates GetState()
        {
            AccessibleStates state = base.GetState();
            // The assignment replaces every state from the base call rather than adding to it, and
            // the read-only and focus states are then layered on top.
            if (((RepositoryItemCustomTextEdit)Item).IsPasswordBoxEx)
                state = AccessibleStates.Protected;
            state = UpdateReadonlyState(state);
            if (Edit.ContainsFocus)
                state |= AccessibleStates.Focused;
            return state;
        }
    }
}
