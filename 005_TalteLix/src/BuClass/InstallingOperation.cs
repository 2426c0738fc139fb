/*
 * Performs the main installation on a background thread: copies the program's own folder into
 * SetupCbs.InstallPath with progress reporting, then runs a fixed sequence of system setup steps.
 * StartInstall fills an InstallPar and keeps the UI dispatcher in a field, because the copy and
 * system-folder steps stop to ask Abort, Retry or Ignore through blocking dialogs on that
 * dispatcher. mainMethord totals the bytes, copies folders then files, writes the byte-shifted
 * uninstall list, copies listed DLLs to the system directory, registers others and calls the
 * SetupCbs steps before reporting 100. Any exception is logged and rethrown on the UI thread, and
 * an Abort arrives there with ExitApp in its InnerException chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using System.Windows;
using System.IO;
using System.Threading;
using TalteLix;
using Microsoft.Win32;
using System.Windows.Forms;

namespace TalteLix.BuClass
{
    /// <summary>
    /// State shared between StartInstall and the worker thread; the four str fields are passed on
    /// to SetupCbs.DeleteOldCBSFile.
    /// </summary>
    public class InstallPar
    {
        public string sourcePath;
        public string fp_destinationPath;
        public InstallingCallBack callBackMe_CopyingCallBack;
        /// <summary>
        /// Byte total from computFolder; copyedLenth grows after each copied or ignored file.
        /// </summary>
        public long totllLenth;
        public long copyedLenth;
        public Dispatcher UiThread;
        public string strDeskPath;
        public string strProgramPath;
        public string strproStartDirName;
        public string strShortcutNameItem;
    }

    class InstallingOperation
    {
        /// <summary>
        /// UI dispatcher for the blocking dialogs raised from the worker; set only by StartInstall,
        /// so the copy and DLL methods need StartInstall to have run first.
        /// </summary>
        private Dispatcher dispatcher;

        /// <summary>
        /// Returns right after starting the worker; fp_installingCallBack is called on the worker
        /// thread, with at most 99 during copying and 100 only when every step has finished.
        /// </summary>
        public void StartInstall(Dispatcher UiThread, InstallingCallBack fp_installingCallBack, SetupCbs.FilePathPar filepath)
        {
            InstallPar fp_par = new InstallPar();

            fp_par.totllLenth = 0;
            fp_par.copyedLenth = 0;
            fp_par.fp_destinationPath = SetupCbs.InstallPath;
            fp_par.sourcePath = AppDomain.CurrentDomain.BaseDirectory;
            fp_par.callBackMe_CopyingCallBack = fp_installingCallBack;
            fp_par.strDeskPath = filepath.tDeskPath;
            fp_par.strProgramPath = filepath.tProgramPath;
            fp_par.strproStartDirName = filepath.proStartDirName;
            fp_par.strShortcutNameItem = filepath.tShortcutNameItem;

            // The field serves the Retry/Ignore/Abort dialogs, the parameter the error rethrow in
            // mainMethord.
            this.dispatcher = fp_par.UiThread = UiThread;

            Thread fp_thread = new Thread(new ParameterizedThreadStart(mainMethord));
            fp_thread.Start(fp_par);

        }

        private void mainMethord(object par)
        {
            InstallPar tPar = (InstallPar)par;
            try
            {
                // The source is the running program's base folder, so the installer copies
                // whatever sits alongside it.
                string tSourcePath = AppDomain.CurrentDomain.BaseDirectory;
                string tDestinationPath = SetupCbs.InstallPath;

                string tSlash = string.Empty;

                StringBuilder uninstallStr = new StringBuilder();

                if (!Directory.Exists(tSourcePath))
                {
                    throw new Exception("安装源地址非法");
                }
                if (!Directory.Exists(tDestinationPath))
                {
                    Directory.CreateDirectory(tDestinationPath);
                }
                long tTotllLenth = 0;
                computFolder(new DirectoryInfo(tSourcePath), ref tTotllLenth);

                tPar.totllLenth = tTotllLenth;

                DirectoryInfo fp_DiSource = new DirectoryInfo(tSourcePath);
                DirectoryInfo[] tAllDi = fp_DiSource.GetDirectories();
                foreach (DirectoryInfo fp_di in tAllDi)
                {
                    // A top-level folder with this name is neither copied nor listed, but
                    // computFolder still counted its bytes, so copy progress then ends below 99
                    // before the final 100.
                    if (fp_di.Name == "DigiCert")
                    {
                        continue;
                    }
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

                    // The bool result is not checked; failures below arrive as exceptions instead.
                    CopyDirectory(new DirectoryInfo(str), new DirectoryInfo(tDestinationPath), tPar);
                }

                FileInfo[] tFileInfo = fp_DiSource.GetFiles();
                foreach (FileInfo fp_file in tFileInfo)
                {
                    uninstallStr.Append(tSlash + fp_file.Name + "\\");

                    CopyFile(fp_file, tDestinationPath, tPar);

                }

                // These steps follow all copying in this order; moveFileToSys32 reads from
                // InstallPath\Bin, which the copy has just filled, and regDll looks for its DLLs
                // in the system directory, where moveFileToSys32 has just copied the ones it
                // lists.
                genUninstallFile(uninstallStr.ToString());
                SetupCbs.CopyLicense();
                moveFileToSys32();//move Dll form Bin to System32
                regDll();
                SetupCbs.WriteReg();


                SetupCbs.WriteUninstallReg();

                SetupCbs.SetWebbrwserMode();

                SetupCbs.DelFilesToBeDownloaded();

                SetupCbs.SetIeSLT();
                SetupCbs.SetMaxMaxConnections();

                SetupCbs.DeleteOldCBSFile(tPar.strDeskPath, tPar.strProgramPath, tPar.strproStartDirName, tPar.strShortcutNameItem);
                SetupCbs.ImportCertificate();

                // Reached only when every step succeeded.
                tPar.callBackMe_CopyingCallBack(100);
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("mainMethord():" + e.Message);
                // Rethrown on the UI thread so it reaches the application's dispatcher
                // unhandled-exception handling; the worker thread itself then ends normally.
                tPar.UiThread.BeginInvoke(DispatcherPriority.Normal, (Action)(() => { throw e; }));
            }
        }

        /// <summary>
        /// Each byte of the default-encoded text gets 50 added, wrapping past 255, so 200 becomes
        /// 250 and 220 becomes 14. Failures are only logged, and installation continues without the
        /// file.
        /// </summary>
        private void genUninstallFile(string fp_str)
        {
            try
            {
                byte[] uninstallBytes2 = System.Text.Encoding.Default.GetBytes(fp_str);
                for (int k = 0; k < uninstallBytes2.Length; k++)
                {
                    uninstallBytes2[k] = (byte)(uninstallBytes2[k] + 50);
                }
                FileStream uninstallStream = new FileStream(SetupCbs.InstallPath + "Uninstall.un", System.IO.FileMode.Create);
                uninstallStream.Write(uninstallBytes2, 0, uninstallBytes2.Length);
                uninstallStream.Flush();
                uninstallStream.Close();
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("genUninstallFile():" + e.Message);
            }

        }

        /// <summary>
        /// Recreates fp_sourceDi by name under fp_destinationDi, whose FullName must end in a
        /// backslash, copies its files, then recurses into subfolders. It returns true whenever it
        /// returns; any failure, including an Abort from CopyFile, is rethrown wrapped, so each
        /// nesting level adds a wrapper and ExitApp sits deeper in the InnerException chain.
        /// </summary>
        private bool CopyDirectory(DirectoryInfo fp_sourceDi, DirectoryInfo fp_destinationDi, InstallPar fp_CopyMethrodPar)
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
                    CopyFile(file, fp_destinationPath, fp_CopyMethrodPar);
                }

                DirectoryInfo[] fp_allDi = fp_sourceDi.GetDirectories();
                foreach (DirectoryInfo di in fp_allDi)
                {
                    string str;
                    if (di.FullName[di.FullName.Length - 1] != '\\')
                    {
                        str = di.FullName + '\\';
                    }
                    else
                    {
                        str = di.FullName;
                    }
                    CopyDirectory(new DirectoryInfo(str), new DirectoryInfo(fp_destinationPath), fp_CopyMethrodPar);
                }

                return true;
            }
            catch (Exception e)
            {
                throw new Exception("拷贝文件夹时异常", e);
            }
        }

        private bool CopyFile(FileInfo fp_fileInfo, string fp_desPath, InstallPar fp_CopyMethrodPar)
        {
            try
            {
                // Skipped without progress, matching computFolder, which leaves them out of the
                // total.
                if (fp_fileInfo.Name == "Setup.exe" || fp_fileInfo.Name == "Setup.xml")
                {
                    return true;
                }
                // Loops until the copy succeeds or the user decides: Retry tries again, Ignore
                // moves on, and any other answer throws ExitApp.
                while (true)
                {
                    try
                    {
                        fp_fileInfo.CopyTo(fp_desPath + fp_fileInfo.Name, true);
                        break;
                    }
                    catch (Exception ex)
                    {
                        
                        // Invoke blocks the worker until the user answers on the UI thread.
                        DialogResult msgResult = (DialogResult)this.dispatcher.Invoke((Func<DialogResult>)(() => System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand)));
                        if (msgResult == DialogResult.Retry)
                        {
                            continue;
                        }
                        else  if(msgResult == DialogResult.Ignore)
                        {
                            break;
                        }
                        else
                        {
                            throw new Exception("ExitApp", ex);
                        }
                    }

                }
                // An ignored file still adds its length, so progress keeps moving toward the
                // total.
                fp_CopyMethrodPar.copyedLenth = fp_CopyMethrodPar.copyedLenth + fp_fileInfo.Length;
                // Example: 500 of 1000 bytes gives 50 and is reported as 49; a truncated 0 is kept
                // at 0 rather than sent as -1.
                int fp_progressInt = (int)(fp_CopyMethrodPar.copyedLenth * 1.0 / fp_CopyMethrodPar.totllLenth * 100);
                fp_CopyMethrodPar.callBackMe_CopyingCallBack((fp_progressInt - 1) < 0 ? 0 :( fp_progressInt -1 )); //预留 1 % 空间给之后的操作
                return true;

            }
            catch (Exception e)
            {
                // Wraps every failure, ExitApp included, so callers see this message outermost.
                throw new Exception("拷贝文件时异常", e);
            }
        }

        /// <summary>
        /// Counts the same bytes the copy step moves: every file under fp_dic except Setup.exe and
        /// Setup.xml, recursively. A folder that cannot be read is logged and its remaining entries
        /// are not counted.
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
        /// Copies each DLL named in the semicolon list at Setup/System32 from InstallPath\Bin into
        /// the system directory, overwriting. Entries are trimmed and empty ones dropped, so "
        /// a.dll ; ;b.dll" gives a.dll and b.dll. A listed file missing from Bin throws at once.
        /// </summary>
        private void moveFileToSys32()
        {
            try
            {
                string needToMoveSys32 = SetupCbs.GetValue("Setup/System32", string.Empty);
                string noErrorSys32 = SetupCbs.GetValue("Setup/NoError", string.Empty);
                string[] Sys32s = needToMoveSys32.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                string SysFullname = System.Environment.SystemDirectory + "\\";
                foreach (string dll in Sys32s)
                {
                    string dllFilename = SetupCbs.InstallPath + "Bin\\" + dll.Trim();
                    if (!File.Exists(dllFilename))
                    {
                        throw new Exception("sys32文件丢失");
                    }

                    while (true)
                    {
                        try
                        {
                            File.Copy(dllFilename, SysFullname + dll.Trim(), true);
                            break;
                        }
                        catch (Exception ex)
                        {
                            FileInfo srcFi = new FileInfo(dllFilename), desFi = new FileInfo(SysFullname + dll.Trim());
                            // A DLL passes over its copy error only when its name occurs in the
                            // raw Setup/NoError text, a substring test, and the Bin file and the
                            // system-directory file have equal sizes; if the target does not
                            // exist, reading its Length throws and the step fails through the
                            // outer catch.
                            if (!noErrorSys32.Equals(string.Empty) && noErrorSys32.IndexOf(dll.Trim())>-1 && srcFi.Length == desFi.Length)
                            {
                                LogHelper.WriteExceptionLog("moveFileToSys32" + ex.Message + "\r\n" + ex.StackTrace);
                                break;
                            }
                            // Same Retry, Ignore and Abort handling as CopyFile.
                            DialogResult msgResult = (DialogResult)this.dispatcher.Invoke((Func<DialogResult>)(() => System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand)));
                            if (msgResult == DialogResult.Retry)
                            {
                                continue;
                            }
                            else if (msgResult == DialogResult.Ignore)
                            {
                                break;
                            }
                            else
                            {
                                throw new Exception("ExitApp", ex);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Wraps everything, including ExitApp and the missing-file error.
                throw new Exception("移动sys32文件异常", e);
            }
        }

        /// <summary>
        /// Registers each DLL in the semicolon list at Setup/Reg by its system-directory path
        /// through SetupCbs.RegDll_reg32. On a false result an OK/Cancel dialog appears on the UI
        /// thread: OK moves to the next DLL, Cancel throws ExitApp, which the catch wraps.
        /// </summary>
        private void regDll()
        {
            try
            {
                string needToRegDll = SetupCbs.GetValue("Setup/Reg", string.Empty);
                string[] regDlls = needToRegDll.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                string SysFullname = System.Environment.SystemDirectory + "\\";
                foreach (string dll in regDlls)
                {
                    if (!SetupCbs.RegDll_reg32(SysFullname + dll.Trim()))
                    {
                        MessageBoxResult msgResult = (MessageBoxResult)this.dispatcher.Invoke((Func<MessageBoxResult>)(() => System.Windows.MessageBox.Show("Regedit dll fail,click 'OK' to continue setup,click 'Cancel' to exit setup", "Error", MessageBoxButton.OKCancel)));
                        if (msgResult != MessageBoxResult.OK)
                        {
                            throw new Exception("ExitApp");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("注册Dll异常", e);
            }
        }
    }
}
