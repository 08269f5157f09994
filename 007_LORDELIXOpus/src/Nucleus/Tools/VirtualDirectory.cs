using System.DirectoryServices;

namespace LORDELIX.Opus.Nucleus.Tools
{
	/// <summary>
	///   虚拟目录工具类
	/// </summary>
	public class VirtualDirectory
	{
		/// <summary>
		///   根据输入虚拟路经返回物理路径
		/// </summary>
		/// <param name = "vdirpath">虚拟路径，如WEB</param>
		/// <returns>返回一个表示物理路径的字符串</returns>
		public static string GetRealDir(string vdirpath)
		{
			DirectoryEntry mydir;

			// The path is fixed to the first site on the local web server; the parameter is
			// appended beneath its Root.
			string localstr = "IIS:\\\\localhost\\W3SVC\\1\\Root";
			mydir = new DirectoryEntry(localstr + "\\" + vdirpath);
			// This throws if the entry has no Path value; no empty fallback is returned.
			return mydir.Properties["Path"][0].ToString();
		}
	}
}
