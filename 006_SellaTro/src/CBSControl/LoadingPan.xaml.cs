using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// The loading animation shown inside the main window (MainFrm's HomeWebLoadPan,
    /// MenuShowLoadPan and bgHomeLoadPan): the frames of the LoadingAnimation window, as a
    /// control that a panel can hold.
    /// </summary>
    public partial class LoadingPan : UserControl
    {
        DispatcherTimer loadingtimer = new DispatcherTimer();

        /// <summary>
        /// Frame number used in the image path; frames run from 1 to 100.
        /// </summary>
        private int currentLoadIndex = 1;

        /// <summary>
        /// The animation runs while the control is in the window.
        /// </summary>
        public LoadingPan()
        {
            InitializeComponent();
            loadingtimer.Interval = new TimeSpan(0, 0, 0, 0, 42);
            loadingtimer.Tick += new EventHandler(loadingtimer_Tick);
        }

        private void loadingtimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (currentLoadIndex == 101)
                {
                    currentLoadIndex = 1;
                }
                imgLoad.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/Loading/" + currentLoadIndex.ToString() + ".png", UriKind.Absolute));
                currentLoadIndex++;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("LoadingPan loadingtimer_Tick error currentLoadIndex=" + currentLoadIndex.ToString() + ex.Message);
            }
        }

        /// <summary>
        /// True resumes the animation; false stops it and rewinds to frame 1.
        /// </summary>
        public bool SetStatues
        {
            set
            {
                if (value)
                {
                    loadingtimer.Start();
                }
                else
                {
                    loadingtimer.Stop();
                    currentLoadIndex = 1;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetStatues = true;
        }

        /// <summary>
        /// A panel taken out of the window stops, as the LoadingAnimation window does when it
        /// closes.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SetStatues = false;
        }
    }
}
