/*
 * Menu search box that widens when its icon is clicked and narrows again on mouse leave. Typed
 * text is uppercased and matched against ThridMnu, and up to maxPopCnt+1 SearchItem rows are shown
 * in PopMenuPan. Up and Down move the highlight and Return picks the highlighted row or the first
 * one; a mouse click on a row works the same way, and both raise SearchMenuClickEvent with "Top".
 * Pinning a row stamps the menu and raises FixedClickEvent. lastClickSearchTim links the icon
 * click and mouse-leave handlers so the box does not shrink right after it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SellaTro.CBSDll;
using SellaTro.Entity;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// Search.xaml 的交互逻辑
    /// </summary>
    public partial class Search : UserControl
    {
        #region 委托与事件
        /// <summary>
        /// Raised after sItem_FixedClickEvent has set IsFixed and FixedTim on the menu.
        /// </summary>
        public delegate void FixedClick(SystemMenu sysMenu);//FIXED菜单点击事件
        public event FixedClick FixedClickEvent;

        /// <summary>
        /// The MouseButtonEventArgs is null when the choice is made with the Return key.
        /// </summary>
        public delegate void SearchMenuClick(LowerMenuItem sysMenu, MouseButtonEventArgs e, string MenuType);//菜单点击事件
        public event SearchMenuClick SearchMenuClickEvent;
        #endregion

        List<SystemMenu> thridMnu = new List<SystemMenu>();

        public List<SystemMenu> ThridMnu
        {
            get { return thridMnu; }
            set
            {
                thridMnu = value;
            }
        }

        bool iscbstt;
        public bool IsCBSTT
        {
            get { return iscbstt; }
            set
            {
                iscbstt = value;
            }
        }
        public Search()
        {
            InitializeComponent();
            try
            {
                // Rows that fit in the work area: (height × 0.35 − 56) cast to int, then divided
                // by 30. Example: height 1040 gives 364 − 56 = 308, and 308 / 30 = 10. Any
                // exception is swallowed, which can leave maxPopCnt at 0.
                double top = (SystemParameters.WorkArea.Height * 0.35 - 36 - 20);
                maxPopCnt = (int)top / 30;
                InitLanguage();
            }
            catch (Exception)
            { }
        }
        public void InitLanguage()
        {
            LanguageStr.ChangeLanguage_textBlock("WSSH047", HintText, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH020", lbRes, this.Dispatcher);
        }

        private void txtTest_GotFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtTest.Text))
            {
                HintText.Visibility = Visibility.Visible;
            }
            else
            {
                HintText.Visibility = Visibility.Collapsed;
            }
            // Text judged Chinese needs at least 1 character and other text at least 2 (e.g. "A"
            // closes the popup, "AB" searches). Shorter input closes the popup.
            string str = txtTest.Text.ToUpper().Trim();
            bool blnIsChar = PinYinConverter.IsChinese(str);
            if ((str.Length > 0 & blnIsChar) || (!blnIsChar && str.Length > 1))
            {
                // With no menus loaded it returns early and leaves the popup as it was.
                if (thridMnu.Count < 1)
                    return;

                List<SystemMenu> lstMn;
                #region 搜索结果

                // Chinese text is matched against MnuMnuDsp and other text against MenuSimple.
                // Both use a case-sensitive Contains on the uppercased query, and both sort by
                // MenuSimple, descending.
                if (blnIsChar)
                {
                    lstMn = thridMnu.Where(r => r.MnuMnuDsp.Contains(str)).OrderByDescending(r => r.MenuSimple).ToList();
                }
                else
                {
                    lstMn = thridMnu.Where(r => r.MenuSimple.Contains(str)).OrderByDescending(r => r.MenuSimple).ToList();
                }
                #endregion
                BindPopLst(lstMn, str);
                if (!PopMenuPan.IsOpen)
                {
                    PopMenuPan.IsOpen = true;
                    // StaysOpen true keeps the popup open on outside clicks. It closes only
                    // through the handlers here: LostFocus, short input or a chosen row.
                    PopMenuPan.StaysOpen = true;
                }
            }
            else
            {
                PopMenuPan.IsOpen = false;
                PopMenuPan.StaysOpen = false;
            }
        }
        int maxPopCnt;
        /// <summary>
        /// Rebuilds the popup list from scratch. The break fires once n exceeds maxPopCnt, so up to
        /// maxPopCnt+1 rows are added (11 when maxPopCnt is 10). The result label switches to the
        /// no-result text when the list is empty.
        /// </summary>
        private void BindPopLst(List<SystemMenu> lstMnus, string keyWord)
        {
            LowerMenu.Children.Clear();
            if (lstMnus.Count > 0)
            {
                lbRes.Content = LanguageStr.getLocalTrans("WSSH020");
                int n = 0;
                foreach (SystemMenu item in lstMnus)
                {
                    if (n > maxPopCnt) break;
                    SearchItem lb = new SearchItem();
                    lb.KeyWord = keyWord;
                    lb.IsCBSTT = iscbstt;
                    lb.MenuData = item;
                    // Menus whose flag is "Z" in any case get a fixed translated tooltip in place
                    // of their display name.
                    if (item.MnuWebFlg.ToUpper().Equals("Z"))//基幹系
                    {
                        lb.lbName.ToolTip = LanguageStr.getLocalTrans("YCUI014");
                    }
                    else lb.lbName.ToolTip = item.MnuMnuDsp;
                    // Handlers are attached to each new row; the rows are dropped at the next
                    // Clear.
                    lb.ImgFixedClickEvent += new SearchItem.ImgFixedClick(sItem_FixedClickEvent);
                    lb.MenuClickEvent += new SearchItem.MenuClick(sItem_MenuClickEvent);
                    LowerMenu.Children.Add(lb);
                    n++;
                }
            }
            else
            {
                lbRes.Content = LanguageStr.getLocalTrans("WSSH025");
            }
        }

        /// <summary>
        /// Closes the popup and wraps the menu in a LowerMenuItem. The text is cleared and the
        /// event raised only when a subscriber exists, and the box then collapses to its 26-wide
        /// icon state either way.
        /// </summary>
        void sItem_MenuClickEvent(SystemMenu sysMenu, MouseButtonEventArgs e)
        {
            PopMenuPan.IsOpen = false;
            LowerMenuItem sys = new LowerMenuItem();
            sys.Value = sysMenu;
            if (SearchMenuClickEvent != null)
            {
                txtTest.Text = "";
                SearchMenuClickEvent(sys, e, "Top");
            }
            this.Width = 26;
            bdContent.Visibility = Visibility.Collapsed;
            BrdSplider.Visibility = Visibility.Collapsed;
            HintText.Visibility = Visibility.Collapsed;
        }

        void sItem_FixedClickEvent(SystemMenu sysMenu)
        {
            // FixedTim is a 14-digit local timestamp in year-to-second order.
            sysMenu.IsFixed = 1;
            sysMenu.FixedTim = DateTime.Now.ToString("yyyyMMddHHmmss");
            if (FixedClickEvent != null)
            {
                FixedClickEvent(sysMenu);
            }
        }

        public void txtTest_LostFocus(object sender, RoutedEventArgs e)
        {
            PopMenuPan.IsOpen = false;
            PopMenuPan.StaysOpen = false;
        }

        private void LowerMenu_MouseEnter(object sender, MouseEventArgs e)
        {
            // Clears the keyboard highlight on every row when the mouse enters the list. Every
            // child is assumed to be a SearchItem.
            foreach (var item in LowerMenu.Children)
            {
                (item as SearchItem).ClearSelection();
            }
        }

        private void txtTest_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)//上
            {
                // getFocusItemIndex returns -1 when nothing is highlighted, so Up does nothing at
                // -1 or 0, while Down from -1 highlights row 0.
                int currentIndex = getFocusItemIndex();
                if (currentIndex > 0)
                {
                    currentIndex--;
                    setSearchItemFocus(currentIndex);
                }
            }
            else if (e.Key == Key.Down)//下
            {
                int currentIndex = getFocusItemIndex();
                if (currentIndex < LowerMenu.Children.Count - 1)
                {
                    currentIndex++;
                    setSearchItemFocus(currentIndex);
                }
            }
            else if (e.Key == Key.Return)//回车
            {
                if (!PopMenuPan.IsOpen)
                    return;
                // With nothing highlighted this falls back to the first row. Unlike a mouse pick,
                // this path leaves the box's width and visibility unchanged.
                SearchItem item = getSelectItem();
                if (item == null)
                    return;
                PopMenuPan.IsOpen = false;
                LowerMenuItem sys = new LowerMenuItem();
                sys.Value = item.MenuData;
                if (SearchMenuClickEvent != null)
                {
                    txtTest.Text = "";
                    SearchMenuClickEvent(sys, null, "Top");
                }
            }

        }

        /// <summary>
        /// Does nothing while the popup is closed. Otherwise every row has its selection cleared,
        /// an already-selected row gets ItemMouseLeave, and only the row at index gets
        /// ItemMouseEnter; an index out of range leaves no row highlighted.
        /// </summary>
        private void setSearchItemFocus(int index)
        {
            if (!PopMenuPan.IsOpen)
                return;
            for (int i = 0; i < LowerMenu.Children.Count; i++)
            {
                SearchItem child = (LowerMenu.Children[i] as SearchItem);
                child.ClearSelection();
                if (child.IsSelected)
                {
                    child.ItemMouseLeave();
                }
                if (index == i)
                {
                    child.ItemMouseEnter();
                }
            }
        }
        /// <summary>
        /// Returns the first selected row, else the first row, else null when the list is empty.
        /// </summary>
        private SearchItem getSelectItem()
        {
            for (int i = 0; i < LowerMenu.Children.Count; i++)
            {
                SearchItem child = (LowerMenu.Children[i] as SearchItem);
                if (child.IsSelected)
                {
                    return child;
                }
            }
            if (LowerMenu.Children.Count < 1)
                return null;
            return LowerMenu.Children[0] as SearchItem;
        }
        /// <summary>
        /// The loop does not stop early, so if several rows are selected the last index wins; -1
        /// means none.
        /// </summary>
        private int getFocusItemIndex()
        {
            int index = -1;
            for (int i = 0; i < LowerMenu.Children.Count; i++)
            {
                SearchItem child = (LowerMenu.Children[i] as SearchItem);
                if (child.IsSelected)
                {
                    index = i;
                }
            }
            return index;
        }

        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bdContent.Opacity = 1;
        }
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A leave within 500 SysCom.Time units of the icon click is ignored, so the widening
            // from imgSearch_MouseLeftButtonDown is not undone at once. Otherwise the content
            // dims, and it collapses only while the popup is closed.
            if (SysCom.Time() - lastClickSearchTim < 500)
                return;
            LogHelper.WriteInfoLog("Search_MouseLeave");
            bdContent.Opacity = 0.3;
            if (PopMenuPan.IsOpen == false)
            {
                this.Width = 26;
                bdContent.Visibility = Visibility.Collapsed;
                BrdSplider.Visibility = Visibility.Collapsed;
                HintText.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 显示动画
        /// </summary>
        /// <param name="control"></param>
        public static void ShowAnimation(object control)
        {
            // Matches on the exact runtime type name, so only a plain Border animates, from width
            // 0 to its current Width over half a second; subclasses and other types are ignored.
            string str = control.GetType().Name;
            switch (str)
            {
                case "Border":
                    {
                        Border brd = (Border)control;
                        DoubleAnimation da = new DoubleAnimation(0, brd.Width, new Duration(TimeSpan.FromSeconds(0.50)));
                        brd.BeginAnimation(WidthProperty, da, HandoffBehavior.Compose);
                        break;
                    }
            }
        }
        /// <summary>
        /// Set by the icon click and read by UserControl_MouseLeave.
        /// </summary>
        private long lastClickSearchTim = 0;

        /// <summary>
        /// Records the click time before widening to 200 and showing the content, so the
        /// mouse-leave check can compare against it.
        /// </summary>
        private void imgSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LogHelper.WriteInfoLog("imgSearch_MouseLeftButtonDown");
            lastClickSearchTim = SysCom.Time();
            this.Width = 200;
            bdContent.Visibility = Visibility.Visible;
            HintText.Visibility = Visibility.Visible;
            txtTest.Focus();
        }
    }
}
