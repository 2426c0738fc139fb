/*
 * Plays a looping loading animation by swapping numbered frame images into imgLoad on a dispatcher
 * timer. The constructor starts the timer, each tick advances a shared frame index, the SetStatues
 * setter pauses or rewinds it, and closing the window stops it. Resizing scales the image to the
 * window's smaller side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SellaTro.CBSDll;

namespace SellaTro
{
    /// <summary>
    /// LoadingAnimation.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingAnimation : Window
    {
        /// <summary>
        /// A dispatcher timer ticks on the UI thread, so the handler can set imgLoad.Source
        /// directly.
        /// </summary>
        DispatcherTimer loadingtimer = new DispatcherTimer();

        /// <summary>
        /// Number of the next frame to show, kept within 1 to 100 by the tick handler.
        /// </summary>
        private int currentLoadIndex = 1;
        public LoadingAnimation()
        {
            InitializeComponent();
            //定义时器用于Loading动画
            loadingtimer.Interval = new TimeSpan(0, 0, 0, 0, 42);
            loadingtimer.Tick += new EventHandler(loadingtimer_Tick);
            loadingtimer.Start();
        }
        /// <summary>
        /// 加载动画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void loadingtimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Wraps after frame 100, so 1.png through 100.png repeat.
                if (currentLoadIndex == 101)
                {
                    currentLoadIndex = 1;
                }
                imgLoad.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/Loading/" + currentLoadIndex.ToString() + ".png", UriKind.Absolute));
                // Advanced only after the frame loads; if loading throws, the index stays and the
                // same frame is tried again on the next tick.
                currentLoadIndex++;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("loadingtimer_Tick error currentLoadIndex=" + currentLoadIndex.ToString() + ex.Message);
            }

        }

        /// <summary>
        /// Write-only: true resumes from the current frame, false stops and rewinds so the next
        /// start begins at frame 1.
        /// </summary>
        public bool SetStatues
        {
            set
            {
                //加载动画
                if (value)
                {
                    //定义时器用于Loading动画
                    loadingtimer.Start();

                }
                else
                {
                    loadingtimer.Stop();
                    currentLoadIndex = 1;
                }

            }
        }

        //窗口自适应
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skips the call while the window has no laid-out size yet.
            if (this.ActualHeight > 0.0 && this.ActualWidth > 0.0)
            {
                //计算窗体的最小值
                double dMinWindowSize = this.ActualHeight > this.ActualWidth ? this.ActualWidth : this.ActualHeight;
                //根据窗体的最小值设置图片的大小
                if (dMinWindowSize > 370)
                {
                    imgLoad.Height = 128;
                    imgLoad.Width = 128;
                }
                else
                {
                    // Example: a 300x200 window gives 200 * 0.75 = 150; once the smaller side
                    // exceeds 370 the image is fixed at 128.
                    imgLoad.Height = dMinWindowSize * 0.75;
                    imgLoad.Width = dMinWindowSize * 0.75;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (loadingtimer != null)
            { 
                // Stops ticks so frames are no longer loaded after the window closes.
                loadingtimer.Stop();
            }
        }

    }
}
