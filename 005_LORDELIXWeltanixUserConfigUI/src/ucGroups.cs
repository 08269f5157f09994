/*
 * Lets a user browse, add, edit and delete user groups and the rights assigned to them, backed by
 * a grid of group rows and a settings panel below it. The grid is filled from the groups table of
 * a CUserConfig that the host supplies through OnGetUserConfiguration; without a subscriber a
 * fresh CUserConfig is built from the projects path instead. Focusing a row calls Data_Show and
 * ShowRights to fill the panel read-only. Add or Change switches the panel into edit mode, and OK
 * or Cancel leaves it. While editing, changedState accumulates flags that btnOk_Click hands to the
 * saved group. The enabled state of btnCancel is the shared edit-mode flag that ShowRights and
 * chkGroupGlobal_CheckedChanged read.
 */
using DevExpress.XtraEditors.Controls;
using LORDELIX.Weltanix.UserConfig.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace LORDELIX.Weltanix.UserConfig.UI
{
    public partial class ucGroups : System.Windows.Forms.UserControl
    {
        #region Attributes
        /// <summary>
        /// Name and description pickers for global groups, which take their text from language
        /// indices; created here rather than in the designer and swapped into tlpSettings by
        /// chkGroupGlobal_CheckedChanged. Each Tag holds a Dictionary from language index to combo
        /// item position, filled in ucGroups_Load.
        /// </summary>
        readonly DevExpress.XtraEditors.ComboBoxEdit cbName;
        readonly DevExpress.XtraEditors.ComboBoxEdit cbDescription;
        /// <summary>
        /// Free-text name and description editors for user-defined groups; they occupy the same
        /// cells (1,2) and (1,3) as the combo boxes, so only one pair is in the layout at a time.
        /// </summary>
        readonly DevExpress.XtraEditors.TextEdit txtName;
        readonly DevExpress.XtraEditors.TextEdit txtDescription;
        internal delegate CUserConfig Delegate_OnGetUserConfiguration();
        /// <summary>
        /// Flags collected during one edit session: New from Add, Change (plus the group's own
        /// state) from Change. btnOk_Click copies them into the group and resets them;
        /// btnCancel_Click and a row change reset them too.
        /// </summary>
        ChangeBase.ChangeStates changedState = ChangeBase.ChangeStates.None;
        /// <summary>
        /// Guards the RightCollection and Right subscriptions, because ucGroups_Load runs again on
        /// every configuration change and would otherwise subscribe the handlers repeatedly.
        /// </summary>
        bool eventsSubscribed = false;
        #endregion

        #region Constructor
        public ucGroups()
        {
            InitializeComponent();

            lblGuid.Text = string.Empty;

            // The text editor is disabled so the value can only be chosen from the list, which
            // keeps SelectedIndex in step with the index dictionary in Tag.
            cbName = new DevExpress.XtraEditors.ComboBoxEdit { Width = 200 };
            cbName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            cbDescription = new DevExpress.XtraEditors.ComboBoxEdit { Dock = DockStyle.Fill };
            cbDescription.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            txtName = new DevExpress.XtraEditors.TextEdit { Width = 200 };
            txtDescription = new DevExpress.XtraEditors.TextEdit { Dock = DockStyle.Fill };

            // Any CUserConfig change re-runs the whole load sequence through UserConfig_OnChange.
            CUserConfig.Events.Add(new CUserConfig.Delegate_OnChanged(UserConfig_OnChange));
        }
        #endregion

        #region Events
        /// <summary>
        /// Supplies the live configuration that every read and write in this control works against;
        /// when nothing is subscribed, reads use a new CUserConfig from the projects path, and most
        /// writes are skipped.
        /// </summary>
        internal event Delegate_OnGetUserConfiguration OnGetUserConfiguration;
        void UserConfig_OnChange()
        {
            ucGroups_Load(this, new System.EventArgs());
        }
        /// <summary>
        /// Also called directly from UserConfig_OnChange, so each step here must tolerate repeated
        /// runs: the combo lists and the grid are rebuilt from scratch every time.
        /// </summary>
        private void ucGroups_Load(object sender, System.EventArgs e)
        {
            SetLanguageTexts();

            if (!eventsSubscribed)
            {
                RightCollection.Events.Add(new RightCollection.Delegate_OnChanged(RightCollection_OnCollectionChanged));
                LORDELIX.Weltanix.UserConfig.Objects.Right.OnChanged += new Right.Delegate_OnChanged(Right_OnRightChanged);
                eventsSubscribed = true;
            }

            Dictionary<int, int> dict = new Dictionary<int, int>();
            cbName.Properties.Items.Clear();
            // Only language indices in [28500, 28750) that exist become name entries. Example: if
            // only 28500 and 28503 exist, they become items 0 and 1, and Tag maps {28500→0,
            // 28503→1}.
            for (int i = 28500; i < 28750; ++i)
            {
                if (!Core.LanguageIndexExists(i)) continue;
                int index = cbName.Properties.Items.Add(Core.GetLanguageText(i));
                dict.Add(i, index);
            }
            cbName.Tag = dict;

            dict = new Dictionary<int, int>();
            cbDescription.Properties.Items.Clear();
            // Same mapping for descriptions, using the range [28750, 29000).
            for (int i = 28750; i < 29000; ++i)
            {
                if (!Core.LanguageIndexExists(i)) continue;
                int index = cbDescription.Properties.Items.Add(Core.GetLanguageText(i));
                dict.Add(i, index);
            }
            cbDescription.Tag = dict;

            // The Guid label, Guid column and global-group checkbox are only shown to users with
            // Core.CanEdit.
            lblGuid_Name.Visible = lblGuid.Visible = gc_Guid.Visible = chkGroupGlobal.Visible = Core.CanEdit;

            tlpSettings.Controls.Add(txtName, 1, 2);
            tlpSettings.Controls.Add(txtDescription, 1, 3);

            ShowData();

            // Focus is set and the handler is invoked directly so the details of the first row are
            // shown even if the assignment raises no FocusedRowChanged event; failures here, such
            // as on an empty grid, are ignored.
            try
            {
                view_Data.FocusedRowHandle = 0;
                view_Data_FocusedRowChanged(view_Data, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(-1, 0));
            }
            catch { }

            // The control always ends the load in read-only mode.
            EnableSettingControls(false);
        }
        private void SetLanguageTexts()
        {
            btnAdd.Text = Core.GetLanguageText(20139);
            btnChange.Text = Core.GetLanguageText(20332);
            btnDelete.Text = Core.GetLanguageText(20012);
            btnOk.Text = Core.GetLanguageText(20083);
            btnCancel.Text = Core.GetLanguageText(20013);

            gc_Name.Caption = Core.GetLanguageText(20333);
            gc_Description.Caption = Core.GetLanguageText(20334);
            gc_UserDefined.Caption = Core.GetLanguageText(20384);
            lblName.Text = Core.GetLanguageText(20333) + ":";
            lblDescription.Text = Core.GetLanguageText(20334) + ":";
            chkGroupGlobal.Text = Core.GetLanguageText(20385);
            gcSettings.Text = Core.GetLanguageText(20337);
            gcRights.Text = Core.GetLanguageText(20386);
        }
        /// <summary>
        /// Any change to a single right is handled like a change to the right collection: the
        /// rights list is rebuilt.
        /// </summary>
        private void Right_OnRightChanged(Right right)
        {
            RightCollection_OnCollectionChanged();
        }
        /// <summary>
        /// Rebuilds the rights checklist for the focused group. If the group is no longer in the
        /// configuration, an empty Group is used, so every right shows unchecked.
        /// </summary>
        private void RightCollection_OnCollectionChanged()
        {
            if (view_Data.FocusedRowHandle < 0) return;
            DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (dr == null) return;

            CUserConfig uc = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null)
            {
                uc = OnGetUserConfiguration();
            }
            Group group = uc.Groups.Get(dr["Guid"].ToString()) ?? new Group();
            ShowRights(group);
        }
        /// <summary>
        /// Rebinds the grid to a new DataSet holding one table from the groups, after disabling
        /// Change/Delete and clearing the detail fields. btnOk_Click and btnDelete_Click later edit
        /// Tables[0] of this DataSet directly.
        /// </summary>
        private void ShowData()
        {
            EnableControls(false);

            CUserConfig uc = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null)
            {
                uc = OnGetUserConfiguration();
            }
            DataSet set = new DataSet();
            set.Tables.Add(uc.Groups.GetDataTable());

            grid_Data.DataSource = set;
            grid_Data.DataMember = set.Tables[0].TableName;
        }
        /// <summary>
        /// Toggles the row-dependent buttons and always clears the detail fields, so callers must
        /// call Data_Show afterwards to repopulate them.
        /// </summary>
        private void EnableControls(bool enable)
        {
            btnChange.Enabled = enable;
            btnDelete.Enabled = enable;

            Data_Reset();
        }
        /// <summary>
        /// Switches the settings panel between edit and read-only mode. Labels are skipped; the
        /// rights list itself stays enabled, only its items are toggled so they remain readable but
        /// not checkable when read-only.
        /// </summary>
        private void EnableSettingControls(bool enable)
        {
            foreach (Control control in tlpSettings.Controls)
            {
                if (control.GetType() == typeof(Label) || control.GetType() == typeof(DevExpress.XtraEditors.LabelControl)) continue;
                if (control == gcRights)
                {
                    foreach (Control c in control.Controls)
                    {
                        if (c.GetType() == typeof(DevExpress.XtraEditors.CheckedListBoxControl))
                        {
                            // The items are copied into a separate list first and then enabled or
                            // disabled from that list.
                            List<DevExpress.XtraEditors.Controls.CheckedListBoxItem> list = new List<DevExpress.XtraEditors.Controls.CheckedListBoxItem>();
                            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem li in ((DevExpress.XtraEditors.CheckedListBoxControl)c).Items)
                            {
                                list.Add(li);
                            }
                            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem li in list)
                            {
                                li.Enabled = enable;
                            }
                        }
                        else
                        {
                            EnableControls(c, enable);
                            c.Enabled = enable;
                        }
                    }
                }
                else
                {
                    EnableControls(control, enable);
                    control.Enabled = enable;
                }
            }
            //enable the other controls
            btnOk.Enabled = enable;
            btnCancel.Enabled = enable;
        }
        /// <summary>
        /// Recursively sets Enabled on every descendant of the control, except horizontal and
        /// vertical scrollbars, which keep their state.
        /// </summary>
        private static void EnableControls(Control control, bool enable)
        {
            foreach (Control c in control.Controls)
            {
                if ((c.GetType() == typeof(DevExpress.XtraEditors.HScrollBar)) || (c.GetType() == typeof(DevExpress.XtraEditors.VScrollBar))) continue;
                c.Enabled = enable;
                EnableControls(c, enable);
            }
        }
        /// <summary>
        /// Leert die controls
        /// </summary>
        private void Data_Reset()
        {
            lblGuid.Text = string.Empty;
            txtName.Text = string.Empty;
            txtDescription.Text = string.Empty;
            // Selects the first list entry; any exception from the assignment, such as with an
            // empty list, is swallowed.
            try { cbName.SelectedIndex = 0; }
            catch { }
            try { cbDescription.SelectedIndex = 0; }
            catch { }
        }
        /// <summary>
        /// Zeigt die Daten für die aktuelle Benutzergruppe an.
        /// </summary>
        private void Data_Show(params Group[] group)
        {
            bool userDefined = false;
            CUserConfig uc = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null)
            {
                uc = OnGetUserConfiguration();
            }

            Group selectedGroup;
            if (group.Length == 0)
            {
                DataRow data = view_Data.GetDataRow(view_Data.FocusedRowHandle);
                if (data == null)
                {
                    Data_Reset();
                    return;
                }
                // Name and description texts are only copied for user-defined groups; global
                // groups show their language indices through the combo boxes instead.
                selectedGroup = new Group(data["Guid"].ToString(), Convert.ToInt32(data["IndexText"]), Convert.ToInt32(data["IndexDescription"]));

                if (data["UserDefined"] != System.DBNull.Value)
                {
                    // A UserDefined value that is DBNull or unparsable leaves the group global
                    // (false).
                    bool.TryParse(data["UserDefined"].ToString(), out userDefined);
                }
                selectedGroup.UserDefined = userDefined;
                if (selectedGroup.UserDefined)
                {
                    selectedGroup.Description = (data["Description"] != DBNull.Value) ? data["Description"].ToString() : string.Empty;
                    selectedGroup.Name = (data["Name"] != DBNull.Value) ? data["Name"].ToString() : string.Empty;
                }

                Group groupFurniplan = uc.Groups.Get(selectedGroup.Guid);
                if (groupFurniplan != null)
                {
                    foreach (string right in groupFurniplan.Rights)
                    {
                        selectedGroup.Add_Right(right);
                    }
                    foreach (int shop in groupFurniplan.Stores)
                    {
                        selectedGroup.Stores.Add(shop);
                    }
                }
            }
            else
            {
                // Falls eine neue Gruppe erstellt wird.
                selectedGroup = group[0];
            }

            lblGuid.Text = selectedGroup.Guid;
            // Setting Checked raises chkGroupGlobal_CheckedChanged, which swaps the combo boxes or
            // text editors into the layout to match the group type.
            chkGroupGlobal.Checked = !selectedGroup.UserDefined;
            if (selectedGroup.UserDefined)
            {
                txtName.Text = selectedGroup.Name;
                txtDescription.Text = selectedGroup.Description;
            }

            // Users without CanEdit may only change or delete user-defined groups; global groups
            // keep both buttons disabled. Skipped when showing a new group.
            if (!Core.CanEdit && group.Length == 0)
            {
                btnChange.Enabled = !chkGroupGlobal.Checked;
                btnDelete.Enabled = !chkGroupGlobal.Checked;
            }

            // Maps the stored language index back to a combo position; an index missing from the
            // dictionary throws and leaves the previous selection.
            try { cbDescription.SelectedIndex = ((Dictionary<int, int>)cbDescription.Tag)[selectedGroup.IndexDescription]; }
            catch { }
            try { cbName.SelectedIndex = ((Dictionary<int, int>)cbName.Tag)[selectedGroup.IndexText]; }
            catch { }
            ShowRights(selectedGroup);
        }
        /// <summary>
        /// Lists every right of the configuration, checked when the group holds it; items are only
        /// enabled in edit mode, which is read from btnCancel.Enabled.
        /// </summary>
        private void ShowRights(Group group)
        {
            CUserConfig uc = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null)
            {
                uc = OnGetUserConfiguration();
            }
            clbGroupRights.Items.Clear();
            foreach (Right right in uc.Rights)
            {
                bool check = group.Contains_Right(right.Guid);
                clbGroupRights.Items.Add(right, Core.GetLanguageText(right.IndexText), check ? CheckState.Checked : CheckState.Unchecked, btnCancel.Enabled);
            }
        }
        #endregion Datahandling

        #region DataEvents
        /// <summary>
        /// Leaving a row discards any pending edit state and returns the panel to read-only.
        /// EnableControls runs before Data_Show because it clears the fields that Data_Show then
        /// fills.
        /// </summary>
        private void view_Data_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            changedState = ChangeBase.ChangeStates.None;

            bool enable = false;
            if (e.FocusedRowHandle >= 0)
            {
                enable = true;
            }
            if (enable)
            {
                DataRow data = view_Data.GetDataRow(e.FocusedRowHandle);
                if (data == null)
                {
                    enable = false;
                }
            }
            EnableSettingControls(false);
            EnableControls(enable);

            Data_Show();
        }
        /// <summary>
        /// Double-clicking a row with data acts like the Change button, which itself does nothing
        /// while that button is disabled.
        /// </summary>
        private void view_Data_DoubleClick(object sender, System.EventArgs e)
        {
            if (view_Data.FocusedRowHandle < 0) return;

            DataRow data = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (data == null) return;

            btnChange_Click(btnChange, new System.EventArgs());
        }
        #endregion

        #region BtnClick
        /// <summary>
        /// The grid is disabled so the focused row cannot change during the add; it is re-enabled
        /// by OK or Cancel. A user without CanEdit can only create user-defined groups.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            EnableControls(false);
            grid_Data.Enabled = false;

            Group group = new Group { UserDefined = !Core.CanEdit };
            group.SetStateNew();
            changedState |= ChangeBase.ChangeStates.New;

            Data_Show(group);
            EnableSettingControls(true);
        }
        private void btnChange_Click(object sender, System.EventArgs e)
        {
            // Guards direct calls such as the one from view_Data_DoubleClick.
            if (!btnChange.Enabled) return;
            if (OnGetUserConfiguration != null)
            {
                CUserConfig userCfg = OnGetUserConfiguration();
                Group group = userCfg.Groups.Get(lblGuid.Text);
                if (group != null)
                {
                    group.SetStateChanged();
                    // The group's own state replaces any earlier flags before Change is added on
                    // top.
                    changedState = group._state;
                }
            }

            changedState |= ChangeBase.ChangeStates.Change;
            EnableSettingControls(true);
        }
        /// <summary>
        /// Asks for confirmation, then removes the group and its shares from the configuration
        /// (writing it at once when Core.SaveDirect is set). The grid row is removed even when no
        /// configuration is available.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (dr == null) return;

            string question = "Soll die Gruppe \"" + dr["Name"] + "\" wirklich gelöscht werden?";
            DialogResult delete = MessageBox.Show(question, "Gruppe löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (delete == DialogResult.No) return;

            if (OnGetUserConfiguration != null)
            {
                CUserConfig userCfg = OnGetUserConfiguration();
                if (userCfg != null)
                {
                    userCfg.RemoveGroup(dr["Guid"].ToString());
                    userCfg.Shares.RemoveFromUser(dr["Guid"].ToString());
                    if (Core.SaveDirect)
                    {
                        userCfg.Write();
                    }
                }
            }

            // Zeile löschen
            ((DataSet)grid_Data.DataSource).Tables[0].Rows.Remove(dr);
        }
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Both indices stay 0 if no dictionary entry matches the current combo selection, for
            // example when nothing is selected.
            int index_Name = 0, index_Description = 0;
            Group group;
            if (chkGroupGlobal.Checked)
            {
                // Reverse lookup of the dictionary built in ucGroups_Load: with {28500→0, 28503→1}
                // and SelectedIndex 1, index_Name becomes 28503.
                Dictionary<int, int> dict = (Dictionary<int, int>)cbName.Tag;
                foreach (int key in dict.Keys)
                {
                    if (dict[key] != cbName.SelectedIndex) continue;
                    index_Name = key;
                    break;
                }
                dict = (Dictionary<int, int>)cbDescription.Tag;
                foreach (int key in dict.Keys)
                {
                    if (dict[key] != cbDescription.SelectedIndex) continue;
                    index_Description = key;
                    break;
                }
                group = new Group(lblGuid.Text, index_Name, index_Description);
            }
            else
            {
                group = new Group();
                group.Guid = lblGuid.Text;
                group.Name = txtName.Text;
                group.Description = txtDescription.Text;
                group.UserDefined = true;
            }
            // Rights are rebuilt only from the checked items, so unchecking removes a right.
            group.Rights.Clear();

            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem li in clbGroupRights.Items)
            {
                if (li.CheckState == CheckState.Checked)
                {
                    group.Add_Right(((Right)li.Value).Guid);
                }
            }

            group._state = changedState;
            changedState = ChangeBase.ChangeStates.None;

            if (OnGetUserConfiguration != null)
            {
                CUserConfig uc = OnGetUserConfiguration();

                // The Guid shown in the panel decides between adding a new group and updating the
                // existing one.
                var userGroup = uc.Groups.Get(lblGuid.Text);
                if(userGroup == null)
                {
                    // Gruppe steht nicht in der Config, daher hinzufügen
                    uc.Groups.Add(group);

                    // Daten im aktuellen Grid setzen (Änderungen anzeigen)
                    DataRow newRow = ((DataSet)grid_Data.DataSource).Tables[0].NewRow();
                    // The new row mirrors the columns of the group table so the grid shows the
                    // group without rebinding.
                    newRow["Guid"] = lblGuid.Text;
                    newRow["IndexText"] = group.IndexText;
                    newRow["IndexDescription"] = group.IndexDescription;
                    newRow["Name"] = Get_Name(group);
                    newRow["Description"] = Get_Description(group);
                    newRow["UserDefined"] = group.UserDefined;
                    ((DataSet)grid_Data.DataSource).Tables[0].Rows.Add(newRow);
                }
                else
                {
                    // Gruppe steht in der Config, daher ändern
                    userGroup.Set(group);

                    // Daten im aktuellen Grid setzen (Änderungen anzeigen)
                    grid_Data.BeginUpdate();
                    // The focused row is assumed to be the edited group, since the grid stays
                    // focused on it while Change is active.
                    DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
                    dr["Guid"] = lblGuid.Text;
                    dr["IndexText"] = group.IndexText;
                    dr["IndexDescription"] = group.IndexDescription;
                    dr["Name"] = Get_Name(group);
                    dr["Description"] = Get_Description(group);
                    dr["UserDefined"] = group.UserDefined;
                    grid_Data.EndUpdate();

                    view_Data.RefreshData();
                }

            }

            // Redisplays the focused row and leaves edit mode before the optional write.
            Data_Show();
            EnableSettingControls(false);
            grid_Data.Enabled = true;

            // Abspeichern, falls configuration direkt gespeichert werden soll.
            if (Core.SaveDirect)
            {
                if (OnGetUserConfiguration != null)
                {
                    var userConfig = OnGetUserConfiguration();
                    userConfig.Write();
                }
            }


        }
        /// <summary>
        /// User-defined groups carry their own description text; global groups resolve theirs from
        /// the language index.
        /// </summary>
        public string Get_Description(Group group)
        {
            string description = string.Empty;
            if (group.UserDefined)
            {
                description = group.Get_Description();
            }
            else
            {
                description = Core.GetLanguageText(group.IndexDescription);
            }
            return description;
        }
        /// <summary>
        /// Same rule as Get_Description, for the group's name.
        /// </summary>
        public string Get_Name(Group group)
        {
            string name = string.Empty;
            if (group.UserDefined)
            {
                name = group.Name;
            }
            else
            {
                name = Core.GetLanguageText(group.IndexText);
            }
            return name;
        }
        /// <summary>
        /// Drops pending flags and restores the focused row's data; re-running the focus handler
        /// with the current handle also restores the Change/Delete button states.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            changedState = ChangeBase.ChangeStates.None;

            Data_Show();
            EnableSettingControls(false);
            grid_Data.Enabled = true;

            view_Data_FocusedRowChanged(view_Data, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(view_Data.FocusedRowHandle, view_Data.FocusedRowHandle));
        }
        /// <summary>
        /// Swaps the text editors for the combo boxes (global group) or back (user-defined group)
        /// in cells (1,2) and (1,3), then reapplies the current edit mode, taken from
        /// btnCancel.Enabled, so the newly inserted controls match it.
        /// </summary>
        private void chkGroupGlobal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkGroupGlobal.Checked)
            {
                tlpSettings.Controls.Remove(txtName);
                tlpSettings.Controls.Remove(txtDescription);

                cbName.Enabled = btnCancel.Enabled;
                cbDescription.Enabled = btnCancel.Enabled;

                tlpSettings.Controls.Add(cbName, 1, 2);
                tlpSettings.Controls.Add(cbDescription, 1, 3);
            }
            else
            {
                tlpSettings.Controls.Remove(cbName);
                tlpSettings.Controls.Remove(cbDescription);

                tlpSettings.Controls.Add(txtName, 1, 2);
                tlpSettings.Controls.Add(txtDescription, 1, 3);
            }
            EnableSettingControls(btnCancel.Enabled);
        }
        #endregion
    }
}
