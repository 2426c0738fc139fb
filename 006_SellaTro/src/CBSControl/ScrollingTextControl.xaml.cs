using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// ScrollingTextControl.xaml 的交互逻辑: the status line. A short text is shown as it is; a
    /// text too long for the line runs through it once from right to left, and then
    /// LabelVisibleEvent tells the owner that the line may be hidden.
    /// </summary>
    public partial class ScrollingTextControl
    {
        /// <summary>
        /// Speed of the running text, in pixels per second.
        /// </summary>
        private const double ScrollSpeed = 60;

        /// <summary>
        /// 滚动结束委托
        /// </summary>
        public delegate void LabelVisible();
        public event LabelVisible LabelVisibleEvent;

        private string textSource = string.Empty;
        private bool isScroll;

        public ScrollingTextControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text that runs through the line once IsScroll is set.
        /// </summary>
        public string TextSource
        {
            get { return textSource; }
            set { textSource = value ?? string.Empty; }
        }

        /// <summary>
        /// true starts TextSource running from the right edge; false stops it.
        /// </summary>
        public bool IsScroll
        {
            get { return isScroll; }
            set
            {
                isScroll = value;
                if (value)
                {
                    StartScroll();
                }
                else
                {
                    StopScroll();
                }
            }
        }

        /// <summary>
        /// Shows a text that stands still at the start of the line.
        /// </summary>
        public string SetContent
        {
            set
            {
                StopScroll();
                txtContent.Text = value;
                CenterText();
            }
        }

        private void StartScroll()
        {
            StopScroll();
            txtContent.Text = textSource;
            CenterText();
            txtContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double textWidth = txtContent.DesiredSize.Width;
            double lineWidth = cvsText.ActualWidth;
            DoubleAnimation run = new DoubleAnimation(lineWidth, -textWidth, TimeSpan.FromSeconds((lineWidth + textWidth) / ScrollSpeed));
            run.Completed += run_Completed;
            ttText.BeginAnimation(TranslateTransform.XProperty, run);
        }

        private void StopScroll()
        {
            ttText.BeginAnimation(TranslateTransform.XProperty, null);
            ttText.X = 0;
        }

        private void run_Completed(object sender, EventArgs e)
        {
            // A run replaced by a later text or stopped is not taken as finished.
            if (!isScroll || ((AnimationClock)sender).CurrentState != ClockState.Filling || txtContent.Text != textSource)
            {
                return;
            }
            isScroll = false;
            StopScroll();
            if (LabelVisibleEvent != null)
            {
                LabelVisibleEvent();
            }
        }

        private void CenterText()
        {
            txtContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Canvas.SetTop(txtContent, Math.Max(0, (cvsText.ActualHeight - txtContent.DesiredSize.Height) / 2));
        }

        private void cvsText_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CenterText();
        }
    }
}
