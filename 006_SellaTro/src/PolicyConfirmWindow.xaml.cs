/*
 * Shows a modal confirmation for a user who declined the privacy policy, offering to continue,
 * read the policy PDF, or exit. Each button records a CloseReason before closing, and OnClosed
 * reads that reason. After Exit, or after a close with no button pressed, OnClosed also closes the
 * owner when it is a PrivacyPolicyWindow. Continue closes only this window.
 */
using System;
using System.Windows;

namespace SellaTro
{
    /// <summary>
    /// 隐私政策确认窗口（备选方案2：自定义弹窗确认）
    /// </summary>
    public partial class PolicyConfirmWindow : Window
    {
        /// <summary>
        /// 确认结果回调：isExit-是否退出软件；isAgree-是否同意隐私政策
        /// </summary>
        public event ConfirmResultHandler OnConfirmResult;
        /// <summary>
        /// Stays None until a button handler or Window_Closing sets it. OnClosed reads it to decide
        /// whether the owner closes too.
        /// </summary>
        private CloseReason _closeReason = CloseReason.None;
        private readonly string _pdfFilePath;

        public PolicyConfirmWindow(string pdfFilePath)
        {
            InitializeComponent();
            _pdfFilePath = pdfFilePath;
            LoadLanguageText();
            SetBtnWidth();
        }

        /// <summary>
        /// 加载多语言文案
        /// </summary>
        private void LoadLanguageText()
        {
            string linkText = CBSDll.LanguageStr.getLocalTrans("YCUI217");
            TxtCustomTitle.Text = CBSDll.LanguageStr.getLocalTrans("YCUI219");
            RunContentPrefix.Text = CBSDll.LanguageStr.getLocalTrans("YCUI220");
            RunLinkText.Text = linkText;
            RunContentSuffix.Text = CBSDll.LanguageStr.getLocalTrans("YCUI221");
            BtnContinue.Content = CBSDll.LanguageStr.getLocalTrans("YCUI222");
            BtnExit.Content = CBSDll.LanguageStr.getLocalTrans("YCUI223");
        }

        private void SetBtnWidth()
        {
            // English gets a wider Continue button (120 rather than 90). Every other language code
            // takes the narrower width.
            if (CBSDll.SysCom.m_languageCode == CBSDll.SysCom.LANG_CODE_EN)
            {
                BtnContinue.Width = 120;
            }
            else
            {
                BtnContinue.Width = 90;
            }
        }

        /// <summary>
        /// 点击链接
        /// </summary>
        private void LinkPolicy_Click(object sender, RoutedEventArgs e)
        {
            // This is set before the PDF opens. If this window is later closed from the title bar,
            // Window_Closing finds a reason already set, and OnClosed treats the close like
            // Continue, leaving the owner open.
            _closeReason = CloseReason.UserContinue;
            OpenPolicyDetail();
        }

        /// <summary>
        /// 点击继续
        /// </summary>
        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            _closeReason = CloseReason.UserContinue;
            Close();
        }

        /// <summary>
        /// 打开隐私政策详情窗口查阅PDF
        /// </summary>
        private void OpenPolicyDetail()
        {
            // 防护：路径为空则提示错误，不弹窗
            if (string.IsNullOrEmpty(_pdfFilePath))
            {
                MessageBox.Show(CBSDll.LanguageStr.getLocalTrans("YCEC022"), "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // 打开详情弹窗
            PolicyDetailWindow detailWindow = new PolicyDetailWindow(_pdfFilePath) { Owner = this.Owner };

            // The detail window is owned by this window's owner, not by this window. ShowDialog
            // blocks until the PDF window closes.
            detailWindow.ShowDialog();
        }

        /// <summary>
        /// 点击退出软件
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            _closeReason = CloseReason.UserExit;
            // The event is raised before Close, while this window is still open. A
            // PrivacyPolicyWindow subscriber closes itself inside this call, and OnClosed
            // afterwards calls Close on that owner again.
            OnConfirmResult?.Invoke(isExit: true, isAgree: false);
            Close();
        }

        /// <summary>
        /// 窗口关闭事件：未主动操作时判定为系统关闭
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 用户已主动操作（退出/继续），直接关闭，不触发额外逻辑
            if (_closeReason != CloseReason.None)
            {
                return;
            }

            // 未主动操作，标记为系统关闭并继续关闭
            _closeReason = CloseReason.SystemClosing;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // With SystemClosing, closing the owner makes PrivacyPolicyWindow's Window_Closing
            // find no reason set, so it reports an exit to its caller. Dismissing this dialog
            // without a button therefore ends the policy flow like Exit does.
            if (_closeReason == CloseReason.UserExit || _closeReason == CloseReason.SystemClosing)
            {
                (this.Owner as PrivacyPolicyWindow)?.Close();
            }
        }

        /// <summary>
        /// 对话框结果回调委托：由二级代码（上级隐私政策窗口）订阅
        /// </summary>
        /// <param name="isExit">是否退出软件 true=退出 false=继续</param>
        /// <param name="isAgree">是否勾选同意 true=已同意 false=未同意</param>
        public delegate void ConfirmResultHandler(bool isExit, bool isAgree);

        /// <summary>
        /// 标识窗口关闭原因，精准区分关闭场景
        /// </summary>
        private enum CloseReason
        {
            /// <summary>
            /// 未触发关闭（初始默认）
            /// </summary>
            None,
            /// <summary>
            /// 用户点击退出按钮
            /// </summary>
            UserExit,
            /// <summary>
            /// 用户点击继续按钮
            /// </summary>
            UserContinue,
            /// <summary>
            /// 系统强制关闭
            /// </summary>
            SystemClosing
        }
    }
}
