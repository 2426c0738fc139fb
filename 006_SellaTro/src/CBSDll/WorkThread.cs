/*
 * Runs queued delegates one after another on a single background STA thread. Callers add
 * InvokeWrok delegates with their parameters to a work queue through SendWorkMessage, or to a low
 * queue through SendLowWorkMessage. The first send starts the thread and a 100 ms timer that keeps
 * queuing a Windows Forms DoEvents pass. Each wake-up drains the whole work queue, then runs low
 * messages one at a time and drains the work queue again after each, so work messages get a turn
 * between low ones. Within one drained batch a repeated non-empty InvokeKey runs once, and work
 * messages whose first parameter parses as a past date are skipped.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 工作消息
    /// </summary>
    public class WorkMessage
    {
        public object[] Parameters;
        public InvokeWrok Invoke;
        /// <summary>
        /// A null or empty key means no merging; IsRepeatWork compares only non-empty keys.
        /// </summary>
        public string InvokeKey = "";
        public WorkMessage(InvokeWrok invoke, object[] parameters)
        {
            this.Parameters = parameters;
            this.Invoke = invoke;
        }
    }

    /// <summary>
    /// 工作线程
    /// </summary>
    public class WorkThread
    {

        /// <summary>
        /// DispatcherHelper
        /// </summary>
        public static class DispatcherHelper
        {
            /// <summary>
            /// DoEvents
            /// </summary>
            [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            public static void DoEvents()
            {
                // Pushes a nested frame and queues ExitFrames at Background priority. Pending
                // operations of higher priority therefore run before the frame ends and PushFrame
                // returns.
                System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Windows.Threading.DispatcherOperationCallback(ExitFrames), frame);
                // PushFrame throws InvalidOperationException when the dispatcher is shutting down
                // or its processing is disabled; the catch only shows a message box.
                try { System.Windows.Threading.Dispatcher.PushFrame(frame); }
                catch (InvalidOperationException) { System.Windows.MessageBox.Show("Err"); }
            }
            private static object ExitFrames(object frame)
            {
                ((System.Windows.Threading.DispatcherFrame)frame).Continue = false; return null;
            }
        }
        /// <summary>
        /// All members are static, and the private constructor prevents instances.
        /// </summary>
        private WorkThread()
        {
        }

        #region 变量定义

        /// <summary>
        /// 工作线程
        /// </summary>
        static Thread mainWorkThread;


        /// <summary>
        /// Auto-reset: sends made before the thread waits collapse into one wake-up. That is
        /// enough, because each wake-up drains the whole queue.
        /// </summary>
        static AutoResetEvent workSignal;


        /// <summary>
        /// 工作消息队列
        /// </summary>
        /// <remarks>
        /// 方法调用消息队列
        /// </remarks>
        static Queue<WorkMessage> WorkMessageQue;
        /// <summary>
        /// 窗体线程调用消息队列
        /// </summary>
        static Queue<WorkMessage> LowWorkMessageQue;

        static Thread sendDoEventsThread;
        static System.Threading.Timer sendDoEventsTimer;

        /// <summary>
        /// When true, every drain that takes more than one message logs the count.
        /// </summary>
        public static bool bPrintMsgCount = false;

        #endregion

        #region 主业务方法

        /// <summary>
        /// 初始化工作线程
        /// </summary>
        static void InitWorkThread()
        {
            workSignal = new AutoResetEvent(false);
            WorkMessageQue = new Queue<WorkMessage>();
            LowWorkMessageQue = new Queue<WorkMessage>();
            mainWorkThread = new Thread(new ThreadStart(() => { WorkThreadMainFun(); }));
            // Priority and apartment are set before Start. As a background thread it does not keep
            // the process alive after the foreground threads end.
            mainWorkThread.Priority = System.Threading.ThreadPriority.Highest;
            mainWorkThread.ApartmentState = System.Threading.ApartmentState.STA;
            mainWorkThread.IsBackground = true;
            mainWorkThread.Start();


            // Due time 0 and period 100 ms: from the start, a thread-pool callback queues a
            // SendDoEventsToWork message every 100 ms.
            sendDoEventsTimer = new System.Threading.Timer(SendDoEvents, null, 0, 100);
        }

        /// <summary>
        /// 发送工作消息
        /// </summary>
        /// <param name="wm"></param>
        /// <param name="obj"></param>
        public static void SendWorkMessage(InvokeWrok fp_wm, params object[] obj)
        {
            // Any failure, such as a null fp_wm, is logged and the message is dropped; the caller
            // gets no error.
            try
            {
                if (mainWorkThread == null)
                {
                    InitWorkThread();
                }
                // Only a ReLogin is dropped while another one is still waiting.
                lock (WorkMessageQue)
                {
                    //如果是ReLogin则不添加重复任务
                    if (fp_wm.Method.Name.Equals("ReLogin") && WorkMessageQue.ToList().Find(x => x.Invoke.Method.Name.Equals("ReLogin")) != null)
                    {
                        LogHelper.WriteTestLog("ReLogin task already exists.");
                    }
                    else
                    {
                        WorkMessage wm = new WorkMessage(fp_wm, obj);
                        WorkMessageQue.Enqueue(wm);
                    }
                }
                // Set also runs when the message was dropped. A wake-up on an empty queue simply
                // passes through to waiting again.
                workSignal.Set();
            }
            catch (Exception ex)
            {
                LogHelper.WriteTestLog("SendWorkMessage ex:" + ex.Message);
            }
        }

        /// <summary>
        /// Keyed variant: the key lets IsRepeatWork merge messages that reach the same batch.
        /// Failures are dropped without logging.
        /// </summary>
        public static void SendWorkMessage(InvokeWrok fp_wm, object[] obj, string wrokKey)
        {
            try
            {
                if (mainWorkThread == null)
                {
                    InitWorkThread();
                }
                // Only a DoEvents pass is dropped while another one is still waiting.
                lock (WorkMessageQue)
                {
                    //当前方法为SendDoEvents时, 添加前先判断有没有重复添加
                    if (fp_wm.Method.Name.Equals("SendDoEventsToWork") && WorkMessageQue.ToList().Find(x => x.Invoke.Method.Name.Equals("SendDoEventsToWork")) != null)
                    {
                        LogHelper.WriteTestLog("SendDoEventsToWork task already exists.");
                    }
                    else
                    {
                        WorkMessage wm = new WorkMessage(fp_wm, obj);
                        wm.InvokeKey = wrokKey;
                        WorkMessageQue.Enqueue(wm);
                    }
                }
                workSignal.Set();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 发送UI工作消息
        /// </summary>
        /// <param name="wm"></param>
        /// <param name="obj"></param>
        public static void SendLowWorkMessage(InvokeWrok fp_wm, params object[] obj)
        {
            try
            {
                if (mainWorkThread == null)
                {
                    InitWorkThread();
                }
                // There is no enqueue check here, and messages from this overload carry no key, so
                // none of them is ever merged.
                lock (LowWorkMessageQue)
                {
                    WorkMessage wm = new WorkMessage(fp_wm, obj);
                    LowWorkMessageQue.Enqueue(wm);
                }
                workSignal.Set();
            }
            catch (Exception)
            {
            }
        }

        public static void SendLowWorkMessage(InvokeWrok fp_wm, object[] obj, string wrokKey)
        {
            try
            {
                if (mainWorkThread == null)
                {
                    InitWorkThread();
                }
                lock (LowWorkMessageQue)
                {
                    WorkMessage wm = new WorkMessage(fp_wm, obj);
                    wm.InvokeKey = wrokKey;
                    LowWorkMessageQue.Enqueue(wm);
                }
                workSignal.Set();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 工作方法

        /// <summary>
        /// 获取需要执行的工作数组
        /// </summary>
        /// <returns></returns>
        static WorkMessage[] getWorkMessages()
        {
            lock (WorkMessageQue)
            {
                // Copy and clear happen under the lock, so senders can keep adding while the batch
                // runs, and those messages wait for the next drain. An empty queue gives an empty
                // array.
                WorkMessage[] t_wmArray = new WorkMessage[WorkMessageQue.Count];
                WorkMessageQue.CopyTo(t_wmArray, 0);
                WorkMessageQue.Clear();
                if (bPrintMsgCount)
                {
                    if (t_wmArray.Length > 1)
                        LogHelper.WriteTestLog("get WorkMessageQue Count:" + t_wmArray.Length.ToString() + ", t_wmArray[0].InvokeKey:" + t_wmArray[0].InvokeKey);
                }
                return t_wmArray;
            }
        }

        /// <summary>
        /// 获取低优先级调用消息队列
        /// </summary>
        /// <returns></returns>
        static WorkMessage[] getLowWorkMessages()
        {
            lock (LowWorkMessageQue)
            {
                WorkMessage[] t_wmArray = new WorkMessage[LowWorkMessageQue.Count];
                LowWorkMessageQue.CopyTo(t_wmArray, 0);
                LowWorkMessageQue.Clear();
                if (bPrintMsgCount)
                {
                    if (t_wmArray.Length > 1)
                        LogHelper.WriteTestLog("get LowWorkMessageQue Count:" + t_wmArray.Length.ToString());
                }
                return t_wmArray;
            }
        }

        private static void SendDoEventsToWork(object obj)
        {
            // Runs on the work thread, so it processes Windows messages queued for that thread,
            // not for the UI thread.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// 对 SendDoEventsToWork 进行再包装
        /// </summary>
        /// <param name="obj"></param>
        private static void SendDoEvents(object obj)
        {
            // Because of the name check at enqueue, at most one DoEvents pass waits in the work
            // queue, however often the 100 ms timer fires.
            SendWorkMessage(new InvokeWrok(SendDoEventsToWork), new object[] { }, "SysSendDoEvents");
        }

        /// <summary>
        /// 判断重复的工作流
        /// </summary>
        /// <param name="works"></param>
        /// <param name="currWork"></param>
        /// <returns>true为重复</returns>
        static bool IsRepeatWork(WorkMessage[] works, WorkMessage currWork)
        {
            // Looks only at messages before currWork in the batch. It counts as a repeat when one
            // of them has the same non-empty key, so the oldest keyed message runs with its
            // parameters and newer ones are dropped. For example, batch [A key k, B no key, C key
            // k] runs A and B and skips C.
            bool t_bRe = false;
            foreach (var t_w in works)
            {
                if (t_w == currWork)
                    break;
                else if (currWork.InvokeKey != null && currWork.InvokeKey != "" && t_w.InvokeKey == currWork.InvokeKey)
                {
                    t_bRe = true;
                    break;
                }
            }
            return t_bRe;
        }

        /// <summary>
        /// 工作线程主函数
        /// </summary>
        static void WorkThreadMainFun()
        {
            try
            {
                while (true)
                {
                    workSignal.WaitOne();
                    //第一轮：执行工作消息队列
                    {
                        WorkMessage[] workMessages = getWorkMessages();
                        foreach (WorkMessage wm in workMessages)
                        {
                            if (!IsRepeatWork(workMessages, wm))
                            {
                                callMethod(wm.Invoke, wm.Parameters);
                            }

                        }
                    }

                    //第二轮：执行窗体工作消息队列，调完一个函数再处理工作消息队列
                    WorkMessage[] t_lowMessages = getLowWorkMessages();
                    foreach (WorkMessage wm in t_lowMessages)
                    {
                        if (!IsRepeatWork(t_lowMessages, wm))
                        {
                            try
                            {
                                // Low messages are called directly, without callMethod's expiry
                                // check.
                                wm.Invoke(wm.Parameters);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.WriteExceptionLog(ex, "WorkThreadMainFun Error");
                            }
                            //处理掉窗体工作队列中的一个后再处理工作消息队列
                            WorkMessage[] t_workMessages = getWorkMessages();

                            foreach (WorkMessage t_wm in t_workMessages)
                            {
                                if (!IsRepeatWork(t_workMessages, t_wm))
                                {
                                    callMethod(t_wm.Invoke, t_wm.Parameters);
                                }

                            }
                        }

                    }
                    // A send during the pass or this pause leaves the event set, so the next
                    // WaitOne returns at once.
                    Thread.Sleep(20);
                }
            }
            catch (Exception ex)
            {
                // A task's own exception is caught where it is called; only the abort in ExitApp
                // ends the loop, and the thread with it.
                LogHelper.WriteExceptionLog(ex, "WorkThreadMainFun Error");
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        public static void ExitApp()
        {
            try
            {
                // Releases FMBaseDllBLL, aborts the work thread, then disposes the DoEvents timer.
                // Any exception goes back to the caller, including the null reference raised when
                // no message was ever sent.
                FMBaseDllBLL.Release();
                mainWorkThread.Abort();
                sendDoEventsTimer.Dispose();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Treats a first parameter that parses as a date as a deadline: once the current local
        /// time is past it, the message is logged and skipped. For example, a message sent with
        /// DateTime.Now.AddSeconds(5) first runs if it is reached within 5 seconds and is dropped
        /// after that. Methods named LoginMainFrm or getMenus are exempt, and messages with null or
        /// no parameters always run.
        /// </summary>
        static void callMethod(InvokeWrok callMethod, object[] methodPara)
        {

            //由于先执行插入数据队列方式，导致连接失效前的数据在前面，最后的方法是登录
            //这样刷新列表的方法就导致连接失效的异常出现, 尝试添加判断方法执行时间的方式来预防
            bool bInvokeErr = false;
            //如果方法的时间已经失效则不执行后续方法,为了防止登录请求在数据放在队列方式后使用
            if (methodPara != null && methodPara.Count() > 0
                && !callMethod.Method.Name.Equals("LoginMainFrm") && !callMethod.Method.Name.Equals("getMenus"))
            {
                DateTime t_dt;
                // A null first parameter is no date, so the message runs.
                if (DateTime.TryParse(methodPara[0]?.ToString(), out t_dt))
                {
                    if (DateTime.Now > t_dt)
                    {
                        bInvokeErr = true;
                        LogHelper.WriteDEBUGLog("callMethod 失效函数:" + callMethod.Method.Name);
                    }
                }
            }

            if (!bInvokeErr)
            {
                try
                {
                    callMethod(methodPara);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog(ex, "callMethod Error");
                }
            }
        }

        #endregion
    }
}
