/*
 * Tests planning documents, folder info files, value checks by data type and the binding of type
 * lists to a combo box. The first two tests write into separate temp folders from NewFolder and
 * share the Kitchen category, which holds two text properties. The planning test saves a planning,
 * reads it back and checks lookup, search, copy, equality, joining and removal on what was read.
 * The folder test builds a folder inside a folder, stores a category in each, and reads the inner
 * one merged with its parent.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LORDELIX.Weltanix.Base.Objects;
using Xunit;

namespace LORDELIX.Tests.Weltanix003
{
    public class PlanningTests
    {
        /// <summary>
        /// Each call makes a new GUID-named parent under the temp path, so no two tests share
        /// files; nothing deletes these folders afterwards.
        /// </summary>
        static string NewFolder(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "pl_" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A null colour is allowed: the folder test gives the inner folder no colour so that the
        /// value seen after the merge must come from the outer folder.
        /// </summary>
        static Category Kitchen(string colour, string width)
        {
            var category = new Category("cat-kitchen", "Kitchen", "kitchen data");
            category.Properties.Add("p-colour", new Property("p-colour", "Colour", "front colour", PropertyType.Type.Text, colour));
            category.Properties.Add("p-width", new Property("p-width", "Width", "width in cm", PropertyType.Type.Text, width));
            return category;
        }

        [Fact]
        public void Planning_saves_reads_sets_joins_and_finds()
        {
            var planning = new Planning();
            planning.CategoryList.Add(Kitchen("white", "60"));
            planning.DataFile.File_IMG = new byte[] { 1, 2, 3 };
            var path = Path.Combine(NewFolder("p"), "plan.dhpx");
            Assert.True(planning.Save(path));

            var read = Planning.Read(path);
            // With a second argument the lookup yields the stored value ("white"); the
            // one-argument form used further down yields the Property object itself.
            Assert.Equal("white", read.GetProperty("p-colour", null));
            Assert.Equal(new byte[] { 1, 2, 3 }, read.DataFile.File_IMG);
            read.SetPropertyValue("p-width", "90");
            Assert.Equal("90", read.GetPropertyValue("p-width"));
            // The search matches part of a value: "whit" is found inside "white".
            Assert.True(read.Find_InNameOrValue("whit"));
            Assert.False(read.Find_InNameOrValue("oak"));
            // Repeating the missing word with a double space still finds nothing.
            Assert.False(read.Find_InNameOrValue("oak  oak"));
            // The copy is expected to come without this property: the lookup on it gives null.
            Assert.Null(read.Copy().GetProperty("p-colour"));
            var colour = read.GetProperty("p-colour");
            // A property copied and then given another Value no longer equals the one it was
            // copied from.
            Assert.False(new Property(colour) { Value = "oak" }.Equals(colour));
            // the text index is compared as it is hashed
            Assert.True(new Property(colour).Equals(colour));
            // TextIndex takes part in equality, so a copy with index 7 differs from the original.
            Assert.False(new Property(colour) { TextIndex = 7 }.Equals(colour));

            var other = new Planning();
            var extra = new Category("cat-delivery", "Delivery", "delivery data");
            extra.Properties.Add("p-date", new Property("p-date", "Date", "delivery date", PropertyType.Type.Text, "2026-12-24"));
            other.CategoryList.Add(extra);
            // After the join the other planning's property can be read from this one, while
            // p-width still reports its first category, Kitchen.
            read.Join(other, false, false, true);
            Assert.Equal("2026-12-24", read.GetProperty("p-date", null));
            Assert.Equal("Kitchen", read.GetPropertyCategory("p-width").Name);
            // RemoveProperty returns true when it removed something; the lookup after it gives
            // null.
            Assert.True(read.RemoveProperty("p-date"));
            Assert.Null(read.GetProperty("p-date"));
        }

        [Fact]
        public void FolderInfo_creates_folders_and_inherits_settings_from_parents()
        {
            var root = NewFolder("plannings");
            // GenerateFolder returns an identifier that is the name of the subfolder it creates
            // under the given folder, with a folderInfo.xml in it.
            var outerId = FolderInfo.GenerateFolder(root, "Customers");
            var outerDir = Path.Combine(root, outerId);
            var innerId = FolderInfo.GenerateFolder(outerDir, "Meyer");
            var innerDir = Path.Combine(outerDir, innerId);
            Assert.True(File.Exists(Path.Combine(innerDir, "folderInfo.xml")));

            var outer = FolderInfo.Read(outerDir);
            Assert.Equal("Customers", outer.FolderName);
            outer.CategoryList.Add(Kitchen("white", "60"));
            Assert.True(outer.Save(Path.Combine(outerDir, "folderInfo.xml")));
            var inner = FolderInfo.Read(innerDir);
            inner.CategoryList.Add(Kitchen(null, "90"));
            Assert.True(inner.Save(Path.Combine(innerDir, "folderInfo.xml")));

            // The merge keeps the inner identifier, takes the inner width (90 over the parent's
            // 60) and falls back to the parent for the colour, which is null in the inner folder.
            var joined = FolderInfo.Get_WithParent(innerDir);
            Assert.Equal(innerId, joined.FolderIdentifier);
            Assert.Equal("white", joined.GetProperty("p-colour", null));
            Assert.Equal("90", joined.GetProperty("p-width", null));
        }

        [Fact]
        public void PropertyDataType_checks_values_by_type()
        {
            // A Long limited to 1..10: "7" passes, "11" is above the maximum and "seven" is no
            // number.
            var number = new PropertyDataType { DataType = DataTypes.Type.Long, MinValue = "1", MaxValue = "10" };
            Assert.True(number.Check("7"));
            Assert.False(number.Check("11"));
            Assert.False(number.Check("seven"));
            // This form of Check takes the type as an argument instead of reading DataType.
            Assert.True(new PropertyDataType().Check("7.5", DataTypes.Type.Double));
            Assert.True(new PropertyDataType().Check("plan@example.com", DataTypes.Type.EMail));
            Assert.False(new PropertyDataType().Check("plan.example.com", DataTypes.Type.EMail));
            // A null value passes only when AllowNull is set.
            Assert.True(new PropertyDataType { AllowNull = true }.Check(null, DataTypes.Type.Long));
            Assert.False(new PropertyDataType { AllowNull = false }.Check(null, DataTypes.Type.Long));
        }

        [Fact]
        public void Type_enums_bind_to_a_ComboBox()
        {
            // A control not placed on a form has no BindingContext, so one is given for a
            // data-bound list to show its items.
            using (var combo = new ComboBox { BindingContext = new BindingContext() })
            {
                DataTypes.BindTypesTo_ComboBox(combo);
                Assert.Equal(Enum.GetValues(typeof(DataTypes.Type)).Length, combo.Items.Count);
                // Binding again replaces the items: the count now equals the rows of the type
                // table, not the enum values.
                PropertyType.BindTypesTo_ComboBox(combo);
                Assert.Equal(PropertyType.GetTypeTable().Rows.Count, combo.Items.Count);
            }
        }
    }
}
