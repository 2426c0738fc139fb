/*
 * Lets the user pick a date range with two sliders whose double values are DateTime tick counts.
 * LowerValue and UpperValue are dependency properties whose change callbacks copy a new date into
 * the matching slider. The sliders' ValueChanged handlers, attached on Loaded, clamp the pair,
 * write both dates back, resize the highlight panel and raise SliderValueChageEvent. The lock
 * properties pin a slider to its end and toggle the enabled flags that change how the lower
 * handler clamps. WPF runs a property callback only on a real change, so the property-to-slider
 * loop stops after one round.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SellaTro.CBSDll;

namespace SellaTro.CBSControl.CBS6Control
{
    /// <summary>
    /// DateRangeSlider.xaml 的交互逻辑
    /// </summary>
    public partial class DateRangeSlider : UserControl
    {
        /// <summary>
        /// Failures in InitializeComponent or in attaching the Loaded handler are logged and
        /// swallowed, so constructing the control never throws from here.
        /// </summary>
        public DateRangeSlider()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("DateRangeSlider InitializeComponent()" + ex.Message + ex.StackTrace);
            }
            try
            {
                this.Loaded += Slider_Loaded;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("DateRangeSlider Slider_Loaded" + ex.Message + ex.StackTrace);
            }
        }
        protected void Slider_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again whenever the control re-enters the visual tree. Removing each
            // handler before adding it keeps exactly one subscription per slider.
            try
            {
                //当滑动值改变的时候判断是否可以滑动
                LowerSlider.ValueChanged -= LowerSlider_ValueChanged;
                UpperSlider.ValueChanged -= UpperSlider_ValueChanged;
                LowerSlider.ValueChanged += LowerSlider_ValueChanged;
                UpperSlider.ValueChanged += UpperSlider_ValueChanged;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("DateRangeSlider Slider_Loaded()" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Raised at the end of both ValueChanged handlers with the final LowerValue and
        /// UpperValue. By then UpperValue has been pulled up to LowerValue if it had fallen behind.
        /// </summary>
        public delegate void SliderValueChage(DateTime dtLower, DateTime dtUpder);
        public event SliderValueChage SliderValueChageEvent;

        private void LowerSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                //当IsUpperSliderEnabled（结束时间是否可用）等于true时就是表示不是禁用的表示也可以操作，
                //比较上界时间小于当前滑块的日期时间下界取当前时间
                if (IsUpperSliderEnabled)
                {
                   
                    // Pushes the upper thumb to at least one second after the lower one. Example:
                    // lower dragged to 10:00:00 with upper at 09:59:55 makes UpperSlider 10:00:01.
                    // That set runs UpperSlider_ValueChanged synchronously before this handler
                    // continues.
                    UpperSlider.Value = Math.Max(UpperSlider.Value, LowerSlider.Value + oneSecond);

                    DateTime upderTime = new DateTime((long)UpperSlider.Value);
                    DateTime lowerTime = new DateTime((long)LowerSlider.Value);
                    // The two writes are ordered so the properties never cross between them. If
                    // the current upper date is later than the new lower one, lower is written
                    // first. Otherwise upper goes first, since it now sits at least a second past
                    // lower. Each write re-syncs its slider through the change callbacks.
                    if (this.UpperValue > lowerTime)
                    {
                        //不能等于结束时间
                        this.LowerValue = lowerTime;
                        this.UpperValue = upderTime;
                    }
                    else
                    {
                        this.UpperValue = upderTime;
                        this.LowerValue = lowerTime;
                    }
                }
                else
                {
                    //如果第一个滑块 可用的话 ， 第二个滑块 lowerValue<UpperValue up
                    DateTime time = new DateTime((long)e.NewValue);

                    //当前时间大于upperValue的时候 控件已经禁用 ，则赋值滑块时间会失败；
                    //回到原来的时间点
                    if (time > UpperValue)
                    {
                        // With the upper thumb disabled, the lower date may not pass UpperValue,
                        // so the slider goes back to its previous position. That set raises
                        // ValueChanged again with the old value before this line's property write.
                        LowerSlider.Value = e.OldValue;
                        LowerValue = new DateTime((long)LowerSlider.Value);                        
                    }
                    else
                    {
                        LowerValue = time;
                    }

                }
                // Redrawn before the reversal guard. setSectionPannel clamps a negative width to
                // 0, so a reversed pair shows an empty panel rather than failing.
                setSectionPannel();
                //判断小于当前时间是否
                //当颠倒的时间点控件不让其移动
                TimeSpan t = new TimeSpan();
                t = (UpperValue - LowerValue);
                // A negative span means the upper date ended before the lower one. Snapping upper
                // to lower ensures listeners never receive a reversed range.
                if (t.TotalSeconds < 0)
                {
                    this.UpperValue = this.LowerValue;
                }
                if (SliderValueChageEvent != null)
                {
                    SliderValueChageEvent(LowerValue, UpperValue);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("LowerSlider_ValueChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// One second in DateTime ticks of 100 ns each. The handlers use it as the gap they keep
        /// between the two thumbs.
        /// </summary>
        private long oneSecond = 10000000;
        private void UpperSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Pulls the lower thumb to at most one second before the upper one, but never below
            // MinimumValue. Example with minimum 08:00:00 and lower at 09:00:00: upper dragged to
            // 08:30:00 gives lower 08:29:59. Upper dragged to 08:00:00.5 gives Min 07:59:59.5,
            // raised to 08:00:00, so the gap shrinks to half a second. IsLowerSliderEnabled is not
            // consulted here.
            try
            {
                //如果对第二个时间点进行当期是否可选择的判断 如果可用的话后面的时间大于第一个时间
                LowerSlider.Value = Math.Max(Math.Min(UpperSlider.Value - oneSecond, LowerSlider.Value),
                                                MinimumValue.Ticks);

                // Same ordered write-back as in LowerSlider_ValueChanged, followed by the same
                // redraw, reversal guard and event.
                DateTime upderTime = new DateTime((long)UpperSlider.Value);
                DateTime lowerTime = new DateTime((long)LowerSlider.Value);
                //这个是比较大的情况下
                if (this.UpperValue > lowerTime)
                {
                    //不能等于结束时间
                    this.LowerValue = lowerTime;
                    this.UpperValue = upderTime;
                }
                else
                {
                    this.UpperValue = upderTime;
                    this.LowerValue = lowerTime;
                }
                setSectionPannel();
                //判断小于当前时间是否
                //当颠倒的时间点控件不让其移动
                TimeSpan t = new TimeSpan();
                t = (UpperValue - LowerValue);
                if (t.TotalSeconds < 0)
                {
                    this.UpperValue = this.LowerValue;
                }
                if (SliderValueChageEvent != null)
                {
                    SliderValueChageEvent(LowerValue, UpperValue);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("UpperSlider_ValueChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        //根据控件大小获取时间的显示区间 比如 进度条的范围为0-200 ，二个滑块的值为80-120，那 colorSection section的宽度应该是40
        private double getActualWidth(double sliderValue)
        {
            // Converts a tick span to pixels: its share of the Minimum-to-Maximum range times the
            // control width less 20. A 30-day range at ActualWidth 320 turns a 3-day span into
            // 3/30 × 300 = 30 px. Before layout, ActualWidth is 0 and the factor is negative. The
            // division is in double, so equal Minimum and Maximum give an infinite or NaN value
            // rather than an exception.
            return sliderValue / (MaximumValue.Ticks - MinimumValue.Ticks) * (this.ActualWidth - 20);
        }

        private double getActualThickness(double sliderValue)
        {
            return sliderValue / (MaximumValue.Ticks - MinimumValue.Ticks) * (this.ActualWidth - 8);
        }
        /// <summary>
        /// 设置选中区间面板
        /// </summary>
        private void setSectionPannel()
        {
            try
            {
                // The width covers the selected span. The left margin is the distance from
                // MinimumValue to LowerValue and the right margin the distance from UpperValue to
                // MaximumValue, all in the same pixel scale. A reversed pair's negative width is
                // clamped to 0.
                double width = getActualWidth(UpperValue.Ticks - LowerValue.Ticks);
                pnlSection.Width = width < 0 ? 0 : width;
                pnlSection.Margin = new Thickness(getActualWidth(LowerValue.Ticks - MinimumValue.Ticks), 0, getActualWidth(MaximumValue.Ticks - UpperValue.Ticks), 0);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("setSectionPannel" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }


        #region Dependency Properties

        /// <summary>
        /// Read by LowerSlider_ValueChanged to choose its clamping. True pushes the upper thumb
        /// ahead of the lower one; false stops the lower thumb at UpperValue.
        /// OnIsUpperValueLockedToMaxChanged sets it to the opposite of the lock.
        /// </summary>
        public static readonly DependencyProperty IsUpperSliderEnabledProperty = DependencyProperty.Register("IsUpperSliderEnabled", typeof(bool), typeof(DateRangeSlider),
            new UIPropertyMetadata(true));
        /// <summary>IsUpperSliderEnabled Dependency Property</summary>
        public bool IsUpperSliderEnabled
        {
            get { return (bool)GetValue(IsUpperSliderEnabledProperty); }
            set { SetValue(IsUpperSliderEnabledProperty, value); }

            
        }

        public static readonly DependencyProperty IsLowerSliderEnabledProperty = DependencyProperty.Register("IsLowerSliderEnabled", typeof(bool), typeof(DateRangeSlider),
            new UIPropertyMetadata(true));
        /// <summary>IsLowerSliderEnabled Dependency Property</summary>
        public bool IsLowerSliderEnabled
        {
            get { return (bool)GetValue(IsLowerSliderEnabledProperty); }
            set { SetValue(IsLowerSliderEnabledProperty, value); }
        }

        /// <summary>
        /// Like the other DateTime defaults, this one is computed once, when the type is first
        /// used, and every instance shares it. Minimum starts fifteen days before that moment and
        /// Maximum fifteen days after. LowerValue and UpperValue both start seven days after, so a
        /// fresh control has an empty range.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("MinimumValue", typeof(DateTime), typeof(DateRangeSlider),
            new UIPropertyMetadata(DateTime.Now.AddDays(-15), OnMinimumChanged));

        /// <summary>Minimum Dependency Property</summary>
        public DateTime MinimumValue
        {
            get
            {
                if (MinimumProperty == null 
                    || GetValue(MinimumProperty) == null)
                {
                    LogHelper.WriteInfoLog("MinimumValue null");
                    return DateTime.Now;
                }

                
                
                return (DateTime)this.GetValue(MinimumProperty);
            }
            set { this.SetValue(MinimumProperty, value); }
        }
        /// <summary>Handles changes to the Minimum Dependency Property.</summary>
        public static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DateRangeSlider dateRangeSlider = (DateRangeSlider)d;
                // While the lower date is locked to the minimum, it follows every new
                // MinimumValue. That assignment then moves LowerSlider through
                // OnLowerValueChanged.
                if (dateRangeSlider.IsLowerValueLockedToMin)
                {
                    dateRangeSlider.LowerValue = (DateTime)e.NewValue;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnMinimumChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }//eovf

        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register("LowerValue", typeof(DateTime), typeof(DateRangeSlider),
            new UIPropertyMetadata(DateTime.Now.AddDays(7), OnLowerValueChanged));

        /// <summary>LowerValue Dependency Property</summary>
        public DateTime LowerValue
        {
            get { return (DateTime)this.GetValue(LowerValueProperty); }
            set
            {
                // SetValue runs OnLowerValueChanged, which moves LowerSlider and, once Loaded has
                // attached the handler, runs LowerSlider_ValueChanged before the redraw here.
                // Bindings and styles bypass this setter, but that slider path still redraws the
                // panel.
                this.SetValue(LowerValueProperty, value);
                setSectionPannel();
            }
        }
        /// <summary>Handles changes to the LowerValue Dependency Property.</summary>
        public static void OnLowerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DateRangeSlider dateRangeSlider = (DateRangeSlider)d;
                DateTime time = (DateTime)e.NewValue;
                // Copies the date into the slider as a tick count. If the slider already holds
                // that value, no ValueChanged is raised, and that ends the round trip with the
                // slider handlers.
                dateRangeSlider.LowerSlider.Value = time.Ticks;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnLowerValueChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }//eovf


        public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register("UpperValue", typeof(DateTime), typeof(DateRangeSlider),
            new UIPropertyMetadata(DateTime.Now.AddDays(7), OnUpperValueChanged));

        /// <summary>UpperValue Dependency Property</summary>
        public DateTime UpperValue
        {
            get { return (DateTime)GetValue(UpperValueProperty); }
            set
            {
                SetValue(UpperValueProperty, value);
                setSectionPannel();
            }
        }
        /// <summary>Handles changes to the UpperValue Dependency Property.</summary>
        public static void OnUpperValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DateRangeSlider dateRangeSlider = (DateRangeSlider)d;
                DateTime time = (DateTime)e.NewValue;
                // Mirror of OnLowerValueChanged for the upper thumb.
                dateRangeSlider.UpperSlider.Value = time.Ticks;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnUpperValueChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }//eovf

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("MaximumValue", typeof(DateTime), typeof(DateRangeSlider),
            new UIPropertyMetadata(DateTime.Now.AddDays(15), OnMaximumChanged));

        /// <summary>Maximum Dependency Property</summary>
        public DateTime MaximumValue
        {
            get { return (DateTime)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        /// <summary>Handles changes to the Maximum Dependency Property.</summary>
        public static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DateRangeSlider dateRangeSlider = (DateRangeSlider)d;
                // While the upper date is locked to the maximum, it follows every new
                // MaximumValue, which in turn moves UpperSlider.
                if (dateRangeSlider.IsUpperValueLockedToMax)
                {
                    dateRangeSlider.UpperValue = (DateTime)e.NewValue;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnMaximumChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }//eovf

        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChangeValue", typeof(TimeSpan), typeof(DateRangeSlider),
            new UIPropertyMetadata(new TimeSpan(0, 0, 0,1), OnSmallChangePropertyChanged));

        /// <summary>SmallChange Dependency Property</summary>
        public TimeSpan SmallChangeValue
        {
            get { return (TimeSpan)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }
        /// <summary>Handles changes to the SmallChange Dependency Property.</summary>
        protected static void OnSmallChangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnSmallChangePropertyChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register("LargeChangeValue", typeof(TimeSpan), typeof(DateRangeSlider),
            new UIPropertyMetadata(new TimeSpan(0, 0,1,0), OnLargeChangePropertyChanged));

        /// <summary>LargeChange Dependency Property</summary>
        public TimeSpan LargeChangeValue
        {
            get { return (TimeSpan)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }
        /// <summary>Handles changes to the LargeChange Dependency Property.</summary>
        protected static void OnLargeChangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnSmallChangePropertyChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        
        public static readonly DependencyProperty IsUpperValueLockedToMaxProperty = DependencyProperty.Register("IsUpperValueLockedToMax", typeof(bool), typeof(DateRangeSlider),
            new UIPropertyMetadata(false, OnIsUpperValueLockedToMaxChanged));

        /// <summary>IsUpperValueLockedToMax Dependency Property</summary>
        public bool IsUpperValueLockedToMax
        {
            get { return (bool)GetValue(IsUpperValueLockedToMaxProperty); }
            set { SetValue(IsUpperValueLockedToMaxProperty, value); }
        }
        /// <summary>Handles changes to the IsUpperValueLockedToMax Dependency Property.</summary>
        public static void OnIsUpperValueLockedToMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DateRangeSlider dateRangeSlider = (DateRangeSlider)d;
                // Locking moves the upper thumb to the Slider's own Maximum, not MaximumValue, and
                // clears IsUpperSliderEnabled. This switches LowerSlider_ValueChanged to the
                // branch that keeps the lower date from passing UpperValue. Unlocking only sets
                // the flag back and leaves the thumb where it is.
                if ((bool)e.NewValue)
                {
                    dateRangeSlider.UpperSlider.Value = dateRangeSlider.UpperSlider.Maximum;
                    dateRangeSlider.IsUpperSliderEnabled = false;
                }
                else
                {
                    dateRangeSlider.IsUpperSliderEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnIsUpperValueLockedToMaxChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        

        public static readonly DependencyProperty IsLowerValueLockedToMinProperty = DependencyProperty.Register("IsLowerValueLockedToMin", typeof(bool), typeof(DateRangeSlider),
            new UIPropertyMetadata(false, OnIsLowerValueLockedToMinChanged));

        /// <summary>IsLowerValueLockedToMin Dependency Property</summary>
        public bool IsLowerValueLockedToMin
        {
            get { return (bool)GetValue(IsLowerValueLockedToMinProperty); }
            set { SetValue(IsLowerValueLockedToMinProperty, value); }
        }
        /// <summary>Handles changes to the IsLowerValueLockedToMin Dependency Property.</summary>
        public static void OnIsLowerValueLockedToMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                DateRangeSlider dateRangeSlider = (DateRangeSlider)d;
                // Locking moves the lower thumb to the Slider's own Minimum, not MinimumValue,
                // which runs LowerSlider_ValueChanged once it is attached, and clears
                // IsLowerSliderEnabled. Unlocking only sets that flag back.
                if ((bool)e.NewValue)
                {
                    dateRangeSlider.LowerSlider.Value = dateRangeSlider.LowerSlider.Minimum;
                    dateRangeSlider.IsLowerSliderEnabled = false;
                }
                else
                {
                    dateRangeSlider.IsLowerSliderEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("OnIsLowerValueLockedToMinChanged:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }//eovf


        public static readonly RoutedEvent LowerValueChangedEvent = EventManager.RegisterRoutedEvent("LowerValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<DateTime>), typeof(DateRangeSlider));

        public event RoutedPropertyChangedEventHandler<DateTime> LowerValueChanged
        {
            add { this.AddHandler(LowerValueChangedEvent, value); }
            remove { this.RemoveHandler(LowerValueChangedEvent, value); }
        }

        public static readonly RoutedEvent UpperValueChangedEvent = EventManager.RegisterRoutedEvent("UpperValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<DateTime>), typeof(DateRangeSlider));

        public event RoutedPropertyChangedEventHandler<DateTime> UpperValueChanged
        {
            add { this.AddHandler(UpperValueChangedEvent, value); }
            remove { this.RemoveHandler(UpperValueChangedEvent, value); }
        }

        #endregion
    }
}
