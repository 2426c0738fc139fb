/*
 * Zips a file or a folder tree into an archive and extracts archives, using SharpZipLib streams.
 * Zip chooses the folder or the file routine by what the path is. The folder routine opens one
 * ZipOutputStream, the private ZipDirectory writes entries into it recursively, and the stream is
 * finished only after the whole tree is written. Both UnZip overloads read entries in order and
 * write each one below the target folder, skipping any entry whose resolved path falls outside it
 * according to IsInsideFolder. A null or empty password leaves the archive without a password.
 */
using System;
using System.IO;

using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 压缩文件帮助类。
    /// </summary>
    public class ZipHelper
    {
        #region 压缩文件
        /// <summary>
        ///  递归压缩文件夹的内部方法
        /// </summary>
        /// <param name="folderToZip">要压缩的文件夹路径</param>
        /// <param name="zipStream">压缩输出流</param>
        /// <param name="parentFolderName">此文件夹的上级文件夹</param>
        private static bool ZipDirectory(string folderToZip, ZipOutputStream zipStream, string parentFolderName)
        {
            // Writes a folder entry, then each file in the folder, then recurses into subfolders,
            // all into the shared stream. A file error sets the result to false but subfolders are
            // still zipped; a failed subfolder returns false at once.
            bool result = true;
            ZipEntry entry = null;
            FileStream fs = null;
            Crc32 crc32 = new Crc32();
            try
            {
                // Names are relative to the root: with parent "" and folder C:\data\logs this
                // gives logs/, and its subfolder sub gets parent logs, giving logs\sub/ on Windows
                // because Path.Combine joins with a backslash.
                string entryName = Path.Combine(parentFolderName, Path.GetFileName(folderToZip) + '/');
                entry = new ZipEntry(entryName);
                zipStream.PutNextEntry(entry);
                zipStream.Flush();

                string[] files = Directory.GetFiles(folderToZip);
                foreach (string file in files)
                {
                    // Each file is read whole into memory with one Read call, so memory use grows
                    // with the largest file.
                    fs = File.OpenRead(file);
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);

                    entry = new ZipEntry(Path.Combine(parentFolderName, Path.GetFileName(folderToZip) + '/' + Path.GetFileName(file)));
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;

                    fs.Close();

                    // Size and CRC are set on the entry before PutNextEntry, so they are known
                    // when its header is written.
                    crc32.Reset();
                    crc32.Update(buffer);

                    entry.Crc = crc32.Value;
                    zipStream.PutNextEntry(entry);

                    zipStream.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                if (entry != null)
                {
                    entry = null;
                }
                // These forced collections run after every folder, including each nested one.
                GC.Collect();
                GC.Collect(1);
            }

            // The subfolder listing is outside the try, so an error here propagates to the caller
            // instead of turning into false.
            string[] folders = Directory.GetDirectories(folderToZip);
            foreach (string folder in folders)
            {
                if (!ZipDirectory(folder, zipStream, Path.Combine(parentFolderName, Path.GetFileName(folderToZip))))
                {
                    return false;
                }
            }

            return result;
        }

        /// <summary>
        /// 递归压缩文件夹
        /// </summary>
        /// <param name="folderToZip">要压缩的文件夹路径</param>
        /// <param name="zipedFile">压缩文件完整路径</param>
        /// <param name="password">密码</param>
        /// <returns>是否压缩成功</returns>
        public static bool ZipDirectory(string folderToZip, string zipedFile, string password)
        {
            bool result = false;
            // A missing source folder returns false before any output file is created.
            if (!Directory.Exists(folderToZip))
                return result;

            // File.Create overwrites an existing archive; compression level 6 and the optional
            // password apply to every entry.
            ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipedFile));
            zipStream.SetLevel(6);
            if (!string.IsNullOrEmpty(password))
                zipStream.Password = password;


            result = ZipDirectory(folderToZip, zipStream, "");

            // Finish writes the archive's central directory, which the zip needs in order to be
            // readable.
            zipStream.Finish();
            zipStream.Close();

            return result;
        }

        /// <summary>
        /// 递归压缩文件夹
        /// </summary>
        /// <param name="folderToZip">要压缩的文件夹路径</param>
        /// <param name="zipedFile">压缩文件完整路径</param>
        /// <returns>是否压缩成功</returns>
        public static bool ZipDirectory(string folderToZip, string zipedFile)
        {
            return ZipDirectory(folderToZip, zipedFile, null);
        }

        /// <summary>
        /// 压缩单个文件
        /// </summary>
        /// <param name="fileToZip">要压缩的文件</param>
        /// <param name="zipedFile">压缩后的文件名</param>
        /// <param name="password">密码</param>
        /// <returns>压缩结果</returns>
        public static bool ZipFile(string fileToZip, string zipedFile, string password)
        {
            bool result = true;
            ZipOutputStream zipStream = null;
            FileStream fs = null;
            ZipEntry ent = null;

            // A missing source file returns false without creating the output.
            if (!File.Exists(fileToZip))
                return false;

            try
            {
                // The whole file is read into one buffer before the output file is created.
                fs = File.OpenRead(fileToZip);
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                fs.Close();

                fs = File.Create(zipedFile);
                zipStream = new ZipOutputStream(fs);
                if (!string.IsNullOrEmpty(password))
                    zipStream.Password = password;
                // The entry holds only the file name, so the archive contains no folder path.
                ent = new ZipEntry(Path.GetFileName(fileToZip));
                zipStream.PutNextEntry(ent);
                zipStream.SetLevel(6);

                zipStream.Write(buffer, 0, buffer.Length);

            }
            catch
            {
                result = false;
            }
            finally
            {
                // Finish and Close run even after a failure, so a partly written archive is still
                // closed; fs is closed separately for the case where zipStream was never created.
                if (zipStream != null)
                {
                    zipStream.Finish();
                    zipStream.Close();
                }
                if (ent != null)
                {
                    ent = null;
                }
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
            GC.Collect();
            GC.Collect(1);
            return result;
        }

        /// <summary>
        /// 压缩单个文件
        /// </summary>
        /// <param name="fileToZip">要压缩的文件</param>
        /// <param name="zipedFile">压缩后的文件名</param>
        /// <returns>压缩结果</returns>
        public static bool ZipFile(string fileToZip, string zipedFile)
        {
            return ZipFile(fileToZip, zipedFile, null);
        }
        /// <summary>
        /// 压缩文件或文件夹
        /// </summary>
        /// <param name="fileToZip">要压缩的路径</param>
        /// <param name="zipedFile">压缩后的文件名</param>
        /// <param name="password">密码</param>
        /// <returns>压缩结果</returns>
        public static bool Zip(string fileToZip, string zipedFile, string password)
        {
            bool result = false;
            // A folder takes priority over a file at the same path; a path that is neither returns
            // false.
            if (Directory.Exists(fileToZip))
                result = ZipDirectory(fileToZip, zipedFile, password);
            else if (File.Exists(fileToZip))
                result = ZipFile(fileToZip, zipedFile, password);

            return result;
        }
        /// <summary>
        /// 压缩文件或文件夹
        /// </summary>
        /// <param name="fileToZip">要压缩的路径</param>
        /// <param name="zipedFile">压缩后的文件名</param>
        /// <returns>压缩结果</returns>
        public static bool Zip(string fileToZip, string zipedFile)
        {
            return Zip(fileToZip, zipedFile, null);
        }
        #endregion

        #region 解压文件
        /// <summary>
        /// 解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="fileToUnZip">待解压的文件</param>
        /// <param name="zipedFolder">指定解压目标目录</param>
        /// <param name="password">密码</param>
        /// <returns>解压结果</returns>
        public static bool UnZip(string fileToUnZip, string zipedFolder, string password)
        {
            bool result = true;
            FileStream fs = null;
            ZipInputStream zipStream = null;
            ZipEntry ent = null;
            string fileName;

            if (!File.Exists(fileToUnZip))
                return false;

            // The target folder is created up front, even if the archive later proves unreadable.
            if (!Directory.Exists(zipedFolder))
                Directory.CreateDirectory(zipedFolder);

            try
            {
                zipStream = new ZipInputStream(File.OpenRead(fileToUnZip));
                if (!string.IsNullOrEmpty(password))
                {
                    zipStream.Password = password;
                }

                // Any exception stops the loop and makes the result false; files already written
                // stay on disk.
                while ((ent = zipStream.GetNextEntry()) != null)
                {
                    if (!string.IsNullOrEmpty(ent.Name))
                    {
                        // The entry name is combined with the target and its slashes are turned
                        // into backslashes before the containment check, so a name like ../x.txt
                        // resolves outside the target and is skipped.
                        string cstz = Path.Combine(zipedFolder, ent.Name);
                        cstz = cstz.Replace('/', '\\');//有些zip文件是以“/”来分隔文件夹，有些是以“\"
                        if (!IsInsideFolder(zipedFolder, cstz))
                        {
                            continue;
                        }

                        //在RAR等其它压缩文件貌似都是以“\”来分隔文件夹的，在window的文件系统中也是以“\"分隔文件夹的

                        int SlashIndex = ent.Name.LastIndexOf('/');
                        // For entry a/b.txt under C:\out, cstz is C:\out\a\b.txt, the folder
                        // C:\out\a\ is created and the file is written; for entry a/, cstz is
                        // C:\out\a\, dir equals cstz, and only the folder is created.
                        if (SlashIndex != -1 || cstz.EndsWith("\\"))
                        {
                            string dir = (SlashIndex != -1 ? cstz.Substring(0, cstz.LastIndexOf('\\')) : cstz) + "\\";

                            //生成解压目录
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }
                            if (dir == cstz) continue;
                        }
                        fs = File.Create(cstz);

                        // Copies the current entry in 2048-byte chunks; Read returns 0 at the end
                        // of that entry, not at the end of the archive.
                        byte[] buffer = new byte[2048];
                        while (true)
                        {
                            int size = zipStream.Read(buffer, 0, buffer.Length);
                            if (size <= 0) break;
                            fs.Write(buffer, 0, size);
                        }
                        fs.Close();
                    }
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                // fs may already have been closed in the loop; closing it again does nothing more.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                if (zipStream != null)
                {
                    zipStream.Close();
                    zipStream.Dispose();
                }
                if (ent != null)
                {
                    ent = null;
                }
                GC.Collect();
                GC.Collect(1);
            }
            return result;
        }

        /// <summary>
        /// 解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="fileToUnZip">待解压的文件</param>
        /// <param name="zipedFolder">指定解压目标目录</param>
        /// <returns>解压结果</returns>
        public static bool UnZip(string fileToUnZip, string zipedFolder)
        {
            // This overload takes no password and catches no exceptions, so an error propagates to
            // the caller, and true is returned only when every entry was processed.
            bool result = true;

            if (!File.Exists(fileToUnZip))
                return false;

            // The trailing backslash matters because the paths below are built by plain
            // concatenation of zipedFolder and the entry name.
            if (!zipedFolder.EndsWith("\\"))
            {
                zipedFolder = zipedFolder + "\\";
            }
            if (!Directory.Exists(zipedFolder)) //Am to make sure the floder was creted firstly;
            {
                Directory.CreateDirectory(zipedFolder);
            }

            using (ZipInputStream s = new ZipInputStream(File.OpenRead(fileToUnZip)))
            {
                ZipEntry theEntry;

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    string cstz = Path.Combine(zipedFolder, theEntry.Name).Replace('/', '\\');
                    // Both forms of the path are checked: the combined and normalised path, and
                    // the concatenated one that is actually created.
                    if (!IsInsideFolder(zipedFolder, cstz) || !IsInsideFolder(zipedFolder, zipedFolder + theEntry.Name))
                    {
                        continue;
                    }
                    // For a/b.txt, directoryName is a and that folder is created first; an entry
                    // ending in / has an empty file name and only produces its folder.
                    if (!string.IsNullOrEmpty(directoryName))
                    {
                        Directory.CreateDirectory(zipedFolder + directoryName);
                    }

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        using (FileStream streamWriter = File.Create(zipedFolder + theEntry.Name))
                        {
                            int size;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Both paths are made absolute, and the root gets a trailing separator so that C:\out does
        /// not match C:\output\x; the comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
