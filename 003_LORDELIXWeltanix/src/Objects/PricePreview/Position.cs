using System;
using System.Collections.Generic;
using System.Data;

namespace LORDELIX.Weltanix.Objects.PricePreview
{
    /* Position */
    public class Position
    {
        /// <summary>
        /// This is the highest column index accepted by RAWInfo_Get, and the bound is inclusive.
        /// </summary>
        public const int MAX_VALUES = 58;

        #region Constructor
        public Position()
        {
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// SAP program GUID
        /// </summary>
        public string SAP_Program { get; set; }

        /// <summary>
        /// GUID
        /// </summary>
        public String Guid { get; set; }

        /// <summary>
        /// POSPARENT_GUID
        /// </summary>
        public String PosParentGuid { get; set; }

        /// <summary>
        /// VZ_PARENT_GUID
        /// </summary>
        public String PosVZParentGuid { get; set; }

        /// <summary>
        /// POSNR
        /// </summary>
        public String Number { get; set; }

        /// <summary>
        /// ART_NR
        /// </summary>
        public String ArtikelNumber { get; set; }

        /// <summary>
        /// ART_TEXT
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// DIMENSION
        /// </summary>
        public String Dimension { get; set; }

        public double Menge { get; set; }

        /// <summary>
        /// E_PRICE
        /// </summary>
        public double EPrice { get; set; }

        /// <summary>
        /// G_PRICE
        /// </summary>
        public double GPrice { get; set; }

        /// <summary>
        /// Discount price
        /// </summary>
        public decimal DiscountPrice { get; set; }

        /// <summary>
        /// Sonderoptionen
        /// </summary>
        public List<string> SonderTexte { get; set; }

        #endregion

        #region methods
        /// <summary>
        /// SonderTexte starts as an empty list, not null. DiscountPrice keeps its default of 0.
        /// </summary>
        private void Initialize()
        {
            SonderTexte = new List<string>();
            SAP_Program = null;
            Guid = null;
            PosParentGuid = null;
            PosVZParentGuid = null;
            Number = null;
            ArtikelNumber = null;
            Name = null;
            Dimension = null;
            Menge = 0;
            EPrice = 0;
            GPrice = 0;
            _dtRawInfo = null;
        }

        private DataTable _dtRawInfo;
        /// <summary>
        /// Stores a copy, so later changes to the caller's table do not affect this position. A
        /// null or empty table clears the stored data.
        /// </summary>
        public void RAWInfo_Set(DataTable dtRAWInfo)
        {
            if(dtRAWInfo == null || dtRAWInfo.Rows.Count == 0)
            {
                _dtRawInfo = null;
                return;
            }

            _dtRawInfo = dtRAWInfo.Copy();
        }

        /// <summary>
        /// Reads only the first row. It returns null for a column outside 0..MAX_VALUES, for no
        /// stored data, for DBNull, and for a failed read such as a column index past the table's
        /// width.
        /// </summary>
        public string RAWInfo_Get(int column)
        {
            if(column < 0 || column > MAX_VALUES)
                return null;

            if(_dtRawInfo == null || _dtRawInfo.Rows.Count == 0 || column >= _dtRawInfo.Columns.Count)
                return null;

            string result = null;

            if(_dtRawInfo.Rows[0][column] == DBNull.Value)
                return result;

            try
            {
                result = _dtRawInfo.Rows[0][column].ToString();
            }
            catch
            {
                result = null;
            }

            return result;

        }

        public string RAWInfo_Get(PositionRAWInformation informationPosition)
        {
            return RAWInfo_Get((int)informationPosition);
        }
        #endregion

        #region Enum
        /// <summary>
        /// Each value is a column index into the raw row. Values 48 to 54 and 56 to 57 have no name
        /// here, but they can still be read by index.
        /// </summary>
        public enum PositionRAWInformation
        {
            TABLE_COL_ERPDONALD_DEALER_COLLECT_POSNR = 0,             //!< POSNR - position number within a program
            TABLE_COL_ERPDONALD_DEALER_COLLECT_GUID = 1,        //!< GUID - internal unique identifier
            TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_NR = 2,            //!< ART_NR - article or code
            TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_TEXT = 3,            //!< ART_TEXT - article designation (called Bezeichnung in weltanix)
            TABLE_COL_ERPDONALD_DEALER_COLLECT_DIMENSION = 4,            //!< DIMENSION - measures
            TABLE_COL_ERPDONALD_DEALER_COLLECT_QUANTITY = 5,            //!< QUANTITY - quantity including PPC = menge_PPC_Anzahl
            TABLE_COL_ERPDONALD_DEALER_COLLECT_E_PRICE = 6,            //!< E_PRICE - retail net price including PPC = weltanix: gptpreis
            TABLE_COL_ERPDONALD_DEALER_COLLECT_G_PRICE = 7,             //!< G_PRICE - retail net sum price including PPC = weltanix: gptpreis_total
            TABLE_COL_ERPDONALD_DEALER_COLLECT_PRICE_GROUP = 8,             //!< PRICE_GROUP - price group
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_2 = 9,            //!< TEXT_2 - special option 1
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_3 = 10,            //!< TEXT_3 - special option 2
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_4 = 11,            //!< TEXT_4 - special option 3
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_5 = 12,            //!< TEXT_5 - special option 4
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_6 = 13,            //!< TEXT_6 - special option 5
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_7 = 14,            //!< TEXT_7 - special option 6
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_8 = 15,            //!< TEXT_8 - special option 7
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_9 = 16,            //!< TEXT_9 - special option 8
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_10 = 17,            //!< TEXT_10 - special option 9
            TABLE_COL_ERPDONALD_DEALER_COLLECT_POSPARENT_GUID = 18,     //!< POSPARENT_GUID - primary position hierarchical relationship
            TABLE_COL_ERPDONALD_DEALER_COLLECT_VZ_PARENT_GUID = 19,     //!< VZ_PARENT_GUID - assembly group relation hierarchical relationship
            TABLE_COL_ERPDONALD_DEALER_COLLECT_POS_HIERARCHY_BIT = 20,  //!< POS_HIERARCHY_BIT - not needed
            TABLE_COL_ERPDONALD_DEALER_COLLECT_PROG = 21,            //!< PROGRAM_GUID - refers to GUID of the PROGRAM
            TABLE_COL_ERPDONALD_DEALER_COLLECT_MC_S = 22,            //!< MC_S - mark etc. to transport PPC decision
            TABLE_COL_ERPDONALD_DEALER_COLLECT_E_PRICE_BRUTTO_EK = 23,  //!< E_PRICE_BRUTTO_EK - net dealers purchase price incl. PPC
            TABLE_COL_ERPDONALD_DEALER_COLLECT_G_PRICE_BRUTTO_EK = 24,  //!< G_PRICE_BRUTTO_EK - net dealers puchase price incl. PPC
            TABLE_COL_ERPDONALD_DEALER_COLLECT_DIMENSION_X = 25,        //!< DIMENSION_X - WIDTH
            TABLE_COL_ERPDONALD_DEALER_COLLECT_DIMENSION_Y = 26,        //!< DIMENSION_Y - DEPTH
            TABLE_COL_ERPDONALD_DEALER_COLLECT_DIMENSION_Z = 27,        //!< DIMENSION_Z - HEIGHT
            TABLE_COL_ERPDONALD_DEALER_COLLECT_SAP_PROG = 28,           //!< SAP_PROG - GUID of the originally SAP PROGRAM from the manufacturer
            TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_TEXT2 = 29,          //!< ART_TEXT2 - second line from ART_TEXT (can be empty/NULL)
            TABLE_COL_ERPDONALD_DEALER_COLLECT_AREA_NUMBER = 30,        //!< AREA_NUMBER - id of the AREA
            TABLE_COL_ERPDONALD_DEALER_COLLECT_WAWI_KENNZ = 31,         //!< WAWID_KENNZ - internal
            TABLE_COL_ERPDONALD_DEALER_COLLECT_E_PRICE_NOT_ROUNDED = 32,//!< E_PRICE_NOT_ROUNDED - not rounded retail net price = weltanix: p_ep, incl. PPC
            TABLE_COL_ERPDONALD_DEALER_COLLECT_VZ_BAUM_UNTEROBJEKT_VON_VZ_GUID = 33,//!< VZ_BAUM_UNTEROBJEKT_VON_VZ_GUID - internal
            TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_NR_FUER_INDIVIDUELLEN_PREIS_VOM_HAENDLER = 34,//!< ART_NR_FUER_INDIVIDUELLEN_PREIS_VOM_HAENDLER - not decided yet...
            TABLE_COL_ERPDONALD_DEALER_COLLECT_PREIS_VOM_HAENDLER_EINGESTELLT = 35,//!< PREIS_VOM_HAENDLER_EINGESTELLT - not decided yet...
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_11 = 36,           //!< TEXT_11 - special option 10
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_12 = 37,           //!< TEXT_12 - special option 11
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_13 = 38,           //!< TEXT_13 - special option 12
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_14 = 39,           //!< TEXT_14 - special option 13
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_15 = 40,           //!< TEXT_15 - special option 14
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_16 = 41,           //!< TEXT_16 - special option 15
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_17 = 42,           //!< TEXT_17 - special option 16
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_18 = 43,           //!< TEXT_18 - special option 17
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_19 = 44,           //!< TEXT_19 - special option 18
            TABLE_COL_ERPDONALD_DEALER_COLLECT_TEXT_20 = 45,           //!< TEXT_20 - special option 19
            TABLE_COL_ERPDONALD_DEALER_COLLECT_ERP_POS_NR = 46,         //!< ERP_POS_NR - internal
            TABLE_COL_ERPDONALD_DEALER_COLLECT_REDLINING_TEXT = 47,           //!< (SAP_POS_CONFIG_TEXT)
            TABLE_COL_ERPDONALD_DEALER_COLLECT_PLANT_NO = 55,           // optional in DB, required in SAP RFC
            TABLE_COL_ERPDONALD_DEALER_COLLECT_ART_NR_EXT = 58          // External article number (for UNIFORM DMPs)
        }
        #endregion

    }

    public class PositionList : List<Position>
    {
        /// <summary>
        /// The match is exact and case-sensitive, and a null sap_program matches positions whose
        /// SAP_Program is null. Despite its name, the method returns a filtered list.
        /// </summary>
        public PositionList GetPosition(string sap_program)
        {
            PositionList filteredPositions = new PositionList();

            if(Count == 0)
                return filteredPositions;

            foreach (Position position in this)
            {
                if (string.Compare(position.SAP_Program, sap_program, false) == 0)
                    filteredPositions.Add(position);
            }

            return filteredPositions;
        }

        /// <summary>
        /// Returns distinct, non-empty SAP_Program values in first-seen order; duplicates are
        /// checked case-sensitively.
        /// </summary>
        public List<string> GetSAPPrograms()
        {
            List<string> programs = new List<string>();

            if (Count == 0)
                return programs;

            foreach (Position position in this)
            {
                if (!string.IsNullOrEmpty(position.SAP_Program) && !programs.Contains(position.SAP_Program))
                    programs.Add(position.SAP_Program);
            }

            return programs;
        }
    }
}
