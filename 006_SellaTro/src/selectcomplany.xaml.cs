/*
 * Dialog for searching projects by number, branch and name and picking one from the result grid.
 * The constructor queues Init through WorkThread.SendLowWorkMessage to load branches, with a
 * default entry first. Search reads the filters on the UI thread, packs them into an object array
 * and queues Search, which calls getPrjInfo and binds the list back through the Dispatcher. A pick
 * by button sets Result_winClose to 1 and a double-click sets it to 2, both storing SelectPro
 * first. Closing through the image leaves 0 and SelectPro unset.
 */
using SellaTro.CBSControl;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace SellaTro
{
    /// <summary>
    /// SelectComplany.xaml 的交互逻辑
    /// </summary>
    public partial class SelectComplany : Window
    {
        /// <summary>
        /// 0 by default, meaning no project was confirmed; 1 means the select button was used, 2 a
        /// grid double-click.
        /// </summary>
        private int result_winClose;
        /// <summary>
        /// 关闭方式
        /// </summary>
        public int Result_winClose
        {
            get { return result_winClose; }
        }

        private ProjectInfo selectPro;
        /// <summary>
        /// 确认工程
        /// </summary>
        public ProjectInfo SelectPro
        {
            get { return selectPro; }
        }

        /// <summary>
        /// 构造函数.
        /// </summary>
        public SelectComplany()
        {
            InitializeComponent();
            // Branch loading is queued rather than run here, so the combo box stays empty until
            // Init's dispatcher call runs.
            WorkThread.SendLowWorkMessage(Init, null);
            InitLanguage();
        }

        public void InitLanguage()
        {
            LanguageStr.ChangeLanguage_ContentControl1("WSSH013", this.lbTitle, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH014", this.lbProNo, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH015", this.lbBranch, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH016", this.lbProName, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH017", this.lbSearch, this.Dispatcher);
            LanguageStr.ChangeLanguage_ContentControl1("WSSH018", this.lbSelect, this.Dispatcher);
            // Column indices 0 to 4 must match the grid's column order; columns 1 and 2 reuse the
            // project-name and branch codes from the labels above.
            LanguageStr.ChangeLanguage_TextBox("WSSH014", gridPro.Columns[0], this.Dispatcher);
            LanguageStr.ChangeLanguage_TextBox("WSSH016", gridPro.Columns[1], this.Dispatcher);
            LanguageStr.ChangeLanguage_TextBox("WSSH015", gridPro.Columns[2], this.Dispatcher);
            LanguageStr.ChangeLanguage_TextBox("WSSH021", gridPro.Columns[3], this.Dispatcher);
            LanguageStr.ChangeLanguage_TextBox("WSSH022", gridPro.Columns[4], this.Dispatcher);
        }

        private void Init(object obj)
        {
            List<Branch> lstbh = FMBaseDllBLL.getBranchInfo();
            Branch bh = new Branch();
            // The placeholder branch filled by SysCom.SetDefault goes to index 0, and
            // SelectedIndex 0 below makes it the initial choice.
            SysCom.SetDefault(bh);
            lstbh.Insert(0, bh);
            this.Dispatcher.Invoke(new Action(() =>
            {
                cbxBranch.ItemsSource = lstbh;
                cbxBranch.SelectedValuePath = "BranchId";
                cbxBranch.DisplayMemberPath = "BranchName";
                cbxBranch.SelectedIndex = 0;
            }));
        }

        #region 控件事件

        /// <summary>
        /// 关闭
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 检索工程
        /// </summary>
        private void bdSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string proNo = txtProNo.Text.Trim();
            // SelectedValue is the BranchId of the chosen item; with nothing selected an empty
            // string is sent instead.
            string branchId = cbxBranch.SelectedValue == null ? "" : cbxBranch.SelectedValue.ToString();
            string proName = txtProName.Text.Trim();

            // The order proNo, branchId, proName must match the indices Search reads.
            object[] obj = { proNo, branchId, proName };
            WorkThread.SendLowWorkMessage(Search, obj);
        }

        /// <summary>
        /// 检索
        /// </summary>
        /// <param name="obj"></param>
        private void Search(object obj)
        {
            object[] objs = obj as object[];

            // Indices 0, 1 and 2 are project number, branch id and project name, as packed by
            // bdSearch_MouseLeftButtonDown.
            List<ProjectInfo> lstPro = FMBaseDllBLL.getPrjInfo(objs[0].ToString(), objs[1].ToString(), objs[2].ToString());
            this.Dispatcher.Invoke(new Action(() =>
            {
                gridPro.ItemsSource = lstPro;
            }));


        }

        /// <summary>
        /// 选择工程
        /// </summary>
        private void bdSelect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (setSelectPro())
            {
                this.result_winClose = 1;
                Close();
            }
        }

        /// <summary>
        /// 获取选择选择工程
        /// </summary>
        private bool setSelectPro()
        {
            // With no row selected, a manual-close message box owned by this window is shown and
            // false keeps the dialog open.
            object pr = gridPro.SelectedItem;
            if (pr == null)
            {
                MsgBox.Show(1, "WSMB001", false, "WSMB030", this);
                return false;
            }
            this.selectPro = pr as ProjectInfo;
            return true;
        }

        /// <summary>
        /// 双击选择工程
        /// </summary>
        private void gridPro_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (setSelectPro())
            {
                // Same as the select button except the close code is 2.
                this.result_winClose = 2;
                Close();
            }
        }

        #endregion
    }
}
