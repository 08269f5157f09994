/*
 * Tests the price preview: programs are added under manufacturers, names are matched without
 * regard to case, and positions keep a raw data row read by column index.
 */
using System.Data;
using LORDELIX.Weltanix.Objects.PricePreview;
using Xunit;

namespace LORDELIX.Tests.Weltanix003
{
    public class PricePreviewTests
    {
        [Fact]
        public void PPreview_builds_manufacturers_programs_and_positions()
        {
            var preview = new PPreview();
            var program = preview.AddProgram("Factory One", "Lindau");
            // Both names differ only in case, so the same program comes back and no second
            // manufacturer is made.
            Assert.Same(program, preview.AddProgram("FACTORY ONE", "lindau"));
            preview.AddProgram("Factory One", "Bodensee");
            preview.AddProgram("Factory Two", "Alpen");

            var raw = new DataTable();
            // Columns c0 to c(MAX_VALUES) give MAX_VALUES + 1 columns, so every index up to
            // MAX_VALUES can be read.
            for (int i = 0; i <= Position.MAX_VALUES; i++)
                raw.Columns.Add("c" + i);
            var row = raw.NewRow();
            row[(int)Position.PositionRAWInformation.TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_NR] = "US60";
            raw.Rows.Add(row);
            var position = new Position { Name = "Base unit", Menge = 2 };
            position.RAWInfo_Set(raw);
            raw.Rows[0][2] = "changed";
            program.Positions.Add(position);

            var manufacturer = preview.Manufacturer.Get("factory one");
            Assert.Equal(2, preview.Manufacturer.Count);
            // Program names come back in the order they were added.
            Assert.Equal(new[] { "Lindau", "Bodensee" }, manufacturer.GetProgramNames().ToArray());
            Assert.Same(position, manufacturer.GetPositions()[0]);
            Assert.Equal("US60", manufacturer.GetProgramPositions("Lindau")[0].RAWInfo_Get(Position.PositionRAWInformation.TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_NR));
            // An index past MAX_VALUES gives null.
            Assert.Null(position.RAWInfo_Get(Position.MAX_VALUES + 1));

            // a stored table narrower than the index read gives null
            var narrow = new DataTable();
            narrow.Columns.Add("c0");
            narrow.Rows.Add("US60");
            position.RAWInfo_Set(narrow);
            // A program keeps a raw row the same way, with its own MAX_VALUES.
            program.RAWInfo_Set(narrow);
            Assert.Equal("US60", position.RAWInfo_Get(0));
            Assert.Null(position.RAWInfo_Get(Position.MAX_VALUES));
            Assert.Null(program.RAWInfo_Get(Program.MAX_VALUES));
        }
    }
}
