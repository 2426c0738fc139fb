/*
 * Shows the outcome of an upload as a success count, a failure count and one list row per file.
 * Successes are the server results with STATUS "1", and failures are all local files not counted
 * as successes. Local files with no result of the same name are listed first as STATUS "0"
 * placeholders, then every server result is appended in its own order.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SellaTro
{
    /// <summary>
    /// UploadResultWin.xaml 的交互逻辑
    /// </summary>
    public partial class UploadResultWin : Window
    {
        #region 构造方法
        public UploadResultWin(List<UploadFileResInfo> lstUploadFileResInfo, List<string> lstAllFile)
        {
            InitializeComponent();
            //国际化
            lbTitle.Content = CBSDll.LanguageStr.getLocalTrans("YCUI187");
            lbSuccess.Content = CBSDll.LanguageStr.getLocalTrans("YCUI185");
            lbFail.Content = CBSDll.LanguageStr.getLocalTrans("YCUI186");
            gvcFileName.Header = CBSDll.LanguageStr.getLocalTrans("YCUI184");
            gvcResult.Header = CBSDll.LanguageStr.getLocalTrans("YCUI188");

            // The failure count is derived, not counted. With three local files and results for a
            // (STATUS 1) and b (STATUS 0), success is 1 and failure is 3 - 1 = 2, which covers
            // both b and the file with no result.
            int iSuccessCount = lstUploadFileResInfo.FindAll(x => x.STATUS.Equals("1")).Count;
            lbSuccessVal.Content = iSuccessCount;
            lbFailVal.Content = lstAllFile.Count - iSuccessCount;
            foreach (string filePath in lstAllFile)
            {
                // Keeps the text after the last backslash; with no backslash, LastIndexOf gives -1
                // and the whole path is kept.
                int iIndex = filePath.LastIndexOf("\\");
                string fileName = filePath.Substring(iIndex + 1, filePath.Length - iIndex - 1);
                LogHelper.WriteInfoLog("fileName:" + fileName + ", file:" + filePath);
                // Matching is by exact, case-sensitive file name, and the first result with that
                // name wins.
                UploadFileResInfo oUploadFileResInfo = lstUploadFileResInfo.Find(x => x.FILNAM.Equals(fileName));
                if (null == oUploadFileResInfo)
                {
                    // Placeholder row so that files the server did not report still appear, marked
                    // STATUS 0 with zero size and index.
                    lvResultList.Items.Add(new UploadFileResInfo
                    {
                        FILNAM = fileName,
                        STATUS = "0",
                        FILIDX = 0,
                        FILNUM = "",
                        FILSIZ = 0,
                    });
                }
            }

            foreach (UploadFileResInfo oUploadFileResInfo in lstUploadFileResInfo)
            {
                lvResultList.Items.Add(oUploadFileResInfo);
            }
        }
        #endregion

        #region 窗口事件
        /// <summary>
        /// 窗口加载方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the borderless window be dragged by any press on it.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
