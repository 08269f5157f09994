using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UserConfig.Objects;
using LORDELIX.Weltanix.UserConfig.UI;
using Xunit;

namespace LORDELIX.Tests.UserConfigUI005
{
    [Collection("UserConfigUI005")]
    public class UsersTests
    {
        /// <summary>
        /// Finds an item by the Guid of its ChangeBase value; -1 when no item has it.
        /// </summary>
        static int Index(CheckedListBoxControl list, string guid)
        {
            for (int i = 0; i < list.Items.Count; i++)
                if (((ChangeBase)list.Items[i].Value).Guid == guid) return i;
            return -1;
        }

        [Fact]
        public void Add_user_with_groups_rights_stores_sections_and_OK_writes_it()
        {
            Right planRight = new Right(28001, 28251), viewRight = new Right(28002, 28252);
            Group planners = new Group("Planners", "plan kitchens");
            Section kitchen = new Section { Name = "Kitchen" };
            string path = Host.NewConfig(config =>
            {
                foreach (ChangeBase item in new ChangeBase[] { planRight, viewRight, planners, kitchen }) item.SetStateNew();
                config.Rights.Add(planRight);
                config.Rights.Add(viewRight);
                // Planners bring planRight and store 5; viewRight stays free for the user.
                planners.Add_Right(planRight.Guid);
                planners.Add_Store(5);
                config.Groups.Add(planners);
                kitchen.Add_Store(5);
                config.Sections.Add(kitchen);
            });

            Host.Run(path, form =>
            {
                ucUser users = Host.Page<ucUser>(form, "Users");
                Host.Click(users, "btnAdd_Click");
                Host.Get<Control>(users, "txtUsername").Text = "alice";
                Host.Get<Control>(users, "txtName_First").Text = "Alice";
                Host.Get<Control>(users, "txtName_Last").Text = "Meyer";
                Host.Get<Control>(users, "txtPassword").Text = "secret";
                Host.Get<Control>(users, "txtPasswordTTL").Text = "90";
                Host.Get<CheckBox>(users, "chkChangePass").Checked = true;

                CheckedListBoxControl groups = Host.Get<CheckedListBoxControl>(users, "clbGroups");
                groups.SetItemChecked(Index(groups, planners.Guid), true);
                // The group's right is shown checked and locked; the other right is the user's own.
                CheckedListBoxControl rights = Host.Get<CheckedListBoxControl>(users, "clbRights");
                CheckedListBoxItem inherited = rights.Items[Index(rights, planRight.Guid)];
                Assert.Equal(CheckState.Checked, inherited.CheckState);
                Assert.False(inherited.Enabled);
                rights.SetItemChecked(Index(rights, viewRight.Guid), true);

                ucStores stores = Host.Get<ucStores>(users, "ucSettings_Stores");
                // Store 5 is ticked first, as the section picker lists only sections of the ticked
                // stores.
                Host.Tick(stores, "view_Data", "gc_Selected", Host.Row(stores, "view_Data", "Kdnr", 5), true);
                ucStoreSections sections = Host.Get<ucStoreSections>(users, "ucSettings_StoreSections");
                Host.Tick(sections, "view_Data", "gc_Selected", Host.Row(sections, "view_Data", "SectionGuid", kitchen.Guid), true);
                Host.Click(users, "btnOk_Click");

                // 0: alice is the first and only row.
                Assert.Equal(0, Host.Row(users, "view_Data", "Username", "alice"));
                form.AcceptButton.PerformClick();
                Assert.True(form.IsDisposed);
            });

            User alice = Host.Read(path).User.GetByUserName("alice");
            Assert.Equal("Alice Meyer", alice.GetRealName());
            Assert.True(alice.ComparePassword("secret"));
            Assert.True(alice.ChangePwOnNextLogin);
            Assert.Equal("90", alice.PasswordLifeTime);
            Assert.True(alice.HasGroup(planners.Guid));
            Assert.True(alice.HasRight(viewRight.Guid));
            // A right that comes through a group is not stored as the user's own.
            Assert.False(alice.HasRight(planRight.Guid));
            Assert.Equal(new[] { 5 }, alice.Stores.ToArray());
            Assert.True(alice.HasSection(kitchen.Guid, 5));
        }

        [Fact]
        public void Change_and_delete_users()
        {
            User alice = new User(null, "Alice", "Meyer", "alice", null, null, null, false);
            User bob = new User(null, "Bob", "Kern", "bob", null, null, null, false);
            Section kitchen = new Section { Name = "Kitchen" };
            string path = Host.NewConfig(config =>
            {
                kitchen.Add_Store(5);
                kitchen.SetStateNew();
                config.Sections.Add(kitchen);
                alice.AddStore(5);
                alice.AddSection(kitchen.Guid, 5);
                alice.SetStateNew();
                bob.SetStateNew();
                config.User.Add(alice);
                config.User.Add(bob);
                // A section share's target is the section's Guid plus " - store".
                Share share = new Share(alice.Guid, kitchen.Guid + " - 5") { ShareType = Share.ShareTypes.Section };
                share.SetStateNew();
                config.Shares.Add(share);
            });

            Host.Run(path, form =>
            {
                ucUser users = Host.Page<ucUser>(form, "Users");
                DevExpress.XtraGrid.Views.Grid.GridView view = Host.Get<DevExpress.XtraGrid.Views.Grid.GridView>(users, "view_Data");
                // alice's section share is shown by the section she has picked
                view.FocusedRowHandle = Host.Row(users, "view_Data", "Username", "alice");
                Assert.Equal(0, Host.Row(users, "view_Shares", "UserName_To", "Kitchen - 5"));
                view.FocusedRowHandle = Host.Row(users, "view_Data", "Username", "bob");
                Host.Click(users, "btnChange_Click");
                Host.Get<Control>(users, "txtName_First").Text = "Robert";
                Host.Click(users, "btnOk_Click");
                // The change shows in form.UserConfig before anything is written.
                Assert.Equal("Robert Kern", form.UserConfig.User.Get(bob.Guid).GetRealName());

                view.FocusedRowHandle = Host.Row(users, "view_Data", "Username", "alice");
                Host.AnswerYes();
                Host.Click(users, "btnDelete_Click");
                Assert.True(form.UserConfig.User.Get(alice.Guid).IsDeleted);
                Assert.Equal(-1, Host.Row(users, "view_Data", "Username", "alice"));
                form.AcceptButton.PerformClick();
            });

            CUserConfig read = Host.Read(path);
            Assert.Null(read.User.GetByUserName("alice"));
            Assert.Equal("Robert Kern", read.User.GetByUserName("bob").GetRealName());
            // The written file opens again, and Cancel closes the form.
            Host.Run(path, form => { ((Button)form.CancelButton).PerformClick(); Assert.True(form.IsDisposed); });
        }

        [Fact]
        public void A_duplicate_user_name_is_refused_by_the_error_provider()
        {
            string path = Host.NewConfig(config =>
            {
                User alice = new User(null, "Alice", "Meyer", "alice", null, null, null, false);
                alice.SetStateNew();
                config.User.Add(alice);
            });

            Host.Run(path, form =>
            {
                ucUser users = Host.Page<ucUser>(form, "Users");
                Host.Click(users, "btnAdd_Click");
                Control name = Host.Get<Control>(users, "txtUsername");
                // Differs from "alice" only in case, and is still refused.
                name.Text = "ALICE";
                Host.Click(users, "btnOk_Click");
                Assert.Equal(Core.GetLanguageText(20367), Host.Get<ErrorProvider>(users, "ErrorProvider").GetError(name));
                // The refused user is not added.
                Assert.Single(form.UserConfig.User);
            });
        }
    }
}
