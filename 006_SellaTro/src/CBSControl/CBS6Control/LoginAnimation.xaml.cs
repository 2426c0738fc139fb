/*
 * Runs the login screen's waiting animation: a looping sequence of 50 PNG frames painted as the
 * background of dpnlAnimationPersent, and a percentage counter shown in txb and passed to the
 * ucBtnAnimation ring. The frames are paced either by a 40 ms DispatcherTimer or by a Storyboard
 * that restarts itself when it completes, and both load from a folder chosen by iscbstt. The
 * counter runs on a 50 ms timer that climbs quickly to a random target, then slowly toward 99.
 * Setting LoadSucd to true stops the counter and ends the storyboard loop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// 功能描述：登录页面动画效果.
    /// </summary>
    public partial class LoginAnimation : UserControl
    {
        bool loadsucd; //登录是否成功
        bool iscbstt;//是否特筒

        #region 属性设置
        /// <summary>
        /// Setting true stops the counter timer, so CreateAnimationLoginBtnTimer must have run
        /// first; it also makes storyLoop_Completed stop restarting the storyboard.
        /// </summary>
        public bool LoadSucd
        {
            get
            {
                return loadsucd;
            }
            set
            {
                if (value == true) AnimationLoginBtn.Stop();
                loadsucd = value;
            }
        }

        /// <summary>
        /// Switches the counter text, percent label and ring stroke between gold and blue, and
        /// makes both background routines load frames from the CBSTT folder instead of CBS6Images.
        /// </summary>
        public bool IsCBSTT
        {
            get
            {
                return iscbstt;
            }
            set
            {
                iscbstt = value;
                txb.Foreground = iscbstt ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D5A64B")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                lbpersent.Foreground = iscbstt ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D5A64B")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                ucBtnAnimation.ColorValue = iscbstt ? "#D5A64B" : "#1B7CF8";
            }
        }
        #endregion

        DispatcherTimer AnimationLogin;
        DispatcherTimer AnimationLoginBtn;
        int timeAnimation = 0;      //控制动画的停止
        double intPersent = 0;       //控制 百分比数字滚动
        /// <summary>
        /// Target where fast counting ends; each CreateAnimationLoginBtnTimer call replaces it with
        /// a random value.
        /// </summary>
        int persent = 69;             //百分比
        int time = 1;
        int preTime = 0;

        Storyboard storyLoop;
        int index = 0;
        public LoginAnimation()
        {
            InitializeComponent();
        }



        /// <summary>
        /// 设置登录界面的样式
        /// </summary>
        public void SetTheamStyle()
        {
        }

        /// <summary>
        /// 开启定时器登录界面背景变化
        /// </summary>
        public void CreateAnimationLoginTimer()
        {

            timeAnimation = 0;
            AnimationLogin = new DispatcherTimer();
            AnimationLogin.Interval = new TimeSpan(0, 0, 0, 0, 40);
            AnimationLogin.Tick += DrawLoginGround;
            AnimationLogin.Start();
        }

        private void DrawLoginGround(object sender, EventArgs e)
        {
            // The index wraps before the image is loaded, so 0.png to 49.png repeat, one every 40
            // ms, about 2 s per cycle.
            if (timeAnimation >= 50)
            {
                timeAnimation = 0;
            }

            dpnlAnimationPersent.Background = iscbstt ? new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBSTT/LoginAnimation/" + timeAnimation.ToString() + ".png", UriKind.Absolute))) : new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/LoginAnimation/" + timeAnimation.ToString() + ".png", UriKind.Absolute)));
            timeAnimation++;
        }

        /// <summary>
        /// 登录按钮动画效果（开启定时器）
        /// </summary>
        public void CreateAnimationLoginBtnTimer()
        {
            intPersent = 0;
            time = 1;
            txb.Content = intPersent.ToString();
            Random ran = new Random();
            // Random.Next excludes its upper bound, so the target is 79 to 88.
            persent = ran.Next(79, 89);

            // The timer is created once and then reused, so repeated calls do not attach a second
            // Tick handler.
            if (AnimationLoginBtn == null)
            {
                AnimationLoginBtn = new DispatcherTimer();
                AnimationLoginBtn.Interval = new TimeSpan(0, 0, 0, 0, 50);
                AnimationLoginBtn.Tick += DrawLoginBtn;
            }

            AnimationLoginBtn.Start();
        }

        private void DrawLoginBtn(object sender, EventArgs e)
        {
            // Fast phase: one point per 50 ms tick, so a target of 82 is reached after 82 ticks,
            // about 4.1 s.
            if (intPersent < persent)
            {
                intPersent++;
                txb.Content = intPersent.ToString();
                ucBtnAnimation.Draw((int)intPersent, true);
            }

            if (intPersent >= persent)
            {
                time++;
                // Slow phase: time*50 is the milliseconds since the last step, and a step fires
                // only when this equals (preTime+1) whole seconds. Starting from preTime 0, the
                // first extra point comes about 1 s after the target, the next 2 s after that,
                // then 3 s, until the counter reaches 99.
                if ((time * 50) % 1000 == 0 && intPersent < 99 && time * 50 > 4 && preTime + 1 == time * 50 / 1000)
                {
                    preTime = time * 50 / 1000;
                    intPersent += 1;
                    txb.Content = intPersent.ToString();
                    ucBtnAnimation.Draw((int)intPersent, true);
                    time = 0;

                }

            }
        }

        public void StartTheStoryboardTimer()
        {
            // The animation has no From or To, so nothing visibly changes; it only acts as a 40 ms
            // delay whose Completed event advances the frame.
            storyLoop = new Storyboard();
            index = 0;

            DoubleAnimation ase = new DoubleAnimation();
            ase.Duration = new Duration((TimeSpan.FromMilliseconds(40)));
            Storyboard.SetTarget(ase, txb);
            Storyboard.SetTargetProperty(ase, new PropertyPath(UIElement.OpacityProperty));
            storyLoop.Children.Add(ase);

            storyLoop.Completed += storyLoop_Completed;

            storyLoop.Begin();

        }

        private void storyLoop_Completed(object sender, EventArgs e)
        {
            // Each completion restarts the storyboard and paints frame index; index goes back to 0
            // after 49, so frames 0–49 cycle until LoadSucd becomes true.
            if (loadsucd == false)
            {
                if (index < 50)
                {
                    storyLoop.Begin();
                }
                else
                {
                    index = 0;
                    storyLoop.Begin();
                }

                dpnlAnimationPersent.Background = iscbstt ? new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBSTT/LoginAnimation/" + index.ToString() + ".png", UriKind.Absolute))) : new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/CBS6Images/LoginAnimation/" + index.ToString() + ".png", UriKind.Absolute)));
                index++;
            }
        }

        /// <summary>
        /// 外围界面更改语言
        /// </summary>
        public void ChangeLanguage()
        {
            // Passes the key WSLG020, the ring's label and this control's Dispatcher to the shared
            // language helper.
            LanguageStr.ChangeLanguage_ContentControl1("WSLG020", ucBtnAnimation.lblogin, Dispatcher);
        }
    }
}
