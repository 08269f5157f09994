// Stand-in for DevExpress WinForms XtraBars (DevExpress.XtraBars.Bar.ClearLinks), added for 010's EditorControlBar, whose
// Initialize fills its bar anew when it is called a second time (DHEditor_UI with a language key).
namespace DevExpress.XtraBars
{
    public partial class Bar
    {
        /// <summary>Removes every item link from the bar; the items themselves stay with the bar manager.</summary>
        public void ClearLinks()
        {
            _links.Clear();
            ToolStrip.Items.Clear();
        }
    }
}
