using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Minor.AddIn
{
    /// <summary>
    /// Es werden Grundfunktionen für andere Klassen angeboten wie die Serialisierung oder auch die Deserialisierung.
    /// </summary>
    public class BaseClass : System.IDisposable
    {
        /// <summary>
        /// Serialisiert das gesamte Objekt in einen xml String.
        /// </summary>
        public string Serialize()
        {
            // The returned text is the XML document without a byte order mark and without NUL
            // characters.
            string xmlString = null;
            var xmlStream = new MemoryStream();
            TextWriter writer = new StreamWriter(xmlStream, Encoding.UTF8);

            var serializer = new XmlSerializer(this.GetType());
            serializer.Serialize(writer, this);

            writer.Flush();

            // GetBuffer returns the whole internal buffer, which can be longer than the written
            // data; the unused tail is zero bytes and ends up as NUL characters in the decoded
            // string.
            var buffer = xmlStream.GetBuffer();
            xmlString = Encoding.UTF8.GetString(buffer);

            xmlStream.Close();
            writer.Close();

            // The UTF-8 writer puts a byte order mark first, which decodes to one leading
            // character before the "<"; it is removed here.
            if (xmlString.Length > 0)
            {
                if (xmlString.Substring(0, 1) != "<")
                {
                    xmlString = xmlString.Substring(1);
                }
            }

            // Removes the NUL characters that came from the unused buffer tail.
            var newReadonlyString = xmlString.Replace("\0", null);
            return newReadonlyString;
        }

        /// <summary>
        /// Deserialisiert den xml String in ein Objekt.
        /// </summary>
        public static object _Deserialze(System.Type objectType, string xmlString)
        {
            // The text is encoded as UTF-8 and read back through a stream reader, which detects
            // the encoding from its bytes.
            var serializer = new XmlSerializer(objectType);

            var buffer = Encoding.UTF8.GetBytes(xmlString);
            var memStream = new MemoryStream(buffer);
            TextReader reader = new StreamReader(memStream);

            var newObject = serializer.Deserialize(reader);

            reader.Close();
            return newObject;
        }

        /// <summary>
        /// Clone diese Instance und gibt das Ergebnis zurück.
        /// </summary>
        public virtual object Clone()
        {
            // A shallow copy: lists and nested objects are shared with the original.
            return MemberwiseClone();
        }

        public virtual void Dispose()
        {
        }
    }
}
