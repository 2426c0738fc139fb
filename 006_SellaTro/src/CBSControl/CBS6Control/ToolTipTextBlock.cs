/*
 * A TextBlock that shows its full text as a wrapped tooltip, at most 264 wide, only when the text
 * seems cut off; it judges this by comparing its rendered height with the number held in Tag.
 */
using System;

using System.Windows.Controls;
using System.Windows;

namespace SellaTro.CBSControl.CBS6Control
{
    public class ToolTipTextBlock : TextBlock
    {
        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text.ToString()))
            {
                e.Handled = true;
                return;
            }
            // Setting Handled to true cancels the tooltip, so untrimmed or empty text shows none;
            // otherwise a fresh tooltip carrying the current Text is built.
            e.Handled = !IsTextTrimmed();
            if (!IsTextTrimmed())
                return;
            TextBlock toolTipContent = new TextBlock();
            toolTipContent.TextWrapping = TextWrapping.Wrap;
            toolTipContent.MaxWidth = 264;
            toolTipContent.Text = this.Text;
            this.ToolTip = toolTipContent;
        }
        private bool IsTextTrimmed()
        {
            System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
            System.Windows.Media.FormattedText ft = new System.Windows.Media.FormattedText(this.Text, System.Globalization.CultureInfo.CurrentCulture, this.FlowDirection, typeface, this.FontSize, this.Foreground);
            // A null Tag converts to 0. With a Tag of 15 the text must also be wider than 264 on
            // one line: a height of 30 with a width of 200 gives false.
            if (Convert.ToDouble(this.Tag) == 15)
            {
                return ft.Width > 264 && this.ActualHeight > Convert.ToDouble(this.Tag);
            }
            else
            {
                return this.ActualHeight > Convert.ToDouble(this.Tag);
            }
        }
    }
}
