/*
 * Turns text into a barcode image, which is either returned in memory or saved to a file, with
 * failures of the save reported as false.
 */
using System.Drawing;
namespace LORDELIX.BarCode
{
    public class Barcode
    {
        //##################################################################################################################
        public enum BarcodeType
        {
            Linecode = 0,
            QRCode = 1
        }

        //##################################################################################################################
        public static System.Drawing.Image Generate(BarcodeType codeType, string content)
        {
            switch (codeType)
            {
                case LORDELIX.BarCode.Barcode.BarcodeType.Linecode:
                // QRCode has no case of its own, so it falls to this default as well and is
                // encoded by LineCode.
                default:
                    {
                        var c = new LineCode();
                        return c.Encode(content);
                    }
            }
        }

        //##################################################################################################################
        public static bool Generate(BarcodeType codeType, string content, string filePath)
        {
            // A null image or an exception thrown by Save yields false rather than propagating to
            // the caller.
            Image img = Generate(codeType, content);
            if (img == null) return false;
            try
            {
                img.Save(filePath);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
