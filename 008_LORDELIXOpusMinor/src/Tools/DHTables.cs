/*
 * Builds and reads .dht table files through LORDELIX.DHTable.CSimpleTableEditor, a grid whose
 * cells are addressed by column and row. Each Generate method creates a fresh editor, fills it row
 * by row and saves it under a fixed file name in destDir. Most rows hold a tag string in column 0,
 * such as "HAUSADRESSE", "FILIALE" or "VERSION", and their data in the columns after it. The
 * public Put methods write the same record kinds into an editor the caller passes by ref, starting
 * at a given row, and return the next free row. A caller chains them by passing each returned
 * index into the next call and ends with WriteDHT. GetLanguageTextFromTable reads a texts table
 * back into a key-to-text Hashtable for one language column.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;

using LORDELIX.Opus.Transferro.ManufacturerBurn;

using LORDELIX.Opus.Minor.Forms.Controls;

namespace LORDELIX.Opus.Minor.Tools
{
    /// <summary>
    /// The class has no fields, so every method works only on its arguments and on the editor it
    /// creates or receives.
    /// </summary>
    public class DHTables
    {
        #region LanguageTexts

        /// <summary>
        /// Copies a DataTable cell for cell into a new editor and saves it as texts.dht. Row 0
        /// holds the column names and each DataRow follows one row lower. GetLanguageTextFromTable
        /// reads the result back when the first column holds the text keys and the language columns
        /// are headed "lng_&lt;id&gt;".
        /// </summary>
        public void GenerateLanguageTextTable(string destDir, DataTable dtLanguageTexts)
        {
            // The separator is always appended, so a destDir of "out" gives "out" + separator +
            // "texts.dht".
            string destFile = destDir + Path.DirectorySeparatorChar + "texts.dht";

            LORDELIX.DHTable.CSimpleTableEditor table = new LORDELIX.DHTable.CSimpleTableEditor();

            int rowIndex = 0;
            int colIndex = 0;
            // The header row takes the column names in the DataTable's column order, which fixes
            // the column index of each language for readers.
            foreach (DataColumn column in dtLanguageTexts.Columns)
            {
                table.SetValue(colIndex, rowIndex, column.ColumnName);
                colIndex++;
            }
            rowIndex++;

            // Data rows start at row 1 because row 0 is the header. colIndex is reset to 0 for
            // each row so that cells line up under their headers.
            foreach (DataRow row in dtLanguageTexts.Rows)
            {
                colIndex = 0;

                foreach (DataColumn column in dtLanguageTexts.Columns)
                {
                    // DBNull cells are not written, so they stay unset in the saved table rather
                    // than holding any text.
                    if (row[column] != DBNull.Value)
                    {
                        table.SetValue(colIndex, rowIndex, row[column].ToString());
                    }
                    colIndex++;
                }
                rowIndex++;
            }

            table.SaveFile(destFile);
        }

        /// <summary>
        /// Returns the texts of one language, keyed by the value in column 0. The language column
        /// is the one whose header in row 0 is "lng_" followed by languageId. A missing file or a
        /// missing language column gives an empty Hashtable.
        /// </summary>
        public System.Collections.Hashtable GetLanguageTextFromTable(string tablePath, int languageId)
        {
            System.Collections.Hashtable literalTable = new System.Collections.Hashtable();

            // When no file exists at tablePath, the method skips all reading and returns the empty
            // Hashtable.
            if (System.IO.File.Exists(tablePath) == true)
            {
                LORDELIX.DHTable.CSimpleTableEditor dhTable = new LORDELIX.DHTable.CSimpleTableEditor();
                dhTable.ReadFile(tablePath);

                // -1 marks "no language column found". It stays -1 when no header matches, and
                // then no rows are read.
                long lngColumn = -1;
                int signRow = 0;
                string colValue = "";

                // Only row 0 is scanned, and the loop stops at the first header that matches.
                for (long col = 0; col < dhTable.GetColCount(signRow); col++)
                {
                    colValue = dhTable.GetString(col, signRow, "");

                    if (colValue.StartsWith("lng_") == true)
                    {
                        // A header "lng_3" gives the suffix "3", which matches languageId 3. A
                        // header that starts with "lng_" but has a non-numeric suffix makes
                        // Convert.ToInt32 throw, and that exception leaves the method.
                        if (Convert.ToInt32(colValue.Substring("lng_".Length)) == languageId)
                        {
                            lngColumn = col;
                            break;
                        }
                    }
                }

                // signRow moves from the header row to the first data row, so the header is never
                // added as a text.
                signRow++;
                if (lngColumn != -1)
                {
                    for (long row = signRow; row < dhTable.GetRowCount(); row++)
                    {
                        try
                        {
                            // Hashtable.Add throws on a repeated key and the empty catch swallows
                            // it. For repeated keys the first row wins and later rows are dropped.
                            literalTable.Add(dhTable.GetString(0, row, ""), dhTable.GetString(lngColumn, row, ""));
                        }
                        catch { }

                    }
                }
            }


            return literalTable;
        }
        #endregion

        /// <summary>
        /// Same as the overload below with markManufacturerVersion set to false, so the file starts
        /// with no "HERSTELLERVERSION" row.
        /// </summary>
        public void GenerateOpusDealerInfo(string destDir,
            DataTable homeAdress,
            DataTable manufacturerKdnr,
            DataTable virtualAssocs,
            DataTable filialen,
            DataTable preise,
            DataTable filialInfo,
            DataTable dtVarFields,
            int license,
            bool isAdm,
            DateTime licenseStartDate,
            DateTime licenseEnddate)
        {
            GenerateOpusDealerInfo(
                false,
                destDir,
                homeAdress,
                manufacturerKdnr,
                virtualAssocs,
                filialen,
                preise,
                filialInfo,
                dtVarFields,
                license,
                isAdm,
                licenseStartDate,
                licenseEnddate);


        }

        /// <summary>
        /// Writes opus_dealerinfo.dht from the given DataTables in a fixed order. The order is the
        /// optional version marker, home address rows, manufacturer customer numbers, virtual
        /// associations, branches, price lists, store info and finally var fields. rowIndex only
        /// grows, so each block starts right below the previous one.
        /// </summary>
        public void GenerateOpusDealerInfo(
            bool markManufacturerVersion,
            string destDir,
            DataTable homeAdress,
            DataTable manufacturerKdnr,
            DataTable virtualAssocs,
            DataTable filialen,
            DataTable preise,
            DataTable filialInfo,
            DataTable dtVarFields,
            int license,
            bool isAdm,
            DateTime licenseStartDate,
            DateTime licenseEnddate)
        {
            LORDELIX.DHTable.CSimpleTableEditor table = new LORDELIX.DHTable.CSimpleTableEditor();
            int rowIndex = 0;

            string destFile = destDir + Path.DirectorySeparatorChar + "opus_dealerinfo.dht";
            // Holds the kdnr_dh of the last home address row. It stays "0" when homeAdress has no
            // rows. PutStoreInfoToTable uses it to leave out store info for that customer.
            string kdnr_dh = "0";

            // Records the "verband" ids already written, so that each virtual association appears
            // once.
            List<int> alreadyInTable = new List<int>();

            // The marker row is written before everything else and shifts every later row down by
            // one.
            if (markManufacturerVersion == true)
            {
                table.SetValue(0, rowIndex, "HERSTELLERVERSION");
                table.SetValue(1, rowIndex, "1");
                table.SetValue(2, rowIndex, "1");

                rowIndex++;
            }

            foreach (DataRow row in homeAdress.Rows)
            {
                table.SetValue(0, rowIndex, "HAUSADRESSE");

                // Reassigned on every home address row, so with several rows only the last value
                // reaches PutStoreInfoToTable.
                kdnr_dh = row["kdnr_dh"].ToString();

                table.SetValue(1, rowIndex, kdnr_dh);
                table.SetValue(2, rowIndex, row["kurzzeichen"].ToString());
                table.SetValue(3, rowIndex, row["kuerzel"].ToString());
                table.SetValue(4, rowIndex, row["nachname"].ToString());
                table.SetValue(5, rowIndex, row["vorname"].ToString());
                table.SetValue(6, rowIndex, row["firma"].ToString());
                table.SetValue(7, rowIndex, row["firma_alter"].ToString());
                table.SetValue(8, rowIndex, row["land"].ToString());
                table.SetValue(9, rowIndex, row["plz"].ToString());
                table.SetValue(10, rowIndex, row["ort"].ToString());
                table.SetValue(11, rowIndex, row["strasse_haus"].ToString());
                table.SetValue(12, rowIndex, row["telefon"].ToString());
                table.SetValue(13, rowIndex, row["mail"].ToString());

                // Column 14 takes the license as an int. Column 15 takes the admin flag as the
                // string "1" or "0".
                table.SetValue(14, rowIndex, license);
                table.SetValue(15, rowIndex, isAdm == true ? "1" : "0");

                // new DateTime(1, 1, 1) equals DateTime.MinValue and is treated as "no date". The
                // cell is then left unset instead of receiving "00010101".
                if (licenseStartDate != new DateTime(1, 1, 1))
                    table.SetValue(16, rowIndex, licenseStartDate.ToString("yyyyMMdd"));

                if (licenseEnddate != new DateTime(1, 1, 1))
                    table.SetValue(17, rowIndex, licenseEnddate.ToString("yyyyMMdd"));

                // Column 19 takes pm2009 and falls back to "0" when it is DBNull. Column 18 is not
                // written in this method.
                if (row["pm2009"] == DBNull.Value)
                    table.SetValue(19, rowIndex, "0");
                else
                    table.SetValue(19, rowIndex, row["pm2009"].ToString());

                rowIndex++;
            }

            foreach (DataRow row in manufacturerKdnr.Rows)
            {
                // Rows without a kdnr are skipped and rowIndex does not advance for them, so no
                // empty rows appear.
                if (row["kdnr"] != DBNull.Value)
                {
                    table.SetValue(0, rowIndex, "KUNDENNUMMER_HAENDLER_HERSTELLER");
                    table.SetValue(1, rowIndex, row["customer"].ToString());

                    // Column 2 prefers a non-empty "directory" and otherwise uses "key_intern".
                    // This directory-else-key rule recurs for every manufacturer column in this
                    // class.
                    if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                    {
                        table.SetValue(2, rowIndex, row["directory"].ToString());
                    }
                    else
                    {
                        table.SetValue(2, rowIndex, row["key_intern"].ToString());
                    }
                    table.SetValue(3, rowIndex, row["kdnr"].ToString());
                    rowIndex++;
                }
            }

            alreadyInTable.Clear();
            foreach (DataRow row in virtualAssocs.Rows)
            {
                // Only the first row for each "verband" is written, even if later rows with the
                // same id carry a different customer or name. For example, rows with verband 4, 4
                // and 9 give two rows.
                if (alreadyInTable.Contains(Convert.ToInt32(row["verband"])) == false)
                {
                    alreadyInTable.Add(Convert.ToInt32(row["verband"]));
                    table.SetValue(0, rowIndex, "VERBAND_HAENDLER_HERSTELLER");
                    table.SetValue(1, rowIndex, row["customer"].ToString());

                    if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                    {
                        table.SetValue(2, rowIndex, row["directory"].ToString());
                    }
                    else
                    {
                        table.SetValue(2, rowIndex, row["manufacturerkey"].ToString());
                    }
                    table.SetValue(3, rowIndex, row["name"].ToString());

                    // A "fromCountry" of DBNull or 0 leaves column 4 unset. Any other value is
                    // written as text.
                    if (row["fromCountry"] != DBNull.Value && Convert.ToInt32(row["fromCountry"]) != 0)
                    {
                        table.SetValue(4, rowIndex, row["fromCountry"].ToString());
                    }
                    rowIndex++;
                }
            }

            alreadyInTable.Clear();
            // Every branch row is written here, whatever its customer. The third overload filters
            // the same rows by customer.
            foreach (DataRow row in filialen.Rows)
            {
                table.SetValue(0, rowIndex, "FILIALE");
                table.SetValue(1, rowIndex, row["kdnr_dh"].ToString());

                if (row["land_kurz"] != DBNull.Value)
                {
                    table.SetValue(2, rowIndex, row["land_kurz"].ToString());
                }

                if (row["sprache_kurz"] != DBNull.Value)
                {
                    table.SetValue(3, rowIndex, row["sprache_kurz"].ToString());
                }
                if (row["firma"] != DBNull.Value)
                {
                    table.SetValue(4, rowIndex, row["firma"].ToString());
                }

                if (row["firma_alter"] != DBNull.Value)
                {
                    table.SetValue(5, rowIndex, row["firma_alter"].ToString());
                }

                if (row["land"] != DBNull.Value)
                {
                    table.SetValue(6, rowIndex, row["land"].ToString());
                }

                if (row["plz"] != DBNull.Value)
                {
                    table.SetValue(7, rowIndex, row["plz"].ToString());
                }

                if (row["ort"] != DBNull.Value)
                {
                    table.SetValue(8, rowIndex, row["ort"].ToString());
                }

                if (row["strasse_haus"] != DBNull.Value)
                {
                    table.SetValue(9, rowIndex, row["strasse_haus"].ToString());
                }

                rowIndex++;
            }

            alreadyInTable.Clear();
            foreach (DataRow row in preise.Rows)
            {
                table.SetValue(0, rowIndex, "PREISLISTE");
                table.SetValue(1, rowIndex, row["kdnr_dh"].ToString());

                // Column 2 takes a non-empty "directory", else "mName" when present. When both are
                // missing, column 2 stays unset.
                if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                {
                    table.SetValue(2, rowIndex, row["directory"].ToString());
                }
                else if (row["mName"] != DBNull.Value)
                {
                    table.SetValue(2, rowIndex, row["mName"].ToString());
                }

                if (row["price"] != DBNull.Value)
                {
                    table.SetValue(3, rowIndex, row["price"].ToString());
                }

                if (row["pName"] != DBNull.Value)
                {
                    table.SetValue(4, rowIndex, row["pName"].ToString());
                }

                if (row["pDescr"] != DBNull.Value)
                {
                    table.SetValue(5, rowIndex, row["pDescr"].ToString());
                }

                if (row["fromCountry"] != DBNull.Value && Convert.ToInt32(row["fromCountry"]) != 0)
                {
                    table.SetValue(6, rowIndex, row["fromCountry"].ToString());
                }

                rowIndex++;
            }

            // Appends the store info rows whose kdnr_dh differs from the home address customer.
            // rowIndex is updated so the var fields follow directly.
            rowIndex = PutStoreInfoToTable(kdnr_dh, filialInfo, rowIndex, ref table);

            // Var field rows are added only when the table exists and has rows. Otherwise the file
            // ends after the store info.
            if ((dtVarFields != null) && (dtVarFields.Rows.Count>0))
                rowIndex = PutVarFieldsToTable(dtVarFields, rowIndex, ref table);

            table.SaveFile(destFile);
        }

        /// <summary>
        /// Builds the same opus_dealerinfo.dht as the overload above, but the home address comes
        /// from single string arguments. The branches and price lists are filtered to the customer
        /// kdnr_dh. Unlike the overload above, it writes no var fields and does not deduplicate
        /// virtual associations.
        /// </summary>
        public void GenerateOpusDealerInfo(
            bool mark,
            string destDir,
            string kdnr_dh,
            string kurzzeichen,
            string nachname,
            string vorname,
            string firma,
            string firma_alter,
            string land,
            string plz,
            string ort,
            string strasse,
            string telefon,
            string mail,
            string sprachekurz,
            DataTable virtualAssocs,
            DataTable manufacturerKdnr,
            DataTable filialen,
            DataTable preise,
            DataTable filialInfo,
            int license,
            DateTime licenseStartDate,
            DateTime licenseEnddate)
        {
            LORDELIX.DHTable.CSimpleTableEditor table = new LORDELIX.DHTable.CSimpleTableEditor();

            string destFile = destDir + Path.DirectorySeparatorChar + "opus_dealerinfo.dht";
            int rowIndex = 0;

            // This marker row fills only columns 0 and 1, while the overload above also sets
            // column 2.
            if (mark == true)
            {
                table.SetValue(0, rowIndex, "HERSTELLERVERSION");
                table.SetValue(1, rowIndex, "1");

                rowIndex++;
            }

            table.SetValue(0, rowIndex, "HAUSADRESSE");

            table.SetValue(1, rowIndex, kdnr_dh);
            table.SetValue(2, rowIndex, kurzzeichen);
            // Column 3 takes sprachekurz here. The DataTable overload puts "kuerzel" in the same
            // column.
            table.SetValue(3, rowIndex, sprachekurz);
            table.SetValue(4, rowIndex, nachname);
            table.SetValue(5, rowIndex, vorname);
            table.SetValue(6, rowIndex, firma);
            table.SetValue(7, rowIndex, firma_alter);
            table.SetValue(8, rowIndex, land);
            table.SetValue(9, rowIndex, plz);
            table.SetValue(10, rowIndex, ort);
            table.SetValue(11, rowIndex, strasse);
            table.SetValue(12, rowIndex, telefon);
            table.SetValue(13, rowIndex, mail);

            table.SetValue(14, rowIndex, license);
            // The admin flag is always "0" in this overload, and column 19 is always "0" below.
            // Column 18 is not written.
            table.SetValue(15, rowIndex, "0");

            if (licenseStartDate != new DateTime(1, 1, 1))
                table.SetValue(16, rowIndex, licenseStartDate.ToString("yyyyMMdd"));

            if (licenseEnddate != new DateTime(1, 1, 1))
                table.SetValue(17, rowIndex, licenseEnddate.ToString("yyyyMMdd"));

            table.SetValue(19, rowIndex, "0");

            rowIndex++;

            foreach (DataRow row in manufacturerKdnr.Rows)
            {
                if (row["kdnr"] != DBNull.Value)
                {
                    table.SetValue(0, rowIndex, "KUNDENNUMMER_HAENDLER_HERSTELLER");
                    table.SetValue(1, rowIndex, row["customer"].ToString());

                    if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                    {
                        table.SetValue(2, rowIndex, row["directory"].ToString());
                    }
                    else
                    {
                        table.SetValue(2, rowIndex, row["key_intern"].ToString());
                    }

                    table.SetValue(3, rowIndex, row["kdnr"].ToString());
                    rowIndex++;
                }
            }

            // Every association row is written, so repeated "verband" values produce repeated
            // rows.
            foreach (DataRow row in virtualAssocs.Rows)
            {
                {
                    table.SetValue(0, rowIndex, "VERBAND_HAENDLER_HERSTELLER");
                    table.SetValue(1, rowIndex, row["customer"].ToString());

                    if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                    {
                        table.SetValue(2, rowIndex, row["directory"].ToString());
                    }
                    else
                    {
                        table.SetValue(2, rowIndex, row["manufacturerkey"].ToString());
                    }
                    table.SetValue(3, rowIndex, row["name"].ToString());

                    if (row["fromCountry"] != DBNull.Value && Convert.ToInt32(row["fromCountry"]) != 0)
                    {
                        table.SetValue(4, rowIndex, row["fromCountry"].ToString());
                    }
                    rowIndex++;
                }
            }

            foreach (DataRow row in filialen.Rows)
            {
                // Only branches whose "customer" equals kdnr_dh are written. string.Compare with
                // ignoreCase true makes "ab12" match "AB12".
                if (string.Compare(row["customer"].ToString(), kdnr_dh, true) == 0)
                {
                    table.SetValue(0, rowIndex, "FILIALE");
                    table.SetValue(1, rowIndex, row["kdnr_dh"].ToString());

                    if (row["land_kurz"] != DBNull.Value)
                    {
                        table.SetValue(2, rowIndex, row["land_kurz"].ToString());
                    }

                    if (row["sprache_kurz"] != DBNull.Value)
                    {
                        table.SetValue(3, rowIndex, row["sprache_kurz"].ToString());
                    }
                    if (row["firma"] != DBNull.Value)
                    {
                        table.SetValue(4, rowIndex, row["firma"].ToString());
                    }

                    if (row["firma_alter"] != DBNull.Value)
                    {
                        table.SetValue(5, rowIndex, row["firma_alter"].ToString());
                    }

                    if (row["land"] != DBNull.Value)
                    {
                        table.SetValue(6, rowIndex, row["land"].ToString());
                    }

                    if (row["plz"] != DBNull.Value)
                    {
                        table.SetValue(7, rowIndex, row["plz"].ToString());
                    }

                    if (row["ort"] != DBNull.Value)
                    {
                        table.SetValue(8, rowIndex, row["ort"].ToString());
                    }

                    if (row["strasse_haus"] != DBNull.Value)
                    {
                        table.SetValue(9, rowIndex, row["strasse_haus"].ToString());
                    }
                    rowIndex++;
                }
            }

            foreach (DataRow row in preise.Rows)
            {
                // Price rows are kept when their own kdnr_dh equals the argument, compared
                // case-insensitively.
                if (string.Compare(row["kdnr_dh"].ToString(), kdnr_dh, true) == 0)
                {
                    table.SetValue(0, rowIndex, "PREISLISTE");
                    table.SetValue(1, rowIndex, row["kdnr_dh"].ToString());

                    if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                    {
                        table.SetValue(2, rowIndex, row["directory"].ToString());
                    }
                    else if (row["mName"] != DBNull.Value)
                    {
                        table.SetValue(2, rowIndex, row["mName"].ToString());
                    }

                    if (row["price"] != DBNull.Value)
                    {
                        table.SetValue(3, rowIndex, row["price"].ToString());
                    }

                    if (row["pName"] != DBNull.Value)
                    {
                        table.SetValue(4, rowIndex, row["pName"].ToString());
                    }

                    if (row["pDescr"] != DBNull.Value)
                    {
                        table.SetValue(5, rowIndex, row["pDescr"].ToString());
                    }

                    if (row["fromCountry"] != DBNull.Value && Convert.ToInt32(row["fromCountry"]) != 0)
                    {
                        table.SetValue(6, rowIndex, row["fromCountry"].ToString());
                    }

                    rowIndex++;
                }
            }

            // Store info for customers other than kdnr_dh closes the file, so the home customer's
            // own store info is never repeated here.
            rowIndex = PutStoreInfoToTable(kdnr_dh, filialInfo, rowIndex, ref table);

            table.SaveFile(destFile);
        }

        /// <summary>
        /// Writes opus_dversion.dht in three blocks. First comes one "DISTRIBUTION" row per
        /// distribution, then one "VERSION" row per allowed manufacturer version, then "DATA" rows
        /// from dtDsAddData. manufacturerList may be null, but roleManufacturer is enumerated
        /// directly.
        /// </summary>
        public void GenerateOpusDVersionInfo(string destDir,
            DataTable dtDistribution,
            DataTable dtVersions,
            CustomerManufacturerList manufacturerList,
            RoleManufacturerList roleManufacturer,
            bool isEndCustomerVersion,
            DataTable dtDsAddData)
        {
            LORDELIX.DHTable.CSimpleTableEditor table = new LORDELIX.DHTable.CSimpleTableEditor();
            int rowIndex = 0;
            string manufacturerString = null;
            string destFile = destDir + Path.DirectorySeparatorChar + "opus_dversion.dht";

            // Column 6 of each distribution row carries the end-customer flag as "1" or "0".
            foreach (DataRow row in dtDistribution.Rows)
            {
                table.SetValue(0, rowIndex, "DISTRIBUTION");
                table.SetValue(1, rowIndex, row["name"].ToString());
                table.SetValue(2, rowIndex, row["hv"].ToString());
                table.SetValue(3, rowIndex, row["nv"].ToString());
                table.SetValue(4, rowIndex, row["rv"].ToString());
                table.SetValue(5, rowIndex, row["distributionId"].ToString());
                table.SetValue(6, rowIndex, (isEndCustomerVersion == true ? "1" : "0"));

                rowIndex++;
            }

            foreach (DataRow row in dtVersions.Rows)
            {
                // A null manufacturerList lets every version through. Otherwise only versions
                // whose manufacturerID is in the list get a row, and rowIndex advances only for
                // those.
                if (manufacturerList == null || manufacturerList.ContainsManufacturer(Convert.ToInt32(row["manufacturerID"])))
                {
                    table.SetValue(0, rowIndex, "VERSION");
                    // manufacturerString is the name used both for column 1 and for matching role
                    // entries: the non-empty "directory", else "manufacturer".
                    if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                    {
                        manufacturerString = row["directory"].ToString();
                    }
                    else
                    {
                        manufacturerString = row["manufacturer"].ToString();
                    }
                    table.SetValue(1, rowIndex, manufacturerString);
                    table.SetValue(2, rowIndex, row["name"].ToString());
                    table.SetValue(3, rowIndex, row["hv"].ToString());
                    table.SetValue(4, rowIndex, row["nv"].ToString());
                    table.SetValue(5, rowIndex, row["rv"].ToString());

                    // A role entry with a Directory matches on the directory, and one without a
                    // Directory matches on ManufacturerName. Every matching entry overwrites
                    // columns 6 and 7, so when several entries match, the last one in enumeration
                    // order stays in the file.
                    foreach (RoleManufacturer rmEntry in roleManufacturer)
                    {
                        if (!string.IsNullOrEmpty(rmEntry.Directory))
                        {
                            if (rmEntry.Directory == manufacturerString)
                            {
                                table.SetValue(6, rowIndex, rmEntry.RoleName);
                                table.SetValue(7, rowIndex, rmEntry.RoleDescr);
                            }
                        }
                        else
                        {
                            if (rmEntry.ManufacturerName == manufacturerString)
                            {
                                table.SetValue(6, rowIndex, rmEntry.RoleName);
                                table.SetValue(7, rowIndex, rmEntry.RoleDescr);
                            }
                        }
                    }

                    rowIndex++;
                }
            }

            if (dtDsAddData != null && dtDsAddData.Rows.Count > 0)
            {
                // Rows with setup = 0 or dht = 1 are taken. A row meeting either condition is
                // written once.
                DataRow[] drAdd = dtDsAddData.Select("setup = 0 OR dht=1");

                if (drAdd.Length > 0)
                {
                    for (int i = 0; i < drAdd.Length; i++)
                    {
                        // Rows whose keyValue is DBNull are skipped without advancing rowIndex.
                        if (drAdd[i]["keyValue"] != DBNull.Value && drAdd[i]["keyValue"] != null)
                        {
                            table.SetValue(0, rowIndex, "DATA");
                            table.SetValue(1, rowIndex, drAdd[i]["key"].ToString());
                            // The stored keyValue is run through Compress.DeCompressData, and that
                            // result goes through CNCRConverter.String2NCR before it is written to
                            // column 2.
                            table.SetValue(2, rowIndex, LORDELIX.Texts.Encoding.CNCRConverter.String2NCR(LORDELIX.Opus.Nucleus.Coding.Compress.DeCompressData(drAdd[i]["keyValue"].ToString())));

                            rowIndex++;
                        }
                    }
                }
            }
            table.SaveFile(destFile);
        }

        /// <summary>
        /// Writes one "HAUSADRESSE" row for a contact into the caller's editor and returns rowIndex
        /// + 1. The country and language shown are looked up by the contact's guids in dtCountries
        /// and dtLanguages.
        /// </summary>
        public int PutDataToTable(LORDELIX.Opus.Nucleus.Data.User contact, string kdnr_dh, DataTable dtLanguages, DataTable dtCountries,
            int rowIndex, ref LORDELIX.DHTable.CSimpleTableEditor table, int licenseIndex, bool isAdm,
            DateTime licenseStartDate, DateTime licenseEnddate, DateTime fixedLicenseEnddate, bool bIsTerminalServerEdition)
        {

            string country = null;
            string countryKurz = null;
            string language = null;

            // A null table is replaced by a new editor, and the caller receives it through the ref
            // parameter. The same holds in every Put method that takes table by ref.
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            // The guid is concatenated into the filter as an unquoted literal. When no language
            // matches, language stays null and column 3 receives null. The same applies to the
            // country columns 2 and 8.
            DataRow[] rows = dtLanguages.Select("guid=" + contact._Sprache.ToString());
            if (rows != null && rows.Length > 0)
            {
                language = rows[0]["kuerzel"].ToString();
            }

            rows = dtCountries.Select("guid=" + contact._Land.ToString());
            if (rows != null && rows.Length > 0)
            {
                country = rows[0]["land"].ToString();
                countryKurz = rows[0]["kurzzeichen"].ToString();
            }

            table.SetValue(0, rowIndex, "HAUSADRESSE");
            table.SetValue(1, rowIndex, kdnr_dh);
            table.SetValue(2, rowIndex, countryKurz);
            table.SetValue(3, rowIndex, language);
            table.SetValue(4, rowIndex, contact._Nachname);
            table.SetValue(5, rowIndex, contact._Vorname);
            table.SetValue(6, rowIndex, contact._Firma);
            table.SetValue(7, rowIndex, contact._Firma_Alter);
            table.SetValue(8, rowIndex, country);
            table.SetValue(9, rowIndex, contact._Postleitzahl);
            table.SetValue(10, rowIndex, contact._Ort);
            table.SetValue(11, rowIndex, contact._Strasse);
            table.SetValue(12, rowIndex, contact._Telefon);
            table.SetValue(13, rowIndex, contact._Mail);

            table.SetValue(14, rowIndex, licenseIndex);
            // Column 15 receives the int 1 or 0 here, where the GenerateOpusDealerInfo overloads
            // write the strings "1" and "0".
            table.SetValue(15, rowIndex, isAdm == true ? 1 : 0);

            if (licenseStartDate != new DateTime(1, 1, 1))
                table.SetValue(16, rowIndex, licenseStartDate.ToString("yyyyMMdd"));

            if (licenseEnddate != new DateTime(1, 1, 1))
                table.SetValue(17, rowIndex, licenseEnddate.ToString("yyyyMMdd"));

            // Column 18 is written only by this method. Like columns 16 and 17, it stays unset for
            // DateTime.MinValue.
            if (fixedLicenseEnddate != new DateTime(1, 1, 1))
                table.SetValue(18, rowIndex, fixedLicenseEnddate.ToString("yyyyMMdd"));

            // Column 19 takes the terminal server flag as "1" or "0".
            table.SetValue(19, rowIndex, bIsTerminalServerEdition == true ? "1" : "0");

            rowIndex++;

            return rowIndex;
        }

        /// <summary>
        /// Writes one "KUNDENNUMMER_HAENDLER_HERSTELLER" row for each customer-number row of
        /// kdnr_dh whose manufacturer is found in dtManufacturer. It returns the row after the last
        /// one written.
        /// </summary>
        public int PutDataToTable(string kdnr_dh, DataTable dtManufacturerKdnrs, DataTable dtManufacturer,
            int rowIndex, ref LORDELIX.DHTable.CSimpleTableEditor table)
        {
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            // kdnr_dh goes into the filter unquoted, so it is read as an expression literal. For
            // example, "1042" gives the filter kdnr_dh=1042.
            DataRow[] rows = dtManufacturerKdnrs.Select("kdnr_dh=" + kdnr_dh);
            if (rows != null && rows.Length > 0)
            {
                DataRow[] rowsManufacturer = null;

                for (int i = 0; i < rows.Length; i++)
                {
                    // The manufacturer is looked up by guid and only the first match is used.
                    // Customer numbers whose manufacturer is missing are skipped without a row.
                    rowsManufacturer = dtManufacturer.Select("guid=" + rows[i]["manufacturer"].ToString());

                    if (rowsManufacturer != null && rowsManufacturer.Length > 0)
                    {
                        table.SetValue(0, rowIndex, "KUNDENNUMMER_HAENDLER_HERSTELLER");
                        // Column 1 takes the kdnr_dh argument and not a value from the row.
                        table.SetValue(1, rowIndex, kdnr_dh);

                        if (rowsManufacturer[0]["directory"] != DBNull.Value && !string.IsNullOrEmpty(rowsManufacturer[0]["directory"].ToString()))
                        {
                            table.SetValue(2, rowIndex, rowsManufacturer[0]["directory"].ToString());
                        }
                        else
                        {
                            table.SetValue(2, rowIndex, rowsManufacturer[0]["key_intern"].ToString());
                        }

                        table.SetValue(3, rowIndex, rows[i]["kdnr"].ToString());

                        rowIndex++;
                    }
                }
            }

            return rowIndex;
        }

        /// <summary>
        /// Writes "VERBAND_HAENDLER_HERSTELLER" rows for the associations of customer kdnr_dh. When
        /// a container is passed, its manufacturer list decides which rows are written. Only the
        /// first container is consulted.
        /// </summary>
        public int PutDataToTable(string kdnr_dh, DataTable dtVirtualAssociations,
            int rowIndex, ref LORDELIX.DHTable.CSimpleTableEditor table,
            params LORDELIX.Opus.Transferro.ManufacturerBurn.Container[] manufacturerInfo)
        {
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            // Like the other Select filters here, the customer value is inserted unquoted into the
            // expression.
            DataRow[] rows = dtVirtualAssociations.Select("customer = " + kdnr_dh);
            // Maps a manufacturer id to the "verband" ids already written for it. It is used only
            // for manufacturers with a program list.
            Dictionary<int, List<int>> addedNames = new Dictionary<int, List<int>>();

            if (rows != null && rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    // With no container, every association row of the customer is written.
                    if (manufacturerInfo.Length == 0)
                    {
                        rowIndex = this.PutProgramToTable(table, rowIndex, kdnr_dh, rows[i]);
                    }
                    else
                    {
                        int mnfcId = Convert.ToInt32(rows[i]["manufacturer"]);

                        // A row is written only when some ManufacturerInfo carries its
                        // manufacturer id. Rows whose manufacturer is absent from the list produce
                        // nothing.
                        foreach (ManufacturerInfo mnfcInfo in manufacturerInfo[0]._ManufacturerInfoList)
                        {
                            if (mnfcInfo._ID == mnfcId)
                            {
                                if (mnfcInfo._Programs != null && mnfcInfo._Programs.Count != 0)
                                {
                                    // Associations missing from a non-empty program list are
                                    // skipped. continue moves on to the next ManufacturerInfo
                                    // entry, not to the next row.
                                    if (mnfcInfo._Programs.Contains(Convert.ToInt32(rows[i]["verband"])) == false)
                                        continue;

                                    // Each manufacturer and verband pair is written once. For
                                    // manufacturer 2 with programs {5} and rows with verband 5, 5
                                    // and 7, one row is written: the second 5 is a repeat and 7 is
                                    // not in the list.
                                    if (addedNames.ContainsKey(mnfcId) == false)
                                    {
                                        rowIndex = this.PutProgramToTable(table, rowIndex, kdnr_dh, rows[i]);
                                        addedNames.Add(mnfcId, new List<int>());
                                        addedNames[mnfcId].Add(Convert.ToInt32(rows[i]["verband"]));
                                    }
                                    else if (addedNames[mnfcId].Contains(Convert.ToInt32(rows[i]["verband"])) == false)
                                    {
                                        rowIndex = this.PutProgramToTable(table, rowIndex, kdnr_dh, rows[i]);
                                        addedNames[mnfcId].Add(Convert.ToInt32(rows[i]["verband"]));
                                    }
                                }
                                else
                                {
                                    // Without a program list, every row of that manufacturer is
                                    // written with no duplicate check. The row is written once per
                                    // matching ManufacturerInfo entry.
                                    rowIndex = this.PutProgramToTable(table, rowIndex, kdnr_dh, rows[i]);
                                }
                            }
                        }
                    }

                }
            }

            return rowIndex;
        }

        /// <summary>
        /// Writes one association row and returns the index below it. Column 1 takes the kdnr_dh
        /// argument and not the row's customer.
        /// </summary>
        private int PutProgramToTable(LORDELIX.DHTable.CSimpleTableEditor table, int rowIndex, string kdnr_dh, DataRow row)
        {
            table.SetValue(0, rowIndex, "VERBAND_HAENDLER_HERSTELLER");
            table.SetValue(1, rowIndex, kdnr_dh);

            if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
            {
                table.SetValue(2, rowIndex, row["directory"].ToString());
            }
            else
            {
                table.SetValue(2, rowIndex, row["manufacturerkey"].ToString());
            }

            table.SetValue(3, rowIndex, row["name"].ToString());

            if (row["fromCountry"] != DBNull.Value && Convert.ToInt32(row["fromCountry"]) != 0)
            {
                table.SetValue(4, rowIndex, row["fromCountry"].ToString());
            }

            // The caller's rowIndex is not changed here, so callers must store the returned value
            // to avoid overwriting this row.
            int newRowIndex = rowIndex + 1;
            return newRowIndex;
        }

        /// <summary>
        /// Writes one "PREISLISTE" row for each price row of customer kdnr_dh and returns the next
        /// free row.
        /// </summary>
        public int PutPricesToTable(string kdnr_dh, DataTable dtPrices,
            int rowIndex, ref LORDELIX.DHTable.CSimpleTableEditor table)
        {
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            DataRow[] rows = dtPrices.Select("kdnr_dh = " + kdnr_dh);
            if (rows != null && rows.Length > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    table.SetValue(0, rowIndex, "PREISLISTE");
                    table.SetValue(1, rowIndex, kdnr_dh);

                    // Unlike the Generate methods, the fallback to "mName" here applies without a
                    // DBNull check.
                    if (rows[i]["directory"] != DBNull.Value && !string.IsNullOrEmpty(rows[i]["directory"].ToString()))
                    {
                        table.SetValue(2, rowIndex, rows[i]["directory"].ToString());
                    }
                    else
                    {
                        table.SetValue(2, rowIndex, rows[i]["mName"].ToString());
                    }

                    // These columns are written even when DBNull. DBNull.ToString() returns an
                    // empty string, so such cells receive "" instead of staying unset.
                    table.SetValue(3, rowIndex, rows[i]["price"].ToString());
                    table.SetValue(4, rowIndex, rows[i]["pName"].ToString());
                    table.SetValue(5, rowIndex, rows[i]["pDescr"].ToString());

                    if (rows[i]["fromCountry"] != DBNull.Value && Convert.ToInt32(rows[i]["fromCountry"]) != 0)
                    {
                        table.SetValue(6, rowIndex, rows[i]["fromCountry"].ToString());
                    }

                    rowIndex++;
                }
            }

            return rowIndex;
        }

        /// <summary>
        /// Expands each row's "varfield" text into one "VARFIELD" row per name:value pair. Columns
        /// 1 and 2 repeat the row's customer and manufacturer, and columns 3 and 4 hold the pair.
        /// </summary>
        public int PutVarFieldsToTable(DataTable dtVarFields, int rowIndex, ref LORDELIX.DHTable.CSimpleTableEditor table)
        {
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            // A null or empty table leaves the editor unchanged and returns rowIndex as given.
            if (dtVarFields == null || dtVarFields.Rows.Count == 0)
                return rowIndex;

            string[] varFieldEntries = null;
            string[] vfe = null;

            foreach (DataRow row in dtVarFields.Rows)
            {
                if ((row["varfield"] != DBNull.Value) && (string.IsNullOrEmpty(row["varfield"].ToString()) == false))
                {
                    // "a:1|b:2" splits into "a:1" and "b:2" and yields two rows. Empty pieces such
                    // as the one in "a:1||b:2" are dropped.
                    varFieldEntries = row["varfield"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                    if (varFieldEntries != null && varFieldEntries.Length > 0)
                    {
                        foreach (string vfeEntry in varFieldEntries)
                        {
                            vfe = vfeEntry.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            // Pieces with fewer than two non-empty parts are skipped. "x:" splits
                            // to just "x" and adds no row.
                            if (vfe != null && vfe.Length >= 2)
                            {
                                table.SetValue(0, rowIndex, "VARFIELD");
                                table.SetValue(1, rowIndex, row["customer"].ToString());

                                if (row["directory"] != DBNull.Value && !string.IsNullOrEmpty(row["directory"].ToString()))
                                {
                                    table.SetValue(2, rowIndex, row["directory"].ToString());
                                }
                                else
                                {
                                    table.SetValue(2, rowIndex, row["key_intern"].ToString());
                                }

                                // Only the first two parts are used, so "a:b:c" writes a and b.
                                table.SetValue(3, rowIndex, vfe[0]);
                                table.SetValue(4, rowIndex, vfe[1]);

                                rowIndex++;
                            }
                        }
                    }
                }
            }

            return rowIndex;
        }

        /// <summary>
        /// Copies store info rows of customers other than kdnr_dh into the editor and drops rows
        /// that repeat an already written row in every column. Each kept row is written shifted one
        /// column to the left, so the first column of dtStoreInfos is not written.
        /// </summary>
        public int PutStoreInfoToTable(string kdnr_dh, DataTable dtStoreInfos, int rowIndex, ref LORDELIX.DHTable.CSimpleTableEditor table)
        {
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            // Clone copies only the schema. dtSavedPatner starts empty and collects the rows
            // already written, to detect repeats.
            DataTable dtSavedPatner = dtStoreInfos.Clone();

            foreach (DataRow rowInfo in dtStoreInfos.Rows)
            {
                // Rows with a DBNull kdnr_dh and rows whose kdnr_dh equals the argument are
                // skipped. This compare is case-sensitive, unlike the branch filters.
                if (rowInfo["kdnr_dh"] != DBNull.Value && string.Compare(kdnr_dh, rowInfo["kdnr_dh"].ToString()) != 0)
                {
                    bool found = false;
                    // found starts true for each saved row and drops to false at the first
                    // differing column. The search stops at the first saved row that matches
                    // entirely.
                    foreach (DataRow rowRef in dtSavedPatner.Rows)
                    {
                        found = true;
                        foreach (DataColumn cInfo in dtStoreInfos.Columns)
                        {
                            bool foundDS1 = false;

                            if (rowRef[cInfo.ColumnName] == null || rowRef[cInfo.ColumnName] == DBNull.Value)
                                foundDS1 = true;

                            bool foundDS2 = false;

                            if (rowInfo[cInfo.ColumnName] == null || rowInfo[cInfo.ColumnName] == DBNull.Value)
                                foundDS2 = true;

                            // Two missing values count as equal. One missing and one present count
                            // as different, so the string compare below only sees two present
                            // values.
                            if (foundDS1 == true && foundDS2 == true)
                            {
                                continue;
                            }
                            else if ((foundDS1 == true && foundDS2 == false) || (foundDS1 == false && foundDS2 == true))
                            {
                                found = false;
                                break;
                            }

                            // Values are compared as text. This covers every column, including the
                            // first one, which is never written to the editor.
                            if (rowRef[cInfo.ColumnName].ToString() != rowInfo[cInfo.ColumnName].ToString())
                            {
                                found = false;
                                break;
                            }
                        }

                        if (found == true)
                        {
                            break;
                        }
                    }

                    // A row that matches no saved row is remembered and then written.
                    if (found == false)
                    {
                        DataRow newRowSavedPartner = dtSavedPatner.NewRow();
                        foreach (DataColumn cInfo in dtStoreInfos.Columns)
                        {
                            newRowSavedPartner[cInfo.ColumnName] = rowInfo[cInfo.ColumnName];
                        }

                        dtSavedPatner.Rows.Add(newRowSavedPartner);

                        // Table column ic - 1 takes DataTable column ic. For columns [id, "A",
                        // DBNull, "B"], the editor gets "A" in column 0 and "B" in column 2, and
                        // column 1 stays unset.
                        for (int ic = 1; ic < dtStoreInfos.Columns.Count; ic++)
                        {
                            if (rowInfo[ic] != DBNull.Value)
                            {
                                table.SetValue(ic - 1, rowIndex, rowInfo[ic].ToString());
                            }
                        }
                        rowIndex++;
                    }
                }
            }
            return rowIndex;
        }

        /// <summary>
        /// Writes one "FILIALE" row for each branch whose "customer" equals kdnr_dh, compared
        /// case-insensitively, and returns the next free row. Column 1 takes the branch's own
        /// kdnr_dh.
        /// </summary>
        public int PutDataToTable(string kdnr_dh,
            int rowIndex, DataTable dtFilialen, ref LORDELIX.DHTable.CSimpleTableEditor table)
        {
            if (table == null)
                table = new LORDELIX.DHTable.CSimpleTableEditor();

            foreach (DataRow row in dtFilialen.Rows)
            {
                if (string.Compare(row["customer"].ToString(), kdnr_dh, true) == 0)
                {
                    table.SetValue(0, rowIndex, "FILIALE");
                    table.SetValue(1, rowIndex, row["kdnr_dh"].ToString());

                    if (row["land_kurz"] != DBNull.Value)
                    {
                        table.SetValue(2, rowIndex, row["land_kurz"].ToString());
                    }

                    if (row["sprache_kurz"] != DBNull.Value)
                    {
                        table.SetValue(3, rowIndex, row["sprache_kurz"].ToString());
                    }
                    if (row["firma"] != DBNull.Value)
                    {
                        table.SetValue(4, rowIndex, row["firma"].ToString());
                    }

                    if (row["firma_alter"] != DBNull.Value)
                    {
                        table.SetValue(5, rowIndex, row["firma_alter"].ToString());
                    }

                    if (row["land"] != DBNull.Value)
                    {
                        table.SetValue(6, rowIndex, row["land"].ToString());
                    }

                    if (row["plz"] != DBNull.Value)
                    {
                        table.SetValue(7, rowIndex, row["plz"].ToString());
                    }

                    if (row["ort"] != DBNull.Value)
                    {
                        table.SetValue(8, rowIndex, row["ort"].ToString());
                    }

                    if (row["strasse_haus"] != DBNull.Value)
                    {
                        table.SetValue(9, rowIndex, row["strasse_haus"].ToString());
                    }

                    rowIndex++;
                }
            }
            return rowIndex;
        }

        /// <summary>
        /// Saves the editor to path. Any exception from SaveFile is caught and reported as false,
        /// and true means the save returned normally.
        /// </summary>
        public bool WriteDHT(LORDELIX.DHTable.CSimpleTableEditor table, string path)
        {
            try
            {
                table.SaveFile(path);
                return true;
            }
            catch { return false; }
        }

    }
}
