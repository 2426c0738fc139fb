/*
 * Copies the contents of a source folder into a destination folder on a background thread,
 * reporting percent progress and errors through callbacks, then writes an uninstall list.
 * CopyFile_allFileToDic packs its arguments into a CopyPar and starts copyFileMethord on a new
 * thread. That method totals the bytes with computFolder, copies each top-level subfolder through
 * the recursive CopyDirectory, then each top-level file through CopyFile. CopyPar is the shared
 * state: CopyFile adds to copyedLenth and divides by totllLenth for the percent. Files named
 * Setup.exe or Setup.xml are left out of both the total and the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Threading;

namespace TalteLix.BuClass
{
    class FileOperation
    {
        /// <summary>
        /// Per-run state handed to the worker thread; totllLenth is fixed before copying starts and
        /// copyedLenth only grows as files are copied.
        /// </summary>
        public class CopyPar
        {
            public string sourcePath;
            public string fp_destinationPath;
            public CopyingCallBack callBackMe_CopyingCallBack;
            public CopyException callBackMe_CopyException;
            public double totllLenth;
            public double copyedLenth;

            public Dispatcher UiThread;
        }

        /// <summary>
        /// Returns as soon as the thread starts; the caller learns of progress and errors only
        /// through the two callbacks, which are called on the worker thread. The catch here covers
        /// only setup and thread start, not copy failures.
        /// </summary>
        public void CopyFile_allFileToDic(string fp_sourcePath, string fp_destinationPath, CopyingCallBack callBackMe, CopyException fp_callBackMeCopyComplete)
        {
            try
            {
                CopyPar fp_par = new CopyPar();
                fp_par.callBackMe_CopyingCallBack = callBackMe;
                fp_par.sourcePath = fp_sourcePath;
                fp_par.fp_destinationPath = fp_destinationPath;
                fp_par.callBackMe_CopyException = fp_callBackMeCopyComplete;

                // A new Thread is a foreground thread by default, so the process stays alive until
                // copying ends.
                Thread fp_thread = new Thread(new ParameterizedThreadStart(copyFileMethord));
                fp_thread.Start(fp_par);
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("CopyFile_allFileToDic():" + e.Message);
            }
        }

        /// <summary>
        /// Adds the size of every file under fp_dic, recursing into subfolders, into fp_lenth,
        /// skipping the two setup files so the total matches what CopyFile copies. Example: a.dll
        /// of 300 bytes, sub\b.dat of 700 bytes and Setup.exe give 1000. An exception in one folder
        /// is logged and stops the count for that folder's remaining entries.
        /// </summary>
        private void computFolder(DirectoryInfo fp_dic, ref long fp_lenth)
        {
            try
            {
                FileInfo[] fp_files = fp_dic.GetFiles();
                foreach (FileInfo fp_file in fp_files)
                {
                    if (fp_file.Name != "Setup.exe" && fp_file.Name != "Setup.xml")
                    {
                        fp_lenth = fp_lenth + fp_file.Length;
                    }
                }
                DirectoryInfo[] fp_dics = fp_dic.GetDirectories();
                foreach (DirectoryInfo fp_dics_ in fp_dics)
                {
                    computFolder(fp_dics_, ref fp_lenth);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("computFolder():" + e.Message);
            }
        }

        /// <summary>
        /// Recreates fp_sourceDi by name inside fp_destinationDi, then copies its files and its
        /// subfolders into it. The name is appended directly to fp_destinationDi.FullName, which
        /// therefore has to end in a backslash: destination C:\App\ and folder Bin give
        /// C:\App\Bin\. Returns false on the first failure, and the caller then stops too.
        /// </summary>
        private bool CopyDirectory(DirectoryInfo fp_sourceDi, DirectoryInfo fp_destinationDi, CopyPar fp_CopyMethrodPar)
        {
            try
            {
                string fp_sourcePath = fp_sourceDi.Name;

                string fp_destinationPath = fp_destinationDi.FullName + fp_sourcePath + '\\';

                if (!Directory.Exists(fp_destinationPath))
                {
                    Directory.CreateDirectory(fp_destinationPath);
                }

                FileInfo[] fp_allFile = fp_sourceDi.GetFiles();
                foreach (FileInfo file in fp_allFile)
                {
                    if (!CopyFile(file, fp_destinationPath, fp_CopyMethrodPar))
                    {
                        // Each level that sees false reports again, and CopyFile may already have
                        // reported the real message, so one failure can reach the exception
                        // callback several times.
                        fp_CopyMethrodPar.callBackMe_CopyException("拷贝文件异常！");
                        return false;
                    }
                }

                DirectoryInfo[] fp_allDi = fp_sourceDi.GetDirectories();
                foreach (DirectoryInfo di in fp_allDi)
                {
                    string str;
                    // Gives the subfolder path a trailing backslash before recursing.
                    if (di.FullName[di.FullName.Length - 1] != '\\')
                    {
                        str = di.FullName + '\\';
                    }
                    else
                    {
                        str = di.FullName;
                    }
                    // The new destination is the folder just created, which ends in a backslash,
                    // so the next level can append its own name.
                    if (!CopyDirectory(new DirectoryInfo(str), new DirectoryInfo(fp_destinationPath), fp_CopyMethrodPar))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("CopyDirectory():" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies one file into fp_desPath, overwriting any existing copy, then updates progress;
        /// fp_desPath must end in a backslash since the file name is appended directly. Setup.exe
        /// and Setup.xml count as success without copying. A null file or missing destination
        /// folder returns false with no callback, while a copy error goes to the exception
        /// callback.
        /// </summary>
        private bool CopyFile(FileInfo fp_fileInfo, string fp_desPath, CopyPar fp_CopyMethrodPar)
        {
            try
            {
                if (fp_fileInfo != null && Directory.Exists(fp_desPath))
                {
                    if (fp_fileInfo.Name == "Setup.exe" || fp_fileInfo.Name == "Setup.xml")
                    {
                        return true;
                    }
                    try
                    {
                        FileInfo file_info = fp_fileInfo.CopyTo(fp_desPath + fp_fileInfo.Name, true);
                        if (file_info != null)
                        {
                            fp_CopyMethrodPar.copyedLenth = fp_CopyMethrodPar.copyedLenth + fp_fileInfo.Length;
                            // The percent is truncated: 333 of 1000 bytes gives 33.
                            int fp_progressInt = (int)(fp_CopyMethrodPar.copyedLenth / fp_CopyMethrodPar.totllLenth * 100);
                            fp_CopyMethrodPar.callBackMe_CopyingCallBack(fp_progressInt);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        fp_CopyMethrodPar.callBackMe_CopyException(e.Message);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("CopyFile():" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. A missing source throws, the destination is created if
        /// needed, the byte total is set, then top-level folders are copied before top-level files,
        /// stopping at the first failure with an exception callback.
        /// </summary>
        private void copyFileMethord(object fp_par)
        {
            try
            {
                StringBuilder uninstallStr = new StringBuilder();
                string tSlash = string.Empty;

                CopyPar fp_CopyMethrodPar = fp_par as CopyPar;
                string tSourcePath = fp_CopyMethrodPar.sourcePath;
                if (!Directory.Exists(tSourcePath))
                {
                    throw new Exception("配置文件异常，安装文件路径非法");
                }
                string tDestinationPath = fp_CopyMethrodPar.fp_destinationPath;
                if (!Directory.Exists(tDestinationPath))
                {
                    Directory.CreateDirectory(tDestinationPath);
                }
                long tTotllLenth = 0;
                // Must run before any copy so CopyFile's percent has its denominator.
                computFolder(new DirectoryInfo(tSourcePath), ref tTotllLenth);

                fp_CopyMethrodPar.totllLenth = tTotllLenth;

                DirectoryInfo fp_DiSource = new DirectoryInfo(tSourcePath);
                DirectoryInfo[] tAllDi = fp_DiSource.GetDirectories();

                foreach (DirectoryInfo fp_di in tAllDi)
                {
                    // tSlash stays empty, so entries are joined only by their trailing
                    // backslashes: folders Bin and Data and file a.txt give Bin\Data\a.txt\. Only
                    // top-level names are listed.
                    uninstallStr.Append(tSlash + fp_di.Name + "\\");
                    string str;
                    if (fp_di.FullName[fp_di.FullName.Length - 1] != '\\')
                    {
                        str = fp_di.FullName + '\\';
                    }
                    else
                    {
                        str = fp_di.FullName;
                    }
                    if (!CopyDirectory(new DirectoryInfo(str), new DirectoryInfo(tDestinationPath), fp_CopyMethrodPar))
                    {
                        fp_CopyMethrodPar.callBackMe_CopyException("拷贝文件异常！");
                        return;
                    }
                }

                FileInfo[] tFileInfo = fp_DiSource.GetFiles();

                foreach (FileInfo fp_file in tFileInfo)
                {
                    uninstallStr.Append(tSlash + fp_file.Name + "\\");

                    if (!CopyFile(fp_file, tDestinationPath, fp_CopyMethrodPar))
                    {
                        fp_CopyMethrodPar.callBackMe_CopyException("拷贝文件异常！");
                        return;
                    }
                }

                // Encoded with the default encoding, then each byte is raised by 50 with
                // wraparound past 255, so 66 becomes 116 and 230 becomes 24.
                byte[] uninstallBytes2 = System.Text.Encoding.Default.GetBytes(uninstallStr.ToString());
                for (int k = 0; k < uninstallBytes2.Length; k++)
                {
                    uninstallBytes2[k] = (byte)(uninstallBytes2[k] + 50);
                }
                // FileMode.Create replaces any earlier list; InstallPath is concatenated directly,
                // so it needs a trailing backslash.
                FileStream uninstallStream = new FileStream(SetupCbs.InstallPath + "Uninstall.un", System.IO.FileMode.Create);
                uninstallStream.Write(uninstallBytes2, 0, uninstallBytes2.Length);
                uninstallStream.Flush();
                uninstallStream.Close();
            }
            catch (Exception fp_e)
            {
                // With UiThread null the error goes to the exception callback; otherwise it is rethrown on
                // the UI thread so the app's unhandled-exception handler shows it.
                if (((CopyPar)fp_par).UiThread != null)
                {
                    ((CopyPar)fp_par).UiThread.BeginInvoke(DispatcherPriority.Normal, (Action)(() => { throw fp_e; }));
                }
                else if (((CopyPar)fp_par).callBackMe_CopyException != null)
                {
                    ((CopyPar)fp_par).callBackMe_CopyException(fp_e.Message);
                }
            }
        }

        /// <summary>
        /// Queues fp_ex to be thrown on fp_dpt's thread, where the dispatcher's unhandled-exception
        /// handling sees it; BeginInvoke returns at once, so the caller continues.
        /// </summary>
        private void ThrowException(Dispatcher fp_dpt, Exception fp_ex)
        {
            fp_dpt.BeginInvoke(DispatcherPriority.Normal, (Action)(() => { throw fp_ex; }));
        }
    }
}
