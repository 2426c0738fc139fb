/*
 * Shows themes as BigTheamItem tiles in a wrap panel sized to their count. A click on a tile
 * applies that theme to the main form. The tile's theme name is compared with the name stored in
 * the registry. Only when they differ does it apply the skin, refresh the home background unless
 * the main form's flag says otherwise, and reapply the left panel's skin.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SellaTro
{
    /// <summary>
    /// Interaction logic for TheamWindow.xaml
    /// </summary>
    public partial class TheamWindow : BaseWindow
    {
        private List<Entity.Theam> theamList;
        MainFrm mainFrm;
        public List<Entity.Theam> TheamList { get => theamList; set => theamList = value; }
        public TheamWindow()
        {
            InitializeComponent();
            // Sets the title label's text through the language lookup with key WSTH002.
            CBSDll.LanguageStr.ChangeLanguage_ContentControl1("WSTH002", this.lb_title, this.Dispatcher);
        }
        /// <summary>
        /// Both arguments must be non-null: binding reads the list's count at once, and tile clicks
        /// use the main form.
        /// </summary>
        public TheamWindow(List<Entity.Theam> _theamList, MainFrm _mainFrm) : this()
        {
            theamList = _theamList;
            mainFrm = _mainFrm;
            BindTheamList();
        }

        private void myTheam_TheamItemClickEvent(Entity.Theam theam)
        {
            MessageBox.Show(theam.Path);
        }
        private void BindTheamList()
        {
            // Width is 90 px per theme plus 20, fixed at 540 from six themes up; for example, 3
            // themes give 290 and 5 give 470.
            if (theamList.Count > 5)
            {
                this.Width = 540;
            }
            else
            {
                this.Width = theamList.Count * 90 + 20;
            }
            // Clearing first keeps a rebind from adding tiles twice.
            this.wp_Container.Children.Clear();
            int i = 1;
            foreach (Entity.Theam tmInfo in theamList)
            {

                CBSControl.BigTheamItem myTheam = new CBSControl.BigTheamItem(tmInfo);
                myTheam.MouseDown += new MouseButtonEventHandler(bigItem_MouseDown);
                // With up to six themes the last tile gets the wider margin; otherwise every sixth
                // tile does. For example, 4 themes mark tile 4, and 13 themes mark tiles 6 and 12.
                if ((theamList.Count < 7 && i == theamList.Count) || (i % 6 == 0 && theamList.Count > 6))
                {
                    myTheam.Margin = new Thickness(34, 36, 20, 40);
                }

                this.wp_Container.Children.Add(myTheam);
                i++;
            }
        }

        private void bigItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CBSControl.BigTheamItem obj = sender as CBSControl.BigTheamItem;
            // Reads the current theme name from HKLM. A missing key reads as a missing value.
            RegistryKey recoder = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application", false);
            object objThemName = recoder?.GetValue("Theam");
            string currThemName = objThemName == null ? "" : objThemName.ToString();
            // Clicking the current theme does nothing. A missing value reads as empty and so
            // differs from any non-empty name.
            if (currThemName != obj.TheamData.Name)
            {
                ApplySkinFromMenuItem(obj.TheamData);
                if (mainFrm.hasUndefidedBg == false)
                    mainFrm.bgHomePan.Background = this.TryFindResource("ImgHomePage") as System.Windows.Media.ImageBrush;
                mainFrm.LeftPan.ApplySkin();
            }
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
