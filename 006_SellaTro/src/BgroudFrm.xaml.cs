/*
 * Shows a modal editor for an ordered list of background pictures and uploads the edited list. The
 * constructor hides the window, sets captions, registers showWindow for display and queues
 * GetBgFrmPicList, which loads the list and calls BindContrals through the dispatcher. Every add,
 * edit, delete or move changes the shared bgPicList and then calls BindContrals, which rebuilds
 * all tiles from it, so that list alone decides the on-screen order. Confirming queues UploadPic,
 * which sends the list to TopPicChangeBll, raises ChangePicListEvent on success and closes the
 * window.
 */
using SellaTro.CBSDll;
using SellaTro.CBSControl;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Data;
using System.IO;

namespace SellaTro
{
    /// <summary>
    /// BgroudFrm.xaml 的交互逻辑
    /// </summary>
    public partial class BgroudFrm : Window
    {
        /// <summary>
        /// Raised after a successful upload, with the uploaded list instance itself as the
        /// argument.
        /// </summary>
        public delegate void ChangePicListHandler(List<BgroudPic> list);//更换背景逻辑
	    public event ChangePicListHandler ChangePicListEvent;

        public BgroudFrm()
        {
            InitializeComponent();
            // The window stays hidden here and is shown modally later by showWindow, not from the
            // constructor.
            Hide();
            LanguageStr.ChangeLanguage_ContentControl1("WSBG001", lb_title, this.Dispatcher);
            btn_check.ChangeLanguage("WSMG005");
            btn_SetIsReaded.ChangeLanguage("WSMG004");
            // Passes showWindow as an InvokeWrok callback to LanguageStr.SendTheLastOneSingle;
            // showWindow calls ShowDialog through BeginInvoke, so this constructor does not block
            // in the modal loop.
            LanguageStr.SendTheLastOneSingle(new InvokeWrok(showWindow));
            Init();
        }
        /// <summary>
        /// Set when btnSure_Click queues an upload and cleared only when UploadPic fails, so a
        /// later click shows WSMB004 instead of queuing another upload.
        /// </summary>
        private bool IsUploading=false;//是否在上传
        /// <summary>
        /// The order of this list is both the display order and the upload order; the move handlers
        /// keep the LOCIND values in step with it.
        /// </summary>
        private List<BgroudPic> bgPicList = new List<BgroudPic>();
        private void Init()
        {
            try
            {
                // Queued on WorkThread with no arguments; a failure to queue is reported with the
                // WSMB002 prefix.
                WorkThread.SendWorkMessage(GetBgFrmPicList, null);
            }
            catch (Exception ex)
            {
                MsgBox.Show(2, "", false, "WSMB002" + ex.Message, this, true); 
            }           
        }

        /// <summary>
        /// 获取背景图列表信息
        /// </summary>
        private void GetBgFrmPicList(object[] obj)
        {
            try
            {
                // Replaces the whole list; if the result is null, BindContrals shows only the add
                // tile.
                bgPicList = TopPicChangeBll.GetTopPicList();
                // Invoke waits until the tiles are built; BindContrals creates controls, so it has
                // to run on the window's dispatcher.
                this.Dispatcher.Invoke(new Action(() =>            
                {
                    BindContrals();
                }));
            }
            catch (Exception ex)
            {
                MsgBox.Show(2, "", false, "WSMB002"+ ex.Message, this, true);
            }    
        }

        /// <summary>
        /// 图片数据动态绑定
        /// </summary>
        private void BindContrals()
        {
            // Rebuilds from scratch each time, so the old tiles and their event subscriptions are
            // dropped together.
            BgPicViewPanel.Children.Clear();
            if (bgPicList != null)
            {
                foreach (var pic in bgPicList)
                {
                    BgroundPicContral picContral = new BgroundPicContral();
                    picContral.MoveUpEvent += new BgroundPicContral.MoveUpClick(picContral_MoveUpEvent);
                    picContral.MoveDownEvent += new BgroundPicContral.MoveDownClick(picContral_MoveDownEvent);
                    picContral.EditEvent += new BgroundPicContral.EditClick(picContral_EditEvent);
                    picContral.DeleteEvent += new BgroundPicContral.DeleteClick(picContral_DeleteEvent);
                    // The tile holds the same object that is in bgPicList, so the move, edit and
                    // delete handlers get back an instance that IndexOf and Remove can find.
                    picContral.BgroudPic = pic;
                    string strImagePath = "";
                    // An empty FilePath means the picture is already stored and is looked up by
                    // FILNAM in the Images folder; pictures added or edited in this session carry
                    // a FilePath into Images\ImagesTmp.
                    if (string.IsNullOrEmpty(pic.FilePath))
                    {
                        string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        int index = baseDirectory.LastIndexOf("\\");
                        // Cuts the base directory four characters before its last backslash,
                        // dropping the last short folder: for "C:\App\bin\" the last backslash is
                        // at 10, Substring(0, 6) gives "C:\App", and the file is read from
                        // "C:\App\Images\" plus FILNAM.
                        strImagePath = baseDirectory.Substring(0, index - 4) + "\\Images\\" + pic.FILNAM;
                    }
                    else
                    {
                        strImagePath = pic.FilePath;
                    }
                    // If the file does not exist, the tile simply has no background and
                    // BitmapImage is never called.
                    if (System.IO.File.Exists(strImagePath))
                    {
                        ImageBrush imagebrush = new ImageBrush();
                        imagebrush.ImageSource = new BitmapImage(new Uri(strImagePath, UriKind.Absolute));
                        picContral.Background = imagebrush;
                    }
                    BgPicViewPanel.Children.Add(picContral);
                }
            }
            // The add tile is always appended last, so it follows the pictures even when the list
            // is empty or null.
            AddBgroundPic addPicContral = new AddBgroundPic();
            addPicContral.AddPicEvent += new AddBgroundPic.AddPicClick(addPicContral_AddPicEvent);
            BgPicViewPanel.Children.Add(addPicContral);
            BgroundScrollViewer.Content = BgPicViewPanel;          
        }

        #region 添加图片事件 (分配图片编号)
        /// <summary>
        /// 添加图片事件
        /// </summary>
        /// <param name="picName"></param>
        private void addPicContral_AddPicEvent(string picName)
        {
            try
            {
                BgroudPic pic = new BgroudPic();
                // Only the name comes from the add tile; FilePath points at that name inside
                // Images\ImagesTmp, and the folder is created if absent.
                pic.FILNAM = picName;
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                int index = baseDirectory.LastIndexOf("\\");
                baseDirectory = baseDirectory.Substring(0, index - 4) + "\\Images\\ImagesTmp\\";
                if (!System.IO.Directory.Exists(baseDirectory))
                {
                    System.IO.Directory.CreateDirectory(baseDirectory);
                }
                pic.FilePath = baseDirectory + picName;
                // IsUpload false marks the entry as a local file not yet sent by UploadPic.
                pic.IsUpload = false;
                // For existing LOCIND "1", "2", "5", Max gives 5 and the new entry gets "6",
                // placing it at the end; a non-numeric LOCIND makes int.Parse throw into the catch
                // below.
                pic.LOCIND = bgPicList.Count() == 0 ? "1" : (bgPicList.Max(r => int.Parse(r.LOCIND)) + 1).ToString();//把图片作为第一张顶图，默认值为1
                bgPicList.Add(pic);
                BindContrals();
            }
            catch (Exception ex)
            {

                MsgBox.Show(2, "", false, ex.Message, this, true);
            }
        }
        #endregion

        #region 删除图片
        /// <summary>
        /// 删除图片逻辑
        /// </summary>
        /// <param name="moveObj"></param>
        private void picContral_DeleteEvent(BgroudPic moveObj)
        {
            // Removal happens only when the confirmation box returns 4; the LOCIND values of the
            // remaining entries are left unchanged.
            if (MsgBox.Show(3, "", false, "WSMB003", this, true) == 4)
            {
                bgPicList.Remove(moveObj);
                BindContrals();
            }
        }
        #endregion

        #region 编辑图片
        /// <summary>
        /// 编辑图片逻辑
        /// </summary>
        /// <param name="moveObj"></param>
        private void picContral_EditEvent(BgroudPic moveObj)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                // The same pattern list serves as both the description and the pattern of the
                // single Filter entry, and is reused below to check the chosen extension.
                string strImgExtension = "*.bmp;*.png;*.gif;*.jpg" +
                                          "|*.bmp;*.png;*.gif;*.jpg";
                dialog.Filter = strImgExtension;
                dialog.Multiselect = false;
                dialog.DereferenceLinks = false;
                if (dialog.ShowDialog() == true) //图片后缀需要筛选过滤，换行会出现后缀不匹配的
                {
                    
                    string extensionName = System.IO.Path.GetExtension(dialog.FileName);
                    // The extension is checked as a case-insensitive substring of the pattern
                    // list: ".PNG" matches "*.png", ".tif" does not.
                    if (strImgExtension.IndexOf(extensionName, StringComparison.OrdinalIgnoreCase) < 0)//未指定的图片文件不处理
                    {
                        return;
                    }
                    string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    int index = baseDirectory.LastIndexOf("\\");
                    baseDirectory = baseDirectory.Substring(0, index - 4) + "\\Images\\ImagesTmp\\";
                    if (!System.IO.Directory.Exists(baseDirectory))
                    {
                        System.IO.Directory.CreateDirectory(baseDirectory);
                    }
                    // For example, "sea.jpg" becomes "sea" plus a 14-digit yyyyMMddHHmmss stamp
                    // plus ".jpg"; the copy below overwrites any file already at that target.
                    string safeFileName =System.IO.Path.GetFileNameWithoutExtension(dialog.SafeFileName)+ DateTime.Now.ToString("yyyyMMddHHmmss") + System.IO.Path.GetExtension(dialog.SafeFileName);//为了避免编辑图片和已有图片名称不能区分，编辑图片生成新的文件名
                    System.IO.File.Copy(dialog.FileName, baseDirectory + safeFileName, true);
                    List<BgroudPic> newBgPicList = new List<BgroudPic>();
                    foreach (var item in bgPicList)
                    {
                        // Entries are matched by FILNAM, not by reference, so every entry with
                        // that name is repointed to the new copy and marked for upload; LOCIND and
                        // list order stay unchanged.
                        if (item.FILNAM == moveObj.FILNAM)
                        {
                                item.FILNAM = safeFileName;
                                item.FilePath = baseDirectory + safeFileName;
                                item.IsUpload = false;
                        }
                        newBgPicList.Add(item);
                    }
                    // The rebuilt list holds the same objects in the same order.
                    bgPicList = newBgPicList;
                    BindContrals();
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(2, "", false, ex.Message, this, true);
            }
        }
        #endregion

        #region 向下移动图片
        /// <summary>
        /// 向下移动图片
        /// </summary>
        /// <param name="moveObj"></param>
        private void picContral_MoveDownEvent(BgroudPic moveObj)
        {
            // The last item cannot move further down.
            var objIndex = bgPicList.IndexOf(moveObj);
            if (objIndex == bgPicList.Count - 1)
            {
                return;
            }
            else
            {
                List<BgroudPic> newBgPicList = new List<BgroudPic>();
                for (int i = 0; i < bgPicList.Count; i++)
                {
                    BgroudPic copy = bgPicList[i];
                    int locind = int.Parse(copy.LOCIND);
                    // Moves the item by exchanging LOCIND with the next item: with LOCIND 1, 2, 3
                    // and index 0 moved, item 0 becomes 2 and item 1 becomes 1, and the sort below
                    // gives the order 1, 0, 2.
                    if (i == objIndex + 1)
                    {
                        copy.LOCIND = (locind - 1).ToString();
                    }
                    if (i == objIndex)
                    {
                        copy.LOCIND = (locind + 1).ToString();
                    }
                    newBgPicList.Add(copy);
                }
                // Sorting by LOCIND is what reorders the list; the loop changed the objects in
                // place, since copy is the same reference.
                bgPicList = newBgPicList.OrderBy(r => int.Parse(r.LOCIND)).ToList();
                // Blocks the calling thread for 100 ms before the tiles are rebuilt.
                System.Threading.Thread.Sleep(100);
                BindContrals();
            }
        }
        #endregion

        #region 向上移动图片
        /// <summary>
        /// 向上移动图片
        /// </summary>
        /// <param name="moveObj"></param>
        private void picContral_MoveUpEvent(BgroudPic moveObj)
        {
           var objIndex = bgPicList.IndexOf(moveObj);
           // The first item cannot move further up.
           if (objIndex == 0)
           {
               return;
           }
           else
           {
               List<BgroudPic> newBgPicList = new List<BgroudPic>();
               for (int i=0;i<bgPicList.Count;i++)
               {
                   BgroudPic copy = bgPicList[i];
                   int locind = int.Parse(copy.LOCIND);
                   // Mirror of the move-down exchange: with LOCIND 1, 2, 3 and index 2 moved, item
                   // 1 becomes 3 and item 2 becomes 2, giving the order 0, 2, 1.
                   if (i==objIndex-1)
                   {
                       copy.LOCIND = (locind + 1).ToString();
                   }
                   if (i==objIndex)
                   {
                       copy.LOCIND = (locind - 1).ToString();
                   }
                   newBgPicList.Add(copy);
               }
               bgPicList = newBgPicList.OrderBy(r => int.Parse(r.LOCIND)).ToList();
               System.Threading.Thread.Sleep(100);
               BindContrals();
           }
        }
        #endregion

        

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prevents queuing a second upload while one is pending or after one has
                // succeeded.
                if (!IsUploading)
                {
                    IsUploading = true;
                    WorkThread.SendWorkMessage(UploadPic, null);
                   
                }
                else
                {
                    MsgBox.Show(2, "", false, "WSMB004", this, true);
                    return;
                }
            }
            catch(Exception ex)
            {
                MsgBox.Show(2, "", false, "WSMB006"+ex.Message, this, true); 
            }
          
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        private void UploadPic(object[] obj)
        {
            string error = "";
            // Sends the whole list, including IsUpload false entries with their local FilePath; on
            // failure the out error text is appended to the WSMB006 message.
            if (TopPicChangeBll.UploadPic(bgPicList, out error))
            {
                if (ChangePicListEvent != null)
                {
                    // Raised directly from UploadPic, before the dispatcher call that closes the
                    // window, so subscribers get the list while the window is still open.
                    ChangePicListEvent(bgPicList);
                }
                // BeginInvoke lets UploadPic return at once; the success box and Close run later
                // on the window's dispatcher.
                this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MsgBox.Show(2, "", false, "WSMB005", this, true);
                            IsUploading = true;
                            Close();
                        }));
                return;
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MsgBox.Show(2, "", false, "WSMB006" + error, this, true);
                    // This is the only place the flag is cleared, so the user can retry after a
                    // failed upload.
                    IsUploading = false;
                }));
            }
           
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btn_check_BtnMouseLeftClickEvent(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void btn_SetIsReaded_BtnMouseLeftClickEvent(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Queues the same upload as btnSure_Click, but neither checks nor sets
                // IsUploading.
                WorkThread.SendWorkMessage(UploadPic, null);
            }
            catch (Exception ex)
            {
                MsgBox.Show(2, "", false, "WSMB006" + ex.Message, this, true); 
            }
        }

        private void dp_container_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btn_cancel_BtnMouseLeftClickEvent(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the localized caption into the window title once the window has loaded.
            this.Title = lb_title.Content.ToString();
        }

        #region FMT-6通知界面采用延迟对象渲染方式全新APPManger改造 TTCBS-32871
        private void showWindow(object[] fp_ss)
        {
            // BeginInvoke queues ShowDialog on the window's dispatcher so the caller is not held
            // by the modal loop; if opening fails, a plain MessageBox tagged with the method name
            // is shown.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    this.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "----BgroudFrm/showWindow");
                }

            }));
        }
        #endregion
    }

}
