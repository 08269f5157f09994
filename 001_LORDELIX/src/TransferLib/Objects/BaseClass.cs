/*
 * Gives derived types XML round-tripping: Serialize writes the object's runtime type to UTF-8 text
 * in memory and cleans up the result, and Deserialize parses such text back into a given type.
 */
namespace LORDELIX.TransferLib.Objects
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    [Serializable]
    public class BaseClass : IDisposable
    {
        internal virtual string Serialize()
        {
            MemoryStream memoryStream = new MemoryStream();
            // A UTF8 StreamWriter writes a byte order mark first, which decodes to one leading
            // character that the check below removes.
            TextWriter textWriter = new StreamWriter(memoryStream, System.Text.Encoding.UTF8);
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());

            xmlSerializer.Serialize(textWriter, this);
            textWriter.Flush();

            // GetBuffer returns the whole internal array, including unused zero bytes past the
            // written length, which decode to the \0 characters removed below.
            byte[] bs = memoryStream.GetBuffer();
            string result = System.Text.Encoding.UTF8.GetString(bs);

            memoryStream.Close();
            textWriter.Close();

            // strip the extra character at position 0 before the root element
            if (result.Length > 0
                && result.Substring(0, 1) != "<")
            {
                result = result.Substring(1);
            }

            string resultWithoutBinFormatting = result.Replace("\0", null);
            return resultWithoutBinFormatting;
        }

        internal virtual object Deserialize(Type objectType, string xmlString)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(objectType);
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(xmlString);
            MemoryStream ms = new MemoryStream(bs);
            TextReader textReader = new StreamReader(ms);
            object obj = xmlSerializer.Deserialize(textReader);
            textReader.Close();
            return obj;
        }

        public virtual void Dispose()
        {

        }
    }
}
