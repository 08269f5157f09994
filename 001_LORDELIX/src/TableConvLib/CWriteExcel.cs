/*
 * Builds a new spreadsheet through DHTableImport from the converter's rows, saves it to the output
 * path and then resets the importer. The flag passed to CreateData depends on the extension: false
 * for exactly ".xlsx" and true for any other extension. Cells are placed by column and row index,
 * and every cell has to hold a string.
 */
using System;
using System.Collections.Generic;
using System.IO;

using LORDELIX.Logging;
using LORDELIX.TableImport_Wrapper;

namespace LORDELIX.TableConvLib
{
    public class CWriteExcel : IWriteClass
    {
        private string m_sOutputFile = "";

        public CWriteExcel() { }

        public CWriteExcel(string outputFile) { m_sOutputFile = outputFile; }

        public void SetOutputTarget(object sOutputFile) { m_sOutputFile = (string)sOutputFile; }

        public bool WriteData(CTableConverter Source)
        {
            if (m_sOutputFile == null || m_sOutputFile.Length == 0)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CWriteExcel", "No Filename is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            DHTableImport dhti = new DHTableImport();

            string sFilename = Path.GetExtension(m_sOutputFile);
        
            // The comparison is case-sensitive, so "Report.XLSX" takes the true branch.
            if (sFilename == ".xlsx")
            {
                dhti.CreateData(false);
            }
            else
            {
                dhti.CreateData(true);
            }
            int iRowMax = Source.GetRowCount();

            for (int current_row = 0; current_row < iRowMax; current_row++)
            {
                List<CDataItem> Row = Source.GetRowAtPosition(current_row);

                int no_col = 0;
                foreach (CDataItem item in Row)
                {
                    String sValue = "";

                    // A cell that does not hold a string returns false before SaveFile and Reset
                    // run, so nothing is saved.
                    if (!item.TryGetData(ref sValue))
                    {
                        CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "CWriteExcel", "Error while getting Value (" + no_col + "," + current_row + ")");
                        CDHTraceEx.Assert(false);
                        return false;
                    }
                    dhti.SetString(no_col, current_row, sValue);
                    no_col++;
                }

            }
            dhti.SaveFile(m_sOutputFile);
            dhti.Reset();
            
            return true;

        }
    }
}
