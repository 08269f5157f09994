/*
 * Connects one reader and one writer through an in-memory list of rows. Read lets the reader fill
 * the list through AddRow, and Write lets the writer pull rows back through GetRowCount and
 * GetRowAtPosition. Convert runs Read and then Write, and skips Write when Read returns false.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.TableConvLib
{
    public class CTableConverter
    {
        private IReadClass m_Reader;
        private IWriteClass m_Writer;
        private List<List<CDataItem>> m_DataStore = new List<List<CDataItem>>();


        public CTableConverter(IReadClass Reader, IWriteClass Writer)
        {
            m_Reader = Reader;
            m_Writer = Writer;
        }

        public bool Read(){return m_Reader.ReadData(this);}
        public bool Write(){return m_Writer.WriteData(this);}
        public bool Convert(){if(Read() && Write()){return true;} return false;}

        /// <summary>
        /// The store is never cleared, so a second Read appends its rows after the first set.
        /// </summary>
        public void AddRow(List<CDataItem> Row){m_DataStore.Add(Row);}

        public int GetRowCount(){return m_DataStore.Count;}

        public List<CDataItem>GetRowAtPosition(int i)
        {
            try 
	        {
                // An index out of range asserts through the logger and returns null instead of
                // throwing.
                return (List<CDataItem>)m_DataStore[i];
	        }
	        catch (Exception e)
	        {
                LORDELIX.Logging.CDHTraceEx.Assert(false,e);
	        }

            return null;
        }
    }
}
