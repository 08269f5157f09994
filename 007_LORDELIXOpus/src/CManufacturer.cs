/*
 * Holds manufacturer records, each with a numeric id, an internal key and a display name, plus a
 * list wrapper that looks entries up, adds, replaces and removes them by id. Entry equality and
 * hash codes depend only on the id, so two entries with the same id but different names compare
 * equal. Update is a remove followed by an add, so a replaced entry moves to the end of the list.
 */
using System;
using System.Collections.Generic;
using LORDELIX.Logging;

namespace LORDELIX.Opus
{
    public class CManufacturerEntry
    {
        private long m_lId = 0;
        public long Id { get { return m_lId; } set { m_lId = value; } }
        
        private string m_sKeyIntern = "";
        public string KeyIntern { get { return m_sKeyIntern; } set { m_sKeyIntern = value; } }

        private string m_sName = "";
        public string Name { get { return m_sName; } set { m_sName = value; } }

        public override string ToString()
        {
            return m_sName;
        }

        public override int GetHashCode()
        {
            // Hashes only the id so the hash agrees with Equals; two entries with Id 5 hash alike
            // whatever their name or key.
            return m_lId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (((object)obj) == ((object)this))
                return true;

            CManufacturerEntry mfEntry = obj as CManufacturerEntry;
            if (mfEntry == null)
                return false;

            // Name and KeyIntern are ignored, so List.Remove in RemoveManufacturerEntry matches
            // any entry with the same id.
            return (m_lId == mfEntry.m_lId);
        }
    }

    public class CManufacturerEntryList
    {
        private List<CManufacturerEntry> m_lManufacturerEntryList = new List<CManufacturerEntry>();
        /// <summary>
        /// Returns the backing list itself, so callers that add or remove through it bypass the
        /// checks and asserts in the methods below.
        /// </summary>
        public List<CManufacturerEntry> GetManufacturerEntryList { get { return m_lManufacturerEntryList; } }

        /// <summary>
        /// Linear scan that returns the first entry with a matching Id, or null.
        /// AddManufacturerEntry does not reject duplicate ids, so any later entries with the same
        /// id are never returned here.
        /// </summary>
        public CManufacturerEntry GetManufacturerEntry(long lManufacturerId)
        {
            foreach (CManufacturerEntry oEntry in m_lManufacturerEntryList)
            {
                if (oEntry.Id == lManufacturerId)
                    return oEntry;
            }
            return null;
        }

        public int GetCount()
        {
            return m_lManufacturerEntryList.Count;
        }

        public bool AddManufacturerEntry(CManufacturerEntry ManufacturerEntry)
        {
            // A null entry is refused with an assertion and false; an entry whose id is already in
            // the list is still appended.
            if (ManufacturerEntry == null)
            {
                CDHTraceEx.Assert(false);
                return false;
            }

            try
            {
                m_lManufacturerEntryList.Add(ManufacturerEntry);
            }
            catch (Exception ex)
            {
                CDHTraceEx.Assert(false, ex);
                return false;
            }
            return true;
        }

        public bool UpdateManufacturerEntry(CManufacturerEntry NewManufacturerEntry)
        {
            // NewManufacturerEntry must be non-null, because its Id is read before any check. The
            // old entry is found by the new entry's id, so this method cannot change an entry's
            // id.
            if (!RemoveManufacturerEntry(NewManufacturerEntry.Id))
            {
                CDHTraceEx.Assert(false);
                return false;
            }
            if (!AddManufacturerEntry(NewManufacturerEntry))
            {
                CDHTraceEx.Assert(false);
                return false;
            }
            return true;
        }

        public bool RemoveManufacturerEntry(long lId)
        {
            CManufacturerEntry fMFEntry = GetManufacturerEntry(lId);
            if (fMFEntry == null)
            {
                CDHTraceEx.Assert(false);
                return true;
            }

            try
            {
                m_lManufacturerEntryList.Remove(fMFEntry);
            }
            catch (Exception ex)
            {
                CDHTraceEx.Assert(false, ex);
                return false;
            }
            return true;
        }
}
}
