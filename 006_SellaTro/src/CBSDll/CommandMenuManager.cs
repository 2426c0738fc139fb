/*
 * Keeps the user's frequently used menus: it sizes their column, orders them, and saves them and
 * the view layout as XML under SysData\<user number>. AddClickCount(dictionary, menu) counts a
 * click in memory and returns a re-sorted dictionary from SortEx. SortEx puts fixed menus first by
 * FixedTim and the rest by descending ClickCount. SaveComomMenuToLocal writes the collection in
 * its enumeration order through CreateXMLFile, and SaveMenuLayout writes the mini-mode flag and
 * zoom value to MenuLayout.xml.
 */
using CefSharp.WinForms;
using SellaTro.CBSControl;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace SellaTro.CBSDll
{
    public class CommandMenuManager
    {
        /// <summary>
        /// 计算根据视图高度计算出常用菜单可容纳的最大行数（v0.11）
        /// </summary>
        /// <param name="mainFrmHeight"></param>
        /// <returns></returns>
        public static int getMaxCountOfOfenMenuContainer(double mainFrmHeight)
        {
            // 174 pixels are subtracted and each row takes 45. A height of 800 leaves 626, which
            // gives 13 rows by integer division. Heights below 219 give 0, and heights below 130
            // give a negative count.
            int freeHeigth = ((int)mainFrmHeight - 64 - 40 - 40 - 30);
            return (freeHeigth / 45);
        }
        /// <summary>
        /// 程序关闭前将常用菜单存入本地xml
        /// </summary>
        /// <param name="userNumber"></param>
        /// <param name="dicCommMenu"></param>
        public static void SaveComomMenuToLocal(string userNumber, Dictionary<string, SystemMenu> dicCommMenu)
        {
            string rootpath = AppDomain.CurrentDomain.BaseDirectory;
            int trimPosition = rootpath.LastIndexOf(@"\");
            rootpath = rootpath.Substring(0, trimPosition - 4);
            // Trimming the base directory as elsewhere, then adding SysData and the user number,
            // gives the user's own folder.
            rootpath = rootpath + @"\SysData\" + userNumber;
            CreateXMLFile(rootpath, userNumber, dicCommMenu);
        }
        /// <summary>
        /// 保存设置视图
        /// </summary>
        /// <param name="userNumber"></param>
        /// <param name="isMini"></param>
        /// <param name="zoomVal"></param>
        public static void SaveMenuLayout(string userNumber, bool isMini, double zoomVal)
        {
            string rootpath = AppDomain.CurrentDomain.BaseDirectory;
            int trimPosition = rootpath.LastIndexOf(@"\");
            rootpath = rootpath.Substring(0, trimPosition - 4);
            rootpath = rootpath + @"\SysData\" + userNumber;


            // The user folder is not created here and nothing is caught, so a missing folder makes
            // this method throw to its caller.
            DirectoryInfo TheFolder = new DirectoryInfo(rootpath);
            TheFolder.Attributes = FileAttributes.Normal & FileAttributes.Directory;

            //创建XmlDocument对象xdoc
            XmlDocument xDoc = new XmlDocument();
            //创建根节点
            XmlElement root = xDoc.CreateElement("ROOT");
            xDoc.AppendChild(root);

            //创建MENU元素
            XmlElement elmentMenu = xDoc.CreateElement("MENU");
            root.AppendChild(elmentMenu);

            XmlAttribute attrMenuId = xDoc.CreateAttribute("MenuId");
            attrMenuId.Value = "FirstMenu";
            XmlAttribute attrIsMini = xDoc.CreateAttribute("IsMin");
            // The encoding is inverted: true is written as "0" and false as "1".
            attrIsMini.Value = isMini ? "0" : "1";

            elmentMenu.Attributes.Append(attrMenuId);
            elmentMenu.Attributes.Append(attrIsMini);


            //创建MENU元素
            XmlElement elmentMenu2 = xDoc.CreateElement("MENU");
            root.AppendChild(elmentMenu2);

            XmlAttribute attrMenuId2 = xDoc.CreateAttribute("MenuId");
            attrMenuId2.Value = "MainWeb";
            XmlAttribute attrZoomVal2 = xDoc.CreateAttribute("ZoomVal");
            // The number is formatted with the current culture.
            attrZoomVal2.Value = zoomVal.ToString();

            elmentMenu2.Attributes.Append(attrMenuId2);
            elmentMenu2.Attributes.Append(attrZoomVal2);

            //保存文件
            rootpath = rootpath + @"\MenuLayout.xml";
            // Any existing MenuLayout.xml is replaced.
            xDoc.Save(rootpath);
        }
        /// <summary>
        /// 在本地生成XML文件
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="userNumber"></param>
        /// <param name="dicCommMenu"></param>
        private static void CreateXMLFile(string strPath, string userNumber, Dictionary<string, SystemMenu> dicCommMenu)
        {
            try
            {
                // Unlike in SaveMenuLayout, any failure here, including a missing user folder, is
                // logged and swallowed.
                DirectoryInfo TheFolder = new DirectoryInfo(strPath);
                TheFolder.Attributes = FileAttributes.Normal & FileAttributes.Directory;

                //创建XmlDocument对象xdoc
                XmlDocument xDoc = new XmlDocument();
                //创建根节点
                XmlElement root = xDoc.CreateElement("ROOT");
                xDoc.AppendChild(root);

                //创建USER元素
                XmlElement elmentUser = xDoc.CreateElement("USER");
                root.AppendChild(elmentUser);

                //添加属性UserNumber给USER元素
                XmlAttribute attribute = xDoc.CreateAttribute("UserNumber");
                attribute.Value = userNumber;
                elmentUser.SetAttributeNode(attribute);

                //创建MENU元素，并给它添加属性MenuId
                foreach (var menu in dicCommMenu.Values)
                {
                    XmlElement elmentMenu = xDoc.CreateElement("MENU");

                    XmlAttribute attrMenuId = xDoc.CreateAttribute("MenuId");
                    // MenuId is trimmed here, while the dictionary keys use MnuMnuSub untrimmed.
                    attrMenuId.Value = menu.MnuMnuSub.ToString().Trim();
                    elmentMenu.SetAttributeNode(attrMenuId);

                    XmlAttribute attrClickCount = xDoc.CreateAttribute("ClickCount");
                    attrClickCount.Value = menu.ClickCount.ToString();
                    elmentMenu.SetAttributeNode(attrClickCount);

                    XmlAttribute attrIsFixed = xDoc.CreateAttribute("Fixed");
                    attrIsFixed.Value = menu.IsFixed.ToString();
                    elmentMenu.SetAttributeNode(attrIsFixed);

                    XmlAttribute attrFixedTim = xDoc.CreateAttribute("FixedTim");
                    // A null or empty FixedTim is written as an empty attribute.
                    attrFixedTim.Value = string.IsNullOrEmpty(menu.FixedTim) ? "" : menu.FixedTim.ToString();
                    elmentMenu.SetAttributeNode(attrFixedTim);

                    elmentUser.AppendChild(elmentMenu);
                }

                //添加CommonMenu.xml 到操作员子文件夹
                strPath = strPath + @"\CommonMenu.xml";
                xDoc.Save(strPath);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CreateXMLFile:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 用户点击菜单（右侧搜索栏），添加此菜单点击次数（新增）
        /// </summary>
        /// <param name="dicCommMenu">菜单集合</param>
        /// <param name="menu">菜单实体（selectitem转换）</param>
        /// <returns></returns>
        public static Dictionary<string, SystemMenu> AddClickCount(Dictionary<string, SystemMenu> dicCommMenu, SystemMenu menu)
        {
            // The dictionary passed in is changed in place. A new menu is stored as the same
            // object, and its ClickCount is then set to 1.
            if (dicCommMenu.ContainsKey(menu.MnuMnuSub))
                dicCommMenu[menu.MnuMnuSub].ClickCount = dicCommMenu[menu.MnuMnuSub].ClickCount + 1;
            else
            {
                dicCommMenu.Add(menu.MnuMnuSub, menu);
                dicCommMenu[menu.MnuMnuSub].ClickCount = 1;
            }
            // Returns a new dictionary built by SortEx, not the one passed in.
            return SortEx(dicCommMenu);
        }
        /// <summary>
        /// 左侧常用菜单按下后通知页面增加菜单点击次数
        /// </summary>
        /// <param name="menu"></param>
        public static void AddClickCount(ExtendedWebBrowser homeWebBrowser_ie,ChromiumWebBrowser homeCwb, SystemMenu menu)
        {
            try
            {
                string mnucode = menu.MnuMnuSub;
                // Only the menu code is sent to the page; any exception is logged.
                ClientToWeb.ClickCommenu(homeWebBrowser_ie,homeCwb, mnucode);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("AddClickCount:" + ex.Message+"\r\n"+ex.StackTrace);
            }
        }
        /// <summary>
        /// 常用菜单排序，上固定点击次数列表下非固定点击次数列表
        /// </summary>
        /// <param name="dicCommMenu"></param>
        /// <returns></returns>
        public static Dictionary<string, SystemMenu> SortEx(Dictionary<string, SystemMenu> dicCommMenu)
        {
            try
            {
                // Only IsFixed == 1 counts as fixed, and order is carried by the insertion order
                // of the rebuilt dictionaries. Fixed A (FixedTim "2"), fixed B ("1"), C with 5
                // clicks and D with 9 give B, A, D, C. FixedTim is compared as a string, and ties
                // keep their input order because OrderBy is stable.
                var dicFixed = dicCommMenu.Where(r => r.Value.IsFixed == 1).ToDictionary(i => i.Key, j => j.Value).OrderBy(r => r.Value.FixedTim).ToDictionary(i => i.Key, j => j.Value);
                var dicNormal = dicCommMenu.Where(r => r.Value.IsFixed != 1).ToDictionary(i => i.Key, j => j.Value).OrderByDescending(r => r.Value.ClickCount).ToDictionary(i => i.Key, j => j.Value);
                return dicFixed.Concat(dicNormal).ToDictionary(i => i.Key, j => j.Value);
            }
            catch (Exception ex)
            {
                LogHelper.WriteDEBUGLog(ex.Message);
                // On any failure the caller gets an empty dictionary rather than its input.
                return new Dictionary<string, SystemMenu>();
            }
        }
    }
}
