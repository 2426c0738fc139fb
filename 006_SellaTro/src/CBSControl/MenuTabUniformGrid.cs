/*
 * Lays out children in equal-size cells, left to right and row by row, with the first row starting
 * at FirstColumn. MeasureOverride first calls UpdateComputedValues, which copies Rows and Columns
 * into _rows and _columns and derives any zero count from the number of visible children.
 * ArrangeOverride reuses those cached counts, so it relies on a measure pass having run first.
 * Each cell is the available size divided by the counts. The desired size is the largest child's
 * size times the counts.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// 表示在网格中布置子元素的元素，内于Tab菜单中
    /// </summary>
    public class MenuTabUniformGrid : Panel
    {
        /// <summary>
        /// 修改元素布置所用的网格列数
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(MenuTabUniformGrid), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure), new ValidateValueCallback(ValidateColumns));

        /// <summary>
        /// 修改元素布置位置所用的起始列
        /// </summary>
        public static readonly DependencyProperty FirstColumnProperty = DependencyProperty.Register("FirstColumn", typeof(int), typeof(MenuTabUniformGrid), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure), new ValidateValueCallback(ValidateFirstColumn));

        /// <summary>
        /// 修改元素布置所用的网格行数
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(MenuTabUniformGrid), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure), new ValidateValueCallback(ValidateRows));

        /// <summary>
        /// Resolved grid counts, written only by UpdateComputedValues and read by both layout
        /// passes.
        /// </summary>
        private int _columns;
        private int _rows;

        /// <summary>
        /// 设置Panel中子元素的布置
        /// </summary>
        /// <param name="arrangeSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Example: width 300 with 3 columns gives cells 100 wide.
            Rect finalRect = new Rect(0, 0, arrangeSize.Width / _columns, arrangeSize.Height / _rows);

            double cellWidth = finalRect.Width;
            // Wraps one unit before the full width, so floating-point sums such as 3 × 33.333
            // still start a new row.
            double eps = arrangeSize.Width - 1.0; // - rounding errors
            // Only the first row is shifted right by FirstColumn cells.
            finalRect.X += finalRect.Width * FirstColumn;

            foreach (UIElement element in this.InternalChildren)
            {
                // Collapsed children are arranged at the current cell but do not advance it, so
                // the next visible child takes the same slot.
                element.Arrange(finalRect);
                if (element.Visibility != Visibility.Collapsed)
                {
                    finalRect.X += cellWidth;
                    if (finalRect.X >= eps)
                    {
                        // Later rows always restart at column 0, not at FirstColumn.
                        finalRect.Y += finalRect.Height;
                        finalRect.X = 0;
                    }
                }
            }

            return arrangeSize;
        }

        /// <summary>
        /// 放置子项以确定面板大小。
        /// </summary>
        /// <param name="constraint">可用于子项的可用大小</param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size constraint)
        {
            UpdateComputedValues();

            // Each child is measured against the size of a single cell.
            Size childConstraint = new Size(constraint.Width / _columns, constraint.Height / _rows);
            double maxChildDesiredWidth = 0.0;
            double maxChildDesiredHeight = 0.0;

            for (int i = 0, count = InternalChildren.Count; i < count; i++)
            {
                UIElement child = InternalChildren[i];

                //Measure Child
                child.Measure(childConstraint);
                Size childSize = child.DesiredSize;
                if (maxChildDesiredWidth < childSize.Width)
                    maxChildDesiredWidth = childSize.Width;
                if (maxChildDesiredHeight < childSize.Height)
                    maxChildDesiredHeight = childSize.Height;
            }

            // Example: widest child 80, tallest 30, 3 columns and 2 rows gives a desired size of
            // 240 × 60.
            return new Size(maxChildDesiredWidth * _columns, maxChildDesiredHeight * _rows);
        }

        /// <summary>
        /// 根据ColumsProperty以及RowsProperty计算子项被摆放的位置
        /// </summary>
        private void UpdateComputedValues()
        {
            _columns = this.Columns;
            _rows = this.Rows;

            //修正FirstColumn中的输入
            if (this.FirstColumn >= _columns)
            {
                this.FirstColumn = 0;
            }


            //如果行和列为0，则使其变为自动大小，获取当前行列
            if ((_rows == 0) || (_columns == 0))
            {
                int visibleChildrenCount = 0;

                for (int i = 0, count = InternalChildren.Count; i < count; i++)
                {
                    if (InternalChildren[i].Visibility != Visibility.Collapsed)
                    {
                        visibleChildrenCount++;
                    }
                }

                // Counting no visible children as one keeps the divisions and the square root
                // below meaningful, yielding a 1 × 1 grid.
                if (visibleChildrenCount == 0)
                {
                    visibleChildrenCount = 1;
                }

                //如果行数为0，则根据可见子项数计算行数
                if (_rows == 0)
                {
                    if (_columns > 0)
                    {
                        // Rounds up and counts the leading empty cells. Example: 7 visible
                        // children, FirstColumn 1, 3 columns gives (7 + 1 + 2) / 3 = 3 rows.
                        _rows = (visibleChildrenCount + FirstColumn + (_columns - 1)) / _columns;
                    }
                    else         // Rows == 0 && Columns == 0
                    {
                        // Takes the smallest square that fits. Example: 10 visible children gives
                        // floor √10 = 3; since 9 < 10 this becomes 4, so the grid is 4 × 4.
                        _rows = (int)Math.Sqrt(visibleChildrenCount);
                        
                        if ((_rows * _rows) < visibleChildrenCount)
                        {
                            _rows++;
                        }
                        _columns = _rows;

                    }
                }
                else if (_columns == 0)     // Rows > 0
                {
                    // Rounds up without counting FirstColumn. Example: 7 visible children in 2
                    // rows gives (7 + 1) / 2 = 4 columns.
                    _columns = (visibleChildrenCount + (_rows - 1)) / _rows;
                }
            }
        }

        /// <summary>
        /// These validators reject negative values, so WPF's SetValue refuses a negative Columns,
        /// FirstColumn or Rows.
        /// </summary>
        private static bool ValidateColumns(object o)
        {
            return (int)o >= 0;
        }

        private static bool ValidateFirstColumn(object o)
        {
            return (int)o >= 0;
        }

        private static bool ValidateRows(object o)
        {
            return (int)o >= 0;
        }


        /// <summary>
        /// 布置元素所用的网格列数，由此判断可使用的空间
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// 布置元素的起始列
        /// </summary>
        public int FirstColumn
        {
            get { return (int)GetValue(FirstColumnProperty); }
            set { SetValue(FirstColumnProperty, value); }
        }

        
        /// <summary>
        /// 布置元素所用的网格行数，由此判断可使用的空间
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

    }


}
