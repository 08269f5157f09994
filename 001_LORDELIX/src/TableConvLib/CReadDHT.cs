/*
 * Loads a table file through CSimpleTableEditor and copies every cell into the converter as a
 * string, row by row. The editor is disposed when reading ends, also after an exception. Any
 * exception is logged and turns into a false result, and the rows copied so far stay in the
 * converter.
 */
using System;
using System.Collections.Generic;
using System.Text;

using LORDELIX.DHTable;
using LORDELIX.Logging;

namespace LORDELIX.TableConvLib
{
    public class CReadDHT : IReadClass
    {
        public CReadDHT(){}

        public CReadDHT(string sInputFile)
        {
            SetInputSource(sInputFile);
        }

        private string m_sInputFile ="";
        public void SetInputSource(object Source){m_sInputFile = (string)Source;}


        public bool ReadData(CTableConverter Target)
        {
            if (m_sInputFile == null || m_sInputFile.Length == 0 )
            {
                CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE,"CReadDHT","No Filename is given");
                CDHTraceEx.Assert(false);
                return false;
            }

            try
            {
                using(CSimpleTableEditor dhtr = new CSimpleTableEditor(m_sInputFile))
                {
                    for (int current_row = 0; current_row < dhtr.GetRowCount(); current_row++)
                    {
                        List<CDataItem> Row = new List<CDataItem>();
                        
                        // GetColCount takes the row index, so each row gets its own width.
                        for (int i = 0 ;i < dhtr.GetColCount(current_row);i++)
                        {
                            CDataItem CurrentItem = new CDataItem();

                            // Each cell is read with "" as GetString's third argument.
                            CurrentItem.SetData(dhtr.GetString(i, current_row, ""));

                            Row.Add(CurrentItem);
                        }

                        Target.AddRow(Row);
                    }
                }
            }
            catch (Exception e)
            {
                CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE,"CReadDHT","Exception while reading file \"" + m_sInputFile + "\":\r\n" + e.Message);
                CDHTraceEx.Assert(false);
                return false;
            }

            return true;

        }
    }
}
