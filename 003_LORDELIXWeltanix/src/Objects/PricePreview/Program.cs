/*
 * Models a manufacturer's program with its name, ILN, stylings and positions, plus one raw data
 * row kept for later lookups by column. RAWInfo_Set stores a copy of a DataTable, and RAWInfo_Get
 * reads a column of its first row as a string, addressed either by index or by a
 * ProgramRAWInformation member whose value is the column index. ProgramList finds programs by name
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LORDELIX.Weltanix.Objects.PricePreview
{
    public class Program
    {
        /// <summary>
        /// Highest column index RAWInfo_Get accepts, equal to the last ProgramRAWInformation value,
        /// so valid indices run from 0 to 36.
        /// </summary>
        public const int MAX_VALUES = 36;

        #region Constructor
        /// <summary>
        /// Default
        /// </summary>
        public Program()
        {
            Initialize();
        }

        public Program(string name)
        {
            Initialize();

            Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Manufacturer-ILN
        /// </summary>
        public string ManufacturerILN { get; set; }

        /// <summary>
        /// Name of the program
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Available stylings
        /// </summary>
        public StylingList Styles { get; set; }

        /// <summary>
        /// Available positions
        /// </summary>
        public PositionList Positions { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Leaves ManufacturerILN unset and gives every program empty Styles and Positions lists,
        /// so callers can add to them without null checks until a setter replaces them.
        /// </summary>
        private void Initialize()
        {
            _dtRAWInfo = null;
            Name = null;

            Styles = new StylingList();
            Positions = new PositionList();
        }

        private DataTable _dtRAWInfo;
        /// <summary>
        /// A null or row-less table clears the stored data; otherwise the table is copied, so later
        /// changes to the caller's table do not reach this program.
        /// </summary>
        public void RAWInfo_Set(DataTable dtRAWInfo)
        {
            if (dtRAWInfo == null || dtRAWInfo.Rows.Count == 0)
            {
                _dtRAWInfo = null;
                return;
            }

            _dtRAWInfo = dtRAWInfo.Copy();
        }

        /// <summary>
        /// Only row 0 is ever read. Null comes back for an index outside 0 to 36, when no table is
        /// stored, when the table has too few columns, for example column 10 of an 8-column table,
        /// or when the cell is DBNull; otherwise the cell's ToString result is returned.
        /// </summary>
        public string RAWInfo_Get(int column)
        {
            string result = null;
            if (column < 0 || column > MAX_VALUES)
                return result;

            if (_dtRAWInfo == null || _dtRAWInfo.Rows.Count == 0 || column >= _dtRAWInfo.Columns.Count)
                return result;
            
            if (_dtRAWInfo.Rows[0][column] == DBNull.Value)
                return result;

            try
            {
                result = _dtRAWInfo.Rows[0][column].ToString();
            }
            catch
            {
                result = null;
            }

            return result;

        }

        /// <summary>
        /// Casts the enum to its column index, so HEADTABLE_PROG_TEXT reads column 3.
        /// </summary>
        public string RAWInfo_Get(ProgramRAWInformation informationPosition)
        {
            return RAWInfo_Get((int)informationPosition);
        }
        #endregion
        #region Enum
        public enum ProgramRAWInformation
        {
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_MANUFACTURER = 0,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_MANUFACTURER_TEXT = 1,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_PROG = 2,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_PROG_TEXT = 3,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_1 = 4,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_2 = 5,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_3 = 6,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_4 = 7,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_5 = 8,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_6 = 9,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_7 = 10,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_8 = 11,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_9 = 12,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_10 = 13,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_11 = 14,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_12 = 15,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_13 = 16,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_14 = 17,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_15 = 18,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_16 = 19,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_17 = 20,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_18 = 21,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_19 = 22,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_20 = 23,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_21 = 24,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_22 = 25,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_23 = 26,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_24 = 27,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_25 = 28,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_26 = 29,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_27 = 30,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_28 = 31,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_29 = 32,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_TEXT_30 = 33,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_ILN = 34,
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_AREA_NUMBER = 35, // Noch in der SAP-Struktur aber in DB unbenutzt
            TABLE_COL_ERPDONALD_DEALER_COLLECT_HEADTABLE_AREA_TEXT = 36, // Noch in der SAP-Struktur aber in DB unbenutzt
        }
        #endregion
    }

    /// <summary>
    /// Name lookups ignore case and return the first match; Get returns null when nothing matches,
    /// which PPreview.AddProgram relies on to decide whether to create a program.
    /// </summary>
    public class ProgramList : List<Program>
    {
        /// <summary>
        /// Internal, so code outside this assembly sees only the inherited Contains(Program).
        /// </summary>
        internal bool Contains(string programName)
        {
            foreach (Program program in this)
                if (string.Compare(programName, program.Name, true) == 0)
                    return true;

            return false;
        }

        internal Program Get(string programName)
        {
            foreach (Program program in this)
                if (string.Compare(programName, program.Name, true) == 0)
                    return program;

            return null;
        }
    }
}
