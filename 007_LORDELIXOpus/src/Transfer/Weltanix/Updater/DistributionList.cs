using System;

using System.Collections.Generic;

namespace LORDELIX.Opus.Transfer.Weltanix.Updater
{
    /// <summary>
    ///	Hierbei handelt es sich um eine Public-Klasse, auf die von anderen Programmen/Programmteilen   
	/// zugegriffen werden kann um DistributionEntries zu verwalten.                                   
    /// </summary>
    public class CDistribution
    {
        #region Properties
        private string m_sName = "";
		private int m_iId;

        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public override string ToString()
        {
            return m_sName;
        }
        #endregion
    }

    /// <summary>
    ///	Hierbei handelt es sich um eine Public-Klasse, auf die von anderen Programmen/Programmteilen   
	/// zugegriffen werden kann um Distribution-Entries in einer Tabelle zu verwalten.          
    /// </summary>
    public class CDistributionList
    {
        private List<CDistribution> m_lDistributionList = new List<CDistribution>();

        #region Properties
        public List<CDistribution> DistributionList
        {
            get { return m_lDistributionList; }
        }
        #endregion

        #region Table methods

        /// <summary>
        ///   Liest tabellen-Eintrag aus
        /// </summary>
        /// <param name="iId">Id der Distribution (distribution_list.id)</param>
        /// <returns>Feld der Distribution (distribution_list)</returns>
        public CDistribution GetEntry(int iId)
        {
            foreach (CDistribution Entry in m_lDistributionList)
            {
                if (Entry.Id == iId)
                    return Entry;
            }
            return null;
        }

        public int GetCount()
        {
            return m_lDistributionList.Count;
        }

        /// <summary>
        ///   Fügt einen neuen Entry in die Tabelle ein.
        /// </summary>
        /// <returns>true wenn ok / false bei Fehler</returns>
        public bool AddEntry(CDistribution Entry)
        {
            if (Entry == null)
                return false;

            try
            {
                m_lDistributionList.Add(Entry);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Replaces by removing then appending, so the entry moves to the end; call SortForComboBox
        /// again if order matters. An absent Id simply adds. A null argument throws.
        /// </summary>
        public bool UpdateEntry(CDistribution NewEntry)
        {
            if (!RemoveEntry(NewEntry.Id))
                return false;
            if (!AddEntry(NewEntry))
                return false;
            return true;
        }


        /// <summary>
        ///   Löscht Tabellen-Eintrag
        /// </summary>
        /// <param name="iId">Id der Distribution (distribution_list.id)</param>
        /// <returns>true wenn ok / false bei Fehler</returns>
        public bool RemoveEntry(int iId)
        {
            CDistribution Dist = GetEntry(iId);
            // Needed by UpdateEntry, so updating a missing entry becomes a plain add.
            if (Dist == null)
                return true;  //Delete eines nicht vorhandenen Eintrags gilt als Erfolg
            try
            {
                m_lDistributionList.Remove(Dist);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>Sortiert die Liste so, das sie inder GUI in einer ComboBox angezeigt werden kann.</summary>
        public void SortForComboBox()
        {
            //CDistribution-Liste sorieren
            m_lDistributionList.Sort
            (
                delegate(CDistribution x, CDistribution y)
                {
                    // Id 41 always sorts first; the rest are ordered by Name using
                    // culture-sensitive comparison. Equal Ids count as the same element, so their
                    // order is not kept stable.
                    try
                    {
                        //Vergleich auf gleiches Element
                        if (Object.ReferenceEquals(x, y) || x.Id == y.Id)
                            return 0;
                        
                        if (x.Id == 41) //ID 41=Datanorm, muss oben stehen
                            return -1;
                        if (y.Id == 41) //ID 41=Datanorm, muss oben stehen
                            return 1;

                        int c = string.Compare(x.Name, y.Name);
                        if (c < 0)
                            return -1;
                        else if (c > 0)
                            return 1;
                    }
                    catch(Exception exc)
                    {
                        Console.WriteLine(exc.ToString());
                        throw;
                    }
                    return 0;
                }
            );


        }
        #endregion
    }

    //-------------------------------------------------------------

    /// <summary>
    ///	Hierbei handelt es sich um eine Public-Klasse, auf die von anderen Programmen/Programmteilen   
    /// zugegriffen werden kann um DistributionVersion-Entries in einer Tabelle zu verwalten.          
    /// </summary>
    public class CDistributionVersion
    {
        private int m_iId;
        private int m_iDistributionId;
        private int m_iHV;
        private int m_iRV;
        private int m_iNV;

        #region Properties
        public int Id
        {
            get { return m_iId; }
            set { m_iId = value; }
        }
        public int DistributionId
        {
            get { return m_iDistributionId; }
            set { m_iDistributionId = value; }
        }
        public int HV
        {
            get { return m_iHV; }
            set { m_iHV = value; }
        }

        public int NV
        {
            get { return m_iNV; }
            set { m_iNV = value; }
        }

        public int RV
        {
            get { return m_iRV; }
            set { m_iRV = value; }
        }

        /// <summary>
        /// Prints HV.NV.RV, while GetIntVersion orders HV, NV, RV the same way.
        /// </summary>
        public override string ToString()
        {
            return "" + m_iHV + "." + m_iNV + "." + m_iRV;
        }

        /// <summary>
        /// Ermittelt den Integerwert der Version
        /// (Um einfach Sortieren zu ermöglichen)
        /// Beisp.: 5.6.3 = 50603
        /// </summary>
        public int GetIntVersion()
        {
            // Assumes NV and RV stay within 0 to 99; larger parts overlap the next digits and sort
            // wrongly. Example: 5.6.3 gives (5*100+6)*100+3 = 50603.
            return ((m_iHV * 100 + m_iNV) * 100) + m_iRV;
        }
        #endregion
    }
    /// <summary>
    ///	Hierbei handelt es sich um eine Public-Klasse, auf die von anderen Programmen/Programmteilen   
    /// zugegriffen werden kann um DistributionVersion-Entries in einer Tabelle zu verwalten.          
    /// </summary>
    public class CDistributionVersionList
    {
        private List<CDistributionVersion> m_lDistributionVersionList = new List<CDistributionVersion>();

        #region Properties
        public List<CDistributionVersion> DistributionVersionList
        {
            get { return m_lDistributionVersionList; }
        }
        #endregion

        #region Table methods

        /// <summary>
        ///   Liest tabellen-Eintrag aus
        /// </summary>
        /// <param name="iId">Id der DistributionVersion</param>
        /// <returns>Eintrag der DistributionVersion</returns>
        public CDistributionVersion GetEntry(int iId)
        {
            foreach (CDistributionVersion Entry in m_lDistributionVersionList)
            {
                if (Entry.Id == iId)
                    return Entry;
            }
            return null;
        }

        public int GetCount()
        {
            return m_lDistributionVersionList.Count;
        }

        /// <summary>
        ///   Fügt einen neuen Entry in die Tabelle ein.
        /// </summary>
        /// <returns>true wenn ok / false bei Fehler</returns>
        public bool AddEntry(CDistributionVersion Entry)
        {
            if (Entry == null)
                return false;

            try
            {
                m_lDistributionVersionList.Add(Entry);
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Like the distribution list, the updated entry is appended at the end until it is sorted
        /// again.
        /// </summary>
        public bool UpdateEntry(CDistributionVersion NewEntry)
        {
            if (!RemoveEntry(NewEntry.Id))
                return false;
            if (!AddEntry(NewEntry))
                return false;
            return true;
        }

        /// <summary>
        ///   Löscht Tabellen-Eintrag
        /// </summary>
        /// <param name="iId">Id der DistributionVersion</param>
        /// <returns>true wenn ok / false bei Fehler</returns>
        public bool RemoveEntry(int iId)
        {
            CDistributionVersion DistVersion = GetEntry(iId);
            if (DistVersion == null)
                return true;  //Delete eines nicht vorhandenen Eintrags gilt als Erfolg
            try
            {
                m_lDistributionVersionList.Remove(DistVersion);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>Sortiert die Liste so, das sie inder GUI in einer ComboBox angezeigt werden kann.</summary>
        public void SortForComboBox()
        {
            //CDistributionVersion-Liste sorieren
            m_lDistributionVersionList.Sort
            (
                delegate(CDistributionVersion x, CDistributionVersion y)
                {                    
                    // Newest version first: a higher integer version sorts earlier.
                    int i = x.GetIntVersion();
                    int j = y.GetIntVersion();
                    if (i < j)
                        return 1;
                    else if (i > j)
                        return -1;
                    return 0;
                }
            );


        }
        #endregion
    }
}
