/*
 * Loads Setup.xml from the application's base directory once, in the static constructor, and
 * answers lookups relative to the root element's child named by currentLanguage. currentLanguage
 * is set only by ChangeLanguage or GetSystemLanguage, so one of them must run before GetValue,
 * IsInstalled, RunSoft, WriteReg, WriteUninstallReg, CreateShortcut or GetProtos. Before that, the
 * null language concatenates as an empty string and the XPath no longer goes through a language
 * element. Callers set InstallPath and LicensePath; InstallPath replaces the "_$InstallingPath"
 * placeholder in XML text and anchors the license, icon and shortcut paths. The install steps turn
 * XML subtrees into registry keys, create .lnk and .url shortcuts through the Windows Script Host,
 * import .cer files into LocalMachine certificate stores and adjust Internet Settings values,
 * while StartInstall passes the actual installation to InstallingOperation.
 */
using System;

using System.Collections.Generic;


using System.Text;

using System.Xml;

using Microsoft.Win32;

using System.IO;

using System.Diagnostics;

using System.Security.Cryptography.X509Certificates;

using TalteLix.BuClass;

using IWshRuntimeLibrary;

using System.Runtime.InteropServices;


namespace TalteLix

{
    /// <summary>
    /// Every member is static, so the configuration, the current language and the paths are one
    /// shared set per AppDomain, seen by every caller.
    /// </summary>
    public class SetupCbs

    {

        /// <summary>
        /// Full path of a license file chosen by the caller; CopyLicense copies it into the Bin
        /// folder under InstallPath as license.dat.
        /// </summary>
        public static string LicensePath { get; set; }

        /// <summary>
        /// Resolved once, against the AppDomain base directory, in the static constructor; changing
        /// it later has no effect.
        /// </summary>
        private static string configPath = "Setup.xml";

        /// <summary>
        /// Holds "CHS", "CHSBIG5" or "ENG" once ChangeLanguage or GetSystemLanguage has run, and
        /// null before that.
        /// </summary>
        private static string currentLanguage;

        /// <summary>
        /// RunSoft, WriteUninstallReg and CreateShortcut read its last character, so it must be
        /// non-empty there. CopyLicense and DelFilesToBeDownloaded append subfolder names directly,
        /// so for them it must already end with a backslash.
        /// </summary>
        public static string InstallPath { get; set; }

        /// <summary>
        /// Both stay null when loading fails, so every later lookup throws and is then wrapped or
        /// logged by the calling method.
        /// </summary>
        private static XmlDocument xmlDoc;

        private static XmlNode rootNode;

        private static bool isException = false;

        /// <summary>
        /// Cached result of the last IsInstalled call; Installed reports false until IsInstalled
        /// has run at least once.
        /// </summary>
        private static bool isInstalled;



        /// <summary>
        /// Set to an empty string after a successful load and to the exception message after a
        /// failed one, so the UI can check it through IsLoadXml before calling any lookup.
        /// </summary>
        private static string exception_load;



        /// <summary>
        /// Relative to InstallPath\SysData; DelFilesToBeDownloaded removes this file.
        /// </summary>
        private static string fDownName = "FilesToBeDownloaded.txt";



        /// <summary>
        /// Reads the cached flag only; it does not touch the registry.
        /// </summary>
        public static bool Installed

        {

            get { return isInstalled; }

        }



        /// <summary>
        /// Null until a language has been chosen; callers read it, for example, to pass into
        /// GetValue_lagnguageText.
        /// </summary>
        public static string CurrentLanguage

        {

            get { return currentLanguage; }

        }



        /// <summary>
        /// Returns a string, not a bool: an empty string means Setup.xml loaded, and any other
        /// value is the load error message.
        /// </summary>
        public static string IsLoadXml

        {

            get { return SetupCbs.exception_load; }

        }



        /// <summary>
        /// Paths of a previous installation's shortcuts, matching the four parameters of
        /// DeleteOldCBSFile; StartInstall passes the object on unchanged to InstallingOperation.
        /// </summary>
        public class FilePathPar

        {

            public string tDeskPath;

            public string tProgramPath;

            public string proStartDirName;

            public string tShortcutNameItem;

        }



        /// <summary>
        /// Chooses the icon CreateShortcut gives to .lnk files: DeskLnkTT.ico when true,
        /// DeskLnk7.ico otherwise.
        /// </summary>
        private static bool iscbstt = false;

        public static bool IsCBSTT

        {

            get { return iscbstt; }

            set { iscbstt = value; }

        }

        /// <summary>
        /// Runs once, before the first use of any static member. It catches every failure and logs
        /// it instead of throwing, because an exception escaping a static constructor makes the
        /// whole type unusable for the rest of the AppDomain.
        /// </summary>
        static SetupCbs()

        {

            try

            {

                string a = AppDomain.CurrentDomain.BaseDirectory;

                // Adds a trailing backslash so configPath can be appended directly; an empty base
                // directory would throw here and end up in the catch.
                if (a[a.Length - 1] != '\\')

                {

                    a += '\\';

                }

                xmlDoc = new XmlDocument();

                xmlDoc.Load(a + configPath);

                rootNode = xmlDoc.DocumentElement;

                SetupCbs.exception_load = string.Empty;

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("SetupCbs():" + ex.Message);

                SetupCbs.exception_load = ex.Message;

            }

        }



        /// <summary>
        /// A null fp_attri returns an empty string without touching the XML. An empty fp_attri
        /// returns the node's text, and any other value returns that attribute's value. A missing
        /// node or attribute raises a NullReferenceException inside the try, which reaches the
        /// caller as the wrapped 配置文件异常 exception. Example: with currentLanguage "ENG",
        /// GetValue("Setup/OldReg", "") returns the text of ENG/Setup/OldReg.
        /// </summary>
        public static string GetValue(string fp_path, string fp_attri)

        {

            if (fp_attri == null)

            {

                return string.Empty;

            }

            try

            {

                if (fp_attri == string.Empty)

                {

                    return rootNode.SelectSingleNode(currentLanguage + "/" + fp_path).InnerText;

                }

                else

                {

                    return rootNode.SelectSingleNode(currentLanguage + "/" + fp_path).Attributes[fp_attri].Value;

                }

            }

            catch (Exception ex)

            {

                throw new Exception("配置文件异常", ex);

            }

        }



        /// <summary>

        /// 从配置文件中查找指定语言属性

        /// </summary>

        /// <param name="fp_language">语言名称</param>

        /// <param name="fp_attri">属性名称</param>

        /// <returns>属性值</returns>

        public static string GetValue_lagnguageText(string fp_language, string fp_attri)

        {

            // Unlike GetValue, it ignores currentLanguage and reads the attribute straight off the
            // named language element, so text from a language other than the current one can be
            // read. Null or empty arguments give an empty string.
            if (string.IsNullOrEmpty(fp_language) || string.IsNullOrEmpty(fp_attri))

            {

                return string.Empty;

            }

            try

            {

                return rootNode.SelectSingleNode(fp_language).Attributes[fp_attri].Value;

            }

            catch (Exception ex)

            {

                throw new Exception("配置文件异常", ex);

            }

        }



        /// <summary>
        /// Same lookup as GetValue_lagnguageText, but the element is fixed to currentLanguage; it
        /// reads an attribute on the language element itself, not on one below it.
        /// </summary>
        public static string GetValue_RootlagnguageText(string fp_attri)

        {

            if (string.IsNullOrEmpty(fp_attri))

            {

                return string.Empty;

            }

            try

            {

                return rootNode.SelectSingleNode(currentLanguage).Attributes[fp_attri].Value;

            }

            catch (Exception ex)

            {

                throw new Exception("配置文件异常", ex);

            }

        }



        /// <summary>

        /// 手动改变语言版本

        /// </summary>

        /// <param name="fp_language">自定义语言版本</param>

        public static void ChangeLanguage(string fp_language)

        {

            // The three known codes break out of the switch to the assignment after it. Any other
            // value, including null, sets "ENG" and returns early. Example: "FRA" leaves
            // currentLanguage as "ENG".
            switch (fp_language)

            {

                case "CHS":

                    break;

                case "CHSBIG5":

                    break;

                case "ENG":

                    break;

                default:

                    currentLanguage = "ENG";

                    return;

            }

            currentLanguage = fp_language;

        }



        /// <summary>

        /// 获取系统支持的语言版本

        /// </summary>

        /// <returns>语言版本</returns>

        public static string GetSystemLanguage()

        {

            // Maps the system default language ID: 0x0804 gives CHS, the three IDs 0x0404, 0x0c04
            // and 0x1004 give CHSBIG5, and anything else gives ENG. It both stores and returns the
            // result, so calling it alone is enough to prepare the XML lookups.
            switch (Win32API.GetSystemDefaultLangID())

            {

                case 0x0804:

                    currentLanguage = "CHS";

                    break;

                case 0x0404:

                case 0x0c04:

                case 0x1004:

                    currentLanguage = "CHSBIG5";

                    break;

                default:

                    currentLanguage = "ENG";

                    break;

            }

            return currentLanguage;

        }



        /// <summary>

        /// 读注册表值

        /// </summary>

        /// <param name="fp_rk"></param>

        /// <param name="fp_attri"></param>

        /// <returns></returns>

        public static string GetRegistryValue(RegistryKey fp_rk, string fp_attri)

        {

            // A null key or an empty name gives an empty string. A value name that does not exist
            // makes RegistryKey.GetValue return null, so ToString throws and the caller gets the
            // wrapped 读取注册表失败 exception instead of an empty string.
            if (fp_rk == null || string.IsNullOrEmpty(fp_attri))

            {

                return string.Empty;

            }

            try

            {

                return fp_rk.GetValue(fp_attri).ToString();

            }

            catch (Exception ex)

            {

                throw new Exception("读取注册表失败", ex);

            }

        }



        /// <summary>

        /// 打开子项

        /// </summary>

        /// <param name="fp_path">子项路径</param>

        /// <returns>子项名称</returns>

        public static RegistryKey OpenRegSubKey(string fp_path)

        {

            try

            {

                // Opens read-only, always under HKEY_LOCAL_MACHINE. It returns null when the
                // subkey is absent, and GetRegistryValue turns that null into an empty string.
                return Registry.LocalMachine.OpenSubKey(fp_path);

            }

            catch (Exception ex)

            {

                throw new Exception("打开注册表子项失败", ex);

            }

        }



        /// <summary>

        /// 判断是否安装

        /// </summary>

        /// <returns></returns>

        public static bool IsInstalled()

        {

            // The HKLM subkey path is the text of Setup/OldReg under the current language. The
            // key's existence is the only test, and none of its values are read. A missing config
            // node throws through GetValue.
            RegistryKey rk = Registry.LocalMachine;

            string path = GetValue("Setup/OldReg", string.Empty);

            object obj = rk.OpenSubKey(path);

            isInstalled = !(obj == null);

            return isInstalled;

        }



        /// <summary>

        /// 运行软件

        /// </summary>

        public static void RunSoft()

        {

            try

            {

                // The path comes from the text of Link/DeskTop. The placeholder is replaced
                // together with its backslash when InstallPath already ends in one, and alone
                // otherwise, so exactly one separator remains. Example: C:\App\ or C:\App with the
                // text _$InstallingPath\Bin\a.exe both give C:\App\Bin\a.exe. Any failure is only
                // logged.
                XmlNode node = rootNode.SelectSingleNode(currentLanguage + "/Link/DeskTop");

                string temp = InstallPath;

                string filePath;

                if (InstallPath[InstallPath.Length - 1] == '\\')

                    filePath = node.InnerText.Replace("_$InstallingPath\\", temp);

                else

                    filePath = node.InnerText.Replace("_$InstallingPath", temp);



                Process proc = new Process();

                proc.StartInfo.FileName = filePath;

                proc.Start();

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("RunSoft():" + ex.Message);

            }

        }



        /// <summary>

        /// 写注册表

        /// </summary>

        public static void WriteReg()

        {

            try

            {

                // Writes InstallPath and today's date into the in-memory XML before the loop, so
                // both reach the registry along with the other Item1 values. The document is
                // changed only in memory here.
                XmlNode tNode = rootNode.SelectSingleNode(currentLanguage + "/Registry/Item1/Application/InstallPath");

                tNode.InnerText = InstallPath;

                tNode = rootNode.SelectSingleNode(currentLanguage + "/Registry/Item1/Application/InstallDate");

                // ToShortDateString follows the current culture, so the stored date's format
                // depends on the machine's regional settings.
                tNode.InnerText = System.DateTime.Now.Date.ToShortDateString();



                XmlNode root = rootNode.SelectSingleNode(currentLanguage + "/Registry");

                XmlNodeList tList1 = root.ChildNodes;

                foreach (XmlNode item in tList1)

                {

                    // Each child of Registry describes one key. Its HKEY attribute picks the hive,
                    // and any unknown name falls back to HKEY_LOCAL_MACHINE.
                    string hkey = item.Attributes["HKEY"].Value;

                    RegistryKey rkrg;

                    switch (hkey)

                    {

                        case "HKEY_CLASSES_ROOT":

                            rkrg = Registry.ClassesRoot;

                            break;

                        case "HKEY_CURRENT_USER":

                            rkrg = Registry.CurrentUser;

                            break;

                        case "HKEY_LOCAL_MACHINE":

                            rkrg = Registry.LocalMachine;

                            break;

                        case "HKEY_USERS":

                            rkrg = Registry.Users;

                            break;

                        case "HKEY_CURRENT_CONFIG":

                            rkrg = Registry.CurrentConfig;

                            break;

                        default:

                            rkrg = Registry.LocalMachine;

                            break;

                    }

                    XmlNodeList childNodeLst = item.ChildNodes;

                    // CreateSubKey opens the key when it already exists and creates it otherwise,
                    // so running this again overwrites the values in place.
                    RegistryKey rkrgSubKey = rkrg.CreateSubKey(item.Attributes["Path"].Value, RegistryKeyPermissionCheck.ReadWriteSubTree);

                    // Each grandchild becomes a subkey named after its element, and each of that
                    // element's children becomes a string value named after its own element.
                    foreach (XmlNode injt in childNodeLst)

                    {

                        RegistryKey injrk = rkrgSubKey.CreateSubKey(injt.Name, RegistryKeyPermissionCheck.ReadWriteSubTree);

                        XmlNodeList subchildNodeLst = injt.ChildNodes;

                        foreach (XmlNode item2 in subchildNodeLst)

                        {

                            // An element named Default writes the key's unnamed default value, and
                            // its text is the one value not trimmed. Example:
                            // <open><Default>x</Default></open> sets the default value of subkey
                            // open to "x".
                            if (item2.Name == "Default")

                            {

                                injrk.SetValue("", changeEncode(item2.InnerText));

                            }

                            else

                            {

                                injrk.SetValue(item2.Name, changeEncode(item2.InnerText.Trim()));

                            }

                        }

                    }

                }

            }

            catch (Exception ex)

            {

                // The first failure, such as a missing HKEY or Path attribute, stops the remaining
                // items, and keys already written stay in the registry.
                throw new Exception("写注册表异常", ex);

            }

        }



        /// <summary>

        /// 拷贝License到相应的目录

        /// </summary>

        public static bool CopyLicense()

        {

            // Returns false without copying when the chosen file does not exist, or when it
            // already is the target Bin\license.dat, because copying a file onto itself would
            // throw. The comparison is an exact, case-sensitive string match. An existing
            // license.dat is overwritten.
            string srcPath = InstallPath + @"Bin\";

            if (!File.Exists(LicensePath) || LicensePath.Equals(srcPath + @"license.dat"))

            {

                return false;

            }

            try

            {

                FileInfo tFile = new FileInfo(LicensePath);

                tFile.CopyTo(srcPath + @"license.dat", true);

            }

            catch (Exception ex)

            {

                throw new Exception("写卸载注册表license异常", ex);

            }

            return true;

        }



        /// <summary>

        /// 静默注册dll，返回是否成功

        /// </summary>

        /// <param name="fp_path"></param>

        /// <returns></returns>

        public static bool RegDll_reg32(string fp_path)

        {

            try

            {

                Process pc = new Process();

                pc.StartInfo.FileName = @"regsvr32.exe";

                // Strips any quotes around the path and adds new ones, so paths with spaces work
                // either way; a null path becomes empty quotes. /s suppresses regsvr32's message
                // boxes.
                pc.StartInfo.Arguments = "/s  \"" + (fp_path ?? string.Empty).Trim('"') + "\"";

                pc.StartInfo.UseShellExecute = false;

                pc.StartInfo.RedirectStandardInput = false;

                pc.StartInfo.RedirectStandardOutput = false;

                pc.StartInfo.RedirectStandardError = false;

                pc.StartInfo.CreateNoWindow = false;

                pc.Start();

                // Blocks the caller until regsvr32 ends; exit code 0 is the only result reported
                // as success.
                pc.WaitForExit();



                int exitcode = -1;

                //

                // 检查是否退出

                //

                if (pc.HasExited)

                {

                    // 获取返回值

                    exitcode = pc.ExitCode;



                    if (exitcode == 0)

                    {

                        // 处理成功

                        return true;

                    }

                    // 处理失败

                    else

                    {

                        return false;

                    }

                }

                return false;

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("RegDll_reg32():" + ex.Message);

                // A failure to start the process is logged and reported as false, not thrown.
                return false;

            }

        }







        /// <summary>

        /// 写卸载的注册表

        /// </summary>

        public static bool WriteUninstallReg()

        {

            try

            {

                string installPath;

                // Normalizes InstallPath to end in a backslash, then creates the HKLM key named by
                // the Uninstall element's Path attribute and copies nine fixed child elements into
                // it as string values named after the elements.
                if (InstallPath[InstallPath.Length - 1] != '\\')

                {

                    installPath = InstallPath + '\\';

                }

                else

                {

                    installPath = InstallPath;

                }



                XmlNode root = rootNode.SelectSingleNode(currentLanguage + "/Uninstall");

                RegistryKey rkrg = Registry.LocalMachine.CreateSubKey(root.Attributes["Path"].Value, RegistryKeyPermissionCheck.ReadWriteSubTree);

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/DisplayName").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/DisplayName").InnerText));

                // UninstallString replaces the placeholder together with its backslash, while
                // InstallPath replaces it alone. Example: with C:\App,
                // "_$InstallingPath\Uninst.exe" gives C:\App\Uninst.exe and "_$InstallingPath"
                // gives C:\App\.
                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/UninstallString").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/UninstallString").InnerText.Replace("_$InstallingPath\\", installPath)));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/InstallPath").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/InstallPath").InnerText.Replace("_$InstallingPath", installPath)));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/URLInfoAbout").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/URLInfoAbout").InnerText));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/Publisher").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/Publisher").InnerText));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/ProgFolder").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/ProgFolder").InnerText));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/DeskLink").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/DeskLink").InnerText));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/RegPath").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/RegPath").InnerText));

                rkrg.SetValue(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/GUID").Name,

                    changeEncode(rootNode.SelectSingleNode(currentLanguage + "/Uninstall/GUID").InnerText));



                // The children of Interface and Keep are written as values under subkeys of the
                // same names. A missing element throws, so failure reaches the caller as the
                // wrapped exception; the method never returns false.
                RegistryKey rkrgSubInter = rkrg.CreateSubKey("Interface", RegistryKeyPermissionCheck.ReadWriteSubTree);

                XmlNodeList subNodeListInter = rootNode.SelectSingleNode(currentLanguage + "/Uninstall/Interface").ChildNodes;



                foreach (XmlNode item in subNodeListInter)

                {

                    rkrgSubInter.SetValue(item.Name, changeEncode(item.InnerText));

                }



                RegistryKey rkrgSubKeep = rkrg.CreateSubKey("Keep", RegistryKeyPermissionCheck.ReadWriteSubTree);

                XmlNodeList subNodeListKeep = rootNode.SelectSingleNode(currentLanguage + "/Uninstall/Keep").ChildNodes;

                foreach (XmlNode item in subNodeListKeep)

                {

                    rkrgSubKeep.SetValue(item.Name, changeEncode(item.InnerText));

                }

                return true;

            }

            catch (Exception ex)

            {

                throw new Exception("写卸载注册表异常", ex);

            }

        }



        /// <summary>

        /// 创建快捷方式

        /// </summary>

        public static void CreateShortcut(bool fpBl_isCreateDestopLnk)

        {

            try

            {

                string destoptPath;

                string lnkPath;

                // On non-NT platforms the per-user Desktop and Programs folders are read from
                // HKCU. Otherwise the all-users Common Desktop and Common Programs folders are
                // read from HKLM, so on NT the shortcuts go to every user's folders.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)

                {

                    destoptPath = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders").GetValue("Desktop").ToString();

                    lnkPath = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders").GetValue("Programs").ToString();

                }

                else

                {

                    destoptPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders").GetValue("Common Desktop").ToString();

                    lnkPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders").GetValue("Common Programs").ToString();

                }

                // Trailing backslashes let the placeholder-plus-backslash replacement work and let
                // CreateLnk and CreateUrl append file names directly.
                destoptPath = WithTrailingBackslash(destoptPath);

                lnkPath = WithTrailingBackslash(lnkPath);

                string installPath = WithTrailingBackslash(InstallPath);



                // Desktop links are optional; the Program links below are always created.
                if (fpBl_isCreateDestopLnk)

                {

                    XmlNode deskNode = rootNode.SelectSingleNode(currentLanguage + "/Link/DeskTop");

                    XmlNodeList lnkNodes = deskNode.ChildNodes;

                    foreach (XmlNode item in lnkNodes)

                    {

                        if (item.InnerText.StartsWith("https://") || item.InnerText.StartsWith("http://"))

                        {

                            CreateUrl(changeEncode(item.Attributes["Name"].Value),

                                destoptPath, item.InnerText.Replace("_$InstallingPath\\", installPath));

                        }

                        else

                        {

                            string iconpath = "";

                            string iclocation = InstallPath;

                            if (iclocation[iclocation.Length - 1] != '\\')

                            {

                                iclocation += @"\";

                            }

                            // Desktop and Start menu .lnk files get the same icon file under
                            // InstallPath\Images, picked by IsCBSTT.
                            string ic_name = IsCBSTT ? @"Images\DeskLnkTT.ico" : @"Images\DeskLnk7.ico";

                            iconpath = iclocation + ic_name;



                            CreateLnk(changeEncode(item.Attributes["Name"].Value),

                               destoptPath, item.InnerText.Replace("_$InstallingPath\\", installPath), changeEncode(item.Attributes["Desc"].Value), iconpath);

                        }



                    }

                }

                XmlNode proNode = rootNode.SelectSingleNode(currentLanguage + "/Link/Program");

                // The SubDir attribute names a folder under Programs. It is created when missing,
                // and CreateDirectory also creates any missing parent folders.
                lnkPath += changeEncode(proNode.Attributes["SubDir"].Value);

                lnkPath = WithTrailingBackslash(lnkPath);



                if (!Directory.Exists(lnkPath))

                {

                    Directory.CreateDirectory(lnkPath);

                }



                XmlNodeList proLnkNodes = proNode.ChildNodes;

                foreach (XmlNode item in proLnkNodes)

                {

                    if (item.InnerText.StartsWith("https://") || item.InnerText.StartsWith("http://"))

                    {

                        CreateUrl(changeEncode(item.Attributes["Name"].Value), lnkPath,

                            item.InnerText.Replace("_$InstallingPath\\", installPath));

                    }

                    else if (item.Name.Equals("Uninstall"))

                    {

                        // The element named Uninstall passes an empty icon path, so CreateLnk
                        // leaves IconLocation unset for it.
                        CreateLnk(changeEncode(item.Attributes["Name"].Value),

                                lnkPath, item.InnerText.Replace("_$InstallingPath\\", installPath), changeEncode(item.Attributes["Desc"].Value), "");

                    }

                    else

                    {

                        string iconpath = "";

                        string iclocation = InstallPath;

                        if (iclocation[iclocation.Length - 1] != '\\')

                        {

                            iclocation += @"\";

                        }

                        // Same icon choice as the desktop branch.
                        string ic_name = IsCBSTT ? @"Images\DeskLnkTT.ico" : @"Images\DeskLnk7.ico";

                        iconpath = iclocation + ic_name;



                        CreateLnk(changeEncode(item.Attributes["Name"].Value),

                               lnkPath, item.InnerText.Replace("_$InstallingPath\\", installPath), changeEncode(item.Attributes["Desc"].Value), iconpath);

                    }

                }

            }

            catch (Exception ex)

            {

                throw new Exception("创建快捷方式异常", ex);

            }

        }



        /// <summary>
        /// Removes a previous installation's Start menu folder, with all its contents, and its
        /// desktop .lnk file. Each removal runs only when both of its parameters are non-empty, and
        /// a target that does not exist is skipped by delDir or delFile. Errors are logged and then
        /// rethrown to the caller.
        /// </summary>
        public static void DeleteOldCBSFile(string tDeskPath, string tProgramPath, string proStartDirName, string tShortcutNameItem)

        {

            try

            {

                if (!string.IsNullOrEmpty(tProgramPath) && !string.IsNullOrEmpty(proStartDirName))

                {

                    if (tProgramPath[tProgramPath.Length - 1] != '\\')

                    {

                        tProgramPath += "\\";

                    }

                    delDir(new DirectoryInfo(tProgramPath + proStartDirName));

                }

                if (!string.IsNullOrEmpty(tDeskPath) && !string.IsNullOrEmpty(tShortcutNameItem))

                {

                    if (tDeskPath[tDeskPath.Length - 1] != '\\')

                    {

                        tDeskPath += "\\";

                    }

                    delFile(new FileInfo(tDeskPath + tShortcutNameItem + ".lnk"));

                }

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("DeleteOldCBSFile():" + ex.Message);

                throw ex;

            }

        }



        /// <summary>

        /// 添加私有证书到本地目录下

        /// </summary>

        public static void ImportCertificate()

        {

            try

            {

                // Each subfolder of the certificate folder under the base directory names a
                // certificate store, and every .cer file in that subfolder is added to that
                // LocalMachine store. Files placed directly in the folder are ignored, and the
                // first failure is logged and stops the rest.
                string pPrePath = AppDomain.CurrentDomain.BaseDirectory + @"DigiCert";

                if (Directory.Exists(pPrePath))

                {

                    DirectoryInfo di = new DirectoryInfo(pPrePath);

                    DirectoryInfo[] dis = di.GetDirectories();

                    foreach (var item in dis)

                    {

                        FileInfo[] fis = item.GetFiles();

                        foreach (var fi in fis)

                        {

                            // ToLower makes the extension test case-insensitive, so .CER files are
                            // imported too.
                            if (fi.Name.ToLower().EndsWith(".cer"))

                                SetupCbs.AddCert(fi.FullName, item.Name);

                        }

                    }

                }

            }

            catch (Exception ex)

            {

                TalteLix.BuClass.LogHelper.WriteExceptionLog("ImportCertificate:" + ex.Message);

            }

        }



        /// <summary>

        /// 添加私有证书到本地目录下

        /// </summary>

        public static void AddCert(string certPath, string certDir)

        {

            //获取证书

            X509Certificate2 certs = new X509Certificate2(certPath); // filename，证书包含公钥，具有".cer"文件扩展名

            // Enum.Parse is case-sensitive here, so the folder name must match a StoreName member
            // exactly, such as Root or TrustedPublisher. Otherwise an ArgumentException reaches
            // ImportCertificate, since nothing here catches. Writing to LocalMachine stores needs
            // administrator rights.
            StoreName pTrustCABase = (StoreName)Enum.Parse(typeof(StoreName), certDir);



            X509Store sTrustCABase = new X509Store(pTrustCABase, StoreLocation.LocalMachine);

            sTrustCABase.Open(OpenFlags.ReadWrite);

            sTrustCABase.Add(certs); //向目录名指定的证书存储中添加证书

            sTrustCABase.Close();

        }



        /// <summary>

        /// 删除目录

        /// </summary>

        /// <param name="fpDir"></param>

        private static void delDir(DirectoryInfo fpDir)

        {

            // Deletes recursively; a null or absent directory is left alone without error.
            if (fpDir != null && fpDir.Exists)

            {

                fpDir.Delete(true);

            }

        }



        /// <summary>

        /// 删除文件

        /// </summary>

        /// <param name="fpFile"></param>

        private static void delFile(FileInfo fpFile)

        {

            // A null or absent file is left alone without error.
            if (fpFile != null && fpFile.Exists)

            {

                fpFile.Delete();

            }

        }



        /// <summary>

        /// 添加Internet Explore协议支持

        /// </summary>

        public static void SetIeSLT()

        {

            // Works on the current user's Internet Settings key. An existing SecureProtocols value
            // is OR-ed with 0x280, which keeps every bit already set and only adds bits; when the
            // value is absent it becomes 0x280. Example: 0x0A0 gives 0x2A0.
            int iSltValue = 0, resValue = 0;

            try

            {

                RegistryKey ieSetKeySub1 = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", true);

                using (ieSetKeySub1)

                {

                    object osl = ieSetKeySub1.GetValue("SecureProtocols");

                    if (osl != null)

                    {

                        // The cast expects a DWORD; a value of another kind, or a missing key that
                        // leaves ieSetKeySub1 null, throws and is only logged.
                        iSltValue = (int)osl;

                        resValue = 0x280 | iSltValue;

                        ieSetKeySub1.SetValue("SecureProtocols", resValue, RegistryValueKind.DWord);

                    }

                    else

                    {

                        ieSetKeySub1.SetValue("SecureProtocols", 0x280, RegistryValueKind.DWord);

                    }

                }

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("SetIeSLT():" + ex.Message);

            }

        }



        public static void SetMaxMaxConnections()

        {

            // Raises MaxConnectionsPerServer in HKLM Internet Settings to at least 6 and never
            // lowers it: 4 becomes 6 and 10 stays 10. On a 64-bit OS the Wow6432Node view is
            // opened explicitly.
            int mccValue = 0;

            try

            {

                RegistryKey ieSetKeySub1;

                if (Environment.Is64BitOperatingSystem)

                {

                    ieSetKeySub1 = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Internet Settings", true);

                }

                else

                {

                    ieSetKeySub1 = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", true);

                }

                using (ieSetKeySub1)

                {

                    object osl = ieSetKeySub1.GetValue("MaxConnectionsPerServer");

                    if (osl != null)

                    {

                        mccValue = (int)osl;

                        if (mccValue < 6)

                            ieSetKeySub1.SetValue("MaxConnectionsPerServer", 6, RegistryValueKind.DWord);

                    }

                    else

                    {

                        ieSetKeySub1.SetValue("MaxConnectionsPerServer", 6, RegistryValueKind.DWord);

                    }

                }

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("SetMaxMaxConnections():" + ex.Message);

            }

        }



        /// <summary>

        /// 获取协议列表

        /// </summary>

        /// <returns></returns>

        public static string[] GetProtos()

        {

            try

            {

                // Returns the text of each child of Interface/WelcomeCheck/Detail in document
                // order. It returns null, not an empty array, when there are no children or the
                // lookup fails, so callers must check for null.
                XmlNodeList xn = rootNode.SelectSingleNode(currentLanguage + "/Interface/WelcomeCheck/Detail").ChildNodes;

                if (xn.Count > 0)

                {

                    string[] items = new string[xn.Count];

                    for (int i = 0; i < xn.Count; i++)

                    {

                        items[i] = xn[i].InnerText;

                    }

                    return items;

                }

                return null;

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("GetProtos():" + ex.Message);

                return null;

            }

        }



        public static void SetWebbrwserMode()

        {

            try

            {

                // Reads the Version string from the HKLM Internet Explorer key, using the
                // Wow6432Node view on a 64-bit OS.
                string ieVersion = "";

                // 根据是否是64位操作系统读取IE版本

                if (Environment.Is64BitOperatingSystem)

                {

                    ieVersion = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer").GetValue("Version").ToString();

                }

                else

                {

                    ieVersion = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer").GetValue("Version").ToString();

                }

                // System.Version needs at least major.minor. Only a major version above 8 writes
                // the FEATURE_BROWSER_EMULATION DWORD 9000; older versions change nothing. A
                // missing key or unparsable version is only logged.
                System.Version ver = new System.Version(ieVersion);

                // IE版本大于8，注册表设置为IE9以上版本的兼容模式

                if (ver.Major > 8)

                {

                    if (Environment.Is64BitOperatingSystem)

                    {

                        RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree);

                        // The value is keyed by the executable name "SellaTro.exe", so it applies
                        // only to a process with that file name.
                        rk.SetValue("SellaTro.exe", 9000, RegistryValueKind.DWord); // 设置为9

                    }

                    else

                    {

                        RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree);

                        rk.SetValue("SellaTro.exe", 9000, RegistryValueKind.DWord); // 设置为9

                    }

                }

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("SetWebbrwserMode():" + ex.Message);

            }

        }



        /// <summary>

        /// 创建快捷方式文件（lnk）

        /// </summary>

        /// <param name="fpStr_fileName">lnk名</param>

        /// <param name="fpStr_genPath">lnk存放位置</param>

        /// <param name="fp_TargetPath">lnk指向的地址</param>

        /// <param name="fp_des">lnk的描述</param>

        /// <param name="fp_iconPath">lnk的图标路径</param>

        private static void CreateLnk(string fpStr_fileName, string fpStr_genPath, string fp_TargetPath, string fp_des, string fp_iconPath)

        {

            try

            {

                // Builds the shortcut under a temporary name in the base directory, taken from the
                // current time to the second. It then deletes any existing link with the final
                // name and moves the temporary file into place.
                string path = AppDomain.CurrentDomain.BaseDirectory;

                if (path[path.Length - 1] != '\\')

                    path += '\\';

                WshShell wsh = new WshShell();

                string temFileName = string.Empty;

                temFileName = DateTime.Now.ToString("yyyyMMdd HHmmss") + "temp";

                // WshShell.CreateShortcut only builds the object; nothing is written to disk until
                // Save.
                IWshShortcut shortcut = (IWshShortcut)wsh.CreateShortcut(path + temFileName + ".lnk");



                shortcut.TargetPath = fp_TargetPath;

                // WindowStyle 1 opens the target in a normal window.
                shortcut.WindowStyle = 1;

                shortcut.Description = fp_des;

                if (!string.IsNullOrEmpty(fp_iconPath))

                    shortcut.IconLocation = fp_iconPath;

                shortcut.Save();



                if (File.Exists(fpStr_genPath + fpStr_fileName + ".lnk"))

                {

                    File.Delete(fpStr_genPath + fpStr_fileName + ".lnk");

                }

                // The link is saved in the setup base directory first and then moved. Its name
                // therefore comes from the XML and never passes through CreateShortcut.
                // fpStr_genPath must already end with a backslash, which callers ensure through
                // WithTrailingBackslash.
                File.Move(path + temFileName + ".lnk", fpStr_genPath + fpStr_fileName + ".lnk");

            }

            catch (Exception ex)

            {

                // Errors are logged, not thrown, so CreateShortcut goes on with the next link.
                LogHelper.WriteExceptionLog("CreateLnk():" + ex.Message);

            }

        }



        /// <summary>

        /// 创建快捷方式文件（url）

        /// </summary>

        /// <param name="fpStr_fileName"></param>

        /// <param name="fpStr_genPath"></param>

        /// <param name="fp_TargetPath"></param>

        private static void CreateUrl(string fpStr_fileName, string fpStr_genPath, string fp_TargetPath)

        {

            try

            {

                // Uses the same save-then-move steps as CreateLnk, but with an IWshURLShortcut and
                // the fixed temporary name temp.url. An existing .url with the final name is
                // replaced, and errors are only logged.
                string path = AppDomain.CurrentDomain.BaseDirectory;

                if (path[path.Length - 1] != '\\')

                    path += '\\';



                WshShell wsh = new WshShell();

                IWshURLShortcut shortcut = (IWshURLShortcut)wsh.CreateShortcut(path + "temp.url");

                shortcut.TargetPath = fp_TargetPath; //打开网页

                shortcut.Save();

                if (File.Exists(fpStr_genPath + fpStr_fileName + ".url"))

                {

                    File.Delete(fpStr_genPath + fpStr_fileName + ".url");

                }



                File.Move(path + "temp.url", fpStr_genPath + fpStr_fileName + ".url");

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("CreateUrl():" + ex.Message);

            }

        }



        /// <summary>

        /// 文字原样返回(XML已按Unicode读出, 与系统代码页无关)

        /// </summary>

        /// <param name="fpStr_str"></param>

        /// <returns></returns>

        private static string changeEncode(string fpStr_str)

        {

            // The XML is already read as Unicode text, so it is kept as it is on every system code
            // page. Null gives an empty string, so a missing XML value becomes an empty registry
            // value instead of an error.
            return fpStr_str ?? string.Empty;

        }



        /// <summary>

        /// 文件夹路径最后没有\时补上\

        /// </summary>

        /// <param name="fpStr_str"></param>

        /// <returns></returns>

        private static string WithTrailingBackslash(string fpStr_str)

        {

            // Null or empty gives an empty string rather than a lone backslash. Example: C:\Links
            // gives C:\Links\, and C:\Links\ is returned unchanged.
            if (string.IsNullOrEmpty(fpStr_str))

            {

                return string.Empty;

            }

            if (fpStr_str[fpStr_str.Length - 1] != '\\')

            {

                fpStr_str += '\\';

            }

            return fpStr_str;

        }



        public static void StartInstall(System.Windows.Threading.Dispatcher fp_windowsDsp, InstallingCallBack fp_callBackMehord, SetupCbs.FilePathPar filepath)

        {

            // Each call creates a new InstallingOperation and passes the UI dispatcher, the
            // progress callback and the old-shortcut paths through unchanged.
            InstallingOperation insOperate = new InstallingOperation();

            insOperate.StartInstall(fp_windowsDsp, fp_callBackMehord, filepath);

        }



        public static void DelFilesToBeDownloaded()

        {

            try

            {

                // SysData is appended to InstallPath directly, so InstallPath needs its trailing
                // backslash here; a file that is absent is skipped, and other errors are logged.
                string fileP = SetupCbs.InstallPath + @"SysData\" + fDownName;

                if (File.Exists(fileP))

                {

                    File.Delete(fileP);

                }

            }

            catch (Exception ex)

            {

                LogHelper.WriteExceptionLog("DelFilesToBeDownloaded():" + ex.Message);

            }

        }



        private delegate int DllResCallBack();

    }

}
