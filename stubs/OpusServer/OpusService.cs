// Opus server stand-in: the web methods of OpusGeminum and the requests that travel through them
// (shared/gaps/server.md §1-§2). Requests are decoded and answers made with the project's own
// Coding (007); every answer comes from the request and the data of the Store.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORDELIX.Cypher;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.FileTransfer;
using LORDELIX.Opus.DeliveryTimeObjects;
using LORDELIX.Opus.Transfer.Weltanix.Updater;
using MainType = LORDELIX.Opus.Nucleus.Core.Request.MainType;
using SubType = LORDELIX.Opus.Nucleus.Core.Request.Type;
using ErrorCodes = LORDELIX.Opus.Nucleus.Core.Error.Codes;

namespace OpusServer
{
    public sealed partial class OpusService
    {
        /// <summary>Bytes per ComponentDownload chunk; the client takes the chunk count from chunk 1.</summary>
        internal const int ChunkSize = 64 * 1024;

        private readonly Store _store;

        internal OpusService(Store store)
        {
            _store = store;
        }

        internal sealed class Session
        {
            public string Uid;
            public int Contact;
            public int Kdnr;
            public bool Admin;
        }

        private Session GetSession(string uid)
        {
            if (string.IsNullOrEmpty(uid))
                return null;
            DataTable t = _store.Table("select s.uid, s.contact, s.kdnr, (select count(*) from tbRights r where r.contact = s.contact and r.rightName = 'Admin') as admin from tbSessions s where s.uid = @p0", uid);
            if (t.Rows.Count == 0)
                return null;
            return new Session { Uid = uid, Contact = Convert.ToInt32(t.Rows[0]["contact"]), Kdnr = Convert.ToInt32(t.Rows[0]["kdnr"]), Admin = Convert.ToInt32(t.Rows[0]["admin"]) > 0 };
        }

        private static string Error(ErrorCodes code)
        {
            return Coding.Response.Make(new Exception(code.ToString()));
        }

        private static string P(Coding.Request r, int index)
        {
            string value;
            return r.Parameter.TryGetValue(index, out value) ? value : null;
        }

        private static int PInt(Coding.Request r, int index)
        {
            int value;
            if (!int.TryParse(P(r, index), out value))
                throw new ArgumentException(ErrorCodes.ParameterError.ToString());
            return value;
        }

        #region Web methods

        public string Request(string request)
        {
            try
            {
                if (string.IsNullOrEmpty(request))
                    return Error(ErrorCodes.ParameterError);
                Coding.Request r = Coding.Request.Get(request);
                return Dispatch(r);
            }
            catch (Exception e)
            {
                return Coding.Response.Make(e);
            }
        }

        public string ServerInformation(string request)
        {
            try
            {
                Coding.Request r = Coding.Request.Get(request);
                Session s = GetSession(r.UID);
                if (s == null)
                    throw new UnauthorizedAccessException(ErrorCodes.LogOnError.ToString());
                if ((r.RequestMainType != MainType.Server && r.RequestMainType != MainType.ServerInformation) || r.RequestType != SubType.Get)
                    throw new NotSupportedException(ErrorCodes.MethodNotImplemented.ToString());
                return ShareRequest(s, r);
            }
            catch (Exception e)
            {
                var ds = new DataSet();
                DataTable t = ds.Tables.Add("Error");
                t.Columns.Add("Exception");
                t.Rows.Add(e.Message);
                return Coding.Response.Make(ds);
            }
        }

        public int UploadFile(string request, byte[] data)
        {
            Coding.Request r;
            try { r = Coding.Request.Get(request); }
            catch { return (int)Errors.Codes.ParameterError; }
            Session s = GetSession(r.UID);
            if (s == null)
                return (int)Errors.Codes.NoPermisson;
            if (r.Parameter.Count != 4)
                return (int)Errors.Codes.ParameterCountError;
            int chunk;
            string dirSpec = P(r, 1), name = P(r, 2);
            if (!int.TryParse(P(r, 3), out chunk) || chunk < 1 || data == null || dirSpec == null || dirSpec.Length < 3 || string.IsNullOrEmpty(name)
                || name.IndexOfAny(new[] { '/', '\\' }) >= 0 || name.Contains(".."))
                return (int)Errors.Codes.ParameterError;
            string folder = _store.ShareFolder(dirSpec.Substring(2));
            if (folder == null || !Directory.Exists(folder))
                return (int)Errors.Codes.PathError;
            if (!CanWrite(s, dirSpec.Substring(2)))
                return (int)Errors.Codes.NoPermisson;
            try
            {
                using (var fs = new FileStream(Path.Combine(folder, name), chunk == 1 ? FileMode.Create : FileMode.Append, FileAccess.Write))
                    fs.Write(data, 0, data.Length);
            }
            catch
            {
                return (int)Errors.Codes.FileAccessError;
            }
            return (int)Errors.Codes.NoError;
        }

        public object[] ComponentDownload(string request)
        {
            var info = new FileTransferInfo { _Bytes = new byte[0] };
            Coding.Request r;
            int chunk;
            try
            {
                r = Coding.Request.Get(request);
            }
            catch
            {
                info._ErrorCode = (int)Errors.Codes.ParameterError;
                return info.ToArray();
            }
            info._FileName = P(r, 2);
            if (r.Parameter.Count != 3 || !int.TryParse(P(r, 3), out chunk) || chunk < 1)
                info._ErrorCode = (int)Errors.Codes.ParameterError;
            else if (GetSession(r.UID) == null)
                info._ErrorCode = (int)Errors.Codes.NoPermisson;
            else
            {
                string file = _store.ResolveDownload(P(r, 1), P(r, 2));
                if (file == null)
                    info._ErrorCode = (int)Errors.Codes.PathError;
                else
                {
                    try
                    {
                        using (var fs = File.OpenRead(file))
                        {
                            info._FileSize = fs.Length;
                            info._Chunks = (int)Math.Max(1, (fs.Length + ChunkSize - 1) / ChunkSize);
                            if (chunk > info._Chunks)
                                info._ErrorCode = (int)Errors.Codes.ParameterError;
                            else
                            {
                                fs.Position = (long)(chunk - 1) * ChunkSize;
                                var bytes = new byte[Math.Min(ChunkSize, fs.Length - fs.Position)];
                                int read = 0;
                                while (read < bytes.Length)
                                    read += fs.Read(bytes, read, bytes.Length - read);
                                info._Bytes = bytes;
                            }
                        }
                    }
                    catch
                    {
                        info._ErrorCode = (int)Errors.Codes.FileAccessError;
                    }
                }
            }
            return info.ToArray();
        }

        /// <summary>The updater's manifest (F2): request = EncryptMessage("type=weltanix|debug=n", "&lt;ENCRYPTION-KEY&gt;").</summary>
        public string CheckForUpdate(string request)
        {
            string plain = Hash.DecryptMessage(request ?? "", "<ENCRYPTION-KEY>", Hash.HashAlgorithm.MD5);
            if (plain == null || !plain.Split('|').Contains("type=weltanix"))
                return "";
            var md5 = new LORDELIX.Hash.Md5 { Directory = Path.Combine(_store.Files, "service", "update"), Output = Path.Combine(Path.GetTempPath(), "opusserver_" + Guid.NewGuid().ToString("N") + ".md5") };
            string manifest = md5.Generate();
            if (manifest == null)
                return "";
            // The client cuts the name at its first "update" to get the share of the download: name the
            // manifest after the share, not after the server's folder, whose path may hold "update" too.
            var result = (LORDELIX.Hash.Md5Result)LORDELIX.Hash.Md5Result._Deserialze(manifest);
            result.Name = @"%service%\update";
            return Coding.Compress.CompressData(result.Serialize());
        }

        public string CheckWeltanixUpdaterUpdate(string request)
        {
            return CheckForUpdate(request);
        }

        public byte[] DownloadWeltanixUpdaterFile(string fileName)
        {
            string name = Path.GetFileName((fileName ?? "").Replace('\\', '/'));
            string file = Path.Combine(_store.Files, "service", "update", name);
            return name.Length > 0 && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>F5: "?ident={…}?d=upload\versionComponents\…?c=1?ct=sha256?f=*.zip?t=1" → name, size, crc.</summary>
        public string GetFilesFromDirectory(string path)
        {
            var q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in (path ?? "").Split(new[] { '?' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    q[part.Substring(0, eq)] = part.Substring(eq + 1);
            }
            string d, f;
            q.TryGetValue("d", out d);
            if (!q.TryGetValue("f", out f))
                f = "*";
            string folder = _store.ShareFolder(d);
            if (folder == null || !Directory.Exists(folder))
                return null;
            var ds = new DataSet();
            DataTable t = ds.Tables.Add("Files");
            t.Columns.Add("name");
            t.Columns.Add("size", typeof(long));
            t.Columns.Add("crc");
            try
            {
                foreach (string file in Directory.GetFiles(folder, f))
                    t.Rows.Add(Path.GetFileName(file), new FileInfo(file).Length, Store.Sha256(File.ReadAllBytes(file)));
            }
            catch (Exception)
            {
                return null;
            }
            return Coding.Response.Make(ds);
        }

        /// <summary>
        /// F6: [token, to, subject, body], each encrypted (MD5) with the client's key strings. The mail
        /// is put into files/mail; true when the token matches and the recipient is a known contact.
        /// </summary>
        public bool SendEMail(string[] mail)
        {
            if (mail == null || mail.Length != 4)
                return false;
            string token = Hash.DecryptMessage(mail[0], "<mail-token-key>", Hash.HashAlgorithm.MD5);
            string to = Hash.DecryptMessage(mail[1], "<mail-recipient-key>", Hash.HashAlgorithm.MD5);
            string subject = Hash.DecryptMessage(mail[2], "<mail-subject-key>", Hash.HashAlgorithm.MD5);
            string body = Hash.DecryptMessage(mail[3], "<mail-body-key>", Hash.HashAlgorithm.MD5);
            if (token != "<mail-service-token>" || to == null || subject == null || body == null)
                return false;
            if (Convert.ToInt32(_store.Scalar("select count(*) from tbContact where mail = @p0", to)) == 0)
                return false;
            string folder = Path.Combine(_store.Files, "mail");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N") + ".eml"),
                "To: " + to + "\r\nSubject: " + subject + "\r\n\r\n" + body);
            return true;
        }

        public bool SendEMail1(string[] mail)
        {
            return SendEMail(mail);
        }

        // Methods of the proxy that no client calls (server.md §1.2): they answer as their callers
        // would read a refusal.
        public string CheckUpdate(string request) { return Error(ErrorCodes.MethodNotImplemented); }
        public string CreateVersion(string request) { return Error(ErrorCodes.MethodNotImplemented); }
        public bool DeleteFile(string request) { return false; }
        public byte[] DownloadFile(string request) { return null; }
        public string SupportNotification_Generate(string request) { return Error(ErrorCodes.MethodNotImplemented); }
        public string BackUp_GetFiles(string request) { return Error(ErrorCodes.MethodNotImplemented); }
        public byte[] BackUp_DownloadFile(string fileName) { return null; }
        public string SVNGetInfo(string request) { return Error(ErrorCodes.MethodNotImplemented); }
        public string UncompressCustomerComponent(string request) { return Error(ErrorCodes.MethodNotImplemented); }

        /// <summary>GET transfer.aspx?id=&amp;d=&amp;f=: the file's bytes, or null (404).</summary>
        internal byte[] TransferFile(string id, string d, string f)
        {
            // The updater's own file comes with the fixed download id of the client; all else needs a session.
            bool updater = d != null && d.StartsWith("4_%service%");
            if (!updater && GetSession(id) == null)
                return null;
            string file = _store.ResolveDownload(d, f);
            return file == null ? null : File.ReadAllBytes(file);
        }

        #endregion

        #region Request dispatch (server.md §2.A, §2.B)

        private string Dispatch(Coding.Request r)
        {
            MainType main = r.RequestMainType;
            SubType sub = r.RequestType;

            // Requests that come before a sign-in.
            if (main == MainType.setting && sub == SubType.languageTexts)
                return LanguageTexts(PInt(r, 1));
            if (main == MainType.Check && sub == SubType.Check)
                return Coding.Response.Make("True", Convert.ToString(_store.Scalar("select datetime('now','localtime')")));
            if (main == MainType.Language && sub == SubType.Language_GetTexts)
                return Languages();
            if (main == MainType.User && sub == SubType.UserLogon)
                return UserLogon(r);
            if (main == MainType.Universal && sub == SubType.Get)
                return Tunnel(r);

            Session s = GetSession(r.UID);
            if (s != null)
                _store.Execute("update tbSessions set alive = datetime('now','localtime') where uid = @p0", s.Uid);
            // The keep-alive of a signed-off (or unknown) session answers False: the client goes back to its login.
            if (main == MainType.UPDATER && sub == SubType.USER_ALIVE)
                return Alive(s);
            if (s == null)
                return Error(ErrorCodes.LogOnError);

            switch (main)
            {
                case MainType.User:
                    if (sub == SubType.UserSettings)
                        return UserSettings(s, PInt(r, 1));
                    break;
                case MainType.fChangeOwnData:
                    if (sub == SubType.Set)
                        return OwnData(s, r.ExtendedParams);
                    break;
                case MainType.Users:
                    if (sub == SubType.LogOff)
                    {
                        _store.Execute("delete from tbSessions where uid = @p0", s.Uid);
                        return Coding.Response.Make("True");
                    }
                    break;
                case MainType.UPDATER:
                    if (sub == SubType.GET_SETUP || sub == SubType.GET_UPDATES || sub == SubType.DOWNLOAD_FINISHED)
                        return SetAction(s, sub + (P(r, 1) != null ? " " + P(r, 1) : ""));
                    break;
                case MainType.Type_Licensee:
                    if (sub == SubType.Licensee_LogOff || sub == SubType.Licensee_RestartTimer)
                        return SetAction(s, sub.ToString());
                    break;
                case MainType.Type_License:
                    // Licences are never issued by the stand-in.
                    return Error(ErrorCodes.AccessDenied);
                case MainType.Type_Dealer_Function:
                    if (sub == SubType.Dealer_Function_DealerVersionCheck)
                        return Coding.Response.Make(DealerVersions(s, PInt(r, 2)));
                    break;
                case MainType.Type_Dealer_Statistic:
                    if (sub == SubType.DealerStatisticTicke)
                        return Ticket("DealerStatistic", P(r, 1), PInt(r, 2), PInt(r, 3), P(r, 4));
                    break;
                case MainType.GetOpusDealerInfoFile:
                    if (sub == SubType.Get)
                        return Coding.Response.Make(DealerInfoFile(s, PInt(r, 1), Convert.ToBoolean(P(r, 2))));
                    break;
                case MainType.GetOpusDVersionFile:
                    if (sub == SubType.Get)
                        return Coding.Response.Make(DVersionFile(s, PInt(r, 1), PInt(r, 3), PInt(r, 4), PInt(r, 5), PInt(r, 6), Convert.ToBoolean(P(r, 7))));
                    break;
                case MainType.GetManufacturerDependencyFile:
                    if (sub == SubType.Get)
                        return Coding.Response.Make(DependencyFile(s, PInt(r, 1), PInt(r, 2), PInt(r, 3), PInt(r, 4), PInt(r, 5)));
                    break;
                case MainType._requestBI:
                    if (sub == SubType._requestTypeUpdateDistributionsGet)
                        return Distributions(s, Convert.ToInt32(r.ExtendedParams["iCustomerNumber"]));
                    if (sub == SubType._requestTypeUpdateDistributionVersionsGet)
                        return DistributionVersions(Convert.ToInt32(r.ExtendedParams["DStrangId"]));
                    break;
                case MainType._requestDesktop:
                    if (sub == SubType._requestTypeDesktopCurrentAction)
                        return SetAction(s, P(r, 1));
                    if (sub == SubType._requestTypeDesktopCurrentActionEnd)
                        return SetAction(s, null);
                    break;
                case MainType._requestWeltanixUpdater:
                    if (sub == SubType._requestTypeWeltanixUpdaterNewVersionGenerate)
                        return UpdatePackage(s, PInt(r, 2), P(r, 3), P(r, 4), PInt(r, 5));
                    break;
                case MainType._requestByPass:
                    if (sub == SubType._requestTypeByPassKeepAlive)
                        return Coding.Response.Make("True");
                    break;
                case MainType.DeliveryTimeConfiguration:
                    return DeliveryTimes(sub, P(r, 1));
                case MainType.Rights:
                    if (sub == SubType.DirectoryRights)
                        return Coding.Response.Make(DirectoryRights(s, P(r, 1)));
                    break;
                case MainType.Request:
                    // "mark server busy" before/after transfers of the ServerExplorer.
                    if (sub == SubType.Set)
                        return SetAction(s, P(r, 1));
                    if (sub == SubType.Unset)
                        return SetAction(s, null);
                    break;
            }
            return Error(ErrorCodes.MethodNotImplemented);
        }

        private string SetAction(Session s, string action)
        {
            _store.Execute("update tbSessions set action = @p1 where uid = @p0", s.Uid, action);
            return Coding.Response.Make(action ?? "");
        }

        private string LanguageTexts(int language)
        {
            if (_store.Scalar("select guid from tbLanguage where guid = @p0", language) == null)
                return Error(ErrorCodes.ParameterError);
            // The column name is built from a number checked against the language table.
            return Coding.Response.Make(_store.Query("select [key], lng_" + language + " as [text] from tbLanguageText"));
        }

        private string Languages()
        {
            DataSet ds = _store.Query("select guid, kuerzel, name from tbLanguage");
            object german = _store.Scalar("select guid from tbLanguage where name = 'Deutsch'");
            DataSet texts = _store.Query("select [key], lng_" + Convert.ToInt32(german ?? 1) + " as [text] from tbLanguageText");
            DataTable t1 = texts.Tables[0].Copy();
            t1.TableName = "Texts";
            ds.Tables.Add(t1);
            return Coding.Response.Make(ds);
        }

        /// <summary>A4: [user name, SHA-512 hash of the password, client guid, kdnr, application].</summary>
        private string UserLogon(Coding.Request r)
        {
            int kdnr;
            if (!int.TryParse(P(r, 4), out kdnr))
                return Error(ErrorCodes.LogOnError);
            DataTable t = _store.Table(
                "select c.guid from tbContact c inner join tbCustomerDelivery cd on cd.kdnr_dh = @p2 " +
                "where c.onlinename = @p0 and upper(c.password) = upper(@p1) and (cd.adress = c.guid or cd.k_rechnung = c.guid or cd.k_admin = c.guid " +
                "or cd.k_anwendung = c.guid or cd.k_installation = c.guid or exists (select 1 from tbDeliveryContacts dc where dc.cdID = cd.kdnr_dh and dc.contactID = c.guid))",
                P(r, 1) ?? "", P(r, 2) ?? "", kdnr);
            if (t.Rows.Count == 0)
                return Error(ErrorCodes.LogOnError);
            int contact = Convert.ToInt32(t.Rows[0]["guid"]);
            string uid = Guid.NewGuid().ToString();
            string spwd = Guid.NewGuid().ToString("N");
            _store.Execute("insert into tbSessions (uid, contact, kdnr, spwd, alive, action) values (@p0, @p1, @p2, @p3, datetime('now','localtime'), @p4)", uid, contact, kdnr, spwd, P(r, 5));
            var answer = new List<string> { uid, spwd, contact.ToString() };
            foreach (DataRow row in _store.Table("select rightName from tbRights where contact = @p0 order by rightName", contact).Rows)
                answer.Add(row[0].ToString());
            return Coding.Response.Make(answer.ToArray());
        }

        private string UserSettings(Session s, int contact)
        {
            if (contact != s.Contact && !s.Admin)
                return Error(ErrorCodes.AccessDenied);
            return Coding.Response.Make(_store.Query(
                "select guid, firma, firma_alter, anrede, vorname, nachname, telefon, mail, plz, strasse_haus, ort, onlinename, language, country, manufacturer, " +
                "downloadWeltanixHomeVersion, newsletter, disableDownload, enableFurnview from tbContact where guid = @p0", new Dictionary<string, object> { { "@p0", contact } }));
        }

        /// <summary>
        /// A10: False for a session that is gone; "shutdown" with the time and text key of the next
        /// announced shutdown (tbServerShutdown) while one is ahead; else True.
        /// </summary>
        private string Alive(Session s)
        {
            if (s == null)
                return Coding.Response.Make("False");
            DataTable t = _store.Table("select shutdown, textKey from tbServerShutdown where shutdown > datetime('now','localtime') order by shutdown limit 1");
            if (t.Rows.Count == 0)
                return Coding.Response.Make("True");
            return Coding.Response.Make("shutdown", Convert.ToDateTime(t.Rows[0]["shutdown"]).ToString("HH:mm"), t.Rows[0]["textKey"].ToString());
        }

        private static readonly string[] OwnDataColumns = { "anrede", "vorname", "nachname", "firma", "strasse_haus", "plz", "ort", "telefon", "mail", "newsletter" };

        /// <summary>fChangeOwnData/Set: params_ex {guid, tbContact column = value}; a user changes only his own contact.</summary>
        private string OwnData(Session s, IDictionary<string, string> values)
        {
            string guid;
            int contact;
            if (!values.TryGetValue("guid", out guid) || !int.TryParse(guid, out contact))
                return Error(ErrorCodes.ParameterError);
            if (contact != s.Contact)
                return Error(ErrorCodes.AccessDenied);
            var set = new List<string>();
            var parameters = new List<object> { contact };
            foreach (var v in values.Where(v => v.Key != "guid"))
            {
                // Column names only from the list, values as parameters.
                string column = OwnDataColumns.FirstOrDefault(c => c == v.Key);
                if (column == null)
                    return Error(ErrorCodes.ParameterError);
                set.Add(column + " = @p" + parameters.Count);
                parameters.Add(v.Value);
            }
            if (set.Count == 0)
                return Error(ErrorCodes.InsufficiendData);
            _store.Execute("update tbContact set " + string.Join(", ", set) + " where guid = @p0", parameters.ToArray());
            return Coding.Response.Make("True");
        }

        private string Ticket(string kind, string ident, int kdnr, int contact, string text)
        {
            _store.Execute("insert into tbTickets (kind, ident, kdnr, contact, text, date_gen) values (@p0, @p1, @p2, @p3, @p4, datetime('now','localtime'))", kind, ident, kdnr, contact, text);
            return Coding.Response.Make(Convert.ToString(_store.Scalar("select max(guid) from tbTickets")));
        }

        private bool DealerAllowed(Session s, int kdnr)
        {
            return s.Admin || s.Kdnr == kdnr;
        }

        private string Distributions(Session s, int kdnr)
        {
            if (!DealerAllowed(s, kdnr))
                return Error(ErrorCodes.AccessDenied);
            var list = new CDistributionList();
            foreach (DataRow row in _store.Table("select ds.guid, ds.name from tbDistributionsstrang ds inner join tbCustomerDistribution cd on cd.dstrang = ds.guid where cd.customer = @p0", kdnr).Rows)
                list.AddEntry(new CDistribution { Id = Convert.ToInt32(row["guid"]), Name = row["name"].ToString() });
            return Coding.Response.Make((object)list);
        }

        private string DistributionVersions(int dstrang)
        {
            var list = new CDistributionVersionList();
            foreach (DataRow row in _store.Table("select guid, dstrang, hv, nv, rv from tbDistributionversion where dstrang = @p0 and is_freed = 1", dstrang).Rows)
                list.AddEntry(new CDistributionVersion { Id = Convert.ToInt32(row["guid"]), DistributionId = dstrang, HV = Convert.ToInt32(row["hv"]), NV = Convert.ToInt32(row["nv"]), RV = Convert.ToInt32(row["rv"]) });
            return Coding.Response.Make((object)list);
        }

        /// <summary>
        /// A23: [user guid, distribution id, from HV.NV.RV, to HV.NV.RV, kdnr]: the path of the delta
        /// package (files/updates), made from the setup program when both versions are released. Its name
        /// Weltanix-Update_kdnr_distribution_to_from, with the client's _time_distribution name added, is
        /// the 7-part name the install page lists.
        /// </summary>
        private string UpdatePackage(Session s, int dstrang, string from, string to, int kdnr)
        {
            if (!DealerAllowed(s, kdnr))
                return Error(ErrorCodes.AccessDenied);
            Func<string, bool> released = v =>
            {
                string[] p = (v ?? "").Split('.');
                return p.Length == 3 && Convert.ToInt32(_store.Scalar("select count(*) from tbDistributionversion where dstrang = @p0 and hv = @p1 and nv = @p2 and rv = @p3 and is_freed = 1", dstrang, p[0], p[1], p[2])) > 0;
            };
            if (!released(from) || !released(to) || from == to)
                return Coding.Response.Make("DependingManufacturer");
            string file = Path.Combine(_store.Files, "updates", string.Format("Weltanix-Update_{0}_{1}_{2}_{3}.exe", kdnr, dstrang, to, from));
            if (!File.Exists(file))
                File.Copy(Path.Combine(_store.Files, "programs", "WeltanixSetup.exe"), file);
            return Coding.Response.Make(file);
        }

        private DataSet DirectoryRights(Session s, string contact)
        {
            if (s.Admin)
                return _store.Query("select name, directory, 1 as [read], 1 as [write] from tbDirectoryRights group by name, directory");
            int guid;
            if (!int.TryParse(contact, out guid) || guid != s.Contact)
                throw new UnauthorizedAccessException(ErrorCodes.AccessDenied.ToString());
            return _store.Query("select name, directory, [read], [write] from tbDirectoryRights where contact = @p0", new Dictionary<string, object> { { "@p0", guid } });
        }

        private bool CanWrite(Session s, string share)
        {
            if (s.Admin)
                return true;
            string dir = share.Replace('\\', '/').Split('/')[0];
            return Convert.ToInt32(_store.Scalar("select count(*) from tbDirectoryRights where contact = @p0 and directory = @p1 and [write] = 1", s.Contact, dir)) > 0;
        }

        #endregion

        #region Delivery times (B1-B5)

        private string DeliveryTimes(SubType sub, string p1)
        {
            switch (sub)
            {
                case SubType.DTC_Manufacturer:
                    return Coding.Response.Make((object)Load<ManufacturerData>(_store.Table(
                        "select m.guid as manu, m.name, ifnull(d.deliverytime, 0) as deliverytime, ifnull(d.type, 0) as type from tbManufacturer m left join tbDeliveryTime_Manufacturer d on d.manu = m.guid order by m.name"), row => new ManufacturerData(row)));
                case SubType.DTC_Countrys:
                    return Coding.Response.Make((object)Load<CountryData>(_store.Table(
                        "select d.id, d.guid, ifnull(c.land, d.land) as land, d.manufacturer_id, d.deliverytime, d.type from tbDeliveryTime_Country d left join tbCountry c on c.guid = d.guid where d.manufacturer_id = @p0", Convert.ToInt32(p1)), row => new CountryData(row)));
                case SubType.DTC_Programs:
                    return Coding.Response.Make((object)Load<ProgramData>(_store.Table(
                        "select id, program, manufacturer_id, deliverytime, type from tbDeliveryTime_Program where manufacturer_id = @p0", Convert.ToInt32(p1)), row => new ProgramData(row)));
                case SubType.DTC_Parameter:
                    return Coding.Response.Make((object)Load<ParameterData>(_store.Table(
                        "select id, program, manufacturer, deliverytime, type, parameter as Parameter, [key] from tbDeliveryTime_Parameter where manufacturer = @p0", Convert.ToInt32(p1)), row => new ParameterData(row)));
                case SubType.Set_DTC_Manufacturer:
                    foreach (ManufacturerData d in Read<ManufacturerData>(p1))
                    {
                        if (d.ToDelete)
                            _store.Execute("delete from tbDeliveryTime_Manufacturer where manu = @p0", d.Manufacturer_Id);
                        else if (d.IsNew || d.ChangedAfterInit)
                            _store.Execute("insert or replace into tbDeliveryTime_Manufacturer (manu, deliverytime, type) values (@p0, @p1, @p2)", d.Manufacturer_Id, d.DeliveryTime, d.Type_DeliveryTime);
                    }
                    return Coding.Response.Make((object)true);
                case SubType.Set_DTC_Countrys:
                    foreach (CountryData d in Read<CountryData>(p1))
                    {
                        if (d.ToDelete)
                            _store.Execute("delete from tbDeliveryTime_Country where id = @p0", d.ID);
                        else if (d.IsNew)
                            // A country chosen by name only gets its number from the country table.
                            _store.Execute("insert into tbDeliveryTime_Country (guid, land, manufacturer_id, deliverytime, type) values " +
                                "(ifnull((select guid from tbCountry where guid = @p0 or land = @p4 order by guid = @p0 desc limit 1), @p0), @p4, @p1, @p2, @p3)",
                                d.Guid, d.Manufacturer_Id, d.DeliveryTime, d.Type_DeliveryTime, d.Land);
                        else if (d.ChangedAfterInit)
                            _store.Execute("update tbDeliveryTime_Country set guid = @p1, deliverytime = @p2, type = @p3 where id = @p0", d.ID, d.Guid, d.DeliveryTime, d.Type_DeliveryTime);
                    }
                    return Coding.Response.Make((object)true);
                case SubType.Set_DTC_Programs:
                    foreach (ProgramData d in Read<ProgramData>(p1))
                    {
                        if (d.ToDelete)
                            _store.Execute("delete from tbDeliveryTime_Program where id = @p0", d.ID);
                        else if (d.IsNew)
                            _store.Execute("insert into tbDeliveryTime_Program (program, manufacturer_id, deliverytime, type) values (@p0, @p1, @p2, @p3)", d.Program, d.Manufacturer_Id, d.DeliveryTime, d.Type_DeliveryTime);
                        else if (d.ChangedAfterInit)
                            _store.Execute("update tbDeliveryTime_Program set program = @p1, deliverytime = @p2, type = @p3 where id = @p0", d.ID, d.Program, d.DeliveryTime, d.Type_DeliveryTime);
                    }
                    return Coding.Response.Make((object)true);
                case SubType.Set_DTC_Parameter:
                    foreach (ParameterData d in Read<ParameterData>(p1))
                    {
                        if (d.ToDelete)
                            _store.Execute("delete from tbDeliveryTime_Parameter where id = @p0", d.ID);
                        else if (d.IsNew)
                            _store.Execute("insert into tbDeliveryTime_Parameter (program, manufacturer, parameter, [key], deliverytime, type) values (@p0, @p1, @p2, @p3, @p4, @p5)", d.Program, d.Manufacturer_Id, d.Parameter, d.Key, d.DeliveryTime, d.Type_DeliveryTime);
                        else if (d.ChangedAfterInit)
                            _store.Execute("update tbDeliveryTime_Parameter set program = @p1, parameter = @p2, [key] = @p3, deliverytime = @p4, type = @p5 where id = @p0", d.ID, d.Program, d.Parameter, d.Key, d.DeliveryTime, d.Type_DeliveryTime);
                    }
                    return Coding.Response.Make((object)true);
            }
            return Error(ErrorCodes.MethodNotImplemented);
        }

        private static DeliveryTimeList<T> Load<T>(DataTable t, Func<DataRow, T> make) where T : IDeliveryTimeData
        {
            var list = new DeliveryTimeList<T>();
            foreach (DataRow row in t.Rows)
                list.Add(make(row));
            return list;
        }

        private static DeliveryTimeList<T> Read<T>(string compressed) where T : IDeliveryTimeData
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(DeliveryTimeList<T>));
            using (var reader = new StringReader(Coding.Compress.DeCompressData(compressed)))
            {
                var list = (DeliveryTimeList<T>)serializer.Deserialize(reader);
                list.SendingMode = true;
                return list;
            }
        }

        #endregion
    }
}
