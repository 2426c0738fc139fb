/*
 * A WPF row control that shows one check item: its label, result text, tooltip detail and a status
 * icon with a localized status word. The constructor loads localized labels through
 * ChangeLanguage, which also resets both status texts to the not-checked label. SetimgStatusSource
 * turns an integer status into an icon, chooses which status text and result panel are visible,
 * sets the brushes and label, and copies the shown word into the tooltip title. Hovering toggles a
 * highlight, and a double click raises ItemDoubleClickEvent with the tooltip detail.
 */
using System;
using System.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComNetCheckItem.xaml 的交互逻辑
    /// </summary>
    public partial class ComNetCheckItem : UserControl
    {
        /// <summary>
        /// 检测中
        /// </summary>
        private string CheckingLable = "检测中";


        /// <summary>
        /// 正常
        /// </summary>
        private string NormalLable = "正常";


        /// <summary>
        /// 建议
        /// </summary>
        private string ProposalLable = "建议";

        /// <summary>
        /// 提醒
        /// </summary>
        private string RemindLable = "提醒";


        /// <summary>
        /// 异常
        /// </summary>
        private string ExceptionLable = "异常";

        /// <summary>
        /// 未检测
        /// </summary>
        private string NoCheck = "未检测";


        public ComNetCheckItem()
        {
            // InitializeComponent must run first because ChangeLanguage writes to TextStatus and
            // TextNotStatus, which only exist once the XAML is loaded.
            InitializeComponent();
            ChangeLanguage();
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangeLanguage()
        {
            // Each label field starts with a hard-coded default that is replaced here by the
            // string looked up by key. SetimgStatusSource reads these fields, so it picks up new
            // labels only on its next call. Calling ChangeLanguage after a status was shown puts
            // the not-checked text back until the status is set again.
            CheckingLable = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG040");
            NormalLable = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG045");
            ProposalLable = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG046");
            RemindLable = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG047");
            ExceptionLable = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG048");
            NoCheck = SellaTro.CBSDll.LanguageStr.getTranStr("WSLG049");
            //设置状态
            this.TextStatus.Text = NoCheck;
            this.TextNotStatus.Text = NoCheck;
        }

        /// <summary>
        /// 项ID
        /// </summary>
        private int itemid;
        /// <summary>
        /// Only stores and returns the field; nothing in this control reads it, so it exists for
        /// callers to tell rows apart.
        /// </summary>
        public int ItemID
        {
            get { return itemid; }
            set { itemid = value; }
        }

        /// <summary>
        /// 项背景
        /// </summary>
        public Brush SplItemBackGroud
        {
            // Passes straight through to the SplItem panel's Background; the control keeps no
            // separate copy.
            get { return this.SplItem.Background; }
            set { this.SplItem.Background = value; }
        }

        /// <summary>
        /// 项内容
        /// </summary>
        private string textitem;
        /// <summary>
        /// The getter reads the TextBlock rather than textitem, so it also reflects text set
        /// directly on TextItem; textitem only mirrors values assigned through this setter.
        /// </summary>
        public string TextItemValue
        {
            get { return this.TextItem.Text.ToString(); }
            set { this.TextItem.Text = value;
                textitem = value;
            }
        }

        /// <summary>
        /// 检查结果
        /// </summary>
        public string TextItemResult
        {
            get { return this.lbItemResult.Text.ToString(); }
            set { this.lbItemResult.Text = value; }
        }

        /// <summary>
        /// 详情
        /// </summary>
        public string TextTooltipDetail
        {
            // The value lives on the tooltip control; SplItem_MouseDown reads it through this
            // getter when it raises the double-click event.
            get { return this.comtextTooltip.TxtblTooltip.ToString(); }
            set { this.comtextTooltip.TxtblTooltip = value; }
        }

        /// <summary>
        /// 设置图样路径
        /// </summary>
        /// <param name="status"></param>
        public void SetimgStatusSource(int status)
        {
            // Statuses 0 to 3 show the coloured TextStatus and the result panel and hide
            // TextNotStatus; -1 and every other value do the reverse. Status 2 and status 3 share
            // the same icon and brushes and differ only in the label: RemindLable for 2,
            // ExceptionLable for 3.
            if (status == 0)
            {
                // The pack URI loads the icon from the application assembly's resources, and each
                // call builds a new BitmapImage.
                this.imgStatus.Source = new BitmapImage(
                   new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_status_normal.png"));


                this.TextStatus.Visibility = Visibility.Visible;
                this.DplItemResult.Visibility = Visibility.Visible;
                this.TextNotStatus.Visibility = Visibility.Collapsed;

                // ColorConverter parses the hex string into a Color; fresh brushes are created on
                // every status change.
                this.TextStatus.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                this.lbItemResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                this.TextStatus.Text = NormalLable;
            }
            else if (status == 1)
            {
                this.imgStatus.Source = new BitmapImage(
                    new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_status_suggest.png"));
                this.TextStatus.Visibility = Visibility.Visible;
                this.DplItemResult.Visibility = Visibility.Visible;
                this.TextNotStatus.Visibility = Visibility.Collapsed;
                this.TextStatus.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                this.lbItemResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2381F8"));
                this.TextStatus.Text = ProposalLable;
            }
            else if (status == 2)
            {
                this.imgStatus.Source = new BitmapImage(
                    new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_status_abnormal.png"));
                this.TextStatus.Visibility = Visibility.Visible;
                this.DplItemResult.Visibility = Visibility.Visible;
                this.TextNotStatus.Visibility = Visibility.Collapsed;
                this.TextStatus.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F55523"));
                this.lbItemResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F55523"));
                this.TextStatus.Text = RemindLable;
            }
            else if (status == 3)
            {
                this.imgStatus.Source = new BitmapImage(
                    new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_status_abnormal.png"));
                this.TextStatus.Visibility = Visibility.Visible;
                this.DplItemResult.Visibility = Visibility.Visible;
                this.TextNotStatus.Visibility = Visibility.Collapsed;
                this.TextStatus.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F55523"));
                this.lbItemResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F55523"));
                this.TextStatus.Text = ExceptionLable;
            }
            else if (status == -1)
            {
                // While checking, only TextNotStatus is visible, but TextStatus gets the same
                // label so the tooltip title set after the branches matches what is shown.
                this.imgStatus.Source = new BitmapImage(
                    new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_status_loading.png"));
                this.TextStatus.Visibility = Visibility.Collapsed;
                this.DplItemResult.Visibility = Visibility.Collapsed;
                this.TextNotStatus.Visibility = Visibility.Visible;
                this.TextNotStatus.Text = CheckingLable;
                this.TextStatus.Text = CheckingLable;
            }
            else
            {
                // Any value outside -1 to 3, such as 4 or -2, lands here and is shown as not
                // checked.
                this.imgStatus.Source = new BitmapImage(
                    new Uri("pack://application:,,,/SellaTro;component/Images/CBS6Images/ic_status_unkown.png"));
                this.TextStatus.Visibility = Visibility.Collapsed;
                this.DplItemResult.Visibility = Visibility.Collapsed;
                this.TextNotStatus.Visibility = Visibility.Visible;
                this.TextNotStatus.Text = NoCheck;
                this.TextStatus.Text = NoCheck;
            }
            // Runs after every branch, so the tooltip title always equals TextStatus.Text.
            this.comtextTooltip.LabTooltipTitle = this.TextStatus.Text;
        }

        /// <summary>
        /// 双击表示槽委托
        /// </summary>
        /// <param name="Tooptip"></param>
        public delegate void ItemDoubleClick(string Tooptip);

        /// <summary>
        /// 双击
        /// </summary>
        public event ItemDoubleClick ItemDoubleClickEvent;

        /// <summary>
        /// 鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover highlight; MouseLeave restores a transparent background, so these two handlers
            // must be changed together.
            this.BrdItem.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#EBECEF"));
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplItem_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.BrdItem.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void SplItem_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ClickCount is 2 on the second press of a double click; a single press (ClickCount 1)
            // does nothing here.
            if (e.ClickCount == 2)
            {
                // With no subscribers the event is null, and no call is made.
                if (ItemDoubleClickEvent != null)
                {
                    ItemDoubleClickEvent(this.TextTooltipDetail);
                }
            }
        }

        private void DplItemResult_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void DplItemResult_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void DplItemResult_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }
    }
}
