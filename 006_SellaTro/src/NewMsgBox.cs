/*
 * The same modal wrappers as MsgBox, but each window is built with an explicit height and width,
 * 198 and 360 unless the owner overload is given other values. The first overload shows a caught
 * exception's message in a WPF MessageBox, the owner overload writes it to LogHelper's exception
 * log instead, and both then return 0. The int-flag overload catches nothing and waits on IsOk
 * before showing.
 */
using System;
using System.Windows;
using SellaTro.CBSDll;
using System.Threading;

namespace SellaTro
{
    /// <summary>
    /// 自定义消息提示框 - CBS信息框
    /// </summary>
    class NewMsgBox
    {
        #region NewShow(int fp_MessageBoxModel, string fp_TitleStr, bool fp_isError, string fp_MessageStr)
        /// <summary>
        /// 消息框
        /// </summary>
        /// <param name="fp_MessageBoxModel">信息框模式：1--手动关闭模式；0--自动关闭模式</param>
        /// <param name="fp_TitleStr">标题语言编码</param>
        /// <param name="fp_isError">提示类型：true--错误提示；false--非错误提示，如询问</param>
        /// <param name="fp_MessageStr">信息语言编码</param>
        /// <returns></returns>
        public static int Show(int fp_MessageBoxModel, string fp_TitleStr, bool fp_isError, string fp_MessageStr)
        {
            try
            {
                // 198 and 360 are passed as height then width, matching the owner overload's
                // defaults, so both overloads give the same size.
                MsgBoxNewWin mb = new MsgBoxNewWin(fp_MessageBoxModel, fp_TitleStr, fp_isError, fp_MessageStr, true, 198, 360);
                mb.ShowDialog();
                return mb.GetResult();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }

            return 0;
        }
        #endregion

        #region NewShow(int fp_MessageBoxModel, string fp_TitleStr, bool fp_isError, string fp_MessageStr, Window owner)

        /// <summary>
        /// 消息框
        /// </summary>
        /// <param name="fp_MessageBoxModel">信息框模式：1--手动关闭模式；0--自动关闭模式</param>
        /// <param name="fp_TitleStr">标题语言编码</param>
        /// <param name="fp_isError">提示类型：true--错误提示；false--非错误提示，如询问</param>
        /// <param name="fp_MessageStr">信息语言编码</param>
        /// <param name="owner">所属窗体，若为空则为最前端打开，否则固定在父窗口前排打开</param>
        /// <param name="isMini">是否显示图片，传false则代表让信息框放右边，默认不显示图片</param>
        /// <returns></returns>
        public static int Show(int fp_MessageBoxModel, string fp_TitleStr, bool fp_isError, string fp_MessageStr, Window owner, bool isMini = true, int height = 198, int width = 360)
        {
            try
            {
                // isMini is passed in the same constructor slot that MsgBox uses for its
                // show-image flag.
                MsgBoxNewWin mb = new MsgBoxNewWin(fp_MessageBoxModel, fp_TitleStr, fp_isError, fp_MessageStr, isMini, height, width);
                // The box is owned only by a non-null, enabled window.
                if (owner != null && owner.IsEnabled)
                {
                    mb.Owner = owner;
                }
                mb.ShowDialog();
                return mb.GetResult();
            }
            catch (Exception ex)
            {
                // The failure is logged, not shown, and the method falls through to return 0.
                LogHelper.WriteExceptionLog(ex.Message);
            }

            return 0;
        }
        #endregion

        #region Show(int fp_MessageBoxModel, string fp_TitleStr, int fp_isError, string fp_MessageStr)

        /// <summary>
        /// 消息框
        /// </summary>
        /// <param name="fp_MessageBoxModel">信息框模式：1--手动关闭模式；0--自动关闭模式</param>
        /// <param name="fp_TitleStr">标题语言编码</param>
        /// <param name="fp_isError">提示类型：true--错误提示；false--非错误提示，如询问</param>
        /// <param name="fp_MessageStr">信息语言编码</param>
        /// <returns></returns>
        public static int Show(int fp_MessageBoxModel, string fp_TitleStr, int fp_isError, string fp_MessageStr)
        {
            MsgBoxNewWin mb = new MsgBoxNewWin(fp_MessageBoxModel, fp_TitleStr, fp_isError, fp_MessageStr);

            // Sleeps 100 ms at a time while IsOk stays true, then shows the box modally.
            while (mb.IsOk == true)
            {
                Thread.Sleep(100);
            }

            mb.ShowDialog();

            return mb.GetResult();
        }
        #endregion
    }
}
