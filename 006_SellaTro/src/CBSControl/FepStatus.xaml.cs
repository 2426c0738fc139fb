/*
 * Shows up to four front-end status icons in a wrap panel, plus a title popup that opens on hover.
 * BindList rebuilds the panel from a list of FepState entries and picks each icon image from the
 * entry's Type and its DCKSTS status letter. The constructor reads a registry language value only
 * to position the popup. ChangeLanguage refreshes the labels and popup text from translation keys.
 * The hover handlers share the popup's IsOpen state: entering the title image opens it, and
 * leaving the popup closes it.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// FepStatus.xaml 的交互逻辑
    /// </summary>
    public partial class FepStatus : UserControl
    {
        /// <summary>
        /// Width reserved for the real-pay area; GetRealPayWidth overwrites it with 130 per pay
        /// type.
        /// </summary>
        private int RealPayWidth = 110;
        private double leftmenuwidth = 165;

        public FepStatus()
        {
            InitializeComponent();
            // Anchors the popup to the title image, so the offsets set below are measured from
            // that image.
            this.popupTitle.PlacementTarget = this.imgTitle;


            // A missing key or a missing Language value both reach the null branch and fall back
            // to the default.
            object obj = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Language");
            // Maps the registry text to a code: "Simplified Chinese" gives 936, "English" gives
            // 437, and any other text gives 950.
            int code;
            if (obj==null)
            {
                code = 950;
            }
            else if (obj.ToString() == "Simplified Chinese")
            {
                code = 936;
            }
            else if (obj.ToString() == "English")
            {
                code = 437;
            }
            else
            {
                code = 950;
            }
            // Only the vertical offset depends on the code: when it equals SysCom.LANG_CODE_EN the
            // popup sits 60 pixels higher (-188 instead of -128), while the horizontal offset is
            // -210 either way.
            if (code==SysCom.LANG_CODE_EN)
            {
                this.popupTitle.HorizontalOffset = -210;
                this.popupTitle.VerticalOffset = -188;
            }
            else
            {
                this.popupTitle.HorizontalOffset = -210;
                this.popupTitle.VerticalOffset = -128;
            }
        }

        /// <summary>
        /// 统计实付金额窗体占宽
        /// </summary>
        public void GetRealPayWidth(int PayType)
        {
            // Example: PayType 3 gives 3 * 130 = 390.
            RealPayWidth = PayType * 130;
        }

        public double LeftMenuWidth
        {
            get
            {
                return leftmenuwidth;
            }
            set 
            { 
                leftmenuwidth = value; 
            }

        }

        /// <summary>
        /// Fixed cap of four icons; BindList stops adding icons at this count, and myAnimation uses
        /// it as its threshold.
        /// </summary>
        private int getFepCnt()
        {
            return 4;
        }

        private void myAnimation(object sender, EventArgs e)
        {
            int count = this.wrpFepLst.Children.Count;

            if (count > this.getFepCnt())
            {
                // Animates the panel width from 32 pixels per child down to 130 over two seconds;
                // with 5 children that is 160 to 130.
                DoubleAnimation doubleAnimation = new DoubleAnimation(32 * count, 130, new Duration(TimeSpan.FromSeconds(2)));
                wrpFepLst.BeginAnimation(WrapPanel.WidthProperty, doubleAnimation);
            }
        }

        public void BindList(List<FepState> fepList)
        {
            try
            {
                // Old icons are cleared first, so each call replaces the whole display rather than
                // appending; an empty list leaves the panel empty.
                wrpFepLst.Children.Clear();
                for (int i = 0; i < fepList.Count; i++)
                {
                    // Entries past the fourth are dropped, so a list of six yields four icons.
                    if (i == this.getFepCnt())
                        break;
                    Image img = new Image();
                    img.Margin = new Thickness(4, 0, 4, 0);
                    // Keeps the source entry together with its icon.
                    img.Tag = fepList[i];
                    try
                    {
                        if (fepList[i].Type.Equals(Entity.FEP.ERP.ToString()))
                        {
                            if (fepList[i].DCKSTS.Equals("R") || fepList[i].DCKSTS.Equals("S"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Connected.png"));
                            }
                            else if (fepList[i].DCKSTS.Equals("I"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Disconnected.png"));
                            }
                            else if (fepList[i].DCKSTS.Equals("U"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Unknown.png"));
                            }
                        }
                        else
                        {
                            if (fepList[i].DCKSTS.Equals("R"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Connected.png"));
                            }
                            else if (fepList[i].DCKSTS.Equals("S"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Disconnected.png"));
                            }
                            else if (fepList[i].DCKSTS.Equals("I"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Unknown.png"));
                            }
                            else if (fepList[i].DCKSTS.Equals("U"))
                            {
                                img.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepList[i].Type + "_Unknown.png"));
                            }
                        }
                    }
                    catch (Exception ee)
                    {
                        // A failure here, such as a null DCKSTS, is logged and the image is still
                        // added without a source, so one bad entry does not stop the rest.
                        LogHelper.WriteExceptionLog("FepStatus-BindList set img source." + ee.Message + "\r\n" + ee.StackTrace);
                    }
                    wrpFepLst.Children.Add(img);
                }
            }
            catch (Exception ex)
            {
                // Covers failures outside the per-image try, such as a null list; icons added
                // before the failure stay in the panel.
                LogHelper.WriteExceptionLog("FepStatus-BindList." + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        public void ChangeLanguage()
        {
            // The connection-status label and the title label both take the same key.
            LanguageStr.ChangeLanguage_ContentControl1("YCUI143", lb_connSta, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("YCUI143", labTitle, this.Dispatcher);
            txtTitle1.Text = LanguageStr.getTranStr("YCUI149");
            txtTitle2.Text = LanguageStr.getTranStr("YCUI150");
        }

        private void imgTitle_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The guard skips setting IsOpen when the popup is already open and the pointer
            // re-enters the image.
            if (!this.popupTitle.IsOpen)
            {
                this.popupTitle.IsOpen = true;
            }
        }

        private void popupTitle_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Closing happens when the pointer leaves the popup itself, not the image.
            this.popupTitle.IsOpen = false;
        }

        private void popupTitle_Closed(object sender, EventArgs e)
        {
            if (this.popupTitle.IsOpen)
            {
                this.popupTitle.IsOpen = false;
            }
        }

    }
}
