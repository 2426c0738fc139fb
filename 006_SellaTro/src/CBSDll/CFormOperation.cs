/*
 * Opens the page for a second-level menu item. CreatContent queues ShowSecondMenu on the worker
 * thread, which expects the menu, a main menu id and the MainFrm at indexes 0 to 2. Items of
 * FMBaseDLL.dll go to FMBaseDllBLL as a COMMAND string. Other items may reload the frame's second
 * menu and look up the id in dicSecMnu; when the id contains "COMMAND", the plugin DLL is loaded
 * from the Plugin folder and that form is shown.
 */
using SellaTro.Entity;
using System;
using System.IO;

namespace SellaTro.CBSDll
{
    class CFormOperation : Operation
    {
        /// <summary>
        /// Name of the DLL whose second menu was last loaded, so later items of the same DLL skip
        /// LoadSecondMenu.
        /// </summary>
        private string LastOpenDllPath = "";
        public override void CreatContent(object[] parames)
        {
            SystemMenu systemMenu =parames[0] as SystemMenu;
            WorkThread.SendWorkMessage(new InvokeWrok(ShowSecondMenu), parames, systemMenu.MnuMnuSub);
        }
        private void ShowSecondMenu(object[] strParam)
        {
            SystemMenu systemMenu = (SystemMenu)strParam[0];
            string mainMenuId = strParam[1].ToString();
            MainFrm container = strParam[2]  as MainFrm;
            try
            {
                string dllName = systemMenu.MnuMnuDll.Trim();
                container.mnuId = systemMenu.MnuMnuSub.Trim();
                container.mnuName = systemMenu.MnuMnuDsp.Trim();
                if (dllName.Equals("FMBaseDLL.dll"))
                {
                    //零售页面二级菜单逻辑暂时特殊处理
                    if (!string.IsNullOrEmpty(systemMenu.COMMAND))
                    {
                        FMBaseDllBLL.CallFunc("COMMAND=" + systemMenu.COMMAND);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(mainMenuId))
                    {
                        if (string.IsNullOrEmpty(LastOpenDllPath) || LastOpenDllPath != dllName)
                        {
                            container.LoadSecondMenu(new object[] { dllName });
                        }
                        // Recorded whether or not a reload happened.
                        LastOpenDllPath = dllName;
                        // If the menu id is not in dicSecMnu, mainMenuId stays empty and no form
                        // is shown.
                        if (container.dicSecMnu.ContainsKey(container.mnuId))
                            mainMenuId = container.dicSecMnu[container.mnuId];
                    }



                    if (mainMenuId.Contains("COMMAND"))
                    {
                        #region 从插件目录加载
                        string rootpath = AppDomain.CurrentDomain.BaseDirectory;
                        int trimPosition = rootpath.LastIndexOf(@"\");
                        // The last folder of the base directory is cut off, as in the other path
                        // helpers, so Plugin sits beside that folder.
                        rootpath = rootpath.Substring(0, trimPosition - 4);
                        string dllPath = rootpath + @"\Plugin\" + dllName;
                        #endregion

                        if (File.Exists(dllPath))
                        {
                            //加载动态链接库
                            DllInvoke di = new DllInvoke(dllPath, container.intHand);
                            di.ShowForm(mainMenuId); //显示以mainMenuId对应的页面
                        }
                        else
                        {
                            // A missing plugin file is reported with the DLL name; exceptions from
                            // loading or showing the form reach the catch below.
                            MsgBox.Show(3, "WSMB001", false, "WSMB023" + dllName, container, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(3, "WSMB001", false, "ShowSecondMenu" + ex.Message, container, true);
            }
        }
    }
}
