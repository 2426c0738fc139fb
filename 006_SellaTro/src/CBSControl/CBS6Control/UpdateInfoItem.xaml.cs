/*
 * Renders one release entry. The version and time go into labels, and each content string from
 * addTxt and then from fixed is appended to txtMsg, each followed by a line break.
 */
using SellaTro.Entity;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// UpdateInfoItem.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateInfoItem : UserControl
    {
        /// <summary>
        /// 升级内容组件
        /// </summary>
        public UpdateInfoItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 升级内容组件
        /// </summary>
        /// <param name="yearinfo"></param>
        public UpdateInfoItem(YearInfo yearinfo) : this()
        {
            // The chained this() call has already run InitializeComponent, so the named elements
            // exist here.
            this.lbVersion.Content = yearinfo.version;
            this.lbDate.Content = yearinfo.time;
            // Both lists must be non-null for the loops to run; an empty list adds nothing. Added
            // items always come before fixed ones, and the text ends with a line break.
            foreach (inofoMsg var in yearinfo.addTxt)
            {
                Run run = new Run()
                {
                    Text = var.content,
                };
                LineBreak lineBreak = new LineBreak();
                this.txtMsg.Inlines.Add(run);
                this.txtMsg.Inlines.Add(lineBreak);
            }
            foreach (inofoMsg var in yearinfo.@fixed)
            {
                Run run = new Run()
                {
                    Text = var.content,
                };
                LineBreak lineBreak = new LineBreak();
                this.txtMsg.Inlines.Add(run);
                this.txtMsg.Inlines.Add(lineBreak);
            }
        }
    }
}
