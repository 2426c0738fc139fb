/*
 * Builds a panel of theme buttons from TheamList, runs a staggered slide-up and fade-in on them,
 * and marks the selected theme with a check image and a highlight color. MoveChoseTheamContainer
 * must run after TheamList is set, because it fills TheamListPanel, which SelectTheam and
 * SetBtnStatus later read back as ComTheamItem children. A theme is chosen in one of two ways. A
 * click on a button raises TheamItemClickEvent with true. A call to SelectTheam compares the name
 * against the theme name stored in the registry and raises the event with false. SelectTheam marks
 * buttons only when a handler is subscribed.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.Win32;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// TheamContainer.xaml 的交互逻辑
    /// </summary>
    public partial class TheamContainer : UserControlBase
    {
        /// <summary>
        /// isBtnClick is true when a clicked button raises the event in tItem_MouseLeftButtonUp,
        /// and false when SelectTheam raises it.
        /// </summary>
        public delegate void TheamItemClick(Theam theam, bool isBtnClick);
        /// <summary>
        ///主题颜色文件选择按钮点击触发
        /// </summary>
        public event TheamItemClick TheamItemClickEvent;

        private Storyboard sdbchosetheam, sdbBtnBlue, sdbBtnDarkBlue, sdbBtnBluishViolet, sdbBtnGray, sdbBtnGreen, sdbBtnBluish;

        public TheamContainer()
        {
            InitializeComponent();
        }

        #region 主题文件集合
        private List<Theam> theamList;
        public List<Theam> TheamList
        {
            get { return theamList; }
            // theamList stays null until the first assignment, which is why both methods test for
            // null as well as empty; after that, a null assignment is stored as an empty list.
            set
            {
                if (value == null)
                    theamList = new List<Theam>();
                else
                    theamList = value;
            }
        }
        #endregion

        #region 主题文件数据
        private Theam theamData;
        public Theam TheamData
        {
            get { return theamData; }
            set { theamData = value; }
        }
        #endregion

        /// <summary>
        /// Setting true switches lbColor away from its initial value; setting false afterwards
        /// leaves lbColor unchanged.
        /// </summary>
        private bool ismini;
        public bool IsMini
        {
            get { return ismini; }
            set
            {
                ismini = value;
                if (ismini)
                {
                    lbColor = "#B1120D";
                }
            }
        }

        private string lbColor = "#1B7CF8";
        /// <summary>
        /// 初始化主题组件  bef:初始换最小化界面组件
        /// </summary>
        public void MoveChoseTheamContainer()
        {
            TheamListPanel.Children.Clear();
            if (theamList == null || theamList.Count < 1)
                return;
            // The three tables are indexed per child of TheamListPanel, not per theme; children
            // beyond the sixth reuse the last entry of each table.
            double[] btBegionTime = { 0, 42, 84 
                                   , 168, 210, 252 };
            // Start offsets, slide distances and durations grow together, so later buttons start
            // later and travel further; e.g. the fourth child starts at 168 ms and slides 45 units
            // to 0 over 840 ms.
            double[] ImgBigDuraTime = { 672, 672, 672, 840, 840, 840 };
            double[] ImgBigTM = { 25, 30 , 35 , 45 , 50, 55 };
            #region 初始化按钮列表组件
            var nownum = 0;
            int x = 0;
            //初始化组件
            foreach (var a in theamList)
            {
                // Every theme gets this regular item. The first two themes also get an extra item,
                // built with true, just before it, so three themes give five children in the order
                // extra, first, extra, second, third.
                ComTheamItem theamItem = new ComTheamItem(a, false);
                try
                {
                    if (x == 0 || x == 1)
                    {
                        ComTheamItem theamItemdefualt = new ComTheamItem(a, true);
                        TheamListPanel.Children.Add(theamItemdefualt);
                    }
                    theamItem.TheamName = a.Name;
                    TheamListPanel.Children.Add(theamItem);
                    x++;
                }
                catch (Exception ex)
                {
                    // A failure for one theme is logged and the loop goes on; x is not advanced,
                    // so the next theme can still get an extra item.
                    LogHelper.WriteExceptionLog("MoveChoseTheamContainer exception:" + ex.Message + "\r\n" + ex.StackTrace);
                }
            }
            nownum = 0;
            foreach (ComTheamItem cti in TheamListPanel.Children)
            {
                // The clamp keeps the index inside the six-entry tables, so with eight children
                // the seventh and eighth both use index 5 (start 252 ms, 55 units, 840 ms).
                int idx = Math.Min(nownum, btBegionTime.Length - 1);
                cti.splBtn.RenderTransform = new TranslateTransform(0, ImgBigTM[idx]);
                Storyboard sdbBtnBig = new Storyboard();
                DoubleAnimation dobBtnBig = new DoubleAnimation();
                dobBtnBig.From = ImgBigTM[idx];
                dobBtnBig.To = 0;
                dobBtnBig.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut };
                dobBtnBig.BeginTime = TimeSpan.FromMilliseconds(btBegionTime[idx]);
                dobBtnBig.Duration = TimeSpan.FromMilliseconds(ImgBigDuraTime[idx]);
                dobBtnBig.AutoReverse = false;
                dobBtnBig.FillBehavior = FillBehavior.HoldEnd;
                Storyboard.SetTargetName(dobBtnBig, cti.splBtn.Name);
                sdbBtnBig.Children.Add(dobBtnBig);
                Storyboard.SetTargetProperty(dobBtnBig, new PropertyPath("(0).(1)", new DependencyProperty[]
                {
                    UIElement.RenderTransformProperty,
                    TranslateTransform.YProperty
                }));
                // This fade has no BeginTime set, so it starts with the storyboard and not after
                // the stagger delay of the slide.
                DoubleAnimation dobLabDisplay = new DoubleAnimation();
                dobLabDisplay.From = 0.1;
                dobLabDisplay.To = 1;
                dobLabDisplay.FillBehavior = FillBehavior.HoldEnd;
                Storyboard.SetTargetName(dobLabDisplay, cti.splBtn.Name);
                Storyboard.SetTargetProperty(dobLabDisplay, new PropertyPath(UIElement.OpacityProperty));
                sdbBtnBig.Children.Add(dobLabDisplay);
                cti.MouseLeftButtonDown += tItem_MouseLeftButtonUp;
                cti.SetStoryboard(sdbBtnBig);
                nownum++;
            }
            #endregion

            #region 初始化主题选择
            sdbchosetheam = this.Resources["LabChoseTheamMove"] as Storyboard;
            sdbchosetheam.Completed += mySB1_Completed;
            // Beginning the storyboard as controllable (the true argument) on dplLabChoseTheam is
            // what lets mySB1_Completed call Remove on that same element later.
            sdbchosetheam.Begin(dplLabChoseTheam, HandoffBehavior.SnapshotAndReplace, true);
            // Passing an empty name with false marks the button for the registry's stored theme
            // without raising TheamItemClickEvent.
            SelectTheam("", false);
            #endregion
        }
        /// <summary>
        /// 初始化成功之后出现主题变动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mySB1_Completed(object sender, EventArgs e)
        {
            // Remove drops the animated values, so Opacity is set to 1 right after to keep the
            // label visible.
            sdbchosetheam.Remove(dplLabChoseTheam);
            dplLabChoseTheam.Opacity = 1;
        }
        /// <summary>
        /// 设置dplLabChoseTheam元素不透明度-切换主题时进行调用
        /// </summary>
        public void SetChoseTheamOpacity()
        {
            dplLabChoseTheam.Opacity = 0;
        }

        #region 选择主题
        /// <summary>
        /// 选择主题 若不传入接口类型码 视为点击操作 若不为空 为调用 strtheam:传入文件名称
        /// </summary>
        /// <param name="strtheam"></param>
        /// <returns></returns>
        public string SelectTheam(string strtheam, bool isBtnClick)
        {
            string theamName = string.Empty;
            try
            {
                #region 静态资源主题列表与xml文件关联
                if (theamList == null || theamList.Count < 1)
                    return strtheam;
                // A missing key reads as a missing value.
                object appinterface = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application")?.GetValue("Theam");
                // theamName starts as the registry value and is returned unless a non-empty
                // requested name replaces it below.
                theamName = appinterface == null ? "" : appinterface.ToString();
                Theam ctheam = new Theam();
                #region
                // SingleOrDefault gives null when no theme has the name and throws when two themes
                // share it; a throw lands in the catch, and the registry name is returned.
                if (string.IsNullOrEmpty(strtheam))
                {
                    ctheam = (from r in theamList
                              where r.Name == theamName
                              select r).SingleOrDefault();
                }
                else
                {
                    ctheam = (from r in theamList
                              where r.Name == strtheam
                              select r).SingleOrDefault();
                }
                #endregion
                //若点击与当前状态不一致 或者 指定值与当前状态不一致 则执行替换
                if (theamName != strtheam && TheamItemClickEvent != null)
                {
                    // Example: SelectTheam("Blue", true) with a registry value of "Gray" raises
                    // the event with (Blue theme, false), checks the Blue button and returns
                    // "Blue". With a registry value of "Blue", the whole block is skipped.
                    if (ctheam != null && isBtnClick)
                    {
                        TheamItemClickEvent(ctheam, false);
                    }
                    // An empty request keeps the registry name, so only the stored theme is
                    // marked; if the registry has no value, both names are empty and the block
                    // above is skipped.
                    if (!string.IsNullOrEmpty(strtheam))
                        theamName = strtheam;
                    SetBtnStatus(theamName);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ApplySkin exception:" + strtheam + ex.Message + "\r\n" + ex.StackTrace);
            }
            return theamName;
        }

        private void SetBtnStatus(string theamName)
        {
            foreach (ComTheamItem theamObj in TheamListPanel.Children)
            {
                // Children whose TheamName was never set, such as the extra items that
                // MoveChoseTheamContainer adds without a name, keep their current look.
                if (theamObj.TheamName == null)
                    continue;
                if (theamObj.TheamName.Equals(theamName))
                {
                    theamObj.ImgCheck.Visibility = Visibility.Visible;
                    theamObj.lbTheamName.Foreground = TryFindResource("BorderLineColor") as SolidColorBrush;
                }
                else
                {
                    theamObj.ImgCheck.Visibility = Visibility.Hidden;
                    theamObj.lbTheamName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                }
            }
        }
        #endregion

        #region tItem_MouseLeftButtonUp 切换主题事件
        /// <summary>
        /// This handler is attached to each item's MouseLeftButtonDown. Unlike SelectTheam, it
        /// never reads the registry, passes true, and marks the clicked item even when no handler
        /// is subscribed.
        /// </summary>
        void tItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ComTheamItem theamItem = sender as ComTheamItem;
                if (TheamItemClickEvent != null)
                {
                    TheamItemClickEvent(theamItem.TheamData, true);
                }
                SetBtnStatus(theamItem.TheamName);

            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ApplySkin exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region Init
        private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
        }

       

        #endregion

        #region
        public void ChangeLanguage()
        {
            SellaTro.CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSTH004", LabChoseTheam, this.Dispatcher);
        }
        #endregion
    }
}
