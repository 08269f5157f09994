/*
 * Keeps one user's settings for one named dialog in memory and moves them to and from the server.
 * Read rebuilds the in-memory table under lowercased keys: defaults first, then the keys defined
 * for the dialog, then the user's stored values. Get, GetAsBoolean and Set then work only in
 * memory, and the Write overloads push one or all values through the spu_Opus_UserSettings
 * procedure. Columns are registered separately with Column_Add. Their visibility and order live as
 * pipe-separated lists inside the "notvisiblecolumns" and "columnsorder" settings, so the column
 * helpers only see what Read or Set put there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using LORDELIX.Opus.Nucleus;
using DevExpress.XtraGrid.Views.Grid;
namespace LORDELIX.Opus.Minor.Pattern
{
    /// <summary>
    /// DialogSettings class.
    /// </summary>
    public class DialogSettings
    {
        #region Instance fields.
        private String _dialogName = null;
        /// <summary>
        /// Backing store for Defaults; the property never hands out null and creates an empty
        /// dictionary on demand.
        /// </summary>
        private Dictionary<String, String> _defaults = null;
        /// <summary>
        /// Setting table keyed by lowercased key; Read replaces it wholesale, and every lookup
        /// lowercases the key it is given.
        /// </summary>
        private Dictionary<String, DialogSetting> _settings = new Dictionary<String, DialogSetting>();
        /// <summary>
        /// Registered columns, mapping column name to visible name; unlike the settings, keys here
        /// keep their case and are compared exactly.
        /// </summary>
        private Dictionary<String, String> _columns = new Dictionary<String, String>();
        /// <summary>
        /// Cached split of "columnsorder", filled on the first GetVisibleIndex call that finds the
        /// setting and not rebuilt afterwards.
        /// </summary>
        private List<string> _orderedColumns = new List<string>();
        #endregion
        #region Constructors.
        /// <summary>
        /// DialogSettings constructor.
        /// </summary>
        public DialogSettings()
        {
        }
        /// <summary>
        /// DialogSettings constructor.
        /// </summary>
        /// <param name="dialogName"></param>
        public DialogSettings(String dialogName)
        {
            this._dialogName = dialogName;
        }
        /// <summary>
        /// DialogSettings constructor.
        /// </summary>
        /// <param name="dialogName"></param>
        /// <param name="defaults"></param>
        public DialogSettings(String dialogName, Dictionary<String, String> defaults)
        {
            this._dialogName = dialogName;
            // Goes through the property, so a null dictionary is replaced by an empty one.
            this.Defaults = defaults;
        }
        #endregion
        #region Properties.
        /// <summary>
        /// DialogName property.
        /// </summary>
        public String DialogName
        {
            get
            {
                return this._dialogName;
            }
            set
            {
                this._dialogName = value;
            }
        }
        /// <summary>
        /// Defaults property.
        /// </summary>
        public Dictionary<String, String> Defaults
        {
            get
            {
                if (this._defaults == null)
                {
                    this._defaults = new Dictionary<String, String>();
                }
                return this._defaults;
            }
            set
            {
                // Null becomes a fresh empty dictionary, so Read can enumerate Defaults without a
                // null check.
                if (value == null)
                {
                    this._defaults = new Dictionary<String, String>();

                    return;
                }
                this._defaults = value;
            }
        }
        #endregion
        #region Subclasses.
        /// <summary>
        /// ColumnDataTypes enumeration.
        /// </summary>
        public enum ColumnDataTypes
        {
            /// <summary>
            /// Read casts the integer dataType column straight to this enum, so these numbers must
            /// match the values stored on the server; a number outside them still casts without
            /// error.
            /// </summary>
            String = 1,
            Boolean = 2
        }
        #endregion
        /// <summary>
        /// Read method, read all settings for specific dialog.
        /// </summary>
        /// <returns></returns>
        public Boolean Read()
        {
            string sKey = null;
            string sValue = null;
            ColumnDataTypes colType = ColumnDataTypes.String;

            // The table is cleared before contacting the server. If the call fails or reports an
            // error, the instance is left with no settings at all, not even the defaults.
            this._settings = new Dictionary<String, DialogSetting>();

            ServerCom.Communication com = new ServerCom.Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerCom.Server_Requests.ServerRequest sr = new ServerCom.Server_Requests.ServerRequest();
            ServerCom.Server_Requests.RequestObject ro;
            // The first query lists every key defined for the dialog with its data type. Its
            // result is read below as RequestObjects[0], so the order of the AddRequestObject
            // calls matters.
            ro = sr.CreateRequestObject("SELECT sk.[key], sdk.[dataType] FROM tbSettings_Dialogs sd INNER JOIN tbSettings_Dialog_Keys sdk ON sd.guid = sdk.dialogId INNER JOIN tbSettings_Keys sk ON sdk.keyId = sk.guid WHERE sd.[name] = @dialogName");
            ro.AddSQLParameter("@dialogName", DbType.String, this._dialogName);
            sr.AddRequestObject(ro);
            // The second query returns only the values this user has stored for the dialog, read
            // below as RequestObjects[1].
            ro = sr.CreateRequestObject("SELECT sk.[key], sv.[value], sdk.[dataType] FROM tbSettings_Values sv INNER JOIN tbSettings_Dialog_Keys sdk ON sv.dialogKeyId = sdk.guid INNER JOIN tbSettings_Dialogs sd ON sdk.dialogId = sd.guid INNER JOIN tbSettings_Keys sk ON sdk.keyId = sk.guid WHERE sd.[name] = @dialogName AND sv.userId = @userId");
            ro.AddSQLParameter("@dialogName", DbType.String, this._dialogName);
            ro.AddSQLParameter("@userId", DbType.Int32, Core.User._Guid);
            sr.AddRequestObject(ro);

            bool[] b = { false };
            sr = com.Response_Get(sr, false, b);
            // No response, or an error on either query, makes Read return false before any setting
            // is filled in.
            if (sr == null)
                return false;
            foreach (ServerCom.Server_Requests.RequestObject ro2 in sr.RequestObjects)
            {
                if (ro2.HasError == true)
                {
                    return false;
                }
            }
            // Defaults go in first, as String settings; two default keys that differ only in case
            // collide after lowercasing and make Add throw.
            foreach (String as2 in this.Defaults.Keys)
            {
                this._settings.Add(as2.ToLower(), new DialogSetting(this.Defaults[as2]));
            }
            // Dialog keys only add entries not already present, with a null value, so a default
            // keeps both its value and its String type here.
            foreach (DataRow br in sr.RequestObjects[0].Result.Tables[0].Rows)
            {
                sKey = br["key"].ToString().ToLower();
                colType = (ColumnDataTypes)Convert.ToInt32(br["dataType"]);

                if (!this._settings.ContainsKey(sKey))
                {
                    this._settings.Add(sKey, new DialogSetting(null, colType));
                }
            }
            // User values override both value and type, whether the key came from defaults or the
            // dialog. Example: default "ShowGrid"="1", dialog row showgrid type 2, user row
            // showgrid "0" type 2 gives value "0" and type Boolean.
            foreach (DataRow br in sr.RequestObjects[1].Result.Tables[0].Rows)
            {
                sKey = br["key"].ToString().ToLower();
                // The stored value is lowercased as well as the key, so every value read back,
                // including column lists, arrives in lower case.
                sValue = br["value"].ToString().ToLower();
                colType = (ColumnDataTypes)Convert.ToInt32(br["dataType"]);

                if (!this._settings.ContainsKey(sKey))
                {
                    this._settings.Add(sKey, new DialogSetting(sValue, colType));
                }
                else
                {
                    this._settings[sKey].Value = sValue;
                    this._settings[sKey].DataType = colType;
                }
            }
            return true;
        }
        #region Column Methods
        /// <summary>
        /// Column_Add method, add all needed columns.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="visibleName"></param>
        public void Column_Add(String name, String visibleName)
        {
            // Adds the column or, if the name is already registered, replaces its visible name;
            // the name is matched case-sensitively.
            if (!this._columns.ContainsKey(name))
            {
                this._columns.Add(name, visibleName);

                return;
            }
            this._columns[name] = visibleName;
        }
        /// <summary>
        /// Column_IsVisible method, check if column of interest is visible.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Boolean Column_IsVisible(String name)
        {
            // Columns hidden by the user are kept as one pipe-separated value under this key.
            String sKey = "notvisiblecolumns";

            // Without the setting, or with an empty value, every column counts as visible.
            // Example: the value "name|date" makes "Date" invisible because the match ignores
            // case, while "amount" stays visible.
            if (this._settings.ContainsKey(sKey))
            {
                String sValue = this._settings[sKey].Value;

                if (String.IsNullOrEmpty(sValue))
                {
                    return true;
                }
                List<String> lItems = new List<String>(sValue.Split(new String[] { "|" }, StringSplitOptions.RemoveEmptyEntries));

                if (lItems.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    return false;
                }

                return true;
            }

            return true;
        }
        /// <summary>
        /// Column_GetNames method, get names of all columns.
        /// </summary>
        /// <returns></returns>
        public List<String> Column_GetNames()
        {
            // Returns a new list, so callers can change it without touching the registered
            // columns.
            List<String> lColumns = new List<String>();

            foreach (String sColumn in this._columns.Keys)
            {
                lColumns.Add(sColumn);
            }

            return lColumns;
        }
        /// <summary>
        /// Column_GetVisibleName method, get visible name of column of interest.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public String Column_GetVisibleName(String name)
        {
            // Unregistered names come back unchanged, so the column name doubles as its caption.
            if (!this._columns.ContainsKey(name))
            {
                return name;
            }
            return this._columns[name];
        }
        /// <summary>
        /// Column_MakeInvisible method, make column of interest invisible.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="invisible"></param>
        /// <param name="write"></param>
        public void Column_MakeInvisible(String name, Boolean invisible, Boolean write)
        {
            String sKey = "notvisiblecolumns";

            // Only columns registered through Column_Add can be hidden or shown, and nothing
            // changes unless a "notvisiblecolumns" setting already exists from Read or an earlier
            // Set.
            if (!this._columns.ContainsKey(name))
            {
                return;
            }
            if (this._settings.ContainsKey(sKey))
            {
                String sValue = this._settings[sKey].Value;

                if (String.IsNullOrEmpty(sValue))
                {
                    sValue = String.Empty;
                }

                // Empty entries from doubled pipes are dropped before the list is changed.
                List<String> lItems = new List<String>(sValue.Split(new String[] { "|" }, StringSplitOptions.RemoveEmptyEntries));

                // Hiding adds the name once, compared case-insensitively; showing removes every
                // entry equal to it in any case. Example: "name|date" with Date shown again
                // becomes "name".
                if (invisible)
                {
                    if (!lItems.Contains(name, StringComparer.OrdinalIgnoreCase))
                    {
                        lItems.Add(name);
                    }
                }
                else
                {
                    lItems.RemoveAll(s => String.Equals(s, name, StringComparison.OrdinalIgnoreCase));
                }
                // Rejoins the entries with "|" starting from null, so an empty list stores null
                // rather than an empty string.
                sValue = null;

                foreach (String s in lItems)
                {
                    if (!String.IsNullOrEmpty(sValue))
                    {
                        sValue += "|";
                    }
                    sValue += s;
                }
                // With write set, the value is persisted through Write, which also updates memory.
                // Otherwise only the in-memory value changes, and a later Write call is needed to
                // keep it.
                if (write)
                {
                    this.Write(sKey, sValue);
                }
                else
                {
                    this.Set(sKey, sValue);
                }
            }
        }
        #endregion
        #region Get Methods
        /// <summary>
        /// Get method, get value of setting of interest.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public String Get(String key)
        {
            // An absent key gives null, which callers must tell apart from an empty value.
            if (!this._settings.ContainsKey(key.ToLower()))
            {
                return null;
            }
            String sValue = this._settings[key.ToLower()].Value;

            if (String.IsNullOrEmpty(sValue))
            {
                // An empty Boolean setting is reported as "1", so a Boolean key the user never
                // stored reads as set.
                if (this._settings[key.ToLower()].DataType == ColumnDataTypes.Boolean)
                {
                    sValue = "1";
                }
            }
            return sValue;
        }
        /// <summary>
        /// GetAsBoolean method, get value as boolean from setting of interest.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bDefault"></param>
        /// <returns></returns>
        public Boolean GetAsBoolean(String key, Boolean bDefault = false)
        {
            String sKey = key.ToLower();

            // Only the exact strings "1" and "0" are recognized; anything else, such as "true", a
            // null value or a missing key, yields bDefault. Unlike Get, an empty Boolean value is
            // not turned into "1" here.
            if (!this._settings.ContainsKey(sKey))
            {
                return bDefault;
            }

            DialogSetting ds = this._settings[sKey];
            
            if (ds == null)
            {
                return bDefault;
            }
            if (ds.Value == "1")
            {
                return true;
            }
            if (ds.Value == "0")
            {
                return false;
            }

            return bDefault;
        }
        /// <summary>
        /// Get_DataType method, get data type of setting of interest.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ColumnDataTypes Get_DataType(String key)
        {
            // Missing keys report String, the same type Set gives new entries.
            if (!this._settings.ContainsKey(key.ToLower()))
            {
                return ColumnDataTypes.String;
            }

            return this._settings[key.ToLower()].DataType;
        }
        /// <summary>
        /// Get_Keys method, get all keys.
        /// </summary>
        /// <returns></returns>
        public List<String> Get_Keys()
        {
            List<String> lKeys = new List<String>();

            // Keys come back in their lowercased form, in a new list.
            foreach (String sKey in this._settings.Keys)
            {
                lKeys.Add(sKey);
            }
            return lKeys;
        }
        /// <summary>
        /// Get_VisibleName method, get visible name from setting of interest.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public String Get_VisibleName(String key)
        {
            // Settings created by Read and Set carry no visible name, so for them the key itself,
            // in the caller's casing, is passed to Core.GetLoadedText as the text to look up.
            if (!this._settings.ContainsKey(key.ToLower()))
            {
                return Core.GetLoadedText(key);
            }

            if (String.IsNullOrEmpty(this._settings[key.ToLower()].VisibleName))
            {
                return Core.GetLoadedText(key);
            }

            // A visible name is looked up as text too, rather than returned as it stands.
            return Core.GetLoadedText(this._settings[key.ToLower()].VisibleName);
        }
        #endregion
        #region Set and Write Methods
        /// <summary>
        /// Set method, set value of specific setting.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Set(String key, String value)
        {
            // A new key is added with the String type; an existing key keeps its data type and
            // visible name and only gets the new value.
            if (!this._settings.ContainsKey(key.ToLower()))
            {
                this._settings.Add(key.ToLower(), new DialogSetting(value));

                return;
            }
            this._settings[key.ToLower()].Value = value;
        }
        /// <summary>
        /// Write method, write value of specific setting to database.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public Boolean Write(String key, String value)
        {
            // Memory is updated first, so the value stays set locally even when the server call
            // below fails.
            this.Set(key, value);

            ServerCom.Communication com = new ServerCom.Communication(Core.UserIdentity);
            com.WebService = Core.WebService;
            ServerCom.Server_Requests.ServerRequest sr = new ServerCom.Server_Requests.ServerRequest();
            ServerCom.Server_Requests.RequestObject ro = sr.CreateRequestObject("spu_Opus_UserSettings", true);
            // The parameters match those sent by the parameterless Write. Here, though, the key
            // goes out in the caller's casing, while that overload sends the lowercased keys.
            ro.AddSQLParameter("@action", DbType.Int32, 1);
            ro.AddSQLParameter("@dialogName", DbType.String, this._dialogName);
            ro.AddSQLParameter("@userId", DbType.Int32, Core.User._Guid);
            ro.AddSQLParameter("@key", DbType.String, key);
            // A null or empty value is sent by leaving @value out entirely.
            if (!String.IsNullOrEmpty(value))
            {
                ro.AddSQLParameter("@value", DbType.String, value);
            }
            sr.AddRequestObject(ro);

            bool[] b = { false };
            sr = com.Response_Get(sr, false, b);
            // Returns false when no response arrives or any request object reports an error; the
            // local value set above is not rolled back.
            if (sr == null)
                return false;
            foreach (ServerCom.Server_Requests.RequestObject ro2 in sr.RequestObjects)
            {
                if (ro2.HasError == true)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Write method, write setting value to database without parameter.
        /// </summary>
        /// <returns></returns>
        public Boolean Write()
        {
            ServerCom.Server_Requests.RequestObject r;
            String value = null;
            ServerCom.Communication c = new ServerCom.Communication(Core.UserIdentity);
            c.WebService = Core.WebService;
            ServerCom.Server_Requests.ServerRequest sr = new ServerCom.Server_Requests.ServerRequest();
            sr.UseDhNi = true;

            // One procedure call per setting, all batched in one server request, so every key is
            // written, including unchanged defaults.
            foreach (String key in this._settings.Keys)
            {
                value = this._settings[key].Value;
                r = sr.CreateRequestObject("spu_Opus_UserSettings", true);
                r.AddSQLParameter("@action", DbType.Int32, 1);
                r.AddSQLParameter("@dialogName", DbType.String, this._dialogName);
                r.AddSQLParameter("@userId", DbType.Int32, Core.User._Guid);
                r.AddSQLParameter("@key", DbType.String, key);
                // As in the single-key Write, an empty value sends no @value parameter.
                if (!String.IsNullOrEmpty(value))
                {
                    r.AddSQLParameter("@value", DbType.String, value);
                }
                sr.AddRequestObject(r);
            }
            bool[] b = { false };
            sr = c.Response_Get(sr, false, b);
            // A single failing request object makes the whole method return false, without saying
            // which key failed.
            if (sr == null)
                return false;
            foreach (ServerCom.Server_Requests.RequestObject ro in sr.RequestObjects)
            {
                if (ro.HasError == true)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Returns the position of fieldName in the pipe-separated "columnsorder" setting, or -1
        /// when it is not listed or the setting is missing.
        /// </summary>
        public int GetVisibleIndex(string fieldName)
        {
            // The list is built only while empty, so once filled it is not refreshed by later Read
            // or Set calls. If the setting is missing, the list stays empty and is checked again
            // on the next call.
            if (this._orderedColumns.Count == 0)
            {
                DialogSetting d = null;
                if (this._settings.ContainsKey("columnsorder") == true)
                {
                    d = this._settings["columnsorder"];

                    if (d.Value != null)
                    {
                        char[] c = new char[] { '|' };
                        // Trim applies to the whole value, not to each entry, and empty entries
                        // are kept, so "a||b" puts b at index 2.
                        string[] split = d.Value.Trim().Split(c);

                        if (split.Length > 0)
                        {
                            foreach (string s in split)
                            {
                                this._orderedColumns.Add(s);
                            }
                        }
                    }
                }
            }

            // IndexOf compares case-sensitively. Because Read lowercases stored values, "Name"
            // finds no match in "name|date" and yields -1, while "date" yields 1.
            int ret = this._orderedColumns.IndexOf(fieldName);
            return ret;
        }
    }
}
