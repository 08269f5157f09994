/*
 * Keeps an in-memory list of Section objects that are unique by Guid and lets callers add, look
 * up, filter by store number, remove, copy and convert them to and from DataTables. Fill loads
 * sections from a table and SetStores then attaches store numbers to them, so Get_ByStore and
 * Get_ByStores only find matches after both have run. Add, AddRange and Remove report changes
 * through CallChange, which runs every delegate in the static Events list unless the static
 * internalCall flag is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    public class SectionCollection : List<Section>
    {
        /// <summary>
        /// Per-instance lock held while the list is enumerated or changed, so two different
        /// collections do not block each other.
        /// </summary>
        private readonly object _lock = new object();

        public delegate void Delegate_OnChanged();
        public static event Delegate_OnChanged OnChanged;
        /// <summary>
        /// CallChange reads only this list, so handlers must be added here to be notified; it is
        /// static and shared by every collection.
        /// </summary>
        public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();

        #region Fields

        /// <summary>
        /// Static, so setting InternalCall on any instance silences change notification for every
        /// SectionCollection until it is reset.
        /// </summary>
        private static Boolean internalCall;

        #endregion
        #region Properties

        internal Boolean InternalCall
        {
            get { return internalCall; }
            set { internalCall = value; }
        }

        #endregion
        #region Methodes

        /// <summary>
        /// Returns false for null or for a section whose Guid is already present, so duplicates are
        /// never stored.
        /// </summary>
        public Boolean Add(Section section)
        {
            if (section == null) { return false; }
            if (this.Contains(section)) { return false; }

            lock (_lock)
            {
                base.Add(section);
            }
            if (!internalCall) { this.CallChange(); }

            return true;
        }

        /// <summary>
        /// Null items are skipped without changing the result, while duplicates set it to false and
        /// the loop continues; adding three sections of which one is a duplicate stores two and
        /// returns false.
        /// </summary>
        public Boolean AddRange(IEnumerable<Section> sections)
        {
            Boolean __ret = true;

            foreach (Section section in sections)
            {
                if (section == null) { continue; }
                if (!this.Add(section)) { __ret = false; }
            }
            if (!internalCall) {this.CallChange();}

            return __ret;
        }

        public Boolean Contains(Section section) 
        {
            if (section == null) { return false; }
            else { return this.Contains(section.Guid); }
        }

        /// <summary>
        /// Matches by exact, case-sensitive Guid text; a null or empty guid never matches.
        /// </summary>
        public Boolean Contains(string guid) 
        {
            if (string.IsNullOrEmpty(guid)) { return false; }

            lock (_lock)
            {
                foreach (Section __s in this)
                {
                    if(string.Compare(__s.Guid, guid) == 0) {return true;}
                }
            }

            return false;
        }

        public Section Get(string guid)
        {
            lock (_lock)
            {
                foreach (Section section in this)
                {
                    if (string.Compare(section.Guid, guid) == 0) { return section; }
                }
            }
            return null;
        }

        /// <summary>
        /// The result holds the same Section references as this collection, not copies.
        /// </summary>
        public SectionCollection Get_ByStore(int store)
        {
            SectionCollection __ret = new SectionCollection() { InternalCall = true };

            lock (_lock)
            {
                foreach (Section section in this)
                {
                    if (section.Stores.Contains(store))
                    {
                        __ret.Add(section);
                    }
                }
            }
            __ret.InternalCall = false;

            return __ret;
        }

        /// <summary>
        /// The Contains check keeps a section that lists several of the requested stores from being
        /// added more than once.
        /// </summary>
        public SectionCollection Get_ByStores(List<Int32> stores)
        {
            SectionCollection __ret = new SectionCollection() { InternalCall = true };

            foreach (Int32 store in stores)
            {
                lock (_lock)
                {
                    foreach (Section section in this)
                    {
                        if (__ret.Contains(section.Guid)) { continue; }

                        if (section.Stores.Contains(store))
                        {
                            __ret.Add(section);
                        }
                    }
                }
            }
            __ret.InternalCall = false;

            return __ret;
        }

        public Boolean Remove(Section section) { return this.Remove(section, false); }

        public Boolean Remove(Section section, Boolean realRemove)
        {
            if (section == null) { return true; }
            return this.Remove(section.Guid, realRemove);
        }

        public Boolean Remove(string guid) { return this.Remove(guid, false); }

        /// <summary>
        /// A null or empty guid, or a guid that is not found, still returns true.
        /// </summary>
        public Boolean Remove(string guid, Boolean realRemove)
        {
            if (string.IsNullOrEmpty(guid)) { return true; }

            Section __s = null;
            lock (_lock)
            {
                foreach (Section section in this)
                {
                    if (string.Compare(section.Guid, guid) == 0)
                    {
                        __s = section;
                        break;
                    }
                }
            }

            Boolean __ret = true;

            if (__s != null)
            {
                // By default the section is only marked deleted and stays in the list;
                // GetDataTable then leaves it out.
                if (!realRemove)
                {
                    __s.SetStateDeleted();
                }
                else
                {
                    lock (_lock) { __ret = base.Remove(__s); }
                }
            }
            // Change notification runs even when no section matched.
            if (!internalCall) { this.CallChange(); }

            return __ret;
        }

        public DataTable GetDataTable()
        {
            DataTable __dt = new DataTable("Sections");

            __dt.Columns.Add("Guid", typeof(string));
            __dt.Columns.Add("Name", typeof(string));
            __dt.Columns.Add("Description", typeof(string));

            DataRow __row;

            lock (_lock)
            {
                foreach (Section section in this)
                {
                    if (section.IsDeleted) { continue; }

                    __row = __dt.NewRow();
                    __row["Guid"] = section.Guid;
                    __row["Name"] = section.Name;
                    __row["Description"] = section.Description;

                    __dt.Rows.Add(__row);
                }
            }

            return __dt;
        }

        /// <summary>
        /// Expects the columns guid, sName and sDescr, which are not the column names GetDataTable
        /// produces.
        /// </summary>
        public void Fill(DataTable table)
        {
            // Clearing first means a null table leaves the collection empty.
            this.Clear();

            if (table == null) { return; }

            // Suppresses per-row notification; the finally block resets the flag even if a row
            // throws, and no change event is raised once loading finishes.
            internalCall = true;

            try
            {
            Section __section;
            foreach (DataRow row in table.Rows)
            {
                // The object initializer assigns in order, so InternalCall is already true when
                // Guid, Name and Description are set; DBNull name or description becomes an empty
                // string.
                __section = new Section() { InternalCall = true, Guid = row["guid"].ToString(), Name = row["sName"] != DBNull.Value ? row["sName"].ToString() : string.Empty, Description = row["sDescr"] != DBNull.Value ? row["sDescr"].ToString() : string.Empty };
                __section.InternalCall = false;

                // When two rows share a guid, the first one is kept.
                if (this.Get(__section.Guid) == null)
                {
                    this.Add(__section);
                }
            }
            }
            finally
            {
                internalCall = false;
            }
        }

        /// <summary>
        /// Example: a row with store 7 and sGuid matching a loaded section adds store 7 to that
        /// section.
        /// </summary>
        public void SetStores(DataTable dtStores)
        {
            Int32 __stor;
            string __guidSection = string.Empty;
            Section __section;
            foreach (DataRow row in dtStores.Rows)
            {
                __stor = 0;
                __guidSection = string.Empty;

                try
                {
                    __stor = Convert.ToInt32(row["store"]);
                    __guidSection = row["sGuid"].ToString();
                }
                catch { }

                // Rows whose store cannot be converted, is 0, or has no section guid are skipped.
                if (__stor == 0 || string.IsNullOrEmpty(__guidSection)) { continue; }

                __section = this.Get(__guidSection);
                if (__section != null) { __section.Add_Store(__stor); }
            }
        }

        public void CallChange()
        {
            foreach (Delegate_OnChanged del in SectionCollection.Events) { del(); }
        }

        /// <summary>
        /// Each section is copied through its Section(Section) constructor, and each Add on the new
        /// collection raises a change notification unless internalCall is set.
        /// </summary>
        public SectionCollection Clone()
        {
            SectionCollection __ret = new SectionCollection();

            lock (_lock)
            {
                foreach (Section section in this) { __ret.Add(new Section(section)); }
            }

            return __ret;
        }

        #endregion
    }
}
