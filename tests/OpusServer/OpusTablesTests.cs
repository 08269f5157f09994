using System;
using System.IO;
using LORDELIX.Opus;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.WebService;
using LORDELIX.Weltanix.Licensing;
using Xunit;

namespace LORDELIX.Tests.OpusServer
{
    using Service = LORDELIX.Opus.Nucleus.WebService.Service;

    [Collection("OpusServer")]
    public class OpusTablesTests
    {
        private readonly OpusServerFixture _server;

        public OpusTablesTests(OpusServerFixture server)
        {
            _server = server;
        }

        private OpusTables.Response_Get CallBack(string uid)
        {
            Service service = _server.NewService();
            // Every call goes through the same service and uid, and the error out value is
            // dropped.
            return (main, sub, p) =>
            {
                Exception error;
                return service.CallService(uid, ServiceMethods.Request, main, sub, out error, p);
            };
        }

        [Fact]
        public void DealerFiles_AreFetchedAndReadBackByTheDealerInfoHelper()
        {
            OpusTables.Response_Get callBack = CallBack(_server.Logon("home", "secret-home", 10002));
            // The folder lies inside the work folder, so Dispose removes it.
            string dir = Directory.CreateDirectory(Path.Combine(_server.Work, "dealer10002")).FullName;

            // The dealer number matches the one used to log on.
            Assert.True(OpusTables.RetrieveOpusDealerInfo(callBack, dir, 10002, false, 4));
            Assert.True(OpusTables.RetrieveOpusDVersion(callBack, dir, 10002, "Weltanix Home", 42, 1, 0, 0, true));
            Assert.True(OpusTables.RetrieveManufacturerDependencyFile(callBack, dir, 10002, 1, 0, 0, 42));

            string dealerInfo = Path.Combine(dir, "opus_dealerinfo.dht");
            Assert.True(CDealerInfoHelper.IsEvaluationVersion(dealerInfo));
            Assert.False(CDealerInfoHelper.IsAdm(dealerInfo));
            Assert.True(CDealerInfoHelper.IsCustomerVersion(Path.Combine(dir, "opus_dversion.dht")));
            Assert.Contains("DEPENDENCY\talpha\tBETA", File.ReadAllText(Path.Combine(dir, "ManufacturerDependencies.dat")));
        }

        [Fact]
        public void DealerFiles_OfAnotherDealerOrAnUnknownVersionAreRefused()
        {
            OpusTables.Response_Get callBack = CallBack(_server.Logon("home", "secret-home", 10002));
            string dir = Directory.CreateDirectory(Path.Combine(_server.Work, "refused")).FullName;

            // 10001 is not the dealer that is logged on, so the call is refused.
            Assert.False(OpusTables.RetrieveOpusDealerInfo(callBack, dir, 10001, false, 0));
            Assert.False(OpusTables.RetrieveOpusDVersion(callBack, dir, 10002, "Weltanix Home", 42, 9, 9, 9, true));
            // A refused call writes no file.
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
