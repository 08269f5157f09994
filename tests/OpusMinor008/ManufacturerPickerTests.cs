using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LORDELIX.Opus.Minor.Pattern.SubForm;
using Xunit;
using Picker = LORDELIX.Opus.Minor.Pattern.SubForm.frmSelectManufacturerInfo;

namespace LORDELIX.Tests.OpusMinor008
{
    public class ManufacturerPickerTests
    {
        /// <summary>
        /// Ticks the check box in column 1 of a row through the picker's own non-public
        /// CheckBoxCellEvent, built with the picker.
        /// </summary>
        static void Click(Picker picker, int row)
        {
            var grid = Host.Field<SourceGrid.Grid>(picker, "grid1");
            var controller = (SourceGrid.Cells.Controllers.CheckBox)Activator.CreateInstance(typeof(Picker).GetNestedType("CheckBoxCellEvent", System.Reflection.BindingFlags.NonPublic), picker);
            controller.OnClick(new SourceGrid.CellContext(grid, new SourceGrid.Position(row, 1), grid[row, 1]), EventArgs.Empty);
        }

        [Fact]
        public void Picker_SetsOneRoleByCountryOrConfiguration_AndTicksPrograms()
        {
            var countries = new Dictionary<int, string> { { 1, "Deutschland" }, { 2, "Oesterreich" } };
            var roles = new Dictionary<int, Picker.RoleInfo>
            {
                { 1, new Picker.RoleInfo { _ID = 1, _Name = "Verkauf", _CountryList = new List<int> { 1 } } },
                { 2, new Picker.RoleInfo { _ID = 2, _Name = "Planung", _CountryList = new List<int> { 2 } } },
            };
            var programs = new Dictionary<int, string> { { 5, "Wohnen" }, { 6, "Kueche" } };
            // The pickers write the choices into this object, so it is checked after both forms
            // are closed.
            var info = new Picker.ManufacturerInfo { _ID = 1 };
            bool closed = false;
            Host.Ui(() =>
            {
                // true gives the role picker, false the program picker below; grid row 2 holds the
                // second country.
                var byRole = new Picker(true, countries, roles, programs, info);
                byRole._OnClosed += () => closed = true;
                byRole.Show();
                var grid = Host.Field<SourceGrid.Grid>(byRole, "grid1");
                Assert.Equal("Oesterreich", grid[2, 2].Value);
                // Ticking a country sets it and the roles listed for it: role 2 has country 2.
                Click(byRole, 2);
                Assert.Equal(2, info._Country);
                Assert.Equal(new[] { 2 }, info._Roles);

                // Select type 2 lists roles; ticking role 1 replaces the choice, takes its country
                // 1 and unticks row 2.
                Host.Field<ComboBox>(byRole, "cbSelectType").SelectedValue = 2;
                Assert.Equal(true, grid[2, 1].Value);
                Click(byRole, 1);
                Assert.Equal(new[] { 1 }, info._Roles);
                Assert.Equal(1, info._Country);
                Assert.Equal(false, grid[2, 1].Value);
                byRole.Close();

                var byProgram = new Picker(false, countries, roles, programs, info);
                byProgram.Show();
                // Ticking both programs keeps both, in order 5, 6.
                Click(byProgram, 1);
                Click(byProgram, 2);
                byProgram.Close();
            });
            Assert.Equal(new[] { 5, 6 }, info._Programs);
            Assert.True(closed);
        }
    }
}
