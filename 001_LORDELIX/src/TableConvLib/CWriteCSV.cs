/*
 * Writes the converter's rows to a text file, one line per row, joining each row's cell strings
 * with the separator. Values are written as they are, without quoting. The defaults match the CSV
 * reader: '~' as separator and ISO-8859-15 as encoding. Every cell has to hold a string, or
 * writing stops with false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using LORDELIX.Logging;
namespace LORDELIX.TableConvLib
{
    public class CWriteCSV : IWriteClass
    {
        public CWriteCSV() { }

        public CWriteCSV(string outputFile) { SetOutputTarget(outputFile); }
        public CWriteCSV(Encoding encoding) { SetEncoding(encoding); }
        public CWriteCSV(char seperator) { SetSeperator(seperator); }
        public CWriteCSV(string outputFile, char seperator) { SetOutputTarget(outputFile); SetSeperator(seperator); }
        public CWriteCSV(string outputFile, Encoding encoding) { SetOutputTarget(outputFile); SetEncoding(encoding); }
        public CWriteCSV(string outputFile, char seperator, Encoding encoding)
        {
            SetOutputTarget(outputFile);
            SetSeperator(seperator);
            SetEncoding(encoding);
        }

        private string m_sOutputFile = "";
        private char m_sSeperator = '~';
        private char m_sStringEncapsulator = '\"';
        private Encoding m_Encoding = Encoding.GetEncoding("iso-8859-15");

        public void SetOutputTarget(object sOutputFile) { m_sOutputFile = (string)sOutputFile; }
        public void SetSeperator(char sep) { m_sSeperator = sep; }
        public void SetStringEncapsulator(char encap) { m_sStringEncapsulator = encap; }
        public void SetEncoding(Encoding enc) { m_Encoding = enc; }

        public bool WriteData(CTableConverter Source)
        {
            if (m_sOutputFile == null || m_sOutputFile.Length == 0)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CWriteCSV", "No Filename is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            int iRowMax = Source.GetRowCount();

            // The second argument, true, opens the file for appending, so existing content is kept
            // and the new lines follow it.
            StreamWriter sw = new StreamWriter(m_sOutputFile, true, m_Encoding);

            for (int current_row = 0; current_row < iRowMax; current_row++)
            {
                List<CDataItem> Row = Source.GetRowAtPosition(current_row);

                String sLine = "";

                // The separator goes after every cell except the last, so cells a, b and c with
                // '~' give a~b~c. An empty row gives an empty line.
                for (int i = 0; i < Row.Count; i++)
                {
                    String sValue = "";
                    // A cell that does not hold a string logs the row index, asserts and ends
                    // writing with false.
                    if(!Row[i].TryGetData(ref sValue))
                    {
                        CDHTraceEx.Log(CDHTraceEx.TraceLevel.TERSE,"CWriteCSV","Error while getting Value in row ("+current_row+")");
                        CDHTraceEx.Assert(false);
                        return false;
                    }

                    
                    if (i == (Row.Count - 1))
                    {
                        sLine += sValue;
                    }
                    else
                    {
                        sLine += sValue + m_sSeperator;
                    }
                }

                // WriteLine ends each line with Environment.NewLine.
                sw.WriteLine(sLine);
                
                
                
            }

            sw.Close();

            return true;

        }

    }
}
