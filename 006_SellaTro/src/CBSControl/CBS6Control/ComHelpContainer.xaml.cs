/*
 * Provides a help pop-up whose entries all raise one shared event carrying a fixed menu code. The
 * constructor anchors PopHelp to dplImg and sizes the layout from the Language value in the
 * local-machine registry. It then sets icons on three help panels from pack URIs and fills their
 * captions through LanguageStr. Clicking an entry forwards the sender, the mouse arguments and a
 * code string to StpnlHelpMouseLeftButtonDownEvent, then closes the popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SellaTro.CBSDll;
using Microsoft.Win32;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComHelpContainer.xaml 的交互逻辑
    /// </summary>
    public partial class ComHelpContainer : UserControl, IDisposable
    {
        /// <summary>
        /// InitializeComponent must create the named elements before any of them is touched.
        /// PlacementTarget makes PopHelp open relative to dplImg. ChangeLanguage runs last, after
        /// the widths and icons are set.
        /// </summary>
        public ComHelpContainer()
        {
            InitializeComponent();
            PopHelp.PlacementTarget = dplImg;
            SetStyleWidth();
            StpnlHelp.imgHelpImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_help_txt.png"));
            StpnlHelp_rgkf.imgHelpImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_help_rgkf.png"));
            StpnlHelp_yw.imgHelpImg = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_help_ywyy.png"));
            ChangeLanguage();
        }

        /// <summary>
        /// 根据语言加载样式
        /// </summary>
        private void SetStyleWidth()
        {
            // langKey stays 0 when the registry key or the Language value is absent, because
            // OpenSubKey returns null for a missing key and the ?. then yields null.
            int langKey = 0;
            object tmpObjLanguage = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Language");
            if (tmpObjLanguage != null)
            {
                // The match is case-sensitive and exact. Any other string, for example "english",
                // falls to the default branch and gives 950.
                switch (Convert.ToString(tmpObjLanguage))
                {
                    case "Simplified Chinese":
                        langKey = 936;
                        break;
                    case "English":
                        langKey = 437;
                        break;
                    default:
                        langKey = 950;
                        break;
                }
                
            }
            // The wider layout is used only when langKey equals SysCom.LANG_CODE_EN. Each width is
            // then 16 larger: for example dplImg is 106 instead of 90 and PopHelp is 122 instead
            // of 106.
            bool flag = langKey == SysCom.LANG_CODE_EN;
            if (flag)
            {
                dplImg.Width = 106d;
                PopHelp.Width = 122d;
                StpnlFirst.Width = 122d;
                BrdCompany.Width = 106d;
                pnlBtn.Width = 106d;
                StpnlNewUserMsg.SetStpnlHelpWidth = 106d;
                StpnlHelp.SetStpnlHelpWidth = 106d;
                StpnlHelp_rgkf.SetStpnlHelpWidth = 106d;
                StpnlHelp_yw.SetStpnlHelpWidth = 106d;
                // Only the horizontal offset differs between the branches (-7 versus -9); the
                // vertical offset is 6 in both.
                PopHelp.VerticalOffset = 6d;
                PopHelp.HorizontalOffset = -7d;
            }
            else
            {
                dplImg.Width = 90d;
                PopHelp.Width = 106d;
                StpnlFirst.Width = 106d;
                BrdCompany.Width = 90d;
                pnlBtn.Width = 90d;
                StpnlNewUserMsg.SetStpnlHelpWidth = 90d;
                StpnlHelp.SetStpnlHelpWidth = 90d;
                StpnlHelp_rgkf.SetStpnlHelpWidth = 90d;
                StpnlHelp_yw.SetStpnlHelpWidth = 90d;
                PopHelp.VerticalOffset = 6d;
                PopHelp.HorizontalOffset = -9d;
            }
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        public void ChangeLanguage()
        {
            StpnlHelp.labHelpValue = LanguageStr.getTranStr("WSMT039");
            StpnlHelp_yw.labHelpValue = LanguageStr.getTranStr("WSMT040");
            StpnlNewUserMsg.labHelpValue = LanguageStr.getTranStr("WSMT044");
            LanguageStr.ChangeLanguage_textBlock("WSMT041", this.txtHelp, this.Dispatcher);
        }

        /// <summary>
        /// 操作帮助——中文
        /// </summary>
        public delegate void StpnlHelpMouseLeftButtonDown(object sender, MouseButtonEventArgs e, string MnuSub);
        /// <summary>
        /// One event serves three entries, and subscribers tell them apart by the third argument:
        /// "HP000001", "OP00AAAA" or "NewUserMsg".
        /// </summary>
        public event StpnlHelpMouseLeftButtonDown StpnlHelpMouseLeftButtonDownEvent;
        private void StpnlHelp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closing sits inside the null check, so with no subscriber a click does nothing and
            // PopHelp stays open.
            if (this.StpnlHelpMouseLeftButtonDownEvent != null)
            {
                this.StpnlHelpMouseLeftButtonDownEvent(sender, e, "HP000001");
                this.PopHelp.IsOpen = false;
            }
        }

        /// <summary>
        /// 操作帮助——业务用语
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StpnlHelp_yw_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.StpnlHelpMouseLeftButtonDownEvent != null)
            {
                this.StpnlHelpMouseLeftButtonDownEvent(sender, e, "OP00AAAA");
                this.PopHelp.IsOpen = false;
            }
        }

        /// <summary>
        /// 操作帮助——人工客服-暂不可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void StpnlHelp_rgkfHelpMouseLeftButtonDown(object sender, MouseButtonEventArgs e);
        private void StpnlHelp_rgkf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 新手上路
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StpnlNewUserMsg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.StpnlHelpMouseLeftButtonDownEvent != null)
            {
                this.StpnlHelpMouseLeftButtonDownEvent(sender, e, "NewUserMsg");
                this.PopHelp.IsOpen = false;
            }
        }

        /// <summary>
        /// 释放资源，
        /// </summary>
        public void Dispose()
        {
            // Only pnlBtn's children are removed here.
            pnlBtn.Children.Clear();
        }
    }
}
