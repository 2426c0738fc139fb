/*
 * Runs a borderless capture dialog around the NT_Camera ActiveX control. On load it clears the
 * image folder, lists the cameras and starts a live preview of the chosen one. Each shot or merge
 * writes files into that folder, and UpdateImageList picks up every new file, adding its path to
 * m_lstImgFile, its thumbnail to imageList1 and an item to lvImageList at the same index.
 * Selecting a thumbnail swaps the live view for a still picture with delete and return icons, and
 * ShowPreview toggles between the two views. Upload sets m_bUpload and closes, leaving the public
 * fields for the caller to read.
 */
using SellaTro.CBSDll;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SellaTro.NTCamera
{
    public partial class NTCameraForm : Form
    {

        private MainFrm m_mainFrm;

        //是否开启拍摄
        private bool m_bPreview;

        //当前摄像头
        private int m_iSelectedCamera;

        //是否执行上传
        public bool m_bUpload;

        //是否检测到摄像头
        public bool m_bHasDev;

        //存放拍摄图片与位置
        public List<string> m_lstImgFile = new List<string>();

        //是否显示预览窗口
        private bool m_bShowPreview = true;

        public NTCameraForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one queries the devices, so m_bHasDev is true
        /// only when RefreshDevList reports at least one camera; the other constructor leaves it
        /// false.
        /// </summary>
        public NTCameraForm(MainFrm mainFrm)
        {
            InitializeComponent();
            if (NT_Camera.RefreshDevList() > 0)
            {
                m_bHasDev = true;
            }
        }

        //窗口加载初始化
        private void NTCameraForm_Load(object sender, EventArgs e)
        {
            lblTitle.Text = LanguageStr.getLocalTrans("YCUI177");
            lblSelCamera.Text = LanguageStr.getLocalTrans("YCUI178");
            btnShot.Text = LanguageStr.getLocalTrans("YCUI179");
            checkMergeMode.Text = LanguageStr.getLocalTrans("YCUI180");
            btnMergePic.Text = LanguageStr.getLocalTrans("YCUI181");
            btnUpload.Text = LanguageStr.getLocalTrans("YCUI182");

            //清除目录下原有的文件
            string strPath = GetImagePath();
            // GetImagePath has just created the folder if it was missing, so this recursive delete
            // removes the folder itself, every earlier capture and any dated ForMerge subfolder;
            // later GetImagePath calls recreate it.
            if (Directory.Exists(strPath))
            {
                Directory.Delete(strPath, true);
            }

            lvImageList.LargeImageList = imageList1;
            lvImageList.MultiSelect = false;

            int iDevCount = NT_Camera.RefreshDevList();
            LogHelper.WriteInfoLog("NTCameraForm_Load DevCount=" + iDevCount);
            if (iDevCount > 0)
            {
                comboSelectCamera.ResetText();
                int iDefaultSelect = 0;
                // Fills the combo in device order. The default is the last device whose name
                // equals the literal below, or index 0 when none match. Setting SelectedIndex
                // afterwards raises SelectedIndexChanged, which starts the first preview.
                for (short i = 0; i < iDevCount; ++i)
                {
                    String strDevName = NT_Camera.GetDevNameByIdx(i).ToString();
                    comboSelectCamera.Items.Insert(i, strDevName);
                    if (strDevName.Equals("辅摄像头"))
                    {
                        iDefaultSelect = i;
                    }
                }
                comboSelectCamera.SelectedIndex = iDefaultSelect;
            }
            // Gives the still-picture box the camera control's size, so both views cover the same
            // area.
            picPreview.Size = NT_Camera.Size;

            LogHelper.WriteInfoLog("NTCameraForm_Load NT_Camera.Location=" + NT_Camera.Location.X + ", " + NT_Camera.Location.Y);
            LogHelper.WriteInfoLog("NTCameraForm_Load NT_Camera.Size=" + NT_Camera.Size.Width + ", " + NT_Camera.Size.Height);
            ShowPreview(true);
        }


        //开始预览
        private void StartPreview(int cursel)
        {
            try
            {
                // Recorded before any device call, so the combo handler compares against this
                // index even if a call below throws.
                m_iSelectedCamera = cursel;
                if (m_bPreview)
                {
                    NT_Camera.StopPreview();
                }

                // Selects the device, reloads its resolution list and takes entry 0, so each
                // switch starts at that device's first resolution.
                NT_Camera.SetDevNameSel((short)cursel);
                NT_Camera.RefreshResolution((short)cursel);
                NT_Camera.SetResolution(0);
                int retVal = NT_Camera.StartPreviewProc();
                if (retVal != 0)
                {
                    //StartPreview false
                    LogHelper.WriteInfoLog("StartPreviewProc failed. return:" + retVal);
                }
                // Set after StartPreviewProc whatever it returned, so Exit and the next switch
                // will call StopPreview.
                m_bPreview = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("btnPreview_Click Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        //下拉框选择事件
        private void comboSelectCamera_SelectedIndexChanged(object sender, EventArgs e)
        {
            // At first load m_iSelectedCamera is 0 and m_bPreview is false, so the first selection
            // always reaches StartPreview.
            int selectedIndex = comboSelectCamera.SelectedIndex;
            LogHelper.WriteInfoLog("SelectedIndexChanged selectedIndex=" + selectedIndex);
            // Reselecting the current camera while its preview runs only shows the preview area
            // and starts no new preview.
            if (selectedIndex != m_iSelectedCamera || !m_bPreview)
            {
                StartPreview(selectedIndex);
            }
            else
            {
                ShowPreview(true);
            }
        }

        //显示预览 bShowPreview true 开启预览画面 false关闭
        private void ShowPreview(bool bShowPreview)
        {
            // Live mode shows the camera control and hides the still picture and its two icons;
            // still mode is the reverse. m_bShowPreview lets btnShot_Click refuse to shoot while a
            // still is shown.
            if (bShowPreview)
            {
                NT_Camera.Visible = true;
                picPreview.Visible = false;
                picShowPreview.Visible = false;
                picDelete.Visible = false;
            }
            else
            {
                NT_Camera.Visible = false;
                picPreview.Visible = true;
                picShowPreview.Visible = true;
                picDelete.Visible = true;
            }
            m_bShowPreview = bShowPreview;
        }

        //窗体关闭
        private void picClose_Click(object sender, EventArgs e)
        {
            Exit();
        }

        //关闭拍摄窗体
        private void Exit()
        {
            if (m_bPreview)
            {
                NT_Camera.StopPreview();
            }
            Close();
        }

        //点击判断拍摄是否需要删除合并文件夹的数据
        //点击上传 若存在合并文件夹的数据则提示确认是否清楚
        //假设确认清除

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // Merge-mode shots are kept in a subfolder named by today's date plus -ForMerge, which
            // UpdateImageList does not scan.
            string forMergePath = GetImagePath() + DateTime.Now.ToString("yyyy-MM-dd") + "-ForMerge";
            if (Directory.Exists(@forMergePath) && Directory.GetFiles(@forMergePath).Length != 0)
            {
                //合并文件夹中如果存在拍摄的图片 且没有进行合并
                int iClickRet = MsgBox.Show(3, "WSMB001", false, "YCUI183", m_mainFrm, false);       //点击上传,合并文件夹中若存在数据,是否清空操作
                // Only a return of 4 lets the upload continue; the subfolder's files are not
                // touched here.
                if (iClickRet != 4)
                    return;
            }

            if (m_lstImgFile.Count == 0)        //点击上传,当前无拍摄的数据
            {
                MsgBox.Show(1, "WSMB001", false, "YCUI193", m_mainFrm, false); //当前无拍摄照片.
                return;
            }
            // m_bUpload stays false on every other way out (close icon, cancelled prompt, empty
            // list), so it marks a dialog that ended through a successful upload click.
            m_bUpload = true;
            Exit();
        }

        //点击拍摄 存放图片的路径判断是否存在 分为两种按钮  一种普通拍摄，一种合并拍摄两张
        private void btnShot_Click(object sender, EventArgs e)
        {
            // While a still is shown no shot is taken: a return of 2 goes back to live view, any
            // other return keeps the still, and the method returns either way.
            if (!m_bShowPreview)
            {
                int iClickRet = MsgBox.Show(5, "WSMB001", false, "YCUI196", m_mainFrm, false);     //当前拍摄为预览图片，是否回到预览状态
                if (2 == iClickRet)
                    ShowPreviewAndClearSelected();
                return;
            }

            LogHelper.WriteInfoLog("btnShot_Click 开始拍摄");
            // Set before every shot; GetImagePath recreates the folder that Load deleted.
            NT_Camera.CustomSavePath = GetImagePath();  //拍摄指定路径
            if (checkMergeMode.Checked)                 //拍摄选择图片合并
            {
                string forMergePath = GetImagePath() + DateTime.Now.ToString("yyyy-MM-dd") + "-ForMerge";  //志合并路径
                LogHelper.WriteInfoLog("forMergePath:" + forMergePath);
                if (Directory.Exists(@forMergePath))
                {
                    int fileCnt = Directory.GetFiles(@forMergePath).Length;     //合并文件夹里是否存在文件
                    LogHelper.WriteInfoLog("forMerge fileCnt:" + fileCnt);
                    // The limit applies only when the subfolder exists; with 10 files already
                    // there, the eleventh merge shot is refused.
                    if (fileCnt >= 10)
                    {
                        MsgBox.Show(2, "WSMB001", false, "YCUI194", m_mainFrm, false);     //合并的照片张数超过10张，不允许再拍摄
                        return;
                    }
                }
                //合并拍摄
                NT_Camera.IsMerge();    
            }
            int RetSel = NT_Camera.SealCap("jpg");
            if (RetSel == 0) 
            {
                UpdateImageList();
            }

            LogHelper.WriteInfoLog("btnShot_Click 拍摄结束");
        }

        //更新图片列表，新增的图片将添加到主窗体的image list里
        private void UpdateImageList()
        {
            try
            {
                // Only top-level files are scanned, so the contents of the dated ForMerge
                // subfolder never appear as thumbnails.
                DirectoryInfo theFolder = new DirectoryInfo(GetImagePath());
                List<string> lstTemp = new List<string>();

                imageList1.ImageSize = new System.Drawing.Size(160, 120);
                imageList1.ColorDepth = ColorDepth.Depth32Bit;

                // A file counts as new when its full path is not yet in m_lstImgFile; its image
                // goes into imageList1 in folder enumeration order.
                foreach (FileInfo file in theFolder.GetFiles())
                {
                    if (!m_lstImgFile.Contains(file.FullName))
                    {
                        lstTemp.Add(file.FullName);
                        imageList1.Images.Add(GetFile(file.FullName));
                    }
                }

                // New items start at the old count, so each ImageIndex equals its position in
                // m_lstImgFile and imageList1. For example, with 2 known files and 1 new one, iIdx
                // is 2 and one item with ImageIndex 2 is added.
                int iIdx = m_lstImgFile.Count;
                m_lstImgFile.AddRange(lstTemp);

                for (int i = iIdx; i < m_lstImgFile.Count; ++i)
                {
                    ListViewItem lstImg = new ListViewItem();
                    lstImg.ImageIndex = i;
                    // Name holds the full path, which picDelete_Click and
                    // lvImageList_SelectedIndexChanged read to find the file.
                    lstImg.Name = m_lstImgFile[i];
                    lstImg.Tag = m_lstImgFile[i];
                    lvImageList.Items.Add(lstImg);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("UpdateImageList error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }


        /// <summary>
        /// 返回储存图片的绝对路径
        /// </summary>
        /// <returns></returns>
        private string GetImagePath()
        {
            // Goes up from the base directory: for C:\App\bin\ the last backslash is at 10 and
            // iIdx - 4 is 6, so the result is C:\App\SysData\NTCamera\. This only works when the
            // last folder name and its leading backslash are four characters long, as \bin is.
            string strRetPath = AppDomain.CurrentDomain.BaseDirectory;
            int iIdx = strRetPath.LastIndexOf("\\");
            strRetPath = strRetPath.Substring(0, iIdx - 4) + "\\SysData\\NTCamera\\";
            if (!Directory.Exists(strRetPath))
            {
                Directory.CreateDirectory(strRetPath);
            }
            return strRetPath;
        }

        //复选合并模式切换
        private void checkMergeMode_CheckedChanged(object sender, EventArgs e)
        {
            // Only logs; btnShot_Click reads the checkbox at the moment of each shot.
            LogHelper.WriteInfoLog("CheckedChanged Checked=" + checkMergeMode.Checked);
        }

        //点击合并图片按钮
        private void btnMergePic_Click(object sender, EventArgs e)
        {
            // A return of 0 rescans the image folder so any file the merge wrote there is listed;
            // other values leave the list unchanged.
            int iRetVal = NT_Camera.MergeImage();
            if (iRetVal == 0)
            {
                UpdateImageList();
            }
        }


        // 自拍显示区域图片变化
        private void picShowPreview_Click(object sender, EventArgs e)
        {
            ShowPreviewAndClearSelected();
        }

        /// <summary>
        /// Each deselect raises lvImageList_SelectedIndexChanged, which switches to the still view,
        /// so ShowPreview(true) must run after the loop for the dialog to end in live view.
        /// </summary>
        private void ShowPreviewAndClearSelected()
        {
            foreach (ListViewItem lvi in lvImageList.SelectedItems)
            {
                lvi.Selected = false;
            }
            ShowPreview(true);
        }

        // 删除一张
        private void picDelete_Click(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("picDelete_Click start");
            try
            {
                ListView.SelectedListViewItemCollection items = lvImageList.SelectedItems;
                if (items.Count > 0)
                {
                    ListViewItem lvi = items[0];
                    string deleteFile = lvi.Name;
                    LogHelper.WriteInfoLog("delete pic:" + deleteFile + ", index:" + lvi.Index);
                    // The shown still is released before its file is removed; it was built from a
                    // memory copy, so it never held the file open.
                    Image img2 = picPreview.Image;
                    picPreview.Image = null;
                    img2.Dispose();

                    // The three parallel stores are trimmed at the same position, and the loop
                    // below renumbers ImageIndex: deleting item 1 of 3 makes the old item 2 point
                    // at image 1.
                    m_lstImgFile.Remove(deleteFile);
                    imageList1.Images.RemoveAt(lvi.Index);
                    lvImageList.Items.Remove(lvi);
                    for (int i = 0; i < lvImageList.Items.Count; ++i)
                    {
                        lvImageList.Items[i].ImageIndex = i;
                    }
                    if (File.Exists(deleteFile))
                    {
                        File.Delete(deleteFile);
                    }
                    // Runs last, so the dialog returns to live view after any selection events
                    // raised by the removal.
                    ShowPreview(true);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("picDelete_Click Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies the whole file into memory and closes the FileStream before the Image is built,
        /// so the file can later be deleted while its picture is shown. Returns null when the path
        /// does not exist.
        /// </summary>
        private MemoryStream ReadFile(String path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                byte[] data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);
                return new MemoryStream(data);
            }
        }

        /// <summary>
        /// Image.FromStream needs its stream for the image's whole lifetime, so the MemoryStream is
        /// left open; a missing file yields null.
        /// </summary>
        private Image GetFile(string path)
        {
            MemoryStream ms = ReadFile(path);
            if (ms != null)
            {
                return Image.FromStream(ms);
            }
            return null;
        }

        private void lvImageList_SelectedIndexChanged(object sender, EventArgs e)
        {
            LogHelper.WriteInfoLog("lvImageList_SelectedIndexChanged start");
            ListView.SelectedListViewItemCollection items = lvImageList.SelectedItems;
            if (items.Count > 0)
            {
                ListViewItem lvi = items[0];
                LogHelper.WriteInfoLog("SelectedItems Name:" + lvi.Name);
                picPreview.Image = GetFile(lvi.Name);
            }
            // Runs even when the selection becomes empty, so deselecting also switches to the
            // still view; callers that want live view call ShowPreview(true) afterwards.
            ShowPreview(false);
        }
    }
}
