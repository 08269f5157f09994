using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    /// <summary>
    /// Serializable list of KeyWord instances.
    /// </summary>
    [Serializable]
    public class KeyWordList : List<KeyWord>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyWordList"/> class.
        /// </summary>
        public KeyWordList()
            : base()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyWordList"/> class.
        /// </summary>
        /// <param name="capacity">initial capacity</param>
        public KeyWordList(int capacity)
            : base(capacity)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyWordList"/> class.
        /// </summary>
        /// <param name="collection">collection to copy to the new list</param>
        public KeyWordList(IEnumerable<KeyWord> collection)
            : base(collection)
        {
        }
        /// <summary>
        /// Add a new keyword in the list.
        /// </summary>
        /// <param name="text">text to find</param>
        /// <param name="color">color to use to highlight the text found</param>
        /// <param name="style">font style to use to highlight the text (Bold, Italic, Strikeout, Underline or Regular)</param>
        public void Add(string text, Color color, FontStyle style)
        {
            // This overload adds to the list without checking for duplicates, so the same text can
            // appear more than once.
            this.Add(new KeyWord(text, color, style));
        }
        /// <summary>
        /// Serializes the instance.
        /// </summary>
        /// <returns>a string serialized</returns>
        public string Serialize()
        {
            // The list is serialized as the root element, and each KeyWord is written with text,
            // color and style as attributes.
            XmlSerializer xs = new XmlSerializer(typeof(KeyWordList));
            string result = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                xs.Serialize(ms, this);
                // The bytes are decoded as UTF-8. This works because XmlSerializer writes to a
                // stream as UTF-8 by default, so the returned string begins with an XML
                // declaration and may also begin with a byte order mark.
                result = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
            }

            return result;
        }
        /// <summary>
        /// Deserialize a serialized instance of KeyWordList.
        /// </summary>
        /// <param name="xmlString">instance serialized</param>
        /// <returns>the instance deserialized or null</returns>
        public static KeyWordList Deserialize(string xmlString)
        {
            // Malformed XML throws InvalidOperationException from Deserialize and is not caught. A
            // null xmlString throws ArgumentNullException inside GetBytes.
            object result = null;
            XmlSerializer xs = new XmlSerializer(typeof(KeyWordList));
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            {
                result = xs.Deserialize(ms);
                ms.Close();
                ms.Dispose();
            }

            // The result is null only when the root element deserializes to something other than a
            // KeyWordList.
            return (result as KeyWordList);
        }
    }
}
