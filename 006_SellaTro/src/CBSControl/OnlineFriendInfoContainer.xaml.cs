/*
 * Shows a scrolling list of online friends while keeping at most 15 item controls in the panel,
 * swapping items in and out at the ends as the mouse wheel moves the view past a third of the
 * panel's height. The friend list comes from an OnlineFriendManage at construction or from
 * UpFriendList. friendIndex tracks the list position of the last shown item, so scrolling either
 * way can work out which friend to load next. Items report opening and closing through
 * StatuesChangedEvent, and the container keeps only one open, recording it in each friend's
 * OpenDetail so a recreated item reopens. One static detail control moves into whichever item is
 * open, and a timer animates the scroll-down hint.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// OnlineFriendInfoContainer.xaml 的交互逻辑
    /// </summary>
    public partial class OnlineFriendInfoContainer : UserControl
    {
        /// <summary>
        /// The item whose detail is currently showing, or null; kept so it can be closed when
        /// another item opens.
        /// </summary>
        private OnlineFriendInfoItem openedItem = null;
        /// <summary>
        /// Static, so one detail control is shared by every item of every container; each new
        /// container replaces it in its constructor.
        /// </summary>
        private static OnlineFriend_infoList infoList = null;
        private OnlineFriendManage onlineManage = null;

        public static OnlineFriend_infoList DetailListControl
        {
            get 
            {
                // Detaches the shared detail control from the Panel that hosts it, so the caller
                // can add it to another panel, since a WPF element can have only one parent; a
                // container must have been constructed first so that infoList is set.
                if (infoList.Parent != null)
                {
                    Panel fpExistParent = infoList.Parent as Panel;
                    if (fpExistParent != null)
                    {
                        fpExistParent.Children.Remove(infoList);
                    }
                }
                return infoList; 
            }
        }

        System.Windows.Threading.DispatcherTimer changePicTimer;

        /// <summary>
        /// Frame number of the hint animation, cycled by loadingtimer_Tick.
        /// </summary>
        private int currentLoadIndex = 1;
        /// <summary>
        /// Maximum number of item controls kept in the panel at once.
        /// </summary>
        private int defultCount = 15;
        /// <summary>
        /// List index of the last friend currently shown; 14 is the last index of a full window of
        /// 15 starting at index 0.
        /// </summary>
        private int friendIndex = 14;

        private List<OnlineFriend> friendList = null;

        public OnlineFriendInfoContainer()
        {
            InitializeComponent();
            LanguageStr.ChangeLanguage_ContentControl1("WSMF006", this.lblOnlineText, this.Dispatcher);

            infoList = new OnlineFriend_infoList();
            changePicTimer = new System.Windows.Threading.DispatcherTimer();
            changePicTimer.Interval = TimeSpan.FromMilliseconds(100);
            changePicTimer.Tick += new EventHandler(loadingtimer_Tick);
            // Started here and again on Loaded so the hint animates whenever the control is shown,
            // and stopped on Unloaded so no ticks run while it is detached.
            changePicTimer.Start();
            this.Loaded += (s, e) => changePicTimer.Start();
            this.Unloaded += (s, e) => changePicTimer.Stop();
        }

        public OnlineFriendInfoContainer(OnlineFriendManage fpOnlineManage) : this()
        {
            this.onlineManage = fpOnlineManage;

            this.friendList = fpOnlineManage.OnlineFrinedList;
            if (this.friendList != null && this.friendList.Count > 0)
            {
                OnlineFriendInfoItem infoItem;
                // Builds the first window from the start of the list. Example: 20 friends give 15
                // items and friendIndex 14; 4 friends give 4 items and friendIndex 3.
                int showCount = this.friendList.Count > this.defultCount ? this.defultCount : this.friendList.Count;
                friendIndex = this.friendList.Count > this.defultCount ? friendIndex : this.friendList.Count - 1;
                for (int i = 0; i < showCount; i++)
                {
                    OnlineFriend friend = this.friendList[i];
                    infoItem = new OnlineFriendInfoItem(friend);
                    infoItem.DataContext = friend;
                    onlineManage.upLoadFriendPic(friendList[i]);
                    infoItem.StatuesChangedEvent += new OnlineFriendInfoItem.StatuesChnangedDLG(openedItem_StatuesChnagedEvnt);
                    this.sp_itemContainer.Children.Add(infoItem);
                }
                // openedItem is set before SetStatues, so the event that SetStatues raises finds
                // this same item and closes nothing; the handler then marks every other friend's
                // OpenDetail false.
                this.friendList[0].OpenDetail = true;
                this.openedItem = this.sp_itemContainer.Children[0] as OnlineFriendInfoItem;
                this.openedItem.SetStatues(true);

                this.lblCount.Content = this.friendList.Count.ToString();
                // The scroll-down hint is shown only when more than six items are in the panel.
                if (showCount > 6)
                {
                    image_scrollDown.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    image_scrollDown.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 同一时间仅打开一个详细信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="statues"></param>
        private void openedItem_StatuesChnagedEvnt(OnlineFriendInfoItem sender, bool statues)
        {
            // When an item opens, the previously open item is closed first; that SetStatues(false)
            // re-enters this handler with statues false, which clears openedItem before this call
            // sets it to the new sender.
            if (sender != null)
            {
                if (statues)
                {
                    if (this.openedItem != null && this.openedItem != sender)
                    {
                        this.openedItem.SetStatues(false);
                    }
                    this.openedItem = sender;
                }
                else
                {
                    if (this.openedItem == sender)
                    {
                        this.openedItem = null;
                    }
                }
                // Friends are matched by FriendNum: the sender's friend gets OpenDetail equal to
                // statues and every other friend gets false, so at most one friend is flagged
                // open, including friends that have no item in the panel.
                OnlineFriend curFriend = sender.DataContext as OnlineFriend;
                if (curFriend != null)
                {
                    for (int i = 0; i < this.friendList.Count; i++)
                    {
                        if (this.friendList[i].FriendNum == curFriend.FriendNum)
                        {
                            if (statues)
                            {
                                this.friendList[i].OpenDetail = true;
                            }
                            else
                            {
                                this.friendList[i].OpenDetail = false;
                            }
                        }
                        else
                        {
                            this.friendList[i].OpenDetail = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the hosting popup when the close image is clicked; nothing happens if the
            // control is not directly inside a Popup.
            Popup popup = this.Parent as Popup;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
        }

        private void img_dropDown_MouseEnter(object sender, MouseEventArgs e)
        {
            // A new transform on each entry makes the arrow turn from 0 to 180 degrees over 400 ms
            // about the point (6, 6), whatever angle it had reached before.
            RotateTransform animatedTranform = new RotateTransform();
            animatedTranform.CenterX = 6;
            animatedTranform.CenterY = 6;
            img_dropDown.RenderTransform = animatedTranform;
            System.Windows.Media.Animation.DoubleAnimation rotateAnimation = new System.Windows.Media.Animation.DoubleAnimation(0, 180, new Duration(TimeSpan.FromMilliseconds(400)));
            animatedTranform.BeginAnimation(RotateTransform.AngleProperty, rotateAnimation);
        }

        private void img_dropDown_MouseLeave(object sender, MouseEventArgs e)
        {
            // Turns the arrow back from 180 to 0 degrees when the mouse leaves.
            RotateTransform animatedTranform = new RotateTransform();
            animatedTranform.CenterX = 6;
            animatedTranform.CenterY = 6;
            img_dropDown.RenderTransform = animatedTranform;
            System.Windows.Media.Animation.DoubleAnimation rotateAnimation = new System.Windows.Media.Animation.DoubleAnimation(180, 0, new Duration(TimeSpan.FromMilliseconds(400)));
            animatedTranform.BeginAnimation(RotateTransform.AngleProperty, rotateAnimation);
        }

        private void sv_itemContainer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A negative Delta means the wheel turned down. The window slides only after the
            // offset passes a third of the panel's height, so new items arrive before the user
            // reaches the end.
            if (e.Delta < 0)
            {
                if (sp_itemContainer.ActualHeight / 3 < sv_itemContainer.VerticalOffset)
                {
                    // friendIndex below Count - 1 means there are still friends below the window.
                    if (this.friendIndex < this.friendList.Count - 1)
                    {
                        // The first item's height is read before it is removed, so the offset can
                        // be pulled back by that amount and the visible rows stay in place.
                        double removeItemHeight = (sp_itemContainer.Children[0] as OnlineFriendInfoItem).ActualHeight;
                        OnlineFriendInfoItem removeItem = (sp_itemContainer.Children[0] as OnlineFriendInfoItem);
                        OnlineFriend removeFriend = removeItem.DataContext as OnlineFriend;
                        // friendIndex advances even when the friend already has an item, in which
                        // case nothing is swapped.
                        friendIndex++;
                        OnlineFriend tempFriend = friendList[friendIndex];
                        
                        if (!ItemExists(tempFriend))
                        {
                            sp_itemContainer.Children.RemoveAt(0);
                            sv_itemContainer.ScrollToVerticalOffset(sv_itemContainer.VerticalOffset - removeItemHeight);
                            onlineManage.upLoadFriendPic(tempFriend);
                            OnlineFriendInfoItem infoItem = new OnlineFriendInfoItem(tempFriend);
                            infoItem.DataContext = tempFriend;
                            infoItem.StatuesChangedEvent += new OnlineFriendInfoItem.StatuesChnangedDLG(openedItem_StatuesChnagedEvnt);
                            // A recreated item reopens from the friend's OpenDetail flag.
                            if (tempFriend.OpenDetail)
                            {
                                infoItem.SetStatues(true);
                            }
                            sp_itemContainer.Children.Add(infoItem);
                        }
                    }
                }
            }
            else
            {
                if (sp_itemContainer.ActualHeight / 3 > sv_itemContainer.VerticalOffset)
                {
                    // friendIndex - Children.Count is the friend just above the first shown one.
                    // Example: friendIndex 20 with 15 items shows friends 6 to 20, so friend 5 is
                    // loaded. The check needs that index to be at least 0 and below Count - 1.
                    if ((this.friendIndex - this.sp_itemContainer.Children.Count > -1) && (this.friendList.Count - (this.friendIndex - this.sp_itemContainer.Children.Count) > 1))
                    {
                        double addItemHeight = (sp_itemContainer.Children[sp_itemContainer.Children.Count - 1] as OnlineFriendInfoItem).ActualHeight;
                        int tempIndex = this.friendIndex - this.sp_itemContainer.Children.Count;
                        OnlineFriend removeFriend = (sp_itemContainer.Children[sp_itemContainer.Children.Count - 1] as OnlineFriendInfoItem).DataContext as OnlineFriend;
                        // Sliding the window up one drops the last item, so the last shown index
                        // moves back by one.
                        friendIndex--;
                        OnlineFriend tempFriend = friendList[tempIndex];
                        
                        if (!ItemExists(tempFriend))
                        {
                            sp_itemContainer.Children.RemoveAt(sp_itemContainer.Children.Count - 1);
                            onlineManage.upLoadFriendPic(tempFriend);
                            OnlineFriendInfoItem infoItem = new OnlineFriendInfoItem(tempFriend);
                            infoItem.DataContext = tempFriend;
                            infoItem.StatuesChangedEvent += new OnlineFriendInfoItem.StatuesChnangedDLG(openedItem_StatuesChnagedEvnt);
                            if (tempFriend.OpenDetail)
                            {
                                infoItem.SetStatues(true);
                            }
                            // The new item goes on top and the offset is pushed down by its height
                            // to keep the view steady.
                            sp_itemContainer.Children.Insert(0, infoItem);
                            sv_itemContainer.ScrollToVerticalOffset(sv_itemContainer.VerticalOffset + infoItem.ActualHeight);
                        }
                    }
                }
            }
            // The hint is hidden only when the view is at the bottom and the last friend is in the
            // window, or when there is no list.
            if (sv_itemContainer.ScrollableHeight == sv_itemContainer.VerticalOffset && (friendList == null || friendIndex == friendList.Count - 1))
            {
                image_scrollDown.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                image_scrollDown.Visibility = System.Windows.Visibility.Visible;
            }
        }

        
        /// <summary>
        /// Replaces the list while keeping roughly the same friend at the top of the view;
        /// onlineManage must have been set by the manager constructor, since each shown friend is
        /// passed to it.
        /// </summary>
        public void UpFriendList(List<OnlineFriend> listData)
        {
            this.friendList = listData;
            this.lblCount.Content = listData == null ? "0" : listData.Count.ToString();
            // Must be read before Dispose clears the panel.
            OnlineFriend firstDisplayFriend = this.GetFirstDisFriend();
            this.Dispose();
            if (friendList != null && friendList.Count > 0)
            {
                int firsrFriednNum = -1;
                // Finds the remembered friend's new index by FriendNum; with duplicates the last
                // match wins, and it stays -1 when the friend is gone.
                for (int i = 0; i < this.friendList.Count; i++)
                {
                    if (firstDisplayFriend != null && this.friendList[i].FriendNum == firstDisplayFriend.FriendNum)
                    {
                        firsrFriednNum = i;
                    }
                }
                // The window starts five friends above the remembered one so the user can still
                // scroll up. Example: with 40 friends and the friend at 20, dataIndex 15,
                // showCount 15, friendIndex 29; with the friend at 35, dataIndex 30, showCount 10,
                // friendIndex 39.
                int dataIndex = firsrFriednNum > 5 ? firsrFriednNum - 5 : 0;
                int showCount = this.friendList.Count > this.defultCount ? this.friendList.Count - dataIndex > this.defultCount ? defultCount : friendList.Count - dataIndex : this.friendList.Count;
                // When every friend fits in one window (15 or fewer), the window always starts at
                // 0.
                if (showCount == this.friendList.Count)
                {
                    dataIndex = 0;
                }
                this.friendIndex = dataIndex + showCount - 1;

                // Only flags the first friend in the data; no item is opened here, and flags
                // already set on other friends are left as they are.
                this.friendList[0].OpenDetail = true;
                for (int i = dataIndex; i < showCount + dataIndex; i++)
                {
                    OnlineFriend friend = this.friendList[i];
                    OnlineFriendInfoItem infoItem = new OnlineFriendInfoItem(friend);
                    infoItem.DataContext = friend;
                    onlineManage.upLoadFriendPic(friend);
                    infoItem.StatuesChangedEvent += new OnlineFriendInfoItem.StatuesChnangedDLG(openedItem_StatuesChnagedEvnt);
                    this.sp_itemContainer.Children.Add(infoItem);
                }
      
                //加载指定项目到显示框
                double rollHeight=0;
                // Adds 32 per item up to and including the remembered friend, taking each row as
                // 32 high. Example: if the remembered friend is the sixth item, the offset is 192.
                // With no remembered friend it stops at the first item (32); if the friend is not
                // found it sums every item.
                foreach (OnlineFriendInfoItem infoItem in this.sp_itemContainer.Children)
                {
                    OnlineFriend friend = infoItem.DataContext as OnlineFriend;
                    rollHeight += 32;
                    if (firstDisplayFriend == null || friend.FriendNum == firstDisplayFriend.FriendNum)
                    {
                        break;
                    }
                }
                sv_itemContainer.ScrollToVerticalOffset(rollHeight);
                //设置向下滚动标记显示状态
                if (showCount < 6)
                {
                    image_scrollDown.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 获取当前显示的第一个好友项
        /// </summary>
        /// <returns></returns>
        private OnlineFriend GetFirstDisFriend()
        {
            // An empty panel gives null, which UpFriendList treats as having no friend to keep.
            if (this.sp_itemContainer.Children.Count == 0)
            {
                return null;
            }
            double currentOffset = this.sv_itemContainer.VerticalOffset;
            int currentItemIndex = 0;
            // Sums item heights until they reach the offset and returns the item after that one.
            // Example: 32-high items at offset 40 reach 64 after two items, so index 2 is
            // returned. Offset 0 gives the first item, and an offset past the total leaves index
            // 0.
            if (currentOffset > 0)
            {
                double currentItemHeight = 0;
                for (int i = 0; i < this.sp_itemContainer.Children.Count; i++)
                {
                    OnlineFriendInfoItem infoItem = this.sp_itemContainer.Children[i] as OnlineFriendInfoItem;
                    currentItemHeight += infoItem.ActualHeight;
                    if (currentItemHeight >= currentOffset)
                    {
                        currentItemIndex = i + 1;
                        break;
                    }
                }
            }
            // Clamps to the last item when the height is reached at the last item.
            if (currentItemIndex > this.sp_itemContainer.Children.Count - 1)
            {
                currentItemIndex = this.sp_itemContainer.Children.Count - 1;
            }
            return (this.sp_itemContainer.Children[currentItemIndex] as OnlineFriendInfoItem).DataContext as OnlineFriend;
        }

        /// <summary>
        /// 切换向下滚动提示的动画帧
        /// </summary>
        private void loadingtimer_Tick(object sender, EventArgs e)
        {
            // Frames cycle from 1 to 23: reaching 24 resets to 1 before loading, so 24.png is
            // never requested.
            if (this.currentLoadIndex == 24)
            {
                this.currentLoadIndex = 1;
            }
            image_scrollDown.Source = new BitmapImage(new Uri("pack://application:,,,/SellaTro;component/Images/Animation/OlineFrienDropDown/" + this.currentLoadIndex + ".png", UriKind.Absolute));
            this.currentLoadIndex++;
        }

        private void image_scrollDown_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 判断好友项是否已经存在选项当中
        /// </summary>
        /// <param name="friend"></param>
        /// <returns></returns>
        private bool ItemExists(OnlineFriend friend)
        {
            // Checks every shown item for the same FriendNum, so scrolling never adds a second
            // item for a friend already in the panel.
            Boolean exists = false;
            foreach (OnlineFriendInfoItem infoItem in sp_itemContainer.Children)
            {
                OnlineFriend tFriend = infoItem.DataContext as OnlineFriend;
                if (tFriend.FriendNum == friend.FriendNum)
                {
                    exists = true;
                }
            }
            return exists;
        }

        /// <summary>
        /// Clears the picture on each shown friend and removes all items; UpFriendList calls this
        /// before rebuilding, and friends outside the window keep their pictures.
        /// </summary>
        public void Dispose()
        {
            foreach (OnlineFriendInfoItem infoItem in sp_itemContainer.Children)
            {
                OnlineFriend friend = infoItem.DataContext as OnlineFriend;
                friend.FriendPic = null;
            }
            this.sp_itemContainer.Children.Clear();
        }

        private void image_scrollDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (friendList == null || friendList.Count < 1)
            {
                return;
            }
            // Fakes a wheel-down (negative delta) so the click reuses the sliding logic, then
            // scrolls 32 further to move the view about one row.
            MouseWheelEventArgs mouseArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, -48);
            this.sv_itemContainer_PreviewMouseWheel(null, mouseArgs);
            this.sv_itemContainer.ScrollToVerticalOffset(sv_itemContainer.ContentVerticalOffset + 32);
        }
    }
}
