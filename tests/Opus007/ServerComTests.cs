using System.Collections.Generic;
using System.Data;
using LORDELIX.Opus.ServerCom.Server_Requests;
using Xunit;
using Core = LORDELIX.Opus.Nucleus.Core;

namespace LORDELIX.Tests.Opus007
{
    using Hash = LORDELIX.Cypher.Hash;

    /// <summary>
    /// The envelope of the SQL tunnel, built as Communication.Response_Get builds it and read as the
    /// server reads it.
    /// </summary>
    public class ServerComTests
    {
        private static ServerRequest Request()
        {
            ServerRequest sr = new ServerRequest();
            RequestObject sql = sr.CreateRequestObject("SELECT [guid],[mail] FROM tbContact WHERE [onlinename]=@onlinename");
            // The name is given without "@" and comes back with it, so the prefix is added.
            sql.AddSQLParameter("onlinename", DbType.String, "hans");
            RequestObject sp = sr.CreateRequestObject("spu_Opus_UserSettings", true);
            sp.AddSQLParameter("@kdnr", DbType.Int32, 12345);
            RequestObject specific = sr.CreateRequestObject();
            specific.CreateSpecificRequest(Core.Request.MainType.Users, Core.Request.Type.UserSettings, new List<object> { "7" });
            sr.AddRequestObject(sql);
            sr.AddRequestObject(sp);
            sr.AddRequestObject(specific);
            return sr;
        }

        private static ServerRequest Transmit(ServerRequest sr)
        {
            // The order is fixed: convert, then SCS over the converted form; on receipt, CCS comes
            // before converting back. Otherwise the control sum covers different content.
            sr = sr.Convert_ToDhNi();
            sr.SCS();
            string wire = Hash.EncryptMessage(sr.Serialize(), "REQUEST_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512);
            // The table name must not appear in the encrypted text.
            Assert.DoesNotContain("tbContact", wire);
            ServerRequest received = (ServerRequest)BaseClass._Deserialze(typeof(ServerRequest),
                Hash.DecryptMessage(wire, "REQUEST_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512));
            Assert.True(received.CCS());
            return received.Convert_FromDhNi();
        }

        [Fact]
        public void Envelope_PlainAndDhNi_ReadsBackTheSame()
        {
            // Both the plain and the DhNi path must read back identical objects.
            foreach (bool dhni in new[] { false, true })
            {
                ServerRequest sr = Request();
                sr.UseDhNi = dhni;
                ServerRequest back = Transmit(sr);
                Assert.Equal(3, back.RequestObjects.Count);
                Assert.Equal("@onlinename", back.RequestObjects[0].Parameter[0].Name);
                Assert.Equal("hans", back.RequestObjects[0].Parameter[0].Value);
                Assert.True(back.RequestObjects[1].IsStoredProcedure);
                Assert.Equal(12345, back.RequestObjects[1].Parameter[0].Value);
                Assert.Equal("UserSettings", back.RequestObjects[2].SpecificRequest.TypeSub);
                Assert.Equal("7", back.RequestObjects[2].SpecificRequest.Parameters[0]);
            }
        }

        [Fact]
        public void Envelope_ChangedSql_FailsTheControl()
        {
            ServerRequest sr = Request();
            sr.SCS();
            // Changing the SQL after SCS makes CCS fail.
            sr.RequestObjects[0].SQL = "DELETE FROM tbContact";
            Assert.False(sr.CCS());
        }
    }
}
