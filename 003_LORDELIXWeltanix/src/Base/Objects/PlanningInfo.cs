/*
 * Describes where a planning is kept: a key, a folder path that must not name a file, a virtual
 * path, a path within projects and the Planning object itself. The Path setter rejects any value
 * with a file extension, GetFullPath joins folder and key into a ".dhpx" file path, and
 * GetFolderId takes the last folder name of Path. IsEmpty looks at Path and Key only, while Equals
 * and GetHashCode cover key, both paths and the planning.
 */
using LORDELIX.Extensions;
using LORDELIX.IO;
using LORDELIX.Logging;
using System;
using System.Linq;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class PlanningInfo : BaseClass
    {
        private string _path;

        public PlanningInfo()
        {
            // Fields start as empty strings, so a new instance reports IsEmpty; Planning and
            // PathInProjects stay null.
            Key = string.Empty;
            Path = string.Empty;
            Path_Virtual = string.Empty;
        }

        public PlanningInfo(string key, Planning planningInfo)
            : this()
        {
            this.Key = key;
            this.Planning = planningInfo;
        }

        public PlanningInfo(string key, Planning planningInfo, string path)
            : this(key, planningInfo)
        {
            // Goes through the Path setter, so a path with an extension makes this constructor
            // throw.
            this.Path = path;
        }

        public string Key { get; set; }

        public Planning Planning { get; set; }

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                // Null passes; any value with an extension throws, e.g. "plans\p1" is accepted and
                // "plans\p1.dhpx" rejected.
                if (value != null && !LORDELIX.IO.Path.GetExtension(value).Equals(""))
                {
                    throw new ArgumentException(
                        "The provided Path has an extension. The path to the planning may not contain the filename. The path is: " + value);
                }
                _path = value;
            }
        }

        public string Path_Virtual { get; set; }

        public string PathInProjects { get; set; }

        public override void Dispose()
        {
            this.Key = null;
            this.Path = null;
            // Skipped if Planning is null.
            this.Planning?.Dispose();
            this.Planning = null;

            base.Dispose();
        }

        public string GetFolderId()
        {
            // Trailing separators are trimmed first, so "plans\p1\" gives "p1" instead of an empty
            // last part.
            string path = this.Path.TrimEnd(LORDELIX.IO.Path.DirectorySeparatorChar);
            string folderName = path.Split(LORDELIX.IO.Path.DirectorySeparatorChar).Last();

            return folderName;
        }

        public string GetFullPath()
        {
            // The file name is always the key plus ".dhpx", e.g. key "p1" gives the folder path
            // followed by "p1.dhpx".
            return Path.AppendPathSeperatorIfNeeded() + Key + ".dhpx";
        }

        public bool IsEmpty()
        {
            // Both Path and Key must be null or empty; Path_Virtual and Planning do not matter
            // here.
            return string.IsNullOrEmpty(Path) && string.IsNullOrEmpty(Key);
        }

        #region Equals and GetHashCode Members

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

            // obj should NOT be null and
            // must be of the same type (i.e. MyClass) to be able to continue
            PlanningInfo planningInfo = obj as PlanningInfo;

            // Check if only one reference is null
            if (this.Path == null ^ planningInfo.Path == null)
            {
                // A field null on one side only makes the objects unequal before any values are
                // compared.
                return false;
            }

            if (this.Path_Virtual == null ^ planningInfo.Path_Virtual == null)
            {
                return false;
            }

            if (this.Key == null ^ planningInfo.Key == null)
            {
                return false;
            }

            if (this.Planning == null ^ planningInfo.Planning == null)
            {
                return false;
            }

            // When both sides hold null in a field, that field counts as equal.
            // PathInProjects is not compared.
            bool isEqually = string.Equals(Path, planningInfo.Path);
            isEqually = isEqually && string.Equals(Key, planningInfo.Key);
            isEqually = isEqually && string.Equals(Path_Virtual, planningInfo.Path_Virtual);
            // Planning is compared through its own Equals.
            isEqually = isEqually && object.Equals(Planning, planningInfo.Planning);

            return isEqually;
        }

        public override int GetHashCode()
        {
            int primeNumber1 = 13;
            int primeNumber2 = 79;
            int hashCode = Key != null ? Key.GetHashCode() : string.Empty.GetHashCode();
            hashCode += Path != null ? Path.GetHashCode() : string.Empty.GetHashCode();
            hashCode += Path_Virtual != null ? Path_Virtual.GetHashCode() : string.Empty.GetHashCode();
            // The hash uses the same four fields as Equals, with null strings hashed like empty
            // ones; 13 * 79 adds a fixed 1027.
            hashCode += (Planning != null) ? Planning.GetHashCode() : 0;

            return primeNumber1 * primeNumber2 + hashCode;
        }
        #endregion
    }
}
