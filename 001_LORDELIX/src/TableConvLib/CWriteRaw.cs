/*
 * Copies the converter's rows into a list the caller supplies, appending to whatever it already
 * holds. Each row is a new list, but the CDataItem objects in it are the same instances the
 * converter stores. Changing an item through the output therefore also changes it in the
 * converter.
 */
using System.Collections.Generic;
using System.Diagnostics;

using LORDELIX.Logging;

namespace LORDELIX.TableConvLib
{
    public class CWriteRaw : IWriteClass
    {
        public CWriteRaw(List<List<CDataItem>> OutData) { m_OutData = OutData; }

        private List<List<CDataItem>> m_OutData;

        /// <summary>
        /// The object passed in has to be a List&lt;List&lt;CDataItem&gt;&gt;; anything else makes
        /// the cast throw.
        /// </summary>
        public void SetOutputTarget(object OutData) { m_OutData = (List<List<CDataItem>>)OutData; }

        public bool WriteData(CTableConverter Source)
        {
            // Only a null list fails. Cells are copied whatever type they hold, with no string
            // check as in the other writers.
            if (m_OutData == null)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CWriteRaw", "No Filename is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            int iRowMax = Source.GetRowCount();

            for (int current_row = 0; current_row < iRowMax; current_row++)
            {
                List<CDataItem> Row = Source.GetRowAtPosition(current_row);

                List<CDataItem> NewRow = new List<CDataItem>();

                foreach (CDataItem Item in Row)
                {
                    NewRow.Add((CDataItem)Item);
                }

                m_OutData.Add(NewRow);

            
            }

            return true;

        }
    }
}
