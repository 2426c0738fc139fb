/*
 * Zoom control in which a vertical slider (slider1) stands for a zoom percentage from 50% to 500%,
 * mapped in two linear pieces: the lower half of the slider covers 50–100% in 1% per slider unit,
 * and the upper half covers 100–500% in 8% per unit. The wheel, the plus and minus buttons and
 * ZoomVal all move slider1, and slider1_ValueChanged is the single place that updates the
 * percentage label, the filled and empty track parts and the label's position, and raises
 * ZoomValueChangeEvent. The slider sits in a popup opened by clicking the zoom icon, which also
 * raises BuriedPointClickEvent. The thumb image shows one look at exactly 100% and another
 * otherwise, and keeps its pressed look while a drag is under way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using SellaTro.CBSDll;
using ComPassword;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Microsoft.VisualBasic;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// 缩级控件
    /// </summary>
    public partial class ZoomContent : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 缩放值变化处理
        /// </summary>
        public delegate void ZoomValueChange(double val);
        /// <summary>
        /// Raised with the zoom percentage, not the raw slider position.
        /// </summary>
        public event ZoomValueChange ZoomValueChangeEvent;
        /// <summary>
        /// 埋点记录委托事件
        /// </summary>
        /// <param name="e">参数有鼠标状态、坐标、当前位置是控件等</param>
        public delegate void BuriedPointClick(object sender, MouseButtonEventArgs e, string OBJCOD, string EVTCOD, string OBJTYP, DateTime STATIM, DateTime ENDTIM);
        /// <summary>
        /// Raised with fixed object and event codes when the popup is opened.
        /// </summary>
        public event BuriedPointClick BuriedPointClickEvent;
        public ZoomContent()
        {
            InitializeComponent();
            // Anchors the popup to the panel holding the zoom icon.
            ZoomPopup.PlacementTarget = dplImg;
        }
        /// <summary>
        /// Set when the thumb is pressed and cleared on mouse-up over the slider; while set,
        /// leaving the thumb keeps its pressed image.
        /// </summary>
        bool Is_slider1MouseDown = false;

        /// <summary>
        /// zoomVal
        /// </summary>
        private double zoomVal = 0;
        /// <summary>
        /// Percentage view of slider1, worked out from the slider each time; the zoomVal field is
        /// written but not read here.
        /// </summary>
        public double ZoomVal
        {
            get
            {
                double tmpVal2 = Convert.ToDouble(slider1.Value.ToString());
                double tmpVal = 0;
                if (tmpVal2 <= 50)
                {
                    // Lower piece: slider 0 gives 50% and 50 gives 100%; the cast drops any
                    // fraction, so 25.5 reads as 75.
                    tmpVal = (int)(tmpVal2) + 50;
                }
                else
                {
                    // Upper piece: slider 75 gives (75 − 50) × 8 + 100 = 300%, and 100 gives 500%.
                    tmpVal = ((tmpVal2 - 50)) * 8 + 100;
                }

                return tmpVal;
            }
            set
            {
                // Inverse of the getter: 75% puts the slider at 25, and 300% puts it at (300 −
                // 100) / 8 + 50 = 75.
                if (value <= 100)
                {
                    slider1.Value = value - 50;
                }
                else
                {
                    slider1.Value = ((value - 100)) / 8 + 50;
                }
                // Setting slider1.Value already raises the event through slider1_ValueChanged when
                // the position changes, so listeners hear it there and again here with the
                // requested value.
                if (ZoomValueChangeEvent != null)
                {
                    ZoomValueChangeEvent(value);
                }
                zoomVal = value;
            }
        }

        /// <summary>
        /// 滑块变动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged can fire while InitializeComponent is still building the tree, before
            // these named elements are assigned.
            if (canvasnum == null || lbNum == null)
            {
                return;
            }
            // Same two-piece mapping as the ZoomVal getter, done again here so the label shows the
            // percentage.
            double tmpVal2 = Convert.ToDouble(slider1.Value.ToString());
            double tmpVal = 0;
            if (tmpVal2 <= 50)
            {
                tmpVal = (int)(tmpVal2 * 1) + 50;
                lbNum.Content = tmpVal.ToString() + "%";
            }
            else
            {
                tmpVal = ((tmpVal2 - 50)) * 8 + 100;
                lbNum.Content = tmpVal.ToString() + "%";
            }
            // The filled part grows with the slider value and the empty part takes up the rest of
            // 100 units; the top margin of 110 − value keeps the filled part anchored to the
            // bottom of the track.
            bd1.Margin = new Thickness(18, 110 - slider1.Value, 18, 10);
            bd1.Height = slider1.Value;
            bd2.Height = 100 - slider1.Value;



            // Moves the number so it follows the thumb up and down the track.
            Canvas.SetTop(canvasnum, 96 - slider1.Value);
            // Matching the label text rather than the number picks out exactly 100%, slider
            // position 50.
            if (lbNum.Content.ToString().Equals("100%"))
            {
                lbNum.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                    "#2899EC"));
            }
            else
            {
                lbNum.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                    "#666666"));
            }
            // Listeners get the percentage that was just shown.
            if (ZoomValueChangeEvent != null)
            {
                ZoomValueChangeEvent(tmpVal);
            }
        }
        /// <summary>
        /// Each wheel notch changes the zoom by 1%: one slider unit below 50, and 0.125 units
        /// above, since 0.125 × 8 = 1.
        /// </summary>
        private void Canvas_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            if (e.Delta > 0)
            {//上移
                // Once the slider reaches 90 (420%), the next notch up jumps straight to 100
                // (500%).
                if (slider1.Value < 90)
                {
                    if (slider1.Value < 50)
                    {
                        slider1.Value += 1;
                    }
                    else
                    {
                        slider1.Value += 0.125;
                    }
                }
                else
                {
                    slider1.Value = 100;
                }
            }
            else
            {//下移
                // At 10 (60%) or lower, the next notch down jumps straight to 0 (50%).
                if (slider1.Value > 10)
                {
                    if (slider1.Value < 50)
                    {
                        slider1.Value -= 1;
                    }
                    else
                    {
                        slider1.Value -= 0.125;
                    }
                }
                else
                {
                    slider1.Value = 0;
                }
            }
            // Reaches the thumb's ellipse through the slider template's PART_Track, so the
            // template must contain a Track whose Thumb has an Ellipse as its first visual child.
            // The label has already been updated by slider1_ValueChanged at this point.
            Ellipse el = VisualTreeHelper.GetChild(((slider1.Template.FindName("PART_Track", slider1)) as Track).Thumb, 0) as Ellipse;
            if (lbNum.Content.ToString().Equals("100%"))
            {
                el.Fill = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_normal.png"))
                };
            }
            else
            {
                el.Fill = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_click.png"))
                };
            }
        }
        private void Ellipse_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Ellipse).Fill =
                      new ImageBrush
                      {
                          ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_hover.png"))
                      };
        }
        /// <summary>
        /// 鼠标移出控件事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void elpic_MouseLeave(object sender, MouseEventArgs e)
        {
            // While the thumb is being dragged it keeps the pressed image even when the pointer
            // leaves it.
            if (!Is_slider1MouseDown)
            {
                var ell = sender as Ellipse;
                if (lbNum.Content.ToString().Equals("100%"))
                {
                    ell.Fill = new ImageBrush
                    {
                        ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_normal.png"))
                    };
                }
                else
                {
                    ell.Fill = new ImageBrush
                    {
                        ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_click.png"))
                    };
                }
            }
        }
        /// <summary>
        /// 打开popup框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetImg_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a closed popup is opened; a click while it is open does nothing.
            if (!ZoomPopup.IsOpen)
            {
                ZoomPopup.IsOpen = true;
                // Shades the icon panel while the popup is open, unless a custom home background
                // is in use; ZoomPopup_Closed puts white back under the same condition.
                if (!SysCom.m_bCustomHomeBackground)
                {
                    dplImg.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
                 "#EFF0F4"));
                }

                //埋点
                if (BuriedPointClickEvent != null)
                {
                    // Start and end times are the same moment, since a click has no duration.
                    BuriedPointClickEvent(sender, e, "homeMainPan-BottomMenu-ZoomBtn", "click", "EVT", System.DateTime.Now, System.DateTime.Now);
                }
            }
        }


        /// <summary>
        /// 滑动滑动条上的圆点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void elpic_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                (sender as Ellipse).Fill =
                      new ImageBrush
                      {
                          ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_click.png"))
                      };
            }
        }


        private void NetImg_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageSource img2 = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_zoom_normal.png"));
            NetImg.Source = img2;
        }

        private void NetImg_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSource img2 = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_zoom_hover.png"));
            NetImg.Source = img2;
        }
        private void elpic_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Is_slider1MouseDown = true;
            (sender as Ellipse).Fill =
                  new ImageBrush
                  {
                      ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/ic_o_click.png"))
                  };
        }

        private void elpic_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ZoomPopup_Closed(object sender, EventArgs e)
        {
            if (!SysCom.m_bCustomHomeBackground)
            {
                dplImg.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(
             "#FFFFFF"));
            }
        }

        private void slider1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag state set by elpic_MouseLeftButtonDown; the preview event reaches here
            // even when the thumb handles the mouse-up itself.
            Is_slider1MouseDown = false;
        }


        /// <summary>
        /// 点击+号，缩放比例上调一级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgPlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Steps up to the next fixed stop: 10% stops below the midpoint and 10% stops above
            // it, since 1.25 slider units × 8 = 10%.
            if (slider1.Value < 98.75)
            {
                if (slider1.Value < 50)
                {
                    // Goes to the next multiple of 10 above the value: 23 goes to 30 and 30 goes
                    // to 40, so 45 goes to 50 (100%).
                    slider1.Value = ((int)(slider1.Value / 10) + 1) * 10;
                }
                else
                {
                    // Goes to the next multiple of 1.25 above the value: 60 goes to 61.25, which
                    // is 190%.
                    slider1.Value = ((int)((slider1.Value / 1.25)) + 1) * 1.25;
                }
            }
            else
            {
                slider1.Value = 100;
            }
        }
        /// <summary>
        /// 点击-号，缩放比例下调一级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mirror of the plus button: a value on a stop moves down one stop, and a value
            // between stops drops to the stop below it.
            if (slider1.Value > 10)
            {
                if (slider1.Value <= 50)
                {
                    // 30 goes to 20 and 27 goes to 20; 15 goes to 10.
                    slider1.Value = slider1.Value % 10 == 0 ? ((int)(slider1.Value / 10) - 1) * 10 : (int)(slider1.Value) / 10 * 10;
                }
                else
                {
                    // 60 is on a stop (48 × 1.25), so it goes to 58.75; 61 goes to 60.
                    slider1.Value = slider1.Value % 1.25 == 0 ? ((int)((slider1.Value / 1.25)) - 1) * 1.25 : (int)(slider1.Value / 1.25) * 1.25;
                }
            }
            else
            {
                // At 10 (60%) or lower, the next step goes straight to 0 (50%).
                slider1.Value = 0;
            }
        }
    }
}
