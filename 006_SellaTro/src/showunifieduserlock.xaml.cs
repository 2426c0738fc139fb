/*
 * Semi-transparent overlay placed over the main window's lock area. Once loaded, it opens LoginYZ
 * modally with itself as owner, copies LoginYZ's dialog result into its own DialogResult, and
 * closes.
 */
using SellaTro.CBSControl.CBS6Control;
using SellaTro.Entity;
using System.Windows;
using System.Windows.Controls;

namespace SellaTro
{
    /// <summary>
    /// ShowUnifiedUserLock.xaml 的交互逻辑
    /// </summary>
    public partial class ShowUnifiedUserLock : Window
    {
        private MainFromSize _mainFromSize;
        private string mbStrThis;
        private string szMblFlgThis;
        private MainFrm mainFrmThis;
        /// <summary>
        /// 控制转账是否显示授权码验证界面
        /// </summary>
        private bool _bShowAuthDlg = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ShowUnifiedUserLock(string mbStr, string szMblFlg, MainFrm mainFrm, MainFromSize mainFromSize, bool isUpdate = false)
        {
            InitializeComponent();
            _mainFromSize = mainFromSize;
            // isUpdate is passed on to LoginYZ as its third argument.
            this._bShowAuthDlg = isUpdate;

            // tLockArea holds left, top, width and height at indices 0 to 3; the background image
            // is sized to the same area.
            this.Left = mainFromSize.tLockArea[0];
            this.Top = mainFromSize.tLockArea[1];
            this.Width = mainFromSize.tLockArea[2];
            this.Height = mainFromSize.tLockArea[3];
            this.img_bg2.Width = mainFromSize.tLockArea[2];
            this.img_bg2.Height = mainFromSize.tLockArea[3];
            this.AllowsTransparency = true;
            this.Opacity = 0.6;
            this.Owner = mainFrm;
            this.mbStrThis = mbStr;
            this.szMblFlgThis = szMblFlg;
            this.mainFrmThis = mainFrm;
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoginYZ loginModel = new LoginYZ(this.mbStrThis, this.szMblFlgThis, this._bShowAuthDlg);

            //验证界面的Owner是当前的遮罩界面
            loginModel.Owner = this;
            // WPF only allows DialogResult on a window opened with ShowDialog, so this overlay
            // must be shown modally; the caller then gets LoginYZ's result.
            this.DialogResult = loginModel.ShowDialog();
            this.Close();
        }
    }
}
