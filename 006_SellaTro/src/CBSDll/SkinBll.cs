/*
 * Loads skin themes and localized login texts from XML files found relative to the application's
 * base directory. The constructor picks the skin settings file from a registry value and derives
 * both file paths. GetSkins and GetContents later load those files, select a language node by code
 * and deserialize it through XmlUtil. Failures are logged and turned into an empty list or the
 * current dictionary rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using SellaTro.Entity;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 皮肤业务逻辑
    /// </summary>
    public class SkinBll
    {
        #region 初始化
        /// <summary>
        /// Full path of the skin settings XML, set by the constructor and read by GetSkins.
        /// </summary>
        private string settingPath;
        //Xml登录信息读取
        public string loginContentXmlPath;
        //登录信息管理
        public Dictionary<string, string> loginContentDic;
        /// <summary>
        /// 构造函数
        /// </summary>
        public SkinBll()
        {
            try
            {
                settingPath = AppDomain.CurrentDomain.BaseDirectory;
                // Keeps the characters before index i - 4. For example, the base directory
                // C:\App\bin\ has its last backslash at index 10, which gives the prefix C:\App
                // and the file C:\App\Skins\SkinSettings.xml.
                int i = settingPath.LastIndexOf("\\");
                // A missing registry key reads as a missing value.
                object SimpleName = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application")?.GetValue("SimpleName");
                // A missing value becomes "N", so only an exact CBSTT selects SkinSettingsTT.xml.
                string typeStr = SimpleName == null ? "N" : SimpleName.ToString();
                if (typeStr.Equals("CBSTT"))
                {
                    settingPath = settingPath.Substring(0, i - 4) + "\\Skins\\SkinSettingsTT.xml";
                }
                else
                {
                    settingPath = settingPath.Substring(0, i - 4) + "\\Skins\\SkinSettings.xml";
                }
                // Slices the already extended settingPath, whose first i - 4 characters are the
                // same prefix, so both files share one root.
                loginContentXmlPath = settingPath.Substring(0, i - 4) + "\\SysData\\LoginContent.xml";

            }
            catch (Exception ex)
            {

                // If any step throws, the paths keep whatever they held at that point, possibly
                // null, and the object is still constructed.
                LogHelper.WriteExceptionLog("SkinBll:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }





        #endregion

        #region 皮肤主题方法

        /// <summary>
        /// 获取所有皮肤名称描述
        /// </summary>
        /// <returns></returns>
        public List<SellaTro.Entity.Theam> GetSkins(int languageCode)
        {
            try
            {

                string nodePath = "";
                // Codes 437, 936 and 950 pick the ENG, CHS and CHSBIG5 nodes, and any other code
                // falls back to CHS.
                switch (languageCode)
                {
                    case 437:
                        nodePath = "/Root/ENG";
                        break;
                    case 936:
                        nodePath = "/Root/CHS";
                        break;
                    case 950:
                        nodePath = "/Root/CHSBIG5";
                        break;
                    default:
                        nodePath = "/Root/CHS";
                        break;
                }

                XmlDocument xmlDoc = new XmlDocument();
                LogHelper.WriteDEBUGLog("GetSkins:languageCode" + languageCode.ToString() + ",Path:" + settingPath);
                xmlDoc.Load(settingPath);
                // XmlAnalysis receives the node path and the whole document text, and its string
                // result is what Deserialize turns into the theme list.
                string xmlAnalysis = XmlUtil.XmlAnalysis(nodePath, xmlDoc.InnerXml.ToString());
                List<Entity.Theam> TheamList = new List<Theam>();
                TheamList = (List<SellaTro.Entity.Theam>)XmlUtil.Deserialize(typeof(List<Theam>), xmlAnalysis);
                LogHelper.WriteDEBUGLog("GetSkins" + xmlAnalysis);
                return TheamList;
            }
            catch (Exception ex)
            {

                LogHelper.WriteDEBUGLog("GetSkins" + ex.Message);
                // Any load or parse failure yields an empty list instead of an exception.
                return new List<Theam>();
            }
        }

        /// <summary>
        /// Joins Name=Desc pairs, each followed by " ;". Themes Blue/Sky and Red/Sun give "Blue=Sky
        /// ;Red=Sun ;", and an empty list gives an empty string.
        /// </summary>
        public string GetSkinsStr(List<Entity.Theam> TheamList)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (Theam item in TheamList)
                {
                    sb.Append(string.Format("{0}={1}", item.Name, item.Desc));
                    sb.Append(" ;");
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Builds comma-separated name=value pairs from public instance properties, writing only
        /// value types and types whose name starts with String. A null argument gives an empty
        /// string.
        /// </summary>
        private string GetProperties<T>(T t)
        {
            string tStr = string.Empty;
            if (t == null)
            {
                return tStr;
            }
            System.Reflection.PropertyInfo[] properties = t.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (properties.Length <= 0)
            {
                return tStr;
            }
            foreach (System.Reflection.PropertyInfo item in properties)
            {
                string name = item.Name;
                object value = item.GetValue(t, null);
                if (item.PropertyType.IsValueType || item.PropertyType.Name.StartsWith("String"))
                {
                    // The comma goes only before later pairs, so properties Id=1 and Name=A give
                    // Id=1,Name=A.
                    if (tStr.Length > 0)
                    {
                        tStr += String.Format(",{0}={1}", name, value);
                    }
                    else
                    {
                        tStr += String.Format("{0}={1}", name, value);
                    }
                }
                else
                {
                    GetProperties(value);
                }
            }
            return tStr;
        }
        #endregion
        /// <summary>
        /// Reads the login texts for a language into the shared loginContentDic and returns that
        /// same instance.
        /// </summary>
        public Dictionary<string, string> GetContents(int languageCode)
        {
            try
            {

                string nodePath = "";
                switch (languageCode)
                {
                    case 437:
                        nodePath = "/Root/ENG";
                        break;
                    case 936:
                        nodePath = "/Root/CHS";
                        break;
                    case 950:
                        nodePath = "/Root/CHSBIG5";
                        break;
                    default:
                        nodePath = "/Root/CHS";
                        break;
                }

                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.Load(loginContentXmlPath);

                string xmlAnalysis = XmlUtil.XmlAnalysis(nodePath, xmlDoc.InnerXml.ToString());
                List<Entity.Content> ContentList = new List<Content>();
                ContentList = (List<SellaTro.Entity.Content>)XmlUtil.Deserialize(typeof(List<Content>), xmlAnalysis);
                // The dictionary is created once and then kept, so each call adds to what earlier
                // calls stored, whatever their language.
                if (loginContentDic == null)
                {
                    loginContentDic = new Dictionary<string, string>();
                }
                if (ContentList.Any())
                {
                    foreach (var item in ContentList)
                    {
                        // A duplicate Name throws, and the catch then returns the dictionary as
                        // it stands, possibly partly filled.
                        loginContentDic.Add(item.Name, item.ContentText);
                    }
                }
                return loginContentDic;
            }
            catch (Exception ex)
            {

                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                // If the first call fails before the dictionary is created, this returns null.
                return loginContentDic;
            }
        }
    }
}
