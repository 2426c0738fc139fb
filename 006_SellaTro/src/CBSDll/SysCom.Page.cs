using System.Windows.Controls;
using System.Windows.Forms.Integration;
using CefSharp.WinForms;
using SellaTro.CBSControl;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 在TabContainer已打开的页签中显示菜单页面(页签内容为承载浏览器的WindowsFormsHost)
    /// </summary>
    public static partial class SysCom
    {
        private static TabItem FindTabItem(string fp_menuId, TabContainer fp_tab)
        {
            if (fp_tab == null || fp_tab.MenuShowPan == null)
            {
                return null;
            }
            foreach (object item in fp_tab.MenuShowPan.Items)
            {
                TabItem tabItem = item as TabItem;
                if (tabItem != null && tabItem.Name == fp_menuId)
                {
                    return tabItem;
                }
            }
            return null;
        }

        /// <summary>
        /// 取页签中的IE浏览器, 并在未指定Chrome浏览器时取页签中的Chrome浏览器
        /// </summary>
        private static ExtendedWebBrowser GetTabBrowser(string fp_menuId, TabContainer fp_tab, ref ChromiumWebBrowser fp_cwb)
        {
            TabItem tabItem = FindTabItem(fp_menuId, fp_tab);
            WindowsFormsHost host = tabItem == null ? null : tabItem.Content as WindowsFormsHost;
            if (host == null)
            {
                return null;
            }
            if (fp_cwb == null)
            {
                fp_cwb = host.Child as ChromiumWebBrowser;
            }
            return host.Child as ExtendedWebBrowser;
        }

        /// <summary>
        /// 页签是否已打开
        /// </summary>
        public static bool IsTabItemExists(string fp_menuId, TabContainer fp_tab)
        {
            return FindTabItem(fp_menuId, fp_tab) != null;
        }

        public static void ClientShowPage(string fp_menuId, TabContainer fp_tab)
        {
            ChromiumWebBrowser cwb = null;
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref cwb);
            ClientToWeb.ShowPage(ie, cwb, fp_menuId);
        }

        public static void ClientShowPage(string fp_menuId, string fp_url, TabContainer fp_tab, ChromiumWebBrowser fp_cwb)
        {
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref fp_cwb);
            ClientToWeb.ShowPageEx(ie, fp_cwb, fp_menuId, fp_url);
        }

        public static void ClientShowPage(string fp_menuId, string fp_pagUrl, string fp_mnuUrl, TabContainer fp_tab, ChromiumWebBrowser fp_cwb)
        {
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref fp_cwb);
            ClientToWeb.ShowPagePlus(ie, fp_cwb, fp_menuId, fp_pagUrl, fp_mnuUrl);
        }

        public static void ClientShowPage(string fp_menuId, string fp_pagUrl, string fp_mnuUrl, string fp_param, TabContainer fp_tab, ChromiumWebBrowser fp_cwb)
        {
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref fp_cwb);
            ClientToWeb.ShowPagePro(ie, fp_cwb, fp_menuId, fp_pagUrl, fp_mnuUrl, fp_param);
        }

        /// <summary>
        /// 消息页面: 带上C7、C9未读消息数
        /// </summary>
        public static void ClientShowPageMsg(string fp_menuId, TabContainer fp_tab)
        {
            ChromiumWebBrowser cwb = null;
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref cwb);
            ClientToWeb.ShowPageMsg(ie, cwb, fp_menuId, m_sUnreadMsgNumC7, m_sUnreadMsgNumC9);
        }

        public static void ClientShowPageMsg(string fp_menuId, TabContainer fp_tab, string fp_param)
        {
            ChromiumWebBrowser cwb = null;
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref cwb);
            ClientToWeb.ShowPageMsg2(ie, cwb, fp_menuId, m_sUnreadMsgNumC7, m_sUnreadMsgNumC9, fp_param);
        }

        /// <summary>
        /// C9四级菜单: 把页面参数JSON交给页签中的页面
        /// </summary>
        public static void ClientShowPageCommon(TabContainer fp_tab, string fp_jsonStr, string fp_menuId)
        {
            ChromiumWebBrowser cwb = null;
            ExtendedWebBrowser ie = GetTabBrowser(fp_menuId, fp_tab, ref cwb);
            ClientToWeb.ShowPageCommon(ie, cwb, fp_jsonStr);
        }
    }
}
