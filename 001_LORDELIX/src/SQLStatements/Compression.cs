using System;
using System.IO;
using System.Text;

namespace LORDELIX.SQLStatements
{
    /// <summary>
    /// Format: Base64 of a 4-byte uncompressed length followed by the gzip data.
    /// </summary>
    public class Compression
    {

        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);

            var memoryStream = new MemoryStream();

            // leaveOpen is true, so the stream can be read after disposal has flushed the gzip
            // trailer.
            using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            // Rewound, because the gzip writer left the position at the end.
            memoryStream.Position = 0;

            byte[] compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            // "abc" gives a prefix holding 3, then the gzip bytes. BitConverter uses machine byte
            // order.
            var gZipBuffer = new byte[compressedData.Length + 4];

            System.Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);

            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);

            return Convert.ToBase64String(gZipBuffer);
        }

        public static string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);

            using (var memoryStream = new MemoryStream())
            {
                // The prefix sizes the output buffer.
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                byte[] buffer = new byte[dataLength];

                memoryStream.Position = 0;

                using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    gZipStream.Read(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }
    }

}
