/*
 * Lets the user pick one of three interface languages, each bordered button standing for an
 * integer code: 936, 950 or 437. GetCurrentLanguageCode reads the saved setting from the registry,
 * records it as lastLanguageCode, and queues initLgBox on the dispatcher to mark that button as
 * selected. initLgBox highlights the chosen button. When the code differs from lastLanguageCode,
 * it posts the code to WorkThread, which applies it through FMBaseDllBLL. It then raises
 * ChangeLanguageNewEvent. The click handlers call initLgBox before updating lastLanguageCode,
 * which is what makes the change detection work. MoveChoseLanguageContainer plays the entrance
 * storyboards, and SetChoseLanguageOpacity hides the same four elements.
 */
namespace SellaTro.CBSControl.CBS6Control {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using SellaTro.CBSDll;
    /// <summary>
    /// ChoseLanguageContainer.xaml 的交互逻辑
    /// </summary>
    public partial class ChoseLanguageContainer : UserControlBase {
        /// <summary>
        /// BoxType receives the language code passed to initLgBox, isLanguageChange tells whether
        /// it differs from lastLanguageCode, and isBtnClick tells whether a button click caused the
        /// call.
        /// </summary>
        public delegate void ChangeLanguageNewHandler(int BoxType, bool isLanguageChange, bool isBtnClick);
        public event ChangeLanguageNewHandler ChangeLanguageNewEvent;

        string lbColor = "#1B7CF8";

        /// <summary>
        /// Setting IsMini to true switches lbColor; setting it back to false does not restore the
        /// earlier string.
        /// </summary>
        private bool ismini = false;
        public bool IsMini {
            get { return this.ismini; }
            set {
                this.ismini = value;
                if (this.ismini) {
                    lbColor = "#B1120D";
                }
            }
        }

        public ChoseLanguageContainer() {
            InitializeComponent();
        }
        string curLanguage = string.Empty;
        /// <summary>
        /// Holds the code last loaded or chosen; initLgBox compares against it to decide whether to
        /// apply a new language.
        /// </summary>
        int lastLanguageCode = 0;
        /// <summary>
        /// Set only inside the dispatcher callback of GetCurrentLanguageCode, so button clicks do
        /// not change LanguageCode.
        /// </summary>
        int languageCode = 0;
        public int LanguageCode {
          get { return languageCode; }
        }

        System.Windows.Media.Animation.Storyboard sdbchoselanguage;
        System.Windows.Media.Animation.Storyboard sdbCNBtn;
        System.Windows.Media.Animation.Storyboard sdbCNFBtn;
        System.Windows.Media.Animation.Storyboard sdbENBtn;

        /// <summary>
        /// Each storyboard comes from Resources and is started with isControllable true, which
        /// allows the later Remove calls. The Completed handlers are attached on every call, so
        /// after two calls each handler runs twice per completion.
        /// </summary>
        public void MoveChoseLanguageContainer() {
	        sdbchoselanguage = this.Resources["ChoseLanguageMove"] as System.Windows.Media.Animation.Storyboard;
            this.sdbchoselanguage.Completed +=new EventHandler(mySB1_Completed);
            this.sdbchoselanguage.Begin(this.dplLabChoseLanguage, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace, true);

            this.sdbCNBtn = this.Resources["CNMove"] as System.Windows.Media.Animation.Storyboard;
            this.sdbCNBtn.Completed += new EventHandler(mySB2_Completed);
            this.sdbCNBtn.Begin(this.brdCNBtn, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace, true);

            this.sdbCNFBtn = this.Resources["CNFMove"] as System.Windows.Media.Animation.Storyboard;
            this.sdbCNFBtn.Completed += new EventHandler(mySB3_Completed);
            this.sdbCNFBtn.Begin(this.brdCNFBtn, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace, true);

            this.sdbENBtn = this.Resources["ENMove"] as System.Windows.Media.Animation.Storyboard;
            this.sdbENBtn.Completed += new EventHandler(mySB4_Completed);
            this.sdbENBtn.Begin(this.brdENBtn, System.Windows.Media.Animation.HandoffBehavior.SnapshotAndReplace, true);
            
        }

        /// <summary>
        /// Remove detaches the storyboard so its animated opacity no longer overrides the element.
        /// Setting Opacity to 1 then leaves it fully visible, instead of falling back to the 0 set
        /// by SetChoseLanguageOpacity.
        /// </summary>
        private void mySB1_Completed(object sender, EventArgs e) {
            this.sdbchoselanguage.Remove(this.dplLabChoseLanguage);
            this.dplLabChoseLanguage.Opacity = 1;
        }
        private void mySB2_Completed(object sender, EventArgs e) {
            this.sdbCNBtn.Remove(this.brdCNBtn);
            this.brdCNBtn.Opacity = 1;
        }
        private void mySB3_Completed(object sender, EventArgs e) {
            this.sdbCNFBtn.Remove(this.brdCNFBtn);
            this.brdCNFBtn.Opacity = 1;
        }
        private void mySB4_Completed(object sender, EventArgs e) {
            this.sdbENBtn.Remove(this.brdENBtn);
            this.brdENBtn.Opacity = 1;
        }


        /// <summary>
        /// Hides the label and all three buttons; the storyboard completion handlers set each one
        /// back to 1.
        /// </summary>
        public void SetChoseLanguageOpacity() {
            this.dplLabChoseLanguage.Opacity = 0;
            this.brdCNBtn.Opacity = 0;
            this.brdCNFBtn.Opacity = 0;
            this.brdENBtn.Opacity = 0;
        }


        /// <summary>
        /// Returns the code at once, while the visual update runs later on the dispatcher. A
        /// missing key or value yields 0.
        /// </summary>
        public int GetCurrentLanguageCode() {
           
            int t_lanhuge = 0;
          

            Microsoft.Win32.RegistryKey appKey =
                Microsoft.Win32.Registry.LocalMachine
                   .OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application");
            // If the key or the "Language" value is absent, vnode is null.
            object vnode = appKey == null ? null : appKey.GetValue("Language");
            // For example, "English" gives 437 and "Simplified Chinese" gives 936. Any other
            // non-null string gives 950, and no value gives 0.
            t_lanhuge = vnode == null ? 0 : vnode.ToString() == "Simplified Chinese" ? 936 :( vnode.ToString() == "English" ? 437 : 950 );
            // Stored before the queued initLgBox runs, so that call sees an equal code:
            // isLanguageChange is false and nothing is sent to WorkThread on load.
            lastLanguageCode = t_lanhuge;


            // BeginInvoke queues the UI update on the control's dispatcher thread, whichever
            // thread calls this method.
            this.Dispatcher.BeginInvoke(new Action(() => {
                languageCode = t_lanhuge;
                initLgBox(t_lanhuge, false);
            }));


            return t_lanhuge;

            
            
        }

        /// <summary>
        /// Each case highlights one button with the BorderLineColor resource, shows its check
        /// image, and resets the other two to the fixed brushes. A code matching no case, such as 0
        /// from a missing registry value, leaves the visuals unchanged, but the comparison and the
        /// event below still run.
        /// </summary>
        public void initLgBox(int fp_language, bool isBtnClick) {
            switch (fp_language) {
                case 936:
                    brdCNBtn.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
                    lbCN.Foreground = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
                    lbCNF.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                    lbEN.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                    ImgCheckCN.Visibility = Visibility.Visible;
                    brdCNFBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                    ImgCheckCNF.Visibility = Visibility.Collapsed;
                    brdENBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                    ImgCheckEN.Visibility = Visibility.Collapsed;
                    break;
                case 950:
                    brdCNFBtn.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
                    lbCNF.Foreground = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
                    lbCN.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                    lbEN.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                    ImgCheckCNF.Visibility = Visibility.Visible;
                    brdCNBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                    ImgCheckCN.Visibility = Visibility.Collapsed;
                    brdENBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                    ImgCheckEN.Visibility = Visibility.Collapsed;
                    break;
                case 437:
                    brdENBtn.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
                    lbEN.Foreground = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
                    lbCN.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                    lbCNF.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
                    ImgCheckEN.Visibility = Visibility.Visible;
                    brdCNFBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                    ImgCheckCNF.Visibility = Visibility.Collapsed;
                    brdCNBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                    ImgCheckCN.Visibility = Visibility.Collapsed;
                    break;
            }
            bool isLanguageChange = false;
            // For example, with lastLanguageCode 936 and fp_language 437, the code is boxed into a
            // one-element array and handed to WorkThread, and setCurrentLanguageByCode reads it
            // back from index 0.
            if (this.lastLanguageCode != fp_language) {
                isLanguageChange = true;
                object[] objectArray = { fp_language };
                SellaTro.CBSDll.WorkThread.SendWorkMessage(setCurrentLanguageByCode, objectArray);
            }
            // Raised on every call, whether or not the language changed.
            if(ChangeLanguageNewEvent!=null)
                ChangeLanguageNewEvent.Invoke(fp_language, isLanguageChange, isBtnClick);
        }

        /// <summary>
        /// Runs as WorkThread work; any exception from applying the code is shown in a message box,
        /// with the method name appended to its text.
        /// </summary>
        private void setCurrentLanguageByCode(object[] fp_objectArray) {
            try {
                SellaTro.CBSDll.FMBaseDllBLL.SetCurrentLanguagesForCode((int)fp_objectArray[0]);
            } catch (Exception e) {
                MessageBox.Show(e.Message +"---setCurrentLanguageByCode"); 
            }
        }



        /// <summary>
        /// initLgBox runs before lastLanguageCode is updated so that it compares against the
        /// previous code. Clicking the already-selected button therefore gives isLanguageChange
        /// false and sends nothing to WorkThread.
        /// </summary>
        private void brdCNBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            initLgBox(936, true);
            lastLanguageCode = 936;
        }

        private void brdCNFBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            initLgBox(950, true);
            lastLanguageCode = 950;
        }

        private void brdENBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            initLgBox(437, true);
            lastLanguageCode = 437;
        }



        private void UserControlBase_Loaded(object sender, RoutedEventArgs e) {

        }



        #region 显示界面语言更改

        /// <summary>
        /// Sets the heading label to the localized text for key "WSTL004".
        /// </summary>
        public void ChangeLanguage() {
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSTL004", this.LabChoseLanguage, this.Dispatcher);

        }

        #endregion




        /// <summary>
        /// Highlights on hover. On mouse leave the button reverts only if its check image is
        /// hidden, so the check image's visibility acts as the selected state and the selected
        /// button keeps its highlight.
        /// </summary>
        private void brdCNBtn_MouseEnter(object sender, MouseEventArgs e) {
            this.brdCNBtn.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            this.lbCN.Foreground = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
        }

        private void brdCNBtn_MouseLeave(object sender, MouseEventArgs e) {
            if (this.ImgCheckCN.Visibility != Visibility.Visible) {
                this.brdCNBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                this.lbCN.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
            }
        }

        private void brdCNFBtn_MouseEnter(object sender, MouseEventArgs e) {
            this.brdCNFBtn.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            this.lbCNF.Foreground = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
        }

        private void brdCNFBtn_MouseLeave(object sender, MouseEventArgs e) {
            if (this.ImgCheckCNF.Visibility != Visibility.Visible) {
                this.brdCNFBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                this.lbCNF.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
            }
        }

        private void brdENBtn_MouseEnter(object sender, MouseEventArgs e) {
            this.brdENBtn.BorderBrush = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
            this.lbEN.Foreground = this.TryFindResource("BorderLineColor") as System.Windows.Media.SolidColorBrush;
        }

        private void brdENBtn_MouseLeave(object sender, MouseEventArgs e) {
            if (this.ImgCheckEN.Visibility != Visibility.Visible) {
                this.brdENBtn.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#9FA5B6"));
                this.lbEN.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#58627C"));
            }
        }
    }
}
