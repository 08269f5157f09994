using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORDELIX.Weltanix;
using LORDELIX.Weltanix.UserConfig.Objects;
using LORDELIX.Weltanix.UserConfig.UI;
using Xunit;

namespace LORDELIX.Tests.UserConfigUI005
{
    [Collection("UserConfigUI005")]
    public class GroupsTests
    {
        [Fact]
        public void Add_a_global_group_named_from_the_texts_and_a_user_defined_one_with_a_right()
        {
            Right right = new Right(28001, 28251);
            string path = Host.NewConfig(config =>
            {
                right.SetStateNew();
                config.Rights.Add(right);
            });
            // CanEdit and the language texts are static, so the finally block resets them even
            // when an assertion fails.
            Core.CanEdit = true;
            // Text 28500 is offered as the global group's name and 28750 as its description.
            Core.SetLanguageTexts(new Dictionary<int, string> { { 28500, "Planer" }, { 28750, "plant Küchen" } });
            try
            {
                Host.Run(path, form =>
                {
                    ucGroups groups = Host.Page<ucGroups>(form, "Groups");
                    Host.Click(groups, "btnAdd_Click");
                    Assert.True(Host.Get<CheckEdit>(groups, "chkGroupGlobal").Checked);
                    // For a global group the name is chosen from the text list, not typed in.
                    Host.Get<ComboBoxEdit>(groups, "cbName").SelectedIndex = 0;
                    Host.Get<ComboBoxEdit>(groups, "cbDescription").SelectedIndex = 0;
                    Host.Click(groups, "btnOk_Click");

                    Host.Click(groups, "btnAdd_Click");
                    Host.Get<CheckEdit>(groups, "chkGroupGlobal").Checked = false;
                    Host.Get<Control>(groups, "txtName").Text = "Team";
                    Host.Get<Control>(groups, "txtDescription").Text = "the team";
                    CheckedListBoxControl rights = Host.Get<CheckedListBoxControl>(groups, "clbGroupRights");
                    // Rights are matched by guid to find the list entry to check.
                    for (int i = 0; i < rights.Items.Count; i++)
                        if (((Right)rights.Items[i].Value).Guid == right.Guid) rights.SetItemChecked(i, true);
                    Host.Click(groups, "btnOk_Click");

                    Assert.True(Host.Row(groups, "view_Data", "Name", "Planer") >= 0);
                    Assert.True(Host.Row(groups, "view_Data", "Name", "Team") >= 0);
                    // The accept button saves the configuration to the path, which Read checks
                    // afterwards.
                    form.AcceptButton.PerformClick();
                });
            }
            finally
            {
                Core.CanEdit = false;
                Core.SetLanguageTexts(null);
            }

            CUserConfig read = Host.Read(path);
            Group global = null, team = null;
            foreach (Group group in read.Groups)
            {
                // A global group is found by its text index because it stores no typed name.
                if (group.IndexText == 28500) global = group;
                if (group.Name == "Team") team = group;
            }
            Assert.False(global.UserDefined);
            Assert.Equal(28750, global.IndexDescription);
            Assert.True(team.UserDefined);
            Assert.Equal("the team", team.Description);
            Assert.True(team.Contains_Right(right.Guid));
        }

        [Fact]
        public void Change_a_group_and_delete_it_with_its_shares()
        {
            Group team = new Group("Team", "the team");
            Share share = null;
            string path = Host.NewConfig(config =>
            {
                User alice = new User(null, "Alice", "Meyer", "alice", null, null, null, false);
                alice.SetStateNew();
                config.User.Add(alice);
                team.SetStateNew();
                config.Groups.Add(team);
                share = new Share(alice.Guid, team.Guid) { ShareType = Share.ShareTypes.Group };
                share.SetStateNew();
                config.Shares.Add(share);
            });

            Host.Run(path, form =>
            {
                ucGroups groups = Host.Page<ucGroups>(form, "Groups");
                DevExpress.XtraGrid.Views.Grid.GridView view = Host.Get<DevExpress.XtraGrid.Views.Grid.GridView>(groups, "view_Data");
                // The group is focused by guid so that Change and Delete act on it.
                view.FocusedRowHandle = Host.Row(groups, "view_Data", "Guid", team.Guid);
                Host.Click(groups, "btnChange_Click");
                Host.Get<Control>(groups, "txtName").Text = "Crew";
                Host.Click(groups, "btnOk_Click");
                Assert.Equal("Crew", form.UserConfig.Groups.Get(team.Guid).Name);

                // The confirmation answer is set up before the click, because the delete asks for
                // it while it runs.
                Host.AnswerYes();
                Host.Click(groups, "btnDelete_Click");
                Assert.Equal(-1, Host.Row(groups, "view_Data", "Guid", team.Guid));
                form.AcceptButton.PerformClick();
            });

            CUserConfig read = Host.Read(path);
            Assert.Null(read.Groups.Get(team.Guid));
            // Deleting the group also removes the share that points to it.
            Assert.Null(read.Shares.Get(share.Guid));
        }
    }
}
