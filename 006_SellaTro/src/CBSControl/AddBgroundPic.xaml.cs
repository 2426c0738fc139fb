/*
 * Lets the user pick one image file, copies it under a timestamped name into an Images\ImagesTmp
 * folder beside the application folder, and raises AddPicEvent with the new name. A mouse-down on
 * lbAddPic drives the whole flow, and loading the control sets that label's text from a language
 * key.
 */
using SellaTro.CBSDll;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// AddBgroundPic.xaml 的交互逻辑
    /// </summary>
    public partial class AddBgroundPic : UserControlBase
    {
        public AddBgroundPic()
        {
            InitializeComponent();
        }

        public delegate void AddPicClick(string picFullPath);
        public event AddPicClick AddPicEvent;


        private void lbAddPic_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            string pics = "*.bmp;*.png;*.gif;*.jpg" + "|" + "*.bmp;*.png;*.gif;*.jpg";
            dlg.Filter = pics;
            dlg.Multiselect = false;
            dlg.DereferenceLinks = false;
            if (dlg.ShowDialog() == true)
            {
                string t_extendName = System.IO.Path.GetExtension(dlg.FileName);
                // Case-insensitive substring test against the filter text, so .PNG passes just
                // like .png.
                if (pics.IndexOf(t_extendName, StringComparison.OrdinalIgnoreCase) < 0)
                    return;
                string t_imgTmpPath = AppDomain.CurrentDomain.BaseDirectory;
                int t_index = t_imgTmpPath.LastIndexOf(@"\");
                // For a base directory C:\App\bin\ the last backslash is at index 10, and
                // Substring(0, 6) yields C:\App, which drops a last folder whose name has three
                // characters.
                t_imgTmpPath = t_imgTmpPath.Substring(0, t_index - 4);
                t_imgTmpPath += @"\Images\ImagesTmp\";
                if (!Directory.Exists(t_imgTmpPath))
                    Directory.CreateDirectory(t_imgTmpPath);
                string t_imgName = System.IO.Path.GetFileNameWithoutExtension(dlg.SafeFileName);
                // The 14-digit stamp keeps repeated picks of one file apart. Two copies made in
                // the same second get the same name, and the later one overwrites the earlier.
                t_imgName += DateTime.Now.ToString("yyyyMMddHHmmss");
                t_imgName += System.IO.Path.GetExtension(dlg.SafeFileName);
                File.Copy(dlg.FileName, t_imgTmpPath + t_imgName, true);
                if (AddPicEvent != null)
                    AddPicEvent(t_imgName);
            }
        }


        private void InitLanguage()
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitLanguage();
            LanguageStr.ChangeLanguage_ContentControl1("WSBG002", lbAddPic, this.Dispatcher);
        }
    }
}
