/*
 * Lists a friend's details as one label per non-empty string, rebuilding its panel on each call.
 */
using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// OnlineFriend_infolist.xaml 的交互逻辑
    /// </summary>
    public partial class OnlineFriend_infoList : UserControl
    {
        public OnlineFriend_infoList()
        {
            InitializeComponent();
        }

        public void ShowDetail(string[] fpShowTxt)
        {
            Label detailShowLbl;
            int showCount = 0;
            // Cleared first so repeated calls replace the details rather than add to them; a null
            // or empty array leaves the panel empty.
            sp_detailInfo.Children.Clear();
            if (fpShowTxt != null && fpShowTxt.Length > 0)
            {
                foreach (string str in fpShowTxt)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        detailShowLbl = new Label();
                        detailShowLbl.Content = str;
                        sp_detailInfo.Children.Add(detailShowLbl);
                        showCount++;
                    }
                }
                // When every string is empty, one blank label 20 high is added so the detail area
                // still takes up space.
                if (showCount == 0)
                {
                    detailShowLbl = new Label();
                    detailShowLbl.Height = 20;
                    sp_detailInfo.Children.Add(detailShowLbl);
                }
            }
        }
    }
}
