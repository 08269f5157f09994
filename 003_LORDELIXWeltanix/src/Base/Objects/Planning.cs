/*
 * Models a planning: a keyed list of categories, each holding keyed properties, plus a data-file
 * object and optional details recorded when the planning is deleted. Lookups by property
 * identifier scan the categories in list order and stop at the first match. Join merges another
 * planning's categories and properties into this one, with flags that choose whether settings,
 * read-only state and values are taken over; GetConfiguration filters categories and properties by
 * destination. Read and Save move the whole object to and from an XML file through Serialize and
 * _Deserialize, keeping the last error text in static fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using LORDELIX;
using LORDELIX.Extensions;

namespace LORDELIX.Weltanix.Base.Objects
{
	[Serializable]
    [XmlRoot(ElementName = "Planning")]
	public class Planning : BaseClass
	{
		#region private
		[XmlArray("Categories"), XmlArrayItem("Category")]
		private Category_List _categories = null;

		private Data _data_File = null;

		//Gelöschte Planungen
		private string _deletedSourcePath = null;
		private string _deletedDate = null;
		private string _deletedByUser = null;
		private string _deletedFolderInfo = null;

		/// <summary>
		/// Shared by all instances: Read clears _sLastLoadError and Save clears _sLastWriteError at
		/// the start of every call, and each is set again only on failure.
		/// </summary>
		private static string _sLastLoadError;
		private static string _sLastWriteError;
		#endregion

		/// <summary>
		/// Both members start non-null, and the CategoryList and DataFile setters keep that true by
		/// replacing a null with a new empty object.
		/// </summary>
		public Planning()
			: base()
		{
			_data_File = new Data();
			_categories = new Category_List();
		}

		#region protected internal

		/// <summary>
		/// Copies into this instance's existing objects. With withDataFile the DHP and IMG entries
		/// are copied separately; categories are rebuilt with new Category(source, false), and with
		/// withProperties each property is added as new Property(source).
		/// </summary>
		protected internal void SetPlanningData(Planning basePlanning, bool withDataFile, bool withProperties)
		{
			if (withDataFile == true)
			{
				try
				{
					this._data_File.File_DHP = basePlanning._data_File.File_DHP;
				}
				catch
				{
					// If reading the source throws, for example because basePlanning is null, this
					// entry is set to null instead of the error escaping.
					this._data_File.File_DHP = null;
				}

				try
				{
					this._data_File.File_IMG = basePlanning._data_File.File_IMG;
				}
				catch
				{
					this._data_File.File_IMG = null;
				}
			}

			// Checked only after the data-file block, whose try/catch already copes with a null
			// source.
			if(basePlanning == null)
			{
				return;
			}

			Category category;
			Property property;

			foreach (Category_KVP cat_KVP in basePlanning.CategoryList)
			{
				category = new Category(cat_KVP.Value, false);
				if (withProperties)
				{
					foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
					{
						property = new Property(prop_KVP.Value);
						category.Properties.Add(property.Key, property);
					}
				}

				this._categories.Add(category.Key, category);
			}
		}

		#endregion

		#region public properties

		/// <summary>
		/// Liste aller vorhandnen Kategorien.
		/// </summary>
        [XmlArray("Categories"), XmlArrayItem("Category")]
		public Category_List CategoryList
		{
			set
			{
				if (value == null)
					this._categories = new Category_List();
				else
					this._categories = value;
			}
			get { return _categories; }
		}

		/// <summary>
		/// Enthält Informationen zur Filestruktur, keaktion, settings
		/// </summary>
		public Data DataFile
		{
			get { return _data_File; }
			set
			{
				if (value == null)
					this._data_File = new Data();
				else
					this._data_File = value;
			}
		}

		/// <summary>
		/// Gets or sets the path where the file come from when it gets deleted.
		/// </summary>
		public string DeletedSourcePath
		{
			get { return _deletedSourcePath; }
			set { _deletedSourcePath = value; }
		}

		/// <summary>
		/// Gets or sets the date when the planning file gets deleted.
		/// </summary>
		public string DeletedDate
		{
			get { return _deletedDate; }
			set { _deletedDate = value; }
		}

		/// <summary>
		/// Gets or sets the user which deleted the planning file.
		/// </summary>
		public string DeletedByUser
		{
			get { return _deletedByUser; }
			set { _deletedByUser = value; }
		}

		/// <summary>
		/// Gets or sets the the foder info where the planning comes from.
		/// </summary>
		public string DeletedFolderInfo
		{
			get { return _deletedFolderInfo; }
			set { _deletedFolderInfo = value; }
		}
		#endregion

		public void ResetDeleteInformation()
		{
			_deletedFolderInfo = null;
			_deletedDate = null;
			_deletedByUser = null;
			_deletedSourcePath = null;
		}

		/// <summary>
		/// One row per category in list order, with the display name in column "name" and the
		/// category key in column "value".
		/// </summary>
		public DataTable GetCategories_AsTable()
		{
			DataTable currTable = new DataTable();
			currTable.Columns.Add("name");
			currTable.Columns.Add("value");
			DataRow row;

			foreach (Category_KVP cat_KVP in _categories)
			{
				row = currTable.NewRow();

				row["name"] = cat_KVP.Value.Name;
				row["value"] = cat_KVP.Value.Key;

				currTable.Rows.Add(row);
			}

			return currTable;
		}

		/// <summary>
		/// Returns sDefault, or "" when that is null or empty, unless a matching property has a
		/// non-null value, which is returned through ToString. A match with a null value still
		/// stops the search. Example: default "x", property value 5 gives "5".
		/// </summary>
		public string GetProperty(string propertyId, string sDefault)
		{
			string ret = string.IsNullOrEmpty(sDefault) ? "" : sDefault;
			Property property = null;

			foreach (Category_KVP cat_KVP in this._categories)
			{
				property = cat_KVP.Value.Properties.GetValue(propertyId);

				if (property != null)
				{
					if (property.Value != null)
					{
						ret = property.Value.ToString();
					}
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns the first property with this key in category order, or null when no category has
		/// it.
		/// </summary>
		public Property GetProperty(string propertyId)
		{
			Property property = null;

			foreach (Category_KVP cat_KVP in this._categories)
			{
				property = cat_KVP.Value.Properties.GetValue(propertyId);

				if (property != null)
				{
					break;
				}
			}

			return property;
		}

		/// <summary>
		/// Removes only the first occurrence; a property with the same key in a later category
		/// stays.
		/// </summary>
		public bool RemoveProperty(string propertyId)
		{
			Property property = null;

			foreach (Category_KVP cat_KVP in this._categories)
			{
				property = cat_KVP.Value.Properties.GetValue(propertyId);

				if (property != null)
				{
					cat_KVP.Value.Properties.Remove(propertyId);
					return true;
				}
			}

			return false;
		}

		public object GetPropertyValue(string propertyId)
		{
			PropertyType.Type propertyType;
			object retProperty = GetPropertyValue(propertyId, out propertyType);

			return retProperty;
		}

		/// <summary>
		/// propertyType stays PropertyType.Type.Unknown when nothing matches, which lets callers
		/// tell a missing property from one whose value is null.
		/// </summary>
		public object GetPropertyValue(string propertyId, out PropertyType.Type propertyType)
		{
			Property property = GetProperty(propertyId);
			propertyType = PropertyType.Type.Unknown;

			if (property == null)
			{
				return null;
			}

			propertyType = property.Type;

			return property.Value;
		}

		public Category GetPropertyCategory(string propertyId)
		{
			Property property = null;

			foreach (Category_KVP cat_KVP in this._categories)
			{
				property = cat_KVP.Value.Properties.GetValue(propertyId);

				if (property != null)
				{
					return cat_KVP.Value;
				}
			}

			return null;
		}

		/// <summary>
		/// The property must be non-null, since its Key is read before any lookup.
		/// </summary>
		public Category GetPropertyCategory(Property property)
		{
			return this.GetPropertyCategory(property.Key);
		}

		/// <summary>
		/// Property objects are the keys, so Add throws ArgumentException if two properties compare
		/// equal under Property's Equals and GetHashCode.
		/// </summary>
		public Dictionary<Property, Category> GetProperties()
		{
			Dictionary<Property, Category> allProperties = new Dictionary<Property, Category>();

			foreach (Category_KVP cat_KVP in this.CategoryList)
			{
				foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
				{
					allProperties.Add(prop_KVP.Value, cat_KVP.Value);
				}
			}

			return allProperties;
		}

		/// <summary>
		/// Returns the part of this planning whose destination is File or All.
		/// </summary>
		public Planning GetConfiguration_Planning()
		{
			
				return this.GetConfiguration(UIDestinationType.UIType.File);

		}
	
		/// <summary>
		/// Keeps categories whose Destination is All or uiType, and within them properties with All
		/// or uiType; a kept category appears even if none of its properties does. Both are rebuilt
		/// through their copying constructors rather than shared.
		/// </summary>
		private Planning GetConfiguration(UIDestinationType.UIType uiType)
		{
			Planning retPlanning = new Planning();
			Category category;
			Property property;

			foreach (Category_KVP cat_KVP in this._categories)
			{
				if (cat_KVP.Value.Destination == UIDestinationType.UIType.All || cat_KVP.Value.Destination == uiType)
				{
					category = new Category(cat_KVP.Value, false);

					foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
					{
						if (prop_KVP.Value.Destination == UIDestinationType.UIType.All || prop_KVP.Value.Destination == uiType)
						{
							property = new Property(prop_KVP.Value);
							category.Properties.Add(property.Key, property);
						}
					}

					retPlanning._categories.Add(category.Key, category);
				}
			}

			return retPlanning;
		}

		/// <summary>
		/// Matches only read-only properties whose Dependency names parentPropertyId as ParentGuid;
		/// writable dependents are left out.
		/// </summary>
		public List<Property> GetDependencies(string parentPropertyId)
		{
			List<Property> dependingProperties = new List<Property>();

			foreach (Category_KVP cat_KVP in this._categories)
			{
				foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
				{
					if (prop_KVP.Value.Dependency != null && prop_KVP.Value.Dependency.ParentGuid == parentPropertyId && prop_KVP.Value.ReadOnly == true)
					{
						dependingProperties.Add(prop_KVP.Value);
					}
				}
			}

			return dependingProperties;
		}

		/// <summary>
		/// Matches any property whose sub-dependency list contains the identifier, whatever its
		/// ReadOnly flag or ParentGuid.
		/// </summary>
		public List<Property> GetDependencies_InSub(string parentPropertyId)
		{
			List<Property> dependingProperties = new List<Property>();

			foreach (Category_KVP cat_KVP in this._categories)
			{
				foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
				{
					if (prop_KVP.Value.Dependency != null && prop_KVP.Value.Dependency.SubDependencies != null && prop_KVP.Value.Dependency.SubDependencies.Count > 0 && prop_KVP.Value.Dependency.SubDependencies.Contains(parentPropertyId))
					{
						dependingProperties.Add(prop_KVP.Value);
					}
				}
			}

			return dependingProperties;
		}

		/// <summary>
		/// For each read-only dependent of propertyId: with removeComplete, first recurses with
		/// false for every sub-dependency identifier, which clears ParentGuid on the read-only
		/// dependents of those identifiers, then drops the dependent's Dependency; without it only
		/// ParentGuid is cleared.
		/// </summary>
		private void RemoveDependency(string propertyId, bool removeComplete)
		{
			foreach (Category_KVP cat_KVP in this._categories)
			{
				foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
				{
					if (prop_KVP.Value.Dependency != null && prop_KVP.Value.Dependency.ParentGuid == propertyId && prop_KVP.Value.ReadOnly == true)
					{
						if (removeComplete)
						{
							if (prop_KVP.Value.Dependency != null && prop_KVP.Value.Dependency.SubDependencies != null && prop_KVP.Value.Dependency.SubDependencies.Count > 0)
							{
								foreach (string subDependency in prop_KVP.Value.Dependency.SubDependencies)
								{
									this.RemoveDependency(subDependency, false);
								}
							}

							prop_KVP.Value.Dependency = null;
						}
						else
						{
							prop_KVP.Value.Dependency.ParentGuid = null;
						}
					}
				}
			}
		}

        /// <summary>
        /// Returns false on failure and keeps the message in _sLastWriteError. IO.File.OpenWrite
        /// opens with FileMode.Create, so the old file is truncated before writing.
        /// </summary>
        public bool Save(string path)
        {
            // Cleared first, so a successful save leaves an empty message.
            _sLastWriteError = "";
			try
			{
				using (System.IO.FileStream fileStream = IO.File.OpenWrite(path))
				{
					using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileStream))
					{
						var s = this.Serialize();
						var i = s.Length;

						writer.Write(s);
						writer.Flush();
						writer.Close();
					}

					fileStream.Close();
				}
			}
			catch (Exception err)
			{
                _sLastWriteError = "File: '" + path + "', Exception: " + err.ToString();
                Logging.DhTrace.Trace_.Warning(err.ToString(), "weltanix2009");
				return false;
			}

			return true;
		}

		/// <summary>
		/// True as soon as any category reports a match; false for an empty category list.
		/// </summary>
		public bool Find_InNameOrValue(string searchValue)
		{
			foreach (Category_KVP cat_KVP in this.CategoryList)
			{
				if (cat_KVP.Value.FindProperty_InNameOrValue(searchValue))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Searches the folder's categories first: a category absent here is searched as the folder
		/// holds it, otherwise CheckProperties searches each property. Then every category of this
		/// planning is searched on its own, which also covers categories the folder lacks.
		/// </summary>
		public bool Find_InNameOrValue(FolderInfo folderInfo, string searchValue)
		{
			Category corresPondingCategory;

			foreach (Category_KVP folder_cat_KVP in folderInfo.CategoryList)
			{
				corresPondingCategory = this.CategoryList.GetValue(folder_cat_KVP.Key);

				if (corresPondingCategory == null)
				{
					if (folder_cat_KVP.Value.FindProperty_InNameOrValue(searchValue))
					{
						return true;
					}
				}
				else
				{
					if (this.CheckProperties(folder_cat_KVP.Value, corresPondingCategory, searchValue))
					{
						return true;
					}
				}
			}

			foreach (Category_KVP cat_KVP in this._categories)
			{
				if (cat_KVP.Value.FindProperty_InNameOrValue(searchValue))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Adds only missing categories and properties, with no settings, read-only state or
		/// values, so properties new to this planning arrive with Value null.
		/// </summary>
		public void Join(FolderInfo folderInfo)
		{
			this.Join(folderInfo, false, false, false);
		}

		/// <summary>
		/// Takes over settings for existing entries but not read-only state or values; new
		/// properties still arrive with Value null.
		/// </summary>
		public void Join(Planning planning)
		{
			this.Join(planning, true, false, false);
		}

		/// <summary>
		/// Existing properties change only when withSettings is true, so withValue alone affects
		/// only newly added properties. A null planning leaves everything unchanged, including the
		/// deletion details.
		/// </summary>
		public void Join(Planning planning, bool withSettings, bool withReadOnly, bool withValue)
		{
			if (planning == null)
				return;

			Category category;
			Property property;

			foreach (Category_KVP cat_KVP in planning.CategoryList)
			{
				category = this._categories.GetValue(cat_KVP.Key);
				// A missing category is built from the source with new Category(source) and, with
				// withSettings, is also given the source's display settings explicitly.
				if (category == null)
				{
					category = new Category(cat_KVP.Value);

					if (withSettings)
					{
						category.IsVisible = cat_KVP.Value.IsVisible;
						category.Name = cat_KVP.Value.Name;
						category.Description = cat_KVP.Value.Description;
						category.Destination = cat_KVP.Value.Destination;
						category.VisibleIfValue = cat_KVP.Value.VisibleIfValue;
						category.TextIndex = cat_KVP.Value.TextIndex;
						if (cat_KVP.Value.LanguageTexts != null)
						{
							category.LanguageTexts = cat_KVP.Value.LanguageTexts.Clone();
						}
					}
					this._categories.Add(cat_KVP.Key, category);
				}
				else if (withSettings)
				{
					category.IsVisible = cat_KVP.Value.IsVisible;
					category.Name = cat_KVP.Value.Name;
					category.Description = cat_KVP.Value.Description;
					category.Destination = cat_KVP.Value.Destination;
					category.VisibleIfValue = cat_KVP.Value.VisibleIfValue;
					category.TextIndex = cat_KVP.Value.TextIndex;
					if (cat_KVP.Value.LanguageTexts != null)
					{
						category.LanguageTexts = cat_KVP.Value.LanguageTexts.Clone();
					}
				}

				foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
				{
					property = category.Properties.GetValue(prop_KVP.Key);

					if (property == null)
					{
						property = new Property(prop_KVP.Value);

						// Values of newly added properties are dropped unless withValue is set.
						if (!withValue)
						{
							property.Value = null;
						}

						category.Properties.Add(prop_KVP.Key, property);
					}
					else if (withSettings)
					{
						// DataType and Dependency are rebuilt as new objects, so later edits on
						// either planning do not reach the other.
						if (prop_KVP.Value.DataType != null)
						{
							property.DataType = new PropertyDataType(prop_KVP.Value.DataType);
						}
						else
						{
							property.DataType = null;
						}

						if (prop_KVP.Value.Dependency != null)
						{
							property.Dependency = new Dependency(prop_KVP.Value.Dependency);
						}
						else
						{
							property.Dependency = null;
						}

						// The drop-down list is replaced by a copy of the source's, or emptied
						// when the source has none.
						if (prop_KVP.Value.DropDownValues != null && prop_KVP.Value.DropDownValues.Count > 0)
						{
							property.DropDownValues = new List<string>(prop_KVP.Value.DropDownValues);
						}
						else
						{
							property.DropDownValues.Clear();
						}

						property.Name = prop_KVP.Value.Name;
						property.IsVisible = prop_KVP.Value.IsVisible;
						property.MandatoryField = prop_KVP.Value.MandatoryField;
						property.Name_Short = prop_KVP.Value.Name_Short;
						property.Type = prop_KVP.Value.Type;
						property.VisibleIfValue = prop_KVP.Value.VisibleIfValue;
						// Description is taken from the source only when this property has none,
						// unlike the settings around it, which are overwritten.
						property.Description = (property.Description == null ? prop_KVP.Value.Description : property.Description);
						property.Destination = prop_KVP.Value.Destination;
						property.CanInherit = prop_KVP.Value.CanInherit;
						property.TextIndex = prop_KVP.Value.TextIndex;
						if (prop_KVP.Value.LanguageTexts != null)
						{
							property.LanguageTexts = prop_KVP.Value.LanguageTexts.Clone();
						}

						if (withReadOnly)
						{
							property.ReadOnly = prop_KVP.Value.ReadOnly;
						}

						// Values merge only when neither side is marked Inherit. A non-empty
						// DropDown value from the source always wins; otherwise the source value
						// fills only a null. Example: own "A", source "B" gives "B" for DropDown
						// and "A" for other types.
						if (withValue && prop_KVP.Value.Inherit == false && property.Inherit == false)
						{
							if (property.Type == PropertyType.Type.DropDown && prop_KVP.Value.Value != null && !string.IsNullOrEmpty(prop_KVP.Value.Value.ToString()))
							{
								property.Value = prop_KVP.Value.Value;
							}
							property.Value = property.Value == null ? prop_KVP.Value.Value : property.Value;
						}
					}
				}
			}

			// Deletion details are always overwritten from the source, nulls included, whatever
			// the flags.
			this.DeletedByUser = planning.DeletedByUser;
			this.DeletedDate = planning.DeletedDate;
			this.DeletedFolderInfo = planning.DeletedFolderInfo;
			this.DeletedSourcePath = planning.DeletedSourcePath;
		}

		/// <summary>
		/// After the merge, DataFile is replaced by a clone of the source's only when
		/// overwriteDataFileIfExisting is true and the source has one.
		/// </summary>
		public void Join(Planning planning, bool withSettings, bool withReadOnly, bool withValue, bool overwriteDataFileIfExisting)
		{
			if (planning == null)
				return;

			this.Join(planning, withSettings, withReadOnly, withValue);

			// Prüft vorhandene DataFiles
			if (planning.DataFile != null)
			{
				if (overwriteDataFileIfExisting == true)
				{
					this.DataFile = planning.DataFile.Clone() as Data;
				}
			}
		}

		/// <summary>
		/// A property found only in the folder is searched in the folder's copy; one present in
		/// both is searched only in this planning's copy.
		/// </summary>
		private bool CheckProperties(Category category_Folder, Category category_Planning, string searchValue)
		{
			Property corrspPropertyPlanning;
			foreach (Property_KVP prop_KVP in category_Folder.Properties)
			{
				corrspPropertyPlanning = category_Planning.Properties.GetValue(prop_KVP.Key);

				if (corrspPropertyPlanning == null)
				{
					if (prop_KVP.Value.Find_InNameOrValue(searchValue))
					{
						return true;
					}
				}
				else
				{
					if (corrspPropertyPlanning.Find_InNameOrValue(searchValue))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Does nothing when no category holds the property.
		/// </summary>
		public void SetPropertyValue(string propertyId, object value)
		{
			Property property = this.GetProperty(propertyId);

			if (property != null)
			{
				property.Value = value;
			}
		}

		/// <summary>
		/// Stores the date as the string produced by the DateTime_ToString extension, not as a
		/// DateTime.
		/// </summary>
		public void SetPropertyValue(string propertyId, DateTime value)
		{
			Property property = this.GetProperty(propertyId);

			if (property != null)
			{
				property.Value = value.DateTime_ToString();
			}
		}

		/// <summary>
		/// Both fields are null afterwards, so methods that iterate CategoryList cannot run on a
		/// disposed instance.
		/// </summary>
		public override void Dispose()
		{
			if (_data_File != null)
			{
				_data_File.Dispose();
				_data_File = null;
			}

			if (_categories != null)
			{
				_categories.Dispose();
				_categories = null;
			}

			base.Dispose();
		}

		/// <summary>
		/// Requires the same runtime type, matching deletion details and then an equal category
		/// list under Category_List's Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (!obj.GetType().Equals(GetType()))
			{
				return false;
			}

			Planning comparable = obj as Planning;

			// Compares DeletedInfo
			bool isDeletedInfoEqual = this.CompareDetailsAboutDeletion(comparable);

			if (!isDeletedInfoEqual)
			{
				return isDeletedInfoEqual;
			}

			return this.CategoryList.Equals(comparable.CategoryList);
		}

		/// <summary>
		/// Each field matches when both values are equal or when either is null: DeletedDate "x"
		/// against null matches, "x" against "y" does not.
		/// </summary>
		private bool CompareDetailsAboutDeletion(Planning comparable)
		{
			bool isSourcePathEqual = ((this.DeletedSourcePath != null) && (this.DeletedSourcePath.Equals(comparable.DeletedSourcePath)) || ((this.DeletedSourcePath == null) || (comparable.DeletedSourcePath == null)));
			bool isDateEqual = ((this.DeletedDate != null) && (this.DeletedDate.Equals(comparable.DeletedDate)) || ((this.DeletedDate == null) || (comparable.DeletedDate == null)));
			bool isByUserEqual = ((this.DeletedByUser != null) && (this.DeletedByUser.Equals(comparable.DeletedByUser)) || ((this.DeletedByUser == null) || (comparable.DeletedByUser == null)));
			bool isInfoEqual = ((this.DeletedFolderInfo != null) && (this.DeletedFolderInfo.Equals(comparable.DeletedFolderInfo)) || ((this.DeletedFolderInfo == null) || (comparable.DeletedFolderInfo == null)));

			return isSourcePathEqual && isDateEqual && isByUserEqual && isInfoEqual;
		}

		/// <summary>
		/// Adds the hashes of the four deletion fields and of every category entry, then 13 * 79 =
		/// 1027.
		/// </summary>
		public override int GetHashCode()
		{
			int i27 = 13;
			int i63 = 79;

			int hash = (this.DeletedSourcePath == null ? string.Empty.GetHashCode() : this.DeletedSourcePath.GetHashCode());
			hash += (this.DeletedDate == null ? 0 : this.DeletedDate.GetHashCode());
			hash += (this.DeletedByUser == null ? 0 : this.DeletedByUser.GetHashCode());
			hash += (this.DeletedFolderInfo == null ? 0 : this.DeletedFolderInfo.GetHashCode());

			foreach (Category_KVP categorie in this.CategoryList)
			{
				hash += categorie.GetHashCode();
			}

			return (i27 * i63) + hash;
		}

		/// <summary>
		/// Copies the data-file entries and the categories but no properties, since withProperties
		/// is passed as false.
		/// </summary>
		public virtual Planning Copy()
		{
			Planning planning = new Planning();
			planning.SetPlanningData(this, true, false);

			return planning;
		}

		/// <summary>
		/// The arguments reach SetPlanningData in the opposite order, withDataFile before
		/// withProperties.
		/// </summary>
		public virtual Planning Copy(bool withProperties, bool withDataFile)
		{
			Planning planning = new Planning();
			planning.SetPlanningData(this, withDataFile, withProperties);

			return planning;
		}

		/// <summary>
		/// A null path gives null, while an empty path or a missing file gives a new empty
		/// Planning. On an exception the error is logged and recorded, and the result is normally
		/// the empty Planning, because _Deserialize assigns configuration only when it succeeds.
		/// </summary>
		public static Planning Read(string path)
		{
            _sLastLoadError = "";
			if (path == null)
			{
				return null;
			}

			Planning configuration = new Planning();

			if (string.IsNullOrEmpty(path) || !IO.File.Exists(path))
			{
				return configuration;
			}

			try
			{
				using (System.IO.FileStream fileStream = IO.File.OpenRead(path))
				{
					using (System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStream))
					{
						string serializedConfig = streamReader.ReadToEnd();
						configuration = _Deserialize<Planning>(serializedConfig);
						streamReader.Close();
					}

					fileStream.Close();
				}
			}
			catch (Exception err)
			{
                _sLastLoadError = "File: '" + path + "', Exception: " + err.ToString();
				Logging.DhTrace.Trace_.Warning(err.ToString(), "weltanix2009");
			}

			return configuration;
        }

        #region Methoden für MAS SQL

        /// <summary>
        /// For each category of uiConfig, builds a new category and adds clones of its properties,
        /// taking each value from arr at the index that properties maps the key to. Unknown keys
        /// and out-of-range indices are swallowed by the empty catch, DBNull and null values are
        /// skipped, and a category is added only if at least one property received a value.
        /// </summary>
        public void AddCategoryToPlanning2(Dictionary<string, int> properties, object[] arr, Weltanix.Base.Objects.Planning uiConfig)
        {
            Category category, categoryDest;
            Property property;

            bool containsProperties;
            foreach (Category_KVP cat_KVP in uiConfig.CategoryList)
            {
                containsProperties = false;

                category = new Category(cat_KVP.Key, cat_KVP.Value.Name, cat_KVP.Value.Description, cat_KVP.Value.Destination);

                foreach (Property_KVP prop_KVP in cat_KVP.Value.Properties)
                {
                    try
                    {
                        int i = properties[prop_KVP.Key];
                        Object obj = arr[i];

                        //verhindern dass MAS-Felder am Ende leer sind (Problem mit leerzeichen)
                        if (obj != System.DBNull.Value && obj != null)
                        {
                            property = (Property)prop_KVP.Value.Clone();
                            property.Value = obj;
                            category.Properties.Add(property.Key, property);
                            containsProperties = true;
                        }
                    }
                    catch { }
                }
                if (containsProperties)
                {
                    this.CategoryList.Add(category.Key, category);
                }
            }
        }

        /// <summary>
        /// Writes arr[index] into each property already in this planning whose key appears in
        /// properties; indices outside arr and a null arr are skipped, and unknown keys are ignored
        /// by SetPropertyValue. Example: {"p1": 2} with arr ["a","b","c"] sets p1 to "c".
        /// </summary>
        public void AddCategoryToPlanning(Dictionary<string, int> properties, object[] arr, Weltanix.Base.Objects.Planning uiConfig)
        {

            foreach (KeyValuePair<string, int> kvp in properties)
            {
                if (arr != null && kvp.Value >= 0 && kvp.Value < arr.Length)
                {
                    this.SetPropertyValue(kvp.Key, arr[kvp.Value]);
                }
            }
        }

        #endregion



    }
}
