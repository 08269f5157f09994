/*
 * Calls the Opus server's web service through Service objects from a shared OpusServerFixture,
 * signing in as the seeded dealer (dealer 10001) or home (dealer 10002) accounts. There are two
 * call shapes. The typed CallService returns a coded string read with Coding.Response and reports
 * failures through its out exception. The raw CallService takes a request built by
 * Coding.Request.Make and returns an object: a status code, an object array, or a compressed
 * string that Coding.Compress decodes into a DataSet. The tests cover sign-in, settings, share
 * listing, upload, component download, refused requests and the state after log-off.
 */
using System;
using System.Data;
using System.Linq;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.WebService;
using Xunit;
using MainType = LORDELIX.Opus.Nucleus.Core.Request.MainType;
using SubType = LORDELIX.Opus.Nucleus.Core.Request.Type;

namespace LORDELIX.Tests.OpusServer
{
    using Service = LORDELIX.Opus.Nucleus.WebService.Service;

    /// <summary>
    /// Tests in one xunit collection share the fixture and do not run in parallel with each other.
    /// </summary>
    [Collection("OpusServer")]
    public class WebServiceTests
    {
        private readonly OpusServerFixture _server;

        public WebServiceTests(OpusServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void Request_SignInThenUserSettingsOfTheSignedInUser()
        {
            Exception error;
            Service service = _server.NewService();
            // The sign-in takes the user name, the SHA512 hash of the password, a new GUID string,
            // the dealer number and the program name.
            string logon = service.CallService(null, ServiceMethods.Request, MainType.User, SubType.UserLogon, out error,
                "dealer", Cypher.Hash.GetHashFromString("secret-dealer", Cypher.Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), "10001", "FunplanUpdater");
            Assert.Null(error);
            Assert.Equal("2", Coding.Response.Get_Parameter(logon, 3));
            Assert.Equal("Download", Coding.Response.Get_Parameter(logon, 4));

            // one attempt without retries packs the request and decodes the reply the same way
            string once = service.CallServiceWithoutRetries(ServiceMethods.Request, null, ServiceMethods.Request, MainType.User, SubType.UserLogon, out error,
                "dealer", Cypher.Hash.GetHashFromString("secret-dealer", Cypher.Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), "10001", "FunplanUpdater");
            Assert.Null(error);
            Assert.Equal("2", Coding.Response.Get_Parameter(once, 3));

            // Parameter 1 of the sign-in answer is passed where the other tests pass the session
            // id from Logon.
            string settings = service.CallService(Coding.Response.Get_Parameter(logon, 1), ServiceMethods.Request, MainType.User, SubType.UserSettings, out error, "2");
            DataRow user = Coding.Response.Get_DataSet(settings).Tables[0].Rows[0];
            Assert.Equal("Berger", user["nachname"]);
            // Convert.ToInt32 keeps the check independent of the column's numeric type.
            Assert.Equal(1, Convert.ToInt32(user["country"]));
        }

        [Fact]
        public void ServerInformation_ListsTheFilesOfAShare()
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            // The reply to ServerInformation is a compressed string that decodes to a DataSet of
            // file rows.
            object answer = _server.NewService().CallService(ServiceMethods.ServerInformation, Coding.Request.Make(uid, "Server", "Get", "2", "templates", ""));
            DataTable files = Coding.Response.Get_DataSet(Coding.Compress.DeCompressData(answer.ToString())).Tables[0];
            Assert.Contains(files.Rows.Cast<DataRow>(), r => (string)r["name"] == "Anschreiben.txt" && (string)r["extension"] == ".txt");
        }

        [Fact]
        public void UploadFile_StoresTheChunkThatServerInformationThenReports()
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            Service service = _server.NewService();
            // The raw upload call takes the packed request plus the chunk bytes and returns an int
            // status, 0 on success.
            object code = service.CallService(ServiceMethods.UploadFile, Coding.Request.Make(uid, "_None", "_None", "1_upload", "order.txt", "1", "False"), new byte[] { 1, 2, 3, 4, 5 });
            Assert.Equal(0, (int)code);

            // The size is asked for order.txt in the upload share, and the five bytes sent must
            // show as the long value 5.
            object sizes = service.CallService(ServiceMethods.ServerInformation, Coding.Request.Make(uid, "ServerInformation", "Get", "9", "upload", "order.txt"));
            DataRow row = Coding.Response.Get_DataSet(Coding.Compress.DeCompressData(sizes.ToString())).Tables[0].Rows[0];
            Assert.Equal(5L, (long)row["size"]);
        }

        [Fact]
        public void ComponentDownload_AnswersTheFiveTypedItems()
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            // The answer is an object array: status, file name, length, an int expected to be 1,
            // and the bytes, whose length must equal the stated length.
            var items = (object[])_server.NewService().CallService(ServiceMethods.ComponentDownload, Coding.Request.Make(uid, "_None", "_None", "10", "setup.zip", "1"));
            Assert.Equal(0, (int)items[0]);
            Assert.Equal("setup.zip", items[1]);
            Assert.Equal(1, (int)items[3]);
            Assert.Equal((long)items[2], ((byte[])items[4]).LongLength);
        }

        [Fact]
        public void LicenceTicket_IsRefusedAsTheClientsError()
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            Exception error;
            string answer = _server.NewService().CallService(uid, ServiceMethods.Request, MainType.Type_License, SubType.Licensee_CreateLicenseTicket, out error, "10001");
            // A refused typed call returns null, and the reason is only in the exception's
            // message.
            Assert.Null(answer);
            Assert.Equal("AccessDenied", error.Message);
        }

        [Fact]
        public void SignIn_WithAWrongPasswordOrForeignDealerIsRefused()
        {
            Exception error;
            Service service = _server.NewService();
            // The first attempt has a wrong password for the right dealer, the second the right
            // password with a foreign dealer number, and both must give LogOnError.
            foreach (var attempt in new[] { new[] { "secret-wrong", "10001" }, new[] { "secret-dealer", "10002" } })
            {
                string answer = service.CallService(null, ServiceMethods.Request, MainType.User, SubType.UserLogon, out error,
                    "dealer", Cypher.Hash.GetHashFromString(attempt[0], Cypher.Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), attempt[1], "FunplanUpdater");
                Assert.Null(answer);
                Assert.Equal("LogOnError", error.Message);
            }
        }

        [Fact]
        public void Requests_AfterLogOffAreRefusedAndTheKeepAliveAnswersFalse()
        {
            Exception error;
            Service service = _server.NewService();
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            // While the session is alive, USER_ALIVE answers "True" in parameter 1.
            Assert.Equal("True", Coding.Response.Get_Parameter(service.CallService(uid, ServiceMethods.Request, MainType.UPDATER, SubType.USER_ALIVE, out error, "10", "0"), 1));
            service.CallService(uid, ServiceMethods.Request, MainType.Users, SubType.LogOff, out error);

            // After LogOff the same uid is refused on every path: null with LogOnError, a "False"
            // keep-alive, and status 5 from the upload.
            Assert.Null(service.CallService(uid, ServiceMethods.Request, MainType.User, SubType.UserSettings, out error, "2"));
            Assert.Equal("LogOnError", error.Message);
            Assert.Equal("False", Coding.Response.Get_Parameter(service.CallService(uid, ServiceMethods.Request, MainType.UPDATER, SubType.USER_ALIVE, out error, "10", "0"), 1));
            Assert.Equal(5, (int)service.CallService(ServiceMethods.UploadFile, Coding.Request.Make(uid, "_None", "_None", "1_upload", "x.txt", "1", "False"), new byte[1]));
        }

        [Fact]
        public void ServerInformation_FailureIsAnErrorTable()
        {
            string uid = _server.Logon("home", "secret-home", 10002);
            // A refused ServerInformation call does not throw; it returns a table named Error with
            // the reason in its Exception column.
            object answer = _server.NewService().CallService(ServiceMethods.ServerInformation, Coding.Request.Make(uid, "Server", "Get", "3", "templates", "Anschreiben.txt"));
            DataTable error = Coding.Response.Get_DataSet(Coding.Compress.DeCompressData(answer.ToString())).Tables[0];
            Assert.Equal("Error", error.TableName);
            Assert.Equal("AccessDenied", error.Rows[0]["Exception"]);
        }
    }
}
