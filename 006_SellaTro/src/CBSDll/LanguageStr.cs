/*
 * Looks up display text for UI keys in two static dictionaries and writes it into WPF controls,
 * menu entries and grid headers. LocalTransSrc is filled from one language section of a local XML
 * file by GetContents or GetContentsByLanguageCode. transSrc is refilled on the worker thread by
 * GetTransSrc, which probes numbered keys through getTranStr. Every lookup checks LocalTransSrc
 * first, then transSrc, and then falls back to the key itself or, in getTranStr, to
 * FMBaseDllBLL.TranslateMsgCode. Both dictionaries are replaced whole rather than edited, so
 * loading the local file before GetTransSrc lets the probe reuse local entries.
 */
using SellaTro.Entity;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;
using System.IO.MemoryMappedFiles;

namespace SellaTro.CBSDll
{
    public class LanguageStr
    {
        /// <summary>
        /// Taken only by the four-argument ChangeLanguage_ContentControl1 when it writes statues;
        /// the dictionaries are read and swapped without it.
        /// </summary>
        private static object lockObject = new object();
        /// <summary>
        /// Entries found by GetLanguages, keyed like WSLG001 or SFOIL01. Every lookup checks this
        /// dictionary second, after LocalTransSrc.
        /// </summary>
        private static Dictionary<string, string> transSrc = new Dictionary<string, string>();
        /// <summary>
        /// Entries from the local XML file. Every lookup checks these first, and they stay across
        /// language changes unless the new file overwrites them.
        /// </summary>
        private static Dictionary<string, string> LocalTransSrc = new Dictionary<string, string>();
        /// <summary>
        /// Example: base C:\App\bin\ ends with a separator at index 10, so Substring(0, 6) keeps
        /// C:\App and the file is C:\App\SysData\LoginContent.xml. The fixed cut of four drops a
        /// three-letter last folder.
        /// </summary>
        private static string loginContentXmlPath = AppDomain.CurrentDomain.BaseDirectory.Substring(0, AppDomain.CurrentDomain.BaseDirectory.LastIndexOf("\\") - 4) + "\\SysData\\LoginContent.xml";
        private static bool statues;
        /// <summary>
        /// 获取翻译资源
        /// </summary>
        public static void GetTransSrc()
        {
            // Returns at once and the probe runs later on the worker thread, so transSrc is empty
            // or stale until GetLanguages finishes.
            WorkThread.SendWorkMessage(new InvokeWrok(GetLanguages));
        }

        /// <summary>
        /// 获取登录界面配置内容
        /// </summary>
        public static void GetContents()
        {
            try
            {
                // A missing key reads as a missing value.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BELBERIA\\SellaTro\\Application");
                object tLanguage = key?.GetValue("Language");
                // Maps the registry text to a code page: Simplified Chinese gives 936, English
                // gives 437, any other text gives 950, and a missing value gives 0, which
                // GetContentsByLanguageCode loads as CHS.
                GetContentsByLanguageCode(
                     tLanguage == null ? 0 :
                     tLanguage.ToString() == "Simplified Chinese" ? 936 :
                     tLanguage.ToString() == "English" ? 437 : 950);
            }
            catch (Exception e)
            {
                // A failure at this level happens before the language code is stored, so
                // SysCom.m_languageCode and LocalTransSrc keep their old values.
                LogHelper.WriteExceptionLog(e.Message + "\r\n" + e.StackTrace);
            }

        }

        //获取解析对应的内容 languageCode  默认给中文
        public static void GetContentsByLanguageCode(int languageCode)
        {
            // Shared with windows that size themselves by language (SysCom.LANG_CODE_EN).
            SysCom.m_languageCode = languageCode;
            try
            {
                string path = "";
                // 437 selects ENG, 936 selects CHS and 950 selects CHSBIG5. Every other code, 0
                // included, selects CHS.
                switch (languageCode)
                {
                    case 437: path = "/Root/ENG"; break;
                    case 936: path = "/Root/CHS"; break;
                    default: if (languageCode == 950) { path = "/Root/CHSBIG5"; } else { path = "/Root/CHS"; }

                        break;
                }
                XmlDocument tXmldocument = new XmlDocument();
                // The file is read anew on each call. A missing or malformed file throws before
                // the swap below and is caught, so LocalTransSrc stays as it was.
                tXmldocument.Load(loginContentXmlPath);
                string tstr = XmlUtil.XmlAnalysis(path, tXmldocument.InnerXml.ToString());
                // The XML text under the chosen node is deserialized into Content items. Each Name
                // becomes a key and each ContentText, passed through SysCom.changeEncode, becomes
                // its value.
                List<Content> tContents = (List<Content>)XmlUtil.Deserialize(typeof(List<Content>), tstr);

                // Later entries with the same Name overwrite earlier ones, and entries from an
                // earlier language stay in place unless the new file redefines them. The entries are
                // filled into a copy that is swapped in at the end, so readers on the UI thread
                // never see the dictionary change under them.
                Dictionary<string, string> newLocalTransSrc = new Dictionary<string, string>(LocalTransSrc);
                if (tContents.Any())
                {
                    foreach (var item in tContents)
                    {
                        if (newLocalTransSrc.Keys.Contains(item.Name))
                        {
                            newLocalTransSrc[item.Name] = SysCom.changeEncode(item.ContentText);
                        }
                        else
                        {
                            newLocalTransSrc.Add(item.Name, SysCom.changeEncode(item.ContentText));
                        }
                    }
                }
                LocalTransSrc = newLocalTransSrc;
            }
            catch (Exception e)
            {
                LogHelper.WriteExceptionLog(e.Message + "\r\n" + e.StackTrace);
            }
        }


        /// <summary>
        /// 获取翻译资源
        /// </summary>
        private static void GetLanguages(object[] ObjParams)
        {
            LogHelper.WriteDEBUGLog("获取翻译资源 start：" );
            // Results collect here, away from the shared field. They are published at the end even
            // when an exception stops the loop early.
            Dictionary<string, string> newTransSrc = new Dictionary<string, string>();
            try
            {
                // transSrc is replaced by an empty dictionary before the refill, which is built
                // separately and swapped in at the end, so lookups made during a refresh fall
                // back to LocalTransSrc or to the key.
                transSrc = new Dictionary<string, string>();
                Dictionary<string, int> fieldParmInfo = new Dictionary<string, int>();
                // Upper bound of the counter for every prefix except SFOIL; the miss rule below
                // can end a prefix well before it.
                int searchNum = 9999;
                fieldParmInfo.Add("WSLG", searchNum);//登录界面白条控件
                fieldParmInfo.Add("WSMG", searchNum);//消息查询界面白条控件
                fieldParmInfo.Add("WSMF", searchNum);//功能菜单白条控件
                fieldParmInfo.Add("WSUM", searchNum);//配置管理对话框所有,有关联性无法定位具体信息
                fieldParmInfo.Add("WSBG", searchNum);//背光亮度界面菜单栏 ok
                fieldParmInfo.Add("WSHP", searchNum);//好友界面 ok
                fieldParmInfo.Add("WSMD", searchNum);//会议界面 ok
                fieldParmInfo.Add("WSMT", searchNum);//会话  ok
                fieldParmInfo.Add("WSQF", searchNum);//快捷提问 ok
                fieldParmInfo.Add("WSSC", searchNum);//快捷提问编辑界面 ok
                fieldParmInfo.Add("WSMB", searchNum);//黑板界面 ok
                fieldParmInfo.Add("WSTL", searchNum);//畅聊界面 ok
                fieldParmInfo.Add("WSFM", searchNum);//文件管理界面 ok
                fieldParmInfo.Add("WSNS", searchNum);//新闻线界面 ok
                fieldParmInfo.Add("WSTH", searchNum);//聊天记录窗口 ok
                fieldParmInfo.Add("WSSH", searchNum);//快捷提问搜索界面 ok
                fieldParmInfo.Add("WSAB", searchNum);//高级搜索界面 ok
                fieldParmInfo.Add("WSPY", searchNum);
                fieldParmInfo.Add("SFOIL", 16);//登录界面 ok 16
                fieldParmInfo.Add("YCUI", searchNum);//登录成功界面
                fieldParmInfo.Add("YCEC", searchNum);//退出成功界面
                string tempErText = "";
                foreach (string key in fieldParmInfo.Keys)
                {
                    //消息错误报警定义3次后停止获取数据
                    int intErrNum = 0;
                    // i holds the bound for this prefix and n counts up from 1, so WSLG starts at
                    // WSLG001 and SFOIL runs from SFOIL01 to SFOIL16.
                    for (int i = fieldParmInfo[key], n = 1; n <= i; n++)
                    {
                        string keyStr = "";
                        if ("SFOIL" == key)
                        {
                            // Two-digit padding, so n = 7 gives SFOIL07.
                            keyStr = key + n.ToString().PadLeft(2, '0');
                        }
                        else
                        {
                            // Three-digit padding: n = 7 gives WSLG007. PadLeft never truncates,
                            // so n = 1000 gives WSLG1000.
                            keyStr = key + n.ToString().PadLeft(3, '0');
                        }
                        if (!(LocalTransSrc.Keys.Contains(keyStr)))
                        {
                            // getTranStr checks LocalTransSrc again, then transSrc, which was
                            // emptied above, before it asks FMBaseDllBLL.TranslateMsgCode.
                            tempErText = getTranStr(keyStr);
                        }
                        else
                        {
                            tempErText = LocalTransSrc[keyStr];
                        }

                        // The miss counter is tested after the lookup and is never reset within a
                        // prefix, so the misses need not be consecutive. If WSLG002 and WSLG004
                        // come back unchanged, WSLG005 is still looked up and then dropped as the
                        // loop leaves the prefix. Each prefix starts again from zero.
                        if (intErrNum >= 2) { break; }
                        // A result equal to the key counts as no translation and is not stored.
                        if (tempErText == keyStr) { intErrNum++; continue; }
                        if (newTransSrc.Keys.Contains(keyStr))
                        {
                            newTransSrc[keyStr] = tempErText;
                        }
                        else
                        {
                            newTransSrc.Add(keyStr, tempErText);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Assigned even when the try block failed part way, which keeps whatever was gathered
            // before the failure.
            transSrc = newTransSrc;
            LogHelper.WriteDEBUGLog("获取翻译资源 End：");
        }

        /// <summary>
        /// On a LocalTransSrc hit, the text is set through fp_windows, and the value is read when
        /// the queued action runs. The other branches set Text at once on the calling thread, so
        /// for them the caller must be on the control's thread.
        /// </summary>
        public static void ChangeLanguage_textBlock(string fp_key, System.Windows.Controls.TextBlock fp_conControl, Dispatcher fp_windows)
        {
            if (LocalTransSrc.ContainsKey(fp_key))
            {
                fp_windows.BeginInvoke(new Action(() =>
                {
                    fp_conControl.Text = LocalTransSrc[fp_key];
                }));
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fp_key, out tText))
                {
                    fp_conControl.Text = tText;
                }
                else
                {
                    fp_conControl.Text = fp_key;
                }
            }
        }
        /// <summary>
        /// 改变字符串
        /// </summary>
        /// <param name="fp_key">字符串关键字</param>
        /// <param name="fp_conControl">翻译内容对象</param>
        /// <param name="fp_windows">使用控件的界面对象为了invoke方法</param>
        public static void ChangeLanguage_ContentControl1(string fp_key, ContentControl fp_conControl, Dispatcher fp_windows)
        {
            // Every branch queues the assignment on fp_windows, so this overload can be called
            // from any thread. A LocalTransSrc hit is read again when the action runs.
            if (LocalTransSrc.ContainsKey(fp_key))
            {
                fp_windows.BeginInvoke(new Action(() =>
                {
                    fp_conControl.Content = LocalTransSrc[fp_key];
                }));
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fp_key, out tText))
                {
                    fp_windows.BeginInvoke(new Action(() =>
                    {
                        fp_conControl.Content = tText;
                    }));
                }
                else
                {
                    fp_windows.BeginInvoke(new Action(() =>
                    {
                        fp_conControl.Content = fp_key;
                    }));
                }
            }
        }
        /// <summary>
        /// Sets Content directly on the calling thread and never uses fp_windows. On a full miss
        /// the key becomes the Content whatever fp_statues is; passing false also stores it in
        /// statues under lockObject.
        /// </summary>
        public static void ChangeLanguage_ContentControl1(string fp_key, ContentControl fp_conControl, Dispatcher fp_windows, bool fp_statues)
        {
            if (LocalTransSrc.ContainsKey(fp_key))
            {
                fp_conControl.Content = LocalTransSrc[fp_key];
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fp_key, out tText))
                {
                    fp_conControl.Content = tText;
                }
                else
                {
                    if (!fp_statues)
                    {
                        lock (lockObject)
                        {
                            statues = fp_statues;
                        }
                        fp_conControl.Content = fp_key;
                    }
                    else
                    { fp_conControl.Content = fp_key; }
                }
            }
        }

        /// <summary>
        /// 改变字符串
        /// </summary>
        /// <param name="fp_key">字符串关键字</param>
        /// <param name="fp_conControl">翻译内容对象</param>
        /// <param name="fp_windows">使用控件的界面对象为了invoke方法</param>
        public static void ChangeLanguage_TextBox(string fp_key, TextBox fp_conControl, Dispatcher fp_windows)
        {
            // Hits in LocalTransSrc or transSrc are queued on fp_windows, but the fallback to the
            // key is assigned immediately on the calling thread.
            if (LocalTransSrc.ContainsKey(fp_key))
            {
                fp_windows.BeginInvoke(new Action(() =>
                {
                    fp_conControl.Text = LocalTransSrc[fp_key];
                }));
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fp_key, out tText))
                {
                    fp_windows.BeginInvoke(new Action(() =>
                    {
                        fp_conControl.Text = tText;
                    }));
                }
                else
                {
                    fp_conControl.Text = fp_key;
                }
            }
        }
        /// <summary>
        /// 改变系统主菜单名称
        /// </summary>
        /// <param name="fp_key"></param>
        /// <param name="fp_SystemMenu"></param>
        public static void ChangeLanguage_SystemMenu(string fp_key, SellaTro.Entity.SystemMenu fp_SystemMenu)
        {
            // Uses the same lookup order for a menu entry's MnuMnuDsp and sets it directly, with
            // no dispatcher.
            if (LocalTransSrc.ContainsKey(fp_key))
            {
                fp_SystemMenu.MnuMnuDsp = (LocalTransSrc[fp_key]);
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fp_key, out tText))
                {
                    fp_SystemMenu.MnuMnuDsp = (tText);
                }
                else
                {
                    fp_SystemMenu.MnuMnuDsp = (fp_key);
                }
            }
        }
        /// <summary>
        /// 改变字符串
        /// </summary>
        /// <param name="fp_key">字符串关键字</param>
        /// <param name="fp_conControl">翻译内容对象</param>
        /// <param name="fp_windows">使用控件的界面对象为了invoke方法</param>
        public static void ChangeLanguage_TextBox(string fp_key, System.Windows.Controls.DataGridColumn fp_conControl, Dispatcher fp_windows)
        {
            // Writes the column Header directly on the calling thread; fp_windows is not used.
            if (LocalTransSrc.ContainsKey(fp_key))
            {
                fp_conControl.Header = (LocalTransSrc[fp_key]);
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fp_key, out tText))
                {
                    fp_conControl.Header = (tText);
                }
                else
                {
                    fp_conControl.Header = (fp_key);
                }
            }
        }

        //添加一个输出默认值方法 防止获取出来的翻译文字为空
        public static string getLocalTrans(string fpKey)
        {
            // A key found in neither dictionary comes back unchanged as the text.
            if (LocalTransSrc.ContainsKey(fpKey))
            {
                return LocalTransSrc[fpKey];
            }
            else
            {
                string tText;
                if (transSrc.TryGetValue(fpKey, out tText))
                {
                    return tText;
                }
                return fpKey;
            }

        }


        /// <summary>
        /// 发送最新一个语音Proc消息框任务
        /// </summary>
        /// <param name="fp_LastOneSingle"></param>
        public static void SendTheLastOneSingle(InvokeWrok fp_LastOneSingle)
        {
            // Only queues the delegate on WorkThread, with no parameters.
            WorkThread.SendWorkMessage(fp_LastOneSingle);
        }


        //增加返回默认返回的TransMsgcode翻译文字
        public static string getTranStr(string fpKey)
        {
            if (LocalTransSrc.ContainsKey(fpKey))
            {
                return LocalTransSrc[fpKey];
            }
            string tText;
            if (transSrc.TryGetValue(fpKey, out tText))
            {
                return tText;
            }
            // Unlike getLocalTrans, a key found in neither dictionary goes to
            // FMBaseDllBLL.TranslateMsgCode. GetLanguages treats a result equal to the key as a
            // miss.
            return FMBaseDllBLL.TranslateMsgCode(fpKey);
        }

    }
}
