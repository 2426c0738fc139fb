using SellaTro.Entity;
using System;
using System.Collections.Generic;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 用户消息: 定时取未读消息数, 数目变化时通知主界面刷新消息
    /// </summary>
    public class UserMess
    {
        public delegate void UnReadNoticesCountChanged_nomal(object sender);

        /// <summary>
        /// 未读消息数变化事件
        /// </summary>
        public event UnReadNoticesCountChanged_nomal UnReadNoticesCountChangedEvent_nomal;

        private System.Windows.Threading.DispatcherTimer noticeTimer;

        private bool isDoWork = false;

        private int reGetTime = 0;

        private string lastCount = null;

        public UserMess(string usrType)
        {
            // 同行名状态: 用户类型a、n不取消息
            if (!usrType.ToLower().Equals("a") && !usrType.ToLower().Equals("n"))
            {
                WorkThread.SendWorkMessage(backWork_getNoticesCount, null);
                WorkThread.SendWorkMessage(backWork_initNoticeTimer, null);
            }
        }

        /// <summary>
        /// 设置定时获取消息的开关
        /// </summary>
        public void SetGetNoticeTimeStatues(bool fpStatues)
        {
            if (noticeTimer != null)
            {
                if (fpStatues)
                {
                    noticeTimer.Start();
                }
                else
                {
                    noticeTimer.Stop();
                }
            }
        }

        private void backWork_getNoticesCount(object[] fpObjArray)
        {
            if (!SysCom.m_bIsConnected)
            {
                isDoWork = false;
                return;
            }
            List<UserNoticesCountInfo> countList = FMBaseDllBLL.getNoticesQuantity();
            string count = string.Empty;
            foreach (UserNoticesCountInfo item in countList)
            {
                count += item.VIEWTP + "=" + item.TOLMSG + ";";
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                isDoWork = false;
                bool changed = lastCount != null && lastCount != count;
                lastCount = count;
                if (changed && UnReadNoticesCountChangedEvent_nomal != null)
                {
                    UnReadNoticesCountChangedEvent_nomal(this);
                }
            }));
        }

        private void backWork_initNoticeTimer(object[] fpObjArray)
        {
            // 间隔为毫秒, 不大于0时不定时获取
            reGetTime = FMBaseDllBLL.GetNoticesTime();
            if (reGetTime > 0)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    noticeTimer = new System.Windows.Threading.DispatcherTimer();
                    noticeTimer.Interval = TimeSpan.FromMilliseconds(reGetTime);
                    noticeTimer.Tick += new EventHandler(noticeTimer_Tick);
                    noticeTimer.Start();
                }));
            }
        }

        private void noticeTimer_Tick(object sender, EventArgs e)
        {
            if (isDoWork == false)
            {
                isDoWork = true;
                WorkThread.SendWorkMessage(backWork_getNoticesCount, new object[] { DateTime.Now.AddMilliseconds(reGetTime) });
            }
        }
    }
}
