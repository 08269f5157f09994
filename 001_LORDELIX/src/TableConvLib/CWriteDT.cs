/*
 * Writes the converter's rows into a DataTable the caller supplies, replacing whatever it held.
 * Reset clears its columns and rows, columns named "0", "1" and so on are created from the first
 * row, and every row is added as an array of strings. With no rows, the table is left reset and
 * without columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using LORDELIX.Logging;

namespace LORDELIX.TableConvLib
{
    public class CWriteDT : IWriteClass
    {
        public CWriteDT() { }
        public CWriteDT(DataTable dt) { m_outputDataTable = dt; }

        private DataTable m_outputDataTable;

        public void SetOutputTarget(object sOutputFile) { m_outputDataTable = (DataTable)sOutputFile; }

        public bool WriteData(CTableConverter Source)
        {
            if (m_outputDataTable == null)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CWriteDT", "No DataTable is given.");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            int iRowMax = Source.GetRowCount();

            // Reset drops the table's schema as well as its rows, so a table passed in with its
            // own columns loses them.
            m_outputDataTable.Reset();

            for (int current_row = 0; current_row < iRowMax; current_row++)
            {
                List<CDataItem> Row = Source.GetRowAtPosition(current_row);

                    int no_col = 0;
                    List<string> correctedRow = new List<string>();

                    foreach (CDataItem item in Row)
                    {
                        String sValue = "";

                        if (!item.TryGetData(ref sValue))
                        {
                            CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "CWriteDT", "Error while getting Value (" + no_col + "," + current_row + ")");
                            CDHTraceEx.Assert(false);
                            return false;
                        }
                        // Columns come from row 0 alone. A later row with more cells than the
                        // first makes Rows.Add throw ArgumentException, and a shorter row leaves
                        // its remaining columns DBNull.
                        if (current_row == 0)
                        {
                            m_outputDataTable.Columns.Add(no_col.ToString());
                        }
                        correctedRow.Add(sValue);
                        no_col++;
                    }
                    m_outputDataTable.Rows.Add(correctedRow.ToArray());

            }

            return true;

        }
    }
}
