/*
 * Implements an input box that shows its caption label as a placeholder until text is present,
 * then swaps the label for the text box. The swap is driven by the Value setter, the enabled-state
 * handler, mouse down and mouse leave, while border and background colors follow hover and enabled
 * state. With InputType set to Num, the key, text-input and paste handlers reject non-digit input.
 * The caption is translated either through WorkThread, which marshals the result back via the
 * Dispatcher, or through LanguageStr with a supplied key.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// ComLabelTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class ComLabelTextBox : UserControl, IChangeLanguage
    {
        /// <summary>
        /// Setting true switches lbColor to the Mini color; setting false leaves lbColor as it is.
        /// </summary>
        public bool IsMini
        {
            get
            {
                return ismini;
            }
            set
            {
                ismini = value;
                if (ismini)
                {
                    lbColor = "#B1120D";
                }
            }
        }

        public event UsrTextChange UsrTextChangeEvent;
        public event LostFocusHandler LostFocusEvent;

        #region Param

        //是否为Mini版
        private bool ismini = false;
        //最后获取光标的时间
        private DateTime dtEnter;
        //聚焦时的Label的颜色
        private string lbColor = "#1B7CF8";

        #endregion

        public ComLabelTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string LabelText
        {
            set
            {
                LbTitle.Content = value;
            }
        }

        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            // Non-empty text hides the label and shows the box; null or empty does the reverse, so
            // the caption acts as a placeholder.
            set
            {
                TxtValue.Text = value;
                if (!string.IsNullOrEmpty(value))
                {
                    LbTitle.Visibility = Visibility.Hidden;
                    TxtValue.Visibility = Visibility.Visible;
                }
                else
                {
                    LbTitle.Visibility = Visibility.Visible;
                    TxtValue.Visibility = Visibility.Hidden;
                }
            }
            get
            {
                return this.TxtValue.Text;
            }
        }

        /// <summary>
        /// 文本类型
        /// </summary>
        public TextType InputType { set; get; }

        /// <summary>
        /// 文本变更委托
        /// </summary>
        public delegate void UsrTextChange();
        /// <summary>
        /// 失去光标时触发
        /// </summary>
        /// <param name="intput"></param>
        public delegate void LostFocusHandler(string intput);

        /// <summary>
        /// 控件可用状态变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When enabled, an empty box shows the label again, while a non-empty box is shown and
            // the label is left as it is. When disabled, the text box is hidden even if it holds
            // text, and the background turns grey.
            if (this.IsEnabled)
            {
                LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                if (string.IsNullOrEmpty(TxtValue.Text))
                {
                    LbTitle.Visibility = Visibility.Visible;
                    TxtValue.Visibility = Visibility.Hidden;
                }
                else
                {
                    TxtValue.Visibility = Visibility.Visible;
                }
            }
            else
            {
                brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F5F5F5"));
                LbTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
                TxtValue.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 控件的关键字
        /// </summary>
        public object KeyTag
        {
            set
            {
                this.LbTitle.Tag = value;
            }
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        public void ChangeLanguage()
        {
            // Translation runs only after a key has been stored through KeyTag. getStrByKey casts
            // that key to string, so KeyTag must hold a string or the cast throws.
            if (LbTitle.Tag != null)
            {
                WorkThread.SendWorkMessage(new InvokeWrok(this.getStrByKey), new object[] { this.LbTitle.Tag, LbTitle });
            }
        }

        /// <summary>
        /// 改变界面内容
        /// </summary>
        /// <param name="fp_key"></param>
        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1(fp_key, this.LbTitle, this.Dispatcher);
        }

        /// <summary>
        /// 翻译语言
        /// </summary>
        /// <param name="fp_objectArray"></param>
        private void getStrByKey(object[] fp_objectArray)
        {
            // The translation is fetched before Dispatcher.Invoke, and only the label assignment
            // is marshaled to the UI thread. The text gets " :" appended, so a translation "Name"
            // becomes "Name :".
            string t_Content = FMBaseDllBLL.TranslateMsgCode((string)fp_objectArray[0]);
            
            this.Dispatcher.Invoke(new Action(() =>
            {
                ((ContentControl)fp_objectArray[1]).Content = t_Content + " :";
            }));
        }

        /// <summary>
        /// 设置控件边线
        /// </summary>
        /// <param name="color"></param>
        public void SetbrdComBorderBrush(string color)
        {
            // color must be a string ColorConverter can parse, such as "#9FA5B6"; an unparsable
            // string makes ConvertFromString throw.
            brdCom.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        }

        /// <summary>
        /// 设置控件背景
        /// </summary>
        /// <param name="IsEnabled"></param>
        public void SetbdContentBackGround(bool IsEnabled)
        {
            if (IsEnabled)
            {
                brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            }
            else
            {
                brdCom.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F5F5F5"));
            }
        }

        /// <summary>
        /// 判断是否全为数字
        /// </summary>
        /// <param name="_string"></param>
        /// <returns></returns>
        private bool isNumberic(string _string)
        {
            // Null or empty returns false, so empty input counts as non-numeric. char.IsDigit
            // accepts any Unicode decimal digit, not only 0-9. For "12a" the loop returns false at
            // 'a'.
            if (string.IsNullOrEmpty(_string))
                return false;
            foreach (var c in _string)
            {
                if (!char.IsDigit(c))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 验证本地ip格式是否正确
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool IsIPAddress(string ip)
        {
            // 验证非法字符
            if (string.IsNullOrEmpty(ip) || ip.Length < 7 || ip.Length > 15)
            {
                return false;
            }
            // 正则表达式匹配和验证
            var reg = new Regex(@"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$", RegexOptions.IgnoreCase);
            return reg.IsMatch(ip);

        }

        /// <summary>
        /// 排除无效空格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked at the key level for Num. Other keys pass here and are filtered
            // later by PreviewTextInput.
            if (e.Key == Key.Space && InputType == TextType.Num)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 预览输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // For Num, each incoming text chunk must be all digits. Str and IP input passes
            // unfiltered, so IP format is checked only if a caller uses IsIPAddress.
            if (!isNumberic(e.Text) && InputType == TextType.Num)
            {
                e.Handled = true;
                return;
            }
            else
            {
                e.Handled = false;
                return;
            }
        }

        /// <summary>
        /// 粘贴校验
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Pasted text does not go through PreviewTextInput, so it needs this separate check.
            // For Num, a paste without string data is cancelled outright, and "12 34" is cancelled
            // because of the space.
            if (InputType != TextType.Num)
            {
                return;
            }
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!isNumberic(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// 文本类型
        /// </summary>
        public enum TextType
        {
            Str,
            Num,
            IP
        }

        /// <summary>
        /// 鼠标移入光标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            dtEnter = System.DateTime.Now;
            // TryFindResource combined with as yields null when BorderLineColor is missing or is
            // not a SolidColorBrush.
            brdCom.BorderBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        /// <summary>
        /// 鼠标离开光标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving restores the grey border and, for an empty box, the placeholder label,
            // undoing the swap made on mouse down.
            brdCom.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
            if (string.IsNullOrEmpty(TxtValue.Text))
            {
                LbTitle.Visibility = Visibility.Visible;
                TxtValue.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 控件点击时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere on the control reveals and focuses the text box. Marking the event
            // handled stops it from bubbling to parent elements.
            LbTitle.Visibility = Visibility.Hidden;
            TxtValue.Visibility = Visibility.Visible;
            TxtValue.Focus();
            e.Handled = true;
            brdCom.BorderBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        /// <summary>
        /// 文本变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This fires on every text change, including changes made through the Value setter.
            // Handlers receive no arguments and must read Value themselves.
            if (UsrTextChangeEvent != null)
            {
                UsrTextChangeEvent();
            }
        }
    }
}
