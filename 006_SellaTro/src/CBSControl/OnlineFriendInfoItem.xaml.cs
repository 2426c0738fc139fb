/*
 * A single row in the online friend list: it holds one friend and an open flag, and clicking its
 * arrow toggles that flag. Opening borrows the shared detail control from
 * OnlineFriendInfoContainer.DetailListControl, fills it with the friend's numbers and e-mail, and
 * places it in the row; closing empties the row's detail area. Either way the new state goes out
 * through StatuesChangedEvent, which the container uses to keep only one row open.
 */
using SellaTro.Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// OnlineFriendInfoItem.xaml 的交互逻辑
    /// </summary>
    public partial class OnlineFriendInfoItem : UserControl
    {
        public delegate void StatuesChnangedDLG(OnlineFriendInfoItem sender,bool statues);
        public event StatuesChnangedDLG StatuesChangedEvent;

        /// <summary>
        /// Open state of the row; a new row starts closed.
        /// </summary>
        private bool statues = false;
        private OnlineFriend friendInfo = null;

        public OnlineFriendInfoItem()
        {
            InitializeComponent();
            statues = false;
        }

        public OnlineFriendInfoItem(OnlineFriend fpFriendInfo) : this()
        {
            // A null friend is ignored and leaves friendInfo null, so a row must be given a friend
            // before it is opened.
            if (fpFriendInfo != null)
            {
                friendInfo = fpFriendInfo;         
            }
        }

        public OnlineFriendInfoItem(OnlineFriend fpFriendInfo, Uri fpPicPath): this()
        {
            if (fpFriendInfo != null)
            {
                friendInfo = fpFriendInfo;
            }

            // The head picture is set as a background brush only when a path is given.
            if (fpPicPath != null)
            {
                this.bd_headPic.Background = new ImageBrush(new BitmapImage(fpPicPath));
            }
        }

        /// <summary>
        /// 设置好友项的选择状态
        /// </summary>
        /// <param name="fpStatues"></param>
        public void SetStatues(bool fpStatues)
        {
            // Acts only on a real change, so passing the current state raises no event.
            if (fpStatues != this.statues)
            {
                this.statues = fpStatues;
                this.statuesChanged(this.statues);
            }
        }

        /// <summary>
        /// 状态改变
        /// </summary>
        /// <param name="fpStatues"></param>
        private void statuesChanged(bool fpStatues)
        {
            if (fpStatues)
            {
                RotateTransform animatedTransform = new RotateTransform();
                animatedTransform.Angle = -90;
                animatedTransform.CenterX = 6;
                animatedTransform.CenterY = 6;
                img_dropDown.RenderTransform = animatedTransform;

                // The getter has already detached the shared control from any previously open row,
                // so adding it here does not fail for having two parents.
                OnlineFriend_infoList infoList = OnlineFriendInfoContainer.DetailListControl;
                this.dp_infoListContainer.Tag = infoList;
                // Empty strings among these values are skipped by ShowDetail.
                infoList.ShowDetail(new string[] { this.friendInfo.TelCallNum, this.friendInfo.PhoneNum, this.friendInfo.EmailAddress });
                this.dp_infoListContainer.Children.Add(infoList);
            }
            else
            {
                RotateTransform animatedTransform = new RotateTransform();
                animatedTransform.Angle = 0;
                animatedTransform.CenterX = 6;
                animatedTransform.CenterY = 6;
                img_dropDown.RenderTransform = animatedTransform;
                // Clearing also removes the shared detail control if it is still in this row.
                this.dp_infoListContainer.Children.Clear();
            }
            // Raised after the visual change, in both directions, so the container sees the final
            // state.
            if (this.StatuesChangedEvent != null)
            {
                this.StatuesChangedEvent(this, fpStatues);
            }
        }

        private void img_dropDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click always toggles and raises the event, unlike SetStatues, which acts only on a
            // change.
            statues = !this.statues;
            this.statuesChanged(statues);
        }
    }
}
