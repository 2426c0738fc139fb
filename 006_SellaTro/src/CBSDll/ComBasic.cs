/*
 * Exposes desktop-client services to script in the hosted web pages through COM. Each method takes
 * strings and runs UI work on ClientMainFrm's dispatcher with a blocking Invoke. It returns a
 * short status code, a JSON string or nothing. Spreadsheet export takes several calls in order: a
 * start message opens a save dialog and resets the shared export fields, row messages append
 * batches through one ExcelBll, and an end message writes the workbook. Device and upload calls
 * run on WorkThread while the caller waits on a completion flag. Two flags turn away an upload
 * request that arrives while an earlier one is still running.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Threading;
using SellaTro.Entity;
using SellaTro.CBSControl;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Linq;
using WindowsForms = System.Windows.Forms;

namespace SellaTro.CBSDll
{
    /// <summary>
    /// 与web交互的接口
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ComBasic
    {
        /// <summary>
        /// Host window stored by SetHandle. Nearly every method calls through it or its Dispatcher,
        /// so a call made before SetHandle hits a null reference. Most methods catch that exception
        /// and log it; JumpUnifiedUser does not catch it.
        /// </summary>
        public MainFrm ClientMainFrm;
        /// <summary>
        /// Set to true at export start and false at export end; nothing in this class reads it.
        /// </summary>
        protected bool tmpSearch;
        /// <summary>
        /// Set when the user dismisses the save dialog at export start. Later row and end messages
        /// of that export then return "recived" without writing anything.
        /// </summary>
        protected bool tmpCancel;
        /// <summary>
        /// Running count of rows already handed to ExcelBll in the current export, passed as the
        /// next batch's starting offset. Batches of 50 and 30 rows get offsets 0 and 50, and a
        /// third batch would start at 80.
        /// </summary>
        protected int rowIndex;
        /// <summary>
        /// True until the first row batch of an export has been passed to ExcelBll, then false.
        /// Start and end messages set it back to true.
        /// </summary>
        protected bool tmpCreateTxt = true;
        /// <summary>
        /// Path chosen in the save dialog for the current export. It is cleared at export start and
        /// again at export end.
        /// </summary>
        protected string strFileName = "";
        /// <summary>
        /// 保存方式。1：Excel2003格式，2：Excel2007格式 3：txt格式
        /// </summary>
        protected int FilterIndex = 1;
        /// <summary>
        /// One ExcelBll per ComBasic instance holds the workbook between row calls. Both export
        /// entry points share it and the fields above, so one export must end before another starts
        /// on the same instance.
        /// </summary>
        private ExcelBll exBll = new ExcelBll();
        /// <summary>
        /// False while UploadMultiFiles is running. A call that arrives in that window returns
        /// "cancel" at once.
        /// </summary>
        private bool m_bUploadFinish = true;
        /// <summary>
        /// Same role as m_bUploadFinish, but for NTCameraShotAndUpload.
        /// </summary>
        private bool m_bNTCamUploadFinish = true;

        /// <summary>
        /// 获取调用dll的Frame
        /// </summary>
        /// <param name="mainFrm">调用dll的Frame</param>
        public void SetHandle(MainFrm mainFrm)
        {
            // Nothing else is initialised here. The Tag is only logged, to help tell which host
            // window was handed in.
            ClientMainFrm = mainFrm;
            if (ClientMainFrm.Tag != null)
            {
                LogHelper.WriteInfoLog("[ComBasic-SetHandle] ClientMainFrm.Tag=" + ClientMainFrm.Tag.ToString());
            }
        }

        /// <summary>
        /// 测试js与c#之间的交互
        /// </summary>
        public void Test(string strMsg)
        {
            // Shows the script's text in a modal WPF message box on the calling thread. The call
            // does not return until the box is dismissed.
            System.Windows.MessageBox.Show(strMsg);
        }

        /// <summary>
        /// 根据加密串返回一个签名的字符串
        /// </summary>
        /// <param name="basestr">待加密的字符串</param>
        /// <returns>字符串</returns>
        public string GetSignStr(string basestr)
        {
            // Any exception from the signing call is swallowed, and the input comes back
            // unchanged. The caller cannot tell a signed result from a failed one by the call
            // alone.
            try
            {
                return SellaTro.CBSDll.FMBaseDllBLL.Sign(basestr);
            }
            catch (Exception)
            {
            }
            return basestr;
        }

        /// <summary>
        /// 设置Tab边框状态
        /// </summary>
        public void SetTabBoderState(string state)
        {
            try
            {
                // Called directly rather than through Dispatcher.Invoke, unlike most methods here.
                // Exceptions are logged and not passed back to script.
                ClientMainFrm.TabContainer.SetTabRightState(state);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 关闭等待窗口
        /// </summary>
        public void CloseLoadingAnimation()
        {
            try
            {
                // Invoke is synchronous, so this method returns only after CloseWebLoadingPan has
                // run on the UI thread.
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    ClientMainFrm.CloseWebLoadingPan();
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the fixed tag "V1", which script can query before using the export calls.
        /// </summary>
        public string getSaveExcelVersion()
        {
            return "V1";
        }

        /// <summary>
        /// 接收并保存web传过来的Excel数据
        /// </summary>
        /// <param name="xmlExcel">xml格式的，含excel数据的文本串</param>
        ///
        public string ReciveExcelStr(string xmlExcel)
        {
            // Passes an empty name, so the save dialog proposes a timestamp file name.
            return ReciveExcelStrWithName(xmlExcel, "");
        }

        /// <summary>
        /// 接收并保存web传过来的Excel数据
        /// </summary>
        /// <param name="xmlExcel">xml格式的，含excel数据的文本串</param>
        ///
        public string ReciveExcelStrWithName(string xmlExcel, string fileName)
        {
            // Handles one message of the export sequence per call and picks the branch by content.
            // A "[excelStart]" prefix is checked first, then a "<R>" suffix, then an "[excelEnd]"
            // prefix. A start message that also ends in "<R>" is therefore treated as a start.
            // Text matching none of the three falls through and does nothing. The result is
            // "cancel" only when the start dialog is dismissed; every other path, exceptions
            // included, returns "recived".
            try
            {
                // The whole payload is logged at debug level on every call, so large row batches
                // make large log entries.
                LogHelper.WriteDEBUGLog("ReciveExcelStr  onetime start " + xmlExcel);
                if (xmlExcel.StartsWith("[excelStart]"))//excel生成开始
                {
                    //初始化
                    rowIndex = 0;
                    strFileName = "";
                    tmpCreateTxt = true;
                    tmpCancel = false;
                    LogHelper.WriteDEBUGLog("ReciveExcelStr excelStart");
                    // The marker is stripped, but the rest of the start text is not used
                    // afterwards.
                    xmlExcel = xmlExcel.Replace("[excelStart]", "");
                    tmpSearch = true;//文件刷新中
                    tmpCreateTxt = true;


                    // The dialog must be shown on the UI thread. Invoke blocks until it closes, so
                    // strFileName, FilterIndex and tmpCancel are already set when the check below
                    // runs.
                    ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                    {
                        //选择保存工作薄的路径
                        SaveFileDialog saveDialog = new SaveFileDialog();
                        if (string.IsNullOrEmpty(fileName))
                        {
                            // The format gives a 14-digit local timestamp (year, month, day, hour,
                            // minute, second) followed by ".xls".
                            saveDialog.FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls";
                        }
                        else
                        {
                            saveDialog.FileName = fileName;
                        }
                        // The three filter entries map to the dialog's 1-based FilterIndex: 1 is
                        // .xls, 2 is .xlsx and 3 is .txt, matching the FilterIndex field's
                        // documented values.
                        saveDialog.Filter = "Excel2003(*.xls)|*.xls|Excel2007(*.xlsx)|*.xlsx|txt File(*.txt)|*.txt";
                        if (saveDialog.ShowDialog(ClientMainFrm) == true)//显示出保存文件的对话框
                        {
                            // Kept in fields so the later row and end calls know the chosen format
                            // and path.
                            FilterIndex = saveDialog.FilterIndex;
                            strFileName = saveDialog.FileName;
                        }
                        else//取消保存，停止保存操作，并且向web页面发送取消消息
                        {
                            tmpCancel = true;
                        }
                    }));
                    // Tells script to stop sending rows. If it keeps sending anyway, the tmpCancel
                    // checks in the other branches turn those messages into no-ops.
                    if (tmpCancel)
                    {
                        return "cancel";
                    }
                }
                else if (xmlExcel.EndsWith("<R>"))//生成Excel中的某行数据
                {
                    // The user cancelled at start, so the batch is acknowledged but dropped.
                    if (tmpCancel)
                    {
                        return "recived";
                    }
                    LogHelper.WriteDEBUGLog("ReciveExcelStr  Row解析");
                    LogHelper.WriteDEBUGLog("ReciveExcelStr  Join end");
                    // Rows are separated by "<R>", and RemoveEmptyEntries drops the empty piece
                    // after the required trailing marker. For "a<R>b<R>" the result is ["a","b"].
                    // Back-to-back markers also yield no row, so rowIndex counts only non-empty
                    // pieces.
                    string[] tmpArrRow = xmlExcel.Split(new string[] { "<R>" }, StringSplitOptions.RemoveEmptyEntries);  //翻页结果集
                    LogHelper.WriteDEBUGLog("ReciveExcelStr  Split end");
                    // rowIndex tells ExcelBll where this batch starts. tmpCreateTxt is true only
                    // for the first batch of the export.
                    exBll.RenewSaveAs(tmpArrRow, rowIndex, FilterIndex, strFileName, tmpCreateTxt);

                    // Cleared after the call returns. If RenewSaveAs throws, the flag stays true
                    // and rowIndex is not advanced, so the next batch is sent with the same offset
                    // and flag.
                    tmpCreateTxt = false;
                    // Advances by the number of rows actually split out. For example, 0 plus 50
                    // gives 50 for the next batch.
                    rowIndex += tmpArrRow.Length;
                    tmpArrRow = null;
                    LogHelper.WriteDEBUGLog("ReciveExcelStr  onetime  tmpArrRow.CopyTo arrRow end");
                }
                else if (xmlExcel.StartsWith("[excelEnd]"))//生成Excel成功
                {
                    // A cancelled export ends here without writing a workbook.
                    if (tmpCancel)
                    {
                        return "recived";
                    }
                    LogHelper.WriteDEBUGLog("ReciveExcelStr excelEnd");
                    // The marker is stripped, but the remaining text is not used.
                    xmlExcel = xmlExcel.Replace("[excelEnd]", "");
                    tmpSearch = false;
                    tmpCreateTxt = true;
                    rowIndex = 0;
                    // With the .txt choice (FilterIndex 3) no final workbook write is made here;
                    // every other choice writes the workbook to the chosen path.
                    if (FilterIndex != 3)
                    {
                        exBll.WirteExcel(strFileName);
                    }
                    // Cleared at the end, while FilterIndex keeps its value until the next start
                    // dialog sets it again.
                    strFileName = "";
                    SysCom.SetProcessWorkingSetSize();
                }
                LogHelper.WriteDEBUGLog("ReciveExcelStr  onetime end");
                return "recived";
            }
            catch (Exception ex)
            {
                // Failures are logged only. Script gets the same "recived" as on success.
                LogHelper.WriteExceptionLog("ReciveExcelStr Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return "recived";
            }
        }

        /// <summary>
        /// 客户端生成excel方法，金额格式强制为货币型
        /// </summary>
        /// <param name="xmlExcel">excel数据</param>
        /// <returns></returns>
        public string reciveExcelStrForMoney(string xmlExcel)
        {
            // Passes an empty name, so the save dialog proposes a timestamp file name.
            return reciveExcelWithNameForMoney(xmlExcel, "");
        }

        /// <summary>
        /// 客户端生成excel方法，金额格式强制为货币型
        /// </summary>
        /// <param name="xmlExcel">excel数据</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public string reciveExcelWithNameForMoney(string xmlExcel, string fileName)
        {
            // Follows the same start/row/end sequence and return values as ReciveExcelStrWithName.
            // The difference is that batches go through RenewSaveAsForMoney and the end message
            // clears exBll.moneyCols. It shares rowIndex, strFileName, FilterIndex and tmpCancel
            // with the plain export.
            try
            {
                LogHelper.WriteDEBUGLog("reciveExcelStrForMoney  onetime start " + xmlExcel);
                if (xmlExcel.StartsWith("[excelStart]"))//excel生成开始
                {
                    //初始化
                    rowIndex = 0;
                    strFileName = "";
                    tmpCreateTxt = true;
                    tmpCancel = false;
                    LogHelper.WriteDEBUGLog("reciveExcelStrForMoney excelStart");
                    xmlExcel = xmlExcel.Replace("[excelStart]", "");
                    tmpSearch = true;//文件刷新中
                    tmpCreateTxt = true;

                    // Blocking Invoke keeps the dialog on the UI thread, so the chosen path and
                    // format are stored before tmpCancel is checked.
                    ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                    {
                        //选择保存工作薄的路径
                        SaveFileDialog saveDialog = new SaveFileDialog();
                        if (string.IsNullOrEmpty(fileName))
                        {
                            saveDialog.FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls";
                        }
                        else
                        {
                            saveDialog.FileName = fileName;
                        }
                        saveDialog.Filter = "Excel2003(*.xls)|*.xls|Excel2007(*.xlsx)|*.xlsx|txt File(*.txt)|*.txt";
                        if (saveDialog.ShowDialog(ClientMainFrm) == true)//显示出保存文件的对话框
                        {
                            FilterIndex = saveDialog.FilterIndex;
                            strFileName = saveDialog.FileName;
                        }

                        else//取消保存，停止保存操作，并且向web页面发送取消消息
                        {
                            tmpCancel = true;
                        }
                    }));
                    if (tmpCancel)
                    {
                        return "cancel";
                    }
                }
                else if (xmlExcel.EndsWith("<R>"))//生成Excel中的某行数据
                {
                    if (tmpCancel)
                    {
                        return "recived";
                    }
                    LogHelper.WriteDEBUGLog("reciveExcelStrForMoney  Row解析");
                    LogHelper.WriteDEBUGLog("reciveExcelStrForMoney  Join end");
                    // Same splitting rule as the plain export: "<R>"-separated rows with empty
                    // pieces dropped.
                    string[] tmpArrRow = xmlExcel.Split(new string[] { "<R>" }, StringSplitOptions.RemoveEmptyEntries);  //翻页结果集
                    LogHelper.WriteDEBUGLog("reciveExcelStrForMoney  Split end");
                    // rowIndex and tmpCreateTxt carry the same offset and first-batch meaning as
                    // in the plain export.
                    exBll.RenewSaveAsForMoney(tmpArrRow, rowIndex, FilterIndex, strFileName, tmpCreateTxt);

                    tmpCreateTxt = false;
                    rowIndex += tmpArrRow.Length;
                    tmpArrRow = null;
                    LogHelper.WriteDEBUGLog("reciveExcelStrForMoney  onetime  tmpArrRow.CopyTo arrRow end");
                }
                else if (xmlExcel.StartsWith("[excelEnd]"))//生成Excel成功
                {
                    if (tmpCancel)
                    {
                        return "recived";
                    }
                    LogHelper.WriteDEBUGLog("reciveExcelStrForMoney excelEnd");
                    xmlExcel = xmlExcel.Replace("[excelEnd]", "");
                    tmpSearch = false;
                    tmpCreateTxt = true;
                    rowIndex = 0;
                    // FilterIndex 3 (.txt) skips both the workbook write and the clearing of
                    // moneyCols.
                    if (FilterIndex != 3)
                    {
                        exBll.WirteExcel(strFileName);
                        // moneyCols is cleared only inside this branch, so after a .txt export the
                        // column list stays as it was.
                        exBll.moneyCols.Clear();
                    }
                    strFileName = "";
                    SysCom.SetProcessWorkingSetSize();
                }
                LogHelper.WriteDEBUGLog("reciveExcelStrForMoney  onetime end");
                return "recived";
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("reciveExcelStrForMoney Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return "recived";
            }
        }

        /// <summary>
        /// Loads print HTML into the print-preview browser held by webPrintViewHost. All work,
        /// including the empty check, runs inside the UI-thread Invoke.
        /// </summary>
        public void RecivePrintStr(string strHtml)
        {
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    // This return leaves only the lambda; the method then returns normally.
                    if (string.IsNullOrEmpty(strHtml))
                    {
                        return;
                    }
                    // src= and href= references are rewritten by SysCom.ReplaceExtend, with the
                    // server URL minus "common!topage.do" passed as the base.
                    strHtml = SysCom.ReplaceExtend(0, "src=", strHtml, ClientMainFrm.lgObj.WebPageInfo.SvrURL.Replace("common!topage.do", ""));
                    strHtml = SysCom.ReplaceExtend(0, "href=", strHtml, ClientMainFrm.lgObj.WebPageInfo.SvrURL.Replace("common!topage.do", ""));
                    ExtendedWebBrowser PrintViewPageDoc = ClientMainFrm.webPrintViewHost.Child as ExtendedWebBrowser;

                    // Tag is set to "0" here and "1" in clientPrint, marking which entry point
                    // loaded the current preview document.
                    ClientMainFrm.webPrintViewHost.Tag = "0";
                    // On Internet Explorer versions below 9 the HTML is first passed through
                    // ReplaceFileUp.
                    if (SysCom.GetIeVersion().Major < 9)
                    {
                        strHtml = SysCom.ReplaceFileUp(strHtml, 0);
                    }
                    // Assigning DocumentText starts loading the page into the WinForms browser.
                    // The HTML is then stored through SysCom.SavePrintStr.
                    PrintViewPageDoc.DocumentText = strHtml;
                    SysCom.SavePrintStr(strHtml);
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("RecivePrintStr Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 从服务器将处理好的PDF保存到本地
        /// </summary>
        public void SaveWebPdf(string strBase64)
        {
            // Decodes the base64 text on the calling thread, then shows a PDF save dialog on the
            // UI thread and writes the bytes to the chosen path. Cancelling writes nothing, and no
            // result is returned to script.
            byte[] arrFile;
            try
            {
                arrFile = SysCom.base64StrToByteArr(strBase64);
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    //选择保存工作薄的路径
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.AddExtension = true;
                    saveDialog.DefaultExt = ".pdf";
                    saveDialog.Filter = "*.pdf|*.pdf";
                    // With OverwritePrompt the dialog asks before an existing file is chosen, and
                    // WriteAllBytes then replaces its contents.
                    saveDialog.OverwritePrompt = true;
                    if (saveDialog.ShowDialog(ClientMainFrm) == true)//显示出保存文件的对话框
                    {
                        File.WriteAllBytes(saveDialog.FileName, arrFile);
                    }
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SaveWebPdf Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 从服务器将处理好的PDF保存到本地--新方法
        ///  3：参数strBase64为空
        ///  4：参数defaultFileName为空
        ///  5：传Y且参数aesKey为空
        /// V2.0.0-加密BASE64串解密
        /// </summary>
        public string SaveWebPdfEx(string strBase64, string defaultFileName, string needDecryption, string aesKey)
        {
            // Result codes: "1" saved, "2" dialog cancelled, "3" empty base64, "4" empty file
            // name, "5" decryption asked for without a key. The initial "0" is what is returned
            // when an exception is caught. The checks run in that order, so an empty base64 with
            // an empty name gives "3".
            byte[] arrFile;
            string strRes = "0";
            // Both log lines are written on every call.
            LogHelper.WriteExceptionLog("SaveWebPdfEx test-WriteExceptionLog");
            LogHelper.WriteTestLog("SaveWebPdfEx test-WriteTestLog");
            try
            {
                if (string.IsNullOrEmpty(strBase64))
                {
                    return "3";
                }
                if (string.IsNullOrEmpty(defaultFileName))
                {
                    return "4";
                }
                arrFile = null;
                //V2.0.0-加密BASE64串解密
                if (needDecryption.ToUpper().Equals("Y"))
                {
                    if (string.IsNullOrEmpty(aesKey))
                    {
                        return "5";
                    }
                    // AesDecrypt returns null when decryption fails. File.WriteAllBytes then
                    // throws ArgumentNullException after the user has picked a path, and the
                    // method returns "0".
                    arrFile = AesDecrypt(strBase64, aesKey);
                }
                else
                {
                    arrFile = SysCom.base64StrToByteArr(strBase64);
                }
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    //选择保存工作薄的路径
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.AddExtension = true;
                    saveDialog.FileName = defaultFileName;
                    saveDialog.DefaultExt = ".pdf";
                    saveDialog.Filter = "*.pdf|*.pdf";
                    saveDialog.OverwritePrompt = true;
                    // .Value reads the dialog's nullable result directly.
                    if (saveDialog.ShowDialog(ClientMainFrm).Value)//显示出保存文件的对话框
                    {
                        File.WriteAllBytes(saveDialog.FileName, arrFile);
                        strRes = "1";
                    }
                    else
                    {
                        strRes = "2";
                    }
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SaveWebPdfEx Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return strRes;
        }

        /// <summary>
        /// 从服务器将处理好的ZIP保存到本地
        ///  3：参数strBase64为空
        ///  4：参数defaultFileName为空
        ///  5：传Y且参数aesKey为空
        /// V2.0.0-加密BASE64串解密
        /// </summary>
        public string SaveWebZipEx(string strBase64, string defaultFileName, string needDecryption, string aesKey)
        {
            // Same codes and checks as SaveWebPdfEx, but the dialog proposes and filters ".zip"
            // files. This variant has no test log lines.
            byte[] arrFile;
            string strRes = "0";
            try
            {
                if (string.IsNullOrEmpty(strBase64))
                {
                    return "3";
                }
                if (string.IsNullOrEmpty(defaultFileName))
                {
                    return "4";
                }
                arrFile = null;
                //V2.0.0-加密BASE64串解密
                if (needDecryption.ToUpper().Equals("Y"))
                {
                    if (string.IsNullOrEmpty(aesKey))
                    {
                        return "5";
                    }
                    // A null result from AesDecrypt makes WriteAllBytes throw once a path is
                    // chosen, giving "0".
                    arrFile = AesDecrypt(strBase64, aesKey);
                }
                else
                {
                    arrFile = SysCom.base64StrToByteArr(strBase64);
                }
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    //选择保存工作薄的路径
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.AddExtension = true;
                    saveDialog.FileName = defaultFileName;
                    saveDialog.DefaultExt = ".zip";
                    saveDialog.Filter = "*.zip|*.zip";
                    saveDialog.OverwritePrompt = true;
                    if (saveDialog.ShowDialog(ClientMainFrm).Value)//显示出保存文件的对话框
                    {
                        File.WriteAllBytes(saveDialog.FileName, arrFile);
                        strRes = "1";
                    }
                    else
                    {
                        strRes = "2";
                    }
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SaveWebZipEx Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return strRes;
        }

        //V2.0.0-加密BASE64串解密
        private byte[] AesDecrypt(string str, string key)
        {
            // Decodes the base64 text and decrypts it with AES (RijndaelManaged, default 128-bit
            // block) in ECB mode with PKCS7 padding, so no IV is used. The key is the UTF-8 bytes
            // of the key string, which must come to 16, 24 or 32 bytes; 16 ASCII characters give a
            // 128-bit key. Any other length, invalid base64 or bad padding throws, and the
            // exception is logged with null returned. Empty input returns null without logging.
            byte[] decryptBytes = null;
            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                byte[] toEncryptArray = Convert.FromBase64String(str);
                var rm = new System.Security.Cryptography.RijndaelManaged
                {
                    Key = Encoding.UTF8.GetBytes(key),
                    Mode = System.Security.Cryptography.CipherMode.ECB,
                    Padding = System.Security.Cryptography.PaddingMode.PKCS7
                };

                var cTransform = rm.CreateDecryptor();
                decryptBytes = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("AesDecrypt Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return decryptBytes;
        }

        /// <summary>
        /// 获取外设秘钥
        /// </summary>
        /// <param name="strPwd">操作员密码</param>
        /// <returns>keyid</returns>
        public string getKeyIdAndCheckPwd(string strPwd)
        {
            // Runs the device call on WorkThread. Meanwhile the calling thread sleeps in 100 ms
            // steps and runs Application.DoEvents so pending window messages are still processed.
            // keyid and complete are captured locals written by the worker lambda and read by the
            // loop.
            try
            {
                string keyid = "";
                bool complete = false;
                WorkThread.SendWorkMessage(new InvokeWrok(new System.Action<object[]>((para) =>
                {
                    keyid = FMBaseDllBLL.getKeyIdAndCheckPwd(strPwd);
                    complete = true;
                })), null);
                while (complete == false)
                {
                    Thread.Sleep(100);
                    WindowsForms.Application.DoEvents();
                }
                return keyid;
            }
            catch (Exception)
            {
                // Exceptions on the calling thread give an empty string, the same as an empty key
                // id from the device.
                return "";
            }
        }

        /// <summary>
        /// 更新消息数量
        /// </summary>
        /// <param name="strCount">未读消息数量</param>
        public void UpdateMyMessageCnt(string strCount)
        {
            // Stores the raw count string in SysCom before parsing. A non-numeric string is still
            // stored even though the badge is then left unchanged.
            int iUnreadMsg = 0;
            try
            {
                SysCom.m_sUnreadMsgNumC7 = strCount;
                iUnreadMsg = int.Parse(strCount);
                // When notices have migrated, the other unread count is added. For example "3"
                // here plus "4" in m_sUnreadMsgNumC9 sets the badge to 7. If either value fails to
                // parse, the FormatException is logged and the badge keeps its old value.
                if (SysCom.m_bNoticeHasMigrated)
                {
                    iUnreadMsg = iUnreadMsg + int.Parse(SysCom.m_sUnreadMsgNumC9);
                }
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    // The badge control is updated on the UI thread through the blocking Invoke.
                    ClientMainFrm.minMyNotice.NoticesCount = iUnreadMsg;
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("UpdateMyMessageCnt Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 获取安全设备类型
        /// </summary>
        /// <returns>安全设备类型</returns>
        public int getCartType()
        {
            // Uses the same WorkThread handoff and DoEvents wait as getKeyIdAndCheckPwd. The
            // result is -1 when an exception is caught on the calling thread.
            try
            {
                int keyid = -1;
                bool complete = false;
                WorkThread.SendWorkMessage(new InvokeWrok(new System.Action<object[]>((para) =>
                {
                    keyid = FMBaseDllBLL.GetCardType();
                    complete = true;
                })), null);
                while (complete == false)
                {
                    Thread.Sleep(100);
                    WindowsForms.Application.DoEvents();
                }
                return keyid;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// /客户端打印
        /// </summary>
        /// <param name="strHtml">需要打印的Html</param>
        public void clientPrint(string strHtml)
        {
            // Same flow as RecivePrintStr except that src and href references are not rewritten.
            // Tag is set to "1" so this document can be told apart from one loaded by
            // RecivePrintStr.
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    if (string.IsNullOrEmpty(strHtml))
                    {
                        return;
                    }
                    ExtendedWebBrowser PrintViewPageDoc = ClientMainFrm.webPrintViewHost.Child as ExtendedWebBrowser;

                    ClientMainFrm.webPrintViewHost.Tag = "1";
                    // HTML is passed through ReplaceFileUp only for Internet Explorer versions
                    // below 9, as in RecivePrintStr.
                    if (SysCom.GetIeVersion().Major < 9)
                    {
                        strHtml = SysCom.ReplaceFileUp(strHtml, 0);
                    }
                    PrintViewPageDoc.DocumentText = strHtml;
                    SysCom.SavePrintStr(strHtml);
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("clientPrint Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 打开C/S菜单
        /// </summary>
        /// <param name="pageCode">C/S菜单编号</param>
        public string openClientPage(string pageCode)
        {
            // Opens a client page with close flag false and position "Left", returning whatever
            // OpenPage returns. The result is "-1" if an exception is caught.
            try
            {
                string currentResutl = "";
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    if (ClientMainFrm.Tag != null)
                    {
                        LogHelper.WriteInfoLog("[openClientPage] ClientMainFrm.Tag=" + ClientMainFrm.Tag.ToString());
                    }
                    // currentResutl is assigned inside the synchronous Invoke, so it is set by the
                    // time it is returned.
                    currentResutl = ClientMainFrm.OpenPage(pageCode, false, "Left");
                }));
                return currentResutl;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return "-1";
            }
        }

        /// <summary>
        /// c9打开C/S菜单
        /// </summary>
        public string openClientPageC9(string pageCode, string param)
        {
            // Like openClientPage but goes through OpenPageC9 with an extra parameter string. Both
            // inputs are logged first.
            LogHelper.WriteInfoLog("openClientPageC9, pageCode=" + pageCode + ", param=" + param);
            string currentResutl = "";
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    if (ClientMainFrm.Tag != null)
                    {
                        LogHelper.WriteInfoLog("[openClientPageC9] ClientMainFrm.Tag=" + ClientMainFrm.Tag.ToString());
                    }
                    currentResutl = ClientMainFrm.OpenPageC9(pageCode, false, "Left", param);
                }));
                return currentResutl;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPageC9 Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return "-1";
            }
        }

        /// <summary>
        /// 渠道层打开C/S菜单
        /// </summary>
        public string openClientPageCommon(string jsonStr)
        {
            // Forwards the JSON text unparsed to OpenPageCommon, always with the fixed menu type
            // SysCom.MENU_TYPE_C9_FOURTH_LEVEL. The result is "-1" on exception.
            LogHelper.WriteInfoLog("openClientPageCommon, jsonStr=" + jsonStr);
            string currentResutl = "";
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    if (ClientMainFrm.Tag != null)
                    {
                        LogHelper.WriteInfoLog("[openClientPageCommon] ClientMainFrm.Tag=" + ClientMainFrm.Tag.ToString());
                    }
                    currentResutl = ClientMainFrm.OpenPageCommon(SysCom.MENU_TYPE_C9_FOURTH_LEVEL, jsonStr);
                }));
                return currentResutl;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPageCommon Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return "-1";
            }
        }

        /// <summary>
        /// 打开C/S菜单,并关闭当前菜单
        /// </summary>
        /// <param name="pageCode">C/S菜单编号</param>
        public string openClientPageAndClose(string pageCode)
        {
            // Differs from openClientPage only in passing true as OpenPage's second argument,
            // which this method's summary describes as closing the current menu.
            string currentResutl = "";
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    currentResutl = ClientMainFrm.OpenPage(pageCode, true, "Left");
                }));
                return currentResutl;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return "-1";
            }
        }

        /// <summary>
        /// 回到首页
        /// </summary>
        public void ReflushMain()
        {
            try
            {
                // Reloads the home page by calling the host's handler on the UI thread.
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    ClientMainFrm.frm_ReloadHomePageEvent();
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置是否游客模式
        /// </summary>
        /// <param name="strData">是否游客模式,0:否，1:是</param>
        public void SetRealPayData(string strData)
        {
            // The raw string is written to the test log before being passed to SetRealPay on the
            // UI thread.
            LogHelper.WriteTestLog(strData);
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    ClientMainFrm.SetRealPay(strData);
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetRealPayData Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 回执文件生成确认
        /// </summary>
        /// <param name="strData">生成确认传入参数</param>
        /// <returns>返回值描述OutFileConfirmResInfo</returns>
        public string FileoutConfirm(string strData)
        {
            // Shows a modal confirmation window built from strData and returns its ResInfo as
            // JSON. resInfo starts as an empty OutFileResInfo and is replaced by the window's
            // result after ShowDialog returns. "{}" is returned if an exception is caught.
            OutFileResInfo resInfo;
            string resStr = "{}";
            try
            {
                resInfo = new OutFileResInfo();
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    OutPutConfrmWin outPutConfrm = new OutPutConfrmWin(strData) { Owner = ClientMainFrm };
                    outPutConfrm.ShowDialog();
                    resInfo = outPutConfrm.ResInfo;
                }));
                return JSONHelper.ObjectToJSON(resInfo);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return resStr;
            }

        }

        /// <summary>
        /// 在本地另存为
        /// </summary>
        /// <param name="fileName">默认文件名</param>
        /// <returns>返回值描述fileName</returns>
        public string FileSaveAs(string fileName)
        {
            // Only picks a path; no file is written. Result is "0" on cancel and "1" on save. For
            // C:\out\a.zip, Filename becomes "a.zip" and Filepath "C:\out".
            OutFileResInfo resInfo;
            string resStr = "{}";
            try
            {
                resInfo = new OutFileResInfo();
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    //选择保存路径
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.AddExtension = true;
                    saveDialog.DefaultExt = ".zip";
                    saveDialog.Filter = "*.zip|*.zip";
                    saveDialog.OverwritePrompt = true;
                    saveDialog.FileName = fileName;
                    // Set before the dialog opens, so a cancelled dialog reports "0" with Filename
                    // and Filepath left unset.
                    resInfo.Result = "0";
                    if (saveDialog.ShowDialog(ClientMainFrm) == true)//显示出保存文件的对话框
                    {
                        resInfo.Result = "1";
                        resInfo.Filename = Path.GetFileName(saveDialog.FileName);
                        resInfo.Filepath = Path.GetDirectoryName(saveDialog.FileName);
                    }
                }));
                return JSONHelper.ObjectToJSON(resInfo);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return resStr;
            }

        }

        /// <summary>
        /// 在本地另存为
        /// </summary>
        /// <param name="fileName">默认文件名</param>
        /// <param name="showSave">是否弹出保存对话框</param>
        /// <returns>返回值描述fileName</returns>
        public string FileSaveAsEx(string fileName, bool showSave)
        {
            // With showSave false no dialog is shown. Result is "1", Filename is the given name
            // unchanged, and Filepath keeps its default. With showSave true it behaves like
            // FileSaveAs.
            OutFileResInfo resInfo;
            string resStr = "{}";
            try
            {
                resInfo = new OutFileResInfo();
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    if (showSave)
                    {
                        //选择保存路径
                        SaveFileDialog saveDialog = new SaveFileDialog();
                        saveDialog.AddExtension = true;
                        saveDialog.DefaultExt = ".zip";
                        saveDialog.Filter = "*.zip|*.zip";
                        saveDialog.OverwritePrompt = true;
                        saveDialog.FileName = fileName;
                        resInfo.Result = "0";
                        if (saveDialog.ShowDialog(ClientMainFrm) == true)//显示出保存文件的对话框
                        {
                            resInfo.Result = "1";
                            resInfo.Filename = Path.GetFileName(saveDialog.FileName);
                            resInfo.Filepath = Path.GetDirectoryName(saveDialog.FileName);
                        }
                    }
                    else
                    {
                        resInfo.Result = "1";
                        resInfo.Filename = fileName;
                    }
                }));
                return JSONHelper.ObjectToJSON(resInfo);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return resStr;
            }

        }

        /// <summary>
        /// 警示后打开文件当前方式，添加版本号V2
        /// </summary>
        /// <returns></returns>
        public string testDigitalReceiptsDown()
        {
            // Returns the fixed tag "V2", which script can check before calling the receipt
            // download methods.
            return "V2";
        }

        /// <summary>
        /// 电子回单相关本地文件写入
        /// </summary>
        /// <param name="fileFlag">文件下载标志 1：文件不存在下载 2：文件存在续传 3：专用于压缩文件下载</param>
        /// <param name="base64Content">base64内容</param>
        /// <param name="filename">文件名</param>
        /// <param name="filePath">本地临时文件目录：需判断临时目录是否存在</param>
        /// <param name="filePos">文件传输起始位置</param>
        /// <returns>处理成返回结果（1：成功 2：失败 3：压缩文件预下载完成）</returns>
        public string digitalReceiptsDown(string fileFlag, string base64Content, string filename, string filePath, string filePos)
        {
            // Builds a local file from base64 chunks sent over several calls. Flags "1", "13" and
            // "4" delete any existing file first, and "4" stops there with "3". Other flags, such
            // as "2", append to whatever is already on disk. For a path ending in ".zip", flags
            // "3" and "13" also extract the archive into filePath and keep the zip. Returns "3"
            // for flag "3", "1" for other completed writes and "2" on any exception.
            string res = "1";
            try
            {
                // The path is a plain join with a backslash, so filename must not carry its own
                // directory part.
                string pFileName = filePath + "\\" + filename;
                if (fileFlag == "1" || fileFlag == "13" || fileFlag == "4")
                {
                    if (File.Exists(pFileName))
                    {
                        File.Delete(pFileName);
                    }
                    if (fileFlag == "4")
                    {
                        return "3";
                    }
                }

                LogHelper.WriteDEBUGLog("digitalReceiptsDown " + fileFlag);
                byte[] bytes = SysCom.base64StrToByteArr(base64Content);
                LogHelper.WriteDEBUGLog("base64StrToByteArr end");
                // OpenOrCreate plus seeking to the end makes every chunk an append.
                // FileShare.ReadWrite lets other handles use the file while it is open.
                FileStream fs = File.Open(pFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                LogHelper.WriteDEBUGLog("Open end");
                fs.Position = fs.Length;
                fs.Write(bytes, 0, bytes.Length);
                LogHelper.WriteDEBUGLog("Write end");
                fs.Close();
                fs.Dispose();
                LogHelper.WriteDEBUGLog("fs.Dispose end");
                // The extension test is case-sensitive, so ".ZIP" is not extracted.
                if (pFileName.EndsWith(".zip"))
                {
                    if (fileFlag == "3" || fileFlag == "13")
                    {
                        ZipHelper.UnZip(pFileName, filePath);
                        LogHelper.WriteDEBUGLog("UnZip end");
                    }
                }
                // Logged before res is reassigned, so this entry always shows "1".
                LogHelper.WriteDEBUGLog("res end:" + res);
                res = fileFlag == "3" ? "3" : "1";
                return res;
            }
            catch (Exception ex)
            {
                res = "2";
                LogHelper.WriteExceptionLog("FileoutSave Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return res;
            }
        }

        /// <summary>
        /// Prints every .pdf in dirPath (extension matched case-insensitively) whose name without
        /// extension appears anywhere inside files. With files "A1,B2", A1.pdf matches, and so
        /// would 1.pdf, because matching is by substring. Returns "1" when the loop ends and "0" on
        /// any exception, such as a missing folder. Files printed before an exception stay printed.
        /// </summary>
        public string digitalReceiptsPrint(string dirPath, string files)
        {
            try
            {
                DirectoryInfo TheFolder = new DirectoryInfo(dirPath);
                //遍历文件夹
                foreach (FileInfo NextFile in TheFolder.GetFiles())
                {
                    if (NextFile.Name.ToLower().EndsWith(".pdf"))
                    {
                        if (files.IndexOf(Path.GetFileNameWithoutExtension(NextFile.Name)) > -1)
                        {
                            SysCom.PrintFile(NextFile.FullName, "");
                        }
                    }

                }
                return "1";
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// 转账回执文件生成确认
        /// </summary>
        /// <param name="strData">转账回执生成确认传入参</param>
        /// <returns>返回值描述FileConfirmResInfo</returns>
        public string TransFileoutConfirm(string strData)
        {
            // Same pattern as FileoutConfirm, but shows OutputTransConfrmWin. The window's ResInfo
            // is returned as JSON, or "{}" on exception.
            OutFileResInfo resInfo;
            string resStr = "{}";
            try
            {
                resInfo = new OutFileResInfo();
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    OutputTransConfrmWin outPutConfrm = new OutputTransConfrmWin(strData) { Owner = ClientMainFrm };
                    outPutConfrm.ShowDialog();
                    resInfo = outPutConfrm.ResInfo;
                }));
                return JSONHelper.ObjectToJSON(resInfo);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("openClientPage Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return resStr;
            }

        }

        /// <summary>
        /// 回执文件生成
        /// </summary>
        /// <param name="strData">生成文件传入参数</param>
        /// <returns>返回值描述FileOutGenResInfo</returns>
        public string FileoutSave(string fileFlag, string base64Content, string filename, string filePath, string filePos)
        {
            // Same chunked writer as digitalReceiptsDown, with the same flags and return codes.
            // Two things differ: the zip test looks at filename rather than the joined path, and
            // the zip is deleted after extraction, so only the extracted files stay in filePath.
            string res = "1";
            try
            {
                string pFileName = filePath + "\\" + filename;
                // Flags "1", "13" and "4" start a fresh file, and "4" stops after the delete with
                // result "3".
                if (fileFlag == "1" || fileFlag == "13" || fileFlag == "4")
                {
                    if (File.Exists(pFileName))
                    {
                        File.Delete(pFileName);
                    }
                    if (fileFlag == "4")
                    {
                        return "3";
                    }
                }

                LogHelper.WriteDEBUGLog("FileoutSave " + fileFlag);
                byte[] bytes = SysCom.base64StrToByteArr(base64Content);
                LogHelper.WriteDEBUGLog("base64StrToByteArr end");
                // Appends at the end of any existing content because of OpenOrCreate and the seek
                // that follows.
                FileStream fs = File.Open(pFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                LogHelper.WriteDEBUGLog("Open end");
                fs.Position = fs.Length;
                fs.Write(bytes, 0, bytes.Length);
                LogHelper.WriteDEBUGLog("Write end");
                fs.Close();
                fs.Dispose();
                LogHelper.WriteDEBUGLog("fs.Dispose end");
                if (filename.EndsWith(".zip"))
                {
                    if (fileFlag == "3" || fileFlag == "13")
                    {
                        ZipHelper.UnZip(pFileName, filePath);
                        LogHelper.WriteDEBUGLog("UnZip end");
                        // Removes the archive once its contents are in filePath.
                        File.Delete(pFileName);
                    }
                }
                LogHelper.WriteDEBUGLog("res end:" + res);
                res = fileFlag == "3" ? "3" : "1";
                return res;
            }
            catch (Exception ex)
            {
                res = "2";
                LogHelper.WriteExceptionLog("FileoutSave Exception:" + ex.Message + "\r\n" + ex.StackTrace);
                return res;
            }

        }

        /// <summary>
        /// 保存埋点数据
        /// </summary>
        /// <param name="points">埋点数据</param>
        public void SaveWebBuriedPoint(string points)
        {
            // Strips the first 14 and last 2 characters. A 20-character input keeps characters 14
            // through 17. There is no try/catch, so input shorter than 16 characters throws
            // ArgumentOutOfRangeException and null throws NullReferenceException back to the
            // caller.
            points = points.Substring(14, points.Length - 14);
            points = points.Substring(0, points.Length - 2);
            WebBuriedInfo buriedData = new WebBuriedInfo();
            buriedData.WebStr = points;

            // The trimmed text is handed to WorkEventTracking.addData as the WebStr of a new
            // WebBuriedInfo.
            WorkEventTracking.addData(buriedData);
        }

        /// <summary>
        /// 获取客户端名称及版本
        /// </summary>
        /// <returns>客户端名称及版本</returns>
        public string getClientNameAndVersion()
        {
            // Passes through SysCom.getClientNameAndVersion unchanged.
            return SysCom.getClientNameAndVersion();
        }

        /// <summary>
        /// 从首页显示新手指南
        /// </summary>
        public void showNewGuid()
        {
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    // Shows the first-login guide on the UI thread. Exceptions are logged only.
                    ClientMainFrm.FirstLoginMsg();
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary> 
        /// 弹出打印窗口，前端直接打印 2014-07-09 add
        /// </summary>
        public string chosePrinter()
        {
            // Shows a WPF print dialog on the UI thread and returns "1" if the user confirms, "0"
            // on cancel or exception. The chosen printer is neither kept nor returned.
            try
            {
                string res = "0";
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                 {
                     System.Windows.Controls.PrintDialog pDlg = new System.Windows.Controls.PrintDialog();
                     if (pDlg.ShowDialog() == true)
                     {
                         res = "1";
                     }
                 }));
                return res;
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// 删除电子回单打印相关临时文件
        /// </summary>
        /// <param name="filePath">临时文件目录</param>
        /// <param name="files">打印文件路径</param>
        /// <returns>执行结果 1：成功 0：失败</returns>
        public string deleteReceiptsPrintFile(string filename, string filePath, string files)
        {
            // Deletes filePath\filename when filename is non-empty and the file exists. It then
            // deletes every .pdf in filePath whose name without extension occurs as a substring of
            // files, the same rule digitalReceiptsPrint uses. Returns "0" on exception, with files
            // deleted before the failure staying deleted.
            try
            {
                string res = "1";
                string pFileName = filePath + "\\" + filename;
                if (!string.IsNullOrEmpty(filename) && File.Exists(pFileName))
                {
                    File.Delete(pFileName);
                }
                DirectoryInfo TheFolder = new DirectoryInfo(filePath);
                //遍历文件夹
                foreach (FileInfo NextFile in TheFolder.GetFiles())
                {
                    if (NextFile.Name.ToLower().EndsWith(".pdf") && files.IndexOf(Path.GetFileNameWithoutExtension(NextFile.Name)) > -1 && File.Exists(NextFile.FullName))
                    {
                        File.Delete(NextFile.FullName);
                    }

                }
                return res;
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// 获取临时文件路径，拼接文件夹名“\Cbs_DigitalReceipt_Tmp”
        /// </summary>
        /// <returns>临时文件路径</returns>
        public string getTempFilePath()
        {
            // Path.GetTempPath ends with a separator, so appending "\\Cbs_DigitalReceipt_Tmp"
            // gives a string with two separators in a row before the folder name. The folder is
            // created when missing, and the same string is returned on every call.
            string path = Path.GetTempPath();
            path += "\\Cbs_DigitalReceipt_Tmp";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// 在指定的本地浏览器打开网址
        /// </summary>
        /// <returns></returns>
        public string OpenLinkInLocalBrowser(string url, string browser)
        {
            // Passes through CommFunc.OpenLinkInLocalBrowser, including its return value.
            return CommFunc.OpenLinkInLocalBrowser(url, browser);
        }

        /// <summary>
        /// 判断功能菜单是否在有权限菜单列表中
        /// </summary>
        /// <returns></returns>
        public string ClientMenuExists(string mnuSub)
        {
            // Returns "Y" only when mnuSub is non-empty, found in loginFrm.strUsrMnu and not found
            // in loginFrm.m_sNotDisplayMenu. Every other case, exceptions included, returns "N".
            // "Found" means Contains as defined by the types of those members.
            string returnVal = "N";
            try
            {
                if (!string.IsNullOrEmpty(mnuSub) && ClientMainFrm.loginFrm.strUsrMnu.Contains(mnuSub))
                {
                    if (!ClientMainFrm.loginFrm.m_sNotDisplayMenu.Contains(mnuSub))
                    {
                        returnVal = "Y";
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("ClientMenuExists error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return returnVal;
        }

        /// <summary>
        /// 上传本地待上传的多个文件
        /// </summary>
        /// <param name="strData">传入参数</param>
        /// <returns>返回值</returns>
        public string UploadMultiFiles(string strData)
        {
            // Picks files, checks them and uploads them. A busy flag rejects overlapping calls.
            // JSON parameters give the count limits. A multi-select dialog picks files, then
            // count, name-length, empty-file and size checks run. Files within the size limit are
            // uploaded one by one on WorkThread while this thread polls the finish flag. Returns
            // JSON of the successful uploads, an empty string when none succeed, or "cancel".
            string returnVal = string.Empty;
            try
            {
                LogHelper.WriteInfoLog("UploadMultiFiles() start");

                if (!this.m_bUploadFinish)
                {
                    return "cancel"; //上次传输未结束，直接返回
                }
                // Raised here; every early return below lowers it again before leaving.
                this.m_bUploadFinish = false;

                List<UploadFileResInfo> m_lstUploadFileResInfo = new List<UploadFileResInfo>();

                UploadParam paramInfo = JSONHelper.JSONToObject<UploadParam>(strData);
                LogHelper.WriteInfoLog("UploadMultiFiles() inParam-athFileFlag=" + paramInfo.athFileFlag + ",maxFileCnt=" + paramInfo.maxFileCnt + ",currFileCnt=" + paramInfo.currFileCnt);
                bool bShowDialogResult = false;
                string[] arrSelectFiles = null;
                // Dialog result and file names are copied out of the synchronous Invoke for use on
                // the calling thread.
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    //选择文件路径
                    Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    string filter = "Files(*.zip;*.txt;*.docx;*.doc;*.xlsx;*.xls;*.jpg;*.gif;*.tif;*.pdf)|*.zip;*.txt;*.docx;*.doc;*.xlsx;*.xls;*.jpg;*.gif;*.tif;*.pdf";//filter表示打开文件对话框中选择范围
                    openFileDialog.Filter = filter;
                    openFileDialog.Multiselect = true;//设置为可多选
                    openFileDialog.DereferenceLinks = false; //Returns the selected Shell link,解引用链接
                    LogHelper.WriteInfoLog("UploadMultiFiles() ShowDialog start");
                    bShowDialogResult = openFileDialog.ShowDialog(ClientMainFrm).Value;//显示打开对话框
                    arrSelectFiles = openFileDialog.FileNames;
                }));

                if (bShowDialogResult)
                {
                    LogHelper.WriteInfoLog("UploadMultiFiles() ShowDialog end 1");
                    Console.WriteLine(string.Join("\n", arrSelectFiles));
                    // The count limit applies only when athFileFlag is set. With maxFileCnt 5 and
                    // currFileCnt 3, picking 3 files gives 6 > 5 and the whole selection is
                    // rejected.
                    if (!string.IsNullOrEmpty(paramInfo.athFileFlag) && ((arrSelectFiles.Length + paramInfo.currFileCnt) > paramInfo.maxFileCnt))
                    {
                        string msgValue = LanguageStr.getLocalTrans("YCEC010") + paramInfo.maxFileCnt + LanguageStr.getLocalTrans("YCEC011");
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            NewMsgBox.Show(2, "WSMB001", true, msgValue, ClientMainFrm, true, 198, 360);
                        }));
                        this.m_bUploadFinish = true;
                        return "cancel";
                    }

                    for (int i = 0; i < arrSelectFiles.Length; i++)
                    {
                        string fileName = arrSelectFiles[i].Substring(arrSelectFiles[i].LastIndexOf("\\") + 1);
                        Console.WriteLine(fileName);
                        // Length is measured in bytes under the system default code page, not in
                        // characters; the other byte counts are only logged. Under a double-byte
                        // code page each Chinese character counts as 2.
                        int length = System.Text.Encoding.Default.GetByteCount(fileName);
                        LogHelper.WriteInfoLog("fileName=" + fileName);
                        LogHelper.WriteInfoLog("UTF8.GetByteCount=" + System.Text.Encoding.UTF8.GetByteCount(fileName));
                        LogHelper.WriteInfoLog("Default.GetByteCount=" + System.Text.Encoding.Default.GetByteCount(fileName));
                        LogHelper.WriteInfoLog("Unicode.GetByteCount=" + System.Text.Encoding.Unicode.GetByteCount(fileName));
                        LogHelper.WriteInfoLog("ASCII.GetByteCount=" + System.Text.Encoding.ASCII.GetByteCount(fileName));
                        LogHelper.WriteInfoLog("ISO-8859-1.GetByteCount=" + System.Text.Encoding.GetEncoding("ISO-8859-1").GetByteCount(fileName));
                        // One overlong name cancels the whole selection, not just that file.
                        if (length > ClientMainFrm.m_maxFileNameLen)
                        {
                            ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                            {
                                NewMsgBox.Show(2, "WSMB001", true, "YCEC009", ClientMainFrm, true, 198, 360);
                            }));
                            this.m_bUploadFinish = true;
                            return "cancel";
                        }
                    }

                    List<string> lstNormalFiles = new List<string>();
                    List<string> lstTooBigFiles = new List<string>();
                    for (int i = 0; i < arrSelectFiles.Length; i++)
                    {
                        FileInfo fileInfo = new FileInfo(arrSelectFiles[i]);
                        // A single empty file also cancels the whole selection.
                        if (fileInfo.Length == 0)
                        {
                            ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                            {
                                NewMsgBox.Show(2, "WSMB001", true, "YCEC008", ClientMainFrm, true, 198, 360);
                            }));
                            this.m_bUploadFinish = true;
                            return "cancel";
                        }
                        // Bytes are converted to megabytes by dividing by 1024 twice. 3,145,728
                        // bytes is exactly 3.0, which passes a limit of 3 because only larger
                        // sizes are set aside.
                        if (((fileInfo.Length / 1024d) / 1024d) > ClientMainFrm.m_maxFileSize)
                        {
                            lstTooBigFiles.Add(arrSelectFiles[i]);
                        }
                        else
                        {
                            lstNormalFiles.Add(arrSelectFiles[i]);
                        }
                    }

                    if (lstNormalFiles.Count == 0)
                    {
                        string msgValue = string.Empty;
                        // The message text differs for one selected file and for several, both
                        // quoting the size limit.
                        if (1 == arrSelectFiles.Length)
                        {
                            msgValue = LanguageStr.getLocalTrans("YCEC016") + ClientMainFrm.m_maxFileSize.ToString() + LanguageStr.getLocalTrans("YCEC018");
                        }
                        else
                        {
                            msgValue = LanguageStr.getLocalTrans("YCEC017") + ClientMainFrm.m_maxFileSize.ToString() + LanguageStr.getLocalTrans("YCEC018");
                        }
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            NewMsgBox.Show(2, "WSMB001", true, msgValue, ClientMainFrm, true, 198, 360);
                        }));
                        this.m_bUploadFinish = true;
                        return "cancel";
                    }

                    // When some files are too big, the user is asked whether to go on with the
                    // rest. Only a return value of 4 from the message box continues.
                    if (lstTooBigFiles.Count > 0)
                    {
                        int iMsgBoxRetVal = 0;
                        string msgValue = LanguageStr.getLocalTrans("YCEC012") + ClientMainFrm.m_maxFileSize.ToString() + LanguageStr.getLocalTrans("YCEC013");
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            LogHelper.WriteInfoLog("上传NewMsgBox.Show() - start");
                            iMsgBoxRetVal = NewMsgBox.Show(3, "WSMB001", true, msgValue, ClientMainFrm, true, 198, 360);
                            LogHelper.WriteInfoLog("上传NewMsgBox.Show() - end");
                        }));
                        LogHelper.WriteInfoLog("上传NewMsgBox.Show() 获取弹窗值完成");
                        if (4 != iMsgBoxRetVal)
                        {
                            this.m_bUploadFinish = true;
                            return "cancel";
                        }
                    }

                    //避免阻塞主进程UI
                    WorkThread.SendWorkMessage(new InvokeWrok(new System.Action<object[]>((para) =>
                    {
                        // Files are uploaded in order. Only results with code 1 are recorded, and
                        // FILIDX is the position in lstNormalFiles plus one. If the second of
                        // three files fails, the recorded indices are 1 and 3.
                        for (int i = 0; i < lstNormalFiles.Count; i++)
                        {
                            UploadFileResInfo resInfo = new UploadFileResInfo();
                            string retFileId = string.Empty;
                            string retFileSize = string.Empty;
                            int res = FMBaseDllBLL.UploadFile(lstNormalFiles[i], out retFileId, out retFileSize);
                            if (1 == res)
                            {
                                resInfo.STATUS = "1";
                                resInfo.FILNUM = retFileId;
                                long fileSize = 0;
                                bool isOk = long.TryParse(retFileSize, out fileSize);
                                resInfo.FILSIZ = isOk ? fileSize : 0;
                                resInfo.FILIDX = i + 1;
                                resInfo.FILNAM = lstNormalFiles[i].Substring(lstNormalFiles[i].LastIndexOf("\\") + 1);
                                m_lstUploadFileResInfo.Add(resInfo);
                            }
                        }
                        this.m_bUploadFinish = true;
                    })), null);

                    // Polls every 10 ms without pumping messages, so this thread is blocked until
                    // the upload ends. If SysCom.m_bRun turns false first, the loop stops and the
                    // call returns "cancel".
                    while (SysCom.m_bRun)
                    {
                        if (this.m_bUploadFinish)
                        {
                            break;
                        }
                        Thread.Sleep(10);
                    }

                    if (this.m_bUploadFinish)
                    {
                        // No success gives a message and an empty string. Partial success shows a
                        // message and still returns the JSON of the files that did succeed.
                        if (0 == m_lstUploadFileResInfo.Count)
                        {
                            ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                            {
                                NewMsgBox.Show(2, "WSMB001", true, "YCEC014", ClientMainFrm, true, 198, 360);
                            }));
                            return string.Empty;
                        }
                        else if (m_lstUploadFileResInfo.Count < lstNormalFiles.Count)
                        {
                            ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                            {
                                NewMsgBox.Show(2, "WSMB001", true, "YCEC015", ClientMainFrm, true, 198, 360);
                            }));
                        }
                        returnVal = JSONHelper.ObjectToJSON(m_lstUploadFileResInfo);
                        Console.WriteLine(returnVal);
                    }
                    else
                    {
                        returnVal = "cancel";
                    }
                }
                else
                {
                    LogHelper.WriteInfoLog("UploadMultiFiles() ShowDialog end 2");
                    returnVal = "cancel";
                }
            }
            catch (System.Exception ex)
            {
                this.m_bUploadFinish = true;
                LogHelper.WriteExceptionLog("UploadMultiFiles error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            LogHelper.WriteInfoLog("UploadMultiFiles() end ");
            // Lowered again on the normal exit path and after a caught exception.
            this.m_bUploadFinish = true;
            return returnVal;
        }

        /// <summary>
        /// 统一登录用户
        /// </summary>
        /// <param name="menuId"></param>
        public void JumpUnifiedUser(string menuId)
        {
            // Called directly on the calling thread, with no Invoke and no exception handling.
            ClientMainFrm.JumpUnifiedUser(menuId);
        }

        /// <summary>
        /// 获取安全设备MAC地址
        /// </summary>
        public string GetMacAddress()
        {
            // Returns the device MAC address only when GetMacAddress reports 1. Otherwise, and on
            // exception, it returns an empty string, and the returned message is not used.
            string returnVal = string.Empty;
            try
            {
                string retMacAddr = string.Empty;
                string retMsg = string.Empty;
                int res = FMBaseDllBLL.GetMacAddress(out retMacAddr, out retMsg);
                if (1 == res)
                {
                    returnVal = retMacAddr;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetMacAddress error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return returnVal;
        }

        /// <summary>
        /// 安装新高拍仪插件
        /// </summary>
        public string InstallNTCameraPlugin()
        {
            // Here "0" means the camera control is available: either its file already exists or
            // the install window reports 1. "1" means the feature is off, the install did not
            // report success or an exception occurred.
            LogHelper.WriteInfoLog("InstallNTCameraPlugin");
            string returnVal = "1";
            try
            {
                if (!ClientMainFrm.m_bNTCameraEnable)
                {
                    return "1";
                }
                string filePath = AppDomain.CurrentDomain.BaseDirectory;
                int v = filePath.LastIndexOf("\\");
                // BaseDirectory ends with a backslash, so v points at that last character. For
                // "D:\App\bin\", v is 10 and Substring(0, 6) gives "D:\App", so the file is looked
                // for at "D:\App\NTCameraPlugin\NTCameraCtrl.ocx".
                string pFileName = filePath.Substring(0, v-4) + @"\NTCameraPlugin\" + "NTCameraCtrl.ocx";
                bool isExist = File.Exists(pFileName);
                if (!isExist)
                {
                    ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                    {
                        // Shows the install window modally, centred on the host, and reads its
                        // m_iResult after it closes.
                        var form = new NTCameraInstallProcess()
                        {
                            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                            Owner = ClientMainFrm
                        };
                        form.ShowDialog();
                        if (form.m_iResult.Equals(1))
                        {
                            returnVal = "0";
                        }
                    }));
                }
                else
                {
                    returnVal = "0";
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("InstallNTCameraPlugin Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return returnVal;
        }

        /// <summary>
        /// 新高拍仪图片拍摄并上传
        /// </summary>
        public string NTCameraShotAndUpload()
        {
            // Captures images with the camera form, splits them by the size limit, and uploads the
            // ones within it on WorkThread. The loading animation stops when the worker finishes
            // and starts after the work has been queued. Returns JSON of successful uploads and
            // also shows them in UploadResultWin. It returns "cancel" when the form reports no
            // upload or another camera upload is running, and an empty string when no upload
            // succeeded.
            LogHelper.WriteInfoLog("NTCameraShotAndUpload() start");
            string returnVal = string.Empty;
            try
            {
                if (!this.m_bNTCamUploadFinish)
                {
                    return "cancel"; //上次传输未结束，直接返回
                }
                this.m_bNTCamUploadFinish = false;

                if (!ClientMainFrm.m_bNTCameraEnable)
                {
                    return "cancel"; //后台未开启NTCamera功能
                }

                List<UploadFileResInfo> m_lstUploadFileResInfo = new List<UploadFileResInfo>();

                Boolean bShowDialogResult = false;
                List<string> arrSelectFiles = null;
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    // The camera form is a WinForms dialog created on the UI thread. When no
                    // device is found it is disposed and a message is shown instead. In that case
                    // bShowDialogResult stays false and the call returns "cancel".
                    NTCamera.NTCameraForm ntCamFrm = new NTCamera.NTCameraForm(ClientMainFrm);
                    if (ntCamFrm.m_bHasDev)
                    {
                        ntCamFrm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                        ntCamFrm.ShowDialog();
                        arrSelectFiles = ntCamFrm.m_lstImgFile;
                        bShowDialogResult = ntCamFrm.m_bUpload;
                    }
                    else
                    {
                        ntCamFrm.Dispose();
                        ntCamFrm = null;
                        NewMsgBox.Show(2, "WSMB001", true, "未检测到高拍仪设备，请检查高拍仪是否正确连接！", ClientMainFrm, true, 198, 360);
                    }
                }));

                if (bShowDialogResult)
                {
                    LogHelper.WriteInfoLog("NTCameraShotAndUpload() ShowDialog end 1");
                    Console.WriteLine(string.Join("\n", arrSelectFiles));
                    
                    List<string> lstNormalFiles = new List<string>();
                    List<string> lstTooBigFiles = new List<string>();
                    for (int i = 0; i < arrSelectFiles.Count; i++)
                    {
                        FileInfo fileInfo = new FileInfo(arrSelectFiles[i]);
                        // Uses the same megabyte conversion and strict greater-than test as
                        // UploadMultiFiles.
                        if (((fileInfo.Length / 1024d) / 1024d) > ClientMainFrm.m_maxFileSize)
                        {
                            lstTooBigFiles.Add(arrSelectFiles[i]);
                        }
                        else
                        {
                            lstNormalFiles.Add(arrSelectFiles[i]);
                        }
                    }

                    if (lstNormalFiles.Count == 0)
                    {
                        string msgValue = LanguageStr.getLocalTrans("YCEC019") + ClientMainFrm.m_maxFileSize.ToString() + LanguageStr.getLocalTrans("YCEC020");
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            NewMsgBox.Show(2, "WSMB001", true, msgValue, ClientMainFrm, true, 198, 360);
                        }));
                        this.m_bNTCamUploadFinish = true;
                        return "cancel";
                    }

                    // The confirmation appears only when the images are a mix of sizes. As in
                    // UploadMultiFiles, only a message-box result of 4 goes on.
                    if (lstNormalFiles.Count > 0 && lstTooBigFiles.Count > 0)
                    {
                        int iMsgBoxRetVal = 0;
                        string msgValue = LanguageStr.getLocalTrans("YCEC012") + ClientMainFrm.m_maxFileSize.ToString() + LanguageStr.getLocalTrans("YCEC013");
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            LogHelper.WriteInfoLog("上传NewMsgBox.Show() - start");
                            iMsgBoxRetVal = NewMsgBox.Show(3, "WSMB001", true, msgValue, ClientMainFrm, true, 198, 360);
                            LogHelper.WriteInfoLog("上传NewMsgBox.Show() - end");
                        }));
                        LogHelper.WriteInfoLog("上传NewMsgBox.Show() 获取弹窗值完成");
                        if (4 != iMsgBoxRetVal)
                        {
                            this.m_bNTCamUploadFinish = true;
                            return "cancel";
                        }
                    }

                    WorkThread.SendWorkMessage(new InvokeWrok(new System.Action<object[]>((para) =>
                    {
                        // Uses the same sequential upload and FILIDX numbering as
                        // UploadMultiFiles.
                        for (int i = 0; i < lstNormalFiles.Count; i++)
                        {
                            UploadFileResInfo resInfo = new UploadFileResInfo();
                            string retFileId = string.Empty;
                            string retFileSize = string.Empty;
                            int res = FMBaseDllBLL.UploadFile(lstNormalFiles[i], out retFileId, out retFileSize);
                            if (1 == res)
                            {
                                resInfo.STATUS = "1";
                                resInfo.FILNUM = retFileId;
                                long fileSize = 0;
                                bool isOk = long.TryParse(retFileSize, out fileSize);
                                resInfo.FILSIZ = isOk ? fileSize : 0;
                                resInfo.FILIDX = i + 1;
                                resInfo.FILNAM = lstNormalFiles[i].Substring(lstNormalFiles[i].LastIndexOf("\\") + 1);
                                m_lstUploadFileResInfo.Add(resInfo);
                            }
                        }
                        this.m_bNTCamUploadFinish = true;

                        LogHelper.WriteInfoLog("ComBasic StopLoadingAnimation before");
                        // Stopping the animation is marshalled to the UI thread from the worker
                        // after the flag is raised.
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            Thread.Sleep(1);
                            LogHelper.WriteInfoLog("[停止动画] ComBasic StartLoadingAnimation start");
                            ClientMainFrm.StopLoadingAnimation();
                        }));
                    })), null);
                    
                    LogHelper.WriteInfoLog("ComBasic StartLoadingAnimation before");
                    ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                    {
                        LogHelper.WriteInfoLog("[开始动画] ComBasic StartLoadingAnimation start");
                        ClientMainFrm.StartLoadingAnimation();
                    }));

                    // Unlike UploadMultiFiles, there is no polling loop here. The flag is checked
                    // once, right after the start-animation Invoke, and if it is still false the
                    // call returns "cancel".
                    if (this.m_bNTCamUploadFinish)
                    {
                        if (0 == m_lstUploadFileResInfo.Count)
                        {
                            ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                            {
                                NewMsgBox.Show(2, "WSMB001", true, "YCEC014", ClientMainFrm, true, 198, 360);
                            }));
                            return string.Empty;
                        }
                        else if (m_lstUploadFileResInfo.Count < lstNormalFiles.Count)
                        {
                            ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                            {
                                NewMsgBox.Show(2, "WSMB001", true, "YCEC015", ClientMainFrm, true, 198, 360);
                            }));
                        }
                        ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Shows the successful results next to the full list of attempted
                            // files, modally and centred on the host.
                            new UploadResultWin(m_lstUploadFileResInfo, lstNormalFiles)
                            {
                                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                                Owner = ClientMainFrm
                            }.ShowDialog();
                        }));
                        returnVal = JSONHelper.ObjectToJSON(m_lstUploadFileResInfo);
                        Console.WriteLine(returnVal);
                    }
                    else
                    {
                        returnVal = "cancel";
                    }
                }
                else
                {
                    LogHelper.WriteInfoLog("NTCameraShotAndUpload() ShowDialog end 2");
                    returnVal = "cancel";
                }
            }
            catch (System.Exception ex)
            {
                returnVal = "";
                this.m_bNTCamUploadFinish = true;
                LogHelper.WriteExceptionLog("NTCameraShotAndUpload Exception:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            LogHelper.WriteInfoLog("NTCameraShotAndUpload() end ");
            this.m_bNTCamUploadFinish = true;
            return returnVal;
        }

        /// <summary>
        /// 获取C9系统存储信息
        /// </summary>
        /// <returns></returns>
        public string GetC9Info()
        {
            // returnVal is passed as the out argument, so the returned text is whatever GetC9Msg
            // assigned, even when the code is not 1. Only the error message is logged in that
            // case.
            string returnVal = string.Empty;
            try
            {
                string retErrMsg = string.Empty;
                int res = FMBaseDllBLL.GetC9Msg(out returnVal, out retErrMsg);
                if (1 != res)
                {
                    LogHelper.WriteExceptionLog("GetC9Info failed: " + retErrMsg);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetC9Info error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return returnVal;
        }

        /// <summary>
        /// 获取C9菜单功能代码列表
        /// </summary>
        /// <returns></returns>
        public string GetMnuSubByMnuUrl(string mnuUrl)
        {
            // Collects MnuMnuSub from first-level menus and then second-level menus whose MNUURL
            // equals mnuUrl, and joins them with commas. Matches "A01" and "B02" give "A01,B02",
            // and no match gives "". Distinct compares the menu entries themselves, so a code
            // found at both levels appears twice.
            string sMnuSubList = string.Empty;
            try
            {
                ClientMainFrm.Dispatcher.Invoke(new System.Action(() =>
                {
                    var lstFirResult = ClientMainFrm.LeftPan.LstFirMnu.FindAll(r => r.MNUURL == mnuUrl).Distinct().ToArray();
                    var lstSecResult = ClientMainFrm.LeftPan.LstSecMnu.FindAll(r => r.MNUURL == mnuUrl).Distinct().ToArray();
                    foreach (var info in lstFirResult)
                    {
                        sMnuSubList = sMnuSubList + info.MnuMnuSub + ",";
                    }
                    foreach (var info in lstSecResult)
                    {
                        sMnuSubList = sMnuSubList + info.MnuMnuSub + ",";
                    }
                    // Trim removes the trailing comma left by the loops.
                    sMnuSubList = sMnuSubList.Trim(',');
                }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetMnuSubByMnuUrl error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return sMnuSubList;
        }

        /// <summary>
        /// 获取外设KEY编号
        /// </summary>
        /// <returns></returns>
        public string GetKeyNo()
        {
            // Like GetC9Info, returns the out value from GetKeyNo whatever the result code. The
            // key number is logged on success and the error message on failure.
            string returnVal = string.Empty;
            try
            {
                string retErrMsg = string.Empty;
                int res = FMBaseDllBLL.GetKeyNo(out returnVal, out retErrMsg);
                if (1 != res)
                {
                    LogHelper.WriteExceptionLog("GetKeyNo failed: " + retErrMsg);
                }
                else
                {
                    LogHelper.WriteInfoLog("GetKeyNo success KeyNo: " + returnVal);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetKeyNo error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
            return returnVal;
        }

    }

}
