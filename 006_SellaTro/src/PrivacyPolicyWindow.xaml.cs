/*
 * Shows the privacy policy prompt and reports the user's choice to the caller through
 * OnPolicyResult as (isExit, isAgree, isDefaultAgree). The PDF path is resolved once in the
 * constructor and passed to the detail and confirm windows. Agreeing raises the event with isExit
 * false. Declining opens PolicyConfirmWindow, and only its exit path raises isExit true. Buttons
 * set CloseReason before Close, so Window_Closing raises the event only for closes no button
 * started, such as the title bar or the confirm window closing its owner.
 */
using System;
using System.Reflection;
using System.Windows;
using SellaTro;
using SellaTro.CBSDll;
using System.IO;

namespace SellaTro
{
    public partial class PrivacyPolicyWindow : Window
    {
        /// <summary>
        /// 隐私政策结果回调：调用方通过该委托获取用户操作结果
        /// isExit：是否退出软件（true=退出，false=继续使用）
        /// isAgree：是否勾选同意隐私政策
        /// </summary>
        public event PolicyResultHandler OnPolicyResult;
        /// <summary>
        /// A button path sets this before Close. Window_Closing raises OnPolicyResult only while it
        /// is still None, so a button-driven close does not raise the event a second time.
        /// </summary>
        private CloseReason _closeReason = CloseReason.None;
        private readonly string _pdfFilePath; // 隐私政策PDF文件路径（EXE同级）

        public PrivacyPolicyWindow()
        {
            InitializeComponent();
            // Null when the directory or the file cannot be found. LinkPolicy_Click and
            // PolicyConfirmWindow check for null and show an error instead of opening the PDF.
            _pdfFilePath = GetPDFFilePath();
            LoadLanguageText();
        }

        /// <summary>
        /// 获取PDF文件路径（EXE同级）
        /// </summary>
        private string GetPDFFilePath()
        {
            try
            {
                // The path comes from the executing assembly's location, so Agreement.pdf must sit
                // in the same folder as the assembly that contains this class.
                string exeDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(exeDir))
                {
                    LogHelper.WriteExceptionLog("获取EXE目录失败");
                    return null;
                }

                string pdfPath = Path.Combine(exeDir, "Agreement.pdf");
                if (!File.Exists(pdfPath))
                {
                    LogHelper.WriteExceptionLog("PDF文件不存在：" + pdfPath);
                    return null;
                }

                LogHelper.WriteDEBUGLog("找到PDF文件：" + pdfPath);
                return pdfPath;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("获取文件路径异常：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 加载多语言文案（从CBSDll.LanguageStr获取指定key的翻译）
        /// </summary>
        private void LoadLanguageText()
        {
            string linkText = LanguageStr.getLocalTrans("YCUI217");

            // 标题文案：对应程序明细YCUI210
            TxtCustomTitle.Text = LanguageStr.getLocalTrans("YCUI210");
            // 正文第一行：对应程序明细YCUI211
            TxtContent1.Text = LanguageStr.getLocalTrans("YCUI211");
            // 正文第二行：对应程序明细YCUI212
            TxtContent2.Text = LanguageStr.getLocalTrans("YCUI212");
            // 正文第三行：“我已认真阅读并同意用户及隐私政策”
            RunContent3Prefix.Text = LanguageStr.getLocalTrans("YCUI213");

            RunLinkText.Text = linkText;
            RunContent3Suffix.Text = LanguageStr.getLocalTrans("YCUI224");
            // 复选框文案：对应程序明细YCUI214
            ChkDefaultAgree.Content = LanguageStr.getLocalTrans("YCUI214");

            // 按钮文案：同意按钮YCUI215，不同意退出按钮YCUI216
            BtnAgree.Content = LanguageStr.getLocalTrans("YCUI215");
            BtnDisagree.Content = LanguageStr.getLocalTrans("YCUI216");
        }

        /// <summary>
        /// 点击链接
        /// </summary>
        private void LinkPolicy_Click(object sender, RoutedEventArgs e)
        {
            // 防护：路径为空则提示错误，不弹窗
            if (string.IsNullOrEmpty(_pdfFilePath))
            {
                MessageBox.Show(LanguageStr.getLocalTrans("YCEC022"), "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // 打开详情弹窗
            PolicyDetailWindow detailWindow = new PolicyDetailWindow(_pdfFilePath) { Owner = this };
            detailWindow.ShowDialog();
        }

        /// <summary>
        /// 点击“我已认真阅读并同意用户及隐私政策”按钮
        /// </summary>
        private void BtnAgree_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and an indeterminate checkbox counts as unchecked. The
            // checkbox only feeds isDefaultAgree. Agreeing reports isAgree true whether or not it
            // is ticked.
            bool isDefaultAgree = ChkDefaultAgree.IsChecked ?? false;
            LogHelper.WriteDEBUGLog($"用户同意隐私政策，复选框状态：{isDefaultAgree}");
            // Set before the event and Close, so Window_Closing skips its own callback for this
            // close.
            _closeReason = CloseReason.UserAgreed;

            OnPolicyResult?.Invoke(isExit: false, isAgree: true, isDefaultAgree: isDefaultAgree);
            Close();
        }

        /// <summary>
        /// 点击“不同意并退出软件”按钮
        /// </summary>
        private void BtnDisagree_Click(object sender, RoutedEventArgs e)
        {
            PolicyConfirmWindow confirmWin = new PolicyConfirmWindow(_pdfFilePath) { Owner = this };
            // PolicyConfirmWindow raises this only from its exit button, and always with isExit
            // true. Choosing Continue raises nothing, and this window stays open.
            confirmWin.OnConfirmResult += (bool isExit, bool isAgree) =>
            {
                if (isExit)
                {
                    bool isDefaultAgree = ChkDefaultAgree.IsChecked ?? false;
                    _closeReason = CloseReason.UserDisagreed;

                    OnPolicyResult?.Invoke(isExit: true, isAgree: false, isDefaultAgree: isDefaultAgree);
                    Close();
                }
            };
            // Blocks until the confirm window closes. By then this window may already be closed,
            // either through the handler above or through the confirm window's OnClosed closing
            // its owner.
            confirmWin.ShowDialog();
        }

        /// <summary>
        /// 窗口关闭拦截逻辑：
        /// 1. 用户点击按钮：直接关闭，不重复触发回调
        /// 2. 系统强制关闭：通知调用方退出→完成关闭
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 用户操作场景：已标记关闭原因，直接放行
            if (_closeReason != CloseReason.None)
            {
                return;
            }

            // 系统强制关闭场景：通知调用方退出→完成关闭
            bool isDefaultAgree = ChkDefaultAgree.IsChecked ?? false;
            // The reason is set before the event is raised, so any Close call made from a
            // subscriber finds a reason already set. Closing is never cancelled, and the caller is
            // told about the exit, with the current checkbox state, before the window is gone.
            _closeReason = CloseReason.SystemClosing;
            OnPolicyResult?.Invoke(isExit: true, isAgree: false, isDefaultAgree: isDefaultAgree);
        }

        /// <summary>
        /// 窗口关闭后
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// 隐私政策回调委托
        /// </summary>
        /// <param name="isExit">是否退出软件 true=退出 false=继续</param>
        /// <param name="isAgree">是否勾选同意 true=已同意 false=未同意</param>
        public delegate void PolicyResultHandler(bool isExit, bool isAgree, bool isDefaultAgree);

        /// <summary>
        /// 标识窗口关闭原因，精准区分关闭场景
        /// </summary>
        private enum CloseReason
        {
            /// <summary>未触发关闭（初始默认）</summary>
            None,
            /// <summary>用户点击“同意隐私政策”按钮</summary>
            UserAgreed,
            /// <summary>用户点击“不同意并退出”按钮</summary>
            UserDisagreed,
            /// <summary>系统强制关闭（Alt+F4/任务栏右键关闭）</summary>
            SystemClosing
        }
    }
}
