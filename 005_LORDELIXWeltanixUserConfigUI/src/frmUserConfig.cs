namespace LORDELIX.Weltanix.UserConfig.UI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using LORDELIX.Weltanix.UserConfig.Objects;

    /// <summary>
    /// The user configuration window: the users, groups and shares pages work on one CUserConfig,
    /// read from the given file, which OK writes back; OK and Cancel close the window.
    /// </summary>
    public class frmUserConfig : Form
    {
        /// <summary>
        /// Read once here and shared by all three pages through OnGetUserConfiguration, so an edit
        /// on one page is seen by the others and is written by OK.
        /// </summary>
        private readonly CUserConfig _userConfig;

        /// <summary/>
        public frmUserConfig(string pathConfig)
        {
            _userConfig = new CUserConfig(pathConfig);
            _userConfig.Read();

            // Every store the configuration names gets a row in the store list.
            List<Int32> stores = new List<Int32>();
            foreach (Section section in _userConfig.Sections) stores.AddRange(section.Stores);
            foreach (Group group in _userConfig.Groups) stores.AddRange(group.Stores);
            foreach (User user in _userConfig.User) stores.AddRange(user.Stores);
            // The Select on Kdnr skips duplicates, so a store named by several sections, groups or
            // users gets one row. New rows fill only Kdnr and Default (false) by position.
            foreach (Int32 store in stores)
                if (ucStores.Stores.Select("Kdnr = " + store).Length == 0) ucStores.Stores.Rows.Add(store, false);

            Users = new ucUser { Dock = DockStyle.Fill };
            Users.OnGetUserConfiguration += delegate { return _userConfig; };
            Groups = new ucGroups { Dock = DockStyle.Fill };
            Groups.OnGetUserConfiguration += delegate { return _userConfig; };
            Shares = new ucShares { Dock = DockStyle.Fill };
            Shares.OnGetUserConfiguration += delegate { return _userConfig; };

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(Core.GetLanguageText(20229));
            tabs.TabPages[0].Controls.Add(Users);
            tabs.TabPages.Add(Core.GetLanguageText(20360));
            tabs.TabPages[1].Controls.Add(Groups);
            tabs.TabPages.Add(Core.GetLanguageText(20330));
            tabs.TabPages[2].Controls.Add(Shares);

            Button btnOk = new Button { Text = Core.GetLanguageText(20083), DialogResult = DialogResult.OK };
            // The file is written only here. Cancel and closing the window leave it as it was
            // read.
            btnOk.Click += delegate { _userConfig.Write(); Close(); };
            Button btnCancel = new Button { Text = Core.GetLanguageText(20013), DialogResult = DialogResult.Cancel };
            btnCancel.Click += delegate { Close(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // With RightToLeft flow, the first control added stands rightmost, so Cancel ends up
            // to the right of OK.
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOk });

            Controls.Add(tabs);
            // Added after the Fill-docked tabs, so the buttons are docked first and the tabs take
            // the space above them.
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Text = pathConfig;
            Size = new System.Drawing.Size(1000, 700);
        }

        /// <summary>
        /// The configuration the pages edit.
        /// </summary>
        public CUserConfig UserConfig { get { return _userConfig; } }

        internal ucUser Users { get; private set; }
        internal ucGroups Groups { get; private set; }
        internal ucShares Shares { get; private set; }
    }
}
