using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace LORDELIX.Weltanix
{
    /// <summary>
    /// Provides a base class for all weltanix objects with methods for database usage
    /// </summary>
    [Serializable]
    public class BaseClass : IDisposable
    {
        #region Variables
        bool _isDisposed = false;
        #endregion

        /// <summary>
        /// Serializes this object to a XML string
        /// </summary>
        /// <returns></returns>
        public virtual String Serialize()
        {
            // Same steps as Serialze_Object: the leading byte-order-mark character and the NUL
            // padding from GetBuffer are removed, so the result starts with '<'.
            String result = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (TextWriter streamWriter = new StreamWriter(memoryStream, System.Text.Encoding.UTF8))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                    xmlSerializer.Serialize(streamWriter, this);
                    streamWriter.Flush();
                    var buffer = memoryStream.GetBuffer();
                    result = System.Text.Encoding.UTF8.GetString(buffer);
                    streamWriter.Close();
                    streamWriter.Dispose();
                }
                memoryStream.Close();
                memoryStream.Dispose();
            }

            if (result.Length > 0 && result.Substring(0, 1) != "<")
                result = result.Substring(1);

            return result.Replace("\0", null);
        }

        #region _Deserialize
        /// <summary>
        /// Deserializes a XML string to a object with the same structure
        /// </summary>
        /// <typeparam name = "T">The type of the object</typeparam>
        /// <param name = "xmlString">The XML string which should be deserialize</param>
        /// <returns>Object that contains the values of the deserialized XML string</returns>
        public static T _Deserialize<T>(string xmlString)
        {
            // Unlike the receiver's _Deserialize, this method throws on invalid XML instead of
            // returning null.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T objReturn;
            using (System.IO.TextReader reader = new StringReader(xmlString))
            {
                objReturn = (T)serializer.Deserialize(reader);
            }

            return objReturn;
        }
        #endregion

        public virtual object Clone()
        {
            // This is a shallow copy, so reference-type fields are shared between the original and
            // the clone.
            return this.MemberwiseClone();
        }

        #region Implementation of IDisposable
        /// <summary>
        /// Destructor
        /// </summary>
        public virtual void Dispose()
        {
            if (!_isDisposed)
            {
                Dispose(true);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~BaseClass()
        {
            Dispose(false);
        }

        /// <summary>
        /// Frees resources
        /// </summary>
        private void Dispose(bool isDisposeByUser)
        {
            // Only marks the object as disposed. This class releases no resources.
            _isDisposed = true;
        }
        #endregion
    }
}
