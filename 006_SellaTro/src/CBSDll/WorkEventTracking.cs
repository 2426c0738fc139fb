/*
 * Buffers tracking events in a bounded in-memory queue and flushes them from a single background
 * thread to SendEventTracking.sendData. Callers enqueue with addData under a lock on the queue.
 * start launches the loop only while it is not already enabled; stop clears the flag, so the loop
 * does a final flush and ends. The cap _maxCacheLeng limits how many events can wait, and so also
 * how many go out in one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SellaTro.Entity;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 后台处理发送队列类
    /// </summary>
    public class WorkEventTracking
    {
        static Thread sendThread = null;
        private static Queue<EventTracking> CacheList = new Queue<EventTracking>();
        static bool IsEnabled = false;
        /// <summary>
        /// Default queue cap and default flush interval in ms; start replaces them only with
        /// positive arguments.
        /// </summary>
        static int _maxCacheLeng = 100;
        static int _sendTimeout = 3000;

        /// <summary>
        /// 启动后台发送数据线程
        /// </summary>
        /// <param name="maxCacheLeng">每次最大发送条数</param>
        /// <param name="sendTimeout">发送间隔时间，单位：毫秒</param>
        public static void start(int maxCacheLeng, int sendTimeout)
        {
            try
            {
                if (IsEnabled == false)
                {
                    if (maxCacheLeng > 0)
                    {
                        _maxCacheLeng = maxCacheLeng;
                    }
                    if (sendTimeout > 0)
                    {
                        _sendTimeout = sendTimeout;
                    }

                    IsEnabled = true;
                    sendThread = new Thread(whileData);
                    sendThread.IsBackground = true;
                    sendThread.Start();
                }
            }
            catch (Exception Ex)
            {
                LogHelper.WriteDEBUGLog("WorkEventTracking start:" + Ex.Message + "\r\n" + Ex.StackTrace);
            }
        }
        /// <summary>
        /// 停止后台发送线程
        /// </summary>
        public static void stop()
        {
            if (IsEnabled == true)
            {
                IsEnabled = false;
            }
        }
        /// <summary>
        /// 外部添加发送数据
        /// </summary>
        /// <param name="data">数据信息</param>
        /// <returns>添加数据是否成功</returns>
        public static bool addData(EventTracking data)
        {
            try
            {
                lock (CacheList)
                {
                    // When the queue is full, the new event is rejected and false is returned;
                    // queued events are never displaced.
                    if (_maxCacheLeng <= CacheList.Count)
                    {
                        return false;
                    }
                    CacheList.Enqueue(data);
                }
                return true;
            }
            catch (Exception Ex)
            {
                LogHelper.WriteDEBUGLog("WorkEventTracking addData:" + Ex.Message + "\r\n" + Ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 后台循环发送
        /// </summary>
        /// <param name="obj"></param>
        private static void whileData(Object obj)
        {
            try
            {
                int cyc = 0;
                while (IsEnabled == true)
                {

                    // The loop sleeps in 50 ms steps so that stop is noticed quickly; with the
                    // default 3000 ms, a send fires when cyc reaches 61, about 3.05 s after the
                    // previous one.
                    if (cyc * 50 > _sendTimeout)
                    {
                        sendData();
                        cyc = 0;
                    }
                    cyc++;
                    Thread.Sleep(50);
                }
                // After stop, anything still queued is sent once more before the thread ends.
                sendData();
                // Clears sendThread only if it still refers to this thread, so a thread launched
                // by a later start keeps its reference.
                Interlocked.CompareExchange(ref sendThread, null, Thread.CurrentThread);
            }
            catch (Exception Ex)
            {
                LogHelper.WriteDEBUGLog("WorkEventTracking whileData:" + Ex.Message + "\r\n" + Ex.StackTrace);
            }
        }

        private static void sendData()
        {
            try
            {
                EventTracking[] arrData = null;
                // The queue is copied and emptied under the lock, and the send happens outside it,
                // so addData is not blocked while a batch is being delivered.
                lock (CacheList)
                {
                    if (CacheList.Count > 0)
                    {
                        arrData = CacheList.ToArray();
                        CacheList.Clear();
                    }
                }
                if (arrData != null && arrData.Length != 0)
                {
                    SendEventTracking.sendData(arrData);
                }
            }
            catch (Exception Ex)
            {
                LogHelper.WriteDEBUGLog("WorkEventTracking sendData:" + Ex.Message + "\r\n" + Ex.StackTrace);
            }
        }
    }
}
