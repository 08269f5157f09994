using System;
using System.IO;
using System.Linq;
using LORDELIX.Weltanix.UserConfig.Objects;
using Xunit;

namespace LORDELIX.Tests.Weltanix003
{
    public class UserConfigTests
    {
        const string RightViewStore = "ae7e16c8-539e-4ba6-9f22-49dcd0179471";
        const string RightShareUser = "3891f7e4-b631-4026-b592-a64810a11a27";

        static UserConfigTests()
        {
            // The host's part: apply the app.config's Jet stand-in over the framework's OleDb entry.
            JetOleDb.JetOleDbFactory.Register();
        }

        static string NewPath()
        {
            var dir = Path.Combine(Path.GetTempPath(), "uc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The database does not exist yet at this path; Read is expected to create it.
            return Path.Combine(dir, "UserConfig.mdb");
        }

        [Fact]
        public void Read_creates_patched_config_and_Write_round_trips_users_groups_sections_shares()
        {
            var path = NewPath();
            var config = new CUserConfig(path);
            Assert.True(config.Read());
            // The patches added the two rights of patch 02 and 05 to the default database.
            Assert.NotNull(config.Rights.Get(RightShareUser));
            Assert.NotNull(config.Rights.Get("f66abb6c-c621-4e8b-834a-7e35ff53e983"));

            var right = new Right(RightViewStore, 28001, 28251);
            // Every object added below is marked new before Write.
            right.SetStateNew();
            config.Rights.Add(right);
            var group = new Group("Planners", "plan kitchens");
            group.Add_Store(5);
            group.Add_Right(RightViewStore);
            group.SetStateNew();
            config.Groups.Add(group);
            var section = new Section { Name = "Kitchen", Description = "kitchen studio" };
            section.Add_Store(5);
            section.SetStateNew();
            config.Sections.Add(section);
            // Alice reaches the view-store right only through the group; Bob shares store 5 but
            // has no group.
            var alice = new User(null, "Alice", "Meyer", "alice", null, "90", null, false) { Active = true };
            alice.SetPassword("secret");
            alice.AddGroup(group.Guid);
            alice.AddStore(5);
            alice.SetStateNew();
            var bob = new User(null, "Bob", "Kern", "bob", null, null, null, false);
            bob.AddStore(5);
            bob.SetStateNew();
            config.User.Add(alice);
            config.User.Add(bob);
            // DateFrom is today, and the read-back compares it with DateTime.Today.
            var share = new Share(alice.Guid, bob.Guid, DateTime.Today, false);
            share.SetStateNew();
            config.Shares.Add(share);
            var groupShare = new Share(alice.Guid, group.Guid) { ShareType = Share.ShareTypes.Group };
            groupShare.SetStateNew();
            config.Shares.Add(groupShare);
            config.Active = true;
            Assert.True(config.Write());

            var read = new CUserConfig(path);
            Assert.True(read.Read());
            Assert.True(read.Active);
            var readAlice = read.User.GetByUserName("alice");
            Assert.Equal("Alice Meyer", readAlice.GetRealName());
            // The password check is case-sensitive.
            Assert.True(readAlice.ComparePassword("secret"));
            Assert.False(readAlice.ComparePassword("Secret"));
            Assert.True(readAlice.HasGroup(group.Guid));
            Assert.True(read.Groups.Get(group.Guid).Contains_Store(5));
            Assert.Equal("Kitchen", read.Sections.Get(section.Guid).Name);
            Assert.Equal(DateTime.Today, read.Shares.Get(share.Guid).DateFrom);

            // CurrentStore is set on the user read back, before the rights checks.
            readAlice.CurrentStore = 5;
            var readBob = read.User.GetByUserName("bob");
            Assert.True(read.CanViewStore(readAlice));
            Assert.False(read.CanViewStore(readBob));
            // No group of Alice's holds the share right, so CanShare is false.
            Assert.False(read.CanShare(readAlice));
            // Alice's viewable users list Bob but not herself.
            Assert.Equal(new[] { "bob" }, read.GetViewableUsers(readAlice).Select(u => u.Username).ToArray());
            Assert.Contains(read.GetAllShares(5, readAlice), s => s.UserTo == readBob.Guid);
            // No share is kept for store 6.
            Assert.Empty(read.GetAllShares(6, readAlice));
            // The group share from Alice does not appear among Bob's shares.
            Assert.DoesNotContain(read.GetAllShares(5, readBob), s => s.UserTo == group.Guid);
        }
    }
}
