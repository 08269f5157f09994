using System.Collections.Generic;
using System.IO;
using System.Linq;
using LORDELIX.Opus.Minor.AddIn;
using Xunit;

namespace LORDELIX.Tests.OpusMinor008
{
    public class AddInTests
    {
        [Fact]
        public void GetAddInList_ReadsTheDescriptorsOfAFolder_ABrokenOneIsLeftOutWithAWarning()
        {
            // A folder of its own per run, so only the three files below are read.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "addins_" + System.Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(dir, "letters.addin"),
                "<AddIn><Configuration Name=\"Letters\" File=\"Letters.dll\" JumpPoint=\"Letters.Start\" Modular=\"true\">" +
                "<Parameters><Parameter Name=\"kdnr\" Type=\"System.Int32\" Value=\"10001\" /></Parameters>" +
                "<Methods><Method Name=\"Show\" BeforeShow=\"true\"><Method_Parameters><Method_Parameter Name=\"title\" Type=\"System.String\" /></Method_Parameters></Method></Methods>" +
                "</Configuration></AddIn>");
            // Cut-off XML: it must be left out of the list and raise exactly one trace warning.
            File.WriteAllText(Path.Combine(dir, "broken.addin"), "<AddIn><Configuration Name=");
            // Not a .addin file, so Single() below only holds if it is not listed.
            File.WriteAllText(Path.Combine(dir, "other.txt"), "<AddIn />");
            var warnings = new List<string>();
            Core.TraceObject.Delegate_TraceWarning trace = text => warnings.Add(text);
            // Removed again in finally so later tests don't add to this list.
            Core.TraceObject.TraceWarning += trace;
            try
            {
                AddIn addIn = AddIn.GetAddInList(dir).Single();

                // ToString gives only Name, File and JumpPoint; Modular and the parameters are
                // checked one by one.
                Assert.Equal("Name=Letters;File=Letters.dll;JumpPoint=Letters.Start", addIn.ToString());
                Assert.True(addIn.Configuration.Modular);
                Assert.Equal("10001", addIn.Configuration.Parameter.Single().PValue);
                Assert.Equal("title", addIn.Configuration.Methods.Single().Parameter.Single().PName);
                Assert.Single(warnings);
            }
            finally
            {
                Core.TraceObject.TraceWarning -= trace;
            }
        }
    }
}
