/*
 * Draws a progress outline shaped like a capsule: a rectangle whose corners are quarter arcs of
 * radius intelipnum, joined by straight edges of length lineWidth. Each call to Draw rebuilds a
 * single Path on bgCanvas, adding segments clockwise from the left middle point as the percent
 * grows, so callers animate the outline by calling Draw repeatedly. The remaining properties
 * forward size, corner radius and the label's text, font size and color to the XAML elements
 * BrdAnimation and lblogin.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// 功能描述：登录背景动画.
    /// </summary>
    public partial class LoginBtnAnimation : UserControl
    {
        #region 属性设置

        /// <summary>
        /// 动画圆形粗细
        /// </summary>
        public int IntElipNum
        {
            get
            {
                return intelipnum;
            }
            set
            {
                intelipnum = value;
            }
        }

        public int LineWidth
        {
            get
            {
                return lineWidth;
            }
            set
            {
                lineWidth = value;
            }
        }
        public string lbloginText
        {
            get
            {
                return lblogin.Content.ToString();
            }
            set
            {
                lblogin.Content = value;
            }
        }

        public double lbloginFontSize
        {
            get
            {
                return lblogin.FontSize;
            }
            set
            {
                lblogin.FontSize = value;
            }
        }

        public Brush lbloginForeground
        {
            get
            {
                return lblogin.Foreground;
            }
            set
            {
                lblogin.Foreground = value;
            }
        }

        public double BrdAnimationWidth
        {
            get
            {
                return this.BrdAnimation.Width;
            }
            set
            {
                this.BrdAnimation.Width = value;
            }
        }

        public double BrdAnimationHeight
        {
            get
            {
                return this.BrdAnimation.Height;
            }
            set
            {
                this.BrdAnimation.Height = value;
            }
        }

        public CornerRadius BrdAnimationCorRds
        {
            get
            {
                return this.BrdAnimation.CornerRadius;
            }
            set
            {
                this.BrdAnimation.CornerRadius = value;
            }
        }
        /// <summary>
        /// When IsLogin is true, Draw parses this with ColorConverter on every call, so it must be
        /// a valid color string such as #1B7CF8.
        /// </summary>
        string colorvalue = "#1B7CF8";
        public string ColorValue
        {
            get
            {
                return colorvalue;
            }
            set
            {
                colorvalue = value;
            }
        }

        #endregion

        /// <summary>
        /// Corner arc radius; the outline is about twice this tall. It defaults to 0, which
        /// collapses every arc, so set it before calling Draw.
        /// </summary>
        int intelipnum;//动画圆形粗细
        /// <summary>
        /// Length of the top and bottom straight edges; also 0 until set.
        /// </summary>
        int lineWidth;
        public LoginBtnAnimation()
        {
            InitializeComponent();
        }

        public void Draw(int percent, bool IsLogin)
        {
            // Clearing the canvas first keeps exactly one Path on it after each call.
            bgCanvas.Children.Clear();
            PathFigure pathfigure = new PathFigure();
            Point point = new Point(1, intelipnum);
            pathfigure.StartPoint = point;
            pathfigure.IsClosed = false;
            ArcSegment asegment = new ArcSegment();
            Size sizeEllipse = new Size(intelipnum, intelipnum);
            // First quarter arc, drawn at any percent: from the left middle point (1, r) up to the
            // top edge at (1+r, 1).
            asegment.Point = new Point(point.X + sizeEllipse.Width, point.Y - sizeEllipse.Height + 1);
            asegment.SweepDirection = SweepDirection.Clockwise;
            asegment.Size = sizeEllipse;
            pathfigure.Segments.Add(asegment);

            if (percent > 5)
            {
                LineSegment lsegment = new LineSegment();
                // The top edge grows linearly from 6 to 45 percent: with r=10 and lineWidth=100,
                // percent 25 gives x = 1+10+(20/40·100) = 61. Above 45 it is drawn at full length.
                double pointX = percent > 45 ? point.X + sizeEllipse.Width + lineWidth : point.X + sizeEllipse.Width + ((percent - 5) / 40.0 * lineWidth);
                lsegment.Point = new Point(pointX, point.Y - sizeEllipse.Height + 1);
                pathfigure.Segments.Add(lsegment);


            }
            if (percent > 45)
            {
                // The top-right corner appears whole once percent passes 45, ending at the right
                // middle point.
                ArcSegment tgm = new ArcSegment();
                tgm.Point = new Point(point.X + sizeEllipse.Width + lineWidth + sizeEllipse.Width, point.Y + 1);
                tgm.SweepDirection = SweepDirection.Clockwise;
                tgm.Size = sizeEllipse;
                pathfigure.Segments.Add(tgm);
            }

            // The bottom-right corner appears whole above 50, ending on the bottom edge at y =
            // 2r−1.
            if (percent > 50)
            {
                ArcSegment arc = new ArcSegment();
                arc.Point = new Point(point.X + lineWidth + sizeEllipse.Width, point.Y + sizeEllipse.Height - 1);
                arc.SweepDirection = SweepDirection.Clockwise;
                arc.Size = sizeEllipse;
                pathfigure.Segments.Add(arc);
            }

            if (percent > 55)
            {
                LineSegment line1 = new LineSegment();
                // The bottom edge extends leftward from the right corner: with lineWidth=100,
                // percent 75 gives an offset of 100−(20/40·100) = 50, and above 95 the edge
                // reaches the left corner.
                double pointX = percent > 95 ? 0 : lineWidth - ((percent - 55) / 40.0 * lineWidth);
                line1.Point = new Point(pointX + sizeEllipse.Width + point.X, point.Y + sizeEllipse.Height - 1);
                pathfigure.Segments.Add(line1);
            }

            // The outline closes only at exactly 100; values from 96 to 99 leave the bottom-left
            // corner open.
            if (percent == 100)
            {
                ArcSegment asegments = new ArcSegment();
                asegments.Point = new Point(point.X, point.Y);
                asegments.SweepDirection = SweepDirection.Clockwise;
                asegments.Size = sizeEllipse;
                pathfigure.Segments.Add(asegments);
            }

            PathGeometry pathgeo = new PathGeometry();
            pathgeo.Figures.Add(pathfigure);
            Path pathFull = new Path();
            pathFull.StrokeThickness = 2;
            // When IsLogin is false, the stroke comes from the BorderLineColor resource.
            // TryFindResource returns null if that resource is missing or is not a
            // SolidColorBrush, and the path is then drawn with no stroke.
            if (IsLogin)
                pathFull.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorvalue));
            else
                pathFull.Stroke = this.TryFindResource("BorderLineColor") as SolidColorBrush;
            pathFull.Data = pathgeo;
            bgCanvas.Children.Add(pathFull);
        }
    }
}
