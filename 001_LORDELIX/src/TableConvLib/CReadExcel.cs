/*
 * Reads a spreadsheet file through DHTableImport and copies each cell into the converter as a
 * string. ReadFile is called before the row and column counts are taken. The column count takes no
 * row argument, so every row gets the same number of cells. Any exception is logged and returns
 * false, and rows already added stay in the converter.
 */
using System;
using System.Collections.Generic;
using System.Text;

using LORDELIX.TableImport_Wrapper;
using LORDELIX.Logging;

namespace LORDELIX.TableConvLib
{
    public class CReadExcel : IReadClass
    {
        public CReadExcel() { }

        public CReadExcel(string sInputFile)
        {
            SetInputSource(sInputFile);
        }

        private string m_sInputFile = "";
        public void SetInputSource(object Source) { m_sInputFile = (string)Source; }


        public bool ReadData(CTableConverter Target)
        {
            if (m_sInputFile == null || m_sInputFile.Length == 0)
            {
                LORDELIX.Logging.CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "CReadExcel", "No Filename is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            try
            {
                DHTableImport dhti = new DHTableImport();

                dhti.ReadFile(m_sInputFile);

                for (int current_row = 0; current_row < dhti.GetRowCount(); current_row++)
                {
                    List<CDataItem> Row = new List<CDataItem>();

                    for (int i = 0; i < dhti.GetColCount(); i++)
                    {
                        CDataItem CurrentItem = new CDataItem();

                        // Each cell is read with "" as GetString's third argument.
                        CurrentItem.SetData(dhti.GetString(i, current_row, ""));

                        Row.Add(CurrentItem);
                    }

                    Target.AddRow(Row);
                }
            }
            catch (Exception e)
            {
                LORDELIX.Logging.CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE, "CReadExcel", "Exception while reading file \"" + m_sInputFile + "\":\r\n" + e.Message);
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            return true;

        }
    }
}
