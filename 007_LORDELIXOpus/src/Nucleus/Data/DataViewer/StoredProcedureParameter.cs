/*
 * Describes one stored-procedure parameter by name, value and DbType, and turns it into XML text
 * and back with XmlSerializer.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Serialization;



namespace LORDELIX.Opus.Nucleus.Data.DataViewer
{
	/// <summary>
	/// Klasse zum Serialisieren von StoredProcedureParameternxv
	/// </summary>
	[Serializable]
	public class StoredProcedureParameter
	{
		public string parameterName;
		public string parameterValue;
		/// <summary>
		/// Stays Object unless set, the same value HelperCore returns for unknown type names.
		/// </summary>
		public DbType dataType = DbType.Object;
			  

		public StoredProcedureParameter()
		{
		}
 

		public string Serialize()
		{
			string serializeOut = null;
			MemoryStream ms = new MemoryStream();
			TextWriter textWriter = new StreamWriter(ms, Encoding.UTF8);

			XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(GetType());
			ser.Serialize(textWriter, this);

			textWriter.Flush();
			// GetBuffer returns the whole internal buffer, including unused zero bytes past the
			// written length, which the final Replace removes.
			byte[] buffer = ms.GetBuffer();
			serializeOut = Encoding.UTF8.GetString(buffer);
			ms.Close();
			textWriter.Close();

			// The UTF-8 StreamWriter writes a byte order mark, which decodes to one character
			// before "<" and is cut here.
			if ((serializeOut.Length > 0) && (serializeOut.Substring(0, 1) != "<")) 
			{
				serializeOut = serializeOut.Substring(1);
			}
			return serializeOut.Replace("\0", null);
		}


		/// <summary>
		/// The string is encoded to UTF-8 and read back through a StreamReader; the result is an
		/// object that callers must cast to StoredProcedureParameter.
		/// </summary>
		internal static  object _Deserialze(string xmlString)
		{
			StoredProcedureParameter param = new StoredProcedureParameter();
			XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(param.GetType());

			byte[] strBytes = Encoding.UTF8.GetBytes(xmlString);
			MemoryStream stream = new MemoryStream(strBytes);
			TextReader textReader = new StreamReader(stream);

			object obj =  ser.Deserialize(textReader);
			textReader.Close();
			return obj;
		}
	}
}
