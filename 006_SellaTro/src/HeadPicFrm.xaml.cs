/*
 * Lets the logged-in user view and replace their profile photo. The window starts hidden; after
 * its labels are translated, showWindow is handed to LanguageStr and opens the window modally on
 * the dispatcher. A passed-in image is shown at once while GetUserPhoto loads the original through
 * WorkThread, either from the local image folder or by download. Picking a file previews it and
 * stores its path. OK queues UploadPhoto, guarded by IsUploading; UploadPhoto uploads the file,
 * stores the returned IDs on lgObj.LoginUser, saves local copies, raises ChangeHeadPhotoEvent and
 * closes the window.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro
{
    /// <summary>
    /// HeadPicFrm.xaml 的交互逻辑
    /// </summary>
    public partial class HeadPicFrm : Window
    {
        /// <summary>
        /// Receives the local path of the image to display, plus the new original and thumbnail
        /// IDs.
        /// </summary>
        public delegate void ChangeHeadPhotoHandler(string file, string IMGORG, string IMGLOG);

        public event ChangeHeadPhotoHandler ChangeHeadPhotoEvent;

        /// <summary>
        /// Kept after selection because UploadPhoto reuses its SafeFileName to name the local
        /// copies.
        /// </summary>
        private OpenFileDialog dialog;


        /// <summary>
        /// Time of the last OK click that got past the throttle; it is compared with SysCom.Time()
        /// to ignore rapid repeats during an upload.
        /// </summary>
        private long lastUploadTim;


        /// <summary>
        /// Set on the UI thread when an upload is queued, and cleared by UploadPhoto on success,
        /// rejection or exception. While it is true, picking a file, cancelling and the close image
        /// are refused with a message.
        /// </summary>
        private bool IsUploading = false;

        private LoginInitObj lgObj;

        /// <summary>
        /// Full path of the chosen file, which is both uploaded and copied locally; it stays null
        /// until a file is picked.
        /// </summary>
        private string selectedFilePath = null;
        public HeadPicFrm()
        {
            InitializeComponent();
            // The window stays hidden until showWindow opens it as a dialog.
            this.Hide();
            initLanguage();
        }
        public HeadPicFrm(LoginInitObj _lgObj, BitmapImage headImg):this()
        {
            this.lgObj = _lgObj;
            // With an existing image, the photo is shown at once and the original is fetched;
            // without one, only the add-photo prompt is set and GetUserPhoto never runs.
            if (headImg != null)
            {
                BindContrals(headImg);
                Init();
            }
            else
            {
                LanguageStr.ChangeLanguage_ContentControl1("WSHP002", this.lbAddPhoto, this.Dispatcher);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            try
            {
                // GetUserPhoto runs through WorkThread, so each of its control changes goes
                // through the Dispatcher.
                WorkThread.SendWorkMessage(new InvokeWrok(GetUserPhoto));
            }
            catch (Exception exp)
            {
                MsgBox.Show(2, "WSMB001", false, "WSMB012" + exp.Message, this, true);
            }
        }
        /// <summary>
        /// 获取员工头像
        /// </summary>
        /// <param name="obj"></param>
        private void GetUserPhoto(object[] obj)
        {
            string filePath, ExistedPic;
            try
            {
                //先判断数据库是否存有文件ID               
                if (string.IsNullOrEmpty(lgObj.LoginUser.IMGORG))
                {
                    // Without an original image ID there is nothing to load beyond what the
                    // constructor already bound.
                    return;
                }
                LogHelper.WriteInfoLog("原图ID:" + lgObj.LoginUser.IMGORG);
                filePath = AppDomain.CurrentDomain.BaseDirectory;
                var i = filePath.LastIndexOf("\\");
                // This drops the final backslash and the four characters before it. For a base
                // directory C:\App\bin\ the last backslash is at 10, Substring(0, 6) gives C:\App,
                // and the folder becomes C:\App\SysData\ plus the user number plus \Image\.
                filePath = filePath.Substring(0, i - 4) + "\\SysData\\" + lgObj.LoginUser.USRNBR + "\\Image\\";//这里是员工头像路径

                //看本地是否存有原文件
                ExistedPic = SysCom.IsFileExistsInPath(lgObj.LoginUser.IMGORG, filePath);
                // A non-empty result is a file name in that folder, which is used directly as the
                // image source for all three targets.
                if (!string.IsNullOrEmpty(ExistedPic))//本地存有文件
                {
                    LogHelper.WriteInfoLog("本地存在原图，图片路径为:" + filePath + ExistedPic);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        this.panelPhoto.Background = new ImageBrush() { ImageSource = new BitmapImage(new Uri(filePath + ExistedPic)) };
                        this.image1.Source = new BitmapImage(new Uri(filePath + ExistedPic));
                        this.image2.Source = new BitmapImage(new Uri(filePath + ExistedPic));
                    }));
                    return;
                }
                else     //本地无文件
                {
                    //调取下载原图接口并保存
                    byte[] imgByte = FMBaseDllBLL.DownloadAttachFile(lgObj.LoginUser.IMGORG, out ExistedPic);
                    // An empty download leaves the current picture unchanged. Otherwise the
                    // extension is taken from the server's file name, and the copy is saved as the
                    // image ID plus that extension.
                    if (imgByte.Length != 0)
                    {
                        int index = ExistedPic.LastIndexOf('.');
                        string extionsion = ExistedPic.Substring(index);
                        if (!Directory.Exists(filePath))
                        {
                            Directory.CreateDirectory(filePath);
                        }
                        LogHelper.WriteInfoLog("调用接口下载原图，原图ID为:" + lgObj.LoginUser.IMGORG + "，保存地址为:" + filePath + lgObj.LoginUser.IMGORG + extionsion);
                        File.WriteAllBytes(filePath + lgObj.LoginUser.IMGORG + extionsion, imgByte);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            BitmapImage bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            // The displayed image is built from the downloaded bytes, not from the
                            // file just written.
                            bitmapImage.StreamSource = new MemoryStream(imgByte);
                            bitmapImage.EndInit();
                            this.panelPhoto.Background = new ImageBrush() { ImageSource = bitmapImage };
                            this.image1.Source = bitmapImage;
                            this.image2.Source = bitmapImage;
                        }));
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.WriteExceptionLog(exp.Message + "\r\n" + exp.StackTrace);
            }
        }
        /// <summary>
        /// 绑定头像
        /// </summary>
        private void BindContrals(BitmapImage headImg)
        {
            ImageBrush ib = new ImageBrush()
            {
                ImageSource = headImg
            };
            this.panelPhoto.Background = ib;
            this.image1.Source = headImg;
            this.image2.Source = headImg;
            // Clears the add-photo prompt once any image is shown.
            this.lbAddPhoto.Content = "";
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void label1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Errors while picking or previewing end up in the empty catch, so no message is
            // shown.
            try
            {
                if (IsUploading)
                {
                    MsgBox.Show(2, "WSMB001", false, "WSMB004", this, true);
                    return;
                }
                // A new dialog is created for each pick. Only BMP, PNG, GIF and JPG are offered,
                // and only one file may be chosen.
                dialog = new OpenFileDialog();
                string strFilter = "*.bmp;*.png;*.gif;*.jpg|*.bmp;*.png;*.gif;*.jpg";
                dialog.Filter = strFilter;
                dialog.Multiselect = false;
                dialog.DereferenceLinks = false;
                bool? result = dialog.ShowDialog();
                if (true == result &&
                    dialog.FileName != null &&
                    dialog.FileName != "")
                {
                    string extension = Path.GetExtension(dialog.FileName).ToLower();
                    // The extension is checked again against the filter text, so a typed name such
                    // as photo.jpeg, whose .jpeg does not appear in the filter, is ignored.
                    if (strFilter.IndexOf(extension) < 0)
                    {
                        return;
                    }
                    this.txtPath.Text = dialog.FileName;
                    this.selectedFilePath = dialog.FileName;
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // The preview reads from the stream the dialog opens on the chosen file.
                    bitmapImage.StreamSource = dialog.OpenFiles()[0];
                    bitmapImage.EndInit();
                    BindContrals(bitmapImage);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 传输到服务器
        /// </summary>
        /// <param name="parms"></param>
        private void UploadPhoto(Object[] parms)
        {
            try
            {
                // parms[0] holds selectedFilePath as queued by the OK handler, and it is the file
                // sent to the upload call.
                string filePath = AppDomain.CurrentDomain.BaseDirectory;
                var i = filePath.LastIndexOf("\\");
                filePath = filePath.Substring(0, i - 4) + "\\SysData\\" + lgObj.LoginUser.USRNBR + "\\Image\\";//这里是员工头像路径
                // Default local name: the base name, then a yyyyMMddHHmmss timestamp, then the
                // extension. For example, me.png becomes me followed by fourteen digits and .png.
                string fileName = Path.GetFileNameWithoutExtension(dialog.SafeFileName) + DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetExtension(dialog.SafeFileName);
                string picPath = "";
                string szFileNoStr = "";
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                // 调用上传文件接口  返回文件编号
                if (FMBaseDllBLL.UploadIMGAndRetFileNo(parms[0].ToString(), out szFileNoStr))
                {
                    //解析并保存图片编号
                    GetFileNo(szFileNoStr);
                    //下载文件
                    if (!string.IsNullOrEmpty(lgObj.LoginUser.IMGORG) && !string.IsNullOrEmpty(lgObj.LoginUser.IMGLOG))//原图名为原图ID  缩略图名为缩略图ID
                    {
                        // When both IDs come back, the local original is named after the original
                        // ID. The thumbnail is downloaded and written twice: once in the user's
                        // image folder, and once in the friend picture folder with the user number
                        // and an underscore in front.
                        fileName = lgObj.LoginUser.IMGORG + Path.GetExtension(dialog.SafeFileName);
                        string ExistedImg;
                        byte[] imgbyte = FMBaseDllBLL.DownloadAttachFile(lgObj.LoginUser.IMGLOG, out ExistedImg);
                        string extension = Path.GetExtension(ExistedImg);
                        LogHelper.WriteInfoLog("上传成功，调用接口下载缩略图，缩略图ID为:" + lgObj.LoginUser.IMGLOG + "，保存地址为:" + filePath + lgObj.LoginUser.IMGLOG + extension);
                        File.WriteAllBytes(filePath + lgObj.LoginUser.IMGLOG + extension, imgbyte);
                        LogHelper.WriteInfoLog("上传成功，复制到在线列表:" + lgObj.LoginUser.IMGLOG + "，保存地址为:" + SysConfig.FriendPicFilePath + lgObj.LoginUser.USRNBR + "_" + lgObj.LoginUser.IMGLOG + extension);
                        File.WriteAllBytes(SysConfig.FriendPicFilePath + lgObj.LoginUser.USRNBR + "_" + lgObj.LoginUser.IMGLOG + extension, imgbyte);
                        // picPath now names the thumbnail, which is what the event reports.
                        picPath = lgObj.LoginUser.IMGLOG + extension;
                    }
                    // In this branch the selected file is copied into the image folder,
                    // overwriting any file with the same name.
                    File.Copy(this.selectedFilePath, filePath + fileName, true);                   
                    // With no thumbnail ID, the event reports the copied original instead.
                    if (string.IsNullOrEmpty(picPath))//上传文件没有返回缩略图编号
                    {
                        picPath = fileName;
                    }
                    if (ChangeHeadPhotoEvent != null)
                    {
                        // The event is raised from the same thread as the upload, before the close
                        // is queued to the UI thread.
                        ChangeHeadPhotoEvent(filePath + picPath, lgObj.LoginUser.IMGORG, lgObj.LoginUser.IMGLOG);
                    }
                    // BeginInvoke makes the reset and close run on the UI thread; IsUploading is
                    // cleared there, just before Close.
                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB016", this, true);
                        dialog.FileName = "";
                        this.txtPath.Text = "";
                        this.IsUploading = false;
                        this.Close();
                    }));
                }
                else
                {
                    // Upload rejected: the flag is cleared so the user can try again.
                    this.IsUploading = false;
                    MsgBox.Show(2, "WSMB001", false, "WSMB017", this, true);
                }
            }
            catch (Exception exp)
            {
                this.IsUploading = false;
                LogHelper.WriteExceptionLog(exp.Message + "\r\n" + exp.StackTrace);
            }
        }

        private void btnSel_Click(object sender, RoutedEventArgs e)
        {
            this.label1_MouseDown(null, null);
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsUploading)
            {
                MsgBox.Show(2, "WSMB001", false, "WSMB004", this, true);
                return;
            }
            Close();
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            label1_MouseDown(null, null);
        }

        private void btn_ok_BtnMouseLeftClickEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //点击过快时，限制程序操作
                if (SysCom.Time() - lastUploadTim < 1000 && IsUploading)
                {
                    return;
                }
                if (!IsUploading)
                {
                    if (!string.IsNullOrEmpty(this.selectedFilePath))
                    {
                        // Set before queuing so that a second click cannot start another upload.
                        IsUploading = true;
                        WorkThread.SendWorkMessage(new InvokeWrok(this.UploadPhoto), this.selectedFilePath);
                    }
                    else
                    {
                        MsgBox.Show(2, "WSMB001", false, "WSMB013", this, true);
                    }
                }
                // Refreshed on every click that gets past the throttle, including clicks that
                // found an upload already running.
                lastUploadTim = SysCom.Time();
            }
            catch (Exception exp)
            {
                MsgBox.Show(2, "WSMB001", false, "WSMB015" + exp.Message, this, true);
            }
        }

        private void btn_cancel_BtnMouseLeftClickEvent(object sender, MouseButtonEventArgs e)
        {
            if (IsUploading)
            {
                MsgBox.Show(2, "WSMB001", false, "WSMB004", this, true);
                return;
            }
            Close();
        }

        #region 窗体拖动
        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window title copies the translated heading label.
            this.Title = this.label5.Content.ToString();
        }

        private void initLanguage()
        {
            LanguageStr.ChangeLanguage_ContentControl1("WSHP001", this.label5, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSHP003", this.label2, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSHP004", this.label4, this.Dispatcher);
            this.btn_cancel.ChangeLanguage("WSMG005");
            this.btn_ok.ChangeLanguage("WSMG004");
            // showWindow is passed to LanguageStr as the step that opens this window.
            LanguageStr.SendTheLastOneSingle(showWindow);
        }
        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="fp_ss"></param>
        private void showWindow(Object[] fp_ss)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // ShowDialog blocks inside this dispatcher callback until the window closes.
                    this.ShowDialog();
                }
                catch (Exception exp)
                {
                    System.Windows.MessageBox.Show(exp.Message + "----HeadPicFrm/showWindow");
                }

            }));
        }
        /// <summary>
        /// 获取文档编号，保存文档编号
        /// </summary>
        /// <param name="szFileNoStr">文件编号</param>
        private void GetFileNo(string szFileNoStr)
        {
            // Expects at least two comma-separated key=value parts. For a=111,b=222, IMGORG
            // becomes 111 and IMGLOG becomes 222. A part with no '=', or whose last '=' is at
            // index 0, leaves that ID unchanged.
            if (!string.IsNullOrEmpty(szFileNoStr) && szFileNoStr.Contains(','))
            {
                string[] noarr = szFileNoStr.Split(',');
                noarr[0] = noarr[0].TrimEnd(',');
                if (noarr[0].LastIndexOf('=') > 0)
                {
                    lgObj.LoginUser.IMGORG = noarr[0].Substring(noarr[0].LastIndexOf('=') + 1);
                }
                // noarr[1] exists because the string was checked to contain a comma.
                if (noarr[1].LastIndexOf('=') > 0)
                {
                    lgObj.LoginUser.IMGLOG = noarr[1].Substring(noarr[1].LastIndexOf('=') + 1);
                }
            }
        }
    }
}
