/*
 * Builds one row of a connection-status list from a BankState record: a bank name label, two
 * status icons with colored text, a bank logo and a colored border strip. All the work happens
 * once in the BankState constructor, which chains to the default constructor so the XAML elements
 * exist before they are set. The BNKCOT flag picks which status fields drive the icons, and two
 * mouse handlers give the row a hover background.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
  /// <summary>
  /// ConectionStateItem.xaml 的交互逻辑
  /// </summary>
  public partial class ConectionStateItem : UserControl
    {

        public string StateCode { get; set; }
        /// <summary>
        /// The getter reads the name back from the label, not from a field, and the setter writes
        /// the same text to the tooltip so the two never differ.
        /// </summary>
        public string BankName { get { return lbBankName.Content.ToString(); } set { lbBankName.Content = value; lbBankName.ToolTip = value; } }

        public ConectionStateItem()
        {
            InitializeComponent();

        }

        /// <summary>
        /// BEITYP and BNKSTS are dereferenced without a null check, so the record must carry both.
        /// </summary>
        public ConectionStateItem(BankState bakState, int index):this()
        {
            this.BankName = bakState.C_BEITYP;
            // The logo file name is the first three characters of BEITYP, e.g. "ABCD" gives
            // "ABC.png". Values of one or two characters use "other.png". The name is then looked
            // up in either the colored Bank folder or the GrayBack folder.
            string picName = bakState.BEITYP.Length>2? bakState.BEITYP.Substring(0, 3) + ".png":"other.png";
            // The second status label keeps this localized text in both branches, and only its
            // color and icon change.
            this.lbDLState.Content = LanguageStr.getLocalTrans("YCUI154");
            // When BNKCOT is "B" in any case, two separate states are shown: BNKSTS drives the
            // first icon and DCBSTS drives the second. Any other value, including null, shows the
            // "none" icon for the first state and lets BNKSTS alone drive the second.
            if (bakState.BNKCOT != null && bakState.BNKCOT.ToUpper().Equals("B"))
            {
                this.lbFEState.Content = LanguageStr.getLocalTrans("YCUI153");
                if (bakState.BNKSTS.ToUpper().Equals("A"))
                {
                    this.imgFEStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Connected.png", UriKind.Absolute));
                    this.lbFEState.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#67D7C4"));
                }
                else
                {
                    this.imgFEStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Disconnected.png", UriKind.Absolute));
                    this.lbFEState.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#F64507"));
                }

                
                // A null DCBSTS counts as not "A", so it gets the disconnected icon and red text.
                if (bakState.DCBSTS != null&&bakState.DCBSTS.ToUpper().Equals("A"))
                {
                    this.imgDLStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Connected.png", UriKind.Absolute));
                    this.lbDLState.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#67D7C4"));
                }
                else
                {
                    this.imgDLStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Disconnected.png", UriKind.Absolute));
                    this.lbDLState.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#F64507"));
                }

                // The row looks fully active, with a colored logo and green border, only when both
                // states are "A". For example, BNKSTS "a" with DCBSTS "x" gives the gray logo and
                // amber border.
                if (bakState.BNKSTS.ToUpper().Equals("A") && bakState.DCBSTS != null && bakState.DCBSTS.ToUpper().Equals("A"))
                {
                    // If building the image for the derived name throws, the generic other.png
                    // from the same folder is used instead.
                    try
                    {
                        this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/" + picName, UriKind.Absolute));
                    }
                    catch (Exception e) { this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/other.png", UriKind.Absolute)); }
                    this.BorderStateColor.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#00FF00"));
                }
                else
                {
                    try
                    {
                        this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/" + picName, UriKind.Absolute));
                    }
                    catch (Exception e) { this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/other.png", UriKind.Absolute));
                    }
                    this.BorderStateColor.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FCA500"));
                }
            }
            else
            {
                // In this branch the first label's foreground is not changed.
                this.lbFEState.Content = LanguageStr.getLocalTrans("YCUI155");
                this.imgFEStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_None.png", UriKind.Absolute));
                // BNKSTS also decides the logo and border here, so the result matches the
                // two-state case with DCBSTS taken as "A".
                if (bakState.BNKSTS.ToUpper().Equals("A"))
                {
                    this.imgDLStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Connected.png", UriKind.Absolute));
                    this.lbDLState.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#67D7C4"));
                    try
                    {
                        this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/" + picName, UriKind.Absolute));
                    }
                    catch (Exception e) { this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Bank/other.png", UriKind.Absolute)); }
                    this.BorderStateColor.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#00FF00"));
                }
                else
                {
                    this.imgDLStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/DirectLink_Disconnected.png", UriKind.Absolute));
                    this.lbDLState.Foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#F64507"));
                    try
                    {
                        this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/" + picName, UriKind.Absolute));
                    }
                    catch (Exception e) { this.imgBank.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/GrayBack/other.png", UriKind.Absolute));
                    }
                    this.BorderStateColor.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FCA500"));
                }
            }


            


        }

        /// <summary>
        /// Hover highlight. The leave handler below resets the background.
        /// </summary>
        private void DockPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            this.dockPanelState.Background= new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#EEEEEE"));
        }

        /// <summary>
        /// This always assigns the same fixed background, so any other background set on
        /// dockPanelState is lost after the first hover.
        /// </summary>
        private void dockPanelState_MouseLeave(object sender, MouseEventArgs e)
        {
            this.dockPanelState.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#F8F8F8"));
        }
    }
}
