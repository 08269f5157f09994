using System;
using System.Data;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.Data;
using Xunit;
using Core = LORDELIX.Opus.Nucleus.Core;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// The client's data classes, filled from server answers and rows.
    /// </summary>
    public class DataTests
    {
        [Fact]
        public void User_FromLoginAnswerAndRights_AnswersRightChecks()
        {
            User user = new User();
            // The login answer carries the uid, spwd, the guid as text ("42" becomes 42) and then
            // right codes. Until SetUserRights runs, table-based rights such as download are
            // false.
            user.SetUserInformations(Coding.Compress.DeCompressData(Coding.Response.Make("uid-9", "spwd", "42", "c-login", "c-admin")));
            Assert.Equal("uid-9", user.UserIdentity);
            Assert.Equal(42, user._GUID);
            Assert.False(user._Rights.CanDownload());
            Assert.False(user._Rights.IsWeltanixDataCreator(7));

            DataSet rights = new DataSet();
            DataTable t = rights.Tables.Add("rights");
            t.Columns.Add("userright", typeof(string));
            t.Columns.Add("manufacturer", typeof(int));
            t.Columns.Add("musthavemanufacturer", typeof(int));
            // A row with no manufacturer and musthavemanufacturer 0 grants a plain right.
            // Data-creator rows grant the right only for the listed manufacturers, so 7 passes and
            // 6 fails.
            t.Rows.Add("v-download", DBNull.Value, 0);
            t.Rows.Add("v-datacreator", 5, 1);
            t.Rows.Add("v-datacreator", 7, 1);
            user.SetUserRights(Coding.Compress.DeCompressData(Coding.Response.Make(rights)));

            // Login and admin rights from the login answer are still in effect after the rights
            // table is applied.
            Assert.True(user._Rights.CanLogIn());
            Assert.True(user._Rights.IsAdmin());
            Assert.False(user._Rights.IsSupporter());
            Assert.True(user._Rights.CanDownload());
            Assert.True(user._Rights.IsWeltanixDataCreator(7));
            Assert.False(user._Rights.IsWeltanixDataCreator(6));
            Assert.False(user._Rights.IsBurnUser());
        }

        [Fact]
        public void DataClasses_FillFromRows()
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "guid", "name", "directory", "type", "date_gen", "svn" })
                t.Columns.Add(c);
            // Every column is a string. Type "10" maps to Type_Component_Manufacturer and svn "1"
            // maps to true.
            DataRow row = t.Rows.Add("12", "Küchenplaner", "kp", "10", "2024-03-05T10:00:00Z", "1");
            Component component = new Component(row);
            Assert.Equal(12, component._Guid);
            Assert.Equal(Core.ComponentTypes.Type.Type_Component_Manufacturer, component._Type);
            Assert.True(component._SVN);

            User user = new User();
            DataSet settings = new DataSet();
            DataTable s = settings.Tables.Add("settings");
            foreach (string c in new[] { "guid", "firma", "language", "country", "newsletter" })
                s.Columns.Add(c);
            s.Rows.Add("42", "Möbel Meyer", "1", "49", "1");
            user.SetFields(settings);
            Assert.Equal("Möbel Meyer", user._Firma);
            Assert.True(user._Newsletter);
        }

        [Fact]
        public void ImgLib_ImagesLoadFromTheEmbeddedResource()
        {
            // This reads the image from the embedded resource; its width is 16 px.
            Assert.Equal(16, LORDELIX.Opus.ImgLib.Images.png.PNG.server.Width);
        }
    }
}
