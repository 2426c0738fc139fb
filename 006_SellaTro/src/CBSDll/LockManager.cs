/*
 * Computes the area and background picture of a lock overlay in a WPF window that hosts Windows
 * Forms content. getLockArea turns panel sizes into an array of four numbers. The picture methods
 * capture hosted native windows or render WPF elements through ImageOpreation.
 * getBuessWinBackgroud layers a tab capture onto the output of getLockWinBackgroud, then crops the
 * result.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace SellaTro.CBSDll
{
    public class LockManager
    {
        /// <summary>
        /// Returns {left, top, width, height}, not the declaration order, and only the width
        /// differs between the branches. For example, window width 1000, LeftPan 200, RightPan 150
        /// and both left margins 5 give 640 when topPanelStatus is true; with
        /// MenuShowPan.Margin.Left 5 the other branch gives 795.
        /// </summary>
        public double[] getLockArea(bool topPanelStatus, double MainFrm_AHeight, double MainFrm_AWidth, DockPanel LeftPan, DockPanel HomeWebPan, DockPanel dp_foot, DockPanel RightPan, DockPanel TopMinPan, TabControl MenuShowPan)
        {
            double lockTop, lockLeft, lockWidth, lockHeight;
            if (topPanelStatus)
            {
                lockTop = TopMinPan.ActualHeight + TopMinPan.Margin.Bottom;
                lockLeft = LeftPan.ActualWidth + HomeWebPan.Margin.Left;
                lockHeight = MainFrm_AHeight - lockTop - dp_foot.ActualHeight;
                lockWidth = MainFrm_AWidth - LeftPan.ActualWidth - RightPan.ActualWidth - HomeWebPan.Margin.Left - RightPan.Margin.Left;
            }
            else
            {
                lockLeft = LeftPan.ActualWidth + HomeWebPan.Margin.Left;
                lockTop = TopMinPan.ActualHeight + TopMinPan.Margin.Bottom;
                lockHeight = MainFrm_AHeight - lockTop - dp_foot.ActualHeight;
                lockWidth = MainFrm_AWidth - LeftPan.ActualWidth - MenuShowPan.Margin.Left;
            }
            return new double[]{ lockLeft,lockTop,lockWidth,lockHeight};
        }

        /// <summary>
        /// Returns null when topPanelStatus is false; otherwise captures from the control's native
        /// window handle.
        /// </summary>
        public BitmapSource getHomePagePic(bool topPanelStatus, System.Windows.Forms.Control tWebBrowserControl)
        {
            BitmapSource pic = null;
            if (topPanelStatus)
            {
                pic = ImageOpreation.GetWinFormBitMap(tWebBrowserControl.Handle);
            }
            return pic;
        }

        public BitmapSource getLockWinBackgroud(FrameworkElement EleMent)
        {
            // Drops the top 40 rows of the rendered element, so an 800x600 element yields the rect
            // (0, 40, 800, 560).
            return new CroppedBitmap(ImageOpreation.renderVisaul2BitMap(EleMent), new Int32Rect(0, 40, (int)EleMent.ActualWidth, (int)EleMent.ActualHeight - 40)); 
        }

        public BitmapSource getBuessWinBackgroud(FrameworkElement EleMent, TabControl MenuShowPan, DockPanel dp_foot, int leftmenuWidth)
        {
            BitmapSource pic;
            try
            {
                int LeftmenuWidth = leftmenuWidth;
                pic = ImageOpreation.GetWinFormBitMap(((System.Windows.Forms.Integration.WindowsFormsHost)((System.Windows.Controls.TabItem)MenuShowPan.SelectedItem).Content).Child.Handle);
                pic = ImageOpreation.BitMapSource2To1(getLockWinBackgroud(EleMent), pic, new Int32Rect(LeftmenuWidth + 7 + 5, 101, (int)pic.Width, (int)pic.Height));
                // Uses the size of the result from the line above, not of the first capture. With
                // leftmenuWidth 200, the capture is passed with the position (212, 101) and this
                // crop starts at (207, 57); any failure in these steps is logged and gives null.
                pic = new CroppedBitmap(pic, new Int32Rect(LeftmenuWidth + 7, 57, (int)pic.Width - LeftmenuWidth - 7, (int)pic.Height - 50 - (int)dp_foot.ActualHeight - 7));
            }
            catch (Exception ex)
            {
                pic = null;
                LogHelper.WriteExceptionLog(ex, "MainFrm/getLockAreaBackgroud");
            }
            return pic;
        }
    }
}
