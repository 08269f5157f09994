using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Weltanix.UserConfig.Objects;
using LORDELIX.Weltanix.UserConfig.UI;
using Xunit;

namespace LORDELIX.Tests.UserConfigUI005
{
    [Collection("UserConfigUI005")]
    public class StoreSectionsTests
    {
        [Fact]
        public void The_picker_lists_sections_of_the_shown_stores_and_Get_returns_the_ticked_pairs()
        {
            Section kitchen = new Section { Name = "Kitchen" }, bath = new Section { Name = "Bath" };
            kitchen.Add_Store(5);
            kitchen.Add_Store(7);
            bath.Add_Store(7);
            bath.Add_Store(9);
            SectionCollection sections = new SectionCollection();
            sections.Add(kitchen);
            sections.Add(bath);
            // ucStores.Stores is a static table shared by all tests; a store row is added only
            // when missing, so no Kdnr appears twice.
            foreach (int store in new[] { 5, 7, 9 })
                if (ucStores.Stores.Select("Kdnr = " + store).Length == 0) ucStores.Stores.Rows.Add(store, false);

            ucStoreSections picker = new ucStoreSections();
            int changes = 0;
            // The event's add accessor and delegate type are not public, so the handler is bound
            // by reflection to the Invoke of a plain Action.
            Host.Call(picker, "add_OnSelectionChanged", System.Delegate.CreateDelegate(
                typeof(ucStoreSections).GetNestedType("Delegate_OnSelectionChanged", System.Reflection.BindingFlags.NonPublic),
                new System.Action(() => changes++), "Invoke"));
            // Only stores 5 and 7 are shown.
            Host.Call(picker, "ShowSections", sections, new List<int> { 5, 7 }, new bool[0]);

            DevExpress.XtraGrid.Views.Grid.GridView view = Host.Get<DevExpress.XtraGrid.Views.Grid.GridView>(picker, "view_Data");
            // kitchen at 5 and 7, bath at 7; store 9 is not shown
            Assert.Equal(3, view.RowCount);
            for (int i = 0; i < view.RowCount; i++)
            {
                System.Data.DataRow row = view.GetDataRow(i);
                if ((string)row["Section"] == "Kitchen" && (int)row["Kdnr"] == 7 || (string)row["Section"] == "Bath")
                    Host.Tick(picker, "view_Data", "gc_Selected", i, true);
            }

            UserSectionCollection picked = (UserSectionCollection)Host.Call(picker, "Get");
            // Two ticks, two selection events.
            Assert.Equal(2, changes);
            // Sorted, since the order of the picked pairs is not fixed.
            Assert.Equal(new[] { "Bath 7", "Kitchen 7" }, picked.Select(p => sections.Get(p.Section).Name + " " + p.Store).OrderBy(s => s));
        }
    }
}
