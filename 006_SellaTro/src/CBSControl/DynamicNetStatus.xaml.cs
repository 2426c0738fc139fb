/*
 * Draws a live network-speed chart and keeps a two-hour record of readings behind it. Each
 * moveLine call caps the sample at 2200 KB/s, records it in listHisNetSpeed (newest first) and on
 * the history canvas, then shifts the live curve in list2 one step left and inserts the new point
 * at the right edge. ChangeNetBackground picks a 500, 1000 or 2200 KB/s scale from the largest
 * visible speed, swaps the chart background and returns the ratio used to rescale points already
 * drawn. GetControl supplies the Bezier control points for every curve. Moving the slider thumbs
 * redraws the live canvas from a recorded range, and drawRealTimeBezier switches back to the
 * running chart.
 */
using SellaTro.CBSControl.CBS6Control;
using SellaTro.CBSDll;
using SellaTro.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace SellaTro.CBSControl
{
    /// <summary>
    /// DynamicNetStatus.xaml 的交互逻辑
    /// </summary>
    public partial class DynamicNetStatus : UserControl
    {
     

        /// <summary>
        /// Child of dplNetLine that holds the live chart; each redraw clears it and adds the fill
        /// polygon, the newest-point dot, the speed label (running chart only) and the Bezier path.
        /// </summary>
        Canvas netCanvas = new Canvas();
        /// <summary>
        /// Closed outline for the filled area: the points of list2 followed by two baseline points,
        /// under the oldest and under the newest point.
        /// </summary>
        List<Point> listPoints = new List<Point>();
        /// <summary>
        /// Curve points of the live chart, newest at index 0 at the right edge, with x falling as
        /// points age; controls holds two Bezier control points per entry.
        /// </summary>
        List<Point> list2 = new List<Point>();
        /// <summary>
        /// Speeds of the points in list2 but oldest first, because new values are appended;
        /// ChangeNetBackground takes its maximum to choose the scale.
        /// </summary>
        List<double> listSpeed = new List<double>();
        /// <summary>
        /// Number of steps across the plot: 31 for the running chart, or the reading count of a
        /// range picked on the slider.
        /// </summary>
        double pointCountMax = 31;

        double averageWidth=0;
        /// <summary>
        /// Pixels per KB/s on the 500 scale, set in UserControl_Loaded; 500 KB/s reaches 12 px
        /// below the top and 0 KB/s lies on the baseline at Height - 19.
        /// </summary>
        double aveHeight=0;
         //贝塞尔曲线 贝塞尔曲线利用两个控制点来控制曲线的开始和结束
         double bezierRatio = 0.6;
         /// <summary>
         /// Top of the scale chosen by the previous ChangeNetBackground call (500, 1000 or 2200);
         /// the new top divided by this value is the ratio that rescales drawn points.
         /// </summary>
         double LastSpeed = 0;
         //动态网络背景切换记录
         double dlLastNetBack = 0;
         /// <summary>
         /// Divisor that fits a speed to the 500-scale height: 1, 2 or 4.4, so 1000 KB/s on the
         /// 1000 scale and 2200 KB/s on the 2200 scale both reach the same top line as 500 KB/s.
         /// </summary>
         double dlAllNetBack=0;


        Ellipse ep = new Ellipse();
       
        //网速当前值
        Label labSpeed = new Label();
        /// <summary>
        /// True while the live canvas shows a range picked on the slider instead of the running
        /// chart; drawRealTimeBezier clears it.
        /// </summary>
        bool IsHistoryVisibility=false;
        /// <summary>
        /// Set when the picked range holds too few readings to draw; while set, moveLine draws the
        /// incoming sample rather than replaying the range. Exposed as ISListNull.
        /// </summary>
        bool IsListNull = false;
        /// <summary>
        /// The host must keep this true while the popup is shown; slider changes and range replay
        /// are ignored otherwise.
        /// </summary>
        bool dynamicNetPopupIsOpen = false;


        public bool ISListNull
        {
            get { return IsListNull; }
            set { IsListNull = value; }
        }
        public bool DynamicNetPopupIsOpen
        {
            get { return dynamicNetPopupIsOpen; }
            set { dynamicNetPopupIsOpen = value; }
        }

        /// <summary>
        /// Loads the localized texts, styles the speed label and opens the slider on a two-hour
        /// window ending now with both thumbs at the current time; any failure is logged, not
        /// thrown.
        /// </summary>
        public DynamicNetStatus()
        {
            InitializeComponent();
            try
            {
                LanguageStr.ChangeLanguage_ContentControl1("WSNS004", this.topLable, Dispatcher);
                LanguageStr.ChangeLanguage_ContentControl1("WSNS005", this.LabNet, Dispatcher);
                LanguageStr.ChangeLanguage_ContentControl1("WSNS024", this.labltitle, Dispatcher);
                LanguageStr.ChangeLanguage_ContentControl1("WSNS012", this.lbNetLater, Dispatcher);
                LanguageStr.ChangeLanguage_ContentControl1("WSNS015", this.lbNettype, Dispatcher);
                LanguageStr.ChangeLanguage_textBlock("WSNS019", this.tbkNetDetail, Dispatcher);

                labSpeed.FontSize = 12;
                labSpeed.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1B7CF8"));
                DateTime currentTime = new DateTime();
                currentTime = DateTime.Now;
                tmSlider.LowerValue = currentTime;
                tmSlider.UpperValue = currentTime;
                tmSlider.MinimumValue = currentTime.AddHours(-2);
                tmSlider.MaximumValue = currentTime;

            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---DynamicNetStatus");
            }
        }

        /// <summary>
        /// Attaches the two drawing canvases and derives the scale factors from the fixed Width and
        /// Height of their hosts. The Contains checks keep a repeated Loaded event from adding a
        /// canvas a second time, which WPF rejects with an exception because the canvas already has
        /// a parent.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
          

            if (!dplNetLine.Children.Contains(netCanvas))
            {

                dplNetLine.Children.Add(netCanvas);
            }

            // Vertical: 31 px are reserved, 19 below the baseline and 12 above the top line;
            // Height 200 gives 169 / 500 = 0.338 px per KB/s. Horizontal (next line): 66 px are
            // reserved, 19 on the right and 47 on the left, so 31 steps from x = Width - 19 end
            // exactly at x = 47.
            aveHeight = (dplNetLine.Height - 31) / 500;
            //Math.Round(值，保留的小数位数);
            averageWidth = Math.Round((dplNetLine.Width - 66) / pointCountMax, 8);


            if (!HisCanvas.Children.Contains(historyCavs))
            {
                this.HisCanvas.Children.Add(historyCavs);
            }
            // History scales: 2000 KB/s fills the canvas height, and 7200 one-second steps span
            // its width, so two hours of readings fit across it.
            HisAveHeight = (HisCanvas.Height / 2000);
            HisAverageWidth = (HisCanvas.Width / HispointCountMax);
        }
        /// <summary>
        /// Bounds of the range drawn from history, clamped to the recorded span; moveLine moves
        /// EndTime forward while the range is replayed.
        /// </summary>
        DateTime StartTime;
        DateTime EndTime;
        public DateTime ENDTime
        {
            get { return EndTime; }
            set { EndTime = value; }
        }

        #region 历史多指标网速时间刻度

        //网速时间刻度左值改变
        private void tmSlider_SliderValueChageEvent(DateTime dtLower, DateTime dtUpder)
        {
            // Redraws the live canvas from the readings between the two thumbs. Fewer than 31
            // recorded readings, or a closed popup, leave the slider without effect; pulling the
            // thumbs together at the present while a range is shown returns to the running chart.
            try
            {
                if (listHisNetSpeed.Count < 31)
                {
                    return;
                }
                if (!dynamicNetPopupIsOpen)
                {
                    return;
                }
                // Upper thumb within 10 s of now and both thumbs at most 10 s apart counts as
                // deselecting the range.
                if (dtUpder.AddSeconds(10) >= DateTime.Now && dtUpder <= dtLower.AddSeconds(10) && IsHistoryVisibility)
                {
                    drawRealTimeBezier();
                }
                else
                {
                    // Ranges of 60 s or less are ignored and the current drawing stays on screen.
                    if (dtLower.AddSeconds(60) >= dtUpder)
                        return;
                    if (dtLower >= dtUpder || listHisNetSpeed.Count == 0)
                        return;
                    // listHisNetSpeed is newest first, so its last entry is the oldest reading and
                    // index 0 the newest. The branches clamp the requested range to the recorded
                    // span: data from 60 min ago up to now with thumbs at 90 and 30 min ago gives
                    // a range from 60 to 30 min ago.
                    if (listHisNetSpeed[listHisNetSpeed.Count - 1].Time <= dtLower && listHisNetSpeed[0].Time > dtUpder)
                    {
                        StartTime = dtLower;
                        EndTime = dtUpder;
                    }
                    else if (listHisNetSpeed[listHisNetSpeed.Count - 1].Time <= dtLower && (listHisNetSpeed[0].Time <= dtUpder))
                    {
                        StartTime = dtLower;
                        EndTime = listHisNetSpeed[0].Time;
                    }
                    else if (listHisNetSpeed[listHisNetSpeed.Count - 1].Time > dtLower && listHisNetSpeed[0].Time >= dtUpder && listHisNetSpeed[listHisNetSpeed.Count - 1].Time < dtUpder)
                    {
                        StartTime = listHisNetSpeed[listHisNetSpeed.Count - 1].Time;
                        EndTime = dtUpder;
                    }
                    else if (listHisNetSpeed[listHisNetSpeed.Count - 1].Time > dtLower && listHisNetSpeed[0].Time <= dtUpder)
                    {
                        StartTime = listHisNetSpeed[listHisNetSpeed.Count - 1].Time;
                        EndTime = listHisNetSpeed[0].Time;
                    }
                    else if (listHisNetSpeed[listHisNetSpeed.Count - 1].Time > dtLower && listHisNetSpeed[listHisNetSpeed.Count - 1].Time >= dtUpder)
                    {
                        StartTime = dtLower;
                        EndTime = dtUpder;

                        // The whole range ends at or before the oldest reading, so nothing is
                        // drawn and moveLine goes on drawing incoming samples.
                        IsListNull = true;
                        return;
                    }

                    // Where keeps the newest-first order, so k = 0 below is the newest reading and
                    // lands at the right edge.
                    var readings = listHisNetSpeed.Where(r => r.Time >= StartTime && r.Time <= EndTime).ToList();
                    // A single reading cannot form a segment; EndTime is reset to now and the
                    // previous drawing is left on screen.
                    if (readings.Count <= 1)
                    {
                        IsListNull = true;
                        EndTime = DateTime.Now;
                        return;
                    }
                    else
                    {
                        IsListNull = false;
                        // The range replaces the live points wholesale instead of shifting them,
                        // so every point list is emptied first.
                        netCanvas.Children.Clear();
                        listPoints.Clear();
                        controls.Clear();
                        list2.Clear();

                        // The step is spread over the reading count so the whole range fits the
                        // plot; 120 readings on a 400 px wide host give 334 / 120 ≈ 2.78 px per
                        // step.
                        pointCountMax = readings.Count;

                        averageWidth = Math.Round((dplNetLine.Width - 66) / readings.Count, 8);
                        try
                        {
                            int k = 0;
                            listSpeed.Clear();
                            foreach (var v in readings)
                            {
                                Point pt;

                                //画到第pointCountMax个点后视为已满，后续点不需画出
                                if (k < pointCountMax)
                                {
                                    // Heights still use the divisor of the previous scale; once
                                    // listSpeed is filled, ChangeNetBackground picks the range's
                                    // scale and the loop below corrects the heights if it changed.
                                    pt = new Point(dplNetLine.Width - Math.Round(k * averageWidth, 8) - 19, dplNetLine.Height - Math.Round(v.YValue * aveHeight / dlAllNetBack, 15) - 19);
                                    listSpeed.Add(v.YValue);
                                }
                                else//到达最右端停止平移
                                {
                                    pt = new Point(47, dplNetLine.Height - Math.Round((v.YValue * aveHeight / dlAllNetBack), 15) - 19);
                                    listSpeed.Add(v.YValue);
                                }
                                list2.Add(pt);
                                k++;
                            }

                            //切换背景的最大网速（根据最大网速背景，并随着速度的改变切换背景）
                            //将传过来的数据速度+切换背景后返回的背景倍数=新的数据速度
                            double cb = 1;
                            // Passing 0 lets only the range's own speeds in listSpeed choose the
                            // scale; cb is new top over old top, so moving from the 500 to the
                            // 1000 scale gives 2.
                            cb = ChangeNetBackground(0);
                            // When the range changed since the last drawing, each point's height above
                            // the baseline 173 is divided by the ratio cb. Points are capped at 173 so
                            // none sinks below the baseline.
                            if (dlLastNetBack != cb)
                            {
                                // With cb 2, a point 100 px above the baseline (Y 73) moves to Y
                                // 123; with cb 0.5 it would move to Y -27, twice as high.
                                for (int i = 0; i < list2.Count; i++)
                                {
                                    if (list2[i].Y >= 173)
                                        list2[i] = new Point(list2[i].X, 173);
                                    else if (173 - (173 - list2[i].Y) / cb >= 173)
                                        list2[i] = new Point(list2[i].X, 173);
                                    else
                                        list2[i] = new Point(list2[i].X, 173 - (173 - list2[i].Y) / cb);
                                }
                            }
                            dlLastNetBack = cb;

                            listPoints.AddRange(list2);
                            // Closing the outline along the baseline under the oldest (last) and
                            // newest (first) point lets the polyline fill the whole area beneath
                            // the curve.
                            listPoints.Add(new Point(list2[list2.Count - 1].X, dplNetLine.Height - 19));
                            listPoints.Add(new Point(list2[0].X, dplNetLine.Height - 19));

                        }
                        catch (Exception E)
                        {
                            LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---tmSlider_SliderValueChageEvent11");
                        }
                        PathFigure pFigure1 = new PathFigure();
                        pFigure1.StartPoint = list2[0];
                        // Each point adds its incoming and outgoing control point, stored at
                        // controls[2n] and controls[2n + 1].
                        for (int i = 0; i < list2.Count; i++)
                        {
                            controls.AddRange(GetControl(list2, i));
                        }
                        for (int i = 1; i < list2.Count; i++)
                        {
                            // Segment i runs from point i - 1 to point i using the outgoing
                            // control of point i - 1 and the incoming control of point i; segment
                            // 1 uses controls[1] and controls[2].
                            var BezierSegment = new BezierSegment(controls[(i * 2 - 1)], controls[i * 2], list2[i], true);
                            BezierSegment.IsSmoothJoin = true;
                            pFigure1.Segments.Add(BezierSegment);
                        }

                        PathGeometry pGeo = new PathGeometry(
                            new PathFigureCollection
                            { pFigure1 }
                            );


                        //添加动态路径
                        Path p = new Path();
                        p.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                        p.Data = pGeo;

                        Image image = new Image();
                        image.Width = 13;
                        image.Height = 13;
                        image.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/ic_blue_dot.png", UriKind.RelativeOrAbsolute));
                        // The 13 px dot is offset 6 px left and 7 px up so it sits over the newest
                        // point at x = Width - 19.
                        image.SetValue(FrameworkElement.MarginProperty, new Thickness(dplNetLine.Width - 25, list2[0].Y - 7, 12, 0));


                        var polyline2 = new Polyline();
                        polyline2.Points = new PointCollection(list2);
                        polyline2.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                        polyline2.StrokeThickness = 3;
                        polyline2.StrokeLineJoin = PenLineJoin.Round;

                        var polyline = new Polyline();
                        polyline.Points = new PointCollection(listPoints);
                        polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C5E9FA"));
                        // Zero thickness leaves only the gradient fill; the visible line is the
                        // Path, added last so it draws on top.
                        polyline.StrokeThickness = 0;
                        polyline.Fill = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#BEE6F9"), Colors.White, 90);
                        polyline.StrokeLineJoin = PenLineJoin.Round;

                        netCanvas.Children.Add(polyline);
                        netCanvas.Children.Add(image);
                        netCanvas.Children.Add(p);
                        // Marks the range view as shown, which arms the return-to-running-chart
                        // check above and the replay in moveLine.
                        IsHistoryVisibility = true;
                    }
                }

            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---tmSlider_SliderValueChageEvent");
            }

        }

        //实时画网速曲线

        public void drawRealTimeBezier()
        {
            // Leaves the range view and rebuilds the running chart from the newest (up to 31)
            // recorded readings, putting the slider back to both thumbs at now.
            try
            {
                // Nothing to rebuild when no readings exist and the running chart is already
                // shown.
                if (listHisNetSpeed.Count == 0 && !IsHistoryVisibility)
                {
                    return;
                }
                netCanvas.Children.Clear();
                listPoints.Clear();
                controls.Clear();
                list2.Clear();

                IsHistoryVisibility = false;
                //左右刻度值重置为当前时间
                DateTime currentTime = new DateTime();
                currentTime = DateTime.Now;
                tmSlider.LowerValue = currentTime;
                tmSlider.UpperValue = currentTime;
                tmSlider.MinimumValue = currentTime.AddHours(-2);
                tmSlider.MaximumValue = currentTime;

                // Restores the running step count, so drawBezier trims list2 back to its running
                // length.
                pointCountMax = 31;

                averageWidth = Math.Round((dplNetLine.Width - 66) / pointCountMax, 8);


                try
                {
                    int k = 0;
                    listSpeed.Clear();
                    // listHisNetSpeed is newest first, so the first 31 entries are the most recent
                    // readings.
                    int readingsCount = listHisNetSpeed.Count >= 31 ? 31 : listHisNetSpeed.Count;
                    for (int i = 0; i < readingsCount; i++)
                    {
                        Point pt;

                        //画到第pointCountMax个点后视为已满，后续点不需画出
                        var v = listHisNetSpeed.ElementAt(i);
                        // Only the 31st reading (k = 30) takes the else branch and is pinned to x
                        // = 47, the left end of the plot.
                        if (k < pointCountMax - 1)
                        {
                            pt = new Point(dplNetLine.Width - Math.Round(k * averageWidth, 8) - 19, dplNetLine.Height - Math.Round(v.YValue * aveHeight / dlAllNetBack, 15) - 19);
                            listSpeed.Add(v.YValue);
                        }
                        else//到达最右端停止平移
                        {
                            pt = new Point(47, dplNetLine.Height - Math.Round((v.YValue * aveHeight / dlAllNetBack), 15) - 19);
                            listSpeed.Add(v.YValue);
                        }
                        list2.Add(pt);
                        k++;
                    }

                    //切换背景的最大网速（根据最大网速背景，并随着速度的改变切换背景）
                    //将传过来的数据速度+切换背景后返回的背景倍数=新的数据速度
                    double cb = 1;
                    // The scale comes from the rebuilt listSpeed; points computed with the old
                    // divisor are rescaled when the ratio differs from the one applied last.
                    cb = ChangeNetBackground(0);
                    if (dlLastNetBack != cb)
                    {
                        for (int j = 0; j < list2.Count; j++)
                        {
                            if (list2[j].Y >= 173)
                                list2[j] = new Point(list2[j].X, 173);
                            else if (173 - (173 - list2[j].Y) / cb >= 173)
                                list2[j] = new Point(list2[j].X, 173);
                            else
                                list2[j] = new Point(list2[j].X, 173 - (173 - list2[j].Y) / cb);
                        }
                    }

                    listPoints.AddRange(list2);
                    listPoints.Add(new Point(list2[list2.Count - 1].X, dplNetLine.Height - 19));
                    listPoints.Add(new Point(list2[0].X, dplNetLine.Height - 19));

                }
                catch (Exception E)
                {
                    MessageBox.Show(E.ToString());
                }
                PathFigure pFigure1 = new PathFigure();
                // Curve, dot and fill are built as for a picked range, without the speed label.
                pFigure1.StartPoint = list2[0];
                for (int i = 0; i < list2.Count; i++)
                {
                    controls.AddRange(GetControl(list2, i));
                }
                for (int i = 1; i < list2.Count; i++)
                {
                    var BezierSegment = new BezierSegment(controls[(i * 2 - 1)], controls[i * 2], list2[i], true);
                    BezierSegment.IsSmoothJoin = true;
                    pFigure1.Segments.Add(BezierSegment);
                }

                PathGeometry pGeo = new PathGeometry(
                    new PathFigureCollection
                    { pFigure1 }
                    );


                //添加动态路径
                Path p = new Path();
                p.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                p.Data = pGeo;

                Image image = new Image();
                image.Width = 13;
                image.Height = 13;
                image.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/ic_blue_dot.png", UriKind.RelativeOrAbsolute));
                image.SetValue(FrameworkElement.MarginProperty, new Thickness(dplNetLine.Width - 25, list2[0].Y - 7, 12, 0));


                var polyline2 = new Polyline();
                polyline2.Points = new PointCollection(list2);
                polyline2.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                polyline2.StrokeThickness = 3;
                polyline2.StrokeLineJoin = PenLineJoin.Round;

                var polyline = new Polyline();
                polyline.Points = new PointCollection(listPoints);
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C5E9FA"));
                polyline.StrokeThickness = 0;
                polyline.Fill = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#BEE6F9"), Colors.White, 90);
                polyline.StrokeLineJoin = PenLineJoin.Round;

                netCanvas.Children.Add(polyline);
                netCanvas.Children.Add(image);
                netCanvas.Children.Add(p);
            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog(E.Message + "\r\n" + E.StackTrace + "\r\n---drawRealTimeBezier");
            }

        }
        #endregion

        /// <summary>
        /// Entry point for each new sample: records it in the history, then advances the live
        /// chart. While a picked range is replayed (range view shown, popup open, EndTime over 60 s
        /// old), the live chart gets the recorded reading after EndTime instead of netSpeed, and
        /// EndTime steps forward to it; testSpeed is only stored with the history entry.
        /// </summary>
        public void moveLine(double netSpeed, int testSpeed)
        {
            try
            {
                // The largest chart (bg_network_chart_2200) ends at 2200 KB/s, so a faster speed
                // is drawn and kept at its top.
                netSpeed = Math.Min(netSpeed, 2200);
                // The sample is recorded on every call, whichever value the live chart is given.
                HisdrawBezier(netSpeed, testSpeed);
                if (!IsListNull)
                {
                    if (IsHistoryVisibility && EndTime.AddSeconds(60) < DateTime.Now && dynamicNetPopupIsOpen)
                    {
                        DateTime UpperPointTime = EndTime.AddSeconds(1);
                        if (listHisNetSpeed != null)
                        {
                            // With newest first, FirstOrDefault over Time <= t returns the latest
                            // reading at or before t.
                            HisNetSpeed UpperPoint2 = listHisNetSpeed.Where(q => q.Time <= UpperPointTime).FirstOrDefault();
                            if (UpperPoint2 != null)
                            {
                                // No reading exactly at EndTime + 1 s: the latest reading at or
                                // before EndTime + 40 s is taken and EndTime moves to its time, so
                                // gaps between samples are skipped.
                                if (UpperPoint2.Time < UpperPointTime)
                                {
                                    UpperPointTime = EndTime.AddSeconds(40);
                                    UpperPoint2 = listHisNetSpeed.Where(q => q.Time <= UpperPointTime).FirstOrDefault();
                                    UpperPointTime = UpperPoint2.Time;
                                }
                                drawBezier(UpperPoint2.YValue);
                            }
                        }

                        // Reached also when nothing was found, in which case EndTime advances by
                        // exactly 1 s.
                        EndTime = UpperPointTime;
                    }
                    else
                    {
                        drawBezier(netSpeed);
                    }
                }
                else
                {
                    drawBezier(netSpeed);
                }
            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---moveLine");
            }
        }

        #region 历史网速方法

        /// <summary>
        /// Every recorded reading, newest at index 0, kept for two hours; Hislist2 holds each
        /// reading's point at the same index.
        /// </summary>
        List<HisNetSpeed> listHisNetSpeed = new List<HisNetSpeed>();
        Canvas historyCavs = new Canvas();
        List<Point> HislistPoints = new List<Point>();
        List<Point> Hislist2 = new List<Point>();
        double HispointCountMax=7200;

        double HisAveHeight = 0;
        double HisAverageWidth =0;
               
        //历史网速曲线通过Canvas绘制
        private void HisdrawBezier(double netSpeed, int testSpeed)
        {
            // Records the sample with the current time and redraws the two-hour history as a
            // filled grey polygon on historyCavs; every point's x is recomputed from its age on
            // each call.
            try
            {
                historyCavs.Children.Clear();
                HislistPoints.Clear();
                Hiscontrols.Clear();
                //添加Point
                if (Hislist2 != null)
                {
                    //刚开始的时候数量等于0 需要设置第一个值
                    if (Hislist2.Count == 0)
                    {
                        // First reading: placed at the right edge, and the polygon holds only this
                        // point.
                        Point pt = new Point(HisCanvas.Width, HisCanvas.Height - netSpeed * HisAveHeight);
                        HisNetSpeed hisNet = new HisNetSpeed();
                        hisNet.Time = DateTime.Now;
                        hisNet.XValue =testSpeed;
                        hisNet.YValue = netSpeed;
                        listHisNetSpeed.Add(hisNet);
                        Hislist2.Add(pt);
                        HislistPoints.AddRange(Hislist2);
                    }
                    else if (Hislist2.Count >= 1)//界面Item数量为>=1个开始滑动
                    {
                        int index = 0;
                        TimeSpan ts;
                        DateTime now = DateTime.Now;
                        // x = Width - age in whole seconds × Width / 7200; a reading 1800 s old on
                        // a 720 px canvas lands at x = 540.
                        foreach (HisNetSpeed variable in listHisNetSpeed)
                        {
                            ts = now - variable.Time;
                            int totalSeconds = (int)ts.TotalSeconds;
                            if (index < listHisNetSpeed.Count)
                            {
                                

                                if (totalSeconds > 0 )
                                {

                                    //坐标点要发生偏移足够的幅度后才移动
                                    Hislist2[index] = new Point(HisCanvas.Width - (totalSeconds* HisAverageWidth), Hislist2[index].Y);
                                    index++;
                                }
                            }
                        }
                        //移除俩个小时之前的网速数据
                        int CountHisNetSpeed = listHisNetSpeed.Where(r => r.Time <= DateTime.Now.AddHours(-2)).Count();
                        if (CountHisNetSpeed > 0)
                        {
                            for (int i = listHisNetSpeed.Count - 1; i > -1; i--)
                            {
                                if (listHisNetSpeed[i].Time < DateTime.Now.AddHours(-2))
                                {
                                    listHisNetSpeed.RemoveAt(i);
                                    Hislist2.RemoveAt(i);
                                }
                            }
                        }



                        HisNetSpeed hisNet = new HisNetSpeed();
                        hisNet.Time = DateTime.Now;
                        hisNet.XValue = testSpeed;
                        hisNet.YValue = netSpeed;
                        // New readings go to index 0 in both lists, keeping them newest first and
                        // aligned.
                        listHisNetSpeed.Insert(0, hisNet);
                        // y is measured down from the canvas top: 1000 KB/s on a 100 px canvas
                        // gives 100 - 1000 × 0.05 = 50.
                        Point pt = new Point(HisCanvas.Width, HisCanvas.Height - netSpeed * HisAveHeight);


                        //插入最新的点归一化到最右边
                        Hislist2.Insert(0, pt);
                        HislistPoints.AddRange(Hislist2);

                        //添加最后俩个点与添加的坐标点在画布高度上成垂线，并添加历史数据网速的背景色 如果第一行没有数据添加到0 成水平线
                        HislistPoints.Add(new Point(Hislist2[Hislist2.Count - 1].X, HisCanvas.Height));
                        // Baseline points under the oldest and newest reading close the polygon so
                        // it fills the area under the history.
                        HislistPoints.Add(new Point(Hislist2[0].X, HisCanvas.Height));
                    }
                    PathFigure pFigure1 = new PathFigure();
                    pFigure1.StartPoint = Hislist2[0];
                    for (int i = 0; i < Hislist2.Count; i++)
                    {
                        Hiscontrols.AddRange(GetControl(Hislist2, i));
                    }
                    for (int i = 1; i < Hislist2.Count; i++)
                    {
                        var BezierSegment = new BezierSegment(Hiscontrols[(i * 2 - 1)], Hiscontrols[i * 2], Hislist2[i], true);
                        BezierSegment.IsSmoothJoin = true;
                        pFigure1.Segments.Add(BezierSegment);
                    }

                    PathGeometry pGeo = new PathGeometry
                        (new PathFigureCollection { pFigure1 });


                    //添加动态路径
                    Path p = new Path();
                    p.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                    p.Data = pGeo;


                    var polyline = new Polyline();
                    polyline.Points = new PointCollection(HislistPoints);
                    polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BCC0CB"));
                    polyline.StrokeThickness = 1;
                    polyline.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BCC0CB"));
                    polyline.StrokeLineJoin = PenLineJoin.Round;
                    historyCavs.Children.Add(polyline);

                }
            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog(E.Message + "\r\n" + E.StackTrace + "\r\n---HisdrawBezier");
            }
        }

        #endregion

        #region 动态网络
        List<Point> controls = new List<Point>();
        List<Point> Hiscontrols = new List<Point>();
        /// <summary>
        /// Advances the running chart by one sample: picks the scale, rescales and shifts the
        /// existing points, trims the oldest, inserts netSpeed at the right edge and redraws curve,
        /// fill, dot and speed label.
        /// </summary>
        private void drawBezier(double netSpeed)
        {
            try
            {
                DateTime currentTime = DateTime.Now;
                // Outside the range view both thumbs follow the current time; the slider bounds
                // move with now so they always cover the last two hours.
                if (DateTime.Compare(tmSlider.UpperValue, tmSlider.LowerValue) <= 60 && !IsHistoryVisibility)
                {
                    tmSlider.UpperValue = currentTime;
                    tmSlider.LowerValue = currentTime;
                }
                tmSlider.MinimumValue = currentTime.AddHours(-2);
                tmSlider.MaximumValue = currentTime;

                netCanvas.Children.Clear();
                listPoints.Clear();
                controls.Clear();
                //切换背景的最大网速（根据最大网速背景，并随着速度的改变切换背景）
                //将传过来的数据速度+切换背景后返回的背景倍数=新的数据速度
                double cb = 1;
                // The scale follows the larger of netSpeed and the visible speeds; cb is new top
                // over old top and 1 when the scale is unchanged.
                cb = ChangeNetBackground(netSpeed);
                dlLastNetBack = cb;


                if (list2 != null)
                {
                    //刚开始的时候数量等于0 需要设置第一个值
                    if (list2.Count == 0)
                    {
                        // On the 500 scale with Height 200, 250 KB/s gives y = 200 - 250 × 0.338 -
                        // 19 = 96.5.
                        Point pt = new Point(dplNetLine.Width - 19, dplNetLine.Height - (netSpeed * aveHeight) / dlAllNetBack - 19);
                        list2.Add(pt);
                        listPoints.AddRange(list2);
                        listSpeed.Add(netSpeed);
                    }
                    else if (list2.Count >= 1)//当区域没有满之前左移动，当超出动态区域时停止移动，开始累加
                    {
                        // Every existing point shifts left by one step. Heights above the baseline 173
                        // are divided by cb, and points are capped at the baseline.
                        for (int i = 0; i < list2.Count; i++)
                        {
                            //坐标点要发生偏移足够的幅度后才移动
                            if (list2[i].Y >= 173)
                                list2[i] = new Point(list2[i].X - averageWidth, 173);
                            else if (173 - (173 - list2[i].Y) / cb >= 173)
                                list2[i] = new Point(list2[i].X - averageWidth, 173);
                            else
                                list2[i] = new Point(list2[i].X - averageWidth, 173 - (173 - list2[i].Y) / cb);
                        }

                        // Points are shifted before this check, so once list2 holds 32 points each
                        // new sample drops the oldest one, which has just moved past x = 47;
                        // listSpeed drops its first (oldest) entry to stay in step.
                        if (list2.Count > pointCountMax)
                        {

                            list2.RemoveAt(list2.Count - 1);
                            if (listSpeed.Count >= list2.Count)
                            {
                                listSpeed.RemoveAt(0);
                            }
                        }
                        else if (list2[list2.Count - 1].X < 46)
                        {
                            // While fewer than pointCountMax points exist, the oldest point is not
                            // allowed left of the plot's left end at x = 47.
                            list2[list2.Count - 1] = new Point(47, list2[list2.Count - 1].Y);
                        }
                        // Appended last, matching listSpeed's oldest-first order.
                        listSpeed.Add(netSpeed);
                        Point pt = new Point(dplNetLine.Width - 19, dplNetLine.Height - (netSpeed * aveHeight) / dlAllNetBack - 19);

                        //插入最新的点归一化到最右边
                        list2.Insert(0, pt);
                        listPoints.AddRange(list2);

                        //添加最后俩个点与添加的坐标点在画布高度上成垂线，并添加历史数据网速的背景色 如果第一行没有数据添加到0 成水平线
                        listPoints.Add(new Point(list2[list2.Count - 1].X, dplNetLine.Height - 19));
                        listPoints.Add(new Point(list2[0].X, dplNetLine.Height - 19));
                    }

                }
                PathFigure pFigure1 = new PathFigure();
                pFigure1.StartPoint = list2[0];
                for (int i = 0; i < list2.Count; i++)
                {
                    controls.AddRange(GetControl(list2, i));
                }
                for (int i = 1; i < list2.Count; i++)
                {
                    var BezierSegment = new BezierSegment(controls[(i * 2 - 1)], controls[i * 2], list2[i], true);
                    BezierSegment.IsSmoothJoin = true;
                    pFigure1.Segments.Add(BezierSegment);
                }

                PathGeometry pGeo = new PathGeometry
                    (new PathFigureCollection { pFigure1 });


                //添加动态路径
                Path p = new Path();
                p.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                p.Data = pGeo;

                Image image = new Image();
                image.Width = 13;
                image.Height = 13;
                image.Source = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/ic_blue_dot.png", UriKind.RelativeOrAbsolute));
                image.SetValue(FrameworkElement.MarginProperty, new Thickness(dplNetLine.Width - 25, list2[0].Y - 7, 12, 0));
                // The label shows the uncapped-by-scale speed value and sits 51 px left of and 40
                // px above the newest point.
                labSpeed.Content = netSpeed.ToString() + "KB/S";
                labSpeed.SetValue(FrameworkElement.MarginProperty, new Thickness(dplNetLine.Width - 70, list2[0].Y - 40, 15, 0));
                var polyline2 = new Polyline();
                polyline2.Points = new PointCollection(list2);
                polyline2.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6393F8"));
                polyline2.StrokeThickness = 3;
                polyline2.StrokeLineJoin = PenLineJoin.Round;

                var polyline = new Polyline();
                polyline.Points = new PointCollection(listPoints);
                polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C5E9FA"));
                polyline.StrokeThickness = 0;
                polyline.Fill = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#BEE6F9"), Colors.White, 90);
                polyline.StrokeLineJoin = PenLineJoin.Round;

                netCanvas.Children.Add(polyline);
                netCanvas.Children.Add(image);
                netCanvas.Children.Add(labSpeed);
                netCanvas.Children.Add(p);
            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---drawBezier");
            }
        }
        //切换动态网络背景
        private double ChangeNetBackground(double speed)
        {
            // Chooses the chart scale (500, 1000 or 2200 KB/s), sets the background image and
            // divisor to match, and returns the new scale top divided by the previous one. A
            // previous top of 500 and a visible maximum of 800 select 1000, set dlAllNetBack to 2
            // and return 2. A speed above 2200 matches no tier, changes nothing and returns 1.
            double cb = 1;
            try
            {
                //根据最大网速背景，并随着速度的改变切换背景
                double speedMax = 0;
                if (listSpeed.Count > 0)
                {
                    // The larger of the visible speeds and the incoming one decides; callers pass
                    // 0 to use listSpeed alone.
                    speedMax = listSpeed.Max() > speed ? listSpeed.Max() : speed;
                    //将传过来的数据速度+切换背景后返回的背景倍数=新的数据速度
                    if (speedMax <= 500)
                    {
                        cb = 500 / LastSpeed;
                        dlAllNetBack = 1;
                        ImgNetBack.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/bg_network_chart_500.png", UriKind.RelativeOrAbsolute));
                        LastSpeed = 500;

                    }
                    else if (speedMax > 500 && speedMax <= 1000)
                    {
                        cb = 1000 / LastSpeed;
                        dlAllNetBack = 2;

                        ImgNetBack.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/bg_network_chart_1000.png", UriKind.RelativeOrAbsolute));
                        LastSpeed = 1000;
                    }
                    else if (speedMax > 1000 && speedMax <= 2200)
                    {
                        cb = 2200 / LastSpeed;
                        dlAllNetBack = 4.4;

                        ImgNetBack.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/bg_network_chart_2200.png", UriKind.RelativeOrAbsolute));
                        LastSpeed = 2200;
                    }
                }
                else
                {
                    //将传过来的数据速度+切换背景后返回的背景倍数=新的数据速度
                    if (speed <= 500)
                    {
                        // With no visible speeds only the incoming speed decides; this branch sets
                        // LastSpeed and returns 1, so no rescale ratio is computed.
                        dlAllNetBack = 1;
                        LastSpeed = 500;
                        ImgNetBack.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/bg_network_chart_500.png", UriKind.RelativeOrAbsolute));
                    }
                    else if (speed > 500 && speed <= 1000)
                    {
                        dlAllNetBack = 2;
                        LastSpeed = 1000;
                        ImgNetBack.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/bg_network_chart_1000.png", UriKind.RelativeOrAbsolute));
                    }
                    else if (speed > 1000 && speed <= 2200)
                    {
                        dlAllNetBack = 4.4;
                        LastSpeed = 2200;
                        ImgNetBack.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/SellaTro;component/Images/NetImg/bg_network_chart_2200.png", UriKind.RelativeOrAbsolute));
                    }
                }
                return cb;
            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---ChangeNetBackground");
                return cb;
            }

        }

        //根据相邻的俩个点求出一条直线上的俩个点
        List<Point> point = new List<Point>();
        /// <summary>
        /// Returns the incoming and outgoing Bezier control points for list[n]. It takes the
        /// midpoints towards both neighbours (or the point itself at either end), shifts both so
        /// their centre lands on list[n], then pulls them towards list[n] by bezierRatio.
        /// Neighbours (0,0) and (20,0) around (10,10) give (7,10) and (13,10).
        /// </summary>
        private List<Point> GetControl(List<Point> list, int n)
        {
            // The same list is returned on every call, so callers copy its contents with AddRange
            // before calling again.
            point.Clear();
            point.Add(new Point());
            point.Add(new Point());
            if (n == 0)
            {
                point[0] = list[0];
            }
            else
            {
                point[0] = Average(list[n - 1], list[n]);
            }
            if (n == list.Count - 1)
            {
                point[1] = list[list.Count - 1];
            }
            else
            {
                point[1] = Average(list[n], list[n + 1]);
            }
            Point middle = Average(point[0], point[1]);
            // Adding St moves the midpoint pair so their centre is list[n]; for inner points the
            // line through them stays parallel to the chord between the two neighbours, which sets
            // the curve's direction at list[n].
            Point St = Sub(list[n], middle);

            //贝塞尔曲线 贝塞尔曲线利用两个控制点来控制曲线的开始和结束
            double _p = bezierRatio;
            //最低网速描点时贝塞尔系数为0
            if (list[n].Y == dplNetLine.Height - 19)
                _p = 0;
            // Each control is pulled towards list[n] by _p; with _p 0 both controls coincide with
            // list[n], so a point on the baseline gets a sharp join instead of a rounded one.
            point[0] = Mul(Add(point[0], St), list[n], _p);
            point[1] = Mul(Add(point[1], St), list[n], _p);
            return point;

        }

        //求俩个点的平均值
        public Point Average(Point x, Point y)
        {
            return new Point((x.X + y.X) / 2, (x.Y + y.Y) / 2);
        }

        //加俩个点
        public Point Add(Point x, Point y)
        {
            return new Point(x.X + y.X, x.Y + y.Y);
        }

        //减去俩个点
        public Point Sub(Point x, Point y)
        {
            return new Point(x.X - y.X, x.Y - y.Y);
        }

        //移动俩个点
        public Point Mul(Point x, Point y, double d)
        {
            // Linear interpolation from y towards x, y + (x - y) × d; d 0.6 with x (5,10) and y
            // (10,10) gives (7,10).
            Point p = Sub(x, y);
            p = new Point(p.X * d, p.Y * d);
            p = Add(y, p);
            return p;
        }
        #endregion

        /// <summary>
        /// Raises OpenNetStatusWinEvent; with no subscriber the invocation throws
        /// NullReferenceException, which is caught and logged.
        /// </summary>
        private void brdNetTest_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                OpenNetStatusWinEvent();
            }
            catch (Exception E)
            {
                LogHelper.WriteExceptionLog($"{E.Message}\r\n{E.StackTrace}\r\n---brdNetTest_MouseLeftButtonDown");
            }
        }

        /// <summary>
        /// Expects this control inside two nested Borders whose parent is the popup; if either
        /// parent is not a Border the cast gives null and the next Parent access throws, and only
        /// the final cast is checked. The popup is then set open with StaysOpen false.
        /// </summary>
        private void commtestCfg_CloseNetStatusWinEvent()
        {
            PopupNonTopmost popup = ((((this.Parent as Border).Parent as Border).Parent) as PopupNonTopmost);
            if (popup != null)
            {
                popup.StaysOpen = false;
                popup.IsOpen = true;
            }
        }

        public delegate void OpenNetStatusWin();
        public event OpenNetStatusWin OpenNetStatusWinEvent;

        /// <summary>
        /// Hover highlight on the border and title; MouseLeave puts back the grey border and
        /// dark-grey title.
        /// </summary>
        private void brdNetTest_MouseEnter(object sender, MouseEventArgs e)
        {
            brdNetTest.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#108EE9"));
            labltitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#108EE9"));
        }

        private void brdNetTest_MouseLeave(object sender, MouseEventArgs e)
        {
            brdNetTest.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BFBFBF"));
            labltitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#676767"));
        }
    }
}
