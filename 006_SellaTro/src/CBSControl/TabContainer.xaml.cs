/*
 * Hosts a tab strip of browser pages, a drop-down list of tab titles and a right-edge button whose
 * look follows a state string. Selection changes go to subscribers through TabItemSelected, and
 * close clicks go through TabItemCloseEvent, so the owner does the real work. Picking a title in
 * the drop-down only records the tab in selItem and closes the popup. The popup's Closed handler
 * then applies the selection, so selection happens after the popup is gone. SetTabRightState can
 * be called from any thread and retries on a worker thread until the control's template is
 * available.
 */
using CefSharp.WinForms;
using SellaTro.CBSDll;
using System;
using System.CodeDom.Compiler;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    public partial class TabContainer : UserControlBase, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Worker used by SetTabRightState to retry after a delay while the template part is
        /// missing. A new one starts only when none exists or the last one has stopped, so retries
        /// never overlap.
        /// </summary>
        private Thread SetTabThread;
        /// <summary>
        /// Tab chosen in the drop-down, held until ItemList_Closed applies and clears it.
        /// </summary>
        private TabItem selItem;

        public TabContainer()
        {
            this.InitializeComponent();
            // Selection is applied when the popup closes rather than on click; see
            // ItemList_Closed.
            this.ItemList.Closed += this.ItemList_Closed;
        }
        #region 关闭事件(EventHandler)
        //声明一个代理类型委托, 为CloseEvent事件定义委托地址
        public delegate void TabItemCloseHandler(object sender, RoutedEventArgs e);

        public event TabContainer.TabItemCloseHandler TabItemCloseEvent;

        /// <summary>
        /// Close handling is left wholly to subscribers; with none attached, a click does nothing.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            //请求触发TabItemClose事件,判断是否已被外界"定阅".如果已被内部调用屏弃关闭操作;而如果外界定阅会触发定阅事件,在定阅响应方法中处理后续操作
            if (this.TabItemCloseEvent != null)
            {
                this.TabItemCloseEvent(sender, e);
            };
        }
        #endregion

        #region 切换事件
        public delegate void TabItemSelectedHandler();
        public event TabContainer.TabItemSelectedHandler TabItemSelected;
        /// <summary>
        /// Runs on every selection change of the tab control, but notifies only when at least one
        /// item was added, so a change that only removes items raises nothing. Exceptions from
        /// subscribers are swallowed.
        /// </summary>
        public void MenuShowPan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                LogHelper.WriteInfoLog("MenuShowPan_SelectionChanged");
                if (e == null || e.AddedItems == null || e.AddedItems.Count <= 0)
                {
                    return;
                }

                if (this.TabItemSelected != null)
                {
                    this.TabItemSelected();
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Sends a narrowing command to the selected tab's browser. The hosted control type depends
        /// on the installed IE version: above major version 8 the child is taken as
        /// ExtendedWebBrowser, otherwise as ChromiumWebBrowser, and the other argument is passed as
        /// null.
        /// </summary>
        private void tabRightBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TabItem tageItem = this.MenuShowPan.SelectedItem as TabItem;

                if (tageItem != null)
                {
                    WindowsFormsHost winHost = tageItem.Content as WindowsFormsHost;

                    if (SysCom.GetIeVersion().Major > 8)
                    {
                        ExtendedWebBrowser wb = winHost.Child as ExtendedWebBrowser;
                        ClientToWeb.WebNarrow(wb, null, "4");
                    }
                    else
                    {
                        ChromiumWebBrowser wb = winHost.Child as ChromiumWebBrowser;
                        ClientToWeb.WebNarrow(null, wb, "4");
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteExceptionLog(exception.Message + "\r\n" + exception.StackTrace);
            }
        }
        /// <summary>
        /// Sets the right-edge button from a state code. "1" or "2" shows it with the up icon and
        /// the tabBoderState2 style, "3" shows it with the down icon and tabBoderState1, and
        /// anything else hides it with width 0. A selected tab with a non-null Tag forces the
        /// hidden case, so state "1" on such a tab hides the button.
        /// </summary>
        public void SetTabRightState(string state)
        {
            try
            {
                // The template lookup goes through the Dispatcher because callers, including
                // SetTabtimer_Tick, may be on a worker thread.
                Border tabRight = this.Dispatcher.Invoke(() => this.MenuShowPan.Template.FindName("tabRightBorder", this.MenuShowPan) as Border);

                // Before the template is applied the border is not found, so a retry is scheduled
                // instead of failing.
                if (this.MenuShowPan == null || tabRight == null)
                {
                    if (this.SetTabThread == null || this.SetTabThread.ThreadState == ThreadState.Stopped)
                    {
                        SetTabThread = new Thread(SetTabtimer_Tick);
                        SetTabThread.Start(state);
                    }
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        TabItem item = this.MenuShowPan.SelectedItem as TabItem;
                        if (item != null)
                        {
                            if (item.Tag != null)
                            {
                                state = "";
                            }
                        }
                        Canvas rightCanvas = this.MenuShowPan.Template.FindName("tabRightCanvas", this.MenuShowPan) as Canvas;
                        Grid gd = tabRight.Child as Grid;
                        // Relies on the template placing the icon Image at index 1 of the border's
                        // Grid.
                        Image img = gd.Children[1] as Image;
                        if (state == "1" || state == "2")
                        {
                            img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_up.png"));
                            tabRight.Style = this.TryFindResource("tabBoderState2") as Style;
                            rightCanvas.Width = 48;
                            tabRight.Width = 48;
                            rightCanvas.Visibility = Visibility.Visible;
                            tabRight.Visibility = Visibility.Visible;
                            tabRight.ToolTip = LanguageStr.getTranStr("WSNS010");
                        }
                        else if (state == "3")
                        {
                            img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_tab_down.png"));
                            tabRight.Style = this.TryFindResource("tabBoderState1") as Style;
                            rightCanvas.Width = 48;
                            tabRight.Width = 48;
                            rightCanvas.Visibility = Visibility.Visible;
                            tabRight.Visibility = Visibility.Visible;
                            tabRight.ToolTip = LanguageStr.getTranStr("WSNS010");
                        }
                        else
                        {
                            rightCanvas.Width = 0;
                            tabRight.Width = 0;
                            rightCanvas.Visibility = Visibility.Hidden;
                            tabRight.Visibility = Visibility.Hidden;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetTabRightState" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Retry body: waits 300 ms on the worker thread, then calls SetTabRightState again, which
        /// repeats the cycle until the template part exists.
        /// </summary>
        private void SetTabtimer_Tick(object param)
        {
            LogHelper.WriteInfoLog("SetTabtimer_Tick start:");
            Thread.Sleep(300);
            this.SetTabRightState(param.ToString());
        }

        /// <summary>
        /// Rebuilds the drop-down from the current tabs each time it opens, leaving out tabs with
        /// an empty header. The list height is 30 per tab counted over all tabs, including skipped
        /// ones, so 5 tabs give 150.
        /// </summary>
        private void bdTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ItemList.IsOpen = true;
            this.ListPanel.Children.Clear();
            foreach (object obj in this.MenuShowPan.Items)
            {
                TabItem tabItem = (TabItem)obj;
                TabListItem tabListItem = new TabListItem();
                if (!string.IsNullOrEmpty(tabItem.Header.ToString()))
                {
                    tabListItem.TabTitle = tabItem.Header.ToString();
                    tabListItem.MouseDown += this.lb_MouseDown;
                    this.ListPanel.Children.Add(tabListItem);
                }
            }
            this.sv_List.Height = (double)(this.MenuShowPan.Items.Count * 30);
            this.sv_List.Focus();
        }

        /// <summary>
        /// Finds the tab by header text; if several tabs share a header, the last match is kept.
        /// </summary>
        private void lb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TabListItem tabListItem = sender as TabListItem;
            foreach (object obj in this.MenuShowPan.Items)
            {
                TabItem tabItem = (TabItem)obj;
                if (tabItem.Header.ToString() == tabListItem.TabTitle.ToString())
                {
                    this.ItemList.IsOpen = false;
                    this.selItem = tabItem;
                }
            }
        }

        /// <summary>
        /// Clearing selItem afterwards means that closing the popup without picking a title leaves
        /// the selection unchanged.
        /// </summary>
        private void ItemList_Closed(object sender, EventArgs e)
        {
            if (this.selItem != null && this.MenuShowPan.SelectedItem != this.selItem)
            {
                this.MenuShowPan.SelectedItem = this.selItem;
            }
            this.selItem = null;
        }
    }
}
