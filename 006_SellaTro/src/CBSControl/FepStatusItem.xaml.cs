/*
 * Builds one status tile for a front-end connection from a FepState record: the constructor reads
 * its DCKSTS code and Type to choose the localized status text, tooltip, text color and two
 * images, then shows the name and IP address. The image files follow a fixed naming scheme under
 * Images/FepStatus, a per-type image "<Type>_<State>.png" and a shared "<State>.png". The tile's
 * background is shaded when the pointer is over it and restored when the pointer leaves.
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
    /// FepStatusItem.xaml 的交互逻辑
    /// </summary>
    public partial class FepStatusItem : UserControl
    {
        public FepStatusItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Any exception while building the tile is logged and swallowed, so the control is still
        /// created, with whatever parts were filled in before the failure.
        /// </summary>
        public FepStatusItem(FepState fepState) : this()
        {
            try
            {
                switch (fepState.DCKSTS)
                {
                    case "U":

                        // Unknown look: text key YCUI146 with tooltip YCUI148, amber text, and the
                        // "_Unknown" images.
                        LanguageStr.ChangeLanguage_ContentControl1("YCUI146", lbState, this.Dispatcher);
                        lbState.ToolTip = LanguageStr.getLocalTrans("YCUI148");
                        // For example, Type "ERP" loads ERP_Unknown.png; a Type with no matching
                        // file makes BitmapImage fail, and the catch below logs it.
                        imgFep.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepState.Type + "_Unknown.png", UriKind.Absolute));
                        imgStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/Unknown.png", UriKind.Absolute));
                        lbState.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                           "#F6A507"));
                        break;
                    case "R":
                        LanguageStr.ChangeLanguage_ContentControl1("WSSH003", lbState, this.Dispatcher);
                        lbState.ToolTip = null;
                        imgFep.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepState.Type + "_Connected.png", UriKind.Absolute));
                        imgStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/Connected.png", UriKind.Absolute));
                        lbState.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                          "#67D7C4"));
                        break;
                    // For ERP, S is shown as Connected; for any other type it is shown as
                    // Disconnected with red text.
                    case "S":
                        // Calling Equals on a null Type throws, so a record without a Type ends up
                        // in the catch.
                        if (fepState.Type.Equals(FEP.ERP.ToString()))
                        {
                            LanguageStr.ChangeLanguage_ContentControl1("WSSH003", lbState, this.Dispatcher);
                            lbState.ToolTip = null;
                            imgFep.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepState.Type + "_Connected.png", UriKind.Absolute));
                            imgStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/Connected.png", UriKind.Absolute));
                            lbState.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                               "#67D7C4"));
                        }
                        else
                        {
                            LanguageStr.ChangeLanguage_ContentControl1("WSSH005", lbState, this.Dispatcher);
                            lbState.ToolTip = null;
                            imgFep.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepState.Type + "_Disconnected.png", UriKind.Absolute));
                            imgStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/Disconnected.png", UriKind.Absolute));
                            lbState.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                              "#F64507"));
                        }
                        break;
                    case "I":
                        if (fepState.Type.Equals(FEP.ERP.ToString()))
                        {
                            LanguageStr.ChangeLanguage_ContentControl1("WSSH005", lbState, this.Dispatcher);
                            lbState.ToolTip = null;
                            imgFep.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepState.Type + "_Disconnected.png", UriKind.Absolute));
                            imgStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/Disconnected.png", UriKind.Absolute));
                            lbState.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                              "#F64507"));
                        }
                        else
                        {
                            LanguageStr.ChangeLanguage_ContentControl1("YCUI146", lbState, this.Dispatcher);
                            lbState.ToolTip = LanguageStr.getLocalTrans("YCUI148");
                            imgFep.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/" + fepState.Type + "_Unknown.png", UriKind.Absolute));
                            imgStatePic.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/FepStatus/Unknown.png", UriKind.Absolute));
                            lbState.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                               "#F6A507"));
                        }
                        break;
                }
                // Runs after the switch for every code, matched or not, so name and IP are shown
                // even when the state look is left unchanged.
                FepName = fepState.Name;
                this.lblIP.Content = "IP: " + fepState.USIPAD;
            }
            catch (Exception ex)
            {
                // An exception in the switch skips the name and IP assignments above, so the tile
                // may show its XAML defaults.
                LogHelper.WriteExceptionLog("FepStatusItem" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #region 成员属性
        /// <summary>
        /// Plain auto-property; the constructor does not set it.
        /// </summary>
        public string StateCode
        {
            get;
            set;
        }
        /// <summary>
        /// Stored only in the lbFepName label, which also gets the same text as its tooltip; the
        /// getter throws if the label has no content.
        /// </summary>
        public string FepName
        {
            get { return lbFepName.Content.ToString(); }
            set { lbFepName.Content = value; lbFepName.ToolTip = value; }
        }
        #endregion

        /// <summary>
        /// Hover shade; the MouseLeave handler below puts back the resting color.
        /// </summary>
        private void DockPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            dockPanelState.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
            "#EEEEEE"));
        }

        private void dockPanelState_MouseLeave(object sender, MouseEventArgs e)
        {
            dockPanelState.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
           "#F8F8F8"));
        }
    }
}
