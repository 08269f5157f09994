/*
 * Maps a compression type to a file extension; every case, the default included, returns ".zip".
 */
namespace LORDELIX.ZipLib.General
{
	public class ZipExtension
	{
		public string GetExtension(CompressionType type)
		{
			switch (type)
			{
				case CompressionType.None:
					return ".zip";
				case CompressionType.SevenZip:
					return ".zip";
				case CompressionType.Zip:
					return ".zip";
				default:
					return ".zip";
			}
		}
	}
}
