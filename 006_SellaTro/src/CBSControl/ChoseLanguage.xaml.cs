/*
 * A language picker control: it reads the language name stored under the application's HKLM
 * registry key and maps it to a code (936, 437 or 950). The item with that code sits in the header
 * panel dp_lbiContainer, and the other two sit in the two columns of a popup grid. Clicking a
 * popup item swaps it with the header item, sends the new code to a work thread and raises
 * ChangeLanguageEvent with it. The three LanguageBoxItem fields are created once and only moved
 * between the two containers, and after initLgBox runs lbt_ischosen points at the one in the
 * header. isOpen_dorpLanguageBox mirrors the popup state so that the header click, a selection and
 * the popup's Closed event keep the arrow icon in step.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// ChoseLanguage.xaml 的交互逻辑
    /// </summary>
    public partial class ChoseLanguage : UserControlBase
    {
        /// <summary>
        /// 自定义委托用于修改语言代码、加载语言包
        /// </summary>
        /// <param name="BoxType"></param>
        public delegate void ChangeLanguageHandler(int BoxType);
        /// <summary>
        /// Raised after a click picks a different item, carrying that item's BoxType.
        /// </summary>
        public event ChangeLanguageHandler ChangeLanguageEvent;
        /// <summary>
        /// 语言块
        /// </summary>
        private CBSControl.LanguageBoxItem lbt_ischosen = null, lbi_cn = null, lbi_en = null, lbi_cn1 = null;
        /// <summary>
        /// Holds 0 until the dispatcher callback from GetCurrentLanguageCode runs, then the mapped
        /// registry value, then the BoxType of each later click.
        /// </summary>
        private int languageCode;
        public ChoseLanguage()
        {
            InitializeComponent();
            // The registry is read here, but initLgBox is queued with BeginInvoke, so it runs only
            // after this constructor returns, by which time InitLanguageBoxItem has created the
            // three items it places.
            GetCurrentLanguageCode();
            InitLanguageBoxItem();
        }

        /// <summary>
        /// 初始化语言列表
        /// </summary>
        public void InitLanguageBoxItem()
        {
            // The items get no parent here; initLgBox decides which container each one joins, and
            // all three share one MouseDown handler that tells them apart by sender.
            lbi_cn = new LanguageBoxItem();
            lbi_cn.IsChosen = false;
            lbi_cn.BoxType = 936;
            lbi_cn.MouseDown += LanguageBoxItem_MouseDown;
            lbi_cn1 = new LanguageBoxItem();
            lbi_cn1.IsChosen = false;
            lbi_cn1.BoxType = 950;
            lbi_cn1.MouseDown += LanguageBoxItem_MouseDown;
            lbi_en = new LanguageBoxItem();
            lbi_en.IsChosen = false;
            lbi_en.BoxType = 437;
            lbi_en.MouseDown += LanguageBoxItem_MouseDown;
        }

        /// <summary>
        /// 根据注册表中获取当前语言的语言块，并没有
        /// 实现切换语言所以没有更改语言对应的资源
        /// </summary>
        public void GetCurrentLanguageCode()
        {
            int t_lanhuge = 0;
            // A missing registry key reads as a missing value. Any value other than the two
            // names below maps to 950.
            object objSet = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application")?.GetValue("Language");
            // For example, "English" gives 437, "Simplified Chinese" gives 936, and an absent
            // value gives 0.
            t_lanhuge = objSet == null ? 0 : (objSet.ToString() == "Simplified Chinese" ? 936 : (objSet.ToString() == "English" ? 437 : 950));
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                languageCode = t_lanhuge;
                initLgBox(t_lanhuge);
            }));
        }

        /// <summary>
        /// The chosen item goes into the header and the other two into popup columns 0 and 1. Any
        /// code other than 437 or 950, including 0, shows Simplified Chinese, the language that
        /// LanguageStr loads for it.
        /// </summary>
        public void initLgBox(int fp_language)
        {
            //清除默认的UI界面
            dp_lbiContainer.Children.Clear();
            // Both containers are emptied first because a WPF element can have only one parent,
            // and adding an item still held by the other container would throw.
            grid_languageBox.Children.Clear();
            //刷新语言列表不需要状态
            lbi_cn1.IsChosen = false;
            lbi_en.IsChosen = false;
            lbi_cn.IsChosen = false;
            lbt_ischosen = null;
            switch (fp_language)
            {
                case 437:
                    lbt_ischosen = lbi_en;
                    dp_lbiContainer.Children.Add(lbi_en);
                    grid_languageBox.Children.Add(lbi_cn);
                    Grid.SetColumn(lbi_cn, 0);
                    grid_languageBox.Children.Add(lbi_cn1);
                    Grid.SetColumn(lbi_cn1, 1);
                    break;
                case 936:
                default:
                    lbt_ischosen = lbi_cn;
                    dp_lbiContainer.Children.Add(lbi_cn);
                    grid_languageBox.Children.Add(lbi_en);
                    Grid.SetColumn(lbi_en,0);
                    grid_languageBox.Children.Add(lbi_cn1);
                    Grid.SetColumn(lbi_cn1,1);
                    break;
                case 950:
                    lbt_ischosen = lbi_cn1;
                    dp_lbiContainer.Children.Add(lbi_cn1);
                    grid_languageBox.Children.Add(lbi_cn);
                    Grid.SetColumn(lbi_cn,0);
                    grid_languageBox.Children.Add(lbi_en);
                    Grid.SetColumn(lbi_en,1);
                    break;
            }
            // 当前语言被缓存
            curLanguage = lbt_ischosen.ToString();
            lbt_ischosen.IsChosen = true;
            // After a rebuild the popup is treated as closed; the 8-unit left margin marks the
            // header item, and a click resets it to 0 when the item goes back to the popup.
            isOpen_dorpLanguageBox = false;
            lbt_ischosen.Margin = new Thickness(8, 0, 0, 0);
        }


        #region 语言选择框相关设计
        private void LanguageBoxItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // 选择语言块
                LanguageBoxItem lbi = sender as LanguageBoxItem;
                // Clicking the item already in the header does nothing.
                if (lbi != null && !lbi.IsChosen)
                {
                    // 记录之前选择块的列序号
                    int t_colunmIndex = Grid.GetColumn(lbi);
                    grid_languageBox.Children.Remove(lbi);
                    dp_lbiContainer.Children.Remove(lbt_ischosen);
                    // 将之前选择语言块移回原始位置
                    grid_languageBox.Children.Add(lbt_ischosen);
                    Grid.SetColumn(lbt_ischosen, t_colunmIndex);
                    dp_lbiContainer.Children.Add(lbi);
                    // 将之前的语言块置为未选中状态
                    lbt_ischosen.IsChosen = false;
                    lbt_ischosen.Margin = new Thickness(0, 0, 0, 0);
                    // 将新选择的语言块赋给全局变量
                    lbt_ischosen = lbi;
                    lbt_ischosen.Margin = new Thickness(8, 0, 0, 0);
                    lbi.IsChosen = true;
                    //设置弹框状态
                    isOpen_dorpLanguageBox = false;
                    // Closing here also raises languagePop_Closed, which finds the flag already
                    // false and does nothing more.
                    languagePop.IsOpen = false;
                    image_languageBoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_shrinkage.png", UriKind.Absolute));
                    languageCode = lbt_ischosen.BoxType;
                    // 修改注册表执行语言
                    SellaTro.CBSDll.WorkThread.SendWorkMessage(setCurrentLanguageByCode, new object[] { lbt_ischosen.BoxType });

                    // Raised after the swap and the languageCode update, so handlers already see
                    // the new LanguageCode.
                    if (ChangeLanguageEvent != null)
                    {
                        ChangeLanguageEvent(lbt_ischosen.BoxType);
                    }

                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        

        #region 语言切换相关设计
        /// <summary>
        /// 根据注册表中获取当前语言的语言块，并没有
        /// 实现切换语言所以没有更改语言对应的资源
        /// </summary>
        private void GetCurrentLanguageCode(object[] objArray)
        {
            // Same mapping as the public overload; its object[] parameter matches the callback
            // shape passed to SendWorkMessage, and the Dispatcher call keeps the UI update on the
            // control's thread.
            int t_lanhuge = 0;
            object objSet = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application")?.GetValue("Language");
            t_lanhuge = objSet == null ? 0 : (objSet.ToString() == "Simplified Chinese" ? 936 : (objSet.ToString() == "English" ? 437 : 950));
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                languageCode = t_lanhuge;
                initLgBox(t_lanhuge);
            }));
        }
        private void setCurrentLanguageByCode(object[] fp_objectArray)
        {
            // 切换注册表中的languagecode


            try
            {
                // The (int) cast needs element 0 to be a boxed int, which the MouseDown handler
                // supplies from BoxType.
                SellaTro.CBSDll.FMBaseDllBLL.SetCurrentLanguagesForCode((int)fp_objectArray[0]);
                
            }
            catch (Exception ex)
            {
                // Any failure is shown in a message box tagged with this method's name; the UI
                // already shows the new selection by then.
                MessageBox.Show(ex.Message + "---setCurrentLanguageByCode");
            }



        }
        #endregion

        public int LanguageCode
        {
            get { return languageCode; }
        }
        private string curLanguage = string.Empty;
        private bool isOpen_dorpLanguageBox = false;

        private void dp_languageBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (isOpen_dorpLanguageBox == false)
                {
                    isOpen_dorpLanguageBox = true;
                    image_languageBoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_unfold.png", UriKind.Absolute));
                    // The popup opens below dp_languageBox, offset down by its height and left by
                    // half its width; a 120-wide box, for example, shifts it 60 to the left.
                    languagePop.PlacementTarget = dp_languageBox;
                    languagePop.VerticalOffset = dp_languageBox.ActualHeight;
                    languagePop.HorizontalOffset = -(dp_languageBox.ActualWidth / 2);
                    languagePop.IsOpen = true;
                }
                else
                {
                    isOpen_dorpLanguageBox = false;
                    languagePop.IsOpen = false;
                    image_languageBoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_shrinkage.png", UriKind.Absolute));
                }
                // Marking the event handled stops the mouse-up from bubbling to parent elements.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "---setCurrentLanguageByCode");
            }
        }

        private void languagePop_Closed(object sender, EventArgs e)
        {
            // Acts only when the popup closed while the flag was still true, that is, by some way
            // other than the header click or a selection, since both clear the flag first.
            if (isOpen_dorpLanguageBox == true)
            {
                isOpen_dorpLanguageBox = false;
                languagePop.IsOpen = false;
                image_languageBoxIcon.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/icon_language_shrinkage.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// 修改语言事件
        /// </summary>
        /// <param name="fp_key"></param>
        public void ChangeLanguage(string fp_key)
        {
            // Each item is asked to refresh its own text, with an empty key.
            lbi_cn.ChangeLanguage(string.Empty);
            lbi_cn1.ChangeLanguage(string.Empty);
            lbi_en.ChangeLanguage(string.Empty);
        }
    }
}
