/*
 * Reads a delimited text file with TextFieldParser and passes each parsed line to the converter as
 * a row of string cells. The path, separator and encoding are set through the constructors or
 * setters before ReadData runs. The separator defaults to '~' and the encoding to ISO-8859-15.
 * Lines may hold different numbers of fields, so rows can differ in length.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualBasic.FileIO;

using LORDELIX.Logging;
namespace LORDELIX.TableConvLib
{
    public class CReadCSV : IReadClass
    {
        public CReadCSV() {}

        public CReadCSV(string sInputFile) { SetInputSource(sInputFile); }

        public CReadCSV(char seperator) { SetSeperator(seperator); }

        public CReadCSV(Encoding encoding) { SetEncoding(encoding); }

        public CReadCSV(string sInputFile, char seperator) { SetInputSource(sInputFile); SetSeperator(seperator); }

        public CReadCSV(string sInputFile, Encoding encoding) { SetInputSource(sInputFile); SetEncoding(encoding); }

        public CReadCSV(string sInputFile, char seperator, Encoding encoding)
        { 
            SetInputSource(sInputFile);
            SetSeperator(seperator);
            SetEncoding(encoding);
        }
    
        private char m_sSeperator = '~';
        private char m_sStringEncapsulator = '\"'; 
        private Encoding m_Encoding = Encoding.GetEncoding("iso-8859-15");

        public void SetEncoding(Encoding enc) { m_Encoding = enc; }
        public void SetSeperator(char sep) { m_sSeperator = sep; }
        public void SetStringEncapsulator(char encap) { m_sStringEncapsulator = encap; }

        private string m_sInputFile = "";
        /// <summary>
        /// Source has to be a string path; any other object makes the cast throw
        /// InvalidCastException here, before reading starts.
        /// </summary>
        public void SetInputSource(object Source) { m_sInputFile = (string)Source; }

        public bool ReadData(CTableConverter Target)
        {
            if (m_sInputFile == null || m_sInputFile.Length == 0)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CReadCSV", "No Filename is given");
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }

            try
            {
                // TextFieldParser handles quoted fields itself, because HasFieldsEnclosedInQuotes
                // defaults to true. A separator inside double quotes therefore stays part of the
                // value.
                using(TextFieldParser  file_reader = new TextFieldParser(m_sInputFile, m_Encoding)) 
                {
                        file_reader.Delimiters = new String[] { m_sSeperator.ToString() };
                    
                    while(!file_reader.EndOfData)
                    {
                        // ReadFields skips blank lines, and a null result ends reading.
                        String[] InputStrings = file_reader.ReadFields();

                        if (InputStrings == null)
                        {
                            break;
                        }

                        List<CDataItem> Row = new List<CDataItem>();

                        foreach (string val in InputStrings)
                        {
                            CDataItem CurrentItem = new CDataItem();
                            
                            CurrentItem.SetData(val);

                            Row.Add(CurrentItem);
                        }

                        // Each row is added as soon as it is parsed. An exception partway through
                        // leaves the earlier rows in the converter while ReadData returns false.
                        Target.AddRow(Row);
                        
                    }

                }
            }
            catch (Exception e)
            {
                LORDELIX.Logging.CDHTraceEx.Log(LORDELIX.Logging.CDHTraceEx.TraceLevel.TERSE, "CReadCSV", "Exception while reading file \"" + m_sInputFile + "\":\r\n"+e.Message);
                LORDELIX.Logging.CDHTraceEx.Assert(false);
                return false;
            }
            
            return true;

        }
    }
}
