/*
 * Gives the transfer classes a shared XML round trip through XmlSerializer, a change flag and a
 * shallow copy. Serialize writes the instance's runtime type to a UTF-8 string, and the static
 * _Deserialze reads such a string back as whatever type the caller names. Subclasses inherit the
 * public ObjectAction field, so it is written alongside their own public members.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro
{

    [Serializable()]
    public class BaseClass
    {
        #region "enums"
        public enum Flag
        {
            /// <summary>
            /// _None is 0, so a new object's ObjectAction starts as _None; Add, Change and Delete
            /// follow as 1, 2 and 3.
            /// </summary>
            _None = 0,
            Add,
            Change,
            Delete,
        }
        #endregion

        public Flag ObjectAction;

        #region "xml (de)serialization"
        /// <summary>
        /// Serialize.
        /// </summary>
        public string Serialize()
        {
            string xmlString = null;
            MemoryStream memoryStream = new MemoryStream();

            TextWriter textWriter = new StreamWriter(memoryStream, Encoding.UTF8);
            // GetType() rather than BaseClass, so the public members a subclass declares are
            // written too.
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            xmlSerializer.Serialize(textWriter, this);
            textWriter.Flush();

            // GetBuffer returns the stream's whole internal buffer, which can be longer than what
            // was written; its unused tail is zero bytes, stripped out at the return.
            byte[] bytes = memoryStream.GetBuffer();
            xmlString = Encoding.UTF8.GetString(bytes);
            memoryStream.Close();
            textWriter.Close();

            // A StreamWriter built with Encoding.UTF8 writes a byte order mark, which GetString
            // decodes as one character in front of the first "<"; this drops it.
            if (xmlString.Length > 0 && xmlString.Substring(0, 1) != "<")
            {
                xmlString = xmlString.Substring(1);
            }
            return xmlString.Replace("\0", null);
        }

        /// <summary>
        /// Deserialize.
        /// </summary>
        public static object _Deserialze(Type objectType, string xmlString)
        {
            // Deserialization. Create an XmlSerializer for the applicable type.
            XmlSerializer xmlSerializer = new XmlSerializer(objectType);

            byte[] byteArray = Encoding.UTF8.GetBytes(xmlString);
            MemoryStream stream = new MemoryStream(byteArray);
            TextReader textReader = new StreamReader(stream);
            // The result is typed object; the caller casts it to objectType.
            object xmlObject = xmlSerializer.Deserialize(textReader); ;
            textReader.Close();

            return xmlObject;
        }
        #endregion

        public virtual object Clone()
        {
            // MemberwiseClone copies fields shallowly, so reference members such as lists are
            // shared between original and copy.
            return this.MemberwiseClone();
        }
    }
}
