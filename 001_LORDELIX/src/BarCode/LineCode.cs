using System.Drawing;
using ZXing;
using ZXing.Common;

namespace LORDELIX.BarCode
{
    /// <summary>
    /// One-dimensional bar code (Code 128) of a text, drawn with ZXing.Net.
    /// </summary>
    public class LineCode
    {
        /// <summary>
        /// Null when the text cannot be encoded (empty, or characters outside Code 128).
        /// </summary>
        public Image Encode(string content)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = 300, Height = 100 }
            };
            try
            {
                return writer.Write(content);
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
    }
}
