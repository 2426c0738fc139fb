/*
 * Input box whose watermark label swaps with a text box. A mouse press or setFocus hides the label
 * and focuses the box. Losing focus, leaving the mouse, or calling SetLostFocus brings the label
 * back only if the box is empty. The host sets the border colour through setErrorBorder and
 * setNomorBorder, and the focus-loss path resets it. Clicking lblGerVerCod raises
 * GetVerCodeClickEvent.
 */
using CefSharp;
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// UcVerCod.xaml 的交互逻辑
    /// </summary>
    public partial class UcVerCod : UserControl
    {
        public UcVerCod()
        {
            InitializeComponent();
        }

        public delegate void VerCodTextChange();
        public event VerCodTextChange VerCodTextChangeEvent;

        public delegate void GetVerCodeClick();
        public event GetVerCodeClick GetVerCodeClickEvent;

        /// <summary>
        /// Reads and writes lblVerCod's content directly, so the watermark is whatever object the
        /// host assigns.
        /// </summary>
        public Object WaterMarkContent
        {
            get
            {
                return lblVerCod.Content;
            }
            set
            {
                lblVerCod.Content = value;
            }
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box shows the watermark again, while typed text stays visible. In both
            // cases the border resets to the normal colour, overriding an error border set by
            // setErrorBorder.
            if (String.IsNullOrEmpty(txtVerCodInput.Text))
            {
                lblVerCod.Visibility = Visibility.Visible;
                txtVerCodInput.Visibility = Visibility.Hidden;
            }
            bdInput.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LogHelper.WriteDEBUGLog("UserControl_MouseDownInput");
            //当获得鼠标按下时，显示文本框，并设置文本框获得焦点
            lblVerCod.Visibility = Visibility.Hidden;
            txtVerCodInput.Visibility = Visibility.Visible;
            txtVerCodInput.Focus();

            // Marking the press handled stops it from bubbling further up the element tree.
            e.Handled = true;
        }

        /// <summary>
        /// 验证错误提示
        /// </summary>
        public void setErrorBorder()
        {
            bdInput.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F44B3B"));
        }

        /// <summary>
        /// 校验成功时的提示颜色
        /// </summary>
        /// 
        public void setNomorBorder()
        {
            bdInput.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9FA5B6"));
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving with the mouse runs the same reset as focus loss, so an empty box reverts to
            // the watermark even though the text box may still hold keyboard focus.
            UserControl_LostFocus(sender, null);
        }

        private void txtVerCodInput_LostFocus(object sender, RoutedEventArgs e)
        {
            // Nulls are passed because UserControl_LostFocus uses neither argument.
            UserControl_LostFocus(null, null);
        }

        public void InitLanguage()
        {
        }
        public void setFocus()
        {
            //当获得鼠标按下时，显示文本框，并设置文本框获得焦点
            lblVerCod.Visibility = Visibility.Hidden;
            txtVerCodInput.Visibility = Visibility.Visible;
            txtVerCodInput.Focus();
        }
        public void SetLostFocus()
        {
            // Unlike the focus-loss handler, this leaves the border colour unchanged.
            if (String.IsNullOrEmpty(txtVerCodInput.Text))
            {
                lblVerCod.Visibility = Visibility.Visible;
                txtVerCodInput.Visibility = Visibility.Hidden;
            }
        }

        private void txtVerCodInput_TextChanged(object sender, TextChangedEventArgs e)
        {
  
        }

        private void lblGerVerCod_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (GetVerCodeClickEvent != null)
            {
                GetVerCodeClickEvent();
            }
        }
    }
}
