/*
 * Once StartCheckUK has run and m_initedLogin is true, asks FMBaseDllBLL.isCertConnection on
 * WorkThread every 1.5 seconds and shows the answer. When connected it shows a still plugged-in
 * picture, and otherwise a looping 60-frame animation, each with its own message key. The answer
 * returns to the control's dispatcher in bgCallBck_checkUK, where changeTab and outWarm make the
 * connected branch raise CardInClickEvent once per connection. When an owner sets
 * m_changeNotKeyTab, the next disconnected check adds one CardInClickEvent(null).
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// CardAnimation.xaml 的交互逻辑
    /// </summary>
    public partial class CardAnimation : UserControl
    {
        public DispatcherTimer checkTimer;

        private DispatcherTimer cardAnimationTimer;
        private int AnimationIndex = 1;
        /// <summary>
        /// Cleared once the connected branch has fired, and set again by every disconnected check.
        /// </summary>
        public bool changeTab = true;

        /// <summary>
        /// 无连接是否
        /// </summary>
        public bool outWarm = false;
        public bool m_changeNotKeyTab;
        public bool m_initedLogin;

        public bool tIsUkIn;

        public CardAnimation()
        {
            InitializeComponent();
        }

        public event CardInClick CardInClickEvent;

        public delegate void CardInClick(string[] t_accountArray);



        private void checkTimer_Tick(object sender, EventArgs e)
        {
            if (m_initedLogin)
            {
                // The callback is the only parameter. It does not parse as a date, so callMethod's
                // expiry check never skips this message.
                WorkThread.SendWorkMessage(new InvokeWrok(isUkIn), new object[] { new System.Action<object[]>(bgCallBck_checkUK) });
            }
        }

        void isUkIn(object[] parArray)
        {
            // Runs on the work thread. The result is also kept in tIsUkIn, which ChangeLanguage
            // reads.
            tIsUkIn = FMBaseDllBLL.isCertConnection(true);
            Action<object[]> tCallBckRe = parArray[0] as Action<object[]>;
            if (tCallBckRe != null)
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    tCallBckRe(new object[] { tIsUkIn });
                }), null);
            }

        }
        void bgCallBck_checkUK(object[] pParams)
        {
            if (pParams[0] != null)
            {
                if ((bool)pParams[0])
                {

                    // The task that clears changeTab is queued before the next check, so later
                    // connected checks stop here until a disconnected check sets it again.
                    if (!changeTab)
                        return;
                    // Login names are read on the work thread; the event and the picture change
                    // are then posted back to the UI thread.
                    WorkThread.SendWorkMessage(new InvokeWrok(new System.Action<object[]>((para) => {
                        string[] t_accountArray = new string[] { };
                        if (outWarm)
                        {
                            // outWarm is false only before any check has finished, so only a
                            // device present at the very first check yields an empty array.
                            t_accountArray = FMBaseDllBLL.InitLoginNames();
                        }
                        changeTab = false;
                        outWarm = true;
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            if (CardInClickEvent != null)
                                CardInClickEvent(t_accountArray);

                            if (cardAnimationTimer != null)
                                cardAnimationTimer.Stop();
                            this.imgCard.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            this.imgCard.Source = new BitmapImage(
                                new Uri("pack://application:,,,/SellaTro;component/Images/CardIn.png",
                                                        UriKind.RelativeOrAbsolute));
                            LanguageStr.ChangeLanguage_textBlock("WSLG024", lbMsg, this.Dispatcher);
                        }), null);
                        
                        
                    }).Invoke), null);
                }
                else
                {
                    outWarm = true;
                    changeTab = true;
                    // The flag is cleared before raising, so each request gives one event, and
                    // subscribers get null instead of an account array.
                    if (CardInClickEvent != null && m_changeNotKeyTab)
                    {
                        m_changeNotKeyTab = false;
                        CardInClickEvent(null);
                    }

                    this.imgCard.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    LanguageStr.ChangeLanguage_textBlock("WSLG023", lbMsg, this.Dispatcher);
                    if (cardAnimationTimer == null)
                    {
                        cardAnimationTimer = new DispatcherTimer();
                        // At 33 ms per frame, one 60-frame loop lasts about 2 seconds (60 × 33 =
                        // 1980 ms). The timer is built once and reused.
                        cardAnimationTimer.Interval = TimeSpan.FromMilliseconds(33);
                        cardAnimationTimer.Tick += new EventHandler(cardAnimationTimer_Tick);
                    }

                    cardAnimationTimer.Start();
                }
            }
        }

        private void cardAnimationTimer_Tick(object sender, EventArgs e)
        {
            // After frame 60 the index is 61, so the tick after frame 60 shows frame 1 again.
            if (AnimationIndex > 60)
                AnimationIndex = 1;
            this.imgCard.Source = new BitmapImage(
                new Uri("pack://application:,,,/SellaTro;component/Images/Animation/Card/" + AnimationIndex.ToString() + ".png",
                                        UriKind.RelativeOrAbsolute));
            AnimationIndex++;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void StartCheckUK()
        {
            // This DispatcherTimer is built inside a work-thread task, so it belongs to the work
            // thread's dispatcher and not to the control's. The null check keeps repeated calls to
            // a single timer.
            WorkThread.SendWorkMessage(new InvokeWrok(new System.Action<object[]>((para) => {

                if (checkTimer == null)
                {
                    checkTimer = new DispatcherTimer();
                    checkTimer.Interval = TimeSpan.FromMilliseconds(1500);
                    checkTimer.Tick += new EventHandler(checkTimer_Tick);
                    checkTimer.Start();
                }
            }).Invoke), null);
            
        }

        public void ChangeLanguage()
        {
            // Invoke blocks until the key for the last known state has been applied on the UI
            // thread.
            if (tIsUkIn)
                this.Dispatcher.Invoke(new System.Action(() =>
                { LanguageStr.ChangeLanguage_textBlock("WSLG024", lbMsg, this.Dispatcher); }));
            else
                this.Dispatcher.Invoke(new System.Action(() =>
                { LanguageStr.ChangeLanguage_textBlock("WSLG023", lbMsg, this.Dispatcher); }));
        }
    }
}
