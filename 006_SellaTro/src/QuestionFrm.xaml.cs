/*
 * Shows a web survey in a draggable window sized to 70% by 80% of the screen's working area. It
 * hosts either the IE-based control or a Chromium browser, chosen by the installed IE control's
 * version. Navigation and pop-up handlers check each URL for the text "client.close" and close the
 * window when they find it; other pop-ups open in a modal NewWebWindows. When auto-open is
 * requested, a finished page load starts an idle timer that closes the window if the mouse and
 * keyboard stay untouched. Closing runs through Window_Closing into FreeBrowser, which disposes
 * whichever browser exists.
 */
using CefSharp;
using CefSharp.WinForms;
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using static SellaTro.Chrome.ChromeEvent;
using Sashulin;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace SellaTro
{
	/// <summary>
	/// QuestionFrm.xaml 的交互逻辑
	/// </summary>
	public partial class QuestionFrm : Window
	{
		/// <summary>
		/// Set by SetCachePath; isHasCacheFile makes sure it ends with a backslash before building
		/// file names from it.
		/// </summary>
		string BrowserCachePath;
		ExtendedWebBrowser webBrowser_ie;
		ChromiumWebBrowser cwb;        // 浏览器对象
		DispatcherTimer _timer_close;
		/// <summary>
		/// Cursor position captured once, when the idle timer starts; every tick compares against
		/// this starting point, not against the previous tick.
		/// </summary>
		Win32API.Point _point_oldPos;
		bool _bool_isKeyDown;
		int _int_timerTickCount;
		bool isUseIE;
		/// <summary>
		/// Only the three-argument constructor sets this; when it is false, page loads never start
		/// the idle timer.
		/// </summary>
		bool _bool_isAutoOpen;
		
		public QuestionFrm()
		{
			InitializeComponent();
			// Converts the working area from pixels to WPF units: at 144 DPI the scale is 1.5, so
			// a 1920-pixel-wide area gives 1280 * 0.7 = 896 units of width.
			double dpiScale = Graphics.FromHwnd(new WindowInteropHelper(this).Handle).DpiX / 96f;
			System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(this).Handle);
			this.Width = screen.WorkingArea.Width / dpiScale * 0.7;
			this.Height = screen.WorkingArea.Height / dpiScale * 0.8;
			// Runs before any overloaded constructor body, so BrowserCachePath is already set when
			// InitContral calls isHasCacheFile.
			SetCachePath();
		}
		
		public QuestionFrm(string SurveyUrl): this()
		{
			InitContral(SurveyUrl);
		}
		
		public QuestionFrm(string SurveyUrl, bool fp_isUseIE): this()
		{
			isUseIE = fp_isUseIE;
			InitContral(SurveyUrl);
		}
		
		public QuestionFrm(string SurveyUrl,bool fp_isUseIE, bool fp_isAutoOpen): this()
		{
			_bool_isAutoOpen = fp_isAutoOpen;
			isUseIE = fp_isUseIE;
			InitContral(SurveyUrl);
		}
		//导航
		void cwb_BrowserUrlChange(object sender, UrlChangeEventArgs e)
		{
			try
			{
				// A URL containing "client.close" is the page's signal to shut the window.
				if (e.Url.IndexOf("client.close") > -1)
				{
					// Chromium events can arrive off the UI thread, so disposal and Close are
					// queued on the window's dispatcher; Close runs only once the control reports
					// it is disposed.
					this.Dispatcher.BeginInvoke(new Action(() =>
					{
						cwb.Dispose();
						if(cwb.IsDisposed)
						{
							this.Close();
						}
					}));
				}
			}
			catch(Exception exc)
			{
				LogHelper.WriteLog(LogFile.Test, exc.Message + "\n" + exc.StackTrace);
			}
		}
		//弹窗
		void cwb_BrowserNewWindow(object sender, NewWindowEventArgs e)
		{
			try
			{
				if (e.NewUrl.IndexOf("client.close") > -1)
				{
					this.Dispatcher.BeginInvoke(new Action(() =>
					{
						cwb.Dispose();
						if(cwb.IsDisposed)
						{
							this.Close();
						}
					}));
				}
				else
				{
					// Any other pop-up URL opens in a modal NewWebWindows, also queued on the
					// dispatcher.
					this.Dispatcher.BeginInvoke(new Action(() =>
					{
						NewWebWindows newWeb = new NewWebWindows(e.NewUrl, null, "");
						newWeb.ShowDialog();
					}));
				}
			}
			catch (Exception)
			{
			}
		}
		// 当网页加载完成时执行
		void cwb_BrowserDocumentCompleted(object sender, EventArgs e)
		{
			// Every completed load calls initTimer, but the timer is created only once, so later
			// loads neither restart it nor reset it.
			if(_bool_isAutoOpen)
			{
				initTimer();
			}
		}
		//弹窗
		void winform_webBrowser_NewWindow(object sender, EventArgs e)
		{
			try
			{
				WebBrowserExtendedNavigatingEventArgs ee = e as WebBrowserExtendedNavigatingEventArgs;
				if (ee.Url.IndexOf("client.close") > -1)
				{
					this.Close();
				}
				else
				{
					NewWebWindows newWin = new NewWebWindows(ee.Url, isUseIE);
					newWin.ShowDialog();
				}
				// The native new window is always cancelled, so pop-ups appear only in the modal
				// NewWebWindows, or not at all when the close URL was seen.
				ee.Cancel = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "inform_webBrowser_Navigating");
			}
		}
		//导航
		void winform_webBrowser_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{
			try
			{
				if (e.Url.ToString().IndexOf("client.close") > -1)
				{
					this.Close();
					// Cancelling keeps the close URL itself from loading.
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "inform_webBrowser_Navigating");
			}
		}
		void webBrowser_ie_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
		{
			if (_bool_isAutoOpen)
			{
				initTimer();
			}
		}
		
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// Any key press counts as activity; the next idle tick then stops the timer.
			_bool_isKeyDown = true;
		}
		
		private void timer_close_Tick(object sender, EventArgs e)
		{
			try
			{
				Win32API.Point p = new Win32API.Point();
				Win32API.GetCursorPos(out p);
				
				//当鼠标移动 或者 按下键盘时，取消关闭计时
				if (p.x != _point_oldPos.x || p.y != _point_oldPos.y || _bool_isKeyDown)
				{
					_timer_close.Stop();
					return;
				}
				
				//指针停止移动一段时间后，关闭窗口
				if (_int_timerTickCount == 20)
				{
					_int_timerTickCount = 0;
					this.Dispatcher.Invoke(new Action(() =>
					                                  {
					                                  	this.Close();
					                                  }));
					
					// Close has already run Window_Closing and FreeBrowser, so the browser fields
					// are null here and this call only reaches the host disposal.
					FreeBrowser();
					return;
				}
				_int_timerTickCount++;
			}
			catch(Exception ex)
			{
				LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
			}
		}

		private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.Close();
		}

		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}
		
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			FreeBrowser();
		}

		/// <summary>
		/// Nulling each field after disposal makes repeat calls skip that control; any exception is
		/// swallowed so that closing still proceeds.
		/// </summary>
		void FreeBrowser()
		{
			try
			{
				if (cwb != null)
				{
					cwb.Dispose();
					cwb = null;
				}
				if (webBrowser_ie != null)
				{
					webBrowser_ie.Dispose();
					webBrowser_ie = null;
				}
				if(webSetConfigHost!=null)
				{
					webSetConfigHost.Dispose();
				}
			}
			catch
			{
			}
		}

		#region Method
		// 初始化界面控件
		void InitContral(string SurveyUrl)
		{
			webBrowser_ie = new ExtendedWebBrowser();
			// IE control versions above 8 use the IE control; otherwise a Chromium browser is
			// created instead.
			if (webBrowser_ie.Version.Major > 8)
			{
				webBrowser_ie.Dock = System.Windows.Forms.DockStyle.Fill;
				webBrowser_ie.IsWebBrowserContextMenuEnabled = false;
				webBrowser_ie.BeforeNewWindow += winform_webBrowser_NewWindow;       // 弹出窗口或者锚标签连接时执行
				webBrowser_ie.Navigating += winform_webBrowser_Navigating;          //当浏览器控件将要加载新文档时执行
				webBrowser_ie.DocumentCompleted += webBrowser_ie_DocumentCompleted;
				webSetConfigHost.Child = webBrowser_ie;
				webBrowser_ie.Navigate(SurveyUrl);
			}
			else
			{
				cwb = new ChromiumWebBrowser();
				var browserSettings = new CefSharp.WinForms.CefSettings();
				cwb.MenuHandler = new MenuHandler();
				browserSettings.CachePath = SetCachePath();
				// Prepares the cache folder before the first load: it keeps a complete cache or
				// reseeds it from the backup copy.
				isHasCacheFile();
				cwb.FrameLoadStart += Cwb_FrameLoadStart;
				cwb.AddressChanged += Cwb_AddressChanged;
				cwb.FrameLoadEnd += CwbWeb_FrameLoadEnd;
				webSetConfigHost.Child = cwb;
				cwb.InitializeLifetimeService();
				// In the Chromium path, only AddressChanged acts, by forwarding to
				// cwb_BrowserUrlChange; the load-start and load-end handlers only write to the
				// log.
				cwb.Load(SurveyUrl);
			}
			
		}

        private void CwbWeb_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            LogHelper.WriteInfoLog("CwbWeb_FrameLoadEnd Start");
		}

		private void Cwb_AddressChanged(object sender, AddressChangedEventArgs e)
		{
            LogHelper.WriteInfoLog("Cwb_AddressChanged Start");
			// A null address is skipped, so the "client.close" check never sees a null URL.
			if (e.Address != null)
			{
				cwb_BrowserUrlChange(sender, new UrlChangeEventArgs(e.Address));
			}
		}

		private void Cwb_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
		{
            LogHelper.WriteInfoLog("Cwb_FrameLoadStart Start");
		}

        string SetCachePath()
		{
			string filename = System.AppDomain.CurrentDomain.BaseDirectory;
			int ix = filename.LastIndexOf("\\");
			// Cuts the four characters before the trailing backslash and appends Cache:
			// "C:\App\bin\" has its last backslash at index 10, so Substring(0, 6) gives "C:\App"
			// and the result is "C:\App\Cache\".
			filename = filename.Substring(0, ix - 4) + "\\Cache\\";
			if(!Directory.Exists(filename))
			{
				Directory.CreateDirectory(filename);
			}
			// Stores the path in the field and also returns it.
			return BrowserCachePath = filename;
		}

		private void isHasCacheFile()
		{
			try
			{
				if (BrowserCachePath[BrowserCachePath.Length-1]!='\\')
				{
					BrowserCachePath = BrowserCachePath + "\\";
				}
				//如果文件夹已存在，需要删除文件夹内文件
				if (Directory.Exists(BrowserCachePath))
				{
					// A folder holding all of data_0 to data_3 and index is kept as it is; if any
					// one of these is missing, the folder is wiped and reseeded.
					if (File.Exists(BrowserCachePath + "data_0") && File.Exists(BrowserCachePath + "data_1") && File.Exists(BrowserCachePath + "data_2") && File.Exists(BrowserCachePath + "data_3") && File.Exists(BrowserCachePath + "index"))
					{
						return;
					}
					try
					{
						System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(BrowserCachePath);
						// Recursive delete; if it fails, a message is shown and the method still
						// goes on to recreate the folder and copy the files.
						dir.Delete(true);
					}
					catch (Exception ex)
					{
						MessageBox.Show("清空原有缓存失败！" + ex.Message);
					}
				}
				//如果文件夹不存在需要创建
				Directory.CreateDirectory(BrowserCachePath);
				string LocalCache = AppDomain.CurrentDomain.BaseDirectory;
				if (LocalCache[LocalCache.Length-1]!='\\')
				{
					LocalCache = LocalCache + "\\";
				}
				// Uses the same trim as SetCachePath: "C:\App\bin\" gives
				// "C:\App\SysData\ChromeCacheBackup\".
				string LocalCacheBackupDir = LocalCache.Substring(0, LocalCache.LastIndexOf("\\")-4) + "\\SysData\\ChromeCacheBackup\\";
				if (!Directory.Exists(LocalCacheBackupDir))
				{
					// Without a backup folder, the cache folder is left empty.
					return;
				}
				try
				{
					string[] cacheBackup = Directory.GetFiles(LocalCacheBackupDir);
					foreach (string file in cacheBackup)
					{
						System.IO.FileInfo Fi = new System.IO.FileInfo(file);
						// Copies only top-level files and overwrites files of the same name.
						File.Copy(file, BrowserCachePath + Fi.Name, true);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("拷贝备份缓存失败!" + ex.Message);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("IsHasCacheFileFun Unsucess! " + ex.Message);
			}
		}
		
		private void initTimer()
		{
			if (_timer_close == null)
			{
				_timer_close = new DispatcherTimer();
				_timer_close.Interval = new TimeSpan(0, 0, 0, 0, 500);
				_timer_close.Tick += timer_close_Tick;
				
				_bool_isKeyDown = false;
				_point_oldPos = new Win32API.Point();
				// Baseline cursor position for the tick comparisons; the key flag is cleared here
				// as well.
				Win32API.GetCursorPos(out _point_oldPos);
				_timer_close.Start();
			}
		}
		#endregion
	}
}
