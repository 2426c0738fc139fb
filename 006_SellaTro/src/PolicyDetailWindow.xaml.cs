/*
 * Shows a policy PDF for reading inside a WinForms PdfiumViewer control hosted in WPF. The
 * constructor loads the file at once. If the file is missing or loading throws, it shows an error
 * and arranges for the window to close as soon as it has loaded. While the window is open, the
 * file carries the ReadOnly attribute, and the viewer hides its toolbar, bookmarks and context
 * menu and swallows Ctrl+S, Ctrl+P and Ctrl+C. OnClosed disposes the document and stream, then
 * resets the file attributes.
 */
using SellaTro.CBSDll;
using PdfiumViewer;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SellaTro
{
    public partial class PolicyDetailWindow : Window
    {
        private readonly string _pdfFilePath;
        private System.Windows.Forms.Panel _pdfContainer;
        private PdfViewer _pdfViewer;
        /// <summary>
        /// The stream stays open for as long as the document is shown. OnClosed closes it only
        /// after the document is disposed.
        /// </summary>
        private Stream _pdfStream;

        public PolicyDetailWindow(string pdfFilePath)
        {
            InitializeComponent();
            _pdfFilePath = pdfFilePath;
            LoadLanguageText();
            // Runs in the constructor. On a missing file or load error, the window closes once it
            // has loaded.
            LoadPDFWithPdfiumViewer();
        }

        private void LoadLanguageText()
        {
            TxtCustomTitle.Text = CBSDll.LanguageStr.getLocalTrans("YCUI210");
            BtnRead.Content = CBSDll.LanguageStr.getLocalTrans("YCUI218");
        }

        private void LoadPDFWithPdfiumViewer()
        {
            try
            {
                if (!File.Exists(_pdfFilePath))
                {
                    MessageBox.Show(CBSDll.LanguageStr.getLocalTrans("YCEC022"), "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Close is deferred to Loaded instead of being called from the constructor.
                    // The caller's ShowDialog then opens the window, and it closes itself at once,
                    // so ShowDialog returns right away.
                    Loaded += (s, args) => Close();
                    return;
                }

                // Replaces all of the file's attributes with ReadOnly while the PDF is shown.
                // OnClosed sets them to Normal when the window closes.
                File.SetAttributes(_pdfFilePath, FileAttributes.ReadOnly);

                TxtLoading.Visibility = Visibility.Visible;
                // 初始化PDF容器
                _pdfContainer = new System.Windows.Forms.Panel { Dock = System.Windows.Forms.DockStyle.Fill };
                _pdfViewer = new PdfViewer
                {
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    ShowToolbar = false,  // 隐藏工具栏
                    ShowBookmarks = false  // 隐藏书签
                };

                // 禁用右键菜单
                _pdfViewer.ContextMenu = new System.Windows.Forms.ContextMenu();
                _pdfContainer.Controls.Add(_pdfViewer);

                // 绑定到窗口面板
                FormsHost.Child = _pdfContainer;

                // 加载PDF文件流（只读模式）
                _pdfStream = new FileStream(_pdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // FileShare.ReadWrite lets other handles read or write the file while this stream
                // is open. Any exception from loading goes to the catch block, which hides the
                // loading text, reports the message and closes the window once loaded.
                PdfDocument document = PdfDocument.Load(_pdfStream);
                _pdfViewer.Document = document;
                _pdfViewer.ZoomMode = PdfViewerZoomMode.FitWidth; // 适配宽度
                TxtLoading.Visibility = Visibility.Collapsed;

                // 禁用 CTRL+S / CTRL+P / CTRL+C 快捷键
                _pdfViewer.KeyDown += PdfViewer_KeyDown;
                _pdfViewer.KeyPress += PdfViewer_KeyPress;
            }
            catch (Exception ex)
            {
                TxtLoading.Visibility = Visibility.Collapsed;
                MessageBox.Show(CBSDll.LanguageStr.getLocalTrans("YCEC023") + "\n" + ex.Message, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                Loaded += (s, args) => Close();
            }
        }

        /// <summary>
        /// 禁用 CTRL+S（保存）、CTRL+P（打印）、CTRL+C（复制）
        /// </summary>
        private void PdfViewer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the Control flag is checked, so combinations such as Ctrl+Shift+S are blocked
            // too. Ctrl with any other key passes through.
            if (e.Control) // 检查是否按下 CTRL
            {
                if (e.KeyCode == System.Windows.Forms.Keys.S ||  // CTRL+S
                    e.KeyCode == System.Windows.Forms.Keys.P ||  // CTRL+P
                    e.KeyCode == System.Windows.Forms.Keys.C)   // CTRL+C
                {
                    e.SuppressKeyPress = true;  // 阻止按键事件冒泡
                    e.Handled = true;           // 标记为已处理
                }
            }
        }

        private void PdfViewer_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        // 关闭按钮
        private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        // 我已查阅按钮
        private void BtnRead_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        // 窗口关闭时释放所有资源
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // 释放PDF资源
            if (_pdfViewer?.Document != null)
            {
                // The document is disposed and the viewer's reference cleared before the stream
                // under it is closed.
                _pdfViewer.Document.Dispose();
                _pdfViewer.Document = null;
            }

            // 关闭文件流
            if (_pdfStream != null)
            {
                _pdfStream.Close();
                _pdfStream.Dispose();
                _pdfStream = null;
            }

            // 取消PDF文件的只读属性，保留完整文件
            if (File.Exists(_pdfFilePath))
            {
                try
                {
                    // This runs only if the file still exists. Any failure while resetting the
                    // attribute is ignored, so closing carries on.
                    File.SetAttributes(_pdfFilePath, FileAttributes.Normal);
                }
                catch { /* 忽略属性修改异常 */ }
            }
        }
    }
}
