/*
 * Holds one entry of a zip archive listing. It offers a field-by-field copy and a comparison that
 * orders entries by manufacturer, then zip file, then path.
 */
using System;

namespace Lordelix.Weltanix.Updater.Tools
{
    class FileInZip
	{
		public String 	_sPath;
		public String 	_sZipFile;
		public long 	_lCrc;
		public long 	_lSize;
		public long		_lLastChangeDate;
		public String 	_sManufacturer;

		public bool Clone ( FileInZip Src )
		{
			this._sPath				 = Src._sPath;
			this._sZipFile			 = Src._sZipFile;
			this._lCrc				 = Src._lCrc;
			this._lSize				 = Src._lSize;
			this._lLastChangeDate	 = Src._lLastChangeDate;
			this._sManufacturer		 = Src._sManufacturer;
			return true;
		}
		/// <summary>
		/// The signature matches Comparison&lt;FileInZip&gt;, so it can be passed to List.Sort.
		/// String.Compare is culture-sensitive and orders null before any string.
		/// </summary>
		public static int CompareZipFile(FileInZip x, FileInZip y)
		{
			int iResult = String.Compare(x._sManufacturer,y._sManufacturer);
			if (iResult != 0)
				return iResult;
			iResult	= String.Compare(x._sZipFile,y._sZipFile);
			if (iResult != 0)
				return iResult;
			return String.Compare(x._sPath,y._sPath);
		}
	}
}
