/*
 * Picks the first window at startup and turns unhandled UI-thread exceptions into a shutdown.
 * App_Startup checks a one-shot registry flag to choose between two start pages, deletes the flag,
 * and sets StartupUri in finally so a page is set on every path. The exception handler searches
 * the InnerException chain for the message ExitApp and exits silently on a match; otherwise it
 * offers to show every message and stack trace, then exits with code -1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace TalteLix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.Startup += new System.Windows.StartupEventHandler(App_Startup);
        }
        private void App_Startup(object sender, StartupEventArgs e)
        {
            SetupCbs.IsCBSTT = false;

            // Kept when the key or value is missing, when the value is not exactly "Y", or when
            // registry access throws.
            string startUpUri = "Window_chosenLanguage.xaml";
            try
            {
                // Opened writable so the flag value can be deleted afterwards.
                RegistryKey fp_mainRegKey = Registry.LocalMachine.OpenSubKey(@"Software\BELBERIA\SellaTro\Application\", true);
                if (fp_mainRegKey != null)
                {
                    object regValue = fp_mainRegKey.GetValue("DefaultInstall");
                    if (regValue != null)
                    {
                        if (regValue.ToString() == "Y")
                        {
                            startUpUri = "DefaultInstallProcess.xaml";
                        }
                    }
                    // Removed whether or not it was "Y", so the flag affects only one launch;
                    // false suppresses the error when the value is absent.
                    fp_mainRegKey.DeleteValue("DefaultInstall", false);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                Application.Current.StartupUri = new Uri(startUpUri, UriKind.RelativeOrAbsolute);
            }
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            Exception all_ex = e.Exception;
            string str = string.Empty;
            while (all_ex != null)
            {
                // Worker code throws this message, often wrapped in other exceptions, after the
                // user picks Abort, so the whole chain is searched.
                if (all_ex.Message == "ExitApp")
                {
                    e.Handled = true;
                    Application.Current.Shutdown(-1);
                    return;
                }
                all_ex = all_ex.InnerException;
            }

            MessageBoxResult fp_isVeiw = MessageBox.Show(e.Exception.Message+"!是否查看异常信息?", "CBS7安装异常", MessageBoxButton.OKCancel);
            if (fp_isVeiw == MessageBoxResult.OK)
            {
                str = string.Empty;
                all_ex = e.Exception;
                // Builds one text block holding message, source, stack trace and target site for
                // each exception, outermost first.
                while (all_ex != null)
                {
                    str = str + "\nMessage:\n" + all_ex.Message + "\nSource:\n" + all_ex.Source + "\nStackTrace:\n"
                        + all_ex.StackTrace + "\nTargetSite:\n" + all_ex.TargetSite + "\n";
                    all_ex = all_ex.InnerException;
                }
                MessageBox.Show(str);
            }
            // Both dialog answers end here, so every unhandled UI exception exits with code -1.
            e.Handled = true;
            Application.Current.Shutdown(-1);
        }
    }
}
