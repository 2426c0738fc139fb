/*
 * Runs a WinForms WebBrowser on its own background STA thread and places it inside a native parent
 * window, so page work does not block the caller's UI. Callers never touch the browser directly:
 * navigation, script calls, focus and property changes are queued as actions that the thread's
 * loop runs in order. The constructor starts the loop and then queues creation, so creation is the
 * first action and later queued actions find the browser. Property getters return values cached
 * from the caller, while Document and Version are snapshots taken on the browser thread.
 */
using SellaTro.CBSDll;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// 在UI线程使用WebBrowser导致界面卡死，所以放在非UI线程中处理
    /// </summary>
    public class ThreadWebBrowser : IDisposable
    {
        private Thread thread;
        private ExtendedWebBrowser webBrowser;
        /// <summary>
        /// Pending work for the browser thread, guarded by a lock on the list itself, which both
        /// AddAction and the loop take.
        /// </summary>
        private List<Action> listAction = new List<Action>();
        private IntPtr _parentHandle = IntPtr.Zero;//界面的句柄
        public ThreadWebBrowser(IntPtr parentHandle)
        {
            try
            {
                _parentHandle = parentHandle;
                thread = new Thread(() =>
                {
                    ThreadMainFun();
                });
                // Background so the loop does not keep the process alive; STA because the
                // WebBrowser ActiveX control needs a single-threaded apartment.
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                CreateWebBrowser();
            }
            catch (Exception ex)
            {
                // Start-up errors are shown in a message box rather than rethrown.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Runs on the browser thread. The new control becomes a child of the given parent window
        /// and is sized to the parent's current window rectangle; if GetWindowRect fails, the size
        /// stays 0 by 0.
        /// </summary>
        private void CreateWebBrowser()
        {
            AddAction(new Action(() =>
            {
                webBrowser = new ExtendedWebBrowser();
                webBrowser.Dock = DockStyle.Fill;
                Win32API.SetParent(webBrowser.Handle, _parentHandle);
                long wl = Win32API.GetWindowLong(webBrowser.Handle, Win32API.GWL_STYLE);
                // Replaces all style bits with WS_VISIBLE alone.
                Win32API.SetWindowLong(webBrowser.Handle, Win32API.GWL_STYLE, Win32API.WS_VISIBLE);//WS_VISIBLE显示窗口

                int width = 0;
                int height = 0;
                Win32API.Rect rect = new Win32API.Rect();
                if (Win32API.GetWindowRect(_parentHandle, ref rect))
                {
                    width = rect.Right - rect.Left;
                    height = rect.Bottom - rect.Top;
                }
                webBrowser.Height = height;
                webBrowser.Width = width;
                Win32API.SetWindowPos(webBrowser.Handle, _parentHandle, 0, 0, width, height, 3);

                _Version = webBrowser.Version;
                // This Document is taken before any page loads; webBrowser_DocumentCompleted
                // refreshes it after each load.
                _Document = webBrowser.Document;
                webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
                webBrowser.BeforeNewWindow += new EventHandler(webBrowser_BeforeNewWindow);

            }));
        }

        public event EventHandler BeforeNewWindow;
        private void webBrowser_BeforeNewWindow(object sender, EventArgs e)
        {
            if (BeforeNewWindow != null)
            {
                BeforeNewWindow(sender, e);
            }
        }

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        /// <summary>
        /// Runs on the browser thread, so DocumentCompleted subscribers are called there too, not
        /// on the caller's UI thread.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            _Document = webBrowser.Document;
            if (DocumentCompleted != null)
            {
                DocumentCompleted(sender, e);
            }
        }

        /// <summary>
        /// The Invoke inside the queued action targets the thread that created the control, which
        /// is the loop's own thread, so the call runs synchronously within the loop.
        /// </summary>
        public void Navigate(string url)
        {
            AddAction(new Action(() =>
            {
                webBrowser.Invoke(new Action(() =>
                {
                    webBrowser.Navigate(url);
                }));
            }));
        }

        public void InvokeScript(string scriptName, params object[] args)
        {
            AddAction(new Action(() =>
            {
                webBrowser.Invoke(new Action(() =>
                {
                    // A script call queued before the first page finishes may find no document; it
                    // is then logged and dropped, not retried.
                    if ((HtmlDocument)null != webBrowser.Document)
                    {
                        webBrowser.Document.InvokeScript(scriptName, args);
                    }
                    else
                    {
                        LogHelper.WriteInfoLog("Error:webBrowser.Document is null!");
                    }
                }));
            }));
        }

        public void Focus()
        {
            AddAction(new Action(() =>
            {
                webBrowser.Invoke(new Action(() =>
                {
                    webBrowser.Focus();
                }));
            }));
        }

        /// <summary>
        /// Each pass copies the queue under the lock and clears it, then runs the actions outside
        /// the lock so callers can keep queuing. DoEvents pumps the thread's window messages so the
        /// browser can paint and load, and the 10 ms sleep keeps the idle loop from spinning. An
        /// exception from one action is caught for the whole pass, so the rest of that batch does
        /// not run.
        /// </summary>
        private void ThreadMainFun()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        Action[] actions;
                        lock (listAction)
                        {
                            actions = listAction.ToArray();
                            listAction.Clear();
                        }
                        if (actions != null && actions.Length > 0)
                        {
                            for (int i = 0; i < actions.Length; ++i)
                            {
                                actions[i]();
                            }
                        }
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void AddAction(Action act)
        {
            lock (listAction)
            {
                listAction.Add(act);
            }
        }
        #region
        public void Navigate(Uri uri)
        {
            AddAction(new Action(() =>
            {
                webBrowser.Invoke(new Action(() =>
                {
                    webBrowser.Navigate(uri);
                }));
            }));
        }
        #endregion
        /// <summary>
        /// Queued like everything else, so work already pending runs first. It sends WM_CLOSE to
        /// the browser window, ends the thread's message loop and aborts the thread, then forces
        /// garbage collection.
        /// </summary>
        public void Dispose()
        {
            AddAction(new Action(() =>
            {
                try
                {
                    SendMessage(new HandleRef(webBrowser, webBrowser.Handle), (int)Win32API.WM_CLOSE, 0, 0);
                    Application.ExitThread();
                    thread.Abort();
                }
                catch (Exception)
                {
                }
                SetProcessWorkingSetSize();
            }));
        }

        /// <summary>
        /// Collect, wait for finalizers, collect again: objects that stayed alive only until their
        /// finalizer ran are reclaimed by the second pass.
        /// </summary>
        private static void SetProcessWorkingSetSize()
        {
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Unlike the other members, this is not queued. It calls Invoke from the caller's thread
        /// and zooms only once the page has finished loading; otherwise nothing happens. The value
        /// is truncated to an int.
        /// </summary>
        public void Zoom(double zoomVal)
        {
            webBrowser.Invoke(new Action(() =>
            {
                if (webBrowser != null && webBrowser.ReadyState == WebBrowserReadyState.Complete)
                {
                    webBrowser.Zoom((int)zoomVal);
                }
            }));
        }
        

        #region WebBrowser属性
        /// <summary>
        /// 高度
        /// </summary>
        private int _Height;
        /// <summary>
        /// Setters store the value at once and queue the change to the control, so a getter may
        /// return a value the browser has not applied yet. Width, ObjectForScripting and
        /// ScriptErrorsSuppressed work the same way.
        /// </summary>
        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                AddAction(new Action(() =>
                {
                    webBrowser.Invoke(new Action(() =>
                    {
                        webBrowser.Height = value;
                    }));
                }));
            }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        private int _Width;
        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
                AddAction(new Action(() =>
                {
                    webBrowser.Invoke(new Action(() =>
                    {
                        webBrowser.Width = value;
                    }));
                }));
            }
        }
        private object _ObjectForScripting;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public object ObjectForScripting
        {
            get
            {
                return _ObjectForScripting;
            }
            set
            {
                _ObjectForScripting = value;
                AddAction(new Action(() =>
                {
                    webBrowser.Invoke(new Action(() =>
                    {
                        webBrowser.ObjectForScripting = value;
                    }));
                }));
            }
        }
        /// <summary>
        /// 是否抑制对话框，如 JavaScript 对话框、“打开文件”对话框、“保存文件”对话框和“打印”对话框
        /// </summary>
        private bool _ScriptErrorsSuppressed;
        public bool ScriptErrorsSuppressed
        {
            get
            {
                return _ScriptErrorsSuppressed;
            }
            set
            {
                _ScriptErrorsSuppressed = value;
                AddAction(new Action(() =>
                {
                    webBrowser.Invoke(new Action(() =>
                    {
                        webBrowser.ScriptErrorsSuppressed = value;
                    }));
                }));
            }
        }
        /// <summary>
        /// 获取 WebBrowser 控件的 WebBrowser 版本号
        /// </summary>
        private Version _Version;
        /// <summary>
        /// Captured once when the browser is created; null until the creation action has run.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Version Version
        {
            get
            {
                return _Version;
            }
        }
        private HtmlDocument _Document;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Windows.Forms.HtmlDocument Document
        {
            get
            {
                return _Document;
            }
        }
        #endregion

    }
}
