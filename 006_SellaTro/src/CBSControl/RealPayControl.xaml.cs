/*
 * Shows a list of RealPay records as a status-bar summary plus a popup of rows. Setting ListData
 * rebuilds the RealPayItem rows in StatePanel, the success and failure counts, the header text and
 * the icon. Clicking the main panel toggles the RealPayPan popup, sized by row count. IsPopUpOpen
 * mirrors the popup and is reset by every close path. The "more" panel closes the popup and raises
 * MorePayClickEvent with a fixed menu code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SellaTro.CBSDll;
using SellaTro.Entity;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// RealPayControl.xaml 的交互逻辑
    /// </summary>
    public partial class RealPayControl : UserControl
    {
        /// <summary>
        /// Backing field, stored only after the setter has rebuilt the UI; the main-panel click
        /// handler reads it to decide whether the popup may open.
        /// </summary>
        List<RealPay> listData;
        public List<RealPay> ListData
        {
            get { return listData; }
            set
            {
                // Clearing first keeps rows from piling up across assignments; on a null or empty
                // list the panel simply stays empty.
                StatePanel.Children.Clear();
                if (value != null && value.Count > 0)
                {
                    // Code "1" feeds the success count, "2" the failure count, and "0" plus "3"
                    // the header count; any other code is in none of them but still gets a row.
                    // Example: codes 0,1,1,3 give a header count of 2, success 2, and a collapsed
                    // failure panel.
                    int Suncesscount = value.Where(r => r.PayStateCode == "1").Count();
                    int Failcount = value.Where(r => r.PayStateCode == "2").Count();
                    txtRealPay.Content = value.Where(r => r.PayStateCode == "0" || r.PayStateCode == "3").Count().ToString() + LanguageStr.getTranStr("WSPY003");
                    Img_connSta.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/ic_statusbar_paying.png", UriKind.Absolute));
                    bdDetail.Visibility = Visibility.Visible;

                    if (Failcount > 0)
                    {
                        pnlFail.Visibility = Visibility.Visible;
                        lbFailCnt.Content = Failcount + LanguageStr.getTranStr("WSPY005");
                    }
                    else
                    {
                        pnlFail.Visibility = Visibility.Collapsed;
                    }
                    if (Suncesscount > 0)
                    {
                        pnlSucess.Visibility = Visibility.Visible;
                        lbSucessCnt.Content = Suncesscount + LanguageStr.getTranStr("WSPY004");
                    }
                    else
                    {
                        pnlSucess.Visibility = Visibility.Collapsed;
                    }
                    for (int i = 0; i < value.Count; i++)
                    {
                        RealPayItem item = new RealPayItem();
                        item.RealPayInfo = value[i];
                        // (i+1)%2==0 holds for i = 1, 3, 5…, so the second, fourth and later even
                        // rows get the light background and the rest keep the default.
                        if ((i + 1) % 2 == 0)
                        {
                            item.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F5F6F8"));
                        }
                        StatePanel.Children.Add(item);
                    }
                }
                else
                {
                    // An empty or null list hides the success and failure area and shows the idle
                    // icon and text.
                    bdDetail.Visibility = Visibility.Collapsed;
                    Img_connSta.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/ic_statusbar_payend.png", UriKind.Absolute));
                    txtRealPay.Content = LanguageStr.getTranStr("WSPY002");
                    // lbMorePay is set only on this branch; a non-empty list leaves its previous
                    // content.
                    lbMorePay.Content = LanguageStr.getTranStr("WSPY006");
                }
                listData = value;
            }
        }
        /// <summary>
        /// Listeners receive the menu code that pnlMore_MouseLeftButtonDown passes.
        /// </summary>
        public delegate void MorePayClick(string menuSub);
        public event MorePayClick MorePayClickEvent;
        public RealPayControl()
        {
            InitializeComponent();
            txtRealPay.Content = LanguageStr.getTranStr("WSPY002");
            lbTitle.Content = LanguageStr.getTranStr("WSPY001");
        }
        /// <summary>
        /// Tracks whether the popup is open, so a click on the main panel can toggle it; every
        /// close path here sets it back to false.
        /// </summary>
        bool IsPopUpOpen;

        private void pnlMain_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // With no data the popup is forced shut and the flag cleared, so it cannot open on an
            // empty list.
            if (listData == null || listData.Count < 1)
            {
                RealPayPan.IsOpen = false;
                IsPopUpOpen = false;
                return;
            }
            if (!IsPopUpOpen)
            {
                IsPopUpOpen = true;
                RealPayPan.IsOpen = true;
                RealPayPan.PlacementTarget = this;
                if (listData.Count < 5)
                {
                    // A negative VerticalOffset moves the popup up from the control: 85 per row
                    // plus a fixed 86, with at most 5 rows counted. Example: 3 rows gives
                    // -(255+86) = -341; 7 rows hits the cap at -(425+86) = -511.
                    RealPayPan.VerticalOffset = -(listData.Count * 85 + 40 + 6 + 40);
                    RealPayPan.HorizontalOffset = 0;
                }
                else
                {
                    RealPayPan.VerticalOffset = -(5 * 85 + 40 + 6 + 40);
                    RealPayPan.HorizontalOffset = 0;
                }
            }
            else
            {
                RealPayPan.IsOpen = false;
                IsPopUpOpen = false;
            }
        }

        /// <summary>
        /// Clears the flag whenever the popup closes, including closes not begun by these handlers,
        /// so the next main-panel click opens it again.
        /// </summary>
        private void RealPayPan_Closed(object sender, EventArgs e)
        {
            IsPopUpOpen = false;
        }

        private void Img_close_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RealPayPan.IsOpen = false;
            IsPopUpOpen = false;
        }

        private void pnlMore_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RealPayPan.IsOpen = false;
            IsPopUpOpen = false;
            //打开 回款一览画面
            string menuSub = "APW00001";
            // With no subscriber the click only closes the popup.
            if (MorePayClickEvent != null)
            {
                MorePayClickEvent(menuSub);
            }
        }
    }
}
