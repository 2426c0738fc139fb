/*
 * Renders one search-result row for a SystemMenu entry and raises events when the user clicks it.
 * Assigning MenuData fills lbName, highlighting the first occurrence of KeyWord and appending the
 * parent menu name in grey, so KeyWord must be set before MenuData for the highlight to appear.
 * Mouse enter and leave toggle a hover tint, the IsSelected flag and the imgFix icon. Clicking the
 * icon or the name passes MenuData to subscribers.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// SearchItem.xaml 的交互逻辑
    /// </summary>
    public partial class SearchItem : UserControl
    {
        /// <summary>
        /// Set only by the hover methods; nothing in this control reads it.
        /// </summary>
        bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public delegate void ImgFixedClick(SystemMenu sysMenu);
        public event ImgFixedClick ImgFixedClickEvent;

        public delegate void MenuClick(SystemMenu sysMenu, MouseButtonEventArgs e);
        public event MenuClick MenuClickEvent;

        /// <summary>
        /// Picks the parent-name colour in ClearSelection; BindName ignores it.
        /// </summary>
        bool iscbstt;
        public bool IsCBSTT
        {
            get { return iscbstt; }
            set { iscbstt = value; }
        }

        public SearchItem()
        {
            InitializeComponent();
        }

        string keyWord;
        public string KeyWord { get => keyWord; set => keyWord = value; }

        SystemMenu menuData;
        public SystemMenu MenuData
        {
            get { return menuData; }
            // BindName runs on the incoming value before the field is stored, so it works from its
            // parameter rather than menuData.
            set
            {
                BindName(value);
                menuData = value;
            }
        }

        /// <summary>
        /// With no keyword the name is shown plain. Otherwise a Chinese keyword is searched in the
        /// display text and any other keyword in MenuSimple, and the found positions are cut out of
        /// MnuMnuDsp.
        /// </summary>
        private void BindName(SystemMenu Mnu)
        {
            string simple = "";
            lbName.Inlines.Clear();
            if (string.IsNullOrEmpty(keyWord))
            {
                Run run1 = new Run();
                run1.Text = Mnu.MnuMnuDsp;

                Run run2 = new Run();
                run2.Text = " - " + Mnu.MnuParentName;
                run2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B3B3B3"));


                lbName.Inlines.Add(run1);
                lbName.Inlines.Add(run2);

                return;
            }
            String Head, Match, Tail;

            Head = ""; Match = ""; Tail = "";
            bool isCN=false;
            if (PinYinConverter.IsChinese(keyWord))
            {
                isCN=true;
                simple = Mnu.MnuMnuDsp;
            }
            else
            {
                simple = Mnu.MenuSimple;
            }
            // Indexes found in simple are applied to MnuMnuDsp, so the two strings must line up
            // character for character and the keyword must occur in simple. For simple "abcd" and
            // keyword "bc", i is 1 and j is 3, which gives a one-character Head, a two-character
            // Match and a Tail of simple.Length - j = 1.
            int i = simple.IndexOf(keyWord);               
            int j = i + keyWord.Length;

            Head = Mnu.MnuMnuDsp.Substring(0, i);
            // A Chinese match shows the keyword itself; any other match shows the display
            // characters at those positions, not the typed letters.
            Match = isCN ? keyWord: Mnu.MnuMnuDsp.Substring(i, keyWord.Length);
            Tail = Mnu.MnuMnuDsp.Substring(j, simple.Length - j);

            Run run01 = new Run();
            run01.Text = Head;

            Run run02 = new Run();
            run02.Text = Match;
            run02.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E0E0E0"));

            Run run03 = new Run();
            run03.Text = Tail;

            Run run04 = new Run();
            run04.Text = " - " + Mnu.MnuParentName;
            run04.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B3B3B3"));

            lbName.Inlines.Add(run01);
            lbName.Inlines.Add(run02);
            lbName.Inlines.Add(run03);
            lbName.Inlines.Add(run04);


        }

        /// <summary>
        /// Rebuilds the name with no keyword highlight and colours the parent name by IsCBSTT;
        /// MenuData must already be set.
        /// </summary>
        public void ClearSelection()
        {
            lbName.Inlines.Clear();
            Run run1 = new Run();
            run1.Text = MenuData.MnuMnuDsp;

            Run run2 = new Run();
            run2.Text = " - " + MenuData.MnuParentName;
            run2.Foreground = iscbstt ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#B18441")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));

            lbName.Inlines.Add(run1);
            lbName.Inlines.Add(run2);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            ItemMouseEnter();
        }

        public void ItemMouseEnter()
        {
            IsSelected = true;
            cvsMain.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            // The opacity is set on the brush just created, so only this background is tinted.
            cvsMain.Background.Opacity = 0.12;
            imgFix.Visibility = Visibility.Visible;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            ItemMouseLeave();
        }

        /// <summary>
        /// Also resets the name's foreground colour, which the enter path never changes.
        /// </summary>
        public void ItemMouseLeave()
        {
            IsSelected = false;
            cvsMain.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            lbName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58627C"));
            cvsMain.Background.Opacity = 1;
            imgFix.Visibility = Visibility.Collapsed;
        }

        private void imgFix_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ImgFixedClickEvent != null)
                ImgFixedClickEvent(MenuData);
        }

        private void lbName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A menu whose MnuWebFlg is "Z", in either case, raises no click event, although it
            // still shows and reacts to hover.
            if (MenuClickEvent != null && !MenuData.MnuWebFlg.ToUpper().Equals("Z"))
            {
                MenuClickEvent(MenuData, e);
            }
        }
    }
}
