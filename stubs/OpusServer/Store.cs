// Opus server stand-in: its data. A SQLite database created at start from data/*.sql beside the
// program, and a files folder (component zips, setup package with the stand-in programs, updater
// files, shares) generated from that data.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using Mono.Data.Sqlite;

namespace OpusServer
{
    internal sealed class Store
    {
        private readonly SqliteConnection _db;
        private readonly object _lock = new object();

        public string Files { get; private set; }

        public Store(string work)
        {
            // Each start begins from the scripts: the database and the files folder are made anew.
            Directory.CreateDirectory(work);
            Files = Path.Combine(work, "files");
            if (Directory.Exists(Files))
                Directory.Delete(Files, true);
            File.Delete(Path.Combine(work, "opus.db"));

            _db = new SqliteConnection("Data Source=" + Path.Combine(work, "opus.db") + ";Version=3");
            _db.Open();
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpusServer");
            var scripts = new List<string>(Directory.GetFiles(data, "*.sql"));
            scripts.Sort(StringComparer.Ordinal);
            foreach (string script in scripts)
                Execute(File.ReadAllText(script));
            CreateFiles(Path.Combine(data, "StandIn.cs.txt"));
        }

        #region SQL

        /// <summary>Runs SQL (T-SQL rewritten for SQLite); one table per result set.</summary>
        public DataSet Query(string sql, IDictionary<string, object> parameters = null)
        {
            lock (_lock)
            {
                using (var cmd = new SqliteCommand(Rewrite(sql), _db))
                {
                    if (parameters != null)
                        foreach (var p in parameters)
                            cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value ?? DBNull.Value));
                    var ds = new DataSet("Result");
                    using (var adapter = new SqliteDataAdapter(cmd))
                        adapter.Fill(ds);
                    return Narrow(ds);
                }
            }
        }

        public DataTable Table(string sql, params object[] values)
        {
            var parameters = new Dictionary<string, object>();
            for (int i = 0; i < values.Length; i++)
                parameters["@p" + i] = values[i];
            DataSet ds = Query(sql, parameters);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        public object Scalar(string sql, params object[] values)
        {
            DataTable t = Table(sql, values);
            return t.Rows.Count > 0 ? t.Rows[0][0] : null;
        }

        public int Execute(string sql, params object[] values)
        {
            lock (_lock)
            {
                using (var cmd = new SqliteCommand(sql, _db))
                {
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// SQLite reads integers as Int64; the clients read ints (Convert.ToInt32, "col = 41" filters,
        /// casts), so integer columns become Int32 except sizes, which the clients read as Int64.
        /// </summary>
        private static DataSet Narrow(DataSet ds)
        {
            var result = new DataSet(ds.DataSetName);
            foreach (DataTable t in ds.Tables)
            {
                DataTable n = t.Clone();
                foreach (DataColumn c in n.Columns)
                    if (c.DataType == typeof(long) && !c.ColumnName.Equals("size", StringComparison.OrdinalIgnoreCase))
                        c.DataType = typeof(int);
                foreach (DataRow r in t.Rows)
                    n.ImportRow(r);
                result.Tables.Add(n);
            }
            return result;
        }

        /// <summary>
        /// The T-SQL constructs of the clients' statements that SQLite lacks: "top(n)" / "top n",
        /// "declare @v type set @v = (select …)" (the sub-select is put where @v is used), getdate(),
        /// isnull(). [brackets], case … end as 'alias' and count([col]) SQLite reads as they are.
        /// </summary>
        public static string Rewrite(string sql)
        {
            var declare = new Regex(@"declare\s+(@\w+)\s+\w+(\s*\(\s*\d+\s*\))?\s*set\s+(@\w+)\s*=\s*\(", RegexOptions.IgnoreCase);
            Match m;
            while ((m = declare.Match(sql)).Success && m.Groups[1].Value.Equals(m.Groups[3].Value, StringComparison.OrdinalIgnoreCase))
            {
                int depth = 1, i = m.Index + m.Length;
                for (; i < sql.Length && depth > 0; i++)
                    depth += sql[i] == '(' ? 1 : sql[i] == ')' ? -1 : 0;
                string sub = sql.Substring(m.Index + m.Length - 1, i - (m.Index + m.Length - 1));
                string rest = sql.Substring(i);
                sql = sql.Substring(0, m.Index) + Regex.Replace(rest, Regex.Escape(m.Groups[1].Value) + @"\b", sub, RegexOptions.IgnoreCase);
            }
            var top = new Regex(@"\bselect\s+top\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
            m = top.Match(sql);
            if (m.Success)
                sql = top.Replace(sql, "select", 1).TrimEnd().TrimEnd(';') + " limit " + m.Groups[1].Value;
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            return sql;
        }

        #endregion

        #region Files

        /// <summary>Path in the files folder for the clients' dirSpec (d) and file name (f), or null.</summary>
        public string ResolveDownload(string d, string f)
        {
            if (string.IsNullOrEmpty(d) || string.IsNullOrEmpty(f) || f.IndexOfAny(new[] { '/', '\\' }) >= 0 || f.Contains(".."))
                return null;
            string[] parts = d.Split('_');
            int kind;
            if (!int.TryParse(parts[0], out kind))
                return null;
            string folder = null;
            switch (kind)
            {
                case 4: // ServiceDirectories.Directories.notCoded: "4_%service%\<dir>" or "4_<share\dir>"
                    folder = ShareFolder(d.Substring(2));
                    break;
                case 5: // incrementalSetups: "5_<kdnr>_<distribution>_<to>_<from>"
                    folder = Path.Combine(Files, "updates");
                    break;
                case 10: // Type_Component_Manufacturer: setup.zip, setup_exe.zip
                    folder = Path.Combine(Files, "setup");
                    break;
                case 13: // Type_Component_Manufacturer_Additional_Customer: "<n>_%service%\customer_additional"
                    folder = Path.Combine(Files, "customer_additional");
                    break;
                case 9:  // Type_Component_All: "9_2_<c>", "9_1_<ds>_<c>", "9_0_<ds>_<dv>_<c>"
                case 16: // Type_Component_Manufacturer_Weltanix: "16_<dv>_<m>_<vs>_<v>_<c>"
                    folder = Path.Combine(Files, "components", parts[parts.Length - 1]);
                    break;
                case 17: // Type_Component_Manufacturer_UserInerface: "17_<m>_<vs>_<v>_<c>[_<configuration>]"
                    folder = parts.Length > 4 ? Path.Combine(Files, "components", parts[4]) : null;
                    break;
            }
            if (folder == null)
                return null;
            string file = Path.Combine(folder, f);
            return File.Exists(file) ? file : null;
        }

        /// <summary>A share path ("%service%\dir" or "share\dir") as a folder below files/, or null.</summary>
        public string ShareFolder(string share)
        {
            if (share == null)
                return null;
            string rel = share.Replace("%service%", "service").Replace('\\', '/').Trim('/');
            if (rel.Contains(".."))
                return null;
            string root = rel.StartsWith("service") ? Files : Path.Combine(Files, "shares");
            return Path.Combine(root, rel);
        }

        private void CreateFiles(string standInSource)
        {
            // The stand-in programs OpusUpdater.exe and WeltanixSetup.exe, compiled from one source; they log
            // their calls in the working folder, not beside themselves in the folders the updater lists.
            string programs = Path.Combine(Files, "programs");
            Directory.CreateDirectory(programs);
            string source = File.ReadAllText(standInSource).Replace("%LOGFOLDER%", Path.GetDirectoryName(Path.GetFullPath(Files)));
            foreach (string name in new[] { "OpusUpdater.exe", "WeltanixSetup.exe" })
            {
                CompilerResults r = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(programs, name) }, source);
                if (r.Errors.HasErrors)
                    throw new InvalidOperationException(r.Errors[0].ToString());
            }

            // Setup package (setup.zip with the setup program and the data folders the components and
            // control files go into, VersionChecker.exe marking a full version; setup_exe.zip with the updater).
            string setup = Path.Combine(Files, "setup");
            Directory.CreateDirectory(setup);
            Zip(Path.Combine(setup, "setup.zip"), new Dictionary<string, byte[]> {
                { "WeltanixSetup.exe", File.ReadAllBytes(Path.Combine(programs, "WeltanixSetup.exe")) },
                { "data/distribution/", null }, { "data/manufacturer/", null },
                { "base/", null }, { "license/", null }, { "manual/", null }, { "setup/", null },
                { "data/tools/VersionChecker.exe", File.ReadAllBytes(Path.Combine(programs, "WeltanixSetup.exe")) } });
            Zip(Path.Combine(setup, "setup_exe.zip"), new Dictionary<string, byte[]> {
                { "OpusUpdater.exe", File.ReadAllBytes(Path.Combine(programs, "OpusUpdater.exe")) } });
            AddChecksum("setup", "setup.zip", Path.Combine(setup, "setup.zip"), 10);

            // The updater's own files (manifest of CheckForUpdate, DownloadWeltanixUpdaterFile, F4).
            string update = Path.Combine(Files, "service", "update");
            Directory.CreateDirectory(update);
            File.Copy(Path.Combine(programs, "OpusUpdater.exe"), Path.Combine(update, "OpusUpdater.exe"));

            // Component zips: one text file each naming the component, in components/<component>/<name>.
            DataTable comps = Table(
                "select vc.component, vc.name, vc.compid, c.type, vs.manufacturer, m.key_intern, m.directory from tbVersion_Component vc " +
                "inner join tbComponents c on vc.component = c.guid inner join tbVersion v on vc.version = v.guid " +
                "inner join tbVersionsstrang vs on v.versionsstrang = vs.guid inner join tbManufacturer m on vs.manufacturer = m.guid where vc.inherit = 0 " +
                "union all select dc.component, dc.name, dc.compid, c.type, null, null, null from tbDistribution_Component dc inner join tbComponents c on dc.component = c.guid");
            // A distribution version's additional files carry the start page with the page control's GUID, the search
            // part of the seed's setup key ReplaceGuid_PageControl, which swaps it in a single-zip update.
            string pageControl = Scalar("select keyValue from tbSetupKeys where [key] = 'ReplaceGuid_PageControl'").ToString().Split(';')[0];
            foreach (DataRow row in comps.Rows)
            {
                string folder = Path.Combine(Files, "components", row["component"].ToString());
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, row["name"].ToString());
                var entries = new Dictionary<string, byte[]> {
                    { row["compid"] + ".txt", Encoding.UTF8.GetBytes("component " + row["component"] + " " + row["name"] + " " + row["compid"]) } };
                if (Convert.ToInt32(row["component"]) == 3)
                    entries.Add(@"_global\html\h\app.html", Encoding.UTF8.GetBytes("<html><body><object classid=\"clsid:" + pageControl + "\"></object>" + row["name"] + "</body></html>"));
                Zip(file, entries);
                AddChecksum(row["compid"].ToString(), row["name"].ToString(), file, Convert.ToInt32(row["type"]));
                Execute("update tbComponentFiles set manufacturer = @p1, key_intern = @p2, directory = @p3 where compid = @p0",
                    row["compid"], row["manufacturer"], row["key_intern"], row["directory"]);
            }
            // Inherited rows carry the checksum of the file they take over.
            Execute("insert into tbComponentFiles select vc.compid, vc.name, f.crc, f.size, f.type, f.manufacturer, f.key_intern, f.directory from tbVersion_Component vc " +
                    "inner join tbVersion_Component o on o.component = vc.component and o.name = vc.name and o.inherit = 0 " +
                    "inner join tbComponentFiles f on f.compid = o.compid where vc.inherit = 1");

            foreach (DataRow row in Table("select filename from tbCustomerAdditional").Rows)
            {
                string folder = Path.Combine(Files, "customer_additional");
                Directory.CreateDirectory(folder);
                Zip(Path.Combine(folder, row["filename"].ToString()), new Dictionary<string, byte[]> {
                    { "readme.txt", Encoding.UTF8.GetBytes("customer additional " + row["filename"]) } });
            }
            foreach (DataRow row in Table("select distinct directory from tbDirectoryRights").Rows)
                Directory.CreateDirectory(Path.Combine(Files, "shares", row["directory"].ToString()));
            File.WriteAllText(Path.Combine(Files, "shares", "templates", "Anschreiben.txt"), "Sehr geehrte Damen und Herren,");
            Directory.CreateDirectory(Path.Combine(Files, "updates"));
        }

        private void AddChecksum(string compid, string name, string file, int type)
        {
            Execute("insert into tbComponentFiles (compid, filename, crc, size, type) values (@p0, @p1, @p2, @p3, @p4)",
                compid, name, Sha256(File.ReadAllBytes(file)), new FileInfo(file).Length, type);
        }

        public static string Sha256(byte[] data)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", "");
        }

        private static void Zip(string file, Dictionary<string, byte[]> entries)
        {
            // Names as given: the shipped archives keep Windows' backslashes.
            using (var zip = new ZipOutputStream(File.Create(file)) { NameTransform = null })
            {
                foreach (var e in entries)
                {
                    // A name ending in "/" without bytes is a folder entry.
                    zip.PutNextEntry(new ZipEntry(e.Key) { DateTime = DateTime.Now, Size = e.Value == null ? 0 : e.Value.Length });
                    if (e.Value != null)
                        zip.Write(e.Value, 0, e.Value.Length);
                }
            }
        }

        #endregion
    }
}
