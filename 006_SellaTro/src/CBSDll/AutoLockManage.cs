/*
 * Locks the screen once the mouse cursor has stayed in one place for a set number of seconds. The
 * constructor queues LockTimeInit on the worker thread. LockTimeInit reads the idle time in
 * milliseconds from FMBaseDll, then on the UI dispatcher converts it to seconds, records the
 * cursor position and starts a one-second timer. Each tick counts down while the cursor is still
 * and resets the count when it moves; at zero it calls SetLockStatues(true, ...), which raises
 * LockStatueChangedEvent.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 自动锁屏管理类
    /// </summary>
    public class AutoLockManage
    {
        private DispatcherTimer lockTimer;
        private bool lockStatus;
        /// <summary>
        /// Ticks left before locking; reset to lockInterval whenever the cursor moves or the screen
        /// is unlocked.
        /// </summary>
        private int currtLastLock;
        /// <summary>
        /// Countdown length in one-second ticks; -1 until LockTimeInit has loaded a value, and zero
        /// or less keeps the timer stopped.
        /// </summary>
        private int lockInterval = -1;
        /// <summary>
        /// Cursor position at the last tick, compared with the current one to detect activity.
        /// </summary>
        private Win32API.Point point_old = new Win32API.Point(0, 0);

        public delegate void LockStatueChanged(bool statue, object data);
        public event LockStatueChanged LockStatueChangedEvent;

        public AutoLockManage()
        {
            lockStatus = false;
            lockTimer = new DispatcherTimer();
            lockTimer.Interval = new TimeSpan(0, 0, 0, 1);
            lockTimer.Tick += new EventHandler(lockTimer_Tick);
            WorkThread.SendWorkMessage(new InvokeWrok(LockTimeInit), null);
        }

        //加载锁屏时间
        private void LockTimeInit(object[] objparam)
        {
            IntPtr time = IntPtr.Zero;
            FMBaseDll.GetIdleTime(out time);
            // The value is applied through Application.Current.Dispatcher, so here lockInterval
            // and the timer are changed only on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.lockInterval = int.Parse(System.Runtime.InteropServices.Marshal.PtrToStringAnsi(time));
                if (this.lockInterval != -1)
                {
                    if (this.lockInterval > 0)
                    {
                        // Milliseconds to seconds: 300000 becomes 300. A value from 1 to 999
                        // becomes 0, so the first tick with an unmoved cursor locks.
                        this.lockInterval = this.lockInterval / 1000;
                        this.currtLastLock = this.lockInterval;
                        Win32API.GetCursorPos(out point_old);
                        this.lockTimer.Start();
                    }
                    else
                    {
                        this.lockTimer.Stop();
                    }
                }
                else
                {
                    this.lockTimer.Stop();
                }
            }), null);
        }



        /// <summary>设置锁屏状态
        /// 
        /// </summary>
        /// <param name="fpStatue"></param>
        /// <param name="fpData"></param>
        public void SetLockStatues(bool fpStatue, object fpData)
        {
            // A call with the current state does nothing, so the event fires only on a real
            // change.
            if (fpStatue != this.lockStatus)
            {
                if (fpStatue)
                {
                    this.lockTimer.Stop();
                }
                else
                {
                    if (this.lockInterval > 0)
                    {
                        this.currtLastLock = this.lockInterval;
                        this.lockTimer.Start();
                    }
                }
                this.lockStatus = fpStatue;
                if (LockStatueChangedEvent != null)
                {
                    LockStatueChangedEvent(this.lockStatus, fpData);
                }
            }
        }

        public void ChangeInterval(int fpIntervalTime)
        {
            // The value is used as is, counted in one-second ticks with no millisecond conversion.
            this.lockInterval = fpIntervalTime;
            if (this.lockInterval > 0)
            {
                this.currtLastLock = this.lockInterval;
                this.lockTimer.Start();
            }
            else
            {
                this.lockTimer.Stop();
            }
        }

        private void lockTimer_Tick(object sender, EventArgs e)
        {
            Win32API.Point point_new = new Win32API.Point();
            Win32API.GetCursorPos(out point_new);
            // With lockInterval 300 and a still cursor, currtLastLock falls from 300 to 0 over 300
            // ticks, and the 301st tick locks.
            if (point_new.x == this.point_old.x && point_new.y == this.point_old.y)
            {
                if (this.currtLastLock == 0)
                {
                    this.lockTimer.Stop();
                    // Stopping first means no ticks arrive while locked; listeners receive the
                    // boxed value true as data.
                    SetLockStatues(true, true);
                }
                else
                {
                    this.currtLastLock--;
                }
            }
            else
            {
                this.point_old = point_new;
                this.currtLastLock = this.lockInterval;
            }
        }



        /// <summary>
        /// Starts or stops the timer directly, without checking lockInterval or the lock state.
        /// </summary>
        public void SetTimerState(bool state)
        {
            if (this.lockTimer != null)
            {
                if (state)
                {
                    this.lockTimer.Start();
                }
                else
                {
                    this.lockTimer.Stop();
                }
            }
        }
    }
}
