/*
 * A list of StoredProcedureParameter items that serializes itself to XML text and reads it back,
 * with the same byte-order-mark and zero-byte handling as the single parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;



namespace LORDELIX.Opus.Nucleus.Data.DataViewer
{
	/// <summary>
	/// Klasse zum Serialisieren von StoredProcedureParameternxv
	/// </summary>
	[Serializable]
	public class StoredProcedureParamsList : List<StoredProcedureParameter>
	{
		/// <summary>
		/// XmlSerializer writes only the items of a collection type, so this field is not carried
		/// through Serialize and _Deserialze.
		/// </summary>
		public string parameterName;
		

		public StoredProcedureParamsList()
		{
		}


		public string Serialize()
		{
			string serializeOut = null;
			MemoryStream ms = new MemoryStream();
			TextWriter textWriter = new StreamWriter(ms, Encoding.UTF8);

			XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(this.GetType());
			ser.Serialize(textWriter, this);

			textWriter.Flush();
			byte[] buffer = ms.GetBuffer();
			serializeOut = Encoding.UTF8.GetString(buffer);
			ms.Close();
			textWriter.Close();

			// Cuts the decoded byte order mark the UTF-8 writer puts first; the Replace then drops
			// the zero bytes left by GetBuffer's unused capacity.
			if ((serializeOut.Length > 0) && (serializeOut.Substring(0, 1) != "<")) 
			{
				serializeOut = serializeOut.Substring(1);
			}
			return serializeOut.Replace("\0", null);
		}


		/// <summary>
		/// Returns an object that callers cast to StoredProcedureParamsList.
		/// </summary>
		internal static  object _Deserialze(string xmlString)
		{
			StoredProcedureParamsList param = new StoredProcedureParamsList();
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
