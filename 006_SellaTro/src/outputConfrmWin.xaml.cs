/*
 * Asks the user to confirm an export and choose a folder, then hands the answer back through
 * ResInfo for the caller to read after the window closes. Result is "0" for the close icon, "1"
 * for cancel and "2" for export; only export also fills Filepath from the folder box, which starts
 * at the desktop. The data constructor runs the parameterless one first, then parses a JSON list
 * of OutFileInfo into the grid and totals its counts. Empty input, an empty list or any parse
 * error falls back to a compact layout without the summary panel.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace SellaTro
{
    /// <summary>
    /// outputConfrmWin.xaml 的交互逻辑
    /// </summary>
    public partial class OutPutConfrmWin : Window
    {
        #region 属性
        /// <summary>
        /// The caller reads this after the window closes; the button handlers below are what write
        /// Result.
        /// </summary>
        public OutFileResInfo ResInfo
        {
            get { return resInfo; }
            set { resInfo = value; }
        }
        private OutFileResInfo resInfo = new OutFileResInfo();
        #endregion

        /// <summary>
        /// Set only by the folder dialog. Export reads txtSaveDir.Text instead, so the desktop
        /// default is used when no folder is picked.
        /// </summary>
        private string strFilePath = "";

        /// <summary>
        /// 构造方法
        /// </summary>
        public OutPutConfrmWin()
        {
            InitializeComponent();
            LanguageStr.ChangeLanguage_ContentControl1("WSPY007", lbTitle, Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSPY008", lbTotalT1, Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSPY009", lbTotalT2, Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSPY011", lbFileDir, Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSPY012", lbOut, Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSPY013", lbCancel, Dispatcher);
            
            // The desktop stays the export folder until the user picks another.
            string resultPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            txtSaveDir.Text = resultPath;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public OutPutConfrmWin(string strData) : this()
        {
            try
            {
                if (string.IsNullOrEmpty(strData))
                {
                    setTmepUI();
                }
                else
                {
                    List<OutFileInfo> lstInfo = JSONHelper.JSONToObject<List<OutFileInfo>>(strData);
                    if (lstInfo != null && lstInfo.Count > 0)
                    {
                        int iTolCnt = 0;
                        foreach (OutFileInfo item in lstInfo)
                        {
                            // Each TOLNUM must parse as an integer, so "3" and "5" give a total of
                            // 8. A value that fails to parse throws into the catch, which switches
                            // to the compact layout even though earlier items have already been
                            // changed.
                            iTolCnt += int.Parse(item.TOLNUM);//总笔数
                            // Once counted, each TOLNUM gets a unit suffix for display in the
                            // grid, so it is no longer numeric afterwards.
                            item.TOLNUM = item.TOLNUM + "笔";
                        }

                        lbTolCnt.Content = iTolCnt;
                        gdInfo.ItemsSource = lstInfo;
                    }
                    else
                    {
                        setTmepUI();
                    }
                }
            }
            catch (Exception ex)
            {
                setTmepUI();
                LogHelper.WriteExceptionLog("OutPutConfrmWin Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 无明细数据时的界面
        /// </summary>
        private void setTmepUI()
        {
            // Hides the summary panel, moves the folder row up and lowers the minimum height to
            // fit the shorter content.
            topPanel.Visibility = Visibility.Collapsed;
            pnlLocation.Margin = new Thickness(0, 40, 0, 20);
            this.MinHeight = 240;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            resInfo.Result = "0";
            this.Close();
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            resInfo.Result = "1";
            this.Close();
        }

        /// <summary>
        /// 拖动工具栏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dplHead_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 选择路径事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChoseDir_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //控件方式
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            // The WPF window handle is wrapped in OldWindow and passed as owner to the WinForms
            // folder dialog.
            System.Windows.Forms.IWin32Window win = new OldWindow((PresentationSource.FromVisual(this) as HwndSource).Handle);
            // Cancelling the dialog leaves the current folder text as it was.
            if (dialog.ShowDialog(win) == System.Windows.Forms.DialogResult.OK)
            {
                strFilePath = dialog.SelectedPath;
                txtSaveDir.Text = strFilePath;
            }

        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOut_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Filename is left empty; only the folder goes back, in Filepath.
            resInfo.Result = "2";
            resInfo.Filename = "";
            resInfo.Filepath = txtSaveDir.Text;
            Close();
        }
    }
}
