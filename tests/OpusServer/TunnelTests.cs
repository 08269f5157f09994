using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.WebService;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using Xunit;

namespace LORDELIX.Tests.OpusServer
{
    [Collection("OpusServer")]
    public class TunnelTests
    {
        private readonly OpusServerFixture _server;

        public TunnelTests(OpusServerFixture server)
        {
            _server = server;
        }

        private Communication Connect(string uid, bool dhni)
        {
            return new Communication(uid, dhni) { WebService = _server.NewService() };
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ResponseGet_AnswersSqlProcedureAndSpecificRequestPerObject(bool dhni)
        {
            Communication com = Connect(_server.Logon("dealer", "secret-dealer", 10001), dhni);
            ServerRequest sr = com.CreateServerRequest();
            RequestObject sql = sr.CreateRequestObject("select top(1) vc.version, vc.[name], vc.compid from tbVersion_Component vc inner join tbVersion v on vc.version = v.guid " +
                "where vc.inherit = 0 and vc.version < @version and vc.component = @component and v.versionsstrang = @vstrang order by vc.version desc", false);
            sql.AddSQLParameter("@version", DbType.Int32, 112);
            sql.AddSQLParameter("@component", DbType.Int32, 4);
            sql.AddSQLParameter("@vstrang", DbType.Int32, "11");
            sr.AddRequestObject(sql);
            RequestObject sp = sr.CreateRequestObject("spu_Opus_UserSettings", true);
            sp.AddSQLParameter("@action", DbType.Int32, 1);
            sp.AddSQLParameter("@dialogName", DbType.String, "frmLetterCustomer");
            sp.AddSQLParameter("@userId", DbType.Int32, 2);
            sp.AddSQLParameter("@key", DbType.String, "columnsorder");
            // The value includes dhni, so each theory run writes its own value and the read below
            // proves it was this run's write.
            sp.AddSQLParameter("@value", DbType.String, "kdnr_dh|firma|" + dhni);
            sr.AddRequestObject(sp);
            RequestObject specific = sr.CreateRequestObject();
            specific.CreateSpecificRequest(Core.Request.MainType.Type_Dealer_Function, Core.Request.Type.Dealer_Function_DealerVersionCheck,
                new List<object> { "True", "1", "10001", "102", "112", "211" });
            sr.AddRequestObject(specific);
            // This object fails on its own. The others are still answered and the reply still has
            // four objects.
            sr.AddRequestObject(sr.CreateRequestObject("select guid from tbNoSuchTable", false));

            ServerRequest reply = com.Response_Get(sr);

            Assert.Equal(4, reply.RequestObjects.Count);
            DataRow older = reply.RequestObjects[0].Result.Tables[0].Rows.Cast<DataRow>().Single();
            // 111 is the highest version below 112 for component 4.
            Assert.Equal(111, Convert.ToInt32(older["version"]));
            Assert.Equal("alpha_wx_111.zip", older["name"]);
            Assert.False(reply.RequestObjects[1].HasError);
            DataSet download = reply.RequestObjects[2].SpecificRequest.ResultData;
            Assert.Equal(21, download.Tables.Count);
            Assert.Equal("Weltanix Standard", download.Tables[10].Rows[0]["name"]);
            Assert.Single(download.Tables[12].Select("guid = 'setup'"));
            Assert.Contains("tbNoSuchTable", reply.RequestObjects[3].Error);

            ServerRequest read = com.CreateServerRequest();
            RequestObject values = read.CreateRequestObject("SELECT sk.[key], sv.[value], sdk.[dataType] FROM tbSettings_Values sv INNER JOIN tbSettings_Dialog_Keys sdk ON sv.dialogKeyId = sdk.guid " +
                "INNER JOIN tbSettings_Dialogs sd ON sdk.dialogId = sd.guid INNER JOIN tbSettings_Keys sk ON sdk.keyId = sk.guid WHERE sd.[name] = @dialogName AND sv.userId = @userId", false);
            values.AddSQLParameter("@dialogName", DbType.String, "frmLetterCustomer");
            values.AddSQLParameter("@userId", DbType.Int32, 2);
            read.AddRequestObject(values);
            DataTable settings = com.Response_Get(read).RequestObjects[0].Result.Tables[0];
            Assert.Equal("kdnr_dh|firma|" + dhni, settings.Select("key = 'columnsorder'").Single()["value"]);
        }

        [Fact]
        public void ResponseGet_RunsTSqlDeclareSetAndInserts()
        {
            Communication com = Connect("00000000-0000-0000-0000-000000000000", true);
            ServerRequest sr = com.CreateServerRequest();
            // Objects run in order within one request, so the count in the third object sees this
            // insert.
            sr.AddRequestObject(sr.CreateRequestObject("INSERT INTO tbContact_Info (contact, date_gen, text_short, text_long) VALUES(@contact, @date, @short, @long)", false,
                new List<SqlParameter> { new SqlParameter("@contact", DbType.Int32, 3), new SqlParameter("@date", DbType.DateTime, DateTime.Now),
                    new SqlParameter("@short", DbType.String, "Passwort zurücksetzen gescheitert"), new SqlParameter("@long", DbType.String, "test") }));
            sr.AddRequestObject(sr.CreateRequestObject("declare @contact int set @contact = (select [guid] from tbContact where onlinename = @oname) " +
                "select cd.kdnr_dh, cd.fpclient from tbCustomerDelivery cd inner join tbDeliveryContacts dc on dc.cdID = cd.kdnr_dh where cd.adress = @contact " +
                "or cd.k_rechnung = @contact or cd.k_admin = @contact or cd.k_anwendung = @contact or cd.k_installation = @contact or dc.contactID = @contact group by kdnr_dh, cd.fpclient", false,
                new List<SqlParameter> { new SqlParameter("@oname", DbType.String, "home") }));
            sr.AddRequestObject(sr.CreateRequestObject("select count(*) from tbContact_Info where contact = 3 and text_long = 'test'", false));

            ServerRequest reply = com.Response_Get(sr);

            DataRow dealer = reply.RequestObjects[1].Result.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(10002, Convert.ToInt32(dealer["kdnr_dh"]));
            Assert.Equal(0, Convert.ToInt32(dealer["fpclient"]));
            // One matching row means this test ran once against this server instance.
            Assert.Equal(1, Convert.ToInt32(reply.RequestObjects[2].Result.Tables[0].Rows[0][0]));
        }

        [Fact]
        public void Tunnel_RefusesARequestWhoseControlDoesNotMatch()
        {
            var sr = new ServerRequest();
            RequestObject ro = sr.CreateRequestObject("select guid from tbContact", false);
            sr.AddRequestObject(ro);
            // SCS is called before the SQL is changed, so the control no longer fits the text.
            sr.SCS();
            ro.SQL = "select password from tbContact";
            string p1 = Cypher.Hash.EncryptMessage(sr.Serialize(), "REQUEST_ENCRYPTION_KEY", Cypher.Hash.HashAlgorithm.SHA512);
            Exception error;
            Assert.Null(_server.NewService().CallService(null, ServiceMethods.Request, Core.Request.MainType.Universal, Core.Request.Type.Get, out error, p1));
            Assert.Equal("AccessDenied", error.Message);
        }

        // t3 manufacturer (Weltanix), t4 user-interface, t5 configuration components, each with the client's dirSpec form.
        [Theory]
        [InlineData(3, "BETA", "16_{dversion}_{manufacturer}_{versionsstrang}_{version}_{component}")]
        [InlineData(4, "ALPHA", "17_{manufacturer}_{versionsstrang}_{version}_{component}")]
        [InlineData(5, "BETA", "17_{manufacturer}_{versionsstrang}_{version}_{component}_{configuration}")]
        public void TransferPage_ServesTheComponentWithTheChecksumOfTheDownloadData(int table, string manufacturer, string dirSpec)
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            Communication com = Connect(uid, true);
            ServerRequest sr = com.CreateServerRequest();
            RequestObject specific = sr.CreateRequestObject();
            specific.CreateSpecificRequest(Core.Request.MainType.Type_Dealer_Function, Core.Request.Type.Dealer_Function_DealerVersionCheck,
                new List<object> { "True", "1", "10001", "101" });
            sr.AddRequestObject(specific);
            DataSet download = com.Response_Get(sr).RequestObjects[0].SpecificRequest.ResultData;
            DataRow weltanix = download.Tables[table].Select("key_intern = '" + manufacturer + "'").Single();
            // Each "{column}" is replaced by that column's value from the manufacturer row. For
            // example, "{version}" becomes the row's version.
            string d = System.Text.RegularExpressions.Regex.Replace(dirSpec, "{(\\w+)}", m => weltanix[m.Groups[1].Value].ToString());

            string file = System.IO.Path.Combine(_server.Work, "fetched.zip");
            // transfer.aspx lies next to the asmx. id is the uid, d the folder built above and f
            // the file name.
            new WebClient().DownloadFile(_server.Url.Replace("OpusGeminum.asmx", "transfer.aspx") + "?id=" + uid + "&d=" + d + "&f=" + weltanix["name"], file);

            // compid links the component to its row in table 12, which holds the checksum. Case is
            // ignored in the comparison.
            string crc = download.Tables[12].Select("guid = '" + weltanix["compid"] + "'").Single()["crc"].ToString();
            Assert.Equal(crc, LORDELIX.Opus.Nucleus.Tools.FileCheckSum.GetCheckSum(file), StringComparer.OrdinalIgnoreCase);
        }
    }
}
