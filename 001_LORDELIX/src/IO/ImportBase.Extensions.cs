using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Text;

namespace LORDELIX.IO
{
    public class File {
        #region File.AppendAllText


        /// <summary>
        /// Appends a string of text to the file.
        /// </summary>
        /// <param name="path">The path to the file to append the text to.</param>
        /// <param name="contents">The contents to append to the file.</param>
        /// <remarks>While appends are atomic, this method does not ensure that data is flushed to disk.</remarks>
        public static void AppendAllText(string path, string contents)
        {
            // UTF-8 is fixed here. Any encoding with a preamble may add a byte order mark,
            // depending on where the stream starts.
            AppendAllText(path, contents, Encoding.UTF8);
        }


        /// <summary>
        /// Appends a string of text to the file.
        /// </summary>
        /// <param name="path">The path to the file to append the text to.</param>
        /// <param name="contents">The contents to append to the file.</param>
        /// <param name="encoding">The encoding to use when writing to the file.</param>
        /// <remarks>While appends are atomic, this method does not ensure that data is flushed to disk.</remarks>
        public static void AppendAllText(string path, string contents, Encoding encoding)
        {
            using (FileStream stream = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Write, Native.FileShare.Read, Native.FileMode.Append), System.IO.FileAccess.Write))
            {
                // Encoding.UTF8 carries a byte order mark. StreamWriter leaves the mark out only
                // when the stream is seekable and its position is already past 0.
                using (StreamWriter sw = new StreamWriter(stream, encoding))
                {
                    // The writer buffers, so the text reaches the file only when the writer is
                    // closed on the next line. Closing the writer also closes stream.
                    sw.Write(contents);
                    sw.Close();
                    sw.Dispose();
                }
                // stream has already been closed through the writer. Close and Dispose can be
                // repeated without effect.
                stream.Close();
                stream.Dispose();
            }
        }
        #endregion
        #region File.AppendText


        /// <summary>
        /// Returns a StreamWriter that appends encoded text to a UTF-8 encoded file.
        /// </summary>
        /// <param name="path">The file to append to.</param>
        /// <returns>A stream writer to append encoded text to.</returns>
        /// <remarks>While appends are atomic, this method does not ensure that data is flushed to disk.</remarks>
        public static StreamWriter AppendText(string path)
        {
            // The returned writer owns the stream and the native handle behind it. The caller must
            // dispose the writer to release the file.
            return new StreamWriter(new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Write, Native.FileShare.Read, Native.FileMode.Append), System.IO.FileAccess.ReadWrite), Encoding.UTF8);
        }
        #endregion
        #region File.Copy


        /// <summary>
        /// Copies a file.
        /// </summary>
        /// <param name="source">The file to copy.</param>
        /// <param name="destination">The destination where the file should be copied.</param>
        /// <param name="overwrite">If true, the destination will be overwritten if it already exists. Otherwise, the copy fails when the destination already exists.</param>
        public static void Copy(string source, string destination, bool overwrite)
        {
            // Negated because the helper's flag has the opposite sense to overwrite, as the
            // parameter description states.
            Helpers.CopyFile(source, destination, !overwrite);
        }
        #endregion
        #region File.Create


        ///<summary>
        ///Creates or opens the specified file. 
        ///</summary>
        ///<returns>Returns a stream of the created/opened file.</returns>
        ///<param name="path">The fully qualified name of the file to create.</param>
        public static FileStream Create(string path)
        {
            // Once wrapped, the handle belongs to the stream, and disposing the returned
            // FileStream closes it. The FileStream constructor throws if it is given an invalid
            // handle.
            return new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.ReadWrite, Native.FileShare.None, Native.FileMode.OpenOrCreate), System.IO.FileAccess.ReadWrite);
        }


        ///<summary>
        ///Creates or opens the specified file. 
        ///</summary>
        ///<returns>Returns a stream of the created/opened file.</returns>
        ///<param name="path">The fully qualified name of the file to create.</param>
        ///<param name="buffersize">The number of bytes buffered for reads and writes to the file.</param>
        public static FileStream Create(string path, int buffersize)
        {
            // FileStream rejects a buffersize of zero or less with an exception. That check runs
            // only after Helpers.CreateFile has already opened the handle, because the arguments
            // are evaluated first.
            return new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.ReadWrite, Native.FileShare.None, Native.FileMode.OpenOrCreate), System.IO.FileAccess.ReadWrite, buffersize);
        }


        ///<summary>
        ///Creates or opens the specified file. 
        ///</summary>
        ///<returns>Returns a stream of the created/opened file.</returns>
        ///<param name="path">The fully qualified name of the file to create.</param>
        ///<param name="buffersize">The number of bytes buffered for reads and writes to the file.</param>
        ///<param name="options">Options.</param>
        public static FileStream Create(string path, int buffersize, Native.FileOptions options)
        {
            // options is passed to the helper as raw bits, so any combination of flag values
            // reaches it without a check here.
            return new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.ReadWrite, Native.FileShare.None, Native.FileMode.OpenOrCreate, (uint)options), System.IO.FileAccess.ReadWrite, buffersize);
        }


        /// <summary>
        /// Creates or opens a file for writing UTF-8 encoded text. An existing file is overwritten.
        /// </summary>
        /// <param name="path">The file to be opened for writing.</param>
        /// <returns>A StreamWriter that writes to the specified file using UTF-8 encoding.</returns>
        public static StreamWriter CreateText(string path)
        {
            return new StreamWriter(new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Write, Native.FileShare.Read, Native.FileMode.Create), System.IO.FileAccess.Write), Encoding.UTF8);
        }
        #endregion
        #region File.Decrypt


        /// <summary>
        /// Decrypts a file that was encrypted by the current account using the System.IO.File.Encrypt method.
        /// </summary>
        /// <param name="path">The path to the file to decrypt.</param>
        public static void Decrypt(string path)
        {
            Helpers.DecryptFile(path);
        }
        #endregion
        #region File.Delete


        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="path">The path to the file to be deleted.</param>
        public static bool Delete(string path)
        {
            // The result is whatever FileInfo.Delete reports; nothing else is checked here.
            return new FileInfo(path).Delete();
        }
        #endregion
        #region File.Encrypt


        /// <summary>
        /// Encrypts a file so that only the account used to encrypt the file can decrypt it.
        /// </summary>
        /// <param name="path">The path to the file to be encrypted.</param>
        public static void Encrypt(string path)
        {
            Helpers.EncryptFile(path);
        }
        #endregion
        #region File.Exists


        /// <summary>
        /// Determines whether the specified path refers to an existing file.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>true if path refers to an existing file; otherwise, false.</returns>
        public static bool Exists(string path)
        {
            // This member converts the path with Helpers.GetLongWin32Path itself. The other
            // members pass the path to the helpers as given.
            return Helpers.PathExists(Helpers.GetLongWin32Path(path));
        }
        #endregion
        #region File.GetAccessControl


        /// <summary>
        /// Gets a System.Security.AccessControl.FileSecurity object that encapsulates the access control list (ACL) entries for a specified file.
        /// </summary>
        /// <param name="path">The path to a file containing a System.Security.AccessControl.FileSecurity object that describes the file's access control list (ACL) information.</param>
        /// <returns>A System.Security.AccessControl.FileSecurity object that encapsulates the access control rules for the file described by the path parameter.</returns>
        public static FileSecurity GetAccessControl(string path)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Gets a System.Security.AccessControl.FileSecurity object that encapsulates the specified type of access control list (ACL) entries for a specified file.
        /// </summary>
        /// <param name="path"> The path to a file containing a System.Security.AccessControl.FileSecurity object that describes the file's access control list (ACL) information.</param>
        /// <param name="sections">One of the System.Security.AccessControl.AccessControlSections values that specifies the type of access control list (ACL) information to receive.</param>
        /// <returns> A System.Security.AccessControl.FileSecurity object that encapsulates the access control rules for the file described by the path parameter.</returns>
        public static FileSecurity GetAccessControl(string path, AccessControlSections sections)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region File.GetAttributes


        /// <summary>
        /// Gets the attributes of a file or directory.
        /// </summary>
        /// <param name="path">The path to get the attributes from.</param>
        /// <returns>A <see cref="Native.FileAttributes"/> enumeration value.</returns>
        public static Native.FileAttributes GetAttributes(string path)
        {
            return new FileInfo(path).Attributes;
        }
        #endregion
        #region File.GetCreationTime


        /// <summary>
        /// Returns the creation date and time of the specified file or directory.
        /// </summary>
        /// <param name="path">The file or directory to return the creation date and time for, formatted as local time.</param>
        /// <returns>A <see cref="DateTime"/> structure set to the creation date and time for the specified file or directory. This value is expressed in local time.</returns>
        /// <remarks>If you subscribe to file notifications using the <see cref="FileSystemWatcher"/> class or a similar class, creation time will be reported as the earliest time associated with a file to provide compatibility across all file systems.</remarks>
        public static DateTime GetCreationTime(string path)
        {
            return new FileInfo(path).CreationTime;
        }
        #endregion
        #region File.GetCreationTimeUtc


        /// <summary>
        /// Returns the creation date and time, in coordinated universal time (UTC) format, of the specified file or directory.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain creation date and time information.</param>
        /// <returns>A <see cref="DateTime"/> structure set to the creation date and time for the specified file or directory. This value is expressed in UTC time.</returns>
        /// <remarks>If you subscribe to file notifications using the <see cref="FileSystemWatcher"/> class or a similar class, creation time will be reported as the earliest time associated with a file to provide compatibility across all file systems.</remarks>
        public static DateTime GetCreationTimeUtc(string path)
        {
            return new FileInfo(path).CreationTimeUtc;
        }
        #endregion
        #region File.GetLastAccessTime


        /// <summary>
        /// Returns the date and time that the specified file or directory was last accessed.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain access date and time information.</param>
        /// <returns>A <see cref="DateTime"/> structure set to the date and time that the specified file or directory was last accessed. This value is expressed in local time.</returns>
        public static DateTime GetLastAccessTime(string path)
        {
            return new FileInfo(path).LastAccessTime;
        }
        #endregion
        #region File.GetLastAccessTimeUtc


        /// <summary>
        /// Returns the date and time, in coordinated universal time (UTC), that the specified file or directory was last accessed.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain access date and time information.</param>
        /// <returns>A <see cref="DateTime"/> structure set to the date and time that the specified file or directory was last accessed. This value is expressed in UTC time.</returns>
        public static DateTime GetLastAccessTimeUtc(string path)
        {
            return new FileInfo(path).LastAccessTimeUtc;
        }
        #endregion
        #region File.GetLastWriteTime


        /// <summary>
        /// Returns the date and time that the specified file or directory was last written to.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain write date and time information.</param>
        /// <returns>A <see cref="DateTime"/> structure set to the date and time that the specified file or directory was last written to. This value is expressed in local time.</returns>
        /// <remarks>The <see cref="DateTime"/> value returned by this method varies based on the underlying file system. For example, when using the NTFS file system, files and directories will contain the last time that they were written to. On the FAT file system, the value is supported, but the granularity of the value is 2 seconds, rather than 100 nanoseconds.</remarks>
        public static DateTime GetLastWriteTime(string path)
        {
            return new FileInfo(path).LastWriteTime;
        }
        #endregion
        #region File.GetLastWriteTimeUtc


        /// <summary>
        /// Returns the date and time, in Coordinated Universal Time (UTC) format, that the specified file or directory was last written to.
        /// </summary>
        /// <param name="path">The file or directory for which to obtain write date and time information.</param>
        /// <returns>A <see cref="DateTime"/> structure set to the date and time that the specified file or directory was last written to. This value is expressed in UTC time.</returns>
        public static DateTime GetLastWriteTimeUtc(string path)
        {
            return new FileInfo(path).LastWriteTimeUtc;
        }
        #endregion
        #region File.Move


        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// </summary>
        /// <param name="source">The name of the file to move. Can include a relative or absolute path.</param>
        /// <param name="destination">The new path and name for the file.</param>
        public static bool Move(string source, string destination)
        {
            // The helper's result is returned unchanged, so a failed move shows up only in the
            // returned value.
            return Helpers.MoveFile(source, destination);
        }
        #endregion
        #region File.Open


        /// <summary>
        /// Opens a System.IO.FileStream on the specified path with read/write access.
        /// </summary>
        /// <param name="path">The file to open.</param>
        /// <param name="mode">A file mode value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
        /// <returns>A <see cref="FileStream"/> object on the specified path.</returns>
        public static FileStream Open(string path, Native.FileMode mode)
        {
            System.IO.FileAccess access = System.IO.FileAccess.ReadWrite;

            FileStream fs = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.ReadWrite, Native.FileShare.Read, mode), access);
            return fs;
        }


        /// <summary>
        /// Opens a System.IO.FileStream on the specified path with the specified mode and access.
        /// </summary>
        /// <param name="path">The file to open.</param>
        /// <param name="mode">A file mode value that specifies whether a file is created if one does not exist and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="access">A file access value that specifies the operations that can be performed on the file.</param>
        /// <returns>A System.IO.FileStream object on the specified path.</returns>
        public static FileStream Open(string path, Native.FileMode mode, Native.FileAccess access)
        {
            return new HandleFileStream(Helpers.CreateFile(path, access, Native.FileShare.Read, mode), (System.IO.FileAccess)access);
        }


        /// <summary>
        /// Opens a System.IO.FileStream on the specified path, with the specified mode and access with the specified sharing option.
        /// </summary>
        /// <param name="path">The file to open.</param>
        /// <param name="mode">A file mode value that specifies whether a file is created if one does not exist and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="access">A file access value that specifies the operations that can be performed on the file.</param>
        /// <param name="share">A file share value specifying the type of access other threads have to the file.</param>
        /// <returns>An open <see cref="System.IO.FileStream"/> object on the specified path, having the specified mode and the specified share option.</returns>
        public static FileStream Open(string path, Native.FileMode mode, Native.FileAccess access, Native.FileShare share)
        {
            return new HandleFileStream(Helpers.CreateFile(path, access, share, mode), (System.IO.FileAccess)access);
        }
        #endregion
        #region File.OpenRead


        /// <summary>
        /// Opens an existing file for reading.
        /// </summary>
        /// <param name="path">The file to be opened for reading.</param>
        /// <returns>A read-only <see cref="FileStream"/> on the specified path.</returns>
        public static FileStream OpenRead(string path)
        {
            return new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Read, Native.FileShare.ReadWrite, Native.FileMode.Open), System.IO.FileAccess.Read);
        }
        #endregion
        #region File.OpenText


        /// <summary>
        /// Opens an existing UTF-8 encoded text file for reading.
        /// </summary>
        /// <param name="path">The file to be opened for reading.</param>
        /// <returns>A <see cref="StreamReader"/> on the specified path.</returns>
        public static StreamReader OpenText(string path)
        {
            // Disposing the returned reader also closes its stream and handle. The reader detects
            // a byte order mark, with UTF-8 as the fallback.
            return new StreamReader(new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Read, Native.FileShare.ReadWrite, Native.FileMode.Open), System.IO.FileAccess.Read), Encoding.UTF8);
        }
        #endregion
        #region File.OpenWrite


        /// <summary>
        /// Opens an existing file or creates a new file for writing.
        /// </summary>
        /// <param name="path">The file to be opened for writing.</param>
        /// <returns>A <see cref="FileStream"/> object on the specified path with <see cref="System.IO.FileAccess.Write"/> access.</returns>
        public static FileStream OpenWrite(string path)
        {
            return new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Write, Native.FileShare.Read, Native.FileMode.Create), System.IO.FileAccess.Write);
        }
        #endregion
        #region File.ReadAllBytes


        /// <summary>
        /// Opens a binary file, reads the contents of the file into a byte array, and then closes the file. Should be used with caution on large files.
        /// </summary>
        /// <param name="path">The file to open for reading.</param>
        /// <returns>A byte array containing the contents of the file.</returns>
        public static byte[] ReadAllBytes(string path)
        {
            // The list grows block by block because the file length is never asked for up front.
            List<byte> rtn = new List<byte>();

            using (FileStream fs = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Read, Native.FileShare.ReadWrite, Native.FileMode.Open), System.IO.FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    byte[] buffer = new byte[1024];
                    int read = fs.Read(buffer, 0, buffer.Length);
                    // The loop continues only while a read fills the whole buffer, and the first
                    // shorter read ends it. For a 2500-byte file, two full reads add 2048 bytes
                    // here and the third read returns 452, which the tail copy below adds. For a
                    // 2048-byte file, the third read returns 0 and nothing more is added.
                    while (read.Equals(buffer.Length))
                    {
                        rtn.AddRange(buffer);
                        buffer = new byte[1024];
                        read = fs.Read(buffer, 0, buffer.Length);
                    }
                    // Only the first read bytes of the last buffer hold file data. Copying the
                    // whole buffer would append zero bytes past the end of the file.
                    if (read > 0)
                    {
                        for (int i = 0; i < read; i++)
                        {
                            rtn.Add(buffer[i]);
                        }
                    }

                    br.Close();
                }
                fs.Close();
                fs.Dispose();
            }
            // The list holds every byte and ToArray copies them once more, so the file's contents
            // are briefly held twice in memory.
            return rtn.ToArray();
        }
        #endregion
        #region File.ReadAllLines


        /// <summary>
        /// Reads the contents of a file into a string array.
        /// </summary>
        /// <param name="path">The file to be opened for reading</param>
        /// <returns>A string array containing the contents of the file, or null if the file is empty.</returns>
        /// <remarks>A file is opened, its contents read, and then the file is closed. The encoding is found by examining the beginning of the file for a byte order mark. If the encoding cannot be detected, UTF-8 is assumed.</remarks>
        public static string[] ReadAllLines(string path)
        {
            // UTF-8 is only the fallback. A byte order mark at the start of the file decides the
            // decoding instead.
            return ReadAllLines(path, Encoding.UTF8);
        }


        /// <summary>
        /// Reads the contents of a file into a string array, using the specified encoding.
        /// </summary>
        /// <param name="path">The file to be opened for reading</param>
        /// <param name="encoding">The encoding applied to the contents of the file.</param>
        /// <returns>A string array containing the contents of the file, or null if the file is empty.</returns>
        /// <remarks>A file is opened, its contents read, and then the file is closed.</remarks>
        public static string[] ReadAllLines(string path, Encoding encoding)
        {
            List<string> rtn = new List<string>();

            using (FileStream fs = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Read, Native.FileShare.ReadWrite, Native.FileMode.Open), System.IO.FileAccess.Read))
            {
                // This StreamReader constructor also looks for a byte order mark. A file with a
                // mark is decoded by that mark, and encoding applies only to content without one.
                using (StreamReader sr = new StreamReader(fs, encoding))
                {
                    // An empty file returns null rather than an empty array. A file holding only a
                    // line break is not at end of stream, so it yields one empty string.
                    if (sr.EndOfStream)
                    {
                        // These calls come before return because the closing calls further down
                        // are skipped on this path. The enclosing using blocks dispose both
                        // objects either way.
                        sr.Close();
                        sr.Dispose();
                        fs.Close();
                        fs.Dispose();
                        return null;
                    }
                    else
                    {
                        // Reading stops as soon as the stream is exhausted, so a trailing line
                        // break adds no extra empty entry. For example, "a\nb\n" gives two lines,
                        // not three.
                        do
                        {
                            rtn.Add(sr.ReadLine());
                        } while (!sr.EndOfStream);
                    }
                    sr.Close();
                    sr.Dispose();
                }
                fs.Close();
                fs.Dispose();
            }
            return rtn.ToArray();
        }
        #endregion
        #region File.ReadAllText


        /// <summary>
        /// Opens a text file, reads all text of the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to open for reading.</param>
        /// <returns>A string containing all text of the file.</returns>
        public static string ReadAllText(string path)
        {
            // UTF-8 is only the fallback here as well. A byte order mark in the file takes
            // precedence.
            return ReadAllText(path, Encoding.UTF8);
        }


        /// <summary>
        /// Opens a text file, reads all text of the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to open for reading.</param>
        /// <param name="encoding">The encoding applied to the contents of the file.</param>
        /// <returns>A string containing all text of the file.</returns>
        public static string ReadAllText(string path, Encoding encoding)
        {
            string rtn = null;

            using (FileStream fs = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Read, Native.FileShare.ReadWrite, Native.FileMode.Open), System.IO.FileAccess.Read))
            {
                // With a null encoding the reader falls back to UTF-8 and still detects a byte
                // order mark.
                using (StreamReader sr = encoding != null ? new StreamReader(fs, encoding) : new StreamReader(fs))
                {
                    // An empty file gives an empty string here, whereas ReadAllLines returns null
                    // for the same file.
                    rtn = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                }
                fs.Close();
                fs.Dispose();
            }
            return rtn;
        }
        #endregion
        #region File.SetAccessControl


        /// <summary>
        /// Applies access control list (ACL) entries described by a System.Security.AccessControl.FileSecurity object to the specified file.
        /// </summary>
        /// <param name="path">A file to add or remove access control list (ACL) entries from.</param>
        /// <param name="filesecurity">A System.Security.AccessControl.FileSecurity object that describes an ACL entry to apply to the file described by the path parameter.</param>
        public static void SetAccessControl(string path, FileSecurity filesecurity)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region File.SetAttributes


        /// <summary>
        /// Sets the specified <see cref="Native.FileAttributes"/> of the file on the specified path.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <param name="fileattributes">A bitwise combination of the enumeration values.</param>
        public static void SetAttributes(string path, Native.FileAttributes fileattributes)
        {
            new FileInfo(path).Attributes = fileattributes;
        }
        #endregion
        #region File.SetCreationTime


        /// <summary>
        /// Sets the date and time the file was created.
        /// </summary>
        /// <param name="path">The file for which to set the creation date and time information.</param>
        /// <param name="time">A <see cref="DateTime"/> containing the value to set for the creation date and time of path. This value is expressed in local time.</param>
        public static void SetCreationTime(string path, DateTime time)
        {
            new FileInfo(path).CreationTime = time;
        }
        #endregion
        #region File.SetCreationTimeUtc


        /// <summary>
        /// Sets the date and time, in coordinated universal time (UTC), that the file was created.
        /// </summary>
        /// <param name="path">The file for which to set the creation date and time information.</param>
        /// <param name="time">A <see cref="DateTime"/> containing the value to set for the creation date and time of path. This value is expressed in UTC time.</param>
        public static void SetCreationTimeUtc(string path, DateTime time)
        {
            new FileInfo(path).CreationTimeUtc = time;
        }
        #endregion
        #region File.SetLastAccessTime


        /// <summary>
        /// Sets the date and time that the specified file was last accessed.
        /// </summary>
        /// <param name="path">The file for which to set the access date and time information.</param>
        /// <param name="time">An System.DateTime containing the value to set for the last access date and time of path. This value is expressed in local time.</param>
        public static void SetLastAccessTime(string path, DateTime time)
        {
            new FileInfo(path).LastAccessTime = time;
        }
        #endregion
        #region File.SetLastAccessTimeUtc


        /// <summary>
        /// Sets the date and time, in coordinated universal time (UTC), that the specified file was last accessed.
        /// </summary>
        /// <param name="path">The file for which to set the access date and time information.</param>
        /// <param name="time">A System.DateTime containing the value to set for the last access date and time of path. This value is expressed in UTC time.</param>
        public static void SetLastAccessTimeUtc(string path, DateTime time)
        {
            new FileInfo(path).LastAccessTimeUtc = time;
        }
        #endregion
        #region File.SetLastWriteTime


        /// <summary>
        /// Sets the date and time that the specified file was last written to.
        /// </summary>
        /// <param name="path">The file for which to set the date and time information.</param>
        /// <param name="time">A <see cref="DateTime"/> containing the value to set for the last access and write time of path. This value is expressed in local time.</param>
        public static void SetLastWriteTime(string path, DateTime time)
        {
            new FileInfo(path).LastWriteTime = time;
        }
        #endregion
        #region File.SetLastWriteTimeUtc


        /// <summary>
        /// Sets the date and time, in coordinated universal time (UTC), that the specified file was last written to.
        /// </summary>
        /// <param name="path">The file for which to set the date and time information.</param>
        /// <param name="time">A <see cref="DateTime"/> containing the value to set for the last access and write time of path. This value is expressed in UTC time.</param>
        public static void SetLastWriteTimeUtc(string path, DateTime time)
        {
            new FileInfo(path).LastWriteTimeUtc = time;
        }
        #endregion
        #region File.WriteAllBytes


        /// <summary>
        /// Creates a new file, writes the specified byte array to the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to write to.</param>
        /// <param name="bytes">The bytes to write to the file.</param>
        public static void WriteAllBytes(string path, byte[] bytes)
        {
            using (FileStream fs = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Write, Native.FileShare.None, Native.FileMode.CreateNew), System.IO.FileAccess.Write))
            {
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    // Write(byte[]) emits the array as it is, with no length prefix. A null array
                    // throws before anything is written.
                    bw.Write(bytes);
                    // Closing the BinaryWriter also closes fs, so the Close and Dispose that
                    // follow do nothing further.
                    bw.Close();
                }
                fs.Close();
                fs.Dispose();
            }
        }
        #endregion
        #region File.WriteAllLines


        /// <summary>
        /// Creates a new file, writes a collection of strings to the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to write to.</param>
        /// <param name="contents">The lines to write to the file.</param>
        public static void WriteAllLines(string path, string[] contents)
        {
            // UTF-8 is fixed for this overload, so the new file starts with a byte order mark.
            WriteAllLines(path, contents, Encoding.UTF8);
        }


        /// <summary>
        /// Creates a new file, writes a collection of strings to the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to write to.</param>
        /// <param name="contents">The lines to write to the file.</param>
        /// <param name="encoding">Character encoding to encode contents with.</param>
        public static void WriteAllLines(string path, string[] contents, Encoding encoding)
        {
            using (FileStream fs = new HandleFileStream(Helpers.CreateFile(path, Native.FileAccess.Write, Native.FileShare.None, Native.FileMode.CreateNew), System.IO.FileAccess.Write))
            {
                // With Encoding.UTF8 the writer puts a byte order mark at the start of the file
                // because the stream begins at position 0. This happens even when contents is
                // empty.
                using (StreamWriter sw = new StreamWriter(fs, encoding))
                {
                    // A null contents array throws when enumerated, while a null element is
                    // written as an empty line. Each line ends with the writer's NewLine, which
                    // defaults to Environment.NewLine; for example, two lines give "a\r\nb\r\n".
                    foreach (string s in contents)
                    {
                        sw.WriteLine(s);
                    }
                    sw.Close();
                    sw.Dispose();
                }
                fs.Close();
                fs.Dispose();
            }
        }
        #endregion
        #region File.WriteAllText


        /// <summary>
        /// Creates a new file, writes the specified string to the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to open for writing.</param>
        /// <param name="contents">The string to write to the file.</param>
        public static void WriteAllText(string path, string contents)
        {
            // UTF-8 is fixed for this overload.
            WriteAllText(path, contents, Encoding.UTF8);
        }


        /// <summary>
        /// Creates a new file, writes the specified string to the file, and then closes the file.
        /// </summary>
        /// <param name="path">The file to open for writing.</param>
        /// <param name="contents">The string to write to the file.</param>
        /// <param name="encoding">Character encoding to encode contents with.</param>
        public static void WriteAllText(string path, string contents, Encoding encoding)
        {
            // System.IO.File.WriteAllText creates the file or replaces the contents of an existing
            // one.
            System.IO.File.WriteAllText(path, contents, encoding);
        }
        #endregion
    }
}
