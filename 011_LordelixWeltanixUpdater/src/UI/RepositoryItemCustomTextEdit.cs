using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Lordelix.Weltanix.Updater.UI
{
    /// <summary>
    /// Einstellungen der Kennwort-Textbox (CustomTxtPassword); registriert sie unter "CustomTextEdit".
    /// </summary>
    public class RepositoryItemCustomTextEdit : RepositoryItemTextEdit
    {
        public const string CustomEditName = "CustomTextEdit";

        public static void RegisterCustomTextEdit()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(CustomTxtPassword), typeof(RepositoryItemCustomTextEdit)));
        }

        public override string EditorTypeName
        {
            get { return CustomEditName; }
        }

        /// <summary>
        /// True, wenn die Eingabe verdeckt angezeigt wird.
        /// </summary>
        public bool IsPasswordBoxEx
        {
            get { return PasswordChar != '\0'; }
        }
    }
}
