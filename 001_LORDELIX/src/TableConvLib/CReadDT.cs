/*
 * Feeds the rows of an in-memory DataTable into the converter, turning every cell into its
 * ToString text. Column names and types are not carried over, only the cell values in ItemArray
 * order. A null table, or one with no rows, makes ReadData log, assert and return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace LORDELIX.TableConvLib
{
    public class CReadDT:IReadClass
    {
        
        public CReadDT() { }

        public CReadDT(DataTable sInputDT)
        {
            SetInputSource(sInputDT);
        }

        /// <summary>
        /// The field starts as an empty table, so ReadData fails until SetInputSource or the
        /// DataTable constructor supplies a table with rows.
        /// </summary>
        private DataTable m_sInputDT = new DataTable();
        public void SetInputSource(object Source) { m_sInputDT = (DataTable)Source; }

        public List<CDataItem> GetDataRowAsList(DataRow dRow)
        {
            List<CDataItem> listRow = new List<CDataItem>();

            foreach (Object o in dRow.ItemArray)
            {
                CDataItem newDataItem = new CDataItem();
                // DBNull cells become empty strings through ToString, and numbers and dates are
                // formatted with the current culture.
                newDataItem.SetData(o.ToString());
                listRow.Add(newDataItem);
            }

            return listRow;
        }

        public bool ReadData(CTableConverter Target)
        {
            if (m_sInputDT == null || m_sInputDT.Rows.Count==0)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CReadDT", "No DataTable is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            try
            {
                // Rows go to the converter in the table's row order. An exception after some rows
                // leaves those rows added while false is returned.
                foreach (DataRow dRow in m_sInputDT.Rows)
                {
                    List<CDataItem> list=GetDataRowAsList(dRow);
                    if (list == null)
                    {
                        LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CReadDT", "Error reading line ");
                        LORDELIX.Logging.CDHTraceEx.Assert(false);
                        return false;
                    }
                    else
                    {
                        Target.AddRow(list);
                    }
                }             
            }
            catch (Exception e)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CReadDT", "Exception while reading DataTable \"" + m_sInputDT.TableName + "\":\r\n" + e.Message);
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            return true;

        }
    }
}
