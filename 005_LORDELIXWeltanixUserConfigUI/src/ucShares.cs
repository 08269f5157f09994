/*
 * Shows the shares of a user configuration in a DevExpress grid and lets them be added, edited and
 * deleted. ShowData builds a DataSet from CUserConfig.Shares, either all shares or only those of
 * _user, and rewrites numeric share types and section targets into display text. Each time an
 * editor opens, CustomRowCellEditForEditing refills the combo or lookup for that row and records
 * which object each combo index stands for. CellValueChanging maps the chosen index back onto the
 * Share and raises CallChange under the _internalCall guard. When Core.SaveDirect is set, each
 * edit, add or delete writes the configuration at once.
 */
using LORDELIX.Weltanix.UserConfig.Objects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace LORDELIX.Weltanix.UserConfig.UI
{
    /// <summary>
    /// Freigaben-Userinterface
    /// </summary>
    public partial class ucShares : UserControl
    {
        /// <summary>
        /// Gives the information back the current context is finished
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="CUserConfig"></param>
        /// <param name="dialogResult"></param>
        public delegate void Delegate_OnClose(ucShares sender, LORDELIX.Weltanix.UserConfig.Objects.CUserConfig CUserConfig, DialogResult dialogResult);
        /// <summary>
        /// Gives the information back the current context is finished
        /// </summary>
        public event Delegate_OnClose OnClose;
        
        /// <summary>
        /// Liefert die aktuelle Benutzerkonfiguration
        /// </summary>
        /// <returns></returns>
        internal delegate CUserConfig Delegate_OnGetUserConfiguration();
        /// <summary>
        /// Informiert usercontrol, dass es die aktuellen Einstellungen gelesen werden sollen
        /// </summary>
        internal event Delegate_OnGetUserConfiguration OnGetUserConfiguration;
        /// <summary>
        /// Maps each item index of repItemUserSelect to the User, Group or section-store ChangeBase
        /// it shows. It is rebuilt every time the To editor opens and is read in CellValueChanging
        /// through the index of the chosen value, so both must see the same list.
        /// </summary>
        private Dictionary<int, ChangeBase> repUserToItems_TO = new Dictionary<int, ChangeBase>();
        /// <summary>
        /// Same index-to-object map for repItemUserFrom, holding only User objects;
        /// CellValueChanging casts its entries to User.
        /// </summary>
        private Dictionary<int, ChangeBase> repUserToItems_FROM = new Dictionary<int, ChangeBase>();

        /// <summary>
        /// Key is the int value of Share.ShareTypes and value is its language text. Load fills only
        /// User, Section and Store. The map turns numbers into grid text in ShowData and turns grid
        /// text back into the enum when editing.
        /// </summary>
        private readonly Dictionary<int, string> repShareTypeItems = new Dictionary<int, string>();

        /// <summary>
        /// Default
        /// </summary>
        public ucShares()
        {
            // With no configuration and no user, GetUserConfig falls back to the
            // OnGetUserConfiguration handler, and the Close button stays hidden.
            InitializeComponent();
            _userConfig = null;
            _user = null;
            btnClose.Visible = false;
            // Registers on the CUserConfig event list, so any configuration change reruns Load in
            // reload mode.
            LORDELIX.Weltanix.UserConfig.Objects.CUserConfig.Events.Add(new Objects.CUserConfig.Delegate_OnChanged(UserConfig_OnChange));
        }

        /// <summary>
        /// Set user with rights - tool used in administration
        /// </summary>
        /// <param name="userConfig"></param>
        /// <param name="user"></param>
        /// <param name="languageTexts"></param>
        public ucShares(CUserConfig userConfig, User user, Dictionary<int, string> languageTexts)
        {
            // With SaveDirect set, the edit, add and delete handlers call Write right after each
            // change.
            Core.SaveDirect = true;
            Core.SetLanguageTexts(languageTexts);
            InitializeComponent();
            LORDELIX.Weltanix.UserConfig.Objects.CUserConfig.Events.Add(new Objects.CUserConfig.Delegate_OnChanged(UserConfig_OnChange));
            btnClose.Visible = true;
            // With no configuration the whole control is disabled; the event registration above
            // still happens.
            if (userConfig == null)
            {
                this.Enabled = false;
            }
            else
            {
                // Edits go to this new CUserConfig, not to the argument, and OnClose hands this
                // instance back.
                _userConfig = new CUserConfig(userConfig);
                if (user != null)
                {
                    // With a user the grid shows only that user's shares and the source is fixed,
                    // so the ShareFrom column is hidden and read-only.
                    _user = new User(user);
                    gc_ShareFrom.Visible = false;
                    gc_ShareFrom.OptionsColumn.ReadOnly = true;
                }
                else
                {
                    _user = null;
                }
            }
        }

        /// <summary>
        /// True while this control raises CallChange itself, so ShareCollection_OnChanged does not
        /// rebuild the grid during its own edit or delete.
        /// </summary>
        private bool _internalCall;
        private CUserConfig _userConfig;
        private User _user;

        /// <summary>
        /// Reruns Load with _reload set, so only texts and data are refreshed; the one-time setup
        /// would throw on the duplicate dictionary keys and would register the handlers a second
        /// time.
        /// </summary>
        private void UserConfig_OnChange()
        {
            _reload = true;
            ucShares_Load(this, new EventArgs());
            _reload = false;
        }
              
        private void ucShares_Load(object sender, EventArgs e)
        {
            SetLanguageTexts();
            if (!_reload)
            {
                repItemStoreSelect.View.OptionsView.ShowIndicator = false;          //Ziffer links nicht anzeigen

                // Dictionary.Add throws on a key that already exists, which is why this block runs
                // only on the first Load.
                repShareTypeItems.Add((int)Share.ShareTypes.User, Core.GetLanguageText(20348));
                repShareTypeItems.Add((int)Share.ShareTypes.Section, Core.GetLanguageText(20350));
                repShareTypeItems.Add((int)Share.ShareTypes.Store, Core.GetLanguageText(20351));

                // With a user, the type combo offers only the types that user may share, in the
                // order User, Section, Store; without one it offers all three.
                if (_user != null)
                {
                    if (_userConfig.CanShareUser(_user))
                    {
                        repItemShareType.Items.Add(Core.GetLanguageText(20348));
                    }
                    if (_userConfig.CanShareSection(_user))
                    {
                        repItemShareType.Items.Add(Core.GetLanguageText(20350));
                    }
                    if (_userConfig.CanShareStore(_user))
                    {
                        repItemShareType.Items.Add(Core.GetLanguageText(20351));
                    }
                }
                else
                {
                    repItemShareType.Items.Add(Core.GetLanguageText(20348));
                    repItemShareType.Items.Add(Core.GetLanguageText(20350));
                    repItemShareType.Items.Add(Core.GetLanguageText(20351));
                }
            
                // The Guid column is shown only when Core.CanEdit is set.
                gc_ShareGuid.Visible = Core.CanEdit;

                // Both handlers end in ShowData, so an outside change to any share or to the
                // collection rebuilds the grid.
                ShareCollection.Events.Add(new ShareCollection.Delegate_OnChanged(ShareCollection_OnChanged));
                Share.OnChanged+=new Share.Delegate_OnChanged(Share_OnChanged);
            }
            ShowData();
        }

        /// <summary>
        /// Set the interfacetexts from the active language file
        /// </summary>
        private void SetLanguageTexts()
        {
            btnShareAdd.Text = Core.GetLanguageText(20139);
            btnClose.Text = Core.GetLanguageText(20299);

            gc_ShareFrom.Caption = Core.GetLanguageText(20342);
            gc_ShareEnd.Caption = Core.GetLanguageText(20343);
            gc_ShareFromAdmin.Caption = Core.GetLanguageText(20344);
            gc_ShareStart.Caption = Core.GetLanguageText(20345);
            gc_ShareTo.Caption = Core.GetLanguageText(20346);
            gc_ShareType.Caption = Core.GetLanguageText(20347);
        }

        /// <summary>
        /// A change to a single share is handled like a change to the whole collection, including
        /// the _internalCall guard.
        /// </summary>
        void Share_OnChanged(Share share)
        {
            ShareCollection_OnChanged();
        }

        void ShareCollection_OnChanged()
        {
            // Skips the refresh when SharesCallChange raised the event, since the grid row was
            // already updated in place.
            if (_internalCall)
                return;
            ShowData();
        }

        /// <summary>
        /// Shows the current data in grid - called from user selection change
        /// </summary>
        private void ShowData()
        {
            // Builds a new DataSet on every call and rebinds it, so any cell edits not yet
            // committed are replaced.
            CUserConfig CUserConfig = GetUserConfig();
            DataSet dsShare = new DataSet();
            if (_user != null)
            {
                ShareCollection shares = CUserConfig.Shares.GetByUser(_user.Guid, true);
                dsShare.Tables.Add(shares.GetDataTable(CUserConfig));
            }
            else
            {
                dsShare.Tables.Add(CUserConfig.Shares.GetDataTable(CUserConfig));
            }

            // Unbound image column that gc_ShareRemove shows; every row gets the same delete icon.
            dsShare.Tables[0].Columns.Add("delete", typeof(System.Drawing.Image));

            foreach (DataRow dr in dsShare.Tables[0].Rows)
            {
                dr["delete"] = Resources.delete;
                // At this point ShareType still holds the numeric enum value; it is turned into
                // text at the end of the loop.
                Share.ShareTypes shareType =
                    (Share.ShareTypes)Convert.ToInt32(dr["ShareType"]);
                //Sektion
                if (shareType == Share.ShareTypes.Section)
                {
                    // Section targets are stored as "sectionGuid - store", the format built in
                    // CustomRowCellEditForEditing. For "abc - 12", Remove from the first space
                    // gives "abc" and Substring from it gives " - 12".
                    User User = CUserConfig.User.Get(dr["UserFrom"].ToString());

                    if (User != null)
                    {
                        UserSectionCollection userSectionCollection
                            = User.Sections;

                        if (dr["UserTo"] != DBNull.Value && !string.IsNullOrEmpty(dr["UserTo"].ToString()))
                        {
                            // The share counts as allowed only if the source user has a
                            // UserSection for this section whose store the section still lists.
                            bool sectionAllowed = false;
                            Section Section
                                = CUserConfig.Sections.Get(dr["UserTo"].ToString().Remove(dr["UserTo"].ToString().IndexOf(" ")));

                            if (Section != null)
                            {
                                foreach (UserSection userSection in userSectionCollection)
                                {
                                    if (string.Compare(userSection.Section, Section.Guid) == 0)
                                    {
                                        if (Section.Stores.Contains(userSection.Store))
                                        {
                                            sectionAllowed = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (sectionAllowed)
                            {
                                // Shows the section name in place of its guid while keeping the
                                // store part, so "abc - 12" is shown as "Name - 12".
                                dr["UserName_To"] = Section.Name + dr["UserTo"].ToString().Substring(dr["UserTo"].ToString().IndexOf(" "));
                            }
                            else
                            {
                                // If the section no longer exists, the target is cleared in the
                                // row and on the Share. If it exists but is not allowed, the row
                                // keeps its raw target text.
                                if (Section == null)
                                {
                                    dr["UserName_To"] = string.Empty;
                                    dr["UserTo"] = string.Empty;

                                    Share Share = CUserConfig.Shares.Get(dr["Guid"].ToString());
                                    Share.UserTo = string.Empty;
                                }
                            }
                        }
                    }
                }

                // Swaps the number for its language text; a type with no entry in
                // repShareTypeItems keeps its number.
                int shareTypeId = Convert.ToInt32(dr["ShareType"]);
                foreach (int shareTypesItem in repShareTypeItems.Keys)
                {
                    if (shareTypesItem == shareTypeId)
                    {
                        dr["ShareType"] = repShareTypeItems[shareTypesItem];
                        break;
                    }
                }
            }
            // BeginUpdate and EndUpdate wrap the rebinding, so the grid redraws once after
            // DataSource and DataMember are both set.
            grid_Shares.BeginUpdate();
            grid_Shares.DataSource = dsShare;
            grid_Shares.DataMember = dsShare.Tables[0].TableName;
            grid_Shares.EndUpdate();

            if (_lastFocusedShareRow != -1)
            {
                view_Shares.FocusedRowHandle = _lastFocusedShareRow;
            }
            _lastFocusedShareRow = -1;
        }

        /// <summary>
        /// Runs while a cell value is changing, before it is committed, and pushes the new value
        /// straight onto the Share found by the row's Guid. The row may have no Share; then only
        /// the row is updated, where the code allows it.
        /// </summary>
        private void view_Shares_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            CUserConfig CUserConfig = GetUserConfig();
            DataRow dr = view_Shares.GetDataRow(e.RowHandle);

            if (dr == null)
                return;

            Share Share = CUserConfig.Shares.Get(dr["Guid"].ToString());

            if (Share != null)
            {
                // InternalCall stays true while the setters run below and is reset at the end of
                // the method, or earlier in the type branch.
                Share.SetStateChanged();
                Share.InternalCall = true;
            }

            if (e.Column == gc_ShareType)
            {
                // Changing the type clears the target, because the valid targets differ per type.
                dr["UserTo"] = DBNull.Value;
                if (Share != null)
                {
                    // Starts with the combo index and replaces it with the enum key whose text
                    // matches. For a user whose combo holds Section and Store, picking Store gives
                    // index 1, and the text match turns it into (int)Share.ShareTypes.Store.
                    int newType = repItemShareType.Items.IndexOf(e.Value);
                    foreach (int shareTypesItem in repShareTypeItems.Keys)
                    {
                        if (string.Compare(repShareTypeItems[shareTypesItem], e.Value.ToString()) == 0)
                        {
                            newType = shareTypesItem;
                            break;
                        }
                    }

                    Share.ShareType = (Share.ShareTypes)newType;
                    Share.UserTo = string.Empty;
                    Share.InternalCall = false;

                    // Writes the text back, not the number, since the grid column holds display
                    // text.
                    dr["ShareType"] = repShareTypeItems[newType];
                    dr["UserTo"] = string.Empty;
                    dr["UserName_To"] = string.Empty;
                }
                else
                {
                    int newType = repItemShareType.Items.IndexOf(e.Value);
                    foreach (int shareTypesItem in repShareTypeItems.Keys)
                    {
                        if (string.Compare(repShareTypeItems[shareTypesItem], e.Value.ToString()) == 0)
                        {
                            newType = shareTypesItem;
                            break;
                        }
                    }

                    dr["ShareType"] = repShareTypeItems[newType];
                }
            }

            if (e.Column == gc_ShareFrom)
            {
                // A value of -1 means the text is not in the combo, and the source is cleared.
                int i = repItemUserFrom.Items.IndexOf(e.Value);
                if (i == -1)
                {
                    if (Share != null)
                    {
                        Share.UserFrom = string.Empty;
                    }
                    dr["UserName_From"] = DBNull.Value;
                }
                else
                {
                    if (Share != null)
                    {
                        Share.UserFrom = repUserToItems_FROM[i].Guid;
                    }
                    // The row gets the user name for display and the guid in UserFrom, which the
                    // To editor and ShowData later use to look up the source user.
                    dr["UserName_From"] = ((User)repUserToItems_FROM[i]).Username;
                    dr["UserFrom"] = repUserToItems_FROM[i].Guid;
                }
            }
            else if (e.Column == gc_ShareTo)
            {
                // For Store shares i stays 0 and the value is taken from e.Value, since the target
                // comes from the store lookup editor and not from the combo.
                int i = 0;
                if (Share != null)
                {
                    if (Share.ShareType != Share.ShareTypes.Store)
                    {
                        i = repItemUserSelect.Items.IndexOf(e.Value);
                    }
                    if (i == -1)
                    {
                        Share.UserTo = string.Empty;
                        dr["UserName_To"] = DBNull.Value;
                    }
                    else
                    {
                        switch (Share.ShareType)
                        {
                            case Share.ShareTypes.User:
                                Share.UserTo = repUserToItems_TO[i].Guid;
                                dr["UserName_To"] = ((User)repUserToItems_TO[i]).GetRealName();
                                dr["UserTo"] = repUserToItems_TO[i].Guid;
                                break;
                            case Share.ShareTypes.Group:
                                Share.UserTo = repUserToItems_TO[i].Guid;
                                dr["UserName_To"] = ((Group)repUserToItems_TO[i]).Get_Name();
                                dr["UserTo"] = repUserToItems_TO[i].Guid;
                                break;
                            // For sections UserTo gets the "sectionGuid - store" id from the map,
                            // while the row shows the combo text "Name - store".
                            case Share.ShareTypes.Section:
                                Share.UserTo = repUserToItems_TO[i].Guid;
                                dr["UserName_To"] = e.Value;
                                dr["UserTo"] = Share.UserTo;
                                break;
                            case Share.ShareTypes.Store:
                                // Store shares keep the chosen Kdnr value as both the target id
                                // and its display text.
                                Share.UserTo = e.Value.ToString();
                                dr["UserName_To"] = e.Value.ToString();
                                dr["UserTo"] = Share.UserTo;
                                break;
                        }
                    }
                }
            }
            else if (e.Column == gc_ShareStart)
            {
                if (Share != null)
                {
                    // A cleared date editor gives null, which removes the start date; otherwise
                    // the value is cast to a nullable DateTime.
                    if (e.Value == null)
                    {
                        Share.DateFrom = null;
                    }
                    else
                    {
                        Share.DateFrom = (DateTime?)e.Value;
                    }
                }
            }
            else if (e.Column == gc_ShareEnd)
            {
                if (Share != null)
                {
                    if (e.Value == null)
                    {
                        Share.DateTo = null;
                    }
                    else
                    {
                        Share.DateTo = (DateTime?)e.Value;
                    }
                }
            }

            if (Share != null)
            {
                Share.InternalCall = false;
            }
            
            // Raises the collection change for other listeners before writing; this control's own
            // refresh is suppressed inside.
            SharesCallChange(CUserConfig);

            if (Core.SaveDirect)
                CUserConfig.Write();
        }

        /// <summary>
        /// _internalCall is set around CallChange, so ShareCollection_OnChanged returns early for
        /// the event this raises.
        /// </summary>
        private void SharesCallChange(CUserConfig CUserConfig)
        {
            _internalCall = true;
            CUserConfig.Shares.CallChange();
            _internalCall = false;
        }

        /// <summary>
        /// Rebuilds the editor lists every time an editor opens, because the allowed targets depend
        /// on the row's type, its source user and the other rows.
        /// </summary>
        private void view_Shares_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            CUserConfig CUserConfig = GetUserConfig();
            if (e.Column == gc_ShareFrom)
            {
                // Lists every user of the configuration by real name; the map keeps each combo
                // index paired with its User.
                repUserToItems_FROM = new Dictionary<int, ChangeBase>();
                repItemUserFrom.Items.Clear();
                foreach (User User in CUserConfig.User)
                {
                    ComboBoxItem item = new ComboBoxItem(User.GetRealName());
                    int i = repItemUserFrom.Items.Add(item);
                    repUserToItems_FROM.Add(i, User);
                }
                return;
            }
            if (e.Column != gc_ShareTo)
                return;
            
            // Builds addedShares, the targets to leave out. It starts with the row's own source
            // user, so a user cannot share with himself.
            repUserToItems_TO = new Dictionary<int, ChangeBase>();
            repItemUserSelect.Items.Clear();

            DataRow dr = view_Shares.GetDataRow(e.RowHandle);
            string actualUserTo = dr["UserTo"].ToString();
            
            List<string> addedShares = new List<string>();
            addedShares.Add(dr["UserFrom"].ToString());
            
            // Rows with the same target as the edited row are skipped, so the current target stays
            // selectable. A User-type target is left out only when its row has the same source;
            // targets of other types are left out whatever their source. For rows A->B, A->C and
            // D->E, editing A->B leaves out A and C but keeps B and E.
            foreach (DataRow drShare in ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].Rows)
            {
                string userTo = drShare["UserTo"].ToString();

                if (string.Compare(userTo, actualUserTo) == 0)
                    continue;
                
                if (!addedShares.Contains(userTo))
                {
                    object userType = drShare["ShareType"];

                    if (string.Compare(userType.ToString(), Core.GetLanguageText(20348)) == 0)
                    {
                        if (dr["UserFrom"].ToString() == drShare["UserFrom"].ToString())
                        {
                            addedShares.Add(userTo);
                        }
                    }
                    else
                        addedShares.Add(userTo);
                }
            }

            // The grid holds the type as text, so it is mapped back through repShareTypeItems; an
            // empty or unknown type is treated as User.
            Share.ShareTypes shareType = Share.ShareTypes.User;
            if (dr["ShareType"] != DBNull.Value)
            {
                foreach (int shareTypesItem in repShareTypeItems.Keys)
                {
                    if (string.Compare(repShareTypeItems[shareTypesItem], dr["ShareType"].ToString()) == 0)
                    {
                        shareType = (Share.ShareTypes)shareTypesItem;
                        break;
                    }
                }
            }
            switch (shareType)
            {
                case Share.ShareTypes.User:
                    e.RepositoryItem = repItemUserSelect;
                    foreach (User User in CUserConfig.User)
                    {
                        if (addedShares.Contains(User.Guid))
                            continue;
                        ComboBoxItem item = new ComboBoxItem(User.GetRealName());
                        int i = repItemUserSelect.Items.Add(item);
                        repUserToItems_TO.Add(i, User);
                    }
                    break;
                case Share.ShareTypes.Group:
                    e.RepositoryItem = repItemUserSelect;
                    foreach (Group Group in CUserConfig.Groups)
                    {
                        if (addedShares.Contains(Group.Guid))
                            continue;
                        ComboBoxItem item = new ComboBoxItem(Group.Get_Name());
                        int i = repItemUserSelect.Items.Add(item);
                        repUserToItems_TO.Add(i, Group);
                    }
                    break;
                // The offered sections are the user's own UserSections plus, for each store of the
                // user's groups, every section listing that store. Pairs already present are not
                // added twice.
                case Share.ShareTypes.Section:
                    e.RepositoryItem = repItemUserSelect;

                    User User2 = CUserConfig.User.Get(dr["UserFrom"].ToString());

                    if (User2 != null)
                    {
                        UserSectionCollection userSectionCollection = User2.Sections;

                        List<string> userGroups = User2.Groups;
                        foreach (string userGroupGuid in userGroups)
                        {
                            Group Group = CUserConfig.Groups.Get(userGroupGuid);
                            if (Group != null)
                            {
                                foreach (int groupStore in Group.Stores)
                                {
                                    foreach (Section Section in CUserConfig.Sections)
                                    {
                                        if (Section.Stores.Contains(groupStore))
                                        {
                                            bool sectionContained = false;
                                            foreach (UserSection userSection in userSectionCollection)
                                            {
                                                if (string.Compare(userSection.Section, Section.Guid) == 0
                                                    && userSection.Store == groupStore)
                                                {
                                                    sectionContained = true;
                                                    break;
                                                }
                                            }
                                            // The new pair is appended to the collection returned
                                            // by User2.Sections.
                                            if (!sectionContained)
                                                userSectionCollection.Add(new UserSection(Section.Guid, groupStore));
                                        }
                                    }
                                }
                            }
                        }

                        foreach (UserSection userSection in userSectionCollection)
                        {
                            Section Section = CUserConfig.Sections.Get(userSection.Section);
                            if (Section != null)
                            {
                                if (Section.Stores.Contains(userSection.Store))
                                {
                                    // The id uses the same "sectionGuid - store" format that
                                    // ShowData splits on the first space, and it is checked
                                    // against addedShares so a section-store pair already shared
                                    // is left out.
                                    string sectionStore = Section.Guid + " - " + userSection.Store;
                                    if (addedShares.Contains(sectionStore))
                                        continue;
                                    string item = Section.Name + " - " + userSection.Store;
                                    ComboBoxItem cbi = new ComboBoxItem(item);
                                    int i = repItemUserSelect.Items.Add(cbi);
                                    repUserToItems_TO.Add(i, new ChangeBase() { _guid = Section.Guid + " - " + userSection.Store });
                                }
                            }
                        }
                    }
                    break;

                // Store targets use the grid lookup instead of the combo. It lists the user's
                // stores together with the stores of the user's groups, which are appended to the
                // list returned by User3.Stores.
                case Share.ShareTypes.Store:
                    e.RepositoryItem = repItemStoreSelect;
                    User User3 = CUserConfig.User.Get(dr["UserFrom"].ToString());
                    if (User3 != null)
                    {
                        List<int> stores = User3.Stores;

                        List<string> groups = User3.Groups;
                        foreach (string userGroupGuid in groups)
                        {
                            Group Group = CUserConfig.Groups.Get(userGroupGuid);
                            if (Group != null)
                            {
                                foreach (int groupStore in Group.Stores)
                                {
                                    if (!stores.Contains(groupStore))
                                        stores.Add(groupStore);
                                }
                            }
                        }

                        // Works on a copy of ucStores.Stores, so dropping the Default column and
                        // the rows the user may not use leaves the shared table unchanged.
                        DataTable dtStores = ucStores.Stores.Copy();
                        List<DataRow> removeStores = new List<DataRow>();

                        dtStores.Columns.Remove("Default");

                        foreach (DataRow drStore in dtStores.Rows)
                        {
                            // Rows to drop are gathered first and removed after the loop, because
                            // a DataTable's rows cannot be removed while they are being
                            // enumerated.
                            if (!stores.Contains(Convert.ToInt32(drStore["Kdnr"])))
                                removeStores.Add(drStore);
                        }

                        foreach (DataRow removeStore in removeStores)
                        {
                            dtStores.Rows.Remove(removeStore);
                        }


                        repItemStoreSelect.DataSource = dtStores;


                        // The lookup shows and returns Kdnr, which CellValueChanging stores as
                        // UserTo.
                        repItemStoreSelect.DisplayMember = "Kdnr";
                        repItemStoreSelect.ValueMember = "Kdnr";
                        foreach (DevExpress.XtraGrid.Columns.GridColumn column in repItemStoreSelect.View.Columns)
                        {
                            // Captions are matched on the lowercased field name, so their case in
                            // the table does not matter; columns not listed keep their field name.
                            switch (column.FieldName.ToLower())
                            {
                                case "kdnr":
                                    column.Caption = Core.GetLanguageText(20352);
                                    break;
                                case "firma":
                                    column.Caption = Core.GetLanguageText(25024);
                                    break;
                                case "land":
                                    column.Caption = Core.GetLanguageText(25028);
                                    break;
                                case "plz":
                                    column.Caption = Core.GetLanguageText(25026);
                                    break;
                                case "ort":
                                    column.Caption = Core.GetLanguageText(25027);
                                    break;
                                case "anschrift":
                                    column.Caption = Core.GetLanguageText(20353);
                                    break;
                            }
                        }
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Deletion happens on a click in the delete column of a data row; a negative handle means
        /// no data row is focused.
        /// </summary>
        private void view_Shares_Click(object sender, EventArgs e)
        {
            if (view_Shares.FocusedRowHandle < 0)
                return;
            if (view_Shares.FocusedColumn != gc_ShareRemove)
                return;
            DataRow dr = view_Shares.GetDataRow(view_Shares.FocusedRowHandle);
            CUserConfig CUserConfig = GetUserConfig();

            Share Share = CUserConfig.Shares.Get(dr["Guid"].ToString());
            // In single-user mode, shares marked FromAdmin cannot be deleted.
            if (_user != null && Share.FromAdmin)
                return;

            string text = Core.GetLanguageText(20354);
            // Puts the source into the #1 placeholder and the target into #2; a DBNull value
            // becomes empty.
            text = text.Replace("#1", (dr["UserName_From"] != DBNull.Value) ? dr["UserName_From"].ToString() : string.Empty);
            text = text.Replace("#2", (dr["UserName_To"] != DBNull.Value) ? dr["UserName_To"].ToString() : string.Empty);

            DialogResult dialogResult = MessageBox.Show(text, Core.GetLanguageText(20355), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.No)
                return;

            // InternalCall is set on the collection during the removal, and the row is taken out
            // of the bound table directly, so the grid updates without ShowData. One CallChange
            // then informs the listeners.
            CUserConfig.Shares.InternalCall = true;
            CUserConfig.Shares.Remove(dr["Guid"].ToString());
            ((DataSet)grid_Shares.DataSource).Tables[grid_Shares.DataMember].Rows.Remove(dr);
            CUserConfig.Shares.InternalCall = false;
            SharesCallChange(CUserConfig);

            if (Core.SaveDirect)
            {
                CUserConfig.Write();
            }
        }

        /// <summary>
        /// Order of choice: the configuration given to the constructor, then the
        /// OnGetUserConfiguration handler, then a new configuration built from the projects path
        /// when neither is available.
        /// </summary>
        private CUserConfig GetUserConfig()
        {
            CUserConfig CUserConfig
                = new CUserConfig(Core.GetUserConfigProjectsPath());

            if (_userConfig != null)
            {
                CUserConfig = _userConfig;
            }
            else
            {
                if (OnGetUserConfiguration != null)
                {
                    CUserConfig = OnGetUserConfiguration();
                }
            }
            return CUserConfig;
        }

        private int _lastFocusedShareRow = -1;
        private bool _reload = false;

        /// <summary>
        /// Adds an empty share. In single-user mode its type is the first one the user may share,
        /// checked as User, then Section, then Store.
        /// </summary>
        private void btnShareAdd_Click(object sender, EventArgs e)
        {
            Share Share = new Share(string.Empty, string.Empty, true);

            if (_user != null)
            {
                if (_userConfig.CanShareUser(_user))
                {
                    Share.ShareType = Share.ShareTypes.User;
                }
                else if (_userConfig.CanShareSection(_user))
                {
                    Share.ShareType = Share.ShareTypes.Section;
                }
                else if (_userConfig.CanShareStore(_user))
                {
                    Share.ShareType = Share.ShareTypes.Store;
                }
            }
            
            Share.SetStateNew();

            CUserConfig CUserConfig
                = new CUserConfig(Core.GetUserConfigProjectsPath());

            if (_userConfig != null)
            {
                CUserConfig = _userConfig;
                // InternalCall is set around the setters; the share gets the fixed user as source
                // and is not marked as coming from the admin.
                Share.InternalCall = true;
                if (_user != null)
                {
                    Share.UserFrom = _user.Guid;
                    Share.FromAdmin = false;
                }
                Share.InternalCall = false;
            }
            else
            {
                if (OnGetUserConfiguration != null)
                {
                    CUserConfig = OnGetUserConfiguration();
                }
            }

            // Add is not wrapped in _internalCall, so a collection change event it raises reaches
            // ShareCollection_OnChanged and rebuilds the grid with the new row.
            CUserConfig.Shares.Add(Share);

            if (Core.SaveDirect)
                CUserConfig.Write();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
            {
                // Always reports Cancel; when the parameterless constructor was used, _userConfig
                // is null here.
                OnClose(this, _userConfig, DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Only in single-user mode: it blocks editing of shares marked FromAdmin, and when no data
        /// row is focused it allows editing.
        /// </summary>
        private void view_Shares_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CUserConfig CUserConfig = GetUserConfig();

            if (_user != null)
            {
                int rowIndex = view_Shares.FocusedRowHandle;
                DataRow dr = view_Shares.GetDataRow(rowIndex);
                if (dr == null)
                {
                    e.Cancel = false;
                }
                else
                {
                    Share Share = CUserConfig.Shares.Get(dr["Guid"].ToString());
                    if (Share != null)
                    {
                        if (Share.FromAdmin)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }
    }
}
