using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORDELIX.Opus.Minor.Pattern;
using LORDELIX.Opus.Minor.Pattern.SubForm;
using LORDELIX.Opus.Minor.PrintLetter;
using LORDELIX.Opus.Minor.Tools.DatabaseViewer;
using LORDELIX.Opus.Minor.Tools.ServerExplorer;
using Nucleus = LORDELIX.Opus.Nucleus;
using Coding = LORDELIX.Opus.Nucleus.Coding;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using PatternCore = LORDELIX.Opus.Minor.Pattern.Core;
using PrintCore = LORDELIX.Opus.Minor.PrintLetter.Core;
using ToolsCore = LORDELIX.Opus.Minor.Tools.Core;
using AddInCore = LORDELIX.Opus.Minor.AddIn.Core;
using OpusService = LORDELIX.Opus.Nucleus.WebService.Service;

namespace LORDELIX.Examples
{
    /// <summary>
    /// opusminor &lt;service url&gt; &lt;user&gt; &lt;password&gt; &lt;kdnr&gt; [dialog ...]: the client shell's part for 008.
    /// Signs in at the Opus web service, wires the events of the hubs (Pattern, PrintLetter, Tools, AddIn)
    /// and opens 008's dialogs and tools in tabs: addins [folder], letters, payment, barcode, settings,
    /// manufacturer, database, explorer.
    /// </summary>
    static class OpusMinor
    {
        static OpusService _service;
        static string _uid;
        static int _contact;
        static bool _admin;
        static DataRow _user;
        static Hashtable _texts = new Hashtable();
        static TabControl _tabs;
        static StatusStrip _status;
        static Form _shell;

        /// <summary>
        /// The exit code is 2 for too few arguments, 1 when sign-in fails, and 0 once the shell
        /// window is closed.
        /// </summary>
        public static int Run(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: Examples.exe opusminor <service url> <user> <password> <kdnr> [addins [folder]|letters|payment|barcode|settings|manufacturer|database|explorer ...]");
                return 2;
            }
            _service = new OpusService();
            _service.Initialize(args[0], "OpusGeminum");
            if (!SignIn(args[1], args[2], args[3]))
                return 1;
            // The handlers read the fields only when a hub calls them. ToolTip and
            // SetMainWindowText need _status and _shell, which exist only from the lines below.
            WireHubs();

            _shell = new Form { Text = "Opus", ClientSize = new Size(1150, 700) };
            _tabs = new TabControl { Dock = DockStyle.Fill };
            _status = new StatusStrip();
            _status.Items.Add(new ToolStripStatusLabel(_user["vorname"] + " " + _user["nachname"] + (_admin ? " (Admin)" : "")));
            var menu = new MenuStrip();
            var open = new ToolStripMenuItem("Dialoge");
            foreach (string name in new[] { "addins", "letters", "payment", "barcode", "settings", "manufacturer", "database", "explorer" })
            {
                // Each menu delegate captures its own copy of the name.
                string dialog = name;
                open.DropDownItems.Add(dialog, null, delegate { Open(dialog, null); });
            }
            menu.Items.Add(open);
            _shell.Controls.Add(_tabs);
            _shell.Controls.Add(menu);
            _shell.Controls.Add(_status);
            _shell.MainMenuStrip = menu;
            // Dialogs named on the command line open once the shell is on screen. Arguments 0 to 3
            // are the service URL, user, password and kdnr.
            _shell.Shown += delegate
            {
                for (int i = 4; i < args.Length; i++)
                {
                    // When "addins" is followed by an existing directory, that directory becomes
                    // its folder and is skipped. i has then moved on, so args[i - 1] is "addins"
                    // again. An argument that is not a directory is read as the next dialog name.
                    string folder = args[i] == "addins" && i + 1 < args.Length && Directory.Exists(args[i + 1]) ? args[++i] : null;
                    Open(args[i - (folder != null ? 1 : 0)], folder);
                }
            };
            Application.Run(_shell);
            return 0;
        }

        /// <summary>Signs in as the client does (User/UserLogon) and reads the user's data (User/UserSettings) and texts.</summary>
        static bool SignIn(string user, string password, string kdnr)
        {
            Exception error;
            // The password is sent as its SHA-512 hash, with a new GUID for each sign-in.
            string answer = _service.CallService(null, LORDELIX.Opus.Nucleus.WebService.ServiceMethods.Request, Nucleus.Core.Request.MainType.User, Nucleus.Core.Request.Type.UserLogon, out error,
                user, LORDELIX.Cypher.Hash.GetHashFromString(password, LORDELIX.Cypher.Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), kdnr, "Opus");
            if (error != null)
            {
                Console.Error.WriteLine("sign-in refused: " + error.Message);
                return false;
            }
            // Parameter 1 is the identity passed on every later call, and parameter 3 is the
            // contact number. Parameters from 4 on are read until Get_Parameter gives null, and
            // any "Admin" among them sets _admin.
            _uid = Coding.Response.Get_Parameter(answer, 1);
            _contact = Convert.ToInt32(Coding.Response.Get_Parameter(answer, 3));
            for (int i = 4; Coding.Response.Get_Parameter(answer, i) != null; i++)
                _admin |= Coding.Response.Get_Parameter(answer, i) == "Admin";
            answer = _service.CallService(_uid, LORDELIX.Opus.Nucleus.WebService.ServiceMethods.Request, Nucleus.Core.Request.MainType.User, Nucleus.Core.Request.Type.UserSettings, out error, _contact.ToString());
            // The user is the first row of the first table. Its columns feed the status text and
            // the hubs' user fields.
            _user = Coding.Response.Get_DataSet(answer).Tables[0].Rows[0];
            answer = _service.CallService(_uid, LORDELIX.Opus.Nucleus.WebService.ServiceMethods.Request, Nucleus.Core.Request.MainType.setting, Nucleus.Core.Request.Type.languageTexts, out error, Convert.ToString(_user["language"]), "False");
            // The texts are optional. Without them _texts stays empty and Text falls back to the
            // key.
            if (error == null)
                foreach (DataRow row in Coding.Response.Get_DataSet(answer).Tables[0].Rows)
                    _texts[row["key"].ToString()] = row["text"].ToString();
            Console.WriteLine("signed in: " + user + " contact " + _contact + (_admin ? " admin" : ""));
            return true;
        }

        static string Text(string key, params string[] replaceValues)
        {
            // An unknown key is returned as the text itself. #1, #2, ... are replaced by the
            // values in order, so "#1 of #2" with ("3", "5") gives "3 of 5". A null array leaves
            // the text unchanged.
            string text = _texts.ContainsKey(key) ? (string)_texts[key] : key;
            for (int i = 0; replaceValues != null && i < replaceValues.Length; i++)
                text = text.Replace("#" + (i + 1), replaceValues[i]);
            return text;
        }

        static void ToolTip(int type, string caption, string message)
        {
            Console.WriteLine("tooltip " + type + ": " + caption + ": " + message);
            // Type 3 shows red, 2 orange, and anything else green.
            _status.Items.Add(new ToolStripStatusLabel(caption + ": " + message) { ForeColor = type == 3 ? Color.Red : type == 2 ? Color.DarkOrange : Color.DarkGreen });
            // The strip keeps at most three items: the user's name at index 0 and the two newest
            // tips. Index 1 is always the oldest tip.
            while (_status.Items.Count > 3)
                _status.Items.RemoveAt(1);
        }

        static bool PlaySound(string sound)
        {
            Console.WriteLine("sound: " + sound);
            Console.Beep();
            return true;
        }

        static void WireHubs()
        {
            PatternCore.OnShowToolTip += ToolTip;
            PatternCore.OnGetLoadedText += Text;
            PatternCore.SetActiveForm += form => { };
            PatternCore.SetMainWindowText += text => _shell.Text = "Opus" + text;
            PatternCore.OnRemoveMenuItem += form => { };
            PatternCore.GetUserIdentity += () => _uid;
            PatternCore.GetLoadedLanguage += () => Convert.ToInt32(_user["language"]);
            PatternCore.OnGetDebugMode += () => false;
            PatternCore.GetWebService += () => _service;
            PatternCore.User.GetField += key => Convert.ToString(_user[key]);
            // Only the Pattern hub maps "land" to the "country" column; the other hubs look up the
            // key as given.
            PatternCore.User.GetFieldInt += key => Convert.ToInt32(_user[key == "land" ? "country" : key]);
            PatternCore.User.UserIsAdmin += () => _admin;
            PatternCore.TraceObject.TraceError += text => Console.WriteLine("error: " + text);
            PatternCore.TraceObject.TraceWarning += text => Console.WriteLine("warning: " + text);

            PrintCore.OnShowToolTip += ToolTip;
            PrintCore.OnGetLoadedText += Text;
            PrintCore.GetLoadedTexts += () => _texts;
            PrintCore.GetUserIdentity += () => _uid;
            PrintCore.GetWebService += () => _service;
            PrintCore.OnPlaySound += PlaySound;
            PrintCore.User.GetFieldInt += key => Convert.ToInt32(_user[key]);

            ToolsCore.OnShowToolTip += ToolTip;
            ToolsCore.OnGetLoadedText += Text;
            ToolsCore.GetUserIdentity += () => _uid;
            ToolsCore.GetWebService += () => _service;
            ToolsCore.GetApplicationPath += () => Path.Combine(Path.GetTempPath(), "OpusMinorExample");
            ToolsCore.GetUploadBytes += () => 32 * 1024;
            ToolsCore.SetCheckUserStateOnServer += check => Console.WriteLine("user state check " + (check ? "on" : "off"));
            ToolsCore.User.GetFieldInt += key => Convert.ToInt32(_user[key]);
            ToolsCore.User.UserIsAdmin += () => _admin;

            // Only the first line of a warning is printed.
            AddInCore.TraceObject.TraceWarning += text => Console.WriteLine("add-in warning: " + text.Split('\n')[0]);
        }

        static void Open(string dialog, string folder)
        {
            Control content;
            switch (dialog)
            {
                case "addins":
                    var list = new ListBox();
                    // Without a folder, the add-ins are listed from "addins" under the program's
                    // folder.
                    foreach (var addIn in LORDELIX.Opus.Minor.AddIn.AddIn.GetAddInList(folder ?? Path.Combine(Application.StartupPath, "addins")))
                        list.Items.Add(addIn.ToString());
                    content = list;
                    break;
                case "letters": content = new frmLetterCustomer(); break;
                case "payment": content = new frmLetterPayment(); break;
                case "barcode": content = new frmBarcode_Scan(); break;
                case "settings": content = DialogSettingsHost(); break;
                case "manufacturer": content = ManufacturerPicker(); break;
                case "database": content = new frmDatabaseEditor(); break;
                case "explorer":
                    // Shares load before the control is shown: entering its file list needs the share's tree.
                    var explorer = new ucServerExplorer(_service) { _ServerUserID = _uid, _Parent = _shell };
                    explorer.LoadData();
                    content = explorer;
                    break;
                default:
                    Console.Error.WriteLine("unknown dialog " + dialog);
                    return;
            }
            AddTab(dialog, content);
        }

        static TabPage AddTab(string title, Control content)
        {
            var page = new TabPage(title);
            Form form = content as Form;
            if (form != null)
            {
                // A Form must stop being top-level before it can go into a TabPage, because
                // WinForms throws otherwise. Closing the form removes its tab.
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                form.FormClosed += delegate { _tabs.TabPages.Remove(page); };
            }
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            _tabs.TabPages.Add(page);
            _tabs.SelectedTab = page;
            // An embedded Form stays hidden until shown.
            content.Show();
            return page;
        }

        /// <summary>The per-user settings of the customer-letter dialog, edited in ucViewDialogSettings inside its popup.</summary>
        static Control DialogSettingsHost()
        {
            var settings = new DialogSettings("frmLetterCustomer");
            var panel = new Panel();
            var button = new Button { Text = "Einstellungen…", AutoSize = true, Location = new Point(10, 10) };
            var label = new Label { AutoSize = true, Location = new Point(10, 45) };
            panel.Controls.Add(button);
            panel.Controls.Add(label);
            // When Read returns false, a message is shown instead of the keys and values.
            Action show = () => label.Text = settings.Read()
                ? string.Join(Environment.NewLine, settings.Get_Keys().Select(k => k + " = " + settings.Get(k)).ToArray())
                : "Einstellungen konnten nicht gelesen werden";
            show();
            settings.Column_Add("fpclient", "Kunde");
            settings.Column_Add("print", "Drucken");
            settings.Column_Add("firma", "Firma");
            button.Click += delegate
            {
                var popup = new PopupControl.Popup(new ucViewDialogSettings(settings));
                // After the popup closes, the settings are read and shown again, so changes made
                // there appear.
                popup.Closed += delegate { show(); };
                popup.Show(button, new Point(0, button.Height));
            };
            return panel;
        }

        /// <summary>
        /// The role/program picker for one manufacturer: countries, its configurations (roles, each allowed in the
        /// countries of the dealers that carry the manufacturer) and its programs come from the server's tables.
        /// </summary>
        static Control ManufacturerPicker()
        {
            // All four queries take this manufacturer through @m.
            const int manufacturer = 1;
            var com = new Communication(_uid) { WebService = _service };
            ServerRequest sr = com.CreateServerRequest();
            sr.AddRequestObject(sr.CreateRequestObject("select guid, land from tbCountry"));
            RequestObject ro = sr.CreateRequestObject("select guid, name from tbConfiguration where manufacturer = @m");
            ro.AddSQLParameter("@m", DbType.Int32, manufacturer);
            sr.AddRequestObject(ro);
            ro = sr.CreateRequestObject("select distinct c.country from tbCustomerDelivery_Manufacturer cdm inner join tbCustomerDelivery cd on cd.kdnr_dh = cdm.customerdelivery inner join tbContact c on c.guid = cd.adress where cdm.manufacturer = @m");
            ro.AddSQLParameter("@m", DbType.Int32, manufacturer);
            sr.AddRequestObject(ro);
            ro = sr.CreateRequestObject("select id, program from tbDeliveryTime_Program where manufacturer_id = @m");
            ro.AddSQLParameter("@m", DbType.Int32, manufacturer);
            sr.AddRequestObject(ro);
            // All four queries go in one round trip. The indexes below follow the order they were
            // added: 0 countries, 1 configurations, 2 dealer countries, 3 programs.
            sr = com.Response_Get(sr);

            var countries = sr.RequestObjects[0].Result.Tables[0].Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["guid"]), r => r["land"].ToString());
            var dealerCountries = sr.RequestObjects[2].Result.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["country"])).ToList();
            // Each role gets its own copy of the dealer countries, so changing one role's list
            // leaves the others alone.
            var roles = sr.RequestObjects[1].Result.Tables[0].Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["guid"]),
                r => new frmSelectManufacturerInfo.RoleInfo { _ID = Convert.ToInt32(r["guid"]), _Name = r["name"].ToString(), _CountryList = new List<int>(dealerCountries) });
            var programs = sr.RequestObjects[3].Result.Tables[0].Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["id"]), r => r["program"].ToString());
            var info = new frmSelectManufacturerInfo.ManufacturerInfo { _ID = manufacturer };

            var split = new SplitContainer { Orientation = Orientation.Vertical };
            // Both pickers share the same dictionaries and write into the same info. The close
            // handlers print what each left there.
            var roleForm = new frmSelectManufacturerInfo(true, countries, roles, programs, info) { TopLevel = false, Dock = DockStyle.Fill };
            var programForm = new frmSelectManufacturerInfo(false, countries, roles, programs, info) { TopLevel = false, Dock = DockStyle.Fill };
            roleForm._OnClosed += () => Console.WriteLine("roles: country " + info._Country + ", roles " + string.Join(",", info._Roles));
            programForm._OnClosed += () => Console.WriteLine("programs: " + string.Join(",", info._Programs));
            split.Panel1.Controls.Add(roleForm);
            split.Panel2.Controls.Add(programForm);
            roleForm.Show();
            programForm.Show();
            return split;
        }
    }
}
