/*
 * Shows an update window that compares the running version with a new one and lists release notes
 * fetched from a URL. It also downloads and launches an installer. The download state drives the
 * main button: 0 offers a download, 2 marks one in progress, and 1 means the file is complete, so
 * a click opens InstallWarn. The starting state comes from FileDownLoad.IsFileComplete for the
 * installer in the temp folder. A click in state 0 starts a background thread that downloads the
 * file, then returns to the UI thread to update the state and button text and, if the window is
 * still shown, open InstallWarn.
 */
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SellaTro
{
    public partial class VersionInfo : Window
    {
        /// <summary>
        /// 0 means not downloaded, 1 complete and 2 downloading; both switches treat any other
        /// value from IsFileComplete like 0.
        /// </summary>
        private int downloadState = 0;
        /// <summary>
        /// Installer source passed to both FileDownLoad and InstallWarn.
        /// </summary>
        private string strCource;
        /// <summary>
        /// Worker thread for downInstall. A Thread cannot be started twice, so this is reset to
        /// null after a failed download.
        /// </summary>
        private Thread downStall = null;
        public VersionInfo()
        {
            InitializeComponent();
            // Runs from the parameterless constructor, so the labels and btnNext text are
            // localized before the three-argument constructor fills in versions and the download
            // state.
            ChangeLanguage();
        }

        public int DownloadState
        {
          get
          {
            return this.downloadState;
          }
          set
          {
            this.downloadState = value;
          }
        }

        public VersionInfo(string strNewVison, string infoUrl, string _strCource)
          : this()
        {
          this.lbCurrtVersion.Content = SysCom.getCurrtVersion();
          this.lbVersion.Content = strNewVison;
          // Returns at once; the notes list is filled later, when the response arrives.
          this.getUpdateInfo(infoUrl);
          this.strCource = _strCource;
          // Checked in the system temp folder, the same folder downInstall downloads into.
          this.downloadState = FileDownLoad.IsFileComplete(_strCource, Path.GetTempPath());
          switch (this.downloadState)
          {
            case 1:
              this.btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
              break;
            case 2:
              this.btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064");
              break;
            default:
              this.btnDown.BtnText = LanguageStr.getLocalTrans("WSLG029");
              break;
          }
        }

        public void ChangeLanguage()
        {
          LanguageStr.ChangeLanguage_ContentControl1("WSLG061", (ContentControl) this.lbTitle, this.Dispatcher);
          LanguageStr.ChangeLanguage_ContentControl1("WSLG062", (ContentControl) this.lbTitle1, this.Dispatcher);
          LanguageStr.ChangeLanguage_ContentControl1("WSLG063", (ContentControl) this.lbCurrt, this.Dispatcher);
          this.btnNext.BtnText = LanguageStr.getLocalTrans("WSLG030");
        }

        private void getUpdateInfo(string infoUrl)
        {
          try
          {
            Uri uri = new Uri(infoUrl);
            HttpWebRequest req = (HttpWebRequest) WebRequest.Create(uri);
            // The callback runs off the UI thread, so BindInfoList marshals back to the
            // dispatcher. Errors creating the request or reading the response are only logged and
            // leave the list empty.
            req.BeginGetResponse((AsyncCallback) (ar =>
            {
              try
              {
                HttpWebResponse httpWebResponse = (HttpWebResponse) req.EndGetResponse(ar);
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream);
                string strInfo = streamReader.ReadToEnd();
                this.BindInfoList(strInfo);
                httpWebResponse.Close();
                streamReader.Close();
                responseStream.Close();
              }
              catch (Exception ex)
              {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
              }
            }), (object) null);
          }
          catch (Exception ex)
          {
            LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
          }
        }

        private void BindInfoList(string strInfo)
        {
            // The JSON is a list of UpdateInfo objects, each with a yearlist. Every YearInfo
            // becomes one UpdateInfoItem in wpNameLst, in order. Parsing runs later on the UI
            // thread, outside the try blocks in getUpdateInfo.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                using (List<UpdateInfo>.Enumerator enumerator1 = JSONHelper.JSONToObject<List<UpdateInfo>>(strInfo).GetEnumerator())
                {
                    while (enumerator1.MoveNext())
                    {
                        using (List<YearInfo>.Enumerator enumerator2 = enumerator1.Current.yearlist.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                YearInfo current = enumerator2.Current;
                                this.wpNameLst.Children.Add(new UpdateInfoItem(current));
                            }
                        }
                    }
                }
            }));
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => this.Close();

        private void btnNext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          this.Close();
        }

        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          if (e.LeftButton != MouseButtonState.Pressed)
            return;
          this.DragMove();
        }

        private void btnDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
          // In state 2, clicks do nothing, so a second download cannot start while one is running.
          switch (this.downloadState)
          {
            case 1:
              new InstallWarn(this.strCource)
              {
                Owner = Window.GetWindow((DependencyObject) this)
              }.ShowDialog();
              break;
            case 2:
              break;
            default:
              // A fresh thread is created when none exists. Setting state 2 right after Start
              // blocks further clicks until downInstall sets 0 or 1.
              if (this.downStall == null)
                this.downStall = new Thread(new ParameterizedThreadStart(this.downInstall));
              this.downStall.Start();
              this.downloadState = 2;
              break;
          }
        }

        private void downInstall(object parmes)
        {
            this.Dispatcher.Invoke(new Action(() => this.btnDown.BtnText = LanguageStr.getLocalTrans("WSLG064")));
            // Downloads into the temp folder on the worker thread. Each UI change goes through
            // Dispatcher.Invoke, which waits until the UI thread has run it.
            if (!FileDownLoad.DownLoadFile(this.strCource, Path.GetTempPath()))
            {
              this.Dispatcher.Invoke(new Action(() =>
              {
                // On failure the thread reference and the state are cleared, so the next click
                // creates and starts a new thread.
                this.downStall = null;
                this.downloadState = 0;
                this.btnDown.BtnText = LanguageStr.getLocalTrans("WSLG029");
              }));
              return;
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
              this.downloadState = 1;
              this.btnDown.BtnText = LanguageStr.getLocalTrans("WSLG065");
              // FromVisual is null once the window has been closed, so InstallWarn opens only if
              // the window is still shown; state 1 is kept either way.
              if (PresentationSource.FromVisual(this) == null)
                return;
              new InstallWarn(this.strCource)
              {
                Owner = Window.GetWindow((DependencyObject) this)
              }.ShowDialog();
            }));
        }

        private void btnNext_MouseEnter(object sender, MouseEventArgs e)
        {
          // TryFindResource gives null when the current skin has no BorderLineColor or it is not a
          // SolidColorBrush.
          this.btnNext.BtnForeground = this.TryFindResource("BorderLineColor") as SolidColorBrush;
          this.btnNext.BRDBrush = this.TryFindResource("BorderLineColor") as SolidColorBrush;
        }

        private void btnNext_MouseLeave(object sender, MouseEventArgs e)
        {
          // Leaving the button restores fixed colors rather than theme resources.
          this.btnNext.BtnForeground = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#58627C"));
          this.btnNext.BRDBrush = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#BDC1CB"));
        }
    }
}
