/*
 * Shows a connection-status summary icon and a row of per-bank icons, with popups that give each
 * bank's link details. A caller passes a bank list to TBankStatus, which picks the summary icon
 * through GetStatusNum and then rebuilds the icon row through BindList. The row's capacity comes
 * from getBankCnt, which subtracts fixed widths plus RealPayWidth and leftmenuwidth from the
 * screen work area, so GetRealPayWidth and LeftMenuWidth should be set before a refresh. BindList
 * stores each BankState in its icon's Tag, and the click handler reads it back to fill the detail
 * popup.
 */
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    public partial class ConnectionState : UserControl
    {
        /// <summary>
        /// When running, this timer drives myAnimation, which stops and disables it once the icon
        /// row has been collapsed.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer topPictimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Width in pixels reserved for the pay area. It is subtracted in getBankCnt and replaced
        /// by GetRealPayWidth.
        /// </summary>
        private int RealPayWidth=110;
        /// <summary>
        /// Width of the left menu. It is also subtracted in getBankCnt and is exposed through
        /// LeftMenuWidth.
        /// </summary>
        private double leftmenuwidth = 165;
        public delegate void TextClickDelegate();
        public event TextClickDelegate TextClickEvent;

        public ConnectionState()
        {
            InitializeComponent();
            // The title popup is anchored to imgTitle, so the offsets set below are measured from
            // that image.
            this.popupTitle.PlacementTarget = this.imgTitle;
            // If the registry key or its value is missing, the null-conditional operator leaves
            // currentLanguage null, so codepage stays 0 and the else branch's offsets apply.
            var currentLanguage = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Language");
            int codepage = 0;
            if (currentLanguage != null)
            {
                // Only the exact strings "Simplified Chinese" and "English" map to 936 and 437.
                // Any other value maps to 950.
                codepage = currentLanguage.ToString() == "Simplified Chinese" ? 936 : (currentLanguage.ToString() == "English" ? 437 : 950);
            }

            // Only the vertical offset differs between the two branches, -188 versus -158. The
            // horizontal offset is -240 in both.
            if (codepage == CBSDll.SysCom.LANG_CODE_EN)
            {
                this.popupTitle.HorizontalOffset = -240;
                this.popupTitle.VerticalOffset = -188;
            }
            else
            {
                this.popupTitle.HorizontalOffset = -240;
                this.popupTitle.VerticalOffset = -158;
            }
        }

        public void GetRealPayWidth(int PayType)
        {
            // Each pay type reserves 130 pixels, so PayType 2 gives 260. This replaces the default
            // of 110 in the next getBankCnt call.
            this.RealPayWidth = PayType * 130;
        }

        public double LeftMenuWidth {
            set {
                this.leftmenuwidth = value;
            }
            get {
                return this.leftmenuwidth;
            }
        }

        private int getBankCnt()
        {
            // The cast applies to the double difference, and integer division follows. Example:
            // with a work area 1920 wide and the defaults 110 and 165,
            // 1920-130-40-100-110-200-165-60 = 1115, and 1115/32 = 34 icons. A narrow screen can
            // make the result zero or negative.
            return (int)(System.Windows.SystemParameters.WorkArea.Width - 130.0 - 40.0 - 100.0 - this.RealPayWidth - 200.0 - this.leftmenuwidth - 60.0) / 32;
        }

        /// <summary>
        /// Its signature fits a timer Tick. When the row holds more icons than getBankCnt allows,
        /// it shrinks the row from 32 pixels per icon down to 130 over two seconds and stops the
        /// timer, so the collapse runs once.
        /// </summary>
        private void myAnimation(object sender, EventArgs e) {
            int count = wrpBnkLst.Children.Count;//count即需要将多少个图标放下
            if (count > this.getBankCnt()) {//需要放下来的图标总数大于规定的图标数量就折叠
                DoubleAnimation animation = new DoubleAnimation(count * 32, 130, new Duration(TimeSpan.FromSeconds(2)));   //调用动画使得图标收缩
                this.wrpBnkLst.BeginAnimation(WidthProperty, animation);
                this.topPictimer.Stop();
                this.topPictimer.IsEnabled = false;
            }
        }

        /// <summary>
        /// 定时刷新直联状态。
        /// </summary>
        /// <param name="bankList"></param>
        public void TBankStatus(List<Entity.BankState> bankList)
        {
            try
            {
                if (bankList != null)
                {
                    // An empty list returns before anything changes, so the previous summary icon
                    // and bank row stay on screen.
                    if (bankList.Count == 0)
                    {
                        return;
                    }
                    int result = GetStatusNum(bankList);
                    CBSDll.LogHelper.WriteDEBUGLog("定时更新直联状态图标: result=" + result);
                    // GetStatusNum returns only 1, 2 or 3, so one of these three images is always
                    // chosen. 1 means no bank is at status "C", 2 means some are, 3 means all are.
                    if (result == 1)
                    {
                        this.Img_connSta.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_connectionBest.png"));
                    }
                    else if (result == 2)
                    {
                        this.Img_connSta.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_connection.png"));
                    }
                    else if (result == 3)
                    {
                        this.Img_connSta.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_connectionBad.png"));
                    }
                    // The icon row is rebuilt only after the summary icon has been updated.
                    BindList(bankList);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so a periodic caller keeps running.
                CBSDll.LogHelper.WriteExceptionLog("TBankStatus:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void BindList(List<BankState> bankList)
        {
            try
            {
                // The row is cleared and fully rebuilt on each refresh. This also drops the click
                // handlers attached to the old icons.
                wrpBnkLst.Children.Clear();
                // Caps the number of icons at the count that fits the current screen width.
                int recordcnt = getBankCnt();
                for (int i = 0; i < bankList.Count; i++)
                {
                    // Null entries are skipped before the cap check. The cap is compared with the
                    // list index, not with the number of icons added.
                    if (bankList[i] == null)
                    {
                        continue;
                    }
                        // A cap of 0 stops before the first icon is added. A negative cap never
                        // equals i, so every entry is shown.
                        if (i == recordcnt)
                        {
                            break;
                        }
                        System.Windows.Controls.Image imgBank = new Image();
                        imgBank.MouseLeftButtonUp += imgBank_MouseLeftButtonUp;
                        // The click handler reads this Tag back to fill the detail popup.
                        imgBank.Tag = bankList[i];
                        imgBank.Margin = new Thickness(4, 0, 4, 0);
                        // The icon file name is the first three characters of BEITYP, so "ABCD"
                        // gives "ABC.png". Shorter codes use "other.png". A null BEITYP throws
                        // here, outside the inner try, so the outer catch ends the whole rebuild.
                        string imgName = bankList[i].BEITYP.Length > 2 ? bankList[i].BEITYP.Substring(0, 3) + ".png" : "other.png";
                        try
                        {
                            // For a BNKCOT of "B", the colour icon needs both BNKSTS and DCBSTS to
                            // equal "A", ignoring case. Otherwise BNKSTS alone decides. A non-"A"
                            // status uses the grey copy of the same file.
                            if (bankList[i].BNKCOT != null && bankList[i].BNKCOT.ToUpper().Equals("B"))
                            {
                                if (bankList[i].BNKSTS.ToUpper().Equals("A") &&
                                    (bankList[i].DCBSTS != null && bankList[i].DCBSTS.ToUpper().Equals("A")))
                                {
                                    imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/" + imgName));
                                }
                                else
                                {
                                    BitmapSource bitmapSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/" + imgName));
                                    imgBank.Source = bitmapSource;
                                    // The grey icon's tooltip joins the bank's display name with a
                                    // localized text.
                                    imgBank.ToolTip = bankList[i].C_BEITYP + CBSDll.LanguageStr.getLocalTrans("WSMF012");
                                }
                            }
                            else
                            {
                                if (bankList[i].BNKSTS.ToUpper().Equals("A"))
                                {
                                    imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/" + imgName));
                                }
                                else
                                {
                                    BitmapSource bitmapSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/" + imgName));
                                    imgBank.Source = bitmapSource;
                                    imgBank.ToolTip = bankList[i].C_BEITYP + CBSDll.LanguageStr.getLocalTrans("WSMF012");
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // If loading the named image throws, the same colour-or-grey decision
                            // is made again using other.png. This path sets no tooltip.
                            if (bankList[i].BNKCOT != null && bankList[i].BNKCOT.ToUpper().Equals("B"))
                            {
                                if (bankList[i].BNKSTS.ToUpper().Equals("A") && bankList[i].DCBSTS != null && bankList[i].DCBSTS.ToUpper().Equals("A"))
                                {
                                    imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/other.png"));
                                }
                                else
                                {
                                    BitmapSource bitmapSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/other.png"));
                                    imgBank.Source = bitmapSource;
                                }
                            }
                            else
                            {
                                if (bankList[i].BNKSTS.ToUpper().Equals("A"))
                                {
                                    imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/other.png"));
                                }
                                else
                                {
                                    BitmapSource bitmapSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/other.png"));
                                    imgBank.Source = bitmapSource;
                                }
                            }
                        }
                        this.wrpBnkLst.Children.Add(imgBank);//将银行的一个图片展示在界面上
                }
            }
            catch (Exception ex)
            {
                CBSDll.LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        public int GetStatusNum(List<BankState> list)
        {
            try
            {
                // An empty list counts as the worst state, 3. A null list makes Any throw, and the
                // catch below also returns 3.
                if (list.Any())
                {
                    // The match is exact and case-sensitive, unlike the ToUpper checks in
                    // BindList. Null entries are not counted here but still count in list.Count.
                    int result = list.Count(x => x != null && x.BNKSTS == "C");
                    if (result <= 0)
                    {
                        return 1; //良好
                    }
                    else if (result > 0 && result < list.Count)
                    {
                        // Example: 5 entries with 2 at "C" gives 2. With 5 of 5 at "C", the else
                        // returns 3.
                        return 2; //正常
                    }
                    else
                    {
                        return 3; //糟糕
                    }
                }
                else
                {
                    return 3; //糟糕
                }
            }
            catch (Exception ex)
            {
                CBSDll.LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return 3; //糟糕
            }
        }

        public void ChangeLanguage(string fp_key)
        {
            // Only the connection-state label uses the caller's key. The title texts and labTitle
            // use fixed keys.
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1(fp_key, this.lb_connSta, this.Dispatcher);
            this.txtTitle1.Text = CBSDll.LanguageStr.getTranStr("YCUI151");
            this.txtTitle2.Text = CBSDll.LanguageStr.getTranStr("YCUI152");
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSMF018", this.labTitle, this.Dispatcher);
        }

        private void imgTitle_MouseEnter(object sender, MouseEventArgs e)
        {
            // Opening only when closed avoids resetting the popup while the pointer moves over the
            // image.
            if (!popupTitle.IsOpen)
            {
                popupTitle.IsOpen = true;
            }
        }

        private void popupTitle_MouseLeave(object sender, MouseEventArgs e)
        {
            popupTitle.IsOpen = false;
        }

        private void popupTitle_Closed(object sender, EventArgs e)
        {
            if (popupTitle.IsOpen)
            {
                popupTitle.IsOpen = false;
            }
        }

        private void imgBank_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CBSDll.LogHelper.WriteInfoLog("imgBank_MouseLeftButtonUp 点击银行图标");
            System.Windows.Controls.Image imgControl = (System.Windows.Controls.Image)sender;
            if (imgControl == null) { CBSDll.LogHelper.WriteInfoLog("imgControl is null!"); return; }
            // The Tag holds the BankState stored by BindList. The cast to Image above throws for
            // any sender that is not an Image, so the null check only covers a null sender.
            BankState bankState = (BankState)imgControl.Tag;
            if (bankState != null)
            {
                lbBankName.Content = bankState.C_BEITYP;
                // A "B" bank shows two rows: row 1 reflects BNKSTS and row 2 reflects DCBSTS. Any
                // other bank shows a single row from BNKSTS under the YCUI154 caption, with row 2
                // collapsed.
                if (bankState.BNKCOT != null && bankState.BNKCOT.ToUpper().Equals("B"))
                {
                    lbName1.Content = CBSDll.LanguageStr.getLocalTrans("YCUI153");
                    if (bankState.BNKSTS.ToUpper().Equals("A"))
                    {
                        imgState1.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Connected.png"));
                        lbState1.Content = CBSDll.LanguageStr.getLocalTrans("YCUI156");
                        // White marks a status of "A". The orange-red used in the else branches
                        // marks any other value.
                        lbState1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                        lbName1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                    }
                    else
                    {
                        imgState1.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Disconnected.png"));
                        lbState1.Content = CBSDll.LanguageStr.getLocalTrans("YCUI157");
                        lbState1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                        lbName1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                    }
                    dockPanel_2.Visibility = Visibility.Visible;
                    lbName2.Content = CBSDll.LanguageStr.getLocalTrans("YCUI154");
                    if (bankState.DCBSTS != null && bankState.DCBSTS.ToUpper().Equals("A"))
                    {
                        imgState2.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Connected.png"));
                        lbState2.Content = CBSDll.LanguageStr.getLocalTrans("YCUI156");
                        lbState2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                        lbName2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                    }
                    else
                    {
                        imgState2.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Disconnected.png"));
                        lbState2.Content = CBSDll.LanguageStr.getLocalTrans("YCUI157");
                        lbState2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                        lbName2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                    }
                }
                else
                {
                    lbName1.Content = CBSDll.LanguageStr.getLocalTrans("YCUI154");
                    if (bankState.BNKSTS.ToUpper().Equals("A"))
                    {
                        imgState1.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Connected.png"));
                        lbState1.Content = CBSDll.LanguageStr.getLocalTrans("YCUI156");
                        lbState1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                        lbName1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                    }
                    else
                    {
                        imgState1.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Disconnected.png"));
                        lbState1.Content = CBSDll.LanguageStr.getLocalTrans("YCUI157");
                        lbState1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                        lbName1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F64507"));
                    }
                    dockPanel_2.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                CBSDll.LogHelper.WriteInfoLog("bankState is null!");
            }
            // If the popup is already open, its contents update but it stays anchored to the
            // previously clicked icon.
            if (!popBankStatus.IsOpen)
            {
                popBankStatus.PlacementTarget = (System.Windows.Controls.Image)sender;
                // The popup is placed 95 pixels left of the clicked icon.
                popBankStatus.HorizontalOffset = -95;
                popBankStatus.IsOpen = true;
            }
        }

        private void lb_connSta_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CBSDll.LogHelper.WriteInfoLog("lb_connSta_MouseLeftButtonUp 点击“直联状态”文本");
            // Clicking the status text only notifies subscribers. With no subscriber, the click
            // does nothing beyond logging.
            if (this.TextClickEvent != null)
            {
                this.TextClickEvent();
            }
        }
    }
}
