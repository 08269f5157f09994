using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Transfer.Weltanix.Updater;
using Xunit;
using Core = LORDELIX.Opus.Nucleus.Core;

namespace LORDELIX.Tests.Opus007
{
    /// <summary>
    /// The wire codec every client request and server answer goes through.
    /// </summary>
    public class CodingTests
    {
        [Fact]
        public void Request_MadeByClient_IsReadBackByServer()
        {
            // The extra arguments land at Parameter[1..3]. "<&>" checks that XML special
            // characters survive the round trip.
            Coding.Request r = Coding.Request.Get(Coding.Request.Make("uid-1", "User", "UserLogon", "hans", "hash", "<&>"));
            Assert.Equal("uid-1", r.UID);
            Assert.Equal(Core.Request.MainType.User, r.RequestMainType);
            Assert.Equal(Core.Request.Type.UserLogon, r.RequestType);
            Assert.Equal(new[] { "hans", "hash", "<&>" }, new[] { r.Parameter[1], r.Parameter[2], r.Parameter[3] });

            // A null UID is accepted. A dictionary argument comes back as ExtendedParams.
            Coding.Request rx = Coding.Request.Get(Coding.Request.Make(null, "_requestBI", "_requestTypeUpdateDistributionsGet",
                new Dictionary<string, string> { { "distribution", "7" } }));
            Assert.Equal(Core.Request.MainType._requestBI, rx.RequestMainType);
            Assert.Equal("7", rx.ExtendedParams["distribution"]);

            CheckTableData table = new CheckTableData { _TableName = "tbContact" };
            table._JoinList.Add(1, new JoinData { _Index = 1, _JoinTable = "tbContact", _DestinationTable = "tbCustomer", _Type = JoinData.JoinType.Left, _DestinationColumn = "kdnr", _JoinColumn = "customer" });
            table._Columns.Add("mail", new ColunmData { _Name = "mail", _Value = "a@b.example", _DataType = DbType.String, _Table = "tbContact" });
            table._Columns.Add("fax", new ColunmData { _Name = "fax", _Value = null, _DataType = DbType.String, _Table = "tbContact" });
            CheckList check = new CheckList();
            check.Add(table);
            CheckTableData read = Coding.Request.Get(Coding.Request.Make("uid-1", "Users", "INSERT", check, "x")).Check["tbContact"];
            Assert.Equal(JoinData.JoinType.Left, read._JoinList[1]._Type);
            Assert.Equal("tbCustomer.kdnr", read._JoinList[1]._DestinationTable + "." + read._JoinList[1]._DestinationColumn);
            Assert.Equal("a@b.example", read._Columns["mail"]._Value);
            // A null column value is read back as DBNull.Value, not null, so callers must compare
            // against DBNull.
            Assert.Equal(DBNull.Value, read._Columns["fax"]._Value);
        }

        [Fact]
        public void Response_OfEachKind_IsReadBackByClient()
        {
            // Make returns the compressed form, so it is decompressed before IsError and
            // Get_Parameter. Indices count from 1: the second value given to Make is at index 2.
            string p = Coding.Compress.DeCompressData(Coding.Response.Make("uid", "spwd", "42"));
            Assert.False(Coding.Response.IsError(p));
            Assert.Equal("spwd", Coding.Response.Get_Parameter(p, 2));

            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("t");
            t.Columns.Add("dstrang", typeof(int));
            t.Columns.Add("name", typeof(string));
            t.Rows.Add(41, "Küche");
            DataTable back = Coding.Response.Get_DataSet(Coding.Compress.DeCompressData(Coding.Response.Make(ds))).Tables[0];
            // The filter on the int column works only because the column type survives the round
            // trip.
            Assert.Equal("Küche", back.Select("dstrang = 41")[0]["name"]);

            CDistributionList list = new CDistributionList();
            list.AddEntry(new CDistribution { Id = 3, Name = "Standard" });
            string xml = Coding.Compress.DeCompressData(Coding.Response.Make(list));
            // After decompressing, a distribution list answer is plain XmlSerializer XML.
            CDistributionList listBack = (CDistributionList)new XmlSerializer(typeof(CDistributionList)).Deserialize(new StringReader(xml));
            Assert.Equal("Standard", listBack.GetEntry(3).Name);

            Exception error;
            // For an exception answer, ConvertResponse returns null and hands over the message and
            // source through the out parameter.
            Assert.Null(Coding.Response.ConvertResponse(Coding.Response.Make(new Exception("AccessDenied") { Source = "srv" }), out error));
            Assert.Equal("AccessDenied", error.Message);
            Assert.Equal("srv", error.Source);
        }

        [Fact]
        public void Compress_IsLengthPrefixedGzipInBase64()
        {
            string text = "<rxml>Größe ✓</rxml>";
            byte[] wire = Convert.FromBase64String(Coding.Compress.CompressData(text));
            // The first four bytes hold the UTF-8 byte count, not the char count, read here in
            // machine byte order. "<rxml>Größe ✓</rxml>" is 20 chars but 24 bytes, since ö and ß
            // take 2 bytes each and ✓ takes 3.
            Assert.Equal(System.Text.Encoding.UTF8.GetByteCount(text), BitConverter.ToInt32(wire, 0));
            // The gzip stream starts right after the prefix, with its magic bytes 1f 8b.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { wire[4], wire[5] });
            Assert.Equal(text, Coding.Compress.DeCompressData(Coding.Compress.CompressData(text)));
        }

        [Fact]
        public void Rules_UnknownNamesAndNonXmlAnswers()
        {
            // "userlogon" maps to _None while "UserLogon" maps correctly above, so name matching
            // is case-sensitive.
            Coding.Request r = Coding.Request.Get(Coding.Request.Make("", "NoSuchMain", "userlogon"));
            Assert.Equal(Core.Request.MainType._None, r.RequestMainType);
            Assert.Equal(Core.Request.Type._None, r.RequestType);
            // Any answer that is not XML counts as an error and its text becomes the message.
            Assert.True(Coding.Response.IsError("True"));
            Assert.Equal("True", Coding.Response.Get_Error("True").Message);
            // Print types are sent by number; the callers' names are the same numbers.
            Assert.Equal(Core.PrintTypes.PrintType.Bill, Core.PrintTypes.GetPrintType((int)Core.PrintTypes.PrintType.INVOICE));
            Assert.Equal(LORDELIX.Opus.Nucleus.FileTransfer.Errors.Codes.Ok, LORDELIX.Opus.Nucleus.FileTransfer.Errors.GetErrorCode(0));
        }
    }
}
