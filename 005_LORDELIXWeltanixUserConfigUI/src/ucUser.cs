/*
 * Lists every user of the shared user configuration in a top grid and edits one user at a time in
 * the settings pane below it: names, password, active flag, groups, rights, stores, sections and
 * shares. All data comes from the CUserConfig returned by OnGetUserConfiguration, or from a new
 * CUserConfig on the projects path when nobody handles that event. Focusing a grid row runs
 * Data_Show, which fills the pane. Add or Change switches the pane into edit mode. Ok checks the
 * input, writes the user back into the configuration and the grid, and Cancel restores the shares
 * from a snapshot. Share grid edits reach the configuration as soon as they are made, which is why
 * that snapshot is kept, and the _internalCall flag stops the control from reacting to share
 * notifications it raises itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;

using LORDELIX.Weltanix.UserConfig.Objects;
using DevExpress.XtraEditors.DXErrorProvider;

namespace LORDELIX.Weltanix.UserConfig.UI
{
    /// <summary>
    ///     This class represents an usercontrol for all userdatas.
    /// </summary>
    public partial class ucUser : UserControl
    {
        #region ################## Structs ####################

        #endregion

        #region ############ Declared Delegates ################

        /// <summary>
        /// Signature of the callback the control uses to get the live configuration; every read and
        /// write in this control goes through the object it returns.
        /// </summary>
        internal delegate CUserConfig Delegate_OnGetUserConfiguration();

        #endregion
        #region ################# Events ######################

        /// <summary>
        ///     Occurs when the usercontrol asks the parent\caller
        ///     for the internal class of usersettings. This is a direct
        ///     reference to the list and every changes made to this 
        ///     class in this usercontrol will be made directly to the parents
        ///     list.
        /// </summary>
        internal event Delegate_OnGetUserConfiguration OnGetUserConfiguration;

        #endregion
        #region ################ Variables ####################

        /// <summary>
        /// Copies of the shown user's shares as they were when ShowShares first ran after a reset.
        /// Null means the next ShowShares call takes a new snapshot. Cancel and row changes pass it
        /// to SetShares to put the collection back.
        /// </summary>
        private List<Share> _orgShares;
        /// <summary>
        /// Shares added with btnShareAdd during the current edit, recorded next to _orgShares so
        /// SetShares can take them back out. btnShareAdd appends to it, and the handlers that reset
        /// the share state replace it with an empty list.
        /// </summary>
        private List<Share> _newShares;
        /// <summary>
        /// True while this control itself changes the share collection or raises its change event.
        /// ShareCollection_OnChanged and the store and section selection handlers return early on
        /// it so they do not rebuild the grid and throw away the pending share state.
        /// </summary>
        private bool _internalCall;
        /// <summary>
        /// Maps an item index in repItemUserSelect to the User, Group or section entry it stands
        /// for. The map is rebuilt each time the To editor opens, and CellValueChanging turns the
        /// picked index back into a target Guid through it.
        /// </summary>
        private Dictionary<Int32, ChangeBase> repUserToItems = new Dictionary<Int32, ChangeBase>();
        /// <summary>
        /// Maps a numeric share type to its localized text; Load fills keys 0, 2 and 3. The grid
        /// shows the text, so every place that needs the number searches this map by text
        /// comparison.
        /// </summary>
        private readonly Dictionary<Int32, string> repShareTypeItems = new Dictionary<Int32, string>();
        /// <summary>
        /// Row handle of the last edited share row, so ShowShares can focus it again after
        /// rebinding the grid; -1 means nothing to restore.
        /// </summary>
        private Int32 _lastFocusedShareRow = -1;
        /// <summary>
        /// Change flags for the edit in progress. Add ORs in IsNew, Change takes the stored user's
        /// state and ORs in Changed, and Ok copies it onto the saved user and resets it to
        /// DoNothing.
        /// </summary>
        private ChangeBase.ChangeStates _changedState = ChangeBase.ChangeStates.DoNothing;
        /// <summary>
        /// True only while UserConfig_OnChange re-runs the load handler. It makes the one-time
        /// setup be skipped: the dictionary Add calls would throw on duplicate keys, and the event
        /// subscriptions would otherwise be attached twice.
        /// </summary>
        private bool _reload = false;

        #endregion
        #region ################ Properties ###################

        #endregion

        #region ################ Constructors #################

        /// <summary>
        /// Builds the designer controls and hooks to store changes and to configuration-wide change
        /// notifications. The grid and pane are filled later by the Load handler.
        /// </summary>
        public ucUser()
        {
            InitializeComponent();
            // Clears the designer placeholder text, so no Guid is treated as selected before the
            // first row is shown.
            lblGuid.Text = string.Empty;
            _orgShares = null;
            _newShares = null;
            // Load also hooks ucSettings_Stores_OnStoresChanged to this same event, so a store
            // change refreshes both the section tab and the share grid.
            ucSettings_Stores.OnStoresChanged += new ucStores.Delegate_OnStoresChanged(Stores_OnStoresChanged);
            // When the configuration reports a change, UserConfig_OnChange reloads the whole
            // control.
            CUserConfig.Events.Add(new CUserConfig.Delegate_OnChanged(UserConfig_OnChange));
        }

        #endregion

        #region ############### public Functions ###########

        #endregion

        #region ############## internal Functions ###########

        #endregion

        #region ############# private Functions ############

        /// <summary>
        /// Re-runs the load sequence with _reload set, so the grid is rebuilt and texts refreshed
        /// without adding share types or subscriptions a second time.
        /// </summary>
        private void UserConfig_OnChange()
        {
            // Must be set before the call and cleared after it; ucUser_Load checks it to skip its
            // one-time block.
            _reload = true;
            ucUser_Load(this, new EventArgs());
            _reload = false;
        }

        /// <summary>
        /// Sets the language texts, does the one-time setup on the first run, binds the user grid,
        /// shows an empty user and then the first row, and leaves the pane disabled until Add or
        /// Change is pressed.
        /// </summary>
        private void ucUser_Load(object sender, EventArgs e)
        {
            SetLanguageTexts();
            // Everything inside this block may run only once per control instance, as explained at
            // _reload.
            if (!_reload)
            {
                repItemStoreSelect.View.OptionsView.ShowIndicator = false;
                // The map and the combo items are filled in the same order, so the editor's text
                // values match the map values used for the reverse lookups.
                repShareTypeItems.Add(0, Core.GetLanguageText(20348));
                repShareTypeItems.Add(2, Core.GetLanguageText(20350));
                repShareTypeItems.Add(3, Core.GetLanguageText(20351));
                repItemShareType.Items.Add(Core.GetLanguageText(20348));
                repItemShareType.Items.Add(Core.GetLanguageText(20350));
                repItemShareType.Items.Add(Core.GetLanguageText(20351));
                // Collection-level and item-level change events below all end in the same refresh
                // handlers, so a change to a single right, group, share or section updates the
                // matching part of the pane.
                RightCollection.Events.Add(new RightCollection.Delegate_OnChanged(RightCollection_OnChanged));
                GroupCollection.Events.Add(new GroupCollection.Delegate_OnChanged(GroupCollection_OnChanged));
                ShareCollection.Events.Add(new ShareCollection.Delegate_OnChanged(ShareCollection_OnChanged));
                SectionCollection.Events.Add(new SectionCollection.Delegate_OnChanged(SectionCollection_OnChanged));
                ucSettings_StoreSections.OnSelectionChanged += new ucStoreSections.Delegate_OnSelectionChanged(ucSettings_StoreSections_OnSelectionChanged);
                ucSettings_Stores.OnStoresChanged += new ucStores.Delegate_OnStoresChanged(ucSettings_Stores_OnStoresChanged);
                LORDELIX.Weltanix.UserConfig.Objects.Right.OnChanged += new Right.Delegate_OnChanged(Right_OnChanged);
                Group.OnChanged += new Group.Delegate_OnChanged(Group_OnChanged);
                Share.OnChanged += new Share.Delegate_OnChanged(Share_OnChanged);
                Section.Events.Add(new Section.Delegate_OnChanged(Section_OnChanged));
            }
            // The Guid label and the Guid columns of both grids are shown only when Core.CanEdit
            // is set.
            lblGuid_Name.Visible = Core.CanEdit;
            lblGuid.Visible = Core.CanEdit;
            gc_Guid.Visible = Core.CanEdit;
            gc_ShareGuid.Visible = Core.CanEdit;
            // Rebinding the grid comes first, because Data_Show and the focus handler below read
            // from view_Data.
            ShowData();
            // Clears every field and tab by showing a blank User before any row is selected.
            Data_Show(new User());
            // Any exception thrown while focusing the first row is swallowed, so a load with an
            // empty grid still finishes and disables the pane.
            try
            {
                view_Data.FocusedRowHandle = 0;
                // The focus handler is called directly so the buttons, the share snapshot and the
                // pane are set up for row 0 without relying on the grid raising the event.
                view_Data_FocusedRowChanged(view_Data, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(-1, 0));
            }
            catch
            {
            }
            // The pane always starts read-only; only Add and Change enable it.
            EnableSettingControls(false);
        }

        /// <summary>
        /// Replaces the designer captions with texts looked up by numeric id in
        /// Core.GetLanguageText. It runs on every load, so a reload picks up the current language.
        /// </summary>
        private void SetLanguageTexts()
        {
            btnAdd.Text = Core.GetLanguageText(20139);
            btnChange.Text = Core.GetLanguageText(20332);
            btnDelete.Text = Core.GetLanguageText(20012);
            btnOk.Text = Core.GetLanguageText(20083);
            btnCancel.Text = Core.GetLanguageText(20013);
            lblName_User.Text = Core.GetLanguageText(20229) + ":";
            lblName_First.Text = Core.GetLanguageText(20322) + ":";
            lblName_Last.Text = Core.GetLanguageText(20323) + ":";
            lblPassword.Text = Core.GetLanguageText(20230) + ":";
            chkActive.Text = Core.GetLanguageText(20357);
            gcSettings.Text = Core.GetLanguageText(20337);
            tpGroup_Rights.Text = Core.GetLanguageText(20358);
            tpSection.Text = Core.GetLanguageText(20359);
            tpShares.Text = Core.GetLanguageText(20330);
            tpStores.Text = Core.GetLanguageText(20338);
            gc_Active.Caption = Core.GetLanguageText(20356);
            gc_NameFirst.Caption = Core.GetLanguageText(20322);
            gc_NameLast.Caption = Core.GetLanguageText(20323);
            gc_ShareEnd.Caption = Core.GetLanguageText(20343);
            gc_ShareFromAdmin.Caption = Core.GetLanguageText(20344);
            gc_ShareStart.Caption = Core.GetLanguageText(20345);
            gc_ShareTo.Caption = Core.GetLanguageText(20346);
            gc_ShareType.Caption = Core.GetLanguageText(20347);
            gc_Username.Caption = Core.GetLanguageText(20229);
            gcGroups.Text = Core.GetLanguageText(20360);
            gcRights.Text = Core.GetLanguageText(20361);
            chkShowPass.Text = Core.GetLanguageText(20310);
            lblGuid_Name.Text = Core.GetLanguageText(60133) + ":";
            lblGuid.Text = Core.GetLanguageText(60134);
            gc_ShareGuid.Caption = Core.GetLanguageText(60133);
            gc_ShareRemove.Caption = Core.GetLanguageText(156);
            chkActive.Properties.Caption = Core.GetLanguageText(20357);
            lblUserCreationDate.Text = Core.GetLanguageText(20482);
            lblLastLoginDate.Text = Core.GetLanguageText(20483);
            lblLastChangeDate.Text = Core.GetLanguageText(20484);
        }

        /// <summary>
        /// Runs when the store selection changes. It re-reads the user shown in the pane, or a
        /// blank user carrying the pane's Guid when that user is not stored yet, and rebuilds the
        /// share grid.
        /// </summary>
        private void ucSettings_Stores_OnStoresChanged(List<Int32> stores)
        {
            // Skipped while this control itself is changing shares, so the pending share state is
            // not reset.
            if (_internalCall) return;
            CUserConfig orgUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) orgUserConfig = OnGetUserConfiguration();
            // Get returns null for a user not yet saved, for example during Add; the blank User
            // then gets the pane's Guid so the shares are still looked up under the right owner.
            User user = orgUserConfig.User.Get(lblGuid.Text) ?? new User();
            if (!string.IsNullOrEmpty(lblGuid.Text)) user.Guid = lblGuid.Text;
            // Resetting the snapshot here moves the restore point: a later Cancel restores the
            // shares as they stand after this refresh.
            _orgShares = null;
            _newShares = new List<Share>();
            ShowShares(user);
        }

        /// <summary>
        /// Same refresh as the store handler, run when the section selection in the section tab
        /// changes.
        /// </summary>
        private void ucSettings_StoreSections_OnSelectionChanged()
        {
            if (_internalCall) return;
            CUserConfig orgUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) orgUserConfig = OnGetUserConfiguration();
            User user = orgUserConfig.User.Get(lblGuid.Text) ?? new User();
            if (!string.IsNullOrEmpty(lblGuid.Text)) user.Guid = lblGuid.Text;
            _orgShares = null;
            _newShares = new List<Share>();
            ShowShares(user);
        }

        /// <summary>
        /// Each item-level handler below forwards to the matching collection handler, so both kinds
        /// of notification refresh the pane the same way.
        /// </summary>
        private void Share_OnChanged(Share share)
        {
            ShareCollection_OnChanged();
        }

        private void Group_OnChanged(Group group)
        {
            GroupCollection_OnChanged();
        }

        private void Right_OnChanged(Right right)
        {
            RightCollection_OnChanged();
        }

        private void Section_OnChanged(Section section)
        {
            SectionCollection_OnChanged();
        }

        /// <summary>
        /// Rebuilds the group list and the shares for the user of the focused grid row. The user
        /// comes from that row's Guid, not from the pane's label, and no refresh happens when no
        /// data row is focused.
        /// </summary>
        private void GroupCollection_OnChanged()
        {
            // Negative handles mean no data row is focused, so there is nothing to refresh.
            if (view_Data.FocusedRowHandle < 0) return;
            DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (dr == null) return;
            // The fallback configuration is replaced whenever a handler supplies the live one; the
            // same pattern repeats in most methods below.
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            User user = cUserConfig.User.Get(dr["Guid"].ToString()) ?? new User();
            // Groups are shown before shares because the section and store choices for shares
            // depend on the user's groups.
            ShowGroups(user);
            ShowShares(user);
        }

        /// <summary>
        /// Rebuilds only the rights list for the focused row's user; the rights that groups grant
        /// are taken from clbGroups as it is shown.
        /// </summary>
        private void RightCollection_OnChanged()
        {
            if (view_Data.FocusedRowHandle < 0) return;
            DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (dr == null) return;
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            User user = cUserConfig.User.Get(dr["Guid"].ToString()) ?? new User();
            ShowRights(user);
        }

        /// <summary>
        /// Rebuilds the share grid from the configuration when shares change elsewhere, and takes a
        /// new snapshot while doing so.
        /// </summary>
        private void ShareCollection_OnChanged()
        {
            // Changes made by this control are already in the grid; rebuilding here would also
            // empty _newShares, which Cancel still needs.
            if (_internalCall) return;
            CUserConfig orgUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) orgUserConfig = OnGetUserConfiguration();
            User user = orgUserConfig.User.Get(lblGuid.Text) ?? new User();
            if (!string.IsNullOrEmpty(lblGuid.Text)) user.Guid = lblGuid.Text;
            _orgShares = null;
            _newShares = new List<Share>();
            ShowShares(user);
        }

        /// <summary>
        /// Refreshes the section tab and the share grid when sections change. This handler has no
        /// _internalCall check, so it runs even during the control's own share updates.
        /// </summary>
        private void SectionCollection_OnChanged()
        {
            CUserConfig orgUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) orgUserConfig = OnGetUserConfiguration();
            // Sections are offered for the stores currently checked in the store tab, not for the
            // stored user's stores.
            ucSettings_StoreSections.ShowSections(orgUserConfig.Sections, ucSettings_Stores.Get());
            User user = orgUserConfig.User.Get(lblGuid.Text) ?? new User();
            if (!string.IsNullOrEmpty(lblGuid.Text)) user.Guid = lblGuid.Text;
            _orgShares = null;
            _newShares = new List<Share>();
            ShowShares(user);
        }

        /// <summary>
        /// Starts creating a user. It clears the pane, locks the user grid so focus cannot move
        /// away, shows a new active user marked as new, and enables the settings controls.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            //Clean error
            ErrorProvider.ClearErrors();

            // A new edit starts with no snapshot and an empty list of added shares.
            _orgShares = null;
            _newShares = new List<Share>();
                //Reset data
                Data_Reset();
                //Diable grid
                grid_Data.Enabled = false;
                //Create new user settings
                User user = new User() { Active = true };
                //Set state as new
                user.SetStateNew();
                //Set globat state
                _changedState |= ChangeBase.ChangeStates.IsNew;
                //Display user
                lblUserCreationDate.Text = Core.GetLanguageText(20482); //Erstellt am: 
                // The date labels are reset to their bare captions because a user that is not
                // saved yet has no creation, login or change date.
                lblLastLoginDate.Text = Core.GetLanguageText(20483); //letzer Login:
                lblLastChangeDate.Text = Core.GetLanguageText(20484); //letzte Änderung:
                // The pane's Guid label takes the new user's Guid, which btnOk_Click,
                // btnShareAdd_Click and the share handlers then use as the user's key.
                Data_Show(user);
                //Enable setting controls
                EnableSettingControls(true);
                //Set property focus to txtUser
                txtUsername.Focus();
        }

        /// <summary>
        /// Switches the pane into edit mode for the user shown. The double-click handler also calls
        /// it, so it returns when the button is disabled. Rights are shown again after the controls
        /// are enabled: EnableControls enables every rights item, and ShowRights turns the rights
        /// granted by checked groups back into checked, disabled items.
        /// </summary>
        private void btnChange_Click(object sender, EventArgs e)
        {
            //Clean error
            ErrorProvider.ClearErrors();

            // _orgShares is kept as taken when the row was focused, so Cancel restores that state;
            // only the list of added shares is started fresh.
            _newShares = new List<Share>();
                // A placeholder user, so the ShowRights call below can be skipped when no stored
                // user is found.
                User user = User.GetNullUser();
                //Check button
                if (!btnChange.Enabled) return;
                // Without a configuration handler the stored user cannot be found, so only the
                // Changed flag is set.
                if (OnGetUserConfiguration != null)
                {
                    CUserConfig cUserConfig = OnGetUserConfiguration();
                    user = cUserConfig.User.Get(lblGuid.Text);
                    if (user != null)
                    {
                        // The stored user is marked changed, and its resulting state becomes the
                        // starting value of _changedState.
                        user.SetStateChanged();
                        _changedState = user._state;
                    }
                }
                //Set global state
                _changedState |= ChangeBase.ChangeStates.Changed;
                //Enable setting controls
                EnableSettingControls(true);
                //Display user
                if (user !=  null && !user.IsNullUser) ShowRights(user);
                //Set property focus to txtUser
                txtUsername.Focus();
        }

        /// <summary>
        /// Asks for confirmation with the username put in place of "#1", then removes the user from
        /// the configuration and its row from the grid table.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            //Clean error
            ErrorProvider.ClearErrors();

            DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (dr == null) return;
            // A DBNull username is shown as an empty name in the question.
            DialogResult dlgRes = MessageBox.Show(Core.GetLanguageText(20362).Replace("#1", (dr["Username"] != DBNull.Value) ? dr["Username"].ToString() : string.Empty), Core.GetLanguageText(20363), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dlgRes == DialogResult.No) return;
            if (OnGetUserConfiguration != null)
            {
                CUserConfig cUserConfig = OnGetUserConfiguration();
                // The Guid is read from the row before the row is removed below.
                if (cUserConfig != null) cUserConfig.RemoveUser(dr["Guid"].ToString());
            }
            ((DataSet)grid_Data.DataSource).Tables[0].Rows.Remove(dr);
        }

        /// <summary>
        /// Saves the pane. It validates, builds a User from the fields and lists, replaces all of
        /// this user's shares with the rows in the share grid, adds or updates the user in the
        /// configuration and the grid, resets the pane, and writes to disk when Core.SaveDirect is
        /// set.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            //Check the data
            if (!CheckInput()) return;

            //Create the user
            User user = new User()
            {
                Guid = lblGuid.Text,
                Active = chkActive.Checked,
                Username = txtUsername.Text,
                Name_First = txtName_First.Text,
                Name_Last = txtName_Last.Text,
                ChangePwOnNextLogin = chkChangePass.Checked,
                PasswordLifeTime = txtPasswordTTL.Text
                
            };

            //if the user state is new the creation date needs to be set
            user._state = _changedState;
            // The creation date is set only when the state is exactly IsNew. It is stored as a
            // string of DateTime ticks, which Data_Show reads back through GetLongValue.
            if (user._state == ChangeBase.ChangeStates.IsNew) 
            {
                user.UserCreationDate = DateTime.Now.Ticks.ToString();
            }
            
            // Clears the edit state before anything else can start a new edit.
            _changedState = ChangeBase.ChangeStates.DoNothing;
            // SetPassword is called only when a password was typed into the box.
            if (!string.IsNullOrEmpty(txtPassword.Text))
            {
                user.SetPassword(txtPassword.Text);
            }
            // Groups are taken from the checked items of clbGroups, whose values are the Group
            // objects that ShowGroups added.
            user.Groups.Clear();
            foreach (CheckedListBoxItem clbi_Group in clbGroups.Items)
            {
                if (clbi_Group.CheckState == CheckState.Checked) user.AddGroup(((Group)clbi_Group.Value).Guid);
            }
            // Only checked items that are enabled are stored as the user's own rights. Rights
            // shown checked but disabled come from a checked group, so they are not saved on the
            // user directly.
            user.Rights.Clear();
            foreach (CheckedListBoxItem clbi_Right in clbRights.Items)
            {
                if (clbi_Right.CheckState == CheckState.Checked && clbi_Right.Enabled) user.AddRight(((Right)clbi_Right.Value).Guid);
            }

            // Stores and sections are taken from the two sub-controls as they are checked now.
            user.Stores = ucSettings_Stores.Get();
            user.Sections = ucSettings_StoreSections.Get();

            //Set the shares
            CUserConfig orgCUserConfig = OnGetUserConfiguration();
            // The user's current shares are all removed and then re-added from the grid rows, with
            // the collection and this control both told to ignore the resulting notifications.
            orgCUserConfig.Shares.InternalCall = true;
            _internalCall = true;
            orgCUserConfig.Shares.RemoveByUserFrom(user.Guid);
            orgCUserConfig.Shares.InternalCall = true;
            _internalCall = false;
            // Each grid row becomes a new Share keeping its row Guid, so shares keep their
            // identity across the remove-and-add.
            foreach (DataRow dr in ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].Rows)
            {
                // InternalCall on the share keeps the property setters below from raising change
                // events while it is being filled.
                Share share = new Share() { InternalCall = true, _guid = dr["Guid"].ToString() };
                share.SetStateNew();
                // Empty date cells leave the share's dates unset.
                if (dr["DateFrom"] != DBNull.Value) share.DateFrom = Convert.ToDateTime(dr["DateFrom"]);
                if (dr["DateTo"] != DBNull.Value) share.DateTo = Convert.ToDateTime(dr["DateTo"]);
                share.UserFrom = lblGuid.Text;
                share.UserTo = dr["UserTo"].ToString();
                // Turns the displayed type text back into its key; when no text matches, ShareType
                // keeps the value a new Share starts with.
                foreach(Int32 key in repShareTypeItems.Keys)
                {
                    if (string.Compare(repShareTypeItems[key], dr["ShareType"].ToString()) == 0)
                    {
                        share.ShareType = (Share.ShareTypes)key;
                        break;
                    }
                }
                share.FromAdmin = Convert.ToBoolean(dr["FromAdmin"]);
                // Notifications are switched back on before the share is added to the collection.
                share.InternalCall = false;
                orgCUserConfig.Shares.Add(share);
            }
            orgCUserConfig.Shares.InternalCall = false;
            // The user and the top grid are updated only when a configuration handler is attached.
            if (OnGetUserConfiguration != null)
            {
                // A user not found under the pane's Guid is new: it is added to the configuration
                // and a grid row is built for it.
                User orgUser = orgCUserConfig.User.Get(lblGuid.Text);
                if (orgUser == null)                
                {
                    orgCUserConfig.User.Add(user);
                    DataRow newUser = ((DataSet)grid_Data.DataSource).Tables[0].NewRow();
                    newUser["Guid"] = user.Guid;
                    newUser["Username"] = user.Username;
                    newUser["Name_First"] = user.Name_First;
                    newUser["Name_Last"] = user.Name_Last;
                    newUser["Active"] = user.Active;
                    newUser["ChangePwOnNextLogin"] = user.ChangePwOnNextLogin;
                    newUser["PasswordLifeTime"] = user.PasswordLifeTime;
                    newUser["LastPasswordChange"] = user.LastPasswordChange;
                    ((DataSet)grid_Data.DataSource).Tables[0].Rows.Add(newUser);
                }
                else 
                {
                    // An existing user takes the saved values through Set, and the focused grid
                    // row is rewritten. The grid was locked during Add, and during Change the
                    // focused row is the edited user.
                    orgUser.Set(user);
                    grid_Data.BeginUpdate();
                    DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
                    dr["Guid"] = user.Guid;
                    dr["Username"] = user.Username;
                    dr["Name_First"] = user.Name_First;
                    dr["Name_Last"] = user.Name_Last;
                    dr["Active"] = user.Active;
                    dr["ChangePwOnNextLogin"] = user.ChangePwOnNextLogin;
                    dr["PasswordLifeTime"] = user.PasswordLifeTime;
                    dr["LastPasswordChange"] = user.LastPasswordChange;
                    grid_Data.EndUpdate();
                    view_Data.RefreshData();
                }
            }
            //Enable setting controls
            _orgShares = null;
            // Clears the share tracking so the next edit starts from a new snapshot.
            _newShares = null;
            Data_Reset();
            Data_Show(new User[] { });
            EnableSettingControls(false);
            grid_Data.Enabled = true;
            // Share listeners are told about the changes only now, after the pane has been reset
            // and _internalCall is cleared.
            orgCUserConfig.Shares.CallChange();
            // With Core.SaveDirect the configuration is written at once; otherwise it stays
            // changed in memory.
            if (Core.SaveDirect) orgCUserConfig.Write();
        }

        /// <summary>
        /// Drops the edit. It puts the share collection back through SetShares with the snapshot
        /// and the added shares, then reshows the focused row read-only.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //Clean error
            ErrorProvider.ClearErrors();
            // Clearing the state here keeps a later Ok from reusing the IsNew or Changed flags of
            // the dropped edit.
            _changedState = ChangeBase.ChangeStates.DoNothing;

            // The configuration is fetched before _internalCall is set, so the restore and its
            // change event do not trigger this control's own rebuild.
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            _internalCall = true;
            // Share grid edits went straight into the configuration, so this restore is the only
            // thing that undoes them.
            cUserConfig.Shares.SetShares(_orgShares, _newShares);
            cUserConfig.Shares.CallChange();
            _internalCall = false;

            // Shows the focused row; the snapshot is still set, so ShowShares keeps it.
            Data_Show(new User[] { });
            EnableSettingControls(false);
            grid_Data.Enabled = true;
            // The focus handler is called with the same old and new handle to rerun its reset:
            // share restore, fresh snapshot, button states and disabled pane.
            view_Data_FocusedRowChanged(view_Data, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(view_Data.FocusedRowHandle, view_Data.FocusedRowHandle));
        }

        /// <summary>
        /// Adds an empty share from the shown user. It is put in the grid with the first share type
        /// and the admin flag set, recorded in _newShares, and added to the configuration at once.
        /// </summary>
        private void btnShareAdd_Click(object sender, EventArgs e)
        {
            // This share goes into the configuration; the copy below with the same Guid is what
            // Cancel hands to SetShares.
            Share share = new Share(lblGuid.Text, string.Empty, true);
            share.SetStateNew();
            // The recorded copy takes the Guid of the share created just above.
            _newShares.Add(new Share(lblGuid.Text, string.Empty, true) {_guid = share.Guid});
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            // The row is added to the table the share grid is bound to, so it shows without a
            // rebind.
            DataRow dr = ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].NewRow();
            dr["Guid"] = share.Guid;
            dr["UserFrom"] = share.UserFrom;
            // Key 0 is the default type shown; the To column stays empty until a target is picked.
            dr["ShareType"] = repShareTypeItems[0];
            dr["FromAdmin"] = true;
            dr["delete"] = Resources.delete;
            ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].Rows.Add(dr);
            // Without the flag, ShareCollection_OnChanged would rebuild the grid and replace
            // _newShares, losing the entry recorded just above.
            _internalCall = true;
            cUserConfig.Shares.Add(share);
            _internalCall = false;
        }

        /// <summary>
        /// Runs when a different user row gets focus. Pending share edits of the previous user are
        /// undone first, then the tracking is reset, Change and Delete are enabled only for a real
        /// data row, and the new user is shown read-only.
        /// </summary>
        private void view_Data_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            //Clean error
            _changedState = ChangeBase.ChangeStates.DoNothing;
            // The edit state is cleared above, so switching rows drops any Add or Change in
            // progress.
            ErrorProvider.ClearErrors();

            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            _internalCall = true;
            // The restore must come before _orgShares is cleared below, or the previous user's
            // snapshot would be lost.
            cUserConfig.Shares.SetShares(_orgShares, _newShares);
            cUserConfig.Shares.CallChange();
            _internalCall = false;

            _orgShares = null;
            _newShares = new List<Share>();
            bool enable = false;
            // Negative handles mean no row or a non-data row, so both buttons stay disabled.
            if (e.FocusedRowHandle >= 0) enable = true;
            if (enable)
            {
                DataRow dr = view_Data.GetDataRow(e.FocusedRowHandle);
                if (dr == null) enable = false;
            }
            btnChange.Enabled = enable;
            btnDelete.Enabled = enable;
            EnableSettingControls(false);
            // Called with no users, Data_Show reads the focused row; ShowShares takes a new
            // snapshot because _orgShares was just cleared.
            Data_Show(new User[] { });
        }

        /// <summary>
        /// Double-clicking a data row starts an edit as if Change had been pressed.
        /// </summary>
        private void view_Data_DoubleClick(object sender, EventArgs e)
        {
            if (view_Data.FocusedRowHandle < 0) return;
            DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
            if (dr != null) btnChange_Click(btnChange, new EventArgs());
        }


        /// <summary>
        /// Runs whenever an editor opens in the share grid. For the To column it builds the list of
        /// targets for the row's share type and picks the editor: the combo for users, groups and
        /// sections, and the store lookup for stores.
        /// </summary>
        private void view_Shares_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // Only the To column needs a list made per row; the other columns use their fixed
            // editors.
            if (e.Column == gc_ShareTo)
            {
                // A new map replaces the old one, so indices always match the combo items built in
                // this call.
                repUserToItems = new Dictionary<Int32, ChangeBase>();
                repItemUserSelect.Items.Clear();

                CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
                if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
                DataRow dr = view_Shares.GetDataRow(e.RowHandle);
                string userTo = dr["UserTo"].ToString();
                // The share's owner can never be its own target. Targets used by other rows are
                // excluded too, but not the row's own target. Example: rows aimed at A and B,
                // editing the row aimed at A: excluded are the owner and B, and A stays
                // selectable.
                List<string> allreadyToUsers = new List<string> { dr["UserFrom"].ToString() };
                foreach (DataRow itDr in ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].Rows)
                {
                    string toUser = itDr["UserTo"].ToString();
                    // The row being edited is the row whose UserTo equals userTo, so its own
                    // target is skipped here.
                    if (string.Compare(toUser, userTo) == 0) continue;
                    if (!allreadyToUsers.Contains(toUser)) allreadyToUsers.Add(toUser);
                }

                // A row with no type text is treated as a user share; otherwise the text is mapped
                // back to its key.
                Share.ShareTypes type = Share.ShareTypes.User;
                if (dr["ShareType"] != DBNull.Value)
                {
                    foreach (Int32 key in repShareTypeItems.Keys) 
                        if (string.Compare(repShareTypeItems[key], dr["ShareType"].ToString()) == 0) 
                        { 
                            type = (Share.ShareTypes)key;
                            break;
                        }
                }

                switch (type)
                {
                    // Every configured user not excluded is offered under its real name.
                    case Share.ShareTypes.User: //Single user
                        e.RepositoryItem = repItemUserSelect;
                        foreach (User user in cUserConfig.User)
                        {
                            if (allreadyToUsers.Contains(user.Guid)) continue;
                            DevExpress.XtraEditors.Controls.ComboBoxItem ci = new DevExpress.XtraEditors.Controls.ComboBoxItem(user.GetRealName());
                            Int32 idx = repItemUserSelect.Items.Add(ci);
                            repUserToItems.Add(idx, user);
                        }
                        break;
                    // Every configured group not excluded is offered under its name.
                    case Share.ShareTypes.Group: //Group
                        e.RepositoryItem = repItemUserSelect;
                        foreach (Group group in cUserConfig.Groups)
                        {
                            if (allreadyToUsers.Contains(group.Guid)) continue;
                            DevExpress.XtraEditors.Controls.ComboBoxItem ci = new DevExpress.XtraEditors.Controls.ComboBoxItem(group.Get_Name());
                            Int32 idx = repItemUserSelect.Items.Add(ci);
                            repUserToItems.Add(idx, group);
                        }
                        break;
                    // Offers section and store pairs. It starts from the sections picked in the
                    // section tab and adds every pair where a group of the stored user has the
                    // store and the section lists that store; pairs already present are not added
                    // twice.
                    case Share.ShareTypes.Section:
                        e.RepositoryItem = repItemUserSelect;
                        List<UserSection> sections = ucSettings_StoreSections.Get();
                        // Only a user that is already stored adds pairs from its groups; during
                        // Add only the picked sections are offered.
                        User orgUser = cUserConfig.User.Get(lblGuid.Text);
                        if (orgUser != null)
                        {
                            foreach (string g in orgUser.Groups)
                            {
                                Group group = cUserConfig.Groups.Get(g);
                                if (group == null) continue;

                                foreach (Int32 store in group.Stores)
                                {
                                    foreach (Section section in cUserConfig.Sections)
                                    {
                                        if (!section.Stores.Contains(store)) continue;
                                        bool add = true;
                                        // A pair counts as present when both the section Guid and
                                        // the store number match.
                                        foreach (UserSection s in sections)
                                        {
                                            if (string.Compare(s.Section, section.Guid) != 0 || s.Store != store) continue;
                                            add = false;
                                            break;
                                        }
                                        if (!add) continue;
                                        sections.Add(new UserSection(section.Guid, store));
                                    }
                                }
                            }
                        }
                        // Each pair is offered only if the section still exists and still lists
                        // the store.
                        foreach (UserSection section in sections)
                        {
                            Section sec = cUserConfig.Sections.Get(section.Section);
                            if (sec == null) continue;
                            if (!sec.Stores.Contains(section.Store)) continue;
                            // Used-target check key is "sectionGuid - store", as the stored value
                            // below; ShowShares splits the stored target at the first space.
                            string guidAdd = sec.Guid + " - " + section.Store;
                            if (allreadyToUsers.Contains(guidAdd)) continue;
                            // The display text is "section name - store", and CellValueChanging
                            // writes it into UserName_To as chosen.
                            string name = sec.Name + " - " + section.Store;
                            DevExpress.XtraEditors.Controls.ComboBoxItem ci = new DevExpress.XtraEditors.Controls.ComboBoxItem(name);
                            Int32 idx = repItemUserSelect.Items.Add(ci);
                            // A plain ChangeBase carries the combined key as its Guid; that key is
                            // the value stored as the share's target.
                            repUserToItems.Add(idx, new ChangeBase() { _guid = sec.Guid + " - " + section.Store });
                        }
                        break;
                    // Offers stores in a grid lookup: those checked in the store tab, those of the
                    // stored user's groups, and those of the groups checked in clbGroups right
                    // now, each number once.
                    case Share.ShareTypes.Store:
                        e.RepositoryItem = repItemStoreSelect;
                        List<Int32> storeNumbers = ucSettings_Stores.Get();
                        orgUser = cUserConfig.User.Get(lblGuid.Text);
                        if (orgUser != null)
                        {
                            //Stores from user
                            foreach (string g in orgUser.Groups)
                            {
                                Group group = cUserConfig.Groups.Get(g);
                                if (group == null) continue;

                                foreach (Int32 store in group.Stores)
                                    if (!storeNumbers.Contains(store)) storeNumbers.Add(store);
                            }
                        }

                        //Stores from groups
                        foreach (CheckedListBoxItem item in clbGroups.Items)
                        {
                            if (item.CheckState != CheckState.Checked) continue;
                            // Groups checked in the list count even before they are saved, so
                            // newly added groups already widen the choice.
                            Group group = cUserConfig.Groups.Get(((Group)item.Value).Guid);
                            if (group == null) continue;

                            foreach (Int32 store in group.Stores)
                                if (!storeNumbers.Contains(store)) storeNumbers.Add(store);
                        }

                        // Works on a copy, so removing the Default column and rows leaves the
                        // shared store table unchanged.
                        DataTable dt = ucStores.Stores.Copy();
                        // Rows to drop are collected first, because removing rows from a
                        // DataRowCollection while a foreach walks it throws.
                        List<DataRow> removeRows = new List<DataRow>();
                        dt.Columns.Remove("Default");
                        foreach (DataRow drow in dt.Rows)
                        {
                            if (!storeNumbers.Contains(Convert.ToInt32(drow["Kdnr"]))) removeRows.Add(drow);
                        }
                        foreach (DataRow drow in removeRows)
                        {
                            dt.Rows.Remove(drow);
                        }
                        // Display and value are both Kdnr, so CellValueChanging receives the store
                        // number as the new value.
                        repItemStoreSelect.DataSource = dt;
                        repItemStoreSelect.DisplayMember = "Kdnr";
                        repItemStoreSelect.ValueMember = "Kdnr";
                        // Column captions are set by matching the field name in lower case; fields
                        // not listed keep their names.
                        foreach (GridColumn gc in repItemStoreSelect.View.Columns)
                        {
                            switch (gc.FieldName.ToLower())
                            {
                                case "kdnr":
                                    gc.Caption = Core.GetLanguageText(20352);
                                    break;
                                case "anschrift":
                                    gc.Caption = Core.GetLanguageText(20353);
                                    break;
                                case "firma":
                                    gc.Caption = Core.GetLanguageText(25024);
                                    break;
                                case "land":
                                    gc.Caption = Core.GetLanguageText(25028);
                                    break;
                                case "plz":
                                    gc.Caption = Core.GetLanguageText(25026);
                                    break;
                                case "ort":
                                    gc.Caption = Core.GetLanguageText(25027);
                                    break;
                                            
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies each share cell edit straight to the Share in the configuration, found among the
        /// shown user's shares by the row's Guid, and mirrors it into the row. It then raises the
        /// collection change with _internalCall set, so other listeners update but this grid is not
        /// rebuilt.
        /// </summary>
        private void view_Shares_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            DataRow dr = view_Shares.GetDataRow(e.RowHandle);
            ShareCollection shares = cUserConfig.Shares.GetByUser(lblGuid.Text);
            // A row handle without a DataRow ends the handler before anything else happens.
            if (dr == null) return;
            // Remembered so that ShowShares, if it rebuilds the grid, can focus this row again.
            _lastFocusedShareRow = e.RowHandle;
            grid_Shares.BeginUpdate();
            Share share = shares.Get(dr["Guid"].ToString());
            // Stops the Share from raising its own change event for each property set below.
            if (share != null) share.InternalCall = true;
            // A new type makes the old target meaningless, so the target is cleared in the share
            // and in the row. Text not found in the map falls back to key 0.
            if (e.Column == gc_ShareType)
            {
                dr["UserTo"] = DBNull.Value;
                if (share != null)
                {
                    Int32 newType = 0;
                    foreach (Int32 key in repShareTypeItems.Keys)
                    {
                        if (string.Compare(repShareTypeItems[key], e.Value.ToString()) == 0)
                        {
                            newType = key;
                            break;
                        }
                    }
                    share.ShareType = (Share.ShareTypes)newType;
                    share.UserTo = string.Empty;
                    share.InternalCall = false;
                    dr["ShareType"] = repShareTypeItems[newType];
                    dr["UserTo"] = string.Empty;
                    dr["UserName_To"] = string.Empty;
                }
                else
                { 
                    // A row whose share is not in the configuration only has its type text
                    // normalized.
                    Int32 newType = 0;
                    foreach (Int32 key in repShareTypeItems.Keys)
                    {
                        if (string.Compare(repShareTypeItems[key], e.Value.ToString()) == 0)
                        {
                            newType = key;
                            break;
                        }
                    }
                    dr["ShareType"] = repShareTypeItems[newType];
                }
            }
            else if (e.Column == gc_ShareTo)
            {
                // For every type but Store the chosen value's position in the combo items is the
                // key into repUserToItems. Store values are store numbers from the lookup, and
                // index 0 is only a placeholder so the switch below is reached.
                Int32 userToInt = 0;
                if (share != null && share.ShareType != Share.ShareTypes.Store) userToInt = repItemUserSelect.Items.IndexOf(e.Value);
                // A value not found among the items (-1) clears the target.
                if (userToInt == -1)
                { 
                    if (share != null) share.UserTo = string.Empty;
                    dr["UserName_To"] = DBNull.Value;
                }
                else
                {
                    if (share != null)
                    {
                        switch (share.ShareType)
                        {
                            // User and group targets store the Guid and show the name of the
                            // object kept in the map at that index.
                            case Share.ShareTypes.User:
                                share.UserTo = repUserToItems[userToInt].Guid;
                                dr["UserName_To"] = ((User)repUserToItems[userToInt]).GetRealName();
                                dr["UserTo"] = repUserToItems[userToInt].Guid;
                                break;
                            case Share.ShareTypes.Group:
                                share.UserTo = repUserToItems[userToInt].Guid;
                                dr["UserName_To"] = ((Group)repUserToItems[userToInt]).Get_Name();
                                dr["UserTo"] = repUserToItems[userToInt].Guid;
                                break;
                            // The stored target is the combined "section - store" key; the shown
                            // text is the chosen item text.
                            case Share.ShareTypes.Section:
                                share.UserTo = repUserToItems[userToInt].Guid;
                                dr["UserName_To"] = e.Value;
                                dr["UserTo"] = share.UserTo;
                                break;
                            // The store number itself is both the target and the shown text.
                            case Share.ShareTypes.Store:
                                share.UserTo = e.Value.ToString();
                                dr["UserName_To"] = e.Value.ToString();
                                dr["UserTo"] = share.UserTo;
                                break;
                        }
                    }
                }
            }
            else if (e.Column == gc_ShareStart)
            {
                // A null date value is stored as null on the share and as DBNull in the row.
                if (share != null)
                {
                    share.DateFrom = e.Value == null ? (DateTime?)null : (DateTime)e.Value;
                    if (share.DateFrom != null) dr["DateFrom"] = share.DateFrom;
                    else dr["DateFrom"] = DBNull.Value;
                }
            }
            else if (e.Column == gc_ShareEnd)
            {
                if (share != null)
                {
                    share.DateTo = e.Value == null ? (DateTime?)null : (DateTime)e.Value;
                    if (share.DateTo != null) dr["DateTo"] = share.DateTo;
                    else dr["DateTo"] = DBNull.Value;
                }
            }
            grid_Shares.EndUpdate();
            // Notifications are switched back on only after all row and share updates are done.
            if (share != null) share.InternalCall = false;
            _internalCall = true;
            // Raised once per edit, with _internalCall set so ShareCollection_OnChanged does not
            // rebuild the grid and reset the snapshot.
            cUserConfig.Shares.CallChange();
            _internalCall = false;
        }
        
        /// <summary>
        /// Deletes a share when its delete cell is clicked. This works only in edit mode and only
        /// after a confirmation naming the target.
        /// </summary>
        private void view_Shares_Click(object sender, EventArgs e)
        {
            if (view_Shares.FocusedRowHandle < 0) return;
            // EnableControls sets the delete column's Tag to true in edit mode; a null or false
            // Tag means read-only.
            if (gc_ShareRemove.Tag == null || Convert.ToBoolean(gc_ShareRemove.Tag) == false) return;
            if (view_Shares.FocusedColumn == gc_ShareRemove)
            {
                DataRow dr = view_Shares.GetDataRow(view_Shares.FocusedRowHandle);
                // A DBNull target name is shown as empty in the question.
                string msg = Core.GetLanguageText(20364).Replace("#1", (dr["UserName_To"] != DBNull.Value) ? dr["UserName_To"].ToString() : string.Empty);
                DialogResult dlgRes = MessageBox.Show(msg, Core.GetLanguageText(20355), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgRes == DialogResult.No) return;
                CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
                if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
                string shareGuid = dr["Guid"].ToString();
                // The removal is silenced at collection level, and the change event is raised
                // afterwards with _internalCall set so the grid row removed here is not rebuilt.
                cUserConfig.Shares.InternalCall = true;
                cUserConfig.Shares.Remove(shareGuid);
                Share share = cUserConfig.Shares.Get(shareGuid);
                ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].Rows.Remove(dr);
                cUserConfig.Shares.InternalCall = false;
                _internalCall = true;
                cUserConfig.Shares.CallChange();
                
                _internalCall = false;
            }
        }

        /// <summary>
        /// Redraws the section tab for the stores now checked, whether the change came from the
        /// user or from this control.
        /// </summary>
        private void Stores_OnStoresChanged(List<int> stores)
        {
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            ucSettings_StoreSections.ShowSections(cUserConfig.Sections, stores);
        }

        /// <summary>
        /// Switches the settings pane between read-only and edit mode. Labels are skipped. The tab
        /// control stays enabled so its pages can still be switched, and only the content of each
        /// page is changed. Ok and Cancel follow the mode, and ShowGroups and ShowRights read
        /// btnCancel.Enabled to tell whether editing is active.
        /// </summary>
        private void EnableSettingControls(Boolean enable)
        {
            // Only the direct children of tlpSettings are walked here; nested content is handled
            // by EnableControls.
            foreach (Control control in tlpSettings.Controls)
            {
                //Labels are left untouched
                if (control.GetType() == typeof(Label) || control.GetType() == typeof(LabelControl)) continue;

                if (control == tcSettings) foreach (XtraTabPage tabPage in tcSettings.TabPages) EnableControls(tabPage, enable);
                else
                {
                    EnableControls(control, enable);
                    // The child's own Enabled is set after its content has been handled.
                    control.Enabled = enable;
                }
            }
            btnOk.Enabled = enable;
            btnCancel.Enabled = enable;

        }

        /// <summary>
        /// Recursively enables or disables a control's content. Checked list boxes stay enabled
        /// while each item is changed, and the share grid stays enabled while its columns change,
        /// so both can still be scrolled and read in read-only mode.
        /// </summary>
        private void EnableControls(Control control, Boolean enable)
        {
            foreach (Control c in control.Controls)
            {
                //Groups
                if (c == tlpGroups_Rights) EnableControls(c, enable);
                else if (c.GetType() == typeof(GroupControl)) EnableControls(c, enable);
                else if (c.GetType() == typeof(CheckedListBoxControl))
                {
                    if (c.GetType() == typeof(CheckedListBoxControl))
                    {
                        // The items are copied to a list first and changed from that list.
                        List<CheckedListBoxItem> itemsToEnable = new List<CheckedListBoxItem>();
                        foreach (CheckedListBoxItem clbItem in ((CheckedListBoxControl)c).Items) itemsToEnable.Add(clbItem);
                        foreach (CheckedListBoxItem clbItem in itemsToEnable) clbItem.Enabled = enable;
                    }
                    else
                    {
                        EnableControls(c, enable);
                        c.Enabled = enable;
                    }
                }
                else
                {
                    // The share grid is never disabled: editing is switched per column, and the
                    // delete column uses its Tag, which view_Shares_Click checks.
                    if (c == grid_Shares)
                    {
                        gc_ShareType.OptionsColumn.AllowEdit = enable;
                        gc_ShareTo.OptionsColumn.AllowEdit = enable;
                        gc_ShareStart.OptionsColumn.AllowEdit = enable;
                        gc_ShareEnd.OptionsColumn.AllowEdit = enable;
                        gc_ShareRemove.Tag = enable;
                    }
                    else
                    {
                        c.Enabled = enable;
                        EnableControls(c, enable);
                    }
                }
            }
        }

        /// <summary>
        /// Binds the user grid to a new DataSet holding the configuration's user table, after
        /// clearing the pane and disabling it.
        /// </summary>
        private void ShowData()
        {
            Data_Reset();
            EnableSettingControls(false);
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();
            DataSet data = new DataSet();
            
            data.Tables.Add(cUserConfig.User.GetDataTable());
            
            grid_Data.DataMember = data.Tables[0].TableName;
            grid_Data.DataSource = data;
        }

        /// <summary>
        /// Fills the pane. With no argument it rebuilds the user from the focused grid row and adds
        /// the stored user's dates, groups, rights, stores and sections. With arguments it shows
        /// the first user given. ShowGroups runs before ShowRights because ShowRights reads the
        /// checked groups.
        /// </summary>
        private void Data_Show(params User[] users)
        {
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();

            User user;
            // With no focused row only the text fields are cleared; the lists, tabs and date
            // labels keep their contents.
            if (users.Length == 0) 
            {
                DataRow dr = view_Data.GetDataRow(view_Data.FocusedRowHandle);
                if (dr == null) 
                {
                    Data_Reset();
                    return;
                }
                user = new User(dr["Guid"].ToString(), dr["Name_First"].ToString(), dr["Name_Last"].ToString(), 
                    dr["Username"].ToString(), string.Empty, dr["passwordLifeTime"].ToString(),
                    dr["lastPasswordChange"].ToString(), Convert.ToBoolean(dr["changePwOnNextLogin"]))
                {
                    Active = Convert.ToBoolean(dr["Active"])
                };
                // The date labels are updated only when the user is found in the configuration;
                // otherwise they keep their current text.
                User orgUser = cUserConfig.User.Get(user.Guid);
                if (orgUser != null)
                {
                    // Dates stored as tick strings are parsed by GetLongValue; an empty or
                    // non-numeric value gives 0 ticks, which is DateTime.MinValue and shows as an
                    // empty date.
                    DateTime userCreationDate = new DateTime(GetLongValue(orgUser.UserCreationDate));
                    DateTime lastLoginDate = new DateTime(GetLongValue(orgUser.LastLogin));
                    // TimeStamp is used directly as ticks.
                    DateTime lastChangeDate = new DateTime(orgUser.TimeStamp);
               
                    lblUserCreationDate.Text = Core.GetLanguageText(20482) + GetDateTimeOrEmptyValue(userCreationDate); //Erstellt am:
                    lblLastLoginDate.Text = Core.GetLanguageText(20483) + GetDateTimeOrEmptyValue(lastLoginDate); //letzer Login:
                    lblLastChangeDate.Text = Core.GetLanguageText(20484) + GetDateTimeOrEmptyValue(lastChangeDate); //letzte Änderung:
                    foreach (string g in orgUser.Groups) user.AddGroup(g);
                    foreach (string r in orgUser.Rights) user.AddRight(r);
                    foreach (Int32 s in orgUser.Stores) user.AddStore(s);
                    foreach (UserSection s in orgUser.Sections) user.AddSection(s.Section, s.Store);
                }
            }
            else user = users[0];
             
            lblGuid.Text = user.Guid;
            txtUsername.Text = user.Username;
            txtName_First.Text = user.Name_First;
            txtName_Last.Text = user.Name_Last;
            chkActive.Checked = user.Active;
            txtPasswordTTL.Text = user.PasswordLifeTime;
            chkChangePass.Checked = user.ChangePwOnNextLogin;
            ShowGroups(user);
            ShowRights(user);
            ucSettings_Stores.ShowStores(user.Stores);
            ucSettings_StoreSections.ShowSections(cUserConfig.Sections, user);
            // After the sections tab: ShowShares reads this user's picked sections from it.
            ShowShares(user);
        }

        /// <summary>
        /// Parses a tick string. A numeric string gives its value; null, empty or non-numeric text
        /// gives 0.
        /// </summary>
        private long GetLongValue(string stringValue)
        {
            long longValue;
            if (long.TryParse(stringValue, out longValue))
            {
                return longValue;
            }
            return 0;
        }
        
        /// <summary>
        /// DateTime.MinValue, which zero ticks produce, means "no date" and gives an empty string;
        /// other dates are formatted with DateTime.ToString in the current culture.
        /// </summary>
        private string GetDateTimeOrEmptyValue(DateTime date)
        {
            if (date == DateTime.MinValue) 
            {
                return "";
            }
            return date.ToString();
        }

        /// <summary>
        /// Clears the text fields and the active flag only; the check lists, the change-password
        /// box and the tabs keep what they show.
        /// </summary>
        private void Data_Reset()
        {
            lblGuid.Text         = string.Empty;
            txtUsername.Text     = string.Empty;
            txtName_First.Text   = string.Empty;
            txtName_Last.Text    = string.Empty;
            txtPassword.Text     = string.Empty;
            chkActive.Checked    = false;
            txtPasswordTTL.Text  = string.Empty;
        }
       
        /// <summary>
        /// Rebuilds the rights list. Rights granted by any checked group are shown checked and
        /// disabled. All others are checked when the user holds them and enabled only in edit mode.
        /// Example: group G is checked and grants right R, so R is shown checked and greyed; after
        /// G is unchecked, R follows user.HasRight.
        /// </summary>
        private void ShowRights(User user)
        {
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();

            clbRights.Items.Clear();
            List<String> addedRights = new List<String>();
            // The Group objects stored as item values by ShowGroups supply the rights they grant.
            foreach (CheckedListBoxItem clbi in clbGroups.CheckedItems)
            {
                Group group = (Group)clbi.Value;
                foreach (String str in group.Rights) 
                    if (!addedRights.Contains(str)) addedRights.Add(str);
            }
            foreach (Right right in cUserConfig.Rights) 
            {
                // A group-granted right is added disabled, so btnOk_Click will not save it as one
                // of the user's own rights.
                if (addedRights.Contains(right.Guid)) clbRights.Items.Add(right, Core.GetLanguageText(right.IndexText), CheckState.Checked, false);
                else clbRights.Items.Add(right, Core.GetLanguageText(right.IndexText), (user.HasRight(right.Guid) ? CheckState.Checked : CheckState.Unchecked), btnCancel.Enabled);
            }
        }

        /// <summary>
        /// Rebuilds the group list with one item per configured group, checked when the user has it
        /// and enabled only in edit mode. The Group object is stored as the item value.
        /// </summary>
        private void ShowGroups(User user)
        {
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();

            clbGroups.Items.Clear();
            foreach (Group group in cUserConfig.Groups) 
            {
                bool chk = user.HasGroup(group.Guid);
                Int32 idx = clbGroups.Items.Add(group, group.Get_Name(), (chk) ? CheckState.Checked : CheckState.Unchecked, btnCancel.Enabled);
            }
        }

        /// <summary>
        /// Rebinds the share grid to the user's shares. On the first call after a reset it keeps
        /// copies as the snapshot. Numeric types are turned into their display texts, and section
        /// targets get a readable name or are cleared when the section is gone.
        /// </summary>
        private void ShowShares(User user)
        {
            CUserConfig cUserConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) cUserConfig = OnGetUserConfiguration();

            ShareCollection shares = cUserConfig.Shares.GetByUser(user.Guid);
            // The copies keep Guid, type and state, so SetShares can rebuild the exact earlier
            // shares later.
            if (_orgShares == null)
            { 
                _orgShares = new List<Share>();
                foreach (Share share in shares)
                    _orgShares.Add(new Share(share.UserFrom, share.UserTo, share.DateFrom, share.DateTo, share.FromAdmin) 
                        { 
                            _guid = share.Guid,
                            InternalCall = true,
                            ShareType = share.ShareType,
                            _state = share._state
                        }
                    );
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(shares.GetDataTable(cUserConfig));
            // Each row gets the delete icon, shown in the delete column.
            ds.Tables[0].Columns.Add("delete", typeof(Image));
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                dr["delete"] = Resources.delete;

                switch ((Share.ShareTypes)Convert.ToInt32(dr["ShareType"]))
                {
                    // A section target is stored as "sectionGuid - store". The part before the
                    // first space finds the section. If some section picked in the section tab has
                    // that Guid and a store the section lists, the shown name is the section name
                    // followed by the rest of the target from that space: target "S - 12" for a
                    // section named N shows "N - 12".
                    case Share.ShareTypes.Section:
                        List<UserSection> sections = ucSettings_StoreSections.Get();
                        if (dr["UserTo"] != DBNull.Value)
                        { 
                            if (!string.IsNullOrEmpty(dr["UserTo"].ToString()))
                            {
                                Boolean setIt = false;
                                Section section = cUserConfig.Sections.Get(dr["UserTo"].ToString().Remove(dr["UserTo"].ToString().IndexOf(" ")));
                                if (section != null)
                                {
                                    foreach (UserSection s in sections)
                                    {
                                        if (string.Compare(s.Section, section.Guid) != 0) continue;
                                        if (!section.Stores.Contains(s.Store)) continue;
                                        setIt = true;
                                        break;
                                    }
                                }
                                if (setIt) dr["UserName_To"] = section.Name + dr["UserTo"].ToString().Substring(dr["UserTo"].ToString().IndexOf(" "));
                                else if (section == null)
                                {
                                    // A section that no longer exists clears the target in the row
                                    // and on the stored share. A section that exists but is not
                                    // picked keeps the name that GetDataTable gave.
                                    dr["UserName_To"] = string.Empty;
                                    dr["UserTo"] = string.Empty;
                                    Share rem = cUserConfig.Shares.Get(dr["Guid"].ToString());
                                    rem.UserTo = string.Empty;
                                }
                            }
                        }
                        break;
                }
                // Keys missing from the map leave the numeric value in the cell.
                Int32 type = Convert.ToInt32(dr["ShareType"]);
                foreach (Int32 key in repShareTypeItems.Keys)
                {
                    if (key != type) continue;
                    dr["ShareType"] = repShareTypeItems[key];
                    break;
                }
            }
            // Setting DataSource and DataMember between BeginUpdate and EndUpdate makes the grid
            // rebind only once.
            grid_Shares.BeginUpdate();
            grid_Shares.DataSource = ds;
            grid_Shares.DataMember = ds.Tables[0].TableName;
            grid_Shares.EndUpdate();
            // Focuses the row edited last and then forgets it, so later rebuilds keep the default
            // focus.
            if (_lastFocusedShareRow != -1) view_Shares.FocusedRowHandle = _lastFocusedShareRow;
            _lastFocusedShareRow = -1;
        }

        /// <summary>
        /// Validates the pane and marks each problem with the error provider. The username must be
        /// set and differ, ignoring case, from every other user's. The full name must not equal
        /// another user's real name. Returns true when no error was set.
        /// </summary>
        private Boolean CheckInput()
        {
            CUserConfig userConfig = new CUserConfig(Core.GetUserConfigProjectsPath());
            if (OnGetUserConfiguration != null) userConfig = OnGetUserConfiguration();
            
            ErrorProvider.ClearErrors();
            // The edited user is skipped by comparing the pane's Guid with each user's _guid, so
            // saving an unchanged name does not conflict with itself.
            if (string.IsNullOrEmpty(txtUsername.Text)) ErrorProvider.SetError(txtUsername, Core.GetLanguageText(20366));
            else 
            {
                foreach (User itUser in userConfig.User)
                {
                    if (string.Compare(lblGuid.Text, itUser._guid) == 0) continue;
                    if (string.Compare(itUser.Username, txtUsername.Text, true) == 0) ErrorProvider.SetError(txtUsername, Core.GetLanguageText(20367));
                }
            }
            // The name is built as "First Last". With only a first name A it is "A"; with only a
            // last name B it is " B", with a leading space, which then has to match GetRealName
            // exactly, ignoring case.
            string name = string.Empty;
            if (!string.IsNullOrEmpty(txtName_First.Text)) name = txtName_First.Text;
            if (!string.IsNullOrEmpty(txtName_Last.Text)) name = name + " " + txtName_Last.Text;
            if (!string.IsNullOrEmpty(name))
            { 
                foreach (User itUser in userConfig.User)
                {
                    if (string.Compare(lblGuid.Text , itUser._guid) == 0) continue;
                    if (string.Compare(itUser.GetRealName(), name, true) == 0)
                    {
                        ErrorProvider.SetError(txtName_First, Core.GetLanguageText(20365).Replace("#1", name));
                        ErrorProvider.SetError(txtName_Last, Core.GetLanguageText(20365).Replace("#1", name));
                    }
                }
            }
            // Both checks above only set errors, so the result depends on whether any error was
            // set.
            return !ErrorProvider.HasErrors; 
        }

        /// <summary>
        /// Any key pressed in the username or name fields clears all shown errors, not only the
        /// error of that field.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            ErrorProvider.ClearErrors();
        }
        #endregion
        #region ############## delegates ####################

        #endregion
        #region ############## event handling ###############

        #endregion

        /// <summary>
        /// Runs when a group is checked or unchecked. For a stored user it rebuilds the shares and
        /// rights, with the rights' own check states taken from the stored user. For a user not yet
        /// stored, a blank user is used, so only the rights granted by groups stay checked.
        /// </summary>
        private void clbGroups_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            if (OnGetUserConfiguration != null)
            {
                CUserConfig cUserConfig = OnGetUserConfiguration();
                User orgUser = cUserConfig.User.Get(lblGuid.Text);
                if (orgUser != null)
                {
                    ShowShares(orgUser);
                    ShowRights(orgUser);
                }
                else ShowRights(new User());
            }
            else ShowRights(new User());
        }

        /// <summary>
        /// Showing the password text is the opposite of the checkbox state.
        /// </summary>
        private void chkShowPass_CheckedChanged(object sender, EventArgs e)
        {
            txtPassword.UseSystemPasswordChar = !((CheckBox)sender).Checked;
        }

        private void tlpSettings_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
