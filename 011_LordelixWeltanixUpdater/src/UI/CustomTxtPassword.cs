/*
 * DevExpress text editor that pairs RepositoryItemCustomTextEdit properties with
 * CustomTextAccessible, so password mode shows up in the accessibility state.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace Lordelix.Weltanix.Updater.UI
{
    /// <summary>
    /// Textbox für ein Kennwort
    /// </summary>
    [ToolboxItem(true)]
    public class CustomTxtPassword : DevExpress.XtraEditors.TextEdit
    {
        /// <summary>
        /// Runs once, before the first instance is created, so the registration is in place for
        /// every editor.
        /// </summary>
        static CustomTxtPassword()
        {
            RepositoryItemCustomTextEdit.RegisterCustomTextEdit();
        }

        public CustomTxtPassword()
        {
        }

        protected override DevExpress.Accessibility.BaseAccessible CreateAccessibleInstance()
        {
            return new CustomTextAccessible(this.Properties);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCustomTextEdit Properties
        {
            // The as-cast yields null if the base properties are another repository item type.
            get { return base.Properties as RepositoryItemCustomTextEdit; }
        }

        public override string EditorTypeName
        {
            get { return "CustomTextEdit"; }
        }
    }
}
