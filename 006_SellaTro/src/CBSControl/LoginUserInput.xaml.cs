/*
 * An account picker made of a combo box filled with user names, an icon that opens its drop-down,
 * and a translatable caption. BindUserName fills the list, and AccountText reads the combo box's
 * current Text.
 */
using SellaTro.CBSDll;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// LoginUserInput.xaml 的交互逻辑
    /// </summary>
    public partial class LoginUserInput : UserControl
    {
        public string AccountText
        {
            get
            {
                return comboBox1.Text;
            }
        }

        public string LabelTip
        {
            set
            {
                lblUsr.Content = value;
            }
        }

        public LoginUserInput()
        {
            InitializeComponent();
        }

        public void BindUserName(string[] strName)
        {
            try
            {
                // Runs through the Dispatcher so callers on other threads can fill the list;
                // Dispatcher.Invoke blocks until the work is done and passes exceptions back to
                // the catch below.
                this.Dispatcher.Invoke(() =>
                {
                    comboBox1.Items.Clear();
                    foreach (var item in strName)
                    {
                        ComboBoxItem v_item = new ComboBoxItem();
                        v_item.Content = item;
                        comboBox1.Items.Add(v_item);
                    }

                    // Preselects the first name in the list; an empty array leaves nothing
                    // selected.
                    if (comboBox1.Items.Count > 0)
                        comboBox1.SelectedIndex = 0;
                });

            }
            catch (Exception ex)
            {
                // A failure, such as a null array after the list was already cleared, is shown in
                // a message box rather than thrown.
                MsgBox.Show(3, "WSMB001", false, ex.Message);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            comboBox1.IsDropDownOpen = true;
        }

        public void setFocus()
        {
            comboBox1.Focus();
        }

        public void ChangeLanguage(string fp_key)
        {
            LanguageStr.ChangeLanguage_ContentControl1("WSLG005", lblUsr, this.Dispatcher);
        }
    }
}
