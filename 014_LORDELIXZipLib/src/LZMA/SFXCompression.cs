/*
 * Turns one file into a self-extracting installer executable in two steps. First the file is
 * packed with LZMA into a temporary tmp.7z in the destination folder. Then the SevenZipSfx
 * installer module wraps that archive with a config into destination\setupName, and the temporary
 * archive is deleted.
 */
using LORDELIX.IO;
using SevenZip;
using System.Collections.Generic;

namespace LORDELIX.ZipLib.LZMA
{
	public class SFXCompression
	{
		private SevenZipSfx m_sfxInstallerCompressor;

		public SFXCompression()
		{
			m_sfxInstallerCompressor = new SevenZipSfx(SfxModule.Installer);
		}

		public void CompressExecutable(string source, string destination, string title, string question, string setupName = "setup.exe")
		{
			string temporaryFile = Path.Combine(destination, "tmp.7z");
			string sfxfile = Path.Combine(destination, setupName);

			SevenZipCompressor compressor = new SevenZipCompressor();
			// With DirectoryStructure false, the source is stored under its file name only,
			// without its folder path.
			compressor.DirectoryStructure = false;
			compressor.CompressionMethod = CompressionMethod.Lzma;
			compressor.CompressFiles(temporaryFile, new string[] { source });

			var setting = CreateSetting(title, question, setupName);

			m_sfxInstallerCompressor.MakeSfx(temporaryFile, setting, sfxfile);

			Cleanup(temporaryFile);
		}

		private static Dictionary<string, string> CreateSetting(string title, string question, string setupName)
		{
			Dictionary<string, string> config = new Dictionary<string, string>
			{
				{"Title", title},
				{"BeginPrompt", question},
				{"RunProgram", setupName}
			};
			return config;
		}

		private static void Cleanup(string temporaryFile)
		{
			File.Delete(temporaryFile);
		}
	}
}
