/*
 * Copies the converter's rows cell by cell into a new CSimpleTableEditor and saves it to the
 * output path. Cells keep their row and column positions, so a short row sets fewer columns in
 * that row. The editor is disposed when writing ends, including after a failed value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using LORDELIX.DHTable;

namespace LORDELIX.TableConvLib
{
    public class CWriteDHT : IWriteClass
    {
        public CWriteDHT() { }

        public CWriteDHT(string outputFile) { m_sOutputFile = outputFile; }

        private string m_sOutputFile = "";

        public void SetOutputTarget(object sOutputFile) { m_sOutputFile = (string)sOutputFile; }

        public bool WriteData(CTableConverter Source)
        {
            if (m_sOutputFile == null || m_sOutputFile.Length == 0)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CWriteDHT", "No Filename is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            int iRowMax = Source.GetRowCount();

            using (CSimpleTableEditor dh_Table_Editor = new CSimpleTableEditor())
            {
                for (int current_row = 0; current_row < iRowMax; current_row++)
                {
                    List<CDataItem> Row = Source.GetRowAtPosition(current_row);

                    int no_col = 0;
                    foreach (CDataItem item in Row)
                    {
                        String sValue = "";
                        // A cell that does not hold a string logs its column and row, asserts and
                        // returns false before SaveFile, so this call saves no file.
                        if (!item.TryGetData(ref sValue))
                        {
                            LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CWriteDHT", "Error while getting Value (" + no_col + "," + current_row + ")");
                            LORDELIX.Logging.CDHTraceEx.Assert(false);
                            return false;
                        }

                        dh_Table_Editor.SetValue(no_col, current_row, sValue);
                        no_col++;
                    }
                }

                // SaveFile runs only after every cell of every row has been set.
                dh_Table_Editor.SaveFile(m_sOutputFile);
                return true;
            }
            
        }
    }
}
