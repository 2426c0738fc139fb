/*
 * Shows BI pages in tabs through one shared browser, hosted in a WinForms panel inside a WPF
 * WindowsFormsHost, which moves from tab to tab so every BI tab uses the same browser.
 * LoadBIWebPage builds the host and browser on first use, navigates, and puts the host into a new
 * tab after detaching it from the tab that held it. openBIWebTab adds a tab with no content.
 * changeBITab later moves the host into that tab and asks the page script to show the page for
 * that tab. All state is static; Dispose clears it, and the next LoadBIWebPage builds it again.
 */
using CefSharp.WinForms;
using SellaTro.CBSControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using WinForms=System.Windows.Forms;
using System.Windows;
using System.Windows.Media;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// BI菜单主要是在Tab上展示，BI页面高度，故在TableItem上填上一个WindowsFormsHost，里面装一个浏览器
    /// </summary>
    public class BIBLL
    {
        /// <summary>
        /// Shared by all BI tabs, and only one tab holds it as content at a time, since a WPF
        /// element can have just one parent.
        /// </summary>
        static WinForms.Integration.WindowsFormsHost biHost;
        /// <summary>
        /// Created on the first LoadBIWebPage call. Its null state decides whether the host is
        /// built, and makes Zoom and CloseBiWebTab do nothing before that.
        /// </summary>
        static ThreadWebBrowser biWebBrowser;
        /// <summary>
        /// Taken from the tab control's height to leave room for the header strip: a 600-high
        /// container gives 557 for the page.
        /// </summary>
        static readonly int TAB_ITEM_HEIGHT = 43;  //tab上TableItem的高度
        /// <summary>
        /// Set once, when the browser is created, as DpiX / 96; at 144 dpi it is 1.5. WPF sizes are
        /// in 96-per-inch units, but the WinForms panel needs device pixels.
        /// </summary>
        private static double dpixRatio;//屏幕缩放比例
        /// <summary>
        /// Kept here so the DocumentCompleted handler can apply it after a navigation has finished.
        /// </summary>
        static double zoomVal = 100;										//自动加载缩放比例
        
        /// <summary>
        /// 根据分享或者请求返回的报文格式加载BI页面
        /// </summary>
        /// <param name="svrURL"></param>
        /// <param name="strUrl"></param>
        /// <param name="menuid"></param>
        /// <param name="menuName"></param>
        /// <param name="mFrm"></param>
        public static void LoadBIWebPage(string svrURL, string strUrl, string menuid, string menuName, MainFrm mFrm)
        {
            try
            {
                // Read before navigating, so the zoom applied when the page completes is the zoom
                // value at the time of loading.
                zoomVal = mFrm.myZoom.ZoomVal;
                mFrm.ShowMenuShowLoadPan();
                mFrm.mnuId = menuid;
                mFrm.mnuName = menuName;
                // Only the first call builds the host, panel and browser; later calls reuse them
                // and only navigate.
                if (biWebBrowser == null)
                {
                    biHost = new WinForms.Integration.WindowsFormsHost();

                    var panel = new WinForms.Panel();//WinForms.Panel
                    panel.AutoScroll = true;
                    panel.Dock = WinForms.DockStyle.Fill;
                    // Worked example: a 1000 by 643 container at 1.5 gives a host of 1000 by 600
                    // in WPF units and a panel of 1500 by 900 pixels.
                    dpixRatio = System.Drawing.Graphics.FromHwnd(new System.Windows.Interop.WindowInteropHelper(mFrm).Handle).DpiX / 96.0f;
                    double tabItemHeight = mFrm.TabContainer.ActualHeight - TAB_ITEM_HEIGHT;
                    double width = mFrm.TabContainer.ActualWidth;
                    panel.Width = (int)(width * dpixRatio);
                    panel.Height = (int)(tabItemHeight * dpixRatio);
                    biHost.Width = width;
                    biHost.Height = tabItemHeight;

                    biHost.Child = panel;
                    // Reading panel.Handle creates the panel's native window, so the browser has a
                    // real window to attach to.
                    biWebBrowser = new ThreadWebBrowser(panel.Handle);
                    biWebBrowser.BeforeNewWindow += new EventHandler(mFrm.BI_webBrowser_NewWindow);
                }
                biWebBrowser.DocumentCompleted += new WinForms.WebBrowserDocumentCompletedEventHandler(biWebBrowser_DocumentCompleted);
                biWebBrowser.Navigate(getBIContralPage(svrURL, strUrl, menuid));

                TabItem tab = new TabItem();
                tab.SizeChanged += new SizeChangedEventHandler(tab_SizeChanged);
                tab.Header = menuName;
                tab.Name = menuid;
                // The host's Parent is the tab that holds it now. Clearing that tab's Content
                // first releases the host, so assigning it to the new tab does not fail because
                // the host already has a parent.
                var prevTab = biHost.Parent as ContentControl;
                if (prevTab != null)
                {
                    prevTab.Content = null;
                }
                tab.Content = biHost;
                tab.Tag = "BI";
                mFrm.TabContainer.MenuShowPan.Items.Add(tab);
                tab.Focus();
                mFrm.TabContainer.MenuShowPan.SelectedItem = tab;
                LogHelper.WriteInfoLog (" mFrm.TabContainer.MenuShowPan.SelectedItem");
                // Replacing the entry for an existing menu id maps a reopened menu to its newest
                // tab. Calling Add with that key would throw.
                if (mFrm.dicFrm.ContainsKey(mFrm.mnuId))
                {
                    mFrm.dicFrm[mFrm.mnuId] = tab;
                }
                else
                {
                    mFrm.dicFrm.Add(mFrm.mnuId, tab);
                }
                mFrm.dicFrmState.Remove(mFrm.mnuId);
                // When the home panel is on screen, the loading panel is removed and the home web
                // panel is shown again; otherwise the menu panel is shown.
                if (mFrm.MainPan.Children.Contains(mFrm.HomePan))
                {
                    if (mFrm.MainPan.Children.Contains(mFrm.MenuShowLoadPan))
                    {
                        mFrm.MenuShowLoadPan.SetStatues = false;
                        mFrm.MainPan.Children.Remove(mFrm.MenuShowLoadPan);
                    }
                    mFrm.ShowHomeWebPan();
                }
                else
                {
                    mFrm.ShowMenuShowPan();
                }
                //MenuShowPan后台已经显示了如果是已经切换了今日主页的页面，则需要再次显示
                biWebBrowser.Focus();
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the tab may be left partly set up.
                LogHelper.WriteExceptionLog("LoadBIWebPage exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs after each document load. It applies the stored zoom, then calls the page's
        /// setClinetFlag script function.
        /// </summary>
        private static void biWebBrowser_DocumentCompleted(object sender, WinForms.WebBrowserDocumentCompletedEventArgs e)
        {
            Zoom(zoomVal);
            if(biWebBrowser !=null)
              biWebBrowser.InvokeScript("setClinetFlag");
        }

        /// <summary>
        /// 获取BI控制页面
        /// </summary>
        /// <param name="svrUrl">服务器URL</param>
        /// <param name="strUrl">URL</param>
        /// <param name="menuid">菜单ID</param>
        /// <returns>URL</returns>
        private static string getBIContralPage(string svrUrl, string strUrl, string menuid)
        {
            string url = svrUrl.Replace("common!topage.do", "indexExtSingle.html");
            return strUrl;
        }


        //Tab尺寸变更，设置浏览器尺寸
        private static void tab_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Gets the available size from the tab's parent TabControl and applies the same header
            // deduction and DPI scaling as the first build.
            var tab = (sender as TabItem).Parent as TabControl;
            var panel = biHost.Child as WinForms.Panel;
            double tabItemHeight = tab.ActualHeight - TAB_ITEM_HEIGHT;
            double width = tab.ActualWidth;
            panel.Height = (int)(tabItemHeight * dpixRatio);
            panel.Width = (int)(width * dpixRatio);
            biWebBrowser.Width = (int)(width * dpixRatio);
            biWebBrowser.Height = (int)(tabItemHeight * dpixRatio);
        }

        /// <summary>
        /// 根据分享或者请求返回的报文格式打开BI页面
        /// </summary>
        /// <param name="strUrl"></param>
        /// <param name="menuid"></param>
        /// <param name="menuName"></param>
        /// <param name="mFrm"></param>
        public static void openBIWebTab(string strUrl, string menuid, string menuName, MainFrm mFrm)
        {
            // Registers a tab the same way LoadBIWebPage does, but sets no content and does not
            // navigate. The empty Content is what makes changeBITab move the shared host into it
            // later.
            try
            {
                mFrm.mnuId = menuid;
                mFrm.mnuName = menuName;
                //设置控件
                TabItem tab = new TabItem();
                tab.SizeChanged += new SizeChangedEventHandler(tab_SizeChanged);
                tab.Header = menuName;
                tab.Name = menuid;
                tab.Tag = "BI";
                mFrm.TabContainer.MenuShowPan.Items.Add(tab);
                tab.Focus();
                mFrm.TabContainer.MenuShowPan.SelectedItem = tab;
                LogHelper.WriteInfoLog(" mFrm.TabContainer.MenuShowPan.SelectedItem");
                if (mFrm.dicFrm.ContainsKey(mFrm.mnuId))
                {
                    mFrm.dicFrm[mFrm.mnuId] = tab;
                }
                else
                {
                    mFrm.dicFrm.Add(mFrm.mnuId, tab);
                }
                mFrm.dicFrmState.Remove(mFrm.mnuId);
                if (mFrm.MainPan.Children.Contains(mFrm.HomePan))
                {
                    if (mFrm.MainPan.Children.Contains(mFrm.MenuShowLoadPan))
                    {
                        mFrm.MenuShowLoadPan.SetStatues = false;
                        mFrm.MainPan.Children.Remove(mFrm.MenuShowLoadPan);
                    }
                    mFrm.ShowHomeWebPan();
                }
                else
                {
                    mFrm.ShowMenuShowPan();
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openBIWebTab exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        //切换Tab
        public static void changeBITab(TabItem tabItem, string menuURL)
        {
            //创建TableItem时没有TableItem子内容，这里填充
            if (tabItem.Content == null)
            {
                // Requires LoadBIWebPage to have run first, since biHost must exist. The tab that
                // holds the host now has its content cleared so the host can be reattached here.
                var oldHost = biHost.Parent;
                if (oldHost != null)
                {
                    oldHost.SetValue(ContentPresenter.ContentProperty, null);
                }
                tabItem.Content = biHost;
            }
            // The tab's Name holds the menu id, so the page script switches to that menu's page
            // inside the single browser.
            biWebBrowser.InvokeScript("ShowPage", tabItem.Name);
        }
        /// <summary>
        /// Asks the page script to close the page for that menu id; does nothing if the browser was
        /// never created.
        /// </summary>
        public static void CloseBiWebTab(string menuid)
        {
            if (biWebBrowser != null)
            {
                biWebBrowser.InvokeScript("ClosePage", menuid);
            }
        }

        public void BI_webBrowser_NewWindow(object sender, EventArgs e)
        {
        }
        //BI展示页面尺寸设置
        public static void Resize(int width, int height)
        {
            try
            {
                if (biWebBrowser != null)
                {
                    var panel = biHost.Child as WinForms.Panel;
                    // The header height is subtracted once, and the same size goes to the host,
                    // panel and browser: 1000 by 800 becomes 1000 by 757.
                    height = height - TAB_ITEM_HEIGHT;
                    biHost.Width = width;
                    biHost.Height = height;
                    panel.Height = height;
                    panel.Width = width;
                    biWebBrowser.Width = width;
                    biWebBrowser.Height = height;
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog("ResizeBIWebTab exception:" + e.Message + "\r\n" + e.StackTrace);

            }
        }
        /// <summary>
        /// Disposes the host and then the browser, and sets both to null so the next LoadBIWebPage
        /// creates new ones.
        /// </summary>
        public static void Dispose()
        {
            if (biHost != null)
            {
                biHost.Dispose();
                biHost = null;
            }
            if (biWebBrowser != null)
            {
                biWebBrowser.Dispose();
                biWebBrowser = null;
            }
        }

        //设置缩放
        public static void Zoom(double val)
        {
            // Passes the value straight to the browser; the null check makes calls before the
            // first load do nothing.
            if (biWebBrowser != null)
            {
                biWebBrowser.Zoom(val);
            }
        }
    }
}
