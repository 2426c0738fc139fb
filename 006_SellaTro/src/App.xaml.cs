/*
 * Starts the WPF application, records the login start time and routes failures. A named mutex
 * detects a second instance, a dispatcher-level handler logs UI-thread exceptions and swallows
 * most of them, and an app-domain handler logs the rest. A timer created in the constructor calls
 * SysCom.SetProcessWorkingSetSize every ten minutes for the life of the process. ApplySkin
 * replaces the merged resource dictionaries with a XAML skin file. If that fails, it looks up the
 * configured theme by name and retries once with that theme's path under the install directory.
 */
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;

namespace SellaTro
{
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a field so the named mutex stays referenced while the app runs.
        /// </summary>
        private Mutex mutex;

        public App()
        {
            LogHelper.WriteDEBUGLog("App Start");
            this.Startup += new StartupEventHandler(this.App_Startup);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);
            Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.Current_DispatcherUnhandledException);
            // Interval is 0 h 10 min 0 s, and the timer ticks on the UI dispatcher.
            DispatcherTimer dispatcherTimer = new DispatcherTimer()
            {
                Interval = new TimeSpan(0, 10, 0)
            };
            dispatcherTimer.Tick += new EventHandler(this.fulshTimer_Tick);
            dispatcherTimer.Start();
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
          bool createdNew;
          // When another process already holds the "SellaTro" mutex, createdNew is false and the
          // user is told; the process exits once the box returns OK.
          this.mutex = new Mutex(true, "SellaTro", out createdNew);
          if (!createdNew && MessageBoxResult.OK == MessageBox.Show("The program is already running!"))
            Environment.Exit(0);
          BuriedPointBLL.ShowLoginStartTime = DateTime.Now;
          // Only OS version 5.1 switches WPF to software rendering; any other major or minor
          // number returns early.
          if (Environment.OSVersion.Version.Major != 5 || Environment.OSVersion.Version.Minor != 1)
            return;
          RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
          // Exceptions raised while WPF loads XAML are treated as fatal: they are logged, and the
          // process exits after the message box. Every other UI-thread exception is logged and
          // marked Handled, so the app keeps running.
          if (e.Exception.StackTrace.IndexOf("System.Windows.Markup.WpfXamlLoader.Load") > -1)
          {
            LogHelper.WriteExceptionLog("Current_DispatcherUnhandledException:Message=" + e.Exception.Message);
            LogHelper.WriteExceptionLog("Current_DispatcherUnhandledException:StackTrace=" + e.Exception.StackTrace);
            if (MessageBoxResult.OK != MessageBox.Show("Load library for LDB failed!"))
              return;
            Environment.Exit(0);
          }
          else
          {
            LogHelper.WriteExceptionLog(e.Exception, "Current_DispatcherUnhandledException");
            e.Handled = true;
          }
        }

        private void fulshTimer_Tick(object sender, EventArgs e) => SysCom.SetProcessWorkingSetSize();

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) => LogHelper.WriteExceptionLog((Exception) e.ExceptionObject, "CurrentDomain_UnhandledException");

        public void ApplySkin(string skinDirPath, string selectTheamName)
        {
            try
            {
                // XmlResolver is null, so external resources in the skin file are not resolved.
                // Load throws on a missing or malformed file, which sends control to the fallback
                // below.
                ResourceDictionary resourceDictionary = XamlReader.Load((XmlReader)new XmlTextReader(skinDirPath) { XmlResolver = null }) as ResourceDictionary;
                LogHelper.WriteDEBUGLog("ApplySkin :" + skinDirPath);
                Collection<ResourceDictionary> mergedDictionaries = this.Resources.MergedDictionaries;
                // Only one skin dictionary is kept, so old merged dictionaries are removed before
                // the new one is added.
                if (mergedDictionaries.Count > 0)
                    mergedDictionaries.Clear();
                mergedDictionaries.Add(resourceDictionary);
            }
            catch (Exception ex)
            {
                try
                {
                    LogHelper.WriteExceptionLog("ApplySkin exception:" + ex.Message + "\r\n" + ex.StackTrace);
                    object obj = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application")?.GetValue("Language");
                    // The registry Language value maps to a code passed to GetSkins: "Simplified
                    // Chinese" gives 936, "English" gives 437, any other text gives 950, and a
                    // missing key or value gives 0.
                    int languageCode = obj == null ? 0 : (obj.ToString() == "Simplified Chinese" ? 936 : (obj.ToString() == "English" ? 437 : 950));
                    SkinBll skinBll = new SkinBll();
                    // SingleOrDefault gives null when no theme has this name and throws if several
                    // do; that throw is caught below.
                    Theam theam1 = skinBll.GetSkins(languageCode).SingleOrDefault(r => r.Name == selectTheamName);
                    if (theam1 == null)
                        return;
                    string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    int slashIndex = baseDirectory.LastIndexOf("\\");
                    // Example: for BaseDirectory "C:\App\bin\" the last backslash is at index 10,
                    // so Substring(0, 6) gives "C:\App", and the theme path follows two
                    // backslashes.
                    string skinPath = baseDirectory.Substring(0, slashIndex - 4) + "\\\\" + theam1.Path;
                    // If the fallback path is the one that just failed, stop here; otherwise the
                    // retry could repeat without end. A retry that fails again comes back here,
                    // builds the same path and returns.
                    if (string.Equals(skinPath, skinDirPath, StringComparison.OrdinalIgnoreCase))
                        return;
                    this.ApplySkin(skinPath, theam1.Name);
                }
                catch (Exception ex1)
                {
                    LogHelper.WriteExceptionLog("ApplySkin Defalut excption" + ex1.Message + "\r\n" + ex1.StackTrace);
                }
            }
        }
    }
}
