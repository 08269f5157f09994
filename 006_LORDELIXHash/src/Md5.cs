/*
 * Builds an XML manifest of MD5 checksums for the files under a directory, and compares two such
 * manifests. Md5 holds the settings. Its Generate method walks the tree through
 * GetDirectoriesAndFiles and GetCheckSum into an Md5Result, which Serialize turns into XML that
 * GenerateFile writes to Output. The manifest is flat: the root Md5Result holds the root's own
 * files plus one Directories entry for every subdirectory at any depth, each named by its path
 * relative to the root. A manifest read back with _Deserialze can be passed to CheckWith, which
 * sets Changed and Deleted flags on the calling tree, and GetChanged, GetDeleted and CountFiles
 * then read those flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

using System.Security.Cryptography;

using System.Xml.Serialization;


namespace LORDELIX.Hash
{
    /// <summary>
    /// Settings are plain properties read when a method runs. CheckSettings must pass before any
    /// walk, and GenerateFile and Generate both call it themselves.
    /// </summary>
    public class Md5
    {
        public Md5()
        {
            // Subdirectories are scanned unless Recursive is switched off after construction.
            this.Recursive = true;
        }

        /// <summary>
        /// Root of the scan. Each directory found beneath it gets its Name by removing this exact
        /// text from its full path, so the spelling given here shapes every Name in the manifest.
        /// </summary>
        public string Directory { get; set; }
        //=":"で文字列を区切ったリストを作成してマッチさせる
        public string Filter { get; set; }
        /// <summary>
        /// Colon-separated directory names, matched case-insensitively against the last segment of
        /// each subdirectory path. A listed name skips that directory and everything below it, at
        /// any depth.
        /// </summary>
        public string FilterDirectory { get; set; }
        public bool Recursive { get; set; }
        /// <summary>
        /// Path of the manifest file. If left empty, CheckSettings sets it to a file named md5
        /// inside Directory.
        /// </summary>
        public string Output { get; set; }


        /// <summary>
        /// Returns false when Directory is empty or does not exist. It also writes a default into
        /// Output, so once one call has filled Output, later calls keep that value even if
        /// Directory changes afterwards.
        /// </summary>
        public bool CheckSettings()
        {
            if (string.IsNullOrEmpty(this.Directory))
            {
                return false;
            }

            if (!System.IO.Directory.Exists(this.Directory))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this.Output))
            {
                this.Output = string.Format("{0}{1}md5", this.Directory, Path.DirectorySeparatorChar);
            }


            return true;
        }

        public bool GenerateFile()
        {
            if (!this.CheckSettings())
            {
                return false;
            }

            // Generate runs CheckSettings again; by then Output is already set, so only the
            // directory checks repeat.
            string generater = this.Generate();

            // Null means a failed setting check or a file that could not be hashed. Nothing is
            // written in that case, so an existing manifest is left as it was.
            if (string.IsNullOrEmpty(generater))
            {
                return false;
            }

            // The manifest is overwritten rather than appended and is written as UTF-8. Any I/O
            // exception becomes a false return.
            try
            {
                //見つけたディレクトリのチェック情報を取得して格納
                using (StreamWriter sw = new System.IO.StreamWriter(this.Output, false, System.Text.Encoding.UTF8))
                {
                    sw.Write(generater);
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch
            {
                return false;
            }

            return true;

        }

        public string Generate()
        {
            if (!CheckSettings())
            {
                return null;
            }

            List<string> filterlist, filterDirectorylist;

            // Filter is lowercased before splitting, and file names are lowercased before lookup,
            // so matching ignores case. For example, "Thumbs.db:DESKTOP.INI" yields thumbs.db and
            // desktop.ini, and the empty piece in "a::b" is dropped.
            if (!string.IsNullOrEmpty(this.Filter))
            {
                filterlist = new List<string>(this.Filter.ToLower().Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                filterlist = new List<string>();
            }

            // Adds the manifest's own file name so the output is not hashed into itself. With the
            // default name md5, a file of that name is skipped in every scanned directory, not
            // only in the one that holds the manifest.
            filterlist.Add(Path.GetFileName(this.Output));

            if (!string.IsNullOrEmpty(this.FilterDirectory))
            {
                filterDirectorylist = new List<string>(this.FilterDirectory.ToLower().Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                filterDirectorylist = new List<string>();
            }


            // The root call of GetDirectoriesAndFiles replaces this object through the ref
            // parameter with the root's own node.
            Md5Result md5Result = new Md5Result();

            // A single file that cannot be hashed, anywhere in the tree, discards the whole
            // manifest.
            if (!this.GetDirectoriesAndFiles(this.Directory, filterlist, filterDirectorylist, ref md5Result))
            {
                return null;
            }

            // The filter lists are stored in the manifest so that CheckWith can skip the same
            // names later. The output file name added above is removed again here, compared
            // case-insensitively.
            if (filterlist != null && filterlist.Count > 0)
            {
                md5Result.FilteredFiles = new List<string>();
                foreach (string filter in filterlist)
                {
                    if (string.Compare(Path.GetFileName(this.Output), Path.GetFileName(filter), true) != 0)
                    {
                        md5Result.FilteredFiles.Add(filter);
                    }
                }

                // An empty list becomes null so that XmlSerializer writes no Filter element at
                // all.
                if (md5Result.FilteredFiles.Count == 0)
                {
                    md5Result.FilteredFiles = null;
                }
            }

            // Directory filters are also compared with the output file name, so an entry equal to
            // that name is not recorded.
            if (filterDirectorylist != null && filterDirectorylist.Count != 0)
            {
                md5Result.FilteredDirectories = new List<string>();

                foreach (string filter in filterDirectorylist)
                {
                    if (string.Compare(Path.GetFileName(this.Output), Path.GetFileName(filter), true) != 0)
                    {
                        md5Result.FilteredDirectories.Add(filter);
                    }
                }

                if (md5Result.FilteredDirectories.Count == 0)
                {
                    md5Result.FilteredDirectories = null;
                }
            }

            return md5Result.Serialize();
        }

        /// <summary>
        /// Recursive walk whose results always attach to the root node. After the first call
        /// assigns md5Result, every nested call receives that same root, so subdirectories of any
        /// depth sit side by side in the root's Directories. A directory is appended only after its
        /// own subdirectories. For a root /data holding sub/deep, the list is /sub/deep and then
        /// /sub. Returns false on the first file that fails to hash.
        /// </summary>
        public bool GetDirectoriesAndFiles(string directory, List<string> filter, List<string> filterDirectory, ref Md5Result md5Result)
        {
            Md5Result md5Resultchild = new Md5Result();
            bool isDirFound = true;

            // The root is recognised by a case-insensitive match with Directory. Every other path
            // has the root text removed and keeps its leading separator, so /data/sub becomes
            // /sub.
            if (!string.IsNullOrEmpty(directory) && string.Compare(directory, this.Directory, true) != 0)
            {
                md5Resultchild.Name = directory.Replace(this.Directory, null);
            }
            else
            {
                md5Resultchild.Name = this.Directory;
                isDirFound = false;
            }



            // Files is created only when a file passes the filter, so a directory with no kept
            // files serializes without a Files element.
            foreach (string file in System.IO.Directory.GetFiles(directory))
            {
                // Lowercasing the path before taking its name lets it match the lowercased Filter
                // entries.
                if (filter != null && filter.Contains(Path.GetFileName(file.ToLower())))
                {
                    continue;
                }
                if (md5Resultchild.Files == null)
                {
                    md5Resultchild.Files = new List<Md5ResultFile>();
                }

                // Any exception while hashing, such as an unreadable or locked file, ends the walk
                // with false.
                try
                {
                    md5Resultchild.Files.Add(new Md5ResultFile()
                    {
                        Name = Path.GetFileName(file),
                        CheckSum = GetCheckSum(file)
                    });
                }
                catch
                {
                    return false;
                }
            }



            // Only the root call replaces the caller's object. This must happen before recursing
            // so the nested calls add their nodes to this root.
            if (!isDirFound)
            {
                md5Result = md5Resultchild;
            }


            // With Recursive off, only the root's files are listed and Directories stays null.
            if (this.Recursive)
            {
                foreach (string dir in System.IO.Directory.GetDirectories(directory))
                {
                    // The match is on the last path segment, lowercased, so a filtered name is
                    // skipped wherever it occurs and its subtree is never visited.
                    if (filterDirectory != null && filterDirectory.Contains(Path.GetFileName(dir.ToLower())))
                    {
                        continue;
                    }

                    if (!GetDirectoriesAndFiles(dir, filter, filterDirectory, ref md5Result))
                    {
                        return false;
                    }
                }
            }


            // Added after the recursion, so a directory appears after everything beneath it.
            if (isDirFound)
            {
                if (md5Result.Directories == null)
                {
                    md5Result.Directories = new List<Md5Result>();
                }

                md5Result.Directories.Add(md5Resultchild);
            }

            return true;
        }



        /// <summary>
        /// Returns the MD5 of the file's contents as 32 lowercase hex characters, two per byte, or
        /// null when the file does not exist. Errors raised while opening or reading the file
        /// propagate to the caller.
        /// </summary>
        public static string GetCheckSum(string file)
        {
            MD5 md5 = MD5.Create();

            if (!System.IO.File.Exists(file))
            {
                return null;
            }

            StringBuilder result = new StringBuilder();

            //パスからファイルを読み取り用で開く
            using (FileStream fileStream = System.IO.File.OpenRead(file))
            {
                //ファイルから今回の値を取得する
                foreach (Byte tmpbyte in md5.ComputeHash(fileStream))
                {
                    // The x2 format pads each byte to two digits, so the byte 0x0a gives 0a, which
                    // keeps every checksum the same length.
                    result.Append(tmpbyte.ToString("x2").ToLower());
                }

                fileStream.Close();
            }

            return result.ToString();
        }
    }




    /// <summary>
    /// One directory node of the manifest: the root, a subdirectory, or a directory added by
    /// CheckWith. Only the root carries the filter lists and the flat Directories list. The same
    /// type is used on both sides of a comparison.
    /// </summary>
    [Serializable]
    public class Md5Result
    {
        public Md5Result()
        {
            this.Deleted = false;
            this.Changed = false;
        }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Deleted marks an entry that CheckWith found only in the compared manifest. Changed marks
        /// a node whose files differ from that manifest.
        /// </summary>
        [XmlAttribute("Deleted")]
        public bool Deleted { get; set; }

        [XmlAttribute("Changed")]
        public bool Changed { get; set; }


        /// <summary>
        /// Null lists are omitted from the XML, and a list read from a manifest without the element
        /// stays null, which every method here checks for.
        /// </summary>
        [XmlArray("Files")]
        [XmlArrayItem("File")]
        public List<Md5ResultFile> Files { get; set; }


        [XmlArray("Directories")]
        [XmlArrayItem("Directory")]
        public List<Md5Result> Directories { get; set; }


        /// <summary>
        /// The element names are part of the manifest format, and _Deserialze reads back only files
        /// that use the same names.
        /// </summary>
        [XmlArray("Filter")]
        [XmlArrayItem("FileName")]
        public List<string> FilteredFiles { get; set; }
        [XmlArray("FilterDir")]
        [XmlArrayItem("DirectoryName")]
        public List<string> FilteredDirectories { get; set; }



        /// <summary>
        /// Serializes this node and everything below it to a UTF-8 XML string. The in-memory bytes
        /// need the two clean-up steps below before the text is usable.
        /// </summary>
        public string Serialize()
        {
            string text;

            using (MemoryStream ms = new MemoryStream())
            {
                using (TextWriter tw = new StreamWriter(ms, Encoding.UTF8))
                {
                    XmlSerializer s = new XmlSerializer(this.GetType());
                    s.Serialize(tw, this);
                    tw.Flush();
                    // GetBuffer returns the whole internal buffer, including unused capacity
                    // filled with zero bytes, which decode to NUL characters at the end of the
                    // text.
                    byte[] bytes = ms.GetBuffer();
                    text = Encoding.UTF8.GetString(bytes);
                    tw.Close();
                    tw.Dispose();
                }
                ms.Close();
                ms.Dispose();
            }

            // The UTF-8 writer emits a byte order mark, which decodes to one character before the
            // XML declaration. It is dropped when the text does not start with <.
            if (text.Length > 0)
            {
                if (text.Substring(0, 1) != "<")
                {
                    text = text.Substring(1);
                }
            }

            // Replacing with null removes every NUL character left from the unused buffer
            // capacity.
            string result = text.Replace("\0", null);

            return result;
        }


        /// <summary>
        /// Returns the parsed Md5Result typed as object, so callers must cast it. The string is
        /// encoded back to UTF-8 bytes and read through a StreamReader. Malformed XML surfaces as
        /// the InvalidOperationException that XmlSerializer throws.
        /// </summary>
        public static object _Deserialze(string xmlString)
        {
            object result = null;
            XmlSerializer serializer = new XmlSerializer(typeof(Md5Result));

            byte[] xmlBytes = Encoding.UTF8.GetBytes(xmlString);

            using (MemoryStream mem = new MemoryStream(xmlBytes))
            {
                using (TextReader textReader = new StreamReader(mem))
                {
                    result = serializer.Deserialize(textReader);
                    textReader.Close();
                    textReader.Dispose();
                }
                mem.Close();
                mem.Dispose();
            }

            return result;
        }


        /// <summary>
        /// Treats this manifest as the current state and check as the one to compare with, and
        /// records the differences on this tree in place. A file is Changed when it is new here or
        /// its checksum differs. An entry found only in check is added here marked Deleted. Returns
        /// the number of differing files over the root and all directories. Filters come from this
        /// object's FilteredFiles.
        /// </summary>
        public int CheckWith(Md5Result check)
        {
            bool isfound = false;

            int count = 0;


            // The root's own files come first. Any difference there flags this root as Changed.
            count += this.CheckFiles(this, check);


            if (this.Directories != null)
            {
                // With nothing to compare against, every directory and each of its files is marked
                // Changed without consulting the filters. A directory without files is flagged but
                // adds nothing to the count.
                if (check.Directories == null)
                {
                    foreach (Md5Result dir in this.Directories)
                    {
                        dir.Changed = true;

                        if (dir.Files != null)
                        {
                            foreach (Md5ResultFile file in dir.Files)
                            {
                                file.Changed = true;
                                count += 1;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Md5Result clientDir in this.Directories)
                    {
                        // Directories match by Name case-insensitively. Because Name is
                        // root-relative, manifests taken under different root paths still line up.
                        // A directory missing from check is compared with an empty node, so all of
                        // its unfiltered files count as Changed.
                        Md5Result serverDir = check.Directories.Find(d => string.Compare(d.Name, clientDir.Name, true) == 0);
                        count += this.CheckFiles(clientDir, serverDir ?? new Md5Result());
                    }

                    // This pass finds directories present only in check and copies them here as
                    // Deleted, with Deleted copies of their files and one count per file.
                    foreach (Md5Result serverDir in check.Directories)
                    {
                        isfound = false;

                        foreach (Md5Result clientDir in this.Directories)
                        {
                            if (string.Compare(serverDir.Name, clientDir.Name, true) == 0)
                            {
                                isfound = true;
                                break;
                            }
                        }

                        if (!isfound)
                        {
                            Md5Result dir = new Md5Result();

                            dir.Deleted = true;
                            dir.Name = serverDir.Name;

                            if (serverDir.Files != null)
                            {
                                dir.Files = new List<Md5ResultFile>();

                                foreach (Md5ResultFile serverFile in serverDir.Files)
                                {
                                    count += 1;

                                    dir.Files.Add(new Md5ResultFile()
                                    {
                                        Name = serverFile.Name,
                                        CheckSum = serverFile.CheckSum,
                                        Deleted = true
                                    });

                                }

                                // The copy is appended only inside the Files check, so a directory
                                // that exists only in check and has no files is neither added nor
                                // counted.
                                this.Directories.Add(dir);
                            }

                        }
                    }
                }
            }
            else if (check.Directories != null)
            {
                // This side has no directories at all, so every directory of check is added as
                // Deleted, including ones without files.
                this.Directories = new List<Md5Result>();

                foreach (Md5Result serverDir in check.Directories)
                {
                    Md5Result dir = new Md5Result();

                    dir.Name = serverDir.Name;
                    dir.Deleted = true;

                    if (serverDir.Files != null)
                    {
                        dir.Files = new List<Md5ResultFile>();

                        foreach (Md5ResultFile serverFile in serverDir.Files)
                        {
                            dir.Files.Add(new Md5ResultFile()
                            {
                                Name = serverFile.Name,
                                CheckSum = serverFile.CheckSum,
                                Deleted = true
                            });
                            count += 1;
                        }
                    }

                    this.Directories.Add(dir);
                }
            }



            return count;
        }




        /// <summary>
        /// Compares the Files of one node with its counterpart and marks the first argument in
        /// place. The first argument always comes from the tree CheckWith runs on, and the second
        /// from check. Names match case-insensitively, checksums case-sensitively. The
        /// FilteredFiles of the object CheckWith was called on apply to every directory.
        /// </summary>
        private int CheckFiles(Md5Result directory_Server, Md5Result directory_Local)
        {
            bool isfound = false;
            bool isfilter = false;
            int count = 0;

            if (directory_Server.Files != null)
            {
                // The counterpart has no files, so every unfiltered file here is new and is marked
                // Changed.
                if (directory_Local.Files == null)
                {
                    foreach (Md5ResultFile serverFile in directory_Server.Files)
                    {
                        isfilter = false;

                        if (this.FilteredFiles != null && this.FilteredFiles.Count > 0)
                        {
                            foreach (string filter in this.FilteredFiles)
                            {
                                if (string.Compare(filter, serverFile.Name, true) == 0)
                                {
                                    isfilter = true;
                                    break;
                                }
                            }
                        }

                        if (!isfilter)
                        {
                            serverFile.Changed = true;
                            count += 1;
                        }

                    }
                }
                else
                {
                    foreach (Md5ResultFile serverFile in directory_Server.Files)
                    {
                        isfound = false;
                        isfilter = false;

                        if (this.FilteredFiles != null)
                        {
                            foreach (string filter in this.FilteredFiles)
                            {
                                // A filtered file is treated as found, so it is never marked
                                // Changed.
                                if (string.Compare(filter, serverFile.Name, true) == 0)
                                {
                                    isfilter = true;
                                    isfound = true;
                                    break;
                                }
                            }
                        }

                        if (!isfilter)
                        {
                            foreach (Md5ResultFile clientFile in directory_Local.Files)
                            {
                                isfilter = false;

                                if (string.Compare(clientFile.Name, serverFile.Name, true) == 0)
                                {
                                    isfound = true;
                                    // Two null checksums compare equal. A difference only in
                                    // letter case within the hex text still counts as a change.
                                    if (string.Compare(clientFile.CheckSum, serverFile.CheckSum) != 0)
                                    {
                                        serverFile.Changed = true;
                                        count += 1;
                                    }

                                    break;
                                }
                            }


                            if (!isfound)
                            {
                                serverFile.Changed = true;
                                count += 1;
                            }

                        }
                    }


                    // This pass appends files present only in the counterpart as Deleted copies.
                    // Example: this node has a.txt and b.txt, and check has b.txt with another
                    // checksum plus c.txt. Then a.txt is Changed as new, b.txt is Changed, c.txt
                    // is appended as Deleted, and the method returns 3.
                    foreach (Md5ResultFile clientFile in directory_Local.Files)
                    {
                        isfound = false;
                        isfilter = false;

                        if (this.FilteredFiles != null)
                        {
                            foreach (string filter in this.FilteredFiles)
                            {
                                if (string.Compare(filter, clientFile.Name, true) == 0)
                                {
                                    isfilter = true;
                                    break;
                                }
                            }
                        }

                        if (!isfilter)
                        {
                            foreach (Md5ResultFile serverFile in directory_Server.Files)
                            {
                                if (string.Compare(serverFile.Name, clientFile.Name, true) == 0)
                                {
                                    isfound = true;
                                    break;
                                }
                            }

                            if (!isfound)
                            {
                                directory_Server.Files.Add(new Md5ResultFile()
                                {
                                    Name = clientFile.Name,
                                    CheckSum = clientFile.CheckSum,
                                    Deleted = true
                                });
                                count += 1;
                            }
                        }
                    }
                }
            }
            else if (directory_Local.Files != null)
            {
                // This node had no files, so it gains a list that holds only Deleted copies.
                directory_Server.Files = new List<Md5ResultFile>();

                foreach (Md5ResultFile clientFile in directory_Local.Files)
                {
                    isfilter = false;

                    if (this.FilteredFiles != null)
                    {
                        foreach (String filter in this.FilteredFiles)
                        {
                            if (string.Compare(filter, clientFile.Name, true) == 0)
                            {
                                isfilter = true;
                                break;
                            }
                        }
                    }

                    if (!isfilter)
                    {
                        directory_Server.Files.Add(new Md5ResultFile()
                        {
                            Name = clientFile.Name,
                            CheckSum = clientFile.CheckSum,
                            Deleted = true
                        });
                        count += 1;
                    }

                }
            }

            // Any difference flags the node itself, which is how GetChanged and GetDeleted select
            // directories.
            if (count != 0)
            {
                directory_Server.Changed = true;
            }

            return count;
        }

        /// <summary>
        /// Builds a new tree holding only what CheckWith flagged, and leaves this tree as it is. It
        /// selects Changed files, plus Deleted files and directories unless the first argument is
        /// false. Each copy carries Name and CheckSum with only the flag that selected it.
        /// Unflagged directories and the filter lists are left out, and only one level of
        /// Directories is read, which matches the flat manifest. Returns null when nothing is
        /// selected.
        /// </summary>
        public Md5Result GetChanged(params bool[] inclusiveDeleted)
        {
            Md5Result result = new Md5Result()
            {
                Name = this.Name,
                Changed = this.Changed,
                Deleted = this.Deleted
            };

            bool includeDeleted = true;
            // Called with no arguments, deleted entries are included.
            if (inclusiveDeleted.Length > 0)
            {
                includeDeleted = inclusiveDeleted[0];
            }

            if (this.Files != null)
            {
                foreach (Md5ResultFile file in this.Files)
                {
                    if (file.Changed)
                    {
                        if (result.Files == null)
                        {
                            result.Files = new List<Md5ResultFile>();
                        }

                        result.Files.Add(new Md5ResultFile()
                        {
                            Name = file.Name,
                            CheckSum = file.CheckSum,
                            Changed = file.Changed
                        });
                    }

                    if (includeDeleted && file.Deleted)
                    {
                        if (result.Files == null)
                        {
                            result.Files = new List<Md5ResultFile>();
                        }

                        result.Files.Add(new Md5ResultFile()
                        {
                            Name = file.Name,
                            CheckSum = file.CheckSum,
                            Deleted = file.Deleted
                        });
                    }
                }
            }


            if (this.Directories != null)
            {
                foreach (Md5Result directory in this.Directories)
                {
                    // A Changed directory is copied with only its flagged files. Its unchanged
                    // files are dropped.
                    if (directory.Changed)
                    {
                        if (result.Directories == null)
                        {
                            result.Directories = new List<Md5Result>();
                        }

                        Md5Result reDirectory = new Md5Result()
                        {
                            Name = directory.Name,
                            Changed = true
                        };

                        if (directory.Files != null)
                        {
                            foreach (Md5ResultFile file in directory.Files)
                            {
                                if (file.Changed)
                                {
                                    if (reDirectory.Files == null)
                                    {
                                        reDirectory.Files = new List<Md5ResultFile>();
                                    }

                                    reDirectory.Files.Add(new Md5ResultFile()
                                    {
                                        Name = file.Name,
                                        CheckSum = file.CheckSum,
                                        Changed = file.Changed
                                    });
                                }

                                if (includeDeleted && file.Deleted)
                                {
                                    if (reDirectory.Files == null)
                                    {
                                        reDirectory.Files = new List<Md5ResultFile>();
                                    }

                                    reDirectory.Files.Add(new Md5ResultFile()
                                    {
                                        Name = file.Name,
                                        CheckSum = file.CheckSum,
                                        Deleted = file.Deleted
                                    });
                                }
                            }
                        }

                        result.Directories.Add(reDirectory);
                    }


                    // CheckWith creates Deleted directories with Changed false, so they are
                    // selected only here, and every one of their files is copied as Deleted.
                    if (includeDeleted && directory.Deleted)
                    {
                        if (result.Directories == null)
                        {
                            result.Directories = new List<Md5Result>();
                        }

                        Md5Result reDirectory = new Md5Result()
                        {
                            Name = directory.Name,
                            Deleted = true
                        };

                        if (directory.Files != null)
                        {
                            foreach (Md5ResultFile file in directory.Files)
                            {
                                if (reDirectory.Files == null)
                                {
                                    reDirectory.Files = new List<Md5ResultFile>();
                                }

                                reDirectory.Files.Add(new Md5ResultFile()
                                {
                                    Name = file.Name,
                                    CheckSum = file.CheckSum,
                                    Deleted = true
                                });

                            }
                        }

                        result.Directories.Add(reDirectory);
                    }
                }
            }

            // Returns null rather than an empty node so that callers can test for "no differences"
            // directly.
            if (result.Files == null && result.Directories == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Works like GetChanged but keeps deletions only: Deleted root files, Changed directories
        /// that contain at least one Deleted file, and Deleted directories in full. Returns null
        /// when there are none.
        /// </summary>
        public Md5Result GetDeleted()
        {
            Md5Result result = new Md5Result()
            {
                Name = this.Name,
                Changed = this.Changed,
                Deleted = this.Deleted
            };

            if (this.Files != null)
            {
                foreach (Md5ResultFile file in this.Files)
                {
                    if (file.Deleted)
                    {
                        if (result.Files == null)
                        {
                            result.Files = new List<Md5ResultFile>();
                        }

                        result.Files.Add(new Md5ResultFile()
                        {
                            Name = file.Name,
                            CheckSum = file.CheckSum,
                            Deleted = file.Deleted
                        });
                    }
                }
            }


            if (this.Directories != null)
            {
                foreach (Md5Result directory in this.Directories)
                {


                    if (directory.Changed)
                    {
                        // Created only when a Deleted file is found, so a Changed directory whose
                        // files were only modified is left out.
                        Md5Result reDirectory = null;

                        if (directory.Files != null)
                        {
                            foreach (Md5ResultFile file in directory.Files)
                            {
                                if (file.Deleted)
                                {
                                    if (reDirectory == null)
                                    {
                                        reDirectory = new Md5Result()
                                        {
                                            Name = directory.Name,
                                            Changed = directory.Changed
                                        };
                                    }

                                    if (reDirectory.Files == null)
                                    {
                                        reDirectory.Files = new List<Md5ResultFile>();
                                    }

                                    reDirectory.Files.Add(new Md5ResultFile()
                                    {
                                        Name = file.Name,
                                        CheckSum = file.CheckSum,
                                        Deleted = file.Deleted
                                    });
                                }
                            }
                        }

                        if (reDirectory != null)
                        {
                            if (result.Directories == null)
                            {
                                result.Directories = new List<Md5Result>();
                            }

                            result.Directories.Add(reDirectory);
                        }
                    }


                    if (directory.Deleted)
                    {
                        if (result.Directories == null)
                        {
                            result.Directories = new List<Md5Result>();
                        }

                        Md5Result reDirectory = new Md5Result()
                        {
                            Name = directory.Name,
                            Deleted = true
                        };

                        if (directory.Files != null)
                        {
                            foreach (Md5ResultFile file in directory.Files)
                            {
                                if (reDirectory.Files == null)
                                {
                                    reDirectory.Files = new List<Md5ResultFile>();
                                }

                                reDirectory.Files.Add(new Md5ResultFile()
                                {
                                    Name = file.Name,
                                    CheckSum = file.CheckSum,
                                    Deleted = true
                                });

                            }
                        }

                        result.Directories.Add(reDirectory);
                    }
                }
            }


            if (result.Files == null && result.Directories == null)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Adds the root's files to the files of each entry in Directories, which covers the whole
        /// tree because the manifest is flat. After CheckWith, the total also includes the Deleted
        /// copies it appended.
        /// </summary>
        public int CountFiles()
        {
            int result = 0;

            if (this.Files != null)
            {
                result += this.Files.Count;
            }

            if (this.Directories != null)
            {
                foreach (Md5Result directory in this.Directories)
                {
                    if (directory.Files != null)
                    {
                        result += directory.Files.Count;
                    }
                }
            }

            return result;
        }
    }


    /// <summary>
    /// One file entry. Name is the bare file name without its directory, CheckSum is the hex string
    /// from GetCheckSum, and only CheckWith sets the two flags.
    /// </summary>
    [Serializable]
    public class Md5ResultFile
    {
        public Md5ResultFile()
        {
            this.Deleted = false;
            this.Changed = false;
        }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("CheckSum")]
        public string CheckSum { get; set; }

        [XmlAttribute("Deleted")]
        public bool Deleted { get; set; }

        [XmlAttribute("Changed")]
        public bool Changed { get; set; }
    }

}
