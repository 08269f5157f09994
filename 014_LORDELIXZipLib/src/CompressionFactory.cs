/*
 * Declares the compressor type choices, None or SevenZip, inside CompressionFactory.
 */
namespace LORDELIX.ZipLib {
    public class CompressionFactory {
        public enum CompressorTypes {
            None,
            SevenZip
        }
    }
}
