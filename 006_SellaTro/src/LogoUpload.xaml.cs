/*
 * A WPF window for choosing a project, picking a local image as that project's logo, previewing it
 * on several colored panels and sending it for upload. Picking a project stores its code in proNo
 * and queues DownLogo. DownLogo fetches the project's current logo into a local Logo folder,
 * reusing a file already found there, and shows it through bindLogo; when the project has no logo
 * it resets the panels through delLogo. addLogo loads a user-chosen file into the same previews
 * and records its path in selectedFilePath. The confirm button queues UploadLogo with proNo,
 * selectedFilePath and a Y/N flag taken from the two selection markers, and IsUploading blocks a
 * second upload until the result comes back on the dispatcher.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// LogoUpload.xaml 的交互逻辑
    /// </summary>
    public partial class LogoUpload : Window
    {
        /// <summary>
        /// Set on the UI thread when an upload is queued and cleared in UploadLogo's dispatcher
        /// callbacks, so bdSure refuses a second upload while one is pending.
        /// </summary>
        private bool IsUploading;
        /// <summary>
        /// Path of the image last picked in addLogo. It is empty after delLogo or a successful
        /// upload, and it is handed to UploadPrjLogo as the file to send.
        /// </summary>
        private string selectedFilePath = "";
        public LogoUpload()
        {
            InitializeComponent();
            // Label texts are applied from language keys after InitializeComponent has created the
            // named controls.
            InitLanguage();
        }

        public void InitLanguage()
        {
            // Each call takes a text key and a content control; lbAddImg and the four color-panel
            // labels share one key.
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH006", this.lbTitle, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH010", this.lbAddImg, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH010", this.lbDarkBlue, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH010", this.lbGray, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH010", this.lbGreen, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH010", this.lbPurple, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH011", this.lbPreview, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH012", this.lbTip, this.Dispatcher);
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSSH013", this.lbSelPro, this.Dispatcher);
        }

        /// <summary>
        /// 挪动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is held down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            addLogo();
        }

        /// <summary>
        /// Shared by the add image and the edit icon. A cancelled dialog or an empty file name
        /// leaves the current logo and selectedFilePath untouched.
        /// </summary>
        private void addLogo()
        {
            OpenFileDialog selectedFileDialog = new OpenFileDialog();
            string filter = "*.bmp;*.png;*.gif;*.jpg|*.bmp;*.png;*.gif;*.jpg";
            selectedFileDialog.Filter = filter;
            selectedFileDialog.Multiselect = false;
            // With DereferenceLinks off, choosing a shortcut returns the shortcut's own path
            // rather than its target.
            selectedFileDialog.DereferenceLinks = false;
            if (selectedFileDialog.ShowDialog() == true && (selectedFileDialog.FileName != null && selectedFileDialog.FileName != ""))
            {
                FileInfo fi = new FileInfo(selectedFileDialog.FileName);
                // 4194304 bytes is 4 × 1024 × 1024, so files over 4 MiB are rejected with a
                // message and nothing else changes; a file of exactly 4 MiB passes.
                if (fi.Length > 4194304L)
                {
                    MsgBox.Show(2, "WSMB001", true, "WSSH024", this, true);
                    return;
                }
                selectedFilePath = selectedFileDialog.FileName;
                BitmapImage newBitmapImage = new BitmapImage();
                newBitmapImage.BeginInit();
                // The image is decoded from the stream the dialog opens rather than from the path;
                // Multiselect is off, so index 0 is the single chosen file.
                newBitmapImage.StreamSource = selectedFileDialog.OpenFiles()[0];
                newBitmapImage.EndInit();

                bindLogo(newBitmapImage);
            }
        }

        /// <summary>
        /// Shows one bitmap in the main slot and in each of the four colored preview panels,
        /// swapping each panel's placeholder label for the image. Used both for a locally picked
        /// file and for a logo downloaded in DownLogo; it does not touch selectedFilePath.
        /// </summary>
        private void bindLogo(BitmapImage newBitmapImage)
        {
            imgSelected.Source = newBitmapImage;
            imgSelected.Visibility = Visibility.Visible;
            imgAdd.Visibility = Visibility.Hidden;
            lbAddImg.Visibility = Visibility.Hidden;
            // Showing imgLogoState and hiding imgDefualtSelected marks the bound logo as the
            // selected option, which bdSure reads later.
            imgLogoState.Visibility = Visibility.Visible;
            dpnAdd.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#1B90E8");
            imgDefualtSelected.Visibility = Visibility.Hidden;

            pnlGray.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#8097B9");
            lbGray.Visibility = Visibility.Hidden;
            imgGray.Source = newBitmapImage;
            imgGray.Visibility = Visibility.Visible;

            pnlGreen.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#335759");
            lbGreen.Visibility = Visibility.Hidden;
            imgGreen.Source = newBitmapImage;
            imgGreen.Visibility = Visibility.Visible;

            pnlPurple.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#6380C2");
            lbPurple.Visibility = Visibility.Hidden;
            imgPurple.Source = newBitmapImage;
            imgPurple.Visibility = Visibility.Visible;

            pnlDarkBlue.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#26507C");
            lbDarkBlue.Visibility = Visibility.Hidden;
            imgDarkBlue.Source = newBitmapImage;
            imgDarkBlue.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns the window to its empty state: clears selectedFilePath, puts one shared
        /// image-brush background on the add panel and all four previews, and shows the placeholder
        /// labels again.
        /// </summary>
        private void delLogo()
        {
            selectedFilePath = "";
            ImageBrush imgBrush = new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/lineborder.png", UriKind.Absolute))
            };
            imgSelected.Visibility = Visibility.Hidden;
            imgAdd.Visibility = Visibility.Visible;
            lbAddImg.Visibility = Visibility.Visible;
            imgLogoState.Visibility = Visibility.Hidden;
            dpnAdd.Background = imgBrush;
            // The hover mask is hidden as well, because dpnAdd_MouseEnter only shows it while a
            // logo is bound.
            pnlMask.Visibility = Visibility.Hidden;
            // With imgAdd visible again, bdSure refuses to upload until a new image is bound.
            imgDefualtSelected.Visibility = Visibility.Visible;

            pnlGray.Background = imgBrush;
            lbGray.Visibility = Visibility.Visible;
            imgGray.Visibility = Visibility.Hidden;

            pnlGreen.Background = imgBrush;
            lbGreen.Visibility = Visibility.Visible;
            imgGreen.Visibility = Visibility.Hidden;

            pnlPurple.Background = imgBrush;
            lbPurple.Visibility = Visibility.Visible;
            imgPurple.Visibility = Visibility.Hidden;

            pnlDarkBlue.Background = imgBrush;
            lbDarkBlue.Visibility = Visibility.Visible;
            imgDarkBlue.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 鼠标悬停凸显编辑删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpnAdd_MouseEnter(object sender, MouseEventArgs e)
        {
            // lbAddImg is hidden only while a logo is bound, so the edit/delete mask appears only
            // over an actual logo.
            if (lbAddImg.Visibility != Visibility.Visible)
            {
                pnlMask.Visibility = Visibility.Visible;
            }
        }

        private void dpnAdd_MouseLeave(object sender, MouseEventArgs e)
        {
            pnlMask.Visibility = Visibility.Hidden;
        }

        private void imgEdt_MouseEnter(object sender, MouseEventArgs e)
        {
            // The edit and delete icons rest at 0.6 opacity and become fully opaque under the
            // pointer.
            imgEdt.Opacity = 1;
        }

        private void imgDel_MouseEnter(object sender, MouseEventArgs e)
        {
            imgDel.Opacity = 1;
        }

        private void imgDel_MouseLeave(object sender, MouseEventArgs e)
        {
            imgDel.Opacity = 0.6;
        }

        private void imgEdt_MouseLeave(object sender, MouseEventArgs e)
        {
            imgEdt.Opacity = 0.6;
        }

        /// <summary>
        /// Project code chosen in the selection dialog. DownLogo and UploadLogo read it from their
        /// queued work, and an empty value blocks bdSure.
        /// </summary>
        private string proNo = "";
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var frm = Owner as MainFrm;
            // The owner's noNetWinFrm, when present, stops being topmost before the modal
            // selection dialog opens.
            if (frm != null && frm.noNetWinFrm != null)
            {
                frm.noNetWinFrm.Topmost = false;
            }
            SelectComplany selectCompWadows = new SelectComplany();
            selectCompWadows.Owner = this;
            selectCompWadows.ShowDialog();
            // Any result other than No counts as a selection. The label updates at once, and the
            // logo lookup is queued through CBSDll.WorkThread rather than run in this handler.
            if (selectCompWadows.Result_winClose != CBSDll.ResultExce.No)
            {
                proNo = selectCompWadows.SelectPro.PRJCOD;
                lbProName.Content = selectCompWadows.SelectPro.PRJNAM;
                CBSDll.WorkThread.SendLowWorkMessage(new CBSDll.InvokeWrok(DownLogo), null);
            }
        }

        /// <summary>
        /// Loads the logo for the current proNo. A file number that is null, empty or "0" means no
        /// logo and resets the window. Otherwise the file is looked up in the local cache folder,
        /// downloaded if absent, and bound. UI changes go through Dispatcher.Invoke, and any
        /// exception is written to the exception log.
        /// </summary>
        private void DownLogo(object obj)
        {
            try
            {
                string fileNo = CBSDll.FMBaseDllBLL.getPrjLogoFileNo(proNo);
                if (!string.IsNullOrEmpty(fileNo) && fileNo != "0")
                {
                    string filePath = AppDomain.CurrentDomain.BaseDirectory;
                    int lastIndex = filePath.LastIndexOf("\\");
                    // Cuts the four characters before the last backslash and appends the cache
                    // folder. For a base directory of C:\App\bin\ the last backslash is at index
                    // 10, Substring(0, 6) gives C:\App, and the result is C:\App\SysData\Logo\.
                    filePath = filePath.Substring(0, lastIndex - 4) + "\\SysData\\Logo\\";
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }
                    // An empty result is treated as a cache miss; otherwise it is a file name
                    // under filePath that is reused without downloading.
                    string strFileName = CBSDll.SysCom.IsFileExistsInPath(fileNo, filePath);
                    if (string.IsNullOrEmpty(strFileName))
                    {
                        string strSrcFile = "";
                        byte[] buff = CBSDll.FMBaseDllBLL.DownloadAttachFile(fileNo, out strSrcFile);
                        // Takes the extension from the server's source name, from its last dot to
                        // the end, so "logo.v2.png" gives ".png". A name with no dot makes
                        // Substring throw, which lands in the catch below before anything is
                        // written.
                        string strExtension = strSrcFile.Substring(strSrcFile.LastIndexOf("."), strSrcFile.Length - strSrcFile.LastIndexOf("."));
                        CBSDll.LogHelper.WriteTestLog(filePath + fileNo + strExtension);
                        // The file is named after the file number plus extension, and
                        // FileMode.Create replaces an existing file of that name.
                        FileStream fileStream = new FileStream(filePath + fileNo + strExtension, FileMode.Create);
                        BinaryWriter writer = new BinaryWriter(fileStream);
                        writer.Write(buff);
                        writer.Close();
                        fileStream.Close();
                        strFileName = fileNo + strExtension;
                    }
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // Built from the absolute local path, so bindLogo shows the cached copy.
                        bindLogo(new BitmapImage(new Uri(filePath + strFileName)));
                    }));

                    // A server flag of "N" switches the markers back to the default option after
                    // binding, matching the "N" that bdSure sends when the default marker is
                    // selected.
                    if (CBSDll.FMBaseDllBLL.getPersonalizedLogoForAdmin(proNo) == "N")
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            imgDefualtSelected.Visibility = Visibility.Visible;
                            imgLogoState.Visibility = Visibility.Hidden;
                        }));
                    }
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        delLogo();
                    }));
                }
            }
            catch (Exception ee)
            {
                CBSDll.LogHelper.WriteExceptionLog(ee.Message + "\r\n" + ee.StackTrace);
            }
        }

        private void imgEdt_MouseDown(object sender, MouseButtonEventArgs e)
        {
            addLogo();
        }

        private void imgDel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            delLogo();
        }

        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the default panel selects it, so bdSure then sends "N".
            imgDefualtSelected.Visibility = Visibility.Visible;
            imgLogoState.Visibility = Visibility.Hidden;
        }

        private void pnlMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the mask over a bound logo selects the logo, so bdSure then sends "Y".
            imgDefualtSelected.Visibility = Visibility.Hidden;
            imgLogoState.Visibility = Visibility.Visible;
        }

        private void bdCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void bdSure_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Checks run in order: a project must be chosen, no upload may be pending, and a
                // logo must be bound (imgAdd hidden). Each failure shows its message and returns.
                if (string.IsNullOrEmpty(proNo))
                {
                    MsgBox.Show(1, "WSMB001", true, "WSSH019", this, true);
                    return;
                }
                if (IsUploading)
                {
                    MsgBox.Show(2, "WSMB001", false, "WSMB004", this, true);
                    return;
                }
                if (!IsUploading)
                {
                    if (imgAdd.Visibility != Visibility.Visible)
                    {
                        IsUploading = true;
                        // A visible default marker gives "N", otherwise "Y". IsUploading is set
                        // before queueing, so a quick second click hits the pending check above.
                        var imgFileType = imgDefualtSelected.Visibility == Visibility.Visible ? "N" : "Y";
                        CBSDll.WorkThread.SendWorkMessage(new CBSDll.InvokeWrok(UploadLogo), new object[] { imgFileType });
                    }
                    else
                    {
                        MsgBox.Show(2, "WSMB001", true, "WSSH023", this, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends selectedFilePath, the flag and proNo through UploadPrjLogo. The result message and
        /// the reset of IsUploading are posted with BeginInvoke, so the work thread does not wait
        /// for the message box. Only success clears selectedFilePath.
        /// </summary>
        private void UploadLogo(object[] parms)
        {
            try
            {
                string imgFileType = parms[0].ToString();
                if (CBSDll.FMBaseDllBLL.UploadPrjLogo(selectedFilePath, imgFileType, proNo))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        selectedFilePath = "";
                        MsgBox.Show(2, "WSMB001", false, "WSMB016", this, true);
                        IsUploading = false;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MsgBox.Show(2, "WSMB001", true, "WSMB017", this, true);
                        IsUploading = false;
                    }));
                }
            }
            catch (Exception ex)
            {
                CBSDll.LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void imgAdd_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering swaps the add image for a different resource, and leaving restores
            // logo-normal.png.
            imgAdd.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/logo-hover.png", UriKind.Absolute));
        }

        private void imgAdd_MouseLeave(object sender, MouseEventArgs e)
        {
            imgAdd.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/logo-normal.png", UriKind.Absolute));
        }
    }
}
