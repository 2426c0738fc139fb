/*
 * One row of the payment popup: assigning RealPayInfo fills the state text, state icon, amount and
 * company from the record, with the state code choosing the icon and whether the wait time is
 * prefixed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SellaTro.CBSDll;
using SellaTro.Entity;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// RealPayItem.xaml 的交互逻辑
    /// </summary>
    public partial class RealPayItem : UserControl
    {
        /// <summary>
        /// Stored even when null, but a null value leaves the texts and icon showing the previous
        /// record.
        /// </summary>
        RealPay realPayInfo;
        public RealPay RealPayInfo
        {
            get { return realPayInfo; }
            set
            {
                if (value != null)
                {
                    txtStateName.Text = value.PayStateName;
                    // Codes "1" and "2" show the state name alone; "3" and every other code, "0"
                    // included, put PayWaiteTime in front of it.
                    if (value.PayStateCode == "1")
                    {
                        Img_State.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/SellaTro;component/Images/ic_payback_success.png", System.UriKind.Absolute));
                    }
                    else if (value.PayStateCode == "2")
                    {
                        Img_State.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/SellaTro;component/Images/ic_payback_failure.png", System.UriKind.Absolute));
                    }
                    else if (value.PayStateCode == "3")
                    {
                        // The two strings are joined with no separator, so any spacing must
                        // already be in the data.
                        txtStateName.Text = value.PayWaiteTime + value.PayStateName;
                        Img_State.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/SellaTro;component/Images/ic_payback_queue.png", System.UriKind.Absolute));
                    }
                    else
                    {
                        txtStateName.Text = value.PayWaiteTime + value.PayStateName;
                        Img_State.Source = new BitmapImage(new System.Uri(@"pack://application:,,,/SellaTro;component/Images/ic_payback_wait.png", System.UriKind.Absolute));
                    }
                    txtPayAmount.Text = value.PayAmount;
                    txtPayCompany.Text = value.PayCompany;
                }
                realPayInfo = value;
            }
        }

        public RealPayItem()
        {
            InitializeComponent();
        }
    }
}
