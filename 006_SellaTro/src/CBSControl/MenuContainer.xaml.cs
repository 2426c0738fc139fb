/*
 * Builds and drives a left-hand two-level navigation menu. SetMenuSource parses the user, system
 * and help menu strings into top-level and child lists, drops hidden entries, and creates one
 * MenuItem per top-level entry, reordered by saved counts when few enough. Moving the pointer onto
 * a top-level item fills the LowerMenuPan popup with group headers and leaf items in 220-wide
 * columns; a mouse press on a leaf raises MenuItemClickEvent after a short delay. The panel can
 * shrink to a 50-wide strip. In that state a second instance named LeftPanCopy on the parent
 * MainFrm is shown in popMenu, and the two instances copy scroll offsets and reset selection for
 * each other. A custom scroll thumb keeps the index of the top visible row in its Tag, and
 * per-user counts are stored in XML files under a SysData folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// MenuContainer.xaml 的交互逻辑
    /// </summary>
    public partial class MenuContainer : UserControlBase, IDisposable
    {
        #region  Parm
        /// <summary>
        /// Language code compared against CurLanguage. It picks English-only behaviour: text
        /// truncation in the popup, row tooltips and the alternate border style.
        /// </summary>
        private const int EnglishLanguageCode = 437;//英文
        /// <summary>
        /// Height of every top-level row and of each placeholder label. It is also the unit for all
        /// scroll arithmetic: one row per thumb step, and a third of it (42 / 3 = 14) per wheel
        /// step.
        /// </summary>
        private int MenuHeight = 42;
        private List<Entity.SystemMenu> lstFirMnu = new List<Entity.SystemMenu>();
        /// <summary>
        /// Maps each top-level MenuItem to its count. The count is seeded from FirstMenu.xml and
        /// incremented each time the pointer enters the item. It is used to order items by
        /// descending count.
        /// </summary>
        private Dictionary<MenuItem, int> dicFirstMenu = new Dictionary<MenuItem, int>();
        private List<Entity.SystemMenu> lstSecMnu = new List<Entity.SystemMenu>();
        /// <summary>
        /// Flat list of every leaf entry, with parent name and initials filled in by SetMenuSource.
        /// It is exposed through ThridMnu.
        /// </summary>
        private List<Entity.SystemMenu> thridMnu = new List<Entity.SystemMenu>();
        /// <summary>
        /// Usable popup height, recomputed on each hover as the control's ActualHeight minus 56. It
        /// caps how tall LowerMenuPan may grow.
        /// </summary>
        private double maxLowerMenu = 0;
        private string StrUsrNumber = String.Empty;
        private int MainMenuWidth = 220;
        private int ThisWidth = 220;
        /// <summary>
        /// True only after InitFormLayout found the menu taller than its viewport.
        /// menuItem_MouseMove reads it to decide whether to hide the scroll thumb.
        /// </summary>
        private bool IsShowMenuBoder = false;
        private int LeftPanWidth = 220;
        private int dp_min_headWidth = 220;
        private int Img1Width = 220;
        private int Img2Width = 220;
        private int MiniMenuWidth = 50;
        private bool IsShowLogo = false;

        /// <summary>
        /// Horizontal offset applied to LowerMenuPan when the panel is expanded. CloseLeftPan uses
        /// 49 instead, and dp_min_head_MouseDown restores this value.
        /// </summary>
        private int LowerMenuPanHorizontalOffset = 163;
        /// <summary>
        /// Set from the login object in SetMenuSource, or to the English code by ChangeWidth(true).
        /// Any other value takes the non-English paths.
        /// </summary>
        private int CurLanguage = 0;//437:英文
        private bool IsEnglish = false;
        public event MenuHeadClick MenuHeadClickEvent;//菜单标题点击事件

        #endregion

        #region  Delegate

        /// <summary>
        /// Signature of the leaf-click event. menuclikFun raises it with the clicked LowerMenuItem
        /// as sender, null event args, and "Left" as the menu type.
        /// </summary>
        public delegate void MenuItemClick(object sender, MouseButtonEventArgs e, String MenuType);
        public event MenuItemClick MenuItemClickEvent;

        /// <summary>
        /// Signature of the guide-icon event. It is forwarded from a MenuItem's guide image
        /// together with that item's sub code and display text.
        /// </summary>
        public delegate void MenuItemGuideClick(object sender, MouseButtonEventArgs e, string menuSub, string menuDsp);
        public event MenuItemGuideClick MenuItemGuideClickEvent;

        #endregion

        #region  ConstruMethod
        public MenuContainer()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Reads the three skin brushes used to paint rows and anchors the popup to the menu's
        /// scroll viewer. The strUser argument is not read.
        /// </summary>
        private void Init(string strUser)
        {
            sbrush = this.TryFindResource("menItemBg") as SolidColorBrush;
            sbrushSelected = this.TryFindResource("menItemSelectBg") as SolidColorBrush;
            titleSelected = this.TryFindResource("mnuTiltleSelectBg") as SolidColorBrush;

            // The sort flag is fetched on WorkThread rather than inline. isMenuSort stays 0 until
            // IsMenuSort runs, and 0 means SortFirstMenu leaves the order alone.
            WorkThread.SendWorkMessage(new InvokeWrok(IsMenuSort), null);

            // LowerMenuPan is positioned relative to MainMenuScrolls. Its VerticalOffset and
            // HorizontalOffset, set elsewhere, are therefore measured from the scroll viewer.
            LowerMenuPan.PlacementTarget = MainMenuScrolls;
        }

        /// <summary>
        /// 判断是否按点击数排序
        /// </summary>
        private void IsMenuSort(object[] objs)
        {
            // Nonzero means top-level items may be reordered by count; 0 disables it.
            // InitFirstMenu queries the same flag again itself.
            isMenuSort = FMBaseDllBLL.IsMenuIndex();
        }

        //读取菜单样式
        private void ReadMenuLayout(string strUsrNumber)
        {
            // With a base directory such as "C:\App\bin\", the last backslash is at index 10, and
            // Substring(0, 6) gives "C:\App". That strips the trailing separator and a
            // four-character folder, and the layout file is then looked for in
            // "C:\App\SysData\<user>\MenuLayout.xml".
            string localPath = AppDomain.CurrentDomain.BaseDirectory;
            int index = localPath.LastIndexOf("\\");
            string path = localPath.Substring(0, index - 4) + "\\SysData\\" + strUsrNumber + "\\MenuLayout.xml";
            if (File.Exists(path))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    foreach (XmlNode node in doc.ChildNodes[0].ChildNodes)
                    {
                        // Only a MENU child of the document's root whose MenuId is "FirstMenu" is
                        // considered. Its IsMin attribute decides the collapsed state; other nodes
                        // are ignored.
                        if (node.Name.Equals("MENU") && node.Attributes["MenuId"].Value.Equals("FirstMenu"))
                        {

                            // IsMin "0" means collapsed. Any other value means expanded. Both
                            // isMini and isMiniState are updated so the view state and the
                            // mini-popup logic agree.
                            isMini = node.Attributes["IsMin"].Value == "0" ? true : false;
                            IsMiniState = isMini;
                        }
                    }

                    // Collapsing is applied only after the whole file has been read. A missing
                    // node leaves isMini at its previous value.
                    if (isMini)
                    {
                        SetLeftMenuMini();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                }
            }
            else
            {
                // Without a layout file the current isMini decides. It starts true, so a user with
                // no saved layout gets the collapsed strip.
                if (isMini)
                {
                    SetLeftMenuMini();
                }
            }
        }

        /// <summary>
        /// Collapses the panel and brackets the collapse with the begin and end events so listeners
        /// can react around it. In the full version the close image stays hidden.
        /// </summary>
        private void SetLeftMenuMini()
        {
            if (CloseLeftMenuBeginEvent != null)
            {
                CloseLeftMenuBeginEvent();
            }
            ///隐藏左菜单布局
            CloseLeftPan();
            ///触发事件结束
            if (CloseLeftMenuEndEvent != null)
            {
                CloseLeftMenuEndEvent();
            }

            // The close image is hidden here only when IsMiniVersion is false. In the mini version
            // its visibility is left unchanged.
            if (!IsMiniVersion)
            {
                imgCloseLeft.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Resets all panel widths to 220 and the popup offset to 219. The work is marshalled
        /// through Dispatcher.Invoke, so it may be called from a worker thread. The English branch
        /// also sets IsEnglish and applies the English border style when that resource exists. The
        /// parms argument is not read.
        /// </summary>
        public void GetCurLanguageCode(object[] parms)
        {
            if (CurLanguage == EnglishLanguageCode)//英文
            {
                try
                {
                    LogHelper.WriteDEBUGLog("英文菜单调整宽度开始");
                    // Invoke blocks until the UI thread has applied the sizes. The closing debug
                    // log is therefore written only after the layout change is done.
                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            IsEnglish = true;
                            MainMenu.Width = MainMenuWidth;
                            ThisWidth = 220;
                            this.Width = ThisWidth;
                            this.LeftPan.Width = LeftPanWidth;
                            this.DplFill.Width = LeftPanWidth; ;
                            this.LeftBorder.Width = LeftPanWidth;
                            // The style is swapped only when the resource is found. Skins without
                            // it keep the default border style.
                            if (this.TryFindResource("MenuLeftPanBorderBgEn") != null)
                            {
                                this.LeftBorder.Style = this.TryFindResource("MenuLeftPanBorderBgEn") as Style;
                            }
                            this.Img1.Width = Img1Width;
                            this.Img2.Width = Img2Width;
                            // The stored offset is updated along with the live popup offset.
                            // dp_min_head_MouseDown reapplies 219 after the panel is expanded
                            // again.
                            LowerMenuPanHorizontalOffset = 219;

                            MainMenuScrolls.Width = 220;
                            LowerMenuPan.HorizontalOffset = LowerMenuPanHorizontalOffset;
                        }));
                    LogHelper.WriteDEBUGLog("英文菜单调整宽度结束");
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                }
            }
            else//中文
            {
                try
                {
                    LogHelper.WriteDEBUGLog("中文菜单调整宽度开始");
                    this.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            IsEnglish = false;
                            ThisWidth = 220;
                            this.Width = ThisWidth;
                            MainMenu.Width = MainMenuWidth;
                            LeftPan.Width = LeftPanWidth;
                            DplFill.Width = LeftPanWidth;
                            LeftBorder.Width = LeftPanWidth;
                            this.Img1.Width = Img1Width;
                            this.Img2.Width = Img2Width;
                            LowerMenuPanHorizontalOffset = 219;
                            MainMenuScrolls.Width = 220;
                            LowerMenuPan.HorizontalOffset = LowerMenuPanHorizontalOffset;


                        }));
                    LogHelper.WriteDEBUGLog("中文菜单调整宽度结束");
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// 获取当前登陆账号的Logo可见状态
        /// </summary>
        private void IsShowMenuLogo(object[] fp_objetArray)
        {
            // Records in IsShowLogo whether FMBaseDllBLL reports the logo as visible. It never
            // resets the flag to false.
            if (FMBaseDllBLL.IsShowBELBERIALogo())
            {
                IsShowLogo = true;
                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                    }));
            }
        }

        /// <summary>
        /// Builds the top-level rows on the UI thread from lstFirMnu, seeds their counts from
        /// FirstMenu.xml, reorders them when sorting applies, starts the shared animation timer,
        /// and then sizes the custom scroll bar. The XML file is read before dispatching, so the
        /// file access happens on the calling thread.
        /// </summary>
        private void InitFirstMenu(int languageCode)
        {
            Dictionary<MenuItem, int> dicFirstMenuItem = new Dictionary<MenuItem, int>();
            int intIsMnuSort = FMBaseDllBLL.IsMenuIndex();
            // Saved counts are loaded only for eight or fewer top-level entries, and only when the
            // sort flag is nonzero. With nine or more entries every count starts at 0.
            if (lstFirMnu.Count <= 8 && intIsMnuSort != 0)
            {
                string strLocalPath = AppDomain.CurrentDomain.BaseDirectory;
                int index = strLocalPath.LastIndexOf("\\");
                // Same folder rule as ReadMenuLayout, but for FirstMenu.xml, which
                // SaveFirstMenuToLocal writes.
                string strPath = strLocalPath.Substring(0, index - 4) + "\\SysData\\" + StrUsrNumber + "\\FirstMenu.xml";
                dicFirstMenuItem = ReadXMLFile(strPath);
            }

            // Everything that touches MainMenu or creates controls runs in one blocking Invoke.
            // The rows, the counts dictionary and the timer are therefore in place when this
            // method returns.
            this.Dispatcher.Invoke(new Action(
                () =>
                {
                    int count = 0;
                    foreach (var item in lstFirMnu)
                    {
                        count++;
                        MenuItem firstMenu = new MenuItem();
                        firstMenu.ShowContent = item.MnuMnuDsp.Trim();
                        firstMenu.Name = item.MnuMnuSub.Trim();
                        firstMenu.Height = MenuHeight;
                        firstMenu.IsMiniVersion = IsMiniVersion;
                        firstMenu.IsCBSTT = iscbstt;
                        firstMenu.ImageKey = item.MnuImgInd.Trim();
                        firstMenu.MouseEnter += menuItem_MouseDown;
                        firstMenu.MouseLeave += menuItem_MouseMove;
                        firstMenu.ItemGuideClickEvent += new MenuItem.ItemGuideClick(itemGuide_LeftMouseDown);
                        // A row gets its guide icon when its display text carries one of the "new"
                        // markers tested in SetImgGuideVisible.
                        if (SetImgGuideVisible(item.MnuMnuDsp.Trim()))
                        {
                            firstMenu.imgGuide.Visibility = System.Windows.Visibility.Visible;
                        }

                        // In English each row gets a right-side tooltip with the full text and an
                        // explicit width of 220. Chinese rows keep their default width and have no
                        // tooltip.
                        if (languageCode == EnglishLanguageCode)//英文
                        {
                            ToolTip tp = new ToolTip();
                            tp.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                            tp.PlacementRectangle = new Rect(50, 0, 0, 0);
                            tp.HorizontalOffset = 10;
                            tp.VerticalOffset = 30;
                            tp.Content = item.MnuMnuDsp.Trim();
                            firstMenu.LbTitle.ToolTip = tp;
                            LeftPanWidth = 220;
                            firstMenu.Width = LeftPanWidth;
                        }

                        MainMenu.Children.Add(firstMenu);

                        int dicValue = 0;
                        if (dicFirstMenuItem != null && dicFirstMenuItem.Count > 0)
                        {
                            // Saved entries are matched to live rows by Name, which holds the
                            // trimmed sub code. SingleOrDefault throws if two saved entries share
                            // a name, and that aborts the rest of this Invoke.
                            var key = dicFirstMenuItem.Keys.SingleOrDefault(r => r.Name == firstMenu.Name);
                            if (key != null)
                            {
                                dicValue = dicFirstMenuItem[key];
                            }
                        }
                        // Every row is added with its count, or 0 when no saved entry matched. A
                        // menu code that appears twice in lstFirMnu would make Add throw on the
                        // duplicate key.
                        dicFirstMenu.Add(firstMenu, dicValue);
                    }


                    ///根据本地有没有FirstMenu.xml中记录排序菜单
                    if (lstFirMnu.Count <= 8 && intIsMnuSort != 0)
                    {
                        // The rows are re-added in descending count order. OrderByDescending is
                        // stable, so ties keep their original order. For example, counts A=3, B=0,
                        // C=3 give A, C, B.
                        MainMenu.Children.Clear();

                        foreach (KeyValuePair<MenuItem, int> dic in dicFirstMenu.OrderByDescending(r => r.Value))
                        {
                            MainMenu.Children.Add(dic.Key);
                        }
                    }

                    // The timer is created once per control and fires every millisecond at Send
                    // priority. Each tick drives the per-item animation in moveTimer_Tick.
                    int miniSPan = 1;

                    if (moveTimer == null)
                    {
                        moveTimer = new DispatcherTimer(DispatcherPriority.Send);
                        moveTimer.Interval = new TimeSpan(0, 0, 0, 0, miniSPan);
                        moveTimer.Tick += new EventHandler(moveTimer_Tick);
                    }
                    if (!moveTimer.IsEnabled)
                    {
                        moveTimer.Start();
                    }

                    // The scroll thumb and placeholder rows are sized from the viewer's current
                    // height. SizeChanged later recomputes them as the height changes.
                    this.InitFormLayout(MainMenuScrolls.ActualHeight);
                }));

           
        }

        /// <summary>
        /// English markers are checked against the lower-cased text, so "Report (NEW)" matches
        /// "(new)". The Chinese marker, which uses full-width brackets, is matched as written.
        /// </summary>
        private bool SetImgGuideVisible(string mnuDsp)
        {
            if (mnuDsp.Contains(C9_FIRST_MENU_DSP_NAME_CN)
                || mnuDsp.ToLower().Contains(C9_FIRST_MENU_DSP_NAME_EN_1)
                || mnuDsp.ToLower().Contains(C9_FIRST_MENU_DSP_NAME_EN_2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Markers searched for in top-level display text. The full-width-bracket forms and the
        /// ASCII "(new)" are listed separately because they are different characters.
        /// </summary>
        private readonly string C9_FIRST_MENU_DSP_NAME_CN = "（新）";
        private readonly string C9_FIRST_MENU_DSP_NAME_EN_1 = "（new）";
        private readonly string C9_FIRST_MENU_DSP_NAME_EN_2 = "(new)";
        private void InitTimer_dorgDown()
        {
        }



        /// <summary>
        /// Advances the frame index, wrapping when it reaches 24. From 24 it goes to 1 and is then
        /// incremented, so after wrapping the index runs 2 through 24.
        /// </summary>
        private void timer_dorgDown_Tick(object sender, EventArgs e)
        {
            if (currentIndex_dg == 24)
            {
                currentIndex_dg = 1;
            }
            currentIndex_dg++;
        }

        /// <summary>
        /// Sorts the first menu.
        /// </summary>
        private void SortFirstMenu()
        {
            // Same reorder rule as InitFirstMenu, but it uses the cached isMenuSort and the live
            // counts in dicFirstMenu. It can therefore reflect counts raised since load.
            if (dicFirstMenu.Count <= 8 && 0 != isMenuSort)
            {
                MainMenu.Children.Clear();

                foreach (KeyValuePair<MenuItem, int> dic in dicFirstMenu.OrderByDescending(r => r.Value))
                {
                    MainMenu.Children.Add(dic.Key);
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. Callers that modify it change what InitFirstMenu
        /// would build.
        /// </summary>
        public List<Entity.SystemMenu> LstFirMnu
        {
            get { return lstFirMnu; }
        }

        public Dictionary<MenuItem, int> DicFirstMenu
        {
            get { return dicFirstMenu; }
        }

        public List<Entity.SystemMenu> LstSecMnu
        {
            get { return lstSecMnu; }
        }

        /// <summary>
        /// Flat list of leaf entries with MenuSimple and MnuParentName set, filled by
        /// SetMenuSource.
        /// </summary>
        public List<Entity.SystemMenu> ThridMnu
        {
            get { return thridMnu; }
            set { thridMnu = value; }
        }

        //// MouseMove事件
        private void menuItem_MouseMove(object sender, MouseEventArgs e)
        {
            // Hides the scroll thumb whenever the pointer leaves a row, but only when
            // InitFormLayout decided the menu scrolls.
            if (IsShowMenuBoder == true)
            {
                MenuScrollBorder.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// MouseEnter事件
        /// </summary>
        private void menuItem_MouseDown(object sender, MouseEventArgs e)
        {
            // Wired to each row's MouseEnter. Entering a top-level row, first in mini state,
            // brings up the popup copy, selects the row, fills LowerMenu with that row's children,
            // and positions and sizes LowerMenuPan so the list fits inside the control's height.
            showPopUpMenu();
            // In mini state both this panel and LeftPanCopy receive MouseEnter. isEventCan lets
            // only the instance that is currently visible go on.
            if (!isEventCan())
            {
                return;
            }
            MenuItem item = sender as MenuItem;
            // Each entry counts as one use. This count drives the descending sort the next time
            // the menu is loaded or sorted.
            if (dicFirstMenu.ContainsKey(item))
            {
                dicFirstMenu[item]++;
            }

            // Items are compared by Name rather than by reference. Every other MenuItem is reset
            // to the unselected brush, white title and 0.8 opacity, and placeholder labels are
            // skipped by the as-cast.
            foreach (var fitem in MainMenu.Children)
            {
                MenuItem menuItem = fitem as MenuItem;
                if (menuItem != null && menuItem.Name != item.Name)
                {
                    menuItem.IsSelected = false;
                    menuItem.Background = sbrush;
                    menuItem.LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                    menuItem.ImageKey = menuItem.ImageKey;
                    menuItem.LbTitle.Opacity = 0.8;
                }
            }

            item.IsSelected = true;
            item.ImageKey = item.ImageKey;
            item.Background = sbrushSelected;
            item.imgLeft.Opacity = 1;
            item.LbTitle.Opacity = 1;
            // The 56 units taken off the control's height are a fixed allowance. This is the most
            // the popup may use, and it is compared against rightHeight below.
            maxLowerMenu = this.ActualHeight - 56;
            LowerMenu.Children.Clear();

            int rightHeight = 0;

            // lstSecMnu holds both the groups directly under a top-level entry and those groups'
            // children. Only entries whose parent is the hovered row are walked here, and their
            // children are found by a second lookup.
            foreach (Entity.SystemMenu secMnu in lstSecMnu)
            {
                if (secMnu.MnuMnuFat.Trim().Equals(item.Name))
                {
                    // A child entry whose own code is a parent of other entries becomes a group.
                    // It gets a 50-high header followed by one 30-high row per child. Separators
                    // ("-") are never shown as groups.
                    if (secMnu.MnuMnuDsp.Trim() != "-" && lstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub).Count() > 0)
                    {
                        #region 三级菜单归组的二级菜单
                        SecondMenuItem secondMenu = new SecondMenuItem();
                        secondMenu.LowerContent = secMnu.MnuMnuDsp.Trim();
                        // English headers of 18 or more characters are cut to 16 plus "...". A
                        // 20-character name becomes 19 characters, and the tooltip keeps the full
                        // text.
                        if (CurLanguage == EnglishLanguageCode && secMnu.MnuMnuDsp.Trim().Length >= 18)
                        {
                            secondMenu.LowerContent = secMnu.MnuMnuDsp.Trim().Substring(0, 16) + "...";
                        }
                        else
                        {
                            secondMenu.LowerContent = secMnu.MnuMnuDsp.Trim();
                        }
                        ToolTip tp = new ToolTip();
                        tp.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                        tp.PlacementRectangle = new Rect(50, 0, 0, 0);
                        tp.HorizontalOffset = 10;
                        tp.VerticalOffset = 20;
                        tp.Content = secMnu.MnuMnuDsp.Trim();
                        secondMenu.lblValue.ToolTip = tp;
                        secondMenu.Name = secMnu.MnuMnuSub.Trim();
                        secondMenu.Value = secMnu.Clone() as Entity.SystemMenu;
                        secondMenu.Height = 50;
                        secondMenu.Width = 220;
                        LowerMenu.Children.Add(secondMenu);
                        rightHeight += 50;
                        #endregion

                        #region 显示归组内的功能
                        // A group's children are taken from lstSecMnu by parent code. They keep
                        // the order of lstSecMnu, which GetStrMenu sorted by display level.
                        foreach (Entity.SystemMenu thirdMnu in lstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub))
                        {
                            LowerMenuItem threeitem = new LowerMenuItem();
                            if (CurLanguage == EnglishLanguageCode)
                            {
                                // The length test uses the untrimmed text. A name of 26 or more
                                // characters becomes its first 23 characters plus "...".
                                if (thirdMnu.MnuMnuDsp.Length >= 26)
                                {
                                    threeitem.LowerContent = thirdMnu.MnuMnuDsp.Substring(0, 23) + "...";
                                }
                                else
                                {
                                    threeitem.LowerContent = thirdMnu.MnuMnuDsp.Trim();
                                }
                            }
                            else
                            {
                                threeitem.LowerContent = thirdMnu.MnuMnuDsp.Trim();
                            }
                            ToolTip tp1 = new ToolTip();
                            tp1.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                            tp1.PlacementRectangle = new Rect(50, 0, 0, 0);
                            tp1.HorizontalOffset = 20;
                            tp1.VerticalOffset = 25;
                            tp1.Content = thirdMnu.MnuMnuDsp.Trim();
                            threeitem.ToolTip = tp1;

                            threeitem.Name = thirdMnu.MnuMnuSub.Trim();
                            threeitem.Value = thirdMnu.Clone() as Entity.SystemMenu;
                            threeitem.Height = 30;
                            threeitem.Width = 220;
                            threeitem.MouseDown += item_MouseDown;
                            // A web flag of "Z" (any case) greys the row and replaces the tooltip
                            // with a localized string. The row is still added and still clickable.
                            if (thirdMnu.MnuWebFlg.ToUpper().Equals("Z"))
                            {
                                Console.WriteLine("menuItem_MouseDown 1 threeitem.lblValue.ToolTip:" + tp1.Content);
                                tp1.Content = LanguageStr.getLocalTrans("YCUI014");
                                threeitem.lblValue.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#A9A9A9"));
                            }
                            LowerMenu.Children.Add(threeitem);
                            rightHeight += 30;
                        }
                        #endregion
                    }



                    // A direct child with a DLL name, a non-separator label and no children of its
                    // own is shown as a plain 30-high leaf row. Children without a DLL name are
                    // skipped.
                    if (!string.IsNullOrEmpty(secMnu.MnuMnuDll) && secMnu.MnuMnuDsp.Trim() != "-" && lstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub).Count() == 0)
                    {
                        LowerMenuItem threeitem = new LowerMenuItem();
                        if (CurLanguage == EnglishLanguageCode)
                        {
                            if (secMnu.MnuMnuDsp.Length >= 26)
                            {
                                threeitem.LowerContent = secMnu.MnuMnuDsp.Substring(0, 23) + "...";
                            }
                            else
                            {
                                threeitem.LowerContent = secMnu.MnuMnuDsp.Trim();
                            }
                        }
                        else
                        {
                            threeitem.LowerContent = secMnu.MnuMnuDsp.Trim();
                        }

                        threeitem.Name = secMnu.MnuMnuSub.Trim();
                        threeitem.Value = secMnu.Clone() as Entity.SystemMenu;
                        threeitem.Height = 30;
                        threeitem.Width = 220;
                        ToolTip tp1 = new ToolTip();
                        tp1.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                        tp1.PlacementRectangle = new Rect(50, 0, 0, 0);
                        tp1.HorizontalOffset = 20;
                        tp1.VerticalOffset = 25;
                        tp1.Content = secMnu.MnuMnuDsp.Trim();
                        threeitem.ToolTip = tp1;
                        threeitem.MouseDown += item_MouseDown;
                        if (secMnu.MnuWebFlg.ToUpper().Equals("Z"))
                        {
                            Console.WriteLine("menuItem_MouseDown 1 threeitem.lblValue.ToolTip:" + tp1.Content);
                            tp1.Content = LanguageStr.getLocalTrans("YCUI014");
                            threeitem.lblValue.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#A9A9A9"));
                        }

                        LowerMenu.Children.Add(threeitem);
                        rightHeight += 30;
                    }
                }
            }

            // Two TranslatePoint calls turn the hovered row's position into headToitemHeight, a
            // distance in control units. That distance becomes the popup's vertical offset when
            // the list fits below the row.
            Point headVPoint = this.TranslatePoint(new Point(0, 0), MainMenuScrolls);
            headVPoint.X = -headVPoint.X;
            headVPoint.Y = -headVPoint.Y;
            //滚动条的高度
            rightHeight += 72;
            double headToitemHeight = -this.TranslatePoint(headVPoint, item).Y;
            //弹出的列表展示的了高度足够
            if (rightHeight <= maxLowerMenu - headToitemHeight)
            {
                // The list plus 72 fits below the row: the popup starts at the row (offset −8) and
                // is exactly as tall as the list.
                LowerMenuPan.VerticalOffset = headToitemHeight + 2 - 10;
                LowerMenuPan.MaxHeight = rightHeight - 2;
                LowerMenuPan.MinHeight = rightHeight - 2;
            }
            //弹出的列表展示的了高度不够
            else if (maxLowerMenu <= rightHeight)
            {
                // The list is at least as tall as the whole area: the popup starts at the top and
                // its height is maxLowerMenu rounded down to a multiple of 30. For example, 644
                // gives 644 − 14 = 630.
                LowerMenuPan.VerticalOffset = -8;
                LowerMenuPan.MaxHeight = maxLowerMenu - (maxLowerMenu % 30);
                LowerMenuPan.MinHeight = maxLowerMenu - (maxLowerMenu % 30);
            }
            else
            {
                // Otherwise the popup is shifted up so it ends inside the area. With maxLowerMenu
                // 600 and rightHeight 400, subHeight is 200 / 30 * 30 = 180, the offset is 172,
                // and the height is 600 − 180 − 28 = 392.
                int subHeight = (int)(maxLowerMenu - rightHeight) / 30 * 30;
                LowerMenuPan.VerticalOffset = subHeight + 2 - 10;
                LowerMenuPan.MaxHeight = maxLowerMenu - subHeight - 2 - 16 - 10;
                LowerMenuPan.MinHeight = maxLowerMenu - subHeight - 2 - 16 - 10;
            }

            ///设置二级菜单面板的最大宽度
            setLowerMenuMaxWidth();

            ///设置底部菜单项的高度，使得最后一条完整的二级菜单项在最下边
            setSecondMenuTop();


            ///设置X方向偏移量
            LowerMenuPan.HorizontalOffset = LowerMenuPanHorizontalOffset;
            // The popup must be open before the border pass runs, because setLowerMenuRightBorder
            // reads LowerMenu.ActualWidth and ActualHeight.
            LowerMenuPan.IsOpen = true;
            // A short background delay followed by a dispatcher call runs the right-border pass
            // after the newly opened popup has had a chance to lay out.
            Thread thread = new Thread(() =>
            {
                Thread.Sleep(10);
                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        ///设置右边分割线
                        setLowerMenuRightBorder();
                    }));
            });
            thread.Start();
            // Horizontal scrolling lets the multi-column list scroll sideways when LowerMenuViewer
            // is narrower than its columns.
            LowerMenuViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            // Records the last row entered. Leaving Handled false lets the MouseEnter continue
            // routing.
            LastClikMenuName = item.Name;
            e.Handled = false;
        }

        /// <summary>
        /// 点击一级菜单，如果出现二级菜单，在执行动作前，先隐藏已经出现的菜单显示区域，再动
        /// </summary>
        private void showPopUpMenu()
        {
            // Acts only in mini state: it expands LeftPanCopy, gives it this panel's scroll
            // offset, and opens popMenu on the parent MainFrm.
            if (IsMiniState)
            {
                MainFrm mFrm = Window.GetWindow(this) as MainFrm;
                // false keeps the copy's width rules unchanged. The copy then shows the full-width
                // header and offsets without this instance being expanded.
                mFrm.LeftPanCopy.dp_min_head_MouseDown(null, null, false);
                SyncMenuScrolls(mFrm, true);
                mFrm.popMenu.IsOpen = true;
                // The popup's own window handle is raised to the top of the Z-order so the
                // expanded copy appears above the main window.
                HwndSource source = (HwndSource)PresentationSource.FromVisual(mFrm.popMenu.Child);
                if (source != null)
                {
                    Win32API.BringWindowToTop(source.Handle);
                }
            }
        }

        /// <summary>
        /// 一级菜单操作，出现二级菜单
        /// 最小化菜单，在靠近展开菜单的过程中会触发菜单项的 MouseEnter，会执行下述 if 操作，触发出二级菜单
        /// 展开菜单，在离开后会触发菜单项的 MouseEnter，会执行下述 if 操作，触发出二级菜单
        /// 需求：
        ///         展开菜单，子项触发二级菜单的功能不需要变更，放置超出菜单栏高度效果不需要变更
        /// </summary>
        private bool isEventCan()
        {
            // Decides which of the two panel instances may react to mouse events. This one reacts
            // when popMenu is closed and this is LeftPan (collapsed or expanded), or when popMenu
            // is open and this is LeftPanCopy.
            MainFrm mFrm = Window.GetWindow(this) as MainFrm;
            //最小菜单处于关闭
            if (!mFrm.popMenu.IsOpen && this.Name == "LeftPan" && IsMiniState)
            {
                return true;
            }
            //展开菜单
            else if (!mFrm.popMenu.IsOpen && this.Name == "LeftPan" && !IsMiniState)
            {
                return true;
            }
            //最小菜单已打开
            else if (mFrm.popMenu.IsOpen && this.Name == "LeftPanCopy")
            {
                return true;
            }
            // Any other combination means the other instance is visible, so this one ignores the
            // event.
            return false;
        }

        private void hidePopUpMenu()
        {
            // Clears the selection look on both this panel and MainFrm.LeftPan. It then copies
            // this panel's scroll offset back to LeftPan and closes popMenu.
            MainFrm mFrm = Window.GetWindow(this) as MainFrm;
            foreach (var item in MainMenu.Children)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem != null)
                {
                    menuItem.IsSelected = false;
                    menuItem.Background = sbrush;
                    menuItem.LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                    menuItem.ImageKey = menuItem.ImageKey;
                    menuItem.LbTitle.Opacity = 0.8;
                }
            }
            // LeftPan is reset as well because it may hold the selection if it was hovered before
            // popMenu opened.
            foreach (var item in mFrm.LeftPan.MainMenu.Children)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem != null)
                {
                    menuItem.IsSelected = false;
                    menuItem.Background = sbrush;
                    menuItem.LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                    menuItem.ImageKey = menuItem.ImageKey;
                    menuItem.LbTitle.Opacity = 0.8;
                }
            }

            // false copies this panel's offset into LeftPan. The collapsed strip then shows the
            // same rows that were visible in the popup.
            SyncMenuScrolls(mFrm, false);
            mFrm.popMenu.IsOpen = false;
        }

        /// <summary>
        /// Removes the border on every item in the rightmost column so the last column has no
        /// trailing divider line. Column positions are worked out by adding item heights until
        /// LowerMenu's height overflows.
        /// </summary>
        private void setLowerMenuRightBorder()
        {
            ///根据最大底部面板的宽度计算居右的序数
            int rightNo = (int)LowerMenu.ActualWidth / 220;

            // tmpHeight is the height used in the current column, and level is the zero-based
            // column index. An item that overflows starts a new column, and its own height becomes
            // the new running total.
            double tmpHeight = 0;
            int level = 0;
            foreach (var ll in LowerMenu.Children)
            {
                if (ll.GetType() == typeof(SecondMenuItem))
                {
                    SecondMenuItem sm = ll as SecondMenuItem;
                    tmpHeight += sm.Height;
                }
                if (ll.GetType() == typeof(LowerMenuItem))
                {
                    LowerMenuItem lm = ll as LowerMenuItem;
                    tmpHeight += lm.Height;
                }
                // For example, with ActualHeight 300 and ten 30-high items, the eleventh item
                // makes the total 330, so level becomes 1 and tmpHeight is reset to 30.
                if (tmpHeight > LowerMenu.ActualHeight)
                {
                    level++;
                    if (ll.GetType() == typeof(SecondMenuItem))
                    {
                        SecondMenuItem sm = ll as SecondMenuItem;
                        tmpHeight = sm.Height;
                    }
                    if (ll.GetType() == typeof(LowerMenuItem))
                    {
                        LowerMenuItem lm = ll as LowerMenuItem;
                        tmpHeight = lm.Height;
                    }
                }

                // rightNo is the column count from the width: 661 / 220 gives 3. Items with level
                // 2 lose their border, and an empty LowerMenu does nothing.
                if (level == rightNo - 1)
                {
                    if (ll.GetType() == typeof(SecondMenuItem))
                    {
                        SecondMenuItem sm = ll as SecondMenuItem;
                        sm.bdMenu.BorderThickness = new Thickness(0, 0, 0, 0);
                    }
                    if (ll.GetType() == typeof(LowerMenuItem))
                    {
                        LowerMenuItem lm = ll as LowerMenuItem;
                        lm.bdMenu.BorderThickness = new Thickness(0, 0, 0, 0);
                    }
                }
            }
        }


        /// <summary>
        /// 设置二级菜单面板的最大宽度
        /// </summary>
        private void setLowerMenuMaxWidth()
        {
            ///设置显示项之面板的最大宽度，该面板中含了滚动条，滑动条为 20，这个在 setSecondMenuTop方法中配置
            LowerMenuViewer.MaxHeight = LowerMenuPan.MaxHeight;
            // The viewer may be as tall as the popup allows and at most the work area width minus
            // 360.
            LowerMenuViewer.MaxWidth = SystemParameters.WorkArea.Width - 360;

            // The popup's MaxHeight minus 40 gives the usable column height; 20 of that is the
            // horizontal scroll bar. itemNum is the number of 30-high rows per column, so
            // MaxHeight must be at least 70 or the divisions below divide by zero. For example,
            // 630 gives 590 and 19 rows.
            int maxHeight = (int)LowerMenuPan.MaxHeight - 20 - 10 - 10;
            int itemNum = maxHeight / 30;


            // Group headers are counted because each one is 20 taller than a leaf row, and that
            // extra height adds rows.
            int secMenuNum = 0;
            foreach (var item in LowerMenu.Children)
            {
                if (item.GetType() == typeof(SecondMenuItem))
                {
                    secMenuNum++;
                }
            }
            ///第一个二级菜单需要增加20，所以减去
            int addHeght = (secMenuNum - 1) * 20;

            // The header extra is turned into whole rows. With 45 children and 3 headers, (3 − 1)
            // * 20 = 40, which adds 1 row for 46. With no headers, −20 / 30 truncates to 0.
            int totalRows = LowerMenu.Children.Count + addHeght / 30;

            // Ceiling of rows per column: 46 rows at 19 per column gives 3 columns.
            int totalColHeight = totalRows % itemNum == 0 ? totalRows / itemNum : totalRows / itemNum + 1;

            // Each full column leaves maxHeight − itemNum * 30 unused; for 590 and 19 rows that is
            // 20. Across 2 columns that is 40, which is more than 30, so one row is taken off and
            // totalRows becomes 45.
            int subHigth = (totalColHeight - 1) * (maxHeight - itemNum * 30);
            if (subHigth > 30)
            {
                totalRows = totalRows - subHigth / 30;
            }
            // The column count is recomputed after the adjustment; 45 rows at 19 per column is
            // still 3. The viewer is then sized to 3 * 220 + 1 = 661.
            totalColHeight = totalRows % itemNum == 0 ? totalRows / itemNum : totalRows / itemNum + 1;
            //设定MaxWidth 会影响MenuItem的大小
            LowerMenuViewer.Width = (totalColHeight) * 220 + 1;

            // Starts every newly filled popup at its left-most column.
            LowerMenuViewer.ScrollToHorizontalOffset(0);
        }

        /// <summary>
        /// Shrinks some group headers from 50 to 30 so no header wastes 20 units where a column
        /// break occurs. This applies to the first item and to any header that follows a point
        /// where the running height fills the column or leaves less than 50. It returns addHeght,
        /// which nothing in this method changes from 0.
        /// </summary>
        private int setSecondMenuTop()
        {
            int maxHeight = (int)LowerMenuPan.MaxHeight - 20 - 10 - 10;
            int itemNum = maxHeight / 30;

            int addHeght = 0;
            int tmpHeight = 0;
            for (int i = 0; i < LowerMenu.Children.Count; i++)
            {
                // A list that starts with a header has it reduced to 30 high and its padding
                // removed, so the first column starts flush.
                if (i == 0 && LowerMenu.Children[i].GetType() == typeof(SecondMenuItem))
                {
                    // 如果第一个元素就是二级菜单时，需要设置高度为30
                    SecondMenuItem item = LowerMenu.Children[i] as SecondMenuItem;
                    item.Height = 30;
                    item.bdMenu.Padding = new Thickness(0, 0, 0, 0);
                }
                // The running height adds 30 for leaf rows and the header's current height. An
                // already-shrunk header therefore adds only 30.
                if (LowerMenu.Children[i].GetType() == typeof(SecondMenuItem))
                {
                    SecondMenuItem item = LowerMenu.Children[i] as SecondMenuItem;
                    tmpHeight += (int)item.Height;
                }
                if (LowerMenu.Children[i].GetType() == typeof(LowerMenuItem))
                {
                    tmpHeight += 30;
                }
                //如果最后一列不足30，可以在底部显示
                int subHeight = tmpHeight % maxHeight;
                if (i==47)
                {
                    LogHelper.WriteTestLog("tmpHeight:"+ tmpHeight.ToString()+",maxLowerMenu:"+ maxHeight.ToString()+",res:"+ subHeight.ToString());
                }
                
                // tmpHeight % maxHeight is how far down the current column the list has reached.
                // With maxHeight 590, a total of 560 leaves 30 (less than 50), so a header that
                // comes next is shrunk to 30.
                if (subHeight == 0 || maxHeight - subHeight < 50)
                {
                    //UI上有表现滚动条宽度是20，如果显示项底部剩余高度小于50将二级菜单高度设置为30，正好取消二级菜单第一行的20高度的设置，只显示30
                    if (i < LowerMenu.Children.Count - 1 && LowerMenu.Children[i + 1].GetType() == typeof(SecondMenuItem))
                    {
                        SecondMenuItem item = LowerMenu.Children[i + 1] as SecondMenuItem;
                        item.Height = 30;
                        item.bdMenu.Padding = new Thickness(0, 0, 0, 0);
                    }
                }               
            }
            return addHeght;
        }
        /// <summary>
        /// 进入
        /// </summary>
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // In mini state the strip and popup are closed first. The menu action then runs on a
            // new thread so it starts after the popup closes.
            if (IsMiniState)
            {
                CloseLeftPan();
                hidePopUpMenu();
            }

            //弹出菜单关闭后执行菜单功能
            menuClickThread = new Thread(menuclikFun);
            // The clicked LowerMenuItem is passed through to the handler as the event sender.
            menuClickThread.Start(sender);
        }

        /// <summary>
        /// Holds the most recent click thread. Each click replaces it with a new one.
        /// </summary>
        Thread menuClickThread;

        /// <summary>
        /// menuclik事件线程
        /// </summary>
        private void menuclikFun(object param)
        {
            // Waits 100 ms off the UI thread, then queues the event with BeginInvoke so
            // subscribers run on the UI thread once the close has been processed.
            System.Threading.Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(
            () =>
            {
                if (MenuItemClickEvent != null)
                {
                    MenuItemClickEvent(param, null, "Left");
                }
            }));
            menuClickThread.Abort();

        }

        /// <summary>
        /// 二级菜单动画
        /// </summary>
        public void SecondMenuAnimation(double from, double to, int time, bool IsShowPop)
        {
            try
            {
                // Animates LowerMenuPan.MaxWidth from from to to over time milliseconds on the UI
                // thread. IsShowPop chooses which completion handler runs.
                this.Dispatcher.Invoke(new Action(
                    () =>
                    {
                        //动画创建

                        DoubleAnimation secMenuAnimation = new DoubleAnimation();
                        secMenuAnimation.From = from;
                        secMenuAnimation.To = to;
                        secMenuAnimation.Duration = TimeSpan.FromMilliseconds(time);
                        // A closing animation closes the popup when it ends. An opening one
                        // redraws the right border and re-enables horizontal scrolling when it
                        // ends.
                        if (!IsShowPop)
                        {
                            secMenuAnimation.Completed += new EventHandler(secMenuAnimation_Completed);
                        }
                        else
                        {
                            secMenuAnimation.Completed += new EventHandler(secMenuAnimationOpen_Completed);
                        }
                        // BeginAnimation replaces any MaxWidth animation already running on the
                        // popup, so only the latest call's Completed handler fires.
                        LowerMenuPan.BeginAnimation(FrameworkElement.MaxWidthProperty, secMenuAnimation);
                    }
                ));

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SecondMenuAnimation:" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs the right-border pass once the opening width animation has finished and the columns
        /// have their final width.
        /// </summary>
        private void secMenuAnimationOpen_Completed(object sender, EventArgs e)
        {
            setLowerMenuRightBorder();
            LowerMenuViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
        /// <summary>
        /// Closes the popup only after the closing width animation has finished.
        /// </summary>
        private void secMenuAnimation_Completed(object sender, EventArgs e)
        {
            LowerMenuPan.IsOpen = false;
        }

        /// <summary>
        /// 初始化菜单自定义界面 滚动条位置和大小
        /// </summary>
        /// <param name="scrollPanHeight">滚动框的实际高度</param>
        public void InitFormLayout(double scrollPanHeight)
        {
            // Sizes the custom scroll thumb, adds or removes two blank placeholder rows, and
            // restores the scroll position from MenuScrollBorder.Tag, the index of the top visible
            // row. It is called after building rows and whenever the viewer's height changes.
            try
            {
                //去掉最后占位的label
                if (MainMenu.Children.Count > 0
                    && MainMenu.Children[MainMenu.Children.Count - 1] is Label)
                {
                    // Placeholders are always added two at a time. When the last child is a Label,
                    // both are removed so the count reflects real rows before the overflow test.
                    MainMenu.Children.RemoveAt(MainMenu.Children.Count - 1);
                    MainMenu.Children.RemoveAt(MainMenu.Children.Count - 1);
                }

                // The content overflows when the rows exceed the viewer height minus one row. For
                // example, 10 rows of 42 is 420, which is more than 400 − 42 = 358, so the menu
                // scrolls.
                if (scrollPanHeight - MenuHeight < MainMenu.Children.Count * MenuHeight)//滚动框内容超出需要滚动
                {
                    if (!IsMiniVersion)
                    {
                        image_scrollDown.Visibility = Visibility.Visible;
                        Img1.Visibility = Visibility.Visible;
                    }

                    //防止最后有展示区域底部无菜单显示问题
                    //最后占位菜单的数量
                    if (MainMenu.Children.Count > 1)
                    {
                        if (!(MainMenu.Children[MainMenu.Children.Count - 1] is Label))
                        {
                            // Two blank rows in the skin brush are appended so the last real row
                            // can be scrolled up clear of the bottom edge.
                            Label lbl1 = new Label();
                            lbl1.Height = MenuHeight;
                            lbl1.Background = sbrush;
                            lbl1.Content = "";
                            MainMenu.Children.Add(lbl1);

                            Label lbl2 = new Label();
                            lbl2.Height = MenuHeight;
                            lbl2.Background = sbrush;
                            lbl2.Content = "";
                            MainMenu.Children.Add(lbl2);
                        }
                    }

                    // Tag starts as the integer 0. Later code parses it through ToString, so it
                    // must keep holding something that formats as an integer.
                    if (MenuScrollBorder.Tag == null)
                    {
                        MenuScrollBorder.Tag = 0;
                    }


                    // k is the largest allowed top-row index. With 12 children and height 400, 400
                    // / 42 = 9.52 truncates to 9, so k = 12 − 9 − 1 = 2, and the remainder 22
                    // raises it to 3.
                    int k = MainMenu.Children.Count - (int)(scrollPanHeight / MenuHeight) - 1;
                    if (scrollPanHeight % MenuHeight > 0)
                    {
                        k++;
                    }
                    // The stored top index is clamped to the range 0 to k. A zero height also
                    // forces it to 0.
                    if (int.Parse(MenuScrollBorder.Tag.ToString()) > k)
                    {
                        MenuScrollBorder.Tag = k;
                    }
                    if (int.Parse(MenuScrollBorder.Tag.ToString()) < 0 || scrollPanHeight == 0)
                    {
                        MenuScrollBorder.Tag = 0;
                    }
                    // The thumb is sized in proportion to the visible share: 400 * 400 / (12 * 42)
                    // is about 317.
                    MenuScrollBorder.Height = (scrollPanHeight * scrollPanHeight) / (MainMenu.Children.Count * MenuHeight);
                    MenuScrollBorder.Visibility = Visibility.Visible;
                    // The thumb's top margin is one row-share of the height per hidden row. With
                    // Tag 1, 400 / 12 is about 33.
                    double marginTop = scrollPanHeight / MainMenu.Children.Count * int.Parse(MenuScrollBorder.Tag.ToString());
                    MenuScrollBorder.Margin = new Thickness(0, marginTop, 0, 0);
                    // The viewer is scrolled to Tag whole rows, for example Tag 1 gives an offset
                    // of 42.
                    MainMenuScrolls.ScrollToVerticalOffset(int.Parse(MenuScrollBorder.Tag.ToString()) * MenuHeight);
                    IsShowMenuBoder = true;
                    // The thumb is laid out but left hidden. The flag set just before records that
                    // scrolling is active for menuItem_MouseMove.
                    MenuScrollBorder.Visibility = Visibility.Hidden;
                    // At zero height, with little to scroll relative to the control, the
                    // scroll-down images are hidden again.
                    if (scrollPanHeight == 0 && k * MenuHeight < this.ActualHeight - 40)
                    {
                        image_scrollDown.Visibility = Visibility.Hidden;
                        Img1.Visibility = Visibility.Hidden;
                    }
                }
                else//滚动框内容未超出无需滚动
                {
                    // No overflow: the down arrow, its background image and the thumb are hidden,
                    // and the scrolling flag is cleared.
                    image_scrollDown.Visibility = Visibility.Hidden;
                    Img1.Visibility = Visibility.Hidden;
                    MenuScrollBorder.Visibility = Visibility.Hidden;
                    IsShowMenuBoder = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void MainMenuScrolls_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes arriving within 500 SysCom.Time units of the last handled one are
            // dropped. Only handled changes reset the timer.
            if(SysCom.Time() - lastSizeChangedTim < 500)return;
            InitFormLayout(e.NewSize.Height);
            lastSizeChangedTim = SysCom.Time();
        }

        /// <summary>
        /// SysCom.Time value of the last size change that InitFormLayout handled.
        /// </summary>
        private long lastSizeChangedTim = 0;

        private void MainMenuScrolls_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Does nothing when there is less than one unit to scroll. Handled is not set in that
            // case, so the wheel event keeps routing.
            if (MainMenuScrolls.ScrollableHeight < 1)
            {
                return;
            }
            if (e.Delta < 0) //往下窗体滚动
            {
                // Scrolling down is allowed only while a full row still remains below the current
                // offset. Otherwise the down arrows are hidden.
                if (MainMenuScrolls.ContentVerticalOffset + MenuHeight < MainMenuScrolls.ScrollableHeight)
                {
                    // Each notch moves 42 / 3 = 14 units. The thumb moves a full row-share and Tag
                    // advances by one.
                    MainMenuScrolls.ScrollToVerticalOffset(MainMenuScrolls.ContentVerticalOffset + MenuHeight / 3);
                    double marginTop = MenuScrollBorder.Margin.Top + MainMenuScrolls.ActualHeight / MainMenu.Children.Count;
                    MenuScrollBorder.Tag = int.Parse(MenuScrollBorder.Tag.ToString()) + 1;
                    MenuScrollBorder.Margin = new Thickness(0, marginTop, 0, 0);
                }
                else
                {
                    // At the bottom the down arrows are hidden on this panel and on its twin
                    // instance in MainFrm, so both views match.
                    image_scrollDown.Visibility = Visibility.Hidden;
                    Img1.Visibility = Visibility.Hidden;

                    MainFrm mFrm = Window.GetWindow(this) as MainFrm;
                    if (this.Name == "LeftPan")
                    {
                        mFrm.LeftPanCopy.image_scrollDown.Visibility = Visibility.Hidden;
                        mFrm.LeftPanCopy.Img1.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        mFrm.LeftPan.image_scrollDown.Visibility = Visibility.Hidden;
                        mFrm.LeftPan.Img1.Visibility = Visibility.Hidden;
                    }
                }
            }
            else//往上窗体滚动
            {
                // An offset that is not a multiple of 42 is first snapped up to the previous row.
                // For example, 56 goes to 42 and Tag drops by one.
                if (MainMenuScrolls.ContentVerticalOffset % MenuHeight > 0)
                {
                    MainMenuScrolls.ScrollToVerticalOffset((int)(MainMenuScrolls.ContentVerticalOffset / MenuHeight) * MenuHeight);
                    MenuScrollBorder.Tag = int.Parse(MenuScrollBorder.Tag.ToString()) - 1;
                }
                else
                {
                    // When the offset is already row-aligned and at least one row from the top,
                    // the view moves up 14 units and the thumb moves up a row-share.
                    if (MainMenuScrolls.ContentVerticalOffset - MenuHeight >= 0)
                    {
                        MainMenuScrolls.ScrollToVerticalOffset(MainMenuScrolls.ContentVerticalOffset - MenuHeight / 3);
                        double marginTop = MenuScrollBorder.Margin.Top - MainMenuScrolls.ActualHeight / MainMenu.Children.Count;
                        MenuScrollBorder.Margin = new Thickness(0, marginTop, 0, 0);
                        MenuScrollBorder.Tag = int.Parse(MenuScrollBorder.Tag.ToString()) - 1;
                        // Moving up from the bottom shows the down arrows again. The twin panel's
                        // arrows are shown without the IsMiniVersion check.
                        if (image_scrollDown.Visibility != Visibility.Visible)
                        {
                            if (!IsMiniVersion)
                            {
                                image_scrollDown.Visibility = Visibility.Visible;
                                Img1.Visibility = Visibility.Visible;
                            }
                            MainFrm mFrm = Window.GetWindow(this) as MainFrm;
                            if (this.Name == "LeftPan")
                            {
                                mFrm.LeftPanCopy.image_scrollDown.Visibility = Visibility.Visible;
                                mFrm.LeftPanCopy.Img1.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                mFrm.LeftPan.image_scrollDown.Visibility = Visibility.Visible;
                                mFrm.LeftPan.Img1.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
            //指定当鼠标轮滚动时，路由式事件已经被处理
            e.Handled = true;
        }


        private void MainMenu_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // The check is queued with BeginInvoke, and the 100 ms sleep runs on the UI
                // thread. The pointer can therefore reach the popup or thumb before IsMouseOver is
                // read.
                this.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        Thread.Sleep(100);
                        // The selection is cleared and the popup closed only when the pointer is
                        // over none of the menu column, the popup and the thumb area.
                        if (!LowerMenuPan.IsMouseOver && !MainMenu.IsMouseOver && !MenuScrollBorderPan.IsMouseOver)
                        {
                            foreach (var item in MainMenu.Children)
                            {
                                MenuItem menuItem = item as MenuItem;
                                if (menuItem != null)
                                {
                                    menuItem.Background = sbrush;
                                    menuItem.IsSelected = false;
                                    menuItem.ImageKey = menuItem.ImageKey;
                                    menuItem.LbTitle.Opacity = 0.8;
                                }
                            }
                            LowerMenuPan.IsOpen = false;
                        }
                    }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("MainMenu_MouseLeave:" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Raises MenuHeadClickEvent for the header label and marks the event handled so it does
        /// not reach parent handlers.
        /// </summary>
        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MenuHeadClickEvent != null)
            {
                MenuHeadClickEvent(sender, e);
            }

            e.Handled = true;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The down-arrow image scrolls like one wheel notch down: 14 units, one thumb step,
            // and Tag + 1. At the bottom the arrow and its background are hidden.
            if (MainMenuScrolls.ContentVerticalOffset + MenuHeight < MainMenuScrolls.ScrollableHeight)
            {
                MainMenuScrolls.ScrollToVerticalOffset(MainMenuScrolls.ContentVerticalOffset + MenuHeight / 3);
                double marginTop = MenuScrollBorder.Margin.Top + MainMenuScrolls.ActualHeight / MainMenu.Children.Count;
                MenuScrollBorder.Tag = int.Parse(MenuScrollBorder.Tag.ToString()) + 1;
                MenuScrollBorder.Margin = new Thickness(0, marginTop, 0, 0);
            }
            else
            {
                image_scrollDown.Visibility = Visibility.Hidden;
                Img1.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Public so other code can stop or restart the shared animation timer. Created once in
        /// InitFirstMenu.
        /// </summary>
        public DispatcherTimer moveTimer;
        //是否需要动态变化
        private void moveTimer_Tick(object sender, EventArgs e)
        {
            // Each tick forwards to every top-level MenuItem's own tick handler. Placeholder
            // labels are skipped.
            foreach (var item in MainMenu.Children)
            {
                MenuItem firstMenu = item as MenuItem;
                if (firstMenu != null)
                {
                    firstMenu.moveTimer_Tick(firstMenu, e);
                }
            }

            // Leaf rows in the popup are ticked too. Group headers, which are SecondMenuItem, are
            // not.
            foreach (var item in LowerMenu.Children)
            {
                LowerMenuItem secMenu = item as LowerMenuItem;
                if (secMenu != null)
                {
                    secMenu.moveTimer_Tick(secMenu, e);
                }
            }
        }

        private void imgCloseLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void imgCloseLeft_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Both flags are set before the begin event is raised, so listeners already see the
            // collapsed state.
            isMiniState = true;
            isMini = true;
            if (CloseLeftMenuBeginEvent != null)
            {
                CloseLeftMenuBeginEvent();
            }
            ///隐藏左菜单布局
            CloseLeftPan();
            ///触发事件结束
            if (CloseLeftMenuEndEvent != null)
            {
                CloseLeftMenuEndEvent();
            }
        }

        private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            // An expanded panel removes the compact header at load. CloseLeftPan inserts it again
            // when collapsing.
            if (!isMini)
            {
                LeftPan.Children.Remove(db_min_head);
            }
        }

        public void CloseLeftPan()
        {
            try
            {
                // Collapses to a 50-wide strip: the full header is swapped for the compact one at
                // index 0, the popup offset is set to 49, and the arrow is moved to the left. The
                // Contains checks make repeated calls harmless.
                isMini = true;
                this.Width = 50;
                // 63 − 14 = 49, the popup offset used while collapsed instead of
                // LowerMenuPanHorizontalOffset.
                LowerMenuPan.HorizontalOffset = 63 - 14;
                if (LeftPan.Children.Contains(bd_head_leftMenu))
                {
                    LeftPan.Children.Remove(bd_head_leftMenu);
                }
                // The compact header always goes first so it sits above the menu column.
                if (!LeftPan.Children.Contains(db_min_head))
                {
                    LeftPan.Children.Insert(0, db_min_head);
                }
                LeftBorder.Width = MiniMenuWidth;
                image_scrollDown.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                image_scrollDown.Margin = new Thickness(10, 4, 0, -40);
                // The scroll viewer margin is the same in both states. Only width, header and
                // arrow placement change.
                MainMenuScrolls.Margin = new Thickness(-7, -68, -2, -480);
                if (!IsMiniVersion)
                {
                    imgCloseLeft.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("imgCloseLeft_MouseDown:" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置菜单TopBar或者操作员菜单为最大化
        /// </summary>
        /// <param name="isChangeWidth">菜单最大化是否展开面板表明最大化范围是否改变，true：改变；false：不改变</param>
        public void dp_min_head_MouseDown(object sender, MouseButtonEventArgs e, bool isChangeWidth)
        {
            // Expands the panel: it restores ThisWidth and the stored popup offset, swaps the
            // compact header for the full one at index 0, and centres the arrow. isChangeWidth and
            // the event args are not read.
            try
            {
                isMini = false;
                this.Width = ThisWidth;
                LowerMenuPan.HorizontalOffset = LowerMenuPanHorizontalOffset;
                if (LeftPan.Children.Contains(db_min_head))
                {
                    LeftPan.Children.Remove(db_min_head);
                }
                if (!LeftPan.Children.Contains(bd_head_leftMenu))
                {
                    LeftPan.Children.Insert(0, bd_head_leftMenu);
                }

                // The border width follows LeftPanWidth in English and ThisWidth otherwise.
                // ChangeWidth and GetCurLanguageCode set both to 220.
                LeftBorder.Width = IsEnglish ? LeftPanWidth : ThisWidth;

                image_scrollDown.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                image_scrollDown.Margin = new Thickness(-7, 0, 0, -40);
                MainMenuScrolls.Margin = new Thickness(-7, -68, -2, -480);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("dp_min_head_MouseDown:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 换肤
        /// </summary>
        public void ApplySkin()
        {
            // Reloads the three brushes so rows created later use the new skin. Existing rows are
            // repainted below.
            sbrush = this.TryFindResource("menItemBg") as SolidColorBrush;
            sbrushSelected = this.TryFindResource("menItemSelectBg") as SolidColorBrush;
            titleSelected = this.TryFindResource("mnuTiltleSelectBg") as SolidColorBrush;
            if (this.TryFindResource("MenuLeftPanBorderBgEn") != null && CurLanguage == EnglishLanguageCode)
            {
                this.LeftBorder.Style = this.TryFindResource("MenuLeftPanBorderBgEn") as Style;
            }
            foreach (var item in MainMenu.Children)
            {
                MenuItem firstMenu = item as MenuItem;
                if (firstMenu != null)
                {
                    firstMenu.Background = sbrush;
                }
                else
                {
                    // Placeholder rows are repainted as well, so the blank rows at the end match
                    // the new row colour.
                    Label lbl = item as Label;
                    if (lbl != null)
                    {
                        lbl.Background = sbrush;
                    }
                }
            }
        }

        /// <summary>
        /// 菜单面板调整宽度
        /// </summary>
        public void ChangeWidth(bool isEnglish)
        {
            // Sets every panel width to 220 and the popup offset to 219 in either language. Only
            // the English branch changes CurLanguage, so passing false keeps whatever code was
            // already set.
            try
            {
                if (isEnglish)//英文
                {
                    // Switching to English also turns on English-only truncation and tooltips in
                    // the popup, through CurLanguage.
                    CurLanguage = EnglishLanguageCode;
                    MainMenuWidth = 220;
                    MainMenu.Width = MainMenuWidth;
                    ThisWidth = 220;
                    this.Width = ThisWidth;
                    LeftPanWidth = 220;
                    LeftPan.Width = LeftPanWidth;
                    DplFill.Width = LeftPanWidth;
                    LeftBorder.Width = LeftPanWidth;
                    dp_min_headWidth = 220;
                    Img1Width = 220;
                    this.Img1.Width = Img1Width;
                    Img2Width = 220;
                    this.Img2.Width = Img2Width;
                    LowerMenuPanHorizontalOffset = 219;
                    LowerMenuPan.HorizontalOffset = LowerMenuPanHorizontalOffset;
                }
                else//中文
                {
                    MainMenuWidth = 220;
                    MainMenu.Width = MainMenuWidth;
                    ThisWidth = 220;
                    this.Width = ThisWidth;
                    LeftPanWidth = 220;
                    LeftPan.Width = LeftPanWidth;
                    DplFill.Width = LeftPanWidth;
                    LeftBorder.Width = LeftPanWidth;
                    dp_min_headWidth = 220;
                    Img1Width = 220;
                    this.Img1.Width = Img1Width;
                    Img2Width = 220;
                    this.Img2.Width = Img2Width;
                    LowerMenuPanHorizontalOffset = 219;
                    LowerMenuPan.HorizontalOffset = LowerMenuPanHorizontalOffset;
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置菜单栏
        /// </summary>
        /// <param name="lgObj">登录初始化信息（用户菜单、系统菜单、帮助菜单等）</param>
        /// <param name="_isHasUpdae">是否有最新版</param>
        /// <param name="_strNewVersion">最新版本号</param>
        public void SetMenuSource(SellaTro.Entity.LoginInitObj lgObj, bool _isHasUpdae, string _strNewVersion)
        {
            // Entry point after login. It parses the three menu strings, applies hiding rules,
            // merges them into lstFirMnu and lstSecMnu, builds the searchable leaf list, drops
            // empty top-level entries, adds the update-check item, builds the rows, and applies
            // the saved collapsed state. Any exception stops the remaining steps and is logged.
            string userMenu = lgObj.UserMenu;
            string sysMenu = lgObj.SysMenu;
            string helpMenu = lgObj.HelpMenu;
            int languageCode = (int)lgObj.LanguageCode;
            string userNumber = lgObj.LoginUser.USRNBR;
            string rdmCodFlg = lgObj.RdmCodFlg;
            string erpDoc = lgObj.ErpDoc;
            string NotDisplayMenu = string.Empty;
            // The hidden-menu string is honoured only when either flag is "Y" (any case).
            // Otherwise nothing is hidden by it.
            if (rdmCodFlg.ToUpper().Equals("Y") || erpDoc.ToUpper().Equals("Y"))//如果是随机版本和ERPDOC
            {
                NotDisplayMenu = lgObj.NotDisplayMenu;
            }

            try
            {
                ///对象初始化
                Init(userNumber);

                isHasUpdae = _isHasUpdae;
                strNewVersion = _strNewVersion;

                StrUsrNumber = userNumber;
                CurLanguage = languageCode;

                // The language-dependent sizes are applied before any rows are created.
                GetCurLanguageCode(null);

                // Each call returns a dictionary with "first" (root entries) and "second"
                // (everything else), both sorted by display level.
                Dictionary<string, List<Entity.SystemMenu>> userMenus = GetStrMenu(userMenu);
                Dictionary<string, List<Entity.SystemMenu>> sysMenus = GetStrMenu(sysMenu);
                Dictionary<string, List<Entity.SystemMenu>> helpMenus = GetStrMenu(helpMenu);

                List<string> secMnus = new List<string>();
                // Codes of every hidden entry, root and non-root, are collected into one list and
                // matched against the user menus.
                if (!string.IsNullOrEmpty(NotDisplayMenu))
                {
                    Dictionary<string, List<Entity.SystemMenu>> vmenus = GetStrMenu(NotDisplayMenu);
                    foreach (Entity.SystemMenu firMnu in vmenus["first"])
                    {
                        secMnus.Add(firMnu.MnuMnuSub);
                    }
                    foreach (Entity.SystemMenu secMnu in vmenus["second"])
                    {
                        secMnus.Add(secMnu.MnuMnuSub);
                    }
                }

                //加载一级菜单
                foreach (Entity.SystemMenu firMnu in userMenus["first"])
                {
                    // Only user menus are filtered, by the hidden list and by
                    // SysCom.m_sHideFirstMenuList. System and help roots are always appended,
                    // after the user roots.
                    if (!secMnus.Contains(firMnu.MnuMnuSub) && !SysCom.m_sHideFirstMenuList.Contains(firMnu.MnuMnuSub))
                    {
                        lstFirMnu.Add(firMnu);
                    }
                }
                // Appending order sets the default row order: user roots, then system, then help.
                foreach (Entity.SystemMenu firMnu in sysMenus["first"])
                {
                    lstFirMnu.Add(firMnu);
                }
                foreach (Entity.SystemMenu firMnu in helpMenus["first"])
                {
                    lstFirMnu.Add(firMnu);
                }

                //加载二级菜单
                foreach (Entity.SystemMenu item in userMenus["second"])
                {
                    // A user child is kept unless its code is hidden. A group is also dropped when
                    // the hidden string names it as parent exactly as many times as it has
                    // children. With 3 children and "MNUFAT=G" three times, G is dropped; twice,
                    // it is kept.
                    if (!secMnus.Contains(item.MnuMnuSub) &&
                    (!NotDisplayMenu.Contains("MNUFAT=" + item.MnuMnuSub) ||
                    userMenus["second"].Where(r => r.MnuMnuFat == item.MnuMnuSub).Count() <= 0 ||
                    userMenus["second"].Where(r => r.MnuMnuFat == item.MnuMnuSub).Count() !=
                    Regex.Matches(NotDisplayMenu, "MNUFAT=" + item.MnuMnuSub).Count))
                    {
                        lstSecMnu.Add(item);
                    }
                }
                foreach (Entity.SystemMenu item in sysMenus["second"])
                {
                    // One system entry is excluded by its code.
                    if (item.MnuMnuSub.Equals("ST000010"))
                    {
                        continue;
                    }
                    lstSecMnu.Add(item);
                }
                foreach (Entity.SystemMenu item in helpMenus["second"])
                {
                    lstSecMnu.Add(item);
                }

                // When the flag is "Y" an extra child is appended under "Menu00". It shows if a
                // root entry with that code exists.
                if (lgObj.IsShowOAMCFlg == "Y")//web菜单
                {
                    Entity.SystemMenu wshMenu = new Entity.SystemMenu();
                    // 自定义菜单
                    wshMenu.MnuMnuDsp = LanguageStr.getTranStr("YCUI169");
                    wshMenu.COMMAND = "19";
                    wshMenu.MnuDspLvl = "9";
                    wshMenu.MnuImgInd = "20";
                    wshMenu.MnuMnuDll = "FMBaseDLL.dll";
                    wshMenu.MnuMnuFat = "Menu00";
                    wshMenu.MnuMnuRot = "MENU";
                    wshMenu.MnuMnuSub = "CUSTOM_SETTINGS";
                    lstSecMnu.Add(wshMenu);
                }

                //自动菜单加载
                foreach (Entity.SystemMenu secMnu in lstSecMnu)
                {
                    // Only children whose parent is a kept root are indexed. SingleOrDefault
                    // throws if two roots share a code.
                    Entity.SystemMenu firstMenu = lstFirMnu.SingleOrDefault(r => r.MnuMnuSub == secMnu.MnuMnuFat);
                    if (firstMenu != null)
                    {
                        if (secMnu.MnuMnuDsp.Trim() != "-" && lstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub).Count() > 0)
                        {
                            // Leaves inside a group get search initials: Chinese text is first
                            // converted with mode "2", then PinYinConverter.GetFirst is applied
                            // and the result is upper-cased. Each leaf also records its root's
                            // display text.
                            foreach (Entity.SystemMenu thridMnu in lstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub))
                            {
                                thridMnu.MenuSimple = PinYinConverter.GetFirst(PinYinConverter.IsChinese(thridMnu.MnuMnuDsp) ? PinYinConverter.StringConvert(thridMnu.MnuMnuDsp, "2") : thridMnu.MnuMnuDsp).ToUpper();
                                thridMnu.MnuParentName = firstMenu.MnuMnuDsp;
                                ThridMnu.Add(thridMnu);
                            }
                        }

                        //没有下级菜单的二级菜单(菜单没有分三层的)
                        if (!string.IsNullOrEmpty(secMnu.MnuMnuDll) && secMnu.MnuMnuDsp.Trim() != "-" && lstSecMnu.Where(r => r.MnuMnuFat == secMnu.MnuMnuSub).Count() == 0)
                        {
                            // Direct leaves with a DLL name get initials taken from their raw
                            // text, without the Chinese check, and are added to the same flat
                            // list.
                            secMnu.MnuParentName = firstMenu.MnuMnuDsp;
                            secMnu.MenuSimple = PinYinConverter.GetFirst(secMnu.MnuMnuDsp).ToUpper();

                            ThridMnu.Add(secMnu);
                        }
                    }
                }
                //去掉没有三级菜单的一级菜单
                for (int i = lstFirMnu.Count - 1; i >= 0; i--)
                {
                    // The list is walked backwards so removing an entry does not shift the ones
                    // still to be checked.
                    Entity.SystemMenu firMnu = lstFirMnu[i];
                    // A root with no entry pointing to it in lstSecMnu is removed, so no top-level
                    // row is built without children.
                    if (lstSecMnu.Where(r => r.MnuMnuFat == firMnu.MnuMnuSub).Count() == 0)
                    {
                        lstFirMnu.Remove(firMnu);
                    }
                }

                ///加入最新版本菜单
                addCheckUpMenu();

                ///初始化
                InitFirstMenu(languageCode);

                ///读取菜单样式
                ReadMenuLayout(userNumber);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + ex.StackTrace);
            }

        }

        private void addCheckUpMenu()
        {
            // The update-check entry is appended after empty roots were removed. It is a child of
            // "Menu99" and shows only under a root with that code.
            Entity.SystemMenu checkItem = new Entity.SystemMenu();
            checkItem.MnuMnuDll = "Menu99";
            checkItem.MnuMnuFat = "Menu99";
            checkItem.MnuMnuRot = "MENU";
            checkItem.MnuMnuSub = "HP000005";
            string checkNow = LanguageStr.getLocalTrans("WSLG061");
            // When an update exists, "|New" is appended to the localized label. Otherwise the
            // plain label is used.
            if (isHasUpdae)
            {
                string newversion = LanguageStr.getLocalTrans("WSLG073");
                checkItem.MnuMnuDsp = checkNow + "|New";
            }
            else
            {
                string isupvs = LanguageStr.getLocalTrans("WSLG074");
                checkItem.MnuMnuDsp = checkNow;
            }
            lstSecMnu.Add(checkItem);
        }

        /// <summary>
        /// 转换字符串到菜单
        /// </summary>
        /// <param name="strMenu">分层字符串</param>
        /// <returns>一级菜单 + 二级菜单</returns>
        private Dictionary<string, List<Entity.SystemMenu>> GetStrMenu(string strMenu)
        {
            // Parses a menu string of CRLF-separated lines, each holding ";"-separated key=value
            // fields, into root and child lists. Both mixed-case and upper-case key names are
            // recognised.
            Dictionary<string, List<Entity.SystemMenu>> systemDictMnu = new Dictionary<string, List<Entity.SystemMenu>>();
            List<Entity.SystemMenu> systemMnu = new List<Entity.SystemMenu>();
            List<Entity.SystemMenu> submenu = new List<Entity.SystemMenu>();
            // Only CRLF splits lines. A text using bare LF becomes one line, and its repeated keys
            // overwrite each other.
            string[] dataArray = strMenu.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.None);

            // Counts consecutive separator entries ("-"). Once it reaches 2, further lines are not
            // added to either list until a non-separator line resets it.
            int mnuConutLevl = 0;
            List<Entity.SystemMenu> systemMenu = new List<Entity.SystemMenu>();
            foreach (var line in dataArray)
            {
                Entity.SystemMenu newMenu = new Entity.SystemMenu();
                // Keys are found with Contains and the value taken after the key's length. A field
                // is therefore read correctly only when the key begins the field.
                string[] subArray = line.Split(new string[] { ";" }, StringSplitOptions.None);
                foreach (var item in subArray)
                {
                    // The branches are tried in order and the first match wins, so a field holds
                    // one value. Key matching is case-sensitive, which is why each key is listed
                    // in both spellings.
                    if (item.Contains("MnuDspLvl="))
                    {
                        newMenu.MnuDspLvl = item.Substring("MnuDspLvl=".Length).Trim();
                    }
                    else if (item.Contains("MnuImgInd="))
                    {
                        newMenu.MnuImgInd = item.Substring("MnuImgInd=".Length).Trim();
                    }
                    else if (item.Contains("MnuMnuDll="))
                    {
                        newMenu.MnuMnuDll = item.Substring("MnuMnuDll=".Length).Trim();
                    }
                    else if (newMenu.MnuMnuDsp == "" && item.Contains("MnuMnuDsp="))
                    {
                        // A third separator in a row ends the line's parsing at once. Fields after
                        // it are not read.
                        if (item.Trim().Substring("MnuMnuDsp=".Length).Equals("-") && mnuConutLevl.Equals(2))
                        {
                            break;
                        }
                        else
                        {
                            newMenu.MnuMnuDsp = item.Trim().Substring("MnuMnuDsp=".Length).Trim();
                            // For example, three "-" lines in a row: the first gives count 1 and
                            // is kept, the second gives 2 and is not kept, and the third breaks
                            // with the count still 2. The next real line resets it to 0.
                            if (newMenu.MnuMnuDsp.Equals("-"))
                            {
                                mnuConutLevl++;
                            }
                            else
                            {
                                mnuConutLevl = 0;
                            }
                        }
                    }
                    else if (item.Contains("MnuMnuRot="))
                    {
                        newMenu.MnuMnuRot = item.Substring("MnuMnuRot=".Length).Trim();
                    }
                    else if (item.Contains("MnuMnuFat="))
                    {
                        newMenu.MnuMnuFat = item.Substring("MnuMnuFat=".Length).Trim();
                    }
                    else if (item.Contains("MnuMnuSub="))
                    {
                        newMenu.MnuMnuSub = item.Substring("MnuMnuSub=".Length).Trim();
                    }
                    else if (item.Contains("MnuWebFlg="))
                    {
                        newMenu.MnuWebFlg = item.Substring("MnuWebFlg=".Length).Trim();
                    }
                    else if (item.Contains("COMMAND="))
                    {
                        newMenu.COMMAND = item.Substring("COMMAND=".Length).Trim();
                    }
                    else if (item.Contains("DSPLVL="))
                    {
                        newMenu.MnuDspLvl = item.Substring("DSPLVL=".Length).Trim();
                    }
                    else if (item.Contains("IMGIND="))
                    {
                        newMenu.MnuImgInd = item.Substring("IMGIND=".Length).Trim();
                    }
                    else if (item.Contains("MNUDLL="))
                    {
                        newMenu.MnuMnuDll = item.Substring("MNUDLL=".Length).Trim();
                    }
                    else if (newMenu.MnuMnuDsp == "" && item.Contains("MNUDSP="))
                    {
                        if (item.Trim().Substring("MNUDSP=".Length).Equals("-") && mnuConutLevl.Equals(2))
                        {
                            break;
                        }
                        else
                        {
                            newMenu.MnuMnuDsp = item.Trim().Substring("MNUDSP=".Length).Trim();
                            if (newMenu.MnuMnuDsp.Equals("-"))
                            {
                                mnuConutLevl++;
                            }
                            else
                            {
                                mnuConutLevl = 0;
                            }
                        }
                    }
                    else if (item.Contains("MNUROT="))
                    {
                        newMenu.MnuMnuRot = item.Substring("MNUROT=".Length).Trim();
                    }
                    else if (item.Contains("MNUFAT="))
                    {
                        newMenu.MnuMnuFat = item.Substring("MNUFAT=".Length).Trim();
                    }
                    else if (item.Contains("MNUSUB="))
                    {
                        newMenu.MnuMnuSub = item.Substring("MNUSUB=".Length).Trim();
                    }
                    else if (item.Contains("WEBFLG="))
                    {
                        newMenu.MnuWebFlg = item.Substring("WEBFLG=".Length).Trim();
                    }
                    else if (item.Contains("COMMAND="))
                    {
                        newMenu.COMMAND = item.Substring("COMMAND=".Length).Trim();
                    }
                    else if (item.Contains("PAGURL="))
                    {
                        newMenu.PAGURL = item.Substring("PAGURL=".Length).Trim();
                    }
                    else if (item.Contains("MNUURL="))
                    {
                        newMenu.MNUURL = item.Substring("MNUURL=".Length).Trim();
                    }
                }

                // Every parsed line goes into systemMenu, which is not read again. Only the two
                // lists below are returned.
                systemMenu.Add(newMenu);

                ///在一组菜单中收到一菜单的特征是其MnuMnuFat = "MENU"
                if (newMenu.MnuMnuFat.Trim().Equals("MENU") && mnuConutLevl < 2)
                {
                    // A parent of "MENU" marks a root entry. Any other parent makes it a child,
                    // and a line in a separator run of 2 or more goes into neither list.
                    systemMnu.Add(newMenu);
                }
                if (!newMenu.MnuMnuFat.Trim().Equals("MENU") && mnuConutLevl < 2)
                {
                    submenu.Add(newMenu);
                }
            }
            // Entries are ordered by numeric display level, and missing or non-numeric levels
            // count as 0. OrderBy is stable, so equal levels keep their input order.
            systemMnu = systemMnu.OrderBy(r => myIntConvert(r.MnuDspLvl)).ToList();
            submenu = submenu.OrderBy(r => myIntConvert(r.MnuDspLvl)).ToList();
            systemDictMnu.Add("first", systemMnu);
            systemDictMnu.Add("second", submenu);
            return systemDictMnu;
        }

        /// <summary>
        /// Missing or non-numeric text gives 0, because TryParse sets the out value to 0 on
        /// failure.
        /// </summary>
        private int myIntConvert(string strVal)
        {
            int j = 0;
            Int32.TryParse(strVal, out j);
            return j;
        }
        #endregion


        private void image_scrollDown_top_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The up arrow scrolls up 14 units and shows the down arrow again (full version only).
            // It leaves the thumb and Tag unchanged.
            if (MainMenuScrolls.ScrollableHeight < 1)
            {
                return;
            }
            if (!IsMiniVersion)
            {
                image_scrollDown.Visibility = Visibility.Visible;
                Img1.Visibility = Visibility.Visible;
            }

            if (MainMenuScrolls.ContentVerticalOffset > 0)
            {
                MainMenuScrolls.ScrollToVerticalOffset(MainMenuScrolls.ContentVerticalOffset - MenuHeight / 3);
            }
        }

        private void LowerMenuViewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Inside the popup the wheel scrolls sideways: up moves one line left, down one line
            // right. Handled is not set.
            ScrollViewer viewer = sender as ScrollViewer;
            if (e.Delta > 0)
            {
                viewer.LineLeft();
            }
            else
            {
                viewer.LineRight();
            }
        }

        /*************************菜单位置和数量记录*********************************************/
        public static void SaveFirstMenuToLocal(string userNumber, Dictionary<MenuItem, int> dicFirstMenutemp)
        {
            // Static, so it can be called with any user and counts dictionary. The counts are
            // written to FirstMenu.xml in that user's SysData folder.
            string localPath = AppDomain.CurrentDomain.BaseDirectory;
            int index = localPath.LastIndexOf("\\");
            // Same folder rule as ReadMenuLayout: the trailing separator and four characters
            // before it are dropped from the base directory.
            string strPath = localPath.Substring(0, index - 4) + "\\SysData\\" + userNumber;
            CreateFirstXMLFile(strPath, userNumber, dicFirstMenutemp);
        }

        /// <summary>
        /// 保存菜单布局和菜单位置
        /// </summary>
        private static void CreateFirstXMLFile(string strPath, string userNumber, Dictionary<MenuItem, int> dicFirstMenutemp)
        {
            try
            {
                // Setting the attributes to 0 clears flags such as read-only on the folder. If the
                // folder does not exist this throws, and the exception is caught and logged, so no
                // file is written.
                DirectoryInfo dir = new DirectoryInfo(strPath);
                dir.Attributes = 0;

                //创建XmlDocument对象
                XmlDocument doc = new XmlDocument();
                //XmlElement父节点指针
                XmlElement xmlelementParent = doc.CreateElement("ROOT");
                //添加ROOT根节点
                doc.AppendChild(xmlelementParent);

                // Layout written: ROOT, then USER carrying UserNumber, then one MENU per item with
                // Name, Height, ImageKey and ClickCount. ReadXMLFile expects this layout.
                XmlElement xmlelementUser = doc.CreateElement("USER");
                //添加USER节点到ROOT节点
                xmlelementParent.AppendChild(xmlelementUser);

                //创建属性结点
                XmlAttribute attrpub = doc.CreateAttribute("UserNumber");
                attrpub.Value = userNumber;
                xmlelementUser.SetAttributeNode(attrpub);

                //为每个一级菜单创建MENU节点
                foreach (KeyValuePair<MenuItem, int> dic in dicFirstMenutemp)
                {
                    // Items are written in dictionary enumeration order. The saved count, not the
                    // file order, is what sorting uses on the next load.
                    XmlElement xmlelementBook = doc.CreateElement("MENU");
                    //创建属性结点
                    XmlAttribute name = doc.CreateAttribute("Name");
                    name.Value = dic.Key.Name.ToString();
                    xmlelementBook.SetAttributeNode(name);
                    XmlAttribute height = doc.CreateAttribute("Height");
                    height.Value = dic.Key.Height.ToString();
                    xmlelementBook.SetAttributeNode(height);
                    XmlAttribute imageKey = doc.CreateAttribute("ImageKey");
                    imageKey.Value = dic.Key.ImageKey.ToString();
                    xmlelementBook.SetAttributeNode(imageKey);
                    XmlAttribute clickCout = doc.CreateAttribute("ClickCount");
                    clickCout.Value = dic.Value.ToString();
                    xmlelementBook.SetAttributeNode(clickCout);
                    //添加MENU节点到USER节点下
                    xmlelementUser.AppendChild(xmlelementBook);
                }

                // doc.Save overwrites any existing file, so each save holds only the items passed
                // in.
                strPath += "\\FirstMenu.xml";
                //保存XML信息
                doc.Save(strPath);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("CreateFirstXMLFile:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        //读取xml一级菜单
        private Dictionary<MenuItem, int> ReadXMLFile(string strPath)
        {
            // Returns MenuItem keys holding only Name, Height and ImageKey, with their saved
            // counts. The caller matches them to live rows by Name. A missing or unreadable file
            // gives an empty dictionary, and a parse error keeps entries read before it.
            Dictionary<MenuItem, int> dicFirstMenuItem = new Dictionary<MenuItem, int>();
            if (File.Exists(strPath))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(strPath);
                    foreach (XmlNode node in doc.ChildNodes[0].ChildNodes)
                    {
                        // Only the USER element whose UserNumber equals StrUsrNumber is read.
                        // StrUsrNumber must therefore be set before this runs, which SetMenuSource
                        // does.
                        if (node.Name.Equals("USER") && node.Attributes["UserNumber"].Value.Equals(StrUsrNumber))
                        {
                            foreach (XmlNode itemNode in node.ChildNodes)
                            {
                                if (itemNode.Name.Equals("MENU"))
                                {
                                    MenuItem menuItem = new MenuItem();

                                    // A MENU element missing any of the four attributes, or with
                                    // non-numeric values, throws. Reading stops there and the
                                    // error is logged.
                                    menuItem.Name = itemNode.Attributes["Name"].Value;
                                    menuItem.Height = Convert.ToDouble(itemNode.Attributes["Height"].Value);
                                    menuItem.ImageKey = itemNode.Attributes["ImageKey"].Value;
                                    int temp = 0;
                                    temp = Convert.ToInt32(itemNode.Attributes["ClickCount"].Value);

                                    // Each key is a new MenuItem, so ContainsKey only rejects the
                                    // same instance. Duplicate names in the file are all added.
                                    if (!dicFirstMenuItem.ContainsKey(menuItem) && menuItem != null)
                                    {
                                        dicFirstMenuItem.Add(menuItem, temp);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("ReadXMLFile:" + ex.Message + "\r\n" + ex.StackTrace);
                }
            }

            return dicFirstMenuItem;
        }

        private void DplFill_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // On a mouse press the header area switches to its highlighted look, with a dark fill,
            // a full-opacity icon and the red line visible.
            DplFill.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#284D70"));
            Imgqjsc.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MiniMenuIcon/ic_qjsc_foc.png", UriKind.Absolute));
            Imgqjsc.Opacity = 1;
            lbqjsc.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            lbqjsc.Opacity = 1;
            imgRedLine.Visibility = Visibility.Visible;

            // Pressing the header area raises the same MenuHeadClickEvent as the header label and
            // marks the event handled.
            if (MenuHeadClickEvent != null)
            {
                MenuHeadClickEvent(sender, e);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Leaving clears the fill, dims the icon and label to 0.9, and hides the red line. This
        /// undoes the press highlight.
        /// </summary>
        private void DplFill_MouseLeave(object sender, MouseEventArgs e)
        {
            DplFill.Background = null;
            Imgqjsc.Opacity = 0.9;
            lbqjsc.Opacity = 0.9;
            Imgqjsc.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/MiniMenuIcon/ic_qjsc_foc.png", UriKind.Absolute));
            imgRedLine.Visibility = Visibility.Hidden;
            lbqjsc.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
        }

        private void DplFill_MouseEnter(object sender, MouseEventArgs e)
        {
            Imgqjsc.Opacity = 1;
            lbqjsc.Opacity = 1;
        }

        private void LeftBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            LogHelper.WriteTestLog("LeftBorder_MouseEnter 111" + sender.ToString());
            // Only the collapsed strip reacts. Entering it brings up the expanded copy in popMenu.
            if (!isMiniState)
            {
                return;
            }
            LogHelper.WriteTestLog("LeftBorder_MouseEnter 222");
            if (!IsMiniVersion)
            {
                imgCloseLeft.Visibility = Visibility.Hidden;
            }

            // In the full version the close image is hidden before the copy appears.
            showPopUpMenu();
            LogHelper.WriteTestLog("LeftBorder_MouseEnter 222");
        }

        private void LeftBorder_MouseLeave(object sender, MouseEventArgs e)
        {
           
            try
            {
                // Only the currently visible instance may close the popup, and only while
                // collapsed.
                if (!isEventCan())
                {
                    return;
                }
                LogHelper.WriteTestLog("LeftBorder_MouseLeave");
                if (!isMiniState)
                {
                   return;
                }
 

                // The popup closes only when the pointer has left the menu column, the popup and
                // the thumb area together. Moving from the strip into the popup therefore keeps
                // everything open.
                if (!LowerMenuPan.IsMouseOver && !MainMenu.IsMouseOver && !MenuScrollBorderPan.IsMouseOver)
                {
                    LowerMenuPan.IsOpen = false;
                    CloseLeftPan();
                    hidePopUpMenu();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("LeftBorder_MouseLeave:" + ex.Message + ex.StackTrace);
            }
        }

        private void LowerMenuPan_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void LowerMenuPan_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the popup follows the same rules as leaving the strip, so leaving either can
            // close the popup.
            LeftBorder_MouseLeave(sender, e);
        }


        public void SyncMenuScrolls(MainFrm mFrm, bool isShow)
        {
            // Copies this instance's vertical offset to the other one: to LeftPanCopy when showing
            // the popup, back to LeftPan when hiding it. The scroll position stays the same across
            // the switch.
            if (isShow)
            {
                mFrm.LeftPanCopy.MainMenuScrolls.ScrollToVerticalOffset(MainMenuScrolls.VerticalOffset);
            }
            else
            {
                mFrm.LeftPan.MainMenuScrolls.ScrollToVerticalOffset(MainMenuScrolls.VerticalOffset);
            }
        }

        #region Dispose流程
        /// <summary>
        /// Dispose流程
        /// </summary>
        public void Dispose()
        {
            // Empties the lists and detaches all rows from both panels. The animation timer and
            // event subscribers are left as they are.
            lstFirMnu.Clear();
            dicFirstMenu.Clear();
            lstSecMnu.Clear();
            thridMnu.Clear();
            dicFirstMenu.Clear();
            MainMenu.Children.Clear();
            LowerMenu.Children.Clear();
        }
        #endregion

        /// <summary>
        /// Signature of MenuHeadClickEvent, raised with the header's sender and mouse arguments.
        /// </summary>
        public delegate void MenuHeadClick(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Parameterless signatures for the events raised just before and just after the panel
        /// collapses.
        /// </summary>
        public delegate void CloseLeftMenuBegin();
        public delegate void CloseLeftMenuEnd();

        /// <summary>
        /// Signature with minimum and maximum widths, used by the two open-menu events below.
        /// </summary>
        public delegate void OpenLeftMenuEnd(double minWidth, double maxWidth);

        #region  MenuItemGuildEvent

        private void itemGuide_LeftMouseDown(object sender, MouseButtonEventArgs e, string menuSub, string menuDsp)
        {
            // The guide click is forwarded with BeginInvoke, so subscribers run after the row's
            // own mouse handling has finished.
            this.Dispatcher.BeginInvoke(new Action(
            () =>
            {
                if (MenuItemGuideClickEvent != null)
                {
                    MenuItemGuideClickEvent(sender, e, menuSub, menuDsp);
                }
            }));
        }

        #endregion
        /// <summary>
        /// Raised in order around CloseLeftPan by imgCloseLeft_MouseLeftButtonDown and
        /// SetLeftMenuMini.
        /// </summary>
        public event CloseLeftMenuBegin CloseLeftMenuBeginEvent;
        public event CloseLeftMenuEnd CloseLeftMenuEndEvent;

        public event OpenLeftMenuEnd OpenLeftMenuEndEvent;
        public event OpenLeftMenuEnd OpenLeftMenuBeginEvent;

        /// <summary>
        /// Collapsed-view flag. It starts true, CloseLeftPan sets it, dp_min_head_MouseDown clears
        /// it, and the load handler and ReadMenuLayout read it.
        /// </summary>
        public bool IsMini
        {
            get { return isMini; }
            set { isMini = value; }
        }

        /// <summary>
        /// Collapsed-behaviour flag, separate from IsMini. While true, entering rows or the strip
        /// drives the popMenu copy instead of this panel's own popup.
        /// </summary>
        public bool IsMiniState
        {
            get { return isMiniState; }
            set { isMiniState = value; }
        }

        public double MenuWidth
        {
            get { return LeftBorder.Width; }
            // Setting the width sizes the border, the panel and the header area together. Getting
            // it reads only the border width.
            set { LeftBorder.Width = value; LeftPan.Width = value; DplFill.Width = value; }
        }

        /// <summary>
        /// Copied into each MenuItem as it is created. It also keeps the scroll-down and close
        /// images from being shown in several handlers.
        /// </summary>
        public bool IsMiniVersion
        {
            get { return isminiversion; }
            set { isminiversion = value; }
        }

        /// <summary>
        /// Passed into each MenuItem as it is created. Changing it later does not update existing
        /// rows.
        /// </summary>
        public bool IsCBSTT
        {
            get { return iscbstt; }
            set { iscbstt = value; }
        }

        private bool isminiversion;

        private bool iscbstt;

        /// <summary>
        /// 当前登陆账户判断是否按点击数排序菜单
        /// </summary>
        public int IsintMenuSort
        {
            // Read-only view of the sort flag fetched by IsMenuSort. It stays 0 until that work
            // item has run.
            get { return isMenuSort; }
        }



        /// <summary>
        /// 菜单是否最小化
        /// </summary>
        private bool isMini = true;
        /// <summary>
        /// Starts true, matching isMini, so a panel with no saved layout behaves as collapsed.
        /// </summary>
        private bool isMiniState = true;
        /// <summary>
        /// 当前登陆账户判断是否按点击数排序菜单
        /// </summary>
        private int isMenuSort;
        /// <summary>
        /// Row brushes from the current skin, used by every selection reset. They stay null until
        /// Init or ApplySkin has run.
        /// </summary>
        private SolidColorBrush sbrush;
        private SolidColorBrush sbrushSelected;
        private SolidColorBrush titleSelected;

        /// <summary>
        /// 记录第几个关于滚雪球动画文件
        /// </summary>
        private int currentIndex_dg = 1;
        /// <summary>
        /// 是否有最新版
        /// </summary>
        private bool isHasUpdae;
        private string strNewVersion;
        /// <summary>
        /// Name of the last top-level row entered, set at the end of each hover.
        /// </summary>
        private string LastClikMenuName = "";
    }
}
