/*
 * Shows the home configuration page in a draggable window. The page URL comes from
 * FMBaseDllBLL.GetWebUrl with the "syconfig" key and loads in the IE-based control or a Chromium
 * browser, as the caller chooses. URL building is handed to WorkThread.SendWorkMessage, and the
 * controls are created inside Dispatcher.Invoke on the window's thread. Any handler that sees a
 * URL containing "client.close" raises ReloadHomePageEvent and then closes the window. Closing
 * disposes the browsers through FreeBrowser.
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
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace SellaTro
{
	/// <summary>
	/// SetHomeConfig.xaml 的交互逻辑
	/// </summary>
	public partial class SetHomeConfig : Window
	{	
		public delegate void ReloadHomePageHander();
		/// <summary>
		/// Raised just before the window closes on the close URL, so subscribers can reload the
		/// home page while this window still exists.
		/// </summary>
		public event ReloadHomePageHander ReloadHomePageEvent;
		ExtendedWebBrowser webBrowser_ie;
		ChromiumWebBrowser cwb;        // 浏览器对象
		ComBasic thisComBasic;
		bool isUseIE;
		/// <summary>
		/// Stays empty when the parameterless constructor is used.
		/// </summary>
		string sessionId = "";
		public SetHomeConfig()
		{
			InitializeComponent();
			// This path always uses Chromium, passes an empty session ID and adds no theme
			// parameter.
			WorkThread.SendWorkMessage(GetWebUrl, null);
		}
		/// <summary>
		/// 异步修改
		/// </summary>
		private void GetWebUrl(object[] obj)
		{
			this.Dispatcher.Invoke(new Action(() =>
			{
				ChromiumWebBrowser cwb = new ChromiumWebBrowser();
				cwb.Dock = DockStyle.Fill;
				cwb.MenuHandler = new MenuHandler();
				webSetConfigHost.Child = cwb;
				string Url = FMBaseDllBLL.GetWebUrl("syconfig", sessionId, false);
				// Swaps the page name while keeping the rest of the URL:
				// ".../common!topage.do?x=1" becomes ".../pcweb/config.html?x=1".
				if(Url.Contains("common!topage.do"))
				{
					Url = Url.Replace("common!topage.do", "pcweb/config.html");
				}
				CefSettings browserSettings = new CefSharp.WinForms.CefSettings();
				browserSettings.CachePath = SetCachePath();
				cwb.InitializeLifetimeService();
				cwb.Load(Url);
			}));
		}

		private string SetCachePath()
		{
			string filename = System.AppDomain.CurrentDomain.BaseDirectory;
			int ix = filename.LastIndexOf("\\");
			// Uses the same trim as QuestionFrm: "C:\App\bin\" gives "C:\App\Cache\". The path is
			// returned but not stored.
			filename = filename.Substring(0, ix - 4) + "\\Cache\\";
			if(!Directory.Exists(filename))
			{
				Directory.CreateDirectory(filename);
			}
			return filename;
		}

		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// 拖动窗口
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}
		
		private void image_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// FreeBrowser runs before Close, and Window_Closing calls it again; the nulled fields
			// make the second call skip the controls.
			FreeBrowser();
			this.Close();
		}
		
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			FreeBrowser();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Localises the title label using the "WSSC001" key.
			LanguageStr.ChangeLanguage_ContentControl1("WSSC001", lb_title,this.Dispatcher); 
		}
		#region Method
		public SetHomeConfig(bool fp_isUserIE, ComBasic comBasic,string sId)
		{
			InitializeComponent();
			isUseIE = fp_isUserIE;
			sessionId = sId;
			// A missing "Theam" value or a missing registry key falls back to "Default".
			object objLocalTheam = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BELBERIA\SellaTro\Application")?.GetValue("Theam");
			string localTheam = objLocalTheam == null ? "Default" : objLocalTheam.ToString();
			// Packs the IE flag, the session ID and the theme in this order; LoadConfigPage
			// unpacks them by these same indexes.
			WorkThread.SendWorkMessage(LoadConfigPage,new object[]{fp_isUserIE,sessionId, localTheam});
		}
		/// <summary>
		/// 异步修改
		/// </summary>
		private void LoadConfigPage(object[] obj)
		{
			bool isUserIE = (bool)obj[0];
			sessionId = obj[1].ToString();
			string localTheam = obj[2].ToString();
			string strUrl = FMBaseDllBLL.GetWebUrl("syconfig", sessionId,true);
			if(strUrl.Contains("common!topage.do"))
			{
				strUrl = strUrl.Replace("common!topage.do", "pcweb/config.html");
			}

			// The parameter starts with "&", so this relies on the URL already having a query
			// string: "...config.html?sid=1" becomes "...config.html?sid=1&currentTheam=Default".
			strUrl = strUrl + "&currentTheam=" + localTheam;
			this.Dispatcher.Invoke(new Action(() =>
			{
				// The caller's flag alone chooses the browser here; no IE version check is made.
				if (isUserIE)
				{
					webBrowser_ie = new ExtendedWebBrowser();
					webBrowser_ie.Dock = System.Windows.Forms.DockStyle.Fill;
					webBrowser_ie.IsWebBrowserContextMenuEnabled = false;
					webBrowser_ie.ScriptErrorsSuppressed = true;
					webBrowser_ie.BeforeNewWindow += winform_webBrowser_NewWindow;        // 弹出窗口或者锚标签连接时执行
					webBrowser_ie.Navigating += winform_webBrowser_Navigating;          //当浏览器控件将要加载新文档时执行
					webSetConfigHost.Child = webBrowser_ie;
					webBrowser_ie.Navigate(strUrl);
				}
				else
				{
					cwb = new ChromiumWebBrowser();
					cwb.FrameLoadStart += Cwb_FrameLoadStart;
					cwb.AddressChanged += Cwb_AddressChanged;
					var browserSettings = new CefSharp.WinForms.CefSettings();
					cwb.Dock = DockStyle.Fill;
					cwb.MenuHandler = new MenuHandler();
					webSetConfigHost.Child = cwb;
					browserSettings.CachePath = SetCachePath();
					cwb.InitializeLifetimeService();
					cwb.Load(strUrl);
				}
			}));
		}

		private void Cwb_FrameLoadStart(object sender, FrameLoadStartEventArgs e)
		{
            LogHelper.WriteInfoLog("Cwb_FrameLoadStart Start");
		}

		private void Cwb_AddressChanged(object sender, AddressChangedEventArgs e)
		{
            LogHelper.WriteInfoLog("Cwb_AddressChanged Start");
			if (e.Address != null)
			{
				cwb_BrowserUrlChange(sender, new UrlChangeEventArgs(e.Address));
			}
		}
		//导航
		void cwb_BrowserUrlChange(object sender, UrlChangeEventArgs e)
		{
			if (e.Url.IndexOf("client.close") > -1)
			{
				this.Dispatcher.BeginInvoke(new Action(() =>
													   {
													   	// Subscribers run before Close, on the dispatcher
													   	// thread.
													   	if(ReloadHomePageEvent!=null)
													   	{
													   		ReloadHomePageEvent();
													   	}
													   	this.Close();
													   }));
			}
		}
		//弹窗
		void cwb_BrowserNewWindow(object sender, NewWindowEventArgs e)
		{
			if (e.NewUrl.IndexOf("client.close") > -1)
			{
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					if(ReloadHomePageEvent!=null)
					{
						ReloadHomePageEvent();
					}
					this.Close();
				}));
			}
			else
			{
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					NewWebWindows newWeb = new NewWebWindows(e.NewUrl, thisComBasic, "");
					newWeb.ShowDialog();
				}));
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
					if(ReloadHomePageEvent!=null)
					{
						ReloadHomePageEvent();
					}
					this.Close();
				}
				else
				{
					NewWebWindows newWin = new NewWebWindows(ee.Url, isUseIE);
					newWin.ShowDialog();
				}
				// The native pop-up is always cancelled, whichever branch ran.
				ee.Cancel = true;
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message + "inform_webBrowser_Navigating");
			}
		}
		//导航
		void winform_webBrowser_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{
			try
			{
				if (e.Url.ToString().IndexOf("client.close") > -1)
				{
					if(ReloadHomePageEvent!=null)
					{
						ReloadHomePageEvent();
					}
					// Cancels the navigation so the close URL never loads, then closes the window.
					e.Cancel = true;
					this.Close();
				}
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message + "inform_webBrowser_Navigating");
			}
		}

		/// <summary>
		/// Disposes and nulls each browser field that is set; exceptions are swallowed so closing
		/// is not interrupted.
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
			}
			catch
			{
			}
		}
		#endregion

	}
}
