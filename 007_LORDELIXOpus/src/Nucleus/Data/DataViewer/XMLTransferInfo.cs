/*
 * Carries a stored-procedure name together with its parameter list as one XML document, serialized
 * and read back with XmlSerializer. The list is reached through ParamList, which is written as a
 * ParameterList element holding one Parameter element per item.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;


namespace LORDELIX.Opus.Nucleus.Data.DataViewer
{
	/// <summary>
	/// XML-Klasse speziell für den Datenaustausch CMP<->SVR
	/// </summary>
	[Serializable]
	public class XMLTransferInfo
	{
		public string storedProcedureName;

		/// <summary>
		/// XmlSerializer does not read private fields; the list is serialized through the public
		/// ParamList property, not through this field.
		/// </summary>
		[XmlArray("ParameterList")]
		[XmlArrayItem("Parameter")]
		private StoredProcedureParamsList _paramList = new StoredProcedureParamsList();
			  

		public XMLTransferInfo()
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
			byte[] buffer = ms.GetBuffer();
			serializeOut = Encoding.UTF8.GetString(buffer);
			ms.Close();
			textWriter.Close();

			// Strips the byte order mark the UTF-8 StreamWriter emits; zero bytes from GetBuffer's
			// spare capacity are removed on return.
			if ((serializeOut.Length > 0) && (serializeOut.Substring(0, 1) != "<")) 
			{
				serializeOut = serializeOut.Substring(1);
			}
			return serializeOut.Replace("\0", null);
		}


		/// <summary>
		/// Public, unlike the parameter classes' versions; it returns an object that callers cast
		/// to XMLTransferInfo.
		/// </summary>
		public static object _Deserialze(string xmlString)
		{
			XMLTransferInfo xmlTransfer = new XMLTransferInfo();
			XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(xmlTransfer.GetType());

			byte[] strBytes = Encoding.UTF8.GetBytes(xmlString);
			MemoryStream stream = new MemoryStream(strBytes);
			TextReader textReader = new StreamReader(stream);

			object obj =  ser.Deserialize(textReader);
			textReader.Close();
			return obj;
		}


		[XmlArray("ParameterList")]
		[XmlArrayItem("Parameter")]
		public StoredProcedureParamsList ParamList
		{
			get 
			{
				return _paramList;
			}
			set 
			{ 
				// Assigning null replaces the list, since the initializer only provides a list on
				// a fresh object.
				_paramList = value;
			}
		}
	}
}
