/*
 * Opens one of several application windows for a menu command, driven by a positional argument
 * array. CreatContent reads the display mode, the menu id, a payload and the main window from
 * fixed slots, then dispatches on the menu id. The theme and update cases go through helpers that
 * pick modal or modeless display from the mode string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SellaTro.Entity;
using SellaTro.CBSDll;
using System.Linq;
using System.Windows.Controls;

namespace SellaTro.CBSDll
{
    public class WFormOperation : Operation
    {
        /// <summary>
        /// 生成窗体
        /// </summary>
        /// <param name="parames"></param>
        public override void CreatContent(object[] parames)
        {
            // Every failure inside is swallowed, such as a short array, a wrong payload type or a
            // bad boolean, so the command silently shows nothing.
            try
            {
                string showType = parames[0].ToString();

                /*
                 0:显示类型
                 1：功能菜单号
                 2 ......      
                 */

                string menuId = parames[1].ToString();

                // If slot 3 is not a MainFrm, the cast gives null and the Tag check below throws,
                // so no window opens for any menu id.
                MainFrm mainFrm = parames[3] as MainFrm;

                if (mainFrm.Tag != null)
                {
                    LogHelper.WriteInfoLog("[WFormOperation-CreatContent] ClientMainFrm.Tag=" + mainFrm.Tag);
                }

                switch (menuId)
                {
                    case "TheamWindow":
                        // Slot 2 holds the payload: a List<Theam> here and a MobileInfo for
                        // "Mobile". A wrong type gives null here, and the Count call throws.
                        List<Theam> theamList = parames[2] as List<Theam>;
                        LogHelper.WriteDEBUGLog("wFrom CreatContent theamList" + theamList.Count);
                        showTheamWindow(showType, theamList, mainFrm);
                        break;
                    case "LogoUpload":
                        LogoUpload logoUpload = new LogoUpload();
                        logoUpload.Owner = mainFrm;
                        logoUpload.ShowDialog();
                        break;
                    case "About":
                        About about = new About();
                        about.Owner = mainFrm;
                        about.ShowDialog();
                        break;
                    case "Mobile":
                        MobileInfo mobileinfo = parames[2] as MobileInfo;
                        // Invoke runs the dialog synchronously on the main window's thread.
                        // ShowDialog blocks until the dialog closes, after which the main window
                        // is brought back to the front.
                        mainFrm.Dispatcher.Invoke(new Action(() =>
                        {
                            MobileManageWindow1 mobileManageWindow = new MobileManageWindow1(mobileinfo, mainFrm.loginFrm.ProjectNam);
                            mobileManageWindow.Owner = mainFrm;
                            mobileManageWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                            mobileManageWindow.ShowDialog();
                            mainFrm.Activate();
                        }));
                        break;
                    case "checkUpdate":

                        // Slots 4 to 7 are read only for this case. bool.Parse accepts "True" or
                        // "false" in any case and throws on anything else.
                        bool hasUpdate = bool.Parse(parames[4].ToString());

                        string strNewVersion = parames[5].ToString();
                        string strUpdateUrl = parames[6].ToString();
                        string strInstallUrl = parames[7].ToString();

                        showCheckUpdate(mainFrm, showType, hasUpdate, strNewVersion, strUpdateUrl, strInstallUrl);

                        break;
                    // Unknown menu ids open nothing.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
            }

        }

        private void showTheamWindow(string showType, List<Theam> theamList, MainFrm mainFrm)
        {
            TheamWindow theamWnd = new TheamWindow(theamList, mainFrm);

            // Only "1" gives a modal dialog owned by the main window; any other value shows the
            // window modeless and without an owner.
            if (showType == "1")
            {
                LogHelper.WriteDEBUGLog("showTheamWindow, ShowDialog");
                theamWnd.Owner = mainFrm;
                theamWnd.ShowDialog();
            }
            else
            {
                theamWnd.Show();
            }
        }

        private void showCheckUpdate(
            MainFrm mainFrm,
            string showType,
            bool hasUpdate,
            string strNewVersion,
            string strUpdateUrl,
            string strInstallUrl
             )
        {
            // hasUpdate picks the window: VersionInfo gets all three strings, LastVersion only the
            // update URL. Both are owned by the main window in either mode, and showType "1" makes
            // them modal.
            if (hasUpdate)
            {
                VersionInfo vWindow = new VersionInfo(strNewVersion, strUpdateUrl, strInstallUrl);
                if (showType == "1")
                {
                    vWindow.Owner = mainFrm;
                    vWindow.ShowDialog();
                }
                else
                {
                    vWindow.Owner = mainFrm;
                    vWindow.Show();
                }

            }
            else
            {

                LastVersion vWindow = new LastVersion(strUpdateUrl);
                if (showType == "1")
                {
                    vWindow.Owner = mainFrm;
                    vWindow.ShowDialog();
                }
                else
                {
                    vWindow.Owner = mainFrm;
                    vWindow.Show();
                }

            }
        }
    }
}
