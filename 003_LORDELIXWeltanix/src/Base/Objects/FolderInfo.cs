/*
 * Describes one planning folder on disk: a generated identifier, a display name and the containing
 * path, plus the categories and properties it inherits from Planning. Each folder directory holds
 * a folderInfo.xml file; GenerateFolder creates the directory and writes that file, and Read loads
 * it back. Get_WithParent walks up from a directory towards a "plannings" or "plannings_deleted"
 * directory, reads each level and folds the levels together with Join, outermost first, so
 * non-null values of deeper folders win. GetPathBelowAll walks up in the same way to build a path
 * made of the folder identifiers.
 */
using System;
using System.Collections.Generic;
using LORDELIX;
using LORDELIX.Extensions;

namespace LORDELIX.Weltanix.Base.Objects
{
	[Serializable]
	public class FolderInfo : Planning
	{
		#region private
		private string _guid = null;
		private string _name = null;
		private string _path = null;
		#endregion

		public FolderInfo() : base()
        {
            
        }

		/// <summary>
		/// Planning's parameterless constructor still runs first, so the category list exists
		/// before SetPlanningData fills it; categories and properties are copied, the data file is
		/// not.
		/// </summary>
		public FolderInfo(FolderInfo baseFolderInfo)
		{
			SetPlanningData(baseFolderInfo, false, true);
			this._guid = baseFolderInfo._guid;
			this._name = baseFolderInfo._name;
			this._path = baseFolderInfo._path;
		}

		/// <summary>
		/// The identifier is generated, and the path starts empty rather than null.
		/// </summary>
		public FolderInfo(string name)
		{
			this._guid = CreateNewFolderName();
			this._name = name;
			this._path = string.Empty;
		}

		/// <summary>
		/// Uses the given identifier as is, with no check that a matching directory exists.
		/// </summary>
		public FolderInfo(string identifier, string name)
		{
			this._guid = identifier;
			this._name = name;
			this._path = string.Empty;
		}

		public string FolderName
		{
			get { return this._name; }
			set { this._name = value; }
		}

		public string FolderIdentifier
		{
			get { return this._guid; }
			set { this._guid = value; }
		}

		/// <summary>
		/// FolderIdentifier must be non-null here, or StartsWith throws.
		/// </summary>
		public bool IsRecycleBinFolder()
		{
			return FolderIdentifier.StartsWith("d_");
		}


		#region private methods	

		/// <summary>
		/// Each call starts from a new GUID, which lets GenerateFolder keep asking for identifiers
		/// until one is not taken by an existing directory.
		/// </summary>
		private string CreateNewFolderName()
		{
			string ret = Quadladug.CRC32.CRC32OfString(System.Guid.NewGuid().ToString());

			return ret;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Returns null when the directory has no folderInfo.xml or its content cannot be
		/// deserialized; the failure is only logged as a warning.
		/// </summary>
		public static FolderInfo Read(string directoryPath)
		{
			string fileName = IO.Path.Combine(directoryPath, "folderInfo.xml");
			string serializedConfig = null;
			FolderInfo folderInfo = null;

			if (IO.File.Exists(fileName))
			{
                using (System.IO.FileStream fileStream = IO.File.OpenRead(fileName))
                {
                    using (System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStream))
                    {
                        serializedConfig = streamReader.ReadToEnd();
                        streamReader.Close();
                    }

                    fileStream.Close();
                }
			}

			if (serializedConfig == null)
			{
				return folderInfo;
			}

			try
			{
				folderInfo = _Deserialize<FolderInfo>(serializedConfig);
			}
			catch (Exception err)
			{
				Logging.DhTrace.Trace_.Warning(err.ToString(), "weltanix2009");
			}

			if (folderInfo != null)
			{
				// The stored path is the directory containing the folder, not the folder itself:
				// reading C:\p\plannings\A sets it to C:\p\plannings.
				folderInfo._path = IO.Directory.GetParent(directoryPath).FullName;
			}

			return folderInfo;
		}

		/// <summary>
		/// Neither argument is changed, because both are cloned first. The result takes identifier
		/// and name from folderInfo2, gets clones of categories and properties it lacks, and takes
		/// folderInfo2's property value whenever that value is non-null and differs under !=.
		/// </summary>
		public static FolderInfo Join(FolderInfo folderInfo1, FolderInfo folderInfo2)
		{
			FolderInfo retFolderInfo = (FolderInfo)folderInfo1.Clone();
			Category category;
			Property property;
			FolderInfo importFolder = (FolderInfo)folderInfo2.Clone();

			retFolderInfo.FolderIdentifier = importFolder.FolderIdentifier;
			retFolderInfo.FolderName = importFolder.FolderName;

			foreach (Category_KVP cat_KVP in importFolder.CategoryList)
			{
				category = retFolderInfo.CategoryList.GetValue(cat_KVP.Key);

				//NEUE KATEGORIE HINZUFÜGEN
				if (category == null)
				{
					category = (Category)cat_KVP.Value.Clone();
					// A new category is added as a clone with its properties, so the loop below
					// finds them already present and only adjusts values.
					retFolderInfo.CategoryList.Add(category.Key, category);
				}

				foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
				{
					property = category.Properties.GetValue(prop_KVP.Key);

					//NEUE PROPERTY HINZUFÜGEN!
					if (property == null)
					{
						property = (Property)prop_KVP.Value.Clone();
						category.Properties.Add(property.Key, property);
					}

					//UNTERSCHIEDLICHE VALUES => ZU UNERSCHETUNGS ZWECKEN!
					if (property.Value != prop_KVP.Value.Value && prop_KVP.Value.Value != null)
					{
						property.Value = prop_KVP.Value.Value;
					}
				}
			}

			return retFolderInfo;
		}

		/// <summary>
		/// Creates a subdirectory of path named after a new identifier, writes the serialized
		/// folder to folderInfo.xml inside it, and returns that identifier; the display name is
		/// stored only in the XML.
		/// </summary>
		public static string GenerateFolder(string path, string folderName)
		{
			//Generiere einen neuen Foldernamen

			FolderInfo folderInfo = new FolderInfo(folderName);

			string directoryPath = IO.Path.Combine(path, folderInfo.FolderIdentifier);

			// Keeps drawing identifiers until the combined path does not exist, so an existing
			// folder directory is never reused.
			while (IO.Directory.Exists(directoryPath))
			{
				folderInfo = new FolderInfo(folderName);
				directoryPath = IO.Path.Combine(path, folderInfo.FolderIdentifier);
			}

			//Lege Ordner an
			if (IO.Directory.Exists(directoryPath) == false)
			{
				IO.Directory.CreateDirectory(directoryPath);
			}

			//serialisiere das Objekt
			string serializedFolderInfo = folderInfo.Serialize();

			//schreibe das Objekt 
			string filePath = IO.Path.Combine(directoryPath, "folderInfo.xml");
			using (System.IO.FileStream fileStream = IO.File.OpenWrite(filePath))
			{
				using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileStream))
				{
					writer.Write(serializedFolderInfo);
					writer.Flush();
					writer.Close();
				}

				fileStream.Close();
			}

			return folderInfo.FolderIdentifier;
		}

		public static FolderInfo Get_WithParent(string path_directory)
		{
			bool cancelReached = false;
			List<FolderInfo> folderInfos = new List<FolderInfo>();
			string currentPath = path_directory;

			try
			{
				while (cancelReached == false)
				{
					// Inserting at index 0 orders the list from the outermost folder down to
					// path_directory, the order Join needs so inner values override outer ones.
					folderInfos.Insert(0, Read(currentPath));

					if (currentPath.Contains(IO.Path.DirectorySeparatorChar) == false)
					{
						cancelReached = true;
					}

					// Stops after reading a "plannings" or "plannings_deleted" directory
					// (case-insensitive) when the walk starts on one; a path without any separator
					// also ends the loop after one read.
					if (string.Compare(IO.Path.GetFileName(currentPath), "plannings", true) == 0 || string.Compare(IO.Path.GetFileName(currentPath), "plannings_deleted", true) == 0)
					{
						cancelReached = true;
					}
					else
					{
						LORDELIX.IO.DirectoryInfo tmpPath = IO.Directory.GetParent(currentPath);

						if (tmpPath != null)
						{
							currentPath = tmpPath.FullName;
						}

						// Stops before reading the root directory itself. Example: for
						// C:\p\plannings\A\B the list becomes [A, B], and the merged result takes
						// B's identifier and name.
						if ((string.Compare(IO.Path.GetFileName(currentPath), "plannings", true) == 0 || string.Compare(IO.Path.GetFileName(currentPath), "plannings_deleted", true) == 0))
						{
							cancelReached = true;
						}
					}
				}

				// A null from Read at any level (no folderInfo.xml or unreadable XML) makes Clone
				// or Join throw here, which the catch turns into a null result.
				FolderInfo retFolderInfo = (FolderInfo)folderInfos[0].Clone();

				for (int i = 1; i < folderInfos.Count; i++)
				{
					retFolderInfo = Join(retFolderInfo, folderInfos[i]);
				}

				retFolderInfo._path = IO.Directory.GetParent(path_directory).FullName;

				return retFolderInfo;
			}
			catch (Exception err)
			{
				Logging.DhTrace.Trace_.Warning(err.ToString(), "weltanix2009");
				return null;
			}
		}

		public static string GetPathBelowAll(string path_directory)
		{
			// Relative paths are returned as given, without any file access.
			if (IO.Path.IsPathRooted(path_directory) == false)
			{
				return path_directory;
			}

			bool cancelReached = false;
			string retPath = null;
			List<FolderInfo> folderInfos = new List<FolderInfo>();
			string currentPath = path_directory;

			try
			{
				while (cancelReached == false)
				{
					folderInfos.Insert(0, Read(currentPath));

					// Stops at the directory whose name equals Quadladug.GUID_DIRECTORY_ALL,
					// including that directory's own folderInfo; without such a directory the walk
					// ends at the filesystem root.
					if (IO.Path.GetFileName(currentPath) == Quadladug.GUID_DIRECTORY_ALL)
					{
						cancelReached = true;
					}
					else
					{
						LORDELIX.IO.DirectoryInfo tmpPath = IO.Directory.GetParent(currentPath);

						if (tmpPath != null)
						{
							currentPath = tmpPath.FullName;
						}
						else
						{
							cancelReached = true;
						}
					}
				}

				// Joins the stored identifiers outermost first: levels ALL, A, B with identifiers
				// g0, g1, g2 give "g0\g1\g2" on Windows. A null from Read at any level throws here
				// and yields null.
				retPath = folderInfos[0]._guid;

				for (int i = 1; i < folderInfos.Count; i++)
				{
					retPath = retPath + System.IO.Path.DirectorySeparatorChar + folderInfos[i]._guid;
				}

				return retPath;
			}
			catch (Exception err)
			{
				Logging.DhTrace.Trace_.Warning(err.ToString(), "weltanix2009");
				return null;
			}
		}

		public string GetPath()
		{
			// A null path is replaced by an empty string and stored, so the extension call below
			// never receives null.
			if (_path == null)
			{
				_path = "";
			}
			return _path.AppendPathSeperatorIfNeeded();
		}

		public void SetPath(string path)
		{
			this._path = path.AppendPathSeperatorIfNeeded();
		}

		/// <summary>
		/// Goes through the copying constructor, so categories and properties are rebuilt but the
		/// data file is not copied.
		/// </summary>
		public override object Clone()
		{
			return new FolderInfo(this);
		}

		#endregion

		/// <summary>
		/// Clears identifier and name, then lets Planning dispose the data file and categories; the
		/// path is left as it is.
		/// </summary>
		public override void Dispose()
		{
			this._guid = null;
			this._name = null;

			base.Dispose();
		}

		/// <summary>
		/// Because the stored path is the containing directory, its last segment is the parent
		/// folder's identifier. Example: "C:\p\plannings\A\" is trimmed to "C:\p\plannings\A" and
		/// yields "A"; "C:\p\plannings\" yields an empty string, as does a null path.
		/// </summary>
		public string GetParentId()
		{
			string path = _path;

			if (path == null)
			{
				return string.Empty;
			}

			if (_path.EndsWith(IO.Path.DirectorySeparatorChar))
			{
				path = ((string)_path).TrimEnd(new char[] { IO.Path.DirectorySeparatorChar });
			}

			if (!path.Contains(IO.Path.DirectorySeparatorChar))
			{ // => eine id? Parent ist _all
				// A path without any separator is itself returned as the identifier.
				return path;
			}
			string strLastId = path.Split(new char[] { IO.Path.DirectorySeparatorChar }).Last();

			if (strLastId.ToLower().Equals("plannings") || strLastId.ToLower().Equals("plannings_deleted"))
			{
				return string.Empty;
			}

			return strLastId;

		}

		public bool IsNullFolder()
		{
			return this.FolderIdentifier == "NullFolder";
		}

		/// <summary>
		/// Requires the same runtime type and the same FolderIdentifier, then defers to
		/// Planning.Equals for the deletion details and categories.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			FolderInfo comparable = obj as FolderInfo;

			this.CompareFolderName(comparable);
			if (!comparable.FolderIdentifier.Equals(this.FolderIdentifier)) { return false; }

			return base.Equals(obj);
		}

		/// <summary>
		/// Two null names count as equal, and a null name against a non-null one counts as
		/// different.
		/// </summary>
		private bool CompareFolderName(FolderInfo info)
		{
			if (info.FolderName != null && this.FolderName == null) { return false; }
			if (info.FolderName == null && this.FolderName != null) { return false; }
			if (info.FolderName != null && this.FolderName != null)
			{
				if (!info.FolderName.Equals(this.FolderName)) { return false; }
			}

			return true;
		}

		/// <summary>
		/// Adds the identifier's hash to Planning's hash; a null identifier contributes 0.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash += (this.FolderIdentifier != null ? this.FolderIdentifier.GetHashCode() : 0);

			return hash;
		}
	}
}
