/*
 * Loads assemblies from files and from a list of search directories, and answers the runtime's
 * assembly-resolution requests from those same directories. Creating an instance hooks its
 * resolver into the current AppDomain, after which dependencies the runtime cannot find are
 * searched for under every listed directory and its subfolders. Load either takes a path directly
 * or, when isFile is false, joins the name to each directory in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace LORDELIX.LoadAssembly
{
    /// <summary>
    /// 动态加载DLL
    /// </summary>
    public class AssemblyLoad
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public AssemblyLoad()
        {
            Initialize();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="baseDirectory">基础路径</param>
        public AssemblyLoad(string baseDirectory)
        {
            Initialize();
            // The list is static, so a directory added through one instance is seen by every
            // instance and every resolver they hooked; the check keeps it from being listed twice.
            if (!BaseDirectory.Contains(baseDirectory))
            {
                BaseDirectory.Add(baseDirectory);
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 基础路径，用于检索DLL的路径
        /// </summary>
        public List<string> BaseDirectory
        {
            get { return _directory; }
            // Assigning null stores an empty list, so the Count checks elsewhere never meet null.
            set { _directory = value ?? new List<string>(); }
        }

        /// <summary>
        /// 基础路径，用于检索DLL的路径
        /// </summary>
        private static List<string> _directory = new List<string>();
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        private void Initialize()
        {
            // Each constructed instance adds its own handler to the domain-wide event.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// 加载DLL
        /// </summary>
        /// <param name="name">显示名称：Core,比如WCF才会提供显示文件，一般可以是程序集</param>
        /// <param name="isFile">是否文件，如果路径为绝对路径时，控制是否真的需要去文件检索</param>
        /// <returns>返回程序集</returns>
        public Assembly Load(string name, bool isFile)
        {
            if (!isFile)
            {
                if (BaseDirectory.Count == 0) return null;
                // Each directory is tried as path + separator + name through the file branch; if
                // none yields a file, control falls through and the name itself is tried as a
                // path.
                foreach (var path in BaseDirectory)
                {
                    string filePath = path + Path.DirectorySeparatorChar + name;
                    var file = this.Load(filePath, true);
                    if (file != null)
                    {
                        return file;
                    }
                }
            }
            var mName = name;
            //如果文件不存在
            if (!File.Exists(mName))
            {
                if (File.Exists(mName + ".exe"))
                {
                    mName = mName + ".exe";
                }
                else if (File.Exists(mName + ".dll"))
                {
                    mName = mName + ".dll";
                }
                else
                {
                    return null;
                }
            }

            FileInfo fInfo = new FileInfo(mName);

            // FullName resolves a relative path against the current directory, because
            // Assembly.LoadFile requires an absolute path.
            return Assembly.LoadFile(fInfo.FullName);
        }

        /// <summary>
        /// 加载DLL
        /// </summary>
        /// <param name="path">路径可以是相对路径，如果是显示名称则必须是指定的程序集名称</param>
        /// <returns>返回程序集</returns>
        public Assembly Load(string path)
        {
            return this.Load(path, true);
        }
        #endregion

        #region 程序集解析事件
        /// <summary>
        /// 程序集解析事件
        /// </summary>
        /// <param name="sender">调用</param>
        /// <param name="args">参数</param>
        /// <returns>返回程序集</returns>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (BaseDirectory.Count == 0) return null;
            string[] parts = args.Name.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            var fileName = string.Empty;

            foreach (var item in BaseDirectory)
            {
                // Subfolders are searched too; the first DLL match is taken, and EXE files are
                // only looked for when no DLL matched in this directory.
                var files = Directory.GetFiles(item, parts[0] + ".DLL", SearchOption.AllDirectories);
                if (files.Length == 0)
                {
                    files = Directory.GetFiles(item, parts[0] + ".EXE", SearchOption.AllDirectories);
                    if (files.Length == 0) continue;
                    fileName = files[0];
                }
                else
                {
                    fileName = files[0];
                }
                if (!string.IsNullOrEmpty(fileName))
                {
                    var assembly = Assembly.LoadFile(fileName);
                    return assembly;
                }
            }
            return null;
        }
        #endregion
    }
}
