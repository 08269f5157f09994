// Opus server stand-in: the ServerCom tunnel (Universal/Get: SQL, stored procedures, specific
// requests; server.md §1.7, §2.E, §3), the dealer files (.dht through 008's DHTables) and the
// ServerExplorer's share requests (§2.C).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORDELIX.Cypher;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Minor.Forms.Controls;
using LORDELIX.Opus.Minor.Tools;
using LORDELIX.Opus.ServerCom.Server_Requests;
using LORDELIX.Opus.Transferro.Print;
using ErrorCodes = LORDELIX.Opus.Nucleus.Core.Error.Codes;
using ComponentType = LORDELIX.Opus.Nucleus.Core.ComponentTypes.Type;

namespace OpusServer
{
    public sealed partial class OpusService
    {
        #region Tunnel (E1)

        private string Tunnel(Coding.Request r)
        {
            string xml = Hash.DecryptMessage(P(r, 1) ?? "", "REQUEST_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512);
            if (xml == null)
                return Error(ErrorCodes.ParameterError);
            var request = (ServerRequest)BaseClass._Deserialze(typeof(ServerRequest), xml);
            if (!request.CCS())
                return Error(ErrorCodes.AccessDenied);
            ServerRequest inner = request.Convert_FromDhNi();
            Session s = GetSession(r.UID);
            foreach (RequestObject ro in inner.RequestObjects)
            {
                try
                {
                    Run(s, ro);
                }
                catch (Exception e)
                {
                    ro.Error = e.Message;
                }
            }
            inner.UseDhNi = request.UseDhNi;
            string reply = inner.Convert_ToDhNi().Serialize();
            return Coding.Response.Make(Hash.EncryptMessage(reply, "RESPONSE_ENCRYPTION_KEY", Hash.HashAlgorithm.SHA512));
        }

        private void Run(Session s, RequestObject ro)
        {
            if (ro.IsSpecificRequest)
            {
                SpecificRequest sr = ro.SpecificRequest;
                DataSet result = Specific(s, sr.TypeMain, sr.TypeSub, sr.Parameters.Select(p => p == null ? null : p.ToString()).ToList());
                var w = new StringWriter();
                result.WriteXml(w, XmlWriteMode.WriteSchema);
                sr.Result = w.ToString();
                return;
            }
            var parameters = new Dictionary<string, object>();
            foreach (SqlParameter p in ro.Parameter)
                parameters[p.Name] = Coerce(p.Type, p.Value);
            if (ro.IsStoredProcedure)
                ro.Result = Procedure(s, ro.SQL, parameters);
            else
                ro.Result = _store.Query(ro.SQL, parameters);
        }

        /// <summary>The parameter's value converted to its declared DbType (a client may send "5" for an Int32).</summary>
        private static object Coerce(DbType type, object value)
        {
            if (value == null)
                return DBNull.Value;
            switch (type)
            {
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                    return Convert.ToInt64(value);
                case DbType.String:
                case DbType.AnsiString:
                    return Convert.ToString(value);
                case DbType.DateTime:
                case DbType.Date:
                    return Convert.ToDateTime(value);
                case DbType.Boolean:
                    return Convert.ToBoolean(value) ? 1 : 0;
                case DbType.Double:
                case DbType.Decimal:
                    return Convert.ToDouble(value);
                default:
                    return value;
            }
        }

        #endregion

        #region Stored procedures (S18-S20)

        private sealed class StoredProcedure
        {
            public string[][] Parameters; // name, data type
            public Func<Session, Dictionary<string, object>, DataSet> Run;
        }

        private Dictionary<string, StoredProcedure> _procedures;

        private Dictionary<string, StoredProcedure> Procedures
        {
            get
            {
                if (_procedures == null)
                    _procedures = new Dictionary<string, StoredProcedure>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "spu_Opus_UserSettings", new StoredProcedure {
                            Parameters = new[] { new[] { "@action", "int" }, new[] { "@dialogName", "nvarchar" }, new[] { "@userId", "int" }, new[] { "@key", "nvarchar" }, new[] { "@value", "nvarchar" } },
                            Run = UserSettingsProcedure } },
                        { "spu_Opus_StoredProcedures_Get", new StoredProcedure { Parameters = new string[0][], Run = (s, p) => ProceduresList() } },
                        { "spu_Opus_DealersByCountry", new StoredProcedure {
                            Parameters = new[] { new[] { "@country", "int" } },
                            Run = (s, p) => _store.Query("select cd.kdnr_dh, c.firma, c.ort, co.land from tbCustomerDelivery cd inner join tbContact c on cd.adress = c.guid " +
                                "inner join tbCountry co on c.country = co.guid where co.guid = @country order by cd.kdnr_dh", p) } },
                    };
                return _procedures;
            }
        }

        private DataSet Procedure(Session s, string name, Dictionary<string, object> parameters)
        {
            StoredProcedure sp;
            if (name == null || !Procedures.TryGetValue(name.StartsWith("dbo.") ? name.Substring(4) : name, out sp))
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            foreach (string p in parameters.Keys)
                if (!sp.Parameters.Any(d => d[0].Equals(p, StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("Procedure " + name + " has no parameter named " + p + ".");
            return sp.Run(s, parameters);
        }

        /// <summary>
        /// spu_Opus_UserSettings: @action 1 writes @value (absent = empty) of @key for the user in the
        /// dialog's settings, making the dialog and key rows when missing.
        /// </summary>
        private DataSet UserSettingsProcedure(Session s, Dictionary<string, object> p)
        {
            Func<string, object> get = n => p.ContainsKey(n) ? p[n] : null;
            if (Convert.ToInt32(get("@action")) != 1)
                throw new ArgumentException("@action " + get("@action") + " is not supported.");
            object dialog = get("@dialogName"), key = get("@key"), user = get("@userId"), value = get("@value");
            if (dialog == null || key == null || user == null)
                throw new ArgumentException(ErrorCodes.ParameterError.ToString());
            _store.Execute("insert into tbSettings_Dialogs (name) select @p0 where not exists (select 1 from tbSettings_Dialogs where name = @p0)", dialog);
            _store.Execute("insert into tbSettings_Keys ([key]) select @p0 where not exists (select 1 from tbSettings_Keys where [key] = @p0)", key);
            object dialogId = _store.Scalar("select guid from tbSettings_Dialogs where name = @p0", dialog);
            object keyId = _store.Scalar("select guid from tbSettings_Keys where [key] = @p0", key);
            _store.Execute("insert into tbSettings_Dialog_Keys (dialogId, keyId, dataType) select @p0, @p1, 1 where not exists (select 1 from tbSettings_Dialog_Keys where dialogId = @p0 and keyId = @p1)", dialogId, keyId);
            object dialogKey = _store.Scalar("select guid from tbSettings_Dialog_Keys where dialogId = @p0 and keyId = @p1", dialogId, keyId);
            _store.Execute("delete from tbSettings_Values where dialogKeyId = @p0 and userId = @p1", dialogKey, user);
            _store.Execute("insert into tbSettings_Values (dialogKeyId, userId, value) values (@p0, @p1, @p2)", dialogKey, user, value == DBNull.Value ? "" : value ?? "");
            return new DataSet();
        }

        /// <summary>spu_Opus_StoredProcedures_Get: [0] the parameters (INFORMATION_SCHEMA.PARAMETERS-like), [1] the procedures.</summary>
        private DataSet ProceduresList()
        {
            var ds = new DataSet();
            DataTable parameters = ds.Tables.Add("Parameters");
            parameters.Columns.Add("SPECIFIC_NAME");
            parameters.Columns.Add("ORDINAL_POSITION", typeof(int));
            parameters.Columns.Add("PARAMETER_NAME");
            parameters.Columns.Add("DATA_TYPE");
            DataTable routines = ds.Tables.Add("Routines");
            routines.Columns.Add("routinename");
            foreach (var sp in Procedures.OrderBy(p => p.Key))
            {
                routines.Rows.Add(sp.Key);
                for (int i = 0; i < sp.Value.Parameters.Length; i++)
                    parameters.Rows.Add(sp.Key, i + 1, sp.Value.Parameters[i][0], sp.Value.Parameters[i][1]);
            }
            return ds;
        }

        #endregion

        #region Specific requests (E2-E8)

        private DataSet Specific(Session s, string main, string sub, List<string> p)
        {
            if (s == null)
                throw new UnauthorizedAccessException(ErrorCodes.LogOnError.ToString());
            switch (main + "/" + sub)
            {
                case "Type_Dealer_Function/Dealer_Function_DealerVersionCheck":
                    return DownloadData(s, Convert.ToInt32(p[2]), Convert.ToInt32(p[3]), p.Skip(4).Select(v => Convert.ToInt32(v)).ToList());
                case "Printporcess/PrintCustomerLetter":
                    return LetterData(p.Count > 0 && p[0] == "1");
                case "Printporcess/PrintChangeToPrintJobNoUser":
                case "PRINT/PRINT_CONTAINER":
                    return PrintJobs(s, p[0]);
                case "PRINT/PRINT_PAYMENT":
                    return PaymentData(p);
                case "TALBUSS/INSERT":
                    return TicketData(s, p);
            }
            throw new NotSupportedException(ErrorCodes.MethodNotImplemented.ToString());
        }

        private DataTable Select(string sql, params object[] values)
        {
            return _store.Table(sql, values).Copy();
        }

        private static DataTable Empty(params string[] columns)
        {
            var t = new DataTable();
            foreach (string c in columns)
                t.Columns.Add(c);
            return t;
        }

        private static DataSet Tables(params DataTable[] tables)
        {
            var ds = new DataSet("Result");
            for (int i = 0; i < tables.Length; i++)
            {
                tables[i].TableName = "t" + i;
                ds.Tables.Add(tables[i]);
            }
            return ds;
        }

        /// <summary>A13: the dealer's distributions, versions and manufacturers (7 tables).</summary>
        private DataSet DealerVersions(Session s, int kdnr)
        {
            if (!DealerAllowed(s, kdnr))
                throw new UnauthorizedAccessException(ErrorCodes.AccessDenied.ToString());
            const string dstrangs = "(select dstrang from tbCustomerDistribution where customer = @p0)";
            const string dversions = "(select guid from tbDistributionversion where dstrang in " + dstrangs + ")";
            return Tables(
                Select("select guid as dstrang, name, endcustomer from tbDistributionsstrang where guid in " + dstrangs + " order by guid", kdnr),
                Select("select dstrang as guid, guid as dversion, hv || '.' || nv || '.' || rv as dversionstring, cast(is_freed as text) as is_freed from tbDistributionversion where dstrang in " + dstrangs + " order by guid", kdnr),
                Select("select dvs.dversion, case when cdm.manufacturer is not null or m.[global] = 1 then 1 else 0 end as IsAssignedToDealer, m.name as mName, vs.name as vsName, " +
                       "v.hv, v.nv, v.rv, v.guid as version, m.guid as manufacturer, m.[global], m.directory from tbDistribution_Versionsstrang dvs " +
                       "inner join tbVersion v on dvs.version = v.guid inner join tbVersionsstrang vs on dvs.vstrang = vs.guid inner join tbManufacturer m on vs.manufacturer = m.guid " +
                       "left join tbCustomerDelivery_Manufacturer cdm on cdm.manufacturer = m.guid and cdm.customerdelivery = @p0 where dvs.dversion in " + dversions + " order by dvs.dversion, m.guid", kdnr),
                Empty("dversion"),
                Select("select adm from tbCustomerDelivery where kdnr_dh = @p0", kdnr),
                Select("select ifnull(pm2009, 0) as pm2009 from tbCustomerDelivery where kdnr_dh = @p0", kdnr),
                Select("select dvs.dversion, vs.manufacturer as manufacturer_id from tbDistribution_Versionsstrang dvs inner join tbVersionsstrang vs on dvs.vstrang = vs.guid " +
                       "inner join tbCustomerDelivery_Manufacturer cdm on cdm.manufacturer = vs.manufacturer and cdm.customerdelivery = @p0 where dvs.dversion in " + dversions, kdnr));
        }

        /// <summary>E2: everything a download of one distribution version needs (21 tables, server.md §2.E).</summary>
        private DataSet DownloadData(Session s, int kdnr, int dversion, List<int> versions)
        {
            if (!DealerAllowed(s, kdnr))
                throw new UnauthorizedAccessException(ErrorCodes.AccessDenied.ToString());
            object dstrang = _store.Scalar("select dv.dstrang from tbDistributionversion dv inner join tbCustomerDistribution cd on cd.dstrang = dv.dstrang and cd.customer = @p0 where dv.guid = @p1", kdnr, dversion);
            if (dstrang == null)
                throw new UnauthorizedAccessException(ErrorCodes.AccessDenied.ToString());
            // Manufacturer components of the requested versions, for manufacturers assigned to the dealer (or global).
            string version = "select {0} from tbDistribution_Versionsstrang dvs inner join tbVersion v on dvs.version = v.guid " +
                "inner join tbVersionsstrang vs on dvs.vstrang = vs.guid inner join tbManufacturer m on vs.manufacturer = m.guid " +
                "inner join tbVersion_Component vc on vc.version = v.guid inner join tbComponents c on vc.component = c.guid " +
                "left join tbConfiguration conf on conf.guid = vc.configuration " +
                "where dvs.dversion = @p1 and c.type = {1} and (m.[global] = 1 or exists (select 1 from tbCustomerDelivery_Manufacturer cdm where cdm.customerdelivery = @p0 and cdm.manufacturer = m.guid))" +
                (versions.Count > 0 ? " and vc.version in (" + string.Join(",", versions) + ")" : "");
            Func<string, ComponentType, DataTable> comps = (cols, type) => Select(string.Format(version, cols, (int)type), kdnr, dversion);

            DataTable t12 = Select("select compid as guid, crc, type, size, manufacturer, key_intern, directory, filename from tbComponentFiles");
            DataTable t0 = Select("select compid, name, component from tbDistribution_Component where dstrang is null");
            DataTable t1 = Select("select compid, dstrang, component, name from tbDistribution_Component where dstrang = @p0 and dversion is null", dstrang);
            DataTable t2 = Select("select compid, dstrang, dversion, component, name from tbDistribution_Component where dversion = @p0", dversion);
            DataTable t3 = comps("vs.manufacturer, m.key_intern, vc.compid, dvs.dversion, v.versionsstrang, vc.version, vc.component, vc.name, vc.logiccomp", ComponentType.Type_Component_Manufacturer_Weltanix);
            DataTable t4 = comps("vs.manufacturer, m.key_intern, v.versionsstrang, vc.version, vc.component, vc.name, vc.compid", ComponentType.Type_Component_Manufacturer_UserInerface);
            DataTable t5 = comps("vs.manufacturer, m.key_intern, v.versionsstrang, vc.version, vc.component, vc.configuration, conf.name as confName, conf.descr as confDescr, vc.name, vc.compid", ComponentType.Type_Component_Manufacturer);
            DataTable t18 = comps("dvs.dversion, vs.manufacturer, v.versionsstrang, vc.version, vc.component, vc.name, vc.inherit, vc.compid, 1 as state, m.key_intern", ComponentType.Type_Component_Manufacturer_Data_SemiGlobal);

            // Packet size: the setup and every component the dealer gets.
            var compids = new HashSet<string>(new[] { t0, t1, t2, t3, t4, t5, t18 }.SelectMany(t => t.Rows.Cast<DataRow>().Select(row => row["compid"].ToString())));
            compids.Add("setup");
            // The checksums of this download only: the updater takes every listed file it already has locally.
            foreach (DataRow row in t12.Rows.Cast<DataRow>().Where(row => !compids.Contains(row["guid"].ToString())).ToList())
                t12.Rows.Remove(row);
            DataTable t9 = Empty("type");
            t9.Columns.Add("size", typeof(long));
            t9.Rows.Add("all", t12.Rows.Cast<DataRow>().Sum(row => Convert.ToInt64(row["size"])));
            t9.Rows.Add("customerComponent", 0L);

            DataTable t19 = Select("select setup, [key], keyValue, dht from tbSetupKeys where dstrang = @p0", dstrang);
            foreach (DataRow row in t19.Rows)
                row["keyValue"] = Coding.Compress.CompressData(row["keyValue"].ToString());

            return Tables(t0, t1, t2, t3, t4, t5, Empty("unused"), Empty("unused"), Empty("unused"), t9,
                Select("select ds.name, dv.dstrang as distributionId, dv.hv, dv.nv, dv.rv, dv.vs from tbDistributionversion dv inner join tbDistributionsstrang ds on ds.guid = dv.dstrang where dv.guid = @p0", dversion),
                Empty("unused"), t12,
                Select("select filename from tbCustomerAdditional where customer = @p0", kdnr),
                Empty("unused"), Empty("unused"), Empty("unused"), Empty("unused"), t18, t19,
                Select("select customer, manufacturer, varfield from tbVarField where customer = @p0", kdnr));
        }

        /// <summary>E3: dealers (standard or adm) with their print flags unticked, templates, distributions and versions.</summary>
        private DataSet LetterData(bool adm)
        {
            DataTable dealers = Select("select cd.kdnr_dh, c.firma, co.land, c.plz, c.ort, c.strasse_haus, cd.fpclient from tbCustomerDelivery cd " +
                "inner join tbContact c on cd.adress = c.guid inner join tbCountry co on c.country = co.guid where cd.adm = @p0 order by cd.kdnr_dh", adm ? 1 : 0);
            dealers.Columns.Add("print", typeof(bool));
            foreach (DataRow row in dealers.Rows)
                row["print"] = false;
            return Tables(dealers,
                Select("select customerdelivery as kdnr_dh, manufacturer from tbCustomerDelivery_Manufacturer"),
                Select("select name from tbPrintTemplates where dir = 'letter'"),
                Select("select guid, name from tbDistributionsstrang"),
                Select("select guid, hv || '.' || nv || '.' || rv as vstring, dstrang from tbDistributionversion"));
        }

        /// <summary>E4/E6: a PrintContainer (compressed XML) becomes one print job per customer.</summary>
        private DataSet PrintJobs(Session s, string compressed)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(PrintContainer));
            PrintContainer container;
            using (var reader = new StringReader(Coding.Compress.DeCompressData(compressed)))
                container = (PrintContainer)serializer.Deserialize(reader);
            if (container.Customers == null || container.Customers.Count == 0)
                throw new ArgumentException(ErrorCodes.InsufficiendData.ToString());
            int first = Convert.ToInt32(_store.Scalar("select ifnull(max(guid), 0) + 1 from tbPrintJobs"));
            foreach (int customer in container.Customers)
                _store.Execute("insert into tbPrintJobs (template, printType, contact, customer, stateIdent, date_gen) values (@p0, @p1, @p2, @p3, @p4, datetime('now','localtime'))",
                    container.PrintTemplate, container.PrintType.ToString(), s.Contact, customer, container.StateIdent);
            if (container.GenerateTicket)
                foreach (int customer in container.Customers)
                    _store.Execute("insert into tbTickets (kind, ident, kdnr, contact, text, date_gen) values ('Print', @p0, @p1, @p2, @p3, datetime('now','localtime'))",
                        container.StateIdent, customer, s.Contact, container.PrintTemplate);
            return Tables(Select("select guid, template, printType, customer, stateIdent from tbPrintJobs where guid >= @p0", first));
        }

        /// <summary>E5: one row per dealer due for a letter ident (tbPaymentDue), and the contract/bill/reminder templates.</summary>
        private DataSet PaymentData(List<string> idents)
        {
            DataTable rows = null;
            foreach (string ident in idents)
            {
                DataTable t = Select("select pd.ident, cd.kdnr_dh, c.firma, co.land, c.plz, c.ort, c.strasse_haus, cd.fpclient from tbPaymentDue pd " +
                    "inner join tbCustomerDelivery cd on cd.kdnr_dh = pd.customer inner join tbContact c on cd.adress = c.guid inner join tbCountry co on c.country = co.guid " +
                    "where cd.adm = 0 and pd.ident = @p0 order by cd.kdnr_dh", ident);
                if (rows == null)
                    rows = t;
                else
                    foreach (DataRow row in t.Rows)
                        rows.ImportRow(row);
            }
            rows = rows ?? Empty("ident", "kdnr_dh");
            rows.Columns.Add("print", typeof(bool));
            foreach (DataRow row in rows.Rows)
                row["print"] = false;
            return Tables(rows, Select("select dir, name from tbPrintTemplates where dir in ('contract', 'bill', 'payremind')"));
        }

        /// <summary>E7: an automatic ticket [ident, kdnr, letter code, extra].</summary>
        private DataSet TicketData(Session s, List<string> p)
        {
            int kdnr = Convert.ToInt32(p[1]);
            if (_store.Scalar("select kdnr_dh from tbCustomerDelivery where kdnr_dh = @p0", kdnr) == null)
                throw new ArgumentException(ErrorCodes.ParameterError.ToString());
            _store.Execute("insert into tbTickets (kind, ident, kdnr, contact, text, date_gen) values ('Automatic', @p0, @p1, @p2, @p3, datetime('now','localtime'))",
                p[0], kdnr, s.Contact, string.Join(" ", p.Skip(2)));
            return Tables(Select("select guid, ident, kdnr, text from tbTickets where guid = (select max(guid) from tbTickets)"));
        }

        #endregion

        #region Dealer files (A15-A17)

        private string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "opusserver_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string ReadAndDelete(string dir, string name)
        {
            try { return Convert.ToBase64String(File.ReadAllBytes(Path.Combine(dir, name))); }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>A16: opus_dealerinfo.dht of the dealer with the licence fields as the data holds them; "false" refuses.</summary>
        private string DealerInfoFile(Session s, int kdnr, bool manufacturerVersion)
        {
            DataTable home = Select("select cd.kdnr_dh, c.kurzzeichen, l.kuerzel, c.nachname, c.vorname, c.firma, c.firma_alter, co.land, c.plz, c.ort, c.strasse_haus, " +
                "c.telefon, c.mail, cd.pm2009, cd.license, cd.adm, cd.licenseStart, cd.licenseEnd from tbCustomerDelivery cd inner join tbContact c on cd.adress = c.guid " +
                "left join tbLanguage l on l.guid = c.language left join tbCountry co on co.guid = c.country where cd.kdnr_dh = @p0", kdnr);
            if (!DealerAllowed(s, kdnr) || home.Rows.Count == 0)
                return "false";
            DataRow row = home.Rows[0];
            DataTable manufacturerKdnr = Select("select mkd.customer, mkd.kdnr, m.directory, m.key_intern from tbManufacturer_Kdnr_Dealer mkd inner join tbManufacturer m on m.guid = mkd.manufacturer where mkd.customer = @p0", kdnr);
            DataTable varFields = Select("select vf.customer, m.directory, m.key_intern, vf.varfield from tbVarField vf inner join tbManufacturer m on m.guid = vf.manufacturer where vf.customer = @p0", kdnr);
            string dir = TempFolder();
            new DHTables().GenerateOpusDealerInfo(manufacturerVersion, dir, home, manufacturerKdnr,
                Empty("verband", "customer", "directory", "manufacturerkey", "name", "fromCountry"),
                Empty("kdnr_dh", "land_kurz", "sprache_kurz", "firma", "firma_alter", "land", "plz", "ort", "strasse_haus"),
                Empty("kdnr_dh", "directory", "mName", "price", "pName", "pDescr", "fromCountry"),
                Empty("kdnr_dh"), varFields,
                Convert.ToInt32(row["license"]), Convert.ToInt32(row["adm"]) == 1,
                row["licenseStart"] == DBNull.Value ? new DateTime(1, 1, 1) : Convert.ToDateTime(row["licenseStart"]),
                row["licenseEnd"] == DBNull.Value ? new DateTime(1, 1, 1) : Convert.ToDateTime(row["licenseEnd"]));
            return ReadAndDelete(dir, "opus_dealerinfo.dht");
        }

        /// <summary>A17: opus_dversion.dht of a released distribution version for the dealer; "false" refuses.</summary>
        private string DVersionFile(Session s, int kdnr, int dstrang, int hv, int nv, int rv, bool endCustomer)
        {
            DataTable distribution = Select("select ds.name, dv.hv, dv.nv, dv.rv, dv.dstrang as distributionId, dv.guid from tbDistributionversion dv " +
                "inner join tbDistributionsstrang ds on ds.guid = dv.dstrang inner join tbCustomerDistribution cd on cd.dstrang = dv.dstrang and cd.customer = @p0 " +
                "where dv.dstrang = @p1 and dv.hv = @p2 and dv.nv = @p3 and dv.rv = @p4", kdnr, dstrang, hv, nv, rv);
            if (!DealerAllowed(s, kdnr) || distribution.Rows.Count == 0)
                return "false";
            int dversion = Convert.ToInt32(distribution.Rows[0]["guid"]);
            DataTable versions = Select("select m.guid as manufacturerID, m.directory, m.name as manufacturer, v.name, v.hv, v.nv, v.rv from tbDistribution_Versionsstrang dvs " +
                "inner join tbVersion v on dvs.version = v.guid inner join tbVersionsstrang vs on dvs.vstrang = vs.guid inner join tbManufacturer m on vs.manufacturer = m.guid where dvs.dversion = @p0", dversion);
            var manufacturers = new CustomerManufacturerList();
            foreach (DataRow row in Select("select guid from tbManufacturer where [global] = 1 union select manufacturer from tbCustomerDelivery_Manufacturer where customerdelivery = @p0", kdnr).Rows)
                manufacturers.Add(Convert.ToInt32(row[0]));
            var roles = new RoleManufacturerList();
            foreach (DataRow row in Select("select distinct conf.guid, conf.name, conf.descr, m.guid as manufacturer, m.name as mName, m.directory from tbDistribution_Versionsstrang dvs " +
                "inner join tbVersion_Component vc on vc.version = dvs.version inner join tbConfiguration conf on conf.guid = vc.configuration " +
                "inner join tbManufacturer m on m.guid = conf.manufacturer where dvs.dversion = @p0", dversion).Rows)
                roles.Add(new RoleManufacturer { Manufacturer = Convert.ToInt32(row["manufacturer"]), ManufacturerName = row["mName"].ToString(), Directory = row["directory"] as string,
                    Role = Convert.ToInt32(row["guid"]), RoleName = row["name"].ToString(), RoleDescr = row["descr"].ToString() });
            DataTable addData = Select("select setup, dht, [key], keyValue from tbSetupKeys where dstrang = @p0", dstrang);
            foreach (DataRow row in addData.Rows)
                row["keyValue"] = Coding.Compress.CompressData(row["keyValue"].ToString());
            string dir = TempFolder();
            new DHTables().GenerateOpusDVersionInfo(dir, distribution, versions, manufacturers, roles, endCustomer, addData);
            return ReadAndDelete(dir, "opus_dversion.dht");
        }

        /// <summary>
        /// A15: ManufacturerDependencies.dat for a released distribution version: one DEPENDENCY row per
        /// manufacturer of the version the dealer gets and each manufacturer it depends on.
        /// </summary>
        private string DependencyFile(Session s, int kdnr, int hv, int nv, int rv, int dstrang)
        {
            object dversion = _store.Scalar("select dv.guid from tbDistributionversion dv inner join tbCustomerDistribution cd on cd.dstrang = dv.dstrang and cd.customer = @p0 " +
                "where dv.dstrang = @p1 and dv.hv = @p2 and dv.nv = @p3 and dv.rv = @p4 and dv.is_freed = 1", kdnr, dstrang, hv, nv, rv);
            if (!DealerAllowed(s, kdnr) || dversion == null)
                return "false";
            DataTable rows = Select("select ifnull(m.directory, m.key_intern) as manufacturer, ifnull(d.directory, d.key_intern) as dependsOn from tbManufacturerDependency md " +
                "inner join tbManufacturer m on m.guid = md.manufacturer inner join tbManufacturer d on d.guid = md.dependsOn " +
                "where md.manufacturer in (select vs.manufacturer from tbDistribution_Versionsstrang dvs inner join tbVersionsstrang vs on vs.guid = dvs.vstrang where dvs.dversion = @p0)", dversion);
            var table = new LORDELIX.DHTable.CSimpleTableEditor();
            for (int i = 0; i < rows.Rows.Count; i++)
            {
                table.SetValue(0, i, "DEPENDENCY");
                table.SetValue(1, i, rows.Rows[i]["manufacturer"].ToString());
                table.SetValue(2, i, rows.Rows[i]["dependsOn"].ToString());
            }
            string dir = TempFolder();
            table.SaveFile(Path.Combine(dir, "ManufacturerDependencies.dat"));
            return ReadAndDelete(dir, "ManufacturerDependencies.dat");
        }

        #endregion

        #region Shares (ServerInformation, C1-C11)

        private string ShareRequest(Session s, Coding.Request r)
        {
            int code = PInt(r, 1);
            string share = P(r, 2);
            string root = _store.ShareFolder(share);
            if (root == null || !Directory.Exists(root))
                throw new DirectoryNotFoundException(share);
            if (code >= 3 && code != 5 && code != 9 && !CanWrite(s, share))
                throw new UnauthorizedAccessException(ErrorCodes.AccessDenied.ToString());
            Func<int, string> path = i =>
            {
                string rel = (P(r, i) ?? "").Replace('\\', '/').Trim('/');
                // The explorer's root node names the share itself as its folder (C2).
                if (code == 2 && rel == share.Replace('\\', '/').Trim('/'))
                    rel = "";
                if (rel.Split('/').Contains(".."))
                    throw new ArgumentException(ErrorCodes.ParameterError.ToString());
                return rel.Length == 0 ? root : Path.Combine(root, rel);
            };
            var ds = new DataSet();
            switch (code)
            {
                case 1: // folder tree
                {
                    DataTable t = ds.Tables.Add("Directories");
                    t.Columns.Add("isDirectory", typeof(bool));
                    t.Columns.Add("parent", typeof(int));
                    t.Columns.Add("index", typeof(int));
                    t.Columns.Add("name");
                    t.Columns.Add("path");
                    var index = new Dictionary<string, int> { { root, 0 } };
                    foreach (string dir in Directory.GetDirectories(root, "*", SearchOption.AllDirectories).OrderBy(d => d))
                    {
                        index[dir] = index.Count;
                        t.Rows.Add(true, index[Path.GetDirectoryName(dir)], index[dir], Path.GetFileName(dir), dir.Substring(root.Length).TrimStart('/').Replace('/', '\\'));
                    }
                    return Coding.Response.Make(ds);
                }
                case 2: // file list
                {
                    DataTable t = ds.Tables.Add("Files");
                    t.Columns.Add("name");
                    t.Columns.Add("size", typeof(double));
                    t.Columns.Add("created", typeof(DateTime));
                    t.Columns.Add("changed", typeof(DateTime));
                    t.Columns.Add("extension");
                    foreach (string file in Directory.GetFiles(path(3)).OrderBy(f => f))
                    {
                        var fi = new FileInfo(file);
                        t.Rows.Add(fi.Name, Math.Round(fi.Length / 1024.0, 2), fi.CreationTime, fi.LastWriteTime, fi.Extension);
                    }
                    return Coding.Response.Make(ds);
                }
                case 3: // delete files
                    for (int i = 3; i <= r.Parameter.Count; i++)
                        if (File.Exists(path(i)))
                            File.Delete(path(i));
                    return Coding.Compress.CompressData("True");
                case 4: // rename file
                    if (File.Exists(path(4)))
                        File.Delete(path(4));
                    File.Move(path(3), path(4));
                    return Coding.Compress.CompressData("True");
                case 5: // file properties
                {
                    var fi = new FileInfo(path(3));
                    DataTable t = ds.Tables.Add("FileInfo");
                    t.Columns.Add("name");
                    t.Columns.Add("value");
                    t.Rows.Add("Name", fi.Name);
                    t.Rows.Add("Size", fi.Length.ToString());
                    t.Rows.Add("Created", fi.CreationTime.ToString("s"));
                    t.Rows.Add("Changed", fi.LastWriteTime.ToString("s"));
                    t.Rows.Add("SHA256", Store.Sha256(File.ReadAllBytes(fi.FullName)));
                    return Coding.Response.Make(ds);
                }
                case 6: // create folder
                {
                    Directory.CreateDirectory(path(3));
                    DataTable t = ds.Tables.Add("Directory");
                    t.Columns.Add("path");
                    t.Rows.Add(P(r, 3));
                    return Coding.Response.Make(ds);
                }
                case 7: // rename folder
                    Directory.Move(path(3), path(4));
                    return Coding.Compress.CompressData("True");
                case 8: // delete folder
                    Directory.Delete(path(3), true);
                    return Coding.Compress.CompressData("True");
                case 9: // file sizes
                {
                    DataTable t = ds.Tables.Add("Files");
                    t.Columns.Add("name");
                    t.Columns.Add("size", typeof(long));
                    for (int i = 3; i <= r.Parameter.Count; i++)
                        t.Rows.Add(P(r, i), new FileInfo(path(i)).Length);
                    return Coding.Response.Make(ds);
                }
            }
            throw new NotSupportedException(ErrorCodes.MethodNotImplemented.ToString());
        }

        #endregion
    }
}
