/*
 * Reads a .dbf table file into a DataTable, taking memo contents from an .fpt file of the same
 * base name when one exists. Read first loads every memo entry through ReadMemoData into a
 * dictionary keyed by block number. It then marshals the fixed header and the field descriptors
 * from the file's first bytes using the packed layouts in Structs, and builds one column per
 * supported field type from the first record. Last, it walks every record, skipping those flagged
 * deleted and decoding each field by its type letter. ByteToInt turns the memo file's byte
 * sequences into ints, and MemoValue wraps each memo entry with its type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace LORDELIX.Dbf
{
    /// <summary>
    /// Static reader; Ansi is the one code page that Read, ReadMemoData and MemoValue use to turn
    /// bytes into text.
    /// </summary>
    public class Dbf
    {
        /// <summary>
        /// The ANSI code page the tables are written in, which Encoding.Default is on Windows
        /// (1252 for German and English); Mono's Encoding.Default is UTF-8.
        /// </summary>
        internal static readonly Encoding Ansi = Encoding.Default.IsSingleByte ? Encoding.Default : Encoding.GetEncoding(1252);

        /// <summary>
        /// Returns an empty table when the .dbf file is missing or shorter than its header. Columns
        /// take the descriptors' fieldName values, and surviving records are added in file order.
        /// </summary>
        public static DataTable Read(string path_dbf)
        {
            DataTable dt = new DataTable();
            string value;
            BinaryReader reader;
            BinaryReader sr;
            DataRow row;
            Dictionary<int, MemoValue> MemoValues = new Dictionary<int, MemoValue>();
            // The memo path is built from the table's directory, a separator, the table's name
            // without extension and ".fpt", so the memo file has to sit beside the table under the
            // same base name.
            string path_fpt = LORDELIX.IO.Path.GetFileNameWithoutExtension(path_dbf);
            path_fpt = LORDELIX.IO.Path.GetDirectoryName(path_dbf) + LORDELIX.IO.Path.DirectorySeparatorChar 
                + path_fpt + ".fpt";
            // With no .fpt file MemoValues stays empty, so every memo cell keeps its DBNull
            // default.
            if (LORDELIX.IO.File.Exists(path_fpt))
            {
                MemoValues = ReadMemoData(path_fpt);
            }
            if (!LORDELIX.IO.File.Exists(path_dbf))
            {
                return dt;
            }

            // reader starts as null so that the finally block closes it only when OpenRead
            // succeeded.
            reader = null;
            try
            {
                reader = new BinaryReader(LORDELIX.IO.File.OpenRead(path_dbf));

                #region read header
                // Reads exactly the byte count of the packed DBFHeader struct, which is 32: four
                // single bytes, an int, three shorts, two bytes, an int, a long, two bytes and a
                // short.
                byte[] buffer = reader.ReadBytes(Marshal.SizeOf(typeof(Structs.DBFHeader)));
                if (buffer.Length < Marshal.SizeOf(typeof(Structs.DBFHeader)))
                {
                    return dt;
                }
                // Pinning keeps the buffer at a fixed address while PtrToStructure copies it into
                // the struct. Multi-byte fields come out in host byte order, which matches the
                // file's little-endian integers on a little-endian machine.
                GCHandle handle = GCHandle.Alloc((object)buffer, GCHandleType.Pinned);
                Structs.DBFHeader header = (Structs.DBFHeader)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(Structs.DBFHeader));
                handle.Free();

                ArrayList fieldList = new ArrayList();
                // Descriptors follow the header back to back until the 0x0D terminator byte, which
                // PeekChar looks at without consuming. A descriptor cut short by the end of the
                // file ends the list.
                while (0x0D != reader.PeekChar())
                {
                    buffer = reader.ReadBytes(Marshal.SizeOf(typeof(Structs.FieldDescriptor)));
                    if (buffer.Length < Marshal.SizeOf(typeof(Structs.FieldDescriptor)))
                    {
                        break;
                    }
                    handle = GCHandle.Alloc((object)buffer, GCHandleType.Pinned);
                    fieldList.Add((Structs.FieldDescriptor)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(Structs.FieldDescriptor)));
                    handle.Free();
                }
                #endregion read header

                #region create datacolumns
                // For column typing, the first record is read starting at headerLen + 1, past its
                // one-byte deletion flag. Each field's text can then be looked at before its
                // column is created.
                reader.BaseStream.Seek(header.headerLen + 1, SeekOrigin.Begin);
                buffer = reader.ReadBytes((int)header.recordLen);
                sr = new BinaryReader(new MemoryStream(buffer));
                // Field offsets come from adding up widths in descriptor order, so the widths used
                // here have to match the ones used in the row loop.
                foreach (Structs.FieldDescriptor field in fieldList)
                {
                    // A character field's width is count * 256 + fieldLen, so count serves as a high
                    // byte (count 1 and fieldLen 4 give 260 bytes); for other types count is the
                    // number of decimal places.
                    value = Dbf.Ansi.GetString(sr.ReadBytes((field.fieldType == 'C' ? field.count * 256 : 0) + field.fieldLen));
                    DataColumn dc;
                    switch (field.fieldType)
                    {
                        case 'N':
                            // A numeric column becomes decimal if the first record's text has a
                            // decimal point or the field is wider than 9 digits, which an int
                            // cannot always hold; otherwise it is an int column even though row
                            // values are stored as decimal.
                            if (value.IndexOf(".") > -1 || field.fieldLen > 9)
                            {
                                dc = new DataColumn(field.fieldName, typeof(decimal));
                            }
                            else
                            {
                                dc = new DataColumn(field.fieldName, typeof(int));
                            }
                            break;

                        case 'C':
                            dc = new DataColumn(field.fieldName, typeof(string));
                            break;

                        case 'D':
                            dc = new DataColumn(field.fieldName, typeof(DateTime));
                            break;

                        case 'L':
                            dc = new DataColumn(field.fieldName, typeof(bool));
                            break;

                        case 'F':
                            dc = new DataColumn(field.fieldName, typeof(double));
                            break;

                        // A DataColumn created without a type is a string column.
                        case 'M':
                            dc = new DataColumn(field.fieldName);
                            break;
                        // Fields of type 'E' and unknown types get no column; the row loop below
                        // skips their bytes.
                        case 'E':
                            continue;
                        default:
                            continue;
                    }
                    dt.Columns.Add(dc);
                }
                #endregion create datacolumns

                #region reade datarows
                // Records start at headerLen. Each is recordLen bytes and begins with its deletion
                // flag byte.
                reader.BaseStream.Seek(header.headerLen, SeekOrigin.Begin);
                // A numRecords of zero or less reads no records and leaves only the columns.
                for (int recordCount = 0; recordCount <= header.numRecords - 1; recordCount++)
                {
                    buffer = reader.ReadBytes((int)header.recordLen);
                    sr = new BinaryReader(new MemoryStream(buffer));
                    // A record flagged '*' is skipped whole. Any other flag value starts the field
                    // loop.
                    if (sr.ReadChar() != '*')   //check for deleted recordmark
                    {
                        row = dt.NewRow();
                        foreach (Structs.FieldDescriptor field in fieldList)
                        {
                            switch (field.fieldType)
                            {
                                // Text that parses as an invariant-culture number is stored as a
                                // decimal. With a point it is parsed directly; without one it goes
                                // through long, so "   42" becomes 42m. Blank or unparseable text
                                // gives 0.
                                case 'N':
                                    value = Dbf.Ansi.GetString(sr.ReadBytes(field.fieldLen));
                                    decimal dummy = 0;
                                    // The file always writes a point, whatever the culture.
                                    if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out dummy))
                                    {
                                        if (value.IndexOf(".") > -1)
                                        {
                                            row[field.fieldName] = decimal.Parse(value, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            row[field.fieldName] = (decimal)(long.Parse(value, CultureInfo.InvariantCulture));
                                        }
                                    }
                                    else
                                    {
                                        row[field.fieldName] = 0;
                                    }
                                    break;

                                case 'C':
                                    // The text keeps its padding spaces, and its width is the same
                                    // one used for column typing.
                                    row[field.fieldName] = (string)(Dbf.Ansi.GetString(sr.ReadBytes((field.count * 256) + field.fieldLen)));
                                    break;

                                // The eight bytes are split 4 + 2 + 2 into year, month and day.
                                // Blank parts, years of 1900 or earlier, and impossible dates such
                                // as month 13 leave the cell DBNull. For month 13 the DateTime
                                // constructor throws and the empty catch swallows the exception.
                                case 'D':
                                    string yyyy = Dbf.Ansi.GetString(sr.ReadBytes(4));
                                    string MM = Dbf.Ansi.GetString(sr.ReadBytes(2));
                                    string dd = Dbf.Ansi.GetString(sr.ReadBytes(2));
                                    row[field.fieldName] = DBNull.Value;
                                    try
                                    {
                                        if (decimal.TryParse(yyyy, out dummy)
                                             && decimal.TryParse(MM, out dummy)
                                             && decimal.TryParse(dd, out dummy))
                                        {
                                            if (int.Parse(yyyy) > 1900)
                                            {
                                                row[field.fieldName] = new DateTime(int.Parse(yyyy), int.Parse(MM), int.Parse(dd));
                                            }
                                        }
                                    }
                                    catch { }
                                    break;

                                case 'L':
                                    // 'T' and 'Y', in either case, are true; every other byte
                                    // gives false.
                                    row[field.fieldName] = ("TtYy".IndexOf((char)sr.ReadByte()) > -1);
                                    break;

                                // Float fields become double. Unparseable text leaves the cell
                                // DBNull, not 0 as for numeric fields.
                                case 'F':
                                    value = Dbf.Ansi.GetString(sr.ReadBytes(field.fieldLen));
                                    if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out dummy))
                                    {
                                        row[field.fieldName] = double.Parse(value, CultureInfo.InvariantCulture);
                                    }
                                    break;

                                // The pointer text is parsed as an integer block number. Text that
                                // does not parse, such as an all-blank field, maps to block 0.
                                case 'M':
                                    int memoValuePointer = -1;

                                    value = Dbf.Ansi.GetString(sr.ReadBytes(field.fieldLen));
                                    if (decimal.TryParse(value, out dummy))
                                    {
                                        memoValuePointer = value.IndexOf(".") > -1 ? int.Parse(value) : int.Parse(value);
                                    }
                                    else
                                    {
                                        memoValuePointer = 0;
                                    }
                                    // Memo pointers are block numbers, matched against the
                                    // blocks found in ReadMemoData; unmatched pointers leave the
                                    // cell DBNull.
                                    if (MemoValues.ContainsKey(memoValuePointer))
                                    {
                                        // Text memos (type 1) are decoded into a string. Picture
                                        // and object entries are stored as their raw byte arrays.
                                        MemoValue mVal = MemoValues[memoValuePointer] as MemoValue;
                                        if (mVal.Type == MemoValue.MemoValueType.Memo)
                                        {
                                            row[field.fieldName] = mVal.Value_AsString;
                                        }
                                        else
                                        {
                                            row[field.fieldName] = mVal.Value;
                                        }
                                    }
                                    break;

                                case 'E':
                                default:
                                    sr.ReadBytes(field.fieldLen);
                                    continue;
                            }
                        }
                        sr.Close();
                        dt.Rows.Add(row);
                    }
                }
                #endregion reade datarows
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return dt;
        }

        /// <summary>
        /// Returns memo blocks keyed by the number of the block they start in (offset / block size);
        /// any exception ends reading and returns what has been collected so far.
        /// </summary>
        private static Dictionary<int, MemoValue> ReadMemoData(string path_fpt)
        {
            Dictionary<int, MemoValue> MemoValues = new Dictionary<int, MemoValue>();

            BinaryReader sr = null;

            int type;
            int iLen;
            LORDELIX.IO.FileInfo fi;
            long fsize;
            int memoValueCount = 0;
            long readpos = 0;
            int blocksize=0;
            try
            {
                fi = new LORDELIX.IO.FileInfo(path_fpt);
                fsize = fi.Length;

                sr = new BinaryReader(LORDELIX.IO.File.OpenRead(path_fpt));
                // The 512-byte file header holds the next free block (4 bytes), two reserved
                // bytes, the block size (2 bytes) and 504 reserved bytes. readpos tracks the file
                // offset by hand as bytes are consumed.
                byte[] b = sr.ReadBytes(4); //Next Free Block
                readpos += 4;
                int NextFreeBlock = ByteToInt(b);
                b = sr.ReadBytes(2);    //Reserved
                readpos += 2;
                b = sr.ReadBytes(2);    // Blocksize
                blocksize = ByteToInt(b);
                readpos += 2;
                b = sr.ReadBytes(504);   // Reserved
                readpos += 504;

                // Each entry starts on a block boundary, and its key is readpos / blocksize. With
                // a block size of 64, the first entry at offset 512 gets key 8. A block size of 0
                // throws DivideByZeroException here, which the catch turns into an empty result.
                while (readpos < fsize)
                {
                    memoValueCount = (int)(readpos / blocksize);
                    b = sr.ReadBytes(4);   // MemoType;
                    type = ByteToInt(b);
                    readpos += 4;
                    b = sr.ReadBytes(4);  // BlockLen
                    iLen = ByteToInt(b);
                    readpos += 4;
                    // A negative length, or one reaching past the end of the file, stops reading
                    // and keeps the entries already collected.
                    if (iLen < 0 || iLen > fsize - readpos)
                    {
                        break;
                    }
                    b = sr.ReadBytes(iLen); // data
                    readpos += iLen;
                    string s = Dbf.Ansi.GetString(b);
                    MemoValues.Add(memoValueCount, new MemoValue(memoValueCount, type, b));

                    // Skips the rest of the entry's last block. An entry, with its 8-byte type and
                    // length header, takes as many whole blocks of blocksize bytes as it needs.
                    int blockRest = (blocksize - (iLen + 8) % blocksize) % blocksize;
                    b = sr.ReadBytes(blockRest);
                    readpos += blockRest;
                }
                sr.Close();
                sr = null;
            }
            catch
            {
                if (sr != null)
                {
                    try { sr.Close(); }
                    catch{}
                    sr = null;
                }

            }
            return MemoValues;
        }

        #region Read Memo from FPT
        /// <summary>
        /// Holds one memo entry's raw bytes together with its block number and its type.
        /// </summary>
        private class MemoValue
        {
            readonly private int _pointer;
            readonly private MemoValueType _type;
            readonly private byte[] _value;

            public MemoValue(int pointer, int type, byte[] value)
            {
                _pointer = pointer;
                // type = 1  -> Memo
                // tyoe = 0  -> Picture
                // type = 2  -> General
                switch (type)
                {
                    case 0:
                        _type = MemoValueType.Picture;
                        break;
                    case 1:
                        _type = MemoValueType.Memo;
                        break;
                    case 2:
                        _type = MemoValueType.Object;
                        break;
                    default:
                        _type = MemoValueType.Object;
                        break;

                }
                _value = value;
            }

            public MemoValueType Type 
            {
                get
                {
                    return _type;
                }
            }
            
            public int Pointer
            {
                get
                {
                    return _pointer;
                }
            }
            
            /// <summary>
            /// Decodes the bytes with the ANSI code page and returns null if decoding throws.
            /// </summary>
            public string Value_AsString
            {
                get
                {
                    string ret = null;
                    try
                    {
                        ret = Dbf.Ansi.GetString(_value);
                    }catch{}
                    
                    return ret;

                }
            }

            public byte[] Value
            {
                get
                {
                    return _value;
                }
            }

            public enum MemoValueType
            {
                Picture = 0,
                Memo = 1,
                Object = 2
            }
        
        }

        #endregion Read Memo from FPT

        #region Convert bytes to int
        /// <summary>
        /// Reverses the bytes and then reads them with BitConverter, so on a little-endian host {
        /// 0x00, 0x00, 0x02, 0x00 } gives 512. Two- and four-byte arrays go through ToInt16 and
        /// ToInt32, and any other length goes through ToInt64. Any exception, such as fewer than
        /// eight bytes or a value too large for an int, returns 0.
        /// </summary>
        private static int ByteToInt(byte[] readedBytes)
        {
            try
            {
                byte[] ByteArray = new byte[readedBytes.Length];
                int aHigh = 0;
                for (int i = readedBytes.Length - 1; i >= 0; i--)
                {
                    ByteArray[aHigh] = readedBytes[i];
                    aHigh++;
                }
                if (ByteArray.Length == 2)
                {
                    return BitConverter.ToInt16(ByteArray, 0);
                }
                if (ByteArray.Length == 4)
                {
                    return BitConverter.ToInt32(ByteArray, 0);
                }
                Int64 l = BitConverter.ToInt64(ByteArray, 0);
                return Convert.ToInt32(l);
            }
            catch
            {
                return 0;
            }
        }
        #endregion Convert bytes to int

    }
    /// <summary>
    /// These structs mirror the on-disk layouts byte for byte. Pack = 1 removes padding, so
    /// Marshal.SizeOf gives 32 for each struct, and Read uses those sizes to slice the header and
    /// each field descriptor.
    /// </summary>
    internal class Structs
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct DBFHeader
        {
            internal byte version;
            internal byte updateYear;
            internal byte updateMonth;
            internal byte updateDay;
            internal int numRecords;
            /// <summary>
            /// headerLen is the offset of the first record. recordLen is the byte count of each
            /// record, deletion flag included.
            /// </summary>
            internal short headerLen;
            internal short recordLen;
            internal short reserved1;
            internal byte incompleteTrans;
            internal byte encryptionFlag;
            internal int reserved2;
            internal long reserved3;
            internal byte MDX;
            internal byte language;
            internal short reserved4;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct FieldDescriptor
        {
            /// <summary>
            /// The name takes 11 bytes, and ByValTStr ends the string at the first zero byte, so
            /// the padding after a shorter name is dropped.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            internal string fieldName;
            /// <summary>
            /// Under the struct's default ANSI character set, this char is marshalled from a single
            /// byte, which holds type letters such as 'C' or 'N'.
            /// </summary>
            internal char fieldType;
            internal int address;
            /// <summary>
            /// fieldLen and count are single bytes, so fieldLen alone tops out at 255. Read
            /// combines the two for character fields.
            /// </summary>
            internal byte fieldLen;
            internal byte count;
            internal short reserved1;
            internal byte workArea;
            internal short reserved2;
            internal byte flag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            internal byte[] reserved3;
            internal byte indexFlag;
        }
    }
}
