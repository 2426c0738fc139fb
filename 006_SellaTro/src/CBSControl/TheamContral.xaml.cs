/*
 * Theme picker made of a header that toggles a popup listing one TheamItem per entry in TheamList.
 * Clicking an item compares its name with the theme stored in the registry and raises
 * TheamItemClickEvent only when they differ, leaving the actual switch to subscribers.
 * IsOpenTheamPop mirrors the popup's open state so the header click can act as a toggle. Both the
 * item click and the popup's Closed handler reset it.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// TheamContral.xaml 的交互逻辑
    /// </summary>
    public partial class TheamContral : UserControlBase
    {
        #region 属性事件
        //声明一个代理类型委托, 为事件定义委托地址
        public delegate void TheamItemClick(Theam theam);
        /// <summary>
        /// 定义事件
        /// </summary>
        public event TheamItemClick TheamItemClickEvent;
        private List<Theam> theamList;
        private bool IsOpenTheamPop;
        /// <summary>
        /// Null is turned into an empty list, so after any assignment the list is non-null.
        /// </summary>
        public List<Theam> TheamList
        {
            get
            {
                return this.theamList;
            }
            set
            {
                if (value == null)
                {
                    this.theamList = new List<Theam>();
                    return;
                }
                this.theamList = value;
            }
        }
        #endregion

        public TheamContral()
        {
            this.InitializeComponent();
            // Sets the title label text from the language table; ChangeLanguage repeats this when
            // the language changes.
            LanguageStr.ChangeLanguage_ContentControl1("WSTH001", this.lbTile, this.Dispatcher);
        }

        /// <summary>
        /// Items are rebuilt from scratch each time the popup opens, so changes to TheamList show
        /// up at the next opening.
        /// </summary>
        private void BindTheam()
        {
            this.theamContainer.Children.Clear();
            if (this.theamList == null || this.theamList.Count < 1)
            {
                return;
            }
            foreach (Theam theam in this.theamList)
            {
                TheamItem theamItem = new TheamItem(theam);
                // The handler named for button-up is attached to button-down, so selection reacts
                // on press.
                theamItem.MouseLeftButtonDown += this.tItem_MouseLeftButtonUp;
                this.theamContainer.Children.Add(theamItem);
            }
        }
        #region 主题切换相应事件
        /// <summary>
        /// Reads the current theme name from the machine-wide registry key. A missing value counts
        /// as empty text, which differs from any non-empty name and lets the event fire.
        /// </summary>
        private void tItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TheamItem t = sender as TheamItem;
                // A missing key reads as a missing value.
                object objTheam = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Theam");
                string objTheamStr = objTheam == null ? "" : objTheam.ToString();
                //判断当前点击是否与原来皮肤一致，不一致才执行
                if (objTheamStr != t.TheamData.Name&&TheamItemClickEvent != null)
                {
                    TheamItemClickEvent(t.TheamData);
                }
                // The popup closes after any click, including a click on the current theme.
                this.IsOpenTheamPop = false;
                this.theamPop.IsOpen = false;
            }
            catch (Exception exc)
            {
                LogHelper.WriteExceptionLog("ApplySkin exception:" + exc.Message + "\r\n" + exc.StackTrace);
            }
        }
        #endregion

        private void theamPan_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsOpenTheamPop)
            {
                this.img_BoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_unfold.png"));
                this.theamPop.PlacementTarget = this.theamPan;
                this.theamPop.VerticalOffset = this.theamPan.ActualHeight;
                // Popup position and arrow margin scale with the theme count at 60 per item: with
                // 3 themes the popup shifts left by 110 and the arrow sits 150 from the left.
                this.theamPop.HorizontalOffset = (double)(-(double)((this.theamList.Count * 60) - 70));
                this.theamPop.IsOpen = true;
                this.imgUp.Margin = new Thickness((double)((this.theamList.Count * 60) - 30), 0.0, 0.0, 0.0);
                this.BindTheam();
                // Blocks the UI thread for 200 ms before the popup is marked open.
                Thread.Sleep(0xc8);
                // Marking the event handled stops the press from reaching elements beneath.
                e.Handled = true;
                this.IsOpenTheamPop = true;
            }
            else
            {
                this.IsOpenTheamPop = false;
                this.theamPop.IsOpen = false;
                this.img_BoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_shrinkage.png"));
            }
        }

        /// <summary>
        /// Fires whenever the popup closes, including on a click outside it, so the toggle flag and
        /// icon stay in step with the popup.
        /// </summary>
        private void theamPop_Closed(object sender, EventArgs e)
        {
            this.theamPop.IsOpen = false;
            this.IsOpenTheamPop = false;
            this.img_BoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_shrinkage.png"));
        }

        public void ChangeLanguage()
        {
            LanguageStr.ChangeLanguage_ContentControl1("WSTH001", this.lbTile, this.Dispatcher);
        }

    }
}
